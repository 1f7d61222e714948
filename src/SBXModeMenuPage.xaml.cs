/*
 * A page of sound-effect controls (surround, crystalizer, bass, dialog plus, smart volume and a
 * master power toggle) that mirrors parameters held in a MeltazoControl object and writes the
 * user's changes back to it. The constructor picks the master on/off control ID and the surround
 * title for the attached hardware. The first Loaded event, or ResetPage(true), runs
 * InitializePage. That method first decides which feature grids are visible and whether each
 * slider is a mode selector (ModeOrLevel 1) or a 0–100 level slider (ModeOrLevel 0). It then reads
 * the current values and finally sizes the visible grids. UpdateFeature refreshes one feature when
 * the application reports a change, while click and ValueChanged handlers push user input back
 * through SetParam calls. The shared bUpdateUI flag stops slider changes made by the page itself
 * from being sent back as user edits.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.Windows.Markup;


namespace Meltazo
{
    /// <summary>
    /// Interaction logic for SBXModeMenuPage.xaml
    /// </summary>
    public partial class SBXModeMenuPage : MeltazoPage
    {
        /**
        * \property MeltazoControl MalCtrl
        * \brief  Reference to meltazo control object.
        */
        MeltazoControl MalCtrl;

        /** 
         * \property mainWindow
         * \brief reference to the mainwindow instance
         * used to access main window controls.
         */
        MainWindow mainWin;

        /// <summary>
        /// Guard flag: true while the page writes values into its own controls (InitializeControls,
        /// UpdateControls, UpdateFeature), so every slider ValueChanged handler skips sending those
        /// programmatic changes back to MalCtrl.
        /// </summary>
        bool bUpdateUI;

        /// <summary>
        /// Last value a slider handler converted and sent: an integer mode number for mode sliders,
        /// or the slider position divided by 100 for level sliders.
        /// </summary>
        double ChangedValue;
        int nModeTextFontSize = 14;

        /// <summary>
        /// True means the page has not yet been set up from hardware state. The next Loaded event
        /// then runs InitializePage, and until then UpdateFeature skips its per-control refresh.
        /// </summary>
        bool bFirstLaunch = true;
        /// <summary>
        /// Control ID read and written for the power toggle. This default is replaced in the
        /// constructor by the ID that ProductInfo reports for the hardware, and it is used by
        /// UpdateMasterOnOff and the power button click handler.
        /// </summary>
        MeltazoControlID masterOnOffContrlID = MeltazoControlID.THXMasterOnOff;
        /// <summary>
        /// Upper bound of the bass parameter range, captured in InitializeBass. A value of exactly
        /// 1.0 means bass is a fraction shown on the slider times 100. Any other maximum (for
        /// example 12) means the slider shows the raw value directly.
        /// </summary>
        double flBassMax = 1.0;

        /// <summary>
        /// Needs a MeltazoControl, the audio library (used only for its HardwareID here) and the
        /// main window, whose SideBarExtended state AdjustWrapPanel reads later.
        /// </summary>
        public SBXModeMenuPage(MeltazoControl ACtrl, CTAudioLibrary AudioLib, MainWindow mainWinTemp)
        {
            // InitializeComponent must run first so the named XAML controls (lblTHXPower,
            // txtTHXSurround and the rest) exist before they are touched below.
            this.InitializeComponent();
            this.MalCtrl = ACtrl;
            this.mainWin = mainWinTemp;

            // Update masterOnOff control ID in case of Recon
            masterOnOffContrlID = ProductInfo.GetMasterOnOffControlID(AudioLib.HardwareID);
            // Logs the chosen master control ID so the hardware-dependent choice can be checked at
            // run time.
            Util.PrintDebug("masterOnOffContrlID" + " = " + masterOnOffContrlID.ToString());

            // Upper-cases the power label text as defined in XAML; Content is converted with
            // ToString, so it must be non-null.
            lblTHXPower.Content = lblTHXPower.Content.ToString().ToUpper();
            txtTHXSurround.Text = txtTHXSurround.Text.ToUpper();

            // In case of Recon, SBX Immersion Mode Slider
            if (ProductInfo.UseModeSliderForSBX(AudioLib.HardwareID))
                txtTHXSurround.Text = Meltazo.MeltazoUtil.GetResourceString("resStrTitleImmersion").ToUpper();
            else
                txtTHXSurround.Text = Meltazo.MeltazoUtil.GetResourceString("resStrTHXSurround").ToUpper();
        }

        //----------------------------------------------------- 
        //[public] ResetPage()
        //
        // reset the page so that it gets updated the next
        // time the user visits the page.
        //-----------------------------------------------------
        override public void ResetPage(bool AUpdateNow)
        {
            // With AUpdateNow true the page is rebuilt immediately and bFirstLaunch is cleared so
            // the next Loaded event does not repeat the work. With false the rebuild is deferred
            // to the next Loaded event.
            if (AUpdateNow)
            {
                bFirstLaunch = false;

                InitializePage();
            }
            else
            {
                bFirstLaunch = true;
            }
        }


        /**
        * \brief  Called by main window when control is updated from app.
        *
        * \param  AGroup  - Group ID of control that sent message
        * \param  AID     - Control ID
        *
        * Update controls on page when param is updated by application
        */
        override public void UpdateFeature(MeltazoGroupID AGroupID, MeltazoControlID AID, bool AUpdateNow)
        {
            // Only notifications from the THXTruStudioPro and EffectsProfile groups are handled;
            // any other group leaves the page unchanged.
            switch (AGroupID)
            {
                case MeltazoGroupID.THXTruStudioPro:
                case MeltazoGroupID.EffectsProfile:
                    // Raised before refreshing so that setting slider values here does not fire
                    // writes back to MalCtrl through the ValueChanged handlers.
                    bUpdateUI = true;
                    // Until the page has been initialized the sliders have no ModeOrLevel or range
                    // set, so per-control refresh is skipped; the pending InitializePage will read
                    // every value anyway.
                    if (!bFirstLaunch)
                    {
                        switch (AID)
                        {
                            case MeltazoControlID.THXMasterOnOff:
                                UpdateMasterOnOff();
                                break;

                            case MeltazoControlID.THXSurroundEnable:    // for TruStrudioPro
                            case MeltazoControlID.THXSimpleSurroundEnable:    // for DynamicEQ
                            case MeltazoControlID.THXSurroundActiveType:// for SBX
                                 // All three enable IDs share one refresh, since
                                 // UpdateSurroundEnable itself only acts when the surround slider
                                 // is in level mode and always reads THXSurroundEnable.
                                 UpdateSurroundEnable();
                                break;

                            case MeltazoControlID.THXSurroundValue:     // for TruStrudioPro
                            case MeltazoControlID.THXSurroundMode:      // for SBX
                            case MeltazoControlID.THXSimpleSurroundValue:    // for DynamicEQ
                                 // Passes the ID through because UpdateSurroundValue reads a mode
                                 // for THXSurroundMode and a scaled level for THXSurroundValue.
                                 // THXSimpleSurroundValue matches neither case there, so it
                                 // changes nothing.
                                 UpdateSurroundValue(AID);
                                break;

                            case MeltazoControlID.THXCrystalEnable:
                            case MeltazoControlID.THXCrystalValue:
                                 // Enable and value changes both redo the whole crystalizer
                                 // refresh, which reads the checkbox state and the level together.
                                 UpdateCrystalizer();
                                break;

                            case MeltazoControlID.THXBassEnable:
                                 // Bass visibility and range can depend on the enable parameter,
                                 // so InitializeBass re-checks them and refreshes flBassMax before
                                 // UpdateBass reads the value.
                                 InitializeBass();
                                 UpdateBass();
                                break;

                            case MeltazoControlID.THXBassValue:
                            case MeltazoControlID.THXBassFreqValue:
                                 // A frequency change also triggers a full bass refresh; the
                                 // frequency value itself is not read in this method chain.
                                 UpdateBass();
                                break;

                            case MeltazoControlID.THXDlgPlusEnable:
                            case MeltazoControlID.THXDlgPlusValue:
                            case MeltazoControlID.THXDlgPlusMode:
                                 // All dialog plus IDs lead to one refresh, which branches on
                                 // whether the slider was set up as a mode or a level control.
                                 UpdateDialogPlus();
                                break;

                            case MeltazoControlID.THXSmrtVolEnable:
                            case MeltazoControlID.THXSmrtVolValue:
                            case MeltazoControlID.THXSmrtVolMode:
                            case MeltazoControlID.THXSmrtVolPlusMode:
                                 // All smart volume IDs share one refresh that re-reads the enable
                                 // state, level and radio-button mode together.
                                 UpdateSmartVolume();
                                break;

                            case MeltazoControlID.SBXMasterOnOff:
                                // SBXMasterOnOff is treated like THXMasterOnOff, and
                                // UpdateMasterOnOff reads masterOnOffContrlID rather than the
                                // reported ID, whichever of the two arrived.
                                UpdateMasterOnOff();
                                break;
                        }
                    }
                    // Guard cleared after the refresh; it is also cleared when bFirstLaunch
                    // skipped the inner switch.
                    bUpdateUI = false;
                    break;
            }
        }

        /**
        * \brief  SBXModeMenuPg_Loaded
        *
        * When the page to load, initialize page, first run only
        */
        private void SBXModeMenuPg_Loaded(object sender, RoutedEventArgs e)
        {
            // Records a page view with the analytics helper; any exception it throws is swallowed
            // so tracking can never block page initialization.
            try
            {
                CTGA.SendView("Sound Effects");
            }
            catch
            {
            }

            // Only the first load initializes; later loads keep the state that UpdateFeature has
            // been maintaining.
            if (bFirstLaunch)
            {
                bFirstLaunch = false;
                InitializePage();
            }
        }

        /**
        * \brief  SBXModeMenuPg_Unloaded
        *
        * When the page is unloaded
        */
        private void SBXModeMenuPg_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /**
        * \brief  SBXModeMenuPg_Initialized
        *
        */
        private void SBXModeMenuPg_Initialized(object sender, EventArgs e)
        {
        }

        /**
        * \brief  InitializePage
        *
        * Initialize the controls to match hardware
        */
        void InitializePage()
        {
            // Order matters: InitializeControls sets visibility and ModeOrLevel, UpdateControls
            // branches on ModeOrLevel, and AdjustWrapPanel counts the grids left visible.
            InitializeControls();
            UpdateControls();

            AdjustWrapPanel();
        }

        /**
        * \brief  InitializeControls
        *
        * Initialize the controls to match hardware
        */
        void InitializeControls()
        {
            // set UI updating guard for slider control updates
            bUpdateUI = true;

            // Each initializer decides its grid's visibility and slider kind. Bass is checked
            // through a direct parameter read rather than ValidateFeature or ValidateControl.
            InitializeMasterOnOff();
            InitializeSurround();
            InitializeCrystalizer();

            InitializeBass();

            InitializeDialogPlus();
            InitializeSmartVolume();

            // Guard released only after every slider range and text is set, since InitializeSlider
            // may change slider values and raise ValueChanged.
            bUpdateUI = false;
        }

        /**
        * \brief  Update UI from current settings in DSP
        *
        * \param  none.
        *
        * \return none.
        */
        void UpdateControls()
        {
            // set UI updating guard for slider control updates
            bUpdateUI = true;

            // UpdateMasterOnOff runs first so btnTHXPower holds the current power state. The
            // surround, dialog plus and smart volume mode branches then read that button to set
            // their active state.
            UpdateMasterOnOff();
            UpdateSurround();
            UpdateCrystalizer();
            UpdateBass();
            UpdateDialogPlus();
            UpdateSmartVolume();

            bUpdateUI = false;
        }

        /**
        *  \brief AdjustWrapPanel
        *   Method that adjusts to WrapPanel size.
        *   Should be called when panel is first loaded or when
        *   control visibility state changes
        *   returns nothing.
        */
        override public void AdjustWrapPanel()
        {
            // fixed width for sidebar maximized state
            if (mainWin.SideBarExtended.Visibility == Visibility.Visible)
            {
                // With the extended sidebar shown, visible grids get the fixed width of 166
                // instead of being stretched to share the row.
                RestoreAutoSize(gridTHXSurround);
                RestoreAutoSize(gridTHXCrystalizer);
                RestoreAutoSize(gridTHXBass);
                RestoreAutoSize(gridTHXSmartVolume);
                RestoreAutoSize(gridTHXDialogPlus);
                return;
            }

            // Counts visible feature grids; the master grid is not included because
            // InitializeMasterOnOff always collapses it.
            int visibleControlsCount = 0;

            if (gridTHXSurround.Visibility == Visibility.Visible)
                visibleControlsCount++;
            if (gridTHXCrystalizer.Visibility == Visibility.Visible)
                visibleControlsCount++;
            if (gridTHXBass.Visibility == Visibility.Visible)
                visibleControlsCount++;
            if (gridTHXSmartVolume.Visibility == Visibility.Visible)
                visibleControlsCount++;
            if (gridTHXDialogPlus.Visibility == Visibility.Visible)
                visibleControlsCount++;

            // Between one and four visible grids share a total width of 830. The division is
            // integer division before conversion to double: 3 visible gives 830 / 3 = 276 each, 4
            // gives 207, and 1 gives 830.
            if (visibleControlsCount > 0 && visibleControlsCount <= 4)
            {
                double newSize = 830 / visibleControlsCount;

                ExpandSize(gridTHXSurround, newSize);
                ExpandSize(gridTHXCrystalizer, newSize);
                ExpandSize(gridTHXBass, newSize);
                ExpandSize(gridTHXSmartVolume, newSize);
                ExpandSize(gridTHXDialogPlus, newSize);
            }
            else if (visibleControlsCount >= 5)
            {
                RestoreAutoSize(gridTHXSurround);
                RestoreAutoSize(gridTHXCrystalizer);
                RestoreAutoSize(gridTHXBass);
                RestoreAutoSize(gridTHXSmartVolume);
                RestoreAutoSize(gridTHXDialogPlus);
            }
        }

        /// <summary>
        /// Only visible grids are resized; hidden or collapsed grids keep whatever width they had.
        /// </summary>
        void RestoreAutoSize(Grid AGrid)
        {
            if (AGrid.Visibility == Visibility.Visible)
                AGrid.Width = 166;
        }

        void ExpandSize(Grid AGrid, double ANewSize)
        {
            if (AGrid.Visibility == Visibility.Visible)
                AGrid.Width = ANewSize;
        }

        /**
        * \brief  InitializeMasterOnOff()
        *
        * Initialize master on/off button
        */
        void InitializeMasterOnOff()
        {
            //----------------------------------------------
            // SBX v2.1 UI does not have master On/Off button
            //----------------------------------------------
            gridTHXMaster.Visibility = Visibility.Collapsed;
        }

        /**
        * \brief  InitializeSurround
        *
        * Initialize Surround using modes
        */
        void InitializeSurround()
        {
            // The mode-based surround feature is preferred when present. Only when it is absent
            // does the page fall back to the on/off plus level surround controls.
            if (MeltazoUtil.ValidateFeature(MeltazoControlID.THXSurroundMode))
            {
                MeltazoUtil.InitializeSlider(MeltazoControlID.THXSurroundMode, csldrSurround);

                if (csldrSurround.Visibility == Visibility.Visible)
                {
                    // ModeOrLevel 1 marks a mode slider, which later update and ValueChanged code
                    // treat as an integer mode number with no scaling by 100.
                    csldrSurround.ModeOrLevel = 1;

                    csldrSurround.MinValueText = MeltazoUtil.GetModeString(MeltazoControlID.THXSurroundMode, true, (uint)csldrSurround.Minimum);
                    csldrSurround.MaxValueText = MeltazoUtil.GetModeString(MeltazoControlID.THXSurroundMode, true, (uint)csldrSurround.Maximum);
                    // Mode 1 labels the middle position, while the end labels come from the
                    // slider's own Minimum and Maximum cast to uint.
                    csldrSurround.MidValueText = MeltazoUtil.GetModeString(MeltazoControlID.THXSurroundMode, true, 1);
                    csldrSurround.SetForground(MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundBrush"));
                    csldrSurround.IsActiveState = true;

                    gridTHXSurround.Visibility = Visibility.Visible;
                    // The enable checkbox is hidden but keeps its layout space; in mode form the
                    // slider's active state follows the master power button instead.
                    ckboxTHXSurround.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                // Level surround: the grid's visibility after this call decides whether the
                // feature is shown.
                MeltazoUtil.ValidateControl(MeltazoControlID.THXSurroundEnable, gridTHXSurround);

                // -------------------------------------------------------
                // Check for Surround-Simple state if Surround is not found
                // -------------------------------------------------------
                if (gridTHXSurround.Visibility != Visibility.Visible)
                    MeltazoUtil.ValidateControl(MeltazoControlID.THXSimpleSurroundEnable, gridTHXSurround);

                if (gridTHXSurround.Visibility == Visibility.Visible)
                {
                    // The level slider is set up from THXSurroundValue whichever of the two enable
                    // IDs made the grid visible.
                    MeltazoUtil.InitializeSlider(MeltazoControlID.THXSurroundValue, csldrSurround);

                    if (csldrSurround.Visibility == Visibility.Visible)
                    {
                        csldrSurround.ModeOrLevel = 0;

                        csldrSurround.MinValueText = csldrSurround.Minimum.ToString();
                        csldrSurround.MaxValueText = csldrSurround.Maximum.ToString();
                        // Midpoint label, for example a 0 to 100 range shows 50; the sum is halved
                        // as a double, so an odd sum such as 0 to 99 shows 49.5.
                        csldrSurround.MidValueText = ((csldrSurround.Minimum + csldrSurround.Maximum) / 2).ToString();

                        ckboxTHXSurround.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /**
        * \brief  InitializeCrystalizer()
        *
        * Initialize the Crystalizer UI
        */
        void InitializeCrystalizer()
        {
            // Crystalizer has only the level form, with its visibility decided by the enable
            // control.
            MeltazoUtil.ValidateControl(MeltazoControlID.THXCrystalEnable, gridTHXCrystalizer);

            if (gridTHXCrystalizer.Visibility == Visibility.Visible)
            {
                MeltazoUtil.InitializeSlider(MeltazoControlID.THXCrystalValue, csldrCrystallizer);

                if (csldrCrystallizer.Visibility == Visibility.Visible)
                {
                    // Level slider: values are read and written as the parameter times 100.
                    csldrCrystallizer.ModeOrLevel = 0;

                    csldrCrystallizer.MinValueText = csldrCrystallizer.Minimum.ToString();
                    csldrCrystallizer.MaxValueText = csldrCrystallizer.Maximum.ToString();
                    csldrCrystallizer.MidValueText = ((csldrCrystallizer.Minimum + csldrCrystallizer.Maximum) / 2).ToString();
                }
            }
        }

        /**
        * \brief  InitializeBass()
        *
        * Initialize the Bass Controls
        */
        void InitializeBass()
        {
            // Only whether the read succeeds matters here: a successful read shows the bass grid
            // and a failure collapses it, and the boolean read is not used.
            bool bTempBool = false;

            if (MalCtrl.GetParamBool(MeltazoControlID.THXBassEnable, out bTempBool))
            {
                gridTHXBass.Visibility = Visibility.Visible;
            }
            else
            {
                gridTHXBass.Visibility = Visibility.Collapsed;
            }

            if (gridTHXBass.Visibility == Visibility.Visible)
            {
                double fltDefault, fltMin, fltMax, fltInc;
                uint uintAttribute;

                // Retrieve initial value for Bass and Save Max Value.
                if (MalCtrl.GetParamInfoRange(MeltazoControlID.THXBassValue, out fltDefault, out fltMin, out fltMax, out fltInc, out uintAttribute))
                {
                    // If the range query fails, flBassMax keeps its previous value (1.0 at first),
                    // so the slider stays in the fraction-times-100 interpretation.
                    flBassMax = fltMax;
                }

                // The slider range comes from InitializeSlider, separate from the flBassMax value
                // used to choose the scaling in UpdateBass and csldrBass_ValueChanged.
                MeltazoUtil.InitializeSlider(MeltazoControlID.THXBassValue, csldrBass);

                if (csldrBass.Visibility == Visibility.Visible)
                {
                    csldrBass.ModeOrLevel = 0;

                    csldrBass.MinValueText = csldrBass.Minimum.ToString();
                    csldrBass.MaxValueText = csldrBass.Maximum.ToString();
                    csldrBass.MidValueText = ((csldrBass.Minimum + csldrBass.Maximum) / 2).ToString();
                }
            }
        }
        /**
        * \brief  InitializeDialogPlus()
        *
        * Initialize the Dialogue Plus controls
        */
        void InitializeDialogPlus()
        {
            // Dialog plus, like surround, prefers a mode selector and falls back to an enable
            // checkbox with a level slider.
            if (MeltazoUtil.ValidateFeature(MeltazoControlID.THXDlgPlusMode))
            {
                MeltazoUtil.InitializeSlider(MeltazoControlID.THXDlgPlusMode, csldrDialogPlus);

                if (csldrDialogPlus.Visibility == Visibility.Visible)
                {
                    csldrDialogPlus.ModeOrLevel = 1;
                    csldrDialogPlus.MinValueText = MeltazoUtil.GetModeString(MeltazoControlID.THXDlgPlusMode, true, (uint)csldrDialogPlus.Minimum);
                    csldrDialogPlus.MaxValueText = MeltazoUtil.GetModeString(MeltazoControlID.THXDlgPlusMode, true, (uint)csldrDialogPlus.Maximum);
                    // Instead of a single mid label, the dialog plus mode slider labels modes 1
                    // and 2 on the left and right sides.
                    csldrDialogPlus.LeftSideValueText = MeltazoUtil.GetModeString(MeltazoControlID.THXDlgPlusMode, true, 1);
                    csldrDialogPlus.RightSideValueText = MeltazoUtil.GetModeString(MeltazoControlID.THXDlgPlusMode, true, 2);
                    csldrDialogPlus.SetForground(MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundBrush"));
                    csldrDialogPlus.IsActiveState = true;

                    gridTHXDialogPlus.Visibility = Visibility.Visible;
                    // The checkbox is hidden because, in mode form, activity follows the master
                    // power button (see UpdateDialogPlus).
                    ckboxTHXDialogPlus.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                MeltazoUtil.ValidateControl(MeltazoControlID.THXDlgPlusEnable, gridTHXDialogPlus);

                if (gridTHXDialogPlus.Visibility == Visibility.Visible)
                {
                    // Level form: range and labels come from THXDlgPlusValue, with mid text at the
                    // half-way point of the range.
                    MeltazoUtil.InitializeSlider(MeltazoControlID.THXDlgPlusValue, csldrDialogPlus);

                    if (csldrDialogPlus.Visibility == Visibility.Visible)
                    {
                        csldrDialogPlus.ModeOrLevel = 0;

                        csldrDialogPlus.MinValueText = csldrDialogPlus.Minimum.ToString();
                        csldrDialogPlus.MaxValueText = csldrDialogPlus.Maximum.ToString();
                        csldrDialogPlus.MidValueText = ((csldrDialogPlus.Minimum + csldrDialogPlus.Maximum) / 2).ToString();

                        ckboxTHXDialogPlus.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /**
        * \brief  InitializeSmartVolume()
        *
        * Initialize the Smart Volume controls
        */
        void InitializeSmartVolume()
        {
            // Smart volume prefers its plus-mode selector; otherwise it uses an enable checkbox, a
            // level slider and the normal/loud/night radio group.
            if (MeltazoUtil.ValidateFeature(MeltazoControlID.THXSmrtVolPlusMode))
            {
                MeltazoUtil.InitializeSlider(MeltazoControlID.THXSmrtVolPlusMode, csldrSmartVolume);

                if (csldrSmartVolume.Visibility == Visibility.Visible)
                {
                    csldrSmartVolume.ModeOrLevel = 1;
                    csldrSmartVolume.MinValueText = MeltazoUtil.GetModeString(MeltazoControlID.THXSmrtVolPlusMode, true, (uint)csldrSmartVolume.Minimum);
                    csldrSmartVolume.MaxValueText = MeltazoUtil.GetModeString(MeltazoControlID.THXSmrtVolPlusMode, true, (uint)csldrSmartVolume.Maximum);
                    csldrSmartVolume.MidValueText = MeltazoUtil.GetModeString(MeltazoControlID.THXSmrtVolPlusMode, true, 1);
                    csldrSmartVolume.SetForground(MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundBrush"));
                    csldrSmartVolume.IsActiveState = true;

                    gridTHXSmartVolume.Visibility = Visibility.Visible;
                    ckboxTHXSmartVolume.Visibility = Visibility.Hidden;
                    // The radio group for the old smart volume modes is hidden in the mode-slider
                    // form, since the selector replaces it.
                    gridTHXSVMode.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                MeltazoUtil.ValidateControl(MeltazoControlID.THXSmrtVolEnable, gridTHXSmartVolume);

                if (gridTHXSmartVolume.Visibility == Visibility.Visible)
                {
                    MeltazoUtil.InitializeSlider(MeltazoControlID.THXSmrtVolValue, csldrSmartVolume);

                    if (csldrSmartVolume.Visibility == Visibility.Visible)
                    {
                        csldrSmartVolume.ModeOrLevel = 0;

                        csldrSmartVolume.MinValueText = csldrSmartVolume.Minimum.ToString();
                        csldrSmartVolume.MaxValueText = csldrSmartVolume.Maximum.ToString();
                        csldrSmartVolume.MidValueText = ((csldrSmartVolume.Minimum + csldrSmartVolume.Maximum) / 2).ToString();

                        // Only the level form shows the enable checkbox; the radio group keeps its
                        // XAML visibility and is enabled later in UpdateSmartVolume.
                        ckboxTHXSmartVolume.Visibility = Visibility.Visible;
                    }
                }
            }
        }
        /**
        * \brief  UpdateMasterOnOff()
        *
        * Make sure that MTRO button match what is the controls
        */
        void UpdateMasterOnOff()
        {
            // Sets the power toggle from the hardware value of masterOnOffContrlID, then copies
            // its checked state onto every slider that is in mode form.
            MeltazoUtil.UpdateToggleButtonValue(masterOnOffContrlID, btnTHXPower);

            // A null (indeterminate) toggle state counts as off.
            bool isChecked = btnTHXPower.IsChecked ?? false;

            if (csldrSurround.ModeOrLevel == 1)
            {
                csldrSurround.IsActiveState = isChecked;
                // Off shows the slider with the disabled foreground brush; on restores the normal
                // text brush.
                csldrSurround.SetForground(isChecked  ? MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundBrush") : MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundDisableBrush"));
            }

            if (csldrSmartVolume.ModeOrLevel == 1)
            {
                csldrSmartVolume.IsActiveState = isChecked;
                csldrSmartVolume.SetForground(isChecked ? MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundBrush") : MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundDisableBrush"));
            }

            if (csldrDialogPlus.ModeOrLevel == 1)
            {
                csldrDialogPlus.IsActiveState = isChecked;
                csldrDialogPlus.SetForground(isChecked ? MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundBrush") : MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundDisableBrush"));
            }
        }

        /**
        * \brief  UpdateSurround()
        *
        * Make sure that Surround value and state match the controls
        */
        void UpdateSurround()
        {
            // Any ModeOrLevel other than 1 or 0 (a surround slider that was never set up) leaves
            // the surround controls untouched.
            if (csldrSurround.ModeOrLevel == 1)
            {
                UpdateSurroundValue(MeltazoControlID.THXSurroundMode);
            }
            else if (csldrSurround.ModeOrLevel == 0)
            {
                // Level form reads the enable state before the value so the active state and
                // colour are current when the value is shown.
                UpdateSurroundEnable();
                UpdateSurroundValue(MeltazoControlID.THXSurroundValue);
            }
        }

        /**
        * \brief  UpdateSurroundEnable()
        *
        * Check if THX Surround's state needs to be updated and do it if needed
        */
        void UpdateSurroundEnable()
        {
            // Acts only for a visible level slider in a visible grid; in mode form the checkbox is
            // hidden and the master button governs activity.
            if (gridTHXSurround.Visibility == Visibility.Visible && csldrSurround.Visibility == Visibility.Visible && csldrSurround.ModeOrLevel == 0)
            {
                MeltazoUtil.UpdateCheckboxValue(MeltazoControlID.THXSurroundEnable, ckboxTHXSurround);

                // The slider's active state and foreground colour both follow the surround
                // checkbox, with null treated as unchecked.
                csldrSurround.IsActiveState = ckboxTHXSurround.IsChecked ?? false;

                bool isChecked = ckboxTHXSurround.IsChecked ?? false;
                csldrSurround.SetForground(isChecked ? MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundBrush") : MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundDisableBrush"));
            }
        }

        /**
        * \brief  UpdateSurroundValue()
        *
        * Check if THX Surround's value needs to be updated and do it if needed
        */
        void UpdateSurroundValue(MeltazoControlID AID)
        {
            double fltTempDouble;
            int TempInt;
            uint TempUInt;

            switch (AID)
            {
                case MeltazoControlID.THXSurroundValue:

                    if (csldrSurround.ModeOrLevel == 0)
                    {
                        // Level values arrive as a fraction and are shown times 100, rounded: 0.42
                        // becomes 42.
                        if (MalCtrl.GetParamDouble(MeltazoControlID.THXSurroundValue, out fltTempDouble))
                        {
                            TempInt = (int)Math.Round((fltTempDouble * 100));
                            csldrSurround.Value = TempInt;
                        }
                        else
                        {
                            // On a failed read the slider is shown at 0 rather than keeping a
                            // stale position.
                            csldrSurround.Value = 0;
                        }

                        // The value text and tooltip are rebuilt from the slider's value after any
                        // clamping or rounding.
                        csldrSurround.ValueText = csldrSurround.Value.ToString();
                        csldrSurround.ToolTip = csldrSurround.ValueText;
                    }
                    break;

                case MeltazoControlID.THXSurroundMode:

                    // The switch case alone is not enough: the ID must also match the slider's
                    // set-up form, so a mode notification for a level slider is ignored.
                    if (csldrSurround.ModeOrLevel == 1)
                    {
                        // The mode is read as an unsigned integer and used directly as the slider
                        // position.
                        if (MalCtrl.GetParamInt(MeltazoControlID.THXSurroundMode, out TempUInt))
                        {
                            csldrSurround.Value = (int)TempUInt;
                        }
                        else
                        {
                            csldrSurround.Value = 0;
                        }

                        // In mode form the master power button, not a checkbox, decides whether
                        // surround looks active.
                        csldrSurround.IsActiveState = btnTHXPower.IsChecked ?? false;
                        csldrSurround.SetForground(btnTHXPower.IsChecked ?? false ? MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundBrush") : MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundDisableBrush"));
                    }
                    break;
            }
        }

        /**
        * \brief  UpdateCrystalizer()
        *
        * Check if Crystalizer's state and value needs to be updated and do it if needed
        */
        void UpdateCrystalizer()
        {
            // Nothing is refreshed while the crystalizer grid is hidden.
            if (gridTHXCrystalizer.Visibility == Visibility.Visible)
            {
                double fltTempDouble;
                int TempInt;

                // The checkbox is refreshed first because the slider's active state and colour are
                // copied from it right after.
                MeltazoUtil.UpdateCheckboxValue(MeltazoControlID.THXCrystalEnable, ckboxTHXCrystallizer);

                csldrCrystallizer.IsActiveState = ckboxTHXCrystallizer.IsChecked ?? false;

                bool isChecked = ckboxTHXCrystallizer.IsChecked ?? false;
                csldrCrystallizer.SetForground(isChecked ? MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundBrush") : MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundDisableBrush"));

                // Update the crystalizer value
                if (MalCtrl.GetParamDouble(MeltazoControlID.THXCrystalValue, out fltTempDouble))
                {
                    // Fraction to slider position, for example 0.7 becomes 70.
                    TempInt = (int)Math.Round((fltTempDouble * 100));
                    csldrCrystallizer.Value = TempInt;
                }
                else
                {
                    csldrCrystallizer.Value = 0;
                }

                csldrCrystallizer.ValueText = csldrCrystallizer.Value.ToString();
                csldrCrystallizer.ToolTip = csldrCrystallizer.ValueText;
            }
        }

        /**
        * \brief  UpdateBass()
        *
        * Check if Bass's state and value needs to be updated and do it if needed
        */
        void UpdateBass()
        {
            // Nothing is refreshed while the bass grid is hidden, for example after the enable
            // read failed in InitializeBass.
            if (gridTHXBass.Visibility == Visibility.Visible)
            {
                double fltTempDouble;
                int TempInt;

                MeltazoUtil.UpdateCheckboxValue(MeltazoControlID.THXBassEnable, ckboxTHXBass);

                csldrBass.IsActiveState = ckboxTHXBass.IsChecked ?? false;

                bool isChecked = ckboxTHXBass.IsChecked ?? false;
                csldrBass.SetForground(isChecked ? MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundBrush") : MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundDisableBrush"));

                // Update the Bass value
                if (MalCtrl.GetParamDouble(MeltazoControlID.THXBassValue, out fltTempDouble))
                {
                    // Scaling depends on the range maximum captured in InitializeBass. With a
                    // maximum of 1.0, a value of 0.35 shows as 35.
                    if (flBassMax == 1.0)
                    {
                        TempInt = (int)Math.Round((fltTempDouble * 100));
                        csldrBass.Value = TempInt;
                    }
                    else
                    {
                        // Other ranges are shown as raw values cut toward zero: 7.9 shows as 7 on
                        // a 0 to 12 range.
                        csldrBass.Value = (int)fltTempDouble;
                    }
                }
                else
                {
                    csldrBass.Value = 0;
                }

                csldrBass.ValueText = csldrBass.Value.ToString();
                csldrBass.ToolTip = csldrBass.ValueText;
            }
        }

        /**
        * \brief  UpdateDialogPlus()
        *
        * Check if Dialog Plus's state and value needs to be updated and do it if needed
        */
        void UpdateDialogPlus()
        {
            uint TempUInt;
            double fltTempDouble;
            int tempInt;

            // Mode form: the slider position is the mode number and activity follows the master
            // power button.
            if (csldrDialogPlus.ModeOrLevel == 1)
            {
                TempUInt = 0;
                if (MalCtrl.GetParamInt(MeltazoControlID.THXDlgPlusMode, out TempUInt))
                {
                    // A uint mode is cast to int for the slider.
                    csldrDialogPlus.Value = (int)TempUInt;
                }
                else
                {
                    csldrDialogPlus.Value = 0;
                }

                csldrDialogPlus.IsActiveState = btnTHXPower.IsChecked ?? false;

                bool isChecked = btnTHXPower.IsChecked ?? false;
                csldrDialogPlus.SetForground(isChecked ? MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundBrush") : MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundDisableBrush"));
            }
            else if(csldrDialogPlus.ModeOrLevel == 0)
            {
                // Level form: activity follows the dialog plus checkbox, and the value is the
                // fraction times 100.
                MeltazoUtil.UpdateCheckboxValue(MeltazoControlID.THXDlgPlusEnable, ckboxTHXDialogPlus);

                csldrDialogPlus.IsActiveState = ckboxTHXDialogPlus.IsChecked ?? false;

                bool isChecked = ckboxTHXDialogPlus.IsChecked ?? false;
                csldrDialogPlus.SetForground(isChecked ? MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundBrush") : MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundDisableBrush"));

                if (MalCtrl.GetParamDouble(MeltazoControlID.THXDlgPlusValue, out fltTempDouble))
                {
                    // For example 0.25 becomes a slider position of 25.
                    tempInt = (int)Math.Round((fltTempDouble * 100));
                    csldrDialogPlus.Value = tempInt;
                }
                else
                {
                    csldrDialogPlus.Value = 0;
                }

                csldrDialogPlus.ValueText = csldrDialogPlus.Value.ToString();
                csldrDialogPlus.ToolTip = csldrDialogPlus.ValueText;
            }
        }

        /**
        * \brief  UpdateSmartVolume()
        *
        * Check if Smart Volume's state and value needs to be updated and do it if needed
        */
        void UpdateSmartVolume()
        {
            uint TempUInt;
            double fltTempDouble;
            int tempInt;

            // Mode form: the plus mode is read as an integer, and activity and colour follow the
            // master power button.
            if (csldrSmartVolume.ModeOrLevel == 1)
            {
                TempUInt = 0;
                if (MalCtrl.GetParamInt(MeltazoControlID.THXSmrtVolPlusMode, out TempUInt))
                {
                    csldrSmartVolume.Value = (int)TempUInt;
                }
                else
                {
                    csldrSmartVolume.Value = 0;
                }


                csldrSmartVolume.IsActiveState = btnTHXPower.IsChecked ?? false;

                bool isChecked = btnTHXPower.IsChecked ?? false;
                csldrSmartVolume.SetForground(isChecked ? MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundBrush") : MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundDisableBrush"));
            }
            else if (csldrSmartVolume.ModeOrLevel == 0)
            {
                MeltazoUtil.UpdateCheckboxValue(MeltazoControlID.THXSmrtVolEnable, ckboxTHXSmartVolume);

                // The level and radio buttons are refreshed only while the enable checkbox is
                // enabled and the slider is visible.
                if (ckboxTHXSmartVolume.IsEnabled && csldrSmartVolume.Visibility == Visibility.Visible)
                {
                    if (MalCtrl.GetParamDouble(MeltazoControlID.THXSmrtVolValue, out fltTempDouble))
                    {
                        // Level fraction times 100, for example 0.6 becomes 60.
                        tempInt = (int)Math.Round((fltTempDouble * 100));
                        csldrSmartVolume.Value = tempInt;
                    }
                    else
                    {
                        csldrSmartVolume.Value = 0;
                    }

                    csldrSmartVolume.ValueText = csldrSmartVolume.Value.ToString();
                    csldrSmartVolume.ToolTip = csldrSmartVolume.ValueText;

                    // A failed read of the smart volume mode disables the radio group and leaves
                    // the slider's active state unchanged.
                    if (MalCtrl.GetParamInt(MeltazoControlID.THXSmrtVolMode, out TempUInt))
                    {
                        gridTHXSVMode.IsEnabled = true;

                        // Checks the radio button for the reported mode; any value outside the
                        // three known modes falls back to Normal.
                        switch (TempUInt)
                        {
                            case (uint)THX_DynamX_SVM_MODE.THX_DynamX_SVM_MODE_LOUD:
                                rbtnTHXSVLoud.IsChecked = true;
                                break;
                            case (uint)THX_DynamX_SVM_MODE.THX_DynamX_SVM_MODE_NIGHT:
                                rbtnTHXSVNight.IsChecked = true;
                                break;
                            case (uint)THX_DynamX_SVM_MODE.THX_DynamX_SVM_MODE_NORMAL:
                                rbtnTHXSVNormal.IsChecked = true;
                                break;
                            default:
                                rbtnTHXSVNormal.IsChecked = true;
                                break;
                        }
                        // The radio group and each button are enabled only while smart volume is
                        // enabled, and the slider's active state and colour follow the same
                        // checkbox.
                        gridTHXSVMode.IsEnabled = ckboxTHXSmartVolume.IsChecked ?? false;
                        rbtnTHXSVNormal.IsEnabled = ckboxTHXSmartVolume.IsChecked ?? false;
                        rbtnTHXSVLoud.IsEnabled = ckboxTHXSmartVolume.IsChecked ?? false;
                        rbtnTHXSVNight.IsEnabled = ckboxTHXSmartVolume.IsChecked ?? false;

                        csldrSmartVolume.IsActiveState = ckboxTHXSmartVolume.IsChecked ?? false;

                        bool isChecked = ckboxTHXSmartVolume.IsChecked ?? false;
                        csldrSmartVolume.SetForground(isChecked ? MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundBrush") : MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundDisableBrush"));
                    }
                    else
                    {
                        // Without a readable mode the radio group is disabled, whatever the
                        // checkbox shows.
                        gridTHXSVMode.IsEnabled = false;
                    }
                }
            }
        }

        /**
        * \brief  btnTHXPower_Click()
        *
        * If the user clicks the power button
        * Update the status of the master on/off button on main GUI.
        */
        private void btnTHXPower_Click(object sender, RoutedEventArgs e)
        {
            //nM12 SBX compat
            MalCtrl.SetParamBool(masterOnOffContrlID, btnTHXPower.IsChecked ?? false);
        }

        /**
        * \brief  ckboxTHXSurround_Check()
        *
        * Check the checkbox status and send corresponding command to DSP.
        */
        private void ckboxTHXSurround_Click(object sender, RoutedEventArgs e)
        {
            // Writes the checkbox state straight to the enable parameter; a null state is sent as
            // false.
            MalCtrl.SetParamBool(MeltazoControlID.THXSurroundEnable, ckboxTHXSurround.IsChecked ?? false);

            try
            {
                // Analytics event for the new state; exceptions are swallowed so tracking cannot
                // undo or block the setting.
                CTGA.SendEvent("State Selection", "Surround", ckboxTHXSurround.IsChecked ?? false ? "Enabled" : "Disabled", 0);
            }
            catch
            {
            }
        }

        /**
        * \brief  ckboxTHXCrystallizer_Checked()
        *
        * Check the checkbox status and send corresponding command to DSP.
        */
        private void ckboxTHXCrystallizer_Click(object sender, RoutedEventArgs e)
        {
            // Writes the crystalizer enable parameter from the checkbox, with null sent as false.
            MalCtrl.SetParamBool(MeltazoControlID.THXCrystalEnable, ckboxTHXCrystallizer.IsChecked ?? false);

            try
            {
                CTGA.SendEvent("State Selection", "Crystalizer", ckboxTHXCrystallizer.IsChecked ?? false ? "Enabled" : "Disabled", 0);
            }
            catch
            {
            }
        }

        /**
        * \brief  ckboxTHXBass_Checked()
        *
        * Check the checkbox status and send corresponding command to DSP.
        */
        private void ckboxTHXBass_Click(object sender, RoutedEventArgs e)
        {
            // Writes the bass enable parameter from the checkbox, with null sent as false.
            MalCtrl.SetParamBool(MeltazoControlID.THXBassEnable, ckboxTHXBass.IsChecked ?? false);

            try
            {
                CTGA.SendEvent("State Selection", "Bass", ckboxTHXBass.IsChecked ?? false ? "Enabled" : "Disabled", 0);
            }
            catch
            {
            }
        }

        /**
        * \brief  ckboxTHXSmartVolume_Checked()
        *
        * Check the checkbox status and send corresponding command to DSP.
        */
        private void ckboxTHXSmartVolume_Click(object sender, RoutedEventArgs e)
        {
            // Writes the smart volume enable parameter from the checkbox, with null sent as false.
            MalCtrl.SetParamBool(MeltazoControlID.THXSmrtVolEnable, ckboxTHXSmartVolume.IsChecked ?? false);

            try
            {
                CTGA.SendEvent("State Selection", "Smart Volume", ckboxTHXSmartVolume.IsChecked ?? false ? "Enabled" : "Disabled", 0);
            }
            catch
            {
            }
        }

        /**
        * \brief  ckboxTHXDialogPlus_Checked()
        *
        * Check the checkbox status and send corresponding command to DSP.
        */
        private void ckboxTHXDialogPlus_Click(object sender, RoutedEventArgs e)
        {
            // Writes the dialog plus enable parameter from the checkbox, with null sent as false.
            MalCtrl.SetParamBool(MeltazoControlID.THXDlgPlusEnable, ckboxTHXDialogPlus.IsChecked ?? false);

            try
            {
                CTGA.SendEvent("State Selection", "Dialog Plus", ckboxTHXDialogPlus.IsChecked ?? false ? "Enabled" : "Disabled", 0);
            }
            catch
            {
            }
        }

        /**
        * \brief  rbtnTHXSVMode_SelectionChanged()
        *
        * Check the mode status and send corresponding command to DSP.
        */
        private void rbtnTHXSVMode_Click(object sender, RoutedEventArgs e)
        {
            // Shared handler for all three mode radio buttons. It acts only if the current mode
            // can be read, and nothing is written when that read fails.
            uint TempUInt;

            if (MalCtrl.GetParamInt(MeltazoControlID.THXSmrtVolMode, out TempUInt))
            {
                THX_DynamX_SVM_MODE Mode;

                // Checks Loud first, then Night; if neither is checked the mode is Normal.
                if (rbtnTHXSVLoud.IsChecked ?? false)
                {
                    Mode = THX_DynamX_SVM_MODE.THX_DynamX_SVM_MODE_LOUD;
                }
                else if (rbtnTHXSVNight.IsChecked ?? false)
                {
                    Mode = THX_DynamX_SVM_MODE.THX_DynamX_SVM_MODE_NIGHT;
                }
                else
                {
                    Mode = THX_DynamX_SVM_MODE.THX_DynamX_SVM_MODE_NORMAL;
                }

                // The mode is written only when it differs from the current value, so clicking the
                // already-selected button sends nothing.
                if (((uint)Mode != TempUInt))
                {
                    MalCtrl.SetParamInt(MeltazoControlID.THXSmrtVolMode, (uint)Mode);
                }
            }
        }

        /**
        * \brief  Surround Value changed event callback function.
        *
        */
        private void csldrSurround_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            // Changes made by the page itself while bUpdateUI is set are not sent back.
            if (!bUpdateUI)
            {
                // surround mode
                if (csldrSurround.ModeOrLevel == 1)
                {
                    ChangedValue = csldrSurround.Value;
                    // Mode form: the slider position is sent as the mode number, so position 2
                    // sets mode 2.
                    MalCtrl.SetParamInt(MeltazoControlID.THXSurroundMode, (uint)ChangedValue);
                }
                else if (csldrSurround.ModeOrLevel == 0)
                {
                    // Level form: the position is converted back to a fraction, for example 42
                    // becomes 0.42.
                    ChangedValue = (double)csldrSurround.Value / 100.0;
                    MalCtrl.SetParamDouble(MeltazoControlID.THXSurroundValue, ChangedValue);

                    // Moving the level slider while surround is disabled also turns surround on;
                    // the checkbox is not changed here.
                    if (!(ckboxTHXSurround.IsChecked ?? false))
                    {
                        MalCtrl.SetParamBool(MeltazoControlID.THXSurroundEnable, true);
                    }
                }
            }
        }

        /**
        * \brief  csldrCrystalizer_ValueChanged()
        *
        * Crystalizer slider value change event handler
        */
        private void csldrCrystalizer_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            if (!bUpdateUI)
            {
                // Position to fraction, for example 70 becomes 0.7.
                ChangedValue = (double)csldrCrystallizer.Value / 100.0;
                MalCtrl.SetParamDouble(MeltazoControlID.THXCrystalValue, ChangedValue);

                // Moving the slider enables the crystalizer if its checkbox is unchecked.
                if (!(ckboxTHXCrystallizer.IsChecked ?? false))
                {
                    MalCtrl.SetParamBool(MeltazoControlID.THXCrystalEnable, true);
                }
            }
        }

        /**
        * \brief  csldrBass_ValueChanged()
        *
        * Bass slider value change event handler
        */
        private void csldrBass_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            // Since Bass's is 0 to 100, need to divided the value by 100
            if (flBassMax == 1.0)
            {
                // Fraction range: position 35 is sent as 0.35.
                if (!bUpdateUI)
                {
                    ChangedValue = (double)csldrBass.Value / 100.0;
                    MalCtrl.SetParamDouble(MeltazoControlID.THXBassValue, ChangedValue);
                }
            }
            // No need to divide SBX Bass since its 0 to 12
            else
            {
                if (!bUpdateUI)
                {
                    // Raw range: position 7 is sent as 7.0.
                    MalCtrl.SetParamDouble(MeltazoControlID.THXBassValue, (double)csldrBass.Value);
                }
            }

            // Any user change to the bass slider also enables bass when its checkbox is unchecked.
            if (!bUpdateUI)
            {
                if (!(ckboxTHXBass.IsChecked ?? false))
                {
                    MalCtrl.SetParamBool(MeltazoControlID.THXBassEnable, true);
                }
            }
        }

        /**
        * \brief  sldrTHXBassFreq_ValueChanged()
        *
        * Bass frequency slider value change event handler (no action)
        */
        private void sldrTHXXBassFreq_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        /**
        * \brief  csldrDialogPlus_ValueChanged()
        *
        * DialogPlus slider value change event handler
        */
        private void csldrDialogPlus_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            // Programmatic updates are ignored, as in the other slider handlers.
            if (!bUpdateUI)
            {
                // mode slider
                if (csldrDialogPlus.ModeOrLevel == 1)
                {
                    ChangedValue = csldrDialogPlus.Value;
                    // Mode form: the position is sent unchanged as the dialog plus mode.
                    MalCtrl.SetParamInt(MeltazoControlID.THXDlgPlusMode, (uint)ChangedValue);
                }
                else if (csldrDialogPlus.ModeOrLevel == 0)
                {
                    // Level form: the position is sent divided by 100, and the feature is enabled
                    // if its checkbox is unchecked.
                    ChangedValue = (double)csldrDialogPlus.Value / 100.0;
                    MalCtrl.SetParamDouble(MeltazoControlID.THXDlgPlusValue, ChangedValue);

                    if (!(ckboxTHXDialogPlus.IsChecked ?? false))
                    {
                        MalCtrl.SetParamBool(MeltazoControlID.THXDlgPlusEnable, true);
                    }
                }
            }
        }

        /**
        * \brief  csldrSmartVolume_ValueChanged()
        *
        * SmartVolume slider value change event handler
        */
        private void csldrSmartVolume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            // Programmatic updates are ignored, as in the other slider handlers.
            if (!bUpdateUI)
            {
                // mode slider
                if (csldrSmartVolume.ModeOrLevel == 1)
                {
                    ChangedValue = csldrSmartVolume.Value;
                    // Mode form: the position is sent as the plus-mode number.
                    MalCtrl.SetParamInt(MeltazoControlID.THXSmrtVolPlusMode, (uint)ChangedValue);
                }
                else if (csldrSmartVolume.ModeOrLevel == 0)
                {
                    // In level form, a user move first switches the radio mode to Normal when
                    // another mode is selected, then sends the level.
                    if (!(rbtnTHXSVNormal.IsChecked ?? false))
                    {
                        MalCtrl.SetParamInt(MeltazoControlID.THXSmrtVolMode, (uint)THX_DynamX_SVM_MODE.THX_DynamX_SVM_MODE_NORMAL);
                    }

                    // Position to fraction, for example 60 becomes 0.6.
                    ChangedValue = (double)csldrSmartVolume.Value / 100.0;
                    MalCtrl.SetParamDouble(MeltazoControlID.THXSmrtVolValue, ChangedValue);

                    if (!(ckboxTHXSmartVolume.IsChecked ?? false))
                    {
                        // Enables smart volume if its checkbox is unchecked, so moving the slider
                        // takes effect.
                        MalCtrl.SetParamBool(MeltazoControlID.THXSmrtVolEnable, true);
                    }
                }
            }
        }

        /**
        * \brief  txtBlock_IsEnabledChanged()
        *
        * Change color to white when enabled, grey when disabled
        */
        private void txtBlock_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The handler casts the sender to TextBlock and switches between the normal and
            // disabled font brushes as IsEnabled changes.
            if ((sender as TextBlock).IsEnabled)
            {
                (sender as TextBlock).Foreground = MeltazoUtil.GetResourceSolidColorBrush("MainFontBrush");
            }
            else
            {
                (sender as TextBlock).Foreground = MeltazoUtil.GetResourceSolidColorBrush("MainFontDisableBrush");
            }
        }
    }
}

/*
 * Runs a sound-effects page that shows device effect settings (surround, crystalizer, bass,
 * dialog, smart volume and a master switch) in checkboxes, sliders and radio buttons, and writes
 * user changes back through MalCtrl. The first Loaded event, or ResetPage(true), runs
 * InitializePage. That first decides which groups are visible and sets up their sliders, then
 * reads current values into them. Afterwards UpdateFeature refreshes only the feature tied to a
 * changed control ID. bUpdateUI is raised around every programmatic refresh so that slider
 * ValueChanged handlers, which also fire when code assigns Value, send nothing back to the device.
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace Meltazo
{
    public partial class SBXMenuPage : MeltazoPage
    {
        /// <summary>
        /// Control ID used to read and write the master switch. The constructor replaces this
        /// default with the ID chosen from the device's hardware ID, and both the button refresh
        /// and the click handler use this field.
        /// </summary>
        MeltazoControlID masterOnOffContrlID = MeltazoControlID.THXMasterOnOff;

        /// <summary>
        /// Parameter access for every Get and Set call on this page; assigned once in the
        /// constructor and used by all refresh methods and handlers.
        /// </summary>
        private MeltazoControl MalCtrl;
        /// <summary>
        /// Font size for the value text of the mode-style sliders (surround mode and smart volume
        /// plus mode). It is applied only when those sliders are set up in place of the level
        /// sliders.
        /// </summary>
        int nModeTextFontSize = 14;
        MainWindow mainWin;
        /// <summary>
        /// True while a full page initialization is still owed. The Loaded handler and
        /// ResetPage(true) clear it before running InitializePage. While it is set, UpdateFeature
        /// ignores control changes.
        /// </summary>
        Boolean bFirstLaunch = true;
        /// <summary>
        /// Raised while code pushes device values into controls. During that time the ValueChanged
        /// handlers still refresh their display text but skip every device write. UpdateFeature,
        /// InitializeControls and UpdateControls each set it at the start and clear it at the end.
        /// </summary>
        Boolean bUpdateUI = false;
        /// <summary>
        /// Scratch value for the slider handlers. Each handler assigns it before reading it, so
        /// nothing carries over between calls.
        /// </summary>
        double ChangedValue;
        /// <summary>
        /// Maximum of the bass range last reported by the device. Exactly 1 selects the percent
        /// mapping in UpdateBass and csldrBass_ValueChanged; any other value selects raw units. If
        /// the range query fails, the previous value is kept.
        /// </summary>
        double flBassMax = 1;  // default [0..1]

        /// <summary>
        /// Stores the parameter object and window, then chooses the master switch ID for the
        /// connected hardware before any refresh can read it.
        /// </summary>
        public SBXMenuPage(MeltazoControl ACtrl, CTAudioLibrary AudioLib, MainWindow mainWinTemp)
        {
            InitializeComponent();

            MalCtrl = ACtrl;
            mainWin = mainWinTemp;

            // To support devices with alternative control identifier
            masterOnOffContrlID = ProductInfo.GetMasterOnOffControlID(AudioLib.HardwareID);
            Util.PrintDebug("masterOnOffContrlID = " + masterOnOffContrlID.ToString());

            // Upper-cases the label once after InitializeComponent has loaded it. This requires
            // the label's Content to be non-null at that point.
            lblTHXPower.Content = lblTHXPower.Content.ToString().ToUpper();
        }

        /// <summary>
        /// With AUpdateNow true, the page is rebuilt at once. Otherwise the page is only marked for
        /// a rebuild, which the next Loaded event performs; until then UpdateFeature refreshes
        /// nothing.
        /// </summary>
        public override void ResetPage(Boolean AUpdateNow)
        {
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

        /// <summary>
        /// Only the two listed group IDs are handled; any other group falls through the outer
        /// switch with no effect. Inside them, each control ID maps to the refresh method for its
        /// feature, and unlisted IDs do nothing.
        /// </summary>
        public override void UpdateFeature(MeltazoGroupID AGroupID, MeltazoControlID AID, Boolean AUpdateNow)
        {
            switch (AGroupID)
            {
                case MeltazoGroupID.THXTruStudioPro:
                case MeltazoGroupID.EffectsProfile:
                    // Raised before any refresh, so that assigning slider values inside the update
                    // methods does not write the same values back to the device.
                    bUpdateUI = true;
                    if (bFirstLaunch == false)
                    {
                        switch (AID)
                        {
                            case MeltazoControlID.THXMasterOnOff:
                                UpdateMasterOnOff();
                                break;
                            case MeltazoControlID.THXSurroundEnable:
                            case MeltazoControlID.THXSimpleSurroundEnable:
                            case MeltazoControlID.THXSurroundActiveType:
                                UpdateSurroundEnable();
                                break;
                            case MeltazoControlID.THXSurroundValue:
                            case MeltazoControlID.THXSurroundMode:
                            case MeltazoControlID.THXSimpleSurroundValue:
                                UpdateSurroundValue(AID);
                                break;
                            case MeltazoControlID.THXCrystalEnable:
                            case MeltazoControlID.THXCrystalValue:
                                UpdateCrystalizer();
                                break;
                            // Bass visibility and flBassMax are recomputed from the device before
                            // values are read, because UpdateBass tests both.
                            case MeltazoControlID.THXBassEnable:
                                InitializeBass();
                                UpdateBass();
                                break;
                            case MeltazoControlID.THXBassValue:
                            case MeltazoControlID.THXBassFreqValue:
                                UpdateBass();
                                break;
                            case MeltazoControlID.THXDlgPlusEnable:
                            case MeltazoControlID.THXDlgPlusValue:
                            case MeltazoControlID.THXDlgPlusMode:
                                UpdateDialogPlus();
                                break;
                            case MeltazoControlID.THXSmrtVolEnable:
                            case MeltazoControlID.THXSmrtVolValue:
                            case MeltazoControlID.THXSmrtVolMode:
                            case MeltazoControlID.THXSmrtVolPlusMode:
                                UpdateSmartVolume();
                                break;
                            // Either master ID refreshes the button through masterOnOffContrlID,
                            // not through the ID that changed.
                            case MeltazoControlID.SBXMasterOnOff:
                                UpdateMasterOnOff();
                                break;
                        }
                    }
                    bUpdateUI = false;
                    break;
            }
        }

        #region Page Control
        private void SBXMenuPg_Initialized(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The view report is wrapped in an empty catch, so a reporting failure cannot stop the
        /// page from loading. The full initialization then runs once; later loads do nothing until
        /// ResetPage(false) sets bFirstLaunch again.
        /// </summary>
        private void SBXMenuPg_Loaded(object sender, RoutedEventArgs e)
        {
            // Send GA events report
            try{
                CTGA.SendView("Sound Effects");
            } catch{ }

            if (bFirstLaunch == true)
            {
                bFirstLaunch = false;
                InitializePage();
            }
        }

        private void SBXMenuPg_Unloaded(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region User Defined Function
        // Initialize and update the display controls
        private void InitializePage()
        {
            // Initialization must come first. It sets the visibility and slider setup that every
            // update method tests before reading device values.
            InitializeControls();

            UpdateControls();
        }

        // Initialize the controls
        private void InitializeControls()
        {
            // Raised while sliders are set up, so any ValueChanged raised by that setup sends
            // nothing to the device.
            bUpdateUI = true;

            InitializeMasterOnOff();

            InitializeSurround();

            InitializeCrystalizer();

            InitializeBass();

            InitializeDialogPlus();

            InitializeSmartVolume();

            bUpdateUI = false;
        }

        // Update all controls
        private void UpdateControls()
        {
            // Device values are assigned to the sliders below; the flag keeps their ValueChanged
            // handlers from writing those values back.
            bUpdateUI = true;

            //Initialize and Update the master on/off button
            UpdateMasterOnOff();

            // Update button and slider states
            UpdateSurround();

            UpdateCrystalizer();

            UpdateBass();

            UpdateDialogPlus();

            UpdateSmartVolume();

            bUpdateUI = false;
        }

        // Hide THX master on/off button.
        private void InitializeMasterOnOff()
        {
            // The master grid is collapsed on every initialization. UpdateMasterOnOff still
            // refreshes btnTHXPower inside it.
            gridTHXMaster.Visibility = Visibility.Collapsed;
        }

        // Update THX Surround Prameters
        void InitializeSurround()
        {
            // The full surround control is tried first. When that leaves the grid not visible, the
            // simple-surround control is tried against the same grid. The returned flags are not
            // used; the grid's Visibility after each call decides the next step.
            Boolean bVisible = MeltazoUtil.ValidateControl(MeltazoControlID.THXSurroundEnable, gridTHXSurround);

            if (gridTHXSurround.Visibility != Visibility.Visible)
            {
                bVisible = MeltazoUtil.ValidateControl(MeltazoControlID.THXSimpleSurroundEnable, gridTHXSurround);
            }

            if (gridTHXSurround.Visibility == Visibility.Visible)
            {
                // At most one surround slider is kept. If the level slider is visible after setup,
                // the mode slider is collapsed; otherwise the mode slider is set up with the mode
                // font. UpdateSurroundEnable uses the same visibility test to pick which slider to
                // refresh.
                MeltazoUtil.InitializeSlider(MeltazoControlID.THXSurroundValue, csldrSurround);
                if (csldrSurround.Visibility == Visibility.Visible)
                {
                    csldrSurroundMode.Visibility = Visibility.Collapsed;
                }
                else
                {
                    MeltazoUtil.InitializeSlider(MeltazoControlID.THXSurroundMode, csldrSurroundMode);
                    csldrSurroundMode.tblkValue.FontSize = nModeTextFontSize;
                }
            }
        }

        // Update THX Crystalizer Prameters
        void InitializeCrystalizer()
        {
            // As with surround, the grid's Visibility after ValidateControl decides whether the
            // level slider is set up.
            Boolean bVisible = MeltazoUtil.ValidateControl(MeltazoControlID.THXCrystalEnable, gridTHXCrystalizer);
            if (gridTHXCrystalizer.Visibility == Visibility.Visible)
            {
                MeltazoUtil.InitializeSlider(MeltazoControlID.THXCrystalValue, csldrCrystallizer);
            }
        }

        // Update THX Bass Prameters
        void InitializeBass()
        {
            Boolean bOnOff = false;

            // Bass visibility depends only on whether the enable parameter can be read, not on its
            // value; bOnOff is not used.
            if (MalCtrl.GetParamBool(MeltazoControlID.THXBassEnable, out bOnOff) == true)
            {
                gridTHXBass.Visibility = Visibility.Visible;
            }
            else
            {
                gridTHXBass.Visibility = Visibility.Collapsed;
            }

            if (gridTHXBass.Visibility == Visibility.Visible)
            {
                // The range outputs start at zero, but only flMax is kept, and only when the query
                // succeeds.
                double flDef = 0;
                double flMin = 0;
                double flMax = 0;
                double flStep = 0;
                uint nAttribute = 0;

                if (MalCtrl.GetParamInfoRange(MeltazoControlID.THXBassValue, out flDef, out flMin, out flMax, out flStep, out nAttribute))
                {
                    // The bass scale is chosen from the maximum of the reported range. A maximum
                    // of exactly 1 means a 0..1 fraction and keeps the percent mapping; any other
                    // value makes the slider show and send raw device units.
                    flBassMax = flMax;
                }

                MeltazoUtil.InitializeSlider(MeltazoControlID.THXBassValue, csldrBass);
            }
        }

        // Update THX Dialog Plus Prameters
        void InitializeDialogPlus()
        {
            Boolean bVisible = MeltazoUtil.ValidateControl(MeltazoControlID.THXDlgPlusEnable, gridTHXDialogPlus);
            if (gridTHXDialogPlus.Visibility == Visibility.Visible)
            {
                // The dialog mode slider is collapsed whenever the group is shown, so
                // UpdateDialogPlus works only with the level slider.
                csldrDialogPlusMode.Visibility = Visibility.Collapsed;
                MeltazoUtil.InitializeSlider(MeltazoControlID.THXDlgPlusValue, csldrDialogPlus);
            }
        }

        // Update THX Smart Volume Prameters
        void InitializeSmartVolume()
        {
            Boolean bVisible = MeltazoUtil.ValidateControl(MeltazoControlID.THXSmrtVolEnable, gridTHXSmartVolume);
            if (gridTHXSmartVolume.Visibility == Visibility.Visible)
            {
                // The mode radio grid is validated separately. The level slider and the plus-mode
                // slider then follow the same either-or rule as surround: the plus-mode slider is
                // collapsed when the level slider is visible, and otherwise set up with the mode
                // font.
                bVisible = MeltazoUtil.ValidateControl(MeltazoControlID.THXSmrtVolMode, gridTHXSVMode);
                MeltazoUtil.InitializeSlider(MeltazoControlID.THXSmrtVolValue, csldrSmartVolume);
                if (csldrSmartVolume.Visibility == Visibility.Visible)
                {
                    csldrSmartVolumePlusMode.Visibility = Visibility.Collapsed;
                }
                else
                {
                    MeltazoUtil.InitializeSlider(MeltazoControlID.THXSmrtVolPlusMode, csldrSmartVolumePlusMode);
                    csldrSmartVolumePlusMode.tblkValue.FontSize = nModeTextFontSize;
                }
            }
        }

        void UpdateMasterOnOff()
        {
            // Reads the master state through masterOnOffContrlID, so hardware with the alternative
            // ID is refreshed from its own control.
            MeltazoUtil.UpdateToggleButtonValue(masterOnOffContrlID, btnTHXPower);
        }

        // Update surround menu
        void UpdateSurround()
        {
            // Refreshes the enable state first, then the level slider. When the mode slider is in
            // use, its value is refreshed from inside UpdateSurroundEnable.
            UpdateSurroundEnable();

            UpdateSurroundValue(MeltazoControlID.THXSurroundValue);
        }

        // Update surround on/off button and Normal slider states
        void UpdateSurroundEnable()
        {
            if (gridTHXSurround.Visibility == Visibility.Visible)
            {
                // Full surround: the checkbox follows the device enable state, and the slider's
                // active state and text brush follow the checkbox.
                if (csldrSurround.Visibility == Visibility.Visible)
                {
                    MeltazoUtil.UpdateCheckboxValue(MeltazoControlID.THXSurroundEnable, ckboxTHXSurround);
                    csldrSurround.IsActiveState = ckboxTHXSurround.IsChecked == true;
                    csldrSurround.tblkValue.Foreground = (ckboxTHXSurround.IsChecked == true) ? MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundBrush") : MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundDisableBrush");
                }
                // If SimpleSurround, Update surround on/off button and Mode slider states
                else if (csldrSurroundMode.Visibility == Visibility.Visible)
                {
                    // Simple surround has no separate on/off switch. The checkbox is forced
                    // checked and hidden; Hidden, unlike Collapsed, keeps its layout space. The
                    // mode slider is then shown as active and its value is read.
                    ckboxTHXSurround.IsChecked = true;
                    ckboxTHXSurround.Visibility = Visibility.Hidden;
                    csldrSurroundMode.IsActiveState = ckboxTHXSurround.IsChecked == true;
                    csldrSurroundMode.tblkValue.Foreground = (ckboxTHXSurround.IsChecked == true) ? MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundBrush") : MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundDisableBrush");
                    if (ckboxTHXSurround.IsChecked == true)
                    {
                        UpdateSurroundValue(MeltazoControlID.THXSurroundMode);
                    }
                    else
                    {
                        csldrSurroundMode.ValueText = MeltazoUtil.GetModeString(MeltazoControlID.THXSurroundMode, true, 0);
                    }
                }
            }
        }

        // Update surround slider
        void UpdateSurroundValue(MeltazoControlID AID)
        {
            // Reads the device value for the requested surround control into its slider; a failed
            // read shows 0. Any other ID, such as the simple-surround value sent by UpdateFeature,
            // matches neither case and changes nothing.
            switch (AID)
            {
                case MeltazoControlID.THXSurroundValue:
                    double flTemp;
                    int nTemp;
                    if (MalCtrl.GetParamDouble(MeltazoControlID.THXSurroundValue, out flTemp) == true)
                    {
                        // The device value is a 0..1 fraction shown as a rounded percent: 0.456
                        // becomes Math.Round(45.6) = 46. Midpoints round to even, so 0.125 gives
                        // 12.
                        nTemp = (int)Math.Round(flTemp * 100);
                        csldrSurround.Value = nTemp;
                    }
                    else
                    {
                        csldrSurround.Value = 0;
                    }
                    break;
                case MeltazoControlID.THXSurroundMode:
                    uint nTemp2;
                    if (MalCtrl.GetParamInt(MeltazoControlID.THXSurroundMode, out nTemp2) == true)
                    {
                        // Mode values go to the slider unscaled. The shown text comes from
                        // GetModeString, using that mode and whether the checkbox is checked.
                        csldrSurroundMode.Value = (int)nTemp2;
                        csldrSurroundMode.ValueText = MeltazoUtil.GetModeString(MeltazoControlID.THXSurroundMode, ckboxTHXSurround.IsChecked == true, nTemp2);
                    }
                    else
                    {
                        csldrSurroundMode.Value = 0;
                    }
                    break;
            }
        }

        // Update Crystalizer Button and Slider
        void UpdateCrystalizer()
        {
            // Skipped when the crystalizer group was left hidden during initialization, so no
            // device read happens for an unsupported feature.
            if (gridTHXCrystalizer.Visibility == Visibility.Visible)
            {
                double flTemp;
                int nTemp;

                MeltazoUtil.UpdateCheckboxValue(MeltazoControlID.THXCrystalEnable, ckboxTHXCrystallizer);
                csldrCrystallizer.IsActiveState = ckboxTHXCrystallizer.IsChecked == true;
                csldrCrystallizer.tblkValue.Foreground = (ckboxTHXCrystallizer.IsChecked == true) ? MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundBrush") : MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundDisableBrush");

                // Uses the same percent mapping as surround: 0.5 shows 50, and a failed read shows
                // 0.
                if (MalCtrl.GetParamDouble(MeltazoControlID.THXCrystalValue, out flTemp) == true)
                {
                    nTemp = (int)Math.Round(flTemp * 100);
                    csldrCrystallizer.Value = nTemp;
                }
                else
                {
                    csldrCrystallizer.Value = 0;
                }
            }
        }

        // Update Bass Button and Slider
        void UpdateBass()
        {
            // Runs only if InitializeBass found the enable parameter readable.
            if (gridTHXBass.Visibility == Visibility.Visible)
            {
                double flTemp;
                int nTemp;

                MeltazoUtil.UpdateCheckboxValue(MeltazoControlID.THXBassEnable, ckboxTHXBass);
                csldrBass.IsActiveState = ckboxTHXBass.IsChecked == true;
                csldrBass.tblkValue.Foreground = (ckboxTHXBass.IsChecked == true) ? MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundBrush") : MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundDisableBrush");

                if (MalCtrl.GetParamDouble(MeltazoControlID.THXBassValue, out flTemp) == true)
                {
                    // Exact comparison with 1. A maximum of 1 shows percents (0.3 gives 30). Any
                    // other maximum shows the raw value truncated toward zero, so 12.7 gives 12.
                    if (flBassMax == 1)         // [0..1]
                    {
                        nTemp = (int)Math.Round(flTemp * 100);
                        csldrBass.Value = nTemp;
                    }
                    else
                    {
                        csldrBass.Value = (int)(flTemp);
                    }
                }
                else
                {
                    csldrBass.Value = 0;
                }
            }
        }

        // Update Dialog Plus Button and Slider
        void UpdateDialogPlus()
        {
            // Runs only while the dialog checkbox itself is visible; the percent mapping below
            // matches the other level sliders.
            if (ckboxTHXDialogPlus.Visibility == Visibility.Visible)
            {
                double flTemp;
                int nTemp;

                MeltazoUtil.UpdateCheckboxValue(MeltazoControlID.THXDlgPlusEnable, ckboxTHXDialogPlus);
                csldrDialogPlus.IsActiveState = ckboxTHXDialogPlus.IsChecked == true;
                csldrDialogPlus.tblkValue.Foreground = (ckboxTHXDialogPlus.IsChecked == true) ? MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundBrush") : MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundDisableBrush");

                if (MalCtrl.GetParamDouble(MeltazoControlID.THXDlgPlusValue, out flTemp) == true)
                {
                    nTemp = (int)Math.Round(flTemp * 100);
                    csldrDialogPlus.Value = nTemp;
                }
                else
                {
                    csldrDialogPlus.Value = 0;
                }
            }
        }

        // Update Smart Volume Button and Slider
        void UpdateSmartVolume()
        {
            uint nMode;

            // Gated on the checkbox's IsEnabled. The level-slider branch and the plus-mode branch
            // follow the either-or choice made in InitializeSmartVolume.
            if (ckboxTHXSmartVolume.IsEnabled == true)
            {
                MeltazoUtil.UpdateCheckboxValue(MeltazoControlID.THXSmrtVolEnable, ckboxTHXSmartVolume);
                if (csldrSmartVolume.Visibility == Visibility.Visible)
                {
                    double flTemp;
                    int nTemp;

                    if (MalCtrl.GetParamDouble(MeltazoControlID.THXSmrtVolValue, out flTemp) == true)
                    {
                        nTemp = (int)Math.Round(flTemp * 100);
                        csldrSmartVolume.Value = nTemp;
                    }
                    else
                    {
                        csldrSmartVolume.Value = 0;
                    }

                    // If the mode can be read, 1 checks loud, 2 checks night, and 0 or any other
                    // value checks normal. The grid is enabled while the selection is made, then
                    // left enabled only if smart volume is on. A failed read disables the grid and
                    // leaves the slider's active state as it was.
                    if (MalCtrl.GetParamInt(MeltazoControlID.THXSmrtVolMode, out nMode) == true)
                    {
                        gridTHXSVMode.IsEnabled = true;
                        switch (nMode)
                        {
                            case 1:
                                rbtnTHXSVLoud.IsChecked = true;
                                break;
                            case 2:
                                rbtnTHXSVNight.IsChecked = true;
                                break;
                            default:
                            case 0:
                                rbtnTHXSVNormal.IsChecked = true;
                                break;
                        }
                        gridTHXSVMode.IsEnabled = (ckboxTHXSmartVolume.IsChecked == true);
                        rbtnTHXSVNormal.IsEnabled = (ckboxTHXSmartVolume.IsChecked == true);
                        rbtnTHXSVLoud.IsEnabled = (ckboxTHXSmartVolume.IsChecked == true);
                        rbtnTHXSVNight.IsEnabled = (ckboxTHXSmartVolume.IsChecked == true);
                        csldrSmartVolume.IsActiveState = ckboxTHXSmartVolume.IsChecked == true;
                        csldrSmartVolume.tblkValue.Foreground = (ckboxTHXSmartVolume.IsChecked == true) ? MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundBrush") : MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundDisableBrush");
                    }
                    else
                    {
                        gridTHXSVMode.IsEnabled = false;
                    }
                }
                else if (csldrSmartVolumePlusMode.Visibility == Visibility.Visible)
                {
                    nMode = 0;
                    // On a failed read the slider is set to 0 and its text is left unchanged.
                    // Either way, the active state and brush follow the checkbox.
                    if (MalCtrl.GetParamInt(MeltazoControlID.THXSmrtVolPlusMode, out nMode) == true)
                    {
                        csldrSmartVolumePlusMode.Value = (int)nMode;
                        csldrSmartVolumePlusMode.ValueText = MeltazoUtil.GetModeString(MeltazoControlID.THXSmrtVolPlusMode, ckboxTHXSmartVolume.IsChecked == true, nMode);
                    }
                    else
                    {
                        csldrSmartVolumePlusMode.Value = 0;
                    }
                    csldrSmartVolumePlusMode.IsActiveState = ckboxTHXSmartVolume.IsChecked == true;
                    csldrSmartVolumePlusMode.tblkValue.Foreground = (ckboxTHXSmartVolume.IsChecked == true) ? MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundBrush") : MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundDisableBrush");
                }
            }
        }

        #endregion

        #region Control Events

        // This routine updates THX master on/off.
        void btnTHXPower_Click(object sender, RoutedEventArgs e)
        {
            // Writes the button state to whichever master ID the hardware uses. A null IsChecked
            // is sent as off.
            MalCtrl.SetParamBool(masterOnOffContrlID, btnTHXPower.IsChecked == true);
        }

        void ckboxTHXSurround_Click(object sender, RoutedEventArgs e)
        {
            // The device write comes first. The report after it sits in an empty catch, so a
            // reporting failure cannot block the setting. The other checkbox handlers below follow
            // the same order.
            MalCtrl.SetParamBool(MeltazoControlID.THXSurroundEnable, ckboxTHXSurround.IsChecked == true);
            // GA Event Capture
            try
            {
                CTGA.SendEvent("State Selection", "Surround", (ckboxTHXSurround.IsChecked == true) ? "Enabled" : "Disabled", 0);
            }
            catch
            {

            }
        }

        void ckboxTHXCrystallizer_Click(object sender, RoutedEventArgs e)
        {
            MalCtrl.SetParamBool(MeltazoControlID.THXCrystalEnable, ckboxTHXCrystallizer.IsChecked == true);
            // GA Event Capture
            try
            {
                CTGA.SendEvent("State Selection", "Crystalizer", (ckboxTHXCrystallizer.IsChecked == true) ? "Enabled" : "Disabled", 0);
            }
            catch
            {

            }
        }

        void ckboxTHXBass_Click(object sender, RoutedEventArgs e)
        {
            MalCtrl.SetParamBool(MeltazoControlID.THXBassEnable, ckboxTHXBass.IsChecked == true);
            // GA Event Capture
            try
            {
                CTGA.SendEvent("State Selection", "Bass", (ckboxTHXBass.IsChecked == true) ? "Enabled" : "Disabled", 0);
            }
            catch
            {

            }
        }

        void ckboxTHXSmartVolume_Click(object sender, RoutedEventArgs e)
        {
            MalCtrl.SetParamBool(MeltazoControlID.THXSmrtVolEnable, ckboxTHXSmartVolume.IsChecked == true);
            // GA Event Capture
            try
            {
                CTGA.SendEvent("State Selection", "Smart Volume", (ckboxTHXSmartVolume.IsChecked == true) ? "Enabled" : "Disabled", 0);
            }
            catch
            {

            }
        }

        void ckboxTHXDialogPlus_Click(object sender, RoutedEventArgs e)
        {
            MalCtrl.SetParamBool(MeltazoControlID.THXDlgPlusEnable, ckboxTHXDialogPlus.IsChecked == true);
            // GA Event Capture
            try
            {
                CTGA.SendEvent("State Selection", "Dialog Plus", (ckboxTHXDialogPlus.IsChecked == true) ? "Enabled" : "Disabled", 0);
            }
            catch
            {

            }
        }

        void ckboxTHXSurround_Checked(object sender, RoutedEventArgs e)
        {

        }

        void ckboxTHXCrystallizer_Checked(object sender, RoutedEventArgs e)
        {

        }

        void ckboxTHXBass_Checked(object sender, RoutedEventArgs e)
        {

        }

        void ckboxTHXSmartVolume_Checked(object sender, RoutedEventArgs e)
        {
            // Only under internal test does checking the box enable the mode grid here. Otherwise
            // the grid's enabled state is set in UpdateSmartVolume.
            if (MeltazoUtil.IsInternalTest() == true)
            {
                gridTHXSVMode.IsEnabled = (ckboxTHXSmartVolume.IsChecked == true);
            }
        }

        void ckboxTHXDialogPlus_Checked(object sender, RoutedEventArgs e)
        {

        }

        void rbtnTHXSVMode_Click(object sender, RoutedEventArgs e)
        {
            uint nCurMode;

            // A new mode is written only when the current device mode can be read and differs from
            // the checked radio button. Clicking the mode that is already set sends nothing, and a
            // failed read ignores the click.
            if (MalCtrl.GetParamInt(MeltazoControlID.THXSmrtVolMode, out nCurMode) == true)
            {
                THX_DynamX_SVM_MODE nNewMode;

                if (rbtnTHXSVLoud.IsChecked == true)
                {
                    nNewMode = THX_DynamX_SVM_MODE.THX_DynamX_SVM_MODE_LOUD;
                }
                else if (rbtnTHXSVNight.IsChecked == true)
                {
                    nNewMode = THX_DynamX_SVM_MODE.THX_DynamX_SVM_MODE_NIGHT;
                }
                else
                {
                    nNewMode = THX_DynamX_SVM_MODE.THX_DynamX_SVM_MODE_NORMAL;
                }

                if ((uint)nNewMode != nCurMode)
                {
                    MalCtrl.SetParamInt(MeltazoControlID.THXSmrtVolMode, (uint)nNewMode);
                }
            }
        }

        void csldrSurround_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            // Display text updates even during a programmatic refresh; only the device writes are
            // skipped while bUpdateUI is set. A position of 75 sends 0.75. Moving the slider also
            // turns surround on if the checkbox is not checked.
            csldrSurround.ValueText = csldrSurround.Value.ToString();
            ChangedValue = csldrSurround.Value / 100D;
            if (bUpdateUI == false)
            {
                MalCtrl.SetParamDouble(MeltazoControlID.THXSurroundValue, ChangedValue);
                if (ckboxTHXSurround.IsChecked != true)
                {
                    MalCtrl.SetParamBool(MeltazoControlID.THXSurroundEnable, true);
                }
            }
        }

        void csldrSurroundMode_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            if (bUpdateUI == false)
            {
                // The mode position is sent as an unsigned integer without scaling. Moving it also
                // turns surround on when the box is unchecked.
                ChangedValue = csldrSurroundMode.Value;
                MalCtrl.SetParamInt(MeltazoControlID.THXSurroundMode, (UInt32)ChangedValue);
                if (ckboxTHXSurround.IsChecked != true)
                {
                    MalCtrl.SetParamBool(MeltazoControlID.THXSurroundEnable, true);
                }
            }
        }

        void csldrCrystalizer_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            csldrCrystallizer.ValueText = csldrCrystallizer.Value.ToString();
            // Position divided by 100 gives the 0..1 device value, so 40 sends 0.4. The enable is
            // also written when the box is unchecked.
            ChangedValue = csldrCrystallizer.Value / 100D;
            if (bUpdateUI == false)
            {
                MalCtrl.SetParamDouble(MeltazoControlID.THXCrystalValue, ChangedValue);
                if (ckboxTHXCrystallizer.IsChecked != true)
                {
                    MalCtrl.SetParamBool(MeltazoControlID.THXCrystalEnable, true);
                }
            }
        }

        void csldrBass_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            // Mirrors UpdateBass. With flBassMax 1, a position of 40 is sent as 0.4; otherwise the
            // position itself, 40, is sent as the raw device value.
            if (flBassMax == 1)         // [0..1]
            {
                csldrBass.ValueText = csldrBass.Value.ToString();
                ChangedValue = csldrBass.Value / 100D;
                if (bUpdateUI == false)
                {
                    MalCtrl.SetParamDouble(MeltazoControlID.THXBassValue, ChangedValue);
                }
            }
            else
            {
                csldrBass.ValueText = csldrBass.Value.ToString();
                if (bUpdateUI == false)
                {
                    MalCtrl.SetParamDouble(MeltazoControlID.THXBassValue, csldrBass.Value);
                }
            }

            // This enable write serves both scales and is skipped during a programmatic refresh.
            if (bUpdateUI == false)
            {
                if (ckboxTHXBass.IsChecked != true)
                {
                    MalCtrl.SetParamBool(MeltazoControlID.THXBassEnable, true);
                }
            }
        }

        void sldrTHXXBassFreq_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        void csldrDialogPlus_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            csldrDialogPlus.ValueText = csldrDialogPlus.Value.ToString();
            ChangedValue = csldrDialogPlus.Value / 100D;
            if (bUpdateUI == false)
            {
                MalCtrl.SetParamDouble(MeltazoControlID.THXDlgPlusValue, ChangedValue);
                if (ckboxTHXDialogPlus.IsChecked != true)
                {
                    MalCtrl.SetParamBool(MeltazoControlID.THXDlgPlusEnable, true);
                }
            }
        }

        void csldrDialogPlusMode_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            if (bUpdateUI == false)
            {
                // The raw slider position is cast to UInt32 with no percent scaling, and no enable
                // write follows.
                ChangedValue = csldrDialogPlusMode.Value;
                MalCtrl.SetParamInt(MeltazoControlID.THXDlgPlusMode, (UInt32)ChangedValue);
            }
        }

        void csldrSmartVolume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            csldrSmartVolume.ValueText = csldrSmartVolume.Value.ToString();
            ChangedValue = csldrSmartVolume.Value / 100D;
            if (bUpdateUI == false)
            {
                // If the normal radio button is not selected, smart volume mode is first set to 0,
                // then the level is written. The radio buttons themselves are not changed here.
                if (rbtnTHXSVNormal.IsChecked != true)
                {
                    MalCtrl.SetParamInt(MeltazoControlID.THXSmrtVolMode, 0);
                }
                MalCtrl.SetParamDouble(MeltazoControlID.THXSmrtVolValue, ChangedValue);
                if (ckboxTHXSmartVolume.IsChecked != true)
                {
                    MalCtrl.SetParamBool(MeltazoControlID.THXSmrtVolEnable, true);
                }
            }
        }

        void csldrSmartVolumePlusMode_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            if (bUpdateUI == false)
            {
                ChangedValue = csldrSmartVolumePlusMode.Value;
                // The plus-mode position is sent unscaled. Moving it turns smart volume on when
                // the box is unchecked.
                MalCtrl.SetParamInt(MeltazoControlID.THXSmrtVolPlusMode, (UInt32)ChangedValue);
                if (ckboxTHXSmartVolume.IsChecked != true)
                {
                    MalCtrl.SetParamBool(MeltazoControlID.THXSmrtVolEnable, true);
                }
            }
        }

        void txtBlock_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Picks the main font brush or the disable brush for a text block, depending on its
            // enabled state, whenever that state changes.
            if ((sender as TextBlock).IsEnabled == true)
            {
                (sender as TextBlock).Foreground = MeltazoUtil.GetResourceSolidColorBrush("MainFontBrush");
            }
            else
            {
                (sender as TextBlock).Foreground = MeltazoUtil.GetResourceSolidColorBrush("MainFontDisableBrush");
            }
        }
        #endregion
    }
}

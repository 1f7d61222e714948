/*
 * Drives an equalizer page: an on/off toggle, eight band sliders with a drawn curve on an ink
 * canvas, bass and treble controls, a preset combo box of factory and custom presets, and four
 * voicing buttons, all mirrored against MeltazoControl parameters. Device changes arrive through
 * UpdateFeature, which reads values with GetParamDouble or GetActivePreset and writes them into
 * the controls while bUpdateUI is set. User edits go back out through SetParamDouble,
 * SetActivePreset, SavePreset and RemovePreset. The last voicing, multiband preset and band values
 * are kept in a per-hardware current-user registry key, and clicking a cover rectangle restores
 * them. InitializeControls must run before any band method, because it allocates the band arrays
 * and reads the band range; bFirstLaunch keeps notifications and resizes out until then.
 */
#region Using Directives

using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Ink;

#endregion

namespace Meltazo
{
    /// <summary>
    /// Interaction logic for EQPage.xaml
    /// </summary>
    public partial class EQMenuPage : MeltazoPage
    {
        /// <summary>
        /// Bits ORed into Usage: the first is set when bands change through a slider or a drawn
        /// stroke, the second when bass or treble changes.
        /// </summary>
        private const uint UsageEqualizer = 0x00000001;
        private const uint UsageBassTreble = 0x00000002;
        /// <summary>
        /// True while the page has not been initialised from the device. Loaded and ResetPage(true)
        /// clear it just before InitializePage. UpdateFeature and SizeChanged skip their work while
        /// it is true, because the band arrays and slider ranges are not set up yet.
        /// </summary>
        private bool bFirstLaunch = true;

        /// <summary>
        /// Combo index recorded each time code sets the selection; -1 means no listed item is
        /// selected, which is the hardware custom state. SaveMultibandCustomPreset reads it to
        /// decide whether the current bands should be stored as the "Custom" preset.
        /// </summary>
        private int lastSelected = -1;

        /// <summary>
        /// Position, in the unsorted enumeration list, of the last non-default preset seen by
        /// InitializeEqualizer; reset to -1 there on each rebuild.
        /// GetProperMultibandCustomPresetIndex treats it as a cached combo index when it is above
        /// zero and within the item count.
        /// </summary>
        private int customPresetIndex = -1;

        /// <summary>
        /// Receive the default value and the attribute returned by each GetParamInfoRange call;
        /// every call overwrites both.
        /// </summary>
        private double ADefValue;		            // For SNAPI function call
        private uint AParamAttribute;		        // For SNAPI function call

        /// <summary>
        /// Kept from the constructor.
        /// </summary>
        private MainWindow mainWin;                 // main window handle
        private MeltazoControl MalCtrl;	            // Meltazo control object
        private CTAudioLibrary AudioLibrary;

        /// <summary>
        /// Re-entrancy guard. It is set while code writes values into sliders and the combo box, so
        /// the ValueChanged and SelectionChanged handlers return at once instead of sending those
        /// values back to the device. Methods that may run nested save the old value and restore it
        /// rather than clearing it.
        /// </summary>
        private bool bUpdateUI;                     // if true, skip UI event handler
        
        /// <summary>
        /// The band range is read from CustomEQBand1 and used for all eight bands: in canvas
        /// mapping, in clamping drawn values and in IsBandValueValid. It stays 0 until
        /// GetParamInfoRange succeeds.
        /// </summary>
        private double EQBandMaxValue;              // Max value on band slider
        private double EQBandMinValue;              // Min value on band slider
        /// <summary>
        /// Falls back to 0.01 when the device reports a step of zero.
        /// </summary>
        private double EQBandStepValue;             // Step on band slider
        /// <summary>
        /// Index i holds the value of band i+1. CreateBandPoints reads this list, not the sliders,
        /// so it must be updated whenever a slider is set from code.
        /// </summary>
        private double[] CurrentBandValueList;      // Tracks bands values
        /// <summary>
        /// Holds sldrBand1 to sldrBand8 in order, so the same index addresses a slider and its
        /// entry in CurrentBandValueList.
        /// </summary>
        private Slider[] BandSliderList;            // Tracks all EQ band sliders
        private double[] OriginalBandValueList;     // Tracks original bands values when drawing
        /// <summary>
        /// Set together with ssctrlBass and ssctrlTreble by GetCurrentEqualizerPreset and the
        /// UpdateCurrent helpers.
        /// </summary>
        private double CurrentBassValue;            // Tracks bass value
        private double CurrentTrebleValue;          // Tracks treble value

        private uint Usage = 0;                     // EQ tab usage bitmask
        /// <summary>
        /// Distance from the top of the ink canvas to a point 15 units down sldrBand1, recomputed
        /// on resize. The curve mapping keeps this margin at both top and bottom, so the drawable
        /// height is ActualHeight minus twice this value.
        /// </summary>
        private double inkCanvasOffsetY; 
        /// <summary>
        /// True when the EQ is on and the active voicing preset lies in the Neutral to SuperWide
        /// range; ActivateVoicing turns the EQ on only when it is false.
        /// </summary>
        private bool bVoicingActive = false;        // Voicing button down flag
        
        /// <summary>
        /// Initializes a new instance of the EQPage class.
        /// </summary>
        public EQMenuPage(MeltazoControl ACtrl, CTAudioLibrary AudioLib, MainWindow mainWinTemp)
        {
            // Insert code required on object creation below this point.
            InitializeComponent();
            // The references are stored before anything else runs; every later method reaches the
            // device through MalCtrl.
            mainWin = mainWinTemp;
            MalCtrl = ACtrl;
            AudioLibrary = AudioLib;
            // The value tip stays hidden until ShowValueTips places it and a storyboard hides it
            // again.
            borderValueTips.Visibility = Visibility.Hidden;
            // Closing the drop-down, even with no new selection, calls ActivateMultiband, which
            // restores the last multiband preset when the multiband area is covered.
            cboxEqualizer.DropDownClosed += OncboxEqualizerDropDownClosed;
        }
        
        /// <summary>
        /// Reset page, this is called when user switch in/out
        /// it will:
        /// 1. Revert to PWF's values if user doesn't save
        /// 2. Update UI with the same values as PWF
        /// </summary>
        /// <param name="AUpdateNow"></param>
        public override void ResetPage(bool AUpdateNow)
        {
            // True re-reads everything from the device at once. False only marks the page stale,
            // so the next Loaded event performs the initialisation.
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
        /// Control update callback
        /// it will
        /// 1. update UI
        /// </summary>
        /// <param name="AGroupID"></param>
        /// <param name="AID"></param>
        /// <param name="AUpdateNow"></param>
        public override void UpdateFeature(MeltazoGroupID AGroupID, MeltazoControlID AID, bool AUpdateNow)
        {
            // Only CustomEQ notifications matter here; others return before bUpdateUI is touched.
            if (AGroupID != MeltazoGroupID.CustomEQ) return;

            // Set so the slider, combo and toggle writes below do not fire handlers that would
            // send the same values back to the device.
            bUpdateUI = true;
            // While bFirstLaunch is true, the band arrays may not exist yet, so the notification
            // is dropped; the full read in InitializePage picks the value up later.
            if (AGroupID == MeltazoGroupID.CustomEQ && !bFirstLaunch)
            {
                double nValue;
                switch (AID)
                {
                    // The enable state decides both cover rectangles, so the toggle is refreshed
                    // first and then voicing, the preset selection and the delete button are
                    // re-evaluated against it.
                    case MeltazoControlID.CustomEQEnable:
                        MeltazoUtil.UpdateCheckboxValue(MeltazoControlID.CustomEQEnable, btnEqualizer);
                        UpdateEQVoicing();
                        GetCurrentEqualizerPreset();
                        EnableEQDeleteButton();
                        break;
                    
                    // A new active multiband preset only needs the combo selection, bands, bass
                    // and treble re-read.
                    case MeltazoControlID.CustomEQActiveMultibandPreset:
                        GetCurrentEqualizerPreset();
                        break;

                    // Any change to the preset set (enumerate, save, remove) rebuilds the combo
                    // list from scratch.
                    case MeltazoControlID.CustomEQEnumMultibandPreset:
                    case MeltazoControlID.CustomEQSaveMultibandPreset:
                    case MeltazoControlID.CustomEQRemoveMultibandPreset:
                        InitializeEqualizer();
                        break;

                    case MeltazoControlID.CustomEQActiveVoicingPreset:
                        UpdateEQVoicing();
                        break;
                    
                    // A band value is applied only when the read succeeds and lies inside the band
                    // range. The curve is redrawn either way. Example: with a range of -3 to 3, a
                    // reported 4.5 is ignored and the curve is drawn again from the old list
                    // value.
                    case MeltazoControlID.CustomEQBand1:
                        if (MalCtrl.GetParamDouble(MeltazoControlID.CustomEQBand1, out nValue) && IsBandValueValid(nValue))
                        {
                            CurrentBandValueList[0] = nValue;
                            BandSliderList[0].Value = nValue;
                        }
                        UpdateEqualizerCanvas();
                        break;

                    case MeltazoControlID.CustomEQBand2:
                        if (MalCtrl.GetParamDouble(MeltazoControlID.CustomEQBand2, out nValue) && IsBandValueValid(nValue))
                        {
                            CurrentBandValueList[1] = nValue;
                            BandSliderList[1].Value = nValue;
                        }
                        UpdateEqualizerCanvas();
                        break;

                    case MeltazoControlID.CustomEQBand3:
                        if (MalCtrl.GetParamDouble(MeltazoControlID.CustomEQBand3, out nValue) && IsBandValueValid(nValue))
                        {
                            CurrentBandValueList[2] = nValue;
                            BandSliderList[2].Value = nValue;
                        }
                        UpdateEqualizerCanvas();
                        break;

                    case MeltazoControlID.CustomEQBand4:
                        if (MalCtrl.GetParamDouble(MeltazoControlID.CustomEQBand4, out nValue) && IsBandValueValid(nValue))
                        {
                            CurrentBandValueList[3] = nValue;
                            BandSliderList[3].Value = nValue;
                        }
                        UpdateEqualizerCanvas();
                        break;

                    case MeltazoControlID.CustomEQBand5:
                        if (MalCtrl.GetParamDouble(MeltazoControlID.CustomEQBand5, out nValue) && IsBandValueValid(nValue))
                        {
                            CurrentBandValueList[4] = nValue;
                            BandSliderList[4].Value = nValue;
                        }
                        UpdateEqualizerCanvas();
                        break;

                    case MeltazoControlID.CustomEQBand6:
                        if (MalCtrl.GetParamDouble(MeltazoControlID.CustomEQBand6, out nValue) && IsBandValueValid(nValue))
                        {
                            CurrentBandValueList[5] = nValue;
                            BandSliderList[5].Value = nValue;
                        }
                        UpdateEqualizerCanvas();
                        break;

                    case MeltazoControlID.CustomEQBand7:
                        if (MalCtrl.GetParamDouble(MeltazoControlID.CustomEQBand7, out nValue) && IsBandValueValid(nValue))
                        {
                            CurrentBandValueList[6] = nValue;
                            BandSliderList[6].Value = nValue;
                        }
                        UpdateEqualizerCanvas();
                        break;

                    case MeltazoControlID.CustomEQBand8:
                        if (MalCtrl.GetParamDouble(MeltazoControlID.CustomEQBand8, out nValue) && IsBandValueValid(nValue))
                        {
                            CurrentBandValueList[7] = nValue;
                            BandSliderList[7].Value = nValue;
                        }
                        UpdateEqualizerCanvas();
                        break;

                    // Only the control is updated here; CurrentBassValue is left unchanged. The
                    // value is checked against the band range, not a bass range.
                    case MeltazoControlID.CustomEQMultibandBassLevel:
                        if (MalCtrl.GetParamDouble(MeltazoControlID.CustomEQMultibandBassLevel, out nValue) && IsBandValueValid(nValue))
                        {
                            ssctrlBass.Value = nValue;
                        }
                        break;

                    // Same as bass: the control is set, the value is checked against the band
                    // range, and CurrentTrebleValue is left unchanged.
                    case MeltazoControlID.CustomEQMultibandTrebleLevel:
                        if (MalCtrl.GetParamDouble(MeltazoControlID.CustomEQMultibandTrebleLevel, out nValue) && IsBandValueValid(nValue))
                        {
                            ssctrlTreble.Value = nValue;
                        }
                        break;
                }
            }
            // Cleared rather than restored, so after this call the flag is false whatever it was
            // before.
            bUpdateUI = false;
                    
        }
        
        /// <summary>
        /// Redraws from values already held in the page without reading the device; guarded like
        /// UpdateFeature.
        /// </summary>
        private void HandleDemoModeFeatureValueChanged(MeltazoControlID AID)
        {
            bUpdateUI = true;
            switch (AID)
            {
                case MeltazoControlID.CustomEQActiveMultibandPreset:
                    GetCurrentEqualizerPreset();
                    UpdateEqualizerCanvas();
                    break;

                case MeltazoControlID.CustomEQBand1:
                case MeltazoControlID.CustomEQBand2:
                case MeltazoControlID.CustomEQBand3:
                case MeltazoControlID.CustomEQBand4:
                case MeltazoControlID.CustomEQBand5:
                case MeltazoControlID.CustomEQBand6:
                case MeltazoControlID.CustomEQBand7:
                case MeltazoControlID.CustomEQBand8:
                    UpdateEqualizerCanvas();
                    break;
            }
            bUpdateUI = false;
        }

        /// <summary>
        /// handler when page got loaded
        /// it will:
        /// 1. set EQ tab vew
        /// 2. Initialize UI
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EQMenuPg_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The analytics view report is wrapped so a failure there cannot stop the page
                // from loading.
                CTGA.SendView("EQ & Speaker Voicing");
            }
            catch { }
            // Only the first load initialises; later loads keep the existing state unless
            // ResetPage(false) has set bFirstLaunch again.
            if (bFirstLaunch)
            {
                bFirstLaunch = false;
                InitializePage();
            }
        }

        /// <summary>
        /// Initialize the eq page:
        /// set device id, call InitialzePage to setup the controlling, and call UpdateControl to setup UI
        /// </summary>
        private void InitializePage()
        {
            // The order matters: InitializeControls allocates the band arrays and reads the ranges
            // that UpdateControls and the canvas code rely on.
            InitializeControls();
            UpdateControls();    
        }
        
        private void InitializeControls()
        {
            bUpdateUI = true;
            // Each control is bound to its control ID through MeltazoUtil before the arrays are
            // built.
            MeltazoUtil.InitializeToggleBtn(MeltazoControlID.CustomEQEnable, btnEqualizer);
            MeltazoUtil.InitializeSlider(MeltazoControlID.CustomEQBand1, sldrBand1);
            MeltazoUtil.InitializeSlider(MeltazoControlID.CustomEQBand2, sldrBand2);
            MeltazoUtil.InitializeSlider(MeltazoControlID.CustomEQBand3, sldrBand3);
            MeltazoUtil.InitializeSlider(MeltazoControlID.CustomEQBand4, sldrBand4);
            MeltazoUtil.InitializeSlider(MeltazoControlID.CustomEQBand5, sldrBand5);
            MeltazoUtil.InitializeSlider(MeltazoControlID.CustomEQBand6, sldrBand6);
            MeltazoUtil.InitializeSlider(MeltazoControlID.CustomEQBand7, sldrBand7);
            MeltazoUtil.InitializeSlider(MeltazoControlID.CustomEQBand8, sldrBand8);
            // New arrays on every call, so ResetPage(true) discards the band values held before.
            CurrentBandValueList = new double[8];
            OriginalBandValueList = new double[8];
            BandSliderList = new Slider[8];
            BandSliderList[0] = sldrBand1;
            BandSliderList[1] = sldrBand2;
            BandSliderList[2] = sldrBand3;
            BandSliderList[3] = sldrBand4;
            BandSliderList[4] = sldrBand5;
            BandSliderList[5] = sldrBand6;
            BandSliderList[6] = sldrBand7;
            BandSliderList[7] = sldrBand8;
            // Tags 0 to 7 give each band slider its index; bass and treble take 8 and 9 below.
            for (int i = 0; i < BandSliderList.Length; i++)
            {
                BandSliderList[i].Tag = i;
            }
            ssctrlBass.Tag = 8;
            ssctrlTreble.Tag = 9;
            // Ranges are applied inside the guard so any slider change that the range update
            // causes is not sent back.
            InitializeEqualizerBands();
            bUpdateUI = false;
        }

        /// <summary>
        /// this function is called: when user might want to change EQ values.
        /// 1. it update UI based on EQ related functions.
        /// 2. update slider bar base on max, min, step values
        /// </summary>
        private void InitializeEqualizerBands()
        {
            // Ace-2 +/-3db limits on EQ band sliders
            // Initialize Multiband Equalizer Sliderbar
            double nValMax = 3;
            // These starting limits are always overwritten, because GetParamInfoRange assigns its
            // out parameters. The band range fields change only when the call returns true.
            double nValMin = -3;

            double nStepValue = 0;
            if (MalCtrl.GetParamInfoRange(MeltazoControlID.CustomEQBand1, out ADefValue, out nValMin, out nValMax, out nStepValue, out AParamAttribute))
            {
                EQBandMaxValue = nValMax;
                EQBandMinValue = nValMin;
                // A zero step from the device becomes 0.01 for the bands; bass and treble fall
                // back to 1 below.
                if (nStepValue == 0)
                {
                    EQBandStepValue = 0.01f;
                }
                else
                {
                    EQBandStepValue = nStepValue;
                }
                // The scale labels are repositioned only when a band range was actually read.
                InitializeValueLabels(EQBandMaxValue, EQBandMinValue);
            }

            // Bass and Treble
            if (MalCtrl.GetParamInfoRange(MeltazoControlID.CustomEQMultibandBassLevel, out ADefValue, out nValMin, out nValMax, out nStepValue, out AParamAttribute))
            {
                // Bass limits come from their own parameter and are applied to ssctrlBass only on
                // a successful read.
                ssctrlBass.MaxValue = nValMax;
                ssctrlBass.MinValue = nValMin;
                if (nStepValue == 0)
                {
                    ssctrlBass.StepSize = 1;
                }
                else
                {
                    ssctrlBass.StepSize = nStepValue;
                }
            }
            if (MalCtrl.GetParamInfoRange(MeltazoControlID.CustomEQMultibandTrebleLevel, out ADefValue, out nValMin, out nValMax, out nStepValue, out AParamAttribute))
            {
                // Treble limits are handled in the same way as bass.
                ssctrlTreble.MaxValue = nValMax;
                ssctrlTreble.MinValue = nValMin;
                if (nStepValue == 0)
                {
                    ssctrlTreble.StepSize = 1;
                }
                else
                {
                    ssctrlTreble.StepSize = nStepValue;
                }
            }            
        }

        /// <summary>
        /// initialize 7 value related labels
        /// </summary>
        /// <param name="AMaxValue"></param>
        /// <param name="AMinValue"></param>
        private void InitializeValueLabels(double AMaxValue, double AMinValue)
        {
            // Lifts each numeric scale label so it sits at its value's height. When both limits
            // are 0 no range has been read, and the method returns to avoid dividing by zero.
            // Example: range -3 to 3 with 120 units available: label "0" gets a bottom margin of
            // (0+3)/6*120 = 60, "3" gets 120, and "6", "9", "-6" and "-9" fall outside and keep
            // their margins.
            double nWindowHeight;
            Label[] ValueLabels;
            double nValue;
            int i;

            // check if we got valid AMaxValue and AMinValue
            if (AMaxValue == 0 && AMinValue == 0) return;

            ValueLabels = new Label[] { lblValueN9, lblValueN6, lblValueN3, lblValue0, lblValue3, lblValue6, lblValue9 };
            // Available height leaves room for one label, so a label at the maximum still fits
            // inside gridValue.
            nWindowHeight = gridValue.ActualHeight - lblValue0.ActualHeight;

            for (i = 0; i < ValueLabels.Length; i++)
            {
                try
                {
                    // The label text itself is the value. Non-numeric content throws, and the
                    // empty catch leaves that label where it is.
                    nValue = Convert.ToSingle(ValueLabels[i].Content);
                    if (nValue >= AMinValue && nValue <= AMaxValue)
                    {
                        ValueLabels[i].Margin = new Thickness(0, 0, 0, (nValue - AMinValue) / (AMaxValue - AMinValue) * nWindowHeight);
                    }
                } 
                catch { }
            }
        }

        /// <summary>
        /// update Eq page control based on PWF
        /// </summary>
        private void UpdateControls()
        {
            bUpdateUI = true;
            // The enable toggle and preset list are read only when the toggle is shown, and the
            // list only when the toggle is enabled.
            if (btnEqualizer.Visibility == Visibility.Visible)
            {
                MeltazoUtil.UpdateCheckboxValue(MeltazoControlID.CustomEQEnable, btnEqualizer);
                if (btnEqualizer.IsEnabled)
                {
                    InitializeEqualizer();
                }
            }
            // Voicing captions are uppercased on each call; text that is already uppercase stays
            // the same, so repeated calls are harmless.
            btnNeutral.Content = btnNeutral.Content.ToString().ToUpper();
            btnWarm.Content = btnWarm.Content.ToString().ToUpper();
            btnEnergetic.Content = btnEnergetic.Content.ToString().ToUpper();
            btnSuperWide.Content = btnSuperWide.Content.ToString().ToUpper();
            bUpdateUI = false;
        }
        
        /// <summary>
        /// parse EAX list and get 8 standard EAX presets
        /// </summary>
        /// <param name="ACmbItemList"></param>
        private void GetEAXPresetDummy(List<ComboBoxItem> ACmbItemList)
        {
            // 8 "standard" EAX reverb presets
            // Fixed range of preset indices
            for (int i = 1; i <= 8; i++)
            {
                // Asks for IDs 1 to 8; any ID that matches none of the eight EAX cases is skipped
                // by AddStandardEAXComboBoxItem.
                AddStandardEAXComboBoxItem(ACmbItemList, i);
            }
        }

        /// <summary>
        /// add a localized standard EAX combo item with preset id in AComboBoxItemList
        /// </summary>
        /// <param name="AComboBoxItemList"></param>
        /// <param name="APresetID"></param>
        private void AddStandardEAXComboBoxItem(List<ComboBoxItem> AComboBoxItemList, int APresetID)
        {
            string sName;
            ComboBoxItem cboxItem;

            // Maps a preset ID to its localized name; an unmatched ID gives an empty name, and no
            // item is added.
            switch (APresetID)
            {
                case (int)etPresetAttributeEAX.ePresetEAX_Amphitheater:
                    sName = MeltazoUtil.GetResourceString("resStrPresetAmphitheater");
                    break;

                case (int)etPresetAttributeEAX.ePresetEAX_JazzClub:
                    sName = MeltazoUtil.GetResourceString("resStrPresetJazzClub");
                    break;

                case (int)etPresetAttributeEAX.ePresetEAX_OperaHall:
                    sName = MeltazoUtil.GetResourceString("resStrPresetOperaHall");
                    break;

                case (int)etPresetAttributeEAX.ePresetEAX_OrchestraPit:
                    sName = MeltazoUtil.GetResourceString("resStrPresetOrchestraPit");
                    break;

                case (int)etPresetAttributeEAX.ePresetEAX_RecitalHall:
                    sName = MeltazoUtil.GetResourceString("resStrPresetRecitalHall");
                    break;

                case (int)etPresetAttributeEAX.ePresetEAX_RoyalHall:
                    sName = MeltazoUtil.GetResourceString("resStrPresetRoyalHall");
                    break;

                case (int)etPresetAttributeEAX.ePresetEAX_StoneHall:
                    sName = MeltazoUtil.GetResourceString("resStrPresetStoneHall");
                    break;

                case (int)etPresetAttributeEAX.ePresetEAX_Theater:
                    sName = MeltazoUtil.GetResourceString("resStrPresetTheater");
                    break;

                default:
                    sName = "";
                    break;
            }

            if (sName != "")
            {
                cboxItem = new ComboBoxItem();
                cboxItem.Foreground = MeltazoUtil.GetStandardPresetTextColor();
                cboxItem.Content = sName;
                // The preset ID is kept in Tag so selection handlers can send it back without a
                // lookup.
                cboxItem.Tag = APresetID;
                AComboBoxItemList.Add(cboxItem);
            }

        }

        /// <summary>
        /// Initializes the hardware accel sliderbar
        /// </summary>
        /// <param name="ASlider"></param>
        /// <param name="AMaxValue"></param>
        /// <param name="AMinValue"></param>
        /// <param name="AStepSize"></param>
        private void InitializeSliderbar(Slider ASlider, double AMaxValue, double AMinValue, double AStepSize)
        {
            // Step also sets the tick spacing. LargeChange is ten steps only when a hundred steps
            // fit within Maximum. Example: step 0.5, max 100 gives 0.5*100 = 50, which is ≤ 100,
            // so LargeChange is 5; step 1, max 3 gives 100 > 3, so LargeChange stays 1.
            ASlider.Maximum = AMaxValue;
            ASlider.Minimum = AMinValue;
            ASlider.SmallChange = AStepSize;
            ASlider.TickFrequency = AStepSize;
            // If large change is not set to a power of 10 then large change might be equal to small change.
            // In that case, mouse left button release does not do small change or large change.
            if (ASlider.TickFrequency * 100 <= ASlider.Maximum)
            {
                ASlider.LargeChange = ASlider.TickFrequency * 10;
            }
            else
            {
                ASlider.LargeChange = ASlider.TickFrequency;
            }
        }

        private void UpdateEQVoicing()
        {
            // Stays 0xFF when the EQ is off or the active voicing cannot be read, and
            // bPresetActive then stays false.
            uint nVoicingPresetValue = 0xFF;
            bool bPresetActive = false;
            if (btnEqualizer.IsChecked == true)
            {
                List<stEnumPresetData> ptrPresetList = new List<stEnumPresetData>();
                MalCtrl.GetPresetList(MeltazoControlID.CustomEQEnumVoicingPreset, ptrPresetList);
                if (MalCtrl.GetActivePreset(MeltazoControlID.CustomEQActiveVoicingPreset, out nVoicingPresetValue))
                {
                    // Valid voicing values are those from Neutral to SuperWide inclusive in the
                    // enum order.
                    if (nVoicingPresetValue >= (uint)etVoicingPresetCustomEQ.ePresetCustomEQ_Voicing_Neutral && nVoicingPresetValue <= (uint)etVoicingPresetCustomEQ.ePresetCustomEQ_Voicing_SuperWide)
                    {
                        bPresetActive = true;
                    }
                }
            }

            // Buttons are checked by direct comparison, so at most one of the four matches a given
            // value.
            btnNeutral.IsChecked = (nVoicingPresetValue == (uint)etVoicingPresetCustomEQ.ePresetCustomEQ_Voicing_Neutral);
            btnWarm.IsChecked = (nVoicingPresetValue == (uint)etVoicingPresetCustomEQ.ePresetCustomEQ_Voicing_Warm);
            btnEnergetic.IsChecked = (nVoicingPresetValue == (uint)etVoicingPresetCustomEQ.ePresetCustomEQ_Voicing_Energetic);
            btnSuperWide.IsChecked = (nVoicingPresetValue == (uint)etVoicingPresetCustomEQ.ePresetCustomEQ_Voicing_SuperWide);

            // The voicing cover is shown only when the EQ is on and no valid voicing is active;
            // with the EQ off, the cover is collapsed.
            bool bHide = (btnEqualizer.IsChecked == true) ? bPresetActive : true;
            rectCoverVoicing.Visibility = bHide ? Visibility.Collapsed : Visibility.Visible;

            bVoicingActive = (btnEqualizer.IsChecked == true) ? bPresetActive : false;

            // Only a valid active voicing is written to the registry, so RestoreLastVoicingPreset
            // later finds the last good choice.
            if (bPresetActive)
            {
                SaveLastVoicingPreset();
            }
        }

        /// <summary>
        /// initialize the equalizer settings UI
        /// </summary>
        private void InitializeEqualizer()
        {
            // Text and selection are cleared before the items, and lastSelected and
            // customPresetIndex are reset, so nothing from the old list survives the rebuild.
            cboxEqualizer.Text = "";
            cboxEqualizer.SelectedIndex = -1;
            lastSelected = cboxEqualizer.SelectedIndex;
            customPresetIndex = -1;
            cboxEqualizer.Items.Clear();
            // Delete stays disabled until a custom item is selected again.
            btnEqDelete.IsEnabled = false;            
            
            // Voicing is refreshed here as well, since this method runs on its own after
            // enumeration changes.
            UpdateEQVoicing();
            
            List<ComboBoxItem> ptrCboxItems = new List<ComboBoxItem>();
            List<stEnumPresetData> ptrPresetList = new List<stEnumPresetData>();
            // Entries of default type become localized factory items; every other entry becomes a
            // custom item under its device name, converted to a Unicode string.
            if (MalCtrl.GetPresetList(MeltazoControlID.CustomEQEnumMultibandPreset, ptrPresetList))
            {
                for (int i = 0; i < ptrPresetList.Count; i++)
                {
                    if (ptrPresetList[i].presetInfo.presetType == (byte)etPresetTypeEnumMultibandCustomEQ.ePresetCustomEQ_Multiband_Default)
                    {
                        AddStandardEQComboBoxItem(ptrCboxItems, (int)ptrPresetList[i].presetInfo.presetId);
                    }
                    else
                    {
                        AddCustomComboBoxItem(ptrCboxItems, (int)ptrPresetList[i].presetInfo.presetId, Util.ConvertToUnicodeString(ptrPresetList[i].presetInfo.presetName));
                        customPresetIndex = i;
                    }
                }
            }
            else if (MeltazoUtil.IsInternalTest())
            {
                // When enumeration fails in an internal test run, fixed sample presets fill the
                // list instead.
                GetEqualizerPresetDummy(ptrCboxItems);
            }
            // Items are sorted with the shared preset comparison before they are added.
            // GetCurrentEqualizerPreset then selects the active preset, which it matches by Tag
            // and not by position, so the sort does not break the match.
            if (ptrCboxItems.Count > 0)
            {
                // sort the item by alphabet
                ptrCboxItems.Sort(MeltazoUtil.PresetComboBoxComparisonFunction);
                for (int i = 0; i < ptrCboxItems.Count; i++)
                {
                    cboxEqualizer.Items.Add(ptrCboxItems[i]);
                }

                // to update the combo box's text    
                GetCurrentEqualizerPreset();
            }
            // The combo width is refitted to the new item texts.
            Util.FitComboBoxToContents(ref cboxEqualizer, 10);
        }

        /// <summary>
        /// this function is called after firmware sent back new bands' value
        /// it will do 2 things: 
        /// 1. update bands' current value list, slider bar's current value
        /// 2. update UI 
        /// </summary>
        private void UpdateEqualizerValue1()
        {
            // Saves and restores the caller's guard value, because this runs nested inside
            // GetCurrentEqualizerPreset.
            bool bUpdate = this.bUpdateUI;
            bUpdateUI = true;
            double nValue;

            MalCtrl.GetParamDouble(MeltazoControlID.CustomEQPreamp, out nValue);

            // update eq band value
            if (MalCtrl.GetParamDouble(MeltazoControlID.CustomEQBand1, out nValue) && IsBandValueValid(nValue))
            {
                // Each band follows the same rule as in UpdateFeature: a failed or out-of-range
                // read leaves the list entry and the slider as they were.
                CurrentBandValueList[0] = nValue;
                BandSliderList[0].Value = nValue;
            }

            if (MalCtrl.GetParamDouble(MeltazoControlID.CustomEQBand2, out nValue) && IsBandValueValid(nValue))
            {
                CurrentBandValueList[1] = nValue;
                BandSliderList[1].Value = nValue;
            }

            if (MalCtrl.GetParamDouble(MeltazoControlID.CustomEQBand3, out nValue) && IsBandValueValid(nValue))
            {
                CurrentBandValueList[2] = nValue;
                BandSliderList[2].Value = nValue;
            }

            if (MalCtrl.GetParamDouble(MeltazoControlID.CustomEQBand4, out nValue) && IsBandValueValid(nValue))
            {
                CurrentBandValueList[3] = nValue;
                BandSliderList[3].Value = nValue;
            }

            if (MalCtrl.GetParamDouble(MeltazoControlID.CustomEQBand5, out nValue) && IsBandValueValid(nValue))
            {
                CurrentBandValueList[4] = nValue;
                BandSliderList[4].Value = nValue;
            }

            if (MalCtrl.GetParamDouble(MeltazoControlID.CustomEQBand6, out nValue) && IsBandValueValid(nValue))
            {
                CurrentBandValueList[5] = nValue;
                BandSliderList[5].Value = nValue;
            }

            if (MalCtrl.GetParamDouble(MeltazoControlID.CustomEQBand7, out nValue) && IsBandValueValid(nValue))
            {
                CurrentBandValueList[6] = nValue;
                BandSliderList[6].Value = nValue;
            }

            if (MalCtrl.GetParamDouble(MeltazoControlID.CustomEQBand8, out nValue) && IsBandValueValid(nValue))
            {
                CurrentBandValueList[7] = nValue;
                BandSliderList[7].Value = nValue;
            }

            // Redraws once after all eight bands are read, and not after each one.
            UpdateEqualizerCanvas();
            bUpdateUI = bUpdate;
        }

        /// <summary>
        /// recreate band points and rebuild the EQ curve
        /// </summary>
        private void UpdateEqualizerCanvas()
        {
            
            // Clears both the user's ink strokes and the previously drawn curve before building a
            // new one.
            inkcvsBands.Strokes.Clear();
            inkcvsBands.Children.Clear();
            // CreateBandPoints gives ten points, the eight bands plus one at each edge.
            Point[] BandPoints = CreateBandPoints();
            Point[] controlPoints1;
            Point[] controlPoints2;
            // The loop below takes one cubic segment per pair of control points, ending at
            // BandPoints[i+1]. For ten points this gives nine segments from the left edge to the
            // right edge.
            BezierSpline.GetCurveControlPoints(BandPoints, out controlPoints1, out controlPoints2);
            PathSegmentCollection allBeziers = new PathSegmentCollection();
            for (int i = 0; i < controlPoints1.Length; ++i)
            {
                allBeziers.Add(new BezierSegment(controlPoints1[i], controlPoints2[i], BandPoints[i + 1], true));
            }
            // An open figure from the first point; false means it is not closed back to the start.
            PathFigure figure = new System.Windows.Media.PathFigure(BandPoints[0], allBeziers, false);
            PathGeometry geometry = new System.Windows.Media.PathGeometry(new PathFigure[] { figure });
            System.Windows.Shapes.Path path = new System.Windows.Shapes.Path()
            {
                Stroke = System.Windows.Media.Brushes.White,
                StrokeThickness = 4,
                Data = geometry
            };

            inkcvsBands.Children.Add(path);
            // Shows the band controls that the mouse-down handler hid while the user was drawing.
            UpdateEqualizerBandControls(BandPoints);
            
        }

        /// <summary>
        /// recreate band points and rebuild the EQ curve
        /// (使用graycolor)
        /// </summary>
        private void UpdateEqualizerGrayCanvas()
        {
            // Same construction as UpdateEqualizerCanvas; only the stroke brush differs.
            inkcvsBands.Strokes.Clear();
            inkcvsBands.Children.Clear();
            Point[] BandPoints = CreateBandPoints();
            Point[] controlPoints1;
            Point[] controlPoints2;
            BezierSpline.GetCurveControlPoints(BandPoints, out controlPoints1, out controlPoints2);
            PathSegmentCollection allBeziers = new PathSegmentCollection();
            for (int i = 0; i < controlPoints1.Length; ++i)
            {
                allBeziers.Add(new BezierSegment(controlPoints1[i], controlPoints2[i], BandPoints[i + 1], true));
            }
            PathFigure figure = new System.Windows.Media.PathFigure(BandPoints[0], allBeziers, false);
            PathGeometry geometry = new System.Windows.Media.PathGeometry(new PathFigure[] { figure });
            System.Windows.Shapes.Path path = new System.Windows.Shapes.Path()
            {
                Stroke = System.Windows.Media.Brushes.Gray,
                StrokeThickness = 4,
                Data = geometry
            };
            inkcvsBands.Children.Add(path);
            UpdateEqualizerBandControls(BandPoints);

        }

        /// <summary>
        /// The points are not used; the method only makes the band controls visible again.
        /// </summary>
        private void UpdateEqualizerBandControls(Point[] ABandPoints)
        {
            gridBandControls.Visibility = Visibility.Visible;
        }
        
        /// <summary>
        /// create band points in an array
        /// </summary>
        /// <returns>Point[]</returns>
        private Point[] CreateBandPoints()
        {
            // Points 1 to 8 are the bands at x = width*(20+62*k)/474 for k 0 to 7. Points 0 and 9
            // sit at the left and right edges and copy the Y of bands 1 and 8, so the curve runs
            // flat to each edge. Example: width 474 gives x = 20, 82, 144 ... 454; width 948
            // doubles each.
            Point[] BandPoints = new Point[10];
            double nCanvasBackgroundWidth = inkcvsBands.ActualWidth;
            double nCanvasBackgroundHeight = inkcvsBands.ActualHeight - (inkCanvasOffsetY * 2);
            double nBandRange = EQBandMaxValue - EQBandMinValue;
            BandPoints[0].X = 0;
            // Values are shifted by the minimum so that the minimum maps to the bottom. Example:
            // range -3 to 3, drawable height 120, offset 15: a value of 0 gives 120-(3/6)*120 =
            // 60, plus 15 = 75; a value of 3 gives 15; a value of -3 gives 135.
            BandPoints[0].Y = GetPositionCanvasY(CurrentBandValueList[0] - EQBandMinValue, nBandRange, nCanvasBackgroundHeight) + inkCanvasOffsetY;
            BandPoints[1].X = nCanvasBackgroundWidth * 20 / 474;
            BandPoints[1].Y = BandPoints[0].Y;
            BandPoints[8].X = nCanvasBackgroundWidth * (20 + 62 * 7) / 474;
            BandPoints[8].Y = GetPositionCanvasY(CurrentBandValueList[7] - EQBandMinValue, nBandRange, nCanvasBackgroundHeight) + inkCanvasOffsetY;
            BandPoints[9].X = nCanvasBackgroundWidth;
            BandPoints[9].Y = BandPoints[8].Y;
            for (int i = 1; i < 7; i++)
            {
                BandPoints[i + 1].X = nCanvasBackgroundWidth * (20 + (62 * i)) / 474;
                BandPoints[i + 1].Y = GetPositionCanvasY(CurrentBandValueList[i] - EQBandMinValue, nBandRange, nCanvasBackgroundHeight) + inkCanvasOffsetY;
            }

            return BandPoints;
        }

        /// <summary>
        /// Expects a value already shifted into 0..range; 0 maps to the bottom (ACanvasHeight) and
        /// the full range to the top (0).
        /// </summary>
        private double GetPositionCanvasY(double ABandValue, double ABandRange, double ACanvasHeight)
        {
            return ACanvasHeight - (ABandValue / ABandRange) * ACanvasHeight;
        }

        /// <summary>
        /// Keeps the list and the slider in step, then redraws. WPF raises no ValueChanged when a
        /// slider is set to the value it already has, so calls from a slider's own handlers do not
        /// recurse.
        /// </summary>
        private void UpdateCurrentValue(int ABandIndex, Double AFloatValue)
        {
            CurrentBandValueList[ABandIndex] = AFloatValue;
            BandSliderList[ABandIndex].Value = AFloatValue;
            UpdateEqualizerCanvas();
        }

        /// <summary>
        /// Stores the value and moves ssctrlBass to it.
        /// </summary>
        private void UpdateCurrentBassValue(Double AFloatValue)
        {
            CurrentBassValue = AFloatValue;
            ssctrlBass.Value = AFloatValue;
        }

        /// <summary>
        /// Stores the value and moves ssctrlTreble to it.
        /// </summary>
        private void UpdateCurrentTrebleValue(Double AFloatValue)
        {
            CurrentTrebleValue = AFloatValue;
            ssctrlTreble.Value = AFloatValue;
        }

        /// <summary>
        /// enable the save button only when
        /// 1) the EQ is turned ON
        /// 2) the combobox selected item index value < 0
        /// </summary>
        private void EnableEQSaveButton()
        {
            // Save is possible only in the unlisted custom state (index -1) with the EQ on.
            btnEqSave.IsEnabled = (cboxEqualizer.SelectedIndex == -1 && btnEqualizer.IsChecked == true);
        }

        /// <summary>
        /// enable the delete button only when
        /// 1) the EQ is turned ON
        /// 2) the combobox selected item index value >= 0
        /// 3) the foreground color of the selected item is custom brush
        /// </summary>
        private void EnableEQDeleteButton()
        {
            // Delete needs the EQ on and a selected custom item.
            if (btnEqualizer.IsChecked == true)
            {
                if (cboxEqualizer.SelectedIndex >= 0 && cboxEqualizer.SelectedItem is ComboBoxItem)
                {
                    // Custom items are recognised by their brush. == on brushes compares
                    // references, so this depends on GetCustomPresetTextColor returning the same
                    // instance that AddCustomComboBoxItem assigned.
                    btnEqDelete.IsEnabled = ((ComboBoxItem)cboxEqualizer.SelectedItem).Foreground == MeltazoUtil.GetCustomPresetTextColor();
                }
                else
                {
                    btnEqDelete.IsEnabled = false;
                }
            }
            else
            {
                btnEqDelete.IsEnabled = false;
            }
        }

        /// <summary>
        /// add a standard EQ combo item with preset id in AComboBoxItemList
        /// </summary>
        /// <param name="AComboBoxItemList"></param>
        /// <param name="APresetID"></param>
        private void AddStandardEQComboBoxItem(List<ComboBoxItem> AComboBoxItemList, int APresetID)
        {
            // An ID with no factory name gives an empty string, and no item is added.
            string sName = MeltazoUtil.GetCustomEqualizerFactoryPresetName(APresetID);
            if (sName != "")
            {
                ComboBoxItem cboxItem = new ComboBoxItem();
                cboxItem.Foreground = MeltazoUtil.GetStandardPresetTextColor();
                cboxItem.Content = sName;
                cboxItem.Tag = APresetID;
                AComboBoxItemList.Add(cboxItem);
            }
        }

        /// <summary>
        /// add a custom combo item with preset id in AComboBoxItemList along with the custom preset name
        /// </summary>
        /// <param name="AComboBoxItemList"></param>
        /// <param name="APresentID"></param>
        /// <param name="AContent"></param>
        private void AddCustomComboBoxItem(List<ComboBoxItem> AComboBoxItemList, int APresentID, string AContent)
        {
            // Custom items get the custom brush, which EnableEQDeleteButton and the duplicate
            // checks use to tell them apart from factory items.
            ComboBoxItem cboxItem = new ComboBoxItem();
            cboxItem.Foreground = MeltazoUtil.GetCustomPresetTextColor();
            // The raw name "Custom" is shown under the localized custom name. This is the name
            // SaveMultibandCustomPreset stores and CheckAndDeleteCustomEQPreset looks for.
            if (AContent == "Custom")
            {
                cboxItem.Content = MeltazoUtil.GetCustomPresentName();
            }
            else
            {
                cboxItem.Content = AContent;
            }
            cboxItem.Tag = APresentID;
            AComboBoxItemList.Add(cboxItem);
        }

        private void ChangeColor(InkCanvas inkCanvas, Color color)
        {
            // Recolours every ink stroke on the given canvas in place.
            foreach (Stroke stroke in inkCanvas.Strokes)
            {
                stroke.DrawingAttributes.Color = color;
            }
        }

        /// <summary>
        /// simpliy calling GetCurrentEqualizerPreset
        /// it will search the current preset id, and based on the id change the "cboxEqualizer"
        /// </summary>
        private void GetCurrentEqualizerPreset()
        {
            // Three cases: the hardware custom preset has no list item, so the selection is
            // cleared and the bands are reloaded; Unknown shows the registry values in the
            // disabled look; any other ID selects the item whose Tag matches and reloads the
            // bands. An ID with no matching item leaves the selection and bands as they were.
            uint nCurrentPresetId;
            bool bEnableEQ = false;
            if (MalCtrl.GetActivePreset(MeltazoControlID.CustomEQActiveMultibandPreset, out nCurrentPresetId))
            {
                // The logo style follows the active preset ID whichever case applies.
                btnEQLogo.Style = MeltazoUtil.GetGraphicEQButtonStyle((etMultibandPresetCustomEQ)nCurrentPresetId);
                if (nCurrentPresetId == (uint)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_MyCustom)
                {
                    // From SELMon : if its custom, simply update eq value.
                    bEnableEQ = true;
                    // -1 marks the custom state for SaveMultibandCustomPreset, and the text shows
                    // the custom name because there is no item to display.
                    cboxEqualizer.SelectedIndex = -1;
                    lastSelected = cboxEqualizer.SelectedIndex;
                    cboxEqualizer.Text = MeltazoUtil.GetCustomPresentName();
                    UpdateEqualizerValue1();
                    checking_mouseLeftButton();
                }else if (nCurrentPresetId == (uint)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_Unknown)
                {
                    bEnableEQ = false;
                    ShowLastMultibandValuesInGray();
                }
                else
                {
                    bEnableEQ = true;
                    for (int i = 0; i < cboxEqualizer.Items.Count; i++)
                    {
                        // Tag must be a boxed int; the int is widened to compare with the uint ID.
                        if ((int)(cboxEqualizer.Items[i] as ComboBoxItem).Tag == nCurrentPresetId)
                        {
                            cboxEqualizer.SelectedIndex = i;
                            lastSelected = cboxEqualizer.SelectedIndex;
                            UpdateEqualizerValue1();
                            checking_mouseLeftButton();
                            break;
                        }
                    }
                }
                
                // Bass and treble are read back for every case except Unknown, under the same
                // range check as the bands.
                if (nCurrentPresetId != (uint)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_Unknown)
                {
                    double nValue;
                    if (MalCtrl.GetParamDouble(MeltazoControlID.CustomEQMultibandBassLevel, out nValue) && IsBandValueValid(nValue))
                    {
                        CurrentBassValue = nValue;
                        ssctrlBass.Value = nValue;
                    }
                    if (MalCtrl.GetParamDouble(MeltazoControlID.CustomEQMultibandTrebleLevel, out nValue) && IsBandValueValid(nValue))
                    {
                        CurrentTrebleValue = nValue;
                        ssctrlTreble.Value = nValue;
                    }
                }
            }

            // The multiband cover is hidden only when the EQ is on and the preset is known, so
            // turning the EQ off covers the area.
            bool bHide = (btnEqualizer.IsChecked == true) ? bEnableEQ : false;
            rectCoverMultiband.Visibility = bHide ? Visibility.Collapsed : Visibility.Visible;            

            // A known preset is remembered in the registry for ShowLastMultibandValuesInGray and
            // RestoreLastMultibandPreset.
            if (bEnableEQ)
            {
                SaveLastMultibandPreset();
            }
        }

        /// <summary>
        /// Assumes the factory IDs from Acoustic to Vocal form one contiguous range, then adds one
        /// sample custom entry with ID 101.
        /// </summary>
        private void GetEqualizerPresetDummy(List<ComboBoxItem> ACmbItemList)
        {
            // Standard presets have fixed range of preset ids
            for (int i = (int)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_Acoustic; i <= (int)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_Vocal; i++)
            {
                AddStandardEQComboBoxItem(ACmbItemList, i);
            }
            AddCustomComboBoxItem(ACmbItemList, 101, "Custom 1");
        }

        /// <summary>
        /// Handle "Enable" check box
        /// </summary>
        private void btnEqualizer_Click(object sender, RoutedEventArgs e)
        {
            // Sends the new toggle state to the device; the other controls are refreshed when the
            // CustomEQEnable notification reaches UpdateFeature.
            MalCtrl.SetParamBool(MeltazoControlID.CustomEQEnable, btnEqualizer.IsChecked == true ? true : false);
            try
            {
                // Analytics failures are swallowed so they cannot undo the toggle.
                CTGA.SendEvent(
                    "State Selection",
                    "Equalizer",
                    btnEqualizer.IsChecked == true ? "Enabled" : "Disabled",
                    default(Int64));
            }
            catch { }
            // Save and delete availability depend on the toggle, so both are re-evaluated.
            EnableEQSaveButton();
            EnableEQDeleteButton();
        }

        /// <summary>
        /// Handle equalizer select change
        /// </summary>
        private void cboxEqualizer_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Util.PrintDebug("cboxEqualizer_SelectionChanged");
            // Selections made by code are ignored, so only user choices reach the device.
            if (bUpdateUI)
            {
                return;
            }

            // The cover is removed at once so the page does not look disabled while the change is
            // queued.
            rectCoverMultiband.Visibility = Visibility.Collapsed;

            // Queued at Render priority so the combo finishes its own update before the device
            // calls and the wait cursor run.
            Dispatcher.BeginInvoke(DispatcherPriority.Render, new RoutedEventHandler(CustomEQMultibandSelected), sender, e);
        }
        
        private void OncboxEqualizerDropDownClosed(object sender, EventArgs e)
        {
            Util.PrintDebug("OncboxEqualizerDropDownClosed");
            // Restores the last multiband preset if the area is still covered; otherwise only
            // logs.
            ActivateMultiband(true);
        }        

        private void CustomEQMultibandSelected(object sender, RoutedEventArgs e)
        {
            // Saves the page's Cursor and puts it back as the override at the end.
            Cursor            cursor = this.Cursor;
            Mouse.OverrideCursor = Cursors.Wait;
            
            // Read after the selection change, so this is the newly chosen item, or the current
            // selection when called from RestoreLastMultibandPreset.
            int nPreviousSelectedIndex = cboxEqualizer.SelectedIndex;
            /* 
             * Need to save any custom preset on prior selection because this Custom Designer does not have a combobox text change handler
             * Need to save any custom preset on prior selection if that custom preset was clicked on, like the normal factory presets 
             */
            SaveMultibandCustomPreset();

            // SaveMultibandCustomPreset has just run while lastSelected still holds the old index,
            // so leaving the custom state first stores its bands as "Custom". Then the chosen
            // item's Tag is sent as the active preset; a bad cast is swallowed.
            if (nPreviousSelectedIndex >= 0 && nPreviousSelectedIndex < cboxEqualizer.Items.Count)
            {
                try
                {
                    ComboBoxItem cboxItem = (ComboBoxItem)cboxEqualizer.Items.GetItemAt(nPreviousSelectedIndex);
                    if (cboxItem != null)
                    {
                        int nPresetId = (int)cboxItem.Tag;
                        MalCtrl.SetActivePreset(MeltazoControlID.CustomEQActiveMultibandPreset, (uint)nPresetId);
                    
                        try
                        {
                            TrackEQActivePreset(nPresetId, default(Int64));
                        }
                        catch { }
                    }
                }
                catch { }
            }

            // Choosing a preset also turns the EQ on. lastSelected is not changed here;
            // GetCurrentEqualizerPreset sets it when it next runs.
            TurnOnEQ();
            EnableEQDeleteButton();

            Mouse.OverrideCursor = cursor;
            return;                            
        }

        public static void TrackEQActivePreset(int nID, Int64 AValue)
        {
            // Maps a factory preset ID to its analytics label; any other ID, custom ones included,
            // is sent with an empty label.
            string sActionLabel = "";
            switch (nID)
            {
                case (int)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_Acoustic:
                    sActionLabel = "Acoustic";
                    break;
                case (int)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_Cinemania:
                    sActionLabel = "Cinemania";
                    break;
                case (int)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_Classical:
                    sActionLabel = "Classical";
                    break;
                case (int)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_Country:
                    sActionLabel = "Country";
                    break;
                case (int)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_Dance:
                    sActionLabel = "Dance";
                    break;
                case (int)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_Flat:
                    sActionLabel = "Flat";
                    break;
                case (int)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_GameOn:
                    sActionLabel = "Game On";
                    break;
                case (int)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_HipHop:
                    sActionLabel = "Hip Hop";
                    break;
                case (int)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_Jazz:
                    sActionLabel = "Jazz";
                    break;
                case (int)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_Pop:
                    sActionLabel = "Pop";
                    break;
                case (int)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_RnB:
                    sActionLabel = "R&B";
                    break;
                case (int)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_Rock:
                    sActionLabel = "Rock";
                    break;
                case (int)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_SonicBass:
                    sActionLabel = "Sonic Bass";
                    break;
                case (int)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_Vocal:
                    sActionLabel = "Vocal";
                    break;
                default:
                    break;
            }

            CTGA.SendEvent("Preset Selection", "Equalizer", sActionLabel, AValue);
        }

        private void btnEqDelete_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is selected, so there is nothing to delete.
            if (cboxEqualizer.SelectedIndex < 0)
            {
                return;
            }
            try
            {
                // Content must be a string and Tag an int; any cast failure is swallowed and
                // nothing is removed.
                ComboBoxItem cboxItem = (ComboBoxItem)cboxEqualizer.SelectedItem;
                string strPresetName = (string)cboxItem.Content;
                int nPresetId = (int)cboxItem.Tag;

                if (MessageBox.Show(string.Format(MeltazoUtil.GetResourceString("resStrAreYouSure"), strPresetName), App.AppTitle, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // The list is rebuilt only when the device reports the removal succeeded.
                    if (DeleteEQPresetIndex(nPresetId))
                    {
                        InitializeEqualizer();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// actually remove preset
        /// </summary>
        /// <param name="AIndex"></param>
        /// <returns></returns>
        private bool DeleteEQPresetIndex(int AIndex)
        {
            // The argument is passed on as the preset ID, which is what callers supply from item
            // Tags.
            return MalCtrl.RemovePreset(MeltazoControlID.CustomEQRemoveMultibandPreset, AIndex);
        }

        private void btnEqSave_Click(object sender, RoutedEventArgs e)
        {
            string PresetName = "";
            // Centres the name dialog over gridEqBars in screen coordinates. Example: the grid at
            // (50,40) in a window whose Left is 100, grid width 400 and dialog width 300: X =
            // 50+100+(400-300)/2 = 200.
            Point pos = gridEqBars.TranslatePoint(new Point(0, 0), Application.Current.MainWindow);
            pos.X += Application.Current.MainWindow.Left + (gridEqBars.ActualWidth - MeltazoUtil.GetResourceDouble("SavePresetDialogWidth")) / 2;
            pos.Y += Application.Current.MainWindow.Top + (gridEqBars.ActualHeight - MeltazoUtil.GetResourceDouble("SavePresetDialogHeight")) / 2;
            // A cancelled dialog or a rejected name leaves the device untouched.
            if (MeltazoUtil.GetPresetSaveName(pos.X, pos.Y, MeltazoControl.MaxPresetChars, MeltazoUtil.InvalidNameChars, ref PresetName))
            {
                // The duplicate check may delete the old preset of that name before the new one is
                // saved.
                if (CheckDuplicatedEQPresetName(PresetName))
                {
                    MalCtrl.SavePreset(MeltazoControlID.CustomEQSaveMultibandPreset, PresetName);
                }
            }
        }

        /// <summary>
        /// check whether a custom preset with the same name exists
        /// and remove it if overwriting is allowed
        /// </summary>
        private bool CheckDuplicatedEQPresetName(string ANewName, bool APrompToAsk = true)
        {
            // Only custom items are matched, so a custom preset may share a name with a factory
            // preset. The match ignores case: an existing custom "Rock" matches a new "rock".
            int nPresetId = -1;
            // check whether we already have the custom preset
            for (int i = 0; i < cboxEqualizer.Items.Count; i++)
            {
                ComboBoxItem cboxItem = (ComboBoxItem)cboxEqualizer.Items[i];
                try
                {
                    // Non-string content or a non-int Tag throws, and the empty catch skips that
                    // item.
                    if ((cboxItem.Content as string).ToLower() == ANewName.ToLower() && cboxItem.Foreground == MeltazoUtil.GetCustomPresetTextColor())
                    {
                        nPresetId = (int)cboxItem.Tag;
                        break;
                    }
                }
                catch { }
            }

            // A match is deleted once the user agrees, or without asking when APrompToAsk is
            // false. Declining returns false and cancels the save. With no match the save goes
            // ahead.
            if (nPresetId >= 0)
            {
                bool bOkayToSave = true;
                if (APrompToAsk)
                {
                    bOkayToSave = MessageBox.Show(MeltazoUtil.GetResourceString("resStrConfirmOverwritePreset"), App.AppTitle, MessageBoxButton.YesNo) == MessageBoxResult.Yes;
                }
                
                if (bOkayToSave)
                {
                    DeleteEQPresetIndex(nPresetId);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Removes the list entries drawn in the custom colour under the custom name. It walks
        /// backwards and always returns true, so the caller's save proceeds even if a removal
        /// fails.
        /// </summary>
        private bool CheckAndDeleteCustomEQPreset()
        {
            int nPresetId = -1;
            // check whether we already have the custom preset
            for (int i = cboxEqualizer.Items.Count - 1; i >= 0; i--)
            {
                ComboBoxItem cboxItem = (ComboBoxItem)cboxEqualizer.Items[i];
                try
                {
                    // Matches the localized custom name with the custom brush, which is how the
                    // stored "Custom" preset appears in the list.
                    if (cboxItem.Foreground == MeltazoUtil.GetCustomPresetTextColor() && (string)cboxItem.Content == MeltazoUtil.GetCustomPresentName())
                    {
                        nPresetId = (int)cboxItem.Tag;
                        DeleteEQPresetIndex(nPresetId);
                    }
                }
                catch { }
            }
            return true;
        }

        private void ssctrlBass_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Programmatic moves are ignored.
            if (bUpdateUI) return;
            // Restores the last multiband preset first if the area is covered, so the bass change
            // applies on top of it.
            ActivateMultiband(true);
            bUpdateUI = true;
            // Guarded so any handler reached during the device write sees the flag set.
            MalCtrl.SetParamDouble(MeltazoControlID.CustomEQMultibandBassLevel, ssctrlBass.Value);
            bUpdateUI = false;
            // Shows the tip placed and captioned as band index 1.
            ShowValueTips(1, ssctrlBass.Value);
            // Marks that bass or treble was used.
            Usage |= UsageBassTreble;
        }

        private void ShowValueTips(int ABandIndex, double ABandValue)
        {
            string sEqFreq;
            Slider BandSlider = BandSliderList[ABandIndex];
            bool LeftBound = false, RightBound = false;
            switch (ABandIndex)
            {
                case 0:
                    LeftBound = true;
                    sEqFreq = "125";
                    break;

                case 1:
                    sEqFreq = "250";
                    break;

                case 2:
                    sEqFreq = "500";
                    break;

                case 3:
                    sEqFreq = "1k";
                    break;

                case 4:
                    sEqFreq = "2.5k";
                    break;

                case 5:
                    sEqFreq = "5k";
                    break;

                case 6:
                    sEqFreq = "10k";
                    break;

                case 7:
                    sEqFreq = "16k";
                    break;

                default:
                    sEqFreq = "";
                    break;
            }
            lblTipTitle.Content = sEqFreq + " Hz";
            // One optional decimal: 2.46 shows "2.5" and 3 shows "3".
            string sValue = string.Format("{0:0.#}", ABandValue);
            lblTipValue.Content = sValue + " dB";
            // Before the first layout ActualWidth and ActualHeight are 0, so the Max sizes stand
            // in.
            double TooltipBorderWidth = borderValueTips.ActualWidth == 0 ? borderValueTips.MaxWidth : borderValueTips.ActualWidth;
            double TooltipBorderHeight = borderValueTips.ActualHeight == 0 ? borderValueTips.MaxHeight : borderValueTips.ActualHeight;
            // The tip is centred on the slider; with LeftBound its left edge starts at the
            // slider's centre so it stays inside the drawing area.
            double x = 0;
            if (LeftBound)
            {
                Point pos = BandSlider.TranslatePoint(new Point(0, 0), Ace2CEQDraw);
                x = pos.X + BandSlider.ActualWidth / 2;
            }
            else if (RightBound)
            {
                Point pos = BandSlider.TranslatePoint(new Point(0, 0), Ace2CEQDraw);
                x = pos.X + BandSlider.ActualWidth / 2 - TooltipBorderWidth;
            }
            else
            {
                Point pos = BandSlider.TranslatePoint(new Point(0, 0), Ace2CEQDraw);
                x = pos.X + BandSlider.ActualWidth / 2 - TooltipBorderWidth / 2;
            }
            // Moves the tip down from the slider's top by the share of the range above the value,
            // with 30 units of slider height left out. Example: slider top 100, tip height 40,
            // range -3 to 3, slider height 230, value 0: 100-40+(3/6)*200-10 = 150.
            double y = BandSlider.TranslatePoint(new Point(0, 0), Ace2CEQDraw).Y - TooltipBorderHeight + (EQBandMaxValue - ABandValue) / (EQBandMaxValue - EQBandMinValue) * (BandSlider.ActualHeight - 30) - 10;
            borderValueTips.Margin = new Thickness(x, y, 0, 0);
            borderValueTips.Visibility = Visibility.Visible;
            // The storyboard hides the tip again after it has been shown.
            ShowStoryboard("HideTooltipValueStoryboard");
        }

        private void ssctrlTreble_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Same flow as bass, except that the tip is shown before the device write and uses
            // band index 6.
            if (bUpdateUI) return;
            ActivateMultiband(true);
            ShowValueTips(6, ssctrlTreble.Value);
            bUpdateUI = true;
            MalCtrl.SetParamDouble(MeltazoControlID.CustomEQMultibandTrebleLevel, ssctrlTreble.Value);
            bUpdateUI = false;
            Usage |= UsageBassTreble;
        }

        /// <summary>
        /// Left empty; a slider mouse-up triggers nothing here.
        /// </summary>
        private void BandSliderPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void inkcvsBands_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Restores the last preset if covered. With Unknown selected, the curve stays as it
            // is. Otherwise the curve and band controls are removed so the user draws on a clear
            // canvas; no selection reads as HardwareMax, so drawing is allowed in the custom
            // state.
            ActivateMultiband(true);
            uint nCustomEQActiveMultibandPreset = GetCustomEQActiveMultibandPresetFromUI();
            if (nCustomEQActiveMultibandPreset == (uint)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_Unknown)
            {
                return;
            }
            inkcvsBands.Children.Clear();            
            gridBandControls.Visibility = Visibility.Collapsed;
            
        }

        private void inkcvsBands_MouseMove(object sender, MouseEventArgs e)
        {

        }
        private void inkcvsBands_StrokeCollected(object sender, InkCanvasStrokeCollectedEventArgs e)
        {
            // The stroke becomes band values. When no band was set (the stroke is too short or
            // crosses no band column), the curve is redrawn from the stored values. When bands
            // were set, the ink stays until the next redraw.
            bool bUpdateCanvas = SetEqualizerValues(inkcvsBands.Strokes);
            Usage |= UsageEqualizer;
            if (!bUpdateCanvas)
            {
                UpdateEqualizerCanvas();
            }
        }

        private void ShowStoryboard(string AStoryboardName)
        {
            // The storyboard must exist in the page resources; a missing key gives null and the
            // Begin call throws.
            Storyboard mystoryboard = (Storyboard)this.Resources[AStoryboardName];
            mystoryboard.Begin(this);
        }

        private void BandSliderMouseEnter(object sender, MouseEventArgs e)
        {
            // Hovering a band shows its tip and pulls the slider value into the list and curve;
            // nothing is sent to the device. Skipped with Unknown selected.
            if (bUpdateUI) return;            
            uint nCustomEQActiveMultibandPreset = GetCustomEQActiveMultibandPresetFromUI();
            if(nCustomEQActiveMultibandPreset != (uint)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_Unknown)
            {
                if (sender == sldrBand1)
                {
                    ShowValueTips(0, sldrBand1.Value);
                    UpdateCurrentValue(0, sldrBand1.Value);
                }
                else if (sender == sldrBand2)
                {
                    ShowValueTips(1, sldrBand2.Value);
                    UpdateCurrentValue(1, sldrBand2.Value);
                }
                else if (sender == sldrBand3)
                {
                    ShowValueTips(2, sldrBand3.Value);
                    UpdateCurrentValue(2, sldrBand3.Value);
                }
                else if (sender == sldrBand4)
                {
                    ShowValueTips(3, sldrBand4.Value);
                    UpdateCurrentValue(3, sldrBand4.Value);
                }
                else if (sender == sldrBand5)
                {
                    ShowValueTips(4, sldrBand5.Value);
                    UpdateCurrentValue(4, sldrBand5.Value);
                }
                else if (sender == sldrBand6)
                {
                    ShowValueTips(5, sldrBand6.Value);
                    UpdateCurrentValue(5, sldrBand6.Value);
                }
                else if (sender == sldrBand7)
                {
                    ShowValueTips(6, sldrBand7.Value);
                    UpdateCurrentValue(6, sldrBand7.Value);
                }
                else if (sender == sldrBand8)
                {
                    ShowValueTips(7, sldrBand8.Value);
                    UpdateCurrentValue(7, sldrBand8.Value);
                }
            }
            
        }

        private uint GetCustomEQActiveMultibandPresetFromUI()
        {
            // HardwareMax stands for "nothing selected" and is also the result when Tag is not a
            // boxed int.
            uint nCustomEQActiveMultibandPreset = (uint)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_HardwareMax;
            try
            {
                ComboBoxItem cboxItem = (ComboBoxItem)cboxEqualizer.SelectedItem;
                if (cboxItem != null)
                {
                    nCustomEQActiveMultibandPreset = (uint)(int)cboxItem.Tag;
                }
            }
            catch { }
            return nCustomEQActiveMultibandPreset;
        }

        private void BandSliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // With a known or no selection, the moved band is sent to the device, shown and drawn.
            // With Unknown selected, the slider value is not sent: AddingValue_EQBand re-applies
            // the selected preset and the disabled labels and controls are re-enabled.
            if (bUpdateUI) return;
            ActivateMultiband(true);
            uint nCustomEQActiveMultibandPreset = GetCustomEQActiveMultibandPresetFromUI();
            if (nCustomEQActiveMultibandPreset != (uint)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_Unknown)
            {
                if (sender == sldrBand1)
                {
                    MalCtrl.SetParamDouble(MeltazoControlID.CustomEQBand1, sldrBand1.Value);
                    ShowValueTips(0, sldrBand1.Value);
                    UpdateCurrentValue(0, sldrBand1.Value);
                }
                else if (sender == sldrBand2)
                {
                    MalCtrl.SetParamDouble(MeltazoControlID.CustomEQBand2, sldrBand2.Value);
                    ShowValueTips(1, sldrBand2.Value);
                    UpdateCurrentValue(1, sldrBand2.Value);
                }
                else if (sender == sldrBand3)
                {
                    MalCtrl.SetParamDouble(MeltazoControlID.CustomEQBand3, sldrBand3.Value);
                    ShowValueTips(2, sldrBand3.Value);
                    UpdateCurrentValue(2, sldrBand3.Value);
                }
                else if (sender == sldrBand4)
                {
                    MalCtrl.SetParamDouble(MeltazoControlID.CustomEQBand4, sldrBand4.Value);
                    ShowValueTips(3, sldrBand4.Value);
                    UpdateCurrentValue(3, sldrBand4.Value);
                }
                else if (sender == sldrBand5)
                {
                    MalCtrl.SetParamDouble(MeltazoControlID.CustomEQBand5, sldrBand5.Value);
                    ShowValueTips(4, sldrBand5.Value);
                    UpdateCurrentValue(4, sldrBand5.Value);
                }
                else if (sender == sldrBand6)
                {
                    MalCtrl.SetParamDouble(MeltazoControlID.CustomEQBand6, sldrBand6.Value);
                    ShowValueTips(5, sldrBand6.Value);
                    UpdateCurrentValue(5, sldrBand6.Value);
                }
                else if (sender == sldrBand7)
                {
                    MalCtrl.SetParamDouble(MeltazoControlID.CustomEQBand7, sldrBand7.Value);
                    ShowValueTips(6, sldrBand7.Value);
                    UpdateCurrentValue(6, sldrBand7.Value);
                }
                else if (sender == sldrBand8)
                {
                    MalCtrl.SetParamDouble(MeltazoControlID.CustomEQBand8, sldrBand8.Value);
                    ShowValueTips(7, sldrBand8.Value);
                    UpdateCurrentValue(7, sldrBand8.Value);
                }

                // Marks that the bands were edited.
                Usage |= UsageEqualizer;
                UpdateEqualizerCanvas();
            }
            else
            {
                AddingValue_EQBand();
                UpdateEqualizerCanvas();
                lblValueN9.IsEnabled = true;
                lblValueN6.IsEnabled = true;
                lblValueN3.IsEnabled = true;
                lblValue0.IsEnabled = true;
                lblValue3.IsEnabled = true;
                lblValue6.IsEnabled = true;
                lblValue9.IsEnabled = true;
                lblBand1.IsEnabled = true;
                lblBand2.IsEnabled = true;
                lblBand3.IsEnabled = true;
                lblBand4.IsEnabled = true;
                lblBand5.IsEnabled = true;
                lblBand6.IsEnabled = true;
                lblBand7.IsEnabled = true;
                lblBand8.IsEnabled = true;
                cboxEqualizer.IsEnabled = true;
                gridBassAndTreble.IsEnabled = true;
            }
            
        }

        private void EQMenuPg_Unloaded(object sender, RoutedEventArgs e)
        {
            // Leaving the page stores the custom-state bands as the "Custom" preset.
            SaveMultibandCustomPreset();
        }

        private void EQMenuPg_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The margin follows the slider's layout, so it is recomputed on every resize.
            inkCanvasOffsetY = sldrBand1.TranslatePoint(new Point(0, 15), inkcvsBands).Y;
            // Redrawing and moving the labels need the arrays and range, which exist only once
            // bFirstLaunch is false.
            if (!bFirstLaunch)
            {
                UpdateEqualizerCanvas();
                InitializeValueLabels(EQBandMaxValue, EQBandMinValue);
            }
            
            
        }

        /// <summary>
        /// set the EQ band values from the drawn stroke
        /// </summary>
        /// <param name="AStrokes"></param>
        private bool SetEqualizerValues(StrokeCollection AStrokes)
        {
            // Only the first stroke is read, and it needs at least two points to form a segment;
            // otherwise false.
            bool bSetEQ = false;
            StylusPointCollection arrayB;
            if (AStrokes.Count > 0)
            {
                arrayB = AStrokes[0].StylusPoints;
            }
            else
            {
                return bSetEQ;
            }
            if (arrayB.Count <= 1) return bSetEQ;
            double nCanvasBackgroundWidth = inkcvsBands.ActualWidth;
            double nCanvasBackgroundHeight = inkcvsBands.ActualHeight - (inkCanvasOffsetY * 2);
            double nBandRange = EQBandMaxValue - EQBandMinValue;

            // Targets at the same X as band points 1 to 8 in CreateBandPoints. NaN marks a band
            // the stroke did not cross.
            Point[] arrayA = new Point[8];            
            arrayA[0].X = nCanvasBackgroundWidth * 20 / 474;
            arrayA[0].Y = double.NaN;
            arrayA[7].X = nCanvasBackgroundWidth * (20 + 62 * 7) / 474;
            arrayA[7].Y = double.NaN;
            for (int i = 1; i < 7; i++)
            {
                arrayA[i].X = nCanvasBackgroundWidth * (20 + (62 * i)) / 474;
                arrayA[i].Y = double.NaN;
            }

            // update array
            UpdateArrayAFromArrayB(arrayA, arrayA.Length, arrayB, arrayB.Count);

            // update EQ value

            for (int i = 0; i < arrayA.Length; i++)
            {
                // Bands the stroke did not cross keep their device value, so a partial stroke
                // changes only the bands it passes.
                if (!double.IsNaN(arrayA[i].Y))
                {
                    // Example: drawable height 120, offset 15, range 6, minimum -3. A crossing at
                    // Y 45 gives (120-30)/120*6 = 4.5 before rounding, plus -3 = 1.5.
                    double nBandValue = GetBandValue(arrayA[i].Y - inkCanvasOffsetY, nBandRange, nCanvasBackgroundHeight) + EQBandMinValue;
                    Util.PrintDebug("Band" + i.ToString() + " = " + nBandValue.ToString());

                    //Ace-2 +/-3db limits on EQ band sliders
                    if (nBandValue < EQBandMinValue)
                    {
                        nBandValue = EQBandMinValue;
                    }
                    if (nBandValue > EQBandMaxValue)
                    {
                        nBandValue = EQBandMaxValue;
                    }


                    // Each crossed band is sent on its own, and the result is true once any band
                    // is sent.
                    if (i == 0)
                    {
                        MalCtrl.SetParamDouble(MeltazoControlID.CustomEQBand1, nBandValue);
                        bSetEQ = true;
                    }
                    else if (i == 1)
                    {
                        MalCtrl.SetParamDouble(MeltazoControlID.CustomEQBand2, nBandValue);
                        bSetEQ = true;
                    }
                    else if (i == 2)
                    {
                        MalCtrl.SetParamDouble(MeltazoControlID.CustomEQBand3, nBandValue);
                        bSetEQ = true;
                    }
                    else if (i == 3)
                    {
                        MalCtrl.SetParamDouble(MeltazoControlID.CustomEQBand4, nBandValue);
                        bSetEQ = true;
                    }
                    else if (i == 4)
                    {
                        MalCtrl.SetParamDouble(MeltazoControlID.CustomEQBand5, nBandValue);
                        bSetEQ = true;
                    }
                    else if (i == 5)
                    {
                        MalCtrl.SetParamDouble(MeltazoControlID.CustomEQBand6, nBandValue);
                        bSetEQ = true;
                    }
                    else if (i == 6)
                    {
                        MalCtrl.SetParamDouble(MeltazoControlID.CustomEQBand7, nBandValue);
                        bSetEQ = true;
                    }
                    else if (i == 7)
                    {
                        MalCtrl.SetParamDouble(MeltazoControlID.CustomEQBand8, nBandValue);
                        bSetEQ = true;
                    }

                }
            }

            return bSetEQ;           
        }

        private float GetBandValue(double ACanvasY, double ABandRange, double ACanvasHeight)
        {
            // Inverse of GetPositionCanvasY: the top maps to the full range and the bottom to 0.
            // The caller adds the minimum back.
            return Util.RoundFloatValue((float)(((ACanvasHeight - ACanvasY) / ACanvasHeight) * ABandRange), 1);
        }

        private void UpdateArrayAFromArrayB(Point[] arrayA, int iNumEq, StylusPointCollection arrayB, int iNumPos)
        {
            // Each pair of neighbouring stylus points is a segment, and each band X inside it gets
            // a linearly interpolated Y, for strokes drawn in either direction. Later segments
            // overwrite earlier ones, so the last crossing of a column wins. Example: points
            // (100,50) and (150,80), band X 144: 50+44*30/50 = 76.4.
            for (int i = 0; i < iNumPos - 1; i++) // for each stylus pt
            {
                for (int j = 0; j < iNumEq; j++) // for each eq
                {
                    // A vertical segment lying exactly on a band column takes the second point's
                    // Y.
                    if ((arrayA[j].X == arrayB[i].X) && (arrayA[j].X == arrayB[i + 1].X)) // vertical line, same y
                    {
                        arrayA[j].Y = arrayB[i + 1].Y;
                    }
                    else if ((arrayA[j].X >= arrayB[i].X) && (arrayA[j].X < arrayB[i + 1].X)) // left is upper bound, and right is lower bound
                    {
                        arrayA[j].Y = (arrayA[j].X - arrayB[i].X) * (arrayB[i + 1].Y - arrayB[i].Y) / (arrayB[i + 1].X - arrayB[i].X) + arrayB[i].Y;
                    }
                    else if ((arrayA[j].X <= arrayB[i].X) && (arrayA[j].X > arrayB[i + 1].X)) // left is lower bound, and right is upper bound
                    {
                        arrayA[j].Y = (arrayA[j].X - arrayB[i + 1].X) * (arrayB[i].Y - arrayB[i + 1].Y) / (arrayB[i].X - arrayB[i + 1].X) + arrayB[i + 1].Y;
                    }
                }
            }
        }

        /// <summary>
        /// init the band slider with some values used in try&demo mode
        /// </summary>
        private void InitializeDemoModeBandValues()
        {
            // Fixed sample values written to both the list and the sliders, without sending them
            // to the device. A WPF Slider coerces Value into its own Minimum and Maximum.
            CurrentBandValueList[0] = 0;
            BandSliderList[0].Value = 0;
            CurrentBandValueList[1] = 3;
            BandSliderList[1].Value = 3;
            CurrentBandValueList[2] = 3;
            BandSliderList[2].Value = 3;
            CurrentBandValueList[3] = 0;
            BandSliderList[3].Value = 0;
            CurrentBandValueList[4] = -0.417f;
            BandSliderList[4].Value = -0.417f;
            CurrentBandValueList[5] = -0.833f;
            BandSliderList[5].Value = -0.833f;
            CurrentBandValueList[6] = -1.250f;
            BandSliderList[6].Value = -1.250f;
            CurrentBandValueList[7] = -1.670f;
            BandSliderList[7].Value = -1.670f;

            ssctrlBass.Value = 3;
            ssctrlTreble.Value = -1.250f;
        }

        private bool IsValidMultiband()
        {
            // Band 1 alone stands for the whole multiband state: the read must succeed and lie in
            // range.
            bool bIs = false;
            double dB1;
            if (MalCtrl.GetParamDouble(MeltazoControlID.CustomEQBand1, out dB1) && IsBandValueValid(dB1))
            {
                bIs = true;
            }

            if (!bIs)
            {
                Util.PrintDebug("Not a Valid Multiband, do not save preset!!!");
            }

            return bIs;
        }

        /// <summary>
        /// Save custom preset
        /// called by: SaveLastMultibandPreset, CustomEQMultibandSelected, EQMenuPg_Unloaded
        /// </summary>
        private void SaveMultibandCustomPreset()
        {
            // Runs only in the custom state (lastSelected < 0) with a valid band 1. It removes the
            // existing custom entries, then saves the current hardware bands under the raw name
            // "Custom". The guard is saved and restored because notifications caused by the save
            // may arrive during it.
            bool bUpdate = bUpdateUI;
            bUpdateUI = true;
            if (lastSelected < 0 && IsValidMultiband())          // if hardware custom preset (this is the Custom Designer)
            {
                string PresetName = "Custom";
                if (this.CheckAndDeleteCustomEQPreset())
                {
                    MalCtrl.SavePreset(MeltazoControlID.CustomEQSaveMultibandPreset, PresetName);
                }
            }
            bUpdateUI = bUpdate;
        }
        
        /// <summary>
        /// Enable the on/off checkbox
        /// </summary>
        private void TurnOnEQ()
        {
            // The enable is sent only when it is off; btnEqualizer itself is not changed here.
            if (btnEqualizer.IsChecked != true)
            {
                MalCtrl.SetParamBool(MeltazoControlID.CustomEQEnable, true);
            }
        }

        /// <summary>
        /// Handle voicing button "Neutral"
        /// </summary>
        private void BtnNeutral_Click(object sender, RoutedEventArgs e)
        {
            // Also called with null arguments from RestoreLastVoicingPreset; neither argument is
            // used. It sets the voicing, reports it, then makes sure the EQ is on.
            Cursor cursor = this.Cursor;
            Mouse.OverrideCursor = Cursors.Wait;
            MalCtrl.SetActivePreset(MeltazoControlID.CustomEQActiveVoicingPreset, (uint)etVoicingPresetCustomEQ.ePresetCustomEQ_Voicing_Neutral);
            try
            {
                CTGA.SendEvent(
                    "Preset Selection",
                    "Speaker Voicing",
                    "Neutral",
                    default(Int64));
            }
            catch { }
            TurnOnEQ();
            Mouse.OverrideCursor = cursor;
            return;
        }

        /// <summary>
        /// Handle voicing button "Warm"
        /// </summary>
        private void BtnWarm_Click(object sender, RoutedEventArgs e)
        {
            // Same sequence as Neutral with the Warm value.
            Cursor cursor = this.Cursor;
            Mouse.OverrideCursor = Cursors.Wait;
            MalCtrl.SetActivePreset(MeltazoControlID.CustomEQActiveVoicingPreset, (uint)etVoicingPresetCustomEQ.ePresetCustomEQ_Voicing_Warm);

            try
            {
                CTGA.SendEvent(
                    "Preset Selection",
                    "Speaker Voicing",
                    "Warm",
                    default(Int64));
            }
            catch { }
            TurnOnEQ();

            Mouse.OverrideCursor = cursor;
            return;
        }

        /// <summary>
        /// Handle voicing button "Energetic"
        /// </summary>
        private void BtnEnergetic_Click(object sender, RoutedEventArgs e)
        {
            // Same sequence as Neutral with the Energetic value.
            Cursor cursor = this.Cursor;
            Mouse.OverrideCursor = Cursors.Wait;
            MalCtrl.SetActivePreset(MeltazoControlID.CustomEQActiveVoicingPreset, (uint)etVoicingPresetCustomEQ.ePresetCustomEQ_Voicing_Energetic);

            try
            {
                CTGA.SendEvent(
                    "Preset Selection",
                    "Speaker Voicing",
                    "Energetic",
                    default(Int64));
            }
            catch { }
            TurnOnEQ();

            Mouse.OverrideCursor = cursor;
            return;
        }

        /// <summary>
        /// Handle voicing button "Super Wide"
        /// </summary>
        private void BtnSuperWide_Click(object sender, RoutedEventArgs e)
        {
            // Same sequence as Neutral with the SuperWide value.
            Cursor cursor = this.Cursor;
            Mouse.OverrideCursor = Cursors.Wait;
            MalCtrl.SetActivePreset(MeltazoControlID.CustomEQActiveVoicingPreset, (uint)etVoicingPresetCustomEQ.ePresetCustomEQ_Voicing_SuperWide);
            try
            {
                CTGA.SendEvent(
                    "Preset Selection",
                    "Speaker Voicing",
                    "Super Wide",
                    default(Int64));
            }
            catch { }
            TurnOnEQ();

            Mouse.OverrideCursor = cursor;
            return;
        }
        /// <summary>
        /// 通过MouseLeftButtonDown实现EQ值改变。
        /// </summary>
        private void InkcvsBands_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            
            // Redraws and re-enables the labels first. When the EQ is on, it pushes the current
            // state to the device: the slider values in the custom state, or the selected preset
            // otherwise.
            checking_mouseLeftButton();
            
            if (btnEqualizer.IsChecked == true)
            {   
                AddingValue_EQBand();
            }
        }
        
        public void checking_mouseLeftButton()
        {
                // Draws from CurrentBandValueList and re-enables the labels, combo, bass and
                // treble; GetCurrentEqualizerPreset calls it after loading a preset's bands.
                UpdateEqualizerCanvas();
                gridBassAndTreble.IsEnabled = true;
                lblValueN9.IsEnabled = true;
                lblValueN6.IsEnabled = true;
                lblValueN3.IsEnabled = true;
                lblValue0.IsEnabled = true;
                lblValue3.IsEnabled = true;
                lblValue6.IsEnabled = true;
                lblValue9.IsEnabled = true;
                lblBand1.IsEnabled = true;
                lblBand2.IsEnabled = true;
                lblBand3.IsEnabled = true;
                lblBand4.IsEnabled = true;
                lblBand5.IsEnabled = true;
                lblBand6.IsEnabled = true;
                lblBand7.IsEnabled = true;
                lblBand8.IsEnabled = true;
                cboxEqualizer.IsEnabled = true;
          
        }

        private void button_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }
        
        public void AddingValue_EQBand()
        {
            // With no selection, all eight slider values are sent as the custom bands. With a
            // selection, the item's Tag is re-sent as the active preset, and a bad cast is
            // swallowed.
            int iSelectIndex = cboxEqualizer.SelectedIndex;
            if (iSelectIndex < 0)
            {
                double sldbnd1 = sldrBand1.Value;
                MalCtrl.SetParamDouble(MeltazoControlID.CustomEQBand1, sldbnd1);
                double sldbnd2 = sldrBand2.Value;
                MalCtrl.SetParamDouble(MeltazoControlID.CustomEQBand2, sldbnd2);
                double sldbnd3 = sldrBand3.Value;
                MalCtrl.SetParamDouble(MeltazoControlID.CustomEQBand3, sldbnd3);
                double sldbnd4 = sldrBand4.Value;
                MalCtrl.SetParamDouble(MeltazoControlID.CustomEQBand4, sldbnd4);
                double sldbnd5 = sldrBand5.Value;
                MalCtrl.SetParamDouble(MeltazoControlID.CustomEQBand5, sldbnd5);
                double sldbnd6 = sldrBand6.Value;
                MalCtrl.SetParamDouble(MeltazoControlID.CustomEQBand6, sldbnd6);
                double sldbnd7 = sldrBand7.Value;
                MalCtrl.SetParamDouble(MeltazoControlID.CustomEQBand7, sldbnd7);
                double sldbnd8 = sldrBand8.Value;
                MalCtrl.SetParamDouble(MeltazoControlID.CustomEQBand8, sldbnd8);
            }
            else
            {
                try
                {
                    ComboBoxItem cboxItem = (ComboBoxItem)cboxEqualizer.SelectedItem;
                    if (cboxItem != null)
                    {
                        int nPresetId = (int)cboxItem.Tag;
                        MalCtrl.SetActivePreset(MeltazoControlID.CustomEQActiveMultibandPreset, (uint)nPresetId);
                    }
                }
                catch { }
            }

        }
        
        private void MouseDown_rectCoverVoicing(object sender, MouseButtonEventArgs e)
        {
            // Clicking the voicing cover turns the EQ on if needed, then re-applies the voicing
            // saved in the registry.
            ActivateVoicing();
            RestoreLastVoicingPreset();
        }
        
        private void ActivateVoicing()
        {
            // Turns the EQ on only when no valid voicing is active.
            if (!bVoicingActive)
            {
                TurnOnEQ();
            }
        }

        private void MouseDown_rectCoverMultiband(object sender, MouseButtonEventArgs e)
        {
            ActivateMultiband(true);
        }

        private void ActivateMultiband(bool bSetPreset = true)
        {
            // Acts only while the multiband cover is visible, so clicks on an active area do not
            // reset the preset. False skips the restore and only logs.
            if (rectCoverMultiband.Visibility == Visibility.Visible)
            {
                Util.PrintDebug("ActivateMultiband, proceed");
                if (bSetPreset)
                {
                    RestoreLastMultibandPreset();
                }
            }
            else
            {
                Util.PrintDebug("ActivateMultiband, stop");
            }
        }

        public string GetRegistryCustomEQKey()
        {
            // One registry subkey per hardware ID, so each device keeps its own last voicing and
            // multiband values.
            return "Settings\\" + AudioLibrary.HardwareID;
        }

        /// <summary>
        /// Save the last selected EQ preset to registry
        /// </summary>
        private void SaveLastVoicingPreset()
        {
            // Takes the first checked button in Neutral, Warm, Energetic, SuperWide order and
            // writes it only when it falls in the valid voicing range.
            uint nVoicingID = 0xFF;
            if (btnNeutral.IsChecked == true)
            {
                nVoicingID = (uint)etVoicingPresetCustomEQ.ePresetCustomEQ_Voicing_Neutral;
            }
            else if (btnWarm.IsChecked == true)
            {
                nVoicingID = (uint)etVoicingPresetCustomEQ.ePresetCustomEQ_Voicing_Warm;
            }
            else if (btnEnergetic.IsChecked == true)
            {
                nVoicingID = (uint)etVoicingPresetCustomEQ.ePresetCustomEQ_Voicing_Energetic;
            }
            else if (btnSuperWide.IsChecked == true)
            {
                nVoicingID = (uint)etVoicingPresetCustomEQ.ePresetCustomEQ_Voicing_SuperWide;
            }

            if (nVoicingID >= (uint)etVoicingPresetCustomEQ.ePresetCustomEQ_Voicing_Neutral && nVoicingID <= (uint)etVoicingPresetCustomEQ.ePresetCustomEQ_Voicing_SuperWide)
            {
                MeltazoUtil.SetCurrentUserRegistryKey(GetRegistryCustomEQKey(), "CustomEQ_Voicing", nVoicingID.ToString());
            }
        }

        private void Click_EQLogo(object sender, RoutedEventArgs e)
        {
            // Toggles the drop-down; closing it raises DropDownClosed and so ActivateMultiband.
            cboxEqualizer.IsDropDownOpen = !cboxEqualizer.IsDropDownOpen;
        }

        /// <summary>
        /// Inclusive on both ends; NaN fails both comparisons. Example: range -3 to 3 accepts 3 and
        /// rejects 3.01. Before a range is read, both limits are 0 and only 0 passes.
        /// </summary>
        private bool IsBandValueValid(double AValue)
        {
            //Ace-2 +/-3db limits on EQ band sliders
            return (AValue <= EQBandMaxValue && AValue >= EQBandMinValue);
        }

        private void RestoreLastVoicingPreset()
        {
            // A missing value leaves 0, which goes to whichever case matches or else to Neutral.
            // Non-numeric text makes Convert.ToUInt32 throw, and nothing here catches it.
            string preset = MeltazoUtil.GetCurrentUserRegistryKey(GetRegistryCustomEQKey(), "CustomEQ_Voicing", "");            
            uint nVoicingID = 0;
            if (!string.IsNullOrEmpty(preset))                  // Regitry exists
            {
                nVoicingID = Convert.ToUInt32(preset);
            }
            switch ((etVoicingPresetCustomEQ)nVoicingID)
            {
                case etVoicingPresetCustomEQ.ePresetCustomEQ_Voicing_Neutral:
                    BtnNeutral_Click(null, null);
                    break;

                case etVoicingPresetCustomEQ.ePresetCustomEQ_Voicing_Warm:
                    BtnWarm_Click(null, null);
                    break;

                case etVoicingPresetCustomEQ.ePresetCustomEQ_Voicing_Energetic:
                    BtnEnergetic_Click(null, null);
                    break;

                case etVoicingPresetCustomEQ.ePresetCustomEQ_Voicing_SuperWide:
                    BtnSuperWide_Click(null, null);
                    break;

                default:
                    BtnNeutral_Click(null, null);
                    break;
            }
        }

        private void SaveLastMultibandPreset()
        {
            // Stores the custom-state bands on the device first, then records the selected preset
            // ID (HardwareMax when nothing is selected) for this hardware.
            SaveMultibandCustomPreset();                        // save hardware settings to source eq settings

            int nPresetID = GetCurrentMultibandPresetID();
            string sRegKey = GetRegistryCustomEQKey();
            MeltazoUtil.SetCurrentUserRegistryKey(sRegKey, "CustomEQ_MultibandPresetID", nPresetID.ToString());
            // Only in-range slider values are written, in invariant culture, so "1.5" is never
            // stored as "1,5"; ShowLastMultibandValuesInGray parses them with the same culture.
            if (IsBandValueValid(sldrBand1.Value))
            {
                MeltazoUtil.SetCurrentUserRegistryKey(sRegKey, "CustomEQ_Multiband1", sldrBand1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (IsBandValueValid(sldrBand2.Value))
            {
                MeltazoUtil.SetCurrentUserRegistryKey(sRegKey, "CustomEQ_Multiband2", sldrBand2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (IsBandValueValid(sldrBand3.Value))
            {
                MeltazoUtil.SetCurrentUserRegistryKey(sRegKey, "CustomEQ_Multiband3", sldrBand3.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (IsBandValueValid(sldrBand4.Value))
            {
                MeltazoUtil.SetCurrentUserRegistryKey(sRegKey, "CustomEQ_Multiband4", sldrBand4.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (IsBandValueValid(sldrBand5.Value))
            {
                MeltazoUtil.SetCurrentUserRegistryKey(sRegKey, "CustomEQ_Multiband5", sldrBand5.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (IsBandValueValid(sldrBand6.Value))
            {
                MeltazoUtil.SetCurrentUserRegistryKey(sRegKey, "CustomEQ_Multiband6", sldrBand6.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (IsBandValueValid(sldrBand7.Value))
            {
                MeltazoUtil.SetCurrentUserRegistryKey(sRegKey, "CustomEQ_Multiband7", sldrBand7.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (IsBandValueValid(sldrBand8.Value))
            {
                MeltazoUtil.SetCurrentUserRegistryKey(sRegKey, "CustomEQ_Multiband8", sldrBand8.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        private int GetCurrentMultibandPresetID()
        {
            // HardwareMax is returned when nothing is selected or the Tag is not an int.
            int nCurrentPresetId = (int)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_HardwareMax;
            try
            {
                ComboBoxItem cboxItem = (ComboBoxItem)cboxEqualizer.SelectedItem;

                if (cboxItem != null)
                {
                    nCurrentPresetId = (int)cboxItem.Tag;
                }
            }
            catch { }
            return nCurrentPresetId;
        }

        private void RestoreLastMultibandPreset()
        {
            // Queued with null arguments: CustomEQMultibandSelected re-applies the current combo
            // selection, which ShowLastMultibandValuesInGray set from the registry, and turns the
            // EQ on.
            Dispatcher.BeginInvoke(DispatcherPriority.Render, new RoutedEventHandler(CustomEQMultibandSelected), null, null);
        }

        
        private void ShowLastMultibandValuesInGray()
        {
            // Shows the last saved multiband state while the device reports Unknown, under the
            // guard so nothing is sent. A missing saved ID counts as Flat.
            bool bUpdateUINow = bUpdateUI;
            bUpdateUI = true;
            string sRegCustomEQKey = GetRegistryCustomEQKey();
            
            string strPresetID = MeltazoUtil.GetCurrentUserRegistryKey(sRegCustomEQKey, "CustomEQ_MultibandPresetID", "");
            int nPresetID = (int)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_Flat;
            if (!string.IsNullOrEmpty(strPresetID))
            {
                nPresetID = Convert.ToInt32(strPresetID);
            }

            int nProperPresetIndex = GetProperMultibandPresetIndex(nPresetID);
            // -1 (ID not listed) also passes, which clears the selection and sets lastSelected to
            // -1, the custom state, so the custom name is shown.
            if (nProperPresetIndex < cboxEqualizer.Items.Count)
            {
                cboxEqualizer.SelectedIndex = nProperPresetIndex;
                lastSelected = cboxEqualizer.SelectedIndex;
                if (nProperPresetIndex < 0)
                {
                    cboxEqualizer.Text = MeltazoUtil.GetCustomPresentName();
                }
            }

            string strBand = "";
            double dBValue = 0;
            // Flat shows 0 for every band without reading the registry; otherwise each band uses
            // its stored value, or 0 when none is stored.
            if (nPresetID == (int)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_Flat)
            {
                dBValue = 0;
            }
            else
            {
                strBand = MeltazoUtil.GetCurrentUserRegistryKey(GetRegistryCustomEQKey(), "CustomEQ_Multiband1", "");
                if (string.IsNullOrEmpty(strBand))
                {
                    dBValue = 0;
                }
                else
                {
                    dBValue = Convert.ToDouble(strBand, System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            CurrentBandValueList[0] = dBValue;
            BandSliderList[0].Value = dBValue;

            if (nPresetID == (int)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_Flat)
            {
                dBValue = 0;
            }
            else
            {
                strBand = MeltazoUtil.GetCurrentUserRegistryKey(GetRegistryCustomEQKey(), "CustomEQ_Multiband2", "");
                if (string.IsNullOrEmpty(strBand))
                {
                    dBValue = 0;
                }
                else
                {
                    dBValue = Convert.ToDouble(strBand, System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            CurrentBandValueList[1] = dBValue;
            BandSliderList[1].Value = dBValue;

            if (nPresetID == (int)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_Flat)
            {
                dBValue = 0;
            }
            else
            {
                strBand = MeltazoUtil.GetCurrentUserRegistryKey(GetRegistryCustomEQKey(), "CustomEQ_Multiband3", "");
                if (string.IsNullOrEmpty(strBand))
                {
                    dBValue = 0;
                }
                else
                {
                    dBValue = Convert.ToDouble(strBand, System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            CurrentBandValueList[2] = dBValue;
            BandSliderList[2].Value = dBValue;

            if (nPresetID == (int)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_Flat)
            {
                dBValue = 0;
            }
            else
            {
                strBand = MeltazoUtil.GetCurrentUserRegistryKey(GetRegistryCustomEQKey(), "CustomEQ_Multiband4", "");
                if (string.IsNullOrEmpty(strBand))
                {
                    dBValue = 0;
                }
                else
                {
                    dBValue = Convert.ToDouble(strBand, System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            CurrentBandValueList[3] = dBValue;
            BandSliderList[3].Value = dBValue;

            if (nPresetID == (int)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_Flat)
            {
                dBValue = 0;
            }
            else
            {
                strBand = MeltazoUtil.GetCurrentUserRegistryKey(GetRegistryCustomEQKey(), "CustomEQ_Multiband5", "");
                if (string.IsNullOrEmpty(strBand))
                {
                    dBValue = 0;
                }
                else
                {
                    dBValue = Convert.ToDouble(strBand, System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            CurrentBandValueList[4] = dBValue;
            BandSliderList[4].Value = dBValue;

            if (nPresetID == (int)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_Flat)
            {
                dBValue = 0;
            }
            else
            {
                strBand = MeltazoUtil.GetCurrentUserRegistryKey(GetRegistryCustomEQKey(), "CustomEQ_Multiband6", "");
                if (string.IsNullOrEmpty(strBand))
                {
                    dBValue = 0;
                }
                else
                {
                    dBValue = Convert.ToDouble(strBand, System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            CurrentBandValueList[5] = dBValue;
            BandSliderList[5].Value = dBValue;

            if (nPresetID == (int)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_Flat)
            {
                dBValue = 0;
            }
            else
            {
                strBand = MeltazoUtil.GetCurrentUserRegistryKey(GetRegistryCustomEQKey(), "CustomEQ_Multiband7", "");
                if (string.IsNullOrEmpty(strBand))
                {
                    dBValue = 0;
                }
                else
                {
                    dBValue = Convert.ToDouble(strBand, System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            CurrentBandValueList[6] = dBValue;
            BandSliderList[6].Value = dBValue;

            if (nPresetID == (int)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_Flat)
            {
                dBValue = 0;
            }
            else
            {
                strBand = MeltazoUtil.GetCurrentUserRegistryKey(GetRegistryCustomEQKey(), "CustomEQ_Multiband8", "");
                if (string.IsNullOrEmpty(strBand))
                {
                    dBValue = 0;
                }
                else
                {
                    dBValue = Convert.ToDouble(strBand, System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            CurrentBandValueList[7] = dBValue;
            BandSliderList[7].Value = dBValue;

            // The curve is redrawn once after all eight bands are set.
            UpdateEqualizerCanvas();

            bUpdateUI = bUpdateUINow;
            return;
        }

        private int GetProperMultibandCustomPresetIndex()
        {
            // boundary check + forcast check + search for the actual one.
            if (customPresetIndex > 0 && customPresetIndex < cboxEqualizer.Items.Count)
            {
                return customPresetIndex;
            }

            int nIndex = -1;
            for (int i = 0; i < cboxEqualizer.Items.Count; i++)
            {
                try
                {
                    ComboBoxItem cboxItem = (ComboBoxItem)cboxEqualizer.Items.GetItemAt(i);
                    if (cboxItem != null)
                    {
                        if (cboxItem.Foreground == MeltazoUtil.GetCustomPresetTextColor())
                        {
                            customPresetIndex = i;
                            nIndex = i;
                            break;
                        }
                    }
                }
                catch { }
            }

            return nIndex;
        }

        private int GetProperMultibandPresetIndex(int nPresetID)
        {
            // Returns the first item whose Tag equals the ID, or -1; items with a non-int Tag are
            // skipped by the catch.
            int nIndex = -1;
            for (int i = 0; i < cboxEqualizer.Items.Count; i++)
            {
                try
                {
                    ComboBoxItem cboxItem = (ComboBoxItem)cboxEqualizer.Items.GetItemAt(i);
                    if (cboxItem != null)
                    {
                        if ((int)cboxItem.Tag == nPresetID)
                        {
                            nIndex = i;
                            break;
                        }
                    }
                }
                catch { }
            }

            return nIndex;
        }

        private int GetEQFlatIndex()
        {
            // Unboxing the int Tag straight to the enum is allowed when the enum's underlying type
            // is int; returns the Flat item's index, or -1.
            int nIndex = -1;
            for (int i = 0; i < cboxEqualizer.Items.Count; i++)
            {
                try
                {
                    ComboBoxItem cboxItem = (ComboBoxItem)cboxEqualizer.Items.GetItemAt(i);
                    if (cboxItem != null)
                    {
                        if ((etMultibandPresetCustomEQ)cboxItem.Tag == etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_Flat)
                        {
                            nIndex = i;
                            break;
                        }
                    }
                }
                catch { }
            }

            return nIndex;
        }
    }
}

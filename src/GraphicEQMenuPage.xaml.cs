/*
 * Shows and edits a ten-band graphic equalizer with bass and treble controls, mirroring values
 * held by a MeltazoControl object (MalCtrl). Values flow in through GetParamDouble and preset
 * queries into CurrentBandValueList, the band sliders and the step controls, and the bands are
 * drawn as a smooth Bezier curve on an ink canvas. Values flow out when the user drags a slider,
 * draws a stroke across the canvas, changes bass or treble, or picks a preset, each written back
 * with SetParamDouble or SetActivePreset. Change notifications return through UpdateFeature, and
 * the shared bUpdateUI flag stops code-driven control changes from being written back again.
 * InitializeControls must run before anything touches the band arrays; it runs from the first
 * Loaded event or from ResetPage(true).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Media;

namespace Meltazo
{
    /// <summary>
    /// Interaction logic for GraphicEQMenuPage.xaml
    /// </summary>
    public partial class GraphicEQMenuPage : MeltazoPage
    {
        #region Class Internal Variables

        /// <summary>
        /// Bit flags ORed into Usage: UsageEqualizer by the band slider and ink stroke handlers,
        /// UsageBassTreble by the bass and treble handlers.
        /// </summary>
        private const uint UsageEqualizer = 1;
        private const uint UsageBassTreble = 2;

        /// <summary>
        /// Receives the out values of each GetParamInfoRange call; the band, bass and treble
        /// queries all share it, so it holds whatever the last call returned.
        /// </summary>
        private double ADefValue = 0;
        private uint AParamAttribute = 0;

        /// <summary>
        /// True means the page still has to build its controls. The next Loaded event does that,
        /// and UpdateFeature ignores notifications until then because the band arrays may not exist
        /// yet.
        /// </summary>
        private bool bFirstLaunch = true;
        /// <summary>
        /// Index of the preset most recently selected by code; -1 means no preset is selected and
        /// the sliders hold a working setting, which SaveGraphicEQCustomPreset then stores as
        /// "Custom".
        /// </summary>
        private int lastSelected = -1;
        /// <summary>
        /// Reset to -1 on each rebuild of the preset list, then set to the enumeration position of
        /// the last custom preset returned. This is a position in enumeration order, not in the
        /// sorted combo box.
        /// </summary>
        private int customPresetIndex = -1;

        private MainWindow mainWin;
        private MeltazoControl MalCtrl = null;
        private CTAudioLibrary AudioLibrary = null;

        /// <summary>
        /// Guard flag: true while code is setting control values, so the ValueChanged and
        /// SelectionChanged handlers return early instead of writing the same values back to
        /// MalCtrl.
        /// </summary>
        private bool bUpdateUI = false;

        /// <summary>
        /// Band range and step, read once from Band1's parameter info and applied to all ten bands.
        /// If that query fails they stay 0, and IsBandValueValid then accepts only 0.
        /// </summary>
        private double EQBandMaxValue;
        private double EQBandMinValue;
        private double EQBandStepValue;

        /// <summary>
        /// Current value of each band, index 0 for Band1 through index 9 for Band10;
        /// CreateBandPoints draws the curve from this array.
        /// </summary>
        private double[] CurrentBandValueList;
        /// <summary>
        /// Maps band index to its slider. Each slider's Tag is set to the same index in
        /// InitializeControls.
        /// </summary>
        private Slider[] BandSliderList;

        private double[] OriginalBandValueList;

        private double CurrentBassValue = 0;
        private double CurrentTrebleValue = 0;

        private uint Usage = 0;

        /// <summary>
        /// Vertical offset in canvas coordinates from the ink canvas top to a point 15 units into
        /// the first slider, recomputed on SizeChanged. The curve uses canvas height minus twice
        /// this value, so its range lines up with the slider tracks rather than the full canvas.
        /// </summary>
        private double inkCanvasOffsetY = 0;

        #endregion

        #region Class Constructor, Destructor, Loaded Event Handler

        /// <summary>
        /// Stores the collaborators and hides the value tip and the meter on/off grid; no values
        /// are read until the page loads or ResetPage(true) is called.
        /// </summary>
        public GraphicEQMenuPage(MeltazoControl ACtrl, CTAudioLibrary AudioLib, MainWindow mainWinTemp)
        {
            InitializeComponent();

            mainWin = mainWinTemp;

            MalCtrl = ACtrl;
            AudioLibrary = AudioLib;

            borderValueTips.Visibility = Visibility.Hidden;
            GridEQMaterOnOff.Visibility = Visibility.Collapsed;
        }

        #endregion

        #region Class Base Virtual Methods

        /// <summary>
        /// With AUpdateNow true the page rebuilds at once; with false it only marks itself so the
        /// next Loaded event rebuilds it.
        /// </summary>
        public override void ResetPage(bool AUpdateNow)
        {
            if (AUpdateNow == true)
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
        /// Applies one equalizer change notification to the UI. Values set here go to controls
        /// while bUpdateUI is true, so the slider and step-control handlers do not send them back.
        /// Notifications for other groups return at once, and all are ignored before the page is
        /// first initialized.
        /// </summary>
        public override void UpdateFeature(MeltazoGroupID AGroupID, MeltazoControlID AID, bool AUpdateNow)
        {
            if (AGroupID != MeltazoGroupID.Equalizer) return;

            bUpdateUI = true;

            if (AGroupID == MeltazoGroupID.Equalizer)
            {
                if (bFirstLaunch == false)
                {
                    double AValue;
                    String AContent;

                    switch (AID)
                    {
                        case MeltazoControlID.EqualizerEnable:
                            MeltazoUtil.UpdateCheckboxValue(AID, btnEqualizer);
                            // The toggle's caption follows its state, taken from the localized
                            // "resStrOn" or "resStrOff" string.
                            AContent = ((btnEqualizer.IsChecked == true) ? MeltazoUtil.GetResourceString("resStrOn") : MeltazoUtil.GetResourceString("resStrOff"));
                            btnEqualizer.Content = AContent;
                            // While the equalizer is off, the cover rectangle lies over the band
                            // area; clicking it turns the equalizer on through
                            // MouseDown_rectCoverBand.
                            rectCoverBand.Visibility = ((btnEqualizer.IsChecked == true) ? Visibility.Hidden : Visibility.Visible);
                            EnableEQDeleteButton();
                            break;
                        case MeltazoControlID.EqualizerActivePreset:
                            GetCurrentEqualizerPreset();
                            break;
                        // Any change to the stored preset set rebuilds the whole combo box list,
                        // which also reselects the active preset.
                        case MeltazoControlID.EqualizerEnumPreset:
                        case MeltazoControlID.EqualizerSavePreset:
                        case MeltazoControlID.EqualizerRemovePreset:
                            InitializeEqualizer();
                            break;
                        case MeltazoControlID.EqualizerBand1:
                            // A band value is accepted only if it could be read and lies inside
                            // the band range. The curve is redrawn either way, so it always
                            // reflects CurrentBandValueList.
                            if (MalCtrl.GetParamDouble(AID, out AValue) == true)
                            {
                                if (IsBandValueValid(AValue) == true)
                                {
                                    CurrentBandValueList[0] = AValue;
                                    BandSliderList[0].Value = AValue;
                                }
                            }
                            UpdateEqualizerCanvas();
                            break;
                        case MeltazoControlID.EqualizerBand2:
                            if (MalCtrl.GetParamDouble(AID, out AValue) == true)
                            {
                                if (IsBandValueValid(AValue) == true)
                                {
                                    CurrentBandValueList[1] = AValue;
                                    BandSliderList[1].Value = AValue;
                                }
                            }
                            UpdateEqualizerCanvas();
                            break;
                        case MeltazoControlID.EqualizerBand3:
                            if (MalCtrl.GetParamDouble(AID, out AValue) == true)
                            {
                                if (IsBandValueValid(AValue) == true)
                                {
                                    CurrentBandValueList[2] = AValue;
                                    BandSliderList[2].Value = AValue;
                                }
                            }
                            UpdateEqualizerCanvas();
                            break;
                        case MeltazoControlID.EqualizerBand4:
                            if (MalCtrl.GetParamDouble(AID, out AValue) == true)
                            {
                                if (IsBandValueValid(AValue) == true)
                                {
                                    CurrentBandValueList[3] = AValue;
                                    BandSliderList[3].Value = AValue;
                                }
                            }
                            UpdateEqualizerCanvas();
                            break;
                        case MeltazoControlID.EqualizerBand5:
                            if (MalCtrl.GetParamDouble(AID, out AValue) == true)
                            {
                                if (IsBandValueValid(AValue) == true)
                                {
                                    CurrentBandValueList[4] = AValue;
                                    BandSliderList[4].Value = AValue;
                                }
                            }
                            UpdateEqualizerCanvas();
                            break;
                        case MeltazoControlID.EqualizerBand6:
                            if (MalCtrl.GetParamDouble(AID, out AValue) == true)
                            {
                                if (IsBandValueValid(AValue) == true)
                                {
                                    CurrentBandValueList[5] = AValue;
                                    BandSliderList[5].Value = AValue;
                                }
                            }
                            UpdateEqualizerCanvas();
                            break;
                        case MeltazoControlID.EqualizerBand7:
                            if (MalCtrl.GetParamDouble(AID, out AValue) == true)
                            {
                                if (IsBandValueValid(AValue) == true)
                                {
                                    CurrentBandValueList[6] = AValue;
                                    BandSliderList[6].Value = AValue;
                                }
                            }
                            UpdateEqualizerCanvas();
                            break;
                        case MeltazoControlID.EqualizerBand8:
                            if (MalCtrl.GetParamDouble(AID, out AValue) == true)
                            {
                                if (IsBandValueValid(AValue) == true)
                                {
                                    CurrentBandValueList[7] = AValue;
                                    BandSliderList[7].Value = AValue;
                                }
                            }
                            UpdateEqualizerCanvas();
                            break;
                        case MeltazoControlID.EqualizerBand9:
                            if (MalCtrl.GetParamDouble(AID, out AValue) == true)
                            {
                                if (IsBandValueValid(AValue) == true)
                                {
                                    CurrentBandValueList[8] = AValue;
                                    BandSliderList[8].Value = AValue;
                                }
                            }
                            UpdateEqualizerCanvas();
                            break;
                        case MeltazoControlID.EqualizerBand10:
                            if (MalCtrl.GetParamDouble(AID, out AValue) == true)
                            {
                                if (IsBandValueValid(AValue) == true)
                                {
                                    CurrentBandValueList[9] = AValue;
                                    BandSliderList[9].Value = AValue;
                                }
                            }
                            UpdateEqualizerCanvas();
                            break;
                        // Bass is tested against the band range from InitializeEqualizerBands, not
                        // against the step control's own MinValue and MaxValue.
                        case MeltazoControlID.EqualizerBassLevel:
                            if (MalCtrl.GetParamDouble(AID, out AValue) == true)
                            {
                                if (IsBandValueValid(AValue) == true)
                                {
                                    ssctrlBass.Value = AValue;
                                }
                            }
                            break;
                        case MeltazoControlID.EqualizerTrebleLevel:
                            if (MalCtrl.GetParamDouble(AID, out AValue) == true)
                            {
                                if (IsBandValueValid(AValue) == true)
                                {
                                    ssctrlTreble.Value = AValue;
                                }
                            }
                            break;

                    }

                }
            }

            bUpdateUI = false;
        }

        /// <summary>
        /// Redraws the curve for a preset or band change; for a preset change it first reloads the
        /// active preset and its band values.
        /// </summary>
        private void HandleDemoModeFeatureValueChanged(MeltazoControlID AID)
        {
            bUpdateUI = true;

            switch (AID)
            {
                case MeltazoControlID.EqualizerActivePreset:
                    GetCurrentEqualizerPreset();
                    UpdateEqualizerCanvas();
                    break;
                case MeltazoControlID.EqualizerBand1:
                case MeltazoControlID.EqualizerBand2:
                case MeltazoControlID.EqualizerBand3:
                case MeltazoControlID.EqualizerBand4:
                case MeltazoControlID.EqualizerBand5:
                case MeltazoControlID.EqualizerBand6:
                case MeltazoControlID.EqualizerBand7:
                case MeltazoControlID.EqualizerBand8:
                case MeltazoControlID.EqualizerBand9:
                case MeltazoControlID.EqualizerBand10:
                    UpdateEqualizerCanvas();
                    break;

            }

            bUpdateUI = false;
        }

        #endregion

        #region Control Event Handling

        /// <summary>
        /// On first load it builds and fills the page. Later Loaded events keep the current state
        /// unless ResetPage(false) marked the page for rebuilding.
        /// </summary>
        private void GraphicEQMenuPg_Loaded(object sender, RoutedEventArgs e)
        {
            // Any exception from CTGA.SendView is swallowed, so page initialization still runs.
            try
            {
                CTGA.SendView("EQ & Speaker Voicing");
            }
            catch
            {
            }
            
            if (bFirstLaunch == true)
            {
                bFirstLaunch = false;

                InitializePage();
            }
        }

        /// <summary>
        /// Order matters: InitializeControls allocates the band arrays and reads the ranges that
        /// UpdateControls needs when it loads values into them.
        /// </summary>
        private void InitializePage()
        {
            InitializeControls();

            UpdateControls();
        }

        /// <summary>
        /// Sets up the toggle and sliders from their parameter IDs, builds the band index tables
        /// and reads the value ranges. bUpdateUI is held true throughout so slider setup raises no
        /// writes.
        /// </summary>
        private void InitializeControls()
        {
            bUpdateUI = true;

            // toggle button
            MeltazoUtil.InitializeToggleBtn(MeltazoControlID.EqualizerEnable, btnEqualizer);

            // slider bar
            MeltazoUtil.InitializeSlider(MeltazoControlID.EqualizerBand1, sldrBand1);
            MeltazoUtil.InitializeSlider(MeltazoControlID.EqualizerBand2, sldrBand2);
            MeltazoUtil.InitializeSlider(MeltazoControlID.EqualizerBand3, sldrBand3);
            MeltazoUtil.InitializeSlider(MeltazoControlID.EqualizerBand4, sldrBand4);
            MeltazoUtil.InitializeSlider(MeltazoControlID.EqualizerBand5, sldrBand5);
            MeltazoUtil.InitializeSlider(MeltazoControlID.EqualizerBand6, sldrBand6);
            MeltazoUtil.InitializeSlider(MeltazoControlID.EqualizerBand7, sldrBand7);
            MeltazoUtil.InitializeSlider(MeltazoControlID.EqualizerBand8, sldrBand8);
            MeltazoUtil.InitializeSlider(MeltazoControlID.EqualizerBand9, sldrBand9);
            MeltazoUtil.InitializeSlider(MeltazoControlID.EqualizerBand10, sldrBand10);

            // misc
            CurrentBandValueList = new double[10];
            OriginalBandValueList = new double[10];

            BandSliderList = new Slider[10];
            BandSliderList[0] = sldrBand1;
            BandSliderList[1] = sldrBand2;
            BandSliderList[2] = sldrBand3;
            BandSliderList[3] = sldrBand4;
            BandSliderList[4] = sldrBand5;
            BandSliderList[5] = sldrBand6;
            BandSliderList[6] = sldrBand7;
            BandSliderList[7] = sldrBand8;
            BandSliderList[8] = sldrBand9;
            BandSliderList[9] = sldrBand10;

            // Each slider's Tag holds its band index. Bass and treble get 10 and 11, beyond the
            // band slider indexes.
            for (int i = 0; i < BandSliderList.Length; i++)
            {
                BandSliderList[i].Tag = i;
            }

            ssctrlBass.Tag = 10;
            ssctrlTreble.Tag = 11;

            InitializeEqualizerBands();

            bUpdateUI = false;
        }

        /// <summary>
        /// Reads the allowed range and step for the bands, bass and treble from MalCtrl. A step of
        /// 0 is replaced by a fixed default: 0.01 for the bands and 1 for the step controls.
        /// </summary>
        private void InitializeEqualizerBands()
        {
            double AMaxValue;
            double AMinValue;
            double AStepSize;

            AMaxValue = 3;
            AMinValue = -3;
            AStepSize = 0;

            // All five arguments are out parameters, so the call assigns them whether or not it
            // succeeds; only a true result applies them.
            if (MalCtrl.GetParamInfoRange(MeltazoControlID.EqualizerBand1, out ADefValue, out AMinValue, out AMaxValue, out AStepSize, out AParamAttribute) == true)
            {
                EQBandMaxValue = AMaxValue;
                EQBandMinValue = AMinValue;
                if (AStepSize == 0)
                {
                    EQBandStepValue = 0.01f;
                }
                else
                {
                    EQBandStepValue = AStepSize;
                }
                // The scale labels are laid out only once a real band range is known.
                InitializeValueLabels(EQBandMaxValue, EQBandMinValue);
            }

            if (MalCtrl.GetParamInfoRange(MeltazoControlID.EqualizerBassLevel, out ADefValue, out AMinValue, out AMaxValue, out AStepSize, out AParamAttribute) == true)
            {
                ssctrlBass.MaxValue = AMaxValue;
                ssctrlBass.MinValue = AMinValue;
                if (AStepSize == 0)
                {
                    ssctrlBass.StepSize = 1;
                }
                else
                {
                    ssctrlBass.StepSize = AStepSize;
                }
            }

            if (MalCtrl.GetParamInfoRange(MeltazoControlID.EqualizerTrebleLevel, out ADefValue, out AMinValue, out AMaxValue, out AStepSize, out AParamAttribute) == true)
            {
                ssctrlTreble.MaxValue = AMaxValue;
                ssctrlTreble.MinValue = AMinValue;
                if (AStepSize == 0)
                {
                    ssctrlTreble.StepSize = 1;
                }
                else
                {
                    ssctrlTreble.StepSize = AStepSize;
                }
            }
        }

        /// <summary>
        /// Writes the seven scale labels and stacks them by bottom margin in proportion to their
        /// value. Labels read min, 2/3 min, 1/3 min, 0, 1/3 max, 2/3 max and max, each truncated to
        /// int. For -3..3 they read -3, -2, -1, 0, 1, 2, 3.
        /// </summary>
        private void InitializeValueLabels(double AMaxValue, double AMinValue)
        {
            // Both bounds zero means no range was obtained, so the labels are left as they are.
            if (AMaxValue == 0 && AMinValue == 0) return;
            Label[] ALabels = { lblValueN9, lblValueN6, lblValueN3, lblValue0, lblValue3, lblValue6, lblValue9 };

            // Texts come from the EQBand fields while placement uses the parameters; both callers
            // pass those same fields.
            lblValueN9.Content = ((int)EQBandMinValue).ToString();
            lblValueN6.Content = ((int)(EQBandMinValue * 2 / 3)).ToString();
            lblValueN3.Content = ((int)(EQBandMinValue / 3)).ToString();
            lblValue3.Content = ((int)(EQBandMaxValue / 3)).ToString();
            lblValue6.Content = ((int)(EQBandMaxValue * 2 / 3)).ToString();
            lblValue9.Content = ((int)EQBandMaxValue).ToString();

            // ActualHeight is 0 before the first layout pass, so labels placed then all sit at the
            // bottom until SizeChanged runs this again.
            double nMaxHeight = gridValue.ActualHeight - lblValue0.ActualHeight;
            
            for (int i = 0; i < ALabels.Length; ++i)
            {
                try
                {
                    // Label contents are parsed back to numbers to place them. lblValue0 is not
                    // written here and keeps its markup content; any label whose content does not
                    // parse is skipped by the catch and keeps its margin.
                    double val = Convert.ToSingle(ALabels[i].Content);
                    // Bottom margin is the label's fraction of the range times the usable height.
                    // With -12..12 and nMaxHeight 240, the "4" label gets (4+12)/24*240 = 160.
                    if (val >= AMinValue && val <= AMaxValue)
                        ALabels[i].Margin = new Thickness(0, 0, 0, ((val - AMinValue) / (AMaxValue - AMinValue)) * nMaxHeight);
                }
                catch
                { }
            }
        }


        /// <summary>
        /// Loads the current state into the controls: first the on/off state and cover, then the
        /// preset list and bass and treble values, but only while the toggle is enabled.
        /// </summary>
        private void UpdateControls()
        {
            bUpdateUI = true;

            MeltazoUtil.UpdateCheckboxValue(MeltazoControlID.EqualizerEnable, btnEqualizer);
            rectCoverBand.Visibility = ((btnEqualizer.IsChecked == true) ? Visibility.Hidden : Visibility.Visible);
            String AContent = ((btnEqualizer.IsChecked == true) ? MeltazoUtil.GetResourceString("resStrOn") : MeltazoUtil.GetResourceString("resStrOff"));
            btnEqualizer.Content = AContent;

            if (btnEqualizer.IsEnabled == true)
            {
                InitializeEqualizer();
                InitializeBassTreble();
            }

            bUpdateUI = false;
        }

        #endregion

        #region Class Internal Methods

        /// <summary>
        /// Fills a list with the eight named room presets, IDs 1 through 8.
        /// </summary>
        private void GetEAXPresetDummy(List<ComboBoxItem> ACmbItemList)
        {
            for (int i = 1; i <= 8; i++)
            {
                AddStandardEAXComboBoxItem(ACmbItemList, i);
            }
        }

        /// <summary>
        /// Maps a room preset ID from 1 to 8 to its localized name; any other ID gives an empty
        /// name and adds no item.
        /// </summary>
        private void AddStandardEAXComboBoxItem(List<ComboBoxItem> AComboBoxItemList, int APresetID)
        {
            String nameContent = "";

            // ex : resStrPresetBathroom , resStrPresetAmphitheater
            switch (APresetID)
            {
                case 1: //resStrPresetAmphitheater
                    nameContent = MeltazoUtil.GetResourceString("resStrPresetAmphitheater");
                    break;
                case 2: //resStrPresetJazzClub
                    nameContent = MeltazoUtil.GetResourceString("resStrPresetJazzClub");
                    break;
                case 3: //resStrPresetOperaHall
                    nameContent = MeltazoUtil.GetResourceString("resStrPresetOperaHall");
                    break;
                case 4: //resStrPresetOrchestraPit
                    nameContent = MeltazoUtil.GetResourceString("resStrPresetOrchestraPit");
                    break;
                case 5: //resStrPresetRecitalHall
                    nameContent = MeltazoUtil.GetResourceString("resStrPresetRecitalHall");
                    break;
                case 6: //resStrPresetRoyalHall
                    nameContent = MeltazoUtil.GetResourceString("resStrPresetRoyalHall");
                    break;
                case 7: //resStrPresetStoneHall
                    nameContent = MeltazoUtil.GetResourceString("resStrPresetStoneHall");
                    break;
                case 8: //resStrPresetTheater
                    nameContent = MeltazoUtil.GetResourceString("resStrPresetTheater");
                    break;
                default:
                    nameContent = "";
                    break;
            }

            if (nameContent != "")
            {
                ComboBoxItem ACmbItem = new ComboBoxItem();
                ACmbItem.Foreground = MeltazoUtil.GetStandardPresetTextColor();
                ACmbItem.Content = nameContent;
                ACmbItem.Tag = APresetID;
                AComboBoxItemList.Add(ACmbItem);
            }
        }

        /// <summary>
        /// Applies range and step to a slider. LargeChange is ten steps when 100 steps fit under
        /// the maximum, otherwise one step. Step 0.5 with maximum 60 gives 50 &lt;= 60, so
        /// LargeChange is 5; step 1 with maximum 12 gives 100 &gt; 12, so it is 1.
        /// </summary>
        private void InitializeSliderbar(Slider ASlider, double AMaxValue, double AMinValue, double AStepSize)
        {
            ASlider.Maximum = AMaxValue;
            ASlider.Minimum = AMinValue;
            ASlider.SmallChange = AStepSize;
            ASlider.TickFrequency = AStepSize;

            if ((ASlider.TickFrequency * 100) <= ASlider.Maximum)
            {
                ASlider.LargeChange = ASlider.TickFrequency * 10;
            }
            else
            {
                ASlider.LargeChange = ASlider.TickFrequency;
            }
        }

        /// <summary>
        /// Rebuilds the preset combo box from MalCtrl's enumeration. Preset type 0 becomes a
        /// standard item and any other type a custom item, each tagged with its preset ID. The list
        /// is sorted, added and then the active preset is selected. Callers hold bUpdateUI true, so
        /// clearing the selection here does not trigger a preset change.
        /// </summary>
        private void InitializeEqualizer()
        {
            cboxEqualizer.Text = "";
            cboxEqualizer.SelectedIndex = -1;
            lastSelected = cboxEqualizer.SelectedIndex;
            customPresetIndex = -1;

            cboxEqualizer.Items.Clear();
            btnEqDelete.IsEnabled = false;

            List<ComboBoxItem> AComboBoxItemList = new List<ComboBoxItem>();

            List<stEnumPresetData> AEnumList = new List<stEnumPresetData>();

            if (MalCtrl.GetPresetList(MeltazoControlID.EqualizerEnumPreset, AEnumList) == true)
            {
                for (int i = 0; i < AEnumList.Count; i++)
                {
                    if (AEnumList[i].presetInfo.presetType == 0)
                    {
                        AddStandardEQComboBoxItem(AComboBoxItemList, (int)AEnumList[i].presetInfo.presetId);
                    }
                    else
                    {
                        AddCustomComboBoxItem(AComboBoxItemList, (int)AEnumList[i].presetInfo.presetId, Util.ConvertToUnicodeString(AEnumList[i].presetInfo.presetName));
                        customPresetIndex = i;
                    }
                }
            }
            else if (MeltazoUtil.IsInternalTest() == true)
            {
                GetEqualizerPresetDummy(AComboBoxItemList);
            }

            // Selection and value loading happen only when at least one preset exists; with an
            // empty list the band values are not read here.
            if (AComboBoxItemList.Count > 0)
            {
                AComboBoxItemList.Sort(MeltazoUtil.PresetComboBoxComparisonFunction);

                for (int i = 0; i < AComboBoxItemList.Count; i++)
                {
                    cboxEqualizer.Items.Add(AComboBoxItemList[i]);
                }

                GetCurrentEqualizerPreset();
            }

            Util.FitComboBoxToContents(ref cboxEqualizer, 10);
        }

        /// <summary>
        /// Reads bass and treble into their fields and step controls, keeping each old value when
        /// the read fails or falls outside the band range.
        /// </summary>
        private void InitializeBassTreble()
        {
            double ABass;
            double ATreble;

            if (MalCtrl.GetParamDouble(MeltazoControlID.EqualizerBassLevel, out ABass) == true)
            {
                if (IsBandValueValid(ABass) == true)
                {
                    CurrentBassValue = ABass;
                    ssctrlBass.Value = ABass;
                }
            }

            if (MalCtrl.GetParamDouble(MeltazoControlID.EqualizerTrebleLevel, out ATreble) == true)
            {
                if (IsBandValueValid(ATreble) == true)
                {
                    CurrentTrebleValue = ATreble;
                    ssctrlTreble.Value = ATreble;
                }
            }
        }

        /// <summary>
        /// Reads all ten band values from MalCtrl into CurrentBandValueList and the sliders, then
        /// redraws. The caller's bUpdateUI value is saved and restored rather than cleared, so this
        /// works from both guarded and unguarded callers.
        /// </summary>
        private void UpdateEqualizerValue1()
        {
            bool bTemp = bUpdateUI;

            bUpdateUI = true;

            double AValue;

            MalCtrl.GetParamDouble(MeltazoControlID.EqualizerPreamp, out AValue);

            if (MalCtrl.GetParamDouble(MeltazoControlID.EqualizerBand1, out AValue) == true)
            {
                if (IsBandValueValid(AValue) == true)
                {
                    CurrentBandValueList[0] = AValue;
                    BandSliderList[0].Value = AValue;
                }
            }

            if (MalCtrl.GetParamDouble(MeltazoControlID.EqualizerBand2, out AValue) == true)
            {
                if (IsBandValueValid(AValue) == true)
                {
                    CurrentBandValueList[1] = AValue;
                    BandSliderList[1].Value = AValue;
                }
            }

            if (MalCtrl.GetParamDouble(MeltazoControlID.EqualizerBand3, out AValue) == true)
            {
                if (IsBandValueValid(AValue) == true)
                {
                    CurrentBandValueList[2] = AValue;
                    BandSliderList[2].Value = AValue;
                }
            }

            if (MalCtrl.GetParamDouble(MeltazoControlID.EqualizerBand4, out AValue) == true)
            {
                if (IsBandValueValid(AValue) == true)
                {
                    CurrentBandValueList[3] = AValue;
                    BandSliderList[3].Value = AValue;
                }
            }

            if (MalCtrl.GetParamDouble(MeltazoControlID.EqualizerBand5, out AValue) == true)
            {
                if (IsBandValueValid(AValue) == true)
                {
                    CurrentBandValueList[4] = AValue;
                    BandSliderList[4].Value = AValue;
                }
            }

            if (MalCtrl.GetParamDouble(MeltazoControlID.EqualizerBand6, out AValue) == true)
            {
                if (IsBandValueValid(AValue) == true)
                {
                    CurrentBandValueList[5] = AValue;
                    BandSliderList[5].Value = AValue;
                }
            }

            if (MalCtrl.GetParamDouble(MeltazoControlID.EqualizerBand7, out AValue) == true)
            {
                if (IsBandValueValid(AValue) == true)
                {
                    CurrentBandValueList[6] = AValue;
                    BandSliderList[6].Value = AValue;
                }
            }

            if (MalCtrl.GetParamDouble(MeltazoControlID.EqualizerBand8, out AValue) == true)
            {
                if (IsBandValueValid(AValue) == true)
                {
                    CurrentBandValueList[7] = AValue;
                    BandSliderList[7].Value = AValue;
                }
            }

            if (MalCtrl.GetParamDouble(MeltazoControlID.EqualizerBand9, out AValue) == true)
            {
                if (IsBandValueValid(AValue) == true)
                {
                    CurrentBandValueList[8] = AValue;
                    BandSliderList[8].Value = AValue;
                }
            }

            if (MalCtrl.GetParamDouble(MeltazoControlID.EqualizerBand10, out AValue) == true)
            {
                if (IsBandValueValid(AValue) == true)
                {
                    CurrentBandValueList[9] = AValue;
                    BandSliderList[9].Value = AValue;
                }
            }

            UpdateEqualizerCanvas();

            bUpdateUI = bTemp;
        }

        /// <summary>
        /// Redraws the band curve. The user's ink strokes and the previous path are cleared, the 12
        /// band points get control points from BezierSpline.GetCurveControlPoints, and one open
        /// white path is drawn.
        /// </summary>
        private void UpdateEqualizerCanvas()
        {
            inkcvsBands.Strokes.Clear();
            inkcvsBands.Children.Clear();

            // Create Band Points
            Point[] BandPoints = CreateBandPoints();

            // Create Bezier Spline Points
            Point[] firstControlPoints;
            Point[] secondControlPoints;
            BezierSpline.GetCurveControlPoints(BandPoints, out firstControlPoints, out secondControlPoints);

            PathSegmentCollection pathSegmentList = new PathSegmentCollection();
            for (int i = 0; i < firstControlPoints.Length; i++)
            {
                // Each segment runs from the end of the previous one to BandPoints[i + 1], shaped
                // by the i-th first and second control points; the figure starts at BandPoints[0]
                // and is not closed.
                pathSegmentList.Add(new BezierSegment(
                    firstControlPoints[i],
                    secondControlPoints[i],
                    BandPoints[i + 1],
                    true
                    ));
            }

            PathFigure pathFigure = new PathFigure(BandPoints[0], pathSegmentList, false);

            PathGeometry pathGeometryTemp = new PathGeometry();
            pathGeometryTemp.Figures.Add(pathFigure);

            System.Windows.Shapes.Path cvsPath = new System.Windows.Shapes.Path()
            {
                Stroke = System.Windows.Media.Brushes.White,
                StrokeThickness = 4,
                Data = pathGeometryTemp
            };

            inkcvsBands.Children.Add(cvsPath);

            UpdateEqualizerBandControls(BandPoints);
        }

        /// <summary>
        /// Same curve as UpdateEqualizerCanvas, stroked in gray instead of white.
        /// </summary>
        private void UpdateEqualizerGrayCanvas()
        {
            inkcvsBands.Strokes.Clear();
            inkcvsBands.Children.Clear();

            // Create Band Points
            Point[] BandPoints = CreateBandPoints();

            // Create Bezier Spline Points
            Point[] firstControlPoints;
            Point[] secondControlPoints;
            BezierSpline.GetCurveControlPoints(BandPoints, out firstControlPoints, out secondControlPoints);

            PathSegmentCollection pathSegmentList = new PathSegmentCollection();
            for (int i = 0; i < firstControlPoints.Length; i++)
            {
                pathSegmentList.Add(new BezierSegment(
                    firstControlPoints[i],
                    secondControlPoints[i],
                    BandPoints[i + 1],
                    true
                    ));
            }

            PathFigure pathFigure = new PathFigure(BandPoints[0], pathSegmentList, false);

            PathGeometry pathGeometryTemp = new PathGeometry();
            pathGeometryTemp.Figures.Add(pathFigure);

            System.Windows.Shapes.Path cvsPath = new System.Windows.Shapes.Path()
            {
                Stroke = System.Windows.Media.Brushes.Gray,
                StrokeThickness = 4,
                Data = pathGeometryTemp
            };

            inkcvsBands.Children.Add(cvsPath);

            UpdateEqualizerBandControls(BandPoints);
        }

        /// <summary>
        /// Shows the band slider grid again; the points argument is not read. The ink canvas
        /// mouse-down handler collapses this grid while drawing.
        /// </summary>
        private void UpdateEqualizerBandControls(Point[] ABandPoints)
        {
            gridBandControls.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Builds 12 curve points: the ten bands at indexes 1 to 10, plus flat end points at 0 and
        /// 11 that carry the first and last band level out to the canvas edges. X positions use a
        /// 598-wide layout with band k at 20 + 62*k, scaled to the actual width; at width 598 they
        /// fall at 20, 82, 144, and so on up to 578.
        /// </summary>
        private Point[] CreateBandPoints()
        {
            Point[] BandPoints = new Point[12];

            double ACanvasWidth = inkcvsBands.ActualWidth;
            // The drawing height excludes the offset at top and bottom. With canvas height 300 and
            // offset 10 it is 280, and a value of 6 in -12..12 sits 18/24*280 = 210 above the
            // bottom, so Y = 280 - 210 + 10 = 80.
            double ACanvasHeight = inkcvsBands.ActualHeight - inkCanvasOffsetY * 2;

            double ABandRange = EQBandMaxValue - EQBandMinValue;

            BandPoints[0].X = 0;
            BandPoints[0].Y = GetPositionCanvasY(CurrentBandValueList[0] - EQBandMinValue, ABandRange, ACanvasHeight) + inkCanvasOffsetY;
            BandPoints[1].X = ACanvasWidth * 20 / 598;
            BandPoints[1].Y = BandPoints[0].Y;
            BandPoints[10].X = ACanvasWidth * (598 - 20) / 598;
            BandPoints[10].Y = GetPositionCanvasY(CurrentBandValueList[9] - EQBandMinValue, ABandRange, ACanvasHeight) + inkCanvasOffsetY;
            BandPoints[11].X = ACanvasWidth;
            BandPoints[11].Y = BandPoints[10].Y;

            for (int i = 1; i < 9; i++)
            {
                BandPoints[i + 1].X = ACanvasWidth * (20 + 62 * i) / 598;
                BandPoints[i + 1].Y = GetPositionCanvasY(CurrentBandValueList[i] - EQBandMinValue, ABandRange, ACanvasHeight) + inkCanvasOffsetY;
            }

            return BandPoints;
        }

        /// <summary>
        /// Maps a value already shifted by the minimum (0 to ABandRange) to a Y running from
        /// ACanvasHeight down to 0, so the maximum is at the top. ABandRange must be nonzero;
        /// double division by zero gives infinity or NaN rather than throwing.
        /// </summary>
        private double GetPositionCanvasY(double ABandValue, double ABandRange, double ACanvasHeight)
        {
            return ACanvasHeight - (ABandValue / ABandRange * ACanvasHeight);
        }

        /// <summary>
        /// Stores a band value, moves its slider and redraws. Callers pass the slider's own value,
        /// so the slider does not actually move.
        /// </summary>
        private void UpdateCurrentValue(int ABandIndex, double AFloatValue)
        {
            CurrentBandValueList[ABandIndex] = (double)AFloatValue;
            BandSliderList[ABandIndex].Value = AFloatValue;

            UpdateEqualizerCanvas();
        }

        /// <summary>
        /// Stores the bass value and shows it in its step control.
        /// </summary>
        private void UpdateCurrentBassValue(double AFloatValue)
        {
            CurrentBassValue = (double)AFloatValue;
            ssctrlBass.Value = AFloatValue;
        }

        /// <summary>
        /// Stores the treble value and shows it in its step control.
        /// </summary>
        private void UpdateCurrentTrebleValue(double AFloatValue)
        {
            CurrentTrebleValue = (double)AFloatValue;
            ssctrlTreble.Value = AFloatValue;
        }

        /// <summary>
        /// Saving is allowed only while no preset is selected and the equalizer is on.
        /// </summary>
        private void EnableEQSaveButton()
        {
            bool enable = cboxEqualizer.SelectedIndex == -1 && btnEqualizer.IsChecked == true ? true : false; 

            btnEqSave.IsEnabled = enable;
        }

        /// <summary>
        /// Deletion is allowed only while the equalizer is on and the selected item is a custom
        /// preset. Custom items are recognized by their foreground brush; == on brushes compares
        /// references, so this relies on GetCustomPresetTextColor returning the same brush object
        /// that AddCustomComboBoxItem assigned.
        /// </summary>
        private void EnableEQDeleteButton()
        {
            if (btnEqualizer.IsChecked == true)
            {
                if (cboxEqualizer.SelectedIndex >= 0 && cboxEqualizer.SelectedItem is ComboBoxItem)
                {
                    btnEqDelete.IsEnabled =
                        ((cboxEqualizer.SelectedItem as ComboBoxItem).Foreground ==
                        (MeltazoUtil.GetCustomPresetTextColor())
                        ? true
                        : false);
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
        #endregion

        #region UI Internal Method
        /// <summary>
        /// Adds a factory preset item named by its ID, tagged with the ID; an ID with no name adds
        /// nothing.
        /// </summary>
        private void AddStandardEQComboBoxItem(List<ComboBoxItem> AComboBoxItemList, int APresetID)
        {
            String nameContent = MeltazoUtil.GetEqualizerFactoryPresetName(APresetID);

            if (nameContent != "")
            {
                ComboBoxItem ACmbItem = new ComboBoxItem();
                ACmbItem.Foreground = MeltazoUtil.GetStandardPresetTextColor();
                ACmbItem.Content = nameContent;
                ACmbItem.Tag = APresetID;
                AComboBoxItemList.Add(ACmbItem);
            }
        }

        /// <summary>
        /// Adds a custom preset item in the custom text color. The stored name "Custom" is shown
        /// under the localized custom name, which is how the automatically saved working setting
        /// appears.
        /// </summary>
        private void AddCustomComboBoxItem(List<ComboBoxItem> AComboBoxItemList, int APresentID, String AContent)
        {
            ComboBoxItem ACmbItem = new ComboBoxItem();
            ACmbItem.Foreground = MeltazoUtil.GetCustomPresetTextColor();

            if (AContent == "Custom")
            {
                ACmbItem.Content = MeltazoUtil.GetCustomPresentName();
            }
            else
            {
                ACmbItem.Content = AContent;
            }
            ACmbItem.Tag = APresentID;
            AComboBoxItemList.Add(ACmbItem);
        }

        /// <summary>
        /// Recolors every stroke currently on the given ink canvas.
        /// </summary>
        private void ChangeColor(InkCanvas inkCanvas, System.Windows.Media.Color color)
        {
            foreach (Stroke stroke in inkCanvas.Strokes)
            {
                stroke.DrawingAttributes.Color = color;
            }
        }
        #endregion

        #region Dummy Methods

        /// <summary>
        /// Syncs the UI with the active preset reported by MalCtrl. It sets the logo style, then
        /// selects the matching item, reloads band values and re-enables the controls. Nothing
        /// changes if the query fails.
        /// </summary>
        private void GetCurrentEqualizerPreset()
        {
            uint AIndex;

            if (MalCtrl.GetActivePreset(MeltazoControlID.EqualizerActivePreset, out AIndex) == true)
            {
                btnEQLogo.Style = MeltazoUtil.GetGraphicEQButtonStyle((etPresetGraphicEQ)AIndex);

                // Active preset 0 means no preset: the selection is cleared and the localized
                // custom name is shown as text.
                if (AIndex == 0)
                {
                    cboxEqualizer.SelectedIndex = -1;
                    lastSelected = cboxEqualizer.SelectedIndex;
                    cboxEqualizer.Text = MeltazoUtil.GetCustomPresentName();
                }
                else
                {
                    // Match the preset ID stored in each item's Tag
                    for (int i = 0; i < cboxEqualizer.Items.Count; i++)
                    {
                        // The boxed int Tag is compared with the uint index after both are widened
                        // to long. If no item matches, the previous selection stays.
                        if ((int)(cboxEqualizer.Items[i] as ComboBoxItem).Tag == AIndex)
                        {
                            cboxEqualizer.SelectedIndex = i;
                            lastSelected = cboxEqualizer.SelectedIndex;
                            break;
                        }
                    }
                }

                UpdateEqualizerValue1();
                checking_mouseLeftButton();
            }
        }

        /// <summary>
        /// Fixed test list: factory presets 1 to 10 plus one custom preset with ID 101.
        /// </summary>
        private void GetEqualizerPresetDummy(List<ComboBoxItem> ACmbItemList)
        {
            for (int i = 1; i <= 10; i++)
            {
                AddStandardEQComboBoxItem(ACmbItemList, i);
            }

            AddCustomComboBoxItem(ACmbItemList, 101, "Custom 1");
        }

        #endregion

        #region UI Event Handlers
        /// <summary>
        /// Writes the toggle's new state to MalCtrl, then refreshes which of Save and Delete may be
        /// used.
        /// </summary>
        private void btnEqualizer_Click(object sender, RoutedEventArgs e)
        {
            MalCtrl.SetParamBool(MeltazoControlID.EqualizerEnable, (btnEqualizer.IsChecked == true) ? true : false);

            try
            {
                CTGA.SendEvent("State Selection", "Equalizer", (btnEqualizer.IsChecked == true) ? "Enabled" : "Disabled", 0L);
            }
            catch
            {
            }
            
            EnableEQSaveButton();
            EnableEQDeleteButton();
        }

        /// <summary>
        /// Preset choices made by code are ignored. User choices are queued on the dispatcher at
        /// Render priority, so EqualizerPresetSelected runs after this selection event has
        /// finished.
        /// </summary>
        private void cboxEqualizer_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (bUpdateUI == true) return;

            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, new RoutedEventHandler(EqualizerPresetSelected), sender, e);
        }

        /// <summary>
        /// Closing the preset drop-down turns the equalizer on, even if nothing new was picked.
        /// </summary>
        private void OncboxEqualizerDropDownClosed(Object sender, EventArgs e)
        {
            TurnOnEQ();
        }

        /// <summary>
        /// Applies the preset chosen in the combo box. When the page was on a working setting
        /// (lastSelected &lt; 0), SaveGraphicEQCustomPreset first stores that setting as "Custom".
        /// lastSelected is not changed here; GetCurrentEqualizerPreset updates it.
        /// </summary>
        private void EqualizerPresetSelected(object sender, RoutedEventArgs e)
        {
            int AID = cboxEqualizer.SelectedIndex;

            SaveGraphicEQCustomPreset();

            if (AID >= 0 && AID < cboxEqualizer.Items.Count)
            {
                try
                {
                    ComboBoxItem item = (ComboBoxItem)cboxEqualizer.Items.GetItemAt(AID);

                    if (item != null)
                    {
                        int nID = (int)item.Tag;
                        MalCtrl.SetActivePreset(MeltazoControlID.EqualizerActivePreset, (uint)nID);

                        try
                        {
                            TrackEQActivePreset(nID, 0);
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }
            }

            TurnOnEQ();
            EnableEQDeleteButton();
        }

        static public void TrackEQActivePreset(int nID, long AValue)
        {
        }
        #endregion

        /// <summary>
        /// Asks for confirmation using the item's text, then removes the selected preset by the ID
        /// in its Tag. Exceptions, for example from an item whose content is not a string, are
        /// swallowed and nothing is removed.
        /// </summary>
        private void btnEqDelete_Click(object sender, RoutedEventArgs e)
        {
            if (cboxEqualizer.SelectedIndex < 0)
                return;

            try
            {
                ComboBoxItem ACmbItem = ((ComboBoxItem)cboxEqualizer.SelectedItem);

                String APresetText = (String)(ACmbItem.Content);
                int APresetID = (int)(ACmbItem.Tag);

                MessageBoxResult result;

                result = MeltazoUtil.ShowMessageBox(String.Format(MeltazoUtil.GetResourceString("resStrAreYouSure"), APresetText), App.AppTitle, MessageBoxButton.YesNo);
                if (result == MessageBoxResult.Yes)
                {
                    DeleteEQPresetIndex(APresetID);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// AIndex is a preset ID taken from an item's Tag, not a combo box position.
        /// </summary>
        private bool DeleteEQPresetIndex(int AIndex)
        {
            return MalCtrl.RemovePreset(MeltazoControlID.EqualizerRemovePreset, AIndex);
        }
        /// <summary>
        /// Opens the name dialog centered over the band area. A custom preset with the same name is
        /// replaced after confirmation, and then the current setting is saved under the new name.
        /// </summary>
        private void btnEqSave_Click(object sender, RoutedEventArgs e)
        {
            String APresetName = "";

            // Converts the band grid's origin to screen coordinates by adding the main window's
            // Left and Top, then offsets by half the size difference. A 600-wide grid and a
            // 300-wide dialog move the dialog 150 to the right.
            Point rPos = gridEqBars.TranslatePoint(new Point(0, 0), Application.Current.MainWindow);
            rPos.X = rPos.X + Application.Current.MainWindow.Left +
                     (gridEqBars.ActualWidth - MeltazoUtil.GetResourceDouble("SavePresetDialogWidth"))/ 2;
            rPos.Y = rPos.Y + Application.Current.MainWindow.Top + 
                     (gridEqBars.ActualHeight - MeltazoUtil.GetResourceDouble("SavePresetDialogHeight")) / 2;
            
            if (MeltazoUtil.GetPresetSaveName(rPos.X, rPos.Y, MeltazoControl.MaxPresetChars, MeltazoUtil.InvalidNameChars, ref APresetName) == true)
            {
                if (CheckDuplicatedEQPresetName(APresetName) == true)
                {
                    MalCtrl.SavePreset(MeltazoControlID.EqualizerSavePreset, APresetName);
                }
            }
        }

        /// <summary>
        /// If a custom preset with the same name exists, removes it (after confirmation when asked)
        /// so that it can be saved again under the current name.
        /// </summary>
        /// <returns></returns>
        private bool CheckDuplicatedEQPresetName(String ANewName, bool APrompToAsk = true)
        {
            // Matching ignores case and counts only custom-colored items. An item whose content is
            // null or not a string throws inside the try and is skipped.
            int nDuplicatePresetIndex = -1;
            for (int i = 0; i < cboxEqualizer.Items.Count; i++)
            {
                ComboBoxItem item = (ComboBoxItem)cboxEqualizer.Items[i];

                try
                {
                    if (((string)(item.Content)).ToLower() == ANewName.ToLower() &&
                        item.Foreground == MeltazoUtil.GetCustomPresetTextColor())
                    {
                        nDuplicatePresetIndex = (int)item.Tag;
                        break;
                    }
                }
                catch
                {
                }
            }

            // With no duplicate the save proceeds (true). With a duplicate the old preset is
            // removed and true returned only if overwrite was accepted, or if no prompt was
            // wanted.
            if (nDuplicatePresetIndex >= 0)
            {
                bool answerYes = true;
                if (APrompToAsk)
                {
                    answerYes = (MessageBox.Show(MeltazoUtil.GetResourceString("resStrConfirmOverwritePreset"),
                    App.AppTitle, MessageBoxButton.YesNo) == MessageBoxResult.Yes);
                }

                if (answerYes)
                {
                    DeleteEQPresetIndex(nDuplicatePresetIndex);
                    return true;
                }
                else
                    return false;
            }

            return true;
        }

        // Deletes the saved "Custom" equalizer preset
        private bool CheckAndDeleteCustomGraphicEQPreset()
        {
            int nDuplicatePresetIndex = -1;
            // Walks the list backwards and removes every custom-colored item shown under the
            // localized custom name, not just the first one; the method returns true in every
            // case.
            for (int i = cboxEqualizer.Items.Count-1; i >= 0; i--)
            {
                ComboBoxItem item = (ComboBoxItem)cboxEqualizer.Items[i];

                try
                {
                    if (item.Foreground == MeltazoUtil.GetCustomPresetTextColor() && (string)item.Content == MeltazoUtil.GetCustomPresentName())
                    {
                        nDuplicatePresetIndex = (int)item.Tag;
                        DeleteEQPresetIndex(nDuplicatePresetIndex);
                    }
                }
                catch
                {
                }
            }

            return true;
        }

        /// <summary>
        /// Sends a user bass change to MalCtrl and turns the equalizer on. The guard is held while
        /// the field and control are updated so the write is not repeated.
        /// </summary>
        private void ssctrlBass_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (bUpdateUI == true) return;

            TurnOnEQ();

            bUpdateUI = true;

            MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBassLevel, ssctrlBass.Value);

            UpdateCurrentBassValue(ssctrlBass.Value);

            bUpdateUI = false;
            // The tip is positioned over band index 1, so it shows that slider's position and its
            // "62" title.
            ShowValueTips(1, ssctrlBass.Value);
            
            Usage |= UsageBassTreble;
        }

        /// <summary>
        /// Shows the floating value tip for a band: a frequency title from the band index, the
        /// value in dB, and a position above the slider thumb. It then starts the hide storyboard.
        /// </summary>
        private void ShowValueTips(int ABandIndex, double ABandValue)
        {
            String AHzValue;
            Slider ASlider = BandSliderList[ABandIndex];
            bool bFirst = false;
            bool bLast = false;

            switch (ABandIndex)
            {
                case 0:
                    AHzValue = "31";
                    bFirst = true;
                    break;
                case 1:
                    AHzValue = "62";
                    break;
                case 2:
                    AHzValue = "125";
                    break;
                case 3:
                    AHzValue = "250";
                    break;
                case 4:
                    AHzValue = "500";
                    break;
                case 5:
                    AHzValue = "1k";
                    break;
                case 6:
                    AHzValue = "2k";
                    break;
                case 7:
                    AHzValue = "4k";
                    break;
                case 8:
                    AHzValue = "8k";
                    break;
                case 9:
                    AHzValue = "16k";
                    break;
                default:
                    AHzValue = "";
                    break;
            }

            lblTipTitle.Content = AHzValue + " Hz";

            // "0.#" keeps at most one decimal and drops a zero fraction: 1.0 gives "1 dB", 2.5
            // gives "2.5 dB", 2.56 gives "2.6 dB".
            string strAmp = String.Format("{0:0.#}", ABandValue);
            lblTipValue.Content = strAmp + " dB";

            // Before the tip has been measured its actual size is 0, so its Max size is used for
            // placement instead.
            double wdith = (borderValueTips.ActualWidth == 0) ? borderValueTips.MaxWidth : borderValueTips.ActualWidth;
            double height = (borderValueTips.ActualHeight == 0) ? borderValueTips.MaxHeight : borderValueTips.ActualHeight;

            double left = 0;
            // For the first band the tip's left edge sits at the slider's center so it starts at
            // that band; other bands center the tip on the slider.
            if (bFirst == true)
            {
                Point pos = ASlider.TranslatePoint(new Point(0, 0), GraphicEQDraw);
                left = pos.X + ASlider.ActualWidth / 2;
            }
            else if (bLast == true)
            {
                Point pos = ASlider.TranslatePoint(new Point(0, 0), GraphicEQDraw);
                left = pos.X + ASlider.ActualWidth / 2 - wdith;
            }
            else
            {
                Point pos = ASlider.TranslatePoint(new Point(0, 0), GraphicEQDraw);
                left = pos.X + ASlider.ActualWidth / 2 - wdith / 2;
            }

            // The tip's top follows the thumb. For -12..12, value 6 and slider height 230,
            // (12-6)/24*(230-30) = 50, so top = slider top - tip height + 50 - 10.
            double top = ASlider.TranslatePoint(new Point(0, 0), GraphicEQDraw).Y - height
                       + (EQBandMaxValue - ABandValue) / (EQBandMaxValue - EQBandMinValue) * (ASlider.ActualHeight - 30) - 10;

            
            borderValueTips.Margin = new Thickness(left, top, 0, 0);
            borderValueTips.Visibility = Visibility.Visible;

            ShowStoryboard("HideTooltipValueStoryboard");
        }

        /// <summary>
        /// Treble counterpart of the bass handler. Here the tip is shown before the value is
        /// written, over band index 8 with its "8k" title.
        /// </summary>
        private void ssctrlTreble_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (bUpdateUI == true) return;

            TurnOnEQ();

            ShowValueTips(8, ssctrlTreble.Value);

            bUpdateUI = true;

            MalCtrl.SetParamDouble(MeltazoControlID.EqualizerTrebleLevel, ssctrlTreble.Value);

            UpdateCurrentTrebleValue(ssctrlTreble.Value);

            bUpdateUI = false;

            Usage |= UsageBassTreble;
        }

        private void BandSliderPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// When drawing starts, the equalizer is turned on, the curve is removed and the band
        /// sliders are hidden, so the stroke is drawn on a clear canvas.
        /// </summary>
        private void inkcvsBands_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TurnOnEQ();

            inkcvsBands.Children.Clear();
            gridBandControls.Visibility = Visibility.Collapsed;
        }

        private void inkcvsBands_MouseMove(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Converts a finished ink stroke into band values. If no band was set, for example when
        /// the stroke has fewer than two points, the curve removed at mouse-down is drawn again.
        /// Usage is marked either way.
        /// </summary>
        private void inkcvsBands_StrokeCollected(object sender, InkCanvasStrokeCollectedEventArgs e)
        {
            Util.PrintDebug("inkcvsBands_StrokeCollected");

            bool bTemp = SetEqualizerValues(inkcvsBands.Strokes);

            Usage |= UsageEqualizer;

            if (bTemp == false)
            {
                UpdateEqualizerCanvas();
            }
        }

        /// <summary>
        /// Looks up a storyboard in the page resources by key and starts it; the key must exist,
        /// since a missing key casts to null and Begin then throws.
        /// </summary>
        private void ShowStoryboard(String AStoryboardName)
        {
            Storyboard board = (Storyboard)this.Resources[AStoryboardName];
            board.Begin(this);
        }

        /// <summary>
        /// Hovering a slider shows its value tip and resyncs the stored value and curve with the
        /// slider; nothing is written to MalCtrl. Code-driven updates skip this.
        /// </summary>
        private void BandSliderMouseEnter(object sender, MouseEventArgs e)
        {
            if (bUpdateUI == true) return;
            GetEqualizerActivePresetFromUI();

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
            else if (sender == sldrBand9)
            {
                ShowValueTips(8, sldrBand9.Value);
                UpdateCurrentValue(8, sldrBand9.Value);
            }
            else if (sender == sldrBand10)
            {
                ShowValueTips(9, sldrBand10.Value);
                UpdateCurrentValue(9, sldrBand10.Value);
            }
        }

        /// <summary>
        /// Returns the preset ID in the selected item's Tag, or 0 when nothing is selected or the
        /// Tag is not an int. The Tag holds a boxed int, so it is unboxed as int before the uint
        /// conversion; unboxing directly as uint would throw.
        /// </summary>
        private uint GetEqualizerActivePresetFromUI()
        {
            uint nActivePresetID = 0;
            try
            {
                ComboBoxItem aItem = (ComboBoxItem)cboxEqualizer.SelectedItem;

                if (aItem != null)
                {
                    nActivePresetID = (uint)(int)aItem.Tag;
                }
            }
            catch
            {
            }

            return nActivePresetID;
        }

        /// <summary>
        /// Sends a user slider change for its band to MalCtrl, turns the equalizer on, shows the
        /// tip and updates the stored value and curve. Changes made by code return early.
        /// </summary>
        private void BandSliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (bUpdateUI == true) return;
            TurnOnEQ();

            GetEqualizerActivePresetFromUI();

            if (sender == sldrBand1)
            {
                MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBand1, sldrBand1.Value);

                ShowValueTips(0, sldrBand1.Value);
                UpdateCurrentValue(0, sldrBand1.Value);
            }
            else if (sender == sldrBand2)
            {
                MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBand2, sldrBand2.Value);

                ShowValueTips(1, sldrBand2.Value);
                UpdateCurrentValue(1, sldrBand2.Value);
            }
            else if (sender == sldrBand3)
            {
                MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBand3, sldrBand3.Value);

                ShowValueTips(2, sldrBand3.Value);
                UpdateCurrentValue(2, sldrBand3.Value);
            }
            else if (sender == sldrBand4)
            {
                MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBand4, sldrBand4.Value);

                ShowValueTips(3, sldrBand4.Value);
                UpdateCurrentValue(3, sldrBand4.Value);
            }
            else if (sender == sldrBand5)
            {
                MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBand5, sldrBand5.Value);

                ShowValueTips(4, sldrBand5.Value);
                UpdateCurrentValue(4, sldrBand5.Value);
            }
            else if (sender == sldrBand6)
            {
                MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBand6, sldrBand6.Value);

                ShowValueTips(5, sldrBand6.Value);
                UpdateCurrentValue(5, sldrBand6.Value);
            }
            else if (sender == sldrBand7)
            {
                MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBand7, sldrBand7.Value);

                ShowValueTips(6, sldrBand7.Value);
                UpdateCurrentValue(6, sldrBand7.Value);
            }
            else if (sender == sldrBand8)
            {
                MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBand8, sldrBand8.Value);

                ShowValueTips(7, sldrBand8.Value);
                UpdateCurrentValue(7, sldrBand8.Value);
            }
            else if (sender == sldrBand9)
            {
                MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBand9, sldrBand9.Value);

                ShowValueTips(8, sldrBand9.Value);
                UpdateCurrentValue(8, sldrBand9.Value);
            }
            else if (sender == sldrBand10)
            {
                MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBand10, sldrBand10.Value);

                ShowValueTips(9, sldrBand10.Value);
                UpdateCurrentValue(9, sldrBand10.Value);
            }

            Usage |= UsageEqualizer;

            UpdateEqualizerCanvas();
        }

        /// <summary>
        /// Leaving the page stores the working setting as "Custom" when no preset is selected.
        /// </summary>
        private void GraphicEQMenuPg_Unloaded(object sender, RoutedEventArgs e)
        {
            SaveGraphicEQCustomPreset();
        }

        /// <summary>
        /// Recomputes the curve offset from the first slider's position. Curve and labels are
        /// redrawn only after initialization, since the band arrays and range exist from then on.
        /// </summary>
        private void GraphicEQMenuPg_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            inkCanvasOffsetY = sldrBand1.TranslatePoint(new Point(0, 15), inkcvsBands).Y;

            if (bFirstLaunch == false)
            {
                UpdateEqualizerCanvas();
                InitializeValueLabels(EQBandMaxValue, EQBandMinValue);
            }
        }

        /// <summary>
        /// Turns the first ink stroke into band values. Each band's X matches its curve point; the
        /// stroke is interpolated there, and the canvas Y is converted back to a value, clamped to
        /// the range and written to MalCtrl. Bands the stroke did not span keep Y as NaN and are
        /// left unchanged. Returns true if any band was written.
        /// </summary>
        private bool SetEqualizerValues(StrokeCollection AStrokes)
        {
            bool bSetValue = false;

            StylusPointCollection APointsNew;

            if (AStrokes.Count > 0)
                APointsNew = AStrokes[0].StylusPoints;
            else
                return bSetValue;
            
            if (APointsNew.Count <= 1)
            {
                return bSetValue;
            }

            double ACanvasWidth = inkcvsBands.ActualWidth - 0;
            double ACanvasHeight = inkcvsBands.ActualHeight - inkCanvasOffsetY * 2;
            double ABandRange = EQBandMaxValue - EQBandMinValue;

            // Index 0 to 9 here correspond to BandPoints indexes 1 to 10 in CreateBandPoints, so
            // both use the same X for each band.
            Point[] APointsOld = new Point[10];

            APointsOld[0].X = ACanvasWidth * 20 / 598;
            APointsOld[0].Y = Double.NaN;

            APointsOld[9].X = ACanvasWidth * (598 - 20) / 598;
            APointsOld[9].Y = Double.NaN;

            for (int i = 1; i < 9; i++)
            {
                APointsOld[i].X = ACanvasWidth*(20 + 62*i)/598;
                APointsOld[i].Y = Double.NaN;
            }

            UpdateArrayAFromArrayB(APointsOld, APointsOld.Length, APointsNew, APointsNew.Count);
            
            for (int i = 0; i < APointsOld.Length; i++)
            {
                if (! Double.IsNaN(APointsOld[i].Y) )
                {

                    // Inverse of CreateBandPoints: with drawing height 280, offset 10 and -12..12,
                    // a stroke at Y 80 gives (280-70)/280*24 = 18, and adding the minimum gives 6.
                    double AValue = GetBandValue(APointsOld[i].Y - inkCanvasOffsetY, ABandRange, ACanvasHeight);
                    AValue = AValue + EQBandMinValue;
                    Util.PrintDebug("Band" + i.ToString() + " = " + AValue.ToString());

                    // Strokes that run above or below the drawing area are clamped to the band
                    // range.
                    if (AValue < EQBandMinValue)
                        AValue = EQBandMinValue;

                    if (AValue > EQBandMaxValue)
                        AValue = EQBandMaxValue;

                    if (i == 0)
                    {
                        MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBand1, AValue);
                        bSetValue = true;
                    }
                    else if (i == 1)
                    {
                        MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBand2, AValue);
                        bSetValue = true;
                    }
                    else if (i == 2)
                    {
                        MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBand3, AValue);
                        bSetValue = true;
                    }
                    else if (i == 3)
                    {
                        MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBand4, AValue);
                        bSetValue = true;
                    }
                    else if (i == 4)
                    {
                        MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBand5, AValue);
                        bSetValue = true;
                    }
                    else if (i == 5)
                    {
                        MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBand6, AValue);
                        bSetValue = true;
                    }
                    else if (i == 6)
                    {
                        MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBand7, AValue);
                        bSetValue = true;
                    }
                    else if (i == 7)
                    {
                        MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBand8, AValue);
                        bSetValue = true;
                    }
                    else if (i == 8)
                    {
                        MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBand9, AValue);
                        bSetValue = true;
                    }
                    else if (i == 9)
                    {
                        MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBand10, AValue);
                        bSetValue = true;
                    }
                }
            }

            return bSetValue;
        }

        /// <summary>
        /// Converts a canvas Y (offset already removed) to a value from 0 to ABandRange, where the
        /// bottom is 0, and passes it through Util.RoundFloatValue with argument 1.
        /// </summary>
        private float GetBandValue(double ACanvasY, double ABandRange, double ACanvasHeight)
        {
            return Util.RoundFloatValue((float)((ACanvasHeight - ACanvasY) / ACanvasHeight * ABandRange), 1);
        }

        /// <summary>
        /// For each pair of stroke points in a row and each band X inside their horizontal span,
        /// sets the band's Y by linear interpolation. Later segments overwrite earlier ones, so if
        /// the stroke crosses a band several times the last crossing wins.
        /// </summary>
        private void UpdateArrayAFromArrayB(Point[] arrayA, int iNumEq, System.Windows.Input.StylusPointCollection arrayB, int iNumPos)
        {
            for (int i = 0; i < iNumPos - 1; i++)
            {
                for (int j = 0; j < iNumEq; j++)
                {
                    // if arrayA X value fits exactly, leave the original value
                    if ((arrayA[j].X == arrayB[i].X) && (arrayA[j].X == arrayB[i + 1].X))
                    {
                        // A vertical segment exactly at the band's X takes the Y of its later
                        // point.
                        arrayA[j].Y = arrayB[i + 1].Y;
                    }

                    // calculate the eq value
                    else if ((arrayA[j].X >= arrayB[i].X) && (arrayA[j].X < arrayB[i + 1].X))
                    {
                        arrayA[j].Y = (arrayA[j].X - arrayB[i].X) * (arrayB[i + 1].Y - arrayB[i].Y) / (arrayB[i + 1].X - arrayB[i].X) + arrayB[i].Y;
                    }
                    else if ((arrayA[j].X <= arrayB[i].X) && (arrayA[j].X > arrayB[i + 1].X))
                    {
                        arrayA[j].Y = (arrayA[j].X - arrayB[i + 1].X) * (arrayB[i].Y - arrayB[i + 1].Y) / (arrayB[i].X - arrayB[i + 1].X) + arrayB[i + 1].Y;
                    }
                }
            }
        }

        /// <summary>
        /// Loads a fixed curve into the band values, sliders, bass and treble. Slider assignments
        /// raise BandSliderValueChanged, which writes to MalCtrl unless bUpdateUI is already true.
        /// </summary>
        private void InitializeDemoModeBandValues()
        {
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

            CurrentBandValueList[6] = -1.25;
            BandSliderList[6].Value = -1.25;

            CurrentBandValueList[7] = -1.67f;
            BandSliderList[7].Value = -1.67f;

            CurrentBandValueList[8] = -2.083f;
            BandSliderList[8].Value = -2.083f;

            CurrentBandValueList[9] = -2.5;
            BandSliderList[9].Value = -2.5;

            ssctrlBass.Value = 3;
            ssctrlTreble.Value = -2.083f;
        }

        // Creates a custom preset to hold the current equalizer setting
        private void SaveGraphicEQCustomPreset()
        {
            // The guard stays raised while presets are removed and saved, and the caller's value
            // is restored afterwards, so list rebuilds do not fire preset selection.
            bool bTemp = bUpdateUI;

            bUpdateUI = true;

            // A working setting exists only when no preset is selected.
            if (lastSelected < 0)
            {
                String APresetName = "Custom";

                // The saved "Custom" entry (shown under the custom name) is removed first, so only
                // one saved "Custom" entry results.
                if (CheckAndDeleteCustomGraphicEQPreset() == true)
                {
                    MalCtrl.SavePreset(MeltazoControlID.EqualizerSavePreset, APresetName);
                }
            }

            bUpdateUI = bTemp;
        }

        /// <summary>
        /// Turns the equalizer on in MalCtrl if the toggle shows it off; the toggle itself is not
        /// changed here.
        /// </summary>
        private void TurnOnEQ()
        {
            if (btnEqualizer.IsChecked != true)
            {
                MalCtrl.SetParamBool(MeltazoControlID.EqualizerEnable, true);
            }
        }
        /// <summary>
        /// After a click on the canvas the curve is redrawn and the controls enabled; if the
        /// equalizer is on, the current setting is pushed to MalCtrl again.
        /// </summary>
        private void InkcvsBands_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            checking_mouseLeftButton();
            if (btnEqualizer.IsChecked == true)
            {
                AddingValue_EQBand();
            }
        }

        /// <summary>
        /// Redraws the curve and enables the bass and treble grid, scale labels, band labels and
        /// preset box.
        /// </summary>
        public void checking_mouseLeftButton()
        {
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
            lblBand9.IsEnabled = true;
            lblBand10.IsEnabled = true;

            cboxEqualizer.IsEnabled = true;
        }

        /// <summary>
        /// Pushes the current setting to MalCtrl. With no preset selected, all ten slider values
        /// are written; otherwise the selected preset is applied again by its Tag ID, and a failed
        /// cast is swallowed.
        /// </summary>
        public void AddingValue_EQBand()
        {
            int nIndex = cboxEqualizer.SelectedIndex;
            if (nIndex < 0)
            {
                // Band values are only written when no standard preset is selected.
                double BandValue1 = (double)sldrBand1.Value;
                MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBand1, BandValue1);
                double BandValue2 = (double)sldrBand2.Value;
                MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBand2, BandValue2);
                double BandValue3 = (double)sldrBand3.Value;
                MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBand3, BandValue3);
                double BandValue4 = (double)sldrBand4.Value;
                MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBand4, BandValue4);
                double BandValue5 = (double)sldrBand5.Value;
                MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBand5, BandValue5);
                double BandValue6 = (double)sldrBand6.Value;
                MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBand6, BandValue6);
                double BandValue7 = (double)sldrBand7.Value;
                MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBand7, BandValue7);
                double BandValue8 = (double)sldrBand8.Value;
                MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBand8, BandValue8);
                double BandValue9 = (double)sldrBand9.Value;
                MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBand9, BandValue9);
                double BandValue10 = (double)sldrBand10.Value;
                MalCtrl.SetParamDouble(MeltazoControlID.EqualizerBand10, BandValue10);
            }
            else
            {
                try
                {
                    ComboBoxItem aItem = (ComboBoxItem)cboxEqualizer.SelectedItem;

                    if (aItem != null)
                    {
                        int nActivedID = (int)aItem.Tag;
                        MalCtrl.SetActivePreset(MeltazoControlID.EqualizerActivePreset, (uint)nActivedID);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Clicking the cover over a disabled band area turns the equalizer on.
        /// </summary>
        private void MouseDown_rectCoverBand(object sender, MouseButtonEventArgs e)
        {
            TurnOnEQ();
        }

        /// <summary>
        /// The logo button opens the preset drop-down, or closes it when it is open.
        /// </summary>
        private void Click_EQLogo(object sender, RoutedEventArgs e)
        {
            cboxEqualizer.IsDropDownOpen = !cboxEqualizer.IsDropDownOpen;
            
        }

        /// <summary>
        /// Inclusive range check against the band range; with both bounds 0 only 0 passes.
        /// </summary>
        private bool IsBandValueValid(double AValue)
        {
            return (AValue <= EQBandMaxValue && AValue >= EQBandMinValue);
        }
    }
}

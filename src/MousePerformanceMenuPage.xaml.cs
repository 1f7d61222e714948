/*
 * Shows and edits a mouse's performance settings through HIDControl: three DPI cycle presets and
 * which one is active, a sniper DPI, acceleration, deceleration, polling rate, lift-off distance
 * and angle snapping. On the first load, or on ResetPage(true), InitializePage sets slider ranges
 * and labels and then reads each value from the device with GetKeyboardMousePerformance. Edits go
 * the other way: slider ValueChanged handlers only refresh the shown text, and
 * ValueChangeCompleted handlers parse that text and pass it to a SetXXX wrapper around
 * SetKeyboardMousePerformance, while buttons and the checkbox send on click. The shared bUpdateUI
 * and bPageReady flags stop values written by the page itself from being sent back to the device.
 * The device can also push the active DPI preset through a callback that the constructor registers
 * and UnloadPage removes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media.Animation;

namespace Meltazo
{
    /// <summary>
    /// MousePerformanceMenuPage.xaml の相互作用ロジック
    /// </summary>
    public partial class MousePerformanceMenuPage : MeltazoPage
    {
        /// <summary>
        /// Owning window; the page reads only its SideBarExtended visibility from it.
        /// </summary>
        private MainWindow mainWin;
        /// <summary>
        /// Starts true so the first Loaded event runs InitializePage once. ResetPage(false) sets it
        /// back to true so the next load rebuilds the page from the device.
        /// </summary>
        private bool bFirstLaunch = true;
        private bool bPageReady;				// this flag will be true once the page is initialized (i.e. after UpdateXXX() calls in InitializeControls() is complete)
        private bool bUpdateUI;				// this flag will be true while the UI is being updated from the device (thus no SetXXX() needs to be called!)
        /// <summary>
        /// Device link supplied by the caller and may be null. Every Update and Set method checks
        /// for null first, so with no device the controls keep their defaults and user edits are
        /// not sent anywhere.
        /// </summary>
        private HIDControl hidCtrl;

        /// <summary>
        /// Stores the window and device references and hooks up the active-preset callback. It does
        /// not read any device values; those are read later by InitializePage, from Loaded or
        /// ResetPage.
        /// </summary>
        public MousePerformanceMenuPage(MainWindow mainWinTemp, HIDControl hidCtrlTemp)
        {
            InitializeComponent();

            mainWin = mainWinTemp;
            hidCtrl = hidCtrlTemp;
            // The callback stays registered until UnloadPage removes the same method group, so
            // device-side preset changes reach UpdateDPIPresetUI for as long as the page is in
            // use.
            if (hidCtrl != null)
            {
                // register callback for active dpi preset
                hidCtrl.SetCBFnPerformanceActiveDpiPreset(UpdateDPIPresetUI);
            }

            // update label case
            lblTitle.Content = lblTitle.Content.ToString().ToUpper();
            // The labels' text from XAML is upper-cased once here, so the XAML can keep normal
            // case.
            txtDpiCycle.Text = txtDpiCycle.Text.ToUpper();
            txtDPISniper.Text = txtDPISniper.Text.ToUpper();
            txtAcceleration.Text = txtAcceleration.Text.ToUpper();
            txtDeceleration.Text = txtDeceleration.Text.ToUpper();
            txtPolling.Text = txtPolling.Text.ToUpper();
        }

        /// <summary>
        /// With AUpdateNow true, the page reloads its controls from the device at once and marks
        /// itself as launched, so the next Loaded does not run a second initialization. With false,
        /// it only re-arms bFirstLaunch, which delays the reload until the page is next loaded.
        /// </summary>
        public override void ResetPage(bool AUpdateNow)
        {
            if (AUpdateNow)
            {
                bFirstLaunch = false;
                InitializePage();
                return;
            }

            bFirstLaunch = true;
        }

        #region Events Handlers

        private void MousePerformanceMenuPg_Initialized(object sender, EventArgs e)
        {
        }

        private void MousePerformanceMenuPg_Loaded(object sender, RoutedEventArgs e)
        {
            // Any exception from the view report is swallowed, so a reporting failure cannot stop
            // the page from initializing below.
            try { CTGA.SendView("Performance"); } catch { }

            // Loaded can fire many times as the page is shown again. The flag limits device reads
            // to the first time, or to the first time after ResetPage(false).
            if (bFirstLaunch == true)
            {
                bFirstLaunch = false;
                InitializePage();
            }
        }

        private void MousePerformanceMenuPg_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// Called only when this tab is being unloaded.
        /// </summary>
        public override void UnloadPage()
        {
            // Unregisters the same UpdateDPIPresetUI method group that the constructor registered,
            // so the device no longer calls into this page after it is unloaded.
            if (hidCtrl != null)
            {
                hidCtrl.SetCBFnPerformanceActiveDpiPreset_Unregister(UpdateDPIPresetUI);
            }

            Util.PrintDebug("MousePerformanceMenuPg UnloadPage!");
        }

        private void InitializePage()
        {
            // Keeps bUpdateUI true across the whole sequence. Slider and button changes made while
            // controls are set up and filled cause no writes back to the device.
            bUpdateUI = true;   // prevent events for our updates (i.e. no SetXXX() will be called programmatically)
            // bPageReady is set once here and never cleared. Before this point every ValueChanged
            // and ValueChangeCompleted handler returns early, even for user input.
            bPageReady = true;

            // Ranges, steps and labels are set before UpdateControls writes device values, so
            // those values go into sliders that already have their final Minimum, Maximum and
            // Step.
            InitializeControls();
            UpdateControls();

            AdjustWrapPanel();

            // InitializeControls and UpdateControls each set the flag false on exit; this final
            // reset makes sure user edits are forwarded from here on.
            bUpdateUI = false;  // re-enable the events
        }

        /// <summary>
        /// Sets up the seven sliders: four DPI sliders, polling rate, acceleration and
        /// deceleration. It sets fixed ranges, steps and end labels but no values.
        /// </summary>
        private void InitializeControls()
        {
            bUpdateUI = true;   // prevent events for our updates (i.e. no SetXXX() will be called programmatically)

            // One text size is shared by all seven sliders so their value labels match.
            double fFontSize = 18.0;

            // DPI Cycle slider 1
            csldrDpiCycleStage1.Minimum = 100;
            csldrDpiCycleStage1.Maximum = 12000;
            // 100 to 12000 in steps of 100 gives 120 selectable DPI values, the same for all four
            // DPI sliders.
            csldrDpiCycleStage1.Step = 100;   // DPI value can be set from 100 to 12000, with incremental value of 100
            csldrDpiCycleStage1.MinValueText = csldrDpiCycleStage1.Minimum.ToString();
            // An empty middle label leaves only the end values shown under the slider.
            csldrDpiCycleStage1.MidValueText = "";
            csldrDpiCycleStage1.MaxValueText = csldrDpiCycleStage1.Maximum.ToString();
            csldrDpiCycleStage1.SetValueTextFontSize(fFontSize);
            csldrDpiCycleStage1.bAlwaysShowValueText = true;

            // DPI Cycle slider 2
            csldrDpiCycleStage2.Minimum = 100;
            csldrDpiCycleStage2.Maximum = 12000;
            csldrDpiCycleStage2.Step = 100;   // DPI value can be set from 100 to 12000, with incremental value of 100
            csldrDpiCycleStage2.MinValueText = csldrDpiCycleStage2.Minimum.ToString();
            csldrDpiCycleStage2.MidValueText = "";
            csldrDpiCycleStage2.MaxValueText = csldrDpiCycleStage2.Maximum.ToString();
            csldrDpiCycleStage2.SetValueTextFontSize(fFontSize);
            csldrDpiCycleStage2.bAlwaysShowValueText = true;

            // DPI Cycle slider 3
            csldrDpiCycleStage3.Minimum = 100;
            csldrDpiCycleStage3.Maximum = 12000;
            csldrDpiCycleStage3.Step = 100;   // DPI value can be set from 100 to 12000, with incremental value of 100
            csldrDpiCycleStage3.MinValueText = csldrDpiCycleStage3.Minimum.ToString();
            csldrDpiCycleStage3.MidValueText = "";
            csldrDpiCycleStage3.MaxValueText = csldrDpiCycleStage3.Maximum.ToString();
            csldrDpiCycleStage3.SetValueTextFontSize(fFontSize);
            csldrDpiCycleStage3.bAlwaysShowValueText = true;

            // DPI Sniper slider
            csldrDPISniper.Minimum = 100;
            csldrDPISniper.Maximum = 12000;
            csldrDPISniper.Step = 100; // DPI value can be set from 100 to 12000, with incremental value of 100
            csldrDPISniper.MinValueText = csldrDPISniper.Minimum.ToString();
            csldrDPISniper.MidValueText = "";
            csldrDPISniper.MaxValueText = csldrDPISniper.Maximum.ToString();
            csldrDPISniper.SetValueTextFontSize(fFontSize);
            csldrDPISniper.bAlwaysShowValueText = true;

            //
            // === Polling Rate Dial ===
            //
            csldrPolling.Minimum = 0;
            // The polling dial works on indexes 0 to 3 rather than on rates.
            // PollingRateMapDialUIToActualRate turns an index into the rate shown and sent.
            csldrPolling.Maximum = 3;
            csldrPolling.Step = 1;
            csldrPolling.ModeOrLevel = 1;
            // All four labels come from the same mapping used for ValueText and for the device
            // write, so labels and sent values cannot disagree.
            csldrPolling.MinValueText = PollingRateMapDialUIToActualRate(0).ToString(); // 125Hz
            csldrPolling.LeftSideValueText = PollingRateMapDialUIToActualRate(1).ToString(); // 250Hz
            csldrPolling.RightSideValueText = PollingRateMapDialUIToActualRate(2).ToString();
            csldrPolling.MaxValueText = PollingRateMapDialUIToActualRate(3).ToString();
            csldrPolling.SetValueTextFontSize(fFontSize);
            csldrPolling.bAlwaysShowValueText = true;

            //
            // === Acceleration Dial ===
            //
            csldrAcceleration.Minimum = 0;
            // Acceleration is stored and sent as a raw level from 0 to 9. Level 0 is labelled with
            // the localized "off" string, and 9 is written literally.
            csldrAcceleration.Maximum = 9;
            csldrAcceleration.Step = 1;
            csldrAcceleration.MinValueText = MeltazoUtil.GetResourceString("resStrOff");
            csldrAcceleration.MidValueText = "";
            csldrAcceleration.MaxValueText = "9";
            csldrAcceleration.SetValueTextFontSize(fFontSize);
            csldrAcceleration.bAlwaysShowValueText = true;

            //
            // === Deceleration Dial ===
            //
            // same as acceleration!
            csldrDeceleration.Minimum = 0;
            csldrDeceleration.Maximum = 9;
            csldrDeceleration.Step = 1;
            // Deceleration uses the same 0 to 9 range and "off" label as acceleration.
            csldrDeceleration.MinValueText = MeltazoUtil.GetResourceString("resStrOff");
            csldrDeceleration.MidValueText = "";
            csldrDeceleration.MaxValueText = "9";
            csldrDeceleration.SetValueTextFontSize(fFontSize);
            csldrDeceleration.bAlwaysShowValueText = true;

            bUpdateUI = false;  // re-enable the events
        }

        /// <summary>
        /// Reads every setting from the device into the controls, one GetKeyboardMousePerformance
        /// call per setting. A failed read leaves that one control unchanged and does not stop the
        /// others.
        /// </summary>
        private void UpdateControls()
        {
            bUpdateUI = true;   // prevent events for our updates (i.e. no SetXXX() will be called programmatically)

            // update active dpi preset
            UpdateActiveDPIPreset();
            UpdateDPIPresetValue1();
            UpdateDPIPresetValue2();
            UpdateDPIPresetValue3();
            UpdateDPISniper();
            UpdateAcceleration();
            UpdateDeceleration();
            UpdatePollingRate();
            UpdateLiftOffDistance();
            UpdateAngleSnapping();
            bUpdateUI = false;  // re-enable the events
        }

        public override void AdjustWrapPanel()
        {
            Visibility visibility = mainWin.SideBarExtended.Visibility;
        }

        private void RestoreAutoSize(Grid AGrid)
        {
            if (AGrid.Visibility == Visibility.Visible)
            {
                AGrid.Width = 166;
            }
        }

        private void ExpandSize(Grid AGrid, double ANewSize)
        {
            if (AGrid.Visibility == Visibility.Visible)
            {
                AGrid.Width = ANewSize;
            }
        }

        #region Device APIs

        /// <summary>
        /// Used both as the device callback and directly by UpdateActiveDPIPreset. It checks only
        /// the button matching the preset index: 0, 1 or 2 map to stages 1, 2 and 3. Any other
        /// index leaves all three unchecked.
        /// </summary>
        public void UpdateDPIPresetUI(uint nValue)
        {
            bUpdateUI = true;
            btnDpiCycleStage1.IsChecked = (nValue == (uint)0) ? true : false;
            btnDpiCycleStage2.IsChecked = (nValue == (uint)1) ? true : false;
            btnDpiCycleStage3.IsChecked = (nValue == (uint)2) ? true : false;
            ActivateDPICycleUI((int)nValue);
            // Sets the flag false unconditionally rather than restoring it. Callers that need it
            // kept true save and restore it around this call.
            bUpdateUI = false;
        }

        /// <summary>
        /// Reads the active preset index from the device and shows it via UpdateDPIPresetUI.
        /// </summary>
        public void UpdateActiveDPIPreset()
        {
            // Each Update method saves the flag and restores it on exit instead of clearing it.
            // Inside UpdateControls it stays true for the whole batch; when one method is called
            // alone, it returns to whatever the caller had.
            bool bTemp = bUpdateUI;
            bUpdateUI = true;
            if (hidCtrl != null)
            {
                UInt32 dwData = 0;

                // If the read fails, no UI changes. dwData stays 0 and is not used.
                if (hidCtrl.GetKeyboardMousePerformance(CTHIDRpALibrary.GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetPerformanceActiveDpiPreset, ref dwData) == true)
                {
                    UpdateDPIPresetUI(dwData);
                }
            }
            bUpdateUI = bTemp;
        }

        private void UpdateDPIPresetValue1()
        {
            bool bTemp = bUpdateUI;
            bUpdateUI = true;
            if (hidCtrl != null)
            {
                UInt32 dwData = 0;

                if (hidCtrl.GetKeyboardMousePerformance(CTHIDRpALibrary.GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetPerformanceParamOfDpiPreset1, ref dwData) == true)
                {
                    // The device value is written to Value as a DPI number, e.g. 1600, and also to
                    // ValueText, so the label is right even though ValueChanged returns early
                    // while bUpdateUI is set.
                    csldrDpiCycleStage1.Value = (int)dwData;
                    csldrDpiCycleStage1.ValueText = dwData.ToString();
                }
            }
            bUpdateUI = bTemp;
        }

        private void UpdateDPIPresetValue2()
        {
            bool bTemp = bUpdateUI;
            bUpdateUI = true;
            if (hidCtrl != null)
            {
                UInt32 dwData = 0;

                if (hidCtrl.GetKeyboardMousePerformance(CTHIDRpALibrary.GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetPerformanceParamOfDpiPreset2, ref dwData) == true)
                {
                    csldrDpiCycleStage2.Value = (int)dwData;
                    csldrDpiCycleStage2.ValueText = dwData.ToString();
                }
            }
            bUpdateUI = bTemp;
        }

        private void UpdateDPIPresetValue3()
        {
            bool bTemp = bUpdateUI;
            bUpdateUI = true;
            if (hidCtrl != null)
            {
                UInt32 dwData = 0;

                if (hidCtrl.GetKeyboardMousePerformance(CTHIDRpALibrary.GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetPerformanceParamOfDpiPreset3, ref dwData) == true)
                {
                    csldrDpiCycleStage3.Value = (int)dwData;
                    csldrDpiCycleStage3.ValueText = dwData.ToString();
                }
            }
            bUpdateUI = bTemp;
        }

        private void UpdateDPISniper()
        {
            bool bTemp = bUpdateUI;
            bUpdateUI = true;
            if (hidCtrl != null)
            {
                UInt32 dwData = 0;

                if (hidCtrl.GetKeyboardMousePerformance(CTHIDRpALibrary.GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetPerformanceParamOfDpiSniper, ref dwData) == true)
                {
                    csldrDPISniper.Value = (int)dwData;
                    csldrDPISniper.ValueText = dwData.ToString();
                }
            }
            bUpdateUI = bTemp;
        }


        public void UpdateAcceleration()
        {
            bool bTemp = bUpdateUI;
            bUpdateUI = true;
            if (hidCtrl != null)
            {
                UInt32 dwData = 0;

                if (hidCtrl.GetKeyboardMousePerformance(CTHIDRpALibrary.GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetPerformanceParamOfAcceleration, ref dwData) == true)
                {
                    // The device level, 0 to 9, goes straight into the slider with no mapping.
                    csldrAcceleration.Value = (int)dwData;
                    csldrAcceleration.ValueText = dwData.ToString();
                }
            }
            bUpdateUI = bTemp;
        }

        public void UpdateDeceleration()
        {
            bool bTemp = bUpdateUI;
            bUpdateUI = true;
            if (hidCtrl != null)
            {
                UInt32 dwData = 0;

                if (hidCtrl.GetKeyboardMousePerformance(CTHIDRpALibrary.GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetPerformanceParamOfDeceleration, ref dwData) == true)
                {
                    csldrDeceleration.Value = (int)dwData;
                    csldrDeceleration.ValueText = dwData.ToString();
                }
            }
            bUpdateUI = bTemp;
        }

        public void UpdatePollingRate()
        {
            bool bTemp = bUpdateUI;
            bUpdateUI = true;
            if (hidCtrl != null)
            {
                UInt32 dwData = 0;

                if (hidCtrl.GetKeyboardMousePerformance(CTHIDRpALibrary.GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetPerformanceParamOfPollingRate, ref dwData) == true)
                {
                    // The raw rate is turned into a dial index, but the label keeps the raw rate.
                    // For example, 1000 gives dial 3 with text "1000", while 300 gives dial 2 with
                    // text "300".
                    csldrPolling.Value = PollingRateMapActualRateToDialUI(dwData);
                    csldrPolling.ValueText = dwData.ToString();
                }
            }
            bUpdateUI = bTemp;
        }

        /// <summary>
        /// Lift-off distance is read as millimetres. Only 2 and 3 have buttons.
        /// </summary>
        public void UpdateLiftOffDistance()
        {
            bool bTemp = bUpdateUI;
            bUpdateUI = true;
            if (hidCtrl != null)
            {
                UInt32 dwData = 0;

                if (hidCtrl.GetKeyboardMousePerformance(CTHIDRpALibrary.GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetPerformanceParamOfLiftOffDistance, ref dwData) == true)
                {
                    // A reported value other than 2 or 3 leaves both lift-off buttons unchecked.
                    btnLiftOff2mm.IsChecked = (dwData == (uint)2) ? true : false;
                    btnLiftOff3mm.IsChecked = (dwData == (uint)3) ? true : false;
                }
            }
            bUpdateUI = bTemp;
        }

        public void UpdateAngleSnapping()
        {
            bool bTemp = bUpdateUI;
            bUpdateUI = true;
            if (hidCtrl != null)
            {
                UInt32 dwData = 0;

                if (hidCtrl.GetKeyboardMousePerformance(CTHIDRpALibrary.GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetPerformanceParamOfAngleSnapping, ref dwData) == true)
                {
                    // Only the exact value 0x80 counts as on; any other value shows the box
                    // unchecked. The label then follows with the localized on or off string.
                    ckboxAngleSnapping.IsChecked = (dwData == (uint)0x80) ? true : false;
                    ckboxAngleSnapping.Content = ckboxAngleSnapping.IsChecked == true ? MeltazoUtil.GetResourceString("resStrOn") : MeltazoUtil.GetResourceString("resStrOff");
                }
            }
            bUpdateUI = bTemp;
        }

        private void ActivateDPICycleUI(int nNewValue)
        {
        }

        /// <summary>
        /// Sends the preset index, 0 to 2 from the stage buttons, as the active DPI preset.
        /// </summary>
        private void SetActiveDPIPreset(int nNewValue)
        {
            if (hidCtrl != null)
            {
                hidCtrl.SetKeyboardMousePerformance(CTHIDRpALibrary.SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetPerformanceActiveDpiPreset, (uint)nNewValue);
            }
        }

        /// <summary>
        /// Turns the preset index into the matching device message and sends the DPI value.
        /// </summary>
        private void SetDPIPresetParam(int nPreset, UInt32 dwData1)
        {
            if (hidCtrl != null)
            {
                CTHIDRpALibrary.SETGENERALCONTROL_Msg dwIndex = CTHIDRpALibrary.SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_Unknown;
                // Indexes 0, 1 and 2 select presets 1, 2 and 3. Any other index leaves dwIndex at
                // Unknown.
                switch (nPreset)
                {
                    case 0:
                        dwIndex = CTHIDRpALibrary.SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetPerformanceParamOfDpiPreset1;
                        break;
                    case 1:
                        dwIndex = CTHIDRpALibrary.SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetPerformanceParamOfDpiPreset2;
                        break;
                    case 2:
                        dwIndex = CTHIDRpALibrary.SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetPerformanceParamOfDpiPreset3;
                        break;
                }
                // An index with no matching message sends nothing, so out-of-range presets are
                // ignored without error.
                if (dwIndex != CTHIDRpALibrary.SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_Unknown)
                {
                    hidCtrl.SetKeyboardMousePerformance(dwIndex, dwData1);
                }
            }
        }

        private void SetAcceleration(uint nNewValue)
        {
            if (hidCtrl != null)
            {
                hidCtrl.SetKeyboardMousePerformance(CTHIDRpALibrary.SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetPerformanceParamOfAcceleration, (uint)nNewValue);
            }
        }

        private void SetDeceleration(uint nNewValue)
        {
            if (hidCtrl != null)
            {
                hidCtrl.SetKeyboardMousePerformance(CTHIDRpALibrary.SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetPerformanceParamOfDeceleration, (uint)nNewValue);
            }
        }

        /// <summary>
        /// Expects the rate itself, e.g. 500, not the dial index; the caller passes the parsed
        /// ValueText.
        /// </summary>
        private void SetPollingRate(uint nNewValue)
        {
            if (hidCtrl != null)
            {
                hidCtrl.SetKeyboardMousePerformance(CTHIDRpALibrary.SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetPerformanceParamOfPollingRate, (uint)nNewValue);
            }
        }

        /// <summary>
        /// Called only with 2 or 3 by the lift-off button handlers.
        /// </summary>
        private void SetLiftOffDistance(uint nNewValue)
        {
            if (hidCtrl != null)
            {
                hidCtrl.SetKeyboardMousePerformance(CTHIDRpALibrary.SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetPerformanceParamOfLiftOffDistance, (uint)nNewValue);
            }
        }

        /// <summary>
        /// Called with 0x80 for on or 0 for off, the same values UpdateAngleSnapping checks for.
        /// </summary>
        private void SetAngleSnapping(uint nNewValue)
        {
            if (hidCtrl != null)
            {
                hidCtrl.SetKeyboardMousePerformance(CTHIDRpALibrary.SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetPerformanceParamOfAngleSnapping, (uint)nNewValue);
            }
        }

        /// <summary>
        /// Receives the sniper DPI parsed from the slider text, within the 100 to 12000 slider
        /// range.
        /// </summary>
        private void SetDPISniper(UInt32 nNewValue)
        {
            if (hidCtrl != null)
            {
                hidCtrl.SetKeyboardMousePerformance(CTHIDRpALibrary.SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetPerformanceParamOfDpiSniper, (uint)nNewValue);
            }
        }
        #endregion


        #region DPICycle Events

        // btnDpiCycle
        private void DpiCycleStage1_Click(object sender, RoutedEventArgs e)
        {
            // The stage buttons send on every click with no bPageReady or bUpdateUI check, because
            // only user clicks raise Click.
            SetActiveDPIPreset(0);
        }
        private void DpiCycleStage2_Click(object sender, RoutedEventArgs e)
        {
            SetActiveDPIPreset(1);
        }

        private void DpiCycleStage3_Click(object sender, RoutedEventArgs e)
        {
            SetActiveDPIPreset(2);
        }

        private void DpiCycleStage1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            // The label is updated before the guard, so it follows the slider during device
            // updates too. That keeps ValueText a plain decimal number for the later parse.
            csldrDpiCycleStage1.ValueText = csldrDpiCycleStage1.Value.ToString();

            // Returns early before initialization and during programmatic updates, so device reads
            // never start UI-side DPI work.
            if (!bPageReady
                || bUpdateUI)
            {
                return;
            }

            ActivateDPICycleUI(0);
        }
        /// <summary>
        /// Runs when the user finishes moving the slider, so the device gets one write per drag
        /// instead of one per step.
        /// </summary>
        private void DpiCycleStage1_ValueChangeCompleted(object sender, EventArgs e)
        {
            Util.PrintDebug("***** DpiCycleStage1_ValueChangeCompleted, bUpdateUI=" + bUpdateUI.ToString() + ", bPageReady=" + bPageReady.ToString());

            if (!bPageReady
                || bUpdateUI)
            {
                return;
            }

            // Parses the text kept in step by ValueChanged. For example, a slider stopped at 3200
            // sends 3200 to preset 1.
            UInt32 nNewValue = Convert.ToUInt32(csldrDpiCycleStage1.ValueText);
            SetDPIPresetParam(0, nNewValue);
        }

        private void DpiCycleStage2_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            csldrDpiCycleStage2.ValueText = csldrDpiCycleStage2.Value.ToString();

            if (!bPageReady
                || bUpdateUI)
            {
                return;
            }

            ActivateDPICycleUI(1);
        }
        private void DpiCycleStage2_ValueChangeCompleted(object sender, EventArgs e)
        {
            Util.PrintDebug("***** DpiCycleStage2_ValueChangeCompleted, bUpdateUI=" + bUpdateUI.ToString() + ", bPageReady=" + bPageReady.ToString());

            if (!bPageReady
                || bUpdateUI)
            {
                return;
            }

            UInt32 nNewValue = Convert.ToUInt32(csldrDpiCycleStage2.ValueText);
            SetDPIPresetParam(1, nNewValue);
        }


        private void DpiCycleStage3_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            csldrDpiCycleStage3.ValueText = csldrDpiCycleStage3.Value.ToString();

            if (!bPageReady
                || bUpdateUI)
            {
                return;
            }

            ActivateDPICycleUI(2);
        }
        private void DpiCycleStage3_ValueChangeCompleted(object sender, EventArgs e)
        {
            Util.PrintDebug("***** DpiCycleStage3_ValueChangeCompleted, bUpdateUI=" + bUpdateUI.ToString() + ", bPageReady=" + bPageReady.ToString());

            if (!bPageReady
                || bUpdateUI)
            {
                return;
            }

            UInt32 nNewValue = Convert.ToUInt32(csldrDpiCycleStage3.ValueText);
            SetDPIPresetParam(2, nNewValue);
        }
        #endregion

        #region DPI Sniper Events

        /// <summary>
        /// Only refreshes the label. The device write waits until the drag completes.
        /// </summary>
        private void csldrDPISniper_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            csldrDPISniper.ValueText = csldrDPISniper.Value.ToString();

            if (!bPageReady
                || bUpdateUI)
            {
                return;
            }
        }

        private void csldrDPISniper_ValueChangeCompleted(object sender, EventArgs e)
        {
            Util.PrintDebug("***** csldrDPISniper_ValueChangeCompleted, bUpdateUI=" + bUpdateUI.ToString() + ", bPageReady=" + bPageReady.ToString());

            if (!bPageReady
                || bUpdateUI)
            {
                return;
            }

            // The parsed text is the sniper DPI shown on the label, e.g. "800" sends 800.
            UInt32 nNewValue = Convert.ToUInt32(csldrDPISniper.ValueText);
            SetDPISniper(nNewValue);
        }
        #endregion

        #region Polling Rate Events
        private void csldrPolling_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            // The label shows the rate, not the index: dial 2 shows "500".
            csldrPolling.ValueText = PollingRateMapDialUIToActualRate(csldrPolling.Value).ToString();

            if (!bPageReady
                || bUpdateUI)
            {
                return;
            }
        }

        private void csldrPolling_ValueChangeCompleted(object sender, EventArgs e)
        {
            Util.PrintDebug("***** csldrPolling_ValueChangeCompleted, bUpdateUI=" + bUpdateUI.ToString() + ", bPageReady=" + bPageReady.ToString());

            if (!bPageReady
                || bUpdateUI)
            {
                return;
            }

            // Because ValueText holds the mapped rate, the device gets 125, 250, 500 or 1000
            // rather than 0 to 3.
            UInt32 nNewValue = Convert.ToUInt32(csldrPolling.ValueText);
            SetPollingRate(nNewValue);
        }

        /// <summary>
        /// Maps dial index to rate: 0 to 125, 1 to 250, 2 to 500, 3 to 1000. Any other index falls
        /// through and returns 0.
        /// </summary>
        private UInt32 PollingRateMapDialUIToActualRate(int nUIValue)
        {
            // dial -> HID report
            UInt32 nActualValue = 0;
            switch (nUIValue)
            {
                case 0: nActualValue = 125; break;
                case 1: nActualValue = 250; break;
                case 2: nActualValue = 500; break;
                case 3: nActualValue = 1000; break;
            }
            return (nActualValue);
        }

        /// <summary>
        /// Each rate goes to the lowest dial step whose rate is at least that high, so 300 gives 2
        /// and 0 gives 0. Anything above 500, e.g. 2000, gives the top index 3.
        /// </summary>
        private int PollingRateMapActualRateToDialUI(UInt32 nActualRate)
        {
            // HID report -> dial
            int nUIValue = 0;
            if (nActualRate <= 125) { nUIValue = 0; }
            else if (nActualRate <= 250) { nUIValue = 1; }
            else if (nActualRate <= 500) { nUIValue = 2; }
            else { nUIValue = 3; }
            return (nUIValue);
        }
        #endregion

        #region Acceleration/Deceleration Events
        /// <summary>
        /// Keeps the level label in step with the slider, with no device write until the drag
        /// completes.
        /// </summary>
        private void csldrAcceleration_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            csldrAcceleration.ValueText = csldrAcceleration.Value.ToString();

            if (!bPageReady
                || bUpdateUI)
            {
                return;
            }
        }

        private void csldrAcceleration_ValueChangeCompleted(object sender, EventArgs e)
        {
            Util.PrintDebug("***** csldrAcceleration_ValueChangeCompleted, bUpdateUI=" + bUpdateUI.ToString() + ", bPageReady=" + bPageReady.ToString());

            if (!bPageReady
                || bUpdateUI)
            {
                return;
            }

            // The text is the plain level 0 to 9, so the value sent matches the slider position.
            UInt32 nNewValue = Convert.ToUInt32(csldrAcceleration.ValueText);
            SetAcceleration(nNewValue);
        }


        private void csldrDeceleration_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            csldrDeceleration.ValueText = csldrDeceleration.Value.ToString();

            if (!bPageReady
                || bUpdateUI)
            {
                return;
            }
        }

        private void csldrDeceleration_ValueChangeCompleted(object sender, EventArgs e)
        {
            Util.PrintDebug("***** csldrDeceleration_ValueChangeCompleted, bUpdateUI=" + bUpdateUI.ToString() + ", bPageReady=" + bPageReady.ToString());

            if (!bPageReady
                || bUpdateUI)
            {
                return;
            }

            // Sends the deceleration level 0 to 9 exactly as shown on the label.
            UInt32 nNewValue = Convert.ToUInt32(csldrDeceleration.ValueText);
            SetDeceleration(nNewValue);
        }
        #endregion

        #region Lift-Off Distance & Angle-Snapping Events

        // btnLiftOffMode
        private void LiftOff2mm_Click(object sender, RoutedEventArgs e)
        {
            // Both lift-off buttons send their fixed distance on every click with no flag checks.
            SetLiftOffDistance(2);
        }
        private void LiftOff3mm_Click(object sender, RoutedEventArgs e)
        {
            SetLiftOffDistance(3);
        }

        // ckboxAngleSnapping
        private void ckboxAngleSnapping_Click(object sender, RoutedEventArgs e)
        {
            // By the time Click runs, IsChecked already holds the new state. That state is sent as
            // 0x80 or 0, and the label is then updated to the localized on or off text.
            SetAngleSnapping(ckboxAngleSnapping.IsChecked == true ? (uint)0x80 : (uint)0);
            ckboxAngleSnapping.Content = ckboxAngleSnapping.IsChecked == true ? MeltazoUtil.GetResourceString("resStrOn") : MeltazoUtil.GetResourceString("resStrOff");
        }

        #endregion
    }
}

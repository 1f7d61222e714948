/*
 * Shows three sliders: keyboard repeat delay, repeat rate and device polling rate. It reads their
 * current values on load and writes a new value when a drag finishes. Delay and rate go to Windows
 * through SystemParametersInfo, and polling rate goes to the device through HIDControl. bUpdateUI
 * marks slider changes made by code so the ValueChangeCompleted handlers skip them, and bPageReady
 * keeps those handlers idle until InitializePage has run. A test text box lets the user try the
 * settings, and its alignment serves as the flag for prompt versus typing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using GoogleAnalytics;
using System.Runtime.InteropServices;
using Microsoft.Win32;

using static CTHIDRpALibrary;

namespace Meltazo
{
    /// <summary>
    /// Interaction logic for KeyboardPerformanceMenuPage.xaml
    /// </summary>
    public partial class KeyboardPerformanceMenuPage : MeltazoPage
    {
        /// <summary>
        /// SystemParametersInfo action codes for setting the keyboard repeat delay (0–3) and the
        /// repeat speed (0–31).
        /// </summary>
        private const uint SPI_SETKEYBOARDDELAY = 0x0017;
        private const uint SPI_SETKEYBOARDSPEED = 0x000B;

        private MainWindow mainWin;
        /// <summary>
        /// Set by InitializePage; until then the completion handlers ignore slider changes.
        /// </summary>
        private Boolean bPageReady = false;
        /// <summary>
        /// True while code, not the user, moves sliders, so that showing a value read from Windows
        /// or the device does not write it back.
        /// </summary>
        private Boolean bUpdateUI = false;
        /// <summary>
        /// Makes the next Loaded event run InitializePage; it is cleared once that happens.
        /// </summary>
        private Boolean bFirstLaunch = true;
        private HIDControl hidCtrl;

        public KeyboardPerformanceMenuPage(MainWindow mainWinTemp, HIDControl hidCtrlTemp)
        {
            InitializeComponent();

            // global mainwin and related info
            mainWin = mainWinTemp;
            hidCtrl = hidCtrlTemp;

            // title and labels
            lblTitle.Content = lblTitle.Content.ToString().ToUpper();
            txtRepeatDelay.Text = txtRepeatDelay.Text.ToUpper();
            txtRepeatRate.Text = txtRepeatRate.Text.ToUpper();
            txtPolling.Text = txtPolling.Text.ToUpper();
        }

        public override void ResetPage(Boolean AUpdateNow)
        {
            // True initializes at once and clears bFirstLaunch so the next Loaded skips it; false
            // only re-arms the page so the next Loaded event initializes it.
            if (AUpdateNow)
            {
                bFirstLaunch = false;
                InitializePage();
            } 
            else
                bFirstLaunch = true;
        }

        /// <summary>
        /// Rereads delay and rate from Windows and restores the test box prompt; the polling rate
        /// is not reread here.
        /// </summary>
        public void ForceUpdatePageUI()
        {
            Util.PrintDebug("KeyboardPerformanceMenuPage:ForceUpdatePageUI()");
            bUpdateUI = true;

            UpdateRepeatDelay();
            UpdateRepeatRate();
            InitTBoxRepeatDelayNRatetest();

            bUpdateUI = false;
        }

        #region EventHandling

        private void KeyboardPerformanceMenuPg_Initialized(object sender, EventArgs e)
        {
        }

        private void KeyboardPerformanceMenuPg_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Analytics failures are swallowed so they cannot stop the initialization below.
                CTGA.SendView("Performance");
            }
            catch { }

            if (bFirstLaunch)
            {
                bFirstLaunch = false;
                InitializePage();
            }
        }

        private void KeyboardPerformanceMenuPg_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        public override void UnloadPage()
        {
            Util.PrintDebug("KeyboardPerformanceMenuPg UnloadPage!");
        }
        #endregion

        #region GeneralInitPageAndControls

        private void InitializePage()
        {
            // bUpdateUI stays true across all three steps, so the value changes they cause do not
            // reach Windows or the device.
            bUpdateUI = true;
            bPageReady = true;

            InitializeControls();
            UpdateControls();
            AdjustWrapPanel();

            bUpdateUI = false;
        }


        private void InitializeControls()
        {
            bUpdateUI = true;
            double fontSize = 18;

            // repeat delay slider
            csldrRepeatDelay.Minimum            = 0;
            // Dial 0 is the longest delay and 3 the shortest, the reverse of the Windows 0–3
            // scale; reading and writing both convert with 3 - value.
            csldrRepeatDelay.Maximum            = 3;
            csldrRepeatDelay.Step               = 1;
            csldrRepeatDelay.MinValueText       = MeltazoUtil.GetResourceString("resStrRepeatDelayLong");
            csldrRepeatDelay.MidValueText       = "";
            csldrRepeatDelay.MaxValueText       = MeltazoUtil.GetResourceString("resStrRepeatDelayShort");
            csldrRepeatDelay.SetValueTextFontSize(fontSize);
            csldrRepeatDelay.bAlwaysShowValueText = false;

            // repeat rate slider
            csldrRepeatRate.Minimum             = 0;
            // Matches the 0–31 range of the Windows repeat speed, so values pass through
            // unconverted.
            csldrRepeatRate.Maximum             = 31;
            csldrRepeatRate.Step                = 1;
            csldrRepeatRate.MinValueText        = MeltazoUtil.GetResourceString("resStrRepeatRateSlow");
            csldrRepeatRate.MidValueText        = "";
            csldrRepeatRate.MaxValueText        = MeltazoUtil.GetResourceString("resStrRepeatRateFast");
            csldrRepeatRate.SetValueTextFontSize(fontSize);
            csldrRepeatRate.bAlwaysShowValueText = false;

            InitTBoxRepeatDelayNRatetest();

            // respond speed slider
            csldrPolling.Minimum                = 0;
            csldrPolling.Maximum                = 3;
            csldrPolling.Step                   = 1;
            csldrPolling.ModeOrLevel            = 1;
            // Labels come from the same mapping the handlers use, giving 125, 250, 500 and 1000 at
            // dial positions 0 to 3.
            csldrPolling.MinValueText           = PollingRateMapDialUIToActualRate(0).ToString();
            csldrPolling.LeftSideValueText      = PollingRateMapDialUIToActualRate(1).ToString();
            csldrPolling.RightSideValueText     = PollingRateMapDialUIToActualRate(2).ToString();
            csldrPolling.MaxValueText           = PollingRateMapDialUIToActualRate(3).ToString();
            csldrPolling.SetValueTextFontSize(fontSize);
            csldrPolling.bAlwaysShowValueText   = true;

            bUpdateUI = false;
        }

        private void UpdateControls()
        {
            bUpdateUI = true;

            UpdateRepeatDelay();
            UpdateRepeatRate();
            UpdatePollingRate();

            bUpdateUI = false;
        }

        #endregion

        public override void AdjustWrapPanel()
        {
            Visibility vis = mainWin.SideBarExtended.Visibility;
        }

        private void RestoreAutoSize(Grid AGrid)
        {
            // Hidden grids keep their width; a visible one is reset to 166.
            if (AGrid.Visibility == Visibility.Visible)
                AGrid.Width = 166;
        }

        private void ExpandSize(Grid AGrid, double ANewSize)
        {
            if (AGrid.Visibility == Visibility.Visible)
                AGrid.Width = ANewSize;
        }

        #region RepeatDelay
        public void UpdateRepeatDelay()
        {
            // Saves the caller's flag and restores it afterwards, so a call nested in
            // UpdateControls leaves bUpdateUI true for the remaining steps.
            Boolean isUpdatingUI = bUpdateUI;
            bUpdateUI = true;

            // Inverts the system delay for the dial: a Windows delay of 1 shows as 2.
            csldrRepeatDelay.Value      = 3 - SystemInformation.KeyboardDelay;
            csldrRepeatDelay.ValueText  = "";

            bUpdateUI = isUpdatingUI;
        }
        #endregion

        #region RepeatRate
        public void UpdateRepeatRate()
        {
            Boolean isUpdatingUI = bUpdateUI;
            bUpdateUI = true;

            csldrRepeatRate.Value       = SystemInformation.KeyboardSpeed;
            csldrRepeatRate.ValueText   = "";

            bUpdateUI = isUpdatingUI;
        }
        #endregion

        #region Polling
        public void UpdatePollingRate()
        {
            Boolean isUpdatingUI = bUpdateUI;
            bUpdateUI = true;
            if (hidCtrl != null)
            {
                UInt32 nTemp = 0;
                // If the device query fails, the slider keeps its previous value.
                if (hidCtrl.GetKeyboardMousePerformance(GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetPerformanceParamOfPollingRate, ref nTemp))
                {
                    // The dial shows the nearest step at or above the reported rate, while
                    // ValueText shows the raw number that was reported.
                    csldrPolling.Value       = PollingRateMapActualRateToDialUI(nTemp);
                    csldrPolling.ValueText   = nTemp.ToString();
                }
            }
            bUpdateUI = isUpdatingUI;
        }
        #endregion

        #region DefaultSettings

        /// <summary>
        /// Writes delay 1 and speed 31 straight to Windows. The sliders show them only after
        /// UpdateRepeatDelay, UpdateRepeatRate or ForceUpdatePageUI rereads the system values.
        /// </summary>
        public static void RestoreRepeatDelayAndRate()
        {
            KeyboardPerformanceMenuPage.SetRepeatDelay(1);
            KeyboardPerformanceMenuPage.SetRepeatRate(31);
        }

        #endregion

        #region DllImport

        /// <summary>
        /// uiParam carries the new value; fWinIni 3 combines SPIF_UPDATEINIFILE and
        /// SPIF_SENDCHANGE, so the setting is saved to the user profile and the change is
        /// broadcast.
        /// </summary>
        [DllImport("user32", EntryPoint = "SystemParametersInfo", CharSet = CharSet.Auto)]
        private static extern bool SystemParametersInfo(
            uint uiAction,
            uint uiParam,
            int lpvParam,
            uint fWinIni);

        /// <summary>
        /// Clamps values above 3 down to 3, the longest delay, before passing them to Windows.
        /// </summary>
        private static void SetRepeatDelay(UInt32 nNewValue)
        {
            if (nNewValue < 0)
                nNewValue = 0;
            else if (nNewValue > 3)
                nNewValue = 3;
            SystemParametersInfo(SPI_SETKEYBOARDDELAY, nNewValue, 0, 3);
        }

        /// <summary>
        /// Clamps values above 31 down to 31, the fastest rate.
        /// </summary>
        private static void SetRepeatRate(UInt32 nNewValue)
        {
            if (nNewValue < 0)
                nNewValue = 0;
            else if (nNewValue > 31)
                nNewValue = 31;
            SystemParametersInfo(SPI_SETKEYBOARDSPEED, nNewValue, 0, 3);
        }

        private void SetPollingRate(UInt32 nNewValue)
        {
            // Without a HID connection the new rate is dropped.
            if (hidCtrl != null)
                hidCtrl.SetKeyboardMousePerformance(SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetPerformanceParamOfPollingRate, nNewValue);
        }
        #endregion
        #region Menu

        private void csldrPolling_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            // ValueText holds the rate in Hz, for example "500" for dial 2. ValueChangeCompleted
            // parses this text back, so it must stay numeric.
            csldrPolling.ValueText      = PollingRateMapDialUIToActualRate(csldrPolling.Value).ToString();
            
            if (!bPageReady || bUpdateUI)
                return;
        }

        private void csldrPolling_ValueChangeCompleted(object sender, EventArgs e)
        {
            Util.PrintDebug("***** csldrPolling_ValueChangeCompleted, bUpdateUI=" + bUpdateUI.ToString() + ", bPageReady=" + bPageReady.ToString());

            if (!bPageReady || bUpdateUI)
                return;

            // Sends the rate in Hz, not the dial index: dial 3 gives ValueText "1000" and so sends
            // 1000.
            UInt32 newRespondSpeed = Convert.ToUInt32(csldrPolling.ValueText);
            SetPollingRate(newRespondSpeed);
        }

        // 0 -> 125, 1 -> 250, 2 -> 500, 3 -> 1000
        private UInt32 PollingRateMapDialUIToActualRate(int nUIValue)
        {
            // Any dial value outside 0–3 matches no case and returns 0.
            UInt32 nRet = 0;
            switch (nUIValue)
            {
                case 0:
                    nRet = 125;
                    break;
                case 1:
                    nRet = 250;
                    break;
                case 2:
                    nRet = 500;
                    break;
                case 3:
                    nRet = 1000;
                    break;
            }
            return nRet;
        }

        // 125 -> 0, 250 -> 1, 500 -> 2, 1000 -> 3
        private int PollingRateMapActualRateToDialUI(UInt32 nActualRate)
        {
            int nRet = 0;
            // Each range rounds up to the next step, so a reported 300 becomes dial 2 (500) and
            // anything above 500 becomes dial 3.
            if (nActualRate <= 125)
                nRet = 0;
            else if (nActualRate <= 250)
                nRet = 1;
            else if (nActualRate <= 500)
                nRet = 2;
            else
                nRet = 3;
            return nRet;
        }

        private void csldrRepeatDelay_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            // The text shown is the dial index, not the Windows delay value.
            csldrRepeatDelay.ValueText  = csldrRepeatDelay.Value.ToString();

            if (!bPageReady || bUpdateUI)
                return;
        }

        private void csldrRepeatDelay_ValueChangeCompleted(object sender, EventArgs e)
        {
            Util.PrintDebug("***** csldrRepeatDelay_ValueChangeCompleted, bUpdateUI=" + bUpdateUI.ToString() + ", bPageReady=" + bPageReady.ToString());

            if (!bPageReady || bUpdateUI)
                return;

            // A left-aligned box means the user was typing a test, so the box goes back to its
            // prompt.
            if (tboxRepeatDelayNRatetest.HorizontalContentAlignment == System.Windows.HorizontalAlignment.Left)
                InitTBoxRepeatDelayNRatetest();

            // Value holds the dial index here.
            UInt32 nDelay = Convert.ToUInt32(csldrRepeatDelay.Value);

            // Converts back to the Windows scale: dial 3 writes delay 0 and dial 0 writes delay 3.
            SetRepeatDelay(3 - nDelay);
        }

        private void csldrRepeatRate_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            csldrRepeatRate.ValueText   = csldrRepeatRate.Value.ToString();

            if (!bPageReady || bUpdateUI)
                return;
        }

        private void csldrRepeatRate_ValueChangeCompleted(object sender, EventArgs e)
        {
            Util.PrintDebug("***** csldrRepeatRate_ValueChangeCompleted, bUpdateUI=" + bUpdateUI.ToString() + ", bPageReady=" + bPageReady.ToString());

            if (!bPageReady || bUpdateUI)
                return;

            if (tboxRepeatDelayNRatetest.HorizontalContentAlignment == System.Windows.HorizontalAlignment.Left)
                InitTBoxRepeatDelayNRatetest();

            UInt32 nRate = Convert.ToUInt32(csldrRepeatRate.Value);

            // Dial and Windows speed share the 0–31 scale, so no conversion is needed.
            SetRepeatRate(nRate);
        }

        /// <summary>
        /// Centered alignment marks the prompt state that the click handler and the completion
        /// handlers test for.
        /// </summary>
        private void InitTBoxRepeatDelayNRatetest()
        {
            tboxRepeatDelayNRatetest.Text = MeltazoUtil.GetResourceString("resStrRepeatDelayNRateTest");
            tboxRepeatDelayNRatetest.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
        }

        private void tboxRepeatDelayNRatetest_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The first click clears the prompt and left-aligns the box for typing; later clicks
            // leave the typed text alone.
            if (tboxRepeatDelayNRatetest.HorizontalContentAlignment != System.Windows.HorizontalAlignment.Left)
            {
                tboxRepeatDelayNRatetest.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
                tboxRepeatDelayNRatetest.Text = "";
            }
        }

        #endregion
    }
}

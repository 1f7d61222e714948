/*
 * Shows the shortcut toggle on this page and keeps it in step with the hotkey state held by the
 * main window. On the first Loaded event, or on ResetPage(true), the page first initializes its
 * controls: the shortcut grid is shown only when the main window returns a hotkey info object. It
 * then updates the toggle's checked state and its On/Off text from that object. A hotkey
 * status-changed event refreshes the toggle, and clicking the toggle writes the new state back and
 * has the main window rebuild its hotkey object. The voice-control grid is collapsed during
 * initialization, so its update step does nothing.
 */
using System.Windows;
using System.Windows.Controls;

namespace Meltazo
{
    /// <summary>
    /// AccessMenuPage.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AccessMenuPage : MeltazoPage
    {
        MeltazoControl MalCtrl;
        CTAudioLibrary AudioLibrary;
        /// <summary>
        /// True until the page has been initialized; Loaded initializes only while this is set, and
        /// ResetPage(false) sets it again so the next Loaded rebuilds the page.
        /// </summary>
        bool bFirstLaunch = true;
        /// <summary>
        /// Raised for the length of each initialize or update pass.
        /// </summary>
        bool bUpdateUI;

        MainWindow mainWin;
        /// <summary>
        /// Hotkey info fetched from the main window; null means no shortcut is offered and the
        /// shortcut grid stays collapsed.
        /// </summary>
        HotKeyInfo hkeyInfoScout = null;

        public AccessMenuPage(MeltazoControl ACtrl, CTAudioLibrary AudioLib, MainWindow mainWinTemp)
        {
            InitializeComponent();

            MalCtrl = ACtrl;
            AudioLibrary = AudioLib;
            mainWin = mainWinTemp;

            // Subscribed in the constructor rather than on Loaded, so status changes reach the
            // page even while it is not shown; UnloadPage detaches it.
            HotKeyMgr.HotKeyStatusChanged += OnHotKeyStatusChanged;
        }//AccessMenuPage

        private void AccessMenuPg_Loaded(object sender, RoutedEventArgs e)
        {
            if (bFirstLaunch)
            {
                bFirstLaunch = false;
                InitializePage();
            }
        }//AccessMenuPg_Loaded

        private void AccessMenuPg_Unloaded(object sender, RoutedEventArgs e)
        {
        }//AccessMenuPg_Unloaded

        /// <summary>
        /// With AUpdateNow true the page is rebuilt at once; otherwise the rebuild is deferred to
        /// the next Loaded event by setting bFirstLaunch again.
        /// </summary>
        public override void ResetPage(bool AUpdateNow)
        {
            if(AUpdateNow)
            {
                bFirstLaunch = false;
                InitializePage();
            }
            else
            {
                bFirstLaunch = true;
            }
        }//ResetPage

        ////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        ////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        ////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        ////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        private void InitializePage()
        {
            // Initialization must come first because it sets the grid visibility that the update
            // steps check before they touch their buttons.
            InitializeControls();
            UpdateControls();
        }//InitializePage

        private void InitializeControls()
        {
            bUpdateUI = true;
            InitializeShortcut();
            InitializeVoiceControl();
            bUpdateUI = false;
        }//InitializeControl

        private void UpdateControls()
        {
            bUpdateUI = true;
            UpdateShortcut();
            UpdateVoiceControl();
            bUpdateUI = false;
        }//UpdateControls

        private void InitializeShortcut()
        {
            // Cached so that the update step and the click handler can use the same object without
            // asking the main window again.
            hkeyInfoScout = mainWin.GetHotkeyInfoScout();

            bool bShow = false;

            if (hkeyInfoScout != null)
            {
                bShow = true;
            }

            gridShortcut.Visibility = bShow ? Visibility.Visible : Visibility.Collapsed;
        }

        private void UpdateShortcut()
        {
            // Visibility works as the null guard here, since InitializeShortcut makes the grid
            // visible only when hkeyInfoScout was non-null.
            if (gridShortcut.Visibility == Visibility.Visible)
            {
                btnShortcut.IsChecked = hkeyInfoScout.IsEnabled;
                // Example: IsEnabled true checks the button and sets its content to the "resStrOn"
                // resource string, while false gives "resStrOff".
                string checkContent = btnShortcut.IsChecked == true ? MeltazoUtil.GetResourceString("resStrOn") : MeltazoUtil.GetResourceString("resStrOff");
                btnShortcut.Content = checkContent;
            }
        }

        /// <summary>
        /// The endpoint ID is ignored; every status change simply re-reads the cached hotkey info.
        /// </summary>
        private void OnHotKeyStatusChanged(string AEndpointID)
        {
            Util.PrintDebug("******** Hybrid OnHotKeyStatusChanged");
            UpdateShortcut();
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////////////////

        private void btnShortcut_Click(object sender, RoutedEventArgs e)
        {
            // A toggle button has already flipped IsChecked when Click fires, so the new state is
            // copied into the hotkey info before the main window rebuilds its hotkey object from
            // it.
            hkeyInfoScout.IsEnabled = btnShortcut.IsChecked == true;
            mainWin.UpdateHotKeyObject();

            // Fetched again after the rebuild so that the cached reference matches the object the
            // main window now returns.
            hkeyInfoScout = mainWin.GetHotkeyInfoScout();
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        ////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        ////////////////////////////////////////////////////////////////////////////////////////////////////////////////

        public override void UnloadPage()
        {
            Util.PrintDebug("******** AccessMenu Unload Page");

            // HotKeyMgr is reached through its type name, so this is a static event; detaching
            // stops it from holding this page and calling into it after unload.
            HotKeyMgr.HotKeyStatusChanged -= OnHotKeyStatusChanged;
        }//UnloadPage

        private void InitializeVoiceControl()
        {
            // The focus voice control is hidden at the moment.
            gridVoiceControl.Visibility = Visibility.Collapsed;
        }

        private void UpdateVoiceControl()
        {
            // InitializeVoiceControl leaves this grid collapsed, so the checkbox sync and On/Off
            // text below are skipped.
            if (gridVoiceControl.Visibility == Visibility.Visible)
            {
                // Copies the MicNoiseEnable control value into the button's checked state.
                MeltazoUtil.UpdateCheckboxValue(MeltazoControlID.MicNoiseEnable, btnVoiceControl);

                string checkContent = btnVoiceControl.IsChecked == true ? MeltazoUtil.GetResourceString("resStrOn") : MeltazoUtil.GetResourceString("resStrOff");

                btnVoiceControl.Content = checkContent;
            }
        }

        private void btnVoiceControl_Click(object sender, RoutedEventArgs e)
        {
            if (btnVoiceControl.IsChecked == true)
            {
            }
        }
    }
}

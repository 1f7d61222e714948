/*
 * A page with a scout mode toggle and an editable hotkey for it. Scout mode follows the same
 * pattern as the other menu pages: a validate step, then a refresh step that runs only while the
 * grid is visible, with clicks pushed to MeltazoControl. The hotkey is a HotKeyInfo fetched from
 * MainWindow and is edited in place through a text box that swaps in for the hotkey button. After
 * each edit the change is handed back through UpdateHotKeyObject and the info is re-fetched. The
 * hotkey state is also refreshed whenever HotKeyMgr raises HotKeyStatusChanged.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace Meltazo
{
    /// <summary>
    /// Interaction logic for ScoutMenuPage.xaml
    /// </summary>
    public partial class ScoutMenuPage : MeltazoPage
    {
        private MeltazoControl MalCtrl;
        private CTAudioLibrary AudioLibrary;
        /// <summary>
        /// Defers the build to Loaded and blocks UpdateFeature until then, in the same way as on
        /// the other menu pages.
        /// </summary>
        private bool bFirstLaunch = true;
        private bool bUpdateUI;


        private MainWindow mainWin;
        /// <summary>
        /// May be null. Every hotkey handler except HandleTextBoxLostFocus returns early in that
        /// case.
        /// </summary>
        private HotKeyInfo hkeyInfoScout;



        /// <summary>
        /// The hotkey part is set up immediately in the constructor, unlike the scout toggle, which
        /// waits for Loaded.
        /// </summary>
        public ScoutMenuPage(MeltazoControl ACtrl, CTAudioLibrary AudioLib, MainWindow mainWinTemp) : base()
        {
            InitializeComponent();

            // Hide the hotkey dialog button
            btnHotkeyDlg.Visibility = Visibility.Collapsed;

            // Save system globals
            MalCtrl = ACtrl;
            AudioLibrary = AudioLib;
            mainWin = mainWinTemp;

            // Get hotkey info
            hkeyInfoScout = mainWin.GetHotkeyInfoScout();
            // The page starts in button view. The text box appears only while a hotkey is being
            // edited.
            tboxHotkey.Visibility = Visibility.Hidden;
            UpdateHotkeyButton();
            UpdateScoutHotkeyInfo();

            // Tell us when system hotkeys have been updated
            HotKeyMgr.HotKeyStatusChanged += OnHotKeyStatusChanged;
        }

        /// <summary>
        /// The endpoint ID is ignored. Every status change re-fetches the scout hotkey and redraws
        /// both the button and the on/off graphic.
        /// </summary>
        private void OnHotKeyStatusChanged(string AEndpointID)
        {
            Util.PrintDebug("******** Hybrid OnHotKeyStatusChanged");
            // Get hotkey info
            hkeyInfoScout = mainWin.GetHotkeyInfoScout();
            UpdateHotkeyButton();
            UpdateScoutHotkeyInfo();
        }

        private void ScoutMenuPg_Loaded(object sender, RoutedEventArgs e)
        {
            if (bFirstLaunch)
            {
                bFirstLaunch = false;
                InitializePage();
            }
        }

        private void ScoutMenuPg_Unloaded(object sender, RoutedEventArgs e)
        {

        }


        // virtual function
        // Use this function to stop any busy activities
        public override void UnloadPage()
        {
            StopActivities();
        }

        // virtual function
        // Use this function to stop any busy activities
        public override void StopActivities()
        {
        }

        // virtual function
        // Use this function to let system to decide when to update all contorls in a page
        public override void ResetPage(bool AUpdateNow)
        {
            // true rebuilds now. false marks the page stale so that the next Loaded rebuilds it.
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

        public override void UpdateFeature(MeltazoGroupID AGroupID, MeltazoControlID AID, bool AUpdateNow)
        {
            // Only the scout mode ID is handled, whatever the group.
            if (AID != MeltazoControlID.ScoutModeOnOff)
                return;

            if (bFirstLaunch)
            {
                Util.PrintDebug("MicLineInPage: Do not need to update");
                return;
            }

            // Update from MeltazoControl
            bUpdateUI = true;

            switch (AID)
            {
                case MeltazoControlID.ScoutModeOnOff:
                    UpdateScoutMode();
                    break;
            }

            bUpdateUI = false;
            return;
        }

        // Internal functions
        private void InitializePage()
        {
            InitializeControls();
            UpdateControls();
        }

        private void InitializeControls()
        {
            bUpdateUI = true;
            InitializeScoutMode();
            bUpdateUI = false;
        }

        private void UpdateControls()
        {
            bUpdateUI = true;
            UpdateScoutMode();
            bUpdateUI = false;

            return;
        }

        /// <summary>
        /// Hardware flagged by ProductInfo gets the scout grid forced to Visible, and
        /// ValidateControl is skipped entirely.
        /// </summary>
        private void InitializeScoutMode()
        {
            // Show scout mode based on settings file
            if (ProductInfo.AlwaysShowScoutMode(AudioLibrary.HardwareID))
            {
                gridScoutCtrls.Visibility = Visibility.Visible;
                return;
            }

            MeltazoUtil.ValidateControl(MeltazoControlID.ScoutModeOnOff, gridScoutCtrls);
        }

        /// <summary>
        /// The hotkey grid visibility is set on every call, even when the scout grid is hidden. The
        /// hotkey grid is shown only when the scout grid is visible and the scout button is
        /// enabled, and otherwise it is collapsed.
        /// </summary>
        private void UpdateScoutMode()
        {
            // Check visibility because can't rely on IsEnabled before being updated from device
            // Update value
            if (gridScoutCtrls.Visibility == Visibility.Visible)
            {
                MeltazoUtil.UpdateToggleButtonValue(MeltazoControlID.ScoutModeOnOff, btnScoutMode);

                // Update title using status
                string status = (btnScoutMode.IsChecked == true) ? MeltazoUtil.GetResourceString("resStrOn") : MeltazoUtil.GetResourceString("resStrOff");
                // The label joins the scout mode resource string, a space, and On or Off.
                btnScoutMode.Content = MeltazoUtil.GetResourceString("resStrFtScoutMode") + " " + status;
            }

            // Hotkey controls sticky to scout mode control
            gridHotkeyCtrls.Visibility = (gridScoutCtrls.Visibility == Visibility.Visible && btnScoutMode.IsEnabled) ? Visibility.Visible : Visibility.Collapsed;
        }

        // Control event functions
        private void ckboxScoutMode_Click(object sender, RoutedEventArgs e)
        {
            // A null IsChecked counts as off.
            MalCtrl.SetParamBool(MeltazoControlID.ScoutModeOnOff, btnScoutMode.IsChecked == true);
        }


        private void btnHotkeyDlg_Click(object sender, RoutedEventArgs e)
        {
            // The dialog is created without data, given the main window as owner, and given the
            // current playback and recording endpoint IDs.
            HotKeyDialog dlg = new HotKeyDialog(null);

            // Any exception from setting the owner or from UpdateHotKey is discarded.
            try
            {
                dlg.Owner = Application.Current.MainWindow;
                dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                dlg.UpdateHotKey(MalCtrl.GetCurrentPlaybackEndpointID(), MalCtrl.GetCurrentRecordingEndpointID());

            }
            catch
            {
            }
        }

        private void btnHotkey_Click(object sender, RoutedEventArgs e)
        {
            if (null == hkeyInfoScout)
                return;

            // Switches to edit mode: the text box is prefilled with the current sequence and takes
            // focus in place of the button.
            tboxHotkey.Text = hkeyInfoScout.KeySequence;
            btnHotkey.Visibility = Visibility.Hidden;
            tboxHotkey.Visibility = Visibility.Visible;
            tboxHotkey.Focus();
        }

        /// <summary>
        /// Captures a key chord into the hotkey instead of letting the text box type characters.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (null == hkeyInfoScout)
                return;

            TextBox textbox = sender as TextBox;

            if (null == textbox)
                return;

            // Return commits the edit through the same path as losing focus.
            if (e.Key == Key.Return)
            {
                HandleTextBoxLostFocus();
                return;
            }

            // A plain Tab is left unhandled so focus can move on. Shift+Tab or Ctrl+Tab are
            // captured as chords.
            if ((Keyboard.Modifiers == ModifierKeys.None) && (e.Key == Key.Tab))
                return;

            // Marks every other key as handled, so the text box never inserts typed text.
            e.Handled = true;

            // With Alt held, WPF reports Key.System and puts the real key in SystemKey.
            Key key = (e.Key == Key.System) ? e.SystemKey : e.Key;

            // nModifier collects the CONTROL, SHIFT and ALT flags from Util.HotKeyMods. The
            // Windows key adds no flag.
            uint nModifier = 0;
            uint nKey = 0;

            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                nModifier |= (uint)Util.HotKeyMods.CONTROL;
            }

            if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
            {
                nModifier |= (uint)Util.HotKeyMods.SHIFT;
            }

            if ((Keyboard.Modifiers & ModifierKeys.Alt) != 0)
            {
                nModifier |= (uint)Util.HotKeyMods.ALT;
            }

            // A modifier or Windows key pressed on its own gives no main key, so holding Ctrl
            // shows a cleared chord until a main key arrives.
            if ((key == Key.LeftShift) || (key == Key.RightShift) || (key == Key.LeftCtrl) || (key == Key.RightCtrl) || (key == Key.LeftAlt) || (key == Key.RightAlt) || (key == Key.LWin) || (key == Key.RWin))
            {
                nKey = 0;
            }
            else
            {
                nKey = (uint)key;
            }

            // A chord needs both parts. S alone (no modifier) or Ctrl alone (no key) both reset to
            // 0/0. Ctrl+Shift+S keeps CONTROL|SHIFT with the WPF Key value of S.
            if ((nKey == 0) || (nModifier == 0))
            {
                tboxHotkey.Text = "";
                nModifier = 0;
                nKey = 0;
            }

            // Writes directly into the fetched HotKeyInfo, then shows the sequence that object
            // derives from the new values.
            hkeyInfoScout.ModifierKey = nModifier;
            hkeyInfoScout.VirtualKey = nKey;
            tboxHotkey.Text = hkeyInfoScout.KeySequence;
        }

        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            TextBox textbox = sender as TextBox;

            if (null == textbox)
                return;

            // Key-up is swallowed as well, so the text box does not react to released keys.
            e.Handled = true;
        }

        /// <summary>
        /// Clicking elsewhere on the page ends an edit that is in progress.
        /// </summary>
        private void Page_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (tboxHotkey.Visibility == Visibility.Visible)
                HandleTextBoxLostFocus();
        }

        /// <summary>
        /// Both the preview and the bubbling lost-focus events call the commit, so one edit can be
        /// committed more than once.
        /// </summary>
        private void TextBox_PreviewLostFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            HandleTextBoxLostFocus();
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            HandleTextBoxLostFocus();
        }

        /// <summary>
        /// The hotkey is enabled exactly when the text box holds any text. It is then pushed
        /// through MainWindow, re-fetched, and the page returns to button view.
        /// </summary>
        private void HandleTextBoxLostFocus()
        {
            if (string.IsNullOrEmpty(tboxHotkey.Text))
                hkeyInfoScout.IsEnabled = false;
            else
                hkeyInfoScout.IsEnabled = true;

            // Update other object
            mainWin.UpdateHotKeyObject();
            hkeyInfoScout = mainWin.GetHotkeyInfoScout();
            UpdateHotkeyButton();
        }

        /// <summary>
        /// The early return on null leaves the current button and text box visibility unchanged.
        /// </summary>
        private void UpdateHotkeyButton()
        {
            if (null == hkeyInfoScout)
                return;

            // A null or empty sequence shows as a blank button.
            if (string.IsNullOrEmpty(hkeyInfoScout.KeySequence))
            {
                // When empty, change it to empty string
                btnHotkey.Content = "";
            }
            else
            {
                btnHotkey.Content = hkeyInfoScout.KeySequence;
            }

            // Always ends in button view. This is what closes the text box after a commit.
            btnHotkey.Visibility = Visibility.Visible;
            tboxHotkey.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Shows the on or off picture and covers the hotkey row while the shortcut is disabled.
        /// </summary>
        private void UpdateScoutHotkeyInfo()
        {
            if (null == hkeyInfoScout)
                return;

            // update graphic
            Image img = new System.Windows.Controls.Image();
            // The picture follows IsEnabled: imgHotkeyOn when enabled, imgHotkeyOff otherwise.
            img.Source = MeltazoUtil.GetResourceImageBrush(hkeyInfoScout.IsEnabled ? "imgHotkeyOn" : "imgHotkeyOff");
            // The grid is cleared first so it holds only the newest image.
            gridGraphicScout.Children.Clear();
            gridGraphicScout.Children.Add(img);

            // update rectangle cover
            rectCoverHotkey.Visibility = hkeyInfoScout.IsEnabled ? Visibility.Hidden : Visibility.Visible;
        }


        /// <summary>
        /// Clicking the cover over a disabled hotkey turns the hotkey on and passes the change
        /// through MainWindow before re-fetching it.
        /// </summary>
        private void MouseDown_rectCoverHotkey(object sender, MouseButtonEventArgs e)
        {
            if (null == hkeyInfoScout)
                return;
            // Only IsEnabled changes here. The stored key sequence is left as it was.
            hkeyInfoScout.IsEnabled = true;

            // Update other object
            mainWin.UpdateHotKeyObject();
            hkeyInfoScout = mainWin.GetHotkeyInfoScout();
        }

    }
}

/*
 * A page with three microphone switches: noise reduction, echo cancellation and voice focus. Each
 * switch has one Initialize method that validates its grid against a control ID and one Update
 * method that, only while that grid is visible, pulls the checked state through MeltazoUtil and
 * labels the button On or Off. Changes flow in two directions: clicks push the checked state to
 * MeltazoControl, and UpdateFeature pulls device changes back into the buttons. The bFirstLaunch
 * flag defers the first build until the page is loaded and suppresses feature updates until then.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Meltazo
{
    /// <summary>
    /// Interaction logic for ClarityMenuPage.xaml
    /// </summary>
    public partial class ClarityMenuPage : MeltazoPage
    {
        /// <summary>
        /// Receives every user change through SetParamBool.
        /// </summary>
        private MeltazoControl MalCtrl;
        private CTAudioLibrary AudioLibrary;
        /// <summary>
        /// Stays true until the page is first built. While true, UpdateFeature ignores device
        /// changes, because the next Loaded or ResetPage(true) rebuilds every control from scratch.
        /// </summary>
        private bool bFirstLaunch = true;
        /// <summary>
        /// Raised to true only for the duration of each programmatic refresh.
        /// </summary>
        private bool bUpdateUI;

        /// <summary>
        /// The window argument is accepted but not stored. Only the control object and the audio
        /// library are kept.
        /// </summary>
        public ClarityMenuPage(MeltazoControl ACtrl, CTAudioLibrary AudioLib, MainWindow mainWinTemp)
            : base()
        {
            InitializeComponent();

            // Save system globals
            MalCtrl = ACtrl;
            AudioLibrary = AudioLib;
        }

        /// <summary>
        /// Loaded can fire again each time the page is re-shown, so the flag limits the full build
        /// to the first load or to the first load after ResetPage(false).
        /// </summary>
        private void ClarityMenuPg_Loaded(object sender, RoutedEventArgs e)
        {
            if (bFirstLaunch)
            {
                bFirstLaunch = false;
                InitializePage();
            }
        }

        private void ClarityMenuPg_Unloaded(object sender, RoutedEventArgs e)
        {

        }


        // virtual function
        // Use this function to stop any busy activities
        public override void UnloadPage()
        {
            // StopActivities has an empty body here, so unloading does no work on this page.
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
            // With true, the rebuild happens immediately. With false, the page is only marked
            // stale, so the rebuild waits for the next Loaded event and UpdateFeature calls are
            // dropped until then.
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
        /// Reacts only to changes in the MicrophoneLineIn or DeviceFeature groups, and within them
        /// only to the four IDs in the switch. Other IDs in those groups fall through with no
        /// effect.
        /// </summary>
        public override void UpdateFeature(MeltazoGroupID AGroupID, MeltazoControlID AID, bool AUpdateNow)
        {
            if ((AGroupID != MeltazoGroupID.MicrophoneLineIn) && (AGroupID != MeltazoGroupID.DeviceFeature))
                return;

            // Skips the refresh when the page has not been built yet, because InitializePage will
            // read current values anyway.
            if (bFirstLaunch)
            {
                Util.PrintDebug("MicLineInPage: Do not need to update");
                return;
            }

            // Update from MeltazoControl
            bUpdateUI = true;

            switch (AID)
            {
                case MeltazoControlID.MicNoiseEnable:
                    UpdateNoiseReduct();
                    break;

                case MeltazoControlID.MicEchoEnable:
                    UpdateAEC();
                    break;

                case MeltazoControlID.MicVoiceFcsEnable:
                    UpdateVoiceFcs();
                    break;

                // A source change can alter which features exist. The noise button is unchecked,
                // then every switch is re-validated before its value is refreshed, so that each
                // Update method tests an up-to-date grid visibility.
                case MeltazoControlID.MicVIPSourceSelect:
                    btnMicNoiseReduct.IsChecked = false;
                    InitializeNoiseReduct();
                    UpdateNoiseReduct();
                    InitializeAEC();
                    UpdateAEC();
                    InitializeVoiceFcs();
                    UpdateVoiceFcs();
                    break;
            }

            bUpdateUI = false;
            return;
        }

        // Internal functions
        private void InitializePage()
        {
            // Order matters: the Initialize step decides grid visibility, and the Update step acts
            // only on visible grids.
            InitializeControls();
            UpdateControls();
        }

        private void InitializeControls()
        {
            bUpdateUI = true;
            InitializeNoiseReduct();
            InitializeAEC();
            InitializeVoiceFcs();
            bUpdateUI = false;
        }

        private void UpdateControls()
        {
            bUpdateUI = true;
            UpdateNoiseReduct();
            UpdateAEC();
            UpdateVoiceFcs();
            bUpdateUI = false;
        }

        private void InitializeNoiseReduct()
        {
            MeltazoUtil.ValidateControl(MeltazoControlID.MicNoiseEnable, gridMicNoiseReduct);
        }

        /// <summary>
        /// Runs as a no-op while the grid is hidden or collapsed. The button keeps its previous
        /// content in that case.
        /// </summary>
        private void UpdateNoiseReduct()
        {
            // Check visibility because can't rely on IsEnabled before being updated from device
            // Update value
            if (gridMicNoiseReduct.Visibility == Visibility.Visible)
            {
                MeltazoUtil.UpdateCheckboxValue(MeltazoControlID.MicNoiseEnable, btnMicNoiseReduct);

                // Set status to On or Off instead of shared value
                string status = (btnMicNoiseReduct.IsChecked == true) ? MeltazoUtil.GetResourceString("resStrOn") : MeltazoUtil.GetResourceString("resStrOff");
                // The button shows On or Off from resources rather than whatever content the
                // shared updater left on it.
                btnMicNoiseReduct.Content = status;
            }
        }

        private void btnMicNoiseReduct_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so comparing with true maps both false and null to
            // off.
            MalCtrl.SetParamBool(MeltazoControlID.MicNoiseEnable, btnMicNoiseReduct.IsChecked == true);
        }

        private void InitializeAEC()
        {
            MeltazoUtil.ValidateControl(MeltazoControlID.MicEchoEnable, gridMicAEC);
        }

        private void UpdateAEC()
        {
            // Check visibility because can't rely on IsEnabled before being updated from device
            // Update value
            if (gridMicAEC.Visibility == Visibility.Visible)
            {
                MeltazoUtil.UpdateCheckboxValue(MeltazoControlID.MicEchoEnable, btnMicAEC);

                // Set status to On or Off instead of shared value
                string status = (btnMicAEC.IsChecked == true) ? MeltazoUtil.GetResourceString("resStrOn") : MeltazoUtil.GetResourceString("resStrOff");
                btnMicAEC.Content = status;
            }
        }

        private void btnMicAEC_Click(object sender, RoutedEventArgs e)
        {
            MalCtrl.SetParamBool(MeltazoControlID.MicEchoEnable, btnMicAEC.IsChecked == true);
        }

        private void InitializeVoiceFcs()
        {
            MeltazoUtil.ValidateControl(MeltazoControlID.MicVoiceFcsEnable, gridMicVoiceFcs);
        }

        private void UpdateVoiceFcs()
        {
            // Check visibility because can't rely on IsEnabled before being updated from device
            // Update value
            if (gridMicVoiceFcs.Visibility == Visibility.Visible)
            {
                MeltazoUtil.UpdateCheckboxValue(MeltazoControlID.MicVoiceFcsEnable, btnMicVoiceFcs);
                
                // Set status to On or Off instead of shared value
                string status = (btnMicVoiceFcs.IsChecked == true) ? MeltazoUtil.GetResourceString("resStrOn") : MeltazoUtil.GetResourceString("resStrOff");
                btnMicVoiceFcs.Content = status;
            }
        }

        private void btnMicVoiceFcs_Click(object sender, RoutedEventArgs e)
        {
            MalCtrl.SetParamBool(MeltazoControlID.MicVoiceFcsEnable, btnMicVoiceFcs.IsChecked == true);
        }
    }

    /// <summary>
    /// Maps a null binding value to Hidden, which keeps the element's layout space, unlike
    /// Collapsed. Any non-null value, even an empty string, maps to Visible.
    /// </summary>
    public class VisibilityConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (value == null) ? Visibility.Hidden : Visibility.Visible; ;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Back-conversion is unsupported, so bindings using this converter can only flow from
            // source to target.
            throw new NotSupportedException();
        }

        #endregion
    }
}

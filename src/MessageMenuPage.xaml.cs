/*
 * Shows a device-specific screenshot image and passes clicks on it to the main window. On the
 * first Loaded event, or on ResetPage(true), it reads the device short name from the current
 * user's registry and picks an image resource key for it, with a generic key for any other name.
 * For two of the names the choice also depends on whether the main window's extended side bar is
 * visible, so AdjustWrapPanel repeats the pick only for those names. ShowUpdateOrErrorMessage has
 * the main window display the no-supported-device error, and clicking the image asks the main
 * window to flash its error message.
 */
using System.Windows;
using System.Windows.Input;

namespace Meltazo
{
    /// <summary>
    /// MessageMenuPage.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MessageMenuPage : MeltazoPage
    {
        /// <summary>
        /// Loaded builds the page only while this is true; ResetPage(false) sets it again to defer
        /// the rebuild.
        /// </summary>
        bool bFirstLaunch = true;
        bool bUpdateUI;

        MainWindow mainWin;

        public MessageMenuPage(MainWindow mainWinTemp)
        {
            InitializeComponent();

            mainWin = mainWinTemp;
        } //MessageMenuPage

        private void MessageMenuPg_Loaded(object sender, RoutedEventArgs e)
        {
            if (bFirstLaunch)
            {
                bFirstLaunch = false;
                InitializePage();
            }
        } //MessageMenuPg_Loaded

        /// <summary>
        /// Shows only the no-supported-device error, whose text is loaded by resource key, through
        /// the main window's error display.
        /// </summary>
        public void ShowUpdateOrErrorMessage()
        {
            string msgStr = MeltazoUtil.GetResourceString("resStrErrorNoSupportedDevice");
            mainWin.DisplayErrorMessage(true, msgStr, false);
        }

        private void MessageMenuPg_Unloaded(object sender, RoutedEventArgs e)
        {
        } //MessageMenuPg_Unloaded

        public override void UnloadPage()
        {
            // Unloading goes through StopActivities so that the same stop logic runs on unload.
            StopActivities();
        } //UnloadPage

        public override void StopActivities()
        {
        } //StopActivities

        public override void ResetPage(bool AUpdateNow)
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
        } //ResetPage

        ////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        ////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        ////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        ////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        private void InitializePage()
        {
            ShowScreenShot();
        } //InitializePage

        public override void AdjustWrapPanel()
        {
            // Only the two names checked here pick a screenshot that depends on the side bar, so
            // other devices need no refresh when the layout changes.
            string uwpName = MeltazoUtil.GetCurrentUserRegistryKey("", "DeviceShortName", "");

            if ((uwpName == "VANGUARD") || (uwpName == "SIEGE"))
            {
                ShowScreenShot();
            }
        }

        private void ShowScreenShot()
        {
            // When the registry value is missing, the default passed here is returned; it matches
            // no case and keeps the generic key.
            string deviceName = MeltazoUtil.GetCurrentUserRegistryKey("", "DeviceShortName", "");
            string ss = "ImageBkgndScreenShotEnUS";

            switch (deviceName)
            {
                case "IROAR GO":
                    ss = "ImageBkgndScreenShotIRoarGoEnUS";
                    break;
                case "KRATOS S5":
                    ss = "ImageBkgndScreenShotKratosS5EnUS";
                    break;
                case "KATANA":
                    ss = "ImageBkgndScreenShotKatanaEnUS";
                    break;
                case "VANGUARD":
                    // With the extended side bar visible the Short variant key is chosen;
                    // otherwise the full-width key is used.
                    if (mainWin.SideBarExtended.Visibility == Visibility.Visible)
                    {
                        ss = "ImageBkgndScreenShotVanguardShortEnUS";
                    }
                    else
                    {
                        ss = "ImageBkgndScreenShotVanguardEnUS";
                    }
                    break;
                case "SIEGE":
                    if (mainWin.SideBarExtended.Visibility == Visibility.Visible)
                    {
                        ss = "ImageBkgndScreenShotSiegeShortEnUS";
                    }
                    else
                    {
                        ss = "ImageBkgndScreenShotSiegeEnUS";
                    }
                    break;

            }

            // The chosen key is looked up as an image brush resource and set as the image's
            // source.
            ImageScreenShot.Source = MeltazoUtil.GetResourceImageBrush(ss);
        }

        private void ImageScreenShot_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mainWin.FlashErrorMessage();
        }
    } //MessageMenuPage


}

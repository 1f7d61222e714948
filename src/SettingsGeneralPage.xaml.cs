/*
 * Backs a general settings page that fills a language picker from the resource library's list of
 * locales, shows the installed version and the last update check time, shows an update bubble, and
 * toggles running at Windows startup. The page fills itself lazily: the first Loaded event, or
 * ResetPage(true), calls InitializePage, and ResetPage(false) re-arms that so the next Loaded
 * fills it again. While InitializePage runs, bUpdateUI is true, so selecting a language from code
 * is not saved as the user's choice. Each call into AppUpdateManager is preceded by
 * SetSoftwareSubID with the page's sub-ID.
 */
#region Using directives

using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CTSwUpd;
#endregion


namespace Meltazo
{
    public partial class SettingsGeneralPage : MeltazoPage
    {
        /// <summary>
        /// True while the page content still has to be built; the next Loaded event builds it and
        /// clears this flag.
        /// </summary>
        private bool bFirstLaunch = true;

        private MeltazoControl MeltazoCtrl;
        private MainWindow mainWin;
        /// <summary>
        /// True only while InitializePage fills the controls; cmbLanguage_SelectionChanged ignores
        /// events while it is set.
        /// </summary>
        private bool bUpdateUI;
        /// <summary>
        /// Passed to AppUpdateManager.SetSoftwareSubID before each update query; only the
        /// constructor assigns it.
        /// </summary>
        string strSoftwareSubID = "";

        /// <summary>
        /// Only stores the window and control references; filling the controls waits for Loaded or
        /// ResetPage(true).
        /// </summary>
        public SettingsGeneralPage(MeltazoControl malCtrl, MainWindow mainWinTemp, CTAudioLibrary TempAudioLibrary)
        {
            InitializeComponent();
            mainWin = mainWinTemp;
            MeltazoCtrl = malCtrl;
            strSoftwareSubID = "";
        }

        /// <summary>
        /// With true, the page is built now and the flag is cleared so the following Loaded does
        /// not build it a second time; with false, building waits for the next Loaded.
        /// </summary>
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
        }

        void InitializePage()
        {
            // Must be set before the language list is filled, because setting SelectedIndex raises
            // SelectionChanged, which would otherwise save the language and show the restart
            // message.
            bUpdateUI = true;

            InitializeLanguageSelection();

            lblVersion.Content = MeltazoUtil.GetResourceString("resStrVersion") + " " + Util.GetSoftwareInstalledVersion(App.AppID);
            
            UpdateLastCheckedAppInfo();

            // Setting IsChecked from code does not raise the Click event, so
            // ckRunWhenWinStart_Clicked does not write this value back to the window.
            ckRunWhenWinStart.IsChecked = mainWin.GetRunAtStartup();
            ckRunWhenWinStart.Content = MeltazoUtil.GetResourceString((ckRunWhenWinStart.IsChecked == true) ? "resStrOn" : "resStrOff");

            bUpdateUI = false;
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
        }

        private void InitializeLanguageSelection()
        {
            cmbLanguage.IsEditable = false;
            cmbLanguage.Items.Clear();

            // The library fills this buffer with several strings, which Util.MultiStringToList
            // splits into a list.
            char[] strLanguages = new char[1024];  // 1024 is a big enough size
            bool bFollowWinDefaultResourceSupported = false;
            IntPtr szSelectedLanguage = IntPtr.Zero;
            uint ulLastError = 0;

            // A negative result counts as failure and leaves the combo box empty;
            // szSelectedLanguage gets a pointer to the current language as a UTF-16 string, or
            // stays zero.
            if (CTLoadRsLibrary.CTGetSoftwareLanguagesAvailableForCustomResourceLanguageSelector(null, strLanguages, (uint)strLanguages.Length, ref ulLastError, ref bFollowWinDefaultResourceSupported, ref szSelectedLanguage) >= 0)
            {
                List<string> strLanguageList = Util.MultiStringToList(strLanguages);  // suppose it will contain locale names

                // The default entry is added first with an empty Tag, so it sits at index 0, which
                // the fallback selection below relies on.
                if (bFollowWinDefaultResourceSupported == true)
                {
                    cmbLanguage.Items.Add(CreateLangComboBoxItem(MeltazoUtil.GetResourceString("resStrFollowWindowsDefault"), ""));
                }

                for (int i = 0; i < strLanguageList.Count; ++i)
                {
                    StringBuilder szLangName = new StringBuilder(1024);  // 1024 is a big enough size
                    if (CTLoadRsLibrary.CTGetNativeLanguageNameFromLocaleName(strLanguageList[i], szLangName, (uint)szLangName.Capacity, ref ulLastError) >= 0 && szLangName.Length > 0)
                    {
                        cmbLanguage.Items.Add(CreateLangComboBoxItem(szLangName.ToString(), strLanguageList[i]));
                    }
                    else
                    {
                        // When the native name lookup fails or yields an empty name, the raw
                        // locale name is shown instead, so every listed locale still gets an entry.
                        cmbLanguage.Items.Add(CreateLangComboBoxItem(strLanguageList[i], strLanguageList[i]));  // szLangName.ToString() may null or Empty
                    }
                }

                Util.FitComboBoxToContents(ref cmbLanguage, 10.0);

                // PtrToStringUni returns null for IntPtr.Zero, so when no current language was
                // reported the else branches run.
                string szCurSelLanguage = Marshal.PtrToStringUni(szSelectedLanguage);
                if (szCurSelLanguage != null)
                {
                    // Items are matched by Tag, not by the shown name: with a default entry plus
                    // "en-US" and "de-DE", a current language of "de-DE" selects index 2.
                    for (int i = 0; i < cmbLanguage.Items.Count; ++i)
                    {
                        if ((string)((ComboBoxItem)cmbLanguage.Items[i]).Tag == szCurSelLanguage)
                        {
                            cmbLanguage.SelectedIndex = i;
                            break;
                        }
                    }
                }
                else if (bFollowWinDefaultResourceSupported == true)
                {
                    // When no language is current but following Windows is supported, the default
                    // entry at index 0 is selected.
                    cmbLanguage.SelectedIndex = 0;
                }
                else
                {
                    Util.PrintDebug("No language is to be selected in the custom resource language selector");
                }
            }
        }

        // when ALang is "", there will be a line at the top of the list (if only default is supported), currently we don't need to support this
        private ComboBoxItem CreateLangComboBoxItem(string AContent, string ALang)
        {
            // An empty display string yields null instead of an item; callers never pass one.
            if (AContent != "")
            {
                // The Tag keeps the locale name, which the matching loop and the selection handler
                // read back.
                return new ComboBoxItem() { Content = AContent, Tag = ALang };
            }
            return null;
        }

        private void LanguageSelectionPg_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled stops the mouse press from bubbling to parent elements.
            e.Handled = true;
        }

        private void cmbLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the user's own changes are acted on; changes made during InitializePage are
            // skipped.
            if (bUpdateUI == false)
            {
                if (cmbLanguage.SelectedIndex >= 0)
                {
                    try
                    {
                        ComboBoxItem cmbSelectedItem = (ComboBoxItem)cmbLanguage.SelectedItem;
                        if (cmbSelectedItem != null && (cmbSelectedItem.Tag is string))
                        {
                            string locale = (string)cmbSelectedItem.Tag;
                            // The choice is only stored here and takes effect after a restart, so
                            // the message is shown only when storing succeeds.
                            if (CTLoadRsLibrary.CTSetLastSelectedResourceLanguage(null, locale) >= 0)
                            {
                                MeltazoUtil.ShowMessageBox(MeltazoUtil.GetResourceString("resStrResetAppLangByRestart"), App.AppTitle, MessageBoxButton.OK, MessageBoxResult.None);
                            }
                        }
                    }
                    catch { }
                }
            }
        }
        private void btnRestoreDefault_Click(object sender, RoutedEventArgs e)
        {
        }
        private void OnckboxAutoSyncDeviceTimeChecked(object sender, RoutedEventArgs e)
        {
        }

        private void btnSyncDeviceTime_Click(object sender, RoutedEventArgs e)
        {
        }

        void SettingsGeneralPg_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Reporting the view is wrapped so that a failure there cannot stop the page from
                // being built below.
                CTGA.SendView("Settings");
            }
            catch { }

            // Runs once after construction or after ResetPage(false); later Loaded events keep the
            // current content.
            if(bFirstLaunch)
            {
                bFirstLaunch = false;
                InitializePage();
            }            
        }

        private void ckRunWhenWinStart_Clicked(object sender, RoutedEventArgs e)
        {
            // Click is raised after the box toggles, so IsChecked already holds the new state.
            mainWin.SetRunAtStartup(ckRunWhenWinStart.IsChecked == true);
            ckRunWhenWinStart.Content = MeltazoUtil.GetResourceString((ckRunWhenWinStart.IsChecked == true) ? "resStrOn" : "resStrOff");
        }

        private void UpdateLastCheckedAppInfo()
        {
            AppUpdateManager.SetSoftwareSubID(strSoftwareSubID);

            DateTime lastCheckDate = AppUpdateManager.GetLastCheckApplicationUpdateDate();
            string lastCheckDateStr;
            // Zero ticks is the default DateTime, taken to mean no check has been recorded, so "-"
            // is shown.
            if (lastCheckDate.Ticks != 0)
            {
                lastCheckDateStr = Util.GetShortDateTimeString(lastCheckDate);
            }
            else
            {
                lastCheckDateStr = "-";
            }

            lblLastCheckedApp.Content = MeltazoUtil.GetResourceString("resStrLastChecked") + ": " + lastCheckDateStr;

            // The bubble is refreshed together with the label, including after a manual check.
            ShowUpdateAppNotification();
        }

        private void ShowUpdateAppNotification()
        {
            string sAppInstalledVersion = Util.GetSoftwareInstalledVersion(App.AppID);

            // A missing version is treated as 0.0.0, so any published version counts as newer: a
            // latest "1.2.0" shows the bubble.
            if (String.IsNullOrEmpty(sAppInstalledVersion))
            {
                sAppInstalledVersion = "0.0.0";
            }

            AppUpdateManager.SetSoftwareSubID(strSoftwareSubID);
            Version installedAppVer = new Version(sAppInstalledVersion);
            Version latestAppVer = new Version(AppUpdateManager.GetLatestSWVersion());

            // Version compares numeric parts in order, so 1.10.0 is newer than 1.9.0, unlike a
            // string comparison.
            bool bNewVersionAvailable = latestAppVer.CompareTo(installedAppVer) > 0;
            if (bNewVersionAvailable == true)
            {
                imgUpdateAppBubble.Visibility = Visibility.Visible;
            }
            else
            {
                imgUpdateAppBubble.Visibility = Visibility.Collapsed;
            }
        }

        private void btnCheckAppUpdate_Click(object sender, RoutedEventArgs e)
        {
            AppUpdateManager.SetSoftwareSubID(strSoftwareSubID);

            // Only the failure and up-to-date results show a message box; any result is followed
            // by refreshing the label and bubble.
            UpdateCheckStatus status = AppUpdateManager.CheckApplicationUpdate();
            if (status == UpdateCheckStatus.UpdateIsAvailable)
            {                
            }
            else if (status == UpdateCheckStatus.FailToCheck)
            {
                MeltazoUtil.ShowMessageBox(MeltazoUtil.GetResourceString("resStrMsgFailToCheckUpdate"), App.AppTitle, MessageBoxButton.OK, MessageBoxResult.None);
            }
            else if (status == UpdateCheckStatus.NoUpdateIsAvailable)
            {
                MeltazoUtil.ShowMessageBox(MeltazoUtil.GetResourceString("resStrMsgAppIsUpToDate"), App.AppTitle, MessageBoxButton.OK, MessageBoxResult.None);
            }
            // Reloads the last check time and the bubble, since the check above may have changed
            // both.
            UpdateLastCheckedAppInfo();
        }

        private void Privacy_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Opens the privacy page through MeltazoUtil.ProcessStart when the element is clicked.
            MeltazoUtil.ProcessStart("http://www.vendor.example/home/privacy");
        }

    }
}

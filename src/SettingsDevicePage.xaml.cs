/*
 * Backs a WPF settings page for the connected device: an audio prompt mode and an auto standby
 * toggle driven through a HID control, the firmware version display, firmware update checks and a
 * factory reset. The constructor resolves a firmware update ID from the device category and
 * registers two callbacks, so changes reported by the device update the controls. The page fills
 * itself lazily: the first Loaded event, or ResetPage(true), runs InitializePage, which builds the
 * HID rows, shows the firmware version and refreshes the last-checked information. User changes go
 * back to the device through the HID control, and the bUpdateUI flag stops the combo box handler
 * from writing while the page is being filled.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using CTSwUpd;

namespace Meltazo
{
    public partial class SettingsDevicePage : MeltazoPage
    {
        MeltazoControl MeltazoCtrl;
        /// <summary>
        /// Null when no HID control was passed in; InitializeHIDControls then hides both HID rows,
        /// and btnRestoreDefault_Click skips the device reset.
        /// </summary>
        HIDControl hidCtrl;
        MainWindow mainWin;
        CTAudioLibrary AudioLibrary;
        MeltazoAppSavedProfile AppSavedProfileMgr;
        MeltazoFWSavedProfile FWSavedProfileMgr;
        /// <summary>
        /// bUpdateUI is true only while InitializePage runs. bFirstLaunch starts true so the first
        /// Loaded event initializes the page, and ResetPage(false) sets it again to defer the next
        /// initialization.
        /// </summary>
        bool bUpdateUI,
            bFirstLaunch = true;
        /// <summary>
        /// Firmware update ID resolved once in the constructor and used for every version lookup
        /// and update check; when empty, UpdateLastCheckedFWInfo hides the whole firmware update
        /// area.
        /// </summary>
        string strFirmwareID = "";

        //Constructor
        public SettingsDevicePage(MeltazoControl malCtrl, MainWindow mainWinTemp, CTAudioLibrary TempAudioLibrary, MeltazoAppSavedProfile appSavedProfileMgrTemp, MeltazoFWSavedProfile fwSavedProfileMgrTemp,
            HIDControl hidCtrlTemp)
        {
            InitializeComponent();
            MeltazoCtrl = malCtrl;
            AudioLibrary = TempAudioLibrary;
            mainWin = mainWinTemp;

            string strHarewareID = "";
            // Keyboard and mouse categories use fixed hardware ID strings; any other device takes
            // the ID from the audio library, and the ID stays empty if the control or the library
            // is null.
            if (mainWin.nDeviceCategory == MainWindow.DeviceCategory.Keyboard)
            {
                strHarewareID = "USB_VID_041E_PID_3126";
            }
            else if (mainWin.nDeviceCategory == MainWindow.DeviceCategory.Mouse)
            {
                strHarewareID = "USB_VID_041E_PID_3127";
            }
            else
            {
                if (MeltazoCtrl != null && TempAudioLibrary != null)
                {
                    strHarewareID = TempAudioLibrary.HardwareID;
                }
            }
            this.strFirmwareID = ProductInfo.GetFirmwareUpdateID(strHarewareID);

            hidCtrl = hidCtrlTemp;
            // Registering these callbacks lets the device push audio prompt and auto sleep
            // changes, so the page reflects them without being re-initialized.
            if (hidCtrl != null)
            {
                hidCtrl.SetCBFnAudioPrompt(CBAudioPromptCtrl);
                hidCtrl.SetCBFnAutoSleepMode(CBAutoSleepMode);
            }
            AppSavedProfileMgr = appSavedProfileMgrTemp;
            FWSavedProfileMgr = fwSavedProfileMgrTemp;
        }

        //Call back functions
        public void CBAudioPromptCtrl(int iAudioPromptMode)
        {
            // The mode number is used directly as the combo box index, so it has to match that
            // mode's position among the items InitializeHIDControls added.
            cmbAudioPrompt.SelectedIndex = iAudioPromptMode;

        }
        public void CBAutoSleepMode(bool bAutoSleep)
        {
            cbAutoStandby.IsChecked = bAutoSleep;
            // Keeps the On/Off label in step with the checkbox, the same way InitializeHIDControls
            // sets it.
            cbAutoStandby.Content = ((bool)cbAutoStandby.IsChecked) ? MeltazoUtil.GetResourceString("resStrOn") : MeltazoUtil.GetResourceString("resStrOff");
        }

        //Override funtions
        public override void ResetPage(bool AUpdateNow)
        {
            // True rebuilds the page at once; false only re-arms bFirstLaunch, so the rebuild
            // waits for the next Loaded event.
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

        //Customized functions
        void InitializePage()
        {
            // Raised before the HID controls are filled so that selecting the current audio prompt
            // does not write it back to the device through cmbAudioPrompt_SelectionChanged;
            // cleared at the end.
            bUpdateUI = true;
            InitializeHIDControls();

            // Must follow InitializeHIDControls, which sets both rows' visibility; the gap before
            // the restore button shows only when at least one HID row is visible.
            if (gridAudioPrompt.Visibility == Visibility.Visible || gridAutoStandby.Visibility == Visibility.Visible)
            {
                gridGapB4RestoreDefault.Visibility = Visibility.Visible;
            }
            else
            {
                gridGapB4RestoreDefault.Visibility = Visibility.Hidden;
            }


            string strFirmwareUpdateID = "";
            // Repeats the constructor's hardware ID resolution; here strFirmwareUpdateID holds the
            // hardware ID and strHarewareID the mapped update ID.
            if (mainWin.nDeviceCategory == MainWindow.DeviceCategory.Keyboard)
            {
                strFirmwareUpdateID = "USB_VID_041E_PID_3126";
            }
            else if (mainWin.nDeviceCategory == MainWindow.DeviceCategory.Mouse)
            {
                strFirmwareUpdateID = "USB_VID_041E_PID_3127";
            }
            else
            {
                if (MeltazoCtrl != null && AudioLibrary != null)
                {
                    strFirmwareUpdateID = AudioLibrary.HardwareID;
                }
            }
            string strHarewareID = ProductInfo.GetFirmwareUpdateID(strFirmwareUpdateID);

            string strFWVersion = "";
            string strDevName = "";
            string strSerialNum = "";
            // The version, device name and serial number come back through the ref arguments;
            // untouched values leave the name label empty and the version label with just its
            // caption.
            MeltazoUtil.GetFirmwareVersion(MeltazoCtrl, strHarewareID, ref strFWVersion, ref strDevName, ref strSerialNum);

            lblDeviceName.Content = strDevName;
            lblVersion.Content = MeltazoUtil.GetResourceString("resStrFirmwareVersion") + " " + strFWVersion;

            UpdateLastCheckedFWInfo();

            bUpdateUI = false;
        }

        void btnBack_Click(object sender, RoutedEventArgs e)
        {
        }

        void InitializeHIDControls()
        {
            // Without a HID control neither device setting can be read, so both rows are hidden
            // and nothing else here runs.
            if (hidCtrl == null)
            {
                gridAudioPrompt.Visibility = Visibility.Hidden;
                gridAutoStandby.Visibility = Visibility.Hidden;
                return;
            }


            //Initialize Audio Prompts
            cmbAudioPrompt.Items.Clear();
            // The audio prompt row is shown only if the device reports support for the
            // supported-prompt query in the device control class.
            if (hidCtrl.IsFeatureAvailable((UInt32)CTHIDRpALibrary.DEVICECONTROLPARAMCODE.GetSupportedAudioPromptControl, (UInt32)CTHIDRpALibrary.RP_SETPARAMDATACLASS.DEVICE_CTRL))
            {
                CTHIDRpALibrary.GETDEVICECONTROLPARAM_GetSupportedAudioPromptControl controls = new CTHIDRpALibrary.GETDEVICECONTROLPARAM_GetSupportedAudioPromptControl();
                if (hidCtrl.EnumAudioPrompts(ref controls) == true)
                {
                    for (int i = 0; i < (long)controls.dwTotalNumberOfAudioPromptControl; ++i)
                    {
                        string strModeName = "";
                        // A code matching none of the three known modes leaves strModeName empty,
                        // so CreateAudioPromptComboBoxItem returns null and a null entry is added
                        // to the list.
                        if (controls.dwAudioPromptControlArray[i] == (UInt32)CTHIDRpALibrary.DevAudioPromptCtrl.DISABLE_ALL_AUDIO_PROMPS)
                        {
                            strModeName = MeltazoUtil.GetResourceString("resStrAudioPromptsModeNone");
                        }
                        else if (controls.dwAudioPromptControlArray[i] == (UInt32)CTHIDRpALibrary.DevAudioPromptCtrl.ENABLE_ALL_AUDIO_PROMPS)
                        {
                            strModeName = MeltazoUtil.GetResourceString("resStrAudioPromptsModeVoiceAndTones");
                        }
                        else if (controls.dwAudioPromptControlArray[i] == (UInt32)CTHIDRpALibrary.DevAudioPromptCtrl.OTHER_ON_DEMAND_PROMPTS_ONLY)
                        {
                            strModeName = MeltazoUtil.GetResourceString("resStrAudioPromptsModeTonesOnly");
                        }
                        // The Tag holds the raw mode code as a decimal string, for example code 0
                        // becomes "0"; cmbAudioPrompt_SelectionChanged sends this string back to
                        // the device.
                        cmbAudioPrompt.Items.Add(CreateAudioPromptComboBoxItem(strModeName, Convert.ToUInt16(controls.dwAudioPromptControlArray[i]).ToString()));
                    }
                    Util.FitComboBoxToContents(ref cmbAudioPrompt, 10);
                }
                // Skipped when enumeration fails or reports no modes, leaving nothing selected
                // while the row stays visible.
                if (cmbAudioPrompt.Items.Count > 0)
                {
                    cmbAudioPrompt.SelectedIndex = hidCtrl.GetCurrentAudioPrompt();
                }
                gridAudioPrompt.Visibility = Visibility.Visible;
            }
            else
            {
                gridAudioPrompt.Visibility = Visibility.Hidden;
            }

            //Initialize sleep/standby mode
            if (hidCtrl.IsFeatureAvailable((UInt32)CTHIDRpALibrary.DEVICECONTROLPARAMCODE.GetConfigData, (UInt32)CTHIDRpALibrary.RP_SETPARAMDATACLASS.DEVICE_CONFIG_CTRL))
            {
                // The standby row appears only if the device supports the config data query; its
                // current state seeds the checkbox and its label.
                bool bAutoSleepMode = hidCtrl.GetCurrentAutoSleepMode();
                cbAutoStandby.IsChecked = bAutoSleepMode;
                cbAutoStandby.Content = ((bool)cbAutoStandby.IsChecked) ? MeltazoUtil.GetResourceString("resStrOn") : MeltazoUtil.GetResourceString("resStrOff");
                gridAutoStandby.Visibility = Visibility.Visible;
            }
            else
            {
                gridAutoStandby.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Returns null for empty content, so only modes with a resolved display name get a real
        /// item.
        /// </summary>
        private ComboBoxItem CreateAudioPromptComboBoxItem(string AContent, string ALang)
        {
            ComboBoxItem cbi = null;
            if (AContent != "")
            {
                cbi = new ComboBoxItem()
                {
                    Content = AContent,
                    Tag = ALang
                };
            }

            return cbi;
        }

        private void cmbAudioPrompt_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores selection changes made while InitializePage fills the list, so only user
            // choices reach the device.
            if (bUpdateUI == true)
            {
                return;
            }

            if (cmbAudioPrompt.SelectedIndex >= 0)
            {
                try
                {
                    // Exceptions from the cast or the device call are swallowed, leaving the
                    // selection shown but possibly not applied.
                    ComboBoxItem cbi = (ComboBoxItem)cmbAudioPrompt.SelectedItem;
                    if ((cbi != null) && (cbi.Tag is string))
                    {
                        string strLang = (string)cbi.Tag;
                        hidCtrl.SetCurrentAudioPrompt(strLang);

                        // Reports "None" only for mode "0"; any other mode, including the
                        // tones-only one, is labelled "Voice and Tones".
                        CTGA.SendEvent("Speaker Settings", "Audio Prompts", (strLang.Equals("0") == true) ? "None" : "Voice and Tones", 0);
                    }
                }
                catch { }
            }
        }
        void OnAudioPromptCtrlChangedEvent()
        {
        }

        void btnRestoreDefault_Click(object sender, RoutedEventArgs e)
        {
            bool bKeyboordOrMouse = (mainWin.nDeviceCategory == MainWindow.DeviceCategory.Keyboard) || (mainWin.nDeviceCategory == MainWindow.DeviceCategory.Mouse);
            // Keyboards and mice get the generic confirmation text, other devices the standard
            // factory reset text; nothing changes unless OK is chosen.
            string sMsg = MeltazoUtil.GetResourceString((bKeyboordOrMouse == true) ? "resStrMsgConfirmFactoryResetGeneric" : "resStrMsgConfirmFactoryReset");
            if (MeltazoUtil.ShowMessageBox(sMsg, App.AppTitle, MessageBoxButton.OKCancel, MessageBoxResult.None) == MessageBoxResult.OK)
            {
                //When App starts, it always saves settings to "0" profile from activedata.
                //However, fw does not store User Assigned Sound to its saved profile.
                //Therefore, if User acts a sequence of (UsrAssignedToneStd -> Personal "0" -> UsrAssignedToneStd -> Factory Reset). 
                //After "factory reset", the User Assigned Sound still exits, but it mismatches with "0" saved profile in App.
                //We have to restore the "0" profile with the info of ScratchSlot to solve the inconsistence.
                uint dwRestoreProfileIndex;
                // The restore index is the firmware scratch slot when the firmware profile manager
                // exists, otherwise 0, and it is saved as a personal profile before the device is
                // reset.
                if (AppSavedProfileMgr != null)
                {
                    dwRestoreProfileIndex = 0;
                    if (FWSavedProfileMgr != null)
                    {
                        dwRestoreProfileIndex = FWSavedProfileMgr.GetScratchSlotProfileIndex();
                    }
                    AppSavedProfileMgr.SaveAsPersonalProfile(dwRestoreProfileIndex, false);
                }
                mainWin.SaveKeybordMousePersonalProfile();
            

                //Reset HotKey and Mouse DPI
                mainWin.ResetHotKeyInfo();
                if (mainWin.nDeviceCategory == MainWindow.DeviceCategory.Keyboard)
                {
                    KeyboardPerformanceMenuPage.RestoreRepeatDelayAndRate();
                }

                //Restore default for device.
                if (this.hidCtrl != null)
                {
                    // Device-side defaults are restored only when a HID control exists.
                    this.hidCtrl.ResetHIDDevice();
                }

                bool bApplyDefaultProfile = false;
                // When the device reports headphone jack detection and the jack is inserted, the
                // app's default profile is applied instead of the control's general restore.
                if (ProductInfo.CheckHeadphoneJackInserted(AudioLibrary.HardwareID) == true)
                {
                    //Call back to load apporiate DPL, FX and CD settings for headphone insertion statis
                    if (mainWin.IsHeadphoneJackInserted() == true)
                    {
                        if (AppSavedProfileMgr != null)
                        {
                            AppSavedProfileMgr.SetDefaultProfile();
                            bApplyDefaultProfile = true;
                        }
                    }
                }
                // Runs when the headphone path did not apply a profile, including when
                // AppSavedProfileMgr is null.
                if (bApplyDefaultProfile == false)
                {
                    MeltazoCtrl.RestoreDefault();
                    mainWin.RefreshDefaultProfileList();
                }

                // Refreshes the Lighting tab so it shows the reset state.
                mainWin.RefreshPage(MainWindow.MB5MenuTabIndex.Lighting);

                if (bKeyboordOrMouse == true)
                {
                    //Re-create hid control to get control ID, pass FALSE since there's no end dialog
                    Thread.Sleep(1000);
                    // Runs after a one-second pause on the thread handling the click, so the
                    // window does not respond during that second.
                    mainWin.TryInitializeKeyboardMouse(false, false, mainWin.nDeviceCategory);
                }
            }
        }

        private void SettingsDevicePg_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any exception from CTGA.SendView is swallowed so the initialization below still
                // runs.
                CTGA.SendView("Device");
            }
            catch { }

            // Initializes only once per arming: the flag is cleared first, so later Loaded events
            // skip the rebuild until ResetPage(false) sets it again.
            if (bFirstLaunch == true)
            {
                bFirstLaunch = false;
                InitializePage();
            }
        }

        private void cbAutoStandby_Click(object sender, RoutedEventArgs e)
        {
            // The row is hidden when hidCtrl is null, so this click normally arrives with a HID
            // control present; the new state goes to the device before the event is reported.
            this.hidCtrl.SetCurrentAutoSleepMode((bool)cbAutoStandby.IsChecked);
            try
            {
                CTGA.SendEvent("Speaker Settings", "Auto Standby", ((bool)cbAutoStandby.IsChecked) ? "On" : "Off", 0);
            }
            catch { }
        }
        void UpdateLastCheckedFWInfo()
        {
            // No update ID means updates cannot be checked, so the label, check button and bubble
            // are all hidden.
            if (string.IsNullOrEmpty(this.strFirmwareID) == true)
            {
                lblLastCheckedFW.Visibility = Visibility.Hidden;
                btnCheckFW.Visibility = Visibility.Hidden;
                imgUpdateFWBubble.Visibility = Visibility.Hidden;
                return;
            }

            lblLastCheckedFW.Visibility = Visibility.Visible;
            btnCheckFW.Visibility = Visibility.Visible;
            // The bubble is made visible here, then ShowUpdateFWNotification hides it again unless
            // a newer version is known.
            imgUpdateFWBubble.Visibility = Visibility.Visible;

            // Sets the ID before reading the last check date, so the date belongs to this device.
            FWUpdateManager.SetFirmwareID(this.strFirmwareID);
            DateTime dtTimeStamp = FWUpdateManager.GetLastCheckFirmwareUpdateDate();
            string strDateTime;
            // A zero-tick timestamp means no check has been recorded, shown as "-".
            if (dtTimeStamp.Ticks == 0)
            {
                strDateTime = "-";
            }
            else
            {
                strDateTime = Util.GetShortDateTimeString(dtTimeStamp);
            }
            lblLastCheckedFW.Content = MeltazoUtil.GetResourceString("resStrLastChecked") + ": " + strDateTime;

            //Show notification bubble.
            ShowUpdateFWNotification();
        }
        /// <summary>
        /// Shows the bubble only when the latest known firmware version is strictly newer than the
        /// device's version.
        /// </summary>
        void ShowUpdateFWNotification()
        {
            string strFirmwareUpdateID = this.strFirmwareID;
            string strDevName = "";
            // Seeded with "0.0.0" so that, if the ref value comes back unchanged, it still parses
            // and any published version compares as newer.
            string strTemp1 = "0.0.0";
            string strTemp2 = "";
            MeltazoUtil.GetFirmwareVersion(MeltazoCtrl, strFirmwareUpdateID, ref strTemp1, ref strDevName, ref strTemp2);
            // Version's constructor expects dotted numbers; a string in another format makes it
            // throw.
            Version currentFWVersion = new Version(strTemp1);

            Version latestFWVersion = new Version(FWUpdateManager.GetLatestFWVersion());
            // Compares component by component, for example latest 1.2.0 against current 1.1.9
            // gives a positive result and shows the bubble.
            bool bFoundNewVersion = latestFWVersion.CompareTo(currentFWVersion) > 0;
            if (bFoundNewVersion == true)
            {
                imgUpdateFWBubble.Visibility = Visibility.Visible;
            }
            else
            {
                imgUpdateFWBubble.Visibility = Visibility.Hidden;
            }
        }

        private void btnCheckFWUpdate_Click(object sender, RoutedEventArgs e)
        {
            string strFirmwareUpdateID = this.strFirmwareID;
            string strDevName = "";
            string strCurrentFWVersion = "";
            string strSN = "";
            // The update check runs only when the device version could be read; otherwise only the
            // last-checked info is refreshed.
            if (MeltazoUtil.GetFirmwareVersion(MeltazoCtrl, strFirmwareUpdateID, ref strCurrentFWVersion, ref strDevName, ref strSN) == true)
            {
                //Check FW
                Util.PrintDebug("Current FW version= " + strCurrentFWVersion);
                // The ID, device name and serial number are handed to FWUpdateManager before
                // CheckFirmwareUpdate is called.
                FWUpdateManager.SetFirmwareID(strFirmwareUpdateID);
                FWUpdateManager.SetDeviceName(strDevName);
                FWUpdateManager.SetSerialNumer(strSN);

                UpdateCheckStatus ucStatus = FWUpdateManager.CheckFirmwareUpdate(strCurrentFWVersion, false);
                // An available update needs no message here; failure and up-to-date results each
                // show a message box.
                if (ucStatus == UpdateCheckStatus.UpdateIsAvailable)
                {
                }
                else if (ucStatus == UpdateCheckStatus.FailToCheck)
                {
                    MeltazoUtil.ShowMessageBox(MeltazoUtil.GetResourceString("resStrMsgFailToCheckUpdate"), App.AppTitle, MessageBoxButton.OK, MessageBoxResult.None);
                }
                else if (ucStatus == UpdateCheckStatus.NoUpdateIsAvailable)
                {
                    MeltazoUtil.ShowMessageBox(String.Format(MeltazoUtil.GetResourceString("resStrFirmwareIsUpToDate"), strDevName), App.AppTitle, MessageBoxButton.OK, MessageBoxResult.None);
                }
            }
            // Refreshed after any check so the last-checked date and the bubble show the latest
            // result.
            UpdateLastCheckedFWInfo();
        }
    }
}

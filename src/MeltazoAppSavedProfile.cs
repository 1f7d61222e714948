/*
 * Keeps one audio device's effect profiles in step with the device. XML files from a factory
 * folder and a per-device save folder are flattened into Hashtables, and UpdateXMLListToMeltazoID
 * turns their settings keys into MeltazoControlID keys, with headphone values stored at ID + HPID.
 * LoadLastProfile picks the current file by comparing candidates with live values cached in
 * CurrentValueList, and CheckModified keeps HasModified up to date as controls change. Applying
 * writes values through MalCtrl or hidCtrl, saving reads live or firmware slot values back into
 * XML, and firmware saves turn a table into a command list. Most public methods do nothing until
 * GetProfileList has set HasInitialized.
 */
using static CTHIDRpALibrary;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Media.Imaging;

using etProfileTypeID = CTHIDRpALibrary.PROFILETYPEID;
namespace Meltazo
{
    /// <summary>
    /// Tracks sound-effect profiles for one device. Profiles are read from XML into Hashtables
    /// keyed by MeltazoControlID, compared against live device values, applied to the device, and
    /// written to firmware slots. HasModified records whether the live settings differ from the
    /// active profile file.
    /// </summary>
    public class MeltazoAppSavedProfile
    {
        /// <summary>
        /// Genre masks for SaveProfileDetailToFirmwareEx. Only the headphone value is compared
        /// anywhere in this class. The Prepare*MiscellaneousSingleCommand helpers test the whole
        /// mask for equality with it: a mask of exactly 0x2 reads the headphone_settings entries
        /// (ID + HPID), and any other mask, such as 0x0 or 0x3, reads the speaker entries.
        /// </summary>
        public const uint SetProfileIfoEx_GenreBitwiseMask_Bit0_Reserved = 0x0;
        public const uint SetProfileIfoEx_GenreBitwiseMask_Bit1_Speaker = 0x0;
        public const uint SetProfileIfoEx_GenreBitwiseMask_Bit1_Headphone = 0x2;
        /// <summary>
        /// Highest sub ID given to a saved profile. SaveAsPersonalProfile always uses it, and
        /// GetSuitableUserSavedSubID starts its downward search from it.
        /// </summary>
        uint nMaxSubID = 63;
        /// <summary>
        /// Lowest sub ID among the prioritized user-saved files (main ID 0x7F) that LoadProfileList
        /// has seen. It starts at 63, only ever decreases, and is not reset when the list is
        /// rebuilt. SaveAsProfile and GetAndResolveSuitableUserSavedSubID take the value one below
        /// it. For example, saved files with sub IDs 63 and 62 make the next ID 61, and with no
        /// such files the first save gets 62. Once it reaches 0 they search the list for a gap
        /// instead.
        /// </summary>
        private uint nSmallestSubID = 63;
        /// <summary>
        /// Folder for avatars that are not factory images. GetAvatarFullname falls back to it and
        /// CheckAndCreateAvatarFolder creates it. Callers append bare file names to it by string
        /// concatenation, so it must end with a separator, as it does.
        /// </summary>
        static string UserAvatarFolder = Path.Combine(
            System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData),
            "Fabrikam\\Shared\\SoundCore\\Avatar\\");

        /// <summary>
        /// Folder for factory avatar images. CheckAndCreateFactoryAvatar writes them from embedded
        /// resources, and GetAvatarFullname searches here first. Like UserAvatarFolder, it ends
        /// with a separator because names are appended by concatenation.
        /// </summary>
        static string FactoryAvatarFolder = Path.Combine(
           System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData),
           "Fabrikam\\" + ProductInfo.GetAppDataFolderName() + "\\avatar\\");

        /// <summary>
        /// Values of the active profile, keyed by MeltazoControlID after UpdateXMLListToMeltazoID has
        /// run. Every load replaces it with a fresh table, so stale keys from a previous profile
        /// never survive.
        /// </summary>
        Hashtable MalXMLList = new Hashtable();
        /// <summary>
        /// Cache of live device values as strings, keyed by MeltazoControlID and filled by
        /// GetCurrentValue. CheckModified drops the entry of the control that just changed before
        /// re-reading it, and LoadLastProfile clears the whole cache. A compare therefore never
        /// reuses a value older than the last change notification for that control.
        /// </summary>
        Hashtable CurrentValueList = new Hashtable();
        /// <summary>
        /// Offset added to an MeltazoControlID to make the headphone_settings variant of the same
        /// key. Speaker and headphone values can then share one Hashtable, e.g. THXBassValue for
        /// headphones is stored at THXBassValue + 50000.
        /// </summary>
        private const int HPID = 50000;
        /// <summary>
        /// Avatar path as it was when the current profile was loaded or saved. CheckAvatarModified
        /// compares it with Avatar, ignoring case, to decide whether picking a new avatar marks the
        /// profile modified.
        /// </summary>
        private string CurrentProfileAvatar = "";

        /// <summary>
        /// While false, CheckModified ignores notifications for THXSurroundEnable, THXSurroundValue
        /// and THXSurroundMode, so repeated callbacks for those controls cannot change HasModified.
        /// It is set through PauseUpdateForTHXSurround.
        /// </summary>
        bool UpdateCallbackForTHXSurround = true;

        /// <summary>
        /// Raised synchronously by CallMeltazoAppSavedProfileStatusChanged with ProfileChanged,
        /// ProfileListChanged or ProfileItemDeleted. Handlers run on whatever thread called the
        /// method that raised it.
        /// </summary>
        public event MeltazoAppSavedProfileStatusChangedEventHandler<MeltazoAppSavedProfileStatusID> MeltazoAppSavedProfileStatusChanged;
        /// <summary>
        /// All non-lighting parameter reads and writes, and every firmware slot operation, go
        /// through this object.
        /// </summary>
        private MeltazoControl MalCtrl;
        private CTAudioLibrary AudioLibrary;
        /// <summary>
        /// Used only for the LightingEnable and LightingPattern controls. It may be null; lighting
        /// values then read as unavailable and are not applied.
        /// </summary>
        private HIDControl hidCtrl;
        /// <summary>
        /// Profiles offered to the user, kept in ProfileIDComparisonFunction order by
        /// InitializeProfileList and InsertProfileToProfileList. Public indices into it are
        /// 1-based, so index i means element i-1. Index 0 stands for the personal or modified
        /// state.
        /// </summary>
        private List<MeltazoAppSavedProfileInfo> MeltazoAppSavedProfileList;

        /// <summary>
        /// True when LoadLastProfile accepted the hardware ID through CheckHardwareIDSupported, or
        /// when MeltazoUtil.IsInternalTest allows profiles without a supported device.
        /// </summary>
        public bool ProfileSupported
        {
            get
            {
                return (CurrentHardwareID != "") || MeltazoUtil.IsInternalTest();
            }
        }

        /// <summary>
        /// Setting the path also stores it under the device's registry key as "Profile", which
        /// LoadLastProfile reads back as the last selection. LoadAndCompareProfileFromXML,
        /// LoadLastProfile's reset and ClearAllProfiles write _CurrentProfileFullName directly, so
        /// probing candidate files does not overwrite the stored choice.
        /// </summary>
        private string CurrentProfileFullName
        {
            set
            {
                _CurrentProfileFullName = value;
                // Save to registry

                Util.PrintDebug("Save filename to registry: " + _CurrentProfileFullName);
                // With no supported hardware ID there is no key to write under, so the path stays
                // in memory only.
                if (CurrentHardwareID != "")
                {
                    MeltazoUtil.SetCurrentUserRegistryKey(GetRegistryProfileKey(), "Profile", _CurrentProfileFullName);
                }
            }
            get
            {
                return _CurrentProfileFullName;
            }
        }

        private string _CurrentProfileFullName = "";

        /// <summary>
        /// Gate for most public methods, which return early while it is false. GetProfileList sets
        /// it after building the list. ClearAllProfiles clears it so the next GetProfileList
        /// rebuilds. LoadLastProfile holds it false during its work and restores the previous value
        /// at its normal end.
        /// </summary>
        bool HasInitialized = false;
        /// <summary>
        /// True when the live settings differ from the file at CurrentProfileFullName. While it is
        /// set, GetProfileDisplayName returns the personal title and GetProfileIndex returns 0.
        /// Several methods assign it directly without an event; SetProfileModified raises
        /// ProfileChanged only when the value actually changes.
        /// </summary>
        bool HasModified = false;

        /// <summary>
        /// Setting a value different from the current one resolves and stores it through SetAvatar,
        /// then compares the result with CurrentProfileAvatar. Setting the same value does nothing,
        /// not even a registry write. The check is against the raw value, so a bare name that
        /// resolves to the current full path still goes through SetAvatar.
        /// </summary>
        public string Avatar
        {
            get
            {
                return _Avatar;
            }
            set
            {
                if (value != _Avatar)
                {
                    SetAvatar(value);

                    // Only the avatar is compared here; effect values are not re-read.
                    if (CheckAvatarModified() == true)
                    {
                        SetProfileModified(true);
                    }
                    else
                    {
                        RevertProfileModified();
                    }
                }
            }
        }

        /// <summary>
        /// Resolves and stores an avatar path; the result is either "" or an existing file. A bare
        /// file name is first mapped by GetAvatarFullname, after CheckAndCreateAvatarFolder has
        /// made sure the folders and factory images exist. For example, "a.png" becomes
        /// FactoryAvatarFolder + "a.png" if that file exists, else UserAvatarFolder + "a.png", and
        /// "" if that is missing as well. The result is saved in the registry as "Avatar" when a
        /// hardware ID is set.
        /// </summary>
        private void SetAvatar(string ANewAvatar)
        {
            bool bInitialized = HasInitialized;
            if (ANewAvatar != "")
            {
                // Path.GetDirectoryName gives "" for a bare name, such as the one SaveProfileToXML
                // stores in info/avatar. Only such names are resolved against the avatar folders;
                // names with any folder part are used as given.
                if (Path.GetDirectoryName(ANewAvatar) == "")
                {
                    CheckAndCreateAvatarFolder();
                    ANewAvatar = GetAvatarFullname(ANewAvatar);
                }
                // A path that does not exist on disk clears the avatar instead of keeping a path
                // to nothing.
                if (File.Exists(ANewAvatar) == true)
                {
                    _Avatar = ANewAvatar;
                }
                else
                {
                    _Avatar = "";
                }
            }
            else
            {
                _Avatar = "";
            }

            // Save to registry
            if (CurrentHardwareID != "")
            {
                // LoadLastProfile reads this value back when it falls back to the personal
                // profile.
                MeltazoUtil.SetCurrentUserRegistryKey(GetRegistryProfileKey(), "Avatar", _Avatar);
            }

            // The flag is left as it was before.
            HasInitialized = true; // work around (prevent hasModified from becoming true)
            HasInitialized = bInitialized;
        }

        string _Avatar = "";
        /// <summary>
        /// Set by LoadLastProfile from ProductInfo.SupportAppProfileSync. CheckValidProfileXML
        /// passes it as the convert flag, so list entries loaded by LoadProfileList carry
        /// MeltazoControlID keys only when it is true. The info_ entries used for names and IDs are
        /// never converted, so listing works either way.
        /// </summary>
        bool SupportProfileSync;
        /// <summary>
        /// Empty when LoadLastProfile found the device unsupported or ClearAllProfiles ran. Every
        /// registry write in this class, SaveProfileToXML and ExportProfileToXML check it, so ""
        /// turns persistence off.
        /// </summary>
        string CurrentHardwareID = "";
        /// <summary>
        /// Used instead of the hardware ID as the registry key when ProductInfo.SaveHostProfile is
        /// set; see GetRegistryProfileKey.
        /// </summary>
        string CurrentEndpointID = "";
        /// <summary>
        /// Returns "" when the device was unsupported at the last LoadLastProfile.
        /// </summary>
        public string GetCurrentHardwareID()
        {
            return CurrentHardwareID;
        }

        /// <summary>
        /// File locations. The factory and save folders stay "" until LoadLastProfile or
        /// InitializeProfileListTocheckDuplicate sets them, and Directory.Exists("") is false, so
        /// LoadProfileList finds nothing before then. The personal path is set only by
        /// LoadLastProfile's fallback.
        /// </summary>
        string ProfileSaveFolder = "";
        string ProfileSavePersonalFolder = "";
        string ProfileFactoryFolder = "";

        /// <summary>
        /// Version written into info/version of every file that SaveProfileToXML and
        /// ExportProfileToXML produce, and the upper limit in CheckVersionCompatiblity. A file
        /// version of "1.0" is special: UpdateXMLListToMeltazoID then reads the thx_ element names.
        /// </summary>
        string CurrentXMLVersion = "2.0";
        /// <summary>
        /// Element names in saved files. The lookups in this class expect the parser to flatten
        /// them into underscore-joined keys. For example, info/profile_name becomes
        /// "info_profile_name", and the enable attribute of settings/surround becomes
        /// "settings_surround_enable". GetInfoKey, GetSettingsKey and GetHeadphoneSettingsKey
        /// rebuild these prefixes.
        /// </summary>
        string strXMLHeader = "profile";
        string strXMLInfo = "info";
        string strXMLAvatar = "avatar";
        string strXMLDeviceID = "device_id";
        string strXMLProfileMainID = "profile_id";
        string strXMLProfileSubID = "profile_sub_id";
        string strXMLProfileName = "profile_name";
        string strXMLVersion = "version";
        string strXMLSettings = "settings";
        string strXMLHeadphoneSettings = "headphone_settings";

        /// <summary>
        /// Attribute names inside effect elements. Band attributes count from zero: strXMLBand1 is
        /// "band0", so EqualizerBand1 and CustomEQBand1 map to band0 and EqualizerBand10 maps to
        /// band9.
        /// </summary>
        string strXMLEnable = "enable";
        string strXMLLevel = "level";
        string strXMLCrossoverFreq = "cross_freq";
        string strXMLMode = "mode";
        string strXMLPlusMode = "plus_mode";
        string strXMLPreset = "preset";
        string strXMLBand1 = "band0";
        string strXMLBand2 = "band1";
        string strXMLBand3 = "band2";
        string strXMLBand4 = "band3";
        string strXMLBand5 = "band4";
        string strXMLBand6 = "band5";
        string strXMLBand7 = "band6";
        string strXMLBand8 = "band7";
        string strXMLBand9 = "band8";
        string strXMLBand10 = "band9";
        string strXMLGain = "gain";
        string strXMLPreamp = "preamp";
        /// <summary>
        /// Booleans are written as these words. StringToBool accepts "true" in any case and takes
        /// everything else as false. PrepareMiscellaneousSingleCommand turns them into 1 and 0, and
        /// CheckIDModified_FW treats them as equal to firmware "1" and "0".
        /// </summary>
        string strXMLTrue = "true";
        string strXMLFalse = "false";
        string strXMLPattern = "pattern";
        string strXMLPresetName = "preset_name";

        string strXMLPitch = "pitch";
        string strXMLFormants = "formants";
        string strXMLF1 = "f1";
        string strXMLF2 = "f2";
        string strXMLF3 = "f3";
        string strXMLQuiver = "quiver";
        string strXMLModulation = "modulation";
        string strXMLVariability = "variability";
        /// <summary>
        /// ApplyColorThemeSettings reads this element's mode attribute back as
        /// "settings_color_mode", a key that UpdateXMLListToMeltazoID leaves unconverted.
        /// </summary>
        string strXMLColorTheme = "color";

        /// <summary>
        /// Speaker configuration and bass management elements. UpdateXMLListToMeltazoID maps the
        /// spkcfg mode to SpkConfig, and the swf_mgt enable, cross_freq and gain attributes to the
        /// SpkSwf* IDs.
        /// </summary>
        string strXMLSpkCfg = "spkcfg";
        string strXMLSwfMgt = "swf_mgt";

        /// <summary>
        /// Effect elements written, in this order, when a file's settings come from firmware slot
        /// detail. InsertFWDetailSettings appends one element per entry even when no firmware
        /// parameter maps to it, so an effect without data appears as an empty element.
        /// </summary>
        string[] TargetEffect = {
                      "surround",
                      "crystalizer",
                      "bass",
                      "svm",
                      "dlgplus",
                      "graphic_eq",
                      "voicefx"
                  };

        /// <summary>
        /// Element names, public so other code can address the same sections. The thx_ forms are
        /// read only from version 1.0 files, where UpdateXMLListToMeltazoID maps them onto the same
        /// IDs as the plain names.
        /// </summary>
        public const string strXMLSurround = "surround";
        public const string strXMLTHXSurround = "thx_surround";
        public const string strXMLCrystalizer = "crystalizer";
        public const string strXMLTHXCrystalizer = "thx_crystalizer";
        public const string strXMLBass = "bass";
        public const string strXMLTHXBass = "thx_bass";
        public const string strXMLSmartVolume = "svm";
        public const string strXMLTHXSmartVolume = "thx_svm";
        public const string strXMLDialogPlus = "dlgplus";
        public const string strXMLTHXDialogPlus = "thx_dlgplus";
        public const string strXMLSimpleSurround = "stereo_surround";
        public const string strXMLVoiceFX = "voicefx";
        public const string strXMLNoiseReduction = "noise_reduction";
        public const string strXMLAEC = "echo_cancellation";
        public const string strXMLScoutMode = "scout_mode";
        public const string strXMLEqualizer = "graphic_eq";
        public const string strXMLVoicingEqualizer = "voicing_eq";
        public const string strXMLEAXEnv = "eax_effects";
        public const string strXMLLighting = "lighting";

        /// <summary>
        /// Stores the collaborators and an empty list. Folders, hardware ID and endpoint stay ""
        /// until LoadLastProfile runs. The list stays empty until GetProfileList or
        /// InitializeProfileListTocheckDuplicate fills it.
        /// </summary>
        public MeltazoAppSavedProfile(MeltazoControl ACtrl, CTAudioLibrary AudioLib, EncoderManager AEncoderMgr, HIDControl AHidCtrl)
        {
            // Card products only write EQ band values that differ from the device, see
            // CheckAndSetMeltazoValueAsFloat.
            CheckPresetValueBeforeApply = ProductInfo.IsMeltazoCardProduct();

            MalCtrl = ACtrl;
            AudioLibrary = AudioLib;
            hidCtrl = AHidCtrl;

            MeltazoAppSavedProfileList = new List<MeltazoAppSavedProfileInfo>();
        }

        public void CBLEDONOFMode(bool bLEDONOF)
        {
        }
        public void CBLEDActiveSlot(int ActiveSlotMode)
        {
        }
        public void ActivepatternCtrl(int ActivepatternMode)
        {
        }
        /// <summary>
        /// AEnable is stored as given: false makes CheckModified skip the three THXSurround
        /// controls, and true brings their checks back.
        /// </summary>
        public void PauseUpdateForTHXSurround(bool AEnable)
        {
            UpdateCallbackForTHXSurround = AEnable;
        }

        /// <summary>
        /// Factory profiles are read from under the application folder in one of three layouts.
        /// With SaveHostProfile set it is a host-GUID subfolder; with
        /// LoadFactoryProfileByHardwareID set it is a hardware-ID subfolder; otherwise it is the
        /// shared profile folder. For example, hardware ID "X" with only the second option gives
        /// &lt;app folder&gt;\profile\X. Profile.ini, read by GetFactoryDefaultProfileName, lives
        /// in the same folder.
        /// </summary>
        private void SetProfileFactoryFolder(string AHardwareID)
        {
            string DataFolder;
            if(ProductInfo.SaveHostProfile())
            {
                DataFolder = "profile\\{" + MalLgcyLib.HostGuid.ToString() + "}";
            }
            else if (ProductInfo.LoadFactoryProfileByHardwareID())
            {
                DataFolder = "profile\\" + AHardwareID;
            }
            else
            {
                DataFolder = "profile";
            }
            ProfileFactoryFolder = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DataFolder);
        }

        /// <summary>
        /// Saved profiles go under the machine-wide common documents folder, in a host-GUID or
        /// hardware-ID subfolder. The folder is only named here; SaveAsProfile,
        /// SaveAsPersonalProfile and ImportProfile create it when they first write.
        /// </summary>
        private void SetProfileSaveFolder(string AHardwareID)
        {
            string DataFolder;
            if (ProductInfo.SaveHostProfile())
            {
                DataFolder = "Fabrikam\\" + ProductInfo.GetAppDataFolderName() + "\\profile\\{" + MalLgcyLib.HostGuid.ToString() + "}";
            }
            else
            {
                DataFolder = "Fabrikam\\" + ProductInfo.GetAppDataFolderName() + "\\profile\\" + AHardwareID;
            }
            // Common documents is shared by all accounts on the machine, so saved profiles are
            // visible to every user, while the selection is stored through
            // SetCurrentUserRegistryKey.
            ProfileSaveFolder = System.IO.Path.Combine(
                          System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonDocuments),
                          DataFolder);
        }
        /// <summary>
        /// Registry subkey for the Profile, Avatar and Profile_Slot&lt;n&gt; values. With host
        /// profiles it is keyed by endpoint, so two endpoints of one device keep separate
        /// selections; otherwise it is keyed by CurrentHardwareID.
        /// </summary>
        public string GetRegistryProfileKey()
        {
            if (ProductInfo.SaveHostProfile())
            {
                return "Settings\\" + CurrentEndpointID;
            }
            else
            {
                return "Settings\\" + CurrentHardwareID;
            }
        }
        /// <summary>
        /// The result is a file path, not a folder: LoadLastProfile passes "PersonalSound.xml" as
        /// the name and loads that path directly. It always uses the hardware-ID layout, whatever
        /// SaveHostProfile says.
        /// </summary>
        private void setPersonalSaveFolder(string AHardwareID, string name)
        {
            string DataFolder = "Fabrikam\\" + ProductInfo.GetAppDataFolderName() + "\\profile\\" + AHardwareID + "\\" + name;
            ProfileSavePersonalFolder = System.IO.Path.Combine(
                          System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonDocuments),
                          DataFolder);
        }

        /// <summary>
        /// Returns to the no-device state: the list is emptied, the hardware and endpoint IDs and
        /// the current file are cleared, and HasInitialized becomes false so the next
        /// GetProfileList rebuilds. MalXMLList, HasModified and the value cache are not touched.
        /// ProfileChanged is raised so listeners refresh.
        /// </summary>
        public void ClearAllProfiles()
        {
            HasInitialized = false;

            MeltazoAppSavedProfileList.Clear();
            CurrentHardwareID = "";
            CurrentEndpointID = "";
            _CurrentProfileFullName = "";
 
            CallMeltazoAppSavedProfileStatusChanged(MeltazoAppSavedProfileStatusID.ProfileChanged);
        }

        /// <summary>
        /// Re-checks one control after it changed. Nothing happens without a current profile file,
        /// or when the active profile has no entry for AID under its plain ID. Otherwise the cached
        /// live value is dropped and re-read, and a difference sets HasModified, which raises a
        /// ProfileChanged event.
        /// </summary>
        public void CheckModified(MeltazoControlID AID)
        {
            // Without a current file there is nothing to compare against, so change notifications
            // are ignored.
            if (CurrentProfileFullName != "")
            {
                // Update THX Surround callback may be called multiple times
                // Ignore it when THX Surround is handled by driver
                if (UpdateCallbackForTHXSurround == false)
                {
                    if ((AID == MeltazoControlID.THXSurroundEnable) ||
                        (AID == MeltazoControlID.THXSurroundValue) ||
                        (AID == MeltazoControlID.THXSurroundMode))
                    {
                        return;
                    }
                }

                // The presence check uses the plain ID, even when CheckIDModified compares the
                // headphone half.
                if (MalXMLList.ContainsKey(AID) == true)
                { 
                    // Dropping the cached entry makes GetCurrentValue read the control again. The
                    // compare then sees the value that triggered this call, not the one cached
                    // during load.
                    RemoveCurrentValue(AID);
                    if (CheckIDModified(MalXMLList, AID) == true)
                    {
                        SetProfileModified(true);
                    }
                    else
                    {
                        RevertProfileModified();
                    }
                }
            }

        }

        private void RevertProfileModified()
        {
        }



        /// <summary>
        /// Both paths are lower-cased before comparing, so paths differing only in case count as
        /// the same avatar.
        /// </summary>
        private bool CheckAvatarModified()
        {
            if (CurrentProfileAvatar.ToLower() != Avatar.ToLower())
            {
                Util.PrintDebug("Profile settings mismatch: Avatar P: " + CurrentProfileAvatar + " C: " + Avatar);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Chooses which half of a profile table the compare and apply helpers read: true means ID
        /// + HPID, the headphone_settings values. It is set only through ApplyHeaphoneSettingsFlag;
        /// the firmware Prepare helpers decide by genre mask instead.
        /// </summary>
        bool bApplyHeaphoneSettings = false;

        /// <summary>
        /// Reports a difference only when three things hold: the profile has a value for the
        /// control, the live value can be read, and the two strings differ. A missing key or an
        /// unreadable control counts as unchanged, so a profile saved without an effect never marks
        /// that effect modified. The profile key carries the headphone offset, but the live read
        /// uses the plain ID. Text is compared exactly, so "0.5" and "0.50" differ.
        /// </summary>
        private bool CheckIDModified(Hashtable AHashList, MeltazoControlID AID)
        {
            MeltazoControlID IDtoUse = AID;
            if (bApplyHeaphoneSettings)
            {
                IDtoUse = AID + HPID;
            }

            string currValue;
            // && short-circuits, so the device is not read at all for controls the profile lacks.
            if ((AHashList.ContainsKey(IDtoUse) == true) &&
                (GetCurrentValue(AID, out currValue) == true))
            {
                if ((string)(AHashList[IDtoUse]) != currValue)
                {
                    Util.PrintDebug("Profile settings mismatch: " + AID + " P: " + (string)(AHashList[IDtoUse]) + " C: " + currValue);

                    if (AID == MeltazoControlID.EqualizerActivePreset)
                    {
                        if ((string)(AHashList[IDtoUse]) == "0") //EQ_BYPASS
                        {
                            return false; //////  special handling 
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        private bool CheckIDModified_FW(Hashtable AHashList, stEffectsParamDetail AParamDetail)
        {
            MeltazoControlID IDtoUse = MeltazoUtil.GetEffectMeltazoID(AParamDetail.ProfileEffectID, AParamDetail.ProfileEffectParamID);

            if (IDtoUse == MeltazoControlID.EqualizerActivePreset ||
                IDtoUse == MeltazoControlID.MicVoiceFXActivePreset)
            {
                Util.PrintDebug("Work Around: Skip checking of ActivePreset, Since we check the individual param already.");
                return false;  //////  special handling 
            }

            if (AHashList.ContainsKey(IDtoUse) == true)
            {
                // ReplaceHashListKeyWithDecimalCheck reformatted profile decimals through float
                // and invariant culture, and firmware floats are rendered the same way, so equal
                // numbers produce equal text.
                string strValueCurr = ConvertParamDetailToString(AParamDetail);
                string strValueProfile = (string)(AHashList[IDtoUse]);
                // Profile booleans are words while firmware sends numbers. These two cases make
                // "true"/"1" and "false"/"0" count as equal; any other pairing falls through to
                // the plain text compare.
                if (strValueProfile == "true" && strValueCurr == "1")
                {
                    return false; // no changed
                }
                else if (strValueProfile == "false" && strValueCurr == "0")
                {
                    return false; // no changed
                }


                if ((string)(AHashList[IDtoUse]) != strValueCurr)
                {
                    Util.PrintDebug("FW Profile settings mismatch: " + IDtoUse + " P: " + (string)(AHashList[IDtoUse]) + " C: " + strValueCurr);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Renders a firmware parameter as text from the first four bytes of ParamValue. Type 1 and
        /// TypeUINT32 use the int view. TypeFLOAT uses the float view with invariant culture, so
        /// the decimal separator is always a dot. Any other type yields "0".
        /// </summary>
        private string ConvertParamDetailToString(stEffectsParamDetail AParamDetail)
        {
            switch (AParamDetail.ParamType)
            {
                case 1:
                    {
                        int n = ConvertBytesToInt(AParamDetail.ParamValue);
                        return n.ToString();
                    }
                case (int)MeltazoControlParamInfoType.TypeUINT32:
                    {
                        int n = ConvertBytesToInt(AParamDetail.ParamValue);
                        return n.ToString();
                    }
                case (int)MeltazoControlParamInfoType.TypeFLOAT:
                    {
                        float f = ConvertBytesToFloat(AParamDetail.ParamValue);
                        return f.ToString(CultureInfo.InvariantCulture);
                    }
                default:
                    ;
                    break;
            }

            return "0";
        }

        /// <summary>
        /// Copies the first four bytes into a UnionBytesEffect and returns its float view. Bytes
        /// beyond the fourth are ignored, and a shorter array throws IndexOutOfRangeException.
        /// </summary>
        private float ConvertBytesToFloat(byte[] AByteArray)
        {
            UnionBytesEffect effect = new UnionBytesEffect();
            effect.EffectByte1 = AByteArray[0];
            effect.EffectByte2 = AByteArray[1];
            effect.EffectByte3 = AByteArray[2];
            effect.EffectByte4 = AByteArray[3];

            return effect.EffectFloat;
        }

        /// <summary>
        /// Same as ConvertBytesToFloat but returns the int view, so the caller always gets a signed
        /// int.
        /// </summary>
        private int ConvertBytesToInt(byte[] AByteArray)
        {
            UnionBytesEffect effect = new UnionBytesEffect();
            effect.EffectByte1 = AByteArray[0];
            effect.EffectByte2 = AByteArray[1];
            effect.EffectByte3 = AByteArray[2];
            effect.EffectByte4 = AByteArray[3];

            return effect.EffectInt;
        }

        /// <summary>
        /// Reads the live value as a string and caches it until RemoveCurrentValue or
        /// ClearCurrentValueList. Returns false when the control cannot be read.
        /// </summary>
        private bool GetCurrentValue(MeltazoControlID AID, out string AStrValue)
        {
            // Only a cache miss touches the device; a hit returns the stored string directly.
            if (CurrentValueList.ContainsKey(AID) == false)
            {
                string strValue;
                // The group is the ID divided by 100 with integer division; for example, IDs 1200
                // to 1299 would all fall in group 12. Only the Lighting group is read over HID;
                // all other controls go to MalCtrl.
                MeltazoGroupID gID = (MeltazoGroupID)((int)AID / 100);
                if (gID == MeltazoGroupID.Lighting)
                {
                    // Lighting values are read over HID and yield "" when unsupported. Those ""
                    // results are not cached, so they are looked up again each time, and count as
                    // unreadable.
                    if (AID == MeltazoControlID.LightingPresetName)
                    {
                        strValue = "";
                    }
                    else if (hidCtrl == null)
                    {
                        strValue = "";
                    }
                    else if (hidCtrl.IsFeatureAvailable((uint)CTHIDRpALibrary.CTLED_AvailableFeatCmd_SetFeatMask.CTLED_AVAIL_FEAT_SETTING_ALL, (uint)CTHIDRpALibrary.CTLED_AvailableFeatCmd_SetFeatCmd.CTLED_USER_NOTI_LOCALIZED_STRING_AVAIL) == false)
                    {
                        strValue = "";
                    }
                    else
                    {
                        // Only LightingEnable and LightingPattern are read over HID. Any other
                        // lighting ID adds no entry and so reads as unavailable.
                        if(AID == MeltazoControlID.LightingEnable)
                        {
                            bool bStatus = hidCtrl.GetCurrentLEDONMode();
                            strValue = (bStatus == true) ? MalString.StringTrue : MalString.StringFalse;
                            CurrentValueList.Add(AID, strValue);
                        }
                        else if (AID == MeltazoControlID.LightingPattern)
                        {
                            strValue = hidCtrl.GetCurrentActiveLEDPattern().ToString();
                            CurrentValueList.Add(AID, strValue);
                        }
                    }
                }
                else if (MalCtrl.GetParamAsString(AID, out strValue) == true)
                {
                    CurrentValueList.Add(AID, strValue);
                }
                else
                {
                    AStrValue = "";
                    return false;
                }
            }
            // The Hashtable indexer returns null for a missing key. A lighting control that added
            // no entry therefore yields "" here and false below.
            AStrValue = (string)(CurrentValueList[AID]) ?? "";
            return CurrentValueList.ContainsKey(AID);
        }

        /// <summary>
        /// Returns whether an entry was removed; CheckModified ignores the result.
        /// </summary>
        private bool RemoveCurrentValue(MeltazoControlID AID)
        {
            if (CurrentValueList.ContainsKey(AID) == true)
            {
                CurrentValueList.Remove(AID);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Raises ProfileChanged only when the flag actually changes, so repeated calls with the
        /// same value raise nothing. Many methods in this class assign HasModified directly and
        /// then raise their own event, or none.
        /// </summary>
        public void SetProfileModified(bool AModified)
        {
            if (HasModified != AModified)
            {
                HasModified = AModified;
                CallMeltazoAppSavedProfileStatusChanged(MeltazoAppSavedProfileStatusID.ProfileChanged);
            }
        }

        /// <summary>
        /// Reads the default profile's file name from Profile.ini in the factory folder: order 1
        /// reads DefaultProfile1, and any other order reads DefaultProfile. The default passed to
        /// the INI read is "", so a missing INI or an empty value gives "". Otherwise the name is
        /// joined to the factory folder; for example, DefaultProfile=Music.xml gives &lt;factory
        /// folder&gt;\Music.xml. The method does not check that the file exists.
        /// </summary>
        private string GetFactoryDefaultProfileName(int AOrder)
        {
            // set to empty
            string strProfileName = "";

            string DefaultProfileFile = Path.Combine(ProfileFactoryFolder, "Profile.ini");
            // Without Profile.ini there is no default name, and the caller moves on to its next
            // candidate.
            if (File.Exists(DefaultProfileFile) == true)
            {
                string strDefaultProfileName = "";
                if (AOrder == 1)
                {
                    strDefaultProfileName = Util.GetIniFileString(DefaultProfileFile, "Settings", "DefaultProfile1", strProfileName);
                }
                else
                {
                    strDefaultProfileName = Util.GetIniFileString(DefaultProfileFile, "Settings", "DefaultProfile", strProfileName);
                }

                if (strDefaultProfileName != "")
                {
                    return Path.Combine(ProfileFactoryFolder, strDefaultProfileName);
                }
                else
                {
                    return strProfileName;
                }

            }
            else
            {
                return strProfileName;
            }
        }

        /// <summary>
        /// LoadLastProfile blanks CurrentHardwareID when this returns false, which turns off
        /// registry persistence and saving.
        /// </summary>
        private bool CheckHardwareIDSupported(string AHardwareID)
        {
            return ProductInfo.SupportAppProfile(AHardwareID);   
        }

        /// <summary>
        /// Makes AFileName the current profile if it parses. MalXMLList is replaced by the file's
        /// converted content, _CurrentProfileFullName is set without a registry write, and
        /// HasModified is set from a full CompareMeltazoSettings against the device. An empty or
        /// missing file changes nothing. A parse failure leaves MalXMLList replaced but the name
        /// and flag unchanged. The return value says whether the file loaded, not whether it
        /// matched.
        /// </summary>
        private bool LoadAndCompareProfileFromXML(string AFileName)
        {
            bool bValid = false;
            if ((AFileName != "") && (File.Exists(AFileName) == true))
            {
                if (MalXMLList != null)
                {
                    MalXMLList = null;
                    MalXMLList = new Hashtable();
                }
                // The keys are converted to IDs because CompareMeltazoSettings looks only at
                // MeltazoControlID keys.
                if (LoadProfileFromXML(AFileName, MalXMLList, false, false, true) == true)
                {
                    _CurrentProfileFullName = AFileName;
                    Util.PrintDebug("LoadAndCompareProfileFromXML, AFileName = " + AFileName);
                    // CompareMeltazoSettings returns true on a full match, so its result is
                    // inverted into HasModified.
                    if (CompareMeltazoSettings(MalXMLList) == true)
                    {
                        HasModified = false;
                    }
                    else
                    {
                        HasModified = true;
                    }
                    bValid = true;
                }
            }
            return bValid;
        }
        /// <summary>
        /// For four fixed display names, each compared exactly in two capitalisations, a CustomEQ
        /// enable change re-runs the whole profile selection through LoadLastProfile with
        /// AudioLibrary's current IDs. For any other profile, CheckModified handles it as a
        /// single-control change.
        /// </summary>
        public void HandleCustomEQEnableChange(MeltazoControlID AID)
        {
            bool reload = false;
            // GetProfileDisplayName returns a list name only for an unmodified listed profile. A
            // modified one gives the personal title and so never triggers the reload.
            string ProfileDisplayName = GetProfileDisplayName();
            if (ProfileDisplayName == "Audiophile Bliss" ||
                ProfileDisplayName == "AUDIOPHILE BLISS" ||
                ProfileDisplayName == "Sound Signature" ||
                ProfileDisplayName == "SOUND SIGNATURE")
            {
                reload = true;
            }

            Util.PrintDebug("xxxxx HandleCustomEQEnableChange(), bReload = "+ reload.ToString());
            if (reload)
            {
                LoadLastProfile(AudioLibrary.HardwareID, AudioLibrary.PlaybackEndpointID);
            }
            else
            {
                CheckModified(AID);
            }
        }
        /// <summary>
        /// Chooses the current profile for a device. Candidates are tried in order, and the first
        /// that loads and matches the live settings wins: Profile.ini's DefaultProfile, then
        /// DefaultProfile1, then the file stored in the registry as Profile. If none matches,
        /// HasModified is set and the personal PersonalSound.xml is compared; if it matches, it
        /// becomes current and is stored in the registry. ProfileChanged is raised at the end.
        /// </summary>
        public void LoadLastProfile(string AHardwareID, string AEndpointID)
        {
            // Ignore changes due to SetMeltazoValue* functions 
            bool bInitialized = HasInitialized;
            HasInitialized = false;

            // An unsupported ID is blanked, which turns off registry writes and saving.
            if (CheckHardwareIDSupported(AHardwareID))
            {
                CurrentHardwareID = AHardwareID;
            }
            else
            {
                CurrentHardwareID = "";
            }

            // Folders are derived from AHardwareID even when it is unsupported, so profile lists
            // can still be read for it.
            CurrentEndpointID = AEndpointID;
            SetProfileFactoryFolder(AHardwareID);
            SetProfileSaveFolder(AHardwareID);

            bool bValid = false;
            _CurrentProfileFullName = "";

            // Every compare in this pass reads the device afresh, so values cached for another
            // device or an earlier state are not reused.
            ClearCurrentValueList();

            SupportProfileSync = ProductInfo.SupportAppProfileSync(AHardwareID);

            // For this hardware ID the method ends here: folders, IDs and the sync flag are set,
            // but no profile is loaded and no ProfileChanged event is raised.
            if (AHardwareID == "USB_VID_041E_PID_3243")
            {
                return;
            }
            bool bIsLatest = false;
            // An empty hardware ID skips every candidate and goes straight to the personal
            // fallback below.
            if (AHardwareID != "")
            {
                // Load the designated default profile first
                string strFactoryDefaultProfileName = GetFactoryDefaultProfileName(0);
                bValid = LoadAndCompareProfileFromXML(strFactoryDefaultProfileName);
                if (bValid && (HasModified == false))
                {
                    bIsLatest = true;
                }
                // A candidate that loaded but differs from the device moves on to the next one,
                // which replaces MalXMLList if it loads. A candidate that fails to load also moves
                // on.
                if (bValid == false || (bValid && HasModified == true))
                {
                    // Load the second designated default profile
                    strFactoryDefaultProfileName = GetFactoryDefaultProfileName(1);
                    bValid = LoadAndCompareProfileFromXML(strFactoryDefaultProfileName);
                    if (bValid && (HasModified == false))
                    {
                        bIsLatest = true;
                    }

                    if (bValid == false || (bValid && HasModified == true))
                    {
                        // The registry default is the DefaultProfile1 path still held in
                        // strFactoryDefaultProfileName, so with no stored selection that file is
                        // compared a second time.
                        string LastSelectedProfileFullName = MeltazoUtil.GetCurrentUserRegistryKey(GetRegistryProfileKey(), "Profile", strFactoryDefaultProfileName);
                        bValid = LoadAndCompareProfileFromXML(LastSelectedProfileFullName);
                    }
                }
            }
            // Reached when the last candidate loaded but differed, or when nothing loaded. For
            // example, with no Profile.ini and no registry value every candidate is "", so bValid
            // stays false.
            if(HasModified == true || (bValid == false && bIsLatest == false))
            {
                // HasModified is forced true before the personal file is compared. A missing
                // personal file therefore leaves the state modified, with _CurrentProfileFullName
                // at the last candidate that loaded, or "" if none did.
                HasModified = true;
                bIsLatest = false;
                string LastSelectedAvatar = "";
                if (CurrentHardwareID != "")
                {
                    // The avatar from the registry is restored only on this path. When a default
                    // or stored profile matched, Avatar keeps its current value.
                    LastSelectedAvatar = MeltazoUtil.GetCurrentUserRegistryKey(GetRegistryProfileKey(), "Avatar", "");
                }
                // Rebuilt from AHardwareID on each call, pointing at PersonalSound.xml inside that
                // device's profile subfolder.
                setPersonalSaveFolder(AHardwareID, "PersonalSound.xml");
                SetAvatar(LastSelectedAvatar);
                string PersonalSoundProfileFullName = ProfileSavePersonalFolder;
                bValid = LoadAndCompareProfileFromXML(PersonalSoundProfileFullName);
                if(HasModified == false)
                {
                    // Only a matching personal file goes through the property setter and so into
                    // the registry. Earlier candidates were kept in _CurrentProfileFullName alone.
                    CurrentProfileFullName = PersonalSoundProfileFullName;
                }
            }
            // Restore original status
            HasInitialized = bInitialized;
            CallMeltazoAppSavedProfileStatusChanged(MeltazoAppSavedProfileStatusID.ProfileChanged);
        }

        private void ClearCurrentValueList()
        {
            CurrentValueList.Clear();
        }

        /// <summary>
        /// Selects the DefaultProfile file without touching the device. The table is reloaded, the
        /// avatar is taken from its info_avatar, and HasModified is cleared without comparing.
        /// Unlike the index-based methods, it does not check HasInitialized.
        /// </summary>
        public void RestoreDefault()
        {
            // Goes through the property setter, so the default's path is stored in the registry
            // even when it is "".
            CurrentProfileFullName = GetFactoryDefaultProfileName(0);
            if (MalXMLList != null)
            {
                MalXMLList = null;
                MalXMLList = new Hashtable();
            }
            LoadProfileFromXML(CurrentProfileFullName, MalXMLList, false, false, true);
            SetCurrentProfileAvatar();

            // Cleared without any comparison against the device.
            HasModified = false;
            CallMeltazoAppSavedProfileStatusChanged(MeltazoAppSavedProfileStatusID.ProfileChanged);
        }
        /// <summary>
        /// Takes info_avatar from MalXMLList and, when the product uses PNG avatars, changes jpg to
        /// png (avatar_music.jpg becomes avatar_music.png). The name is resolved through SetAvatar
        /// and the result recorded as the profile's own avatar, so CheckAvatarModified sees no
        /// change right after. With no entry the avatar becomes "".
        /// </summary>
        private void SetCurrentProfileAvatar()
        {
            string strAvatar= "";
            string strKey = GetInfoKey(strXMLAvatar);
            if (MalXMLList.ContainsKey(strKey) == true)
            {
                try
                {
                    strAvatar = (string)(MalXMLList[strKey]);
                    if(ProductInfo.IsUsePngForProfileAvatar())
                    {
                        strAvatar = strAvatar.Replace("jpg", "png");
                    }
                }
                catch
                {
                    ;
                }
            }
            SetAvatar(strAvatar);
            CurrentProfileAvatar = Avatar;
        }
        /// <summary>
        /// Returns the list's display name when the current file is unmodified and in the list,
        /// matched by path ignoring case. In every other case, including a modified profile, an
        /// unlisted file or an empty list, it returns the localized personal-sound title.
        /// </summary>
        public string GetProfileDisplayName()
        {
            string strDisplayName = "";
            if ((HasModified == false) && (CurrentProfileFullName != ""))
            {
                string CurrProfileFileNameLower = CurrentProfileFullName.ToLower();
                for (int i = 0; i < MeltazoAppSavedProfileList.Count; i++)
                {
                    if (MeltazoAppSavedProfileList[i].ProfileFileName.ToLower() == CurrProfileFileNameLower)
                    {
                        strDisplayName = MeltazoAppSavedProfileList[i].DisplayName;
                        break;
                    }
                }
            }
            else if (CurrentHardwareID == "")
            {
                strDisplayName = "";
            }

            if (strDisplayName == "")
            {
                strDisplayName = MeltazoUtil.GetResourceString("resStrTitlePersonalSound");
            }
            return strDisplayName;
        }

        /// <summary>
        /// Profiles of the same type compare by display name with string.CompareTo, which is
        /// culture-sensitive. Across types, p1 sorts first when it is prioritized user-saved or
        /// standard, and last otherwise.
        /// </summary>
        private int ProfileComparisonFunction(MeltazoAppSavedProfileInfo p1, MeltazoAppSavedProfileInfo p2)
        {
            if (p1.ProfileType == p2.ProfileType)
            {
                return p1.DisplayName.CompareTo(p2.DisplayName);
            }
            else if (p1.ProfileType == MeltazoAppSavedProfileType.ProfileTypePrioritizedUserSaved)
            {
                return -1;
            }
            else if (p1.ProfileType == MeltazoAppSavedProfileType.ProfileTypeStandard)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Order used for the visible list. Prioritized user-saved comes first, then standard, then
        /// custom. Within one type, profiles sort by profile_id, then profile_sub_id, then display
        /// name. A profile without profile_id or profile_sub_id sorts after one that has it.
        /// </summary>
        private int ProfileIDComparisonFunction(MeltazoAppSavedProfileInfo p1, MeltazoAppSavedProfileInfo p2)
        {
            // For example, two profiles of one type with profile_id/sub_id 3/1 and 2/5 put 2/5
            // first; with equal main ID 3, sub IDs 1 and 5 put 3/1 first. IDs are re-parsed from
            // the flattened info entries on every compare. A non-numeric value makes Int32.Parse
            // throw, and List.Sort rethrows that as InvalidOperationException out of
            // InitializeProfileList.
            if (p1.ProfileType == p2.ProfileType)
            {
                if (p1.ContentXMLList.ContainsKey("info_profile_id") &&
                    p2.ContentXMLList.ContainsKey("info_profile_id"))
                {
                    // Only an equal main ID falls through to the sub ID comparison.
                    if (Int32.Parse(p1.ContentXMLList["info_profile_id"].ToString()) >
                        Int32.Parse(p2.ContentXMLList["info_profile_id"].ToString()))
                    {
                        return 1;
                    }
                    else if (Int32.Parse(p1.ContentXMLList["info_profile_id"].ToString()) <
                        Int32.Parse(p2.ContentXMLList["info_profile_id"].ToString()))
                    {
                        return -1;
                    }
                }
                else if (p2.ContentXMLList.ContainsKey("info_profile_id"))
                {
                    return 1;
                }
                else if (p1.ContentXMLList.ContainsKey("info_profile_id"))
                {
                    return -1;
                }

                if (p1.ContentXMLList.ContainsKey("info_profile_sub_id") &&
                    p2.ContentXMLList.ContainsKey("info_profile_sub_id"))
                {
                    if (Int32.Parse(p1.ContentXMLList["info_profile_sub_id"].ToString()) >
                        Int32.Parse(p2.ContentXMLList["info_profile_sub_id"].ToString()))
                    {
                        return 1;
                    }
                    else if (Int32.Parse(p1.ContentXMLList["info_profile_sub_id"].ToString()) <
                        Int32.Parse(p2.ContentXMLList["info_profile_sub_id"].ToString()))
                    {
                        return -1;
                    }
                    else if (Int32.Parse(p1.ContentXMLList["info_profile_sub_id"].ToString()) ==
                        Int32.Parse(p2.ContentXMLList["info_profile_sub_id"].ToString()))
                    {
                        // Equal main and sub IDs fall back to display name, so the sort stays
                        // deterministic for such pairs.
                        Util.PrintDebug("Error! Same Audio preset ID found!");
                        return p1.DisplayName.CompareTo(p2.DisplayName);
                    }
                }
                else if (p2.ContentXMLList.ContainsKey("info_profile_sub_id"))
                {
                    return 1;
                }
                else if (p1.ContentXMLList.ContainsKey("info_profile_sub_id"))
                {
                    return -1;
                }
            }
            else if (p1.ProfileType == MeltazoAppSavedProfileType.ProfileTypePrioritizedUserSaved)
            {
                return -1;
            }
            else if (p2.ProfileType == MeltazoAppSavedProfileType.ProfileTypePrioritizedUserSaved)
            {
                return 1;
            }
            else if (p1.ProfileType == MeltazoAppSavedProfileType.ProfileTypeStandard)
            {
                return -1;
            }
            else if (p2.ProfileType == MeltazoAppSavedProfileType.ProfileTypeStandard)
            {
                return 1;
            }
            // Reached when both sub IDs are missing; the pair then sorts by display name.
            return p1.DisplayName.CompareTo(p2.DisplayName);
        }


        /// <summary>
        /// Inserts before the first entry that sorts after the new one, keeping the list ordered
        /// without a full re-sort; an item equal to existing ones goes after them. For example,
        /// prioritized entries with sub IDs 61 and 63 and a new one with 62 and the same main ID
        /// put it between them.
        /// </summary>
        private void InsertProfileToProfileList(List<MeltazoAppSavedProfileInfo> AProfileList, MeltazoAppSavedProfileInfo AProfileInfo)
        {
            int nInsertPosition = AProfileList.Count;
            for (int i = 0; i < AProfileList.Count; i++)
            {
                if (ProfileIDComparisonFunction(AProfileList[i], AProfileInfo) > 0)
                {
                    nInsertPosition = i;
                    break;
                }
            }

            AProfileList.Insert(nInsertPosition, AProfileInfo);
        }

        /// <summary>
        /// Rebuilds the list from the factory folder, whose files become Standard, then from the
        /// save folder, and sorts it. nSmallestSubID is not reset, so it keeps the lowest sub ID
        /// from any earlier scan.
        /// </summary>
        public void InitializeProfileList()
        {
            Util.PrintDebug("****InitializeProfileList()");
            MeltazoAppSavedProfileList.Clear();

            // Factory profile folder
            LoadProfileList(ProfileFactoryFolder, MeltazoAppSavedProfileList, true);

            // Save to local folder
            LoadProfileList(ProfileSaveFolder, MeltazoAppSavedProfileList, false);

            if (ProductInfo.GetMeltazoProductID() == MeltazoProductID.HunterAnalog)
            {
                if (MeltazoAppSavedProfileList.Count > 0)
                {
                    MeltazoAppSavedProfileList.Sort(ProfileIDComparisonFunction);
                }
            }
            else
            {
                MeltazoAppSavedProfileList.Sort(ProfileIDComparisonFunction);
            }
        }

        /// <summary>
        /// Fills the list for the given device without sorting and without setting HasInitialized,
        /// so entries stay in folder order until InitializeProfileList runs. It also repoints both
        /// folders to AHardwareID, which later saves and loads then use.
        /// </summary>
        public void InitializeProfileListTocheckDuplicate(string AHardwareID, string AEndpointID)
        {
            Util.PrintDebug("****InitializeProfileListTocheckDuplicate()");
            MeltazoAppSavedProfileList.Clear();
            SetProfileFactoryFolder(AHardwareID);
            SetProfileSaveFolder(AHardwareID);
            
            LoadProfileList(ProfileFactoryFolder, MeltazoAppSavedProfileList, true);
            LoadProfileList(ProfileSaveFolder, MeltazoAppSavedProfileList, false);
        }

        /// <summary>
        /// Builds the list on the first call only. Later calls return the same List instance, which
        /// the save, import, rename and delete methods change in place, so a caller holding it sees
        /// those changes.
        /// </summary>
        public List<MeltazoAppSavedProfileInfo> GetProfileList()
        {
            Util.PrintDebug("****GetProfileList()");
            // If not initialized yet, initialize the list first
            if (HasInitialized == false)
            {
                InitializeProfileList();
                // Set after the build, so a build that throws leaves it false and the next call
                // tries again.
                HasInitialized = true;
            }
            return MeltazoAppSavedProfileList;
        }

        /// <summary>
        /// Appends every valid .xml file found directly in the folder; the extension is matched
        /// ignoring case and subfolders are not searched. CheckValidProfileXML validates each file
        /// without prompts, and each becomes an entry with its parsed table, display name, avatar
        /// and category IDs. Factory files are Standard. Saved files with main ID 0x7F are
        /// PrioritizedUserSaved and also lower nSmallestSubID; all other saved files are Custom.
        /// Any exception ends the scan silently, keeping the entries added so far.
        /// </summary>
        private void LoadProfileList(string AProfileFolder, List<MeltazoAppSavedProfileInfo> AList, bool AFactory)
        {
            // A missing folder, including one named "", contributes nothing.
            if (Directory.Exists(AProfileFolder) == false)
            {
                return;
            }
            try
            {
                // Directory.GetFiles lists only the files directly in the folder.
                string[] fileList = Directory.GetFiles(AProfileFolder);
                for (int i = 0; i < fileList.Length; i++)
                {
                    string Extension = Path.GetExtension(fileList[i]);
                    if (Extension.ToLower() == ".xml")
                    {
                        Hashtable tempHashList = new Hashtable();

                        string strDisplayName = "";
                        string strAvatarFileName = "";
                        uint nMainID = 0;
                        uint nSubID = 0;

                        // Check XML valid
                        if (CheckValidProfileXML(fileList[i], tempHashList, AFactory, false, ref strDisplayName, ref strAvatarFileName, ref nMainID, ref nSubID) == true)
                        {
                            MeltazoAppSavedProfileInfo item = new MeltazoAppSavedProfileInfo();
                            item.ProfileFileName = fileList[i];
                            item.DisplayName = strDisplayName;
                            item.ContentXMLList = tempHashList;
                            item.AvatarFileName = strAvatarFileName;
                            item.MainID = nMainID;
                            item.SubID = nSubID;

                            if (AFactory == true)
                            {
                                item.ProfileType = MeltazoAppSavedProfileType.ProfileTypeStandard;
                            }
                            else
                            {
                                // For example, a saved file with profile_id 127 and profile_sub_id
                                // 60 is PrioritizedUserSaved and brings nSmallestSubID down to 60
                                // or lower. A file without profile_id gets uint.MaxValue from
                                // GetProfileCategoryID and becomes Custom.
                                if (nMainID == 0x7F)
                                {
                                    item.ProfileType = MeltazoAppSavedProfileType.ProfileTypePrioritizedUserSaved;
                                    if (nSmallestSubID > nSubID)
                                    {
                                        nSmallestSubID = nSubID;
                                    }
                                }
                                else if (nMainID == uint.MaxValue)
                                {
                                    item.ProfileType = MeltazoAppSavedProfileType.ProfileTypeCustom;
                                }
                                else //Hunter: lets Personal Sound save after the speaker/headphone default profile was deleted.
                                {
                                    item.ProfileType = MeltazoAppSavedProfileType.ProfileTypeCustom;
                                }
                            }
                            AList.Add(item);
                        }
                    }
                }
            }
            catch
            {
                ;
            }
        }

        /// <summary>
        /// Loads a file and extracts the metadata a list entry needs. The file counts as valid only
        /// if it parses and yields a non-empty display name. The name comes from GetProfileName, so
        /// a firmware category name can validate a file that has no profile_name. The avatar is
        /// resolved as in SetAvatar and becomes "" when the file is absent. With APromptError a
        /// message box reports failure; otherwise a debug line does.
        /// </summary>
        bool CheckValidProfileXML(string AFilename, Hashtable AHashList,
            bool AFactory, bool APromptError,
            ref string ADisplayName, ref string AAvatarFileName,
            ref uint AMainID, ref uint ASubID)
        {
            if (LoadProfileFromXML(AFilename, AHashList, !AFactory, APromptError, SupportProfileSync) == true)
            {
                AAvatarFileName = "";
                string strKey = GetInfoKey(strXMLAvatar);
                if (AHashList.ContainsKey(strKey) == true)
                {
                    AAvatarFileName = (string)(AHashList[strKey]);
                    if(ProductInfo.IsUsePngForProfileAvatar())
                    {
                        // For example, avatar_movie.jpg is looked up as avatar_movie.png for
                        // products that use PNG avatars.
                        AAvatarFileName = AAvatarFileName.Replace(".jpg", ".png");
                    }
                    if (Path.GetDirectoryName(AAvatarFileName) == "")
                    {
                        CheckAndCreateAvatarFolder();
                        AAvatarFileName = GetAvatarFullname(AAvatarFileName);
                    }
                    if (File.Exists(AAvatarFileName) == false)
                    {
                        AAvatarFileName = "";
                    }
                }

                // The main ID defaults to uint.MaxValue when profile_id is missing or not a
                // number, which LoadProfileList treats as Custom.
                GetProfileCategoryID(AHashList, ref AMainID, ref ASubID);
                
                ADisplayName = GetProfileName(AHashList);


                if (ADisplayName != "")
                {

                    return true;
                }
                else
                {
                    if (APromptError == true)
                    {
                        MeltazoUtil.ShowMessageBox(MeltazoUtil.GetResourceString("resStrErrProfileCorrupted"), App.AppTitle, MessageBoxButton.OK, MessageBoxResult.None);
                    }
                    else
                    {
                        Util.PrintDebug(MeltazoUtil.GetResourceString("resStrErrProfileCorrupted") + ": " + AFilename);
                    }
                }
            }
            return false;

        }

        /// <summary>
        /// Encodes the WPF image into an in-memory PNG or BMP, decodes it into a GDI+ Bitmap, and
        /// returns a copy of that. The copy matters: a Bitmap created from a stream needs the
        /// stream kept open, and this stream is disposed when the using block ends.
        /// </summary>
        static private System.Drawing.Bitmap CreateBitmapFromResource(System.Windows.Media.Imaging.BitmapSource ABmpSource)
        {
            using (MemoryStream ss = new MemoryStream())
            {
                BitmapEncoder encoder;
                if(ProductInfo.IsUsePngForProfileAvatar())
                {
                    encoder = new PngBitmapEncoder();
                }
                else
                {
                    encoder = new BmpBitmapEncoder();
                }
                encoder.Frames.Add(BitmapFrame.Create(ABmpSource));
                encoder.Save(ss);

                // This Bitmap still depends on the stream; the copy returned next does not.
                System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(ss);
                return new System.Drawing.Bitmap(bmp);
            }
        }

        /// <summary>
        /// Writes one embedded image into the factory avatar folder unless a file of that name
        /// already exists. Existing files are never overwritten, so a changed resource reaches disk
        /// only after the old file is removed. A missing resource writes nothing, and a resource
        /// that is not a BitmapSource makes the cast throw InvalidCastException.
        /// </summary>
        static private void CheckAndCreateFactoryAvatar(string AResourceName, string AAvatarName)
        {
            string strMalAvatarFile = FactoryAvatarFolder + AAvatarName;
            if (File.Exists(strMalAvatarFile) == false)
            {
                if (Directory.Exists(FactoryAvatarFolder) == false)
                {
                    System.IO.Directory.CreateDirectory(FactoryAvatarFolder);
                }
                System.Windows.Media.ImageSource imges = MeltazoUtil.GetResourceImageBrush(AResourceName);
                if (imges != null)
                {
                    System.Drawing.Bitmap bmp = CreateBitmapFromResource((BitmapSource)imges);
                    if (ProductInfo.IsUsePngForProfileAvatar())
                    {
                        // Bitmap.Save with only a file name uses the image's raw format. GDI+
                        // falls back to the PNG encoder when no encoder matches an in-memory
                        // bitmap, so the file is PNG here.
                        bmp.Save(strMalAvatarFile);
                    }
                    else
                    {
                        MeltazoAppSavedProfile.CopyBitmapToJPG(bmp, strMalAvatarFile);
                    }
                }
            }
        }

        /// <summary>
        /// Despite its name, it writes PNG when the product uses PNG avatars and JPEG otherwise, at
        /// quality 100. Exceptions from Save are swallowed; the result is whether the file exists
        /// afterwards.
        /// </summary>
        public static bool CopyBitmapToJPG(Bitmap ABitmap, string AFilename)
        {
            ImageCodecInfo jgpEncoder = GetEncoderInfo("image/jpeg");
            if (ProductInfo.IsUsePngForProfileAvatar())
            {
                jgpEncoder = GetEncoderInfo("image/png");
            }

            System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Quality;
            EncoderParameter myEncoderParameter;

            EncoderParameters myEncoderParameters = new EncoderParameters(1);

            // Save the image as a JPEG file with quality level 100.
            myEncoderParameter = new EncoderParameter(myEncoder, 100L);
            myEncoderParameters.Param[0] = myEncoderParameter;
            try
            {
                ABitmap.Save(AFilename, jgpEncoder, myEncoderParameters);
            }
            catch
            {
                ;
            }

            return File.Exists(AFilename);
        }

        /// <summary>
        /// Linear search of the installed GDI+ encoders by MIME type; returns null when none
        /// matches.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            int j;
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }

        /// <summary>
        /// Writes the factory avatar images to disk, but only when the product uses PNG avatars;
        /// otherwise it only creates the user avatar folder. The product ID picks extra images.
        /// MeltazoProductID.BlasterX and Ace2C get sports and stadium images, other products get
        /// the game-over image, and Ace2C alone gets the additional icon set. It runs before each
        /// bare-name avatar lookup, so each image already on disk costs one File.Exists.
        /// </summary>
        public static void CheckAndCreateAvatarFolder()
        {


            if(ProductInfo.IsUsePngForProfileAvatar())
            {
                CheckAndCreateFactoryAvatar("ImageAvatarDefault", "avatar_default.png");
                CheckAndCreateFactoryAvatar("ImageAvatarCustom", "avatar_custom.png");
                CheckAndCreateFactoryAvatar("ImageAvatarMap", "avatar_map.png");
                CheckAndCreateFactoryAvatar("ImageAvatarMovie", "avatar_movie.png");
                CheckAndCreateFactoryAvatar("ImageAvatarMusic", "avatar_music.png");
                CheckAndCreateFactoryAvatar("ImageAvatarSniper", "avatar_sniper.png");
                CheckAndCreateFactoryAvatar("ImageAvatarSword", "avatar_sword.png");
                CheckAndCreateFactoryAvatar("ImageAvatarWheel", "avatar_wheel.png");
                if (ProductInfo.GetMeltazoProductID() == MeltazoProductID.BlasterX
                    || ProductInfo.GetMeltazoProductID() == MeltazoProductID.Ace2C)
                {
                    CheckAndCreateFactoryAvatar("ImageAvatarSports", "avatar_sports.png");
                    CheckAndCreateFactoryAvatar("ImageAvatarStadium", "avatar_stadium.png");
                }
                CheckAndCreateFactoryAvatar("ImageAvatarDefaultOver", "avatar_default_over.png");
                CheckAndCreateFactoryAvatar("ImageAvatarCustomOver", "avatar_custom_over.png");
                if (ProductInfo.GetMeltazoProductID() != MeltazoProductID.BlasterX
                    && ProductInfo.GetMeltazoProductID() != MeltazoProductID.Ace2C)
                {
                    CheckAndCreateFactoryAvatar("ImageAvatarGameOver", "avatar_game_over.png");
                }
                CheckAndCreateFactoryAvatar("ImageAvatarMapOver", "avatar_map_over.png");
                CheckAndCreateFactoryAvatar("ImageAvatarMovieOver", "avatar_movie_over.png");
                CheckAndCreateFactoryAvatar("ImageAvatarMusicOver", "avatar_music_over.png");
                CheckAndCreateFactoryAvatar("ImageAvatarSniperOver", "avatar_sniper_over.png");
                CheckAndCreateFactoryAvatar("ImageAvatarSwordOver", "avatar_sword_over.png");
                CheckAndCreateFactoryAvatar("ImageAvatarWheelOver", "avatar_wheel_over.png");
                if (ProductInfo.GetMeltazoProductID() == MeltazoProductID.BlasterX
                    || ProductInfo.GetMeltazoProductID() == MeltazoProductID.Ace2C)
                {
                    CheckAndCreateFactoryAvatar("ImageAvatarSportsOver", "avatar_sports_over.png");
                    CheckAndCreateFactoryAvatar("ImageAvatarStadiumOver", "avatar_stadium_over.png");
                }

                if (ProductInfo.GetMeltazoProductID() == MeltazoProductID.Ace2C)
                {
                    CheckAndCreateFactoryAvatar("audioblissEnable", "Icon_AudioBliss.png");
                    CheckAndCreateFactoryAvatar("SoundSignature", "Icon_SoundSignature.png");
                    CheckAndCreateFactoryAvatar("customEnable", "Icon_custom.png");
                    CheckAndCreateFactoryAvatar("customDisable", "customDisable.png");
                    CheckAndCreateFactoryAvatar("game", "Icon_Game.png");
                    CheckAndCreateFactoryAvatar("liveconcert", "Icon_LiveConcert.png");
                    CheckAndCreateFactoryAvatar("sonicbass", "Icon_SonicBass.png");
                    CheckAndCreateFactoryAvatar("EasyListen", "Icon_EasyListen.png");
                    CheckAndCreateFactoryAvatar("Cinemania", "Icon_Cinemania.png");
                    CheckAndCreateFactoryAvatar("ProfileAvatarAvengerBattlefield1", "Icon_AvengerBattlefield1.png");
                    CheckAndCreateFactoryAvatar("ProfileAvatarAvengerCallOfDuty", "Icon_AvengerCallOfDuty.png");
                    CheckAndCreateFactoryAvatar("ProfileAvatarAvengerCinema", "Icon_AvengerCinema.png");
                    CheckAndCreateFactoryAvatar("ProfileAvatarAvengerConcert", "Icon_AvengerConcert.png");
                    CheckAndCreateFactoryAvatar("ProfileAvatarAvengerCounterStrike", "Icon_AvengerCounterStrike.png");
                    CheckAndCreateFactoryAvatar("ProfileAvatarAvengerDota2", "Icon_AvengerDota2.png");
                    CheckAndCreateFactoryAvatar("ProfileAvatarAvengerFinalFantasy", "Icon_AvengerFinalFantasy.png");
                    CheckAndCreateFactoryAvatar("ProfileAvatarAvengerGaming", "Icon_AvengerGaming.png");
                    CheckAndCreateFactoryAvatar("ProfileAvatarAvengerNeutral", "Icon_AvengerNeutral.png");
                    CheckAndCreateFactoryAvatar("ProfileAvatarAvengerNight", "Icon_AvengerNight.png");
                    CheckAndCreateFactoryAvatar("ProfileAvatarAvengerOverWatch", "Icon_AvengerOverWatch.png");
                }
            }

            // The user folder is created in every mode, so GetAvatarFullname's fallback path has
            // an existing parent folder.
            if (Directory.Exists(UserAvatarFolder) == false)
            {
                System.IO.Directory.CreateDirectory(UserAvatarFolder);
            }

        }

        /// <summary>
        /// Returns the factory path if the file exists there, and otherwise the user-folder path
        /// without checking that it exists. Both paths are built by concatenation, relying on the
        /// folder strings ending in a separator.
        /// </summary>
        static public string GetAvatarFullname(string AAvatarName)
        {
            string strMalAvatarFile = FactoryAvatarFolder + AAvatarName;
            if (File.Exists(strMalAvatarFile) == true)
            {
                return strMalAvatarFile;
            }

            return UserAvatarFolder + AAvatarName;
        }

        /// <summary>
        /// Display name for a profile table. When profile_id parses to anything other than
        /// uint.MaxValue, the firmware utility's name for that category, device type and
        /// AudioLibrary's hardware ID is tried first. When that is "", or the profile has no
        /// category, profile_name is used. Returns "" when neither gives a name, which
        /// CheckValidProfileXML treats as invalid.
        /// </summary>
        private string GetProfileName(Hashtable AContentList)
        {
            string strDisplayName = "";

            etProfileTypeID ATypeID = etProfileTypeID.PROFILETYPEID_Device;
            // These initial values are overwritten by GetProfileCategoryID, which always assigns
            // both outputs.
            uint AMainID = 0x7F;
            uint ASubID = 0;

            GetProfileCategoryID(AContentList, ref AMainID, ref ASubID);

            // uint.MaxValue marks a profile without a usable profile_id, so there is no category
            // name to look up.
            if (AMainID != uint.MaxValue)
            {
                strDisplayName = MeltazoFWSavedProfileUtil.GetProfileNameByCategoryID(ATypeID, AMainID, ASubID, this.AudioLibrary.HardwareID);
            }

            if (strDisplayName == "")
            {
                string strKey = GetInfoKey(strXMLProfileName);
                if (AContentList.ContainsKey(strKey) == true)
                {
                    try
                    {
                        strDisplayName = (string)(AContentList[strKey]);
                    }
                    catch
                    {
                        ;
                    }
                }
            }
            return strDisplayName;
        }

        /// <summary>
        /// Parses profile_id and profile_sub_id from the info entries. A missing or unparseable
        /// main ID gives uint.MaxValue, and a missing or unparseable sub ID gives 0, whatever the
        /// caller's variables held. For example, profile_id "127" with no sub ID gives 127 and 0.
        /// Convert.ToUInt32 throws on text or negative numbers, and the empty catch keeps the
        /// default.
        /// </summary>
        private void GetProfileCategoryID(Hashtable AContentList, ref uint AMainID, ref uint ASubID)
        {
            uint nMainID = uint.MaxValue;
            uint nSubID = 0;
            string strKey = GetInfoKey(strXMLProfileMainID);
            if (AContentList.ContainsKey(strKey) == true)
            {
                try
                {
                    string sValue = (string)(AContentList[strKey]);
                    nMainID = System.Convert.ToUInt32(sValue);
                }
                catch
                {
                    ;
                }
            }

            strKey = GetInfoKey(strXMLProfileSubID);
            if (AContentList.ContainsKey(strKey) == true)
            {
                try
                {
                    string sValue = (string)(AContentList[strKey]);
                    nSubID = System.Convert.ToUInt32(sValue);
                }
                catch
                {
                    ;
                }
            }

            AMainID = nMainID;
            ASubID = nSubID;
        }

        /// <summary>
        /// Rebuilds a flattened key under info, settings or headphone_settings. For example,
        /// GetHeadphoneSettingsKey("bass_level") gives "headphone_settings_bass_level".
        /// </summary>
        private string GetInfoKey(string AKey)
        {
            return (strXMLInfo + "_" + AKey);
        }

        private string GetSettingsKey(string AKey)
        {
            return (strXMLSettings + "_" + AKey);
        }

        private string GetHeadphoneSettingsKey(string AKey)
        {
            return (strXMLHeadphoneSettings + "_" + AKey);
        }

        /// <summary>
        /// 1-based position of the current file in the list, found by path ignoring case. Returns 0
        /// before initialization, while modified, with no current file, or when the file is not
        /// listed, which matches the personal title from GetProfileDisplayName.
        /// </summary>
        public int GetProfileIndex()
        {

            int nIndex = 0;

            if (HasInitialized == false)
            {
                return nIndex;
            }

            if ((HasModified == false) && (CurrentProfileFullName != ""))
            {
                string CurrProfileFileNameLower = CurrentProfileFullName.ToLower();
                for (int i = 0; i < MeltazoAppSavedProfileList.Count; i++)
                {
                    if (MeltazoAppSavedProfileList[i].ProfileFileName.ToLower() == CurrProfileFileNameLower)
                    {
                        nIndex = i + 1;
                        break;
                    }
                }
                return nIndex;
            }
            else
            {
                return nIndex;
            }
        }

        /// <summary>
        /// 1-based position of the first entry whose display name matches ignoring case; 0 when
        /// none does or before initialization. With duplicate names the earlier entry wins.
        /// </summary>
        public int GetProfileIndex(string AStrProfileName)
        {
            int nIndex = 0;

            if (HasInitialized == false)
            {
                return nIndex;
            }

            for (int i = 0; i < MeltazoAppSavedProfileList.Count; i++)
            {
                if (MeltazoAppSavedProfileList[i].DisplayName.ToLower() == AStrProfileName.ToLower())
                {
                    nIndex = i + 1;
                    break;
                }
            }
            return nIndex;

        }

        /// <summary>
        /// Turns a 1-based index into a file path. 0, negative values and values past the end give
        /// "", for which the apply and save methods skip loading.
        /// </summary>
        private string GetProfileFileName(int AIndex)
        {
            // Shifts to 0-based before the range check.
            AIndex--;
            if (AIndex < 0 || AIndex >= MeltazoAppSavedProfileList.Count)
            {
                return "";
            }
            return MeltazoAppSavedProfileList[AIndex].ProfileFileName;
        }


        public void SetProfileIndex(int AIndex)
        {                  
            if (HasInitialized == false)
            {
                return;
            }

            string strFileName = GetProfileFileName(AIndex);
            ApplyProfileSettings(strFileName);
        }

      
        /// <summary>
        /// Writes the DefaultProfile file's values to the device and makes it current, unlike
        /// RestoreDefault, which only selects it.
        /// </summary>
        public void SetDefaultProfile()
        {
            if (HasInitialized == false)
            {
                return;
            }
            string strFileName = GetFactoryDefaultProfileName(0);
            ApplyProfileSettings(strFileName);
        }

        /// <summary>
        /// Loads a file, writes its values to the device, then makes it current and unmodified.
        /// ProfileChanged is raised even when sFN is "" or the file fails to load.
        /// </summary>
        private void ApplyProfileSettings(string sFN)
        {
            if (sFN != "")
            {
                if (MalXMLList != null)
                {
                    MalXMLList = null;
                    MalXMLList = new Hashtable();
                }
                if (LoadProfileFromXML(sFN, MalXMLList, false, false, true) == true)
                {
                    // HasModified is true while values are written, so change callbacks that reach
                    // SetProfileModified(true) find nothing to change and raise no event. It is
                    // cleared only after all writes.
                    HasModified = true;
                    ApplyMeltazoSettings(MalXMLList);
                    // Set after the writes, through the property setter, so the registry holds the
                    // new selection.
                    CurrentProfileFullName = sFN;
                    HasModified = false;
                }
            }

            CallMeltazoAppSavedProfileStatusChanged(MeltazoAppSavedProfileStatusID.ProfileChanged);
        }


        /// <summary>
        /// Selects a profile without writing to the device, so it is marked unmodified without any
        /// comparison, even if the device differs. The next CheckModified on a differing control
        /// sets the flag again.
        /// </summary>
        public void SetProfileIndexWithoutApplyingEffect(int AIndex)
        {
            if (HasInitialized == false)
            {
                return;
            }

            string strFileName = GetProfileFileName(AIndex);
            if (strFileName != "")
            {
                if (MalXMLList != null)
                {
                    MalXMLList = null;
                    MalXMLList = new Hashtable();
                }
                if (LoadProfileFromXML(strFileName, MalXMLList, false, false, true) == true)
                {
                    HasModified = true;
                    CurrentProfileFullName = strFileName;
                    Util.PrintDebug("SetProfileIndexWithoutApplyingEffect, CurrentProfileFullName=" + strFileName);
                    HasModified = false;
                }
            }

            CallMeltazoAppSavedProfileStatusChanged(MeltazoAppSavedProfileStatusID.ProfileChanged);

        }


        public void SetProfileIndex_LightingOnly(int AIndex)
        {
            if (HasInitialized == false)
            {
                return;
            }
        }



        /// <summary>
        /// Index overload: AProfileIndex is the 1-based list index, turned into a file path, and
        /// AFWProfileIndex is the firmware slot.
        /// </summary>
        public void SaveProfileDetailToFirmware(int AProfileIndex, int AFWProfileIndex, bool bSaveParamValues)
        {
            if (HasInitialized == false)
            {
                return;
            }

            string strFileName = GetProfileFileName(AProfileIndex);
            SaveProfileDetailToFirmware(strFileName, (uint)AFWProfileIndex, bSaveParamValues);
        }

        /// <summary>
        /// Writes a saved profile into firmware slot AFWProfileIndex. With bSaveParamValues, the
        /// file's speaker values become a command list sent to the slot. Then the file's category
        /// IDs go to the slot info, and its path is remembered in the registry as
        /// Profile_Slot&lt;n&gt;. Neither the live device nor MalXMLList changes, and HasModified
        /// ends false even if it was true before.
        /// </summary>
        public void SaveProfileDetailToFirmware(string AStrProfileFileName, uint AFWProfileIndex, bool bSaveParamValues)
        {
            if (HasInitialized == false)
            {
                return;
            }

            if (AStrProfileFileName != "")
            {
                Hashtable newHashList = new Hashtable();
                if (LoadProfileFromXML(AStrProfileFileName, newHashList, false, false, true) == true)
                {
                    HasModified = true;
                    bool bResult = false;
                    //
                    // Save the Feature Content to Firmware
                    //
                    uint nMainID = 0x7F;
                    // These defaults are overwritten by GetProfileCategoryID, which gives
                    // uint.MaxValue and 0 for a file without category IDs.
                    uint nSubID = 0;
                    GetProfileCategoryID(newHashList, ref nMainID, ref nSubID);
                    if (bSaveParamValues)
                    {
                        List<stMiscellaneousSingleCommand> AMiscellaneousCommandList = new List<stMiscellaneousSingleCommand>();
                        // The default genre mask of 0 makes the Prepare helpers read the speaker
                        // entries.
                        this.PrepareMeltazoSettings_MiscellaneousCommand(newHashList, ref AMiscellaneousCommandList);
                        bResult = MalCtrl.SaveProfileDetailToFirmware(AFWProfileIndex, ref AMiscellaneousCommandList);
                        Util.PrintDebug("SaveProfileDetailToFirmware()");
                    }
                    else
                    {
                        bResult = true;
                    }
                    // Without bSaveParamValues, only the slot's category info and the registry
                    // entry are updated.
                    if (bResult == true)
                    {
                        stProfileInfo ProfileInfo = new stProfileInfo();
                        ProfileInfo.ProfileIndex = AFWProfileIndex;
                        ProfileInfo.ProfileMainID = nMainID;
                        ProfileInfo.ProfileSubID = nSubID;
                        bResult = MalCtrl.SaveProfileInfoToFirmware(ref ProfileInfo);
                        bResult = true;
                        if(bResult == true)
                        {
                            // For example, slot 2 stores the path as "Profile_Slot2", which
                            // GetMatchedProfileNameFromFWDetail reads back for that slot.
                            string strRegKey = "Profile_Slot" + AFWProfileIndex.ToString();
                            if (CurrentHardwareID != "")
                            {
                                MeltazoUtil.SetCurrentUserRegistryKey(GetRegistryProfileKey(), strRegKey, AStrProfileFileName);
                            }
                        }
                    }
                    HasModified = false;
                }
            }
        }

        /// <summary>
        /// Index overload of SaveProfileDetailToFirmwareEx.
        /// </summary>
        public void SaveProfileDetailToFirmwareEx(int AProfileIndex, uint AGenreBitwiseMask, int AFWProfileIndex, bool bSaveParamValues)
        {
            if (HasInitialized == false)
            {
                return;
            }

            string strFileName = GetProfileFileName(AProfileIndex);
            SaveProfileDetailToFirmwareEx(strFileName, AGenreBitwiseMask, (uint)AFWProfileIndex, bSaveParamValues);
        }

        /// <summary>
        /// Same as SaveProfileDetailToFirmware, except that AGenreBitwiseMask goes to the firmware
        /// call and to the Prepare helpers, where exactly 0x2 selects the headphone_settings
        /// values.
        /// </summary>
        public void SaveProfileDetailToFirmwareEx(string AStrProfileFileName, uint AGenreBitwiseMask, uint AFWProfileIndex, bool bSaveParamValues)
        {
            if (HasInitialized == false)
            {
                return;
            }

            if (AStrProfileFileName != "")
            {
                Hashtable newHashList = new Hashtable();
                if (LoadProfileFromXML(AStrProfileFileName, newHashList, false, false, true) == true)
                {
                    HasModified = true;
                    bool bResult = false;

                    //
                    // Save the Feature Content to Firmware
                    //
                    uint nMainID = 0x7F;
                    uint nSubID = 0;
                    GetProfileCategoryID(newHashList, ref nMainID, ref nSubID);
                    if (bSaveParamValues)
                    {
                        List<stMiscellaneousSingleCommand> AMiscellaneousCommandList = new List<stMiscellaneousSingleCommand>();
                        this.PrepareMeltazoSettings_MiscellaneousCommand(newHashList, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                        bResult = MalCtrl.SaveProfileDetailToFirmwareEx(AFWProfileIndex, AGenreBitwiseMask, ref AMiscellaneousCommandList);
                        Util.PrintDebug("SaveProfileDetailToFirmwareEx-SaveProfileDetailToFirmwareEx()");
                    }
                    else
                    {
                        bResult = true;
                    }
                    if (bResult == true)
                    {
                        stProfileInfo ProfileInfo = new stProfileInfo();
                        ProfileInfo.ProfileIndex = AFWProfileIndex;
                        ProfileInfo.ProfileMainID = nMainID;
                        ProfileInfo.ProfileSubID = nSubID;
                        bResult = MalCtrl.SaveProfileInfoToFirmware(ref ProfileInfo);
                        Util.PrintDebug("SaveProfileDetailToFirmwareEx-SaveProfileInfoToFirmware(), nMainID=" + nMainID.ToString() +
                            ", nSubID=" + nSubID.ToString() + ", bResult=" + bResult.ToString());
                        bResult = true;
                        if (bResult == true)
                        {
                            string strRegKey = "Profile_Slot" + AFWProfileIndex.ToString();
                            if (CurrentHardwareID != "")
                            {
                                MeltazoUtil.SetCurrentUserRegistryKey(GetRegistryProfileKey(), strRegKey, AStrProfileFileName);
                            }
                        }
                    }
                    HasModified = false;
                }
            }
        }

        /// <summary>
        /// Finds the first listed profile whose file parses to AMainIndex and ASubIndex, and writes
        /// it, values included, into the device's active firmware slot. Candidate files are re-read
        /// from disk rather than taken from ContentXMLList. Nothing happens when no entry matches
        /// or the active slot cannot be read.
        /// </summary>
        public void SetProfileByCategoryID(etProfileTypeID AProfileTypeID, uint AMainIndex, uint ASubIndex)
        {
            int nProfileIndex = -1;
            // GetProfileList builds the list on first use; later iterations get the same list.
            for (int i = 0; i < this.GetProfileList().Count; i++)
            {
                uint nMainIndex = 0;
                uint nSubIndex = 0;
                string strProfileFile = MeltazoAppSavedProfileList[i].ProfileFileName;
                if (strProfileFile != "")
                {
                    Hashtable newHashList = new Hashtable();
                    if (LoadProfileFromXML(strProfileFile, newHashList, false, false, true) == true)
                    {
                        GetProfileCategoryID(newHashList, ref nMainIndex, ref nSubIndex);
                    }
                }
                if (nMainIndex == AMainIndex && nSubIndex == ASubIndex)
                {
                    nProfileIndex = i;
                    break;
                }
            }
            if (nProfileIndex >= 0)
            {
                int nActiveIndex = -1;
                stActiveProfile activeProfile = new stActiveProfile();
                // The active slot index comes from the device; a failed read leaves -1, and
                // nothing is written.
                if (MalCtrl.GetActiveProfile(MeltazoControlID.ProfileActive, ref activeProfile))
                {
                    nActiveIndex = (int)activeProfile.ProfileIndex;
                }
                // nProfileIndex is 0-based, so the call adds 1 to give the 1-based index the
                // overload expects.
                if (nActiveIndex >= 0)
                {
                    //Save Profile to Firmware Again:
                    SaveProfileDetailToFirmware(nProfileIndex + 1, nActiveIndex, true);
                }
            }
        }

        /// <summary>
        /// Uses each entry's cached ContentXMLList instead of re-reading files, and does not build
        /// the list first, so it returns "" until the list exists.
        /// </summary>
        public string GetAppSavedProfileNameByCategoryID(etProfileTypeID AProfileTypeID, uint AMainIndex, uint ASubIndex)
        {
            string strName = "";
            for (int i = 0; i < this.MeltazoAppSavedProfileList.Count; i++)
            {
                uint nMainIndex = 0;
                uint nSubIndex = 0;
                Hashtable newHashList = MeltazoAppSavedProfileList[i].ContentXMLList;
                if (newHashList != null)
                {
                    GetProfileCategoryID(newHashList, ref nMainIndex, ref nSubIndex);
                    if (nMainIndex == AMainIndex && nSubIndex == ASubIndex)
                    {
                        strName = GetProfileName(newHashList);
                        break;
                    }
                }
            }

            Util.PrintDebug("xxxxx GetAppSavedProfileNameByCategoryID, strName = " + strName);
            return strName;
        }

        /// <summary>
        /// Returns the display name of the file remembered for a firmware slot, but only if every
        /// parameter the firmware reports for the slot matches that file; otherwise "". A slot with
        /// no remembered file falls back to the DefaultProfile path. Requires a non-empty
        /// AudioLibrary.HardwareID.
        /// </summary>
        public string GetMatchedProfileNameFromFWDetail(uint nFWProfileIndex)
        {
            string MatchedName = "";
            if (AudioLibrary.HardwareID != "")
            {
                string strRegKey = "Profile_Slot" + nFWProfileIndex.ToString();
                string strProfileFile = MeltazoUtil.GetCurrentUserRegistryKey(this.GetRegistryProfileKey(), strRegKey, GetFactoryDefaultProfileName(0));
                if (strProfileFile != "" && File.Exists(strProfileFile))
                {
                    Hashtable newHashList = new Hashtable();
                    if (LoadProfileFromXML(strProfileFile, newHashList, false, false, true) == true)
                    {
                        List<stEffectsParamDetail> AEffectParamList = new List<stEffectsParamDetail>();
                        // The slot's parameters are read from the device for this compare, not
                        // from the value cache.
                        if (MalCtrl.GetProfileEffectList(MeltazoControlID.ProfileDetail, nFWProfileIndex, AEffectParamList) == true)
                        {
                            Util.PrintDebug("GetProfileEffectList AEffectParamList" + AEffectParamList.Count.ToString());
                            // Parameters the profile has no entry for count as matching.
                            if (CompareFWProfileSettings(newHashList, AEffectParamList) == true)
                            {
                                MatchedName = GetProfileName(newHashList);
                            }
                        }
                    }
                }
            }

            return MatchedName;
        }

        /// <summary>
        /// Hands out a sub ID the same way SaveAsProfile does, and consumes it. While
        /// nSmallestSubID is above 0, each call lowers it by one and returns it: for example 62,
        /// then 61. At 0, GetSuitableUserSavedSubID searches the list instead.
        /// </summary>
        public uint GetAndResolveSuitableUserSavedSubID()
        {
            uint AID = 0;

            if (nSmallestSubID == 0)
            {
                AID = GetSuitableUserSavedSubID();
            }
            else if (nSmallestSubID > 0)
            {
                nSmallestSubID--;
                AID = nSmallestSubID;
            }
            return AID;
        }
        /// <summary>
        /// Overload that discards the saved file name.
        /// </summary>
        public bool SaveAsProfile(uint ASlotIndex, string AName, bool ASelect, ref uint ASubID)
        {
            string strName = "";
            return SaveAsProfile(ASlotIndex, AName, ref strName, ref ASubID);
        }

        /// <summary>
        /// Saves the live settings as a new prioritized user profile (main ID 0x7F) under a fresh
        /// GUID file name. Non-standard profiles with the same name are deleted first. The new
        /// entry is inserted in sort order and becomes current and unmodified. Returns false before
        /// initialization or when the XML write fails. The sub ID is taken before the write, so a
        /// failed write still lowers nSmallestSubID.
        /// </summary>
        public bool SaveAsProfile(uint ASlotProfileIndex, string AName, ref string AFileName, ref uint ASubID)
        {
            bool bSuccess = false;

            if (HasInitialized == false)
            {
                return bSuccess;
            }

            bool bCanOverWrite = true;
            bool bProfileExists = false;
            // With overwrite allowed this never returns false. It deletes matching files and
            // entries before the new file is written.
            if (CheckDuplicatedProfileName(AName, bCanOverWrite, ref bProfileExists) == false)
            {
                return bSuccess;
            }

            // Created on first save; Directory.CreateDirectory also creates any missing parent
            // folders.
            if (Directory.Exists(ProfileSaveFolder) == false)
            {
                System.IO.Directory.CreateDirectory(ProfileSaveFolder);
            }

            string strPathFileName = Util.GetSaveGuidFullName(ProfileSaveFolder, ".xml", "");
            uint nMainID = 0x7F; // Prioritized User Saved
            uint nSubID = 0;

            // Same sub ID rule as GetAndResolveSuitableUserSavedSubID.
            if (nSmallestSubID == 0)
            {
                nSubID = GetSuitableUserSavedSubID();
            }
            else if (nSmallestSubID > 0)
            {
                nSmallestSubID--;
                nSubID = nSmallestSubID;
            }
            ASubID = nSubID;

            // Settings come from the live device, or, for one hardware ID, from firmware slot
            // ASlotProfileIndex; see SaveProfileToXML.
            if (SaveProfileToXML(strPathFileName, AName, nMainID, nSubID, false, ASlotProfileIndex) == true)
            {
                AFileName = strPathFileName;

                Hashtable tempHashList = new Hashtable();
                // The file is read back so the cached content matches exactly what was written,
                // including the MeltazoControlID key conversion.
                LoadProfileFromXML(strPathFileName, tempHashList, false, false, true); // No prompt! Just checked before save

                MeltazoAppSavedProfileInfo item = new MeltazoAppSavedProfileInfo();
                item.ProfileFileName = strPathFileName;
                item.DisplayName = AName;
                // The entry records the avatar in use now, which SaveProfileToXML also wrote into
                // the file as a bare file name.
                item.AvatarFileName = Avatar;
                item.ProfileType = MeltazoAppSavedProfileType.ProfileTypePrioritizedUserSaved;
                item.MainID = nMainID;
                item.SubID = nSubID;
                item.ContentXMLList = new Hashtable(tempHashList);

                InsertProfileToProfileList(MeltazoAppSavedProfileList, item);
                // Goes through the property setter, so the registry now names the new file.
                CurrentProfileFullName = strPathFileName;
                CurrentProfileAvatar = Avatar;

                HasModified = false;

                bSuccess = true;

                //Fresh Internal Profile Contensts index
                if (bSuccess == true)
                {
                    // For this hardware ID, the slot's category info is also written to firmware
                    // and the file is remembered for the slot. bSuccess then reports that firmware
                    // call rather than the file save.
                    if (AudioLibrary.HardwareID == "USB_VID_041E_PID_3247")
                    {
                        stProfileInfo ProfileInfo = new stProfileInfo();
                        ProfileInfo.ProfileIndex = ASlotProfileIndex;
                        ProfileInfo.ProfileMainID = nMainID;
                        ProfileInfo.ProfileSubID = nSubID;
                        bSuccess = MalCtrl.SaveProfileInfoToFirmware(ref ProfileInfo);
                        if (bSuccess == true)
                        {
                            string strRegKey = "Profile_Slot" + ASlotProfileIndex.ToString();
                            if (CurrentHardwareID != "")
                            {
                                MeltazoUtil.SetCurrentUserRegistryKey(GetRegistryProfileKey(), strRegKey, strPathFileName);
                            }
                        }
                    }
                }

                // The single list event for this save; the deletes done by
                // CheckDuplicatedProfileName raised none.
                CallMeltazoAppSavedProfileStatusChanged(MeltazoAppSavedProfileStatusID.ProfileListChanged);
            }
            return bSuccess;

        }

        /// <summary>
        /// Walks the list from the end over prioritized entries (main ID 0x7F). These sort by
        /// ascending sub ID, so the walk meets the highest first. A counter starts at 63 and drops
        /// by one for each entry holding exactly that ID; the first entry below the counter marks a
        /// gap, and the counter is returned. For example, sub IDs 59, 61, 62 and 63 give 60. Sub
        /// IDs 61, 62 and 63 alone give 0, because the walk ends without finding an entry below the
        /// counter.
        /// </summary>
        private uint GetSuitableUserSavedSubID()
        {
            uint AID = nMaxSubID;
            uint nTempID = AID;
            bool bFound = false;
            for (int i = (MeltazoAppSavedProfileList.Count - 1); i >= 0; i--)
            {
                if (MeltazoAppSavedProfileList[i].MainID == 0x7F)
                {
                    if (nTempID == MeltazoAppSavedProfileList[i].SubID)
                    {
                        nTempID--;
                    }
                    else if (nTempID > MeltazoAppSavedProfileList[i].SubID)
                    {
                        bFound = true;
                        AID = nTempID;
                        break;
                    }
                }
            }

            if (bFound == false)
            {
                AID = 0x0;
            }

            return AID;
        }

        /// <summary>
        /// Saves the live settings as the custom profile "Personal" with main ID 126 and sub ID 63,
        /// replacing any non-standard entry with that name or those IDs. It then writes the slot's
        /// category info to firmware and remembers the file for slot AFWProfileIndex. With
        /// bStartingTime, HasModified is left as it was and no list event is raised.
        /// </summary>
        public void SaveAsPersonalProfile(uint AFWProfileIndex, bool bStartingTime = false)
        {
            Util.PrintDebug("xxxxxxxxxxxx SaveAsPersonalProfile(), bStartingTime = " + bStartingTime.ToString());
            bool bSuccess = false;

            if (HasInitialized == false)
            {
                return;
            }

            uint nMainID = 126; 
            //for personalsound :PROFILETYPEID_USER_SAVED PROFILETYPEID_USER_SAVED  = 126 = 0x7E 
            uint nSubID = nMaxSubID;
            bool bCanOverWrite = true;
            bool bProfileExists = false;
            string strName = "Personal";
            // Removes entries named "Personal", ignoring case. For two hardware IDs it also
            // removes a "Personal Sound" entry with sub ID 8. The result is not checked because
            // this overload always returns true.
            CheckDuplicatedProfileName(strName, bCanOverWrite, ref bProfileExists);
            // Removes any non-standard entry that already holds main ID 126 and sub ID 63.
            if (CheckDuplicatedProfileName(nMainID, nSubID, bCanOverWrite, ref bProfileExists) == false)
            {
                return;
            }

            if (Directory.Exists(ProfileSaveFolder) == false)
            {
                System.IO.Directory.CreateDirectory(ProfileSaveFolder);
            }

            string strPathFileName = Util.GetSaveGuidFullName(ProfileSaveFolder, ".xml", "");

            if (SaveProfileToXML(strPathFileName, strName, nMainID, nSubID, false, AFWProfileIndex) == true)
            {
                if(bStartingTime)
                {
                    // Set in the field first; the property setter below writes it again and stores
                    // it in the registry in both modes.
                    _CurrentProfileFullName = strPathFileName;
                }

                Hashtable tempHashList = new Hashtable();
                LoadProfileFromXML(strPathFileName, tempHashList, false, false, true); // No prompt! Just checked before save

                MeltazoAppSavedProfileInfo item = new MeltazoAppSavedProfileInfo();
                item.ProfileFileName = strPathFileName;
                item.DisplayName = strName;
                item.AvatarFileName = Avatar;
                // Typed Custom, so it sorts after standard and prioritized entries, and
                // GetSuitableUserSavedSubID skips it because its main ID is not 0x7F.
                item.ProfileType = MeltazoAppSavedProfileType.ProfileTypeCustom;
                item.MainID = nMainID;
                item.SubID = nSubID;
                item.ContentXMLList = new Hashtable(tempHashList);

                InsertProfileToProfileList(MeltazoAppSavedProfileList, item);
                CurrentProfileFullName = strPathFileName;
                CurrentProfileAvatar = Avatar;

                if (!bStartingTime)
                {
                    HasModified = false;
                }

                bSuccess = true;

                //Fresh Internal Profile Contensts index
                if (bSuccess == true)
                {
                    stProfileInfo ProfileInfo = new stProfileInfo();
                    ProfileInfo.ProfileIndex = AFWProfileIndex;
                    ProfileInfo.ProfileMainID = nMainID;
                    ProfileInfo.ProfileSubID = nSubID;
                    // Unlike SaveAsProfile, the slot info is written for every device, not only
                    // for one hardware ID.
                    bSuccess = MalCtrl.SaveProfileInfoToFirmware(ref ProfileInfo);
                    if (bSuccess == true)
                    {
                        string strRegKey = "Profile_Slot" + AFWProfileIndex.ToString();
                        if (CurrentHardwareID != "")
                        {
                            MeltazoUtil.SetCurrentUserRegistryKey(GetRegistryProfileKey(), strRegKey, strPathFileName);
                        }
                    }
                }
                if (!bStartingTime)
                {
                    CallMeltazoAppSavedProfileStatusChanged(MeltazoAppSavedProfileStatusID.ProfileListChanged);
                }
            }
        }

        /// <summary>
        /// Deletes a non-standard profile's file and list entry by 1-based index; standard entries
        /// and out-of-range indices are left alone. If it was the current profile, the name and
        /// avatar are cleared through their setters, which also write "" to the registry. bCallback
        /// false lets a caller do several deletes and raise one event itself.
        /// </summary>
        public void DeleteProfileIndex(int AIndex, bool bCallback = true)
        {
            if (HasInitialized == false)
            {
                return;
            }

            AIndex--;
            if (AIndex >= 0 && AIndex < MeltazoAppSavedProfileList.Count)
            {
                // Standard entries come from the factory folder and are never deleted here.
                if (MeltazoAppSavedProfileList[AIndex].ProfileType == MeltazoAppSavedProfileType.ProfileTypeStandard)
                {
                    return;
                }

                string strFileName = MeltazoAppSavedProfileList[AIndex].ProfileFileName;
                if (strFileName != "")
                {
                    // File.Delete does not throw for a file already gone from an existing folder,
                    // so the list entry is still removed.
                    System.IO.File.Delete(strFileName);
                    MeltazoAppSavedProfileList.RemoveAt(AIndex);
                    // Compared ignoring case, as the current file is looked up elsewhere in this
                    // class.
                    if (CurrentProfileFullName.ToLower() == strFileName.ToLower())
                    {
                        CurrentProfileFullName = "";
                        CurrentProfileAvatar = "";
                        Avatar = "";
                    }

                    if (bCallback)
                    {
                        CallMeltazoAppSavedProfileStatusChanged(MeltazoAppSavedProfileStatusID.ProfileItemDeleted);
                    }
                }
            }
        }

        public void CallMeltazoAppSavedProfileStatusChanged(MeltazoAppSavedProfileStatusID AID)
        {
            if (MeltazoAppSavedProfileStatusChanged != null)
            {
                MeltazoAppSavedProfileStatusChanged(AID);
            }
        }

        private string GetProfileSaveFullName()
        {
            string strGuid, strPathFileName;
            Guid guid = Guid.NewGuid();
            strGuid = guid.ToString().ToLower().Replace("-", "");
            strPathFileName = ProfileSaveFolder + strGuid + ".xml";

            while (File.Exists(strPathFileName) == true)
            {
                strGuid = Guid.NewGuid().ToString().ToLower().Replace("-", "");
                strPathFileName = ProfileSaveFolder + strGuid + ".xml";
            }

            return strPathFileName;
        }

        public void ImportProfile(string AFilename)
        {
            if (HasInitialized == false)
            {
                return;
            }

            string strDisplayName = "";
            string strAvatarFileName = "";
            uint nMainID = 0;
            uint nSubID = 0;
            Hashtable tempHashList = new Hashtable();

            // Check XML valid
            if (CheckValidProfileXML(AFilename, tempHashList, false, true,
                ref strDisplayName, ref strAvatarFileName, ref nMainID, ref nSubID) == false)
            {
                return;
            }

            bool bCanOverWrite = true;
            bool bProfileExists = false;
            if (CheckDuplicatedProfileName(strDisplayName, bCanOverWrite, ref bProfileExists) == false)
            {
                return;
            }

            if (Directory.Exists(ProfileSaveFolder) == false)
            {
                System.IO.Directory.CreateDirectory(ProfileSaveFolder);
            }

            string strPathFileName = Util.GetSaveGuidFullName(ProfileSaveFolder, ".xml", "");
            System.IO.File.Copy(AFilename, strPathFileName, true);

            if (File.Exists(strPathFileName) == true)
            {
                MeltazoAppSavedProfileInfo item = new MeltazoAppSavedProfileInfo();
                item.ProfileFileName = strPathFileName;
                item.DisplayName = strDisplayName;
                item.ProfileType = MeltazoAppSavedProfileType.ProfileTypePrioritizedUserSaved;
                item.ContentXMLList = tempHashList;
                item.AvatarFileName = strAvatarFileName;
                item.MainID = nMainID;
                item.SubID = nSubID;

                InsertProfileToProfileList(MeltazoAppSavedProfileList, item);

                CallMeltazoAppSavedProfileStatusChanged(MeltazoAppSavedProfileStatusID.ProfileListChanged);
            }


        }

        public bool CheckDuplicatedProfileName(string ANewName, bool bCanOverWrite, ref bool bProfileExists)
        {
            bProfileExists = false;
            int nProfileExistsIndex = -1;

            bool IsHunArh = false;
            if (this.AudioLibrary.HardwareID == "USB_VID_041E_PID_30E3" ||
              this.AudioLibrary.HardwareID == "USB_VID_041E_PID_30CA")
            {
                if (ANewName == "Personal")
                {
                    IsHunArh = true;
                }
            }

            for (int i = (MeltazoAppSavedProfileList.Count - 1); i >= 0; i--)
            {
                bool bFound = false;
                if (MeltazoAppSavedProfileList[i].DisplayName.ToLower() == ANewName.ToLower() &&
                    MeltazoAppSavedProfileList[i].ProfileType != MeltazoAppSavedProfileType.ProfileTypeStandard)
                {
                    nProfileExistsIndex = i;
                    bProfileExists = true;
                    bFound = true;
                    if (bCanOverWrite == true)
                    {
                        bool bCallback = false; // because CallMeltazoAppSavedProfileStatusChanged(MeltazoAppSavedProfileStatusID.ProfileListChanged) later
                        DeleteProfileIndex(nProfileExistsIndex + 1, bCallback);
                    }
                }
                if (IsHunArh&& bFound == false)
                {
                    if (string.Equals(MeltazoAppSavedProfileList[i].DisplayName, "Personal Sound", StringComparison.OrdinalIgnoreCase) &&
                        MeltazoAppSavedProfileList[i].ProfileType != MeltazoAppSavedProfileType.ProfileTypeStandard &&
                        MeltazoAppSavedProfileList[i].SubID == 8)
                    {
                        nProfileExistsIndex = i;
                        bProfileExists = true;
                        bFound = true;
                        if (bCanOverWrite == true)
                        {
                            bool bCallback = false; // because CallMeltazoAppSavedProfileStatusChanged(MeltazoAppSavedProfileStatusID.ProfileListChanged) later
                            DeleteProfileIndex(nProfileExistsIndex + 1, bCallback);
                        }
                    }
                }
            }
            return true;
        }

        public bool CheckDuplicatedProfileName(uint AMainID, uint ASubID, bool bCanOverWrite, ref bool bProfileExists)
        {
            bProfileExists = false;
            int nProfileExistsIndex = -1;
            for (int i = (MeltazoAppSavedProfileList.Count - 1); i >= 0; i--)
            {
                if ((MeltazoAppSavedProfileList[i].MainID == AMainID) &&
                    (MeltazoAppSavedProfileList[i].SubID == ASubID) &&
                    (MeltazoAppSavedProfileList[i].ProfileType != MeltazoAppSavedProfileType.ProfileTypeStandard))
                {
                    nProfileExistsIndex = i;
                    bProfileExists = true;
                    if (bCanOverWrite == true)
                    {
                        bool bCallback = false; // because CallMeltazoAppSavedProfileStatusChanged(MeltazoAppSavedProfileStatusID.ProfileListChanged) later
                        DeleteProfileIndex(nProfileExistsIndex + 1, bCallback);
                    }
                }
            }
            return true;
        }

        public void ExportProfile(string AFilename, uint AFWProfileIndex = 0)
        {
            if (HasInitialized == false)
            {
                return;
            }
            uint nMainID = 0;
            uint nSubID = 0;
            SaveProfileToXML(AFilename, Path.GetFileNameWithoutExtension(AFilename), nMainID, nSubID, false, AFWProfileIndex);
        }
        static XmlElement CreateChildTextNode(XmlDocument AxmlDoc, string ATitle, string AValue)
        {
            //Create element, 
            XmlElement xmlElement = AxmlDoc.CreateElement(ATitle);
            XmlText xmlText = AxmlDoc.CreateTextNode("");
            xmlText.Value = AValue;
            //Insert root node
            xmlElement.AppendChild(xmlText);
            return xmlElement;
        }


        public bool ExportProfileToXML(string AFilename, string AProfileName, bool AExport)
        {
            if (CurrentHardwareID == "")
            {
                return false;
            }
            bool bSuccess = false;
            try
            {
                if (File.Exists(AFilename) == true)
                {
                    File.Delete(AFilename);
                }

                string strProfileName = AProfileName.ToLower();
                string strSrcFileName = "";
                for (int i = 0; i < MeltazoAppSavedProfileList.Count; i++)
                {
                    if (MeltazoAppSavedProfileList[i].DisplayName.ToLower() == strProfileName)
                    {
                        strSrcFileName = MeltazoAppSavedProfileList[i].ProfileFileName;
                        break;
                    }
                }
                XmlDocument doc = new XmlDocument();
                XmlDocument srcdoc = new XmlDocument();
                srcdoc.XmlResolver = null;
                try
                {
                    doc.Load(AFilename);
                }
                catch (FileNotFoundException)
                {
                    XmlTextWriter textWriter = new XmlTextWriter(AFilename, Encoding.UTF8);
                    textWriter.Formatting = System.Xml.Formatting.Indented;
                    textWriter.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");
                    textWriter.WriteStartElement(strXMLHeader);
                    textWriter.Close();
                    doc.Load(AFilename);
                }

                try
                {
                    srcdoc.Load(strSrcFileName);
                }
                catch
                {
                    ;
                }

                XmlNode RootSrc = srcdoc.DocumentElement;


                XmlNode RootNode = doc.DocumentElement;
                XmlElement infoNode = doc.CreateElement(strXMLInfo);
                RootNode.AppendChild(infoNode);

                strProfileName = AProfileName;
                if (AExport == false)
                {
                    infoNode.AppendChild(CreateChildTextNode(doc, strXMLAvatar, System.IO.Path.GetFileName(Avatar)));
                }
                infoNode.AppendChild(CreateChildTextNode(doc, strXMLDeviceID, CurrentHardwareID));
                infoNode.AppendChild(CreateChildTextNode(doc, strXMLProfileName, strProfileName));
                infoNode.AppendChild(CreateChildTextNode(doc, strXMLVersion, CurrentXMLVersion));

                XmlNode xmlSrcNode = null;
                xmlSrcNode = RootSrc.SelectSingleNode("/profile/settings");
                if (xmlSrcNode != null)
                {
                    XmlNode importNode = doc.ImportNode(xmlSrcNode, true);
                    RootNode.AppendChild(importNode);
                }



                doc.Save(AFilename);
                bSuccess = true;
            }
            catch
            {
                Util.PrintDebug("Error in exporting profile name: " + AFilename);
            }
            return bSuccess;
        }

        public bool SaveProfileToXML(string AFilename, string AProfileName, uint AMainID, uint ASubID, bool AExport, uint AFWProfileIndex)
        {
            if (CurrentHardwareID == "")
            {
                return false;
            }
            bool bSuccess = false;
            try
            {
                if (File.Exists(AFilename) == true)
                {
                    File.Delete(AFilename);
                }

                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.Load(AFilename);
                }
                catch (FileNotFoundException)
                {
                    XmlTextWriter textWriter = new XmlTextWriter(AFilename, Encoding.UTF8);
                    textWriter.Formatting = System.Xml.Formatting.Indented;
                    textWriter.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");
                    textWriter.WriteStartElement(strXMLHeader);
                    textWriter.Close();
                    doc.Load(AFilename);
                }
                XmlNode RootNode = doc.DocumentElement;
                XmlElement infoNode = doc.CreateElement(strXMLInfo);
                RootNode.AppendChild(infoNode);
                if (AExport == false)
                {
                    infoNode.AppendChild(CreateChildTextNode(doc, strXMLAvatar, System.IO.Path.GetFileName(Avatar)));
                }
                infoNode.AppendChild(CreateChildTextNode(doc, strXMLDeviceID, CurrentHardwareID));
                infoNode.AppendChild(CreateChildTextNode(doc, strXMLProfileName, AProfileName));
                infoNode.AppendChild(CreateChildTextNode(doc, strXMLVersion, CurrentXMLVersion));
                infoNode.AppendChild(CreateChildTextNode(doc, strXMLProfileMainID, AMainID.ToString()));
                infoNode.AppendChild(CreateChildTextNode(doc, strXMLProfileSubID, ASubID.ToString()));

                if (this.AudioLibrary.HardwareID == "USB_VID_041E_PID_3247")
                {
                    // Settings read from the firmware profile detail
                    List<stEffectsParamDetail> AEffectParamList = new List<stEffectsParamDetail>();
                    if (MalCtrl.GetProfileEffectListEx(MeltazoControlID.ProfileDetailEx, AFWProfileIndex, 0, AEffectParamList) == true)
                    {
                        Util.PrintDebug("GetProfileEffectList SPK AEffectParamList" + AEffectParamList.Count.ToString());
                        XmlElement FeatureNodeSPK = doc.CreateElement(strXMLSettings);
                        RootNode.AppendChild(FeatureNodeSPK);
                        InsertFWDetailSettings(doc, FeatureNodeSPK, ref AEffectParamList);
                    }

                    List<stEffectsParamDetail> AEffectParamListEx = new List<stEffectsParamDetail>();
                    if (MalCtrl.GetProfileEffectListEx(MeltazoControlID.ProfileDetailEx, AFWProfileIndex, 2, AEffectParamListEx) == true)
                    {
                        Util.PrintDebug("GetProfileEffectList HP AEffectParamList" + AEffectParamListEx.Count.ToString());
                        XmlElement FeatureNodeHP = doc.CreateElement(strXMLHeadphoneSettings);
                        RootNode.AppendChild(FeatureNodeHP);
                        InsertFWDetailSettings(doc, FeatureNodeHP, ref AEffectParamListEx);
                    }
                    
                }
                else // Others' Meltazo Conteol Support
                {
                    XmlElement FeatureNode = doc.CreateElement(strXMLSettings);
                    RootNode.AppendChild(FeatureNode);
                    this.InsertMeltazoSettings(doc, FeatureNode, AProfileName);

                    XmlElement FeatureNodeHP = doc.CreateElement(strXMLHeadphoneSettings);
                    RootNode.AppendChild(FeatureNodeHP);
                    this.InsertMeltazoSettings(doc, FeatureNodeHP, AProfileName);
                }

                doc.Save(AFilename);
                bSuccess = true;
            }
            catch
            {
                Util.PrintDebug("Error in saving profile name: " + AFilename);
            }
            return bSuccess;
        }

        private void InsertFWDetailSettings(XmlDocument xmlDoc, XmlElement xmlEle, ref List<stEffectsParamDetail> AEffectParamList)
        {
            foreach (string strTargetEffect in TargetEffect)
            {
                InsertFWDetailSettings(strTargetEffect, xmlDoc, xmlEle, ref AEffectParamList);
            }
        }


        private void InsertFWDetailSettings(string AStrTargetEffect, XmlDocument xmlDoc, XmlElement xmlEle, ref List<stEffectsParamDetail> AEffectParamList)
        {
            XmlElement child = xmlDoc.CreateElement(AStrTargetEffect);
            for (int i = 0; i < AEffectParamList.Count; i++)
            {
                string strEffectID = "";
                string strParamID = "";
                GetXMLEffectString(AEffectParamList[i].ProfileEffectID, AEffectParamList[i].ProfileEffectParamID, ref strEffectID, ref strParamID);
                if (AStrTargetEffect == strEffectID && !String.IsNullOrEmpty(strParamID))
                {
                    string strValue = ConvertParamDetailToString(AEffectParamList[i]);
                    if (strParamID == strXMLEnable)
                    {
                        child.SetAttribute(strParamID, strValue == "1" ? strXMLTrue : strXMLFalse);
                    }
                    else
                    {
                        string resultValue = strValue;
                        if (AStrTargetEffect == strXMLSmartVolume
                          && strParamID == strXMLPlusMode)
                        {
                            if (Util.ConvertStringToInt(strValue) == 2)
                            {
                                resultValue = "0";
                            }
                            else if (Util.ConvertStringToInt(strValue) == 0)
                            {
                                resultValue = "1";
                            }
                            else if (Util.ConvertStringToInt(strValue) == 1)
                            {
                                resultValue = "2";
                            }
                            else
                            {
                                resultValue = "1";
                            }
                        }

                        child.SetAttribute(strParamID, resultValue);
                    }
                }
            }
            xmlEle.AppendChild(child);
        }


      

        public void GetXMLEffectString(uint AGroupID, uint AEffectID, ref string AStrEffect, ref string AStrParam)
        {
            if (AGroupID == (uint)etEffectGroupID.eEffectGroupID_CMSS3D)//3C00 CMDE 1
            {
                switch (AEffectID)
                {
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_Speaker_ON_OFF:
                        AStrEffect = strXMLSurround;
                        AStrParam = strXMLEnable;
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_Speakers_Level:
                        AStrEffect = strXMLSurround;
                        AStrParam = strXMLLevel;
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_DPlus_ON_OFF:
                        AStrEffect = strXMLDialogPlus;
                        AStrParam = strXMLEnable;
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_DPlus_Level:
                        AStrEffect = strXMLDialogPlus;
                        AStrParam = strXMLLevel;
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_SmartVolume_ON_OFF:
                        AStrEffect = strXMLSmartVolume;
                        AStrParam = strXMLEnable;
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_SmartVolume_Level:
                        AStrEffect = strXMLSmartVolume;
                        AStrParam = strXMLLevel;
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_SmartVolume_Mode:
                        AStrEffect = strXMLSmartVolume;
                        AStrParam = strXMLMode;
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_Crystalizer_ON_OFF:
                        AStrEffect = strXMLCrystalizer;
                        AStrParam = strXMLEnable;
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_Crystalizer_Level:
                        AStrEffect = strXMLCrystalizer;
                        AStrParam = strXMLLevel;
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_Equalizer_ON_OFF:
                        AStrEffect = strXMLEqualizer;
                        AStrParam = strXMLEnable;
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_Equalizer_Gain:
                        AStrEffect = strXMLEqualizer;
                        AStrParam = strXMLPreamp;
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_Equalizer_Band_1:
                        AStrEffect = strXMLEqualizer;
                        AStrParam = strXMLBand1;
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_Equalizer_Band_2:
                        AStrEffect = strXMLEqualizer;
                        AStrParam = strXMLBand2;
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_Equalizer_Band_3:
                        AStrEffect = strXMLEqualizer;
                        AStrParam = strXMLBand3;
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_Equalizer_Band_4:
                        AStrEffect = strXMLEqualizer;
                        AStrParam = strXMLBand4;
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_Equalizer_Band_5:
                        AStrEffect = strXMLEqualizer;
                        AStrParam = strXMLBand5;
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_Equalizer_Band_6:
                        AStrEffect = strXMLEqualizer;
                        AStrParam = strXMLBand6;
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_Equalizer_Band_7:
                        AStrEffect = strXMLEqualizer;
                        AStrParam = strXMLBand7;
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_Equalizer_Band_8:
                        AStrEffect = strXMLEqualizer;
                        AStrParam = strXMLBand8;
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_Equalizer_Band_9:
                        AStrEffect = strXMLEqualizer;
                        AStrParam = strXMLBand9;
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_Equalizer_Band_10:
                        AStrEffect = strXMLEqualizer;
                        AStrParam = strXMLBand10;
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_Live3D_ON_OFF:
                        AStrEffect = "";
                        AStrParam = "";
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_Live3D_Level:
                        AStrEffect = "";
                        AStrParam = "";
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_BASS_Frequency:
                        AStrEffect = strXMLBass;
                        AStrParam = strXMLCrossoverFreq;
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_BASS_ON_OFF:
                        AStrEffect = strXMLBass;
                        AStrParam = strXMLEnable;
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_BASS_Level:
                        AStrEffect = strXMLBass;
                        AStrParam = strXMLLevel;
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_Master_ON_OFF:
                        AStrEffect = "";
                        AStrParam = "";
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_SmartVolumePlus_Mode:
                        AStrEffect = strXMLSmartVolume;
                        AStrParam = strXMLPlusMode;
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_Surround_Mode:
                        AStrEffect = strXMLSurround;
                        AStrParam = strXMLMode;
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_Speaker_Virtualization_Mode:
                        AStrEffect = "";
                        AStrParam = "";
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_Dolby_40:
                        AStrEffect = "";
                        AStrParam = "";
                        break;
                    case (uint)etCMSS3DEffect.eCMSS3DEffect_DigitalPlus_Mode:
                        AStrEffect = strXMLDialogPlus;
                        AStrParam = strXMLMode;
                        break;
                    default:
                        AStrEffect = "";
                        AStrParam = "";
                        break;
                }
            }
            else if (AGroupID == (uint)etEffectGroupID.eEffectGroupID_VoiceEffect)//3B00 MIC VOICE_FX 2 
            {
                switch (AEffectID)
                {
                    case (uint)etVoicefxEffect.eVoicefxEffect_UseApp:
                        AStrEffect = "";
                        AStrParam = "";
                        break;
                    case (uint)etVoicefxEffect.eVoicefxEffect_Enabled:
                        AStrEffect = "";
                        AStrParam = "";
                        break;
                    case (uint)etVoicefxEffect.eVoicefxEffect_Off:
                        AStrEffect = strXMLVoiceFX;
                        AStrParam = strXMLEnable;
                        break;
                    case (uint)etVoicefxEffect.eVoicefxEffect_Pitch:
                        AStrEffect = strXMLVoiceFX;
                        AStrParam = strXMLPitch;
                        break;
                    case (uint)etVoicefxEffect.eVoicefxEffect_Formants:
                        AStrEffect = strXMLVoiceFX;
                        AStrParam = strXMLFormants;
                        break;
                    case (uint)etVoicefxEffect.eVoicefxEffect_F1:
                        AStrEffect = strXMLVoiceFX;
                        AStrParam = strXMLF1;
                        break;
                    case (uint)etVoicefxEffect.eVoicefxEffect_F2:
                        AStrEffect = strXMLVoiceFX;
                        AStrParam = strXMLF2;
                        break;
                    case (uint)etVoicefxEffect.eVoicefxEffect_F3:
                        AStrEffect = strXMLVoiceFX;
                        AStrParam = strXMLF3;
                        break;
                    case (uint)etVoicefxEffect.eVoicefxEffect_Quiver:
                        AStrEffect = strXMLVoiceFX;
                        AStrParam = strXMLQuiver;
                        break;
                    case (uint)etVoicefxEffect.eVoicefxEffect_Modulation:
                        AStrEffect = strXMLVoiceFX;
                        AStrParam = strXMLModulation;
                        break;
                    case (uint)etVoicefxEffect.eVoicefxEffect_Variability:
                        AStrEffect = strXMLVoiceFX;
                        AStrParam = strXMLVariability;
                        break;
                    case (uint)etVoicefxEffect.eVoicefxEffect_FX1_Active:
                        AStrEffect = "";
                        AStrParam = "";
                        break;
                    case (uint)etVoicefxEffect.eVoicefxEffect_FX2_OnOff:
                        AStrEffect = "";
                        AStrParam = "";
                        break;
                    case 0xFF:
                        AStrEffect = "";
                        AStrParam = "";
                        break;
                    default:
                        AStrEffect = "";
                        AStrParam = "";
                        break;
                }
            }
            else
            {
                AStrEffect = "";
                AStrParam = "";
            }

        }
        public bool RenameProfile(int AIndex, string ANewName)
        {
            bool bResult = false;
            if (HasInitialized == false)
            {
                return bResult;
            }

            int AActualIndex = AIndex - 1;
            if (AActualIndex < 0 || AActualIndex >= MeltazoAppSavedProfileList.Count)
            {
                return bResult;
            }

            string strOldName = MeltazoAppSavedProfileList[AActualIndex].DisplayName;
            if (strOldName.ToLower() == ANewName.ToLower())
            {
                Util.PrintDebug("xxxxx Same name, why to change?");
                bResult= true; // no change, treat it as true
                return bResult;
            }

            bool bCanOverWrite = false;
            bool bExist = false;
            if (CheckDuplicatedProfileName(ANewName, bCanOverWrite, ref bExist) == true)
            {
                string strSrcFileName = MeltazoAppSavedProfileList[AActualIndex].ProfileFileName;
                XmlDocument srcdoc = new XmlDocument();
                srcdoc.XmlResolver = null;
                try
                {
                    srcdoc.Load(strSrcFileName);
                }
                catch (FileNotFoundException)
                {
                    ;
                }

                XmlNode RootSrc = srcdoc.DocumentElement;
                XmlNode xmlProfileNameNode = RootSrc.SelectSingleNode("/profile/info/profile_name");
                if (xmlProfileNameNode != null)
                {
                    xmlProfileNameNode.InnerText = ANewName;
                    srcdoc.Save(strSrcFileName); // overwrite!

                    Hashtable tempHashList = new Hashtable();
                    LoadProfileFromXML(strSrcFileName, tempHashList, false, false, true); // No prompt! Just checked before save

                    MeltazoAppSavedProfileInfo item = new MeltazoAppSavedProfileInfo();
                    item.ProfileFileName = strSrcFileName;
                    item.DisplayName = ANewName;
                    item.AvatarFileName = "";
                    item.ProfileType = MeltazoAppSavedProfileType.ProfileTypePrioritizedUserSaved;
                    item.ContentXMLList = new Hashtable(tempHashList);

                    // overwrite Name!
                    MeltazoAppSavedProfileList.RemoveAt(AActualIndex);
                    MeltazoAppSavedProfileList.Insert(AActualIndex, item); // Insert back to where it were
                    bResult = true;

                    CallMeltazoAppSavedProfileStatusChanged(MeltazoAppSavedProfileStatusID.ProfileListChanged);
                }
            }

            return bResult;
        }

        /// <summary>
        /// Flattens the XML into AHashList and, when asked, converts keys to MeltazoControlIDs. On
        /// failure it shows a message box or logs, depending on APromptError.
        /// </summary>
        private bool LoadProfileFromXML(string AFilename, Hashtable AHashList, bool ACheckHardwareID, bool APromptError, bool AConvertToMeltazoID)
        {
            if (XmlParserUtil.LoadXmlFile(AFilename, AHashList) == true)
            {
                if (AConvertToMeltazoID)
                {
                    UpdateXMLListToMeltazoID(AHashList);
                }

                return true;
            }

            if (APromptError == true)
            {
                MeltazoUtil.ShowMessageBox(MeltazoUtil.GetResourceString("resStrErrProfileCorrupted"), App.AppTitle, MessageBoxButton.OK, MessageBoxResult.None);
            }
            else
            {
                Util.PrintDebug(MeltazoUtil.GetResourceString("resStrErrProfileCorrupted") + ": " + AFilename);
            }

            return false;
        }

        private bool CheckCompatiblity(string ADeviceID)
        {
            if (ADeviceID.StartsWith("USB"))
            {
                return (ADeviceID.ToUpper() == CurrentHardwareID.ToUpper());
            }
            else if (ADeviceID.StartsWith("HDAUDIO") || ADeviceID.StartsWith("PCI"))
            {
                string ADeviceSubIDStripped = ADeviceID.Remove(ADeviceID.LastIndexOf("SUBSYS_"));
                string CurrentHardwareIDStripped = CurrentHardwareID.Remove(CurrentHardwareID.LastIndexOf("SUBSYS_"));
                return (ADeviceSubIDStripped.ToUpper() == CurrentHardwareIDStripped.ToUpper());
            }

            return true;
        }

        bool CheckVersionCompatiblity(string AVersion)
        {
            Version vThisVerNum = new Version(AVersion);
            Version vCurrVerNum = new Version(CurrentXMLVersion);
            return (vCurrVerNum >= vThisVerNum);
        }

        private bool CheckPresetValueBeforeApply = false;

        private void ReplaceHashListKeyWithDecimalCheck(Hashtable AHashList, string AOriginalKey, MeltazoControlID ANewKey)
        {
            ReplaceHashListKeyWithDecimalCheck(false, AHashList, AOriginalKey, ANewKey);
            ReplaceHashListKeyWithDecimalCheck(true, AHashList, AOriginalKey, ANewKey);
        }

        private void ReplaceHashListKeyWithDecimalCheck(bool bHeadphone, Hashtable AHashList, string AOriginalKey, MeltazoControlID ANewKey)
        {
            if(bHeadphone)
            {
                AOriginalKey = GetHeadphoneSettingsKey(AOriginalKey);
                ANewKey = ANewKey + HPID;
            }
            else
            {
                AOriginalKey = GetSettingsKey(AOriginalKey);
            }

            if (AHashList.ContainsKey(AOriginalKey) == true)
            {
                string strOrgValue = (string)(AHashList[AOriginalKey]);
                // To be consistent with FW Detail with decimals, not 0-100%.
                float flData = Util.ConvertStringToFloat(strOrgValue);
                AHashList.Add(ANewKey, flData.ToString(CultureInfo.InvariantCulture));
                AHashList.Remove(AOriginalKey);
            }
        }

        private void ReplaceHashListKeyWithPercentageCheck(Hashtable AHashList, string AOriginalKey, MeltazoControlID ANewKey)
        {
            ReplaceHashListKeyWithPercentageCheck(false, AHashList, AOriginalKey, ANewKey);
            ReplaceHashListKeyWithPercentageCheck(true, AHashList, AOriginalKey, ANewKey);
        }

        private void ReplaceHashListKeyWithPercentageCheck(bool bHeadphone, Hashtable AHashList, string AOriginalKey, MeltazoControlID ANewKey)
        {
            if (bHeadphone)
            {
                AOriginalKey = GetHeadphoneSettingsKey(AOriginalKey);
                ANewKey = ANewKey + HPID;
            }
            else
            {
                AOriginalKey = GetSettingsKey(AOriginalKey);
            }

            if (AHashList.ContainsKey(AOriginalKey) == true)
            {
                string strOrgValue = (string)(AHashList[AOriginalKey]);
                float flData = Util.ConvertStringToFloat(strOrgValue);
                if (flData > 1.0)
                {
                    flData = flData / 100;
                }
                AHashList.Add(ANewKey, flData.ToString(CultureInfo.InvariantCulture));
                AHashList.Remove(AOriginalKey);
            }
        }
        private void ReplaceHashListKey(Hashtable AHashList, string AOriginalKey, MeltazoControlID ANewKey)
        {
            ReplaceHashListKey(false, AHashList, AOriginalKey, ANewKey);
            ReplaceHashListKey(true, AHashList, AOriginalKey, ANewKey);
        }
        private void ReplaceHashListKey(bool bHeadphone, Hashtable AHashList, string AOriginalKey, MeltazoControlID ANewKey)
        {
            if (bHeadphone)
            {
                AOriginalKey = GetHeadphoneSettingsKey(AOriginalKey);
                ANewKey = ANewKey + HPID;
            }
            else
            {
                AOriginalKey = GetSettingsKey(AOriginalKey);
            }
            if (AHashList.ContainsKey(AOriginalKey) == true)
            {
                string strOrgValue = (string)(AHashList[AOriginalKey]);
                AHashList.Add(ANewKey, strOrgValue);
                AHashList.Remove(AOriginalKey);
            }
        }

        private void ReplaceHashListKey(Hashtable AHashList, string AOriginalKey, string ANewKey)
        {
            ReplaceHashListKey(false, AHashList, AOriginalKey, ANewKey);
            ReplaceHashListKey(true, AHashList, AOriginalKey, ANewKey);
        }

        private void ReplaceHashListKey(bool bHeadphone, Hashtable AHashList, string AOriginalKey, string ANewKey)
        {
            if (bHeadphone)
            {
                AOriginalKey = GetHeadphoneSettingsKey(AOriginalKey);
                ANewKey = GetHeadphoneSettingsKey(ANewKey);
            }
            else
            {
                AOriginalKey = GetSettingsKey(AOriginalKey);
                ANewKey = GetSettingsKey(ANewKey);
            }
            if (AHashList.ContainsKey(AOriginalKey) == true)
            {
                string strOrgValue = (string)(AHashList[AOriginalKey]);
                AHashList.Add(ANewKey, strOrgValue);
                AHashList.Remove(AOriginalKey);
            }
        }
        /// <summary>
        /// Replaces flat XML keys with MeltazoControlID keys. The compare, apply and firmware code
        /// only look up IDs, so any key not converted here is ignored by them.
        /// </summary>
        private void UpdateXMLListToMeltazoID(Hashtable AHashList)
        {
            // Work-around: Detect if version = 1.0. Change THX section to non-THX
            if ((AHashList.Contains(GetInfoKey(strXMLVersion)) == true) &&
                ((string)(AHashList[GetInfoKey(strXMLVersion)]) == "1.0"))
            {
                ReplaceHashListKey(AHashList, "thx_surround" + "_" + strXMLEnable, MeltazoControlID.THXSurroundEnable);
                ReplaceHashListKeyWithDecimalCheck(AHashList, "thx_surround" + "_" + strXMLLevel, MeltazoControlID.THXSurroundValue);

                ReplaceHashListKey(AHashList, "thx_crystalizer" + "_" + strXMLEnable, MeltazoControlID.THXCrystalEnable);
                ReplaceHashListKeyWithDecimalCheck(AHashList, "thx_crystalizer" + "_" + strXMLLevel, MeltazoControlID.THXCrystalValue);

                ReplaceHashListKey(AHashList, "thx_bass" + "_" + strXMLEnable, MeltazoControlID.THXBassEnable);
                ReplaceHashListKeyWithDecimalCheck(AHashList, "thx_bass" + "_" + strXMLLevel, MeltazoControlID.THXBassValue);
                ReplaceHashListKeyWithDecimalCheck(AHashList, "thx_bass" + "_" + strXMLCrossoverFreq, MeltazoControlID.THXBassFreqValue);

                ReplaceHashListKey(AHashList, "thx_svm" + "_" + strXMLEnable, MeltazoControlID.THXSmrtVolEnable);
                ReplaceHashListKeyWithDecimalCheck(AHashList, "thx_svm" + "_" + strXMLLevel, MeltazoControlID.THXSmrtVolValue);
                ReplaceHashListKey(AHashList, "thx_svm" + "_" + strXMLMode, MeltazoControlID.THXSmrtVolMode);

                ReplaceHashListKey(AHashList, "thx_dlgplus" + "_" + strXMLEnable, MeltazoControlID.THXDlgPlusEnable);
                ReplaceHashListKeyWithDecimalCheck(AHashList, "thx_dlgplus" + "_" + strXMLLevel, MeltazoControlID.THXDlgPlusValue);
            }
            else
            {
                ReplaceHashListKey(AHashList, strXMLSurround + "_" + strXMLEnable, MeltazoControlID.THXSurroundEnable);
                ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLSurround + "_" + strXMLLevel, MeltazoControlID.THXSurroundValue);
                ReplaceHashListKey(AHashList, strXMLSurround + "_" + strXMLMode, MeltazoControlID.THXSurroundMode);
                ReplaceHashListKey(AHashList, strXMLSimpleSurround + "_" + strXMLEnable, MeltazoControlID.THXSimpleSurroundEnable);
                ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLSimpleSurround + "_" + strXMLLevel, MeltazoControlID.THXSimpleSurroundValue);

                ReplaceHashListKey(AHashList, strXMLCrystalizer + "_" + strXMLEnable, MeltazoControlID.THXCrystalEnable);
                ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLCrystalizer + "_" + strXMLLevel, MeltazoControlID.THXCrystalValue);

                ReplaceHashListKey(AHashList, strXMLBass + "_" + strXMLEnable, MeltazoControlID.THXBassEnable);
                ReplaceHashListKeyWithPercentageCheck(AHashList, strXMLBass + "_" + strXMLLevel, MeltazoControlID.THXBassValue);
                ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLBass + "_" + strXMLCrossoverFreq, MeltazoControlID.THXBassFreqValue);

                ReplaceHashListKey(AHashList, strXMLSmartVolume + "_" + strXMLEnable, MeltazoControlID.THXSmrtVolEnable);
                ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLSmartVolume + "_" + strXMLLevel, MeltazoControlID.THXSmrtVolValue);
                ReplaceHashListKey(AHashList, strXMLSmartVolume + "_" + strXMLMode, MeltazoControlID.THXSmrtVolMode);
                ReplaceHashListKey(AHashList, strXMLSmartVolume + "_" + strXMLPlusMode, MeltazoControlID.THXSmrtVolPlusMode);

                ReplaceHashListKey(AHashList, strXMLDialogPlus + "_" + strXMLEnable, MeltazoControlID.THXDlgPlusEnable);
                ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLDialogPlus + "_" + strXMLLevel, MeltazoControlID.THXDlgPlusValue);
                ReplaceHashListKey(AHashList, strXMLDialogPlus + "_" + strXMLMode, MeltazoControlID.THXDlgPlusMode);
            }

            ReplaceHashListKey(AHashList, strXMLVoiceFX + "_" + strXMLEnable, MeltazoControlID.MicVoiceFXEnable);
            ReplaceHashListKey(AHashList, strXMLVoiceFX + "_" + strXMLPreset, MeltazoControlID.MicVoiceFXActivePreset);

            ReplaceHashListKey(AHashList, strXMLNoiseReduction + "_" + strXMLEnable, MeltazoControlID.MicNoiseEnable);
            ReplaceHashListKey(AHashList, strXMLAEC + "_" + strXMLEnable, MeltazoControlID.MicEchoEnable);

            etEQType AEQType = MalCtrl.GetEqualizerType();
            if (AEQType == etEQType.eEQType_GraphicEQ)
            {
                ReplaceHashListKey(AHashList, strXMLEqualizer + "_" + strXMLEnable, MeltazoControlID.EqualizerEnable);
                ReplaceHashListKey(AHashList, strXMLEqualizer + "_" + strXMLPreset, MeltazoControlID.EqualizerActivePreset);
                ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLPreamp, MeltazoControlID.EqualizerPreamp);

                ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLBand1, MeltazoControlID.EqualizerBand1);
                ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLBand2, MeltazoControlID.EqualizerBand2);
                ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLBand3, MeltazoControlID.EqualizerBand3);
                ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLBand4, MeltazoControlID.EqualizerBand4);
                ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLBand5, MeltazoControlID.EqualizerBand5);
                ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLBand6, MeltazoControlID.EqualizerBand6);
                ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLBand7, MeltazoControlID.EqualizerBand7);
                ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLBand8, MeltazoControlID.EqualizerBand8);
                ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLBand9, MeltazoControlID.EqualizerBand9);
                ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLBand10, MeltazoControlID.EqualizerBand10);

            }
            else if (AEQType == etEQType.eEQType_CustomEQ) // important! CustomEQ first, before VoicingEQ
            {
                ReplaceHashListKey(AHashList, strXMLEqualizer + "_" + strXMLEnable, MeltazoControlID.CustomEQEnable);
                ReplaceHashListKey(AHashList, strXMLEqualizer + "_" + strXMLPreset, MeltazoControlID.CustomEQActiveMultibandPreset);
                ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLPreamp, MeltazoControlID.CustomEQPreamp);

                ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLBand1, MeltazoControlID.CustomEQBand1);
                ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLBand2, MeltazoControlID.CustomEQBand2);
                ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLBand3, MeltazoControlID.CustomEQBand3);
                ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLBand4, MeltazoControlID.CustomEQBand4);
                ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLBand5, MeltazoControlID.CustomEQBand5);
                ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLBand6, MeltazoControlID.CustomEQBand6);
                ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLBand7, MeltazoControlID.CustomEQBand7);
                ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLBand8, MeltazoControlID.CustomEQBand8);

                ReplaceHashListKey(AHashList, strXMLVoicingEqualizer + "_" + strXMLPreset, MeltazoControlID.CustomEQActiveVoicingPreset); // CustomEQ first, before VoicingEQ
            }

            ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLVoiceFX + "_" + strXMLPitch, MeltazoControlID.MicVoiceFXPitch);
            ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLVoiceFX + "_" + strXMLFormants, MeltazoControlID.MicVoiceFXFormats);
            ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLVoiceFX + "_" + strXMLF1, MeltazoControlID.MicVoiceFXF1);
            ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLVoiceFX + "_" + strXMLF2, MeltazoControlID.MicVoiceFXF2);
            ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLVoiceFX + "_" + strXMLF3, MeltazoControlID.MicVoiceFXF3);
            ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLVoiceFX + "_" + strXMLQuiver, MeltazoControlID.MicVoiceFXQuiver);
            ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLVoiceFX + "_" + strXMLModulation, MeltazoControlID.MicVoiceFXModulation);
            ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLVoiceFX + "_" + strXMLVariability, MeltazoControlID.MicVoiceFXVariability);

            ReplaceHashListKey(AHashList, strXMLScoutMode + "_" + strXMLEnable, MeltazoControlID.ScoutModeOnOff);

            ReplaceHashListKey(AHashList, strXMLSpkCfg + "_" + strXMLMode, MeltazoControlID.SpkConfig);
            ReplaceHashListKey(AHashList, strXMLSwfMgt + "_" + strXMLEnable, MeltazoControlID.SpkSwfMgtEnable);
            ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLSwfMgt + "_" + strXMLCrossoverFreq, MeltazoControlID.SpkSwfMgtFreqValue);
            ReplaceHashListKey(AHashList, strXMLSwfMgt + "_" + strXMLGain, MeltazoControlID.SpkSwfBoostEnable);

            ReplaceHashListKey(AHashList, strXMLEAXEnv + "_" + strXMLEnable, MeltazoControlID.EAXEnvEnable);
            ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEAXEnv + "_" + strXMLLevel, MeltazoControlID.EAXEnvValue);
            ReplaceHashListKey(AHashList, strXMLEAXEnv + "_" + strXMLPreset, MeltazoControlID.EAX3ActivePreset);


            ReplaceHashListKey(AHashList, strXMLLighting + "_" + strXMLPresetName, MeltazoControlID.LightingPresetName);

        }


        private bool CompareMeltazoSettings(Hashtable AHashList)
        {
            // surround
            if (CheckIDModified(AHashList, MeltazoControlID.THXSurroundEnable) == true)
                return false;
            if (CheckIDModified(AHashList, MeltazoControlID.THXSurroundValue) == true)
                return false;
            if (CheckIDModified(AHashList, MeltazoControlID.THXSurroundMode) == true)
                return false;
            if (CheckIDModified(AHashList, MeltazoControlID.THXSimpleSurroundEnable) == true)
                return false;
            if (CheckIDModified(AHashList, MeltazoControlID.THXSimpleSurroundValue) == true)
                return false;

            if (CheckIDModified(AHashList, MeltazoControlID.THXCrystalEnable) == true)
                return false;
            if (CheckIDModified(AHashList, MeltazoControlID.THXCrystalValue) == true)
                return false;

            if (CheckIDModified(AHashList, MeltazoControlID.THXBassEnable) == true)
                return false;
            if (CheckIDModified(AHashList, MeltazoControlID.THXBassValue) == true)
                return false;
            if (CheckIDModified(AHashList, MeltazoControlID.THXBassFreqValue) == true)
                return false;

            if (CheckIDModified(AHashList, MeltazoControlID.THXSmrtVolEnable) == true)
                return false;
            if (CheckIDModified(AHashList, MeltazoControlID.THXSmrtVolValue) == true)
                return false;
            if (CheckIDModified(AHashList, MeltazoControlID.THXSmrtVolMode) == true)
                return false;
            if (CheckIDModified(AHashList, MeltazoControlID.THXSmrtVolPlusMode) == true)
                return false;

            if (CheckIDModified(AHashList, MeltazoControlID.THXDlgPlusEnable) == true)
                return false;
            if (CheckIDModified(AHashList, MeltazoControlID.THXDlgPlusValue) == true)
                return false;
            if (CheckIDModified(AHashList, MeltazoControlID.THXDlgPlusMode) == true)
                return false;


            if (CheckIDModified(AHashList, MeltazoControlID.MicVoiceFXEnable) == true)
                return false;
            if (CheckIDModified(AHashList, MeltazoControlID.MicVoiceFXPitch) == true)
                return false;
            if (CheckIDModified(AHashList, MeltazoControlID.MicVoiceFXFormats) == true)
                return false;
            if (CheckIDModified(AHashList, MeltazoControlID.MicVoiceFXF1) == true)
                return false;
            if (CheckIDModified(AHashList, MeltazoControlID.MicVoiceFXF2) == true)
                return false;
            if (CheckIDModified(AHashList, MeltazoControlID.MicVoiceFXF3) == true)
                return false;
            if (CheckIDModified(AHashList, MeltazoControlID.MicVoiceFXQuiver) == true)
                return false;
            if (CheckIDModified(AHashList, MeltazoControlID.MicVoiceFXModulation) == true)
                return false;
            if (CheckIDModified(AHashList, MeltazoControlID.MicVoiceFXVariability) == true)
                return false;

            if (CheckIDModified(AHashList, MeltazoControlID.MicNoiseEnable) == true)
                return false;
            if (CheckIDModified(AHashList, MeltazoControlID.MicEchoEnable) == true)
                return false;

            etEQType AEQType = MalCtrl.GetEqualizerType();
            if (AEQType == etEQType.eEQType_GraphicEQ)
            {
                if (CheckIDModified(AHashList, MeltazoControlID.EqualizerEnable) == true)
                    return false;
                if (CheckIDModified(AHashList, MeltazoControlID.EqualizerPreamp) == true)
                    return false;
                if (CheckIDModified(AHashList, MeltazoControlID.EqualizerBand1) == true)
                    return false;
                if (CheckIDModified(AHashList, MeltazoControlID.EqualizerBand2) == true)
                    return false;
                if (CheckIDModified(AHashList, MeltazoControlID.EqualizerBand3) == true)
                    return false;
                if (CheckIDModified(AHashList, MeltazoControlID.EqualizerBand4) == true)
                    return false;
                if (CheckIDModified(AHashList, MeltazoControlID.EqualizerBand5) == true)
                    return false;
                if (CheckIDModified(AHashList, MeltazoControlID.EqualizerBand6) == true)
                    return false;
                if (CheckIDModified(AHashList, MeltazoControlID.EqualizerBand7) == true)
                    return false;
                if (CheckIDModified(AHashList, MeltazoControlID.EqualizerBand8) == true)
                    return false;
                if (CheckIDModified(AHashList, MeltazoControlID.EqualizerBand9) == true)
                    return false;
                if (CheckIDModified(AHashList, MeltazoControlID.EqualizerBand10) == true)
                    return false;

            }
            else if (AEQType == etEQType.eEQType_CustomEQ) // important! CustomEQ first, before VoicingEQ
            {
                if (CheckIDModified(AHashList, MeltazoControlID.CustomEQEnable) == true)
                    return false;
                if (CheckIDModified(AHashList, MeltazoControlID.CustomEQActiveMultibandPreset) == true)
                    return false;
                string strCustomEQPreset = (string)(AHashList[MeltazoControlID.CustomEQActiveMultibandPreset]);
                if (strCustomEQPreset == "0")
                {
                    if (CheckIDModified(AHashList, MeltazoControlID.CustomEQPreamp) == true)
                        return false;
                    if (CheckIDModified(AHashList, MeltazoControlID.CustomEQBand1) == true)
                        return false;
                    if (CheckIDModified(AHashList, MeltazoControlID.CustomEQBand2) == true)
                        return false;
                    if (CheckIDModified(AHashList, MeltazoControlID.CustomEQBand3) == true)
                        return false;
                    if (CheckIDModified(AHashList, MeltazoControlID.CustomEQBand4) == true)
                        return false;
                    if (CheckIDModified(AHashList, MeltazoControlID.CustomEQBand5) == true)
                        return false;
                    if (CheckIDModified(AHashList, MeltazoControlID.CustomEQBand6) == true)
                        return false;
                    if (CheckIDModified(AHashList, MeltazoControlID.CustomEQBand7) == true)
                        return false;
                    if (CheckIDModified(AHashList, MeltazoControlID.CustomEQBand8) == true)
                        return false;
                }
                
                if (CheckIDModified(AHashList, MeltazoControlID.CustomEQActiveVoicingPreset) == true) // CustomEQ first, before VoicingEQ
                    return false;
            }

            if (AHashList.ContainsKey(MeltazoControlID.ScoutModeOnOff) == true)
            {
                if (CheckIDModified(AHashList, MeltazoControlID.ScoutModeOnOff) == true)
                    return false;
            }

            if (CheckIDModified(AHashList, MeltazoControlID.SpkSwfMgtEnable) == true)
                return false;
            if (CheckIDModified(AHashList, MeltazoControlID.SpkSwfMgtFreqValue) == true)
                return false;
            if (CheckIDModified(AHashList, MeltazoControlID.SpkSwfBoostEnable) == true)
                return false;

            if (CheckIDModified(AHashList, MeltazoControlID.EAXEnvEnable) == true)
                return false;
            if (CheckIDModified(AHashList, MeltazoControlID.EAXEnvValue) == true)
                return false;
            if (CheckIDModified(AHashList, MeltazoControlID.EAX3ActivePreset) == true)
                return false;

            if (CheckIDModified(AHashList, MeltazoControlID.LightingPresetName) == true)
            {
                return false;
            }

            return true;
        }


        private bool CompareFWProfileSettings(Hashtable AHashList, List<stEffectsParamDetail> AEffectParamList)
        {
            UpdateXMLListToMeltazoID(AHashList);
            int TempCount = AEffectParamList.Count;
            for (int i = 0; i < TempCount; i++)
            {
                if (CheckIDModified_FW(AHashList, AEffectParamList[i]) == true)
                {
                    return false;
                }
            }
            return true;
        }
        private bool StringToBool(string AValue)
        {
            if (AValue.ToLower() == "true")
                return true;
            return false;
        }

        private UInt32 StringToUInt(string AValue)
        {
            try
            {
                return Convert.ToUInt32(AValue);
            }
            catch
            {
                return 0;
            }
        }

        public bool GetHeaphoneSettingsFlag()
        {
            return bApplyHeaphoneSettings;
        }

        public void ApplyHeaphoneSettingsFlag(bool AApplyHeaphoneSettings)
        {
            bApplyHeaphoneSettings = AApplyHeaphoneSettings;
        }

        private void SetMeltazoValueAsBool(Hashtable AHashList, MeltazoControlID AID)
        {
            MeltazoControlID IDtoUse = AID;
            if (bApplyHeaphoneSettings)
            {
                IDtoUse = AID + HPID;
            }

            if (AHashList.ContainsKey(IDtoUse) == true)
            {
                string strValue = (string)(AHashList[IDtoUse]);
                bool bValue = StringToBool(strValue);
                if(AID == MeltazoControlID.LightingEnable)
                {
                    if ((hidCtrl != null) && (hidCtrl.IsFeatureAvailable((uint)CTLED_AvailableFeatCmd_SetFeatMask.CTLED_AVAIL_FEAT_SETTING_ALL,
                        (uint)CTLED_AvailableFeatCmd_SetFeatCmd.CTLED_USER_NOTI_LOCALIZED_STRING_AVAIL) == true))
                    {
                        hidCtrl.SetCurrentLEDONMode(bValue);
                    }
                }
                else
                {
                    MalCtrl.SetParamBool(AID, bValue);
                }
            }
        }

        private void SetMeltazoValueAsInt(Hashtable AHashList, MeltazoControlID AID)
        {
            MeltazoControlID IDtoUse = AID;
            if (bApplyHeaphoneSettings)
            {
                IDtoUse = AID + HPID;
            }

            if (AHashList.ContainsKey(IDtoUse) == true)
            {
                string strValue = (string)(AHashList[IDtoUse]);
                uint uiValue = StringToUInt(strValue);
                if (AID == MeltazoControlID.LightingPattern)
                {
                    if ((hidCtrl != null) && (hidCtrl.IsFeatureAvailable((uint)CTLED_AvailableFeatCmd_SetFeatMask.CTLED_AVAIL_FEAT_SETTING_ALL,
                        (uint)CTLED_AvailableFeatCmd_SetFeatCmd.CTLED_USER_NOTI_LOCALIZED_STRING_AVAIL) == true))
                    {
                        hidCtrl.SetCurrentActiveLEDPattern((CTHIDRpALibrary.CTLED_Pattern)uiValue);
                    }
                }
                else
                {
                    MalCtrl.SetParamInt(AID, uiValue);
                }
            }
        }

        private void SetMeltazoValueAsPreset(Hashtable AHashList, MeltazoControlID AID)
        {
            MeltazoControlID IDtoUse = AID;
            if (bApplyHeaphoneSettings)
            {
                IDtoUse = AID + HPID;
            }

            if (AHashList.ContainsKey(IDtoUse) == true)
            {
                string strValue = (string)(AHashList[IDtoUse]);
                UInt32 uiValue = StringToUInt(strValue);
                MalCtrl.SetActivePreset(AID, uiValue);
            }
        }

        private void SetMeltazoValueAsFloat(Hashtable AHashList, MeltazoControlID AID)
        {
            MeltazoControlID IDtoUse = AID;
            if (bApplyHeaphoneSettings)
            {
                IDtoUse = AID + HPID;
            }

            if (AHashList.ContainsKey(IDtoUse) == true)
            {
                if ((AID == MeltazoControlID.THXSmrtVolValue) && 
                    (this.AudioLibrary.HardwareID != "USB_VID_041E_PID_3247")) // force set mode to aggressive before level
                {
                    MeltazoControlID THXMode = MeltazoControlID.THXSmrtVolMode;
                    MeltazoControlID IDTHXMode = THXMode;
                    if (bApplyHeaphoneSettings)
                    {
                        IDTHXMode = THXMode + HPID;
                    }

                    if(AHashList.ContainsKey(IDTHXMode) == false)
                    {
                        MalCtrl.SetParamInt(THXMode, 0); // only force if data in file.
                    }
                }

                string strValue = (string)(AHashList[IDtoUse]);
                float flVlaue = Util.ConvertStringToFloat(strValue);
                MalCtrl.SetParamFloat(AID, flVlaue);
            }
        }
        private void SetMeltazoValueAsPercentage(Hashtable AHashList, MeltazoControlID AID)
        {
            MeltazoControlID IDtoUse = AID;
            if (bApplyHeaphoneSettings)
            {
                IDtoUse = AID + HPID;
            }

            if (AHashList.ContainsKey(IDtoUse) == true)
            {
                string strValue = (string)(AHashList[IDtoUse]);
                float flPercentage = Util.ConvertStringToFloat(strValue);
                double ADefValue;
                double AMinValue;
                double AMaxValue;
                double AStepValue;
                uint AFlags;

                if (MalCtrl.GetParamInfoRange(AID, out ADefValue, out AMinValue, out AMaxValue, out AStepValue, out AFlags) == true)
                {
                    MalCtrl.SetParamFloat(AID, flPercentage * (float)(AMaxValue - AMinValue));
                }
            }
        }

        private void CheckAndSetMeltazoValueAsFloat(Hashtable AHashList, MeltazoControlID AID) // Checked before modification. Otherwise hardware may ignore!
        {
            MeltazoControlID IDtoUse = AID;
            if (bApplyHeaphoneSettings)
            {
                IDtoUse = AID + HPID;
            }

            if (AHashList.ContainsKey(IDtoUse) == true)
            {
                string strValue = (string)(AHashList[IDtoUse]);
                string strOldValue;
                if (MalCtrl.GetParamAsString(AID, out strOldValue) == true)
                {
                    if (strOldValue != strValue)
                    {
                        float flVlaue = Util.ConvertStringToFloat(strValue);
                        MalCtrl.SetParamFloat(AID, flVlaue);
                    }
                }
            }
        }
        private void ApplyMeltazoSettings(Hashtable AHashList)
        {
            ApplyTHXTruStudioSettings(AHashList);
            ApplyVIPSettings(AHashList);
            ApplyVoicingEqualizerSettings(AHashList);
            ApplyEqualizerSettings(AHashList);
            ApplyColorThemeSettings(AHashList);
            ApplyScoutModeSettings(AHashList);
            ApplyEAXReverbSettings(AHashList);
            ApplySpeakerSettings(AHashList); 
            ApplyLightingSettings(AHashList);
        }
        private void ApplyColorThemeSettings(Hashtable AHashList)
        {

            if (AHashList.ContainsKey("settings_color_mode") == true)
            {
                string resString = "";
                string strValue = "";
                strValue = (string)(AHashList["settings_color_mode"]);
                if (strValue == "ZetaC")
                {
                    resString = MeltazoUtil.MalThemeZetaCyan;
                }
                else if (strValue == "ZetaB")
                {
                    resString = MeltazoUtil.MalThemeZetaBlue;
                }
                else if (strValue == "ZetaG")
                {
                    resString = MeltazoUtil.MalThemeZetaGreen;
                }
                else if (strValue == "ZetaR")
                {
                    resString = MeltazoUtil.MalThemeZetaRed;
                }
                else if (strValue == "ZetaY")
                {
                    resString = MeltazoUtil.MalThemeZetaYellow;
                }
                else if (strValue == "ZetaP")
                {
                    resString = MeltazoUtil.MalThemeZetaPurple;
                }
                if (resString != "")
                {
                    MeltazoUtil.LoadTheme(resString);

                }
            }
        }
        private void ApplyTHXTruStudioSettings(Hashtable AHashList)
        {
            SetMeltazoValueAsBool(AHashList, MeltazoControlID.THXSurroundEnable);
            SetMeltazoValueAsInt(AHashList, MeltazoControlID.THXSurroundMode);
            SetMeltazoValueAsFloat(AHashList, MeltazoControlID.THXSurroundValue);
            SetMeltazoValueAsBool(AHashList, MeltazoControlID.THXSimpleSurroundEnable);
            SetMeltazoValueAsFloat(AHashList, MeltazoControlID.THXSimpleSurroundValue);

            SetMeltazoValueAsBool(AHashList, MeltazoControlID.THXCrystalEnable);
            SetMeltazoValueAsFloat(AHashList, MeltazoControlID.THXCrystalValue);

            SetMeltazoValueAsBool(AHashList, MeltazoControlID.THXBassEnable);
            SetMeltazoValueAsPercentage(AHashList, MeltazoControlID.THXBassValue);
            SetMeltazoValueAsFloat(AHashList, MeltazoControlID.THXBassFreqValue);

            SetMeltazoValueAsBool(AHashList, MeltazoControlID.THXSmrtVolEnable);
            SetMeltazoValueAsInt(AHashList, MeltazoControlID.THXSmrtVolMode);
            SetMeltazoValueAsInt(AHashList, MeltazoControlID.THXSmrtVolPlusMode);
            SetMeltazoValueAsFloat(AHashList, MeltazoControlID.THXSmrtVolValue);

            SetMeltazoValueAsBool(AHashList, MeltazoControlID.THXDlgPlusEnable);
            SetMeltazoValueAsInt(AHashList, MeltazoControlID.THXDlgPlusMode);
            SetMeltazoValueAsFloat(AHashList, MeltazoControlID.THXDlgPlusValue);
        }

        private void ApplyVIPSettings(Hashtable AHashList)
        {
            SetMeltazoValueAsBool(AHashList, MeltazoControlID.MicVoiceFXEnable);
            SetMeltazoValueAsPreset(AHashList, MeltazoControlID.MicVoiceFXActivePreset); // Preset
            SetMeltazoValueAsFloat(AHashList, MeltazoControlID.MicVoiceFXPitch);
            SetMeltazoValueAsFloat(AHashList, MeltazoControlID.MicVoiceFXFormats);
            SetMeltazoValueAsFloat(AHashList, MeltazoControlID.MicVoiceFXF1);
            SetMeltazoValueAsFloat(AHashList, MeltazoControlID.MicVoiceFXF2);
            SetMeltazoValueAsFloat(AHashList, MeltazoControlID.MicVoiceFXF3);
            SetMeltazoValueAsFloat(AHashList, MeltazoControlID.MicVoiceFXQuiver);
            SetMeltazoValueAsFloat(AHashList, MeltazoControlID.MicVoiceFXModulation);
            SetMeltazoValueAsFloat(AHashList, MeltazoControlID.MicVoiceFXVariability);

            SetMeltazoValueAsBool(AHashList, MeltazoControlID.MicNoiseEnable);
            SetMeltazoValueAsBool(AHashList, MeltazoControlID.MicEchoEnable);
        }

        private void ApplyScoutModeSettings(Hashtable AHashList)
        {
            SetMeltazoValueAsBool(AHashList, MeltazoControlID.ScoutModeOnOff);
        }

        private void ApplySpeakerSettings(Hashtable AHashList)
        {
            SetMeltazoValueAsBool(AHashList, MeltazoControlID.SpkSwfMgtEnable);
            SetMeltazoValueAsFloat(AHashList, MeltazoControlID.SpkSwfMgtFreqValue);
            SetMeltazoValueAsBool(AHashList, MeltazoControlID.SpkSwfBoostEnable);
        }

        private void ApplyEqualizerSettings(Hashtable AHashList)
        {
            etEQType AEQType = MalCtrl.GetEqualizerType();
            if (AEQType == etEQType.eEQType_GraphicEQ)
            {
                SetMeltazoValueAsPreset(AHashList, MeltazoControlID.EqualizerActivePreset);
                if(CheckPresetValueBeforeApply)
                {
                    CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerPreamp);
                    CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand1);
                    CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand2);
                    CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand3);
                    CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand4);
                    CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand5);
                    CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand6);
                    CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand7);
                    CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand8);
                    CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand9);
                    CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand10);
                }
                else
                {
                    SetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerPreamp);
                    SetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand1);
                    SetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand2);
                    SetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand3);
                    SetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand4);
                    SetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand5);
                    SetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand6);
                    SetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand7);
                    SetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand8);
                    SetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand9);
                    SetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand10);
                }
                SetMeltazoValueAsBool(AHashList, MeltazoControlID.EqualizerEnable);
            }
            else if (AEQType == etEQType.eEQType_CustomEQ)
            {
                SetMeltazoValueAsPreset(AHashList, MeltazoControlID.CustomEQActiveMultibandPreset);
                string strCustomEQPreset = (string)(AHashList[MeltazoControlID.CustomEQActiveMultibandPreset]);
                if (strCustomEQPreset == "0" || String.IsNullOrEmpty(strCustomEQPreset))
                {
                    if (CheckPresetValueBeforeApply)
                    {
                        CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.CustomEQPreamp);
                        CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.CustomEQBand1);
                        CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.CustomEQBand2);
                        CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.CustomEQBand3);
                        CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.CustomEQBand4);
                        CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.CustomEQBand5);
                        CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.CustomEQBand6);
                        CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.CustomEQBand7);
                        CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.CustomEQBand8);
                    }
                    else
                    {
                        SetMeltazoValueAsFloat(AHashList, MeltazoControlID.CustomEQPreamp);
                        SetMeltazoValueAsFloat(AHashList, MeltazoControlID.CustomEQBand1);
                        SetMeltazoValueAsFloat(AHashList, MeltazoControlID.CustomEQBand2);
                        SetMeltazoValueAsFloat(AHashList, MeltazoControlID.CustomEQBand3);
                        SetMeltazoValueAsFloat(AHashList, MeltazoControlID.CustomEQBand4);
                        SetMeltazoValueAsFloat(AHashList, MeltazoControlID.CustomEQBand5);
                        SetMeltazoValueAsFloat(AHashList, MeltazoControlID.CustomEQBand6);
                        SetMeltazoValueAsFloat(AHashList, MeltazoControlID.CustomEQBand7);
                        SetMeltazoValueAsFloat(AHashList, MeltazoControlID.CustomEQBand8);
                    }
                }
                SetMeltazoValueAsBool(AHashList, MeltazoControlID.CustomEQEnable);
            }
        }


        private void ApplyVoicingEqualizerSettings(Hashtable AHashList)
        {
            etEQType AEQType = MalCtrl.GetEqualizerType();
            if (AEQType == etEQType.eEQType_CustomEQ)
            {
                SetMeltazoValueAsPreset(AHashList, MeltazoControlID.CustomEQActiveVoicingPreset);// Preset
            }
        }

        private void ApplyEAXReverbSettings(Hashtable AHashList)
        {
            SetMeltazoValueAsBool(AHashList, MeltazoControlID.EAXEnvEnable);
            SetMeltazoValueAsFloat(AHashList, MeltazoControlID.EAXEnvValue);
            SetMeltazoValueAsPreset(AHashList, MeltazoControlID.EAX3ActivePreset);// Preset
        }

        private void ApplyLightingSettings(Hashtable AHashList)
        {
            if (AHashList.ContainsKey(MeltazoControlID.LightingPresetName) == true)
            {
                string strLightingProfileName = (string)(AHashList[MeltazoControlID.LightingPresetName]);
            }
        }

        private void InsertMeltazoSettings(XmlDocument xmlDoc, XmlElement xmlEle, string AStringLightingProfileName)
        {
            InsertTHXTruStudioSettings(xmlDoc, xmlEle);
            InsertVIPSettings(xmlDoc, xmlEle);
            InsertEqualizerSettings(xmlDoc, xmlEle);
            InsertVoicingEqualizerSettings(xmlDoc, xmlEle);
            InsertScoutModeSettings(xmlDoc, xmlEle);
            InsertEAXReverbSettings(xmlDoc, xmlEle);
            InsertLightingSettings(xmlDoc, xmlEle, AStringLightingProfileName);
        }



        /// <summary>
        /// Inverse of SetMeltazoValueAsPercentage: value / (max − min), e.g. 75 with range 0–100
        /// gives 0.75.
        /// </summary>
        private bool GetParamPercentage(MeltazoControlID AID, out float AValue)
        {
            AValue = 0;
            float flValue;
            if (MalCtrl.GetParamFloat(AID, out flValue) == true)
            {
                double ADefValue;
                double AMinValue;
                double AMaxValue;
                double AStepValue;
                uint AFlags;
                if (MalCtrl.GetParamInfoRange(AID, out ADefValue, out AMinValue, out AMaxValue, out AStepValue, out AFlags) == true)
                {
                    AValue = flValue / (float)(AMaxValue - AMinValue);
                    return true;
                }
            }
            return false;
        }


        private void InsertColorThemeSettings(XmlDocument xmlDoc, XmlElement xmlEle)
        {
            XmlElement child = xmlDoc.CreateElement(strXMLColorTheme);
            string strColor = MeltazoUtil.GetCurrentColorThemeStr();
            child.SetAttribute(strXMLMode, strColor);
            xmlEle.AppendChild(child);
        }

        private void InsertTHXTruStudioSettings(XmlDocument xmlDoc, XmlElement xmlEle)
        {
            // surround
            bool bValue;
            float fValue;
            uint uiValue;

            if (MalCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_CMSS3D))
            {
                XmlElement child1 = xmlDoc.CreateElement(strXMLSurround);
                if (MalCtrl.GetParamBool(MeltazoControlID.THXSurroundEnable, out bValue) == true)
                {
                    child1.SetAttribute(strXMLEnable, bValue ? strXMLTrue : strXMLFalse);
                }
                if (MalCtrl.GetParamFloat(MeltazoControlID.THXSurroundValue, out fValue) == true)
                {
                    child1.SetAttribute(strXMLLevel, fValue.ToString(CultureInfo.InvariantCulture));
                }
                if (MalCtrl.GetParamInt(MeltazoControlID.THXSurroundMode, out uiValue) == true)
                {
                    child1.SetAttribute(strXMLMode, uiValue.ToString());
                }
                xmlEle.AppendChild(child1);
            }

            if (MalCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_SimpleSurround))
            {
                XmlElement child0 = xmlDoc.CreateElement(strXMLSimpleSurround);
                if (MalCtrl.GetParamBool(MeltazoControlID.THXSimpleSurroundEnable, out bValue) == true)
                {
                    child0.SetAttribute(strXMLEnable, bValue ? strXMLTrue : strXMLFalse);
                }
                if (MalCtrl.GetParamFloat(MeltazoControlID.THXSimpleSurroundValue, out fValue) == true)
                {
                    child0.SetAttribute(strXMLLevel, fValue.ToString(CultureInfo.InvariantCulture));
                }
                xmlEle.AppendChild(child0);
            }

            // crystalizer
            if (MalCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_Crystalizer))
            {
                XmlElement child2 = xmlDoc.CreateElement(strXMLCrystalizer);
                if (MalCtrl.GetParamBool(MeltazoControlID.THXCrystalEnable, out bValue) == true)
                {
                    child2.SetAttribute(strXMLEnable, bValue ? strXMLTrue : strXMLFalse);
                }
                if (MalCtrl.GetParamFloat(MeltazoControlID.THXCrystalValue, out fValue) == true)
                {
                    child2.SetAttribute(strXMLLevel, fValue.ToString(CultureInfo.InvariantCulture));
                }
                xmlEle.AppendChild(child2);
            }
            // bass
            if (MalCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_XBass))
            {
                XmlElement child3 = xmlDoc.CreateElement(strXMLBass);
                if (MalCtrl.GetParamBool(MeltazoControlID.THXBassEnable, out bValue) == true)
                {
                    child3.SetAttribute(strXMLEnable, bValue ? strXMLTrue : strXMLFalse);
                }
                if (GetParamPercentage(MeltazoControlID.THXBassValue, out fValue) == true)
                {
                    child3.SetAttribute(strXMLLevel, fValue.ToString(CultureInfo.InvariantCulture));
                }
                if (MalCtrl.GetParamFloat(MeltazoControlID.THXBassFreqValue, out fValue) == true)
                {
                    child3.SetAttribute(strXMLCrossoverFreq, fValue.ToString(CultureInfo.InvariantCulture));
                }
                xmlEle.AppendChild(child3);
            }
            // smart volume
            if (MalCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_SmartVolume))
            {
                XmlElement child4 = xmlDoc.CreateElement(strXMLSmartVolume);
                if (MalCtrl.GetParamBool(MeltazoControlID.THXSmrtVolEnable, out bValue) == true)
                {
                    child4.SetAttribute(strXMLEnable, bValue ? strXMLTrue : strXMLFalse);
                }
                if (MalCtrl.GetParamFloat(MeltazoControlID.THXSmrtVolValue, out fValue) == true)
                {
                    child4.SetAttribute(strXMLLevel, fValue.ToString(CultureInfo.InvariantCulture));
                }
                if (MalCtrl.GetParamInt(MeltazoControlID.THXSmrtVolMode, out uiValue) == true)
                {
                    child4.SetAttribute(strXMLMode, uiValue.ToString());
                }
                if (MalCtrl.GetParamInt(MeltazoControlID.THXSmrtVolPlusMode, out uiValue) == true)
                {
                    child4.SetAttribute(strXMLPlusMode, uiValue.ToString());
                }


                xmlEle.AppendChild(child4);
            }

            // dialog plus
            if (MalCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_DialogPlus))
            {
                XmlElement child5 = xmlDoc.CreateElement(strXMLDialogPlus);
                if (MalCtrl.GetParamBool(MeltazoControlID.THXDlgPlusEnable, out bValue) == true)
                {
                    child5.SetAttribute(strXMLEnable, bValue ? strXMLTrue : strXMLFalse);
                }
                if (MalCtrl.GetParamFloat(MeltazoControlID.THXDlgPlusValue, out fValue) == true)
                {
                    child5.SetAttribute(strXMLLevel, fValue.ToString(CultureInfo.InvariantCulture));
                }
                if (MalCtrl.GetParamInt(MeltazoControlID.THXDlgPlusMode, out uiValue) == true)
                {
                    child5.SetAttribute(strXMLMode, uiValue.ToString());
                }
                xmlEle.AppendChild(child5);
            }
        }

        private void InsertVIPSettings(XmlDocument xmlDoc, XmlElement xmlEle)
        {
            if (MalCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_VIP_VoiceFX))
            {
                float fValue;
                uint uiValue;
                bool bValue;

                XmlElement child = xmlDoc.CreateElement(strXMLVoiceFX);
                if (MalCtrl.GetParamBool(MeltazoControlID.MicVoiceFXEnable, out bValue) == true)
                {
                    child.SetAttribute(strXMLEnable, bValue ? strXMLTrue : strXMLFalse);
                }
                if (MalCtrl.GetActivePreset(MeltazoControlID.MicVoiceFXActivePreset, out uiValue) == true)
                {
                    child.SetAttribute(strXMLPreset, uiValue.ToString());
                }
                if (MalCtrl.GetParamFloat(MeltazoControlID.MicVoiceFXPitch, out fValue) == true)
                {
                    child.SetAttribute(strXMLPitch, fValue.ToString(CultureInfo.InvariantCulture));
                }
                if (MalCtrl.GetParamFloat(MeltazoControlID.MicVoiceFXFormats, out fValue) == true)
                {
                    child.SetAttribute(strXMLFormants, fValue.ToString(CultureInfo.InvariantCulture));
                }
                if (MalCtrl.GetParamFloat(MeltazoControlID.MicVoiceFXF1, out fValue) == true)
                {
                    child.SetAttribute(strXMLF1, fValue.ToString(CultureInfo.InvariantCulture));
                }
                if (MalCtrl.GetParamFloat(MeltazoControlID.MicVoiceFXF2, out fValue) == true)
                {
                    child.SetAttribute(strXMLF2, fValue.ToString(CultureInfo.InvariantCulture));
                }
                if (MalCtrl.GetParamFloat(MeltazoControlID.MicVoiceFXF3, out fValue) == true)
                {
                    child.SetAttribute(strXMLF3, fValue.ToString(CultureInfo.InvariantCulture));
                }
                if (MalCtrl.GetParamFloat(MeltazoControlID.MicVoiceFXQuiver, out fValue) == true)
                {
                    child.SetAttribute(strXMLQuiver, fValue.ToString(CultureInfo.InvariantCulture));
                }
                if (MalCtrl.GetParamFloat(MeltazoControlID.MicVoiceFXModulation, out fValue) == true)
                {
                    child.SetAttribute(strXMLModulation, fValue.ToString(CultureInfo.InvariantCulture));
                }
                if (MalCtrl.GetParamFloat(MeltazoControlID.MicVoiceFXVariability, out fValue) == true)
                {
                    child.SetAttribute(strXMLVariability, fValue.ToString(CultureInfo.InvariantCulture));
                }
                xmlEle.AppendChild(child);
            }
            if (MalCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_VIP_NoiseReduction))
            {
                bool bValue;
                XmlElement child = xmlDoc.CreateElement(strXMLNoiseReduction);
                if (MalCtrl.GetParamBool(MeltazoControlID.MicNoiseEnable, out bValue) == true)
                {
                    child.SetAttribute(strXMLEnable, bValue ? strXMLTrue : strXMLFalse);
                }
                xmlEle.AppendChild(child);
            }
            if (MalCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_VIP_AEC))
            {
                bool bValue;
                XmlElement child = xmlDoc.CreateElement(strXMLAEC);
                if (MalCtrl.GetParamBool(MeltazoControlID.MicEchoEnable, out bValue) == true)
                {
                    child.SetAttribute(strXMLEnable, bValue ? strXMLTrue : strXMLFalse);
                }
                xmlEle.AppendChild(child);
            }
        }
        private void InsertScoutModeSettings(XmlDocument xmlDoc, XmlElement xmlEle)
        {
            bool bValue;
            if (MalCtrl.HasMeltazoControlID(MeltazoControlID.ScoutModeOnOff) == true &&
                MalCtrl.GetParamBool(MeltazoControlID.ScoutModeOnOff, out bValue) == true)
            {
                XmlElement child = xmlDoc.CreateElement(strXMLScoutMode);
                child.SetAttribute(strXMLEnable, bValue ? strXMLTrue : strXMLFalse);
                xmlEle.AppendChild(child);
            }
        }
        private void InsertSpeakerSettings(XmlDocument xmlDoc, XmlElement xmlEle)
        {
            // processing control config
            if (MalCtrl.HasFeatureID(VellaZa._etFeature.eFeature_System_ProcessingControl))
            {

                uint uiValue;
                XmlElement child = xmlDoc.CreateElement(strXMLSpkCfg);
                if (MalCtrl.GetParamInt(MeltazoControlID.SpkConfig, out uiValue) == true)
                {
                    child.SetAttribute(strXMLMode, uiValue.ToString());
                }
                xmlEle.AppendChild(child);
            }

            // bass management
            if (MalCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_BassManagement))
            {
                bool bValue;
                float fValue;
                XmlElement child = xmlDoc.CreateElement(strXMLSwfMgt);
                if (MalCtrl.GetParamBool(MeltazoControlID.SpkSwfMgtEnable, out bValue) == true)
                {
                    child.SetAttribute(strXMLEnable, bValue ? strXMLTrue : strXMLFalse);
                }
                if (MalCtrl.GetParamFloat(MeltazoControlID.SpkSwfMgtFreqValue, out fValue) == true)
                {
                    child.SetAttribute(strXMLCrossoverFreq, fValue.ToString(CultureInfo.InvariantCulture));
                }
                if (MalCtrl.GetParamBool(MeltazoControlID.SpkSwfBoostEnable, out bValue) == true)
                {
                    child.SetAttribute(strXMLGain, bValue ? strXMLTrue : strXMLFalse);
                }
                xmlEle.AppendChild(child);
            }
        }

        private void InsertCinematicSettings(XmlDocument xmlDoc, XmlElement xmlEle)
        {
        }

        private void InsertVoicingEqualizerSettings(XmlDocument xmlDoc, XmlElement xmlEle)
        {
            etEQType AEQType = MalCtrl.GetEqualizerType();
            if ((AEQType == etEQType.eEQType_CustomEQ) &&
                (MalCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_CustomEQ)))
            {
                uint uiValue;
                XmlElement child = xmlDoc.CreateElement(strXMLVoicingEqualizer);
                if (MalCtrl.GetActivePreset(MeltazoControlID.CustomEQActiveVoicingPreset, out uiValue) == true)
                {
                    child.SetAttribute(strXMLPreset, uiValue.ToString());
                }
                xmlEle.AppendChild(child);
            }
        }

        private void InsertEqualizerSettings(XmlDocument xmlDoc, XmlElement xmlEle)
        {
            // Equalizer
            bool bValue;
            float fValue;
            uint uiValue;

            if (MalCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_GraphicEQ))
            {
                XmlElement child = xmlDoc.CreateElement(strXMLEqualizer);
                if (MalCtrl.GetParamBool(MeltazoControlID.EqualizerEnable, out bValue) == true)
                {
                    child.SetAttribute(strXMLEnable, bValue ? strXMLTrue : strXMLFalse);
                }
                if (MalCtrl.GetActivePreset(MeltazoControlID.EqualizerActivePreset, out uiValue) == true)
                {
                    child.SetAttribute(strXMLPreset, uiValue.ToString());
                }
                if (MalCtrl.GetParamFloat(MeltazoControlID.EqualizerPreamp, out fValue) == true)
                {
                    child.SetAttribute(strXMLPreamp, fValue.ToString(CultureInfo.InvariantCulture));
                }
                if (MalCtrl.GetParamFloat(MeltazoControlID.EqualizerBand1, out fValue) == true)
                {
                    child.SetAttribute(strXMLBand1, fValue.ToString(CultureInfo.InvariantCulture));
                }
                if (MalCtrl.GetParamFloat(MeltazoControlID.EqualizerBand2, out fValue) == true)
                {
                    child.SetAttribute(strXMLBand2, fValue.ToString(CultureInfo.InvariantCulture));
                }
                if (MalCtrl.GetParamFloat(MeltazoControlID.EqualizerBand3, out fValue) == true)
                {
                    child.SetAttribute(strXMLBand3, fValue.ToString(CultureInfo.InvariantCulture));
                }
                if (MalCtrl.GetParamFloat(MeltazoControlID.EqualizerBand4, out fValue) == true)
                {
                    child.SetAttribute(strXMLBand4, fValue.ToString(CultureInfo.InvariantCulture));
                }
                if (MalCtrl.GetParamFloat(MeltazoControlID.EqualizerBand5, out fValue) == true)
                {
                    child.SetAttribute(strXMLBand5, fValue.ToString(CultureInfo.InvariantCulture));
                }
                if (MalCtrl.GetParamFloat(MeltazoControlID.EqualizerBand6, out fValue) == true)
                {
                    child.SetAttribute(strXMLBand6, fValue.ToString(CultureInfo.InvariantCulture));
                }
                if (MalCtrl.GetParamFloat(MeltazoControlID.EqualizerBand7, out fValue) == true)
                {
                    child.SetAttribute(strXMLBand7, fValue.ToString(CultureInfo.InvariantCulture));
                }
                if (MalCtrl.GetParamFloat(MeltazoControlID.EqualizerBand8, out fValue) == true)
                {
                    child.SetAttribute(strXMLBand8, fValue.ToString(CultureInfo.InvariantCulture));
                }
                if (MalCtrl.GetParamFloat(MeltazoControlID.EqualizerBand9, out fValue) == true)
                {
                    child.SetAttribute(strXMLBand9, fValue.ToString(CultureInfo.InvariantCulture));
                }
                if (MalCtrl.GetParamFloat(MeltazoControlID.EqualizerBand10, out fValue) == true)
                {
                    child.SetAttribute(strXMLBand10, fValue.ToString(CultureInfo.InvariantCulture));
                }
                xmlEle.AppendChild(child);
            }
            else if (MalCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_CustomEQ))
            {
                XmlElement child = xmlDoc.CreateElement(strXMLEqualizer);

                if (MalCtrl.GetParamBool(MeltazoControlID.CustomEQEnable, out bValue) == true)
                {
                    child.SetAttribute(strXMLEnable, bValue ? strXMLTrue : strXMLFalse);
                }

                if (MalCtrl.GetActivePreset(MeltazoControlID.CustomEQActiveMultibandPreset, out uiValue) == true)
                {
                    if ((uiValue >= (UInt32)etCustomEQActiveMultibandPreset.eCustomEQActiveMulBandPreset_Preset_0 &&
                        uiValue <= (UInt32)etCustomEQActiveMultibandPreset.eCustomEQActiveMulBandPreset_Preset_13) ||
                        uiValue == (UInt32)etCustomEQActiveMultibandPreset.eCustomEQActiveMulBandPreset_GEMSiBXModePre1)
                    {
                        child.SetAttribute(strXMLPreset, uiValue.ToString());
                    }
                }

                if (uiValue != (UInt32)etCustomEQActiveMultibandPreset.eEQActivePreset_Off || uiValue == 0)
                {
                    if (MalCtrl.GetParamFloat(MeltazoControlID.CustomEQPreamp, out fValue) == true)
                    {
                        child.SetAttribute(strXMLPreamp, fValue.ToString(CultureInfo.InvariantCulture));
                    }
                    if (MalCtrl.GetParamFloat(MeltazoControlID.CustomEQBand1, out fValue) == true)
                    {
                        child.SetAttribute(strXMLBand1, fValue.ToString(CultureInfo.InvariantCulture));
                    }
                    if (MalCtrl.GetParamFloat(MeltazoControlID.CustomEQBand2, out fValue) == true)
                    {
                        child.SetAttribute(strXMLBand2, fValue.ToString(CultureInfo.InvariantCulture));
                    }
                    if (MalCtrl.GetParamFloat(MeltazoControlID.CustomEQBand3, out fValue) == true)
                    {
                        child.SetAttribute(strXMLBand3, fValue.ToString(CultureInfo.InvariantCulture));
                    }
                    if (MalCtrl.GetParamFloat(MeltazoControlID.CustomEQBand4, out fValue) == true)
                    {
                        child.SetAttribute(strXMLBand4, fValue.ToString(CultureInfo.InvariantCulture));
                    }
                    if (MalCtrl.GetParamFloat(MeltazoControlID.CustomEQBand5, out fValue) == true)
                    {
                        child.SetAttribute(strXMLBand5, fValue.ToString(CultureInfo.InvariantCulture));
                    }
                    if (MalCtrl.GetParamFloat(MeltazoControlID.CustomEQBand6, out fValue) == true)
                    {
                        child.SetAttribute(strXMLBand6, fValue.ToString(CultureInfo.InvariantCulture));
                    }
                    if (MalCtrl.GetParamFloat(MeltazoControlID.CustomEQBand7, out fValue) == true)
                    {
                        child.SetAttribute(strXMLBand7, fValue.ToString(CultureInfo.InvariantCulture));
                    }
                    if (MalCtrl.GetParamFloat(MeltazoControlID.CustomEQBand8, out fValue) == true)
                    {
                        child.SetAttribute(strXMLBand8, fValue.ToString(CultureInfo.InvariantCulture));
                    }
                }

                xmlEle.AppendChild(child);
            }
        }

        private void InsertEAXReverbSettings(XmlDocument xmlDoc, XmlElement xmlEle)
        {
            // EAX environment
            if (MalCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_EAXEnvironment))
            {
                bool bValue;
                float fValue;
                uint uiValue;

                XmlElement child = xmlDoc.CreateElement(strXMLEAXEnv);
                if (MalCtrl.GetParamBool(MeltazoControlID.EAXEnvEnable, out bValue) == true)
                {
                    child.SetAttribute(strXMLEnable, bValue ? strXMLTrue : strXMLFalse);
                }
                if (MalCtrl.GetParamFloat(MeltazoControlID.EAXEnvValue, out fValue) == true)
                {
                    child.SetAttribute(strXMLLevel, fValue.ToString(CultureInfo.InvariantCulture));
                }
                if (MalCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_EAX3) &&
                    MalCtrl.GetActivePreset(MeltazoControlID.EAX3ActivePreset, out uiValue) == true)
                {
                    child.SetAttribute(strXMLPreset, uiValue.ToString());
                }
                xmlEle.AppendChild(child);
            }
        }

        private void InsertLightingSettings(XmlDocument xmlDoc, XmlElement xmlEle, string AStringLightingProfileName)
        {
        }

        public void ReloadProfile()
        {
            LoadLastProfile(AudioLibrary.HardwareID, AudioLibrary.PlaybackEndpointID);
            GetProfileList();
        }

        public void PrepareMeltazoSettings_MiscellaneousCommand(Hashtable AHashList, ref List<stMiscellaneousSingleCommand> AMiscellaneousCommandList, uint AGenreBitwiseMask = 0)
        {
            PrepareTHXTruStudioSettings_MiscellaneousCommand(AHashList, ref AMiscellaneousCommandList, AGenreBitwiseMask);
            PrepareVIPSettings_MiscellaneousCommand(AHashList, ref AMiscellaneousCommandList, AGenreBitwiseMask);
            PrepareEqualizerSettings_MiscellaneousCommand(AHashList, ref AMiscellaneousCommandList, AGenreBitwiseMask);
        }

        private void PrepareTHXTruStudioSettings_MiscellaneousCommand(Hashtable AHashList, ref List<stMiscellaneousSingleCommand> AMiscellaneousCommandList, uint AGenreBitwiseMask)
        {
            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.THXSurroundEnable, ref AMiscellaneousCommandList, AGenreBitwiseMask);
            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.THXSurroundValue, ref AMiscellaneousCommandList, AGenreBitwiseMask);
            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.THXSurroundMode, ref AMiscellaneousCommandList, AGenreBitwiseMask);

            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.THXCrystalEnable, ref AMiscellaneousCommandList, AGenreBitwiseMask);
            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.THXCrystalValue, ref AMiscellaneousCommandList, AGenreBitwiseMask);

            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.THXBassEnable, ref AMiscellaneousCommandList, AGenreBitwiseMask);
            PrepareMiscellaneousSingleCommand_AsPercentage(AHashList, MeltazoControlID.THXBassValue, ref AMiscellaneousCommandList, AGenreBitwiseMask);
            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.THXBassFreqValue, ref AMiscellaneousCommandList, AGenreBitwiseMask);

            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.THXSmrtVolEnable, ref AMiscellaneousCommandList, AGenreBitwiseMask);
            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.THXSmrtVolMode, ref AMiscellaneousCommandList, AGenreBitwiseMask);
            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.THXSmrtVolValue, ref AMiscellaneousCommandList, AGenreBitwiseMask);
            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.THXSmrtVolPlusMode, ref AMiscellaneousCommandList, AGenreBitwiseMask);

            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.THXDlgPlusEnable, ref AMiscellaneousCommandList, AGenreBitwiseMask);
            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.THXDlgPlusValue, ref AMiscellaneousCommandList, AGenreBitwiseMask);
            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.THXDlgPlusMode, ref AMiscellaneousCommandList, AGenreBitwiseMask);
        }

        private void PrepareVIPSettings_MiscellaneousCommand(Hashtable AHashList, ref List<stMiscellaneousSingleCommand> AMiscellaneousCommandList, uint AGenreBitwiseMask)
        {
            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.MicVoiceFXEnable, ref AMiscellaneousCommandList, AGenreBitwiseMask);
            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.MicVoiceFXF1, ref AMiscellaneousCommandList, AGenreBitwiseMask);
            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.MicVoiceFXF2, ref AMiscellaneousCommandList, AGenreBitwiseMask);
            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.MicVoiceFXF3, ref AMiscellaneousCommandList, AGenreBitwiseMask);
            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.MicVoiceFXPitch, ref AMiscellaneousCommandList, AGenreBitwiseMask);
            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.MicVoiceFXFormats, ref AMiscellaneousCommandList, AGenreBitwiseMask);
            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.MicVoiceFXVariability, ref AMiscellaneousCommandList, AGenreBitwiseMask);
            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.MicVoiceFXQuiver, ref AMiscellaneousCommandList, AGenreBitwiseMask);
            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.MicVoiceFXModulation, ref AMiscellaneousCommandList, AGenreBitwiseMask);

            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.MicSmrtVolEnable, ref AMiscellaneousCommandList, AGenreBitwiseMask);
            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.MicSmrtVolValue, ref AMiscellaneousCommandList, AGenreBitwiseMask);

            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.MicNoiseEnable, ref AMiscellaneousCommandList, AGenreBitwiseMask);
            PrepareMiscellaneousSingleCommand_AsPercentage(AHashList, MeltazoControlID.MicNoiseLevel, ref AMiscellaneousCommandList, AGenreBitwiseMask);

            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.MicEchoEnable, ref AMiscellaneousCommandList, AGenreBitwiseMask);

            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.MicEQEnable, ref AMiscellaneousCommandList, AGenreBitwiseMask);
            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.MicEQBand1, ref AMiscellaneousCommandList, AGenreBitwiseMask);
            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.MicEQBand2, ref AMiscellaneousCommandList, AGenreBitwiseMask);
            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.MicEQBand3, ref AMiscellaneousCommandList, AGenreBitwiseMask);
            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.MicEQBand4, ref AMiscellaneousCommandList, AGenreBitwiseMask);
            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.MicEQBand5, ref AMiscellaneousCommandList, AGenreBitwiseMask);
            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.MicEQBand6, ref AMiscellaneousCommandList, AGenreBitwiseMask);
            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.MicEQBand7, ref AMiscellaneousCommandList, AGenreBitwiseMask);
            PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.MicEQBand8, ref AMiscellaneousCommandList, AGenreBitwiseMask);
        }

        private void PrepareEqualizerSettings_MiscellaneousCommand(Hashtable AHashList, ref List<stMiscellaneousSingleCommand> AMiscellaneousCommandList, uint AGenreBitwiseMask)
        {
            etEQType AEQType = MalCtrl.GetEqualizerType();
            if (AEQType == etEQType.eEQType_GraphicEQ)
            {
                PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.EqualizerEnable, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                if (CheckPresetValueBeforeApply == true)
                {
                    CheckAndPrepareMiscellaneousSingleCommand_AsFloat(AHashList, MeltazoControlID.EqualizerPreamp, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    CheckAndPrepareMiscellaneousSingleCommand_AsFloat(AHashList, MeltazoControlID.EqualizerBand1, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    CheckAndPrepareMiscellaneousSingleCommand_AsFloat(AHashList, MeltazoControlID.EqualizerBand2, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    CheckAndPrepareMiscellaneousSingleCommand_AsFloat(AHashList, MeltazoControlID.EqualizerBand3, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    CheckAndPrepareMiscellaneousSingleCommand_AsFloat(AHashList, MeltazoControlID.EqualizerBand4, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    CheckAndPrepareMiscellaneousSingleCommand_AsFloat(AHashList, MeltazoControlID.EqualizerBand5, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    CheckAndPrepareMiscellaneousSingleCommand_AsFloat(AHashList, MeltazoControlID.EqualizerBand6, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    CheckAndPrepareMiscellaneousSingleCommand_AsFloat(AHashList, MeltazoControlID.EqualizerBand7, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    CheckAndPrepareMiscellaneousSingleCommand_AsFloat(AHashList, MeltazoControlID.EqualizerBand8, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    CheckAndPrepareMiscellaneousSingleCommand_AsFloat(AHashList, MeltazoControlID.EqualizerBand9, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    CheckAndPrepareMiscellaneousSingleCommand_AsFloat(AHashList, MeltazoControlID.EqualizerBand10, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                }
                else
                {
                    PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.EqualizerPreamp, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.EqualizerBand1, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.EqualizerBand2, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.EqualizerBand3, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.EqualizerBand4, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.EqualizerBand5, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.EqualizerBand6, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.EqualizerBand7, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.EqualizerBand8, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.EqualizerBand9, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.EqualizerBand10, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                }
            }
            else if (AEQType == etEQType.eEQType_CustomEQ)
            {
                PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.CustomEQEnable, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                if (CheckPresetValueBeforeApply == true)
                {
                    CheckAndPrepareMiscellaneousSingleCommand_AsFloat(AHashList, MeltazoControlID.CustomEQPreamp, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    CheckAndPrepareMiscellaneousSingleCommand_AsFloat(AHashList, MeltazoControlID.CustomEQBand1, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    CheckAndPrepareMiscellaneousSingleCommand_AsFloat(AHashList, MeltazoControlID.CustomEQBand2, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    CheckAndPrepareMiscellaneousSingleCommand_AsFloat(AHashList, MeltazoControlID.CustomEQBand3, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    CheckAndPrepareMiscellaneousSingleCommand_AsFloat(AHashList, MeltazoControlID.CustomEQBand4, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    CheckAndPrepareMiscellaneousSingleCommand_AsFloat(AHashList, MeltazoControlID.CustomEQBand5, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    CheckAndPrepareMiscellaneousSingleCommand_AsFloat(AHashList, MeltazoControlID.CustomEQBand6, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    CheckAndPrepareMiscellaneousSingleCommand_AsFloat(AHashList, MeltazoControlID.CustomEQBand7, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    CheckAndPrepareMiscellaneousSingleCommand_AsFloat(AHashList, MeltazoControlID.CustomEQBand8, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                }
                else
                {
                    PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.CustomEQPreamp, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.CustomEQBand1, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.CustomEQBand2, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.CustomEQBand3, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.CustomEQBand4, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.CustomEQBand5, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.CustomEQBand6, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.CustomEQBand7, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                    PrepareMiscellaneousSingleCommand(AHashList, MeltazoControlID.CustomEQBand8, ref AMiscellaneousCommandList, AGenreBitwiseMask);
                }
            }
        }
        public bool AddMiscellaneousSingleCommandToList(MeltazoControlID AID, float AFloat, ref List<stMiscellaneousSingleCommand> AMiscellaneousCommandList)
        {
            bool bResult = false;
            etMiscellaneousSingleCommandParamType AParamType = etMiscellaneousSingleCommandParamType.ParamType_Unknown;
            etMiscellaneousSingleCommandSourceID ASourceID = etMiscellaneousSingleCommandSourceID.SourceID_Unknown;
            MalCtrl.GetMiscellaneousCommandParamType(AID, ref AParamType, ref ASourceID);
            if (AParamType == etMiscellaneousSingleCommandParamType.ParamType_Unknown)
            {
                Util.PrintDebug("GetMiscellaneousCommandParamType Failed");
                return false;
            }
            stMiscellaneousSingleCommand CommandStruct = new stMiscellaneousSingleCommand();
            CommandStruct.paramType = (UInt32)AParamType;
            CommandStruct.paramSrcID = (UInt32)ASourceID;
            CommandStruct.flValue = AFloat;
            AMiscellaneousCommandList.Add(CommandStruct);
            bResult = true;
            return bResult;
        }

        public bool PrepareMiscellaneousSingleCommand(Hashtable AHashList, MeltazoControlID AID, ref List<stMiscellaneousSingleCommand> AMiscellaneousCommandList, uint AGenreBitwiseMask)
        {
            bool bResult = false;
            float AFloat = 0;

            MeltazoControlID IDtoUse = AID;
            if (AGenreBitwiseMask == SetProfileIfoEx_GenreBitwiseMask_Bit1_Headphone)
            {
                IDtoUse = AID + HPID;
            }

            if (AHashList.ContainsKey(IDtoUse) == true)
            {
                string strvalue = (string)(AHashList[IDtoUse]);
                if (strvalue.ToLower() == "true")
                {
                    AFloat = 1;
                }
                else if (strvalue.ToLower() == "false")
                {
                    AFloat = 0;
                }
                else
                {
                    AFloat = Util.ConvertStringToFloat(strvalue);
                }

                float FloatToSend = AFloat;

                if (AID == MeltazoControlID.THXSmrtVolPlusMode)
                {
                    if (AFloat == (float)0)
                    {
                        FloatToSend = (float)2;
                    }
                    else if (AFloat == (float)1)
                    {
                        FloatToSend = (float)0;
                    }
                    else if (AFloat == (float)2)
                    {
                        FloatToSend = (float)1;
                    }
                    else
                    {
                        FloatToSend = (float)0; // set to default
                    }
                }

                bResult = AddMiscellaneousSingleCommandToList(AID, FloatToSend, ref AMiscellaneousCommandList);
            }
            else
            {
                AFloat = 0;
            }
            return bResult;
        }


        /// <summary>
        /// Same scaling as SetMeltazoValueAsPercentage. If the range cannot be read, 0 is sent
        /// rather than the command being skipped.
        /// </summary>
        private bool PrepareMiscellaneousSingleCommand_AsPercentage(Hashtable AHashList, MeltazoControlID AID, ref List<stMiscellaneousSingleCommand> AMiscellaneousCommandList, uint AGenreBitwiseMask)
        {
            bool bResult = false;
            float AFloat = 0;

            MeltazoControlID IDtoUse = AID;
            if (AGenreBitwiseMask == SetProfileIfoEx_GenreBitwiseMask_Bit1_Headphone)
            {
                IDtoUse = AID + HPID;
            }

            if (AHashList.ContainsKey(IDtoUse) == true)
            {

                string strvalue = (string)(AHashList[IDtoUse]);
                float flPercentage = Util.ConvertStringToFloat(strvalue);
                double ADefValue;
                double AMinValue;
                double AMaxValue;
                double AStepValue;
                uint AFlags;
                if (MalCtrl.GetParamInfoRange(AID, out ADefValue, out AMinValue, out AMaxValue, out AStepValue, out AFlags) == true)
                {
                    AFloat = flPercentage * (float)(AMaxValue - AMinValue);
                }

                bResult = AddMiscellaneousSingleCommandToList(AID, AFloat, ref AMiscellaneousCommandList);
            }
            else
            {
                AFloat = 0;
            }
            return bResult;
        }

        private bool CheckAndPrepareMiscellaneousSingleCommand_AsFloat(Hashtable AHashList, MeltazoControlID AID, ref List<stMiscellaneousSingleCommand> AMiscellaneousCommandList, uint AGenreBitwiseMask)
        {
            bool bResult = false;

            MeltazoControlID IDtoUse = AID;
            if (AGenreBitwiseMask == SetProfileIfoEx_GenreBitwiseMask_Bit1_Headphone)
            {
                IDtoUse = AID + HPID;
            }

            if (AHashList.ContainsKey(IDtoUse) == true)
            {
                string strvalue = (string)(AHashList[IDtoUse]);
                string strOldValue;
                if (MalCtrl.GetParamAsString(AID, out strOldValue) == true)
                {
                    if (strOldValue != strvalue)
                    {
                        float AFloat = Util.ConvertStringToFloat(strvalue);
                        bResult = AddMiscellaneousSingleCommandToList(AID,AFloat, ref AMiscellaneousCommandList);
                    }
                }
            }
            return bResult;
        }
    }
}

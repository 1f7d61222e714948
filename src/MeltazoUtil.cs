using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Microsoft.Win32;

namespace Meltazo
{
    /// <summary>
    /// Program-wide helpers: resources, registry, devices, profiles and controls.
    /// </summary>
    public static partial class MeltazoUtil
    {

        #region HID device
        #endregion

        #region Sound engine
        private static bool bInternalTest;

        // Where the Windows registry isn't there (as under test on Linux), the values are kept in
        // memory for the session.
        private static readonly Dictionary<string, string> RegistryValues = new Dictionary<string, string>();

        /// <summary>
        /// The no-hardware mode, switched on by InternalTest=1 under [Debug] in Meltazo.ini.
        /// </summary>
        public static void SetInternalTest()
        {
            string strValue = "0";
            bInternalTest = Util.GetProjectIniFlag("Debug", "InternalTest", "0", ref strValue) && strValue == "1";
        }//SetInternalTest

        public static bool IsInternalTest()
        {
            return bInternalTest;
        }//IsInternalTest

        /// <summary>
        /// Whether the sound card control panel joins the supported software: AddMORBCard=1 under
        /// [Settings] in Meltazo.ini.
        /// </summary>
        public static bool AddMeltazoMORBCard()
        {
            string strValue = "0";
            return Util.GetProjectIniFlag("Settings", "AddMORBCard", "0", ref strValue) && strValue == "1";
        }//AddMeltazoMORBCard

        /// <summary>
        /// Returns "" when the resource is missing or is not a string.
        /// </summary>
        public static string GetResourceString(string AKey)
        {
            try
            {
                return (string)Application.Current.FindResource(AKey);
            }
            catch (Exception)
            {
                return "";
            }
        }//GetResourceString

        /// <summary>
        /// The image resource of that key (an ImageSource, whatever the name says), or null.
        /// </summary>
        public static ImageSource GetResourceImageBrush(string AKey)
        {
            return Application.Current.TryFindResource(AKey) as ImageSource;
        }//GetResourceImageBrush

        public static Style GetResourceStyle(string AKey)
        {
            return Application.Current.TryFindResource(AKey) as Style;
        }//GetResourceStyle

        /// <summary>
        /// The per-device sub-key under the program's key.
        /// </summary>
        public static string GetRegistrySettingsPath(string AHardwareID)
        {
            return @"Settings\" + AHardwareID;
        }//GetRegistrySettingsPath

        private static string GetAppRegistryPath(string ASubKey)
        {
            return (@"Software\Fabrikam\" + App.AppID + @"\" + ASubKey).TrimEnd('\\');
        }//GetAppRegistryPath

        /// <summary>
        /// A value under HKCU\Software\Fabrikam\(app)\ASubKey, or ADefault when there is none.
        /// </summary>
        public static string GetCurrentUserRegistryKey(string ASubKey, string AName, string ADefault)
        {
            string strPath = GetAppRegistryPath(ASubKey);
            if (!OperatingSystem.IsWindows())
            {
                lock (RegistryValues)
                    return RegistryValues.TryGetValue(strPath + @"\" + AName, out string strValue) ? strValue : ADefault;
            }
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(strPath))
            {
                object value = key == null ? null : key.GetValue(AName);
                return value == null ? ADefault : value.ToString();
            }
        }//GetCurrentUserRegistryKey

        public static void SetCurrentUserRegistryKey(string ASubKey, string AName, string AValue)
        {
            string strPath = GetAppRegistryPath(ASubKey);
            if (!OperatingSystem.IsWindows())
            {
                lock (RegistryValues)
                    RegistryValues[strPath + @"\" + AName] = AValue;
                return;
            }
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(strPath))
            {
                key.SetValue(AName, AValue);
            }
        }//SetCurrentUserRegistryKey
        #endregion

        #region Profiles
        /// <summary>
        /// The control a firmware profile effect sets, or Invalid for the effects profiles don't
        /// keep. The equalizer effects go to the kind of equalizer the device has.
        /// </summary>
        public static MeltazoControlID GetEffectMeltazoID(uint AEffectGroupID, uint AEffectParamID)
        {
            if (AEffectGroupID == (uint)etEffectGroupID.eEffectGroupID_VoiceEffect)
            {
                if (AEffectParamID == (uint)etVoicefxEffect.eVoicefxEffect_Off)
                    return MeltazoControlID.MicVoiceFXEnable;
                // Pitch to Variability are in the order of MicVoiceFXPitch to MicVoiceFXVariability.
                if (AEffectParamID >= (uint)etVoicefxEffect.eVoicefxEffect_Pitch && AEffectParamID <= (uint)etVoicefxEffect.eVoicefxEffect_Variability)
                    return MeltazoControlID.MicVoiceFXPitch + (int)(AEffectParamID - (uint)etVoicefxEffect.eVoicefxEffect_Pitch);
                return MeltazoControlID.Invalid;
            }
            if (AEffectGroupID != (uint)etEffectGroupID.eEffectGroupID_CMSS3D)
                return MeltazoControlID.Invalid;

            bool bCustomEQ = (MeltazoCtrl != null) && (MeltazoCtrl.GetEqualizerType() == etEQType.eEQType_CustomEQ);
            switch ((etCMSS3DEffect)AEffectParamID)
            {
                case etCMSS3DEffect.eCMSS3DEffect_Speaker_ON_OFF: return MeltazoControlID.THXSurroundEnable;
                case etCMSS3DEffect.eCMSS3DEffect_Speakers_Level: return MeltazoControlID.THXSurroundValue;
                case etCMSS3DEffect.eCMSS3DEffect_Surround_Mode: return MeltazoControlID.THXSurroundMode;
                case etCMSS3DEffect.eCMSS3DEffect_DPlus_ON_OFF: return MeltazoControlID.THXDlgPlusEnable;
                case etCMSS3DEffect.eCMSS3DEffect_DPlus_Level: return MeltazoControlID.THXDlgPlusValue;
                case etCMSS3DEffect.eCMSS3DEffect_DigitalPlus_Mode: return MeltazoControlID.THXDlgPlusMode;
                case etCMSS3DEffect.eCMSS3DEffect_SmartVolume_ON_OFF: return MeltazoControlID.THXSmrtVolEnable;
                case etCMSS3DEffect.eCMSS3DEffect_SmartVolume_Level: return MeltazoControlID.THXSmrtVolValue;
                case etCMSS3DEffect.eCMSS3DEffect_SmartVolume_Mode: return MeltazoControlID.THXSmrtVolMode;
                case etCMSS3DEffect.eCMSS3DEffect_SmartVolumePlus_Mode: return MeltazoControlID.THXSmrtVolPlusMode;
                case etCMSS3DEffect.eCMSS3DEffect_Crystalizer_ON_OFF: return MeltazoControlID.THXCrystalEnable;
                case etCMSS3DEffect.eCMSS3DEffect_Crystalizer_Level: return MeltazoControlID.THXCrystalValue;
                case etCMSS3DEffect.eCMSS3DEffect_BASS_ON_OFF: return MeltazoControlID.THXBassEnable;
                case etCMSS3DEffect.eCMSS3DEffect_BASS_Level: return MeltazoControlID.THXBassValue;
                case etCMSS3DEffect.eCMSS3DEffect_BASS_Frequency: return MeltazoControlID.THXBassFreqValue;
                case etCMSS3DEffect.eCMSS3DEffect_Equalizer_ON_OFF: return bCustomEQ ? MeltazoControlID.CustomEQEnable : MeltazoControlID.EqualizerEnable;
                case etCMSS3DEffect.eCMSS3DEffect_Equalizer_Gain: return bCustomEQ ? MeltazoControlID.CustomEQPreamp : MeltazoControlID.EqualizerPreamp;
            }
            // Band 1 to 10; the custom equalizer has eight.
            int nBand = (int)AEffectParamID - (int)etCMSS3DEffect.eCMSS3DEffect_Equalizer_Band_1;
            if (nBand >= 0 && nBand < (bCustomEQ ? 8 : 10))
                return (bCustomEQ ? MeltazoControlID.CustomEQBand1 : MeltazoControlID.EqualizerBand1) + nBand;
            return MeltazoControlID.Invalid;
        }//GetEffectMeltazoID

        /// <summary>
        /// A feature has its page when the product offers it and the device has a control of its
        /// group.
        /// </summary>
        public static bool HasFeaturesPage(MeltazoFeaturesID AID)
        {
            MeltazoGroupID group;
            switch (AID)
            {
                case MeltazoFeaturesID.THXTruStudioPro: group = MeltazoGroupID.THXTruStudioPro; break;
                case MeltazoFeaturesID.MicLineIn: group = MeltazoGroupID.MicrophoneLineIn; break;
                case MeltazoFeaturesID.ScoutMode: group = MeltazoGroupID.ScoutMode; break;
                case MeltazoFeaturesID.SpeakerHeadphone: group = MeltazoGroupID.SpeakerHeadphone; break;
                case MeltazoFeaturesID.Cinematic: group = MeltazoGroupID.Cinematic; break;
                case MeltazoFeaturesID.Mixer: group = ProductInfo.SupportMixerPage() ? MeltazoGroupID.Mixer : 0; break;
                case MeltazoFeaturesID.Equalizer:
                case MeltazoFeaturesID.SBXEqualizer: group = MeltazoGroupID.Equalizer; break;
                case MeltazoFeaturesID.CustomEQ: group = MeltazoGroupID.CustomEQ; break;
                case MeltazoFeaturesID.Karaoke: group = MeltazoGroupID.Karaoke; break;
                case MeltazoFeaturesID.JackSetup: group = MeltazoGroupID.JackSetup; break;
                case MeltazoFeaturesID.EAXReverb: group = MeltazoGroupID.EAXReverb; break;
                case MeltazoFeaturesID.AdvanceFeatures: group = MeltazoGroupID.Advance; break;
                case MeltazoFeaturesID.SBGamingPage: return ProductInfo.SupportSBGamingPage();
                case MeltazoFeaturesID.ProductPage: return ProductInfo.ShowProductPage();
                case MeltazoFeaturesID.Profile: return ProductInfo.SupportAppProfile();
                default: return false;
            }
            if (MeltazoCtrl == null)
                return false;
            foreach (MeltazoControlID id in Enum.GetValues(typeof(MeltazoControlID)))
            {
                if (((int)id / 100 == (int)group) && MeltazoCtrl.ValidateParamInfo(id))
                    return true;
            }
            return false;
        }//HasFeaturesPage

        /// <summary>
        /// The adapter's S/PDIF output and its What U Hear recording endpoint, between which the
        /// encoders loop the sound; false when the adapter lacks one of them.
        /// </summary>
        public static bool GetEncoderEndpointID(string AAdapterName, ref string ASpdifOutEndpointID, ref string AWhatUHearEndpointID)
        {
            const MeltazoLegacy.CTAUDENDPOINTDATAFLOW Capture = MeltazoLegacy.CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Capture;
            ASpdifOutEndpointID = MalLgcyLib.GetSpdifOutEndpointID(AAdapterName);
            AWhatUHearEndpointID = "";
            MeltazoLegacy.CTAUDENDPOINT endpoint = new MeltazoLegacy.CTAUDENDPOINT();
            for (uint i = 0; MeltazoLegacy.CSCTEnumAudioEndpoints(Capture, i, ref endpoint) == MeltazoLegacy.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success; i++)
            {
                if (MalLgcyLib.IsEndpointInfo(endpoint.lpwszID, AAdapterName, Capture)
                    && MalLgcyLib.GetEndpointFullName(endpoint.lpwszID).IndexOf("What U Hear", StringComparison.OrdinalIgnoreCase) >= 0)
                    AWhatUHearEndpointID = endpoint.lpwszID;
            }
            return (ASpdifOutEndpointID != "") && (AWhatUHearEndpointID != "");
        }//GetEncoderEndpointID
        #endregion

        #region Macros
        #endregion

        #region Controls and dialogs
        private static MeltazoControl MeltazoCtrl = null;

        /// <summary>
        /// Names of presets and profiles (also used in file names) may not hold these characters.
        /// </summary>
        public static readonly char[] InvalidNameChars = { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };

        // The factory presets' names, by preset ID. The graphic EQ's ten and the voice effects
        // follow the order of the analytics labels (CTGA) for those presets.
        private static readonly string[] GraphicEQPresetNames = { "resStrPresetFlat", "resStrPresetAcoustic", "resStrPresetClassical",
            "resStrPresetCountry", "resStrPresetDance", "resStrPresetJazz", "resStrPresetNewAge", "resStrPresetPop", "resStrPresetRock", "resStrPresetVocal" };
        private static readonly string[] MultibandPresetNames = { "resStrPresetAcoustic", "resStrPresetCinemania", "resStrPresetClassical",
            "resStrPresetCountry", "resStrPresetDance", "resStrPresetFlat", "resStrPresetGameOn", "resStrPresetHipHop", "resStrPresetJazz",
            "resStrPresetPop", "resStrPresetRnB", "resStrPresetRock", "resStrPresetSonicBass", "resStrPresetVocal" };
        private static readonly string[] VoicingPresetNames = { "resStrPresetNeutral", "resStrPresetWarm", "resStrPresetEnergetic", "resStrPresetSuperWide" };
        private static readonly string[] VoiceFXPresetNames = { "resStrPresetNeutral", "resStrVoiceFXMale", "resStrVoiceFXFemale",
            "resStrVoiceFXKid", "resStrVoiceFXElderly", "resStrVoiceFXDeepVoice", "resStrVoiceFXFromUpNorth", "resStrVoiceFXYell",
            "resStrVoiceFXUnstable", "resStrVoiceFXEmo", "resStrVoiceFXElf", "resStrVoiceFXDwarf", "resStrVoiceFXDemon",
            "resStrVoiceFXInfiltrator", "resStrVoiceFXBrute", "resStrVoiceFXOrc", "resStrVoiceFXMarine", "resStrVoiceFXChipmunk", "resStrVoiceFXRobot" };

        /// <summary>
        /// The items a SimpleItemControl shows: the voice effects, item N being voice effect
        /// preset N.
        /// </summary>
        public enum ItemControlID : uint
        {
            Unknown = 0,
            VoiceFXNeutral, VoiceFXMale, VoiceFXFemale, VoiceFXKid, VoiceFXElderly, VoiceFXDeepVoice, VoiceFXFromUpNorth,
            VoiceFXYell, VoiceFXUnstable, VoiceFXEmo, VoiceFXElf, VoiceFXDwarf, VoiceFXDemon, VoiceFXInfiltrator,
            VoiceFXBrute, VoiceFXOrc, VoiceFXMarine, VoiceFXChipmunk, VoiceFXRobot
        }

        /// <summary>
        /// A profile as the profile lists and the dashboard show it.
        /// </summary>
        public class ProfileInfo : System.ComponentModel.INotifyPropertyChanged
        {
            private string strProfileName = "";
            private int nProfileIndex;
            private Visibility visDeleteButton = Visibility.Collapsed;
            private Visibility visInstallButton = Visibility.Collapsed;

            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

            public string ProfileShortName = "";
            public bool IsFactoryPreset;
            public uint LEDProfileIndex;
            public System.Windows.Controls.Image AvtImage = new System.Windows.Controls.Image();
            public string txtDecWithQuote = "";
            public string txtComment = "";
            public string txtCreatorName = "";
            public string txtCreatorProf = "";
            // The key of the profile's large image resource.
            public string BigImageSource = "";

            public string ProfileName
            {
                get { return strProfileName; }
                set { strProfileName = value; OnPropertyChanged("ProfileName"); }
            }

            public int ProfileIndex
            {
                get { return nProfileIndex; }
                set { nProfileIndex = value; OnPropertyChanged("ProfileIndex"); }
            }

            public Visibility DeleteButtonVisibility
            {
                get { return visDeleteButton; }
                set { visDeleteButton = value; OnPropertyChanged("DeleteButtonVisibility"); }
            }

            public Visibility InstallButtonVisibility
            {
                get { return visInstallButton; }
                set { visInstallButton = value; OnPropertyChanged("InstallButtonVisibility"); }
            }

            private void OnPropertyChanged(string AName)
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(AName));
            }
        }//ProfileInfo

        /// <summary>
        /// The sound engine the slider and toggle helpers read, handed on by MainWindow.
        /// </summary>
        public static void SetMeltazoControl(MeltazoControl AMeltazoCtrl)
        {
            MeltazoCtrl = AMeltazoCtrl;
        }//SetMeltazoControl

        /// <summary>
        /// Current-user value that holds a number (DateTime.ToBinary...), or ADefault.
        /// </summary>
        public static long GetCurrentUserRegistryKey(string ASubKey, string AName, long ADefault)
        {
            long nValue;
            return long.TryParse(GetCurrentUserRegistryKey(ASubKey, AName, ""), out nValue) ? nValue : ADefault;
        }//GetCurrentUserRegistryKey

        /// <summary>
        /// The resource's own instance (null when missing), so brushes compare by reference.
        /// </summary>
        public static SolidColorBrush GetResourceSolidColorBrush(string AKey)
        {
            return Application.Current.TryFindResource(AKey) as SolidColorBrush;
        }//GetResourceSolidColorBrush

        public static Brush GetBrush(string AKey)
        {
            return Application.Current.TryFindResource(AKey) as Brush;
        }//GetBrush

        /// <summary>
        /// 0 when the resource is missing or is not a double.
        /// </summary>
        public static double GetResourceDouble(string AKey)
        {
            object value = Application.Current.TryFindResource(AKey);
            return (value is double) ? (double)value : 0;
        }//GetResourceDouble

        /// <summary>
        /// Makes ATargetKey stand for the brush at ASourceKey, for everything that looks it up
        /// from now on (and every DynamicResource on it).
        /// </summary>
        public static void ReplaceResourceBrush(string ATargetKey, string ASourceKey)
        {
            Application.Current.Resources[ATargetKey] = Application.Current.TryFindResource(ASourceKey);
        }//ReplaceResourceBrush

        public static SolidColorBrush GetAlertTextColor()
        {
            return GetResourceSolidColorBrush("ControlBrushRed");
        }//GetAlertTextColor

        /// <summary>
        /// A stored name (of a preset, profile or slot) in the interface language, when a string
        /// resource is keyed by it ("resStr" and its letters and digits); any other name as it is.
        /// </summary>
        public static string GetTranslatedUIString(string AName)
        {
            if (String.IsNullOrEmpty(AName))
                return "";
            string strKey = "resStr" + System.Text.RegularExpressions.Regex.Replace(AName, @"[^\p{L}\p{Nd}]", "");
            return (Application.Current.TryFindResource(strKey) as string) ?? AName;
        }//GetTranslatedUIString

        /// <summary>
        /// The program's message box, over the main window.
        /// </summary>
        public static MessageBoxResult ShowMessageBox(string AText, string ACaption, MessageBoxButton AButton, MessageBoxResult ADefault = MessageBoxResult.None)
        {
            CustomMessageBox msgBox = new CustomMessageBox();
            SetDialogOwner(msgBox);
            return msgBox.ShowDialogWith(AText, ACaption, AButton, ADefault);
        }//ShowMessageBox

        /// <summary>
        /// Asks for a name (at most AMaxChars, none of AInvalidChars) in SavePresetDialog, with its
        /// top-left corner at (AX, AY) on the screen, or centred on the main window for (0, 0).
        /// ANewName is set only when the user confirms.
        /// </summary>
        public static bool GetPresetSaveName(double AX, double AY, int AMaxChars, char[] AInvalidChars, ref string ANewName)
        {
            SavePresetDialog dlg = new SavePresetDialog();
            SetDialogOwner(dlg);
            if (AX != 0 || AY != 0)
            {
                dlg.WindowStartupLocation = WindowStartupLocation.Manual;
                dlg.Left = AX;
                dlg.Top = AY;
            }
            return dlg.ShowAsSaveDialog(AMaxChars, AInvalidChars, ref ANewName);
        }//GetPresetSaveName

        private static void SetDialogOwner(Window ADialog)
        {
            // Until a main window is set, WPF takes the first window created, which may be this one.
            Window owner = Application.Current.MainWindow;
            if (owner != null && owner != ADialog && owner.IsVisible)
            {
                ADialog.Owner = owner;
                ADialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                ADialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
        }//SetDialogOwner

        /// <summary>
        /// The colour picker's OK and Cancel buttons in the interface language.
        /// </summary>
        public static void TranslateColorPicker(Microsoft.Samples.CustomControls.ColorPickerDialog ADialog)
        {
            TranslateDialogButtons(ADialog);
        }//TranslateColorPicker

        private static void TranslateDialogButtons(DependencyObject AParent)
        {
            foreach (object child in LogicalTreeHelper.GetChildren(AParent))
            {
                System.Windows.Controls.Button button = child as System.Windows.Controls.Button;
                if (button != null && (button.IsDefault || button.IsCancel))
                    button.Content = GetResourceString(button.IsDefault ? "resStrOK" : "resStrCancel");
                else if (child is DependencyObject)
                    TranslateDialogButtons((DependencyObject)child);
            }
        }//TranslateDialogButtons

        /// <summary>
        /// Shows the control only where the device has the parameter; a fractional level (range
        /// within 0..1) is shown in percent, as the pages send Value / 100.
        /// </summary>
        public static void InitializeSlider(MeltazoControlID AID, CircularSliderControl ASlider)
        {
            int nMin, nMax, nStep;
            bool bValid = GetDialRange(AID, out nMin, out nMax, out nStep);
            ASlider.Visibility = bValid ? Visibility.Visible : Visibility.Collapsed;
            if (bValid)
            {
                ASlider.Minimum = nMin;
                ASlider.Maximum = nMax;
                ASlider.Step = nStep;  // after the range: it rebuilds the angle tables
            }
        }//InitializeSlider

        public static void InitializeSlider(MeltazoControlID AID, CircularModeSliderControl ASlider)
        {
            int nMin, nMax, nStep;
            bool bValid = GetDialRange(AID, out nMin, out nMax, out nStep);
            ASlider.Visibility = bValid ? Visibility.Visible : Visibility.Collapsed;
            if (bValid)
            {
                ASlider.Minimum = nMin;
                ASlider.Maximum = nMax;
                ASlider.Step = nStep;
            }
        }//InitializeSlider

        /// <summary>
        /// The slider takes the parameter's own range and step (the EQ bands' dB).
        /// </summary>
        public static void InitializeSlider(MeltazoControlID AID, System.Windows.Controls.Slider ASlider)
        {
            double flDef, flMin = 0, flMax = 0, flStep = 0;
            uint nAttribute;
            bool bValid = MeltazoCtrl != null && MeltazoCtrl.GetParamInfoRange(AID, out flDef, out flMin, out flMax, out flStep, out nAttribute);
            ASlider.Visibility = bValid ? Visibility.Visible : Visibility.Collapsed;
            if (bValid)
            {
                ASlider.Minimum = flMin;
                ASlider.Maximum = flMax;
                ASlider.SmallChange = flStep;
                ASlider.TickFrequency = flStep;
            }
        }//InitializeSlider

        private static bool GetDialRange(MeltazoControlID AID, out int AMin, out int AMax, out int AStep)
        {
            double flDef, flMin, flMax, flStep;
            uint nAttribute;
            AMin = AMax = 0;
            AStep = 1;
            if (MeltazoCtrl == null || !MeltazoCtrl.GetParamInfoRange(AID, out flDef, out flMin, out flMax, out flStep, out nAttribute))
                return false;
            double flScale = (flMax <= 1 && flStep < 1) ? 100 : 1;
            AMin = (int)Math.Round(flMin * flScale);
            AMax = (int)Math.Round(flMax * flScale);
            AStep = Math.Max(1, (int)Math.Round(flStep * flScale));
            return true;
        }//GetDialRange

        /// <summary>
        /// Shows the switch only where the device has it; UpdateCheckboxValue gives its state.
        /// </summary>
        public static void InitializeToggleBtn(MeltazoControlID AID, System.Windows.Controls.Primitives.ToggleButton AButton)
        {
            AButton.Visibility = (MeltazoCtrl != null && MeltazoCtrl.ValidateParamInfo(AID)) ? Visibility.Visible : Visibility.Collapsed;
        }//InitializeToggleBtn

        /// <summary>
        /// Checks the switch as the device's value is; it is disabled while the value can't be
        /// read.
        /// </summary>
        public static void UpdateCheckboxValue(MeltazoControlID AID, System.Windows.Controls.Primitives.ToggleButton AButton)
        {
            bool bOn = false;
            AButton.IsEnabled = MeltazoCtrl != null && MeltazoCtrl.GetParamBool(AID, out bOn);
            if (AButton.IsEnabled)
                AButton.IsChecked = bOn;
        }//UpdateCheckboxValue

        public static void UpdateToggleButtonValue(MeltazoControlID AID, System.Windows.Controls.Primitives.ToggleButton AButton)
        {
            UpdateCheckboxValue(AID, AButton);
        }//UpdateToggleButtonValue

        /// <summary>
        /// Whether the device has the control.
        /// </summary>
        public static bool ValidateFeature(MeltazoControlID AID)
        {
            return MeltazoCtrl != null && MeltazoCtrl.ValidateParamInfo(AID);
        }//ValidateFeature

        /// <summary>
        /// Shows the element only where the device has the control, and says whether it does.
        /// </summary>
        public static bool ValidateControl(MeltazoControlID AID, FrameworkElement AElement)
        {
            bool bValid = ValidateFeature(AID);
            AElement.Visibility = bValid ? Visibility.Visible : Visibility.Collapsed;
            return bValid;
        }//ValidateControl

        /// <summary>
        /// The name shown for the user's own preset.
        /// </summary>
        public static string GetCustomPresentName()
        {
            return GetResourceString("resStrCustom");
        }//GetCustomPresentName

        /// <summary>
        /// Graphic EQ factory preset 1..10; "" for any other ID.
        /// </summary>
        public static string GetEqualizerFactoryPresetName(int APresetID)
        {
            return GetPresetName(GraphicEQPresetNames, APresetID - 1);
        }//GetEqualizerFactoryPresetName

        /// <summary>
        /// Custom EQ factory preset 64..77; "" for any other ID.
        /// </summary>
        public static string GetCustomEqualizerFactoryPresetName(int APresetID)
        {
            return GetPresetName(MultibandPresetNames, APresetID - (int)etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_Acoustic);
        }//GetCustomEqualizerFactoryPresetName

        /// <summary>
        /// Custom EQ voicing preset 0..3; "" for any other ID.
        /// </summary>
        public static string GetCustomVocFactoryPresetName(int APresetID)
        {
            return GetPresetName(VoicingPresetNames, APresetID);
        }//GetCustomVocFactoryPresetName

        /// <summary>
        /// Voice effect preset 1..19; "" for any other ID.
        /// </summary>
        public static string GetVoiceFXFactoryPresetShortName(int APresetID)
        {
            return GetPresetName(VoiceFXPresetNames, APresetID - 1);
        }//GetVoiceFXFactoryPresetShortName

        private static string GetPresetName(string[] ANames, int AIndex)
        {
            return (AIndex >= 0 && AIndex < ANames.Length) ? GetResourceString(ANames[AIndex]) : "";
        }//GetPresetName

        public static Brush GetStandardPresetTextColor()
        {
            return GetResourceSolidColorBrush("MainFontBrush");
        }//GetStandardPresetTextColor

        /// <summary>
        /// The pages tell the user's presets from the factory ones by this brush (by reference).
        /// </summary>
        public static Brush GetCustomPresetTextColor()
        {
            return GetResourceSolidColorBrush("CustomPresetFontBrush");
        }//GetCustomPresetTextColor

        /// <summary>
        /// Orders the preset lists alphabetically by the shown name.
        /// </summary>
        public static int PresetComboBoxComparisonFunction(System.Windows.Controls.ComboBoxItem AItem1, System.Windows.Controls.ComboBoxItem AItem2)
        {
            return String.Compare(AItem1.Content as string, AItem2.Content as string, StringComparison.CurrentCultureIgnoreCase);
        }//PresetComboBoxComparisonFunction

        /// <summary>
        /// The EQ logo button shows the active preset's icon; the custom one for a user preset.
        /// </summary>
        public static Style GetGraphicEQButtonStyle(etPresetGraphicEQ APreset)
        {
            return CreateIconButtonStyle(GetGraphicEQFactoryPresetIcon1(APreset, true));
        }//GetGraphicEQButtonStyle

        public static Style GetGraphicEQButtonStyle(etMultibandPresetCustomEQ APreset)
        {
            return CreateIconButtonStyle(GetGraphicEQFactoryPresetIcon1(APreset, true));
        }//GetGraphicEQButtonStyle

        private static Style CreateIconButtonStyle(UIElement AIcon)
        {
            Style style = new Style(typeof(System.Windows.Controls.Button));
            style.Setters.Add(new Setter(System.Windows.Controls.ContentControl.ContentProperty, AIcon));
            return style;
        }//CreateIconButtonStyle

        /// <summary>
        /// A preset's icon: its name, in the main font colour, or the disabled one while off.
        /// </summary>
        public static UIElement GetGraphicEQFactoryPresetIcon1(etPresetGraphicEQ APreset, bool AEnabled)
        {
            string strName = GetEqualizerFactoryPresetName((int)APreset);
            return CreatePresetIcon(strName != "" ? strName : GetCustomPresentName(), AEnabled);
        }//GetGraphicEQFactoryPresetIcon1

        public static UIElement GetGraphicEQFactoryPresetIcon1(etMultibandPresetCustomEQ APreset, bool AEnabled)
        {
            string strName = GetCustomEqualizerFactoryPresetName((int)APreset);
            return CreatePresetIcon(strName != "" ? strName : GetCustomPresentName(), AEnabled);
        }//GetGraphicEQFactoryPresetIcon1

        public static UIElement GetVoiceFxPresetIcon(etPresetVoiceFX APreset, bool AEnabled)
        {
            return CreatePresetIcon(GetVoiceFXFactoryPresetShortName((int)APreset), AEnabled);
        }//GetVoiceFxPresetIcon

        private static System.Windows.Controls.Viewbox CreatePresetIcon(string AName, bool AEnabled)
        {
            System.Windows.Controls.TextBlock text = new System.Windows.Controls.TextBlock();
            text.Text = AName;
            text.Foreground = GetResourceSolidColorBrush(AEnabled ? "MainFontBrush" : "MainFontDisableBrush");
            System.Windows.Controls.Viewbox icon = new System.Windows.Controls.Viewbox();
            icon.Child = text;
            return icon;
        }//CreatePresetIcon

        public static ItemControlID ConvetToItemControlID(etPresetVoiceFX APreset)
        {
            return Enum.IsDefined(typeof(ItemControlID), (uint)APreset) ? (ItemControlID)(uint)APreset : ItemControlID.Unknown;
        }//ConvetToItemControlID

        /// <summary>
        /// The item's title and picture; false for an unknown item.
        /// </summary>
        public static bool GetSimpleItemControlInfo(ItemControlID AID, out string ATitle, out System.Windows.Controls.Viewbox APicture)
        {
            ATitle = GetVoiceFXFactoryPresetShortName((int)AID);
            System.Windows.Controls.Image image = new System.Windows.Controls.Image();
            image.Source = GetResourceImageBrush("ImageAvatarVoiceMorph");
            APicture = new System.Windows.Controls.Viewbox();
            APicture.Child = image;
            return AID != ItemControlID.Unknown;
        }//GetSimpleItemControlInfo
        #endregion

        #region Shell and pages
        public const string MalThemeBlue = "Skins/Main/Blue.xaml";
        public const string MalThemeRed = "Skins/Main/Red.xaml";
        public const string MalThemeGamma = "Skins/Main/Gamma.xaml";
        public const string MalThemeDigamma = "Skins/Main/Digamma.xaml";
        public const string MalThemeEpsilon = "Skins/Main/Epsilon.xaml";
        public const string MalThemeEtaX = "Skins/Main/EtaX.xaml";
        public const string MalThemeTheta = "Skins/Main/Theta.xaml";
        // Skins/Zeta/ is 11 characters, so Substring(11, 5) of a Zeta theme's source is the colour
        // code that the profiles store (ZetaC, ZetaB...).
        public const string MalThemeZetaCyan = "Skins/Zeta/ZetaC.xaml";
        public const string MalThemeZetaBlue = "Skins/Zeta/ZetaB.xaml";
        public const string MalThemeZetaGreen = "Skins/Zeta/ZetaG.xaml";
        public const string MalThemeZetaRed = "Skins/Zeta/ZetaR.xaml";
        public const string MalThemeZetaYellow = "Skins/Zeta/ZetaY.xaml";
        public const string MalThemeZetaPurple = "Skins/Zeta/ZetaP.xaml";

        /// <summary>
        /// The colour theme merged into the application's resources (App.xaml merges the default).
        /// </summary>
        public static System.Windows.ResourceDictionary CurrentColorTheme
        {
            get
            {
                foreach (System.Windows.ResourceDictionary dict in System.Windows.Application.Current.Resources.MergedDictionaries)
                {
                    if (dict.Source != null && dict.Source.OriginalString.StartsWith("Skins/"))
                        return dict;
                }
                return null;
            }
        }//CurrentColorTheme

        public static void LoadTheme(string themeUri)
        {
            Util.PrintDebug("LoadTheme " + themeUri);
            System.Windows.ResourceDictionary theme = new System.Windows.ResourceDictionary();
            theme.Source = new Uri(themeUri, UriKind.Relative);

            var dicts = System.Windows.Application.Current.Resources.MergedDictionaries;
            int index = dicts.IndexOf(CurrentColorTheme);
            if (index >= 0)
                dicts[index] = theme;
            else
                dicts.Add(theme);
        }//LoadTheme

        /// <summary>
        /// The 5 characters after "Skins/Zeta/" (ZetaC, ZetaB...), the code the profiles store.
        /// </summary>
        public static string GetCurrentColorThemeStr()
        {
            return CurrentColorTheme.Source.ToString().Substring(11, 5);
        }//GetCurrentColorThemeStr

        /// <summary>
        /// A colour theme to try out: ThemeTest=(theme URI) under [Debug] in Meltazo.ini.
        /// </summary>
        public static void SetThemeTest()
        {
            string strTheme = "";
            if (Util.GetProjectIniFlag("Debug", "ThemeTest", "", ref strTheme) && strTheme != "")
                LoadTheme(strTheme);
        }//SetThemeTest

        /// <summary>
        /// The text of the tray menu's run-at-startup item.
        /// </summary>
        public static string GetMenuTextRunAtStartup()
        {
            return GetResourceString("resStrMenuRunAtStartup");
        }//GetMenuTextRunAtStartup

        /// <summary>
        /// Opens a file, program or web address as Windows' shell does.
        /// </summary>
        public static void ProcessStart(string AFileName, string AArguments = null)
        {
            System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo(AFileName);
            info.Arguments = AArguments ?? "";
            info.UseShellExecute = true;
            System.Diagnostics.Process.Start(info);
        }//ProcessStart

        public static string GetCurrentUserRegistryKey(string ASubKey, string AName)
        {
            return GetCurrentUserRegistryKey(ASubKey, AName, "");
        }//GetCurrentUserRegistryKey

        public static void SetCurrentUserRegistryKey(string ASubKey, string AName, long AValue)
        {
            SetCurrentUserRegistryKey(ASubKey, AName, AValue.ToString());
        }//SetCurrentUserRegistryKey

        /// <summary>
        /// A value under HKLM\Software\Fabrikam\(app), or "" when there is none.
        /// </summary>
        public static string GetHKLMAppRegistryKey(string AName)
        {
            return Util.GetHKLMRegistryKey(GetAppRegistryPath(""), AName) ?? "";
        }//GetHKLMAppRegistryKey

        private static StDeviceInfo CurrentDevice;

        public static void InitializeCurrentDevice(StDeviceInfo ADevice)
        {
            CurrentDevice = ADevice;
        }//InitializeCurrentDevice

        public static StDeviceInfo GetCurrentDevice()
        {
            return CurrentDevice;
        }//GetCurrentDevice

        /// <summary>
        /// Fills AList with the audio adapters that have a sound engine and, with
        /// AIncludeKeyboardMouse, the keyboard and mouse that are plugged in. Returns whether any
        /// device was found.
        /// </summary>
        public static bool GetSupportedDeviceList(List<StDeviceInfo> AList, bool AIncludeKeyboardMouse, ref bool AHasKeyboard, ref bool AHasMouse)
        {
            MeltazoLegacy.CTAUDENDPOINT endpoint = new MeltazoLegacy.CTAUDENDPOINT();
            for (uint i = 0; MeltazoLegacy.CSCTEnumAudioEndpoints(MeltazoLegacy.CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Render, i, ref endpoint) == MeltazoLegacy.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success; i++)
            {
                string strAdapter = MalLgcyLib.GetEndpointAdapterName(endpoint.lpwszID);
                if (MalLgcyLib.GetMeltazoCLSID(endpoint.lpwszID) != "" && !AList.Exists(d => d.DeviceID == strAdapter))
                    AList.Add(new StDeviceInfo() { DeviceID = strAdapter, DisplayName = strAdapter, ShortName = ProductInfo.GetDeviceShortName(strAdapter) });
            }

            AHasKeyboard = false;
            AHasMouse = false;
            if (AIncludeKeyboardMouse)
            {
                HIDMonitorControl hidMonitor = new HIDMonitorControl(false, false);
                string strName = "";
                bool bNeedUpdate = false;
                AHasKeyboard = hidMonitor.IsDeviceAvailable(ProductInfo.VID_CREATIVE, ProductInfo.PID_APPO, "", ref strName, ref bNeedUpdate);
                if (AHasKeyboard)
                    AList.Add(new StDeviceInfo() { DeviceID = Util.GetDeviceID(ProductInfo.VID_CREATIVE, ProductInfo.PID_APPO), DisplayName = strName, ShortName = ProductInfo.ShortNameAppo });
                AHasMouse = hidMonitor.IsDeviceAvailable(ProductInfo.VID_CREATIVE, ProductInfo.PID_CODY, "", ref strName, ref bNeedUpdate);
                if (AHasMouse)
                    AList.Add(new StDeviceInfo() { DeviceID = Util.GetDeviceID(ProductInfo.VID_CREATIVE, ProductInfo.PID_CODY), DisplayName = strName, ShortName = ProductInfo.ShortNameCody });
                hidMonitor.Uninitialize();
            }
            return AList.Count > 0;
        }//GetSupportedDeviceList

        /// <summary>
        /// The firmware version, product name and serial number of the device with that firmware
        /// update ID (ProductInfo.FW...), read from the device over HID. False when the ID is
        /// unknown or the device can't be read.
        /// </summary>
        public static bool GetFirmwareVersion(MeltazoControl AMeltazoCtrl, string AFirmwareID, ref string AVersion, ref string ADeviceName, ref string ASerialNumber)
        {
            uint nProductID;
            switch (AFirmwareID)
            {
                case ProductInfo.FWiRoarGo: nProductID = ProductInfo.PID_iRoarGo; break;
                case ProductInfo.FWKratos2: nProductID = ProductInfo.PID_Kratos2; break;
                case ProductInfo.FWAvenger: nProductID = ProductInfo.PID_Avenger; break;
                case ProductInfo.FWVanguard: nProductID = ProductInfo.PID_APPO; break;
                case ProductInfo.FWSiege: nProductID = ProductInfo.PID_CODY; break;
                default: return false;
            }
            HIDMonitorControl hidMonitor = new HIDMonitorControl(false, false);
            bool bResult = hidMonitor.GetFirmwareVersionStringEx(ProductInfo.VID_CREATIVE, nProductID, ref AVersion, ref ADeviceName, ref ASerialNumber);
            hidMonitor.Uninitialize();
            return bResult;
        }//GetFirmwareVersion

        /// <summary>
        /// A profile's lighting: the factory Neutral lighting, or the user's lighting preset saved
        /// under the profile's name (MainWindow applies it by that name).
        /// </summary>
        public enum etLEDProfileIDs : uint
        {
            Neutral = 0xffff0001,
            Custom = 0xffffffff
        }

        /// <summary>
        /// The name of the factory lighting preset the lighting page applies for that ID.
        /// </summary>
        public static string GetLightingProfileString(etLEDProfileIDs AID)
        {
            return (AID == etLEDProfileIDs.Neutral) ? "Neutral" : "";
        }//GetLightingProfileString

        /// <summary>
        /// A mode dial's value as text: Off while the effect is off, else the mode named from the
        /// control's lowest mode up (Off, Low, High; Dialog Plus has Off, Low, Medium, High and the
        /// decoder's compression modes run 1..3).
        /// </summary>
        public static string GetModeString(MeltazoControlID AID, bool AEnabled, uint AMode)
        {
            string[] strModes = (AID == MeltazoControlID.THXDlgPlusMode) ? new string[] { "resStrOff", "resStrLow", "resStrMedium", "resStrHigh" }
                : new string[] { "resStrOff", "resStrLow", "resStrHigh" };
            int nIndex = (int)AMode - ((AID == MeltazoControlID.CineDecDRCMode) ? 1 : 0);
            if (!AEnabled || nIndex < 0 || nIndex >= strModes.Length)
                return GetResourceString("resStrOff");
            return GetResourceString(strModes[nIndex]);
        }//GetModeString

        /// <summary>
        /// A 0..100 level as text: Off while the effect is off, else Low, Medium or High by thirds.
        /// </summary>
        public static string GetOffLowMediumHighString(bool AEnabled, int ALevel)
        {
            if (!AEnabled)
                return GetResourceString("resStrOff");
            return GetResourceString((ALevel < 34) ? "resStrLow" : (ALevel < 67) ? "resStrMedium" : "resStrHigh");
        }//GetOffLowMediumHighString

        /// <summary>
        /// A profile's texts from its stored name: the name in the interface language, the stored
        /// name as its short name, and the lighting it shows. No other detail of a profile is kept.
        /// </summary>
        public static void GetDetailProfileInfo(string AHardwareID, string AProfileName, ref ProfileInfo AInfo)
        {
            AInfo.ProfileName = GetTranslatedUIString(AProfileName);
            AInfo.ProfileShortName = AProfileName ?? "";
            // The neutral profile shows the factory lighting; any other profile, the lighting
            // saved under its own name (LightingMenuPage.SaveLightingProfile).
            AInfo.LEDProfileIndex = (uint)((AProfileName == GetLightingProfileString(etLEDProfileIDs.Neutral)) ? etLEDProfileIDs.Neutral : etLEDProfileIDs.Custom);
        }//GetDetailProfileInfo

        /// <summary>
        /// Whether the sound engine monitors the recording endpoint's microphone itself (the
        /// device mixer's microphone monitoring switch), and that switch's ID.
        /// </summary>
        public static bool CheckIfSoundcoreProprietryInputMonitoringSupported(string AEndpointID, ref MeltazoControlID AID)
        {
            if (String.IsNullOrEmpty(AEndpointID) || !ValidateFeature(MeltazoControlID.MixerDirectMonitorMasterMicEnable))
                return false;
            AID = MeltazoControlID.MixerDirectMonitorMasterMicEnable;
            return true;
        }//CheckIfSoundcoreProprietryInputMonitoringSupported
        #endregion
    }//MeltazoUtil
}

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
            try
            {
                return (ImageSource)Application.Current.FindResource(AKey);
            }
            catch (Exception)
            {
                return null;
            }
        }//GetResourceImageBrush

        public static Style GetResourceStyle(string AKey)
        {
            try
            {
                return (Style)Application.Current.FindResource(AKey);
            }
            catch (Exception)
            {
                return null;
            }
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
        private static MeltazoControl MalCtrl;

        public static void SetMeltazoControl(MeltazoControl ACtrl)
        {
            MalCtrl = ACtrl;
        }//SetMeltazoControl

        public static string GetCustomPresentName()
        {
            return GetResourceString("resStrCustom");
        }//GetCustomPresentName

        public static MessageBoxResult ShowMessageBox(string AText, string ACaption, MessageBoxButton AButton, MessageBoxResult ADefaultResult = MessageBoxResult.None)
        {
            return MessageBox.Show(AText, ACaption, AButton, MessageBoxImage.None, ADefaultResult);
        }//ShowMessageBox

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

            bool bCustomEQ = (MalCtrl != null) && (MalCtrl.GetEqualizerType() == etEQType.eEQType_CustomEQ);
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
            if (MalCtrl == null)
                return false;
            foreach (MeltazoControlID id in Enum.GetValues(typeof(MeltazoControlID)))
            {
                if (((int)id / 100 == (int)group) && MalCtrl.ValidateParamInfo(id))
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
        #endregion
    }//MeltazoUtil
}

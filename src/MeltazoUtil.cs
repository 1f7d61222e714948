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
        #endregion

        #region Macros
        #endregion

        #region Controls and dialogs
        #endregion

        #region Shell and pages
        /// <summary>
        /// The brush resource of that key, or null.
        /// </summary>
        public static SolidColorBrush GetResourceSolidColorBrush(string AKey)
        {
            try
            {
                return (SolidColorBrush)Application.Current.FindResource(AKey);
            }
            catch (Exception)
            {
                return null;
            }
        }//GetResourceSolidColorBrush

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

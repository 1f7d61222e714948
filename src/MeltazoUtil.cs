using System;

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
        #endregion

        #region Profiles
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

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
        #endregion
    }//MeltazoUtil
}

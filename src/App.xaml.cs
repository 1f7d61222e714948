using System;
using System.Reflection;
using System.Windows;

namespace Meltazo
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        #region Static variables
        public static string AppTitle = "";
        public static string AppID { get; set; }
        #endregion

        public enum IconType
        {
            Normal,
            MacroOn
        }

        private System.Windows.Forms.NotifyIcon TrayIcon = null;

        /// <summary>
        /// The tray icon: the product's, or the macro-on one while the device's macros are on.
        /// </summary>
        public void UpdateIcon(bool bMacroOn)
        {
            if (TrayIcon == null)
                return;
            IconType nIconType = bMacroOn ? IconType.MacroOn : IconType.Normal;
            string strFilename = (nIconType == IconType.MacroOn) ? "Meltazo.Skins.ProjectIcon.NotifyIcon_MacroOn.ico" : ProductInfo.GetNotifyIconFilename();
            if (strFilename == "")
                strFilename = "Meltazo.Skins.ProjectIcon.NotifyIcon.ico";
            using (System.IO.Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(strFilename))
            {
                TrayIcon.Icon = new System.Drawing.Icon(stream);
            }
        }
    }//App
}

using System;
using System.Globalization;
using System.Reflection;
using System.Threading;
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
        private HotKeyMgr HotKeyManager = null;
        // A second start sets this named event; the first instance then shows its window.
        private EventWaitHandle ShowAppEvent = null;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            ShutdownMode = ShutdownMode.OnMainWindowClose;

            // The edition decides App.AppID (the registry key, the app identity) and is read
            // before anything uses them.
            if (!ProductInfo.LoadProductInfo())
                Util.PrintDebug("App: LoadProductInfo failed");
            // The edition's variables, before the theme (GetDefaultTheme) reads them.
            ProductInfo.SetApplicationVariables();
            AppTitle = AppID;

            bool bFirstInstance;
            ShowAppEvent = new EventWaitHandle(false, EventResetMode.AutoReset, "Meltazo " + ProductInfo.GetAppGUID(), out bFirstInstance);
            if (!bFirstInstance)
            {
                ShowAppEvent.Set();
                Shutdown();
                return;
            }

            // /r: started by the Run entry at log-on.
            bool bStartHidden = Array.IndexOf(e.Args, "/r") >= 0;
            if (bStartHidden && Meltazo.MainWindow.CheckDoNotRunAtStartupFromRegistry() == "1")
            {
                Shutdown();
                return;
            }

            LoadStringResource();
            MeltazoUtil.LoadTheme(ProductInfo.GetDefaultTheme());

            HotKeyManager = new HotKeyMgr();

            Meltazo.MainWindow mainWin = new Meltazo.MainWindow();
            MainWindow = mainWin;
            CreateTrayIcon();
            if (bStartHidden)
            {
                // The window loads (Window_Loaded builds the engine control that ShowApp needs)
                // but stays in the tray.
                mainWin.ShowInTaskbar = false;
                mainWin.WindowState = WindowState.Minimized;
                mainWin.Show();
                mainWin.Hide();
                mainWin.ShowInTaskbar = true;
            }
            else
            {
                mainWin.Show();
            }

            ThreadPool.RegisterWaitForSingleObject(ShowAppEvent, (state, timedOut) => Dispatcher.BeginInvoke(new Action(ShowMainWindow)), null, -1, false);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            if (HotKeyManager != null)
                HotKeyManager.Uninitialize();
            if (TrayIcon != null)
                TrayIcon.Dispose();
            base.OnExit(e);
        }

        /// <summary>
        /// App.xaml merges the en-US strings; the language chosen on the settings page (or
        /// Windows' language) is merged over them when the program has its dictionary.
        /// </summary>
        private void LoadStringResource()
        {
            string strLocale = CTLoadRsLibrary.CTGetLastSelectedResourceLanguage(null);
            if (String.IsNullOrEmpty(strLocale))
                strLocale = CultureInfo.CurrentUICulture.Name;
            if (strLocale == "en-US")
                return;
            try
            {
                ResourceDictionary strings = new ResourceDictionary();
                strings.Source = new Uri("Resources/Strings." + strLocale + ".xaml", UriKind.Relative);
                Resources.MergedDictionaries.Add(strings);
            }
            catch (Exception)
            {
                Util.PrintDebug("App: no strings for " + strLocale);
            }
        }

        private void CreateTrayIcon()
        {
            System.Windows.Forms.ContextMenuStrip menu = new System.Windows.Forms.ContextMenuStrip();
            menu.Items.Add(MeltazoUtil.GetResourceString("resStrMenuOpen"), null, (sender, args) => ShowMainWindow());
            System.Windows.Forms.ToolStripMenuItem itemRunAtStartup = new System.Windows.Forms.ToolStripMenuItem(MeltazoUtil.GetMenuTextRunAtStartup());
            itemRunAtStartup.Click += (sender, args) => ((Meltazo.MainWindow)MainWindow).SetRunAtStartup(!itemRunAtStartup.Checked);
            menu.Items.Add(itemRunAtStartup);
            menu.Items.Add(MeltazoUtil.GetResourceString("resStrMenuExit"), null, (sender, args) =>
            {
                ((Meltazo.MainWindow)MainWindow).AppExit();
                Shutdown();
            });
            menu.Opening += (sender, args) => itemRunAtStartup.Checked = ((Meltazo.MainWindow)MainWindow).GetRunAtStartup();

            TrayIcon = new System.Windows.Forms.NotifyIcon();
            TrayIcon.Text = AppTitle;
            TrayIcon.ContextMenuStrip = menu;
            TrayIcon.DoubleClick += (sender, args) => ShowMainWindow();
            UpdateIcon(false);
            TrayIcon.Visible = true;
        }

        private void ShowMainWindow()
        {
            ((Meltazo.MainWindow)MainWindow).ShowApp();
        }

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

/*
 * Hosts the main window of a device-control app: it finds supported audio endpoints or one of two
 * USB HID devices (a keyboard and a mouse), binds the chosen one, and builds tab pages and profile
 * lists for it. Window_Loaded creates the control objects and registers callbacks, and
 * winMain_ContentRendered picks the first device through TryInitializeDevice or
 * TryInitializeKeyboardMouse. Later device, power and display events either re-run that setup at
 * once or set DelayDeviceInit, so that ShowApp or WindowResumed runs it when the window is visible
 * again. Most methods share the bUpdateUI flag: it is raised while code changes list or
 * radio-button state, so the user-event handlers return early instead of acting on those changes.
 * featurePageList decides which tabs exist, MB5MenuPageList caches the tab pages that
 * GetMB5MenuPage creates on first use, and RefreshSelectedAppProfile keeps the app-saved profile
 * list and the firmware slot list pointing at the same profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Reflection;
using System.Resources;
using System.Windows.Interop;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Security.Principal;
using static CTHIDRpALibrary;
using System.Media;


namespace Meltazo
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Gives the process a message number for a named string, and the same name yields the same
        /// number in every process of the session. InitializeDevice and
        /// RegisterMainApplicationWindow use it to get the IDs that WndProc compares incoming
        /// messages against.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int RegisterWindowMessage(String message);

        /// <summary>
        /// Value names read and written through MeltazoUtil's current-user registry helpers.
        /// SetRunAtStartup writes the startup opt-out as "0" or "1", and btnSideMenu_Click writes
        /// the side-menu flag as "1" or "0".
        /// </summary>
        private const string RegKeyDoNotRunAtStartup = "DoNotRunAtStartup";
        private const string RegKeyShowSideMenu = "ShowMenu";
        #region window customization

        /// <summary>
        /// Style read and rewrite used once, in win_SourceInitialized, to clear the maximize-box
        /// bit from the window style found at the GWL_STYLE index.
        /// </summary>
        [DllImport("user32.dll")]
        static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        const int GWL_STYLE = -16;
        const int WS_MAXIMIZEBOX = 0x00010000;

        #endregion


        /// <summary>
        /// When false, Window_Closing cancels the close and hides the window instead. Window_Loaded
        /// sets it from the ini file (only a value of 1 lets the window close), and AppExit forces
        /// it to true before calling Close.
        /// </summary>
        private bool CanCloseApp = true;

        /// <summary>
        /// Each value is an index into MB5MenuPageList, which is sized from the count of these
        /// names (eight). The cast value 999 used elsewhere as "no page" therefore always falls
        /// outside the array, and GetMB5MenuPage returns null for it.
        /// </summary>
        public enum MB5MenuTabIndex
        {
            Profile = 0,
            Sound = 1,
            Voice = 2,
            Lighting = 3,
            Macros = 4,
            Settings = 5,
            ErrorMsg = 6,
            Performance = 7,
        }

        /// <summary>
        /// The kind of device the window is currently driving. TryInitializeDevice returns at once
        /// unless this is Audio, ResetDeviceInfo puts it back to Audio, and
        /// TryInitializeKeyboardMouse sets Keyboard or Mouse only after the HID device opens.
        /// </summary>
        public enum DeviceCategory : uint
        {
            Audio = 0,
            Keyboard = 1,
            Mouse = 2
        }

        /// <summary>
        /// Decides whether CheckAndSetXPlus shows its balloon tip. With the acoustic mode on,
        /// PROMPT_WHEN_TOGGLED and PROMPT_WHEN_SET_OFF show it, and PROMPT_ALWAYS shows it whether
        /// or not the mode came on. PROMPT_NEVER and PROMPT_WHEN_SET_ON show nothing in that
        /// method.
        /// </summary>
        public enum PromptType : uint
        {
            PROMPT_NEVER			  = 0,
            PROMPT_ALWAYS		      = 1,
            PROMPT_WHEN_TOGGLED		  = 2,
            PROMPT_WHEN_SET_ON		  = 3,
            PROMPT_WHEN_SET_OFF		  = 4
        }

        // public variables
        public DeviceCategory nDeviceCategory = DeviceCategory.Audio;


        // private variables
        private bool bWaitingForUserResponse = false;
        /// <summary>
        /// Set when a device event arrives while the window is minimized or hidden, so the
        /// reinitialization waits. ShowApp and WindowResumed check it and call
        /// RefreshKeyboardMouseAudio, and GetNewEndpointID and TryInitializeKeyboardMouse clear it
        /// when they start a new setup.
        /// </summary>
        private bool DelayDeviceInit = false;
        /// <summary>
        /// One-shot request to rebind endpoints even if their IDs did not change. It is set by a
        /// device-reset callback or by a USB playback removal seen while hidden.
        /// TryInitializeDevice consumes it only when called with ACheckForceInitDevice true.
        /// </summary>
        private bool ForceInitDevice = false;
        /// <summary>
        /// Handle captured in Window_Loaded and used there to find the screen the window starts on.
        /// </summary>
        private IntPtr mainWindowPtr;
        private HwndSource mainWindowSrc;

        /// <summary>
        /// Profile managers for the current audio device. InitializeDevice creates them only when
        /// the product supports the hybrid profile UI, and creates the firmware one only when the
        /// hardware also supports firmware profiles. ResetDeviceInfo unhooks their status events
        /// and drops them, so each new device gets fresh instances, and a null FWSavedProfileMgr
        /// means the window works with the app-saved list alone.
        /// </summary>
        private MeltazoAppSavedProfile AppSavedProfileMgr = null;
        private MeltazoFWSavedProfile FWSavedProfileMgr = null;

        /// <summary>
        /// Watches HID plug and unplug events; it is created in Window_Loaded with
        /// CBHIDDeviceChange as its callback and released in Window_Closed.
        /// </summary>
        private HIDMonitorControl hidMonCtrl = null;
        /// <summary>
        /// Direct HID control of the current device. It is created for audio hardware that supports
        /// direct HID control, or for the keyboard and mouse. ResetDeviceInfo uninitializes it and
        /// sets it to null.
        /// </summary>
        private HIDControl hidCtrl = null;
        /// <summary>
        /// Hotkey settings for the scout-mode task, filled by InitializeHotkeyInfo and pushed to
        /// the hotkey store by UpdateHotKeyObject.
        /// </summary>
        private HotKeyInfo hkeyInfoScout = null;
                
        private BasicSoundDeviceProgram BSDev = new BasicSoundDeviceProgram();                   
        /// <summary>
        /// False after ResetDeviceInfo and true once InitializeDevice runs. While it is false,
        /// ShowApp runs a full device refresh when showing the window instead of only reinstating
        /// control permission.
        /// </summary>
        private bool HasInitialized = false;
        private MeltazoControl MeltazoCtrl = null;
        private CTAudioLibrary CTAudLib = null;
        private EncoderManager EncoderMgr = null;
        public CTSpeakers ctSpeakers = new CTSpeakers();
        private MeltazoHWProfile SpkHWProfileMgr = null;
        private MeltazoHWProfile MicHWProfileMgr = null;
        /// <summary>
        /// Index in lbProfiles1 of the last app profile selected, or -1 for none.
        /// IsLastSelectedProfileCustom reads it to decide whether the outgoing profile must first
        /// be saved as personal.
        /// </summary>
        private int lastSelected = -1;

        /// <summary>
        /// Page cache indexed by MeltazoFeaturesID. Window_Loaded allocates it with
        /// MeltazoFeaturesList.TotalMeltazoFeaturesPage slots, so methods that walk it must not run
        /// before the window has loaded.
        /// </summary>
        private Page[] MeltazoPageList = null;
        private MeltazoFeaturesID CurrentPageID = MeltazoFeaturesID.Profile;
        /// <summary>
        /// Page cache indexed by MB5MenuTabIndex. GetMB5MenuPage fills a slot on first use, and
        /// EnableAllCtrls(false) and RefreshPage unload a page and null its slot, so the next
        /// request builds a new page against the current managers.
        /// </summary>
        private Page[] MB5MenuPageList = new Page[System.Enum.GetNames(typeof(MB5MenuTabIndex)).Length];
        /// <summary>
        /// The value 999 is past the end of MB5MenuPageList, so GetMB5MenuPage returns null for it
        /// and the frame navigates to nothing.
        /// </summary>
        private MB5MenuTabIndex CurrentPageIndex = (MB5MenuTabIndex)999;// This shows blank page when start program.
        /// <summary>
        /// One radio button per supported device, built by InitializeDeviceList. It is null when no
        /// supported device was found, which btnTabProfileV2_Checked and EnableAllCtrls treat as
        /// "show the error page".
        /// </summary>
        private RadioButton[] DeviceButtonList = null;
        /// <summary>
        /// True while the Profile tab is the current page. When a profile change leaves no list
        /// item selected, it lets the auto-save timer save the settings as a personal profile.
        /// FWProfileSelected and ProfileSelected turn it off while they switch profiles on purpose.
        /// </summary>
        private bool bSaveProfileImmediately = false;
        private double flBassMax = 1.0;
        /// <summary>
        /// Static, so its value is shared by every window instance. CheckFWUpdate without
        /// bMustCheck does nothing until winMain_ContentRendered has run its first software-update
        /// check and set this.
        /// </summary>
        private static bool bFirstCheckSoftwareUpdateDone = false;

        /// <summary>
        /// Screen tracking for moves between monitors. Window_LocationChanged only looks up the
        /// screen when more than one exists, and sets ScreenDeviceChanged when the window lands on
        /// a different display device; SystemEvents_DisplaySettingsChanged then consumes that flag.
        /// </summary>
        private int ScreenCount = 1;
        private bool ScreenDeviceChanged = false;
        private string ScreenDeviceName = "";
        private System.Drawing.Rectangle ScreenWorkingAreaRect;
        private System.Drawing.Rectangle ScreenRect;
        /// <summary>
        /// Time of the last resume from suspend. HandleAudLibDeviceNotifyCallback treats endpoint
        /// state changes in the 30 seconds after it as possible removals and waits longer before
        /// reinitializing.
        /// </summary>
        private DateTime PowerModeResumeTime = DateTime.MinValue;
        /// <summary>
        /// Flags for events that arrived while the window was hidden. ShowApp clears both and, when
        /// either is set, shows the window through a minimized-then-normal sequence.
        /// </summary>
        private bool PowerModeResumeWhenInSystray = false;
        private bool DisplaySettingsHasChanged = false;
        /// <summary>
        /// Re-entrancy guard: while true, the tab, list and device-button handlers return without
        /// acting, so code can set IsChecked or SelectedIndex without those handlers calling back
        /// into the device. Most methods save the old value, set it and restore it rather than
        /// clearing it, so nested calls keep the outer caller's setting.
        /// </summary>
        private bool bUpdateUI = false;
        /// <summary>
        /// Firmware IDs that CheckFWUpdate walks in order, calling TryAutoUpdateFirmware for each.
        /// </summary>
        private string[] FWUpdateList = new string[] { "IROARGO_FIRMWARE", "KRATOSS5_FIRMWARE", "KATANA_FIRMWARE" ,"VANGUARD_FIRMWARE","SIEGE_FIRMWARE"};
        private string[] SWUpdateList = new string[] { "IROARGO", "KRATOSS5", "KATANA"};
        /// <summary>
        /// Which tab pages the current device supports. ResetDeviceInfo clears every flag and
        /// EnableAllCtrls sets the ones that apply, so the enable path only ever turns flags on and
        /// relies on that reset having run.
        /// </summary>
        private FEATURE_PAGE_LIST featurePageList = new FEATURE_PAGE_LIST(false);

        /// <summary>
        /// DeviceTimer is a one-shot debounce for device events, because its Tick stops it.
        /// XPlusTooltipIconTimer hides the tray icon after its balloon, and AutoSaveProfileTimer
        /// delays the personal-profile save by half a second after a profile change.
        /// </summary>
        private DispatcherTimer DeviceTimer = null;
        private DispatcherTimer XPlusTooltipIconTimer = null;
        private DispatcherTimer AutoSaveProfileTimer = null;

        private AudioLibMasterVolumeCallbackHandle AudLibMasterVolumeCallback = null;
        /// <summary>
        /// Held in a field so the delegate handed to CTAudLib.RegisterDeviceNotifyCallback stays
        /// reachable for the lifetime of the window.
        /// </summary>
        public AudioLibDeviceNotifyCallbackHandle AudLibDeviceNotifyCallback = null;
        private ActivePlaybackEndpointChangedNotify ActivePlaybackEndpointChanged = null;
        public bool ShowSideMenu = false;

        /// <summary>
        /// Tray icon used only to show the acoustic-mode balloon. Each CreateXPlusNotifyIcon call
        /// replaces it, and the tooltip timer or ResetDeviceInfo hides it.
        /// </summary>
        private System.Windows.Forms.NotifyIcon XPlusNotifyIcon = null;

        /// <summary>
        /// Message numbers from RegisterWindowMessage that WndProc compares against. They stay 0
        /// until InitializeDevice and RegisterMainApplicationWindow register the names.
        /// </summary>
        private int nCTWinMsg_HostAudioProfileSwitched = 0;
        private int nCTWinMsg_SetupWizard = 0;

        /// <summary>
        /// Handle of the named auto-reset event created in Window_Loaded. HandleMeltazoCallback
        /// waits on it before handling a non-reset event and sets it again afterwards.
        /// </summary>
        private IntPtr MalCallbackObjectHandle = IntPtr.Zero;
        /// <summary>
        /// Feature list taken from the application resource "MalFeatureList" in Window_Loaded when
        /// the hybrid profile UI is supported. It stays null otherwise, and every use checks for
        /// that.
        /// </summary>
        private MeltazoFeaturesList MeltazoFtList = null;
        private MeltazoFeaturesList MeltazoDeviceFtList = null;
        private SoundSubTabIndex CurrentSBXTagTabIndex;
        /// <summary>
        /// Page last navigated to in ProfileValuesFrame by EnableAllCtrls or SelectMenuTabPage.
        /// </summary>
        private Page CurrentTabPage = null;
        private App.IconType nCurrentIconType;

        /// <summary>
        /// Wires commands, system events, the three timers and the source-initialized hook. It then
        /// sets the side bar and the error-banner width from the saved side-menu choice. Device
        /// work waits for Window_Loaded and winMain_ContentRendered.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            // Any command source raising ApplicationCommands.Close closes the window;
            // Window_Closing then decides whether the close really happens or the window only
            // hides.
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Close, (sender, args) => this.Close()));

            // SystemEvents events are static, so Window_Closed removes these handlers again;
            // otherwise the static event would keep this window reachable.
            SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(this.SystemEvents_PowerModeChanged);
            SystemEvents.DisplaySettingsChanged += new EventHandler(this.SystemEvents_DisplaySettingsChanged);

            // The two-second interval here is only a starting value;
            // HandleAudLibDeviceNotifyCallback sets 2 or 10 seconds before each start.
            DeviceTimer = new DispatcherTimer();
            DeviceTimer.Tick += new EventHandler(this.DeviceTimer_Tick);
            DeviceTimer.Interval = new TimeSpan(0, 0, 2);

            XPlusTooltipIconTimer = new DispatcherTimer();
            XPlusTooltipIconTimer.Tick += new EventHandler(this.XPlusTooltipIconTimer_Tick);
            XPlusTooltipIconTimer.Interval = new TimeSpan(0, 0, 3);

            AutoSaveProfileTimer = new DispatcherTimer();
            AutoSaveProfileTimer.Tick += new EventHandler(this.AutoSaveProfileTimer_Tick);
            AutoSaveProfileTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);//0.5 second

            // The window handle does not exist until SourceInitialized, so the message hook and
            // the style change wait for that event.
            SourceInitialized += new EventHandler(this.win_SourceInitialized);

            ShowSideMenu = CheckShowHideMenuFromRegistry();
            DisplayErrorMessage(false);
            SideBarExtended.Visibility = ShowSideMenu ? Visibility.Visible : Visibility.Collapsed;
            // 382 and 262 are the banner widths with and without the side bar; btnSideMenu_Click
            // applies the same pair when the bar is toggled.
            gridNoDeviceErrorMsg.Width = SideBarExtended.Visibility == Visibility.Visible ? 382 : 262;
            DeviceButtonList = null;
        }

        /// <summary>
        /// Hooks WindowProc so that a maximized window fits the work area of its current monitor,
        /// and removes the maximize-box bit from the window style. Example: a style of 0x16CF0000
        /// has bit 0x00010000 set, and ANDing it with that bit's complement gives 0x16CE0000.
        /// </summary>
        private void win_SourceInitialized(object sender, EventArgs e)
        {
            IntPtr hwnd = new WindowInteropHelper(this).Handle;
            HwndSource.FromHwnd(hwnd).AddHook(WindowProc);
            int style = GetWindowLong(hwnd, GWL_STYLE);
            SetWindowLong(hwnd, GWL_STYLE, style & ~WS_MAXIMIZEBOX);
        }

        #region window customization


        /// <summary>
        /// Mirrors of Win32 structures for the monitor and min/max queries. Sequential layout keeps
        /// the fields in declared order, so marshaling matches the native layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int x;
            public int y;

            public POINT(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
        }

        /// <summary>
        /// MONITORINFO is a class, so GetMonitorInfo receives a pointer to it and fills it in
        /// place.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public class MONITORINFO
        {
            /// <summary>
            /// Windows reads cbSize to learn which structure version it was given, so the field
            /// must hold the marshaled size before GetMonitorInfo is called.
            /// </summary>
            public int cbSize = Marshal.SizeOf(typeof(MONITORINFO));

            public RECT rcMonitor = new RECT();

            public RECT rcWork = new RECT();

            public int dwFlags = 0;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            /// <summary> Win32 </summary>
            public int left;
            /// <summary> Win32 </summary>
            public int top;
            /// <summary> Win32 </summary>
            public int right;
            /// <summary> Win32 </summary>
            public int bottom;

            /// <summary> Win32 </summary>
            public static readonly RECT Empty = new RECT();

            /// <summary> Win32 </summary>
            public int Width
            {
                get
                {
                    return Math.Abs(right - left);  // Abs needed for BIDI OS
                }
            }
            /// <summary> Win32 </summary>
            public int Height
            {
                get { return bottom - top; }
            }

            /// <summary> Win32 </summary>
            public RECT(int left, int top, int right, int bottom)
            {
                this.left = left;
                this.top = top;
                this.right = right;
                this.bottom = bottom;
            }
            /// <summary> Win32 </summary>
            public RECT(RECT rcSrc)
            {
                this.left = rcSrc.left;
                this.top = rcSrc.top;
                this.right = rcSrc.right;
                this.bottom = rcSrc.bottom;
            }
            /// <summary> Win32 </summary>
            public bool IsEmpty
            {
                get
                {
                    // On Bidi OS (hebrew arabic) left > right
                    return left >= right || top >= bottom;
                }
            }
            /// <summary> Return a user friendly representation of this struct </summary>
            public override string ToString()
            {
                if (this == RECT.Empty) { return "RECT {Empty}"; }
                return "RECT { left : " + left + " / top : " + top + " / right : " + right + " / bottom : " + bottom + " }";
            }

            /// <summary> Determine if 2 RECT are equal (deep compare) </summary>
            public override bool Equals(object obj)
            {
                if (!(obj is RECT)) { return false; }
                return (this == (RECT)obj);
            }

            /// <summary>Return the HashCode for this struct (not garanteed to be unique)</summary>
            public override int GetHashCode()
            {
                // Sums the hashes of the four coordinates, so equal rectangles always hash alike.
                // Different rectangles with the same coordinate sum collide, for example
                // (0,0,10,20) and (10,0,0,20).
                return left.GetHashCode() + top.GetHashCode() + right.GetHashCode() + bottom.GetHashCode();
            }


            /// <summary> Determine if 2 RECT are equal (deep compare)</summary>
            public static bool operator ==(RECT rect1, RECT rect2)
            {
                return (rect1.left == rect2.left && rect1.top == rect2.top && rect1.right == rect2.right && rect1.bottom == rect2.bottom);
            }

            /// <summary> Determine if 2 RECT are different(deep compare)</summary>
            public static bool operator !=(RECT rect1, RECT rect2)
            {
                return !(rect1 == rect2);
            }
        }

        /// <summary>
        /// Fields are in the order Windows lays them out for WM_GETMINMAXINFO; WmGetMinMaxInfo
        /// changes only ptMaxSize and ptMaxPosition.
        /// </summary>
        public struct MINMAXINFO
        {
            public POINT ptReserved;
            public POINT ptMaxSize;
            public POINT ptMaxPosition;
            public POINT ptMinTrackSize;
            public POINT ptMaxTrackSize;
        };

        /// <summary>
        /// Fills the MONITORINFO passed to it with the monitor's full rectangle and its work-area
        /// rectangle.
        /// </summary>
        [DllImport("user32")]
        internal static extern bool GetMonitorInfo(IntPtr hMonitor, MONITORINFO lpmi);

        /// <summary>
        /// Win32 API MonitorFromWindow Entry
        /// </summary>
        [DllImport("User32")]
        internal static extern IntPtr MonitorFromWindow(IntPtr handle, int flags);


        /// <summary>
        /// Event API used to serialize HandleMeltazoCallback on the named event that Window_Loaded
        /// creates.
        /// </summary>
        [DllImport("kernel32", SetLastError = true, ExactSpelling = true)]
        internal static extern uint WaitForSingleObject(IntPtr handle, uint milliseconds);

        [DllImport("kernel32.dll")]
        private static extern IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, String lpName);

        [DllImport("kernel32.dll")]
        private static extern bool SetEvent(IntPtr hEvent);

        [DllImport("kernel32.dll")]
        private static extern bool ResetEvent(IntPtr hEvent);

        /// <summary>
        /// Timeout value that makes WaitForSingleObject wait without limit.
        /// </summary>
        private const uint INFINITE = 0xFFFFFFFF;


        /// <summary>
        /// Hook added in win_SourceInitialized. It answers only WM_GETMINMAXINFO: setting handled
        /// stops further processing of that message, and 0 is the value Windows expects once it is
        /// processed. Every other message passes through untouched.
        /// </summary>
        private static IntPtr WindowProc(
              IntPtr hwnd,
              int msg,
              IntPtr wParam,
              IntPtr lParam,
              ref bool handled)
        {
            switch (msg)
            {
                case 0x0024:/* WM_GETMINMAXINFO */
                    WmGetMinMaxInfo(hwnd, lParam);
                    handled = true;
                    break;
            }

            return (IntPtr)0;
        }

        /// <summary>
        /// Rewrites the maximize geometry before Windows uses it. ptMaxPosition is relative to the
        /// monitor's origin, so it gets the work area's offset from the monitor edge, and ptMaxSize
        /// gets the work area's size. Example: monitor (1920,0)-(3840,1080) with a 40-pixel bar
        /// along the bottom gives work area (1920,0)-(3840,1040), so position (0,0) and size
        /// 1920x1040. The same bar on the left gives position (40,0) and size 1880x1080.
        /// </summary>
        private static void WmGetMinMaxInfo(IntPtr hwnd, IntPtr lParam)
        {
            // Copies the structure Windows passed in lParam into managed memory; it is written
            // back at the end.
            MINMAXINFO mmi = (MINMAXINFO)Marshal.PtrToStructure(lParam, typeof(MINMAXINFO));

            // Adjust the maximized size and position to fit the work area of the correct monitor
            int MONITOR_DEFAULTTONEAREST = 0x00000002;
            // MONITOR_DEFAULTTONEAREST asks for the nearest monitor even when the window lies off
            // every screen.
            IntPtr monitor = MonitorFromWindow(hwnd, MONITOR_DEFAULTTONEAREST);

            if (monitor != IntPtr.Zero)
            {

                MONITORINFO monitorInfo = new MONITORINFO();
                GetMonitorInfo(monitor, monitorInfo);
                RECT rcWorkArea = monitorInfo.rcWork;
                RECT rcMonitorArea = monitorInfo.rcMonitor;
                mmi.ptMaxPosition.x = Math.Abs(rcWorkArea.left - rcMonitorArea.left);
                mmi.ptMaxPosition.y = Math.Abs(rcWorkArea.top - rcMonitorArea.top);
                mmi.ptMaxSize.x = Math.Abs(rcWorkArea.right - rcWorkArea.left);
                mmi.ptMaxSize.y = Math.Abs(rcWorkArea.bottom - rcWorkArea.top);
            }

            // Writes the adjusted structure back to the same pointer so Windows reads the new
            // values. When no monitor was found, the values Windows supplied go back unchanged.
            Marshal.StructureToPtr(mmi, lParam, true);
        }
        #endregion

        /// <summary>
        /// Returns true for a missing, empty or "1" value and false for anything else, so the side
        /// bar shows unless the user turned it off. The registry read always overwrites the first
        /// assignment.
        /// </summary>
        public static bool CheckShowHideMenuFromRegistry()
        {
            string strShow = "1";//default is 1

            strShow = MeltazoUtil.GetCurrentUserRegistryKey("", RegKeyShowSideMenu);
            if (String.IsNullOrEmpty(strShow)) 
            {
                strShow = "1";
            }
            return (strShow == "1");
        }

        /// <summary>
        /// Accepts the current-user value only if it is exactly "1" or "0". Anything else,
        /// including a missing value, falls back to the machine-wide value, which is returned as
        /// read. Callers treat only "1" as "do not run at startup".
        /// </summary>
        public static string CheckDoNotRunAtStartupFromRegistry()
        {
            string strDoNotRunAtStartup;

            // check if user has the registry entry for storing DoNotRunAtStartup
            strDoNotRunAtStartup = MeltazoUtil.GetCurrentUserRegistryKey("", RegKeyDoNotRunAtStartup);

            if ((strDoNotRunAtStartup != "1") && (strDoNotRunAtStartup != "0"))
            {
                // if not found for current user, check if system has registry entry for storing DoNotRunAtStartup
                strDoNotRunAtStartup = MeltazoUtil.GetHKLMAppRegistryKey(RegKeyDoNotRunAtStartup);
            }

            return strDoNotRunAtStartup;
        }

        /// <summary>
        /// On resume, records the time and restores device control at once if the window is
        /// visible, or leaves a flag for ShowApp if the app sits in the tray. On suspend, pauses
        /// all media players.
        /// </summary>
        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            if (e.Mode == PowerModes.Resume)
            {
                PowerModeResumeTime = DateTime.Now;

                if (this.IsVisible)
                {
                    UpdateDeviceControlPermissionState(true);
                    Util.PrintDebug("Power mode resume when visible");
                }
                else
                {
                    PowerModeResumeWhenInSystray = true;
                    Util.PrintDebug("Power mode resume when in systray");
                }
            }
            else if (e.Mode == PowerModes.Suspend)
            {
                CTSingleMediaPlayerMgr.PauseAllCTMediaPlayers();
            }
        }

        /// <summary>
        /// Re-reads the screen count. If the window is visible, it notes whether the window is now
        /// on a different display device and stores that screen's bounds for analytics. When the
        /// device changed, either here or in Window_LocationChanged, the window goes through a
        /// minimize-and-restore cycle; when hidden, the change is left for ShowApp.
        /// </summary>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            ScreenCount = System.Windows.Forms.Screen.AllScreens.Length;
            if (this.IsVisible)
            {
                bool bChangeWindowSize = false;

                // If Window_LocationChanged already flagged a device change, the screen check is
                // skipped and the flag is handled below.
                if (ScreenDeviceChanged == false)//if Moving window, we don't check it.
                {
                    IntPtr hwnd = new WindowInteropHelper(this).Handle;
                    System.Windows.Forms.Screen currentScreen = System.Windows.Forms.Screen.FromHandle(hwnd);
                    string strDeviceName = currentScreen.DeviceName;
                    if (strDeviceName != ScreenDeviceName)
                    {
                        ScreenDeviceChanged = true;
                        ScreenDeviceName = strDeviceName;
                    }

                    if ((ScreenRect.Width > currentScreen.Bounds.Width) || (ScreenRect.Height > currentScreen.Bounds.Height))
                    {
                        bChangeWindowSize = true;
                    }
                    ScreenRect = currentScreen.Bounds;//this seems the right spot
                    try
                    {
                        // Analytics failures are swallowed so a display change never fails because
                        // of them.
                        CTGA.SetScreenRect(ScreenRect);
                    }
                    catch
                    {
                    }
                }

                if (ScreenDeviceChanged)
                {
                    Util.PrintDebug("ScreenDeviceChanged: " + ScreenDeviceChanged.ToString());
                    Util.PrintDebug("ScreenSizeChanged: " + bChangeWindowSize.ToString());
                    // Cleared here so the next display change starts from a fresh comparison.
                    ScreenDeviceChanged = false;
                    bChangeWindowSize = false; //don't change window size when moving window

                    if (this.WindowState != WindowState.Minimized)
                    {                        
                        this.WindowState = WindowState.Minimized;
                        this.WindowState = WindowState.Normal;

                    }
                }


            }
            else
            {
                Util.PrintDebug("Display settings has changed");
                DisplaySettingsHasChanged = true;
            }
        }

        /// <summary>
        /// Stops itself first, so the timer fires once per start. The debounced init runs without
        /// prompting and without consuming ForceInitDevice.
        /// </summary>
        private void DeviceTimer_Tick(object sender, EventArgs e)
        {
            DeviceTimer.Stop();
            Util.PrintDebug("Device Timer Execute:" + DateTime.Now.ToString());
            this.TryInitializeDevice(false, false);
        }

        /// <summary>
        /// Binds the audio device that the audio library reports as last used. GetNewEndpointID
        /// decides whether anything changed; only then is the adapter marked current, its radio
        /// button checked, the current page stopped and InitializeDevice run under a wait cursor.
        /// Example: a device-reset callback calls this with (true, true) while ForceInitDevice is
        /// set, so the flag is consumed and the same endpoints are rebound; the timer's (false,
        /// false) call leaves the flag set for later.
        /// </summary>
        public void TryInitializeDevice(bool AForcePrompt, bool ACheckForceInitDevice)
        {
            Util.PrintDebug("TryInitializeDevice, ACheckForceInitDevice=" + ACheckForceInitDevice + ", ForceInitDevice=" + ForceInitDevice);
            if (nDeviceCategory != DeviceCategory.Audio)
            {
                Util.PrintDebug("TryInitializeDevice, keyboard or mouse in control, so go to sleep...");
                return;
            }

            // Raised for the whole call, so the device radio buttons checked below and the lists
            // rebuilt in InitializeDevice don't fire their user handlers.
            bUpdateUI = true;
            string playbackEndptID = "";
            string activePlaybackEndptID = "";
            string playbackCLSID = "";
            string recordEndptID = "";
            string recordCLSID = "";
            string adapterName = "";
            bool bForceInitDevice = false;
            if (ACheckForceInitDevice)
            {
                if (ForceInitDevice)
                {
                    ForceInitDevice = false;
                    bForceInitDevice = true;
                }
            }
            else
            {
                bForceInitDevice = false;
            }

            // False when no endpoint is found, when neither endpoint yields a CLSID, or when the
            // endpoints match the current ones and no force was asked. In each of these cases
            // nothing is rebound.
            if (!GetNewEndpointID(AForcePrompt, bForceInitDevice, ref playbackEndptID, ref activePlaybackEndptID, ref playbackCLSID, ref recordEndptID, ref recordCLSID, ref adapterName))
            {
                bUpdateUI = false;
                return;
            }

            if (adapterName != "")
            {
                MeltazoUtil.InitializeCurrentDevice(new StDeviceInfo() { DeviceID = adapterName, DisplayName = adapterName });
                try
                {
                    CTGA.SendEvent("Usage", @"USB Connection", adapterName, 0L);
                }
                catch
                {
                }

                CheckDeviceRadioButtons(adapterName);
            }

            // The wait cursor goes through Mouse.OverrideCursor and is afterwards replaced by the
            // window's own Cursor value; the other wait-cursor blocks in this class follow the
            // same pattern.
            Cursor c = Cursor;

            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // Stops the current page's activities before the endpoints under it are rebound.
                StopCurrentPageActivities();
                InitializeDevice(bForceInitDevice, playbackEndptID, activePlaybackEndptID, playbackCLSID, recordEndptID, recordCLSID, adapterName);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, App.AppTitle);
                ResetDeviceInfo();                
            }

            Mouse.OverrideCursor = c;
            bUpdateUI = false;

            // A device that needs new firmware triggers the check with bMustCheck, which skips
            // both the first-render gate and the update schedule.
            if ((hidCtrl != null)&& (hidCtrl.NeedFWUpdate()))
            {
                CheckFWUpdate(true);
            }

        }

        /// <summary>
        /// Sizes the app profile list against the firmware slot list. With slots shown, the list is
        /// 256 high with a fade mask and a description. Without them it takes the full 512, and the
        /// description shows only if the hardware supports adding profiles.
        /// </summary>
        private void AdjustProfileListBoxes()
        {
            if (gridFWProfileSelection.Visibility == Visibility.Visible)
            {
                gridProfiles1Desc.Visibility = Visibility.Visible;
                lbProfiles1.OpacityMask = MeltazoUtil.GetBrush("ListBackgroundOpacityMask");
                lbProfiles1.Height = 256.0;
            }
            else
            {
                if (ProductInfo.SupportAddProfile(CTAudLib.HardwareID))
                {
                    gridProfiles1Desc.Visibility = Visibility.Visible;
                }
                else
                {
                    gridProfiles1Desc.Visibility = Visibility.Collapsed;
                }
                lbProfiles1.OpacityMask = null;
                lbProfiles1.Height = 512.0;
            }
        }

        /// <summary>
        /// Binds new endpoints and rebuilds everything that depends on them. Playback is rebound
        /// only if its ID changed or a force was asked, and recording likewise through
        /// SetRecordingEndpointID. Then the hardware ID is derived and the per-device services are
        /// set up: window message, encoder, monitor info, media player and HID control. Finally the
        /// profile managers are created and loaded, and controls are enabled when either endpoint
        /// bound successfully.
        /// </summary>
        private void InitializeDevice(bool AForceInitDevice, string APlaybackEndpointID, string AActivePlaybackEndpointID, string APlaybackMeltazoCLSID,
            string ARecordingEndpointID, string ARecordMeltazoCLSID, string AAdapterName)
        {
            Util.PrintDebug("Initialize New Device");
            HasInitialized = true;

            MalCtrlInitResult PlaybackInitResult = MalCtrlInitResult.Unknown;
            ProductUtil.RunUokePatch(APlaybackEndpointID);

            if (CTAudLib.PlaybackEndpointID != "")
            {
                // reset all controls at once
                if ((CTAudLib.PlaybackEndpointID != APlaybackEndpointID) || AForceInitDevice)
                {
                    EnableAllCtrls(false);
                }
            }

            // ResetDeviceInfo also drops the profile managers, the HID control and the speakers
            // object, and clears the stored recording ID. So the creation steps below and
            // SetRecordingEndpointID all run fresh for the new device.
            if ((CTAudLib.PlaybackEndpointID != APlaybackEndpointID) || AForceInitDevice)
            {
                ResetDeviceInfo();

                MeltazoCtrl.RemovePlaybackEndpoint(CTAudLib.PlaybackEndpointID);

                // Binding needs both a CLSID and an endpoint ID; without them the playback result
                // stays Unknown. The endpoint is selected only after a successful bind.
                if ((APlaybackMeltazoCLSID != "") && (APlaybackEndpointID != ""))
                {
                    PlaybackInitResult = MeltazoCtrl.BindPlaybackEndpoint(APlaybackMeltazoCLSID, APlaybackEndpointID);

                    if (PlaybackInitResult == MalCtrlInitResult.Success)
                    {
                        MeltazoCtrl.SelectPlaybackEndpoint(APlaybackEndpointID);
                    }
                }                           
                
                // The requested IDs are stored even when binding failed, so a later
                // GetNewEndpointID sees the same endpoints and does not retry unless forced.
                CTAudLib.PlaybackEndpointID = APlaybackEndpointID;
                CTAudLib.ActivePlaybackEndpointID = AActivePlaybackEndpointID;

                if (ProductInfo.GetMeltazoProductID() == MeltazoProductID.BlasterX || ProductInfo.GetMeltazoProductID() == MeltazoProductID.Ace2C)
                {
                    bool bDone = false;
                    if (CTAudLib.UpdateWindowsPlaybackEndptID(APlaybackEndpointID, ref bDone))
                    {
                    }
                }
            }
            else
            {
                // An unchanged endpoint counts as bound when an ID is stored, and as Unknown when
                // none is.
                if ((string.IsNullOrEmpty(CTAudLib.PlaybackEndpointID)))
                {
                    PlaybackInitResult = MalCtrlInitResult.Unknown;
                }
                else
                {
                    PlaybackInitResult = MalCtrlInitResult.Success;
                }
            }

            MalCtrlInitResult RecordInitResult = SetRecordingEndpointID(ARecordMeltazoCLSID, ARecordingEndpointID, AForceInitDevice);

            CTAudLib.AdapterName = AAdapterName;

			// The hardware ID comes from the playback endpoint when there is one, else from the
			// recording endpoint, else it is empty. Many ProductInfo checks below key off it.
			if (CTAudLib.PlaybackEndpointID != "") 
			{
				CTAudLib.HardwareID = MalLgcyLib.GetHardwareID(CTAudLib.PlaybackEndpointID);
			} 
			else if (CTAudLib.RecordingEndpointID != "") 
			{
				CTAudLib.HardwareID = MalLgcyLib.GetHardwareID(CTAudLib.RecordingEndpointID);
			} 
			else 
			{
				CTAudLib.HardwareID = "";
			}
            Util.PrintDebug("CTAudLib.HardwareID = " + CTAudLib.HardwareID);


            if (MeltazoCtrl != null)
            {
                MeltazoCtrl.InitMicMasterOnOffBySWFlag(CTAudLib.HardwareID);   
            }



            string GUID = MalLgcyLib.GetCurrentEndpointGUID(CTAudLib.PlaybackEndpointID);
            // The message name carries the hardware ID, so each device type gets its own message
            // number, and WndProc compares incoming messages against it.
            string strCTWinMsg_HostAudioProfileSwitched = "CTWINMSG_HostAudioProfileSwitched_" + MalLgcyLib.GetHardwareID(CTAudLib.PlaybackEndpointID);

            nCTWinMsg_HostAudioProfileSwitched = MainWindow.RegisterWindowMessage(strCTWinMsg_HostAudioProfileSwitched);

            EncoderMgr.InitializeEncoder(CTAudLib.AdapterName, CTAudLib.HardwareID);

            // XAudio monitor mode workaround
            if (ProductInfo.IncludeXAudioWorkaround())
            {
                XAudioMonitorAOEMgr.InitializeMonitorInfo(CTAudLib.HardwareID, CTAudLib.PlaybackEndpointID, MalLgcyLib.GetSpdifOutEndpointID(CTAudLib.AdapterName));
            }
            else
            {
                XAudioMonitorAOEMgr.InitializeMonitorInfo("", "", "");
            }

            // For CT Media Player (Playing mp3/mp4)
            UpdateCTMediaPlayerEndpoint();


            // The HID control is created only when none exists. Playback's current endpoint is
            // preferred and recording's is the fallback, and nothing is created if both are empty.
            if (ProductInfo.IsDirectHIDControlSupported(CTAudLib.HardwareID))
            {
                var currentEndpointID = MeltazoCtrl.GetCurrentPlaybackEndpointID();
                if (string.IsNullOrEmpty(currentEndpointID))
                {
                    currentEndpointID = MeltazoCtrl.GetCurrentRecordingEndpointID();
                }
              
                if (!string.IsNullOrEmpty(currentEndpointID))
                {
                    if (hidCtrl == null)
                    {
                        MeltazoLegacy.CTPRODUCTIDINFO productIDInfo = new MeltazoLegacy.CTPRODUCTIDINFO();
                        string strProductDeviceID = "";

                        MeltazoLegacy.CTGetProductIDInfoOfAudioEndpoint(currentEndpointID, false, ref productIDInfo, ref strProductDeviceID);
                        hidCtrl = new HIDControl(productIDInfo, strProductDeviceID);
                    }
                }                
            }

            // The profile managers need a playback endpoint. The firmware-slot manager is wired to
            // the app manager so that both report the same profile.
            if (ProductInfo.SupportHybridProfileUI() && (CTAudLib.PlaybackEndpointID != ""))
            {
                if (AppSavedProfileMgr == null)
                {
                    Util.PrintDebug("xxxxx new MeltazoAppSavedProfile");
                    AppSavedProfileMgr = new MeltazoAppSavedProfile(MeltazoCtrl, CTAudLib, EncoderMgr, hidCtrl);
                    AppSavedProfileMgr.MeltazoAppSavedProfileStatusChanged += this.OnMeltazoAppSavedProfileStatusChanged;
                }
                Util.PrintDebug("xxxxx CTAudLib.HardwareID:" + CTAudLib.HardwareID);

                if (ProductInfo.SupportHybridProfile(CTAudLib.HardwareID))
                {
                    if (this.FWSavedProfileMgr == null)
                    {                        
                        FWSavedProfileMgr = new MeltazoFWSavedProfile(CTAudLib);
                        FWSavedProfileMgr.MeltazoFWSavedProfileStatusChanged += this.OnMeltazoFWSavedProfileStatusChanged;
                    }

                    if (this.FWSavedProfileMgr != null)
                    {
                        this.FWSavedProfileMgr.SetAppSavedProfileMgr(this.AppSavedProfileMgr);
                    }
                }
            }
            

            // With a bound playback endpoint, the headphone flag is applied before the last
            // profile is loaded for this hardware and endpoint. Otherwise the manager loads with
            // empty keys.
            if (AppSavedProfileMgr != null)
            {
                if (PlaybackInitResult == MalCtrlInitResult.Success)
                {
                    if (ProductInfo.CheckHeadphoneJackInserted(CTAudLib.HardwareID))
                    {
                        AppSavedProfileMgr.ApplyHeaphoneSettingsFlag(IsHeadphoneJackInserted());
                    }
                    AppSavedProfileMgr.InitializeProfileListTocheckDuplicate(CTAudLib.HardwareID, CTAudLib.PlaybackEndpointID);
                    AppSavedProfileMgr.LoadLastProfile(CTAudLib.HardwareID, CTAudLib.PlaybackEndpointID);
                }
                else
                {
                    AppSavedProfileMgr.LoadLastProfile("", "");
                }
            }
            
            if (FWSavedProfileMgr != null)
            {
                FWSavedProfileMgr.InitializeProfileList(MeltazoCtrl.GetCurrentPlaybackSoundcoreObject());
            }

            if (SpkHWProfileMgr != null)
            {
                SpkHWProfileMgr.InitializeProfileList(MeltazoCtrl.GetCurrentPlaybackSoundcoreObject());
            }

            if (MicHWProfileMgr != null)
            {
                MicHWProfileMgr.InitializeProfileList(MeltazoCtrl.GetCurrentRecordingSoundcoreObject());
            }

            JumpActiveSlot();

            // Controls are enabled when either direction bound, so a recording-only device still
            // gets a usable window.
            if ((PlaybackInitResult == MalCtrlInitResult.Success) || (RecordInitResult == MalCtrlInitResult.Success))
            {
                EnableAllCtrls(true);
            }
            else
            {
                EnableAllCtrls(false);
            }

            CheckDeviceControlPermissionState();
            CheckAndSetXPlus(false, PromptType.PROMPT_ALWAYS);

            // GetContextFail from binding means the device is in a mode this app can't control,
            // and the user is told so.
            if (PlaybackInitResult == MalCtrlInitResult.GetContextFail)
            {
                MeltazoUtil.ShowMessageBox(MeltazoUtil.GetResourceString("resStrErrUnsupportedDeviceMode"), App.AppTitle, MessageBoxButton.OK);
            }
            
            EnableDeviceControls(MeltazoCtrl.GetDeviceControlPermitted());
            if (MeltazoFtList != null)
            {
                MeltazoFtList.InitializeFeatures(Visibility.Visible);
            }

            if (MeltazoDeviceFtList != null)
            {
                MeltazoDeviceFtList.InitializeFeatures(Visibility.Visible);  //keyboard/mouse
            }

            // Only these product IDs build the profile list boxes here, and only when at least one
            // profile manager exists.
            if (ProductInfo.GetMeltazoProductID() == MeltazoProductID.BlasterX || ProductInfo.GetMeltazoProductID() == MeltazoProductID.Ace2C)
            {
                if (AppSavedProfileMgr != null || FWSavedProfileMgr != null)
                {
                    InitializeControls();
                }
            }

            // Analytics setup and launch event; any failure is ignored so device initialization
            // still finishes.
            try
            {
              CTGA.SetAppTitle("SB Connect");
              CTGA.SetAppID(App.AppID);
              CTGA.SetAppVersion(Util.GetSoftwareInstalledVersion(App.AppID));
              CTGA.SetScreenRect(ScreenRect);
              CTGA.StartTracking(GetGoogleAnalyticTrackerID());
              CTGA.SendApplicationLaunchEvent();
            }
            catch
            {
            }
            HasInitialized = true;
            Util.PrintDebug("Initialize New Device, HasInitialized = true, end");
        }

        /// <summary>
        /// A non-empty debug tracker ID always wins. Otherwise only one product ID combined with
        /// one exact hardware ID string gets a fixed tracker ID, and every other case returns
        /// empty.
        /// </summary>
        public string GetGoogleAnalyticTrackerID()
        {
          String trackerid = CTGA.GetDebugTrackerID();
          if (trackerid != "")
            return trackerid;

          MeltazoProductID proid = ProductInfo.GetMeltazoProductID();
          if (proid== MeltazoProductID.Ace2C)
          {
            if ("USB_VID_041E_PID_30E3".CompareTo(CTAudLib.HardwareID) == 0)
              return "UA-00000000-0";
            else
              return "";
          }

          return "";
        }

        public void EnableDeviceControls(bool AEnable)
        {
            if (AppSavedProfileMgr != null)
            {
                if (AppSavedProfileMgr.ProfileSupported)
                {

                }
            }


        }

        /// <summary>
        /// For hardware that supports the acoustic mode, turns the older mode flag off if it is on,
        /// then makes sure the newer APO flag is on. It then shows the tray balloon according to
        /// fPrompt, and each step runs only if its parameter can be read from the device. Example:
        /// InitializeDevice passes PROMPT_ALWAYS, so whenever the APO flag is readable the balloon
        /// appears, even if enabling failed.
        /// </summary>
        public void CheckAndSetXPlus(bool bEnable, PromptType fPrompt)
        {
            if (ProductInfo.SupportXPlusMode(CTAudLib.HardwareID))
            {
                string strAdapterName = CTAudLib.AdapterName;
                string sstrXPlusInfo = "";

                if (bEnable)
                {
                    return;
                }

                bool bXPlusOld = false;
                bool bAPOOld = false;

                // Check if old Meltazo DLL supports Old XPlus
                if (MeltazoCtrl.GetParamBool(MeltazoControlID.AdvMiscellaneousXPlusModeEnable, out bXPlusOld))
                {
                    if (bXPlusOld)
                    {
                        MeltazoCtrl.SetParamBool(MeltazoControlID.AdvMiscellaneousXPlusModeEnable, false);
                    }
                }

                // Check if old Meltazo supports New XPlus
                if (MeltazoCtrl.GetParamBool(MeltazoControlID.AdvMiscellaneousAPOEnable, out bAPOOld))
                {
                    bool bNewXPlusOn = false;

                    // The new mode counts as on if it already was, or if switching it on
                    // succeeded.
                    if (bAPOOld)
                        bNewXPlusOn = true;
                    else
                    {
                        if (MeltazoCtrl.SetParamBool(MeltazoControlID.AdvMiscellaneousAPOEnable, true))
                        {
                            bNewXPlusOn = true;
                        }
                    }

                    sstrXPlusInfo = MeltazoUtil.GetResourceString("resStrDeviceModeAcousticEngine");
                    if (bNewXPlusOn)
                    {
                        if ((fPrompt == PromptType.PROMPT_WHEN_SET_OFF) ||
                            (fPrompt == PromptType.PROMPT_WHEN_TOGGLED))
                        {

                            CreateXPlusNotifyIcon(strAdapterName, sstrXPlusInfo);
                            return;
                        }
                    }

                    if (fPrompt == PromptType.PROMPT_ALWAYS)
                    {

                        CreateXPlusNotifyIcon(strAdapterName, sstrXPlusInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Asks MeltazoCtrl for device control. A refusal is reported with the adapter name but
        /// does not stop initialization.
        /// </summary>
        public void CheckDeviceControlPermissionState()
        {
            if (!MeltazoCtrl.SetDeviceControlPermissionState(true))
            {
                MeltazoUtil.ShowMessageBox(String.Format(MeltazoUtil.GetResourceString("resStrErrFailToConnect"), App.AppTitle, CTAudLib.AdapterName), App.AppTitle, MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Rebinds recording only when the ID changed or a force was asked. The old endpoint is
        /// removed, and the new one is bound when both CLSID and ID are given; the stored ID is
        /// kept on success and cleared on failure. An unchanged ID returns Success without touching
        /// the device.
        /// </summary>
        public MalCtrlInitResult SetRecordingEndpointID(string ACLSID, string AEndpointID, bool AForceInitDevice)
        {
            MalCtrlInitResult RecordInitResult = MalCtrlInitResult.Unknown;

            if ((CTAudLib.RecordingEndpointID != AEndpointID) || AForceInitDevice)
            {
                MeltazoCtrl.RemoveRecordingEndpoint(CTAudLib.RecordingEndpointID);

                if ((ACLSID != "") && (AEndpointID != ""))
                {
                    RecordInitResult = MeltazoCtrl.BindRecordingEndpoint(ACLSID, AEndpointID);
                    if (RecordInitResult == MalCtrlInitResult.Success)
                    {
                        MeltazoCtrl.SelectRecordingEndpoint(AEndpointID);
                        CTAudLib.RecordingEndpointID = AEndpointID;
                    }
                    else
                    {
                        CTAudLib.RecordingEndpointID = "";
                    }
                }
            }
            else
            {
                RecordInitResult = MalCtrlInitResult.Success;
            }

            return RecordInitResult;
        }

        /// <summary>
        /// Shows a balloon from a fresh tray icon. Any existing icon is hidden and dropped first
        /// and its timer stopped, so only one icon is visible; the timer hides the new one after
        /// three seconds. The icon comes from the embedded resource the product names, or from the
        /// executable when the product names none, and any failure is only logged.
        /// </summary>
        public void CreateXPlusNotifyIcon(string ATitle, string AText)
        {
            Util.PrintDebug("***** Create XPlus notify icon");
            try
            {
                if (XPlusNotifyIcon != null)
                {
                    Util.PrintDebug("***** XPlusNotifyIcon already exists");
                    XPlusNotifyIcon.Visible = false;
                    XPlusNotifyIcon = null;
                    XPlusTooltipIconTimer.Stop();
                }
                XPlusNotifyIcon = new System.Windows.Forms.NotifyIcon();
                string strFilename = ProductInfo.GetNotifyIconFilename();
                if (strFilename != "")
                {
                    Assembly objExecutingAssemblies;
                    System.IO.Stream StmIcon;
                    objExecutingAssemblies = Assembly.GetExecutingAssembly();
                    StmIcon = objExecutingAssemblies.GetManifestResourceStream(strFilename);
                    XPlusNotifyIcon.Icon = new System.Drawing.Icon(StmIcon);
                }
                else
                {
                    XPlusNotifyIcon.Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);
                }
                XPlusNotifyIcon.Visible = true;
                XPlusNotifyIcon.ShowBalloonTip(3000, ATitle, AText, System.Windows.Forms.ToolTipIcon.Info);
                XPlusTooltipIconTimer.Interval = new TimeSpan(0, 0, 3);
                XPlusTooltipIconTimer.Start();
                Util.PrintDebug("***** XPlusTooltipIconTimer.Start()");

            }
            catch (Exception)
            {
                Util.PrintDebug("Fail to create XPlus notify icon");
            }
        }

        /// <summary>
        /// Points the media player and the speaker-test object at the endpoint used for playback:
        /// the active endpoint for dual-endpoint products, the main playback endpoint otherwise.
        /// ctSpeakers is recreated here because ResetDeviceInfo sets it to null.
        /// </summary>
        private void UpdateCTMediaPlayerEndpoint()
        {
            string strSpeakerEndpoint = ProductInfo.SupportDualEndpoint() ? CTAudLib.ActivePlaybackEndpointID : CTAudLib.PlaybackEndpointID;
            CTMediaPlayerWindow ctPlayer = CTSingleMediaPlayerMgr.GetCTMediaPlayerWindow();

            if (ctPlayer != null)
                ctPlayer.SetEndpointID(strSpeakerEndpoint);

            if (ctSpeakers == null)
                ctSpeakers = new CTSpeakers();


            if (ctSpeakers != null && ctSpeakers.SpeakerEndpointID != strSpeakerEndpoint)
            {
                ctSpeakers.SpeakerEndpointID = strSpeakerEndpoint;
            }
        }

        /// <summary>
        /// Passes the pause request to the app profile manager; with no manager it does nothing.
        /// </summary>
        public void OnTempPauseProfileUpdate(bool AEnable)
        {
            if (AppSavedProfileMgr != null)
            {
                AppSavedProfileMgr.PauseUpdateForTHXSurround(AEnable);
            }
        }

        /// <summary>
        /// Chooses the background, slider brushes and profile-panel opacity for the current device.
        /// Keyboard and mouse use a fixed software ID, audio uses the hardware ID, and an empty ID
        /// is passed when no audio library exists yet. Only the red and green theme colors replace
        /// the slider brushes; any other keeps the current ones.
        /// </summary>
        private void SetMainWindowBackground()
        {
            #region replace the resource brushes depending on main window background
            string strBackgroundKey = "";
            ThemeColor nTextThemeColor = ThemeColor.Red;
            double dbProfileListOpacity = 1;
            string strSoftwareID = "";

            if ((nDeviceCategory == DeviceCategory.Keyboard) || (nDeviceCategory == DeviceCategory.Mouse))
            {
                strSoftwareID = "VANGUARD";
            }
            else if (CTAudLib != null) 
            {
                strSoftwareID = CTAudLib.HardwareID;
            }
            ProductInfo.GetMainWinBackground(strSoftwareID, ref strBackgroundKey, ref nTextThemeColor, ref dbProfileListOpacity);

            // An empty background key clears the image rather than keeping the previous device's.
            if (string.IsNullOrEmpty(strBackgroundKey))
            {
                ImageMainWindowBackground.ImageSource = null;
            }
            else
            {
                ImageMainWindowBackground.ImageSource = MeltazoUtil.GetResourceImageBrush(strBackgroundKey);
            }
            if (nTextThemeColor == ThemeColor.Red)
            {
                MeltazoUtil.ReplaceResourceBrush("CircularSliderBrush", "ControlBrushRed");
                MeltazoUtil.ReplaceResourceBrush("CircularSliderMouseOverBrush", "ControlBrushRedMouseOver");
            }
            else if (nTextThemeColor == ThemeColor.Green)
            {
                MeltazoUtil.ReplaceResourceBrush("CircularSliderBrush", "ControlBrushGreen");
                MeltazoUtil.ReplaceResourceBrush("CircularSliderMouseOverBrush", "ControlBrushGreenMouseOver");
            }

			ProfileListPanel.Opacity = dbProfileListOpacity;

            bool bIsBlasterXExperience = false;
            if ((CTAudLib != null) && (CTAudLib.HardwareID != null))
            {
                if (CTAudLib.HardwareID == "USB_VID_041E_PID_3247")
                {
                    lblAudioProfileTitle.Content = MeltazoUtil.GetResourceString("resStrTitleBlasterXExperience");
                    bIsBlasterXExperience = false;          // White label was replacing the logo 
                }
            }
            lblAudioProfileTitle.Content = lblAudioProfileTitle.Content.ToString().ToUpper();
            lblAudioProfileTitle.Visibility = bIsBlasterXExperience ? Visibility.Hidden : Visibility.Visible;
            Img_TechLogoSBXExperience.Visibility = bIsBlasterXExperience ? Visibility.Visible : Visibility.Hidden;

            #endregion
        }

        /// <summary>
        /// Refreshes the whole tab area for the current state. It first resets the back button,
        /// background, icon and error banner, then rebuilds featurePageList for one product ID. The
        /// disabled path clears the profile lists and unloads every cached page, and the enabled
        /// path sets the flags for keyboard, mouse or audio. Finally the current page is fetched
        /// and shown, and each tab button's visibility follows the flags.
        /// </summary>
        private void EnableAllCtrls(bool isEnable)
        {
            Util.PrintDebug("EnableAllCtrls(" + isEnable.ToString() + ")");
            ShowBackButton(false);
            SetMainWindowBackground();

            if (!isEnable) 
            {
                // With controls disabled, the icon is updated without querying the HID macro
                // state.
                UpdateAppIcon(false);
            }
            else
            {
                UpdateAppIcon();
            }

            // A pending firmware update takes over the banner, with the device name filled in by
            // DisplayErrorMessage.
            bool bShowFirmwareUpdateMsg = false;
            if ((hidCtrl != null)&& (hidCtrl.NeedFWUpdate()))
            {
                bShowFirmwareUpdateMsg = true;
            }
            
            bool bNoSupportDeviceMsg = false;
            if (bShowFirmwareUpdateMsg)
            {
                DisplayErrorMessage(bShowFirmwareUpdateMsg, "", true);
            }
            else if (bNoSupportDeviceMsg)
            {
                string strMsg = MeltazoUtil.GetResourceString("resStrErrorNoSupportedDevice");
                DisplayErrorMessage(bNoSupportDeviceMsg, strMsg, false);
            }
            else
            {
                DisplayErrorMessage(false);
            }

			if (ProductInfo.GetMeltazoProductID() == MeltazoProductID.Ace2C)
			{
				// Set in both paths, so the Settings tab stays available even when no device is
				// bound.
				featurePageList.PageGeneral = true;

				if (!isEnable)
				{
					strCurrentProfileDisplayName = "";
					ProfileListPanel.Visibility = Visibility.Collapsed;
					ProfileValuesFrame.Visibility = Visibility.Collapsed;
		            // The message page is used only when no supported device buttons exist.
		            featurePageList.PageMessage = ((DeviceButtonList == null) || (DeviceButtonList.Length == 0));
                    Util.PrintDebug("EnableAllCtrls(" + isEnable.ToString() + "), featurePageList.PageMessage = " + featurePageList.PageMessage.ToString());
                    if (AppSavedProfileMgr != null)
					{
						AppSavedProfileMgr.Avatar = "";
					}
					lbProfiles1.SelectedIndex = -1;
					lbProfiles1.Items.Clear();
					lbProfilesFW.SelectedIndex = -1;
					lbProfilesFW.Items.Clear();

					// Cached pages hold the managers and HID control they were built with.
					// Unloading and dropping them lets the next GetMB5MenuPage build pages for
					// whatever device comes next.
					for (int i = 0; i < MB5MenuPageList.Length; i++)
					{
						if (MB5MenuPageList[i] != null)
						{
							(MB5MenuPageList[i] as MeltazoPage).UnloadPage();
							MB5MenuPageList[i] = null;
						}
					}
		            // With no devices the error page becomes current; otherwise the blank sentinel
		            // is used.
		            if (featurePageList.PageMessage)
		            {
		                CurrentPageIndex = MB5MenuTabIndex.ErrorMsg;
		            }
			        else
			        {
			            CurrentPageIndex = (MB5MenuTabIndex)999;
			        }
				}
				else
				{
                    // The enable path only ever sets flags to true and leaves the rest as
                    // ResetDeviceInfo cleared them, which is why TryInitializeKeyboardMouse resets
                    // first.
                    featurePageList.PageMessage = false;
                    if ((nDeviceCategory == DeviceCategory.Keyboard) || (nDeviceCategory == DeviceCategory.Mouse))
					{
                        featurePageList.PageLighting = true;
						if (hidCtrl != null)
						{
                            if (hidCtrl.HasPerformanceFeature())
                            {
                               featurePageList.PagePerformance = true;
                            }
                            if (hidCtrl.HasMacrosFeature())
                            {
                               featurePageList.PageMacros = true;
                            }
                        }
                        featurePageList.PageDevice = true;
						// The tab switches only away from the blank or error page, so a user
						// already on another tab stays there. The target slot is cleared so its
						// page is rebuilt against the new device.
						if ((CurrentPageIndex == (MB5MenuTabIndex)999) || (CurrentPageIndex == MB5MenuTabIndex.ErrorMsg))
						{
							if (featurePageList.PageLighting)
							{
								CurrentPageIndex = MB5MenuTabIndex.Lighting;
								MB5MenuPageList[(int)CurrentPageIndex] = null;
							}
							else
							{
								CurrentPageIndex = (MB5MenuTabIndex)999;
							}
						}
					}
					else
					{
						if (MeltazoCtrl != null)
						{
                            // Audio flags come from the device: profiles need any bound endpoint,
                            // the sound page needs playback, EQ needs an equalizer type, and the
                            // other pages need their control IDs to validate.
                            featurePageList.PageProfile = ((CTAudLib.PlaybackEndpointID != "") || (CTAudLib.RecordingEndpointID != ""));

                            featurePageList.PageTHXTruStudioPro = (CTAudLib.PlaybackEndpointID != "");

                            featurePageList.PageEQ = (MeltazoCtrl.GetEqualizerType() != etEQType.eEQType_None);

                            // Some hardware shows scout mode without checking; the rest need the
                            // scout parameter to validate.
                            if (ProductInfo.AlwaysShowScoutMode(CTAudLib.HardwareID))
                            {
                                featurePageList.PageScout = true;  
                            }
                            else
                            {
                                featurePageList.PageScout = MeltazoCtrl.ValidateParamInfo(MeltazoControlID.ScoutModeOnOff);
                            }

                            featurePageList.PageDolby = MeltazoCtrl.ValidateParamInfo(MeltazoControlID.CineDecDRCMode);

                            featurePageList.PageClarity = MeltazoCtrl.ValidateParamInfo(MeltazoControlID.MicNoiseEnable) ||
													MeltazoCtrl.ValidateParamInfo(MeltazoControlID.MicEchoEnable) ||
			                                        MeltazoCtrl.ValidateParamInfo(MeltazoControlID.MicVoiceFcsEnable);

                            featurePageList.PageVoiceFx = MeltazoCtrl.ValidateParamInfo(MeltazoControlID.MicVoiceFXEnable);

                            featurePageList.PageDevice = true;
                            // The access section exists exactly when scout mode does.
                            featurePageList.PageAccess = featurePageList.PageScout;
						}

                        if (hidCtrl != null)
                        {
                            // Audio hardware with direct HID control gets the lighting tab when
                            // the HID device reports the localized-strings lighting feature.
                            if (hidCtrl.IsFeatureAvailable((uint)CTLED_AvailableFeatCmd_SetFeatMask.CTLED_AVAIL_FEAT_SETTING_ALL, (uint)CTLED_AvailableFeatCmd_SetFeatCmd.CTLED_USER_NOTI_LOCALIZED_STRING_AVAIL))
                            {
                                featurePageList.PageLighting = true;
                            }
                        }

                        // Scout hotkey info is loaded only when the scout page will exist.
                        if (featurePageList.PageScout)
						{
							InitializeHotkeyInfo();
						}
						
						if ((CurrentPageIndex == (MB5MenuTabIndex)999) || (CurrentPageIndex == MB5MenuTabIndex.ErrorMsg))
						{
							if (featurePageList.PageProfile)
							{
								CurrentPageIndex = MB5MenuTabIndex.Profile;
								MB5MenuPageList[(int)CurrentPageIndex] = null;
							}
							else
							{
                                CurrentPageIndex = (MB5MenuTabIndex)999;
							}
						}

                    }
				}

                // Navigating through GetMB5MenuPage also sets the profile-panel visibility and
                // bSaveProfileImmediately for the page shown. For the blank sentinel it returns
                // null, so the frame navigates to nothing.
                CurrentTabPage = GetMB5MenuPage(CurrentPageIndex, 0, false, true);
                Util.PrintDebug("MainWindow: EnableAllCtrls, CurrentPageIndex = " + CurrentPageIndex.ToString());
                ProfileValuesFrame.Navigate(CurrentTabPage);
				ProfileValuesFrame.Visibility = Visibility.Visible;
                // Each tab button appears when any page it groups exists. Example: an audio device
                // with only an equalizer sets PageEQ, so the sound tab shows while the voice tab,
                // which needs Clarity or VoiceFx, stays collapsed.
                btnTabProfileV2.Visibility = (featurePageList.PageMessage || featurePageList.PageProfile) ? Visibility.Visible : Visibility.Collapsed;
                btnTabSBXV2.Visibility = (featurePageList.PageTHXTruStudioPro || featurePageList.PageEQ || featurePageList.PageScout) ? Visibility.Visible : Visibility.Collapsed;
                btnTabVoiceV2.Visibility = (featurePageList.PageClarity || featurePageList.PageVoiceFx) ? Visibility.Visible : Visibility.Collapsed;
                btnTabLighting.Visibility = featurePageList.PageLighting ? Visibility.Visible : Visibility.Collapsed;
                btnTabSettingV2.Visibility = (featurePageList.PageGeneral || featurePageList.PageDevice || featurePageList.PageAccess) ? Visibility.Visible : Visibility.Collapsed;
                btnTabPerformance.Visibility = featurePageList.PagePerformance ? Visibility.Visible : Visibility.Collapsed;
                btnTabMacrosV2.Visibility = featurePageList.PageMacros ? Visibility.Visible : Visibility.Collapsed;

                // Side-bar buttons mirror the visibility of their tab buttons.
                btnCanvasProfile.Visibility = btnTabProfileV2.Visibility;
                btnCanvasSBX.Visibility = btnTabSBXV2.Visibility;
                btnCanvasVoice.Visibility = btnTabVoiceV2.Visibility;
                btnCanvasLighting.Visibility = btnTabLighting.Visibility;
                btnCanvasSetting.Visibility = btnTabSettingV2.Visibility;
                btnCanvasPerformance.Visibility = btnTabPerformance.Visibility;
                btnCanvasMacros.Visibility = btnTabMacrosV2.Visibility;


                // Checked state is synced last, under the bUpdateUI guard inside
                // UpdateRadioButtonCheck.
                UpdateRadioButtonCheck();
			}
		}

        /// <summary>
        /// Rebuilds the firmware slot list, reloads the last app profile for the current hardware
        /// and endpoint, and resyncs the app list's selection.
        /// </summary>
        public void RefreshDefaultProfileList()
        {
            bUpdateUI = true;
            if (this.FWSavedProfileMgr != null)
            {
                this.FWSavedProfileMgr.InitializeProfileList(MeltazoCtrl.GetCurrentPlaybackSoundcoreObject());
                this.InitializeFWProfileList();        
            }


            if (AppSavedProfileMgr != null)
            {
                AppSavedProfileMgr.LoadLastProfile(CTAudLib.HardwareID, CTAudLib.PlaybackEndpointID);                
                this.RefreshSelectedAppProfile();
            }
            bUpdateUI = false;

        }

        /// <summary>
        /// Unloads the cached page at APageIndex and clears its slot, so the next GetMB5MenuPage
        /// builds it again; an empty slot is left as is.
        /// </summary>
        public void RefreshPage(MB5MenuTabIndex APageIndex)
        {
            if (MB5MenuPageList[(int)APageIndex] != null)
            {
                (MB5MenuPageList[(int)APageIndex] as MeltazoPage).UnloadPage();
                MB5MenuPageList[(int)APageIndex] = null;
            }
        }

        /// <summary>
        /// Reinstates device control when AReinstate is true or revokes it when false, then acts
        /// only on a change; revoking always gives a new state of false. Gaining control rebinds
        /// the hardware profile lists, while losing it stops page activity and media players and
        /// clears those lists. Either way the feature controls and pages are refreshed, and a loss
        /// while visible is reported. Example: on resume with control already held and granted
        /// again, old and new are both true and nothing else happens.
        /// </summary>
        public void UpdateDeviceControlPermissionState(bool AReinstate)
        {
            bool bOldState = MeltazoCtrl.GetDeviceControlPermitted();
            bool bNewState = false;

            if (AReinstate)
            {
                bNewState = MeltazoCtrl.SetDeviceControlPermissionState(true);
            }
            else
            {
                MeltazoCtrl.RevokeDeviceControlPermissionState();
            }

            if (bOldState != bNewState)
            {
                if (bNewState)  //From False to True
                {
                    if (SpkHWProfileMgr != null)
                    {
                        SpkHWProfileMgr.InitializeProfileList(MeltazoCtrl.GetCurrentPlaybackSoundcoreObject());
                    }

                    if (MicHWProfileMgr != null)
                    {
                        MicHWProfileMgr.InitializeProfileList(MeltazoCtrl.GetCurrentRecordingSoundcoreObject());
                    }
                }
                else   //From True to False
                {
                    StopCurrentPageActivities();
                    CTSingleMediaPlayerMgr.StopAllCTMediaPlayers();

                    if (SpkHWProfileMgr != null)
                    {
                        SpkHWProfileMgr.InitializeProfileList(null);
                    }

                    if (MicHWProfileMgr != null)
                    {
                        MicHWProfileMgr.InitializeProfileList(null);
                    }
                }

                BSDev.InitializeMeltazoFeatureControls();
                if (MeltazoDeviceFtList != null)
                {
                    MeltazoDeviceFtList.RefreshList(Visibility.Visible);
                }

                ResetMeltazoPages(true);

                EnableDeviceControls(bNewState);

                if ((bNewState == false) && (this.IsVisible))
                {
                    MeltazoUtil.ShowMessageBox(String.Format(MeltazoUtil.GetResourceString("resStrErrFailToConnect"), App.AppTitle, CTAudLib.AdapterName), App.AppTitle, MessageBoxButton.OK);
                }
            }
        }

        /// <summary>
        /// Resets each cached page. Only the page at CurrentPageID is told to update now, and only
        /// when AUpdateCurrentPageNow is true.
        /// </summary>
        public void ResetMeltazoPages(bool AUpdateCurrentPageNow)
        {
            for (int i = 0; i < MeltazoPageList.Length; i++)
            {
                if (MeltazoPageList[i] != null)
                {
                    (MeltazoPageList[i] as MeltazoPage).ResetPage((AUpdateCurrentPageNow && (i == (int)CurrentPageID)));
                }
            }
        }

        /// <summary>
        /// Stops work such as playback on the current page before the device under it changes or
        /// the window hides.
        /// </summary>
        public void StopCurrentPageActivities()
        {
            Page tmpPage = GetMeltazoPage(CurrentPageID, true);
            if (tmpPage != null)
            {
                (tmpPage as MeltazoPage).StopActivities();
            }
        }

        private Page GetMeltazoPage(MeltazoFeaturesID AID, bool ANullable)
        {
            if ((MeltazoPageList[(int)AID] != null) || (ANullable))
            {
                return MeltazoPageList[(int)AID];
            }
            else
            {
                return (MeltazoPageList[(int)AID]);
            }
        }

        /// <summary>
        /// One-shot: stops itself and hides the tray icon shown for the balloon.
        /// </summary>
        private void XPlusTooltipIconTimer_Tick(object sender, EventArgs e)
        {
            XPlusTooltipIconTimer.Stop();
            Util.PrintDebug("***** XPlusTooltipIconTimer End");
            if (XPlusNotifyIcon != null)
            {
                XPlusNotifyIcon.Visible = false;
                XPlusNotifyIcon = null;
            }
        }


        /// <summary>
        /// Reads the last-used endpoints and returns true, with all ref outputs filled, only when
        /// they differ from those in CTAudLib or a force was asked. Failures reset device info, and
        /// a missing CLSID may prompt the user to pick another device. Example: with playback A and
        /// recording B stored, and A and B reported with a new active endpoint, the active ID is
        /// updated and broadcast, and false is returned unless forced.
        /// </summary>
        private bool GetNewEndpointID(bool AForcePrompt, bool AForceInitDevice,
                                            ref string ANewPlaybackEndpointID, ref string ANewActivePlaybackEndpointID, ref string ANewPlaybackMeltazoCLSID,
                                            ref string ANewRecordingEndpointID, ref string ANewRecordMeltazoCLSID, ref string ANewAdapterName)
        {
            // Any deferred init counts as handled once a new endpoint lookup starts.
            DelayDeviceInit = false;
            Util.PrintDebug("***** GetNewEndpointID, DelayDeviceInit = " + DelayDeviceInit.ToString());
            string strPlaybackEndpointID = "";
            string strActivePlaybackEndpointID = "";
            string strRecordingEndpointID = "";
            string strAdapterName = "";
            Util.PrintDebug("Get New Endpoint ID");
            if (!GetLastEndpointID(ref strPlaybackEndpointID, ref strActivePlaybackEndpointID, ref strRecordingEndpointID, ref strAdapterName))// Main Endpoint Information
            {
                // Internal test mode substitutes fixed IDs instead of failing, so the UI can run
                // without hardware.
                if (MeltazoUtil.IsInternalTest())
                {
                    strPlaybackEndpointID = "test";
                    strAdapterName = "test";
                }
                else
                {
                    Util.PrintDebug("Error: Invalid Endpoint ID");
                    CTAudLib.PlaybackEndpointID = strPlaybackEndpointID;
                    CTAudLib.ActivePlaybackEndpointID = strActivePlaybackEndpointID;
                    CTAudLib.RecordingEndpointID = strRecordingEndpointID;
                    ResetDeviceInfo();
                    return false;
                }
            }

            string strPlaybackCLSID = "";
            if (strPlaybackEndpointID != "")
            {
                strPlaybackCLSID = MalLgcyLib.GetMeltazoCLSID(strPlaybackEndpointID);
            }
            string strRecordCLSID = "";
            if (strRecordingEndpointID != "")
            {
                strRecordCLSID = MalLgcyLib.GetMeltazoCLSID(strRecordingEndpointID);
            }

            // Neither endpoint has a CLSID, so no supported device is connected. The prompt
            // appears only when forced or when the endpoints changed, so repeated events for the
            // same unsupported device don't prompt again.
            if ((strPlaybackCLSID == "") && (strRecordCLSID == "")&&!MeltazoUtil.IsInternalTest())
            {
                Util.PrintDebug("Error: Invalid Playback/Recording CLSID");
                bool bPromptUserToSelectEndpoint = (AForcePrompt || (strPlaybackEndpointID != CTAudLib.PlaybackEndpointID) || (strRecordingEndpointID != CTAudLib.RecordingEndpointID));
                CTAudLib.PlaybackEndpointID = strPlaybackEndpointID;
                CTAudLib.ActivePlaybackEndpointID = strActivePlaybackEndpointID;
                CTAudLib.RecordingEndpointID = strRecordingEndpointID;
                ResetDeviceInfo();
                if (bPromptUserToSelectEndpoint)
                {
                    PromptToSelectDevice();
                }

                return false; // Supported device not connected
            }

            if ((strPlaybackEndpointID == CTAudLib.PlaybackEndpointID) && (strRecordingEndpointID == CTAudLib.RecordingEndpointID))
            {
                // Update active playback endpoint 
                if (CTAudLib.ActivePlaybackEndpointID != strActivePlaybackEndpointID)
                {
                    CTAudLib.ActivePlaybackEndpointID = strActivePlaybackEndpointID;
                    BroadcastActivePlaybackEndpointChanged();
                }

                Util.PrintDebug("Same Endpoints");
                if (!AForceInitDevice)
                {
                    return false; // Same endpoints as current connection
                }

                Util.PrintDebug("Force Init Device");
            }

            // Outputs are written only on success; callers pass empty strings in and find them
            // unchanged after a false return.
            ANewPlaybackEndpointID = strPlaybackEndpointID;
            ANewActivePlaybackEndpointID = strActivePlaybackEndpointID;
            ANewRecordingEndpointID = strRecordingEndpointID;
            ANewAdapterName = strAdapterName;
            ANewPlaybackMeltazoCLSID = strPlaybackCLSID;
            ANewRecordMeltazoCLSID = strRecordCLSID;

            return true;
        }

        /// <summary>
        /// Asks whether to choose another device, but only for products that follow the Windows
        /// default and only when a supported device exists. The flag blocks a second prompt while
        /// this modal dialog is open, and ShowApp only activates the window during it.
        /// </summary>
        private void PromptToSelectDevice()
        {
            if (bWaitingForUserResponse)
                return;

            bWaitingForUserResponse = true;

            if (ProductInfo.AllowEndpointFollowWindowsDefault() && CheckIfHasSupportedDevice())
            {                
                if (System.Windows.MessageBox.Show(this, BSDev.GetResourceString("resStrErrDeviceNotSup") + " " +
                                                         BSDev.GetResourceString("resStrConfirmSelectDevice"), App.AppTitle,
                                                         MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    ShowPlaybackDeviceSelection();
                }
            }

            bWaitingForUserResponse = false;
        }

        /// <summary>
        /// Shows the native adapter or endpoint picker. Result 1 reinitializes, forcing a prompt
        /// for dual-endpoint products; 0 reports that no audio device exists; any other result does
        /// nothing.
        /// </summary>
        public void ShowPlaybackDeviceSelection()
        {
            int nRes;

            if (ProductInfo.IsAdapterCentric())
            {
                nRes = MalLgcyLib.ShowAdapterSelection(App.AppID, App.AppTitle, BSDev.GetResourceString("resStrAdapterSelectionMsg"));
            }
            else
            {
                nRes = MalLgcyLib.ShowEndpointSelection(App.AppID, App.AppTitle, BSDev.GetResourceString("resStrDeviceSelectionMsg"));
            }

            switch (nRes)
            {
                case 1:
                    TryInitializeDevice(ProductInfo.SupportDualEndpoint(), false);
                    break;
                case 0:
                    System.Windows.MessageBox.Show(BSDev.GetResourceString("resStrErrNoAudioDevice"), App.AppTitle);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only the boolean matters; the device details written to the out parameters are
        /// discarded.
        /// </summary>
        private bool CheckIfHasSupportedDevice()
        {
            string strPlaybackEndpointID;
            string strAdapterName;
            string strHardwareID;
            string strIOPort;

            if (ProductInfo.IsAdapterCentric())
            {
                return MalLgcyLib.GetSupportedAdapterInfo(out strAdapterName, out strPlaybackEndpointID, out strHardwareID, out strIOPort);
            }
            else
            {
                return MalLgcyLib.GetSupportedEndpointID(out strPlaybackEndpointID, out strAdapterName);
            }
        }

        /// <summary>
        /// Pushes the new active endpoint to the media player and notifies any subscriber.
        /// </summary>
        private void BroadcastActivePlaybackEndpointChanged()
        {
            Util.PrintDebug("Active playback endpoint changed to " + CTAudLib.ActivePlaybackEndpointID);
            UpdateCTMediaPlayerEndpoint();
            if (ActivePlaybackEndpointChanged != null)
            {
                ActivePlaybackEndpointChanged();
            }
        }

        /// <summary>
        /// Adapter-centric products also report an active playback endpoint; the other path leaves
        /// that argument as the caller passed it.
        /// </summary>
        private bool GetLastEndpointID(ref string APlaybackEndptID, ref string AActivePlaybackID, ref string ARecordingEndptID, ref string AAdapterName)
        {
            if (ProductInfo.IsAdapterCentric())
            {
                return MalLgcyLib.GetLastAdapterEndpointID(App.AppID, ref APlaybackEndptID, ref AActivePlaybackID, ref ARecordingEndptID, ref AAdapterName);
            }
            else
            {
                return MalLgcyLib.GetLastEndpointID(App.AppID, ref APlaybackEndptID, ref ARecordingEndptID, ref AAdapterName);
            }
        }

        /// <summary>
        /// Returns the window to the no-device state. Flags and IDs are cleared before
        /// EnableAllCtrls(false), so the disabled UI is built from the cleared state. Each
        /// manager's status event is removed before the manager is dropped, so events raised during
        /// or after clearing no longer reach this window. The category goes back to Audio, so
        /// callers that want keyboard or mouse must set it afterwards.
        /// </summary>
        public void ResetDeviceInfo()
        {
            Util.PrintDebug("xxxxx ResetDeviceInfo()");
            HasInitialized = false;
            CTSingleMediaPlayerMgr.StopAllCTMediaPlayers();

            if (MeltazoCtrl != null)
            {
                MeltazoCtrl.ClearAllEndpoints();
            }

            CTAudLib.ActivePlaybackEndpointID = "";

            CTAudLib.AdapterName = "";
            CTAudLib.PlaybackEndpointID = "";
            CTAudLib.RecordingEndpointID = "";
            CTAudLib.HardwareID = "";

            featurePageList.PageProfile = false;
            featurePageList.PageEQ = false;
            featurePageList.PageTHXTruStudioPro = false;
            featurePageList.PageClarity = false;
			featurePageList.PageVoiceFx = false;
            featurePageList.PageLighting = false;
            featurePageList.PageScout = false;
            featurePageList.PageAccess = false;
            featurePageList.PageGeneral = false;
			featurePageList.PageDevice = false;
            featurePageList.PagePerformance = false;
            featurePageList.PageMacros = false;
            nDeviceCategory = DeviceCategory.Audio;

            // Runs while AppSavedProfileMgr still exists, because the disable path clears its
            // avatar.
            EnableAllCtrls(false);

            if (MeltazoFtList != null)
            {
                MeltazoFtList.ClearAllFeatures();
            }

            if (MeltazoDeviceFtList != null)
            {
                MeltazoDeviceFtList.ClearAllFeatures();
            }
            if (AppSavedProfileMgr != null)
            {
                AppSavedProfileMgr.MeltazoAppSavedProfileStatusChanged -= this.OnMeltazoAppSavedProfileStatusChanged;
                AppSavedProfileMgr.ClearAllProfiles();
                AppSavedProfileMgr = null;
            }
            if (FWSavedProfileMgr != null)
            {
                FWSavedProfileMgr.MeltazoFWSavedProfileStatusChanged -= this.OnMeltazoFWSavedProfileStatusChanged;

                FWSavedProfileMgr.InitializeProfileList(null);
                FWSavedProfileMgr = null;
            }

            if (SpkHWProfileMgr != null)
            {
                SpkHWProfileMgr.InitializeProfileList(null);
            }

            if (MicHWProfileMgr != null)
            {
                MicHWProfileMgr.InitializeProfileList(null);
            }

            if (hidCtrl != null)
            {
                hidCtrl.Uninitialize();
                hidCtrl = null;
            }

            if (hkeyInfoScout != null)
            {
                hkeyInfoScout = null;
            }
            EnableDeviceControls(false);
            if (XPlusNotifyIcon != null)
            {
                XPlusNotifyIcon.Visible = false;
                XPlusNotifyIcon = null;
            }

            if (ctSpeakers != null)
            {
                ctSpeakers = null;
            }
        }

        //This is call back from FW.
        private void OnMeltazoAppSavedProfileStatusChanged(MeltazoAppSavedProfileStatusID AID)
        {
            // Handles status changes from the app profile manager. ProfileChanged resyncs the
            // selection under bUpdateUI and, on the Profile tab, restarts the half-second
            // auto-save countdown; Stop then Start restarts it, so a burst of changes saves once.
            // List changes rebuild the list box and resync.
            if (AppSavedProfileMgr == null)
            {
                return;
            }

            switch (AID)
            {
                case MeltazoAppSavedProfileStatusID.ProfileChanged:
                    {
                        bool bUpdateOldValue = bUpdateUI;
                        bUpdateUI = true;

                        this.RefreshSelectedAppProfile();

                        this.AutoSaveProfileTimer.Stop();
                        if (bSaveProfileImmediately)
                        {
                            this.AutoSaveProfileTimer.Start();
                        }

                        bUpdateUI = bUpdateOldValue;

                        break;
                    }
                case MeltazoAppSavedProfileStatusID.ProfileListChanged:
                case MeltazoAppSavedProfileStatusID.ProfileItemDeleted:
                    {
                        InitializeAppProfileList();
                        this.RefreshSelectedAppProfile();                        
                        break;
                    }
                default:
                    break;
            }
        }

        private void OnMeltazoFWSavedProfileStatusChanged(object Sender, MeltazoFWSavedProfileStatusID AID, bool AUpdateProfileDetailNow)
        {
            // Handles firmware-slot status. A slot change selects the matching slot item under
            // bUpdateUI, so lbProfilesFW_SelectionChanged doesn't send the choice back to the
            // manager, and then resyncs the app list. An index outside the list clears the slot
            // selection.
            if (FWSavedProfileMgr == null)
            {
                return;
            }

            switch (AID)
            {
                case MeltazoFWSavedProfileStatusID.ProfileSelectedChanged:
                    {
                        bool bUpdateOldValue = bUpdateUI;
                        bUpdateUI = true;

                        int nSelIndex = FWSavedProfileMgr.GetEnumIndexOfCurrentActiveProfile();
                        if ((nSelIndex >= 0) && (nSelIndex < lbProfilesFW.Items.Count))
                        {
                            lbProfilesFW.SelectedIndex = nSelIndex;
                            this.strCurrentProfileDisplayName = FWSavedProfileMgr.GetProfileNameByEnumIndex(nSelIndex);
                        }
                        else
                        {
                            lbProfilesFW.SelectedIndex = -1;
                        }

                        this.RefreshSelectedAppProfile();

                        bUpdateUI = bUpdateOldValue;

                        break;
                    }
                // Slot info changes rebuild the slot list, which also resyncs the app list.
                case MeltazoFWSavedProfileStatusID.ProfileInfoChanged:
                    {
                        InitializeFWProfileList();
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Selects the app-list item that matches the active profile and sets the display name.
        /// Without a firmware manager the app index is used directly. With one, the active slot is
        /// matched to an app profile by IDs or by name, with a special path for one hardware ID.
        /// When nothing matches, no item is selected, the display name becomes the personal-profile
        /// string and, on the Profile tab, the auto-save countdown restarts.
        /// </summary>
        private void RefreshSelectedAppProfile()
        {
            if (AppSavedProfileMgr == null)
            {
                return;
            }

            bool bUpdateOldValue = bUpdateUI;
            bUpdateUI = true;

            bool bHasProfile = false;
            if (FWSavedProfileMgr != null)
            {
                if (this.CTAudLib.HardwareID == "USB_VID_041E_PID_3247")//Koi
                {
                    // A firmware slot item is selected, so the app list selection is cleared.
                    if (lbProfilesFW.SelectedIndex >= 0)
                    {
                        lbProfiles1.SelectedIndex = -1;
                        this.lastSelected = lbProfiles1.SelectedIndex;
                        bHasProfile = true;
                    }
                    else
                    {
                        // Active slot 0 is matched to the app profile whose main ID is the neutral
                        // category.
                        if (FWSavedProfileMgr.GetCurrentActiveProfileIndex() == 0)//NEUTRAL
                        {
                            Util.PrintDebug("xxxxx GetCurrentActiveProfileIndex() == 0!");
                            bHasProfile = true;

                            List<MeltazoAppSavedProfileInfo> mAppList = AppSavedProfileMgr.GetProfileList();
                            // The app list and the list box must be parallel, since index i is
                            // used in both; a mismatch skips matching.
                            if (mAppList.Count != lbProfiles1.Items.Count)
                            {
                                Util.PrintDebug("xxxxx RefreshSelectedAppProfile() Error!");
                            }
                            else
                            {
                                for (int i = 0; i < mAppList.Count; i++)
                                {
                                    if (mAppList[i].MainID == (uint)PROFILECATEGORYID.PROFILECATEGORYID_Ability_Neutral)//NEUTRAL
                                    {
                                        lbProfiles1.SelectedIndex = i;                    
                                        this.strCurrentProfileDisplayName = mAppList[i].DisplayName;
                                        Util.PrintDebug("xxxxx RefreshSelectedAppProfile(), Highlight NEUTRAL!!!");
                                        bHasProfile = true;
                                        bUpdateUI = bUpdateOldValue;
                                        return;
                                    }
                                }
                            }
                        }
                        else
                        {
                            UInt32 MainID = 0U;
                            UInt32 SubID = 0U;
                            bool bIsFactoryProfile = false;
                            int nSlotIndex = FWSavedProfileMgr.GetEnumIndexOfCurrentActiveProfile();
                            List<FWSavedProfileObject> mFWList = FWSavedProfileMgr.GetFWSavedProfileList();

                            Util.PrintDebug("xxxxx RefreshSelectedAppProfile(), nSlotIndex=" + nSlotIndex.ToString() + ", mFWList.Count=" + mFWList.Count.ToString());
                            if ((nSlotIndex >= 0) && (nSlotIndex < mFWList.Count))
                            {
                                MainID = mFWList[nSlotIndex].MainIndex;
                                SubID = mFWList[nSlotIndex].SubIndex;
                                bIsFactoryProfile = MeltazoFWSavedProfileUtil.GetIsFacotryProfile(MainID, mFWList[nSlotIndex].SubIndex);
                                Util.PrintDebug("xxxxx RefreshSelectedAppProfile(), nMainID=" + MainID.ToString() + ", nSubID=" + SubID.ToString());
                            }

                            // Slot index -1 and the undefined category select nothing here and
                            // fall through to the unmatched handling.
                            if (nSlotIndex == -1)
                            {
                                Util.PrintDebug("xxxxx Neutral Slot ");
                            }
                            else if (MainID == (uint)PROFILECATEGORYID.PROFILECATEGORYID_Device_Undefined)
                            {
                                Util.PrintDebug("xxxxx PROFILECATEGORYID_Device_Undefined ");
                            }
                            else
                            {
                                List<MeltazoAppSavedProfileInfo> mAppList = AppSavedProfileMgr.GetProfileList();
                                if (mAppList.Count != lbProfiles1.Items.Count)
                                {
                                    Util.PrintDebug("xxxxx RefreshSelectedAppProfile() Error!");
                                }
                                else
                                {
                                    for (int i = 0; i < mAppList.Count; i++)
                                    {
                                        // In this branch any profile that isn't a prioritized
                                        // user-saved one counts as factory. A match needs the same
                                        // main ID, sub ID and factory status as the active slot.
                                        bool bAppIsFactoryProfile = (mAppList[i].ProfileType != MeltazoAppSavedProfileType.ProfileTypePrioritizedUserSaved);

                                        if (mAppList[i].MainID == MainID && mAppList[i].SubID == SubID && bIsFactoryProfile == bAppIsFactoryProfile)
                                        {
                                            lbProfiles1.SelectedIndex = i;
                                            this.strCurrentProfileDisplayName = mAppList[i].DisplayName;
                                            Util.PrintDebug("xxxxx RefreshSelectedAppProfile(), Compare ID matched, strCurrentProfileDisplayName = " + this.strCurrentProfileDisplayName);
                                            bHasProfile = true;
                                            bUpdateUI = bUpdateOldValue;
                                            return;
                                        }
                                    }

                                    // With no ID match, matching falls back to the name. A slot
                                    // named with the personal-profile string is compared using the
                                    // app manager's display name instead.
                                    string strFWProfileName = FWSavedProfileMgr.GetCurrentFWSavedProfileProfileName();
                                    Util.PrintDebug("xxxxx RefreshSelectedAppProfile(), FWSavedProfileProfileName = " + strFWProfileName);

                                    if (strFWProfileName == MeltazoUtil.GetResourceString("resStrProfilePersonal"))
                                    {
                                        strFWProfileName = AppSavedProfileMgr.GetProfileDisplayName();
                                        Util.PrintDebug("xxxxx RefreshSelectedAppProfile(), AppSavedProfileProfileName = " + strFWProfileName);
                                    }
                                    for (int i = 0; i < mAppList.Count; i++)
                                    {
                                        string strAppProfileName = mAppList[i].DisplayName;
                                        if (strFWProfileName == mAppList[i].DisplayName)
                                        {
                                            bool bAppIsFactoryProfile = (mAppList[i].ProfileType != MeltazoAppSavedProfileType.ProfileTypePrioritizedUserSaved);

                                            if (bIsFactoryProfile == bAppIsFactoryProfile)
                                            {
                                                lbProfiles1.SelectedIndex = i;
                                                this.strCurrentProfileDisplayName = strFWProfileName;
                                                this.lastSelected = i;
                                                bHasProfile = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    
                }
                else
                {
                    // Other hardware matches by name only. MainID stays 0 when the slot index is
                    // out of range, and 0 clears the selection and returns without starting the
                    // auto-save.
                    UInt32 MainID = 0U;
                    bool bIsFactoryProfile = false;
                    int nSlotIndex = FWSavedProfileMgr.GetEnumIndexOfCurrentActiveProfile();
                    List<FWSavedProfileObject> mFWList = FWSavedProfileMgr.GetFWSavedProfileList();
                    Util.PrintDebug("xxxxx RefreshAppAvatarImage(), nSlotIndex=" + nSlotIndex.ToString() + ", mFWList.Count=" + mFWList.Count.ToString());
                    if ((nSlotIndex >= 0) && (nSlotIndex < mFWList.Count))
                    {
                        MainID = mFWList[nSlotIndex].MainIndex;
                        bIsFactoryProfile = MeltazoFWSavedProfileUtil.GetIsFacotryProfile(MainID, mFWList[nSlotIndex].SubIndex);
                    }

                    if (MainID == 0)
                    {
                        lbProfiles1.SelectedIndex = -1;
                        this.lastSelected = -1;
                        bUpdateUI = bUpdateOldValue;
                        return;
                    }

                    string strCurrentProfile = FWSavedProfileMgr.GetCurrentFWSavedProfileProfileName();

                    List<MeltazoAppSavedProfileInfo> mAppList = AppSavedProfileMgr.GetProfileList();
                    if (mAppList.Count != lbProfiles1.Items.Count)
                    {
                        lbProfiles1.SelectedIndex = -1;
                        this.lastSelected = -1;
                        Util.PrintDebug("xxxxx RefreshAppAvatarImage(), strCurrentProfile=" + strCurrentProfile + ", mAppList.Count=" + mAppList.Count.ToString() + ", lbProfiles.Items.Count=" + lbProfiles1.Items.Count.ToString());
                        Util.PrintDebug("xxxxx RefreshAppAvatarImage() Error!");
                        bUpdateUI = bUpdateOldValue;
                        return;
                    }

                    for (int i = 0; i < mAppList.Count; i++)
                    {
                        string strAppProfileName = mAppList[i].DisplayName;
                        if (strCurrentProfile == mAppList[i].DisplayName)
                        {
                            bool bAppIsFactoryProfile = false;
                            // Here only standard profiles count as factory, and both name and
                            // factory status must match.
                            bAppIsFactoryProfile = (mAppList[i].ProfileType == MeltazoAppSavedProfileType.ProfileTypeStandard);

                            if (bIsFactoryProfile == bAppIsFactoryProfile)
                            {
                                lbProfiles1.SelectedIndex = i;
                                this.lastSelected = i;
                                this.strCurrentProfileDisplayName = strCurrentProfile;
                                bHasProfile = true;
                                break;
                            }
                        }
                    }

                }
            }
            else if (AppSavedProfileMgr != null)
            {
                // The manager's index is 1-based, so index 3 selects list item 2, and an index of
                // 0 gives -1 and no selection.
                int nSelIndex = AppSavedProfileMgr.GetProfileIndex() - 1;
                lbProfiles1.SelectedIndex = nSelIndex;
                this.lastSelected = lbProfiles1.SelectedIndex;
                if ((nSelIndex >= 0) && (nSelIndex < lbProfiles1.Items.Count))
                {
                    this.strCurrentProfileDisplayName = (lbProfiles1.Items[nSelIndex] as MeltazoUtil.ProfileInfo).ProfileShortName;
                    bHasProfile = true;
                }
            }

            if (!bHasProfile)
            {
                Util.PrintDebug("xxxxx PROFILE_UNMATCHED!");
                lbProfiles1.SelectedIndex = -1;
                this.lastSelected = -1;
                this.strCurrentProfileDisplayName = MeltazoUtil.GetResourceString("resStrProfilePersonal");

                this.AutoSaveProfileTimer.Stop();
                if (bSaveProfileImmediately)
                {
                    Util.PrintDebug("xxxxx PROFILE_UNMATCHED! Start Timer!");
                    this.AutoSaveProfileTimer.Start();
                }

            }

            bUpdateUI = bUpdateOldValue;
        }

        /// <summary>
        /// Raw display name and its lazily computed localized form; the setter empties the cache
        /// whenever the raw name changes.
        /// </summary>
        private string _strCurrentProfileDisplayName = "";
        private string _strCurrentProfileDisplayNameLocalized = "";
        public string strCurrentProfileDisplayName
        {
            get
            {
                return _strCurrentProfileDisplayName;
            }
            set
            {
                // Pages are notified only when the name really changes.
                if (value != _strCurrentProfileDisplayName)
                {
                    _strCurrentProfileDisplayName = value;
                    _strCurrentProfileDisplayNameLocalized = "";

                    for (int i = 0; i < MB5MenuPageList.Length; i++)
                    {
                        if (MB5MenuPageList[i] != null)
                        {
                            (MB5MenuPageList[i] as MeltazoPage).UpdateCurrentProfileDisplayName();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the raw name, or with bTranslate the localized name. The localized name is
        /// looked up from the hardware's profile details and cached until the raw name changes; an
        /// empty result is not kept and is looked up again on the next call.
        /// </summary>
        public string GetCurrentProfileDisplayName(bool bTranslate)
        {
            if (bTranslate)
            {
                if (String.IsNullOrEmpty(_strCurrentProfileDisplayNameLocalized))
                {
                    MeltazoUtil.ProfileInfo pInfo = new MeltazoUtil.ProfileInfo();

                    MeltazoUtil.GetDetailProfileInfo(CTAudLib.HardwareID, _strCurrentProfileDisplayName, ref pInfo);
                    _strCurrentProfileDisplayNameLocalized = pInfo.ProfileName;
                }

                return _strCurrentProfileDisplayNameLocalized;
            }
            else
            {
                return _strCurrentProfileDisplayName;
            }
        }

        public void UpdateCurrentHybridProfileName()
        {
        }

        /// <summary>
        /// Brings the window up from the tray. While a device prompt is open it only activates the
        /// window. Otherwise a pending or never-run init triggers a full refresh, or else device
        /// control is reinstated, and after a resume or display change while hidden the window is
        /// shown through a minimized state.
        /// </summary>
        public void ShowApp()
        {
            if (bWaitingForUserResponse)
            {
                this.Activate();
                return;
            }
            try
            {
              CTGA.SendApplicationLaunchEvent();
            }
            catch
            {
            }

            if (DelayDeviceInit || !HasInitialized)
            {
                RefreshKeyboardMouseAudio();
            }
            else
            {
                UpdateDeviceControlPermissionState(true);
            }

            if (PowerModeResumeWhenInSystray || DisplaySettingsHasChanged)
            {
                PowerModeResumeWhenInSystray = false;
                DisplaySettingsHasChanged = false;

                Util.PrintDebug("Solution for PowerModeResumeWhenInSystray and DisplaySettingsHasChanged");
                // Solution: Closed -> OpenMinimized -> SetNormal
                this.ShowInTaskbar = false;
                // The taskbar entry is hidden during the minimize-show-normal sequence and
                // restored after it.
                this.WindowState = WindowState.Minimized;
                this.Show();
                this.WindowState = WindowState.Normal;
                this.ShowInTaskbar = true;
                this.Activate();

            }
            else
            {
                this.Show();
                if (this.WindowState == WindowState.Minimized)
                {
                    this.WindowState = WindowState.Normal;
                }

                this.Activate();
            }
        }

        /// <summary>
        /// Allows the close, so Window_Closing doesn't turn it into a hide.
        /// </summary>
        public void AppExit()
        {
            CanCloseApp = true;
            this.Close();
        }

        /// <summary>
        /// The registry stores an opt-out, so enabling writes "0" and disabling writes "1".
        /// </summary>
        public void SetRunAtStartup(bool bEnable)
        {
            if (bEnable)
            {
                MeltazoUtil.SetCurrentUserRegistryKey("", RegKeyDoNotRunAtStartup, "0");
			}
            else
            {
				MeltazoUtil.SetCurrentUserRegistryKey("", RegKeyDoNotRunAtStartup, "1");
            }
        }

        /// <summary>
        /// True only when all four conditions hold: the opt-out isn't "1", the machine Run key has
        /// an entry under the app ID, that entry's first token names the same executable file as
        /// the running process (compared case-insensitively), and some token is exactly "/r".
        /// Example: an entry whose first token ends in the running exe's file name followed by /r
        /// gives true; the same entry without /r gives false.
        /// </summary>
        public bool GetRunAtStartup()
        {
            bool bRunAtStartup = false;

            if (MainWindow.CheckDoNotRunAtStartupFromRegistry() != "1")
            {
                string strSubKeyPath = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run";
                string hklmRegistryKeyValue = Util.GetHKLMRegistryKey(strSubKeyPath, App.AppID);

                if (hklmRegistryKeyValue != null && hklmRegistryKeyValue != "")
                {
                    string[] sArgs = Util.ParseCmdlineStr(hklmRegistryKeyValue);
                    if (sArgs.Length > 0)
                    {
                        string sCurrentExe = Environment.ProcessPath;

                        // must add checking if run from startup registry entry is the same as current executable!
                        // cannot rely on subkey name
                        if (System.IO.Path.GetFileName(sArgs[0]).ToLower() == System.IO.Path.GetFileName(sCurrentExe).ToLower())
                        {
                            foreach (string sTmpString in sArgs)
                            {
                                // Check for /r
                                if (sTmpString == "/r")
                                {
                                    bRunAtStartup = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return bRunAtStartup;
        }

        /// <summary>
        /// Reads the tray-on-close setting from Meltazo.ini next to the executable. It returns -1
        /// when the file is missing, the value is empty or the value isn't an integer, and the
        /// parsed number otherwise. Window_Loaded lets the window close only for 1; for example,
        /// "1" gives 1 and "abc" gives -1.
        /// </summary>
        private int GetDoNotRunAtSystemTrayWhenCloseFromIni()
        {
            int iRetVal = -1;

            // check if Meltazo.ini exists
            string IniFilePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Meltazo.ini");

            if (System.IO.File.Exists(IniFilePath))
            {
                // read value from Meltazo.ini
                string TempIniVariable = "";
                string TempIniValue = Util.GetIniFileString(IniFilePath, "Settings", "DoNotRunAtSystemTrayWhenClose", TempIniVariable);

                iRetVal = 0;
                if (TempIniValue != "")
                {
                    // Check if value exist in Meltazo.ini
                    try
                    {
                        iRetVal = Convert.ToInt32(TempIniValue);
                    }
                    catch (Exception)
                    {
                        iRetVal = -1;
                    }
                }
                else
                {
                    // if no value in Meltazo.ini, continue to next check
                    return -1;
                }
            }
            else
            {
                // if doesn't exist, continue to next check
                return iRetVal;
            }

            return iRetVal;
        }

        /// <summary>
        /// Signature used to queue device callbacks onto the dispatcher.
        /// </summary>
        public delegate void MeltazoCallbackFunction(VellaZa._etEventMask AEventMask, MeltazoControlID AID, uint AParam, string AEndpointID);

		/// <summary>
		/// Queues the callback's arguments for HandleMeltazoCallback on the window's dispatcher and
		/// returns at once, so the handler always runs on the UI thread.
		/// </summary>
		private void OnMeltazoCallback(VellaZa._etEventMask AEventMask, MeltazoControlID AID, uint AParam, string AEndpointID)
		{
			this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new MeltazoCallbackFunction(HandleMeltazoCallback), AEventMask, AID, AParam, AEndpointID);
		}

		/// <summary>
		/// Dispatches device callbacks. A permission change revokes control and stops there.
		/// Profile-info or active-profile changes first resync the firmware slot name. A device
		/// reset requests a forced init, run now if the window is visible or later if not. All
		/// other events are handled between the wait on the named event and its set, according to
		/// the event mask.
		/// </summary>
		private void HandleMeltazoCallback(VellaZa._etEventMask AEventMask, MeltazoControlID AID, uint AParam, string AEndpointID)
		{
			if (AID == MeltazoControlID.DeviceControlPermissionState)
			{
				UpdateDeviceControlPermissionState(false);
                return;
			}

            if (AID == MeltazoControlID.ProfileInfo || AID == MeltazoControlID.ProfileActive)
            {
                if (FWSavedProfileMgr != null)
                {
                    FWSavedProfileMgr.ResetCurrentFWSavedProfileName(false);
                    JumpActiveSlot();
                }
            }

            if (AEventMask == VellaZa._etEventMask.eEvent_DeviceReset)
			{
				Util.PrintDebug("Start Handle Callback: Device Reset");
				ForceInitDevice = true;

                if ((this.WindowState == WindowState.Minimized) || (!this.IsVisible))
                {
                    DelayDeviceInit = true;
                    Util.PrintDebug("***** HandleMalcomCallback, DelayDeviceInit = " + DelayDeviceInit.ToString());
                }
                else
                {
                    Util.PrintDebug("HandleMeltazoCallback(), b4 TryInitializeDevice");
                    TryInitializeDevice(true, true);
                }
                Util.PrintDebug("Finish Handle Callback: Device Reset");
            }
			else
			{
				WaitForSingleObject(MalCallbackObjectHandle, INFINITE);
                Util.PrintDebug("Start Handle Callback: " + AID.ToString() + " / " + AEventMask);

                switch (AEventMask)
                {
                    case VellaZa._etEventMask.eEvent_ContextChange:

                        RefreshModeChange();

                        break;

                    case VellaZa._etEventMask.eEvent_ParamChange:
                    case VellaZa._etEventMask.eEvent_ConfigChange:
                    case VellaZa._etEventMask.eEvent_External:

                        // Parameter-type events need a real control ID. The firmware slot manager
                        // records the change, every cached page is told, and then exactly one of
                        // three follow-ups runs.
                        if (AID != MeltazoControlID.Invalid)
                        {
                            if (FWSavedProfileMgr != null)
                            {
                                FWSavedProfileMgr.UpdateFWSavedProfile(AID, AParam, AEndpointID);
                            }

                            UpdateMeltazoPageFeature(AID);

                            if (AID == MeltazoControlID.CustomEQEnable)
                            {
                                if (AppSavedProfileMgr != null)
                                {
                                    AppSavedProfileMgr.HandleCustomEQEnableChange(AID);
                                }
                            }
                            else if ((AID == MeltazoControlID.SpkSpeakersOutputTarget) && ProductInfo.CheckHeadphoneJackInserted(CTAudLib.HardwareID))
                            {
                                if (AppSavedProfileMgr != null)
                                {
                                    bool bOldFlag = AppSavedProfileMgr.GetHeaphoneSettingsFlag();
                                    bool bNewFlag = IsHeadphoneJackInserted();
                                    if (bNewFlag != bOldFlag)
                                    {
                                        AppSavedProfileMgr.ApplyHeaphoneSettingsFlag(bNewFlag);

                                        int currentProfile = lbProfiles1.SelectedIndex;
                                        if (currentProfile >= 0)
                                        {
                                            AppSavedProfileMgr.SetProfileIndex(currentProfile + 1);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // For any other parameter, the manager decides whether the active
                                // profile is now modified.
                                if (AppSavedProfileMgr != null)
                                {
                                    AppSavedProfileMgr.CheckModified(AID);
                                }
                            }

                        }
                        break;

                    case VellaZa._etEventMask.eEvent_FeatureRequery:

                        HandleFeatureRequery(AEndpointID);

                        break;

                    default:
                        break;
                }
				Util.PrintDebug("Finish Handle Callback: " + AID.ToString() + " / " + AEventMask);
				SetEvent(MalCallbackObjectHandle);
			}
        }

        /// <summary>
        /// Reads the output-target parameter and tests bit 0x4. Example: 0x5 has the bit and gives
        /// true, 0x1 gives false, and a failed read gives false.
        /// </summary>
        public bool IsHeadphoneJackInserted()
        {
            bool bInserted = false;
            uint ptr = 0;

            if (MeltazoCtrl.GetParamInt(MeltazoControlID.SpkSpeakersOutputTarget, out ptr))
            {
                if ((ptr & 0x4) == 0x4)
                {
                    bInserted = true;
                }
            }
            return bInserted;
        }

        private void JumpActiveSlot()
        {
        }

        /// <summary>
        /// For the endpoint named in a feature-requery event, refreshes its context, retakes
        /// control and rebuilds its hardware profile list, then resets the matching pages.
        /// Second-generation UIs skip this, and endpoints that are neither the current playback nor
        /// the current recording endpoint are ignored.
        /// </summary>
        private void HandleFeatureRequery(string AEndpointID)
        {
            if (ProductInfo.IsUIGeneration2())
            {
                return;
            }
            bool bMatched = false;

            if (MeltazoCtrl.GetCurrentPlaybackEndpointID() == AEndpointID)
            {
                MeltazoCtrl.RefreshContext(MeltazoCtrl.GetCurrentPlaybackSoundcoreObject());
                MeltazoCtrl.SetDeviceControlPermissionState(MeltazoCtrl.GetCurrentPlaybackSoundcoreObject(), true);

                if (SpkHWProfileMgr != null)
                {
                    SpkHWProfileMgr.InitializeProfileList(MeltazoCtrl.GetCurrentPlaybackSoundcoreObject());
                }
                bMatched = true;
            }
            else if (MeltazoCtrl.GetCurrentRecordingEndpointID() == AEndpointID)
            {
                MeltazoCtrl.RefreshContext(MeltazoCtrl.GetCurrentRecordingSoundcoreObject());
                MeltazoCtrl.SetDeviceControlPermissionState(MeltazoCtrl.GetCurrentRecordingSoundcoreObject(), true);

                if (MicHWProfileMgr != null)
                {
                    MicHWProfileMgr.InitializeProfileList(MeltazoCtrl.GetCurrentRecordingSoundcoreObject());
                }
                bMatched = true;
            }

            if (bMatched)
            {
                if (MeltazoFtList != null)
                {
                    MeltazoFtList.RefreshList(Visibility.Visible);
                    ResetMeltazoPages(MeltazoFtList.FeaturesList);

                    if (ProductInfo.SupportAppProfile())
                    {
                        ResetMeltazoPages(MeltazoFeaturesID.Profile);
                    }
                }
            }
        }

        /// <summary>
        /// Resets the cached page for one feature, asking for an immediate update only when it is
        /// the current page.
        /// </summary>
        private void ResetMeltazoPages(MeltazoFeaturesID AFeatureID)
        {
            Page tmpPage = GetMeltazoPage(AFeatureID, true);
            if (tmpPage != null)
            {
                (tmpPage as MeltazoPage).ResetPage((AFeatureID == CurrentPageID));
            }
        }

        /// <summary>
        /// Applies the single-feature reset to each listed feature.
        /// </summary>
        private void ResetMeltazoPages(MeltazoFeaturesID[] FeaturesIDList)
        {
            for (int i = 0; i < FeaturesIDList.Length; i++)
            {
                Page tmpPage = GetMeltazoPage(FeaturesIDList[i], true);
                if (tmpPage != null)
                {
                    (tmpPage as MeltazoPage).ResetPage((FeaturesIDList[i] == CurrentPageID));
                }
            }
        }

        /// <summary>
        /// Control IDs are grouped by hundreds, so integer division gives the group: ID 1234 falls
        /// in group 12. Every cached tab page is told about the change.
        /// </summary>
        private void UpdateMeltazoPageFeature(MeltazoControlID AID)
        {
			MeltazoGroupID groupID = (MeltazoGroupID)(((int)AID) / 100);
			for (int i = 0; i < MB5MenuPageList.Length; i++)
			{
				if (MB5MenuPageList[i] != null)
				{
					(MB5MenuPageList[i] as MeltazoPage).UpdateFeature(groupID, AID, true);
				}
			}

            UpdateBatteryStatus(AID);
        }

        private void UpdateBatteryStatus(MeltazoControlID AID)
        {
        }

        /// <summary>
        /// A context refresh that reports a change refreshes the feature list and resets all pages;
        /// otherwise nothing happens.
        /// </summary>
        private void RefreshModeChange()
        {
            if (MeltazoCtrl.RefreshContext())
            {
                if (MeltazoFtList != null)
                {
                    MeltazoFtList.RefreshList(Visibility.Visible);
                }

                ResetMeltazoPages(true);
            }
        }

		private delegate void AudioLibMasterVolumeCallbackFunction(double AVolume, bool AMute);

		/// <summary>
		/// Queues audio-library device notifications on the dispatcher, like OnMeltazoCallback, so
		/// HandleAudLibDeviceNotifyCallback runs on the UI thread.
		/// </summary>
		private void OnAudLibDeviceNotifyCallback(MeltazoLegacy.CTREGISTERNOTIFYPROCMSG ADeviceNotify, MeltazoLegacy.CTREGISTERNOTIFYPROC_DATA AData)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new AudioLibDeviceNotifyCallbackHandle(HandleAudLibDeviceNotifyCallback), ADeviceNotify, AData);
        }

        /// <summary>
        /// Reacts to audio endpoint notifications; property-value and unknown messages, and
        /// messages without an endpoint ID, are ignored. Each message type decides whether the
        /// device must be rediscovered and what else to update. Rediscovery is deferred while
        /// hidden, debounced with DeviceTimer for some products, or run after a one-second pause
        /// for the rest. Master volume, recording ID and device-list updates follow.
        /// </summary>
        private void HandleAudLibDeviceNotifyCallback(MeltazoLegacy.CTREGISTERNOTIFYPROCMSG ADeviceNotify, MeltazoLegacy.CTREGISTERNOTIFYPROC_DATA AData)
        {
            if ((ADeviceNotify == MeltazoLegacy.CTREGISTERNOTIFYPROCMSG.CTREGISTERNOTIFYPROCMSG_PropertyValueChanged) ||
                (ADeviceNotify == MeltazoLegacy.CTREGISTERNOTIFYPROCMSG.CTREGISTERNOTIFYPROCMSG_Unknown))
            {
                return;
            }

            if (AData.lpcwszAudEndpointID == null)
            {
                Util.PrintDebug("HandleAudLibDeviceNotifyCallback: Endpoint ID is null");
                return;
            }

            string strEndptID = AData.lpcwszAudEndpointID;
            bool bPromptDeviceRediscover = false;
            bool bUpdateNewMasterVolume = false;
            bool bUpdateNewRecordingEndpointID = false;
            bool bUpdateDeviceSelection = false;
            bool bDefaultDeviceChanged = false;
            bool bUpdateCurrentAudioProduct = false;
            bool bDeviceRemoved = false;
            switch (ADeviceNotify)
            {
                case MeltazoLegacy.CTREGISTERNOTIFYPROCMSG.CTREGISTERNOTIFYPROCMSG_DefaultDeviceChanged:

                    // A new default render endpoint triggers rediscovery only when it differs from
                    // the bound one and the product follows the Windows default. A console-role
                    // change also moves master volume, for products other than one ID that support
                    // it.
                    if (AData.dataflowAudEndpoint == MeltazoLegacy.CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Render)
                    {
                        if (CTAudLib.PlaybackEndpointID != strEndptID)
                        {
                            if (ProductInfo.AllowEndpointFollowWindowsDefault())
                            {
                                bPromptDeviceRediscover = true;
                            }
                        }
                        if (ProductInfo.GetMeltazoProductID() != MeltazoProductID.Ace2C)
                        {
                            if ((AData.roleAudEndpoint == MeltazoLegacy.CTAUDENDPOINTROLE.CTAUDENDPOINTROLE_Console) &&
                            ProductInfo.SupportWindowsMasterVolumeControl())
                            {
                                bUpdateNewMasterVolume = true;
                            }
                        }
                    }
                    else
                    {
                        // A new capture default only updates the Windows recording endpoint in the
                        // library.
                        bUpdateNewRecordingEndpointID = true;
                    }
                    bDefaultDeviceChanged = true;

                    Util.PrintDebug("Default Device Changed:" + strEndptID);
                    break;

                case MeltazoLegacy.CTREGISTERNOTIFYPROCMSG.CTREGISTERNOTIFYPROCMSG_DeviceAdded:

                    // A new device matters while no playback is bound and, for products that
                    // aren't card products, also while no recording is bound.
                    if (CTAudLib.PlaybackEndpointID == "")
                    {
                        bPromptDeviceRediscover = true;
                    }
                    else
                    {
                        if ( !ProductInfo.IsMeltazoCardProduct())
                        {
                            if (CTAudLib.RecordingEndpointID == "")
                            {
                                bPromptDeviceRediscover = true;
                            }
                        }
                    }

                    Util.PrintDebug("Device Added:" + strEndptID);
                    break;

                case MeltazoLegacy.CTREGISTERNOTIFYPROCMSG.CTREGISTERNOTIFYPROCMSG_DeviceRemoved:

                    // Only removal of a bound endpoint matters.
                    bPromptDeviceRediscover = ((CTAudLib.PlaybackEndpointID == strEndptID) ||
                        (CTAudLib.RecordingEndpointID == strEndptID));

                    Util.PrintDebug("Device Removed:" + strEndptID);
                    break;

                case MeltazoLegacy.CTREGISTERNOTIFYPROCMSG.CTREGISTERNOTIFYPROCMSG_DeviceStateChanged:

                    // Card products rediscover when nothing is bound or when the changed endpoint
                    // is the bound one (for dual-endpoint products, the active one too). They note
                    // a removal when that endpoint went NotPresent.
                    if (ProductInfo.IsMeltazoCardProduct())
                    {
                        bPromptDeviceRediscover = (CTAudLib.PlaybackEndpointID == "" ||
                            (CTAudLib.PlaybackEndpointID == strEndptID));
						if (ProductInfo.SupportDualEndpoint())
						{
							bPromptDeviceRediscover = bPromptDeviceRediscover || (CTAudLib.ActivePlaybackEndpointID == strEndptID);
						}

                        if ((CTAudLib.PlaybackEndpointID == strEndptID) || (CTAudLib.ActivePlaybackEndpointID == strEndptID))
                        {
                            bDeviceRemoved = (AData.stateAudEndpoint == MeltazoLegacy.CTAUDENDPOINTSTATE.CTAUDENDPOINTSTATE_NotPresent);
                            Util.PrintDebug("Current Playback Endpoint State: " + AData.stateAudEndpoint.ToString());
                        }
                    }
                    else
                    {
                        // Other products rediscover for the bound endpoints, or for any endpoint
                        // turning Active while either direction is unbound.
                        bPromptDeviceRediscover = (CTAudLib.PlaybackEndpointID == strEndptID ||
                                                  CTAudLib.RecordingEndpointID == strEndptID ||
                                                  ((CTAudLib.PlaybackEndpointID == "" || CTAudLib.RecordingEndpointID == "") &&
                                                  AData.stateAudEndpoint == MeltazoLegacy.CTAUDENDPOINTSTATE.CTAUDENDPOINTSTATE_Active));

                        if (ProductInfo.IsU3B20Device(CTAudLib.HardwareID))
                        {
                            if (bPromptDeviceRediscover)
                            {
                                // In the 30 seconds after a resume, a NotPresent state or a
                                // missing endpoint counts as a removal, which selects the longer
                                // 10-second delay below.
                                if ((DateTime.Now - this.PowerModeResumeTime).TotalSeconds < 30)
                                {
                                    bDeviceRemoved = ((AData.stateAudEndpoint == MeltazoLegacy.CTAUDENDPOINTSTATE.CTAUDENDPOINTSTATE_NotPresent) ||
                                                      (CTAudLib.PlaybackEndpointID == "" || CTAudLib.RecordingEndpointID == ""));

                                }
                                Util.PrintDebug("Current Endpoint State: " + AData.stateAudEndpoint.ToString());
                            }
                        }
                    }

                    // State changes always refresh device selection, and a render endpoint also
                    // rebuilds the device list unless rediscovery runs.
                    bUpdateDeviceSelection = true;
                    Util.PrintDebug("Device State Changed:" + strEndptID);
                    if (MalLgcyLib.GetEndpointDataflow(strEndptID) == MeltazoLegacy.CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Render)
                    {
                        Util.PrintDebug("CTAUDENDPOINTDATAFLOW_Render, bUpdateDeviceSelection is true");

                        bUpdateCurrentAudioProduct = true;
                    }
                    break;

                default:
                    break;
            }

            if ((bPromptDeviceRediscover))
            {
                // While hidden, the init waits until the window shows again.
                if ((this.WindowState == WindowState.Minimized) || (!this.IsVisible))
                {
                    DelayDeviceInit = true;
                    Util.PrintDebug("***** HandleAudioLibCallback, DelayDeviceInit = " + DelayDeviceInit.ToString());

                    // solution for device removal when minimized to avoid the situation where
                    // device connected but Meltazo controls disabled because Device was not refreshed

                    if ((CTAudLib.PlaybackEndpointID == strEndptID) && ProductInfo.IsUSBProduct() &&
                        ((ADeviceNotify == MeltazoLegacy.CTREGISTERNOTIFYPROCMSG.CTREGISTERNOTIFYPROCMSG_DeviceRemoved) ||
                         (ADeviceNotify == MeltazoLegacy.CTREGISTERNOTIFYPROCMSG.CTREGISTERNOTIFYPROCMSG_DeviceStateChanged)))
                    {
                        ForceInitDevice = true;
                    }
                }
                else if (ProductInfo.IsMeltazoCardProduct() ||
                    ((CTAudLib.HardwareID != "") && (ProductInfo.IsU3B20Device(CTAudLib.HardwareID))))
                {
                    Util.PrintDebug("Device Timer Start:" + DateTime.Now.ToString());
                    // Stop then Start restarts the countdown, so a burst of events leads to one
                    // init, 2 seconds after the last event (10 after a removal).
                    DeviceTimer.Stop();
                    if (bDeviceRemoved)
                    {
                        DeviceTimer.Interval = new TimeSpan(0, 0, 10);// Workaround for driver bug.
                    }
                    else
                    {
                        DeviceTimer.Interval = new TimeSpan(0, 0, 2);
                    }
                    DeviceTimer.Start();
                }
                else
                {
                    // Other products wait one second on the UI thread, then refresh synchronously.
                    System.Threading.Thread.Sleep(1000);
                    RefreshKeyboardMouseAudio();
                }
            }

            if (bUpdateNewMasterVolume)
            {
                bool bDone = false;
                if (CTAudLib.UpdateWindowsPlaybackEndptID(strEndptID, ref bDone))
                {
                    UpdateMasterVolumeControls(bDone);
                }
            }

            if (bUpdateNewRecordingEndpointID)
            {
                CTAudLib.UpdateWindowsRecordingEndptID(strEndptID, AData.roleAudEndpoint);
            }


            // For products this check accepts, a state change queries capture info for the
            // endpoint, and a render state change without rediscovery rebuilds the device list
            // after half a second. Other products refresh the source-select feature when the event
            // concerns the bound adapter and isn't a default change.
            if (ProductInfo.IsCreativeProduct())
            {
				if (bUpdateDeviceSelection)
				{
					MalLgcyLib.IsEndpointInfo(strEndptID, CTAudLib.AdapterName, MeltazoLegacy.CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Capture);
				}

                if (bUpdateCurrentAudioProduct && !bPromptDeviceRediscover)
                {
                    System.Threading.Thread.Sleep(500);
                    InitializeDeviceList();
                    return;
                }
            }
            else
            {
                if (!bDefaultDeviceChanged && CheckIfSameAdapterName(strEndptID))
                {
                    UpdateMeltazoPageFeature(MeltazoControlID.MicVIPSourceSelect);
                }
			}
		}

        /// <summary>
        /// True when the endpoint belongs to the adapter currently bound.
        /// </summary>
        private bool CheckIfSameAdapterName(string AEndpointID)
        {
            return (CTAudLib.AdapterName == MalLgcyLib.GetEndpointAdapterName(AEndpointID));
        }

        public void UpdateMasterVolumeControls(bool AEnable)
        {
            bUpdateUI = true;
            if (AEnable)
            {
                return;
            }

            if (!MeltazoUtil.IsInternalTest())
            {
                bUpdateUI = false;
            }
        }

        /// <summary>
        /// Adds WndProc to the window's HwndSource and registers the setup-wizard message name; it
        /// does nothing if the window has no HwndSource yet.
        /// </summary>
        private void RegisterMainApplicationWindow(Window window)
        {
            HwndSource source = PresentationSource.FromVisual(window) as HwndSource;
            if (source != null)
            {
                // Register WndProc before anything else
                source.AddHook(WndProc);

                // Register window messages
                nCTWinMsg_SetupWizard = MainWindow.RegisterWindowMessage("CTWINMSG_SetupWizard");
            }
        }

        /// <summary>
        /// Compares each message against the two registered numbers; the profile-switch message
        /// waits half a second and logs. It always returns zero without marking the message
        /// handled, so other hooks and default processing still see every message.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
             if (msg == nCTWinMsg_HostAudioProfileSwitched)
            {
                System.Threading.Thread.Sleep(500);
                Util.PrintDebug("Profile change");
            }
            else if (msg == nCTWinMsg_SetupWizard)
			{
                if (ProductInfo.IsUseSetupWizard())
                {
                    int iResult = (int)wParam;

                    // CTWINMSG_SetupWizard is posted by Windows App WrapperExe.cs processes 
                    // but handled by Console App Program.cs if launched by wrapper.exe only
                }
            }

            return IntPtr.Zero;
        }

        //---------------------------------------------------------

        void SelectMenuTabPage(MB5MenuTabIndex AIndex, uint ASubTabIndex = 0)
        {
            // Remembers whether the tab being left is Profile. Only for a different tab does it
            // fetch or build the page, navigate the frame and sync the tab buttons, and
            // GetMB5MenuPage then overwrites bSaveProfileImmediately for the new tab.
            ShowBackButton(false);
            this.bSaveProfileImmediately = (this.CurrentPageIndex == MB5MenuTabIndex.Profile);
            if (CurrentPageIndex != AIndex)
            {
                CurrentPageIndex = AIndex;

                CurrentTabPage = GetMB5MenuPage(AIndex, ASubTabIndex, false, true);
                Util.PrintDebug("MainWindow: SelectMenuTabPage, CurrentPageIndex = " + CurrentPageIndex.ToString());
                ProfileValuesFrame.Navigate(CurrentTabPage);
                UpdateRadioButtonCheck();

            }

  
        }


        /// <summary>
        /// Checks the tab and side-bar buttons of the current page under bUpdateUI, so their
        /// Checked handlers don't navigate again. The error page highlights the Profile button.
        /// </summary>
        private void UpdateRadioButtonCheck()
        {
            bool bUpdateOldValue = bUpdateUI;
            bUpdateUI = true;

            btnTabProfileV2.IsChecked = ((CurrentPageIndex == MB5MenuTabIndex.Profile) || (CurrentPageIndex == MB5MenuTabIndex.ErrorMsg));
            btnCanvasProfile.IsChecked = btnTabProfileV2.IsChecked;

            btnTabSBXV2.IsChecked = (CurrentPageIndex == MB5MenuTabIndex.Sound);
            btnCanvasSBX.IsChecked = btnTabSBXV2.IsChecked;

            btnTabVoiceV2.IsChecked = (CurrentPageIndex == MB5MenuTabIndex.Voice);
            btnCanvasVoice.IsChecked = btnTabVoiceV2.IsChecked;

            btnTabSettingV2.IsChecked = (CurrentPageIndex == MB5MenuTabIndex.Settings);
            btnCanvasSetting.IsChecked = btnTabSettingV2.IsChecked;

            btnTabLighting.IsChecked = (CurrentPageIndex == MB5MenuTabIndex.Lighting);
            btnCanvasLighting.IsChecked = btnTabLighting.IsChecked;

            btnTabPerformance.IsChecked = (CurrentPageIndex == MB5MenuTabIndex.Performance);
            btnCanvasPerformance.IsChecked = btnTabPerformance.IsChecked;

            btnTabMacrosV2.IsChecked = (CurrentPageIndex == MB5MenuTabIndex.Macros);
            btnCanvasMacros.IsChecked = btnTabMacrosV2.IsChecked;

            bUpdateUI= bUpdateOldValue;
        }

        /// <summary>
        /// Returns the cached page for AID, or builds it when the device's flags allow, else
        /// returns null; indices past the array, such as the 999 sentinel, give null. With
        /// ANavigateTo, the profile panel shows only for Profile and bSaveProfileImmediately
        /// follows the target. A cached page is also brought up to date: its sub-tab, error text or
        /// keyboard performance UI.
        /// </summary>
        private Page GetMB5MenuPage(MB5MenuTabIndex AID, uint ASubTabIndex, bool ANullable = false, bool ANavigateTo = false)
        {
            if ((int)AID >= MB5MenuPageList.Length)
            {
                return null;
            }
            else
            {
                if (ANavigateTo)
                {
                    ProfileListPanel.Visibility = ((int)AID == 0) ? Visibility.Visible : Visibility.Collapsed;
                    this.bSaveProfileImmediately = (AID == MB5MenuTabIndex.Profile);
                }

                // With ANullable, a missing page is returned as null instead of being built.
                if ((MB5MenuPageList[(int)AID] != null) || ANullable)
                {
                    if (ANavigateTo)
                    {
                        if ((MB5MenuPageList[(int)AID] as MeltazoPage).HasSubTabs())
                        {
                            (MB5MenuPageList[(int)AID] as CommonTabPage).SelectGroupOrSubTab(SubTabGroupIndex.MainMenu, ASubTabIndex);
                        }

                        if(AID == MB5MenuTabIndex.ErrorMsg)
                        {
                            (MB5MenuPageList[(int)AID] as MessageMenuPage).ShowUpdateOrErrorMessage();
                        }
                        else if(AID == MB5MenuTabIndex.Performance)
                        {
                            if(nDeviceCategory == DeviceCategory.Keyboard)
                            {
                                (MB5MenuPageList[(int)AID] as KeyboardPerformanceMenuPage).ForceUpdatePageUI();
                            }
                        }
                    }

                    return MB5MenuPageList[(int)AID];
                }
                else
                {
                    // Each case builds a page only if its feature flag is set; otherwise the slot
                    // stays null and null is returned. Example: Sound with only PageEQ set builds
                    // a CommonTabPage opened at the Sound group and ASubTabIndex.
                    switch (AID)
                    {
                        case MB5MenuTabIndex.Profile:
                            {
                                if (featurePageList.PageProfile && ProductInfo.SupportHybridProfileUI())
                                {
                                    MB5MenuPageList[(int)AID] = new HybridProfileMenuPage(AppSavedProfileMgr, FWSavedProfileMgr, CTAudLib, MeltazoCtrl, this, hidCtrl);
                                }
                                break;
                            }
                        case MB5MenuTabIndex.Sound:
                            {
                                if (featurePageList.PageTHXTruStudioPro || featurePageList.PageEQ ||  featurePageList.PageScout)
                                {
                                    CommonTabPage o = new CommonTabPage(MeltazoCtrl, this, CTAudLib, AppSavedProfileMgr, FWSavedProfileMgr, hidCtrl);
                                    o.SelectGroupOrSubTab(SubTabGroupIndex.Sound, ASubTabIndex);
                                    MB5MenuPageList[(int)AID] = o;
                                }
                                break;
                            }
                        case MB5MenuTabIndex.Voice:
                            {
                                if (featurePageList.PageVoiceFx || featurePageList.PageClarity)
                                {
                                    CommonTabPage o = new CommonTabPage(MeltazoCtrl, this, CTAudLib, AppSavedProfileMgr, FWSavedProfileMgr, hidCtrl);
                                    o.SelectGroupOrSubTab(SubTabGroupIndex.Voice, ASubTabIndex);
                                    MB5MenuPageList[(int)AID] = o;
                                }
                                break;
                            }
                        case MB5MenuTabIndex.Settings:
                            {
                                if (featurePageList.PageGeneral || featurePageList.PageDevice)
                                {
                                    CommonTabPage o = new CommonTabPage(MeltazoCtrl, this, CTAudLib, AppSavedProfileMgr, FWSavedProfileMgr, hidCtrl);
                                    o.SelectGroupOrSubTab(SubTabGroupIndex.Settings, ASubTabIndex);
                                    MB5MenuPageList[(int)AID] = o;
                                }
                                break;
                            }
                        case MB5MenuTabIndex.Lighting:
                            {
                                if (featurePageList.PageLighting)
                                {
                                    Util.PrintDebug("xxxxx GetMB5MenuPage(Lighting) ProfileListPanel.Visibility = " + ProfileListPanel.Visibility.ToString());
                                    // Lighting, performance and macro pages come in
                                    // device-specific kinds chosen by nDeviceCategory. Performance
                                    // and macros have no audio kind, so an audio device gets null
                                    // for those.
                                    if (nDeviceCategory == DeviceCategory.Mouse)
                                    {
                                        MB5MenuPageList[(int)AID] = new MouseLightingMenuPage(this, hidCtrl);
                                    }
                                    else if (nDeviceCategory == DeviceCategory.Keyboard)
                                    {
                                        MB5MenuPageList[(int)AID] = new KeyboardLightingMenuPage(this, hidCtrl);
                                    }
                                    else
                                    {
                                        MB5MenuPageList[(int)AID] = new LightingMenuPage(AppSavedProfileMgr, CTAudLib, MeltazoCtrl, hidCtrl, this);
                                    }
                                }
                                break;
                            }
                            
                        case MB5MenuTabIndex.ErrorMsg:
                            {
                                if (featurePageList.PageMessage)
                                {
                                    MB5MenuPageList[(int)AID] = new MessageMenuPage(this);
                                    if (ANavigateTo)
                                    {
                                            (MB5MenuPageList[(int)AID] as MessageMenuPage).ShowUpdateOrErrorMessage();
                                    }
                                }
                                break;
                            }
                        case MB5MenuTabIndex.Performance:
                            {
                                if (featurePageList.PagePerformance)
                                {
                                    if(nDeviceCategory == DeviceCategory.Mouse)
                                    {
                                        MB5MenuPageList[(int)AID] = new MousePerformanceMenuPage(this, hidCtrl);
                                    } else if(nDeviceCategory == DeviceCategory.Keyboard)
                                    {
                                        MB5MenuPageList[(int)AID] = new KeyboardPerformanceMenuPage(this, hidCtrl);
                                    }
                                }
                                break;
                            }
                        case MB5MenuTabIndex.Macros: 
                            {
                                if (featurePageList.PageMacros)
                                {
                                    if(nDeviceCategory == DeviceCategory.Mouse)
                                    {
                                        MB5MenuPageList[(int)AID] = new MacroMousePage(this, hidCtrl);
                                    }
                                    else if(nDeviceCategory == DeviceCategory.Keyboard)
                                    {
                                        MB5MenuPageList[(int)AID] = new MacroKeyboardPage(this, hidCtrl);
                                    }
                                }
                                break;
                            }
                        default:
                            break;
                    }
                    return MB5MenuPageList[(int)AID];
                }
            }
        }
        //----------------------------------------------------------

        private void DefineUIGeneration()
        {
            if (ProductInfo.ShowXFiBrand())
            {
                BSDev.ReplaceResourceString("resStrFtTHXTruStudioPro", "resStrFtSBXProStudio");
                BSDev.ReplaceResourceString("resStrTHXMasterOnOffToolTip", "resStrSBXMasterOnOffToolTip");
                BSDev.ReplaceResourceString("resStrTHXAudioSettings", "resStrSBXAudioSettings");
                BSDev.ReplaceResourceString("resStrModeTruStudio", "resStrModeProStudio");
                try
                {
                    Application.Current.Resources["resStrModeTruStudio"] = Application.Current.Resources["resStrModeProStudio"];
                }
                catch (Exception)
                {
                }
            }
            MeltazoFeaturesNameList.InitializeFeatureNameList(ProductInfo.ShowXFiBrand());

            if (ProductInfo.IsUseMB5UIBase())
            {
                if (ProductInfo.GetMeltazoProductID() == MeltazoProductID.BlasterX || ProductInfo.GetMeltazoProductID() == MeltazoProductID.Ace2C)
                {
                    try
                    {
                        Application.Current.Resources["resStrFtTHXTruStudioPro"] = Application.Current.Resources["resStrSound"];
                        Application.Current.Resources["resStrFtEAXAndEQ"] = Application.Current.Resources["resStrFtEqualizer"];
                        BSDev.ReplaceResourceString("resStrTHXMasterOnOffToolTip", "resStrAcousticEngineOnOffToolTip");
                    }
                    catch (Exception)
                    {
                    }
                }

                if (ProductInfo.IsUseUpperCaseForMenuText())
                {
                    ConvertMenuTabNameToUpper();
                }
            }
        }

        private void ConvertMenuTabNameToUpper()
        {
        }

        /// <summary>
        /// Looks through the device buttons for the keyboard and mouse short names, compared
        /// case-insensitively; with no buttons both stay false.
        /// </summary>
        private void HasKeyboardOrMouse(ref bool bHasKeyboard, ref bool bHasMouse)
        {
            bHasKeyboard = false;
            bHasMouse = false;
            if (DeviceButtonList == null)
            {
                return;
            }

            for (int i = 0; i < DeviceButtonList.Length; i++)
            {
                string strContent = (string)DeviceButtonList[i].Content;
                if (String.Equals("VANGUARD", strContent, StringComparison.OrdinalIgnoreCase))
                {
                    bHasKeyboard = true;
                }
                else if (String.Equals("SIEGE", strContent, StringComparison.OrdinalIgnoreCase))
                {
                    bHasMouse = true;
                }
            }
        }

        /// <summary>
        /// Reacts to HID plug events for the two recognized vendor and product IDs. A refresh is
        /// needed when the device reports state 1 while not yet listed, or state 0 while still
        /// listed; every other case is ignored. The refresh runs now if the window is visible, or
        /// is deferred. Example: a keyboard insertion while the list has no keyboard button
        /// triggers RefreshKeyboardMouseAudio.
        /// </summary>
        public void CBHIDDeviceChange(Int32 iDeviceState, CTHIDRpALibrary.CTHIDDEVICECHANGESTATUS_DeviceInfo AData)
        {
            Util.PrintDebug("CBHIDDeviceChange, iDeviceState = " + iDeviceState + ", AData.usProductID = " + AData.usProductID);
            bool bRefresh = false;
            bool bIsKeyboard = false;
            bool bIsMouse = false;

            // State values compared against iDeviceState.
            const Int32 Unknown = 0;
            const Int32 Inserted = 1;

            if (AData.usVendorID == 0x041E)
            {
                if (AData.usProductID == 0x3126)  // VANGUARD
                {
                    bIsKeyboard = true;
                }
                else if (AData.usProductID == 0x3127)  // SIEGE
                {
                    bIsMouse = true;
                }
            }

            if (bIsKeyboard || bIsMouse)
            {
                bool bHasKeyboard = false;
                bool bHasMouse = false;

                HasKeyboardOrMouse(ref bHasKeyboard, ref bHasMouse);
                if (bIsKeyboard)
                {
                    if ((iDeviceState == Inserted) && (!bHasKeyboard))
                    {
                        bRefresh = true;
                    }
                    else if (iDeviceState == Unknown)
                    {
                        if (bHasKeyboard)
                        {
                            bRefresh = true;
                        }
                    }
                }
                else if (bIsMouse)
                {
                    if ((iDeviceState == Inserted) && (!bHasMouse))
                    {
                        bRefresh = true;
                    }
                    else if (iDeviceState == Unknown)
                    {
                        if (bHasMouse)
                        {
                            bRefresh = true;
                        }
                    }
                }
            }

            if (bRefresh == false)
            {
                Util.PrintDebug("CBHIDDeviceChange, Not interested!!!");
                return;
            }

            Util.PrintDebug("CBHIDDeviceChange, Re-enum!!!");
            
            if ((this.WindowState == WindowState.Minimized) || (!this.IsVisible))
            {
                DelayDeviceInit = true;
                Util.PrintDebug("***** CBHIDDeviceChange, DelayDeviceInit = " + DelayDeviceInit.ToString());
            }
            else
            {
                if (bIsKeyboard || bIsMouse)
                {
                    RefreshKeyboardMouseAudio();
                }
            }
        }

        /// <summary>
        /// Rebuilds the device list and picks what to drive. A current keyboard or mouse stays if
        /// still present: its button is re-checked, or it is rebound if an init was deferred. If it
        /// is gone, the other HID device is tried, then audio, and audio that finds no endpoints
        /// falls back to keyboard, then mouse. Example: with the Keyboard category, the keyboard
        /// unplugged and a mouse present, the mouse is initialized.
        /// </summary>
        private void RefreshKeyboardMouseAudio()
        {
            Util.PrintDebug("***** RefreshKeyboardMouseAudio, nDeviceCategory = " + nDeviceCategory.ToString() + ", DelayDeviceInit = " + DelayDeviceInit.ToString());
            DeviceCategory nOriginalCategory = nDeviceCategory;

            this.InitializeDeviceList();

            bool bHasKeyboard = false;
            bool bHasMouse = false;
            HasKeyboardOrMouse(ref bHasKeyboard, ref bHasMouse);
            Util.PrintDebug("***** RefreshKeyboardMouseAudio, bHasKeyboard = " + bHasKeyboard.ToString() + ", bHasMouse = " + bHasMouse.ToString());

            bool bIsAudio = true;

            if (nOriginalCategory == DeviceCategory.Keyboard)
            {
                if (bHasKeyboard)
                {
                    bIsAudio = false;
                    if (DelayDeviceInit)
                    {
                        this.TryInitializeKeyboardMouse(false, false, DeviceCategory.Keyboard);
                        return;
                    }
                    else
                    {
                        bool bOldUpdateUI = bUpdateUI;
                        bUpdateUI = true;
                        CheckDeviceRadioButtons("VANGUARD");
                        bUpdateUI = bOldUpdateUI;
                        return;
                    }
                }
                else if (bHasMouse)
                {
                    this.TryInitializeKeyboardMouse(false, false, DeviceCategory.Mouse);
                    bIsAudio = false;
                    return;
                }
                else
                {
                    bIsAudio = true;
                }
            }
            else if (nOriginalCategory == DeviceCategory.Mouse)
            {
                if (bHasMouse)
                {
                    bIsAudio = false;
                    if (DelayDeviceInit)
                    {
                        this.TryInitializeKeyboardMouse(false, false, DeviceCategory.Mouse);
                        return;
                    }
                    else
                    {
                        bool bOldUpdateUI = bUpdateUI;
                        bUpdateUI = true;
                        CheckDeviceRadioButtons("SIEGE");
                        bUpdateUI = bOldUpdateUI;
                        return;
                    }
                }
                else if (bHasKeyboard)
                {
                    this.TryInitializeKeyboardMouse(false, false, DeviceCategory.Keyboard);
                    bIsAudio = false;
                    return;
                }
                else
                {
                    bIsAudio = true;
                }
            }
            else if (nOriginalCategory == DeviceCategory.Audio)
            {
                bIsAudio = true;
            }

            // Must be Audio before TryInitializeDevice, which returns at once for any other
            // category.
            nDeviceCategory = DeviceCategory.Audio;

            if (bIsAudio || (nDeviceCategory == DeviceCategory.Audio))
            {
                this.TryInitializeDevice(false, false);
                if ((CTAudLib.PlaybackEndpointID == "") && (CTAudLib.RecordingEndpointID == ""))
                {
                    if (bHasKeyboard)
                    {
                        this.TryInitializeKeyboardMouse(false, false, DeviceCategory.Keyboard);
                        return;
                    }
                    else if (bHasMouse)
                    {
                        this.TryInitializeKeyboardMouse(false, false, DeviceCategory.Mouse);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the one-time setup in a fixed order. Product settings and string branding come
        /// first, then the HID monitor and device list, the device control object, the audio
        /// library with its callbacks, and the encoder and feature list. ResetDeviceInfo runs after
        /// them because it needs MeltazoCtrl, CTAudLib and the page array; screen info, the
        /// callback event, the message hook and the media player window follow.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Util.PrintDebug("*****  Window_Loaded");
            MeltazoUtil.SetInternalTest();
            MeltazoUtil.SetThemeTest();
            ProductInfo.SetApplicationVariables();

            DefineUIGeneration();

            hidMonCtrl = new HIDMonitorControl(false, true);
            hidMonCtrl.SetCBFnDeviceChange(CBHIDDeviceChange);

            InitializeDeviceList();

            mainWindowPtr = new WindowInteropHelper(this).Handle;
            mainWindowSrc = HwndSource.FromHwnd(mainWindowPtr);

            this.Title = App.AppTitle;
            lblAppTitle.Content = App.AppTitle;

            ShowBackButton(false);
            // Must exist before ResetDeviceInfo runs.
            CreateMalcomCtrl();
            AudLibDeviceNotifyCallback = new AudioLibDeviceNotifyCallbackHandle(OnAudLibDeviceNotifyCallback);
            CTAudLib = new CTAudioLibrary();
            CTAudLib.RegisterDeviceNotifyCallback(AudLibDeviceNotifyCallback);

            // Master volume counts as available only when the product supports it and registration
            // succeeds.
            if (ProductInfo.SupportWindowsMasterVolumeControl() && CTAudLib.RegisterPlaybackMasterVolumeCallback(AudLibMasterVolumeCallback))
            {
                UpdateMasterVolumeControls(true);
            }
            else
            {
                UpdateMasterVolumeControls(false);
            }
			EncoderMgr = new EncoderManager();
		
			if (ProductInfo.SupportHybridProfileUI())
			{
				// Hybrid-profile products start on this feature page and use the shared feature
				// list from the application resources.
				CurrentPageID = MeltazoFeaturesID.THXTruStudioPro;
				MeltazoFtList = (System.Windows.Application.Current.Resources["MalFeatureList"] as ObjectDataProvider).Data as MeltazoFeaturesList;
				MeltazoFtList.FeaturesListType = MeltazoFeaturesListType.AllFeaturesList;
			}

			MeltazoPageList = new Page[MeltazoFeaturesList.TotalMeltazoFeaturesPage];

            // Only an ini value of 1 lets the window close; anything else makes closing hide to
            // the tray.
            CanCloseApp = (GetDoNotRunAtSystemTrayWhenCloseFromIni() == 1);

			// Starts from the no-device state; winMain_ContentRendered chooses the first device.
			ResetDeviceInfo();

            ScreenCount = System.Windows.Forms.Screen.AllScreens.Length;
            System.Windows.Forms.Screen currentScreen = System.Windows.Forms.Screen.FromHandle(mainWindowPtr);
            ScreenDeviceName = currentScreen.DeviceName;
            ScreenRect = currentScreen.Bounds;//this seems the right spot

            const bool bManualReset = false;
            const bool bInitialState = true;
            IntPtr ctObjectAttributes = IntPtr.Zero;

            string ctMalCallbackEventName = "Callback " + ProductInfo.GetAppGUID();
            // bManualReset false and bInitialState true make this a single-holder lock for
            // HandleMeltazoCallback. The name includes the app GUID, so another process using the
            // same name opens the same event.
            MalCallbackObjectHandle = CreateEvent(ctObjectAttributes, bManualReset, bInitialState, ctMalCallbackEventName);

            RegisterMainApplicationWindow(this);

            CTSingleMediaPlayerMgr.CreateCTMediaPlayerWindow(this);
            if (ProductInfo.GetMeltazoProductID() == MeltazoProductID.BlasterX || ProductInfo.GetMeltazoProductID() == MeltazoProductID.Ace2C)
            {
                CTMediaPlayerWindow p = CTSingleMediaPlayerMgr.GetCTMediaPlayerWindow();
                if (p != null)
                    p.ShowVideo = false;
            }
        }

        /// <summary>
        /// Creates the control object once, subscribes the callback that marshals to the UI thread,
        /// and publishes the object to MeltazoUtil.
        /// </summary>
        private void CreateMalcomCtrl()
        {
            if (MeltazoCtrl == null)
            {
                MeltazoCtrl = new MeltazoControl();
                Util.PrintDebug("*****  new MeltazoControl");
                MeltazoCtrl.MeltazoCallback += new MeltazoCallbackHandler(OnMeltazoCallback);

                MeltazoUtil.SetMeltazoControl(MeltazoCtrl);
            }
        }

        /// <summary>
        /// Reads the bass range and builds both profile lists under bUpdateUI. The slot list is
        /// built first because RefreshSelectedAppProfile reads its selection.
        /// </summary>
        private void InitializeControls()
        {
            bool bOldUpdateUI = bUpdateUI;
            bUpdateUI = true;

            double flDefault, flMin, flMax, flStepSize;
            uint dwAttribute;

            if (MeltazoCtrl.GetParamInfoRange(MeltazoControlID.THXBassValue, out flDefault, out flMin, out flMax, out flStepSize, out dwAttribute))
            {
                // The maximum of the bass range is stored.
                flBassMax = flMax;
            }

            InitializeFWProfileList();
            InitializeAppProfileList();
            this.RefreshSelectedAppProfile();

            bUpdateUI = bOldUpdateUI;
        }

        /// <summary>
        /// Builds the firmware slot list from the manager. Personal slots (main index 127 or 0)
        /// take their name from the HID device when it has one, and a main index of 0xffffffff gets
        /// an empty name. The last slot is hidden for hardware with a scratch slot, the active slot
        /// is selected when in range, and the list box heights follow whether any slot shows.
        /// Example: four slots with a scratch slot give three items, and an active scratch slot
        /// selects nothing.
        /// </summary>
        private void InitializeFWProfileList()
        {
            if (FWSavedProfileMgr == null)
            {
                this.gridFWProfileSelection.Visibility = System.Windows.Visibility.Collapsed;
                AdjustProfileListBoxes();
                return;
            }

            bool bUpdateOldValue = bUpdateUI;
            bUpdateUI = true;
            Util.PrintDebug("InitializeFWProfileList()");
            lbProfilesFW.SelectedIndex = -1;
            lbProfilesFW.Items.Clear();

            List<FWSavedProfileObject> mFWList = FWSavedProfileMgr.GetFWSavedProfileList();

            for (int i = 0; i < mFWList.Count; i++)
            {
                Util.PrintDebug("*** InitializeFWProfileList(), i = " + i.ToString());
                MeltazoUtil.ProfileInfo pI = new MeltazoUtil.ProfileInfo();
                pI.ProfileName = FWSavedProfileMgr.GetProfileNameByEnumIndex(i);

                string strAvtFilename = FWSavedProfileMgr.GetProfileAvatarByEnumIndex(i).ToString();
                if ((strAvtFilename != null) && (strAvtFilename != ""))
                {
                    pI.AvtImage.Source = BitmapFrame.Create(new Uri(strAvtFilename), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                }
                else
                {
                    pI.AvtImage.Source = MeltazoUtil.GetResourceImageBrush("ImageAvatarBkgnd");
                }

                MeltazoUtil.GetDetailProfileInfo(CTAudLib.HardwareID, pI.ProfileName, ref pI);
                pI.IsFactoryPreset = mFWList[i].IsFactoryDefault;
                pI.ProfileIndex = (int)mFWList[i].ProfileIndex;
                pI.InstallButtonVisibility = Visibility.Collapsed;
                pI.DeleteButtonVisibility = Visibility.Collapsed;
                if ((mFWList[i].MainIndex == 127) || (mFWList[i].MainIndex == 0)) //Personal
                {
                    string ProfileName = "";
                    if (hidCtrl != null)
                    {
                        if (hidCtrl.GetCreativeAudioSlotProfileName((uint)pI.ProfileIndex, ref ProfileName))
                        {
                            if (!String.IsNullOrEmpty(ProfileName))
                            {
                                pI.ProfileName = ProfileName;
                            }
                        }
                    }
                }
                else if (mFWList[i].MainIndex == 0xffffffff)
                {
                    pI.ProfileName = "";
                }


                if ((i == mFWList.Count - 1) && (ProductInfo.HasScratchSlotInFWProfile(CTAudLib.HardwareID)))//Do not display scratch slot in UI
                {
                    continue;
                }

                lbProfilesFW.Items.Add(pI);
            }

            int nSelIndex = FWSavedProfileMgr.GetEnumIndexOfCurrentActiveProfile();
            if ((nSelIndex >= 0) && (nSelIndex < lbProfilesFW.Items.Count))
            {
                lbProfilesFW.SelectedIndex = nSelIndex;
                this.strCurrentProfileDisplayName = FWSavedProfileMgr.GetProfileNameByEnumIndex(nSelIndex);
            }



            this.gridFWProfileSelection.Visibility = (lbProfilesFW.Items.Count > 0) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            AdjustProfileListBoxes();
            
            this.RefreshSelectedAppProfile();

            bUpdateUI = bUpdateOldValue;
        }

        /// <summary>
        /// Builds the app profile list. Standard profiles are factory presets without a delete
        /// button, prioritized user-saved ones can be deleted, and other types can't. ProfileIndex
        /// holds the list position, and the grid hides when the list is empty.
        /// </summary>
        private void InitializeAppProfileList()
        {
            if (AppSavedProfileMgr == null)
            {
                this.gridProfileSelection.Visibility = System.Windows.Visibility.Collapsed;
                return;
            }

            bool bUpdateOldValue = bUpdateUI;
            bUpdateUI = true;
            Util.PrintDebug("InitializeAppProfileList()");
            lbProfiles1.SelectedIndex = -1;
            lbProfiles1.Items.Clear();


            List<MeltazoAppSavedProfileInfo> mAppList = AppSavedProfileMgr.GetProfileList();
            for (int i = 0; i < mAppList.Count; i++)
            {
                string strAvtFilename = mAppList[i].AvatarFileName;
                MeltazoUtil.ProfileInfo pI = new MeltazoUtil.ProfileInfo();

                if ((strAvtFilename != null) && (strAvtFilename != ""))
                {
                    pI.AvtImage.Source = BitmapFrame.Create(new Uri(strAvtFilename), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                    MeltazoUtil.GetDetailProfileInfo(CTAudLib.HardwareID, mAppList[i].DisplayName, ref pI);
                }
                else
                {
                    pI.AvtImage.Source = MeltazoUtil.GetResourceImageBrush("customEnable");
                    MeltazoUtil.GetDetailProfileInfo(CTAudLib.HardwareID, mAppList[i].DisplayName, ref pI);
                }

                if (mAppList[i].ProfileType == MeltazoAppSavedProfileType.ProfileTypeStandard)
                {
                    pI.IsFactoryPreset = true;
                    pI.DeleteButtonVisibility = Visibility.Collapsed;
                }
                else if (mAppList[i].ProfileType == MeltazoAppSavedProfileType.ProfileTypePrioritizedUserSaved)
                {
                    pI.IsFactoryPreset = false;
                    pI.DeleteButtonVisibility = Visibility.Visible;
                }
                else 
                {
                    pI.IsFactoryPreset = false;
                    pI.DeleteButtonVisibility = Visibility.Collapsed;
                }
                pI.ProfileIndex = i;

                lbProfiles1.Items.Add(pI);
            }

            this.gridProfileSelection.Visibility = (lbProfiles1.Items.Count > 0) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

            bUpdateUI = bUpdateOldValue;
        }

        /// <summary>
        /// Drops the button references; InitializeDeviceList removes the buttons themselves when it
        /// clears the panel's children.
        /// </summary>
        private void ClearDeviceRadionButtons()
        {
            if (DeviceButtonList != null)
            {
                for (int i = DeviceButtonList.Length - 1; i >= 0; i--)
                {
                    DeviceButtonList[i] = null;
                }
                DeviceButtonList = null;
            }
            Util.PrintDebug("xxxxx ClearDeviceRadionButtons()");
        }

        /// <summary>
        /// Checks the button whose short name or display name equals the given name, ignoring case,
        /// and unchecks the rest. The match's short name is saved to the registry, where
        /// winMain_ContentRendered reads it at the next start, and bUpdateUI keeps the Checked
        /// handler from re-initializing.
        /// </summary>
        private void CheckDeviceRadioButtons(string AStrAdapterName)
        {
            bool bOldUpdateUI = bUpdateUI;
            bUpdateUI = true;
            
            for (int i = 0; i < DeviceButtonList.Length; i++)
            {
                if (String.Equals(AStrAdapterName, DeviceButtonList[i].Content.ToString(), StringComparison.OrdinalIgnoreCase) ||
                    String.Equals(AStrAdapterName, DeviceButtonList[i].Tag.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    DeviceButtonList[i].IsChecked = true;
                    MeltazoUtil.SetCurrentUserRegistryKey("", "DeviceShortName", DeviceButtonList[i].Content.ToString());
                }
                else
                {
                    DeviceButtonList[i].IsChecked = false;
                }
            }
            bUpdateUI = bOldUpdateUI;
        }

        /// <summary>
        /// Width is the larger of dbMinLength and the text measured in Segoe UI SemiBold at the
        /// button's font size. Example: a minimum of 100 with text measuring 132 gives 132, and
        /// text measuring 80 gives 100.
        /// </summary>
        public static void FitAutoRadioButtonWidth(ref RadioButton AButton, double dbMinLength)
        {
            double nLength = dbMinLength;
            TextBlock TmpTb = new TextBlock();
            TmpTb.TextWrapping = TextWrapping.NoWrap;
            TmpTb.FontFamily = new FontFamily("Segoe UI");
            TmpTb.FontWeight = FontWeights.SemiBold;
            TmpTb.FontSize = AButton.FontSize;
            TmpTb.Text = AButton.Content.ToString();
            TmpTb.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
            Size textRect = TmpTb.DesiredSize;
            if (textRect.Width > nLength)
            {
                nLength = (double)TmpTb.DesiredSize.Width;
            }
            AButton.Width = nLength;
        }

        /// <summary>
        /// Rebuilds one radio button per supported device, with the short name as content and the
        /// display name as tag, and checks the current device. It runs under bUpdateUI so that
        /// checking doesn't start a device switch. With no devices, the list stays null and the
        /// controls are disabled.
        /// </summary>
        private void InitializeDeviceList()
        {
            Util.PrintDebug("xxxxx InitializeDeviceList()");
            ClearDeviceRadionButtons();
            stackpanelDeviceButtons.Children.Clear();
            btnSideMenu.Visibility = Visibility.Visible;
            Ace2cMaingrid.Visibility = Visibility.Visible;

            bool bOldUpdateUI = bUpdateUI;
            bUpdateUI = true;

            List<StDeviceInfo> devices = new List<StDeviceInfo>();
            bool hasKeyboard = false;
            bool hasMouse = false;
            if (MeltazoUtil.GetSupportedDeviceList(devices, true, ref hasKeyboard, ref hasMouse))
            {
                StDeviceInfo currentDevice = MeltazoUtil.GetCurrentDevice();
                DeviceButtonList = new RadioButton[devices.Count];

                for (int i = 0; i < devices.Count; i++)
                {
                    RadioButton button = new RadioButton();
                    button.Style = MeltazoUtil.GetResourceStyle("MainWindowMenuRadioButtonStyle4");
                    button.Content = devices[i].ShortName;
                    button.Tag = devices[i].DisplayName;
                    button.ToolTip = devices[i].DisplayName;
                    button.Checked += new RoutedEventHandler(btnDeviceButtonGroup_Checked);
                    button.HorizontalAlignment = HorizontalAlignment.Left;
                    button.VerticalAlignment = VerticalAlignment.Center;
                    button.Width = Double.NaN;
                    button.Height = 48;
                    button.Margin = new Thickness(0, -1, 30, 0);

                    stackpanelDeviceButtons.Children.Add(button);

                    DeviceButtonList[i] = button;

                    if (currentDevice.DeviceID == devices[i].DeviceID)
                    {
                        button.IsChecked = true;
                    }
                }
            }

            if (devices.Count == 0)
            {
                EnableAllCtrls(false);
            }

            bUpdateUI = bOldUpdateUI;
        }


        /// <summary>
        /// Releases resources in order: system events, analytics, the last-used time, the media
        /// player window, the encoder callback, the HID objects and the audio library. Device
        /// control, released only if held, and the endpoints come last.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            SystemEvents.PowerModeChanged -= new PowerModeChangedEventHandler(this.SystemEvents_PowerModeChanged);
            SystemEvents.DisplaySettingsChanged -= new EventHandler(this.SystemEvents_DisplaySettingsChanged);
          try
          {
            CTGA.StopTracking();
          }
          catch
          {
          }

            // Update last run time
            MeltazoUtil.SetCurrentUserRegistryKey("", "LastUsed", DateTime.Now.ToBinary());

            CTSingleMediaPlayerMgr.CloseCTMediaPlayerWindow();

            if (EncoderMgr != null)
            {
                EncoderMgr.UnregisterEncoderChangeCallback();
            }


            if (hidCtrl != null)
            {
                hidCtrl.Uninitialize();
                hidCtrl = null;
            }

            if (hidMonCtrl != null)
            {
                hidMonCtrl.Uninitialize();
                hidMonCtrl = null;
            }

            if (CTAudLib != null)
            {
                CTAudLib.ShutDown();
                CTAudLib = null;
            }

            if (MeltazoCtrl != null)
            {
                if (MeltazoCtrl.GetDeviceControlPermitted())
                {
                    MeltazoCtrl.SetDeviceControlPermissionState(false);
                }

                MeltazoCtrl.ClearAllEndpoints();
            }

        }

        /// <summary>
        /// Unless closing is allowed, stops page work, media and the speaker test, hides the window
        /// and cancels the close. If anything throws before e.Cancel is set, the close goes ahead.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!CanCloseApp)
            {
                try
                {
                    this.StopCurrentPageActivities();

                    CTSingleMediaPlayerMgr.StopAllCTMediaPlayers();
                    if (ctSpeakers != null)
                    {
                        ctSpeakers.CurrentSpkIndex = 0;
                        ctSpeakers.StopSpeakersTest();
                    }
                    
                    this.Hide();
                    e.Cancel = true;
                }
                catch
                { }
            }
        }

        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// With more than one screen, notes whether the window moved onto another display device;
        /// SystemEvents_DisplaySettingsChanged reads the flag.
        /// </summary>
        private void Window_LocationChanged(object sender, EventArgs e)
        {
            if (ScreenCount > 1)
            {
                IntPtr hwnd = new WindowInteropHelper(this).Handle;
                System.Windows.Forms.Screen currentScreen = System.Windows.Forms.Screen.FromHandle(hwnd);
                string strDeviceName = currentScreen.DeviceName;
                if (strDeviceName != ScreenDeviceName)
                {
                    ScreenDeviceChanged = true;
                    ScreenDeviceName = strDeviceName;
                    ScreenWorkingAreaRect = currentScreen.WorkingArea;
                }
                else
                {
                    ScreenDeviceChanged = false;
                }
            }
        }

        /// <summary>
        /// Returning to the Normal state runs the deferred work in WindowResumed.
        /// </summary>
        private void OnWindowStateChanged(object sender, EventArgs e)
        {
            Util.PrintDebug("***** OnWindowStateChanged, DelayDeviceInit = " + DelayDeviceInit.ToString());
            if (this.WindowState == WindowState.Normal)
            {
                WindowResumed();
            }
        }
        
        /// <summary>
        /// Shrinks an active media player's window, runs any deferred device init and gives the
        /// keyboard page its focus back.
        /// </summary>
        public void WindowResumed()
        {
            Util.PrintDebug("***** WindowResumed, DelayDeviceInit = " + DelayDeviceInit.ToString());
            CTMediaPlayerWindow ctPlayer = CTSingleMediaPlayerMgr.GetCTMediaPlayerWindow();
            if (ctPlayer != null)
            {
                if (ctPlayer.IsPlayerActive)
                {
                    ctPlayer.SetWindowSizeToZero(true);
                }
            }

            if (DelayDeviceInit)
            {
                RefreshKeyboardMouseAudio();
            }

            ReFocusKeyboardPage();
        }

        /// <summary>
        /// Chooses the first device after the window is drawn. The keyboard or mouse saved as last
        /// used wins if present; otherwise audio is tried and, when it binds no endpoint, the
        /// keyboard and then the mouse. Then the automatic software-update check runs once, and
        /// firmware checks are allowed from then on.
        /// </summary>
        private void winMain_ContentRendered(object sender, EventArgs e)
        {
            Util.PrintDebug("***** winMain_ContentRendered");
            string strRegDeviceShortname = MeltazoUtil.GetCurrentUserRegistryKey("", "DeviceShortName");
            bool bHasKeyboard = false;
            bool bHasMouse = false;

            bool bIsAudio = true;
            HasKeyboardOrMouse(ref bHasKeyboard, ref bHasMouse);
            if (bHasKeyboard && String.Equals("VANGUARD", strRegDeviceShortname, StringComparison.OrdinalIgnoreCase))
            {
                TryInitializeKeyboardMouse(true, false, DeviceCategory.Keyboard);
                bIsAudio = false;
            }
            else if (bHasMouse && String.Equals("SIEGE", strRegDeviceShortname, StringComparison.OrdinalIgnoreCase))
            {
                TryInitializeKeyboardMouse(true, false, DeviceCategory.Mouse);
                bIsAudio = false;
            }

            if (bIsAudio || (nDeviceCategory == DeviceCategory.Audio))
            {
                this.TryInitializeDevice(true, false);
                // bNoDevice ends up true when an endpoint was bound, so the keyboard/mouse
                // fallback runs only while it stays false.
                bool bNoDevice = false;
                if (this.CTAudLib != null)
                {
                    if ((!String.IsNullOrEmpty(CTAudLib.PlaybackEndpointID)) || (!String.IsNullOrEmpty(CTAudLib.RecordingEndpointID)))
                    {
                        bNoDevice = true;
                    }
                }

                if (!bNoDevice)
                {
                    if (bHasKeyboard)
                    {
                        this.TryInitializeKeyboardMouse(true, false, DeviceCategory.Keyboard);
                    }
                    else if (bHasMouse)
                    {
                        this.TryInitializeKeyboardMouse(true, false, DeviceCategory.Mouse);
                    }
                }
            }

            if (!AppUpdateManager.UpdatingInProgress)
            {
                AppUpdateManager.SetSoftwareSubID("");
                AppUpdateManager.AutoCheckApplicationUpdate();
            }
            bFirstCheckSoftwareUpdateDone = true;
        }

        private string GetSoftwareSubIDfrmDevShortname(string strDevShorname)
        {
            switch (strDevShorname)
            {
                case "IROAR GO":
                    return "IROARGO";
                case "KRATOS S5":
                    return "KRATOSS5";
                case "KATANA":
                    return "KATANA";
                case "VANGUARD":
                case "SIEGE":
                    return "VANGUARD_SIEGE";
            }

            return "";
        }

        /// <summary>
        /// Each activation runs the gated firmware check and gives the keyboard lighting page its
        /// focus back.
        /// </summary>
        private void winMain_Activated(object sender, EventArgs e)
        {
            Util.PrintDebug("***** winMain_Activated");
            this.CheckFWUpdate();
            this.ReFocusKeyboardPage();
        }

        /// <summary>
        /// Only the keyboard lighting page needs its focus back, and only while its tab is checked.
        /// </summary>
        private void ReFocusKeyboardPage()
        {
            if (nDeviceCategory == DeviceCategory.Keyboard)
            {
                if ((btnTabLighting.IsChecked == true))
                {
                    KeyboardLightingMenuPage lightingPage = MB5MenuPageList[(int)MB5MenuTabIndex.Lighting] as KeyboardLightingMenuPage;
                    if (lightingPage != null)
                    {
                        lightingPage.FocusPage();
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Runs only for products with software update, after the first render or when forced, and
        /// not during an app update. Each firmware ID in FWUpdateList is tried in turn.
        /// </summary>
        private void CheckFWUpdate(bool bMustCheck = false)
        {
            if(ProductInfo.IsSupportSoftwareUpdate()) {
                if (bMustCheck || bFirstCheckSoftwareUpdateDone)
                {
                    if (!AppUpdateManager.UpdatingInProgress)
                    {
                        foreach (string fName in FWUpdateList)
                        {
                           TryAutoUpdateFirmware(fName, bMustCheck);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks one firmware ID. It stops when no control object exists or a firmware update is
        /// running and, unless forced, when the schedule says not now. The device name and serial
        /// number are passed on only when the current version could be read.
        /// </summary>
        private void TryAutoUpdateFirmware(string AFWID, bool bMustCheck)
        {
            if (MeltazoCtrl == null)
            {
                return;
            }

            if (FWUpdateManager.UpdatingInProgress)
            {
                return;
            }

            string strCurrentFirmWareVersion = "0.0.0";
            string strDeviceName = "";
            string strSerialNumber = "";

            string strFirmwareID = AFWID;
            FWUpdateManager.SetFirmwareID(strFirmwareID);
            if (!bMustCheck && !FWUpdateManager.IsAutoCheckFirmwareUpdateNow())
            {
                return;
            }

            if (MeltazoUtil.GetFirmwareVersion(MeltazoCtrl, strFirmwareID, ref strCurrentFirmWareVersion, ref strDeviceName, ref strSerialNumber))
            {
                FWUpdateManager.SetDeviceName(strDeviceName);
                FWUpdateManager.SetSerialNumer(strSerialNumber);
                FWUpdateManager.CheckFirmwareUpdate(strCurrentFirmWareVersion, false);
            }
        }

        /// <summary>
        /// The title shifts right by the button's width when the back button shows.
        /// </summary>
        public void ShowBackButton(bool bShow)
        {
            if (bShow)
            {
                btnBack.Visibility = Visibility.Visible;
                this.lblAppTitle.Margin = new Thickness(btnBack.Width, 0, 0, 0);
            }
            else
            {
                btnBack.Visibility = Visibility.Collapsed;
                this.lblAppTitle.Margin = new Thickness(15, 0, 0, 0);
            }
        }

        /// <summary>
        /// Calls the Profile tab handler directly. That handler returns early while bUpdateUI is
        /// set and goes to the error page when there are no devices.
        /// </summary>
        public void ShowHomePage()
        {
            btnTabProfileV2_Checked(null, null);
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            this.ShowHomePage();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Acts only while the maximize button is visible.
        /// </summary>
        private void btnMaximize_Checked(object sender, RoutedEventArgs e)
        {
            if (btnMaximize.Visibility == Visibility.Visible)
            {
                this.WindowState = (btnMaximize.IsChecked == true) ? WindowState.Maximized : WindowState.Normal;
            }
        }

        private void btnMinimize_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Only single clicks start a drag, so a double click in the title bar doesn't.
        /// </summary>
        private void gridTitle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount <= 1)
            {
                DragWindow(sender, e);
            }
        }

        private void DragWindow(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>
        /// Handles a device choice made by the user; programmatic checks are ignored. The keyboard
        /// and mouse short names start HID setup. Any other button makes the audio library use the
        /// adapter named in its tag, then reinitializes audio.
        /// </summary>
        private void btnDeviceButtonGroup_Checked(object sender, RoutedEventArgs e)
        {
            if (bUpdateUI)
            {
                Util.PrintDebug("btnDeviceButtonGroup_Checked, bUpdateUI, return");
                return;
            }
            Util.PrintDebug("btnDeviceButtonGroup_Checked");
            Cursor c = Cursor;
            Mouse.OverrideCursor = Cursors.Wait;

            string strContent = (string)(sender as RadioButton).Content;
            if (String.Equals("VANGUARD", strContent, StringComparison.OrdinalIgnoreCase))
            {
                this.TryInitializeKeyboardMouse(false, false, DeviceCategory.Keyboard);
            }
            else if (String.Equals("SIEGE", strContent, StringComparison.OrdinalIgnoreCase))
            {
                this.TryInitializeKeyboardMouse(false, false, DeviceCategory.Mouse);
            }
            else
            {
                nDeviceCategory = DeviceCategory.Audio;
                strContent = (string)(sender as RadioButton).Tag;
                MeltazoLegacy.CSCTSetAudioAdapter(strContent, App.AppID);

                this.TryInitializeDevice(ProductInfo.SupportDualEndpoint(), false);
            }

            Mouse.OverrideCursor = c;
        }

        /// <summary>
        /// Toggles the side bar, resizes the error banner with the same widths as the constructor,
        /// re-wraps every cached page and saves the choice.
        /// </summary>
        private void btnSideMenu_Click(object sender, RoutedEventArgs e)
        {
            if (ShowSideMenu == false)
            {
                SideBarExtended.Visibility = System.Windows.Visibility.Visible;
                ShowSideMenu = true;
            }
            else
            {
                SideBarExtended.Visibility = System.Windows.Visibility.Collapsed;
                ShowSideMenu = false;
            }

            gridNoDeviceErrorMsg.Width = SideBarExtended.Visibility == Visibility.Visible ? 382 : 262;
            for (int i = 0; i < MB5MenuPageList.Length; i++)
            {
                if (MB5MenuPageList[i] != null)
                {
                    (MB5MenuPageList[i] as MeltazoPage).AdjustWrapPanel();
                }
            }
            MeltazoUtil.SetCurrentUserRegistryKey("", RegKeyShowSideMenu, ShowSideMenu ? "1" : "0");
        }

        /// <summary>
        /// One-shot save after a profile change left nothing selected.
        /// </summary>
        private void AutoSaveProfileTimer_Tick(object sender, EventArgs e)
        {
            this.AutoSaveProfileTimer.Stop();
            Util.PrintDebug("***** AutoSaveProfileTimer End");
            this.SaveProfileIfNotSelected();
        }

        /// <summary>
        /// On the Profile tab, saves the current settings as the personal profile when nothing is
        /// selected: in both lists when slots exist, else in the app list. With firmware slots, the
        /// scratch slot is selected, named "Personal" on the device and filled; without them the
        /// app manager saves to index 0.
        /// </summary>
        private void SaveProfileIfNotSelected()
        {
            bool bSaveToNeutral = false;

            if (this.bSaveProfileImmediately)
            {
                if (lbProfilesFW.Items.Count > 0)
                {
                    if ((lbProfilesFW.SelectedIndex < 0) && (lbProfiles1.SelectedIndex < 0))
                    {
                        bSaveToNeutral = true;
                    }
                }
                else
                {
                    if (lbProfiles1.SelectedIndex < 0)
                    {
                        bSaveToNeutral = true;
                    }
                }
            }

            if (bSaveToNeutral)
            {
                bool bUpdateOldValue = bUpdateUI;
                bUpdateUI = true;

                if (AppSavedProfileMgr != null)
                {
                    if (FWSavedProfileMgr != null)
                    {
                        uint nScratchSlotIndex = FWSavedProfileMgr.GetScratchSlotProfileIndex();
                        FWSavedProfileMgr.SelectFWSavedProfileByProfileIndex(nScratchSlotIndex);
                        FWSavedProfileMgr.ResetCurrentFWSavedProfileName(false);
                        this.hidCtrl.SetCreativeAudioSlotProfileName(nScratchSlotIndex, "Personal");
                        this.AppSavedProfileMgr.SaveAsPersonalProfile(nScratchSlotIndex, false);
                        this.FWSavedProfileMgr.UpdateFWSavedProfileInfo((int)nScratchSlotIndex, false, false);
                    }
                    else
                    {
                        this.AppSavedProfileMgr.SaveAsPersonalProfile(0, false);
                    }
                }

                bUpdateUI = bUpdateOldValue;
            }
        }

        public void SelectMenuTab(MB5MenuTabIndex AIndex)
        {
            SelectMenuTabPage(AIndex, 0);
        }

        /// <summary>
        /// Maps a sub-tab group to its tab; other groups leave the 999 sentinel and nothing
        /// happens.
        /// </summary>
        public void SelectCommonTab(SubTabGroupIndex AGroupIndex, uint ASubTabIndex)
        {
            MB5MenuTabIndex nTabPage = (MB5MenuTabIndex)999;

            switch (AGroupIndex)
            {
                case SubTabGroupIndex.Sound:
                    nTabPage = MB5MenuTabIndex.Sound;
                    break;
                case SubTabGroupIndex.Voice:
                    nTabPage = MB5MenuTabIndex.Voice;
                    break;
                case SubTabGroupIndex.Settings:
                    nTabPage = MB5MenuTabIndex.Settings;
                    break;
            }

            if (nTabPage != (MB5MenuTabIndex)999)
            {
                SelectMenuTabPage(nTabPage, ASubTabIndex);
            }
        }
 
        public FEATURE_PAGE_LIST GetFeaturePageList()
        {
            return featurePageList;
        }

        /// <summary>
        /// Reloads the scout hotkey and, if the profile page is built, tells it that the scout
        /// control changed.
        /// </summary>
        public void RefreshHotkeyInfoRequestedByDll()
        {
            this.InitializeHotkeyInfo();
            HybridProfileMenuPage profilePage = MB5MenuPageList[(int)MB5MenuTabIndex.Profile] as HybridProfileMenuPage;

            if (profilePage != null)
            {
                MeltazoControlID AID = MeltazoControlID.ScoutModeOnOff;
                MeltazoGroupID groupID = (MeltazoGroupID)(((int)AID) / 100);
                profilePage.UpdateFeature(groupID, AID, true);
            }
        }

        /// <summary>
        /// Loads the hotkey list for the current endpoints and copies its scout entry. Without one,
        /// a disabled entry with no keys, bound to the playback endpoint, is used.
        /// </summary>
        public void InitializeHotkeyInfo()
        {
            // Create scout mode
            if (hkeyInfoScout != null)
            {
                hkeyInfoScout = null;
            }

            List<HotKeyInfo> hkInfoList = new List<HotKeyInfo>();
            int[] DLLErrorReturnedByEP = null;
            HotKeyMgr.GetHotKeyList(this.MeltazoCtrl.GetCurrentPlaybackEndpointID(),this.MeltazoCtrl.GetCurrentRecordingEndpointID(), hkInfoList, ref DLLErrorReturnedByEP);

            int nIndex = GetHotKeyListIndex(HotKeyTask.ScoutModeOn, hkInfoList);
            if (nIndex >= 0)
            {
                hkeyInfoScout = new HotKeyInfo();
                hkeyInfoScout.TaskID = hkInfoList[nIndex].TaskID;
                hkeyInfoScout.IsEnabled = hkInfoList[nIndex].IsEnabled;
                hkeyInfoScout.ModifierKey = hkInfoList[nIndex].ModifierKey;
                hkeyInfoScout.VirtualKey = hkInfoList[nIndex].VirtualKey;
                hkeyInfoScout.IsRegistered = hkInfoList[nIndex].IsRegistered;
                hkeyInfoScout.EndpointID = hkInfoList[nIndex].EndpointID;
            }
            else
            {
                hkeyInfoScout = new HotKeyInfo();
                hkeyInfoScout.TaskID = HotKeyTask.ScoutModeOn;
                hkeyInfoScout.IsEnabled = false;
                hkeyInfoScout.ModifierKey = 0x0;
                hkeyInfoScout.VirtualKey = 0x0;
                hkeyInfoScout.IsRegistered = 0x0;
                hkeyInfoScout.EndpointID = this.MeltazoCtrl.GetCurrentPlaybackEndpointID();
            }
        }

        // return -1(not found), otherwise >=0
        private int GetHotKeyListIndex(HotKeyTask ATaskID, List<HotKeyInfo> AList)
        {
            for (int i = 0; i < AList.Count; i++)
            {
                if (AList[i].TaskID == ATaskID)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// With both a modifier and a key, registers the scout hotkey and returns true only when
        /// every entry reports S_OK or S_FALSE. With either key zero, it unbinds all hotkeys for
        /// the endpoint and returns false. Any false result reloads hkeyInfoScout from the store;
        /// for example, a modifier with no key unbinds and reloads.
        /// </summary>
        public bool UpdateHotKeyObject()
        {
            bool isRegistered = false;
            if (hkeyInfoScout == null)
            {
                return isRegistered;
            }

            List<HotKeyInfo> hkInfoList = new List<HotKeyInfo>();
            if ((hkeyInfoScout.ModifierKey != 0x0) && (hkeyInfoScout.VirtualKey != 0x0))
            {
                HotKeyInfo hkInfo = new HotKeyInfo();
                hkInfo.EndpointID = hkeyInfoScout.EndpointID;
                hkInfo.IsEnabled = hkeyInfoScout.IsEnabled;
                hkInfo.ModifierKey = hkeyInfoScout.ModifierKey;
                hkInfo.VirtualKey = hkeyInfoScout.VirtualKey;
                hkInfo.TaskID = hkeyInfoScout.TaskID;
                hkInfoList.Add(hkInfo);

                if (HotKeyMgr.SetHotKeyList(hkeyInfoScout.EndpointID, hkInfoList))
                {
                    int nInvalidHotkey = 0;
                    string strInvalidHKeys = "";
                    for (int i = 0; i < hkInfoList.Count; i++)
                    {
                        if ((((ulong)(hkInfoList[i].IsRegistered) != MalConst.S_OK)) &&
                           ((ulong)(hkInfoList[i].IsRegistered) != MalConst.S_FALSE))
                        {
                            nInvalidHotkey++;
                            strInvalidHKeys += (hkInfoList[i].KeySequence + ", ");
                        }
                    }
                    if (nInvalidHotkey == 0)
                    {
                        isRegistered = true;
                    }
                }
            }
            else
            {
                HotKeyMgr.UnbindAllHotKey(hkeyInfoScout.EndpointID);
                isRegistered = false;
            }
            if (!isRegistered)
            {
                // reinitialize
                InitializeHotkeyInfo();
            }
            return isRegistered;
        }

        public HotKeyInfo GetHotkeyInfoScout()
        {
            return hkeyInfoScout;
        }

        /// <summary>
        /// Clears the keys but keeps the object, and unbinds all hotkeys on both current endpoints.
        /// </summary>
        public void ResetHotKeyInfo()
        {
            // Only reset clear mapped list
            if (hkeyInfoScout != null)
            {
                hkeyInfoScout.IsEnabled = false;
                hkeyInfoScout.ModifierKey = 0x0;
                hkeyInfoScout.VirtualKey = 0x0;
            }

            HotKeyMgr.UnbindAllHotKey(this.CTAudLib.PlaybackEndpointID);
            HotKeyMgr.UnbindAllHotKey(this.CTAudLib.RecordingEndpointID);
        }

        /// <summary>
        /// Without device buttons, the error page replaces the profile page. After the switch, if
        /// nothing is selected on the profile tab, the current settings are saved as personal.
        /// </summary>
        private void btnTabProfileV2_Checked(object sender, RoutedEventArgs e)
        {
            if (bUpdateUI) return;
			if ((DeviceButtonList == null) || (DeviceButtonList.Length == 0))
			{
				SelectMenuTabPage(MB5MenuTabIndex.ErrorMsg);
				return;
			}

            SelectMenuTabPage(MB5MenuTabIndex.Profile);
            this.SaveProfileIfNotSelected();

            Util.PrintDebug("xxxxx btnTabProfileV2_Checked ProfileListPanel.Visibility = " + ProfileListPanel.Visibility.ToString());
        }

        private void btnTabSBXV2_Checked(object sender, RoutedEventArgs e)
        {
            if (bUpdateUI) return;
            SelectMenuTabPage(MB5MenuTabIndex.Sound);
        }

        private void btnTabVoiceV2_Checked(object sender, RoutedEventArgs e)
        {
            if (bUpdateUI) return;
            SelectMenuTabPage(MB5MenuTabIndex.Voice);
        }
		private void btnTabMacrosV2_Checked(object sender, RoutedEventArgs e)
		{
			if (bUpdateUI) return;
			SelectMenuTabPage(MB5MenuTabIndex.Macros);
		}

        private void btnTabSettingV2_Checked(object sender, RoutedEventArgs e)
        {
            if (bUpdateUI) return;
            Util.PrintDebug("xxxxx btnTabSettingV2_Checked ProfileListPanel.Visibility = " + ProfileListPanel.Visibility.ToString());
            SelectMenuTabPage(MB5MenuTabIndex.Settings);
        }

        /// <summary>
        /// User changes are handled later at Render priority through FWProfileSelected;
        /// programmatic changes return here.
        /// </summary>
        private void lbProfilesFW_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            Util.PrintDebug("lbProfilesFW_SelectionChanged, bUpdateUI = " + bUpdateUI.ToString() + ", lbProfilesFW.SelectedIndex = " + lbProfilesFW.SelectedIndex.ToString());

            if (bUpdateUI) return;

            Dispatcher.BeginInvoke(DispatcherPriority.Render, new RoutedEventHandler(FWProfileSelected), sender, e);
        }

        /// <summary>
        /// Selects the chosen slot with bSaveProfileImmediately off, so no status callback raised
        /// during the selection starts an auto-save. The timer is then stopped and the flag
        /// restored.
        /// </summary>
        private void FWProfileSelected(object sender, RoutedEventArgs e)
        {
            Util.PrintDebug("FWProfileSelected, bUpdateUI = " + bUpdateUI.ToString());
            bool bOldValue = this.bSaveProfileImmediately;
            this.bSaveProfileImmediately = false;

            if (FWSavedProfileMgr != null)
            {
                Cursor c = Cursor;
                Mouse.OverrideCursor = Cursors.Wait;

                int nSlotIndex = lbProfilesFW.SelectedIndex;
                FWSavedProfileMgr.SelectFWSavedProfile(nSlotIndex);

                Mouse.OverrideCursor = c;
            }

            this.AutoSaveProfileTimer.Stop();
            this.bSaveProfileImmediately = bOldValue;
        }

        /// <summary>
        /// Scrolls to the selection and shows the install button only on the selected item, even
        /// during programmatic updates; only user changes reach ProfileSelected.
        /// </summary>
        private void lbProfiles_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            Util.PrintDebug("lbProfiles_SelectionChanged, bUpdateUI = " + bUpdateUI.ToString() + ", lbProfiles1.SelectedIndex = " + lbProfiles1.SelectedIndex.ToString());

            int nIndex = lbProfiles1.SelectedIndex;//Save for _IsEnabledChanged(), because _IsEnabledChanged() executed when Click ResetDeviceInfo();
            if ((nIndex >= 0) && (nIndex < lbProfiles1.Items.Count))
            {
                lbProfiles1.ScrollIntoView(lbProfiles1.Items[nIndex]);
            }

            if (FWSavedProfileMgr != null)
            {
                for (int i = 0; i < lbProfiles1.Items.Count; i++)
                {
                    MeltazoUtil.ProfileInfo j = (lbProfiles1.Items.GetItemAt(i) as MeltazoUtil.ProfileInfo);
                    j.InstallButtonVisibility = (i == nIndex) ? Visibility.Visible : Visibility.Collapsed;
                }
            }

            if (bUpdateUI) return;

            Dispatcher.BeginInvoke(DispatcherPriority.Render, new RoutedEventHandler(ProfileSelected), sender, e);
        }

        /// <summary>
        /// Applies the app profile the user picked. With firmware slots, it either loads the
        /// profile into the scratch slot (for one hardware ID) or saves it into the active slot and
        /// reselects that slot. Without slots, it saves a custom outgoing profile as personal and
        /// then sets the new index. Manager indices are the list index plus one.
        /// </summary>
        private void ProfileSelected(object sender, RoutedEventArgs e)
        {
            Util.PrintDebug("ProfileSelected, bUpdateUI = " + bUpdateUI.ToString());

            if (FWSavedProfileMgr != null)
            {
                Cursor c = Cursor;
                Mouse.OverrideCursor = Cursors.Wait;

                if (this.CTAudLib.HardwareID == "USB_VID_041E_PID_3247")//Koi
                {
                    // Auto-save is off while the scratch slot is rewritten and the timer is
                    // stopped afterwards, so this deliberate change isn't saved over as personal.
                    bool bOldValue = this.bSaveProfileImmediately;
                    this.bSaveProfileImmediately = false;

                    int nIndex = lbProfiles1.SelectedIndex;
                    if ((nIndex >= 0) && (nIndex < lbProfiles1.Items.Count) && AppSavedProfileMgr != null)
                    {
                        uint nScratchSlotIndex = FWSavedProfileMgr.GetScratchSlotProfileIndex();

                        if ((nIndex >= 0) && (nIndex < lbProfiles1.Items.Count))
                        {
                            if (this.hidCtrl != null)
                            {
                                MeltazoUtil.ProfileInfo pI = lbProfiles1.Items[nIndex] as MeltazoUtil.ProfileInfo;
                                if (pI != null)
                                {
                                    this.hidCtrl.SetCreativeAudioSlotProfileName(nScratchSlotIndex, pI.ProfileShortName);
                                    Util.PrintDebug("ProfileSelected, after Set profile shortname");

                                }
                            }

                            try
                            {
                                TrackActiveProfile(nIndex, 0);
                            }
                            catch
                            {
                            }
                            FWSavedProfileMgr.SelectFWSavedProfileByProfileIndex(nScratchSlotIndex);
                            Util.PrintDebug("ProfileSelected, after SelectFWSavedProfileByProfileIndex");
                            FWSavedProfileMgr.ResetCurrentFWSavedProfileName(false);
                           
                            AppSavedProfileMgr.SaveProfileDetailToFirmwareEx(nIndex + 1, 0/*main speaker*/, (int)nScratchSlotIndex, true); // to avoid race condition.

                            Util.PrintDebug("ProfileSelected, after Set Sepakers profile info");

                            AppSavedProfileMgr.SaveProfileDetailToFirmwareEx(nIndex + 1, 2/*Headphones*/, (int)nScratchSlotIndex, true);
                            Util.PrintDebug("ProfileSelected, after Set Headphones profile info");

                            FWSavedProfileMgr.UpdateFWSavedProfileInfo((int)nScratchSlotIndex, false, false);

                            if (this.hidCtrl != null)
                            {                                
                                MeltazoUtil.ProfileInfo pI = lbProfiles1.Items[nIndex] as MeltazoUtil.ProfileInfo;
                                if (pI != null)
                                {
                                    if (featurePageList.PageLighting)
                                    {
                                        LightingMenuPage lightingPage = GetMB5MenuPage(MB5MenuTabIndex.Lighting, 0) as LightingMenuPage;
                                        if (lightingPage != null)
                                        {
                                            // An LED index of 0xffffffff applies a custom lighting
                                            // preset named after the profile; any other index
                                            // applies the factory preset that
                                            // GetLightingProfileString names.
                                            if (pI.LEDProfileIndex == 0xffff0001)
                                            {
                                                string strPreset = MeltazoUtil.GetLightingProfileString((MeltazoUtil.etLEDProfileIDs)pI.LEDProfileIndex);
                                                lightingPage.SetLightingProfile(strPreset, LEDPresetType.PresetTypeFactory);
                                            }
                                            else if (pI.LEDProfileIndex == 0xffffffff)
                                            {
                                                lightingPage.SetLightingProfile(pI.ProfileName, LEDPresetType.PresetTypeCustom);
                                            }
                                            else
                                            {
                                                string strPreset = MeltazoUtil.GetLightingProfileString((MeltazoUtil.etLEDProfileIDs)pI.LEDProfileIndex);
                                                lightingPage.SetLightingProfile(strPreset, LEDPresetType.PresetTypeFactory);
                                            }
                                        }
                                    }
                                    Util.PrintDebug("ProfileSelected, after Set profile LED lighting");

                                }
                            }

                            // The index is recorded without reapplying effects, since the details
                            // were already written to the slot above.
                            AppSavedProfileMgr.SetProfileIndexWithoutApplyingEffect(nIndex + 1);
                            Util.PrintDebug("ProfileSelected, after SetProfileIndexWithoutApplyingEffect");
                        }
                    }

                    this.AutoSaveProfileTimer.Stop();
                    this.bSaveProfileImmediately = bOldValue;
                }
                else
                {
                    int nIndex = lbProfiles1.SelectedIndex;
                    if ((nIndex >= 0) && (nIndex < lbProfiles1.Items.Count))
                    {
               
                        // save current profile detail to the active slot before switching the Profile
                        int nSlotIndex = FWSavedProfileMgr.GetEnumIndexOfCurrentActiveProfile();
                        if (AppSavedProfileMgr != null)
                        {
                            AppSavedProfileMgr.SaveProfileDetailToFirmware(nIndex + 1, nSlotIndex, true);
                        }

                        FWSavedProfileMgr.SelectFWSavedProfile(nSlotIndex);
                    }

                }

                Mouse.OverrideCursor = c;
            }
            else if (AppSavedProfileMgr != null)
            {
                Cursor c = Cursor;
                Mouse.OverrideCursor = Cursors.Wait;

                int nIndex = lbProfiles1.SelectedIndex;
                // lastSelected is checked before SetProfileIndex changes the selection.
                if (IsLastSelectedProfileCustom())
                {
                    AppSavedProfileMgr.SaveAsPersonalProfile(0, false);
                }

                AppSavedProfileMgr.SetProfileIndex(nIndex + 1);

                if (this.CTAudLib.HardwareID == "USB_VID_041E_PID_30CA")
                {
                    MeltazoUtil.ProfileInfo pI = lbProfiles1.SelectedItem as MeltazoUtil.ProfileInfo;
                    if (pI != null)
                    {
                        if (featurePageList.PageLighting)
                        {
                            LightingMenuPage lightingPage = GetMB5MenuPage(MB5MenuTabIndex.Lighting, 0) as LightingMenuPage;
                            if (lightingPage != null)
                            {
                                if (pI.LEDProfileIndex == 0xffff0001)
                                {
                                    string strPreset = MeltazoUtil.GetLightingProfileString((MeltazoUtil.etLEDProfileIDs)pI.LEDProfileIndex);
                                    lightingPage.SetLightingProfile(strPreset, LEDPresetType.PresetTypeFactory);
                                }
                                else if (pI.LEDProfileIndex == 0xffffffff)
                                {
                                    lightingPage.SetLightingProfile(pI.ProfileName, LEDPresetType.PresetTypeCustom);
                                }
                                else
                                {
                                    string strPreset = MeltazoUtil.GetLightingProfileString((MeltazoUtil.etLEDProfileIDs)pI.LEDProfileIndex);
                                    lightingPage.SetLightingProfile(strPreset, LEDPresetType.PresetTypeFactory);
                                }
                            }
                        }

                        Util.PrintDebug("ProfileSelected, after Set profile LED lighting");

                    }
                }

                try
                {
                    TrackActiveProfile(nIndex, 0);
                }
                catch
                {
                }
                Mouse.OverrideCursor = c;
            }
        }

        /// <summary>
        /// Offers four slot targets. With fewer than four slot items the labels are generic;
        /// otherwise each label names the profile now in the slot it would replace.
        /// </summary>
        private void btnProfileItemInstall_Click(object sender, RoutedEventArgs e)
        {
            int nIndex = lbProfiles1.SelectedIndex;
            if ((nIndex < 0) || (nIndex >= lbProfiles1.Items.Count))
            {
                return;
            }

            if (FWSavedProfileMgr != null)
            {
                ContextMenu popupMenu = new ContextMenu();
                MenuItem miSaveTo0 = new MenuItem();
                MenuItem miSaveTo1 = new MenuItem();
                MenuItem miSaveTo2 = new MenuItem();
                MenuItem miSaveTo3 = new MenuItem();

                miSaveTo0.Click += new RoutedEventHandler(menuItemSaveToSlot0_Click);
                miSaveTo1.Click += new RoutedEventHandler(menuItemSaveToSlot1_Click);
                miSaveTo2.Click += new RoutedEventHandler(menuItemSaveToSlot2_Click);
                miSaveTo3.Click += new RoutedEventHandler(menuItemSaveToSlot3_Click);

                miSaveTo0.Style = MeltazoUtil.GetResourceStyle("OptionComboBoxMenuItemStyle");
                miSaveTo1.Style = MeltazoUtil.GetResourceStyle("OptionComboBoxMenuItemStyle");
                miSaveTo2.Style = MeltazoUtil.GetResourceStyle("OptionComboBoxMenuItemStyle");
                miSaveTo3.Style = MeltazoUtil.GetResourceStyle("OptionComboBoxMenuItemStyle");
                

                if (lbProfilesFW.Items.Count < 4)
                {
                    miSaveTo0.Header = MeltazoUtil.GetResourceString("resStrSaveToSlot1");
                    miSaveTo1.Header = MeltazoUtil.GetResourceString("resStrSaveToSlot2");
                    miSaveTo2.Header = MeltazoUtil.GetResourceString("resStrSaveToSlot3");
                    miSaveTo3.Header = MeltazoUtil.GetResourceString("resStrSaveToSlot4");
                }
                else
                {
                    miSaveTo0.Header = string.Format(MeltazoUtil.GetResourceString("resStrInstallNReplace"), (lbProfilesFW.Items[0] as MeltazoUtil.ProfileInfo).ProfileName);
                    miSaveTo1.Header = string.Format(MeltazoUtil.GetResourceString("resStrInstallNReplace"), (lbProfilesFW.Items[1] as MeltazoUtil.ProfileInfo).ProfileName);
                    miSaveTo2.Header = string.Format(MeltazoUtil.GetResourceString("resStrInstallNReplace"), (lbProfilesFW.Items[2] as MeltazoUtil.ProfileInfo).ProfileName);
                    miSaveTo3.Header = string.Format(MeltazoUtil.GetResourceString("resStrInstallNReplace"), (lbProfilesFW.Items[3] as MeltazoUtil.ProfileInfo).ProfileName);
                }

                popupMenu.Items.Add(miSaveTo0);
                popupMenu.Items.Add(miSaveTo1);
                popupMenu.Items.Add(miSaveTo2);
                popupMenu.Items.Add(miSaveTo3);
                popupMenu.IsOpen = true;
            }
        }

        private void menuItemSaveToSlot0_Click(object sender, RoutedEventArgs e)
        {
            this.InstallToFirmware(0);
        }

        private void menuItemSaveToSlot1_Click(object sender, RoutedEventArgs e)
        {
            this.InstallToFirmware(1);
        }

        private void menuItemSaveToSlot2_Click(object sender, RoutedEventArgs e)
        {
            this.InstallToFirmware(2);
        }

        private void menuItemSaveToSlot3_Click(object sender, RoutedEventArgs e)
        {
            this.InstallToFirmware(3);
        }

        /// <summary>
        /// For one hardware ID, copies into the slot at ASlotIndex: from the neutral slot (source
        /// 0) when that one is active, else from the scratch slot, and then rebuilds the lighting
        /// page. Other hardware saves the selected app profile into the slot.
        /// </summary>
        private void InstallToFirmware(int ASlotIndex)
        {
            if (FWSavedProfileMgr == null)
            {
                return;
            }

            if (this.CTAudLib.HardwareID == "USB_VID_041E_PID_3247")//Koi
            {
                uint nDestSlot = FWSavedProfileMgr.GetProfileIndexByEnumIndex(ASlotIndex);

                stCopyProfile cpStruct = new stCopyProfile();

                if (FWSavedProfileMgr.GetCurrentActiveProfileIndex() == 0)//Neutral
                {
                    cpStruct.dwIndexSource = 0x0;
                }
                else
                {
                    cpStruct.dwIndexSource = FWSavedProfileMgr.GetScratchSlotProfileIndex();

                }

                cpStruct.dwIndexDestination = nDestSlot;

                MeltazoCtrl.CopyProfile(ref cpStruct);

                RefreshPage(MB5MenuTabIndex.Lighting);
            }
            else
            {
                SaveProfileDetailToFirmware(ASlotIndex, true);
            }
        }

        private void SaveProfileDetailToFirmware(int ASlotIndex, bool bSaveParamValues)
        {
            if (FWSavedProfileMgr == null)
            {
                return;
            }

            if (AppSavedProfileMgr == null)
            {
                return;
            }

            // Slots outside 0 to 2 are ignored.
            if ((ASlotIndex < 0) || (ASlotIndex > 2))
            {
                return;
            }

            int nIndex = lbProfiles1.SelectedIndex;
            if ((nIndex >= 0) && (nIndex < lbProfiles1.Items.Count))
            {
                AppSavedProfileMgr.SaveProfileDetailToFirmware(nIndex + 1, ASlotIndex, bSaveParamValues);
            }
        }

        /// <summary>
        /// Sends an analytics event naming the profile at index 0 to 7; any other index sends an
        /// empty label.
        /// </summary>
        public static void TrackActiveProfile(int nIndex, System.Int64 AValue)
        {
            string strEvent = "";
            switch (nIndex)
            {
                case 0:
                    strEvent = "Sound Signature";
                    break;
                case 1:
                    strEvent = "Audiophile Bliss";
                    break;
                case 2:
                    strEvent = "Live Concert";
                    break;
                case 3:
                    strEvent = "Game On";
                    break;
                case 4:
                    strEvent = "Sonic Bass";
                    break;
                case 5:
                    strEvent = "Cinemania";
                    break;
                case 6:
                    strEvent = "Easy Listening";
                    break;
                case 7:
                    strEvent = "Personal Sound";
                    break;
                default:
                    break;
            }
            CTGA.SendEvent("Profile Selection", @"Ace2c", strEvent, AValue);
        }

        /// <summary>
        /// True when lastSelected points at a non-factory item. Example: lastSelected -1 passes the
        /// count check, the indexer throws, and the catch leaves the result false.
        /// </summary>
        private bool IsLastSelectedProfileCustom()
        {
            bool bIsCustom = false;
            if (lastSelected < lbProfiles1.Items.Count)
            {
                try
                {
                    bool bIsFactoryPreset = (lbProfiles1.Items[lastSelected] as MeltazoUtil.ProfileInfo).IsFactoryPreset;
                    bIsCustom = (bIsFactoryPreset ? false : true);
                }
                catch
                {
                }
            }
            
            Util.PrintDebug("IsLastSelectedProfileCustom, bIsCustom = " + bIsCustom.ToString());
            return bIsCustom;
        }

        /// <summary>
        /// A disabled list is emptied.
        /// </summary>
        private void lbProfiles_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender == lbProfiles1)
            {
                if (!lbProfiles1.IsEnabled)
                {
                    lbProfiles1.Items.Clear();
                }
            }
            else if (sender == lbProfilesFW)
            {
                if (!lbProfilesFW.IsEnabled)
                {
                    lbProfilesFW.Items.Clear();
                }
            }
        }

        /// <summary>
        /// Shows or hides the banner. In firmware mode the text names the device by category or
        /// hardware ID, falling back to a generic resource string; otherwise strMsg is used. The
        /// text changes only when the banner is shown, and the settings stacks then gain a 40-unit
        /// bottom margin.
        /// </summary>
        public void DisplayErrorMessage(bool bShow, string strMsg = "", bool bGetFirmwareName=false)
        {
            Util.PrintDebug("DisplayErrorMessage, bShow = " + bShow.ToString());
            string errorMsg = "";

            if (bShow && (bGetFirmwareName != false))
            {
                string strDevice = "";
                if (nDeviceCategory == DeviceCategory.Keyboard)
                {
                    strDevice = "VANGUARD";
                }
                else if (nDeviceCategory == DeviceCategory.Mouse)
                {
                    strDevice = "SIEGE";
                }
                else if (this.CTAudLib.HardwareID == "USB_VID_041E_PID_3247")
                {
                    strDevice = "KATANA";
                }
                else if (this.CTAudLib.HardwareID == "USB_VID_041E_PID_30CA")
                {
                    strDevice = "KRATOS S5";
                }
                else if (this.CTAudLib.HardwareID == "USB_VID_041E_PID_30E3")
                {
                    strDevice = "IROAR GO";
                }
                if (String.IsNullOrEmpty(strDevice))
                {
                    strDevice = MeltazoUtil.GetResourceString("resStrDevice");
                }
                errorMsg = String.Format(MeltazoUtil.GetResourceString("resStrUpdateDeviceFirmware0"), strDevice);
            }
            else
            {
                errorMsg = strMsg;
            }

            if (bShow)
            {
                this.txtblkErrorMessage.Text = errorMsg;
            }

            this.gridNoDeviceErrorMsg.Visibility = bShow ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            if (bShow)
            {
                stackPanelSetting.Margin = new Thickness(0, 0, 0, 40);
                stackPanelCanvasSetting.Margin = new Thickness(0, 0, 0, 40);
            }
            else
            {
                stackPanelSetting.Margin = new Thickness(0, 0, 0, 0);
                stackPanelCanvasSetting.Margin = new Thickness(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// Beeps and runs the flash animation from the window resources.
        /// </summary>
        public void FlashErrorMessage()
        {
            SystemSounds.Beep.Play();
            ShowStoryboard("FlashMessageStoryboard");
        }

        private void ShowStoryboard(string AStoryboardName)
        {
            System.Windows.Media.Animation.Storyboard myStoryboard = (System.Windows.Media.Animation.Storyboard)this.Resources[AStoryboardName];
            myStoryboard.Begin(this);
        }

        private void btnTabLightingV2_Checked(object sender, RoutedEventArgs e)
        {
            Util.PrintDebug("xxxxx btnTabLightingV2_Checked ProfileListPanel.Visibility = " + ProfileListPanel.Visibility.ToString());
            SelectMenuTabPage(MB5MenuTabIndex.Lighting);
        }

        private void btnTabPerformanceV2_Checked(object sender, RoutedEventArgs e)
        {
            SelectMenuTabPage(MB5MenuTabIndex.Performance);
        }

        /// <summary>
        /// Saves the current settings as a new named app profile. The name must pass the save
        /// dialog, a duplicate needs confirmation, and the lighting page may veto the save. For one
        /// hardware ID the active slot is first copied into the scratch slot, which is then
        /// selected; otherwise the active slot index is used. On success the name also goes to the
        /// firmware slot and the lighting page, and the first list item is selected.
        /// </summary>
        private void AddProfile_Click(object sender, RoutedEventArgs e)
        {
            if (AppSavedProfileMgr == null)
            {
                return;
            }

            bool bOkToSave = false;
            bool bProfileExists = false;
            string strProfileName = "";
            if (MeltazoUtil.GetPresetSaveName(0, 0, MeltazoControl.MaxGeneralProfileChars, MeltazoUtil.InvalidNameChars, ref strProfileName))
            {
                bool bIgnoreCheck = false;
                bool bIsDuplicated = false;
                AppSavedProfileMgr.CheckDuplicatedProfileName(strProfileName, bIgnoreCheck, ref bIsDuplicated);

                if (bIsDuplicated)
                {
                    if (MeltazoUtil.ShowMessageBox(MeltazoUtil.GetResourceString("resStrConfirmOverwriteProfile"), App.AppTitle, MessageBoxButton.YesNo, MessageBoxResult.None) == MessageBoxResult.Yes)
                    {
                        bOkToSave = true;
                    }
                }
                else
                {
                    bOkToSave = true;
                }
            }

            if (!bOkToSave)
            {
                return;
            }

            bool bProceedToSaveProfile = false;
            if (featurePageList.PageLighting)
            {
                LightingMenuPage lightingPage = GetMB5MenuPage(MB5MenuTabIndex.Lighting, 0) as LightingMenuPage;
                if ((lightingPage != null) && (lightingPage.CanProceedToSaveProfile(strProfileName, (uint)PROFILECATEGORYID.PROFILECATEGORYID_Ability_Personal)))
                {
                    bProceedToSaveProfile = true;
                }
            }
            else
            {
                bProceedToSaveProfile = true;
            }

            if (!bProceedToSaveProfile)
            {
                return;
            }

            if (bOkToSave)
            {
                uint nSlotIndex = 0;
                uint nDesSlotIndex = 0;
                if (FWSavedProfileMgr != null)
                {
                    if (this.CTAudLib.HardwareID == "USB_VID_041E_PID_3247")//Koi
                    {
                        nDesSlotIndex = FWSavedProfileMgr.GetScratchSlotProfileIndex(); // 3 slot
                        uint nSourceSlotIndex = (uint)FWSavedProfileMgr.GetCurrentActiveProfileIndex();

                        if (nSourceSlotIndex != nDesSlotIndex)
                        {
                            nSlotIndex = nSourceSlotIndex;
                            stCopyProfile cpStruct = new stCopyProfile();
                            cpStruct.dwIndexSource = nSlotIndex;
                            cpStruct.dwIndexDestination = nDesSlotIndex;
                            MeltazoCtrl.CopyProfile(ref cpStruct);//Let direct HID control copyprofile before save to personal.
                            FWSavedProfileMgr.SelectFWSavedProfileByProfileIndex(nDesSlotIndex);
                            Util.PrintDebug("Add profile, after SelectFWSavedProfileByProfileIndex");
                            FWSavedProfileMgr.ResetCurrentFWSavedProfileName(false);
                        }
                        else
                        {
                            nSlotIndex = nDesSlotIndex;
                        }
                    }
                    else
                    {
                        nSlotIndex = (uint)FWSavedProfileMgr.GetEnumIndexOfCurrentActiveProfile();
                        nDesSlotIndex = nSlotIndex;
                    }

                }
                /* Conect with App SavedPresetManager and update the list...*/
                uint recordid = 0;
                if (AppSavedProfileMgr.SaveAsProfile(nDesSlotIndex, strProfileName, true, ref recordid))
                {
                    bProfileExists = true;
                    if (FWSavedProfileMgr != null && this.hidCtrl != null)
                    {
                        int nLength = strProfileName.Length;
                        string stSaveName = "";
                        // Firmware names hold 32 characters, so a 40-character name keeps only its
                        // first 32.
                        if (nLength > 32) //because firmware profile name limited length = 32
                        {
                            stSaveName = strProfileName.Substring(0, 32);
                        }
                        else
                        {
                            stSaveName = strProfileName;
                        }

                        this.hidCtrl.SetCreativeAudioSlotProfileName(nDesSlotIndex, stSaveName);
                        Util.PrintDebug("AddProfile_Click, after Set profile shortname: " + stSaveName);
                    }

                    if (featurePageList.PageLighting)
                    {
                        LightingMenuPage lightingPage = GetMB5MenuPage(MB5MenuTabIndex.Lighting, 0) as LightingMenuPage;
                        if (lightingPage != null)
                        {
                            lightingPage.SaveLightingProfile(strProfileName, (uint)PROFILECATEGORYID.PROFILECATEGORYID_Ability_Personal, recordid);
                        }
                    }
                }
            }

            if (bProfileExists)
            {
                bool bOldUpdateUI = bUpdateUI;
                bUpdateUI = true;
                lbProfiles1.SelectedIndex = 0;//Update UI first, avoid updateing lighting UI twice.
                this.lastSelected = 0;
                bUpdateUI = bOldUpdateUI;
            }

        }

        /// <summary>
        /// After confirmation, deletes the profile at the button's tag index, from the lighting
        /// page as well. Deleting the selected profile then saves the current settings as personal.
        /// </summary>
        private void btnProfileItemDelete_Click(object sender, RoutedEventArgs e)
        {
            bool bReloadProfile = false;
            bUpdateUI = true;

            if (AppSavedProfileMgr != null)
            {
                int nIndex = (int)((sender as Button).Tag);
                if (nIndex == lbProfiles1.SelectedIndex)
                {
                    bReloadProfile = true;
                }

                if ((nIndex >= 0) && (nIndex < lbProfiles1.Items.Count))
                {
                    string sDeletePresetName = (lbProfiles1.Items[nIndex] as MeltazoUtil.ProfileInfo).ProfileName;
                    string sMessage = string.Format(MeltazoUtil.GetResourceString("resStrDeleteThisPresetName"), sDeletePresetName);
                    if (MeltazoUtil.ShowMessageBox(sMessage, App.AppTitle, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        AppSavedProfileMgr.DeleteProfileIndex(nIndex + 1, true);
                        if (featurePageList.PageLighting)
                        {
                            LightingMenuPage lightingPage = GetMB5MenuPage(MB5MenuTabIndex.Lighting, 0) as LightingMenuPage;
                            if (lightingPage != null)
                            {
                                lightingPage.DeleteProfile(sDeletePresetName);
                            }
                        }
                    }
                }
            }

            Util.PrintDebug("btnProfileItemDelete_Click, bReloadProfile= " + bReloadProfile.ToString());

            if (bReloadProfile)
            {
                this.SaveProfileIfNotSelected();
            }

            bUpdateUI = false;
        }

        /// <summary>
        /// Forwards the LED switch to the lighting page when that page exists.
        /// </summary>
        public void SetLEDOnOFF(bool bOn)
        {
            if (featurePageList.PageLighting)
            {
                LightingMenuPage lightingPage = GetMB5MenuPage(MB5MenuTabIndex.Lighting, 0) as LightingMenuPage;
                if (lightingPage != null)
                {
                    lightingPage.SetLEDOnOFF(bOn);
                }
            }
        }

        /// <summary>
        /// Opens the keyboard or mouse over HID; any other category returns at once. Device info is
        /// reset first, the vendor and product ID are filled in for the category, and the radio
        /// button is checked. The category is set only after the device opens, so a failed open
        /// stays Audio with controls disabled. A pending firmware update triggers a forced check.
        /// </summary>
        public void TryInitializeKeyboardMouse(bool AForcePrompt, bool ACheckForceInitDevice, DeviceCategory ADeviceCategory)
        {
            Util.PrintDebug("TryInitializeKeyboardMouse, ACheckForceInitDevice=" + ACheckForceInitDevice + ", ForceInitDevice=" + ForceInitDevice);
            bUpdateUI = true;
            Cursor c = Cursor;
            Mouse.OverrideCursor = Cursors.Wait;
            if (ACheckForceInitDevice && ForceInitDevice)
            {
                ForceInitDevice = false;
            }

            ResetDeviceInfo();

            MeltazoLegacy.CTPRODUCTIDINFO productIDInfo = new MeltazoLegacy.CTPRODUCTIDINFO();
            string strProductDeviceID = "";
            string strDeviceShortName = "";

            productIDInfo.infoProduct.infoProductUSB.dwVendorID = (uint)0x041E;
            if (ADeviceCategory == DeviceCategory.Keyboard)
            {
                productIDInfo.infoProduct.infoProductUSB.dwProductID = (uint)0x3126;
                strDeviceShortName = "VANGUARD";
            }
            else if (ADeviceCategory == DeviceCategory.Mouse)
            {
                productIDInfo.infoProduct.infoProductUSB.dwProductID = (uint)0x3127;
                strDeviceShortName = "SIEGE";
            }
            else
            {
                Mouse.OverrideCursor = c;
                bUpdateUI = false;
                return;
            }
            DelayDeviceInit = false;

            CheckDeviceRadioButtons(strDeviceShortName);
            if (this.hidCtrl == null)
            {
                this.hidCtrl = new HIDControl(productIDInfo, strProductDeviceID);
                Util.PrintDebug("TryInitializeKeyboardMouse, new HIDControl");
            }

            if (this.hidCtrl.DeviceOpenSucceeded())
            {
                Util.PrintDebug("TryInitializeKeyboardMouse, HIDControl DeviceOpenSucceeded");
                this.nDeviceCategory = ADeviceCategory;
                this.EnableAllCtrls(true);
            }
            else
            {
                Util.PrintDebug("TryInitializeKeyboardMouse, HIDControl DeviceOpenFailed");
                this.EnableAllCtrls(false);
            }

            Mouse.OverrideCursor = c;
            bUpdateUI = false;

            if((this.hidCtrl != null) && (hidCtrl.NeedFWUpdate()))
            {
                CheckFWUpdate(true);
            }
        }


        /// <summary>
        /// The keyboard or mouse lighting page saves a personal profile when needed; with no built
        /// page nothing happens.
        /// </summary>
        public void SaveKeybordMousePersonalProfile()
        {
            if (nDeviceCategory == DeviceCategory.Keyboard)
            {
                KeyboardLightingMenuPage lightingPage = MB5MenuPageList[(int)MB5MenuTabIndex.Lighting] as KeyboardLightingMenuPage;
                if (lightingPage != null)
                {
                    lightingPage.SavePersonalProfileIfNecessary();
                }
            }
            else if (nDeviceCategory == DeviceCategory.Mouse)
            {
                MouseLightingMenuPage lightingPage = MB5MenuPageList[(int)MB5MenuTabIndex.Lighting] as MouseLightingMenuPage;
                if (lightingPage != null)
                {
                    lightingPage.SavePersonalProfileIfNecessary();
                }
            }
        }

        /// <summary>
        /// Macro state is read only for a keyboard or mouse without a pending firmware update;
        /// otherwise the icon shows macros off.
        /// </summary>
        public void UpdateAppIcon()
        {
            bool bMacroOn = false; 

            if ((nDeviceCategory == DeviceCategory.Keyboard) || (nDeviceCategory == DeviceCategory.Mouse))
            {
                if (hidCtrl != null)
                {
                    if (!hidCtrl.NeedFWUpdate())
                    {
                        bMacroOn = hidCtrl.GetMacroOnOff();
                    }
                    Util.PrintDebug("MainWin, UpdateAppIcon(), bMacroOn = " + bMacroOn.ToString());

                }
            }

            UpdateAppIcon(bMacroOn);
        }

        /// <summary>
        /// Passes the macro state to the application, which updates its icon.
        /// </summary>
        public void UpdateAppIcon(bool bMacroOn)
        {
            App app = (App)System.Windows.Application.Current;
            if (app != null)
            {
                app.UpdateIcon(bMacroOn);
            }
        }
    }
}

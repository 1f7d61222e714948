/*
 * Plays one media file through a CTMFSessControl session that is bound to this window's handle and
 * a playback endpoint ID. The session is first set up once the window has loaded. Play sets it up
 * again before each file, because Stop and the ended and stopped session messages release it.
 * Session messages are moved onto the dispatcher thread, turned into MalCTMediaPlayerEventType
 * values and passed to the registered listeners before any release. The window keeps its size and
 * its offset from the main window in fields, shrinks to zero size when stopped, and offers a stop
 * popup on hover when video is not shown.
 */
using System;
using System.IO;

using System.Windows;
using System.Windows.Interop;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using System.Windows.Threading;

namespace Meltazo
{
    /// <summary>
    /// CTMediaPlayerWindow -
    /// Interaction logic for CTMediaPlayerWindow.xaml
    /// </summary>
    public partial class CTMediaPlayerWindow : Window
    {
        /// <summary>
        /// Created in the constructor and never replaced, so after a release InitializeSessCtrl
        /// reuses this same object rather than building a new one.
        /// </summary>
        CTMFSessControl CTMFSessCtrl;
        /// <summary>
        /// Kept in a field so that every InitializeSessCtrl call hands the session the same
        /// delegate instance.
        /// </summary>
        PFNCTMFSESSIONPROC CTMFSessionCallback;

        /// <summary>
        /// Offset from the main window's top-left corner, kept so that UpdatePosition can apply it
        /// again.
        /// </summary>
        private double nOffsetLeft;
        private double nOffsetTop;
        /// <summary>
        /// Size set by SetPlayerSize and restored by SetWindowSizeToZero(true); both stay 0 until
        /// SetPlayerSize is called.
        /// </summary>
        private double nWindowWidth;
        private double nWindowHeight;

        /// <summary>
        /// Set to true by InitializePlayer after the first successful session setup and never
        /// cleared, even after the session is released.
        /// </summary>
        private bool HasInitialized;
        /// <summary>
        /// The file that Play plays; OpenURL stores it only before initialization, while OpenNewURL
        /// always stores it.
        /// </summary>
        private string MediaFilename;
        private string PlaybackEndpointID;
        /// <summary>
        /// Multicast listener list filled by RegisterCTMediaPlayerCallback and raised on the
        /// dispatcher thread for each session message.
        /// </summary>
        private event MalCTMediaPlayerEventDelegate CTMediaPlayerCallback;

        bool _manualshow = true;
        bool _showvideo = true;

        /// <summary>
        /// True after a started or paused message and false after an ended or stopped one; a closed
        /// message leaves it unchanged.
        /// </summary>
        private bool _IsPlayerActive;
        public bool ManualShow
        {
            get { return _manualshow; }
            set { _manualshow = value; }
        }
        public bool ShowVideo
        {
            get { return _showvideo; }
            set { _showvideo = value; }
        }
        public bool IsPlayerActive
        {
            get { return _IsPlayerActive; }
        }

        public CTMediaPlayerWindow()
        {
            InitializeComponent();

            // The size fields still hold their default of 0 here, so the window starts with zero
            // size until SetPlayerSize runs.
            this.Width = nWindowWidth;
            this.Height = nWindowHeight;

            CTMFSessCtrl = new CTMFSessControl();
            CTMFSessionCallback = new PFNCTMFSESSIONPROC(OnCTMFSessionCallback);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // With ManualShow on, the loaded window is hidden at once and Play decides when it
            // appears.
            if (ManualShow)
            {
                Hide();
            }

            // Runs here because the session is given the window handle, and the handle exists once
            // the window has loaded.
            InitializePlayer();
        }

        // initialization - release
        private bool InitializePlayer()
        {
            // A failed first attempt is retried on the next call, while a success is never
            // repeated.
            if (!HasInitialized)
            {
                if (CTMFSessCtrl != null)
                    HasInitialized = InitializeSessCtrl();
            }
            return HasInitialized;
        }
        private bool InitializeSessCtrl()
        {
            bool bRet = false;

            // Skipped when the session reports that it is already set up; in that case false is
            // returned even though a session exists.
            if (!CTMFSessCtrl.CTMFHasInitialize())
            {
                WindowInteropHelper wih = new WindowInteropHelper(this);
                IntPtr hWnd = wih.Handle;
                // Any exception from the session is swallowed and leaves bRet false, so callers
                // see it as a plain failure.
                try
                {
                    bRet = CTMFSessCtrl.CTMFSessInitialize(hWnd, PlaybackEndpointID,
                        CTMFSessionCallback);
                    if (!bRet)
                    {
                        Util.PrintDebug("CTMFSessLibrary initialization fail");
                    }
                }
                catch { }
            }

            return bRet;
        }
        private void ReleaseSessCtrl()
        {
            CTMFSessCtrl.CTMFSessRelease();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            ReleaseSessCtrl();
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        // Session callback functions
        private int OnCTMFSessionCallback(CTMFSESSIONPROCMSG msgCTMFSessionProc, int lParam, int lparamUserData)
        {
            // The message is queued to this window's dispatcher and S_OK is returned at once, so
            // listeners and the player state are only touched on the dispatcher thread. The object
            // array expands into the lParam and lparamUserData arguments.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new PFNCTMFSESSIONPROC(HandleCTMFSessionCallback),
                msgCTMFSessionProc, new object[] { lParam, lparamUserData });

            return MalConst.S_OK;
        }
        private int HandleCTMFSessionCallback(CTMFSESSIONPROCMSG msgCTMFSessionProc, int lParam, int lparamUserData)
        {
            MalCTMediaPlayerEventType EventType;
            // Set for the ended and stopped messages, so that the session is released only after
            // listeners have been told.
            bool release = false;

            Util.PrintDebug("CTMFSESSIONPROCMSG received: " + msgCTMFSessionProc.ToString());

            switch (msgCTMFSessionProc)
            {
                case CTMFSESSIONPROCMSG.CTMFSESSIONPROCMSG_MESessionStarted:
                    _IsPlayerActive = true;
                    EventType = MalCTMediaPlayerEventType.PlaybackStarted;
                    break;
                case CTMFSESSIONPROCMSG.CTMFSESSIONPROCMSG_MESessionEnded:
                    _IsPlayerActive = false;
                    EventType = MalCTMediaPlayerEventType.PlaybackCompleted;
                    release = true;
                    break;
                case CTMFSESSIONPROCMSG.CTMFSESSIONPROCMSG_MESessionStopped:
                    _IsPlayerActive = false;
                    EventType = MalCTMediaPlayerEventType.PlaybackStopped;
                    release = true;
                    break;
                // A paused session still counts as active, so Stop and the manager's stop and
                // pause calls still act on it.
                case CTMFSESSIONPROCMSG.CTMFSESSIONPROCMSG_MESessionPaused:
                    _IsPlayerActive = true;
                    EventType = MalCTMediaPlayerEventType.PlaybackPaused;
                    break;
                // Closed is also reported as completed, but it neither changes the active flag nor
                // releases the session.
                case CTMFSESSIONPROCMSG.CTMFSESSIONPROCMSG_MESessionClosed:
                    EventType = MalCTMediaPlayerEventType.PlaybackCompleted;
                    break;
                case CTMFSESSIONPROCMSG.CTMFSESSIONPROCMSG_MEAudioSessionDeviceRemoved:
                    EventType = MalCTMediaPlayerEventType.AudioSessionDeviceRemoved;
                    break;
                // Any other message still reaches listeners, as Unknown.
                default:
                    EventType = MalCTMediaPlayerEventType.Unknown;
                    break;
            }

            // player callback
            if (CTMediaPlayerCallback != null)
            {
                CTMediaPlayerCallback(EventType);
            }

            // Happens after the listener call, so listeners run before the session is torn down.
            if (release)
            {
                ReleaseSessCtrl();
            }

            return MalConst.S_OK;
        }

        public void SetEndpointID(string AEndpointID)
        {
            PlaybackEndpointID = AEndpointID;

            // Before initialization the ID is only stored, and the next InitializeSessCtrl picks
            // it up. Afterwards, active playback is stopped, the session gets the new ID and the
            // current file name goes back through OpenURL. Since HasInitialized is true at that
            // point, OpenURL only checks again that the file exists; nothing here restarts
            // playback.
            if (HasInitialized)
            {
                // stop player anyway
                if (IsPlayerActive)
                    Stop();

                CTMFSessCtrl.CTMFSetEndpointID(AEndpointID);
                OpenURL(MediaFilename);
            }
        }

        public void SetPlayerRelativePoint(double ALeft, double ATop)
        {
            nOffsetLeft = ALeft;
            nOffsetTop = ATop;
            UpdatePosition();
        }
        /// <summary>
        /// For example, a main window at Left 100 with nOffsetLeft 20 puts this window at Left 120.
        /// Any exception, such as when there is no main window, is swallowed and the position stays
        /// as it was.
        /// </summary>
        public void UpdatePosition()
        {
            try
            {
                this.Left = System.Windows.Application.Current.MainWindow.Left + nOffsetLeft;
                this.Top = System.Windows.Application.Current.MainWindow.Top + nOffsetTop;
            }
            catch { }
        }

        /// <summary>
        /// Stores the size for later restores and applies it now.
        /// </summary>
        public void SetPlayerSize(double AWidth, double AHeight)
        {
            nWindowWidth = AWidth;
            nWindowHeight = AHeight;
            
            this.Width = AWidth;
            this.Height = AHeight;
        }

        /// <summary>
        /// Always returns true; registering the same handler twice makes it fire twice for each
        /// message.
        /// </summary>
        public bool RegisterCTMediaPlayerCallback(MalCTMediaPlayerEventDelegate ACallbackHandle)
        {
            bool bRegistered = false;

            CTMediaPlayerCallback += ACallbackHandle;
            bRegistered = true;
            
            return bRegistered;
        }
        /// <summary>
        /// Always returns true, whether or not the handler had been registered.
        /// </summary>
        public bool UnRegisterCTMediaPlayerCallback(MalCTMediaPlayerEventDelegate ACallbackHandle)
        {
            bool bRegistered = false;

            CTMediaPlayerCallback -= ACallbackHandle;
            bRegistered = true;

            return bRegistered;
        }

        /// <summary>
        /// Both branches return whether the file exists, but the name is remembered only before
        /// initialization; after that, only OpenNewURL changes it. The name is stored even when the
        /// file is missing.
        /// </summary>
        public bool OpenURL(string AFilename)
        {
            // only check if file exist if it was initialized before
            // otherwise, just save the name and proceed to play later
            if (HasInitialized)
                return System.IO.File.Exists(AFilename);

            MediaFilename = AFilename;
            return System.IO.File.Exists(AFilename);
        }
        public bool OpenNewURL(string AFilename)
        {
            MediaFilename = AFilename;
            return System.IO.File.Exists(AFilename);
        }

        /// <summary>
        /// The window is shown when the player is not yet initialized or when ManualShow is off;
        /// with ManualShow on after initialization, its visibility is left as it is.
        /// </summary>
        public void Play()
        {
            if (!HasInitialized || !ManualShow)
                Show();
            if (!ShowVideo)
                PopupStopBtn.IsOpen = false;

            // Passing true restores the stored size that Stop had set to zero.
            SetWindowSizeToZero(true);
            // Sets up again the session released by Stop or by an ended or stopped message. The
            // result is ignored, and if a session still exists the call just returns false.
            InitializeSessCtrl();
            CTMFSessCtrl.CTMFPlayFile(MediaFilename);
        }
        /// <summary>
        /// Does nothing before initialization. Otherwise it stops and releases the session, then
        /// shrinks and hides the window, so the next Play starts from a fresh session.
        /// </summary>
        public void Stop()
        {
            if (HasInitialized)
            {
                CTMFSessCtrl.CTMFStop();
                CTMFSessCtrl.CTMFSessRelease();
                SetWindowSizeToZero(false);
                PopupStopBtn.IsOpen = false;
                Hide();
            }
        }
        public void Pause()
        {
            if (HasInitialized)
                CTMFSessCtrl.CTMFPause();
        }

        /// <summary>
        /// True restores nWindowWidth and nWindowHeight, while false sets both to zero.
        /// </summary>
        public void SetWindowSizeToZero(bool ARestore)
        {
            if (ARestore)
            {
                this.Width = nWindowWidth;
                this.Height = nWindowHeight;
            }
            else
            {
                this.Width = 0;
                this.Height = 0;
            }
        }

        private void CTMediaPlayerWindow_MouseEnter(object sender, MouseEventArgs e)
        {
            // The stop popup is offered only when ShowVideo is off.
            if (!ShowVideo)
                PopupStopBtn.IsOpen = true;
        }

        private void CTMediaPlayerWindow_MouseLeave(object sender, MouseEventArgs e)
        {
            PopupStopBtn.IsOpen = false;
        }

        private void CTMediaPlayerWindow_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A left click anywhere on the window stops playback, which also hides the window.
            Stop();
        }

        private void PopupStopBtn_Closed(object sender, EventArgs e)
        {
            // Gives focus back to the main window whenever the stop popup closes.
            System.Windows.Application.Current.MainWindow.Focus();
        }
    }
}

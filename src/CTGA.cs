/*
 * Sends usage analytics through the GoogleAnalytics.Core tracker and can also write debug trace
 * output. Host code first sets the app title, id, version and screen rectangle, then calls
 * StartTracking with a tracker id. StartTracking builds a platform info provider and a tracker
 * manager once, gets a tracker, and stores it in static state. SendEvent and SendView check that
 * state before sending anything. StopTracking closes the tracker, and ReleaseTracker drops all
 * three references so the next start rebuilds them; an INI file beside the executable can name a
 * debug trace file and a tracker id.
 */
using System;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using System.Drawing;
using GoogleAnalytics.Core;
using System.Runtime.InteropServices;

namespace Meltazo
{
    /// <summary>
    /// CT Google Analytics
    /// </summary>
    public class CTGA
    {
        #region GA Tracker ID
        /// <summary>
        /// Resolved against the application base directory by GetProjectIniFilename. Its Debug
        /// section supplies the Output and TrackerID keys that are read below.
        /// </summary>
        private const String ProjectIniFile = "CTGA.ini";
        #endregion

        /// <summary>
        /// The manager and provider are created lazily in StartTracking and kept across Stop/Start
        /// cycles. Only ReleaseTracker clears them, so the client id, user agent and viewport size
        /// are fixed when the provider is first built.
        /// </summary>
        private static TrackerManager trackerManager = null;
        private static PlatformInfoProvider platforminfoProvider = null;
        /// <summary>
        /// The current tracker. SendEvent and SendView do nothing while it is null: before
        /// StartTracking succeeds, and after StopTracking or ReleaseTracker.
        /// </summary>
        private static Tracker theTracker = null;

        /// <summary>
        /// Set true only when StartTracking obtained a tracker. StartTracking uses it to close the
        /// previous tracker before getting a new one.
        /// </summary>
        private static bool IsTracking = false;

        /// <summary>
        /// These are copied into the tracker and provider inside StartTracking, so their setters
        /// must run before it; later assignments don't change the tracker's AppName, AppId or
        /// AppVersion. The title is also the label of the launch event.
        /// </summary>
        public static string m_AppTitle = "";
        public static string m_AppID = "";
        public static string m_AppLanguage = "en-US";
        public static string m_AppVersion = "0.0.0";
        public static int m_AppWidth = 0;
        public static int m_AppHeight = 0;

        /// <summary>
        /// Turned on by GetDebugOutputFile and used as the condition of every Trace.WriteLineIf
        /// here. Nothing in this class sets it back to false.
        /// </summary>
        private static bool m_bDebug = false;
        private const string m_dTAG = "CTGA";
        /// <summary>
        /// The listener that writes to the debug file. It is kept so a later StartTracking can
        /// remove and close it instead of adding a second listener on the same file.
        /// </summary>
        private static TextWriterTraceListener m_TraceListener = null;

        // Category
        public const String strGAUsage                  = "Usage";
        public const String strGAUsageError             = "Usage Error";

        // Action
        public const String strGAActFirmwareUpdate      = "Firmware Update";
        public const String strGAActInstall             = "Install";
        public const String strGAActUnInstall           = "UnInstall";
        public const String strGAActCopy                = "Copy";
        public const String strGAActSettings            = "Settings";
        public const String strGAActAudioPrompts        = "Audio Prompts";
        public const String strGAActAutoStandby         = "Auto Standby";
        
        // App Launch
        public const String strGAApplicationLaunch      = "Application Launch";
        public const String strGAUSBConnection          = "USB Connection";
        public const String strGAActProdAce2c           = "Ace2c";

        // Screen/View names
        public const String strGAViewDashboard          = "Dashboard";
        public const String strGAViewSound              = "Sound View";
        public const String strGAViewSBX                = "Sound Effects";
        public const String strGAViewEQAndSpkVoicing    = "EQ & Speaker Voicing";
        public const String strGAViewSettingsDevice     = "Device";
        public const String strGAViewSettings           = "Settings";
        public const String strGAViewVoice              = "Voice";
        public const String strGAViewAddOns             = "Add-Ons";
        public const String strGAViewLighting           = "Lighting";
        public const String strGAViewPerformance        = "Performance";
        public const String strGAViewMacro              = "Macro";
        
        // Category Names
        public const String strGACatProfileSelection    = "Profile Selection";
        public const String strGACatPresetSelection     = "Preset Selection";
        public const String strGACatStateSelection      = "State Selection";
        public const String strGACatPersonalSound       = "Personal Sound";
        public const String strGACatSpeakerSettings     = "Speaker Settings";
        public const String strGACatAddon               = "Addon";

        // Action Names
        public const String strGAActSoundExperience     = "Sound Experience";
        public const String strGAActSmartVolume         = "Smart Volume";
        public const String strGAActRoar                = "Roar";
        public const String strGAActMicBeam             = "Mic Beam";
        public const String strGAActSmartVoice          = "Smart Voice";
        public const String strGAActVoiceMorph          = "Voice Morph";
        public const String strGAActEqualizer           = "Equalizer";
        public const String strGAActSpkVoicing          = "Speaker Voicing";
        public const String strGAActSurround            = "Surround";
        public const String strGAActCrystalizer         = "Crystalizer";
        public const String strGAActBass                = "Bass";
        public const String strGAActDialogPlus          = "Dialog Plus";

        // Label Names
        public const String strGALbOn                   = "On";
        public const String strGALbOff                  = "Off";
        public const String strGALbEnabled              = "Enabled";
        public const String strGALbDisabled             = "Disabled";

        // Label Names - Sound Experience
        public const String strGALbSoundSignature       = "Sound Signature";
        public const String strGALbLiveConcert          = "Live Concert";
        public const String strGALbAudiophileBliss      = "Audiophile Bliss";
        public const String strGALbGameOn               = "Game On";
        public const String strGALbSonicBass            = "Sonic Bass";
        public const String strGALbCinemania            = "Cinemania";
        public const String strGALbEasyListening        = "Easy Listening";
        public const String strGALbPersonalSound        = "Personal Sound";

        // Label Names - Smart Volume
        public const String strGALbActive               = "Active";
        public const String strGALbAuto                 = "Auto";
        public const String strGALbLoudmode             = "Loud Mode";
        public const String strGALbNormalmode           = "Normal Mode";
        public const String strGALbNightmode            = "Night Mode";

        // Label Names - Surround
        public const String strGALbWarm                 = "Warm";
        public const String strGALbEnergetic            = "Energetic";
        public const String strGALbSuperWide            = "Super Wide";

        // Label Names - Crystalizer
        public const String strGALbNear                 = "Near";
        public const String strGALbFar                  = "Far";

        // Label Names - CrystalVoice
        public const String strGALb360                  = "360°";
        public const String strGALbPrivate              = "Private";

        // Label Names - Smart Voice
        public const String strGALbNeutral              = "Neutral";
        public const String strGALbMale                 = "Male";
        public const String strGALbFemale               = "Female";
        public const String strGALbKid                  = "Kid";
        public const String strGALbElderly              = "Elderly";
        public const String strGALbDeepVoice            = "Deep Voice";
        public const String strGALbFromUpNorth          = "From Up North";
        public const String strGALbYell                 = "Yell";
        public const String strGALbUnstable             = "Unstable";
        public const String strGALbEmo                  = "Emo";
        public const String strGALbElf                  = "Elf";
        public const String strGALbDwarf                = "Dwarf";
        public const String strGALbDemon                = "Demon";
        public const String strGALbInfiltrator          = "Infiltrator";
        public const String strGALbBrute                = "Brute";
        public const String strGALbOrc                  = "Orc";
        public const String strGALbMarine               = "Marine";
        public const String strGALbChipmunk             = "Chipmunk";
        public const String strGALbRobot                = "Robot";

        // Label Names - Voice Morph
        public const String strGALbNormal               = "Normal";

        // Label Names - Equalizer
        public const String strGALbBalanced             = "Balanced";

        // Label Names - Dialog+
        public const String strGALbDialogFocus          = "Dialog Focus";

        // Label Names - Speaker Voicing 
        public const String strGALbWide                 = "Wide";
        public const String strGALbUltraWide            = "Ultra Wide";

        // Label Names - Equalizer
        public const String strGALbFlat                 = "Flat";
        public const String strGALbAcoustic             = "Acoustic";
        public const String strGALbClassical            = "Classical";
        public const String strGALbCountry              = "Country";
        public const String strGALbDance                = "Dance";
        public const String strGALbJazz                 = "Jazz";
        public const String strGALbNewAge               = "New Age";
        public const String strGALbPop                  = "Pop";
        public const String strGALbRock                 = "Rock";
        public const String strGALbVocal                = "Vocal";
        public const String strGALbRnB                  = "R&B";
        public const String strGALbHipHop               = "Hip Hop";
        public const String strGALbCustomEQ             = "Custom EQ";  // User created profile

        // Label Names - Firmware Error
        public const String strGALbErrUsedbyAnotherApp  = "Used by another application";

        // Label Names - Personal Sound
        public const String strGALbVoiceTones           = "Voice and Tones";
        public const String strGALbTones                = "Tones Only";
        public const String strGALbNone                 = "None";

        // Label Names - Equalizer Preference
        public const String strGALbBassTrebleOnly       = "Bass/Treble Slider Only";
        public const String strGALbEqualizerOnly        = "Graphic Equalizer Only";
        public const String strGALbBoth                 = "Both";

        // App Window Dimension
        private static Rectangle m_ScreenRect;

        /// <summary>
        /// GA Result value
        /// </summary>
        public const long lgGAResultSuccess = 0;
        public const long lgGAResultFailed = 1;

        // Get Microsoft Internet Explorer's user agent string through URLMON.DLL
        [DllImport("urlmon.dll", EntryPoint="ObtainUserAgentString")]
        private static extern int ObtainUserAgentString(
            int option,
            System.Text.StringBuilder buffer,
            ref uint size);
        
        /// <summary>
        /// Start subscriber to track our usage.
        /// We need this for GA.
        /// </summary>
        /// <param name="ATrackID"></param>
        public static void StartTracking(String ATrackID)
        {
            // Define output file
            string spath = GetDebugOutputFile();
            // An empty name means there is no INI file or no Output value, so no trace file is
            // opened.
            if (!String.IsNullOrEmpty(spath))
            {
                // The INI file name is placed on the current user's Desktop. For example,
                // Output=ctga.log becomes the expanded %userprofile% path followed by
                // \Desktop\ctga.log.
                string strFile = Environment.ExpandEnvironmentVariables("%userprofile%") + @"\Desktop\" + spath;

                // Removing and closing the old listener first keeps trace lines from being written
                // twice and releases the file handle before the file is opened again.
                if (m_TraceListener != null)
                {
                    Trace.Listeners.Remove(m_TraceListener);
                    m_TraceListener.Close();
                    m_TraceListener = null;
                }

                // Append mode keeps the output of earlier sessions, and each start adds the header
                // written below.
                FileStream outputStream = new FileStream(strFile, FileMode.Append, FileAccess.Write);
                TextWriterTraceListener textListener = new TextWriterTraceListener(outputStream);
                Trace.Listeners.Add(textListener);
                m_TraceListener = textListener;
            }

            // Blank lines plus the timestamp and app title separate one start from the next in the
            // file. Flush writes the header out at once.
            Trace.WriteLineIf(m_bDebug, "\n\r\n\r[" + DateTime.Now.ToString() + " " + m_AppTitle + "]");
            Trace.Flush();

            // A repeated call closes the earlier tracker before a new one is requested.
            if (IsTracking)
            {
                StopTracking();
            }

            // An empty id leaves tracking off after the previous tracker was closed. The debug
            // listener set up above stays in place.
            if (String.IsNullOrEmpty(ATrackID))
            {
                return;
            }

            try
            {
                // Assume App is installed for each user
                if (platforminfoProvider == null)
                {
                    // Built only on the first start after a release. ViewPortResolution reads the
                    // WPF application's main window, so that window must already exist; if it
                    // doesn't, the exception is caught below and tracking stays off.
                    // ScreenResolution uses the rectangle stored by SetScreenRect.
                    platforminfoProvider = new PlatformInfoProvider()
                    {
                        AnonymousClientId = GetUniqueTrackerUserID(),
                        ScreenColorDepthBits = GetScreenColorDepthBits(),
                        ScreenResolution = new Dimensions(m_ScreenRect.Width, m_ScreenRect.Height),
                        UserAgent = GetUserAgentString(),
                        UserLanguage = m_AppLanguage,
                        ViewPortResolution = new Dimensions(Convert.ToInt32(System.Windows.Application.Current.MainWindow.Width), Convert.ToInt32(System.Windows.Application.Current.MainWindow.Height))
                    };

                    // The handler only traces the event arguments.
                    platforminfoProvider.ScreenResolutionChanged += OnScreenResolutionChanged;
                }

                if (trackerManager == null)
                {
                    // Created once and then reused, so later calls share the first provider.
                    trackerManager = new TrackerManager(platforminfoProvider);
                }

                theTracker = trackerManager.GetTracker(ATrackID);

                theTracker.AppName = m_AppTitle;
                theTracker.AppId = m_AppID;
                theTracker.AppVersion = m_AppVersion;

                Trace.WriteLineIf(m_bDebug, "Start Tracking: " + ATrackID, m_dTAG);
                Trace.Flush();

                // Stays false if GetTracker returned null, so a later StartTracking has nothing to
                // close.
                IsTracking = (theTracker == null) ? false : true;
            }
            catch (Exception ex)
            {
                // Failures are reported through Util.PrintDebug instead of the m_bDebug-gated
                // trace. IsTracking keeps the false value it had on entry or that StopTracking
                // gave it.
                Meltazo.Util.PrintDebug("Start Tracking Error: " + ex.ToString());
            }
        }

        public static void StopTracking()
        {
            // Cleared before CloseTracker, so the flag is already false even if closing throws.
            IsTracking = false;

            if ((trackerManager != null) && (theTracker != null))
            {
                trackerManager.CloseTracker(theTracker);
            }

            theTracker = null;
        }

        public static void ReleaseTracker()
        {
            // Drops the references without calling CloseTracker. The next StartTracking rebuilds
            // the provider and manager, reading the user id, user agent, screen depth and window
            // size again.
            theTracker = null;
            trackerManager = null;
            platforminfoProvider = null;
        }

        private static int? GetScreenColorDepthBits()
        {
            // Stays null when the primary screen can't be queried, and the provider's property
            // accepts the nullable value.
            int? depth = null;

            try
            {
                depth = System.Windows.Forms.Screen.PrimaryScreen.BitsPerPixel;
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(m_bDebug, "Error when getting primary screen bits per pixel: " + ex.ToString(), m_dTAG);
            }

            return depth;
        }

        /// <summary>
        /// Only logs. SetScreenRect is what writes a new resolution into the provider.
        /// </summary>
        private static void OnScreenResolutionChanged(object sender, EventArgs e)
        {
            Trace.WriteLineIf(m_bDebug, e.ToString(), m_dTAG);
        }

        public static void SetAppTitle(String title)
        {
            m_AppTitle = title;
        }

        public static void SetAppID(String softwareID)
        {
            m_AppID = softwareID;
        }

        public static void SetAppVersion(String version)
        {
            m_AppVersion = version;
        }

        public static void SetScreenRect(System.Drawing.Rectangle AScreenRect)
        {
            // Stored for when the provider is first built. If the provider already exists, its
            // ScreenResolution is also replaced, so a change after start reaches it.
            m_ScreenRect = AScreenRect;

            if (platforminfoProvider != null)
            {
                platforminfoProvider.ScreenResolution = new Dimensions(m_ScreenRect.Width, m_ScreenRect.Height);
            }
        }

        public static void SetAppDimension(int width, int height)
        {
            m_AppWidth = width;
            m_AppHeight = height;
        }

        /// <summary>
        /// Internal function to get unique tracker user ID
        /// </summary>
        /// <returns></returns>
        private static String GetUniqueTrackerUserID()
        {
            // The id is kept in the UserID value of the current user's registry key. The first run
            // stores a new random GUID, and later runs reuse it, so each Windows user keeps one
            // anonymous id.
            String strKeyID = @"UserID";
            String sValue = MeltazoUtil.GetCurrentUserRegistryKey("", strKeyID, "");

            if (String.IsNullOrEmpty(sValue))
            {
                sValue = Guid.NewGuid().ToString();
                MeltazoUtil.SetCurrentUserRegistryKey("", strKeyID, sValue);
            }

            return sValue;
        }

        private static String GetOperatingSystemVersion()
        {
            // Returns an empty string when the OS version can't be read.
            String osVersion = "";
            try
            {
                osVersion = System.Environment.OSVersion.ToString();
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(m_bDebug, "Error when getting OS version: " + ex.ToString(), m_dTAG);
            }
            
            return osVersion;
        }

        /// <summary>
        /// Get User Agent
        /// </summary>
        /// <returns></returns>
        private static String GetUserAgentString()
        {
            // The same value is both the StringBuilder capacity and the size passed by reference
            // to the native call.
            uint bufSize = 1024;    // size of the buffer
            System.Text.StringBuilder userAgent = new System.Text.StringBuilder((int)bufSize);

            try
            {
                // Option 0 is passed and the return code isn't checked. After a successful call,
                // any "Tablet PC" text is removed from the string. If the call throws, the builder
                // is still empty and "" is returned.
                ObtainUserAgentString(0, userAgent, ref bufSize);
                // From http://stackoverflow.com/questions/5350356/geolocation-tablet-pc-browser
                userAgent.Replace("Tablet PC", "");
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(m_bDebug, "Error when getting user agent: " + ex.ToString(), m_dTAG);
            }

            return userAgent.ToString();
        }

        /// <summary>
        /// Public helper method for retrieving tracking id from ini file.
        /// </summary>
        /// <returns></returns>
        public static String GetDebugTrackerID()
        {
            String strID = "";

            // Returns the TrackerID value, or "" when the INI file is missing or the key is empty.
            if (GetProjectIniFlag("Debug", "TrackerID", "", ref strID))
            {
                return strID;
            }

            return "";
        }

        /// <summary>
        /// Public helper method for reading debug output file name from ini file.
        /// </summary>
        /// <returns></returns>
        public static String GetDebugOutputFile()
        {
            String strOutput = "";
            // GetProjectIniFlag returns true whenever the INI file exists, so any INI file turns
            // debug tracing on even without an Output key. In that case the returned name is ""
            // and no file listener is opened.
            if (GetProjectIniFlag("Debug", "Output", "", ref strOutput))
            {
                m_bDebug = true;
                return strOutput;
            }

            return "";
        }

        private static bool GetProjectIniFlag(String category, String key, String defaultvalue, ref String value)
        {
            // Returns true when the INI file exists, whether or not the key is present; value is
            // then the key's text or the default. When the file is missing, it returns false and
            // leaves value unchanged.
            String inifile = GetProjectIniFilename();
            if (File.Exists(inifile))
            {
                String strIniValue = GetIniFileString(inifile, category, key, defaultvalue);
                // An empty read is replaced by the default. Every caller passes "", so for them
                // the result is the same.
                if (strIniValue != "")
                {
                    value = strIniValue;
                }
                else
                {
                    value = defaultvalue;
                }

                return true;
            }        

            return false;
        }

        /// <summary>
        /// Get ini file path.
        /// </summary>
        /// <returns></returns>
        private static String GetProjectIniFilename()
        {
            // BaseDirectory is the folder the application runs from, not the current working
            // directory.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProjectIniFile);
        }

        /// <summary>
        /// Read ini file string.
        /// </summary>
        [DllImport("KERNEL32.DLL", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "GetPrivateProfileStringW", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int GetPrivateProfileString(String lpAppName, String lpKeyName, String lpDefault, String lpReturnString, int nSize, String lpFilename);
        
        private static String GetIniFileString(String iniFile, String category, String key, String defaultValue)
        {
            // Where kernel32 isn't there (as under test on Linux), the program's own INI reader.
            if (!OperatingSystem.IsWindows())
                return Util.GetIniFileString(iniFile, category, key, defaultValue);

            // The native call fills a 1024-character buffer with the value followed by a NUL. The
            // text before the first NUL is returned, so "abc\0 ..." gives "abc". When the key is
            // missing, the API copies the default into the buffer.
            String ret = new String(' ', 1024);
            GetPrivateProfileString(category, key, defaultValue, ret, 1024, iniFile);
            return ret.Split('\0')[0];
        }

        /// <summary>
        /// Public method to send event to GA
        /// </summary>
        /// <param name="ACategory"></param>
        /// <param name="AAction"></param>
        /// <param name="ALabel"></param>
        /// <param name="AValue"></param>
        public static void SendEvent(String ACategory, String AAction, String ALabel, long AValue)
        {
            // Without a tracker the event is dropped silently, and no trace line is written
            // either.
            if (theTracker != null)
            {
                theTracker.SendEvent(ACategory, AAction, ALabel, AValue);

                // Logged after sending, each field quoted. For example, Usage, Equalizer, Both, 0
                // is written as "Usage" / "Equalizer" / "Both" / "0".
                Trace.WriteLineIf(m_bDebug, String.Format("SendEvent: \"{0}\" / \"{1}\" / \"{2}\" / \"{3}\"",
                    ACategory, AAction, ALabel, AValue), m_dTAG);
                Trace.Flush();
            }
        }

        /// <summary>
        /// Public method to send view name to GA
        /// </summary>
        /// <param name="AScreenName"></param>
        public static void SendView(String AScreenName)
        {
            // Like SendEvent, a missing tracker makes this a silent no-op.
            if (theTracker != null)
            {
                theTracker.SendView(AScreenName);

                Trace.WriteLineIf(m_bDebug, "SendView: " + AScreenName, m_dTAG);
                Trace.Flush();
            }
        }

        /// <summary>
        /// Public method to send application launch event to GA
        /// </summary>
        public static void SendApplicationLaunchEvent()
        {
            // LastUsed holds a DateTime.ToBinary value, and 0 means no value was stored, which
            // gives a day count of 0.
            long lastUsed = MeltazoUtil.GetCurrentUserRegistryKey("", "LastUsed", 0);
            double days = 0;
            Int64 iDays = 0;

            try
            {
                if (lastUsed == 0)
                {
                    days = 0;
                }
                else
                {
                    // Example: a value stored 2.6 days ago gives TotalDays 2.6, which rounds to 3
                    // and is sent as the event value. Math.Round rounds halves to even, so 2.5
                    // days gives 2.
                    DateTime iLastusedDT = DateTime.FromBinary(lastUsed);
                    TimeSpan ts = DateTime.Now - iLastusedDT;
                    days = Math.Round(ts.TotalDays);
                    iDays = Convert.ToInt64(days);
                }

                Trace.WriteLineIf(m_bDebug, "Last used since " + iDays.ToString() + " days ago\n\r", m_dTAG);
                Trace.Flush();
            }
            catch { }
            
            // A bad stored value makes FromBinary throw and the empty catch swallows it. iDays is
            // then still 0, and the launch event is sent anyway with the app title as its label.
            SendEvent(strGAUsage, strGAApplicationLaunch, m_AppTitle, iDays);
        }

        /// <summary>
        /// Public method to send equalizer usage event to GA
        /// </summary>
        public static void SendEqualizerUsageEvent(uint Usage)
        {
            String ALabel = "";
            // Usage codes map to labels: 1 is graphic equalizer only, 2 is bass/treble slider
            // only, and 3 is both. Any other code sends nothing.
            switch (Usage)
            {
                case 1:
                    ALabel = strGALbEqualizerOnly;
                    break;
                case 2:
                    ALabel = strGALbBassTrebleOnly;
                    break;
                case 3:
                    ALabel = strGALbBoth;
                    break;

                default:
                    return;
            }

            // The event value is always 0; the choice is carried only by the label.
            SendEvent(strGAUsage, strGAActEqualizer, ALabel, 0);
        }
    }
}

/*
 * Wraps a native audio endpoint library reached through MeltazoLegacy. It registers native
 * callbacks for device changes and master-volume changes, starts and stops input monitoring, and
 * reads or writes master volume, mute, mic boost and automatic gain control. The constructor wraps
 * two private procedures in delegates and registers the device-notification one at once. The
 * volume one is registered later, per playback endpoint, by RegisterPlaybackMasterVolumeCallback
 * or UpdateWindowsPlaybackEndptID. Native notifications are copied into managed structs and passed
 * on to private events that callers subscribe to, and ShutDown releases the callbacks and then any
 * running monitor.
 */
using System;
using System.Runtime.InteropServices;

namespace Meltazo
{
    public class CTAudioLibrary
    {
        /// <summary>
        /// Passed as the event context for every mic boost and AGC write made by this class.
        /// </summary>
        public Guid CTAppGUID = new Guid("5151294E-8B76-4FD9-9136-A74E6693A8F1");
        /// <summary>
        /// Event context passed with every master volume and mute write made here;
        /// WindowsPlaybackVolumeCallbackProcedure drops notifications that carry it, so its event
        /// reports only changes made elsewhere.
        /// </summary>
        Guid CTAppMasterVolGUID = new Guid("749c1284-ddc2-4100-affd-721d9ab1e8fe");

        /// <summary>
        /// Playback endpoint whose volume callback is currently tracked; while it is empty every
        /// Windows playback getter returns its fallback and every setter does nothing.
        /// </summary>
        String WindowsPlaybackEndptID = "";
        /// <summary>
        /// Native handle of that volume registration; IntPtr.Zero means no registration is open.
        /// </summary>
        IntPtr WindowsPlaybackVolHandle = IntPtr.Zero;

        /// <summary>
        /// Last known Windows default capture endpoint for each role, filled lazily by
        /// IsWindowsRecordingEndpointID and changed by UpdateWindowsRecordingEndptID.
        /// </summary>
        String WinRecordingConsoleEndptID = "";
        String WinRecordingMultimediaEndptID = "";
        String WinRecordingCommunicationsEndptID = "";

        /// <summary>
        /// Handle and success flag from the constructor's notification registration;
        /// UnregisterAllCallback releases the handle only when the flag is set.
        /// </summary>
        IntPtr DeviceNotifyHandle = IntPtr.Zero;
        Boolean DeviceNotifyRegistered;

        /// <summary>
        /// Plain storage for callers; nothing in this class reads this value or the next four.
        /// </summary>
        String CurrentPlaybackEndptID = "";
        public String PlaybackEndpointID
        {
            get { return CurrentPlaybackEndptID; }
            set { CurrentPlaybackEndptID = value; }
        }

        String CurrentActivePlaybackEndptID = "";
        public String ActivePlaybackEndpointID
        {
            get { return CurrentActivePlaybackEndptID; }
            set { CurrentActivePlaybackEndptID = value; }
        }

        String CurrentRecordingEndptID = "";
        public String RecordingEndpointID
        {
            get { return CurrentRecordingEndptID; }
            set { CurrentRecordingEndptID = value; }
        }

        String CurrentAdapterName = "";
        public String AdapterName
        {
            get { return CurrentAdapterName; }
            set { CurrentAdapterName = value; }
        }

        String CurrentHardwareID = "";
        public String HardwareID
        {
            get { return CurrentHardwareID; }
            set { CurrentHardwareID = value; }
        }

        /// <summary>
        /// Delegates handed to native code as function pointers; holding them in fields keeps them
        /// reachable for as long as this object lives, which native calls made later depend on.
        /// </summary>
        MeltazoLegacy.PFNCTREGISTERVOLUMEPROC WindowsPlaybackVolumeCallbackProc;
        MeltazoLegacy.PFNCTREGISTERNOTIFYPROC DeviceNotifyProc;
        public static int AUDIOLIB_MSG_CALLBACK = 1025;

        //Callback
        private event AudioLibMasterVolumeCallbackHandle WindowsPlaybackVolumeCallback;
        /// <summary>
        /// This event and the one above are raised from the native callback procedures; handlers
        /// are only ever added, by the Register methods, and never removed here.
        /// </summary>
        private event AudioLibDeviceNotifyCallbackHandle AudioLibDeviceNotifyCallback;

        /// <summary>
        /// Handle of the running input monitor; while it is non-zero StartMonitorAudioInputEndpoint
        /// refuses to start another.
        /// </summary>
        IntPtr MonitorHandle = IntPtr.Zero;

        public CTAudioLibrary()
        {
            // Both delegates are created before any registration because the native calls below
            // and later take them.
            DeviceNotifyProc = new MeltazoLegacy.PFNCTREGISTERNOTIFYPROC(this.DeviceNotifyProcedure);
            WindowsPlaybackVolumeCallbackProc = new MeltazoLegacy.PFNCTREGISTERVOLUMEPROC(this.WindowsPlaybackVolumeCallbackProcedure);

            ProductInfo.GetMeltazoProductID();

            //Register Notificaion for Device
            MeltazoLegacy.CTAUDENDPOINTRESULT status;
            // The result only sets DeviceNotifyRegistered; a failure is not raised, so the object
            // is still built, just without device notifications.
            status = MeltazoLegacy.CSCTRegisterNotificationCallback(DeviceNotifyProc, 0, ref DeviceNotifyHandle);
            if (status == MeltazoLegacy.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
                DeviceNotifyRegistered = true;
            else
                DeviceNotifyRegistered = false;
        }

        public void ShutDown()
        {
            // Callbacks are released first, then the monitor is stopped.
            UnregisterAllCallback();
            StopMonitorAudioInputEndpoint();
        }

        public Boolean StartMonitorAudioInputEndpoint(String APlaybackEndpointID, String ARecordingEndpointID, float AOutputVolume)
        {
            // Only one monitor at a time: a second start returns false and leaves the existing one
            // running.
            if (MonitorHandle != IntPtr.Zero)
                return false;

            MeltazoLegacy.CTAUDENDPOINTRESULT status;

            MeltazoLegacy.CTAUDENCODING Encoding = new MeltazoLegacy.CTAUDENCODING();
            // The size field is set to the struct's marshaled size before the native call reads
            // it.
            Encoding.dwSize = (uint)Marshal.SizeOf(Encoding);
            Encoding.guidCTAudEncoding = new Guid(MeltazoLegacy.CTAUDENCODING_Default);
            // The recording ID goes first and the playback ID second, the reverse of this method's
            // parameters; on success MonitorHandle receives the handle
            // StopMonitorAudioInputEndpoint later closes.
            status = MeltazoLegacy.CSCTStartMonitorAudioInputEndpointEx2(ARecordingEndpointID, APlaybackEndpointID, uint.MaxValue, uint.MaxValue,
                                                                    MeltazoLegacy.CTAUDOUTPUTMONITORINGFLAG.CTAUDOUTPUTMONITORINGFLAG_Default, Encoding,
                                                                    IntPtr.Zero, AOutputVolume, ref MonitorHandle);
            if (status != MeltazoLegacy.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
                return false;
            else
                return true;
        }

        public void StopMonitorAudioInputEndpoint()
        {
            // Does nothing when no monitor runs; clearing the handle lets a new monitor be
            // started.
            if (MonitorHandle != IntPtr.Zero)
            {
                MeltazoLegacy.CSCTStopMonitorAudioInputEndpoint(MonitorHandle);
                MonitorHandle = IntPtr.Zero;
            }
        }

        public Boolean RegisterDeviceNotifyCallback(AudioLibDeviceNotifyCallbackHandle ACallbackHandle)
        {
            // Only adds the handler; no native call is made here because the notification callback
            // was registered in the constructor, so the result is always true.
            AudioLibDeviceNotifyCallback += ACallbackHandle;
            return true;
        }

        public Boolean RegisterPlaybackMasterVolumeCallback(AudioLibMasterVolumeCallbackHandle ACallbackHandle)
        {
            MeltazoLegacy.CTAUDENDPOINTROLE role = MeltazoLegacy.CTAUDENDPOINTROLE.CTAUDENDPOINTROLE_Console;
            // The Windows default render endpoint for the console role is looked up on each call,
            // so a changed default moves the registration to the new endpoint.
            String DefaultPlaybackEndptID = MalLgcyLib.GetWindowDefaultEndpointID(MeltazoLegacy.CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Render, role);
            // A native callback on a different endpoint is removed so it is registered again below.
            if (DefaultPlaybackEndptID != WindowsPlaybackEndptID && WindowsPlaybackVolHandle != IntPtr.Zero)
            {
                MeltazoLegacy.CSCTUnregisterVolumeCallback(WindowsPlaybackVolHandle);
                WindowsPlaybackVolHandle = IntPtr.Zero;
            }
            WindowsPlaybackEndptID = DefaultPlaybackEndptID;
            MeltazoLegacy.CTAUDENDPOINTRESULT result;
            // An empty ID returns false without adding the handler or registering anything.
            if (WindowsPlaybackEndptID != "")
            {
                // The handler is added on every call that gets here, so registering the same
                // handler twice makes it run twice per notification.
                WindowsPlaybackVolumeCallback += ACallbackHandle;
                // The native callback is registered only when none is open; if one is already open
                // for this endpoint the call just adds the handler and returns true.
                if (WindowsPlaybackVolHandle == IntPtr.Zero)
                {
                    result = MeltazoLegacy.CSCTRegisterVolumeCallback(WindowsPlaybackEndptID, WindowsPlaybackVolumeCallbackProc, 0, ref WindowsPlaybackVolHandle);
                    if (result != MeltazoLegacy.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
                        return false;
                    else
                        return true;
                }
                return true;
            }
            else
                return false;

        }

        /// <summary>
        /// Moves the native volume registration to AEndpointID. The return value says whether the
        /// ID differed from the tracked one; AResult says whether the new registration succeeded
        /// and is false for an empty ID. When the ID is unchanged it returns false and leaves
        /// AResult as passed. Unlike RegisterPlaybackMasterVolumeCallback it adds no handler.
        /// </summary>
        public Boolean UpdateWindowsPlaybackEndptID(String AEndpointID, ref Boolean AResult)
        {
            MeltazoLegacy.CTAUDENDPOINTRESULT result;
            if (WindowsPlaybackEndptID != AEndpointID)
            {
                /* Unregister Old Device CallBack function */
                if (WindowsPlaybackVolHandle != IntPtr.Zero)
                {
                    MeltazoLegacy.CSCTUnregisterVolumeCallback(WindowsPlaybackVolHandle);
                    WindowsPlaybackVolHandle = IntPtr.Zero;
                }
                WindowsPlaybackEndptID = AEndpointID;
                if (WindowsPlaybackEndptID != "")
                {
                    result = MeltazoLegacy.CSCTRegisterVolumeCallback(WindowsPlaybackEndptID, WindowsPlaybackVolumeCallbackProc, 0, ref WindowsPlaybackVolHandle);
                    if (result != MeltazoLegacy.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
                        AResult = false;
                    else
                        AResult = true;
                }
                else
                    AResult = false;

                return true;
            }
            return false; //WindowsPlaybackEndptID == AEndpointID
        }

        /// <summary>
        /// Stores AEndpointID for one capture role and returns true when the three role IDs, joined
        /// in a fixed order, differ from before. Example: with console A, multimedia A and
        /// communications B, setting console to A joins AAB both times and returns false; setting
        /// it to C gives CAB and returns true. A role outside the three cases changes nothing and
        /// returns false.
        /// </summary>
        public Boolean UpdateWindowsRecordingEndptID(String AEndpointID, MeltazoLegacy.CTAUDENDPOINTROLE AAudEndpointRole)
        {
            String CombinedOldWinRecordingEndptID = WinRecordingConsoleEndptID + WinRecordingMultimediaEndptID + WinRecordingCommunicationsEndptID;
            switch (AAudEndpointRole)
            {
                case MeltazoLegacy.CTAUDENDPOINTROLE.CTAUDENDPOINTROLE_Console:
                    WinRecordingConsoleEndptID = AEndpointID;
                    break;
                case MeltazoLegacy.CTAUDENDPOINTROLE.CTAUDENDPOINTROLE_Multimedia:
                    WinRecordingMultimediaEndptID = AEndpointID;
                    break;
                case MeltazoLegacy.CTAUDENDPOINTROLE.CTAUDENDPOINTROLE_Communications:
                    WinRecordingCommunicationsEndptID = AEndpointID;
                    break;
            }
            String CombinedNewWinRecordingEndptID = WinRecordingConsoleEndptID + WinRecordingMultimediaEndptID + WinRecordingCommunicationsEndptID;

            if (CombinedOldWinRecordingEndptID != CombinedNewWinRecordingEndptID)
                return true;
            else
                return false;

        }
        /// <summary>
        /// Releases the playback volume callback if one is open, and the device notification only
        /// if the constructor registered it; a non-zero result from the latter is only logged.
        /// </summary>
        void UnregisterAllCallback()
        {
            MeltazoLegacy.CTAUDENDPOINTRESULT result;
            if (WindowsPlaybackVolHandle != IntPtr.Zero)
                MeltazoLegacy.CSCTUnregisterVolumeCallback(WindowsPlaybackVolHandle);
            if (DeviceNotifyRegistered && (result = MeltazoLegacy.CSCTUnregisterNotificationCallback(DeviceNotifyHandle)) != 0)
                Util.PrintDebug("Error: Unregister Notification Callback");
        }

        //General master volume methods
        public Boolean RegisterMasterVolumeCallback(String AEndpointID, MeltazoLegacy.PFNCTREGISTERVOLUMEPROC ACallbackFunc, ref IntPtr AHandle)
        {
            MeltazoLegacy.CTAUDENDPOINTRESULT result;
            // Works on any endpoint with a caller-supplied callback and handle, apart from the
            // Windows playback state kept in fields; an empty ID returns false without a native
            // call.
            if (AEndpointID != "")
            {
                result = MeltazoLegacy.CSCTRegisterVolumeCallback(AEndpointID, ACallbackFunc, 0, ref AHandle);
                if (result != MeltazoLegacy.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
                    return false;
                else
                    return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Passes AHandle to the native unregister call as given and reports whether it succeeded.
        /// </summary>
        public Boolean UnregisterMasterVolumeCallback(IntPtr AHandle)
        {
            MeltazoLegacy.CTAUDENDPOINTRESULT result;
            result = MeltazoLegacy.CSCTUnregisterVolumeCallback(AHandle);
            if (result != MeltazoLegacy.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
                return false;
            else
                return true;
        }
        /// <summary>
        /// Reads the level in decibels; an empty ID or a non-zero native result both return 0.
        /// </summary>
        public float GetMasterVolumeLevel(String AEndpointID)
        {
            MeltazoLegacy.CTAUDENDPOINTRESULT result;
            if (AEndpointID != "")
            {
                Boolean ReturnInDecibel = true;
                float CurrentLevelDB = 0;

                if ((result = MeltazoLegacy.CSCTGetMasterVolume(AEndpointID, ReturnInDecibel, ref CurrentLevelDB)) == 0)
                    return CurrentLevelDB;
                else
                    return 0; //Set to 0dB
            }
            else
                return 0; //Set to 0dB
        }
        /// <summary>
        /// Writes the value as decibels with CTAppMasterVolGUID as context; the native result is
        /// not checked, and an empty ID does nothing.
        /// </summary>
        public void SetMasterVolumeLevel(String AEndpointID, float AValue)
        {
            MeltazoLegacy.CTAUDENDPOINTRESULT result;
            if (AEndpointID != "")
                result = MeltazoLegacy.CSCTSetMasterVolume(AEndpointID, true, AValue, ref CTAppMasterVolGUID);
        }
        /// <summary>
        /// Returns the native mute state; an empty ID or a non-zero result reads as not muted.
        /// </summary>
        public Boolean GetMasterVolumeMute(String AEndpointID)
        {
            MeltazoLegacy.CTAUDENDPOINTRESULT result;
            if (AEndpointID != "")
            {
                Boolean CurrentMuted = false;

                if ((result = MeltazoLegacy.CSCTGetMute(AEndpointID, ref CurrentMuted)) == 0)
                    return CurrentMuted;
                else
                    return false; //Set to not muted
            }
            else
                return false; //Set to not muted
        }
        /// <summary>
        /// Logs the outcome of the write; the context GUID is the one the playback volume callback
        /// filters on.
        /// </summary>
        public void SetMasterVolumeMute(String AEndpointID, Boolean AMute)
        {
            MeltazoLegacy.CTAUDENDPOINTRESULT result;
            if (AEndpointID != "")
                if ((result = MeltazoLegacy.CSCTSetMute(AEndpointID, AMute, ref CTAppMasterVolGUID)) == 0)
                    Util.PrintDebug("Set Master Volume Mute: " + AMute);
                else
                    Util.PrintDebug("Fail to Set Master Volume Mute: " + AEndpointID);
        }

        //MICBOOST
        public Boolean RegisterMicBoostCallback(String AEndpointID, MeltazoLegacy.PFNCTREGISTERCONTROLCHANGEPROC ACallbackFunc, ref IntPtr AHandle)
        {
            MeltazoLegacy.CTAUDENDPOINTRESULT result;
            // Mode and context are passed through unchanged; the AGC open below passes mode 0
            // instead.
            UInt32 Mode = 1;
            Int32 Context = 0;

            // Opens the endpoint's volume node with the caller's callback; on success AHandle
            // receives the handle the other mic boost methods take.
            result = MeltazoLegacy.CSCTOpenKsNodeTypeVolumeOfAudioEndpoint(AEndpointID, Mode, ACallbackFunc, Context, ref AHandle);
            if (result != MeltazoLegacy.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
                return false;
            else
                return true;
        }
        /// <summary>
        /// A zero handle returns false without a native call; the caller owns the handle and clears
        /// it itself.
        /// </summary>
        public Boolean UnregisterMicBoostCallback(IntPtr AHandle)
        {
            MeltazoLegacy.CTAUDENDPOINTRESULT result;
            if (AHandle != IntPtr.Zero)
            {
                result = MeltazoLegacy.CSCTCloseKsNodeTypeVolumeOfAudioEndpoint(AHandle);
                if (result != MeltazoLegacy.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
                    return false;
                else
                    return true;
            }
            else
                return false;
        }
        /// <summary>
        /// The min, max and step come only from the native call; with a zero handle the refs keep
        /// the values the caller passed and false is returned.
        /// </summary>
        public Boolean GetMicBoostInfo(IntPtr AHandle, ref float AMinLevelDB, ref float AMaxLevelDB, ref float AStepDB)
        {
            MeltazoLegacy.CTAUDENDPOINTRESULT result;
            if (AHandle != IntPtr.Zero)
            {
                result = MeltazoLegacy.CSCTGetLevelRangeOfKsNodeTypeVolumeOfAudioEndpoint(AHandle, ref AMinLevelDB, ref AMaxLevelDB, ref AStepDB);
                if (result == MeltazoLegacy.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }
        public float GetMicBoostValue(IntPtr AHandle)
        {
            MeltazoLegacy.CTAUDENDPOINTRESULT result;
            if (AHandle != IntPtr.Zero)
            {
                // This read asks with the decibel flag off; a zero handle or a non-zero native
                // result returns 0.
                Boolean ReturnInDecibel = false;
                float CurrentLevelDB = 0;

                if ((result = MeltazoLegacy.CSCTGetLevelOfKsNodeTypeVolumeOfAudioEndpoint(AHandle, ReturnInDecibel, ref CurrentLevelDB)) == 0)
                    return CurrentLevelDB;
                else
                    return 0;
            }
            else
                return 0;
        }
        public Boolean SetMicBoostValue(IntPtr AHandle, float ANewLevelDB)
        {
            MeltazoLegacy.CTAUDENDPOINTRESULT result;
            if (AHandle != IntPtr.Zero)
            {
                // The write uses the same decibel flag as the read and CTAppGUID as context, and
                // reports whether the native call succeeded.
                Boolean ReturnInDecibel = false;

                Util.PrintDebug("Set Mic Boost Value: " + ANewLevelDB);
                result = MeltazoLegacy.CSCTSetLevelOfKsNodeTypeVolumeOfAudioEndpoint(AHandle, ReturnInDecibel, ANewLevelDB, ref CTAppGUID);
                if (result != MeltazoLegacy.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
                    return false;
                else
                    return true;
            }
            else
                return false;
        }

        //MIC AGC
        public Boolean RegisterMicAGCCallback(String AEndpointID, MeltazoLegacy.PFNCTREGISTERCONTROLCHANGEPROC ACallbackFunc, ref IntPtr AHandle)
        {
            MeltazoLegacy.CTAUDENDPOINTRESULT result;
            UInt32 Mode = 0;
            Int32 Context = 0;

            // Opens the endpoint's automatic gain control node; on success AHandle is the handle
            // the AGC methods below need.
            result = MeltazoLegacy.CSCTOpenKsNodeTypeAutoGainControlOfAudioEndpoint(AEndpointID, Mode, ACallbackFunc, Context, ref AHandle);
            if (result != MeltazoLegacy.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
                return false;
            else
                return true;
        }

        public Boolean UnregisterMicAGCCallback(IntPtr AHandle)
        {
            MeltazoLegacy.CTAUDENDPOINTRESULT result;
            if (AHandle != IntPtr.Zero)
            {
                result = MeltazoLegacy.CSCTCloseKsNodeTypeAutoGainControlOfAudioEndpoint(AHandle);
                if (result != MeltazoLegacy.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
                    return false;
                else
                    return true;
            }
            else
                return false;
        }
        public Boolean GetMicAGCState(IntPtr AHandle)
        {
            MeltazoLegacy.CTAUDENDPOINTRESULT result;
            if (AHandle != IntPtr.Zero)
            {
                Boolean CurrentEnable = false;

                // A zero handle and a non-zero native result both read as disabled.
                if ((result = MeltazoLegacy.CSCTGetStateOfKsNodeTypeAutoGainControlOfAudioEndpoint(AHandle, ref CurrentEnable)) == 0)
                    return CurrentEnable;
            }
            return false;
        }

        public Boolean SetMicAGCValue(IntPtr AHandle, Boolean ANewEnable)
        {
            MeltazoLegacy.CTAUDENDPOINTRESULT result;
            if (AHandle != IntPtr.Zero)
            {
                // Writes the enable state with CTAppGUID as context and reports whether the native
                // call succeeded.
                result = MeltazoLegacy.CSCTSetStateOfKsNodeTypeAutoGainControlOfAudioEndpoint(AHandle, ANewEnable, ref CTAppGUID);
                if (result != MeltazoLegacy.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
                    return false;
                else
                    return true;
            }
            else
                return false;
        }

        //WINDOWS DEFAULT ENDPOINT
        public String GetWindowsPlaybackEndpointID()
        {
            // Returns the endpoint last chosen by RegisterPlaybackMasterVolumeCallback or
            // UpdateWindowsPlaybackEndptID, or empty if none was chosen.
            return WindowsPlaybackEndptID;
        }
        public Boolean IsWindowsRecordingEndpointID(String AEndpointID)
        {
            // Each role ID is fetched from Windows only while it is empty, so later default
            // changes reach these fields only through UpdateWindowsRecordingEndptID.
            if (WinRecordingConsoleEndptID == "")
                WinRecordingConsoleEndptID = MalLgcyLib.GetWindowDefaultEndpointID(MeltazoLegacy.CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Capture, MeltazoLegacy.CTAUDENDPOINTROLE.CTAUDENDPOINTROLE_Console);
            if (WinRecordingMultimediaEndptID == "")
                WinRecordingMultimediaEndptID = MalLgcyLib.GetWindowDefaultEndpointID(MeltazoLegacy.CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Capture, MeltazoLegacy.CTAUDENDPOINTROLE.CTAUDENDPOINTROLE_Multimedia);
            if (WinRecordingCommunicationsEndptID == "")
                WinRecordingCommunicationsEndptID = MalLgcyLib.GetWindowDefaultEndpointID(MeltazoLegacy.CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Capture, MeltazoLegacy.CTAUDENDPOINTROLE.CTAUDENDPOINTROLE_Communications);

            // True only when the ID is the default for all three roles; with console and
            // multimedia A and communications B, asking about A gives false.
            if ((AEndpointID == WinRecordingConsoleEndptID) && (AEndpointID == WinRecordingMultimediaEndptID) && (AEndpointID == WinRecordingCommunicationsEndptID))
                return true;
            else
                return false;
        }

        public double GetWindowsPlaybackVolume()
        {
            MeltazoLegacy.CTAUDENDPOINTRESULT result;
            // Unlike GetMasterVolumeLevel, an empty ID or a failed read returns -1 rather than 0.
            if (WindowsPlaybackEndptID != "")
            {
                Boolean ReturnInDecibel = true;
                float CurrentLevelDB = 0;

                if ((result = MeltazoLegacy.CSCTGetMasterVolume(WindowsPlaybackEndptID, ReturnInDecibel, ref CurrentLevelDB)) == 0)
                    return CurrentLevelDB;
                else
                    return -1;
            }
            else
                return -1;
        }
        public void SetWindowsPlaybackVolume(double AVolume)
        {
            MeltazoLegacy.CTAUDENDPOINTRESULT result;
            if (WindowsPlaybackEndptID != "")
            {
                Util.PrintDebug("Set Master Volume " + AVolume);
                // The double is narrowed to float for the native call, and the result is not
                // checked.
                result = MeltazoLegacy.CSCTSetMasterVolume(WindowsPlaybackEndptID, true, (float)AVolume, ref CTAppMasterVolGUID);
            }
        }
        public Boolean GetWindowsPlaybackMute()
        {
            MeltazoLegacy.CTAUDENDPOINTRESULT result;
            if (WindowsPlaybackEndptID != "")
            {
                Boolean CurrentMuted = false;

                if ((result = MeltazoLegacy.CSCTGetMute(WindowsPlaybackEndptID, ref CurrentMuted)) == 0)
                    return CurrentMuted;
                else
                    return false; //Set to not muted
            }
            else
                return false; //Set to not muted
        }
        public void SetWindowsPlaybackMute(Boolean AMute)
        {
            MeltazoLegacy.CTAUDENDPOINTRESULT result;
            if (WindowsPlaybackEndptID != "")
                result = MeltazoLegacy.CSCTSetMute(WindowsPlaybackEndptID, AMute, ref CTAppMasterVolGUID);
        }

        //CALLBACK PROCEDURE
        MeltazoLegacy.CTAUDENDPOINTRESULT WindowsPlaybackVolumeCallbackProcedure(IntPtr CTRegisterVolumeProcData, Int32 lparamUserData)
        {
            // The native pointer is copied into a managed struct before any field is read.
            MeltazoLegacy.CTREGISTERVOLUMEPROC_DATA CTRegisterVolumeProc_Data = new MeltazoLegacy.CTREGISTERVOLUMEPROC_DATA();
            CTRegisterVolumeProc_Data = (MeltazoLegacy.CTREGISTERVOLUMEPROC_DATA)Marshal.PtrToStructure(CTRegisterVolumeProcData, typeof(MeltazoLegacy.CTREGISTERVOLUMEPROC_DATA));

            // The event fires only when the change carries a context other than
            // CTAppMasterVolGUID, concerns the endpoint currently tracked, and has a subscriber;
            // notifications for any other endpoint are dropped here.
            if ((CTRegisterVolumeProc_Data.guidEventContext != CTAppMasterVolGUID) && (CTRegisterVolumeProc_Data.lpcwszAudEndpointID == WindowsPlaybackEndptID) &&
                (WindowsPlaybackVolumeCallback != null))
                WindowsPlaybackVolumeCallback(CTRegisterVolumeProc_Data.flMasterVolume, CTRegisterVolumeProc_Data.fMuted);

            // Success is returned to the native side whether or not the event fired.
            return MeltazoLegacy.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }

        //Find Hardware if proc
        MeltazoLegacy.CTAUDENDPOINTRESULT DeviceNotifyProcedure(MeltazoLegacy.CTREGISTERNOTIFYPROCMSG msgCTRegisterNotifyProc, IntPtr lparamCTRegisterNotifyProcData, Int32 lparamUserData)
        {
            MeltazoLegacy.CTREGISTERNOTIFYPROC_DATA CTRegisterNotifyProc_Data = new MeltazoLegacy.CTREGISTERNOTIFYPROC_DATA();
            // The pointer parameter is copied into a managed struct before it is forwarded.
            CTRegisterNotifyProc_Data = (MeltazoLegacy.CTREGISTERNOTIFYPROC_DATA)Marshal.PtrToStructure(lparamCTRegisterNotifyProcData, typeof(MeltazoLegacy.CTREGISTERNOTIFYPROC_DATA));

            // Passes the message and the copied data to subscribers; with none, the notification
            // is only acknowledged.
            if (AudioLibDeviceNotifyCallback != null)
                AudioLibDeviceNotifyCallback(msgCTRegisterNotifyProc, CTRegisterNotifyProc_Data);

            return MeltazoLegacy.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }
    }

}

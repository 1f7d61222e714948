// Stand-in for the native audio-endpoint library (MeltazoLegacy): the real DLL is not part of this
// repository. This managed class simulates one USB audio device (hardware ID
// USB_VID_041E_PID_3247: a playback and a recording endpoint whose engine is the sound-engine
// stand-in) beside the computer's own output, with the members the program calls. Volume, mute,
// formats, defaults, monitoring and the last device per app are kept here; registered callbacks
// stay referenced and are called when what they watch changes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Meltazo
{
    public static partial class MeltazoLegacy
    {
        #region Product ID info
        public struct CTPRODUCTIDINFO_USB
        {
            public uint dwVendorID;
            public uint dwProductID;
        }

        public struct CTPRODUCTIDINFO_PRODUCT
        {
            public CTPRODUCTIDINFO_USB infoProductUSB;
        }

        public struct CTPRODUCTIDINFO
        {
            public CTPRODUCTIDINFO_PRODUCT infoProduct;
        }
        #endregion

        #region Types
        public const int S_FALSE = 1;

        public const string CTAUDENCODING_Default = "0f51820f-c1ab-44ba-9819-6e377dd9f9ce";
        public const string CTAUDENCODING_DolbyDigitalLive = "af02abef-04cf-4021-9c00-5466dc43d40a";
        public const string CTAUDENCODING_DTSInteractive = "75e28ad8-6c95-441d-8a0b-5df63e666bfd";

        public enum CTAUDENDPOINTRESULT
        {
            CTAUDENDPOINTRESULT_Success = 0,
            CTAUDENDPOINTRESULT_OperationFailed
        }

        public enum CTRESULT
        {
            CTRESULT_Success = 0,
            CTRESULT_OperationFailed
        }

        public enum CTAUDENDPOINTDATAFLOW
        {
            CTAUDENDPOINTDATAFLOW_Render,
            CTAUDENDPOINTDATAFLOW_Capture
        }

        public enum CTAUDENDPOINTROLE
        {
            CTAUDENDPOINTROLE_Console,
            CTAUDENDPOINTROLE_Multimedia,
            CTAUDENDPOINTROLE_Communications
        }

        public enum CTAUDENDPOINTSTATE
        {
            CTAUDENDPOINTSTATE_Active = 1,
            CTAUDENDPOINTSTATE_NotPresent = 4
        }

        public enum CTAUDOUTPUTMONITORINGFLAG
        {
            CTAUDOUTPUTMONITORINGFLAG_Default,
            CTAUDOUTPUTMONITORINGFLAG_ReturnErrorEvenThoughFailureMayBeRecoverable
        }

        public enum CTREGISTERNOTIFYPROCMSG
        {
            CTREGISTERNOTIFYPROCMSG_Unknown,
            CTREGISTERNOTIFYPROCMSG_PropertyValueChanged,
            CTREGISTERNOTIFYPROCMSG_DefaultDeviceChanged,
            CTREGISTERNOTIFYPROCMSG_DeviceAdded,
            CTREGISTERNOTIFYPROCMSG_DeviceRemoved,
            CTREGISTERNOTIFYPROCMSG_DeviceStateChanged
        }

        public enum CTPARTSUBTYPE
        {
            CTPARTSUBTYPE_OutputVolumeOfAudioInputEndpoint,
            CTPARTSUBTYPE_OutputMuteOfAudioInputEndpoint,
            CTPARTSUBTYPE_KsNodeTypeVolume,
            CTPARTSUBTYPE_KsNodeTypeAutoGainControl
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct CTAUDENDPOINT
        {
            public uint dwSize;
            public string lpwszID;
        }

        /// <summary>
        /// What the library knows of an endpoint; guidSoundCoreCLSID is empty when no engine
        /// serves it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct CTAUDENDPOINTINFO
        {
            public CTAUDENDPOINTDATAFLOW dataflowAudEndpoint;
            public CTAUDENDPOINTSTATE stateAudEndpoint;
            public string lpwszAdapterName;
            public string lpwszFullName;
            public Guid guidSoundCoreCLSID;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct CTREGISTERNOTIFYPROC_DATA
        {
            public string lpcwszAudEndpointID;
            public CTAUDENDPOINTDATAFLOW dataflowAudEndpoint;
            public CTAUDENDPOINTROLE roleAudEndpoint;
            public CTAUDENDPOINTSTATE stateAudEndpoint;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct CTREGISTERVOLUMEPROC_DATA
        {
            public string lpcwszAudEndpointID;
            public Guid guidEventContext;
            public bool fMuted;
            public float flMasterVolume;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CTREGISTERCONTROLCHANGEPROC_DATA
        {
            public Guid guidEventContext;
            public CTPARTSUBTYPE subtypePart;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CTREGISTERAUDIOENDPOINTMONITORINGCHANGEPROC_DATA
        {
            public bool fOutput;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CTAUDENCODING
        {
            public uint dwSize;
            public Guid guidCTAudEncoding;
        }

        public struct CTAUDENCODERCOLLECTION
        {
            public uint dwCount;
            public Guid[] guidCTAudEncoderArray;
        }

        public delegate CTAUDENDPOINTRESULT PFNCTREGISTERVOLUMEPROC(IntPtr pCTRegisterVolumeProcData, Int32 lparamUserData);
        public delegate CTAUDENDPOINTRESULT PFNCTREGISTERNOTIFYPROC(CTREGISTERNOTIFYPROCMSG msgCTRegisterNotifyProc, IntPtr lparamCTRegisterNotifyProcData, Int32 lparamUserData);
        public delegate CTAUDENDPOINTRESULT PFNCTREGISTERCONTROLCHANGEPROC(IntPtr pCTRegisterControlChangeProcData, IntPtr lparamUserData);
        public delegate CTAUDENDPOINTRESULT PFNCTREGISTERAUDIOENDPOINTMONITORINGCHANGEPROC(IntPtr pCTRegisterAudioEndpointMonitoringChangeProcData, int lparamUserData);
        #endregion

        #region Simulated system
        private class Endpoint
        {
            public string ID, Adapter, FullName, ProductDeviceID;
            public CTAUDENDPOINTDATAFLOW Flow;
            public CTAUDENDPOINTSTATE State = CTAUDENDPOINTSTATE.CTAUDENDPOINTSTATE_Active;
            public uint VendorID, ProductID;
            public Guid SoundCore;
            public float VolumeDB = -10f;
            public bool Mute, OutputMute, AutoGain;
            public float BoostDB;
            public uint SamplesPerSec = 48000, ChannelMask = 3;
            public ushort BitsPerSample = 16, Channels = 2;
            public Guid Format = new Guid("00000001-0000-0010-8000-00aa00389b71");     // PCM
            public string[] Encoders = new string[0];
        }

        private class Registration
        {
            public Delegate Proc;
            public Endpoint Endpoint;
            public CTPARTSUBTYPE Part;
            public string Source, Destination, Encoding;    // monitoring
        }

        private const float VolumeMinDB = -65.25f, VolumeMaxDB = 0f, BoostMaxDB = 30f, BoostStepDB = 10f;
        private static readonly object Lock = new object();

        private static readonly List<Endpoint> Endpoints = new List<Endpoint>
        {
            new Endpoint { ID = "{0.0.0.00000000}.{5156c5dd-612c-4991-840c-47ae3eabe90b}", Flow = CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Render,
                Adapter = "USB Audio Device", FullName = "Speakers (USB Audio Device)", VendorID = 0x041E, ProductID = 0x3247,
                ProductDeviceID = @"USB\VID_041E&PID_3247&MI_03\7&2A1B3C4D&0&0003", SoundCore = VellaZaAPI.SoundCoreFactory.CLSID },
            new Endpoint { ID = "{0.0.1.00000000}.{06eedeb6-ca3f-404c-9ffe-49787d0ab61f}", Flow = CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Capture,
                Adapter = "USB Audio Device", FullName = "Microphone (USB Audio Device)", VendorID = 0x041E, ProductID = 0x3247,
                ProductDeviceID = @"USB\VID_041E&PID_3247&MI_03\7&2A1B3C4D&0&0003", SoundCore = VellaZaAPI.SoundCoreFactory.CLSID,
                Encoders = new[] { CTAUDENCODING_Default } },
            new Endpoint { ID = "{0.0.0.00000000}.{4f9d38c6-1830-4407-855c-c32ed05db1ff}", Flow = CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Render,
                Adapter = "High Definition Audio Device", FullName = "Speakers (High Definition Audio Device)" },
        };

        // Default endpoint per data flow and role; the device is the default at start.
        private static readonly Dictionary<(CTAUDENDPOINTDATAFLOW, CTAUDENDPOINTROLE), Endpoint> Defaults = new Dictionary<(CTAUDENDPOINTDATAFLOW, CTAUDENDPOINTROLE), Endpoint>();
        private static readonly Dictionary<string, string> AppAdapters = new Dictionary<string, string>();
        private static readonly Dictionary<IntPtr, Registration> Registrations = new Dictionary<IntPtr, Registration>();
        private static int LastHandle;

        static MeltazoLegacy()
        {
            foreach (CTAUDENDPOINTROLE role in Enum.GetValues(typeof(CTAUDENDPOINTROLE)))
                foreach (Endpoint e in Endpoints.Take(2))
                    Defaults[(e.Flow, role)] = e;
        }

        private static Endpoint Find(string AEndpointID)
        {
            return Endpoints.FirstOrDefault(e => string.Equals(e.ID, AEndpointID, StringComparison.OrdinalIgnoreCase));
        }

        private static CTAUDENDPOINTRESULT Result(bool ASuccess)
        {
            return ASuccess ? CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success : CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_OperationFailed;
        }

        /// <summary>
        /// Registrations keep no user data, so every callback fired from here gets 0 (IntPtr.Zero
        /// for control changes) as its user data, not the value given on registration, which a
        /// user-data argument of a callback API exists to hand back.
        /// </summary>
        private static IntPtr Register(Registration ARegistration)
        {
            lock (Lock)
            {
                IntPtr handle = new IntPtr(++LastHandle);
                Registrations[handle] = ARegistration;
                return handle;
            }
        }

        private static CTAUDENDPOINTRESULT Unregister(IntPtr AHandle)
        {
            lock (Lock)
                return Result(Registrations.Remove(AHandle));
        }

        private static Registration Registered(IntPtr AHandle)
        {
            lock (Lock)
                return Registrations.TryGetValue(AHandle, out Registration r) ? r : null;
        }

        /// <summary>
        /// Calls every registered callback of type T that AFilter accepts with AData, copied to
        /// unmanaged memory as the native library hands it over.
        /// </summary>
        private static void Fire<T>(Func<Registration, bool> AFilter, object AData, Action<T, IntPtr> ACall) where T : Delegate
        {
            List<T> procs;
            lock (Lock)
                procs = Registrations.Values.Where(r => r.Proc is T && AFilter(r)).Select(r => (T)r.Proc).ToList();
            IntPtr data = Marshal.AllocHGlobal(Marshal.SizeOf(AData));
            Marshal.StructureToPtr(AData, data, false);
            try
            {
                foreach (T proc in procs)
                    ACall(proc, data);
            }
            finally
            {
                Marshal.DestroyStructure(data, AData.GetType());
                Marshal.FreeHGlobal(data);
            }
        }

        private static void NotifyDevice(CTREGISTERNOTIFYPROCMSG AMsg, Endpoint AEndpoint, CTAUDENDPOINTROLE ARole)
        {
            CTREGISTERNOTIFYPROC_DATA data = new CTREGISTERNOTIFYPROC_DATA { lpcwszAudEndpointID = AEndpoint.ID, dataflowAudEndpoint = AEndpoint.Flow, roleAudEndpoint = ARole, stateAudEndpoint = AEndpoint.State };
            Fire<PFNCTREGISTERNOTIFYPROC>(r => true, data, (p, d) => p(AMsg, d, 0));
        }

        private static void NotifyVolume(Endpoint AEndpoint, Guid AContext)
        {
            CTREGISTERVOLUMEPROC_DATA data = new CTREGISTERVOLUMEPROC_DATA { lpcwszAudEndpointID = AEndpoint.ID, guidEventContext = AContext, fMuted = AEndpoint.Mute, flMasterVolume = AEndpoint.VolumeDB };
            Fire<PFNCTREGISTERVOLUMEPROC>(r => r.Endpoint == AEndpoint, data, (p, d) => p(d, 0));
        }

        private static void NotifyControl(Endpoint AEndpoint, CTPARTSUBTYPE APart, Guid AContext)
        {
            CTREGISTERCONTROLCHANGEPROC_DATA data = new CTREGISTERCONTROLCHANGEPROC_DATA { guidEventContext = AContext, subtypePart = APart };
            Fire<PFNCTREGISTERCONTROLCHANGEPROC>(r => r.Endpoint == AEndpoint && r.Part == APart, data, (p, d) => p(d, IntPtr.Zero));
        }

        private static void NotifyMonitoring(Endpoint ASource)
        {
            CTREGISTERAUDIOENDPOINTMONITORINGCHANGEPROC_DATA data = new CTREGISTERAUDIOENDPOINTMONITORINGCHANGEPROC_DATA { fOutput = ASource.Flow == CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Render };
            Fire<PFNCTREGISTERAUDIOENDPOINTMONITORINGCHANGEPROC>(r => true, data, (p, d) => p(d, 0));
        }

        /// <summary>
        /// What the system's sound settings do when the user picks another default device: the
        /// default changes and the registered device callbacks hear of it.
        /// </summary>
        public static CTAUDENDPOINTRESULT CSCTSetDefaultAudioEndpoint(string AEndpointID, CTAUDENDPOINTROLE ARole)
        {
            Endpoint e = Find(AEndpointID);
            if (e == null || e.State != CTAUDENDPOINTSTATE.CTAUDENDPOINTSTATE_Active)
                return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_OperationFailed;
            lock (Lock)
            {
                if (Defaults[(e.Flow, ARole)] == e)
                    return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
                Defaults[(e.Flow, ARole)] = e;
            }
            NotifyDevice(CTREGISTERNOTIFYPROCMSG.CTREGISTERNOTIFYPROCMSG_DefaultDeviceChanged, e, ARole);
            return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }
        #endregion

        #region Endpoints
        public static CTRESULT CSCTGetDefaultAudioEndpointEx(CTAUDENDPOINTDATAFLOW ADataflow, CTAUDENDPOINTROLE ARole, uint AFlags, ref CTAUDENDPOINT AEndpoint)
        {
            lock (Lock)
            {
                if (!Defaults.TryGetValue((ADataflow, ARole), out Endpoint e) || e.State != CTAUDENDPOINTSTATE.CTAUDENDPOINTSTATE_Active)
                    return CTRESULT.CTRESULT_OperationFailed;
                AEndpoint.lpwszID = e.ID;
                return CTRESULT.CTRESULT_Success;
            }
        }

        public static CTRESULT CSCTReleaseAudioEndpoint(ref CTAUDENDPOINT AEndpoint)
        {
            AEndpoint.lpwszID = null;
            return CTRESULT.CTRESULT_Success;
        }

        /// <summary>
        /// Gives the endpoints of one data flow by index; the index past the last one fails.
        /// </summary>
        public static CTAUDENDPOINTRESULT CSCTEnumAudioEndpoints(CTAUDENDPOINTDATAFLOW ADataflow, uint AIndex, ref CTAUDENDPOINT AEndpoint)
        {
            Endpoint e = Endpoints.Where(x => x.Flow == ADataflow).ElementAtOrDefault((int)AIndex);
            AEndpoint.lpwszID = e?.ID;
            return Result(e != null);
        }

        public static CTAUDENDPOINTRESULT CSCTGetAudioEndpointInfo(string AEndpointID, ref CTAUDENDPOINTINFO AInfo)
        {
            Endpoint e = Find(AEndpointID);
            if (e == null)
                return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_OperationFailed;
            AInfo.dataflowAudEndpoint = e.Flow;
            AInfo.stateAudEndpoint = e.State;
            AInfo.lpwszAdapterName = e.Adapter;
            AInfo.lpwszFullName = e.FullName;
            AInfo.guidSoundCoreCLSID = e.SoundCore;
            return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }

        public static CTAUDENDPOINTRESULT CTGetProductIDInfoOfAudioEndpoint(string AEndpointID, bool AFlag, ref CTPRODUCTIDINFO AInfo, ref string AProductDeviceID)
        {
            Endpoint e = Find(AEndpointID);
            if (e == null || e.VendorID == 0)
                return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_OperationFailed;
            AInfo.infoProduct.infoProductUSB.dwVendorID = e.VendorID;
            AInfo.infoProduct.infoProductUSB.dwProductID = e.ProductID;
            AProductDeviceID = e.ProductDeviceID;
            return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }

        /// <summary>
        /// Turns a disabled or unplugged endpoint on; the device callbacks hear of the change.
        /// </summary>
        public static CTAUDENDPOINTRESULT CSCTEnableAudioEndpoint(string AEndpointID)
        {
            Endpoint e = Find(AEndpointID);
            if (e == null)
                return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_OperationFailed;
            if (e.State != CTAUDENDPOINTSTATE.CTAUDENDPOINTSTATE_Active)
            {
                e.State = CTAUDENDPOINTSTATE.CTAUDENDPOINTSTATE_Active;
                NotifyDevice(CTREGISTERNOTIFYPROCMSG.CTREGISTERNOTIFYPROCMSG_DeviceStateChanged, e, CTAUDENDPOINTROLE.CTAUDENDPOINTROLE_Console);
            }
            return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }

        /// <summary>
        /// The adapter an app works with: the one last set for it, else the first adapter whose
        /// endpoints have an engine.
        /// </summary>
        public static CTAUDENDPOINTRESULT CSCTGetAudioAdapter(string AAppID, ref string AAdapterName)
        {
            lock (Lock)
            {
                if (!AppAdapters.TryGetValue(AAppID ?? "", out string adapter))
                    adapter = Endpoints.FirstOrDefault(e => e.SoundCore != Guid.Empty && e.State == CTAUDENDPOINTSTATE.CTAUDENDPOINTSTATE_Active)?.Adapter;
                if (adapter == null)
                    return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_OperationFailed;
                AAdapterName = adapter;
                return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
            }
        }

        public static CTAUDENDPOINTRESULT CSCTSetAudioAdapter(string AAdapterName, string AAppID)
        {
            if (!Endpoints.Any(e => e.Adapter == AAdapterName))
                return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_OperationFailed;
            lock (Lock)
                AppAdapters[AAppID ?? ""] = AAdapterName;
            return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }

        /// <summary>
        /// The library's device selection dialog. The simulated user picks the first adapter that
        /// has an engine; with none, the dialog is cancelled.
        /// </summary>
        public static CTAUDENDPOINTRESULT CSCTShowAudioAdapterSelection(string AAppID, string ATitle, string AMessage)
        {
            Endpoint e = Endpoints.FirstOrDefault(x => x.SoundCore != Guid.Empty && x.State == CTAUDENDPOINTSTATE.CTAUDENDPOINTSTATE_Active);
            return e == null ? CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_OperationFailed : CSCTSetAudioAdapter(e.Adapter, AAppID);
        }
        #endregion

        #region Notifications
        public static CTAUDENDPOINTRESULT CSCTRegisterNotificationCallback(PFNCTREGISTERNOTIFYPROC AProc, Int32 AUserData, ref IntPtr AHandle)
        {
            AHandle = Register(new Registration { Proc = AProc });
            return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }

        public static CTAUDENDPOINTRESULT CSCTUnregisterNotificationCallback(IntPtr AHandle)
        {
            return Unregister(AHandle);
        }
        #endregion

        #region Master volume and mute
        public static CTAUDENDPOINTRESULT CSCTRegisterVolumeCallback(string AEndpointID, PFNCTREGISTERVOLUMEPROC AProc, Int32 AUserData, ref IntPtr AHandle)
        {
            Endpoint e = Find(AEndpointID);
            if (e == null)
                return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_OperationFailed;
            AHandle = Register(new Registration { Proc = AProc, Endpoint = e });
            return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }

        public static CTAUDENDPOINTRESULT CSCTUnregisterVolumeCallback(IntPtr AHandle)
        {
            return Unregister(AHandle);
        }

        /// <summary>
        /// The level is in dB, or as a 0-1 scalar over the endpoint's dB range.
        /// </summary>
        public static CTAUDENDPOINTRESULT CSCTGetMasterVolume(string AEndpointID, bool AInDecibel, ref float ALevel)
        {
            Endpoint e = Find(AEndpointID);
            if (e == null)
                return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_OperationFailed;
            ALevel = AInDecibel ? e.VolumeDB : (e.VolumeDB - VolumeMinDB) / (VolumeMaxDB - VolumeMinDB);
            return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }

        public static CTAUDENDPOINTRESULT CSCTSetMasterVolume(string AEndpointID, bool AInDecibel, float ALevel, ref Guid AEventContext)
        {
            Endpoint e = Find(AEndpointID);
            float db = AInDecibel ? ALevel : VolumeMinDB + ALevel * (VolumeMaxDB - VolumeMinDB);
            if (e == null || db < VolumeMinDB || db > VolumeMaxDB)
                return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_OperationFailed;
            e.VolumeDB = db;
            NotifyVolume(e, AEventContext);
            return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }

        public static CTAUDENDPOINTRESULT CSCTGetMute(string AEndpointID, ref bool AMute)
        {
            Endpoint e = Find(AEndpointID);
            if (e == null)
                return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_OperationFailed;
            AMute = e.Mute;
            return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }

        public static CTAUDENDPOINTRESULT CSCTSetMute(string AEndpointID, bool AMute, ref Guid AEventContext)
        {
            Endpoint e = Find(AEndpointID);
            if (e == null)
                return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_OperationFailed;
            e.Mute = AMute;
            NotifyVolume(e, AEventContext);
            return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }
        #endregion

        #region Microphone boost and automatic gain (KS nodes of a recording endpoint)
        private static CTAUDENDPOINTRESULT OpenCapturePart(string AEndpointID, CTPARTSUBTYPE APart, Delegate AProc, ref IntPtr AHandle)
        {
            Endpoint e = Find(AEndpointID);
            if (e == null || e.Flow != CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Capture)
                return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_OperationFailed;
            AHandle = Register(new Registration { Proc = AProc, Endpoint = e, Part = APart });
            return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }

        public static CTAUDENDPOINTRESULT CSCTOpenKsNodeTypeVolumeOfAudioEndpoint(string AEndpointID, uint AMode, PFNCTREGISTERCONTROLCHANGEPROC AProc, Int32 AUserData, ref IntPtr AHandle)
        {
            return OpenCapturePart(AEndpointID, CTPARTSUBTYPE.CTPARTSUBTYPE_KsNodeTypeVolume, AProc, ref AHandle);
        }

        public static CTAUDENDPOINTRESULT CSCTCloseKsNodeTypeVolumeOfAudioEndpoint(IntPtr AHandle)
        {
            return Unregister(AHandle);
        }

        public static CTAUDENDPOINTRESULT CSCTGetLevelRangeOfKsNodeTypeVolumeOfAudioEndpoint(IntPtr AHandle, ref float AMinDB, ref float AMaxDB, ref float AStepDB)
        {
            if (Registered(AHandle) == null)
                return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_OperationFailed;
            AMinDB = 0;
            AMaxDB = BoostMaxDB;
            AStepDB = BoostStepDB;
            return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }

        public static CTAUDENDPOINTRESULT CSCTGetLevelOfKsNodeTypeVolumeOfAudioEndpoint(IntPtr AHandle, bool AInDecibel, ref float ALevel)
        {
            Registration r = Registered(AHandle);
            if (r == null)
                return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_OperationFailed;
            ALevel = AInDecibel ? r.Endpoint.BoostDB : r.Endpoint.BoostDB / BoostMaxDB;
            return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }

        public static CTAUDENDPOINTRESULT CSCTSetLevelOfKsNodeTypeVolumeOfAudioEndpoint(IntPtr AHandle, bool AInDecibel, float ALevel, ref Guid AEventContext)
        {
            Registration r = Registered(AHandle);
            float db = AInDecibel ? ALevel : ALevel * BoostMaxDB;
            if (r == null || db < 0 || db > BoostMaxDB)
                return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_OperationFailed;
            r.Endpoint.BoostDB = db;
            NotifyControl(r.Endpoint, r.Part, AEventContext);
            return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }

        public static CTAUDENDPOINTRESULT CSCTOpenKsNodeTypeAutoGainControlOfAudioEndpoint(string AEndpointID, uint AMode, PFNCTREGISTERCONTROLCHANGEPROC AProc, Int32 AUserData, ref IntPtr AHandle)
        {
            return OpenCapturePart(AEndpointID, CTPARTSUBTYPE.CTPARTSUBTYPE_KsNodeTypeAutoGainControl, AProc, ref AHandle);
        }

        public static CTAUDENDPOINTRESULT CSCTCloseKsNodeTypeAutoGainControlOfAudioEndpoint(IntPtr AHandle)
        {
            return Unregister(AHandle);
        }

        public static CTAUDENDPOINTRESULT CSCTGetStateOfKsNodeTypeAutoGainControlOfAudioEndpoint(IntPtr AHandle, ref bool AEnable)
        {
            Registration r = Registered(AHandle);
            if (r == null)
                return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_OperationFailed;
            AEnable = r.Endpoint.AutoGain;
            return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }

        public static CTAUDENDPOINTRESULT CSCTSetStateOfKsNodeTypeAutoGainControlOfAudioEndpoint(IntPtr AHandle, bool AEnable, ref Guid AEventContext)
        {
            Registration r = Registered(AHandle);
            if (r == null)
                return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_OperationFailed;
            r.Endpoint.AutoGain = AEnable;
            NotifyControl(r.Endpoint, r.Part, AEventContext);
            return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }
        #endregion

        #region Mute of a recording endpoint's output (hardware monitoring)
        public static CTRESULT CSCTOpenMuteForTheOutputVolumeOfAudioInputEndpoint(string AEndpointID, ref IntPtr AHandle)
        {
            return OpenCapturePart(AEndpointID, CTPARTSUBTYPE.CTPARTSUBTYPE_OutputMuteOfAudioInputEndpoint, null, ref AHandle) == 0 ? CTRESULT.CTRESULT_Success : CTRESULT.CTRESULT_OperationFailed;
        }

        public static CTRESULT CSCTCloseMuteForTheOutputVolumeOfAudioInputEndpoint(IntPtr AHandle)
        {
            return Unregister(AHandle) == 0 ? CTRESULT.CTRESULT_Success : CTRESULT.CTRESULT_OperationFailed;
        }

        public static CTRESULT CSCTGetMuteForTheOutputVolumeOfAudioInputEndpoint(IntPtr AHandle, ref bool AMute)
        {
            Registration r = Registered(AHandle);
            if (r == null)
                return CTRESULT.CTRESULT_OperationFailed;
            AMute = r.Endpoint.OutputMute;
            return CTRESULT.CTRESULT_Success;
        }

        public static CTRESULT CSCTSetMuteForTheOutputVolumeOfAudioInputEndpoint(IntPtr AHandle, bool AMute, ref Guid AEventContext)
        {
            Registration r = Registered(AHandle);
            if (r == null)
                return CTRESULT.CTRESULT_OperationFailed;
            r.Endpoint.OutputMute = AMute;
            NotifyControl(r.Endpoint, CTPARTSUBTYPE.CTPARTSUBTYPE_OutputMuteOfAudioInputEndpoint, AEventContext);
            return CTRESULT.CTRESULT_Success;
        }

        public static CTRESULT CSCTRegisterControlChangeCallback(string AEndpointID, CTPARTSUBTYPE APart, PFNCTREGISTERCONTROLCHANGEPROC AProc, Int32 AUserData, ref IntPtr AHandle)
        {
            return OpenCapturePart(AEndpointID, APart, AProc, ref AHandle) == 0 ? CTRESULT.CTRESULT_Success : CTRESULT.CTRESULT_OperationFailed;
        }

        public static CTRESULT CSCTUnregisterControlChangeCallback(IntPtr AHandle)
        {
            return Unregister(AHandle) == 0 ? CTRESULT.CTRESULT_Success : CTRESULT.CTRESULT_OperationFailed;
        }
        #endregion

        #region Monitoring (one endpoint's sound played on another)
        private static CTAUDENDPOINTRESULT StartMonitor(string ASource, string ADestination, CTAUDENDPOINTDATAFLOW ASourceFlow, string AEncoding, ref IntPtr AHandle)
        {
            Endpoint source = Find(ASource), destination = Find(ADestination);
            if (source == null || destination == null || source.Flow != ASourceFlow
                || destination.Flow != CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Render || source == destination)
                return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_OperationFailed;
            AHandle = Register(new Registration { Source = source.ID, Destination = destination.ID, Encoding = AEncoding });
            NotifyMonitoring(source);
            return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }

        private static CTAUDENDPOINTRESULT StopMonitor(IntPtr AHandle)
        {
            Registration r = Registered(AHandle);
            if (r == null || r.Source == null)
                return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_OperationFailed;
            Unregister(AHandle);
            NotifyMonitoring(Find(r.Source));
            return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }

        private static IntPtr FindMonitor(string ASource, string ADestination)
        {
            lock (Lock)
                return Registrations.FirstOrDefault(r => r.Value.Source != null && string.Equals(r.Value.Source, ASource, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(r.Value.Destination, ADestination, StringComparison.OrdinalIgnoreCase)).Key;
        }

        public static CTAUDENDPOINTRESULT CSCTStartMonitorAudioInputEndpointEx2(string AInputEndpointID, string AOutputEndpointID, uint AReserved1, uint AReserved2,
            CTAUDOUTPUTMONITORINGFLAG AFlag, CTAUDENCODING AEncoding, IntPtr AReserved3, float AOutputVolume, ref IntPtr AHandle)
        {
            return StartMonitor(AInputEndpointID, AOutputEndpointID, CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Capture, AEncoding.guidCTAudEncoding.ToString(), ref AHandle);
        }

        public static CTAUDENDPOINTRESULT CSCTStopMonitorAudioInputEndpoint(IntPtr AHandle)
        {
            return StopMonitor(AHandle);
        }

        /// <summary>
        /// Monitoring that outlives the caller: it is named by its source and destination.
        /// </summary>
        public static CTAUDENDPOINTRESULT CSCTStartGlobalMonitorAudioEndpoint(CTAUDENDPOINTDATAFLOW ASourceFlow, string ASource, string ADestination, string AEncoding, CTAUDOUTPUTMONITORINGFLAG AFlag)
        {
            if (FindMonitor(ASource, ADestination) != IntPtr.Zero)
                return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
            IntPtr handle = IntPtr.Zero;
            return StartMonitor(ASource, ADestination, ASourceFlow, AEncoding, ref handle);
        }

        public static CTAUDENDPOINTRESULT CSCTStopGlobalMonitorAudioEndpoint(string ASource, string ADestination)
        {
            return StopMonitor(FindMonitor(ASource, ADestination));
        }

        /// <summary>
        /// Succeeds while the source is monitored on the destination, giving its encoding.
        /// </summary>
        public static CTAUDENDPOINTRESULT CSCTGetMonitorAudioEndpointStatus(string ASource, string ADestination, ref string AEncoding)
        {
            Registration r = Registered(FindMonitor(ASource, ADestination));
            if (r == null)
                return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_OperationFailed;
            AEncoding = r.Encoding;
            return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }

        public static CTAUDENDPOINTRESULT CSCTRegisterAudioEndpointMonitoringChangeCallback(string ASource, string ADestination, PFNCTREGISTERAUDIOENDPOINTMONITORINGCHANGEPROC AProc, int AUserData, ref IntPtr AHandle)
        {
            AHandle = Register(new Registration { Proc = AProc });
            return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }

        public static CTAUDENDPOINTRESULT CSCTUnregisterAudioEndpointMonitoringChangeCallback(IntPtr AHandle)
        {
            return Unregister(AHandle);
        }

        public static CTAUDENDPOINTRESULT CSCTGetAvailableAudioEncodersByEndpoint(string AEndpointID, ref CTAUDENCODERCOLLECTION ACollection)
        {
            Endpoint e = Find(AEndpointID);
            if (e == null)
                return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_OperationFailed;
            ACollection.guidCTAudEncoderArray = e.Encoders.Select(x => new Guid(x)).ToArray();
            ACollection.dwCount = (uint)e.Encoders.Length;
            return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }
        #endregion

        #region Audio engine device formats
        private static bool SupportedFormat(uint ASamplesPerSec, ushort ABitsPerSample)
        {
            return (ASamplesPerSec == 44100 || ASamplesPerSec == 48000 || ASamplesPerSec == 96000) && (ABitsPerSample == 16 || ABitsPerSample == 24);
        }

        public static CTAUDENDPOINTRESULT CSCTGetWindowsAudioEngineDeviceFormatOfAudioInputEndpoint(string AEndpointID, ref uint ASamplesPerSec, ref ushort ABitsPerSample, ref ushort AChannels, ref uint AChannelMask)
        {
            Endpoint e = Find(AEndpointID);
            if (e == null || e.Flow != CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Capture)
                return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_OperationFailed;
            ASamplesPerSec = e.SamplesPerSec;
            ABitsPerSample = e.BitsPerSample;
            AChannels = e.Channels;
            AChannelMask = e.ChannelMask;
            return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }

        public static CTAUDENDPOINTRESULT CSCTSetWindowsAudioEngineDeviceFormatOfAudioInputEndpoint(string AEndpointID, uint ASamplesPerSec, ushort ABitsPerSample, ushort AChannels, uint AChannelMask)
        {
            Endpoint e = Find(AEndpointID);
            if (e == null || e.Flow != CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Capture || !SupportedFormat(ASamplesPerSec, ABitsPerSample) || AChannels == 0 || AChannels > 2)
                return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_OperationFailed;
            e.SamplesPerSec = ASamplesPerSec;
            e.BitsPerSample = ABitsPerSample;
            e.Channels = AChannels;
            e.ChannelMask = AChannelMask;
            return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }

        public static CTAUDENDPOINTRESULT CSCTGetWindowsAudioEngineDeviceFormatOfAudioOutputEndpoint(string AEndpointID, ref uint ASamplesPerSec, ref ushort ABitsPerSample, ref Guid AFormat)
        {
            Endpoint e = Find(AEndpointID);
            if (e == null || e.Flow != CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Render)
                return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_OperationFailed;
            ASamplesPerSec = e.SamplesPerSec;
            ABitsPerSample = e.BitsPerSample;
            AFormat = e.Format;
            return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }

        public static CTAUDENDPOINTRESULT CSCTSetWindowsAudioEngineDeviceFormatOfAudioOutputEndpoint(string AEndpointID, uint ASamplesPerSec, ushort ABitsPerSample, Guid AFormat)
        {
            Endpoint e = Find(AEndpointID);
            if (e == null || e.Flow != CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Render || !SupportedFormat(ASamplesPerSec, ABitsPerSample))
                return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_OperationFailed;
            e.SamplesPerSec = ASamplesPerSec;
            e.BitsPerSample = ABitsPerSample;
            e.Format = AFormat;
            return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }
        #endregion
    }//MeltazoLegacy
}

/*
 * Answers endpoint questions by calling the library's functions brought in by the static using,
 * all through one private lookup that checks the ID and fills an info struct. The public queries
 * read one field of that struct and return "" or false when the lookup fails. The scans call the
 * library's enumeration with index 0, 1, 2 and so on until a call does not succeed. Each scan then
 * filters the endpoints by adapter name, state, engine CLSID or a word in the full name, and the
 * first match wins. The last-adapter methods first ask the library which adapter the app used,
 * then scan for that adapter's endpoints. The monitoring methods pass their IDs on to the
 * library's start, stop and status calls and choose the data flow themselves.
 */
using System;
using System.Runtime.InteropServices;
using static Meltazo.MeltazoLegacy;

namespace Meltazo
{
    /// <summary>
    /// The program's wrapper over the endpoint library: endpoint IDs, names and hardware IDs, the
    /// engine CLSID of an endpoint, the device each app uses, and monitoring that outlives the
    /// caller. Every answer comes from the library; "" or false means the library had none.
    /// </summary>
    public static class MalLgcyLib
    {
        /// <summary>
        /// Names the profile folder of host-based products, which keep no hardware ID.
        /// </summary>
        public static readonly Guid HostGuid = new Guid("19379b81-23be-4e3e-9d0a-cd062f3aaa12");

        /// <summary>
        /// AInfo is always a fresh default struct before any call, so a caller that reads fields
        /// after a failure gets zeros and nulls. A null or empty ID returns false without calling
        /// the library.
        /// </summary>
        private static bool GetEndpointInfo(string AEndpointID, out CTAUDENDPOINTINFO AInfo)
        {
            AInfo = new CTAUDENDPOINTINFO();
            return !String.IsNullOrEmpty(AEndpointID) && CSCTGetAudioEndpointInfo(AEndpointID, ref AInfo) == CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }

        /// <summary>
        /// The first active endpoint of the adapter with the given data flow, or "".
        /// </summary>
        private static string GetAdapterEndpointID(string AAdapterName, CTAUDENDPOINTDATAFLOW ADataflow)
        {
            // One struct is reused for every index. The loop ends at the first index whose call
            // does not succeed, so an endpoint after such an index is never seen.
            CTAUDENDPOINT endpoint = new CTAUDENDPOINT();
            for (uint i = 0; CSCTEnumAudioEndpoints(ADataflow, i, ref endpoint) == CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success; i++)
            {
                CTAUDENDPOINTINFO info;
                // The adapter name must match exactly, with case-sensitive ordinal comparison, and
                // only an active endpoint counts. The first one found in enumeration order is
                // returned.
                if (GetEndpointInfo(endpoint.lpwszID, out info) && info.lpwszAdapterName == AAdapterName
                    && info.stateAudEndpoint == CTAUDENDPOINTSTATE.CTAUDENDPOINTSTATE_Active)
                    return endpoint.lpwszID;
            }
            return "";
        }

        public static string GetWindowDefaultEndpointID(CTAUDENDPOINTDATAFLOW ADataflow, CTAUDENDPOINTROLE ARole)
        {
            string strEndpointID = "";
            CTAUDENDPOINT endpoint = new CTAUDENDPOINT();
            // The struct's size field is set to its unmanaged size before the call.
            endpoint.dwSize = (uint)Marshal.SizeOf(endpoint);
            if (CSCTGetDefaultAudioEndpointEx(ADataflow, ARole, 0, ref endpoint) == CTRESULT.CTRESULT_Success)
            {
                strEndpointID = endpoint.lpwszID;
                // Release happens only when the call succeeded, after the ID has been read out.
                CSCTReleaseAudioEndpoint(ref endpoint);
            }
            return strEndpointID;
        }

        /// <summary>
        /// The CLSID of the sound engine that serves the endpoint, or "" when none does.
        /// </summary>
        public static string GetMeltazoCLSID(string AEndpointID)
        {
            CTAUDENDPOINTINFO info;
            // An empty GUID means no engine serves the endpoint. The "B" format gives 32 hex
            // digits with hyphens, inside braces.
            if (GetEndpointInfo(AEndpointID, out info) && info.guidSoundCoreCLSID != Guid.Empty)
                return info.guidSoundCoreCLSID.ToString("B");
            return "";
        }

        /// <summary>
        /// The USB hardware ID of the endpoint's device, e.g. USB_VID_041E_PID_3247, or "".
        /// </summary>
        public static string GetHardwareID(string AEndpointID)
        {
            CTPRODUCTIDINFO info = new CTPRODUCTIDINFO();
            string strProductDeviceID = "";
            // A null or empty ID returns "" without calling the library.
            if (String.IsNullOrEmpty(AEndpointID) || CTGetProductIDInfoOfAudioEndpoint(AEndpointID, false, ref info, ref strProductDeviceID) != CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
                return "";
            // X4 pads to four upper-case hex digits, so a vendor ID of 0x1 becomes 0001.
            return String.Format("USB_VID_{0:X4}_PID_{1:X4}", info.infoProduct.infoProductUSB.dwVendorID, info.infoProduct.infoProductUSB.dwProductID);
        }

        /// <summary>
        /// An endpoint ID ends with the endpoint's GUID in braces; that part is returned.
        /// </summary>
        public static string GetCurrentEndpointGUID(string AEndpointID)
        {
            // A null ID is treated as empty and gives "". The last brace is used, so "a{1}.{b}"
            // gives "{b}", and an ID with no brace gives "".
            int index = (AEndpointID ?? "").LastIndexOf('{');
            return index < 0 ? "" : AEndpointID.Substring(index);
        }

        public static CTAUDENDPOINTDATAFLOW GetEndpointDataflow(string AEndpointID)
        {
            CTAUDENDPOINTINFO info;
            // The success flag is ignored; on failure the struct's default is returned, the enum
            // value 0.
            GetEndpointInfo(AEndpointID, out info);
            return info.dataflowAudEndpoint;
        }

        public static bool IsEndpointInfo(string AEndpointID, string AAdapterName, CTAUDENDPOINTDATAFLOW ADataflow)
        {
            CTAUDENDPOINTINFO info;
            return GetEndpointInfo(AEndpointID, out info) && info.lpwszAdapterName == AAdapterName && info.dataflowAudEndpoint == ADataflow;
        }

        public static string GetEndpointAdapterName(string AEndpointID)
        {
            CTAUDENDPOINTINFO info;
            return GetEndpointInfo(AEndpointID, out info) ? info.lpwszAdapterName : "";
        }

        public static string GetEndpointFullName(string AEndpointID)
        {
            CTAUDENDPOINTINFO info;
            return GetEndpointInfo(AEndpointID, out info) ? info.lpwszFullName : "";
        }

        /// <summary>
        /// The adapter's S/PDIF output: its playback endpoint whose name says SPDIF, or "".
        /// </summary>
        public static string GetSpdifOutEndpointID(string AAdapterName)
        {
            CTAUDENDPOINT endpoint = new CTAUDENDPOINT();
            for (uint i = 0; CSCTEnumAudioEndpoints(CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Render, i, ref endpoint) == CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success; i++)
            {
                CTAUDENDPOINTINFO info;
                // The match is case-insensitive and takes the first one found. Unlike
                // GetAdapterEndpointID, the endpoint's state is not checked.
                if (GetEndpointInfo(endpoint.lpwszID, out info) && info.lpwszAdapterName == AAdapterName
                    && info.lpwszFullName.IndexOf("SPDIF", StringComparison.OrdinalIgnoreCase) >= 0)
                    return endpoint.lpwszID;
            }
            return "";
        }

        public static void ForceEnableEndpointID(string AEndpointID)
        {
            // The library's result is discarded.
            CSCTEnableAudioEndpoint(AEndpointID);
        }

        /// <summary>
        /// Shows the library's device selection; 1 when a device was chosen for the app, else 0.
        /// </summary>
        public static int ShowAdapterSelection(string AAppID, string ATitle, string AMessage)
        {
            // Success maps to 1; every other result maps to 0.
            return CSCTShowAudioAdapterSelection(AAppID, ATitle, AMessage) == CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success ? 1 : 0;
        }

        public static int ShowEndpointSelection(string AAppID, string ATitle, string AMessage)
        {
            // Endpoint selection shows the same adapter selection dialog.
            return ShowAdapterSelection(AAppID, ATitle, AMessage);
        }

        /// <summary>
        /// The first adapter whose playback endpoint has an engine.
        /// </summary>
        public static bool GetSupportedEndpointID(out string APlaybackEndpointID, out string AAdapterName)
        {
            CTAUDENDPOINT endpoint = new CTAUDENDPOINT();
            for (uint i = 0; CSCTEnumAudioEndpoints(CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Render, i, ref endpoint) == CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success; i++)
            {
                CTAUDENDPOINTINFO info;
                // The first active playback endpoint with a non-empty engine CLSID wins, and the
                // adapter name comes from that same endpoint.
                if (GetEndpointInfo(endpoint.lpwszID, out info) && info.guidSoundCoreCLSID != Guid.Empty
                    && info.stateAudEndpoint == CTAUDENDPOINTSTATE.CTAUDENDPOINTSTATE_Active)
                {
                    APlaybackEndpointID = endpoint.lpwszID;
                    AAdapterName = info.lpwszAdapterName;
                    return true;
                }
            }
            // When nothing is found, both outputs are "", never null.
            APlaybackEndpointID = "";
            AAdapterName = "";
            return false;
        }

        public static bool GetSupportedAdapterInfo(out string AAdapterName, out string APlaybackEndpointID, out string AHardwareID, out string AIOPort)
        {
            bool bFound = GetSupportedEndpointID(out APlaybackEndpointID, out AAdapterName);
            // This runs even when nothing was found; the ID is then "", so GetHardwareID returns
            // "" at once. The IO port is always "".
            AHardwareID = GetHardwareID(APlaybackEndpointID);
            AIOPort = "";
            return bFound;
        }

        /// <summary>
        /// The endpoints of the adapter the app last used. The active playback endpoint is the
        /// Windows default when it belongs to that adapter.
        /// </summary>
        public static bool GetLastAdapterEndpointID(string AAppID, ref string APlaybackEndpointID, ref string AActivePlaybackEndpointID, ref string ARecordingEndpointID, ref string AAdapterName)
        {
            if (!GetLastEndpointID(AAppID, ref APlaybackEndpointID, ref ARecordingEndpointID, ref AAdapterName))
                return false;
            // The Windows default playback endpoint for the Console role, or "" when there is
            // none.
            string strDefault = GetWindowDefaultEndpointID(CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Render, CTAUDENDPOINTROLE.CTAUDENDPOINTROLE_Console);
            // If the last adapter is A and the Windows default belongs to A, the default is used.
            // Otherwise the adapter's first active playback endpoint is used.
            AActivePlaybackEndpointID = GetEndpointAdapterName(strDefault) == AAdapterName ? strDefault : APlaybackEndpointID;
            return true;
        }

        public static bool GetLastEndpointID(string AAppID, ref string APlaybackEndpointID, ref string ARecordingEndpointID, ref string AAdapterName)
        {
            string strAdapterName = "";
            // On failure the ref arguments are left as the caller passed them.
            if (CSCTGetAudioAdapter(AAppID, ref strAdapterName) != CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
                return false;
            // Either ID may be "" when the adapter has no active endpoint of that flow; the method
            // still returns true.
            APlaybackEndpointID = GetAdapterEndpointID(strAdapterName, CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Render);
            ARecordingEndpointID = GetAdapterEndpointID(strAdapterName, CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Capture);
            AAdapterName = strAdapterName;
            return true;
        }

        #region Global monitoring
        public static CTAUDENDPOINTRESULT StartGlobalMonitorAudioInputEndpoint(string AInputEndpointID, string AOutputEndpointID, string AEncoding, CTAUDOUTPUTMONITORINGFLAG AFlag)
        {
            // Input monitoring uses the capture flow, and output monitoring below uses the render
            // flow, through the same library call.
            return CSCTStartGlobalMonitorAudioEndpoint(CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Capture, AInputEndpointID, AOutputEndpointID, AEncoding, AFlag);
        }

        public static void StopGlobalMonitorAudioInputEndpoint(string AInputEndpointID, string AOutputEndpointID)
        {
            CSCTStopGlobalMonitorAudioEndpoint(AInputEndpointID, AOutputEndpointID);
        }

        public static bool GetGlobalMonitorAudioInputEndpointStatus(string AInputEndpointID, string AOutputEndpointID, out string AEncoding)
        {
            AEncoding = "";
            // AEncoding starts as "" and is filled by the library; the result is true only on
            // success.
            return CSCTGetMonitorAudioEndpointStatus(AInputEndpointID, AOutputEndpointID, ref AEncoding) == CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }

        public static CTAUDENDPOINTRESULT StartGlobalMonitorAudioOutputEndpoint(string ASourceEndpointID, string ADestinationEndpointID, string AEncoding, CTAUDOUTPUTMONITORINGFLAG AFlag)
        {
            return CSCTStartGlobalMonitorAudioEndpoint(CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Render, ASourceEndpointID, ADestinationEndpointID, AEncoding, AFlag);
        }

        /// <summary>
        /// This stop returns the library's result, while the input stop above discards it.
        /// </summary>
        public static CTAUDENDPOINTRESULT StopGlobalMonitorAudioOutputEndpoint(string ASourceEndpointID, string ADestinationEndpointID)
        {
            return CSCTStopGlobalMonitorAudioEndpoint(ASourceEndpointID, ADestinationEndpointID);
        }

        public static bool GetGlobalMonitorAudioOutputEndpointStatus(string ASourceEndpointID, string ADestinationEndpointID, out string AEncoding)
        {
            // The status call takes no data flow, so the input version serves output pairs too.
            return GetGlobalMonitorAudioInputEndpointStatus(ASourceEndpointID, ADestinationEndpointID, out AEncoding);
        }
        #endregion
    }//MalLgcyLib
}

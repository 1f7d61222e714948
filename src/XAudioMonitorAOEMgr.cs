/*
 * Keeps the hardware ID and the source and destination endpoint IDs in static fields, and drives
 * output monitoring between the two endpoints. It wraps the start and stop with MonitorAOELib's
 * speaker-configuration save and restore. InitializeMonitorInfo must run with three non-empty IDs
 * first; until then, every other method returns false. Start and stop pass the same configuration
 * value and registry value names, so the reset can recognise what the start applied.
 */
namespace Meltazo
{
    class XAudioMonitorAOEMgr
    {
        private static string regstrMAOERestoreSpkConfig = "MAOERestoreSpeakerConfig";
        private static string regstrMAOELastSpkConfig = "MAOELastSpeakerConfig";
        private static string regstrMAOELastSpeakerSamplesPerSec = "MAOELastSpeakerSamplesPerSec";
        private static string regstrMAOELastSpeakerBitsPerSample = "MAOELastSpeakerBitsPerSample";
        /// <summary>
        /// Empty until InitializeMonitorInfo runs; HasInitialized treats an empty string in any of
        /// the three as not ready.
        /// </summary>
        private static string strHardwareID = "";
        private static string strSrcEndpointID = "";
        private static string strDstEndpointID = "";

        public static void InitializeMonitorInfo(string AHardwareID, string ASrcEndpointID, string ADstEndpointID)
        {
            strHardwareID = AHardwareID;
            strSrcEndpointID = ASrcEndpointID;
            strDstEndpointID = ADstEndpointID;
        }
        public static bool HasInitialized()
        {
            return ((strHardwareID != "") && (strSrcEndpointID != "") && (strDstEndpointID != ""));
        }
        /// <summary>
        /// The speaker configuration and endpoint format are changed before monitoring starts. The
        /// returned value reflects only that the IDs were set, not the outcome of the start call.
        /// </summary>
        public static bool StartGlobalMonitorAudioOutputEndpoint(MeltazoControl AMalCtrl, string AEncoderFormat)
        {
            if (!HasInitialized())
            {
                return false;
            }

            // Set speaker configuration for monitoring
            MonitorAOELib.SetSpeakerConfig(AMalCtrl, 0x0003F03F, 
                MeltazoUtil.GetRegistrySettingsPath(strHardwareID), 
                XAudioMonitorAOEMgr.regstrMAOERestoreSpkConfig, 
                XAudioMonitorAOEMgr.regstrMAOELastSpkConfig, 
                XAudioMonitorAOEMgr.regstrMAOELastSpeakerSamplesPerSec, 
                regstrMAOELastSpeakerBitsPerSample);

            // Set WAE device format to 48kHz 24-bit
            MonitorAOELib.SetWindowsAudioEngineDeviceFormatOfAudioOutputEndpoint(strSrcEndpointID);

            // Start monitoring
            MalLgcyLib.StartGlobalMonitorAudioOutputEndpoint(strSrcEndpointID, strDstEndpointID, AEncoderFormat, MeltazoLegacy.CTAUDOUTPUTMONITORINGFLAG.CTAUDOUTPUTMONITORINGFLAG_ReturnErrorEvenThoughFailureMayBeRecoverable);

            return true;
        }
        public static bool StopGlobalMonitorAudioOutputEndpoint(MeltazoControl AMalCtrl)
        {
            if (!HasInitialized())
            {
                return false;
            }

            // Configuration and format are restored only when stopping succeeds. On failure, the
            // pending restore stays in the registry, so a later successful stop can still undo it.
            var result = MalLgcyLib.StopGlobalMonitorAudioOutputEndpoint(strSrcEndpointID, strDstEndpointID);
            if (result == MeltazoLegacy.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
            {
                // Restore the speaker configuration back
                MonitorAOELib.ResetSpeakerConfig(AMalCtrl, 0x0003F03F,
                    MeltazoUtil.GetRegistrySettingsPath(strHardwareID),
                    XAudioMonitorAOEMgr.regstrMAOERestoreSpkConfig,
                    XAudioMonitorAOEMgr.regstrMAOELastSpkConfig,
                    XAudioMonitorAOEMgr.regstrMAOELastSpeakerSamplesPerSec, 
                    regstrMAOELastSpeakerBitsPerSample);

                return true;
            }
            return false;
        }
        public static bool GetGlobalMonitorAudioOutputEndpointStatus(string AEncoderFormat)
        {
            if (!HasInitialized())
            {
                return false;
            }

            string strEncFmt;
            var xaudGetStatusResult = MalLgcyLib.GetGlobalMonitorAudioOutputEndpointStatus(strSrcEndpointID, strDstEndpointID, out strEncFmt);
            // True only when the status call succeeds and the encoder format it reports equals the
            // requested one exactly, as a case-sensitive string comparison.
            return ((xaudGetStatusResult) && (strEncFmt == AEncoderFormat));
        }
    }
}

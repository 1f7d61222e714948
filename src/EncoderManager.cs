/*
 * Runs a loopback that sends the WhatUHear input endpoint through an encoder to the S/PDIF output
 * endpoint. InitializeEncoder finds the endpoints and the encoders the adapter offers, registers a
 * native change callback and reads the current state. The Start methods stop any running loopback,
 * save the earlier input format and speaker setup to per-hardware registry values, force 48 kHz
 * formats, then start monitoring. StopEncoder undoes this from the saved values, and only while
 * the device still has the format this class set. CurrentEncoderState changes only in
 * InitializeEncoder and in the callback path.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

using static Meltazo.MeltazoLegacy;

namespace Meltazo
{
    /// <summary>
    /// Saved restore data lives in registry values under a path built from CurrentHardwareID, so it
    /// outlasts the process. The state cache lives only in this instance.
    /// </summary>
    public class EncoderManager
    {
        #region Routines defined for HDMI encoder support
        /// <summary>
        /// These support flags are static, so every instance shares them. InitializeEncoder resets
        /// and recomputes them, and the Start guards and the public accessors read them.
        /// </summary>
        private static bool bDolbyDigitalLiveSupported;
        private static bool bDTSConnectSupported;
        private static bool bDefaultEncoderSupported;
        public static bool DolbyDigitalLiveSupported() { return bDolbyDigitalLiveSupported; }
        public static bool DTSConnectSupported() { return bDTSConnectSupported; }
        public static bool DefaultEncoderSupported() { return bDefaultEncoderSupported; }

        /// <summary>
        /// The Start and Stop methods read this cached state to choose what to save and restore,
        /// but they never write it. It changes when InitializeEncoder runs or when the native
        /// change callback reports an input endpoint change.
        /// </summary>
        private EncoderState CurrentEncoderState;
        /// <summary>
        /// Selects the registry path for all restore records. When it is "", every registry read
        /// and write in this class is skipped.
        /// </summary>
        private string CurrentHardwareID;

        /// <summary>
        /// Registry value names for the speaker-config record, written as "1"/"0" plus a decimal
        /// value.
        /// </summary>
        private string RegStrRestoreSpeakerConfig = "RestoreSpeakerConfig";
        private string RegStrLastSpeakerConfig = "LastSpeakerConfig";
        /// <summary>
        /// Registry value names for the saved WhatUHear input format, restored by
        /// ResetAudioEngineDeviceFormatOfInputEndpoint.
        /// </summary>
        private string RegStrRestoreWUHFormat = "RestoreWUHFormat";
        private string RegStrLastWUHSamplesPerSec = "LastWUHSamplesPerSec";
        private string RegStrLastWUHBitsPerSample = "LastWUHBitsPerSample";
        private string RegStrLastWUHChannels = "LastWUHChannels";
        private string RegStrLastWUHChannelMask = "LastWUHChannelMask";
        /// <summary>
        /// Registry value names for the saved output (speaker) format and its tag.
        /// </summary>
        private string RegStrRestoreSpeakerFormat = "RestoreSpeakerFormat";
        private string RegStrLastSpeakerSamplesPerSec = "LastSpeakerSamplesPerSec";
        private string RegStrLastSpeakerBitsPerSample = "LastSpeakerBitsPerSample";

        /// <summary>
        /// GetEncoderState maps the format string reported by the native monitoring status onto
        /// these values.
        /// </summary>
        public enum EncoderState
        {
            NoEncoder = 0,
            Encoder_DolbyDigitalLive = 1,
            Encoder_DTSInteractive = 2,
            Encoder_Default = 3
        }

        /// <summary>
        /// AdapterName starts as "", so the first InitializeEncoder call with a non-empty name runs
        /// discovery. GetEncoderEndpointID fills both endpoint IDs.
        /// </summary>
        private string AdapterName = "";
        private string SpdifOutEndpointID = "";
        private string WhatUHearEndpointID = "";

        /// <summary>
        /// A non-zero handle means the callback is registered. RegisterEncoderChangeCallback checks
        /// it to avoid registering twice.
        /// </summary>
        private IntPtr EncoderChangeCallbackHandle = IntPtr.Zero;
        /// <summary>
        /// The delegate is kept in a field so it stays reachable, and is not garbage collected,
        /// while native code holds it as a callback.
        /// </summary>
        private MeltazoLegacy.PFNCTREGISTERAUDIOENDPOINTMONITORINGCHANGEPROC EncoderChangeCallbackProc;

        public EncoderManager()
        {
            // The delegate is created once per instance, and that same object is handed to every
            // registration.
            EncoderChangeCallbackProc = new MeltazoLegacy.PFNCTREGISTERAUDIOENDPOINTMONITORINGCHANGEPROC(OnEncoderChangeCallback);
        }

        public void InitializeEncoder(string AAdapterName, string AHardwareID)
        {
            // When the product supports neither encoders nor stereo mix, the method returns
            // without resetting any flag or state.
            if (!ProductInfo.SupportEncoder() && !ProductInfo.SupportSoftwarePlayStereoMix())
                return;

            // Discovery runs again only when the adapter name differs. A new hardware ID with the
            // same adapter name is ignored.
            if (AAdapterName != AdapterName) // When current selected audio adapter changed...
            {
                AdapterName = AAdapterName;
                CurrentHardwareID = AHardwareID;
                // The flags are cleared before lookup, so a failed endpoint lookup leaves all
                // three false.
                bDolbyDigitalLiveSupported = false;
                bDTSConnectSupported = false;
                bDefaultEncoderSupported = false;

                if (MeltazoUtil.GetEncoderEndpointID(AdapterName, ref SpdifOutEndpointID, ref WhatUHearEndpointID))
                {
                    // Default-encoder support depends only on the product capability, not on the
                    // endpoint's encoder list.
                    bDefaultEncoderSupported = ProductInfo.SupportSoftwarePlayStereoMix();
                    CheckEncoderSupported(WhatUHearEndpointID, ref bDolbyDigitalLiveSupported, ref bDTSConnectSupported);
                }

                // The change callback is kept only while at least one encoder is usable. Otherwise
                // any earlier registration is removed.
                if (bDolbyDigitalLiveSupported || bDTSConnectSupported || bDefaultEncoderSupported)
                    RegisterEncoderChangeCallback(EncoderChangeCallbackProc);
                else
                    UnregisterEncoderChangeCallback();

                CurrentEncoderState = GetEncoderState(); // Sync CurrentEncoderState to current hardware state
            }
        }

        /// <summary>
        /// Clears both output flags, then asks the native layer for the encoder list of the
        /// endpoint. A non-zero return or an empty list leaves both false. Each entry's string form
        /// is compared with the two encoding constants, and an exception on any single entry is
        /// swallowed. For example, a list holding only the Dolby Digital Live value sets
        /// ADDLSupported to true and returns true.
        /// </summary>
        public bool CheckEncoderSupported(string AAudEndpointID, ref bool ADDLSupported, ref bool ADTSSupported)
        {
            ADDLSupported = false;
            ADTSSupported = false;

            CTAUDENCODERCOLLECTION AudEncCollection = new CTAUDENCODERCOLLECTION();

            // A native result of 0 is treated as success here.
            if (MeltazoLegacy.CSCTGetAvailableAudioEncodersByEndpoint(AAudEndpointID, ref AudEncCollection) == 0)
                if (AudEncCollection.dwCount > 0)
                {
                    // Entries matching neither constant are ignored, and a repeated entry just
                    // sets the same flag again.
                    for (int i = 0; i < AudEncCollection.dwCount; i++)
                    {
                        try
                        {
                            string s = AudEncCollection.guidCTAudEncoderArray[i].ToString();
                            if (s == MeltazoLegacy.CTAUDENCODING_DolbyDigitalLive)
                                ADDLSupported = true;
                            else if (s == MeltazoLegacy.CTAUDENCODING_DTSInteractive)
                                ADTSSupported = true;
                        }
                        catch
                        {
                        }
                    }
                }

            return ADDLSupported || ADTSSupported;
        }

        /// <summary>
        /// Returns the full name of the S/PDIF endpoint found during discovery. Before discovery
        /// the ID is "".
        /// </summary>
        public string GetDestEndpointName()
        {
            return MalLgcyLib.GetEndpointFullName(SpdifOutEndpointID);
        }

        public string DestEndpointID
        {
            get { return SpdifOutEndpointID; }
        }

        /// <summary>
        /// Each Start wrapper returns OperationFailed without touching hardware when its support
        /// flag is false.
        /// </summary>
        public CTAUDENDPOINTRESULT StartDolbyDigitalLiveEncoder(MeltazoControl AMalCtrl)
        {
            if (bDolbyDigitalLiveSupported)
                return StartEncoder(AMalCtrl, MeltazoLegacy.CTAUDENCODING_DolbyDigitalLive);

            return MeltazoLegacy.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_OperationFailed;
        }

        public CTAUDENDPOINTRESULT StartDTSInteractiveEncoder(MeltazoControl AMalCtrl)
        {
            if (bDTSConnectSupported)
                return StartEncoder(AMalCtrl, MeltazoLegacy.CTAUDENCODING_DTSInteractive);

            return MeltazoLegacy.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_OperationFailed;
        }

        public CTAUDENDPOINTRESULT StartPlayStereoMixEncoder(MeltazoControl AMalCtrl)
        {
            if (bDefaultEncoderSupported)
                return StartDefaultEncoder(AMalCtrl);

            return MeltazoLegacy.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_OperationFailed;
        }

        /// <summary>
        /// Asks the native layer about the WhatUHear to S/PDIF monitoring pair. A failed query or
        /// an unrecognised format both give NoEncoder.
        /// </summary>
        private EncoderState GetEncoderState()
        {
            string EncoderFormat;

            if (MalLgcyLib.GetGlobalMonitorAudioInputEndpointStatus(WhatUHearEndpointID, SpdifOutEndpointID, out EncoderFormat))
            {
                if (EncoderFormat == MeltazoLegacy.CTAUDENCODING_DolbyDigitalLive)
                    return EncoderState.Encoder_DolbyDigitalLive;
                else if (EncoderFormat == MeltazoLegacy.CTAUDENCODING_DTSInteractive)
                    return EncoderState.Encoder_DTSInteractive;
                else if (EncoderFormat == MeltazoLegacy.CTAUDENCODING_Default)
                    return EncoderState.Encoder_Default;
                else
                    return EncoderState.NoEncoder;
            }

            return EncoderState.NoEncoder;
        }

        public EncoderState GetCurrentEncoderState()
        {
            return CurrentEncoderState;
        }

        /// <summary>
        /// Switches the loopback to an HD encoder. The order matters because the input format must
        /// be right before monitoring starts. Any running loopback is stopped first, the WhatUHear
        /// format and speaker config are saved and changed, the input is forced to 48 kHz with 6
        /// channels and mask 0, and monitoring is restarted with the requested format.
        /// </summary>
        public CTAUDENDPOINTRESULT StartEncoder(MeltazoControl AMalCtrl, string AEncoderFormat)
        {
            // Works from the cached state taken at this moment, since the hardware state changes
            // during the steps below.
            EncoderState SavedEncoderState = CurrentEncoderState;

            // Disable existing loopback to recombine WUH and Encoder
            if (SavedEncoderState != EncoderState.NoEncoder)
                MalLgcyLib.StopGlobalMonitorAudioInputEndpoint(WhatUHearEndpointID, SpdifOutEndpointID);

            // Moving between the two HD encoders keeps WhatUHear at the encoder format, so no
            // input format is saved. Passing false writes a speaker record only if the config
            // actually changes.
            if ((SavedEncoderState == EncoderState.Encoder_DolbyDigitalLive) || (SavedEncoderState == EncoderState.Encoder_DTSInteractive))
            {
                if (SavedEncoderState == EncoderState.Encoder_DTSInteractive) // If already on DTS, disable related MalCtrl param
                {
                    // Clears the DTS parameters and any NeoPC output format before another encoder
                    // takes over.
                    TurnOffMalCtrlEncoderDTS(AMalCtrl);
                }

                // Not storing format yet since WUH format already correctly modified
                SetSpkConfigForEncoder(AMalCtrl, false);
            }
            else // From off or Encoder_Default
            {
                // From Default, the WhatUHear format is already the 48 kHz stereo one, so saving
                // it would overwrite the record of the format from before Default.
                if (SavedEncoderState != EncoderState.Encoder_Default) // Store only if not was already Default format
                {
                    SaveAudioEngineDeviceFormatOfInputEndpoint(WhatUHearEndpointID, 6, 0);
                }
                // Passing true makes SetSpkConfigForEncoder always write the speaker record,
                // replacing a stale one even when no change was needed.
                SetSpkConfigForEncoder(AMalCtrl, true); // Speaker config will need to be set too!
            }

            // Sets audengine to correct format for encoders, 48K 24b 5.1
            MalLgcyLib.ForceEnableEndpointID(WhatUHearEndpointID);
            // A failure here skips the monitoring start, so the old loopback stays stopped and the
            // saved registry records remain.
            CTAUDENDPOINTRESULT res = SetAudioEngineDeviceFormatOfInputEndpointForEncoding(WhatUHearEndpointID, 6, 0);

            // Enable loopback of WUH + Encoder
            if (res == CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
                res = MalLgcyLib.StartGlobalMonitorAudioInputEndpoint(WhatUHearEndpointID, SpdifOutEndpointID, AEncoderFormat, CTAUDOUTPUTMONITORINGFLAG.CTAUDOUTPUTMONITORINGFLAG_ReturnErrorEvenThoughFailureMayBeRecoverable);

            // The DTS enable parameter is set only after monitoring has started with the DTS
            // format.
            if ((res == CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success) && (AEncoderFormat == MeltazoLegacy.CTAUDENCODING_DTSInteractive))
            {
                AMalCtrl.SetParamBool(MeltazoControlID.CineEncDTSEnable, true);
            }

            return res;
        }

        /// <summary>
        /// Starts the stereo mix loopback. From NoEncoder it saves the WhatUHear format against the
        /// stereo target (2 channels, mask 3). From any other state it calls StopEncoder with
        /// false, which stops the loopback, clears DTS parameters and restores the speaker config
        /// but keeps the saved input record from the earlier start.
        /// </summary>
        public CTAUDENDPOINTRESULT StartDefaultEncoder(MeltazoControl AMalCtrl)
        {
            EncoderState SavedEncoderState = CurrentEncoderState;

            // Correct format for loopback (synchronious monitoring) must be set in WUH device prior to enabling output monitoring
            if (SavedEncoderState == EncoderState.NoEncoder)
            {
                // Store current WUH format before changing it
                SaveAudioEngineDeviceFormatOfInputEndpoint(WhatUHearEndpointID, 2, 3);
            }
            else
                StopEncoder(AMalCtrl, false); // Stop existing loopback to reset encoder

            // Sets audengine to correct format for playstereo mix, 48K stereo
            MalLgcyLib.ForceEnableEndpointID(WhatUHearEndpointID);
            // Forces 48 kHz 24-bit with 2 channels and mask 3, falling back to 16-bit if 24-bit is
            // refused.
            CTAUDENDPOINTRESULT res = SetAudioEngineDeviceFormatOfInputEndpointForEncoding(WhatUHearEndpointID, 2, 3);

            // Enable loopback of WUH and default PCM encoder
            if (res == CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
                res = MalLgcyLib.StartGlobalMonitorAudioInputEndpoint(WhatUHearEndpointID, SpdifOutEndpointID, MeltazoLegacy.CTAUDENCODING_Default, CTAUDOUTPUTMONITORINGFLAG.CTAUDOUTPUTMONITORINGFLAG_ReturnErrorEvenThoughFailureMayBeRecoverable);

            return res;
        }

        /// <summary>
        /// Does nothing when the cache says NoEncoder, even if the hardware differs, since the
        /// decision comes only from the cached state.
        /// </summary>
        public void StopEncoder(MeltazoControl AMalCtrl)
        {
            if (CurrentEncoderState == EncoderState.NoEncoder)
                return;

            StopEncoder(AMalCtrl, true);
        }

        /// <summary>
        /// Stops monitoring and clears DTS parameters. It can also restore the WhatUHear format,
        /// and it always attempts the speaker-config restore.
        /// </summary>
        private void StopEncoder(MeltazoControl AMalCtrl, bool AResetWhatUHearFormat)
        {
            EncoderState SavedEncoderState = CurrentEncoderState;

            MalLgcyLib.StopGlobalMonitorAudioInputEndpoint(WhatUHearEndpointID, SpdifOutEndpointID);

            if (SavedEncoderState == EncoderState.Encoder_DTSInteractive)
            {
                TurnOffMalCtrlEncoderDTS(AMalCtrl);
            }

            // Restore WUH endpoint to original format prior to change for HD or playstereo.
            if (AResetWhatUHearFormat)
            {
                // The target passed must match what the Start method set, because the restore only
                // happens while the device still has that exact format. For example, after a Dolby
                // start at 48000/24/6/0, the reset compares against 6 and 0.
                if ((SavedEncoderState == EncoderState.Encoder_DolbyDigitalLive) || (SavedEncoderState == EncoderState.Encoder_DTSInteractive))
                {
                    ResetAudioEngineDeviceFormatOfInputEndpoint(WhatUHearEndpointID, 6, 0);
                }
                else
                {
                    ResetAudioEngineDeviceFormatOfInputEndpoint(WhatUHearEndpointID, 2, 3);
                }
            }

            // Runs for every state, but it acts only when the registry speaker record says a
            // restore is pending.
            ResetSpkConfig(AMalCtrl);
        }

        /// <summary>
        /// If the NeoPC parameter can be read and is on, the output format is restored first. The
        /// DTS enable parameter is then cleared.
        /// </summary>
        private void TurnOffMalCtrlEncoderDTS(MeltazoControl AMalCtrl)
        {
            bool b = false;
            if (AMalCtrl.GetParamBool(MeltazoControlID.CineEncDTSNeoPCEnable, out b))
                if (b) // Checks if DTS has NeoPC enabled, restore Speaker format if so
                {
                    EnableEncoderDTSNeoPC(AMalCtrl, false);
                }

            AMalCtrl.SetParamBool(MeltazoControlID.CineEncDTSEnable, false);
        }

        /// <summary>
        /// Enabling saves the playback endpoint format under tag 2, forces 48 kHz 24-bit, then sets
        /// the parameter. Disabling clears the parameter first, then restores the output format
        /// only if the saved record carries tag 2.
        /// </summary>
        public void EnableEncoderDTSNeoPC(MeltazoControl AMalCtrl, bool AEnable)
        {
            if (AEnable)
            {
                SaveAudioEngineDeviceFormatOfOutputEndpoint(AMalCtrl.GetCurrentPlaybackEndpointID(), true);
                SetAudioEngineDeviceFormatOfOutputEndpointForEncoding(AMalCtrl.GetCurrentPlaybackEndpointID());
                AMalCtrl.SetParamBool(MeltazoControlID.CineEncDTSNeoPCEnable, true);
            }
            else
            {
                AMalCtrl.SetParamBool(MeltazoControlID.CineEncDTSNeoPCEnable, false);

                ResetAudioEngineDeviceFormatOfOutputEndpoint(AMalCtrl.GetCurrentPlaybackEndpointID(), true);
            }
        }

        /// <summary>
        /// Returns true if a handle already exists or the native registration reports success.
        /// </summary>
        private bool RegisterEncoderChangeCallback(MeltazoLegacy.PFNCTREGISTERAUDIOENDPOINTMONITORINGCHANGEPROC AEncoderChangeCallbackProc)
        {
            // Registers callback for general change notifications
            return (EncoderChangeCallbackHandle != IntPtr.Zero) || // Already registered OK
                     (MeltazoLegacy.CSCTRegisterAudioEndpointMonitoringChangeCallback(null, null, AEncoderChangeCallbackProc, 0, ref EncoderChangeCallbackHandle) == CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success);
        }

        /// <summary>
        /// Clears the handle after unregistering so a later InitializeEncoder can register again.
        /// </summary>
        public void UnregisterEncoderChangeCallback()
        {
            if (EncoderChangeCallbackHandle != IntPtr.Zero)
            {
                MeltazoLegacy.CSCTUnregisterAudioEndpointMonitoringChangeCallback(EncoderChangeCallbackHandle);

                EncoderChangeCallbackHandle = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Copies the native data into a managed struct. Output-endpoint changes are ignored, and
        /// Success is always returned to the native caller.
        /// </summary>
        private CTAUDENDPOINTRESULT OnEncoderChangeCallback(IntPtr pCTRegisterAudioEndpointMonitoringChangeProcData, int lparamUserData)
        {
            CTREGISTERAUDIOENDPOINTMONITORINGCHANGEPROC_DATA vDATA = new CTREGISTERAUDIOENDPOINTMONITORINGCHANGEPROC_DATA();
            vDATA = (CTREGISTERAUDIOENDPOINTMONITORINGCHANGEPROC_DATA)Marshal.PtrToStructure(pCTRegisterAudioEndpointMonitoringChangeProcData, typeof(CTREGISTERAUDIOENDPOINTMONITORINGCHANGEPROC_DATA));

            if (!vDATA.fOutput) // If the change is on an input, not an output endpoint
                CallEncoderStatusChanged();

            return CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }

        /// <summary>
        /// Reads the hardware state again, and raises EncoderStatusChanged synchronously only when
        /// it differs from the cached value.
        /// </summary>
        private void CallEncoderStatusChanged()
        {
            EncoderState OldEncState = CurrentEncoderState;
            CurrentEncoderState = GetEncoderState();

            if (CurrentEncoderState != OldEncState)
                if (EncoderStatusChanged != null)
                    EncoderStatusChanged();
        }

        public event EncoderStatusChangedEventHandle EncoderStatusChanged;

        /// <summary>
        /// Reads SpkConfig. If it is not 258111, the current output format is saved under tag 1 and
        /// SpkConfig is set to 258111, and flag records whether that set succeeded. The record is
        /// written when AClearFlag is true or the set succeeded. For example, a config already at
        /// 258111 with AClearFlag true writes (false, 258111), so no restore happens later. If the
        /// read fails, flag stays false and restore_value stays 0.
        /// </summary>
        private void SetSpkConfigForEncoder(MeltazoControl AMalCtrl, bool AClearFlag)
        {
            bool flag = false;
            uint restore_value = 0;
            uint val;

            if (AMalCtrl.GetParamInt(MeltazoControlID.SpkConfig, out val))
            {
                restore_value = val;
                if (restore_value != 258111)
                {
                    // Store audioengine format for later restore
                    SaveAudioEngineDeviceFormatOfOutputEndpoint(AMalCtrl.GetCurrentPlaybackEndpointID(), false);

                    // All speakers
                    flag = AMalCtrl.SetParamInt(MeltazoControlID.SpkConfig, 258111);
                }
            }

            // With AClearFlag false and no change made, any earlier record is left untouched.
            if (AClearFlag || flag)
                SetRestoreSpkConfig(flag, restore_value);
        }

        /// <summary>
        /// Acts only when the registry record has its flag set. If SpkConfig is still 258111, the
        /// saved config and output format are restored. If it was changed elsewhere, the saved
        /// output format record is dropped. Either way the record is cleared, including when
        /// SpkConfig cannot be read.
        /// </summary>
        private void ResetSpkConfig(MeltazoControl AMalCtrl)
        {
            bool flag = false;
            uint value = 0;

            if (GetRestoreSpkConfig(ref flag, ref value) == true)
            {
                if (flag == true)
                {
                    uint cspcfg;
                    if (AMalCtrl.GetParamInt(MeltazoControlID.SpkConfig, out cspcfg) == true)
                    {
                        if (cspcfg == 258111)
                        {
                            AMalCtrl.SetParamInt(MeltazoControlID.SpkConfig, value);
                            ResetAudioEngineDeviceFormatOfOutputEndpoint(AMalCtrl.GetCurrentPlaybackEndpointID(), false);
                        }
                        else
                        {
                            // external put different value, set restore_value to invalid.
                            // HDMI plug/unplug will generte this case.
                            SetRestoreSpeakerFormat(0, 0, 0);
                        }
                    }
                    // Clearing here stops a later StopEncoder from restoring the same config
                    // twice.
                    SetRestoreSpkConfig(false, 0);
                }
            }
        }

        /// <summary>
        /// Each hardware ID gets its own registry path, so records for different devices stay
        /// separate.
        /// </summary>
        private string GetRegistrySpkConfigKey()
        {
            return MeltazoUtil.GetRegistrySettingsPath(CurrentHardwareID);
        }

        public void ClearRestoreSpkConfig()
        {
            SetRestoreSpkConfig(false, 0);
        }

        private void SetRestoreSpkConfig(bool ASetSpkConfig, uint ACurrentSpkConfig)
        {
            if (CurrentHardwareID != "")
            {
                MeltazoUtil.SetCurrentUserRegistryKey(GetRegistrySpkConfigKey(), RegStrRestoreSpeakerConfig, ASetSpkConfig ? "1" : "0");
                MeltazoUtil.SetCurrentUserRegistryKey(GetRegistrySpkConfigKey(), RegStrLastSpeakerConfig, ACurrentSpkConfig.ToString());
            }
        }

        /// <summary>
        /// Returns true whenever a hardware ID is set, even if no restore is pending. A value that
        /// cannot be parsed gives 0.
        /// </summary>
        private bool GetRestoreSpkConfig(ref bool ASetSpkConfig, ref uint ALastSpkConfig)
        {
            if (CurrentHardwareID != "")
            {
                string s;
                s = MeltazoUtil.GetCurrentUserRegistryKey(GetRegistrySpkConfigKey(), RegStrRestoreSpeakerConfig, "0");
                ASetSpkConfig = (s == "1");
                s = MeltazoUtil.GetCurrentUserRegistryKey(GetRegistrySpkConfigKey(), RegStrLastSpeakerConfig, "0");

                try { ALastSpkConfig = System.Convert.ToUInt32(s); }
                catch { ALastSpkConfig = 0; };

                return true;
            }

            return false;
        }

        private void SetRestoreWhatUHearFormat(bool ASetWUHFormat, uint ASamplesPerSec, ushort ABitsPerSample, ushort AChannels, uint AChannelMask)
        {
            if (CurrentHardwareID != "")
            {
                MeltazoUtil.SetCurrentUserRegistryKey(GetRegistrySpkConfigKey(), RegStrRestoreWUHFormat, ASetWUHFormat ? "1" : "0");
                MeltazoUtil.SetCurrentUserRegistryKey(GetRegistrySpkConfigKey(), RegStrLastWUHSamplesPerSec, ASamplesPerSec.ToString());
                MeltazoUtil.SetCurrentUserRegistryKey(GetRegistrySpkConfigKey(), RegStrLastWUHBitsPerSample, ABitsPerSample.ToString());
                MeltazoUtil.SetCurrentUserRegistryKey(GetRegistrySpkConfigKey(), RegStrLastWUHChannels, AChannels.ToString());
                MeltazoUtil.SetCurrentUserRegistryKey(GetRegistrySpkConfigKey(), RegStrLastWUHChannelMask, AChannelMask.ToString());
            }
        }

        /// <summary>
        /// Reads the other values only when the restore flag is "1". Missing values default to
        /// 48000, 24, 0 and 0. Any parse failure turns the flag off, so no restore is attempted.
        /// </summary>
        private bool GetRestoreWhatUHearFormat(ref bool ASetWUHFormat, ref uint ASamplesPerSec, ref ushort ABitsPerSample, ref ushort AChannels, ref uint AChannelMask)
        {
            if (CurrentHardwareID != "")
            {
                string s;
                s = MeltazoUtil.GetCurrentUserRegistryKey(GetRegistrySpkConfigKey(), RegStrRestoreWUHFormat, "0");
                ASetWUHFormat = (s == "1");
                if (ASetWUHFormat)
                {
                    s = MeltazoUtil.GetCurrentUserRegistryKey(GetRegistrySpkConfigKey(), RegStrLastWUHSamplesPerSec, "48000");
                    try { ASamplesPerSec = Convert.ToUInt32(s); }
                    catch { ASetWUHFormat = false; }

                    s = MeltazoUtil.GetCurrentUserRegistryKey(GetRegistrySpkConfigKey(), RegStrLastWUHBitsPerSample, "24");
                    try { ABitsPerSample = Convert.ToUInt16(s); }
                    catch { ASetWUHFormat = false; }

                    s = MeltazoUtil.GetCurrentUserRegistryKey(GetRegistrySpkConfigKey(), RegStrLastWUHChannels, "0");
                    try { AChannels = Convert.ToUInt16(s); }
                    catch { ASetWUHFormat = false; }

                    s = MeltazoUtil.GetCurrentUserRegistryKey(GetRegistrySpkConfigKey(), RegStrLastWUHChannelMask, "0");
                    try { AChannelMask = Convert.ToUInt32(s); }
                    catch { ASetWUHFormat = false; }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Only one output-format record exists, so a later save from either path overwrites the
        /// other's record.
        /// </summary>
        private void SetRestoreSpeakerFormat(int ASetSpeakerFormat, uint ASamplesPerSec, ushort ABitsPerSample) // SetSpeakerFormat: 0 = Nothing, 1 = LE, 2 = NeoPC
        {
            if (CurrentHardwareID != "")
            {
                MeltazoUtil.SetCurrentUserRegistryKey(GetRegistrySpkConfigKey(), RegStrRestoreSpeakerFormat, ASetSpeakerFormat.ToString());
                MeltazoUtil.SetCurrentUserRegistryKey(GetRegistrySpkConfigKey(), RegStrLastSpeakerSamplesPerSec, ASamplesPerSec.ToString());
                MeltazoUtil.SetCurrentUserRegistryKey(GetRegistrySpkConfigKey(), RegStrLastSpeakerBitsPerSample, ABitsPerSample.ToString());
            }
        }

        /// <summary>
        /// An unparsable tag becomes 0. A failure parsing the rate or bits also sets the tag to 0,
        /// which cancels the restore.
        /// </summary>
        private bool GetRestoreSpeakerFormat(ref int ASetSpeakerFormat, ref uint ASamplesPerSec, ref ushort ABitsPerSample)
        {
            if (CurrentHardwareID != "")
            {
                string s;
                s = MeltazoUtil.GetCurrentUserRegistryKey(GetRegistrySpkConfigKey(), RegStrRestoreSpeakerFormat, "0");
                try { ASetSpeakerFormat = Convert.ToInt32(s); }
                catch { ASetSpeakerFormat = 0; }

                if (ASetSpeakerFormat != 0)
                {
                    s = MeltazoUtil.GetCurrentUserRegistryKey(GetRegistrySpkConfigKey(), RegStrLastSpeakerSamplesPerSec, "48000");
                    try { ASamplesPerSec = Convert.ToUInt32(s); }
                    catch { ASetSpeakerFormat = 0; }

                    s = MeltazoUtil.GetCurrentUserRegistryKey(GetRegistrySpkConfigKey(), RegStrLastSpeakerBitsPerSample, "24");
                    try { ABitsPerSample = Convert.ToUInt16(s); }
                    catch { ASetSpeakerFormat = 0; }
                }                

                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes a restore record only if the current format differs from the
        /// 48000/24/AChannels/AChannelMask target. For example, a device at 44100/16/2/3 with
        /// target 6 and 0 gets a record holding 44100, 16, 2 and 3. If it already matches, nothing
        /// is written and an older record stays.
        /// </summary>
        private CTAUDENDPOINTRESULT SaveAudioEngineDeviceFormatOfInputEndpoint(string AEndpointID, ushort AChannels, uint AChannelMask)
        {
            uint currSampPerSec = 0;
            ushort currBitsPerSamp = 0;
            ushort currChannels = 0;
            uint currChannelMask = 0;

            CTAUDENDPOINTRESULT res = MeltazoLegacy.CSCTGetWindowsAudioEngineDeviceFormatOfAudioInputEndpoint(AEndpointID, ref currSampPerSec, ref currBitsPerSamp, ref currChannels, ref currChannelMask);

            if (res == CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
            {
                if ((currSampPerSec != 48000) || (currBitsPerSamp != 24) || (currChannels != AChannels) || (currChannelMask != AChannelMask))
                {
                    SetRestoreWhatUHearFormat(true, currSampPerSec, currBitsPerSamp, currChannels, currChannelMask);
                }
            }

            return res;
        }

        /// <summary>
        /// Restores the saved format only if the device is still at the target format. The record
        /// is cleared afterwards even when the device has changed or the native set fails.
        /// </summary>
        private void ResetAudioEngineDeviceFormatOfInputEndpoint(string AEndpointID, ushort AChannels, uint AChannelMask)
        {
            uint restoreSampPerSec = 0;
            ushort restoreBitsPerSamp = 0;
            ushort restoreChannels = 0;
            uint restoreChannelMask = 0;
            bool restoreWUHFormat = false;

            if (GetRestoreWhatUHearFormat(ref restoreWUHFormat, ref restoreSampPerSec, ref restoreBitsPerSamp, ref restoreChannels, ref restoreChannelMask) == true)
            {
                if (restoreWUHFormat == true)
                {
                    uint currSampPerSec = 0;
                    ushort currBitsPerSamp = 0;
                    ushort currChannels = 0;
                    uint currChannelMask = 0;
                    CTAUDENDPOINTRESULT res = MeltazoLegacy.CSCTGetWindowsAudioEngineDeviceFormatOfAudioInputEndpoint(AEndpointID, ref currSampPerSec, ref currBitsPerSamp, ref currChannels, ref currChannelMask);
                    if ((res == CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success) &&
                        (currSampPerSec == 48000) && (currBitsPerSamp == 24) && (currChannels == AChannels) && (currChannelMask == AChannelMask)) // only if nothing changed
                    {
                        res = MeltazoLegacy.CSCTSetWindowsAudioEngineDeviceFormatOfAudioInputEndpoint(AEndpointID, restoreSampPerSec, restoreBitsPerSamp, restoreChannels, restoreChannelMask);
                    }

                    SetRestoreWhatUHearFormat(false, 0, 0, 0, 0);
                }
            }
        }

        /// <summary>
        /// Does nothing when the device already has the target format. It tries 24-bit and then
        /// 16-bit. A failed query returns its error, which stops the Start methods from starting
        /// monitoring.
        /// </summary>
        private CTAUDENDPOINTRESULT SetAudioEngineDeviceFormatOfInputEndpointForEncoding(string AEndpointID, ushort AChannels, uint AChannelMask)
        {
            uint currSampPerSec = 0;
            ushort currBitsPerSamp = 0;
            ushort currChannels = 0;
            uint currChannelMask = 0;

            CTAUDENDPOINTRESULT res = MeltazoLegacy.CSCTGetWindowsAudioEngineDeviceFormatOfAudioInputEndpoint(AEndpointID, ref currSampPerSec, ref currBitsPerSamp, ref currChannels, ref currChannelMask);

            if (res == CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success) 
            {
                if ((currSampPerSec != 48000) || (currBitsPerSamp != 24) || (currChannels != AChannels) || (currChannelMask != AChannelMask))
                {
                    res = MeltazoLegacy.CSCTSetWindowsAudioEngineDeviceFormatOfAudioInputEndpoint(AEndpointID, 48000, 24, AChannels, AChannelMask);

                    if (res != CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
                        res = MeltazoLegacy.CSCTSetWindowsAudioEngineDeviceFormatOfAudioInputEndpoint(AEndpointID, 48000, 16, AChannels, AChannelMask);
                }
            }

            return res;
        }

        /// <summary>
        /// Only the sample rate and bit depth are compared and saved. The speaker-config GUID is
        /// read but not stored.
        /// </summary>
        private CTAUDENDPOINTRESULT SaveAudioEngineDeviceFormatOfOutputEndpoint(string AEndpointID, bool ANeoPC)
        {
            uint currSampPerSec = 0;
            ushort currBitsPerSamp = 0;
            Guid currSpkConfig = Guid.Empty;
            CTAUDENDPOINTRESULT res = MeltazoLegacy.CSCTGetWindowsAudioEngineDeviceFormatOfAudioOutputEndpoint(AEndpointID, ref currSampPerSec, ref currBitsPerSamp, ref currSpkConfig);
            if (res == CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
            {
                if ((currSampPerSec != 48000) || (currBitsPerSamp != 24))
                {
                    SetRestoreSpeakerFormat(ANeoPC ? 2 : 1, currSampPerSec, currBitsPerSamp);
                }
            }
            return res;
        }

        /// <summary>
        /// The record's tag must match the caller: 2 for NeoPC, 1 otherwise. A disable with tag 1
        /// therefore restores nothing and keeps the record. The restore reuses the endpoint's
        /// current speaker-config GUID.
        /// </summary>
        private void ResetAudioEngineDeviceFormatOfOutputEndpoint(string AEndpointID, bool AIsNeoPC)
        {
            uint restoreSampPerSec = 0;
            ushort restoreBitsPerSamp = 0;
            int restoreFormat = 0;
            if (GetRestoreSpeakerFormat(ref restoreFormat, ref restoreSampPerSec, ref restoreBitsPerSamp) == true)
            {
                if ((AIsNeoPC && restoreFormat == 2) || (!AIsNeoPC && restoreFormat == 1))
                {
                    uint currSampPerSec = 0;
                    ushort currBitsPerSamp = 0;
                    Guid currSpkConfig = Guid.Empty;
                    CTAUDENDPOINTRESULT res = MeltazoLegacy.CSCTGetWindowsAudioEngineDeviceFormatOfAudioOutputEndpoint(AEndpointID, ref currSampPerSec, ref currBitsPerSamp, ref currSpkConfig);
                    if ((res == CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success) && (currSampPerSec == 48000) && (currBitsPerSamp == 24)) // only if nothing changed
                    {
                        res = MeltazoLegacy.CSCTSetWindowsAudioEngineDeviceFormatOfAudioOutputEndpoint(AEndpointID, restoreSampPerSec, restoreBitsPerSamp, currSpkConfig);
                    }

                    SetRestoreSpeakerFormat(0, 0, 0);
                }
            }
        }

        /// <summary>
        /// Forces 48 kHz 24-bit on the output endpoint while keeping its speaker-config GUID,
        /// falling back to 16-bit. It does nothing when the endpoint is already at 48000 and 24.
        /// </summary>
        public CTAUDENDPOINTRESULT SetAudioEngineDeviceFormatOfOutputEndpointForEncoding(string AEndpointID)
        {
            uint currSampPerSec = 0;
            ushort currBitsPerSamp = 0;
            Guid currSpkConfig = Guid.Empty;

            CTAUDENDPOINTRESULT res = MeltazoLegacy.CSCTGetWindowsAudioEngineDeviceFormatOfAudioOutputEndpoint(AEndpointID, ref currSampPerSec, ref currBitsPerSamp, ref currSpkConfig);

            if (res == CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
            {
                if ((currSampPerSec != 48000) || (currBitsPerSamp != 24))
                {
                    res = MeltazoLegacy.CSCTSetWindowsAudioEngineDeviceFormatOfAudioOutputEndpoint(AEndpointID, 48000, 24, currSpkConfig);

                    if (res != CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
                        res = MeltazoLegacy.CSCTSetWindowsAudioEngineDeviceFormatOfAudioOutputEndpoint(AEndpointID, 48000, 16, currSpkConfig);
                }
            }

            return res;
        }
        #endregion Routines defined for HDMI encoder support
    }
}

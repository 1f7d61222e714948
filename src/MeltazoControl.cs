/*
 * Keeps the bound playback and recording endpoints, each wrapped in a SoundCoreObject, and tracks
 * one current object of each kind that most calls act on. Binding creates and initializes a
 * SoundCoreObject and subscribes it to one shared callback. Selecting by endpoint ID then makes it
 * current, and removing or clearing uninitializes it. Parameter calls are routed by control ID or
 * feature ID to the current recording or playback object; when neither applies, the result falls
 * back to the internal-test flag. Driver events arrive at OnSoundCoreObjectCallback, where the
 * feature and parameter IDs are mapped to a MeltazoControlID by per-feature switches and forwarded
 * to MeltazoCallback subscribers. A software-emulated mic master switch, enabled by
 * InitMicMasterOnOffBySWFlag, saves and restores three mic effect states in the current user's
 * registry.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Meltazo
{
    public class MeltazoControl
    {
        public static int MaxPresetChars = 32;
        /// <summary>
        /// SetProfileName sizes its name buffer at this many characters plus one for the
        /// terminating null, so 256 allows names of at most 256 characters. Because the field is
        /// public, static and not readonly, any code can change it, and the new value applies to
        /// later SetProfileName calls.
        /// </summary>
        public static int MaxGeneralProfileChars = 256;

        #region Private Variables

        // Playback Soundcore Objects
        private List<SoundCoreObject> PlaybackCtrlList = new List<SoundCoreObject>();
        /// <summary>
        /// The playback object that routed calls act on. Only SelectPlaybackEndpoint sets it, and
        /// RemovePlaybackEndpoint or ClearAllEndpoints reset it to null, so binding alone never
        /// makes an endpoint current. Most methods check it before the recording object.
        /// </summary>
        private SoundCoreObject CurrentPlaybackCtrl;
        // Record Soundcore Objects
        private List<SoundCoreObject> RecordingCtrlList = new List<SoundCoreObject>();
        /// <summary>
        /// The recording object that routed calls act on, set only by SelectRecordingEndpoint.
        /// GetSoundCoreCtrl(MeltazoControlID) prefers it for control IDs of 10000 and above; the
        /// feature-based lookups check it only after playback.
        /// </summary>
        private SoundCoreObject CurrentRecordingCtrl;

        // Callback handlers
        private SoundCoreCallbackHandler SoundCoreObjectCallback;

        // The internal test flag
        // To avoid the meltazo features not visible when hardware is absent
        private bool bInternalTest;

        // The flag to indicate the Mic_Master_On_Off is controlled by software
        private bool bMicMasterOnOffBySW;
        /// <summary>
        /// Hardware ID stored by InitMicMasterOnOffBySWFlag. Besides deciding the emulation flag,
        /// it picks the registry settings path where the emulated mic master switch saves and reads
        /// the states of the IDs in MicMasterOnOffIDList. It stays empty until that call.
        /// </summary>
        private string strHardwareID = "";
        /// <summary>
        /// The three mic effects whose combined state stands in for MicMasterOnOff when
        /// bMicMasterOnOffBySW is set. The switch reads as on if any of them is on; turning it off
        /// saves them and disables them; turning it on restores those saved as on. The list order
        /// sets the order of registry reads and writes and where GetParamBool stops early.
        /// </summary>
        private MeltazoControlID[] MicMasterOnOffIDList = {
            MeltazoControlID.MicNoiseEnable,
            MeltazoControlID.MicEchoEnable,
            MeltazoControlID.MicVoiceFXEnable };

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the callback delegate once, so every bound SoundCoreObject is handed the same
        /// handler instance. The internal-test flag is also read once here, so later changes in
        /// what MeltazoUtil.IsInternalTest reports are not seen by this instance.
        /// </summary>
        public MeltazoControl()
        {
            SoundCoreObjectCallback = new SoundCoreCallbackHandler(OnSoundCoreObjectCallback);
            bInternalTest = MeltazoUtil.IsInternalTest();
        }

        #endregion

        #region Soundcore Objects
        
        /// <summary>
        /// Creates a SoundCoreObject for the endpoint and keeps it only if it reports
        /// IsInitialized. The new object joins the playback list but is not made current, so
        /// SelectPlaybackEndpoint must follow before routed calls reach it. There is no duplicate
        /// check: binding the same endpoint ID twice leaves two entries, and selection finds the
        /// first.
        /// </summary>
        public MalCtrlInitResult BindPlaybackEndpoint(String ACLSID, String AEndpointID)
        {            
            Util.PrintDebug("Playback EndpointID: " + AEndpointID);

            SoundCoreObject soundcoreobject = new SoundCoreObject(ACLSID, AEndpointID);
            // The shared handler is attached before the object is stored, so events from this
            // object reach OnSoundCoreObjectCallback from now on, whether or not it is ever
            // selected.
            if (soundcoreobject.IsInitialized == true)
            {
                soundcoreobject.evtSoundCoreCallbackHandler += SoundCoreObjectCallback;
                PlaybackCtrlList.Add(soundcoreobject);
                // Success is reported without selecting the endpoint; the caller still decides
                // which bound endpoint becomes current.
                return MalCtrlInitResult.Success;
            }
            else
            {
                // The failure reason follows a fixed order. A failed hardware bind is reported
                // even if getting the context also failed, and a context failure only when the
                // bind succeeded. Unknown covers the case where both flags report success yet the
                // object still did not initialize.
                MalCtrlInitResult result;
                if (!soundcoreobject.BindHardwareSuccess)
                {
                    result = MalCtrlInitResult.BindHardwareFail;
                }
                else if (!soundcoreobject.GetContextSuccess)
                {
                    result = MalCtrlInitResult.GetContextFail;
                }
                else
                {
                    result = MalCtrlInitResult.Unknown;
                }
                // The failed object is uninitialized and never added to the list, so a failed bind
                // leaves the list and the current selection as they were.
                soundcoreobject.Uninitialize();

                return result;
            }
        }

        /// <summary>
        /// Hands out the current playback object, or null when none is selected, so callers can
        /// bypass the routing in this class.
        /// </summary>
        public SoundCoreObject GetCurrentPlaybackSoundcoreObject()
        {

            return CurrentPlaybackCtrl;
        }

        /// <summary>
        /// Returns an empty string rather than null when no playback endpoint is selected, so
        /// callers can compare the result without a null check.
        /// </summary>
        public String GetCurrentPlaybackEndpointID()
        {
            if (CurrentPlaybackCtrl != null)
            {
                return CurrentPlaybackCtrl.GetEndpointID;
            }

            return "";
        }

        /// <summary>
        /// Makes current the first listed playback object whose endpoint ID matches, and returns
        /// true. Both IDs are lowercased before comparing, so "ABC" selects an object bound as
        /// "abc". With no match, the previous current object stays selected and false is returned.
        /// </summary>
        public bool SelectPlaybackEndpoint(String AEndpointID)
        {
            for (int i = 0; i < PlaybackCtrlList.Count; i++)
            {
                // With an empty list this line never runs and any ID, even null, returns false.
                // Once the list has entries, a null AEndpointID throws on ToLower.
                if (PlaybackCtrlList[i].GetEndpointID.ToLower() == AEndpointID.ToLower())
                {
                    CurrentPlaybackCtrl = PlaybackCtrlList[i];
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// The hot-key manager is told to drop the endpoint before the list is searched. That
        /// happens even when the ID is not bound here and the method returns false.
        /// </summary>
        public bool RemovePlaybackEndpoint(String AEndpointID)
        {
            HotKeyMgr.RemoveSoundcoreObject(AEndpointID);

            for (int i = 0; i < PlaybackCtrlList.Count; i++)
            {
                if (PlaybackCtrlList[i].GetEndpointID.ToLower() == AEndpointID.ToLower())
                {
                    Util.PrintDebug("Remove Playback EndpointID: " + AEndpointID);

                    // The current pointer is cleared before the object is uninitialized, so no
                    // routed call can pick up an object being torn down. Removing a non-current
                    // endpoint leaves the selection alone.
                    if (CurrentPlaybackCtrl == PlaybackCtrlList[i])
                    {
                        CurrentPlaybackCtrl = null;
                    }

                    PlaybackCtrlList[i].Uninitialize();
                    // Only the first match is removed, and the method returns at once, so the
                    // index shift from RemoveAt never affects the loop. A second entry bound with
                    // the same ID stays in the list.
                    PlaybackCtrlList.RemoveAt(i);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Recording counterpart of BindPlaybackEndpoint, with the same success and failure rules.
        /// The object joins the recording list and needs SelectRecordingEndpoint before routed
        /// calls reach it.
        /// </summary>
        public MalCtrlInitResult BindRecordingEndpoint(String ACLSID, String AEndpointID)
        {
            Util.PrintDebug("Record EndpointID: " + AEndpointID);

            SoundCoreObject soundcoreobject = new SoundCoreObject(ACLSID, AEndpointID);
            if (soundcoreobject.IsInitialized == true)
            {
                soundcoreobject.evtSoundCoreCallbackHandler += SoundCoreObjectCallback;
                RecordingCtrlList.Add(soundcoreobject);

                return MalCtrlInitResult.Success;
            }
            else
            {
                // Failure reasons use the same order as for playback: hardware bind first, then
                // context, then Unknown. The object is uninitialized before the result is
                // returned.
                MalCtrlInitResult result;
                if (!soundcoreobject.BindHardwareSuccess)
                {
                    result = MalCtrlInitResult.BindHardwareFail;
                }
                else if (!soundcoreobject.GetContextSuccess)
                {
                    result = MalCtrlInitResult.GetContextFail;
                }
                else
                {
                    result = MalCtrlInitResult.Unknown;
                }
                soundcoreobject.Uninitialize();

                return result;
            }
        }

        /// <summary>
        /// Returns null when no recording endpoint has been selected or the selected one has since
        /// been removed or cleared.
        /// </summary>
        public SoundCoreObject GetCurrentRecordingSoundcoreObject()
        {
            return CurrentRecordingCtrl;
        }

        /// <summary>
        /// Returns an empty string, not null, when no recording endpoint is current.
        /// </summary>
        public String GetCurrentRecordingEndpointID()
        {
            if (CurrentRecordingCtrl != null)
            {
                return CurrentRecordingCtrl.GetEndpointID;
            }

            return "";
        }

        /// <summary>
        /// Same case-insensitive lookup as SelectPlaybackEndpoint, but on the recording list, so an
        /// ID bound only for playback is not found here and false is returned.
        /// </summary>
        public bool SelectRecordingEndpoint(String AEndpointID)
        {
            for (int i = 0; i < RecordingCtrlList.Count; i++)
            {
                if (RecordingCtrlList[i].GetEndpointID.ToLower() == AEndpointID.ToLower())
                {
                    CurrentRecordingCtrl = RecordingCtrlList[i];
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Recording counterpart of RemovePlaybackEndpoint. The hot-key cleanup runs first, then
        /// only the first case-insensitive match is removed, and the current recording pointer is
        /// cleared if it was that object.
        /// </summary>
        public bool RemoveRecordingEndpoint(String AEndpointID)
        {
            HotKeyMgr.RemoveSoundcoreObject(AEndpointID);
            
            for (int i = 0; i < RecordingCtrlList.Count; i++)
            {
                if (RecordingCtrlList[i].GetEndpointID.ToLower() == AEndpointID.ToLower())
                {
                    Util.PrintDebug("Remove Record EndpointID: " + AEndpointID);

                    if (CurrentRecordingCtrl == RecordingCtrlList[i])
                    {
                        CurrentRecordingCtrl = null;
                    }

                    RecordingCtrlList[i].Uninitialize();
                    RecordingCtrlList.RemoveAt(i);

                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Drops both selections first, then uninitializes every bound object in both lists before
        /// emptying them. Only the internal-test flag, the mic master flag and the hardware ID
        /// survive. Unlike the Remove methods, it does not notify the hot-key manager.
        /// </summary>
        public void ClearAllEndpoints()
        {
            CurrentPlaybackCtrl = null;
            CurrentRecordingCtrl = null;

            for (int i = 0; i < PlaybackCtrlList.Count; i++)
            {
                PlaybackCtrlList[i].Uninitialize();
            }
            for (int i = 0; i < RecordingCtrlList.Count; i++)
            {
                RecordingCtrlList[i].Uninitialize();
            }
            
            PlaybackCtrlList.Clear();
            RecordingCtrlList.Clear();
        }

        #endregion

        #region Context

        /// <summary>
        /// Reports the context of the current playback object, or of the current recording object
        /// when no playback one is selected. With neither, internal-test mode reports the standard
        /// context and otherwise eContext_Invalid is returned. ChangeContext compares against this
        /// value and then sets the context on the same object it was read from.
        /// </summary>
        public VellaZa._etContext GetCurrentModeID()
        {
            if (CurrentPlaybackCtrl != null)
            {
                return CurrentPlaybackCtrl.CurrentContextID;
            }
            else if (CurrentRecordingCtrl != null)
            {
                return CurrentRecordingCtrl.CurrentContextID;
            }
            else if (bInternalTest)
            {
                return VellaZa._etContext.eContext_Standard;
            }
            else
            {
                // Major failure to the driver (for now consider no context)
                return VellaZa._etContext.eContext_Invalid;
            }
        }

        /// <summary>
        /// Refreshes only one object, chosen the same way as in GetCurrentModeID. It returns false
        /// when no endpoint is current, even in internal-test mode.
        /// </summary>
        public bool RefreshContext()
        {
            if (CurrentPlaybackCtrl != null)
            {
                return CurrentPlaybackCtrl.RefreshContext();
            }
            else if (CurrentRecordingCtrl != null)
            {
                return CurrentRecordingCtrl.RefreshContext();
            }

            return false;
        }

        /// <summary>
        /// Refreshes the given object, which need not be current or even in either list; null
        /// yields false.
        /// </summary>
        public bool RefreshContext(SoundCoreObject ASndCtrl)
        {
            if (ASndCtrl != null)
            {
                return ASndCtrl.RefreshContext();
            }

            return false;
        }

        /// <summary>
        /// Returns false without touching the device when the requested context already equals
        /// GetCurrentModeID, unless AForceChange is set. Otherwise the context is set on the
        /// current playback object, or on the recording one, with eRestoreState_LastState. In
        /// internal-test mode without endpoints, eContext_Standard stops at the first check and any
        /// other context returns false at the end.
        /// </summary>
        public bool ChangeContext(VellaZa._etContext AContext, bool AForceChange)
        {
            if (AContext == GetCurrentModeID() && !AForceChange)
            {
                return false;
            }

            if (CurrentPlaybackCtrl != null)
            {
                // Only the playback object's context is changed when both are current; the
                // recording object is used only when there is no playback object.
                return CurrentPlaybackCtrl.SetContext(AContext, VellaZa._etRestoreState.eRestoreState_LastState);
            }
            else if (CurrentRecordingCtrl != null)
            {
                return CurrentRecordingCtrl.SetContext(AContext, VellaZa._etRestoreState.eRestoreState_LastState);
            }

            return false;
        }

        /// <summary>
        /// Restores defaults on every bound object in both lists, not only the current ones, and
        /// returns true if at least one reported success. With both lists empty the result is
        /// false.
        /// </summary>
        public bool RestoreDefault()
        {
            bool result = false;

            for (int i = 0; i < PlaybackCtrlList.Count; i++)
            {
                // RestoreDefault is called before the ternary looks at result, so an earlier
                // success never skips later objects. With two objects returning true then false,
                // result is true after the first and stays true after the second.
                result = PlaybackCtrlList[i].RestoreDefault() ? true : result;
            }
            for (int i = 0; i < RecordingCtrlList.Count; i++)
            {
                result = RecordingCtrlList[i].RestoreDefault() ? true : result;
            }

            return result;
        }

        #endregion

        #region SoundCoreObject Callback

        /// <summary>
        /// Shared handler for events from every bound SoundCoreObject, including bound objects that
        /// are not current. It decodes the feature and parameter IDs, maps them to a
        /// MeltazoControlID and raises MeltazoCallback with the event type, the control ID, a
        /// secondary value and the source endpoint ID.
        /// </summary>
        private void OnSoundCoreObjectCallback(String AEndpointID, VellaZa._stEventInfo AEventInfo)
        {
            VellaZa._etFeature featureid = AEventInfo.eventData.callbackParam.featureId;
            uint paramid = AEventInfo.eventData.callbackParam.paramId;
            // Stays 0 for every feature except the effects profile, where it carries the upper
            // half of the combined parameter.
            uint paramid_secondary = 0;

            // The log shows the raw parameter ID before any profile split, so for profile events
            // the printed value still holds both halves.
            Util.PrintDebug("Receive Callback: " + AEventInfo.@event.ToString() + " - 0x" + featureid.ToString("X") + " + 0x" + paramid.ToString("X") + " - " + AEndpointID);

            // Handle the event from Equalizer Type
            if (featureid == VellaZa._etFeature.eFeature_EffectsProfile)
            {
                // Profile events pack two 16-bit values into one parameter: the low half selects
                // the profile parameter and the high half is passed on as the secondary value. For
                // 0x00030004, paramid becomes 4, which GetMeltazoControlIDHWProfile maps to
                // ProfileActive, and paramid_secondary becomes 3.
                uint combined_profileid = AEventInfo.eventData.callbackParam.paramId;
                paramid = combined_profileid & 0xFFFF;
                paramid_secondary = ((combined_profileid >> 16) & 0xFFFF);
            }

            // While neither a playback nor a recording endpoint is selected, events are dropped
            // rather than queued. Events that arrive between binding and selection never reach
            // subscribers.
            if (CurrentPlaybackCtrl == null && CurrentRecordingCtrl == null)
            {
                Util.PrintDebug("Both endpoints are not present");
                return;
            }

            // Stays Invalid for context change, feature requery and any event type not listed in
            // the switch. The event is still forwarded, so subscribers can react to the event type
            // alone.
            MeltazoControlID meltazoId = MeltazoControlID.Invalid;

            switch (AEventInfo.@event)
            {
                // Parameter and configuration changes share one mapping, so subscribers tell them
                // apart only by the event type passed alongside the control ID.
                case VellaZa._etEventMask.eEvent_ParamChange:
                case VellaZa._etEventMask.eEvent_ConfigChange:
                    meltazoId = GetMeltazoControlID(featureid, paramid);
                    break;

                // External events are reported as JackStatus, whatever feature and parameter IDs
                // they carry.
                case VellaZa._etEventMask.eEvent_External:
                    meltazoId = MeltazoControlID.JackStatus;
                    break;

                case VellaZa._etEventMask.eEvent_ContextChange:
                    break;

                case VellaZa._etEventMask.eEvent_FeatureRequery:
                    break;
            }

            // Subscribers are called only if at least one is attached. The backing delegate field
            // is invoked directly, not through the event accessors.
            if (ce != null)
            {
                ce(AEventInfo.@event, meltazoId, paramid_secondary, AEndpointID);
            }
        }
        #endregion

        #region Common Methods

        /// <summary>
        /// Maps a driver feature ID plus parameter ID to a MeltazoControlID by dispatching to the
        /// per-feature mapper. Any feature not listed, or a parameter its mapper does not know,
        /// yields Invalid. For the effects profile feature, callers must pass only the low 16 bits
        /// of the parameter, as the event handler does.
        /// </summary>
        public MeltazoControlID GetMeltazoControlID(VellaZa._etFeature AFeatureID, uint AParamID)
        {
            switch (AFeatureID)
            {
                case VellaZa._etFeature.eFeature_System_MeltazoDeviceControl:
                    // Each mapper below handles only its own feature's parameter numbering. The
                    // same parameter number means different controls in different features, so the
                    // feature check must come first.
                    return GetMeltazoControlIDMeltazoDeviceControl(AParamID);

                case VellaZa._etFeature.eFeature_System_ProcessingControl:
                    return GetMeltazoControlIDProcessingCtrl(AParamID);    

                case VellaZa._etFeature.eFeature_System_HWProfileControl:
                    return GetMeltazoControlIDHWProfileCtrl(AParamID);

                case VellaZa._etFeature.eFeature_EfxMasterControl:
                    return GetMeltazoControlIDEfxMasterControl(AParamID);

                case VellaZa._etFeature.eFeature_Direct_MonitorControl:
                    return GetMeltazoControlIDDirectMonitorControl(AParamID);

                case VellaZa._etFeature.eFeature_System_MicrophoneConfig:
                    return GetMeltazoControlIDMicrophoneConfig(AParamID);

                case VellaZa._etFeature.eFeature_Device_MicrophoneControl:
                    return GetMeltazoControlIDMicrophoneControl(AParamID);

                case VellaZa._etFeature.eFeature_Effects_CMSS3D:
                    return GetMeltazoControlIDCMSS3D(AParamID);

                case VellaZa._etFeature.eFeature_Effects_DialogPlus:
                    return GetMeltazoControlIDDialogPlus(AParamID);

                case VellaZa._etFeature.eFeature_Effects_SmartVolume:
                    return GetMeltazoControlIDSmartVolume(AParamID);
                case VellaZa._etFeature.eFeature_Effects_Crystalizer:
                    return GetMeltazoControlIDCrystalizer(AParamID);                    

                case VellaZa._etFeature.eFeature_Effects_GraphicEQ:
                    return GetMeltazoControlIDGraphicEQ(AParamID);

                case VellaZa._etFeature.eFeature_Effects_CustomEQ:
                    return GetMeltazoControlIDCustomEQ(AParamID);   

                case VellaZa._etFeature.eFeature_Effects_XBass:
                    return GetMeltazoControlIDXBass(AParamID);

                case VellaZa._etFeature.eFeature_Effects_BassManagement:
                    return GetMeltazoControlIDBassMgt(AParamID);

                case VellaZa._etFeature.eFeature_Effects_SpeakerEnhancement:
                    return GetMeltazoControlIDSpkEnhancement(AParamID);

                case VellaZa._etFeature.eFeature_Effects_SpeakerCalibrator:
                    return GetMeltazoControlIDSpeakerCalibrator(AParamID);

                case VellaZa._etFeature.eFeature_Effects_SimpleSurround:
                    return GetMeltazoControlIDSimpleSurround(AParamID);

                case VellaZa._etFeature.eFeature_SurroundType:
                    return GetMeltazoControlIDSurroundType(AParamID);

                case VellaZa._etFeature.eFeature_Effects_EAXEnvironment:
                    return GetMeltazoControlIDEAXEnviron(AParamID);

                case VellaZa._etFeature.eFeature_Effects_EAX3:
                    return GetMeltazoControlIDEAX3(AParamID);

                case VellaZa._etFeature.eFeature_Effects_LineNoiseReduction:
                    return GetMeltazoControlIDLineNoiseReduction(AParamID);

                case VellaZa._etFeature.eFeature_Effects_VIP_VoiceFX:
                    return GetMeltazoControlIDVIP_VoiceFX(AParamID);

                case VellaZa._etFeature.eFeature_Effects_VIP_NoiseReduction:
                    return GetMeltazoControlIDVIP_NoiseReduction(AParamID);

                case VellaZa._etFeature.eFeature_Effects_VIP_AEC:
                    return GetMeltazoControlIDVIP_AEC(AParamID);

                case VellaZa._etFeature.eFeature_Effects_VIP_MicSmartVolume:
                    return GetMeltazoControlIDVIP_SmartVolume(AParamID);

                case VellaZa._etFeature.eFeature_Effects_VIP_MicArray:
                    return GetMeltazoControlIDVIP_MicArray(AParamID);

                case VellaZa._etFeature.eFeature_Effects_VIP_MicEQ:
                    return GetMeltazoControlIDVIP_MicEQ(AParamID);

                case VellaZa._etFeature.eFeature_Effects_VIP_DualMicEndFiring:
                    return GetMeltazoControlIDVIP_DualMicEndFiring(AParamID);

                case VellaZa._etFeature.eFeature_Effects_VIP_Mic2VoiceFX:
                    return GetMeltazoControlIDVIP_Mic2VoiceFX(AParamID);

                case VellaZa._etFeature.eFeature_Effects_VIP_Mic2SmartVolume:
                    return GetMeltazoControlIDVIP_Mic2SmartVolume(AParamID);

                case VellaZa._etFeature.eFeature_Effects_VIP_Mic2EQ:
                    return GetMeltazoControlIDVIP_Mic2EQ(AParamID);

                case VellaZa._etFeature.eFeature_Effects_PitchShift:
                    return GetMeltazoControlIDPitchShift(AParamID);

                case VellaZa._etFeature.eFeature_Effects_MicReverb:
                    return GetMeltazoControlIDMicReverb(AParamID);

                case VellaZa._etFeature.eFeature_Effects_Mic2Reverb:
                    return GetMeltazoControlIDMic2Reverb(AParamID);

                case VellaZa._etFeature.eFeature_Effects_ANC:
                    return GetMeltazoControlIDANC(AParamID);

                case VellaZa._etFeature.eFeature_Encoder_DDLive:
                    return GetMeltazoControlIDDDLive(AParamID);

                case VellaZa._etFeature.eFeature_Decoder_DolbyDigital:
                    return GetMeltazoControlIDDolbyDigital(AParamID);

                case VellaZa._etFeature.eFeature_Encoder_DTSInteractive:
                    return GetMeltazoControlIDDTSInteractive(AParamID);

                case VellaZa._etFeature.eFeature_USBPowerOverdrive:
                    return GetMeltazoControlIDUSBPowerOverdrive(AParamID);

                case VellaZa._etFeature.eFeature_BluetoothAutoConnect:
                    return GetMeltazoControlIDBluetoothAutoConnect(AParamID);

                case VellaZa._etFeature.eFeature_EffectsProfile:
                    // Profile parameter IDs must already be reduced to their low 16 bits. A
                    // combined value such as 0x00030004 would reach the mapper unchanged and come
                    // back Invalid.
                    return GetMeltazoControlIDHWProfile(AParamID);

                case VellaZa._etFeature.eFeature_DeviceControlPermission:
                    return GetMeltazoControlIDDeviceControlPermission(AParamID);

                case VellaZa._etFeature.eFeature_Xena2Control:
                    return GetMeltazoControlIDXena2Control(AParamID);

                case VellaZa._etFeature.eFeature_Battery:
                    return GetMeltazoControlIDBattery(AParamID);

                case VellaZa._etFeature.eFeature_LEDControl:
                    return GetMeltazoControlIDLEDControl(AParamID);

                case VellaZa._etFeature.eFeature_SirenControl:
                    return GetMeltazoControlIDSirenControl(AParamID);

                case VellaZa._etFeature.eFeature_Miscellaneous:
                    return GetMeltazoControlIDMiscellaneous(AParamID);
            }

            // Features without a case here, including any added later to the driver enum, produce
            // Invalid and are forwarded without a control ID.
            return MeltazoControlID.Invalid;
        }

        #region THX Callback

        /// <summary>
        /// Maps the CMSS3D feature's parameters 0x00 to 0x02 to the THX surround enable, value and
        /// mode IDs; any other parameter yields Invalid.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDCMSS3D(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.THXSurroundEnable;
                case 0x01:
                    return MeltazoControlID.THXSurroundValue;
                case 0x02:
                    return MeltazoControlID.THXSurroundMode;
            }

            return MeltazoControlID.Invalid;
        }

        /// <summary>
        /// DialogPlus uses the same three-parameter layout as CMSS3D: enable, value and mode at
        /// 0x00 to 0x02.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDDialogPlus(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.THXDlgPlusEnable;
                case 0x01:
                    return MeltazoControlID.THXDlgPlusValue;
                case 0x02:
                    return MeltazoControlID.THXDlgPlusMode;
            }

            return MeltazoControlID.Invalid;
        }

        /// <summary>
        /// Smart volume adds a fourth parameter at 0x03 for the plus mode after the usual enable,
        /// value and mode.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDSmartVolume(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.THXSmrtVolEnable;
                case 0x01:
                    return MeltazoControlID.THXSmrtVolValue;
                case 0x02:
                    return MeltazoControlID.THXSmrtVolMode;
                case 0x03:
                    return MeltazoControlID.THXSmrtVolPlusMode;
            }

            return MeltazoControlID.Invalid;
        }

        /// <summary>
        /// Crystalizer exposes only enable and value, so 0x02 and above yield Invalid.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDCrystalizer(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.THXCrystalEnable;
                case 0x01:
                    return MeltazoControlID.THXCrystalValue;
            }

            return MeltazoControlID.Invalid;
        }

        /// <summary>
        /// Parameters 0x00 and 0x01 are enable and preamp, and the bands start at 0x02, so band n
        /// has parameter n + 1: 0x05 maps to EqualizerBand4 and 0x0B to EqualizerBand10. 0x40 and
        /// 0x41 are the bass and treble levels. 0x100, 0x102, 0x103 and 0x104 are the enumerate,
        /// active, save and remove preset operations; 0x101 and the gaps between the ranges yield
        /// Invalid.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDGraphicEQ(uint AParamID)
        {
            const uint EQ_BAND1 = 0x02;
            const uint EQ_BAND2 = 0x03;
            const uint EQ_BAND3 = 0x04;
            const uint EQ_BAND4 = 0x05;
            const uint EQ_BAND5 = 0x06;
            const uint EQ_BAND6 = 0x07;
            const uint EQ_BAND7 = 0x08;
            const uint EQ_BAND8 = 0x09;
            const uint EQ_BAND9 = 0x0A;
            const uint EQ_BAND10 = 0x0B;

            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.EqualizerEnable;
                case 0x01:
                    return MeltazoControlID.EqualizerPreamp;
                case EQ_BAND1:
                    return MeltazoControlID.EqualizerBand1;
                case EQ_BAND2:
                    return MeltazoControlID.EqualizerBand2;
                case EQ_BAND3:
                    return MeltazoControlID.EqualizerBand3;
                case EQ_BAND4:
                    return MeltazoControlID.EqualizerBand4;
                case EQ_BAND5:
                    return MeltazoControlID.EqualizerBand5;
                case EQ_BAND6:
                    return MeltazoControlID.EqualizerBand6;
                case EQ_BAND7:
                    return MeltazoControlID.EqualizerBand7;
                case EQ_BAND8:
                    return MeltazoControlID.EqualizerBand8;
                case EQ_BAND9:
                    return MeltazoControlID.EqualizerBand9;
                case EQ_BAND10:
                    return MeltazoControlID.EqualizerBand10;
                case 0x40:
                    return MeltazoControlID.EqualizerBassLevel;
                case 0x41:
                    return MeltazoControlID.EqualizerTrebleLevel;
                case 0x100:
                    return MeltazoControlID.EqualizerEnumPreset;
                case 0x102:
                    return MeltazoControlID.EqualizerActivePreset;
                case 0x103:
                    return MeltazoControlID.EqualizerSavePreset;
                case 0x104:
                    return MeltazoControlID.EqualizerRemovePreset;
            }

            return MeltazoControlID.Invalid;
        }

        /// <summary>
        /// Same layout as the graphic EQ but with eight bands, so 0x0A and 0x0B, which are bands 9
        /// and 10 there, yield Invalid here. The 0x1xx range covers the multiband presets. The
        /// 0x2xx range adds voicing preset enumeration and selection, with no save or remove.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDCustomEQ(uint AParamID)
        {
            const uint EQ_BAND1 = 0x02;
            const uint EQ_BAND2 = 0x03;
            const uint EQ_BAND3 = 0x04;
            const uint EQ_BAND4 = 0x05;
            const uint EQ_BAND5 = 0x06;
            const uint EQ_BAND6 = 0x07;
            const uint EQ_BAND7 = 0x08;
            const uint EQ_BAND8 = 0x09;

            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.CustomEQEnable;
                case 0x01:
                    return MeltazoControlID.CustomEQPreamp;
                case EQ_BAND1:
                    return MeltazoControlID.CustomEQBand1;
                case EQ_BAND2:
                    return MeltazoControlID.CustomEQBand2;
                case EQ_BAND3:
                    return MeltazoControlID.CustomEQBand3;
                case EQ_BAND4:
                    return MeltazoControlID.CustomEQBand4;
                case EQ_BAND5:
                    return MeltazoControlID.CustomEQBand5;
                case EQ_BAND6:
                    return MeltazoControlID.CustomEQBand6;
                case EQ_BAND7:
                    return MeltazoControlID.CustomEQBand7;
                case EQ_BAND8:
                    return MeltazoControlID.CustomEQBand8;
                case 0x40:
                    return MeltazoControlID.CustomEQMultibandBassLevel;
                case 0x41:
                    return MeltazoControlID.CustomEQMultibandTrebleLevel;
                case 0x100:
                    return MeltazoControlID.CustomEQEnumMultibandPreset;
                case 0x102:
                    return MeltazoControlID.CustomEQActiveMultibandPreset;
                case 0x103:
                    return MeltazoControlID.CustomEQSaveMultibandPreset;
                case 0x104:
                    return MeltazoControlID.CustomEQRemoveMultibandPreset;
                case 0x200:
                    return MeltazoControlID.CustomEQEnumVoicingPreset;
                case 0x202:
                    return MeltazoControlID.CustomEQActiveVoicingPreset;
            }

            return MeltazoControlID.Invalid;
        }

        /// <summary>
        /// XBass maps enable, strength and crossover frequency at 0x00 to 0x02.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDXBass(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.THXBassEnable;
                case 0x01:
                    return MeltazoControlID.THXBassValue;
                case 0x02:
                    return MeltazoControlID.THXBassFreqValue;
            }

            return MeltazoControlID.Invalid;
        }

        /// <summary>
        /// Bass management uses parameters 0x00, 0x01 and 0x06; 0x02 to 0x05 yield Invalid.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDBassMgt(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.SpkSwfMgtEnable;
                case 0x01:
                    return MeltazoControlID.SpkSwfMgtFreqValue;
                case 0x06:
                    return MeltazoControlID.SpkSwfBoostEnable;
            }

            return MeltazoControlID.Invalid;
        }

        /// <summary>
        /// The cases are listed out of numeric order, which does not change the result. Parameter
        /// 0x01 has no case and yields Invalid.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDSpkEnhancement(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.THXSpeakerEQ;
                case 0x03:
                    return MeltazoControlID.SpkEnumSpeakerEQ;
                case 0x02:
                    return MeltazoControlID.SpkEnumSpkEnhancementPreset;
                case 0x04:
                    return MeltazoControlID.SpkEQ;
            }

            return MeltazoControlID.Invalid;
        }

        /// <summary>
        /// The local constants lay out the calibrator parameters in blocks of eight channels, in
        /// the order left, right, center, subwoofer, rear left, rear right, side left, side right.
        /// Levels sit at 0x01 to 0x08, inversions at 0x09 to 0x10 and delays at 0x11 to 0x18, so
        /// 0x0D is the rear-left inversion and 0x14 the subwoofer delay. Master volume and mute
        /// follow at 0x19 and 0x1A, and the maximum speaker distance sits apart at 0x100.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDSpeakerCalibrator(uint AParamID)
        {
            const uint CENTER_EQ_ENABLE = 0x00;
            const uint LEVEL_LEFT = 0x01;
            const uint LEVEL_RIGHT = 0x02;
            const uint LEVEL_CENTER = 0x03;
            const uint LEVEL_SUBWOOFER = 0x04;
            const uint LEVEL_REAR_LEFT = 0x05;
            const uint LEVEL_REAR_RIGHT = 0x06;
            const uint LEVEL_SIDE_LEFT = 0x07;
            const uint LEVEL_SIDE_RIGHT = 0x08;
            const uint INVERSE_LEFT = 0x09;
            const uint INVERSE_RIGHT = 0x0A;
            const uint INVERSE_CENTER = 0x0B;
            const uint INVERSE_SUBWOOFER = 0x0C;
            const uint INVERSE_REAR_LEFT = 0x0D;
            const uint INVERSE_REAR_RIGHT = 0x0E;
            const uint INVERSE_SIDE_LEFT = 0x0F;
            const uint INVERSE_SIDE_RIGHT = 0x10;
            const uint DELAY_LEFT = 0x11;
            const uint DELAY_RIGHT = 0x12;
            const uint DELAY_CENTER = 0x13;
            const uint DELAY_SUBWOOFER = 0x14;
            const uint DELAY_REAR_LEFT = 0x15;
            const uint DELAY_REAR_RIGHT = 0x16;
            const uint DELAY_SIDE_LEFT = 0x17;
            const uint DELAY_SIDE_RIGHT = 0x18;
            const uint MASTER_VOLUME_LEVEL = 0x19;
            const uint MASTER_VOLUME_MUTE = 0x1A;
            const uint MAX_SPEAKER_DISTANCE = 0x100;

            switch (AParamID)
            {
                case CENTER_EQ_ENABLE:
                    return MeltazoControlID.SpkCalibratorCenterEQ;
                case LEVEL_LEFT:
                    return MeltazoControlID.SpkCalibratorFrontLeftLevel;
                case LEVEL_RIGHT:
                    return MeltazoControlID.SpkCalibratorFrontRightLevel;
                case LEVEL_CENTER:
                    return MeltazoControlID.SpkCalibratorFrontCenterLevel;
                case LEVEL_SUBWOOFER:
                    return MeltazoControlID.SpkCalibratorLFELevel;
                case LEVEL_REAR_LEFT:
                    return MeltazoControlID.SpkCalibratorRearLeftLevel;
                case LEVEL_REAR_RIGHT:
                    return MeltazoControlID.SpkCalibratorRearRightLevel;
                // The side constants map to the IDs named Surround, so side left is reported as
                // SpkCalibratorSurroundLeftLevel.
                case LEVEL_SIDE_LEFT:
                    return MeltazoControlID.SpkCalibratorSurroundLeftLevel;
                case LEVEL_SIDE_RIGHT:
                    return MeltazoControlID.SpkCalibratorSurroundRightLevel;
                case INVERSE_LEFT:
                    return MeltazoControlID.SpkCalibratorFrontLeftInvert;
                case INVERSE_RIGHT:
                    return MeltazoControlID.SpkCalibratorFrontRightInvert;
                case INVERSE_CENTER:
                    return MeltazoControlID.SpkCalibratorFrontCenterInvert;
                case INVERSE_SUBWOOFER:
                    return MeltazoControlID.SpkCalibratorLFEInvert;
                case INVERSE_REAR_LEFT:
                    return MeltazoControlID.SpkCalibratorRearLeftInvert;
                case INVERSE_REAR_RIGHT:
                    return MeltazoControlID.SpkCalibratorRearRightInvert;
                case INVERSE_SIDE_LEFT:
                    return MeltazoControlID.SpkCalibratorSurroundLeftInvert;
                case INVERSE_SIDE_RIGHT:
                    return MeltazoControlID.SpkCalibratorSurroundRightInvert;
                case DELAY_LEFT:
                    return MeltazoControlID.SpkCalibratorFrontLeftDelay;
                case DELAY_RIGHT:
                    return MeltazoControlID.SpkCalibratorFrontRightDelay;
                case DELAY_CENTER:
                    return MeltazoControlID.SpkCalibratorFrontCenterDelay;
                case DELAY_SUBWOOFER:
                    return MeltazoControlID.SpkCalibratorLFEDelay;
                case DELAY_REAR_LEFT:
                    return MeltazoControlID.SpkCalibratorRearLeftDelay;
                case DELAY_REAR_RIGHT:
                    return MeltazoControlID.SpkCalibratorRearRightDelay;
                case DELAY_SIDE_LEFT:
                    return MeltazoControlID.SpkCalibratorSurroundLeftDelay;
                case DELAY_SIDE_RIGHT:
                    return MeltazoControlID.SpkCalibratorSurroundRightDelay;
                case MASTER_VOLUME_LEVEL:
                    return MeltazoControlID.SpkCalibratorMasterVolume;
                case MASTER_VOLUME_MUTE:
                    return MeltazoControlID.SpkCalibratorMute;
                case MAX_SPEAKER_DISTANCE:
                    return MeltazoControlID.SpkCalibratorMaxSpeakerDistance;
            }

            return MeltazoControlID.Invalid;
        }

        /// <summary>
        /// Simple surround has only enable and value.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDSimpleSurround(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.THXSimpleSurroundEnable;
                case 0x01:
                    return MeltazoControlID.THXSimpleSurroundValue;
            }

            return MeltazoControlID.Invalid;
        }

        /// <summary>
        /// Surround type exposes only parameter 0x00, the active type.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDSurroundType(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.THXSurroundActiveType;
            }

            return MeltazoControlID.Invalid;
        }

        #endregion

        #region EAX Callback

        /// <summary>
        /// EAX environment maps enable and value at 0x00 and 0x01.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDEAXEnviron(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.EAXEnvEnable;
                case 0x01:
                    return MeltazoControlID.EAXEnvValue;
            }

            return MeltazoControlID.Invalid;
        }

        /// <summary>
        /// Only the enumerate and active preset operations are mapped for EAX3; 0x103 and 0x104,
        /// which are save and remove for other effects, yield Invalid here.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDEAX3(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x100:
                    return MeltazoControlID.EAX3EnumPreset;
                case 0x102:
                    return MeltazoControlID.EAX3ActivePreset;
            }

            return MeltazoControlID.Invalid;
        }

        /// <summary>
        /// Every parameter of this feature maps to Invalid, so its events are forwarded without a
        /// control ID.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDLineNoiseReduction(uint AParamID)
        {
            return MeltazoControlID.Invalid;
        }
        #endregion

        #region Voice Module Callback

        /// <summary>
        /// Voice FX maps enable at 0x00, eight effect parameters at 0x01 to 0x08 and the four
        /// preset operations in the 0x1xx range.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDVIP_VoiceFX(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.MicVoiceFXEnable;
                case 0x01:
                    return MeltazoControlID.MicVoiceFXF1;
                case 0x02:
                    return MeltazoControlID.MicVoiceFXF2;
                case 0x03:
                    return MeltazoControlID.MicVoiceFXF3;
                case 0x04:
                    return MeltazoControlID.MicVoiceFXPitch;
                case 0x05:
                    return MeltazoControlID.MicVoiceFXFormats;
                case 0x06:
                    return MeltazoControlID.MicVoiceFXVariability;
                case 0x07:
                    return MeltazoControlID.MicVoiceFXQuiver;
                case 0x08:
                    return MeltazoControlID.MicVoiceFXModulation;
                case 0x100:
                    return MeltazoControlID.MicVoiceFXEnumPreset;
                case 0x102:
                    return MeltazoControlID.MicVoiceFXActivePreset;
                case 0x103:
                    return MeltazoControlID.MicVoiceFXSavePreset;
                case 0x104:
                    return MeltazoControlID.MicVoiceFXRemovePreset;
            }

            return MeltazoControlID.Invalid;
        }

        /// <summary>
        /// The second mic's voice FX maps only enable and the preset operations. Parameters 0x01 to
        /// 0x08, which the first mic maps, yield Invalid here.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDVIP_Mic2VoiceFX(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.Mic2VoiceFXEnable;
                case 0x100:
                    return MeltazoControlID.Mic2VoiceFXEnumPreset;
                case 0x102:
                    return MeltazoControlID.Mic2VoiceFXActivePreset;
                case 0x103:
                    return MeltazoControlID.Mic2VoiceFXSavePreset;
                case 0x104:
                    return MeltazoControlID.Mic2VoiceFXRemovePreset;
            }

            return MeltazoControlID.Invalid;
        }

        /// <summary>
        /// Noise reduction uses 0x00 for enable and 0x02 for level; 0x01 yields Invalid.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDVIP_NoiseReduction(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.MicNoiseEnable;
                case 0x02:
                    return MeltazoControlID.MicNoiseLevel;
            }

            return MeltazoControlID.Invalid;
        }

        /// <summary>
        /// Echo cancellation maps only its enable switch.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDVIP_AEC(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.MicEchoEnable;
            }

            return MeltazoControlID.Invalid;
        }

        /// <summary>
        /// Mic smart volume maps enable and value at 0x00 and 0x01.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDVIP_SmartVolume(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.MicSmrtVolEnable;
                case 0x01:
                    return MeltazoControlID.MicSmrtVolValue;
            }

            return MeltazoControlID.Invalid;
        }

        /// <summary>
        /// Same two parameters as the first mic's smart volume, mapped to the Mic2 IDs.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDVIP_Mic2SmartVolume(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.Mic2SmrtVolEnable;
                case 0x01:
                    return MeltazoControlID.Mic2SmrtVolValue;
            }

            return MeltazoControlID.Invalid;
        }

        /// <summary>
        /// Mic array parameters 0x00 and 0x02 map to the voice focus enable and value; 0x01 yields
        /// Invalid.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDVIP_MicArray(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.MicVoiceFcsEnable;
                case 0x02:
                    return MeltazoControlID.MicVoiceFcsValue;
            }

            return MeltazoControlID.Invalid;
        }

        /// <summary>
        /// Same band layout as the custom EQ: enable, preamp gain, eight bands at 0x02 to 0x09,
        /// then the preset operations. The bass and treble parameters at 0x40 and 0x41 are not
        /// mapped for the mic.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDVIP_MicEQ(uint AParamID)
        {
            const uint EQ_BAND1 = 0x02;
            const uint EQ_BAND2 = 0x03;
            const uint EQ_BAND3 = 0x04;
            const uint EQ_BAND4 = 0x05;
            const uint EQ_BAND5 = 0x06;
            const uint EQ_BAND6 = 0x07;
            const uint EQ_BAND7 = 0x08;
            const uint EQ_BAND8 = 0x09;

            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.MicEQEnable;
                case 0x01:
                    return MeltazoControlID.MicEQPreampGain;
                case EQ_BAND1:
                    return MeltazoControlID.MicEQBand1;
                case EQ_BAND2:
                    return MeltazoControlID.MicEQBand2;
                case EQ_BAND3:
                    return MeltazoControlID.MicEQBand3;
                case EQ_BAND4:
                    return MeltazoControlID.MicEQBand4;
                case EQ_BAND5:
                    return MeltazoControlID.MicEQBand5;
                case EQ_BAND6:
                    return MeltazoControlID.MicEQBand6;
                case EQ_BAND7:
                    return MeltazoControlID.MicEQBand7;
                case EQ_BAND8:
                    return MeltazoControlID.MicEQBand8;
                case 0x100:
                    return MeltazoControlID.MicEQEnumPreset;
                case 0x102:
                    return MeltazoControlID.MicEQActivePreset;
                case 0x103:
                    return MeltazoControlID.MicEQSavePreset;
                case 0x104:
                    return MeltazoControlID.MicEQRemovePreset;
            }

            return MeltazoControlID.Invalid;
        }

        /// <summary>
        /// Identical layout to the first mic's EQ but yielding the Mic2 IDs, so the same parameter
        /// on either feature differs only in the resulting control ID.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDVIP_Mic2EQ(uint AParamID)
        {
            const uint EQ_BAND1 = 0x02;
            const uint EQ_BAND2 = 0x03;
            const uint EQ_BAND3 = 0x04;
            const uint EQ_BAND4 = 0x05;
            const uint EQ_BAND5 = 0x06;
            const uint EQ_BAND6 = 0x07;
            const uint EQ_BAND7 = 0x08;
            const uint EQ_BAND8 = 0x09;

            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.Mic2EQEnable;
                case 0x01:
                    return MeltazoControlID.Mic2EQPreampGain;
                case EQ_BAND1:
                    return MeltazoControlID.Mic2EQBand1;
                case EQ_BAND2:
                    return MeltazoControlID.Mic2EQBand2;
                case EQ_BAND3:
                    return MeltazoControlID.Mic2EQBand3;
                case EQ_BAND4:
                    return MeltazoControlID.Mic2EQBand4;
                case EQ_BAND5:
                    return MeltazoControlID.Mic2EQBand5;
                case EQ_BAND6:
                    return MeltazoControlID.Mic2EQBand6;
                case EQ_BAND7:
                    return MeltazoControlID.Mic2EQBand7;
                case EQ_BAND8:
                    return MeltazoControlID.Mic2EQBand8;
                case 0x100:
                    return MeltazoControlID.Mic2EQEnumPreset;
                case 0x102:
                    return MeltazoControlID.Mic2EQActivePreset;
                case 0x103:
                    return MeltazoControlID.Mic2EQSavePreset;
                case 0x104:
                    return MeltazoControlID.Mic2EQRemovePreset;
            }

            return MeltazoControlID.Invalid;
        }

        /// <summary>
        /// Only parameter 0x01 is mapped; 0x00 yields Invalid.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDPitchShift(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x01:
                    return MeltazoControlID.PitchShiftFactor;
            }

            return MeltazoControlID.Invalid;
        }

        /// <summary>
        /// Enable sits at 0x00, followed by 31 reverb parameters in a contiguous run from 0x01 to
        /// 0x1F, then the four preset operations. Anything else yields Invalid.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDMicReverb(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.MicReverbEnable;
                case 0x01:
                    return MeltazoControlID.MicReverbRoomLevel;
                case 0x02:
                    return MeltazoControlID.MicReverbRoomHF;
                case 0x03:
                    return MeltazoControlID.MicReverbRoomLF;
                case 0x04:
                    return MeltazoControlID.MicReverbDecayTime;
                case 0x05:
                    return MeltazoControlID.MicReverbDecayHFRatio;
                case 0x06:
                    return MeltazoControlID.MicReverbDecayLFRatio;
                case 0x07:
                    return MeltazoControlID.MicReverbReflectionsLevel;
                case 0x08:
                    return MeltazoControlID.MicReverbReflectionsDelay;
                case 0x09:
                    return MeltazoControlID.MicReverbReverbLevel;
                case 0x0A:
                    return MeltazoControlID.MicReverbReverbDelay;
                case 0x0B:
                    return MeltazoControlID.MicReverbSize;
                case 0x0C:
                    return MeltazoControlID.MicReverbDiffusion;
                case 0x0D:
                    return MeltazoControlID.MicReverbAirAbsorptionHF;
                case 0x0E:
                    return MeltazoControlID.MicReverbDecayTimeScale;
                case 0x0F:
                    return MeltazoControlID.MicReverbDecayHFLimit;
                case 0x10:
                    return MeltazoControlID.MicReverbReflectionsLevelScale;
                case 0x11:
                    return MeltazoControlID.MicReverbReflectionsDelayScale;
                case 0x12:
                    return MeltazoControlID.MicReverbReverbLevelScale;
                case 0x13:
                    return MeltazoControlID.MicReverbReverbDelayScale;
                case 0x14:
                    return MeltazoControlID.MicReverbHFCutOff;
                case 0x15:
                    return MeltazoControlID.MicReverbLFCutOff;
                case 0x16:
                    return MeltazoControlID.MicReverbDetuneRate;
                case 0x17:
                    return MeltazoControlID.MicReverbDetuneDepth;
                case 0x18:
                    return MeltazoControlID.MicReverbEchoDepth;
                case 0x19:
                    return MeltazoControlID.MicReverbEchoRate;
                case 0x1A:
                    return MeltazoControlID.MicReverbDetuneRateScale;
                case 0x1B:
                    return MeltazoControlID.MicReverbEchoRateScale;
                case 0x1C:
                    return MeltazoControlID.MicReverbReflectionsPanAzimuth;
                case 0x1D:
                    return MeltazoControlID.MicReverbReflectionsPanDiverge;
                case 0x1E:
                    return MeltazoControlID.MicReverbReverbPanAzimuth;
                case 0x1F:
                    return MeltazoControlID.MicReverbReverbPanDiverge;
                case 0x100:
                    return MeltazoControlID.MicReverbEnumPreset;
                case 0x102:
                    return MeltazoControlID.MicReverbActivePreset;
                case 0x103:
                    return MeltazoControlID.MicReverbSavePreset;
                case 0x104:
                    return MeltazoControlID.MicReverbRemovePreset;
            }

            return MeltazoControlID.Invalid;
        }

        /// <summary>
        /// Only enable is mapped for the second mic's reverb; its other parameters yield Invalid.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDMic2Reverb(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.Mic2ReverbEnable;
            }

            return MeltazoControlID.Invalid;
        }

        /// <summary>
        /// Every parameter of this feature maps to Invalid.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDVIP_DualMicEndFiring(uint AParamID)
        {
            return MeltazoControlID.Invalid;
        }

        /// <summary>
        /// Noise cancellation maps only its enable switch at 0x00.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDANC(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.ANCEnable;
            }

            return MeltazoControlID.Invalid;
        }
        #endregion

        #region Cinema Effects Callback

        /// <summary>
        /// The decoder maps 0x00, 0x01 and 0x03; 0x02 yields Invalid.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDDolbyDigital(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.CineDecDRCMode;
                case 0x01:
                    return MeltazoControlID.CineDecDPLMode;

                case 0x03:
                    return MeltazoControlID.CineDecDDExMode;
            }

            return MeltazoControlID.Invalid;
        }

        /// <summary>
        /// The encoder feature exposes only its enable switch.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDDDLive(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.CineEncDDLEnable;
            }

            return MeltazoControlID.Invalid;
        }

        /// <summary>
        /// Four contiguous parameters from 0x00 to 0x03: encoder enable, then the NeoPC enable,
        /// mode and level.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDDTSInteractive(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.CineEncDTSEnable;
                case 0x01:
                    return MeltazoControlID.CineEncDTSNeoPCEnable;
                case 0x02:
                    return MeltazoControlID.CineEncDTSNeoPCMode;
                case 0x03:
                    return MeltazoControlID.CineEncDTSNeoPCLevel;
            }

            return MeltazoControlID.Invalid;
        }

        #endregion

        #region MeltazoDeviceControl Callback

        /// <summary>
        /// Device control parameters are listed out of numeric order; 0x04, 0x06, 0x07 and 0x14
        /// have no case and yield Invalid.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDMeltazoDeviceControl(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x01:
                    return MeltazoControlID.MicLineMic1Config;
                case 0x02:
                    return MeltazoControlID.MicLineMic2Config;
                case 0x0B:
                    return MeltazoControlID.JackEnumDeviceConfig;
                case 0x0A:
                    return MeltazoControlID.JackDeviceConfig;
                case 0x00:
                    return MeltazoControlID.JackLineOutConfig;
                case 0x09:
                    // This gives the same JackStatus ID that OnSoundCoreObjectCallback assigns to
                    // external events, so subscribers see both under one control ID and can only
                    // separate them by event type.
                    return MeltazoControlID.JackStatus;
                case 0x08:
                    return MeltazoControlID.JackInfo;
                case 0x05:
                    return MeltazoControlID.AdvBitMatch;
                case 0x03:
                    return MeltazoControlID.AdvSpdifOutSource;
                case 0x0C:
                    return MeltazoControlID.MixerEnumMultiplexInputs;
                case 0x0D:
                    return MeltazoControlID.MixerMultiplexInput;
                case 0x0E:
                    return MeltazoControlID.SpkEnumMultiplexOutputs;
                case 0x0F:
                    return MeltazoControlID.SpkMultiplexOutput;
                case 0x10: // Headphone Load Settings
                    return MeltazoControlID.SpkHpLoadSettings;
                case 0x11:
                    return MeltazoControlID.SpkRetainHpLoadSettings; // Retain Headphone Load Settings
                case 0x12: // Associated Device mixer data
                    return MeltazoControlID.MixerEnumAssociatedDeviceData;
                case 0x13: // Associated Device firmware data
                    return MeltazoControlID.AdvBluetoothDeviceInfo;
                case 0x15: // Firmware version string
                    return MeltazoControlID.AdvFirmwareVersionStringEx;
                case 0x16: // Auto Sleep Mode
                    return MeltazoControlID.AdvAutoSleepMode;
            }

            return MeltazoControlID.Invalid;
        }
        #endregion
        #region ProcessingCtrl Callback

        /// <summary>
        /// Covers 0x00 to 0x13 except 0x05, which yields Invalid; the cases are listed out of
        /// numeric order.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDProcessingCtrl(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.SpkConfig;
                case 0x01:
                    return MeltazoControlID.SpkPhysicalSpkConfig;
                case 0x02:
                    return MeltazoControlID.SpkSizeSpkConfig;
                case 0x03:
                    return MeltazoControlID.SpkEnumSpkConfig;
                case 0x06:
                    return MeltazoControlID.MicEnumVIPSource;
                case 0x04:
                    return MeltazoControlID.MicVIPSourceSelect;
                case 0x07:
                    return MeltazoControlID.SpkDirectMode;
                case 0x08:
                    return MeltazoControlID.SpkStereoDirectMode;
                case 0x09:
                    return MeltazoControlID.SpkSPDIFInPassThrough;
                case 0x0A:
                    return MeltazoControlID.SpkSPDIFOutPassThrough;
                case 0x0B:
                    return MeltazoControlID.SpkHighPowerAmplifier;
                case 0x11:
                    return MeltazoControlID.SpkHRTFMode;
                case 0x0D: //Current speakers feature query.
                    return MeltazoControlID.SpkSpeakerModelInfo;
                case 0x0C: //Get Speaker Model Enumerate Data
                    return MeltazoControlID.SpkEnumSpeakerModelInfo;
                case 0x10: //Speaker presets for current speaker model
                    return MeltazoControlID.SpkCurrentSpeakerModelSpeakerPreset;
                case 0x0F: //Enumerate the presets of all valid speaker model.
                    return MeltazoControlID.SpkEnumSpeakerModelSpeakerPreset;
                case 0x0E: //Current speaker model
                    return MeltazoControlID.SpkCurrentSpeakerModel;
                case 0x12: //Enumerate Speaker Output Targets
                    return MeltazoControlID.SpkEnumSpeakersOutputTarget;
                case 0x13: //Speaker Output Targets
                    return MeltazoControlID.SpkSpeakersOutputTarget;
            }

            return MeltazoControlID.Invalid;
        }

        #endregion

        #region HWProfileCtrl Callback
        /// <summary>
        /// Hardware profile control maps five contiguous parameters, 0x00 to 0x04.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDHWProfileCtrl(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.AdvNumHWProfileTHX;
                case 0x01:
                    return MeltazoControlID.AdvSaveHWProfileTHX;
                case 0x02:
                    return MeltazoControlID.AdvSaveHWProfileTHXValid;
                case 0x03:
                    return MeltazoControlID.AdvLoadHWProfileTHX;
                case 0x04:
                    return MeltazoControlID.AdvQueryHWProfileTHX;
            }

            return MeltazoControlID.Invalid;
        }
        #endregion

        #region EfxControl Callback
        /// <summary>
        /// Master switches sit at 0x02, 0x05, 0x06 and 0x07; 0x00, 0x01, 0x03 and 0x04 yield
        /// Invalid.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDEfxMasterControl(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x02:
                    return MeltazoControlID.THXMasterOnOff;

                case 0x05:
                    // MicMasterOnOff is also the ID that GetParamBool and SetParamBool may emulate
                    // in software. Events for it still come from the device parameter, not from
                    // the emulated state.
                    return MeltazoControlID.MicMasterOnOff;

                case 0x06:
                    return MeltazoControlID.ScoutModeOnOff;
                case 0x07:
                    return MeltazoControlID.SBXMasterOnOff;
            }

            return MeltazoControlID.Invalid;
        }
        #endregion

        #region USBPowerOverdrive
        /// <summary>
        /// This function aims to get MeltazoControlID to USB Power Overdrive function
        /// </summary>
        /// <param AParamID="AParamID"></param>
        /// <returns></returns>
        private MeltazoControlID GetMeltazoControlIDUSBPowerOverdrive(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.AdvUSBPowerOverdrive;
            }

            return MeltazoControlID.Invalid;
        }
        #endregion
        
        #region LedControl Callback

        /// <summary>
        /// LED control maps on/off, mode, intensity and pulsation at 0x00 to 0x03.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDLEDControl(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.AdvLEDOnOff;
                case 0x01:
                    return MeltazoControlID.AdvLEDMode;
                case 0x02:
                    return MeltazoControlID.AdvLEDIntensity;
                case 0x03:
                    return MeltazoControlID.AdvLEDPulsation;
            }

            return MeltazoControlID.Invalid;
        }
        #endregion

        #region SirenControl Callback

        /// <summary>
        /// Siren control exposes only its enable switch.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDSirenControl(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.AdvSirenCtrlEnable;
            }

            return MeltazoControlID.Invalid;
        }
        #endregion

        #region Miscellaneous Callback

        /// <summary>
        /// Miscellaneous maps four contiguous parameters, 0x00 to 0x03, including the
        /// single-command and multiple-command entries that the command helpers below build
        /// payloads for.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDMiscellaneous(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.AdvMiscellaneousSingleCommand;
                case 0x01:
                    return MeltazoControlID.AdvMiscellaneousMultipleCommands;
                case 0x02:
                    return MeltazoControlID.AdvMiscellaneousXPlusModeEnable;
                case 0x03:
                    return MeltazoControlID.AdvMiscellaneousAPOEnable;
            }

            return MeltazoControlID.Invalid;
        }

        #endregion

        #region Bluetooth Callback
        /// <summary>
        /// Bluetooth auto-connect has a single parameter at 0x00.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDBluetoothAutoConnect(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.AdvBluetoothAutoConnect;
            }

            return MeltazoControlID.Invalid;
        }
        #endregion

        #region HardwareProfile Callback
        /// <summary>
        /// Profile parameters run from 0x00 to 0x0D; 0x06 has no case and yields Invalid. When
        /// called from the event handler, this mapper receives only the low 16 bits of the combined
        /// parameter.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDHWProfile(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.ProfileNum;
                case 0x01:
                    return MeltazoControlID.ProfileInfo;
                case 0x02:
                    return MeltazoControlID.ProfileSave;
                case 0x03:
                    return MeltazoControlID.ProfileLoad;
                case 0x04:
                    return MeltazoControlID.ProfileActive;
                case 0x05:
                    return MeltazoControlID.ProfileDetail;
                case 0x07:
                    return MeltazoControlID.ProfileAvatarID;
                case 0x08:
                    return MeltazoControlID.ProfileRestore;
                case 0x09:
                    return MeltazoControlID.ProfileLoadComplete;
                case 0x0A:
                    return MeltazoControlID.ProfileCopy;
                case 0x0B:
                    return MeltazoControlID.ProfileSwap;
                case 0x0C:
                    return MeltazoControlID.ProfileName;
                case 0x0D:
                    return MeltazoControlID.ProfileDetailEx;
            }

            return MeltazoControlID.Invalid;
        }
        #endregion

        #region Device Control Permission Callback
        /// <summary>
        /// Device control permission has a single state parameter.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDDeviceControlPermission(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.DeviceControlPermissionState;
            }

            return MeltazoControlID.Invalid;
        }
        #endregion

        #region Xena 2 Control Callback
        /// <summary>
        /// Xena2 control maps twelve contiguous parameters, 0x00 to 0x0B.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDXena2Control(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.Xena2ControlSlotcardStatus;
                case 0x01:
                    return MeltazoControlID.Xena2ControlHeadsetStatus;
                case 0x02:
                    return MeltazoControlID.Xena2ControlPulsation;
                case 0x03:
                    return MeltazoControlID.Xena2ControlIntensity;
                case 0x04:
                    return MeltazoControlID.Xena2ControlBatteryLevel;
                case 0x05:
                    return MeltazoControlID.Xena2ControlBatteryLevelStepSize;
                case 0x06:
                    return MeltazoControlID.Xena2ControlBatteryChargingStatus;
                case 0x07:
                    return MeltazoControlID.Xena2ControlLowBattStatus;
                case 0x08:
                    return MeltazoControlID.Xena2ControlUSBPowered;
                case 0x09:
                    return MeltazoControlID.Xena2ControlPollingInterval;
                case 0x0A:
                    return MeltazoControlID.Xena2ControlTxVersion;
                case 0x0B:
                    return MeltazoControlID.Xena2ControlRxVersion;
            }

            return MeltazoControlID.Invalid;
        }
        #endregion

        #region Battery Callback
        /// <summary>
        /// Battery maps info, level and status at 0x00 to 0x02.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDBattery(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.BatteryInfo;
                case 0x01:
                    return MeltazoControlID.BatteryLevel;
                case 0x02:
                    return MeltazoControlID.BatteryStatus;
            }

            return MeltazoControlID.Invalid;
        }
        #endregion

        #region Direct Monitor 
        /// <summary>
        /// All ten parameters from 0x00 to 0x09 are mapped, but not in channel order: 0x04 is
        /// line-in 2 while 0x01 is mic 1 and 0x05 is mic 2.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDDirectMonitorControl(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x06:
                    return MeltazoControlID.MixerEnumDirectMonitorSource;
                case 0x00:
                    return MeltazoControlID.MixerDirectMonitorLineIn1Enable;
                case 0x04:
                    return MeltazoControlID.MixerDirectMonitorLineIn2Enable;
                case 0x01:
                    return MeltazoControlID.MixerDirectMonitorMic1Enable;
                case 0x05:
                    return MeltazoControlID.MixerDirectMonitorMic2Enable;
                case 0x02:
                    return MeltazoControlID.MixerDirectMonitorFPMic1Enable;
                case 0x03:
                    return MeltazoControlID.MixerDirectMonitorFPAux1Enable;
                case 0x09:
                    return MeltazoControlID.MixerDirectMonitorMasterMicEnable;
                case 0x07:
                    return MeltazoControlID.MixerDirectMonitorMic1Level;
                case 0x08:
                    return MeltazoControlID.MixerDirectMonitorMic2Level;
            }

            return MeltazoControlID.Invalid;
        }
		#endregion
		
        #region Microphone Config
        /// <summary>
        /// Microphone configuration maps the source and type enumerations and the two per-mic types
        /// at 0x00 to 0x03.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDMicrophoneConfig(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.MicrophoneConfigEnumSource;
                case 0x01:
                    return MeltazoControlID.MicrophoneConfigEnumType;
                case 0x02:
                    return MeltazoControlID.MicrophoneConfigMic1Type;
                case 0x03:
                    return MeltazoControlID.MicrophoneConfigMic2Type;
            }

            return MeltazoControlID.Invalid;
        }
        #endregion

        #region Microphone Control
        /// <summary>
        /// Microphone control maps master mute at 0x00 and boost at 0x01.
        /// </summary>
        private MeltazoControlID GetMeltazoControlIDMicrophoneControl(uint AParamID)
        {
            switch (AParamID)
            {
                case 0x00:
                    return MeltazoControlID.MicrophoneMasterMute;
                case 0x01:
                    return MeltazoControlID.MicrophoneBoost;
            }

            return MeltazoControlID.Invalid;
        }
        #endregion

        /// <summary>
        /// Asks only the current playback object, never the recording one. Without a playback
        /// endpoint it reports eEQType_None, with no internal-test fallback.
        /// </summary>
        public etEQType GetEqualizerType()
        {
            if (CurrentPlaybackCtrl != null)
            {
                return CurrentPlaybackCtrl.GetEqualizerType();                
            }

            return etEQType.eEQType_None;
        }

        /// <summary>
        /// Returns the context list of the current playback object, or of the recording object when
        /// no playback one is selected. Internal-test mode without endpoints returns a fixed
        /// three-item list; otherwise the result is null, so callers must handle null.
        /// </summary>
        public List<VellaZa._etContext> GetModeList()
        {
            if (CurrentPlaybackCtrl != null)
            {
                return CurrentPlaybackCtrl.GetContextList();
            }
            else if (CurrentRecordingCtrl != null)
            {
                return CurrentRecordingCtrl.GetContextList();
            }
            else if (bInternalTest)
            {
                return new List<VellaZa._etContext>
                {
                    VellaZa._etContext.eContext_Standard,
                    VellaZa._etContext.eContext_Entertainment,
                    VellaZa._etContext.eContext_Karaoke
                };
            }

            return null;
        }

        /// <summary>
        /// Sets the permission on a given object. It returns AEnable when the object supports the
        /// parameter and the write succeeds, false when the write fails, and true when the object
        /// is null or lacks the parameter. A successful write of false therefore also returns
        /// false. Unlike the overload below, it does not update the object's DeviceControlPermitted
        /// flag.
        /// </summary>
        public bool SetDeviceControlPermissionState(SoundCoreObject ASndCtrl, bool AEnable)
        {
            if (ASndCtrl != null)
            {
                if (ASndCtrl.ValidateParamInfo(MeltazoControlID.DeviceControlPermissionState))
                {
                    if (ASndCtrl.SetParamBool(MeltazoControlID.DeviceControlPermissionState, AEnable))
                    {
                        return AEnable;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Applies the permission to the current playback and recording objects and records the
        /// outcome in each object's DeviceControlPermitted. Endpoints that are missing or lack the
        /// parameter are skipped and do not affect the result, so with none the method returns
        /// true.
        /// </summary>
        public bool SetDeviceControlPermissionState(bool AEnable)
        {
            bool result = true;

            // Allow to switch the mode on default situation
            bool allowSwitchMode = true;
            
            // Set the device control permission for playback
            SoundCoreObject soundCoreObject = CurrentPlaybackCtrl;
            if (soundCoreObject != null)
            {
                if (soundCoreObject.ValidateParamInfo(MeltazoControlID.DeviceControlPermissionState))
                {
                    bool newstate = false;
                    // allowSwitchMode is set to true above and never changed, so the write is
                    // attempted on each object that validates the parameter.
                    if (allowSwitchMode)
                    {
                        newstate = soundCoreObject.SetParamBool(MeltazoControlID.DeviceControlPermissionState, AEnable);
                    }

                    // The stored flag is AEnable only when the write succeeded, and false
                    // otherwise, so a failed write leaves the endpoint marked as not permitted.
                    // Since result is the AND of the stored flags, asking for false yields a false
                    // result even when every write succeeds.
                    soundCoreObject.DeviceControlPermitted = newstate ? AEnable : false;

                    result = result && soundCoreObject.DeviceControlPermitted;
                }
            }

            // Set the device control permission for recording
            soundCoreObject = CurrentRecordingCtrl;
            if (soundCoreObject != null)
            {
                if (soundCoreObject.ValidateParamInfo(MeltazoControlID.DeviceControlPermissionState))
                {
                    bool newstate = false;
                    if (allowSwitchMode)
                    {
                        newstate = soundCoreObject.SetParamBool(MeltazoControlID.DeviceControlPermissionState, AEnable);
                    }

                    // Same rule for the recording object; its stored flag is combined into the
                    // same result, so either endpoint can make the overall answer false.
                    soundCoreObject.DeviceControlPermitted = newstate ? AEnable : false;

                    result = result && soundCoreObject.DeviceControlPermitted;
                }
            }

            return result;
        }

        /// <summary>
        /// Clears only the locally stored permission flag on each current object that supports the
        /// parameter. Nothing is written to the device, so GetDeviceControlPermitted reports false
        /// while the device keeps its own state.
        /// </summary>
        public void RevokeDeviceControlPermissionState()
        {
            if (CurrentPlaybackCtrl != null)
            {
                if (CurrentPlaybackCtrl.ValidateParamInfo(MeltazoControlID.DeviceControlPermissionState))
                {
                    CurrentPlaybackCtrl.DeviceControlPermitted = false;
                }
            }

            if (CurrentRecordingCtrl != null)
            {
                if (CurrentRecordingCtrl.ValidateParamInfo(MeltazoControlID.DeviceControlPermissionState))
                {
                    CurrentRecordingCtrl.DeviceControlPermitted = false;
                }
            }
        }

        /// <summary>
        /// True only if every current endpoint reports DeviceControlPermitted. The recording object
        /// is checked only when playback passed, and with no endpoint selected the answer is true.
        /// </summary>
        public bool GetDeviceControlPermitted()
        {
            bool result = true;

            if (CurrentPlaybackCtrl != null)
            {                
                result = CurrentPlaybackCtrl.DeviceControlPermitted;
            }

            if (result && CurrentRecordingCtrl != null)
            {                
                result = CurrentRecordingCtrl.DeviceControlPermitted;
            }

            return result;
        }

        /// <summary>
        /// True if the current playback or recording object has the feature; recording is asked
        /// only when playback said no. Internal-test mode makes the answer true regardless of both.
        /// </summary>
        public bool HasFeatureID(VellaZa._etFeature AFeatureID)
        {
            bool result = false;

            if (CurrentPlaybackCtrl != null)
            {
                result = CurrentPlaybackCtrl.HasFeatureID(AFeatureID);
            }

            if (!result && CurrentRecordingCtrl != null)
            {
                result = CurrentRecordingCtrl.HasFeatureID(AFeatureID);
            }
            return result || bInternalTest;
        }

        /// <summary>
        /// Picks the object that owns a feature, preferring playback when both have it. It returns
        /// null when neither has it, which ValidateDisplayOnlyFeature treats as absent.
        /// </summary>
        private SoundCoreObject GetSoundCoreCtrl(VellaZa._etFeature AFeatureID)
        {
            if (CurrentPlaybackCtrl != null)
            {
                if (CurrentPlaybackCtrl.HasFeatureID(AFeatureID))
                {
                    return CurrentPlaybackCtrl;
                }
            }
            
            if (CurrentRecordingCtrl != null)
            {
                if (CurrentRecordingCtrl.HasFeatureID(AFeatureID))
                {
                    return CurrentRecordingCtrl;
                }
            }
            
            return null;
        }

        /// <summary>
        /// Routes by the control ID's numeric range. Integer division by 100 reaches 100 only for
        /// values of 10000 and up, which go to the recording object when one is selected: 10250
        /// gives 102 and goes to recording, while 9999 gives 99 and goes to playback. A high ID
        /// falls back to playback when no recording object is current. A low ID returns null when
        /// only a recording endpoint is selected.
        /// </summary>
        private SoundCoreObject GetSoundCoreCtrl(MeltazoControlID AID)
        {
            int id = (((int)AID) / 100);

            if (id >= 100)
            {
                if (CurrentRecordingCtrl != null)
                {
                    return CurrentRecordingCtrl;
                }
            }

            return CurrentPlaybackCtrl;
        }

        /// <summary>
        /// Asks the routed object whether it supports the ID; with no object, the internal-test
        /// flag decides.
        /// </summary>
        public bool HasMeltazoControlID(MeltazoControlID AID)
        {
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                return AObj.HasMeltazoControlID(AID);
            }

            return bInternalTest;
        }

        /// <summary>
        /// A feature counts as display-only when its owning object returns a parameter table with
        /// no entries. A null table, or no owning object, gives the internal-test flag.
        /// </summary>
        public bool ValidateDisplayOnlyFeature(VellaZa._etFeature AFeatureID)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AFeatureID);
            if (AObj != null)
            {
                Hashtable htParamInfo = AObj.GetFeatureInfo(AFeatureID);
                if (htParamInfo != null)
                {
                    return htParamInfo.Count == 0;
                }

                return bInternalTest;
            }

            return bInternalTest;
        }

        /// <summary>
        /// Same short-circuit pattern as HasFeatureID, using each object's ValidateFeature:
        /// playback first, recording only if playback failed, and internal-test mode forcing true.
        /// </summary>
        public bool ValidateFeature(VellaZa._etFeature AFeatureID)
        {
            bool result = false;

            if (CurrentPlaybackCtrl != null)
            {
                result = CurrentPlaybackCtrl.ValidateFeature(AFeatureID);
            }

            if (!result && CurrentRecordingCtrl != null)
            {
                result = CurrentRecordingCtrl.ValidateFeature(AFeatureID);
            }
            return result || bInternalTest;
        }

        /// <summary>
        /// Delegates to the routed object; with none, internal-test mode reports the parameter as
        /// valid.
        /// </summary>
        public bool ValidateParamInfo(MeltazoControlID AID)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                return AObj.ValidateParamInfo(AID);
            }

            return bInternalTest;
        }

        /// <summary>
        /// The attribute is passed by ref and left unchanged when no object is routed.
        /// </summary>
        public bool ValidateParamInfo(MeltazoControlID AID, ref uint AParamAttribute)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                return AObj.ValidateParamInfo(AID, ref AParamAttribute);
            }

            return bInternalTest;
        }

        /// <summary>
        /// Refreshes the cached information for one parameter on the routed object; the
        /// internal-test flag is the answer when there is none.
        /// </summary>
        public bool UpdateParamInfo(MeltazoControlID AID)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                return AObj.UpdateParamInfo(AID);
            }

            return bInternalTest;
        }

        /// <summary>
        /// With a routed object, the range comes from that object. In internal-test mode without
        /// one, a range from 0 to 1 in 0.01 steps with default 0.5 and attribute 0 is returned as
        /// success. Otherwise every out value is 0 and false is returned.
        /// </summary>
        public bool GetParamInfoRange(MeltazoControlID AID, out double ADefValue, out double AMinValue,
            out double AMaxValue, out double AStepSize, out uint AParamAttribute)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                return AObj.GetParamInfoRange(AID, out ADefValue, out AMinValue, out AMaxValue, out AStepSize, out AParamAttribute);
            }
            else if (bInternalTest)
            {
                ADefValue = 0.5;
                AMinValue = 0;
                AMaxValue = 1;
                AStepSize = 0.01;
                AParamAttribute = 0;

                return true;
            }

            ADefValue = 0;
            AMinValue = 0;
            AMaxValue = 0;
            AStepSize = 0;
            AParamAttribute = 0;

            return false;
        }

        /// <summary>
        /// Active presets come back as the decimal preset index, THXBassValue and MicNoiseLevel as
        /// percentage strings, and all other IDs through the object's own string conversion. With
        /// no routed object the string is empty and the internal-test flag is returned.
        /// </summary>
        public bool GetParamAsString(MeltazoControlID AID, out String AStrValue)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                switch (AID)
                {
                    case MeltazoControlID.EqualizerActivePreset:
                    case MeltazoControlID.EAX3ActivePreset:
                    case MeltazoControlID.CustomEQActiveMultibandPreset:
                    case MeltazoControlID.CustomEQActiveVoicingPreset:
                    case MeltazoControlID.MicVoiceFXActivePreset:
                    case MeltazoControlID.MicEQActivePreset:
                        // GetActivePreset routes the ID again, so this path ends at the same
                        // object that was just found.
                        return GetActivePresetAsString(AID, out AStrValue);

                    case MeltazoControlID.THXBassValue:
                    case MeltazoControlID.MicNoiseLevel:
                        return AObj.GetParamAsPercentageString(AID, out AStrValue);

                    default:
                        return AObj.GetParamAsString(AID, out AStrValue);
                }                
            }

            AStrValue = "";
            return bInternalTest;
        }

        /// <summary>
        /// Formats the preset index with ToString, so index 3 becomes "3". On failure the string is
        /// empty and the internal-test flag is returned.
        /// </summary>
        private bool GetActivePresetAsString(MeltazoControlID AID, out String AStrValue)
        {
            uint index;

            if (GetActivePreset(AID, out index))
            {
                AStrValue = index.ToString();
                return true;
            }

            AStrValue = "";
            return bInternalTest;
        }

        /// <summary>
        /// Turns on software emulation of MicMasterOnOff only for an exact, case-sensitive match of
        /// one hardware ID; any other ID, including one that differs only in case, turns it off.
        /// Call this before the mic master switch is read or set, since both the flag and the
        /// registry path for saved states come from here.
        /// </summary>
        public void InitMicMasterOnOffBySWFlag(string AHardwareID)
        {
            strHardwareID = AHardwareID;
            if (strHardwareID == "USB_VID_041E_PID_30CA")
            {
                bMicMasterOnOffBySW = true;
            }
            else
            {
                bMicMasterOnOffBySW = false;
            }
        }

        public bool IsMicMasterOnOffBySW()
        {
            return bMicMasterOnOffBySW;
        }

        /// <summary>
        /// With emulation on, MicMasterOnOff is not read from the device. It reads as on if any of
        /// the three listed effects reads true, and the loop stops at the first one that does.
        /// Effects that fail to read count as off, and the method returns true even if every read
        /// fails.
        /// </summary>
        public bool GetParamBool(MeltazoControlID AID, out bool AEnable)
        {
            if (MeltazoControlID.MicMasterOnOff == AID && bMicMasterOnOffBySW)
            {
                bool isSWOn = false;
                foreach (MeltazoControlID id in MicMasterOnOffIDList)
                {
                    bool value = false;
                    // The recursive call passes an effect ID, not MicMasterOnOff, so it takes the
                    // routed branch and cannot recurse further.
                    if (GetParamBool(id, out value))
                    {
                        if (value)
                        {
                            isSWOn = true;
                            break;
                        }
                    }
                }
                AEnable = isSWOn;
                return true;
            }
            else
            {
                // Find the corresponding soundcore object
                SoundCoreObject AObj = GetSoundCoreCtrl(AID);
                // Every other ID, and MicMasterOnOff when not emulated, is read from the routed
                // object. With no object the value is false and the internal-test flag is
                // returned.
                if (AObj != null)
                {
                    return AObj.GetParamBool(AID, out AEnable);
                }

                AEnable = false;
                return bInternalTest;
            }
        }

        /// <summary>
        /// Emulated mic master. Turning it off saves each effect's current state to the registry
        /// and turns off the ones that were on; turning it on re-enables only those saved as on.
        /// Turning it on before any turn-off finds empty registry values and enables nothing.
        /// Either way it returns true, whatever the individual writes did.
        /// </summary>
        public bool SetParamBool(MeltazoControlID AID, bool AEnable)
        {
            if (MeltazoControlID.MicMasterOnOff == AID && bMicMasterOnOffBySW)
            {
                if (AEnable)
                {
                    // Restore the old value from the registry
                    foreach (MeltazoControlID id in MicMasterOnOffIDList)
                    {
                        // Values are read under the name "MicMasterOnOff_" followed by the enum
                        // name, in the settings path for the hardware ID given to
                        // InitMicMasterOnOffBySWFlag. A missing value reads as an empty string and
                        // is ignored.
                        String oldValue = MeltazoUtil.GetCurrentUserRegistryKey(
                                                MeltazoUtil.GetRegistrySettingsPath(strHardwareID),
                                                "MicMasterOnOff_" + id.ToString(),
                                                "");

                        // bool.ToString writes "True", so the case-insensitive compare lets a
                        // value saved by the off branch match "true"; "1" is also accepted.
                        if (String.Equals(oldValue, "true", StringComparison.OrdinalIgnoreCase)
                        || String.Equals(oldValue, "1", StringComparison.OrdinalIgnoreCase))
                        {
                            // Restoring goes through this same method with an effect ID, so it
                            // takes the routed branch and writes to whichever object owns that
                            // effect's ID range.
                            SetParamBool(id, true);
                        }
                    }
                }
                else
                {
                    // Get the value and save it to the registry
                    foreach (MeltazoControlID id in MicMasterOnOffIDList)
                    {
                        bool value = false;
                        // Effects that fail to read are neither saved nor changed, so their
                        // previous registry value remains and is used by the next turn-on.
                        if (GetParamBool(id, out value))
                        {
                            MeltazoUtil.SetCurrentUserRegistryKey(
                                MeltazoUtil.GetRegistrySettingsPath(strHardwareID),
                                "MicMasterOnOff_" + id.ToString(),
                                value.ToString());

                            // Set the value to off
                            if (value)
                            {
                                // Only effects that were on are switched off; effects already off
                                // are recorded as False and left alone.
                                SetParamBool(id, false);
                            }
                        }
                    }
                }
                return true;
            }
            else
            {
                // Find the corresponding soundcore object
                SoundCoreObject AObj = GetSoundCoreCtrl(AID);
                // Setters return false when no object is routed, with no internal-test fallback,
                // unlike the matching getters.
                if (AObj != null)
                {
                    return AObj.SetParamBool(AID, AEnable);
                }

                return false;
            }
        }

        /// <summary>
        /// Reads an unsigned integer from the routed object. With none, the value is 0 and the
        /// internal-test flag is returned.
        /// </summary>
        public bool GetParamInt(MeltazoControlID AID, out uint AValue)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                return AObj.GetParamInt(AID, out AValue);
            }

            AValue = 0;
            return bInternalTest;
        }
        
        public bool SetParamInt(MeltazoControlID AID, uint AValue)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                return AObj.SetParamInt(AID, AValue);
            }

            return false;
        }

        /// <summary>
        /// Reads a float from the routed object. With none, the value is 0 and the internal-test
        /// flag is returned.
        /// </summary>
        public bool GetParamFloat(MeltazoControlID AID, out float AValue)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                return AObj.GetParamFloat(AID, out AValue);
            }

            AValue = 0;
            return bInternalTest;
        }

        public bool SetParamFloat(MeltazoControlID AID, float AValue)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                return AObj.SetParamFloat(AID, AValue);
            }

            return false;
        }

        /// <summary>
        /// No double accessor is used: the value is read as a float and widened. A device value of
        /// 0.1f therefore comes back as about 0.100000001490116 rather than 0.1.
        /// </summary>
        public bool GetParamDouble(MeltazoControlID AID, out double AValue)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                float floatValue = 0;
                bool result = AObj.GetParamFloat(AID, out floatValue);

                AValue = floatValue;

                return result;
            }

            AValue = 0;
            return bInternalTest;
        }

        /// <summary>
        /// The value is narrowed to float before writing, so digits beyond float precision are lost
        /// and values beyond float range become infinity.
        /// </summary>
        public bool SetParamDouble(MeltazoControlID AID, double AValue)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                return AObj.SetParamFloat(AID, (float)AValue);
            }

            return false;
        }

        /// <summary>
        /// Reads the active preset index from the routed object. With none, the index is 0 and the
        /// internal-test flag is returned, which GetActivePresetAsString passes on.
        /// </summary>
        public bool GetActivePreset(MeltazoControlID AID, out uint AIndex)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                return AObj.GetActivePreset(AID, out AIndex);
            }

            AIndex = 0;
            return bInternalTest;
        }

        /// <summary>
        /// Returns nothing, so neither a missing object nor a failed set is reported to the caller.
        /// </summary>
        public void SetActivePreset(MeltazoControlID AID, uint AIndex)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                AObj.SetActivePreset(AID, AIndex);
            }
        }

        /// <summary>
        /// Like SetActivePreset, this returns nothing and does nothing when no object is routed;
        /// the speaker configuration is forwarded unchanged.
        /// </summary>
        public void SetParamSpkEnhancementPreset(MeltazoControlID AID, uint AIndex, uint ASpeakerConfig)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                AObj.SetParamSpkEnhancementPreset(AID, AIndex, ASpeakerConfig);
            }
        }

        /// <summary>
        /// With no routed object, the index is 0 and the internal-test flag is returned.
        /// </summary>
        public bool GetParamSpkEnhancementPreset(MeltazoControlID AID, uint ASpeakerConfig, out uint AIndex)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                return AObj.GetParamSpkEnhancementPreset(AID, ASpeakerConfig, out AIndex);
            }

            AIndex = 0;
            return bInternalTest;
        }

        /// <summary>
        /// Fills the caller's list through the routed object. With no object it returns false, even
        /// in internal-test mode, and the list is left as passed in.
        /// </summary>
        public bool GetPresetList(MeltazoControlID AID, List<stEnumPresetData> APresetList)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                return AObj.GetPresetList(AID, APresetList);
            }

            return false;
        }

        /// <summary>
        /// Unlike the list getters, saving a preset without a routed object returns the
        /// internal-test flag.
        /// </summary>
        public bool SavePreset(MeltazoControlID AID, String AName)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                return AObj.SavePreset(AID, AName);
            }

            return bInternalTest;
        }

        /// <summary>
        /// Removing a preset without a routed object likewise returns the internal-test flag rather
        /// than false.
        /// </summary>
        public bool RemovePreset(MeltazoControlID AID, int APresetID)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                return AObj.RemovePreset(AID, APresetID);
            }

            return bInternalTest;
        }

        public bool GetSpkConfigList(MeltazoControlID AID, List<VellaZa._stEnumSpeakerConfigData> ASpkConfigList)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                return AObj.GetSpkConfigList(AID, ASpkConfigList);
            }

            return false;
        }

        /// <summary>
        /// Goes straight to the current playback object instead of routing by ID, so an ID in the
        /// recording range still queries playback.
        /// </summary>
        public bool GetSpkEnhancementList(MeltazoControlID AID, List<VellaZa._stEnumSpeakerEnhancementPreset> ASpkEnhancementList,
            uint ASpeakerConfig)
        {
            if (this.CurrentPlaybackCtrl != null)
            {
                return this.CurrentPlaybackCtrl.GetSpkEnhancementList(AID, ASpkEnhancementList, ASpeakerConfig);
            }
            
            return false;
        }

        public bool GetSpkOutputTargerList(MeltazoControlID AID, List<stEnumSpeakersOutputTarget> ASpkOutputTargetList)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                return AObj.GetSpkOutputTargerList(AID, ASpkOutputTargetList);
            }

            return false;
        }

        public bool GetSpeakerEQList(MeltazoControlID AID, uint ASpeakerConfig, List<VellaZa._stEnumSpeakerEnhancementPresetV2> ASpeakerEQList)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                return AObj.GetSpeakerEQList(AID, ASpeakerConfig, ASpeakerEQList);
            }

            return false;
        }

        /// <summary>
        /// The index is passed by ref and left unchanged when no object is routed.
        /// </summary>
        public bool GetCurrentSpeakerEQ(MeltazoControlID AID, uint ASpeakerConfig, ref uint ASpeakerEQIndex)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                return AObj.GetCurrentSpeakerEQ(AID, ASpeakerConfig, ref ASpeakerEQIndex);
            }

            return false;
        }

        public bool SetCurrentSpeakerEQ(MeltazoControlID AID, uint ASpeakerConfig, uint ASpeakerEQIndex)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                return AObj.SetCurrentSpeakerEQ(AID, ASpeakerConfig, ASpeakerEQIndex);
            }

            return false;
        }

        public bool GetVIPSourceList(MeltazoControlID AID, List<stVIPInputSourceInfo> AVIPSourceList)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                return AObj.GetVIPSourceList(AID, AVIPSourceList);
            }

            return false;
        }

        public bool GetJackDeviceConfigList(MeltazoControlID AID, List<stEnumDeviceConfigurationData> ASpkConfigList)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                return AObj.GetJackDeviceConfigList(AID, ASpkConfigList);
            }

            return false;
        }

        /// <summary>
        /// Returns the internal-test flag with AProfileData untouched when no object is routed.
        /// </summary>
        public bool GetProfileEfxParamData(MeltazoControlID AID, ref stProfileEfxParamData AProfileData)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                return AObj.GetProfileEfxParamData(AID, ref AProfileData);
            }

            return bInternalTest;
        }

        public bool GetMultiplexOutputsList(MeltazoControlID AID, List<VellaZa._stEnumMultiplexOutputsItemsData> AMultiOutputsList)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                // The routed object's list method is called with a fixed extra argument of true,
                // which callers of this wrapper cannot change.
                return AObj.GetMultiplexOutputsList(AID, AMultiOutputsList, true);
            }
            
            return false;
        }

        /// <summary>
        /// The object must first validate the ID, and the &amp;&amp; skips the outputs check when
        /// it does not, so an unsupported ID always yields false.
        /// </summary>
        public bool HasMultiplexOutputs(MeltazoControlID AID, etMultiplexOutputs AMultiplexOutputs)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                return AObj.ValidateParamInfo(AID) && AObj.HasMultiplexOutputs(AID, AMultiplexOutputs);
            }

            return false;
        }

        public bool GetMultiplexInputsList(MeltazoControlID AID, List<VellaZa._stEnumMultiplexInputItemsData> AMultiInputsList)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                return AObj.GetMultiplexInputsList(AID, AMultiInputsList);
            }

            return false;
        }

        public bool GetDirectMonitorInputSourceList(MeltazoControlID AID, List<VellaZa._stDirectMonitorInputSourceInfo> ADirectMonitorList)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                return AObj.GetDirectMonitorInputSourceList(AID, ADirectMonitorList);
            }

            return false;
        }

        public bool GetAssociatedDeviceList(MeltazoControlID AID, List<VellaZa._stAssociatedDeviceInfo> AAssociatedDeviceList)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                return AObj.GetAssociatedDeviceList(AID, AAssociatedDeviceList);
            }

            return false;
        }

        public bool GetMicrophoneConfigSourceList(MeltazoControlID AID, List<VellaZa._stMicrophoneConfigSourceInfo> AMicrophoneConfigSrcList)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                return AObj.GetMicrophoneConfigSourceList(AID, AMicrophoneConfigSrcList);
            }

            return false;
        }
        
        /// <summary>
        /// The bitmask is passed by ref and left unchanged when no object is routed.
        /// </summary>
        public bool GetMicrophoneConfigTypeBitmask(MeltazoControlID AID, VellaZa._etMicrophoneConfigSource ASourceID,
                            ref uint AMicrophoneConfigTypeBitmask)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                return AObj.GetMicrophoneConfigTypeBitmask(AID, ASourceID, ref AMicrophoneConfigTypeBitmask);
            }

            return false;
        }

        /// <summary>
        /// Returns the internal-test flag with ABatteryInfo untouched when no object is routed.
        /// </summary>
        public bool GetBatteryInfo(MeltazoControlID AID, ref stBatteryInfo ABatteryInfo)
        {
            // Find the corresponding soundcore object
            SoundCoreObject AObj = GetSoundCoreCtrl(AID);
            if (AObj != null)
            {
                return AObj.GetBatteryInfo(AID, ref ABatteryInfo);
            }

            return bInternalTest;
        }

        /// <summary>
        /// Splits a 32-bit jack configuration into fields, lowest bits first. Sequence is bits 0 to
        /// 3, association 4 to 7, misc 8 to 11, color 12 to 15, connection type 16 to 19, default
        /// device 20 to 23, location part one 24 to 27, location part two 28 to 29 and connectivity
        /// 30 to 31. For 0x12345678 this gives sequence 8, association 7, misc 6, color 5,
        /// connection type 4, default device 3, location1 2, location2 1 and connectivity 0.
        /// </summary>
        private void GetJackPinConfig(uint AJackConfig, ref PinConfig APinConfig)
        {
            uint tmp = 0;

            tmp = (AJackConfig & 0x0F);

            try
            {
                APinConfig.Sequence = (PinSequence)(Int32)tmp;
            }
            catch
            {
                APinConfig.Sequence = PinSequence.HP;
            }

            tmp = (AJackConfig >> 4) & 0x0F;
            try
            {
                APinConfig.DefAssociation = (PinAssociation)(Int32)tmp;
            }
            catch
            {
                APinConfig.DefAssociation = PinAssociation.Group;
            }
            // Misc is kept as the raw 4-bit number rather than converted to an enum.
            APinConfig.Misc = (AJackConfig >> 8) & 0x0F;

            tmp = (AJackConfig >> 12) & 0x0F;
            APinConfig.Color = (PinColor)(Int32)tmp;

            tmp = (AJackConfig >> 16) & 0x0F;
            APinConfig.ConnType = (PinConnType)(Int32)tmp;

            tmp = (AJackConfig >> 20) & 0x0F;
            APinConfig.DefDevice = (PinDefaultDevice)(Int32)tmp;

            tmp = (AJackConfig >> 24) & 0x0F;
            try
            {
                APinConfig.Location1 = (PinLocation03)(Int32)tmp;
            }
            catch
            {
                APinConfig.Location1 = PinLocation03.Front;
            }

            // Only two bits are taken here because the top two bits hold connectivity.
            tmp = (AJackConfig >> 28) & 0x03;
            APinConfig.Location2 = (PinLocation45)(Int32)tmp;

            // Shifting a uint right fills with zeros, so this yields 0 to 3 without a mask.
            tmp = (AJackConfig >> 30);
            APinConfig.Connectivity = (PinConnectivity)(Int32)tmp;
        }

        /// <summary>
        /// Jack information comes only from the current playback object; with none, false is
        /// returned and the list is left as passed in.
        /// </summary>
        public bool GetJackInfoList(List<JackStatus> AJackInfoList)
        {
            if (CurrentPlaybackCtrl != null)
            {
                return CurrentPlaybackCtrl.GetJackInfoList(AJackInfoList);
            }

            return false;
        }

        /// <summary>
        /// Gives the parameter type and source used in miscellaneous single commands for a control
        /// ID, and always overwrites both ref arguments. Mic2 IDs reuse the mic parameter types and
        /// differ only in SourceID_Mic2. Any ID without a case, including every preset operation
        /// and MicReverbEnable, yields the Unknown pair.
        /// </summary>
        public void GetMiscellaneousCommandParamType(MeltazoControlID AID, ref etMiscellaneousSingleCommandParamType paramType, ref etMiscellaneousSingleCommandSourceID sourceID)
        {
            switch (AID)
            {
                case MeltazoControlID.THXSurroundEnable:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_CMSS3DEnable;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.THXSurroundValue:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_CMSS3DImmersion;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.THXSurroundMode:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_CMSS3DMode;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.THXCrystalEnable:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_CrystalizerEnable;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.THXCrystalValue:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_CrystalizerLevel;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.THXBassEnable:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_XBassEnable;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.THXBassValue:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_XBassStrength;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.THXBassFreqValue:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_XBassCrossoverFrequency;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.THXDlgPlusEnable:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_DialogPlusEnable;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.THXDlgPlusValue:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_DialogPlusStrength;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.THXDlgPlusMode:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_DialogPlusMode;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.THXSmrtVolEnable:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_SVMEnable;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.THXSmrtVolValue:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_SVMStrength;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.THXSmrtVolMode:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_SVMMode;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.THXSmrtVolPlusMode:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_SVMPlusMode;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                // THXSpeakerEQ and SpkEQ both map to ParamType_SpeakerEQEnable, so a built command
                // alone cannot tell which of the two IDs produced it.
                case MeltazoControlID.THXSpeakerEQ:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_SpeakerEQEnable;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkSwfMgtEnable:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_BassManagementEnable;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkSwfMgtFreqValue:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_BassManagementCrossoverFrequency;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkSwfBoostEnable:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_SubWooferBoost;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkConfig:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_SpeakerConfiguration;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkEQ:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_SpeakerEQEnable;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkCalibratorCenterEQ:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_CalibratorCenterEQEnable;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkCalibratorFrontLeftLevel:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_CalibratorChannelLevelLeft;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkCalibratorFrontRightLevel:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_CalibratorChannelLevelRight;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkCalibratorFrontCenterLevel:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_CalibratorChannelLevelCenter;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkCalibratorLFELevel:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_CalibratorChannelLevelSubwoofer;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkCalibratorRearLeftLevel:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_CalibratorChannelLevelRearLeft;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkCalibratorRearRightLevel:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_CalibratorChannelLevelRearRight;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkCalibratorSurroundLeftLevel:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_CalibratorChannelLevelSideLeft;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkCalibratorSurroundRightLevel:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_CalibratorChannelLevelSideRight;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkCalibratorFrontLeftInvert:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_CalibratorChannelInverseLeft;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkCalibratorFrontRightInvert:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_CalibratorChannelInverseRight;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkCalibratorFrontCenterInvert:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_CalibratorChannelInverseCenter;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkCalibratorLFEInvert:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_CalibratorChannelInverseSubwoofer;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkCalibratorRearLeftInvert:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_CalibratorChannelInverseRearLeft;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkCalibratorRearRightInvert:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_CalibratorChannelInverseRearRight;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkCalibratorSurroundLeftInvert:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_CalibratorChannelInverseSideLeft;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkCalibratorSurroundRightInvert:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_CalibratorChannelInverseSideRight;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkCalibratorFrontLeftDelay:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_CalibratorChannelDelayLeft;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkCalibratorFrontRightDelay:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_CalibratorChannelDelayRight;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkCalibratorFrontCenterDelay:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_CalibratorChannelDelayCenter;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkCalibratorLFEDelay:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_CalibratorChannelDelaySubwoofer;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkCalibratorRearLeftDelay:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_CalibratorChannelDelayRearLeft;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkCalibratorRearRightDelay:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_CalibratorChannelDelayRearRight;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkCalibratorSurroundLeftDelay:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_CalibratorChannelDelaySideLeft;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkCalibratorSurroundRightDelay:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_CalibratorChannelDelaySideRight;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkCalibratorMasterVolume:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MasterVolume;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.SpkCalibratorMute:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MasterMute;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.EqualizerEnable:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_GraphicEQEnable;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.EqualizerPreamp:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_GraphicEQPreampGain;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                // Band numbering shifts by one here: EqualizerBand1 becomes
                // ParamType_GraphicEQBand0Gain and EqualizerBand10 becomes Band9Gain.
                case MeltazoControlID.EqualizerBand1:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_GraphicEQBand0Gain;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.EqualizerBand2:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_GraphicEQBand1Gain;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.EqualizerBand3:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_GraphicEQBand2Gain;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.EqualizerBand4:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_GraphicEQBand3Gain;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.EqualizerBand5:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_GraphicEQBand4Gain;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.EqualizerBand6:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_GraphicEQBand5Gain;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.EqualizerBand7:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_GraphicEQBand6Gain;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.EqualizerBand8:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_GraphicEQBand7Gain;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.EqualizerBand9:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_GraphicEQBand8Gain;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.EqualizerBand10:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_GraphicEQBand9Gain;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.CineDecDRCMode:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_DolbyDigitalDecoderDynamicRange;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                // Noise cancellation has no single-command parameter type of its own.
                case MeltazoControlID.ANCEnable:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_Unknown;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_Unknown;
                    break;

                case MeltazoControlID.MicVoiceFXEnable:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_VoiceFXEnable;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicVoiceFXF1:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_VoiceFXFormant1Freq;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicVoiceFXF2:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_VoiceFXFormant2Freq;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicVoiceFXF3:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_VoiceFXFormant3Freq;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicVoiceFXPitch:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_VoiceFXPitchModulation;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicVoiceFXFormats:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_VoiceFXEnvelopeModulation;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicVoiceFXVariability:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_VoiceFXPitchVariability;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicVoiceFXQuiver:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_VoiceFXQuiverDepth;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicVoiceFXModulation:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_VoiceFXContourDepth;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicSmrtVolEnable:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicSVMEnable;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicSmrtVolValue:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicSVMStrength;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicEQEnable:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicEQEnable;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                // Mic EQ bands shift the same way, so MicEQBand1 becomes ParamType_MicEQGain0 and
                // MicEQBand8 becomes Gain7. The preamp gain has no case and yields Unknown.
                case MeltazoControlID.MicEQBand1:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicEQGain0;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicEQBand2:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicEQGain1;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicEQBand3:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicEQGain2;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicEQBand4:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicEQGain3;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicEQBand5:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicEQGain4;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicEQBand6:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicEQGain5;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicEQBand7:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicEQGain6;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicEQBand8:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicEQGain7;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicNoiseEnable:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_NoiseReductionEnable;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicNoiseLevel:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_NoiseReductionStrength;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicEchoEnable:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_AECEnable;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicVoiceFcsEnable:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_VoiceFocusEnable;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicVoiceFcsValue:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_VoiceFocusWedgeAngle;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                // The Mic2 cases reuse the first mic's parameter types and set SourceID_Mic2, so
                // the source field is what separates the two microphones in a command.
                case MeltazoControlID.Mic2VoiceFXEnable:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_VoiceFXEnable;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_Mic2;
                    break;

                case MeltazoControlID.Mic2SmrtVolEnable:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicSVMEnable;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_Mic2;
                    break;

                case MeltazoControlID.Mic2SmrtVolValue:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicSVMStrength;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_Mic2;
                    break;

                case MeltazoControlID.Mic2EQEnable:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicEQEnable;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_Mic2;
                    break;

                case MeltazoControlID.Mic2EQBand1:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicEQGain0;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_Mic2;
                    break;

                case MeltazoControlID.Mic2EQBand2:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicEQGain1;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_Mic2;
                    break;

                case MeltazoControlID.Mic2EQBand3:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicEQGain2;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_Mic2;
                    break;

                case MeltazoControlID.Mic2EQBand4:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicEQGain3;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_Mic2;
                    break;

                case MeltazoControlID.Mic2EQBand5:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicEQGain4;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_Mic2;
                    break;

                case MeltazoControlID.Mic2EQBand6:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicEQGain5;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_Mic2;
                    break;

                case MeltazoControlID.Mic2EQBand7:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicEQGain6;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_Mic2;
                    break;

                case MeltazoControlID.Mic2EQBand8:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicEQGain7;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_Mic2;
                    break;

                // Only the second mic's reverb enable is mapped. The first mic's reverb enable has
                // no case and falls to Unknown, while its other reverb parameters below use
                // SourceID_NotApplicable.
                case MeltazoControlID.Mic2ReverbEnable:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbEnable;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_Mic2;
                    break;

                case MeltazoControlID.MicReverbRoomLevel:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbRoomLevel;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicReverbRoomHF:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbRoomHF;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicReverbRoomLF:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbRoomLF;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicReverbDecayTime:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbDecayTime;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicReverbDecayHFRatio:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbHFDecayRatio;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicReverbDecayLFRatio:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbLFDecayRatio;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicReverbReflectionsLevel:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbReflectLevel;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicReverbReflectionsDelay:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbReflectDelay;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                // MicReverbReverbLevel maps to a type named for mic 1, while the other reverb
                // parameters map to types without a mic in the name.
                case MeltazoControlID.MicReverbReverbLevel:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbLevelMic1;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicReverbReverbDelay:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbReverbDelay;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicReverbSize:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbSize;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicReverbDiffusion:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbDiffusion;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicReverbAirAbsorptionHF:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbAirAbsorptionHF;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicReverbDecayTimeScale:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbDecayTimeScale;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicReverbDecayHFLimit:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbDecayHFLimit;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicReverbReflectionsLevelScale:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbReflectLevelScale;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicReverbReflectionsDelayScale:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbReflectDelayScale;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicReverbReverbLevelScale:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbReverbScale;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicReverbReverbDelayScale:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbReverbDelayScale;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicReverbHFCutOff:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbHFCutoff;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicReverbLFCutOff:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbLFCutoff;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicReverbDetuneRate:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbDetuneRate;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicReverbDetuneDepth:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbDetuneDepth;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicReverbEchoDepth:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbEchoDepth;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicReverbEchoRate:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbEchoRate;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicReverbDetuneRateScale:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbDetuneRateScale;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicReverbEchoRateScale:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbEchoRateScale;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicReverbReflectionsPanAzimuth:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbReflectPanAzimuth;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicReverbReflectionsPanDiverge:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbReflectPanDiverge;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicReverbReverbPanAzimuth:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbReverbPanAzimuth;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                case MeltazoControlID.MicReverbReverbPanDiverge:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_MicReverbReverbPanDivert;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_NotApplicable;
                    break;

                default:
                    paramType = etMiscellaneousSingleCommandParamType.ParamType_Unknown;
                    sourceID = etMiscellaneousSingleCommandSourceID.SourceID_Unknown;
                    break;
            }
        }

        /// <summary>
        /// Sends the whole command list to the current playback object. The list is passed by ref,
        /// so the callee may replace it. Returns false when no playback endpoint is selected.
        /// </summary>
        public bool SetMiscellaneousMultipleCommand(ref List<stMiscellaneousSingleCommand> miscellaneousCommandList)
        {
            if (CurrentPlaybackCtrl != null)
            {
                return CurrentPlaybackCtrl.SetMiscellaneousMultipleCommand(ref miscellaneousCommandList);
            }

            return false;
        }

        /// <summary>
        /// This profile write, and the profile detail, copy, swap and read methods below, go only
        /// to the current playback object and return false without one, with no internal-test
        /// fallback.
        /// </summary>
        public bool SaveProfileInfoToFirmware(ref stProfileInfo AProfileInfo)
        {
            if (CurrentPlaybackCtrl != null)
            {
                return CurrentPlaybackCtrl.SetProfileInfo(ref AProfileInfo);
            }

            return false;
        }

        /// <summary>
        /// The slot index is forwarded unchanged; this wrapper does no range check on it.
        /// </summary>
        public bool SaveProfileDetailToFirmware(uint ASlotIndex, ref List<stMiscellaneousSingleCommand> miscellaneousCommandList)
        {
            if (CurrentPlaybackCtrl != null)
            {
                return CurrentPlaybackCtrl.SaveProfileDetailToFirmware(ASlotIndex, ref miscellaneousCommandList);
            }

            return false;
        }

        /// <summary>
        /// Same as SaveProfileDetailToFirmware, with the genre bit mask forwarded unchanged.
        /// </summary>
        public bool SaveProfileDetailToFirmwareEx(uint ASlotIndex, uint AGenreBitwiseMask, ref List<stMiscellaneousSingleCommand> miscellaneousCommandList)
        {
            if (CurrentPlaybackCtrl != null)
            {
                return CurrentPlaybackCtrl.SaveProfileDetailToFirmwareEx(ASlotIndex, AGenreBitwiseMask, ref miscellaneousCommandList);
            }

            return false;
        }

        public bool CopyProfile(ref stCopyProfile AProfileInfo)
        {
            if (CurrentPlaybackCtrl != null)
            {
                return CurrentPlaybackCtrl.CopyProfile(ref AProfileInfo);
            }

            return false;
        }

        public bool SwapProfile(ref stSwapProfile AProfileInfo)
        {
            if (CurrentPlaybackCtrl != null)
            {
                return CurrentPlaybackCtrl.SwapProfile(ref AProfileInfo);
            }

            return false;
        }

        /// <summary>
        /// Fills the caller's list with the effects stored in one profile slot; with no playback
        /// endpoint the list is left as passed in.
        /// </summary>
        public bool GetProfileEffectList(MeltazoControlID AID, uint AProfileIndex, List<stEffectsParamDetail> AEffectParamList)
        {
            if (CurrentPlaybackCtrl != null)
            {
                return CurrentPlaybackCtrl.GetProfileEffectList(AID, AProfileIndex, AEffectParamList);
            }

            return false;
        }

        public bool GetProfileEffectListEx(MeltazoControlID AID, uint AProfileIndex, uint AGenreBitwiseMask, List<stEffectsParamDetail> AEffectParamList)
        {
            if (CurrentPlaybackCtrl != null)
            {
                return CurrentPlaybackCtrl.GetProfileEffectListEx(AID, AProfileIndex, AGenreBitwiseMask, AEffectParamList);
            }

            return false;
        }

        /// <summary>
        /// AActiveProfile is passed by ref and left unchanged when no playback endpoint is
        /// selected.
        /// </summary>
        public bool GetActiveProfile(MeltazoControlID AID, ref stActiveProfile AActiveProfile)
        {
            if (CurrentPlaybackCtrl != null)
            {
                return CurrentPlaybackCtrl.GetActiveProfile(AID, ref AActiveProfile);
            }

            return false;
        }

        /// <summary>
        /// Builds a request holding only the index and lets the playback object fill in szName. On
        /// success the char buffer becomes a string cut at the first null. If the name starts with
        /// a null, IndexOf returns 0, the cut is skipped and the whole buffer is kept.
        /// AStrProfileName is left unchanged on failure or without a playback endpoint.
        /// </summary>
        public bool GetProfileName(uint uIndex, ref String AStrProfileName)
        {
            bool result = false;

            stProfileName profileName = new stProfileName();
            profileName.dwIndex = uIndex;

            // An unmanaged copy of the request is made with AllocHGlobal and StructureToPtr and
            // freed with FreeHGlobal before returning. The device call itself receives the managed
            // struct by ref.
            IntPtr caProfileName = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(profileName));
            System.Runtime.InteropServices.Marshal.StructureToPtr(profileName, caProfileName, false);

            if (this.CurrentPlaybackCtrl != null)
            {
                result = this.CurrentPlaybackCtrl.GetProfileName(ref profileName);
            }
            else
            {
                result = false;
            }

            if (result)
            {
                // Manage the information
                AStrProfileName = new string(profileName.szName);
                // IndexOf returns -1 when the buffer has no null, and the cut is then skipped as
                // well, so the string keeps every character of the buffer.
                int index = AStrProfileName.IndexOf('\0');
                if (index > 0)
                {
                    AStrProfileName = AStrProfileName.Substring(0, index);
                }

                Util.PrintDebug("GetProfileName: " + AStrProfileName);
            }

            System.Runtime.InteropServices.Marshal.FreeHGlobal(caProfileName);
            return result;
        }

        /// <summary>
        /// Copies the name into a buffer of MaxGeneralProfileChars + 1 characters, with a
        /// terminating null right after the text: "Gaming" fills indexes 0 to 5 and the null goes
        /// at 6. The name must be non-null and at most MaxGeneralProfileChars characters long for
        /// the copy and terminator to fit.
        /// </summary>
        public bool SetProfileName(uint uIndex, String AStrProfileName)
        {
            bool result = false;

            stProfileName profileName = new stProfileName();
            profileName.dwIndex = uIndex;
            profileName.szName = new char[MeltazoControl.MaxGeneralProfileChars + 1];

            Array.Copy(AStrProfileName.ToCharArray(), profileName.szName, AStrProfileName.ToCharArray().Length);
            profileName.szName[AStrProfileName.ToCharArray().Length] = '\0';

            IntPtr caProfileName = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(profileName));
            System.Runtime.InteropServices.Marshal.StructureToPtr(profileName, caProfileName, false);

            // Exceptions from the device call are logged and leave result false. The copy into the
            // buffer above runs before this block and is not covered by it.
            try
            {
                if (this.CurrentPlaybackCtrl != null)
                {
                    result = this.CurrentPlaybackCtrl.SetProfileName(ref profileName);
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception exc)
            {
                Util.PrintDebug(exc.Message);
            }

            // Freed on every path that reaches here, including after a logged exception from the
            // device call.
            System.Runtime.InteropServices.Marshal.FreeHGlobal(caProfileName);
            return result;
        }

        /// <summary>
        /// The version structure is passed by ref and left unchanged when no playback endpoint is
        /// selected.
        /// </summary>
        public bool GetFirmwareVersionStringEx(ref stFirmwareVersionStringEx AFirmwareVersionStringEx)
        {
            if (this.CurrentPlaybackCtrl != null)
            {
                return this.CurrentPlaybackCtrl.GetFirmwareVersionStringEx(ref AFirmwareVersionStringEx);
            }

            return false;
        }

        #endregion

        #region Event
        /// <summary>
        /// Backing delegate for MeltazoCallback; OnSoundCoreObjectCallback invokes it directly.
        /// </summary>
        private MeltazoCallbackHandler ce;
        /// <summary>
        /// Custom accessors update the backing delegate with a lock-free compare-and-swap loop, so
        /// concurrent adds and removes do not overwrite each other.
        /// </summary>
        public event MeltazoCallbackHandler MeltazoCallback
        {
            // Reads the current delegate, builds a combined one and swaps it in with
            // CompareExchange only if the field still holds what was read. If another thread
            // changed the field in between, CompareExchange returns the newer value and the loop
            // retries from it.
            add
            {
                MeltazoCallbackHandler handler2;
                MeltazoCallbackHandler c = this.ce;

                do
                {
                    handler2 = c;
                    MeltazoCallbackHandler handler3 = (MeltazoCallbackHandler)Delegate.Combine(handler2, value);
                    c = System.Threading.Interlocked.CompareExchange<MeltazoCallbackHandler>(ref this.ce, handler3, handler2);
                }
                while (c != handler2);
            }
            // Same retry loop using Delegate.Remove. Removing a handler that is not subscribed
            // leaves the delegate unchanged, so the first exchange succeeds and nothing changes.
            remove
            {
                MeltazoCallbackHandler handler2;
                MeltazoCallbackHandler c = this.ce;
                do
                {
                    handler2 = c;
                    MeltazoCallbackHandler handler3 = (MeltazoCallbackHandler)Delegate.Remove(handler2, value);
                    c = System.Threading.Interlocked.CompareExchange<MeltazoCallbackHandler>(ref this.ce, handler3, handler2);
                }
                while (c != handler2);
            }
        }
        #endregion
    }
}

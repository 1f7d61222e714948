/*
 * Translates the application's microphone and line-in control IDs into the two-part address the
 * VellaZa layer uses, which is a feature ID plus a parameter ID inside that feature.
 * AssignParamIDMicLineIn covers the first microphone input together with device, system and
 * processing settings. AssignParamIDMicLineIn2 covers the smaller set of second-microphone
 * effects. Both write the result into the caller's _stParam through a ref argument instead of
 * returning it. When a control ID is not recognised, they mark the struct invalid and log the ID,
 * so the caller must check featureId before using the result.
 */
namespace Meltazo
{
    public partial class SoundCoreObject
    {
        /// <summary>
        /// Fills AParamID for one first-microphone or general microphone control. Only featureId
        /// and a single member of paramId are written; every other field of the caller's struct
        /// keeps the value it had on entry. Each case picks the feature first and then sets the
        /// paramId member whose enum type belongs to that feature, so the two always change as a
        /// pair. Any ID that this switch does not list, including every Mic2 control, falls through
        /// to the invalid default.
        /// </summary>
        private void AssignParamIDMicLineIn(ref VellaZa._stParam AParamID, MeltazoControlID AID)
        {
            // Cases are grouped by target feature, and within a group only the parameter enum
            // value changes, so adding a control means adding one case with both assignments.
            switch (AID)
            {
                // The master on/off switch is the one mic control that targets the effects
                // master-control feature instead of a VIP effect feature, using its VIPMasterOnOff
                // parameter.
                case MeltazoControlID.MicMasterOnOff:
                    AParamID.featureId = VellaZa._etFeature.eFeature_EfxMasterControl;
                    AParamID.paramId.paramIdEfxMasterControl = VellaZa._etParamEfxMasterControl.eParamEfxMasterControl_VIPMasterOnOff;
                    break;
                // The VoiceFX group keeps its enable flag, its preset operations and its tuning
                // values under one feature. They are told apart only by the _etParamVIP_VoiceFX
                // value written to paramIdVIP_VoiceFX.
                case MeltazoControlID.MicVoiceFXEnable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_VoiceFX;
                    AParamID.paramId.paramIdVIP_VoiceFX = VellaZa._etParamVIP_VoiceFX.eParamVIP_VoiceFX_Enable;
                    break;
                // The four preset operations (active, enumerate, save, remove) recur with
                // identical param names in the VoiceFX, EQ and reverb groups, each written under
                // that group's own feature ID.
                case MeltazoControlID.MicVoiceFXActivePreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_VoiceFX;
                    AParamID.paramId.paramIdVIP_VoiceFX = VellaZa._etParamVIP_VoiceFX.eParamVIP_VoiceFX_ActivePreset;
                    break;
                case MeltazoControlID.MicVoiceFXEnumPreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_VoiceFX;
                    AParamID.paramId.paramIdVIP_VoiceFX = VellaZa._etParamVIP_VoiceFX.eParamVIP_VoiceFX_EnumPreset;
                    break;
                case MeltazoControlID.MicVoiceFXSavePreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_VoiceFX;
                    AParamID.paramId.paramIdVIP_VoiceFX = VellaZa._etParamVIP_VoiceFX.eParamVIP_VoiceFX_SavePreset;
                    break;
                case MeltazoControlID.MicVoiceFXRemovePreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_VoiceFX;
                    AParamID.paramId.paramIdVIP_VoiceFX = VellaZa._etParamVIP_VoiceFX.eParamVIP_VoiceFX_RemovePreset;
                    break;
                // The control names and the parameter names do not always match here, so the
                // mapping must be read case by case. Pitch maps to PitchMod.
                case MeltazoControlID.MicVoiceFXPitch:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_VoiceFX;
                    AParamID.paramId.paramIdVIP_VoiceFX = VellaZa._etParamVIP_VoiceFX.eParamVIP_VoiceFX_PitchMod;
                    break;
                // MicVoiceFXFormats is routed to EnvelopeMod, not to any of the formant-frequency
                // parameters below.
                case MeltazoControlID.MicVoiceFXFormats:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_VoiceFX;
                    AParamID.paramId.paramIdVIP_VoiceFX = VellaZa._etParamVIP_VoiceFX.eParamVIP_VoiceFX_EnvelopeMod;
                    break;
                // The three formant controls line up one to one with FormantFreq1, FormantFreq2
                // and FormantFreq3, so F2 selects FormantFreq2. This differs from the EQ bands
                // further down, which shift by one.
                case MeltazoControlID.MicVoiceFXF1:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_VoiceFX;
                    AParamID.paramId.paramIdVIP_VoiceFX = VellaZa._etParamVIP_VoiceFX.eParamVIP_VoiceFX_FormantFreq1;
                    break;
                case MeltazoControlID.MicVoiceFXF2:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_VoiceFX;
                    AParamID.paramId.paramIdVIP_VoiceFX = VellaZa._etParamVIP_VoiceFX.eParamVIP_VoiceFX_FormantFreq2;
                    break;
                case MeltazoControlID.MicVoiceFXF3:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_VoiceFX;
                    AParamID.paramId.paramIdVIP_VoiceFX = VellaZa._etParamVIP_VoiceFX.eParamVIP_VoiceFX_FormantFreq3;
                    break;
                // Quiver, Modulation and Variability map to QuiverDepth, ContourDepth and
                // PitchVariability respectively. Modulation is the case whose target name differs.
                case MeltazoControlID.MicVoiceFXQuiver:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_VoiceFX;
                    AParamID.paramId.paramIdVIP_VoiceFX = VellaZa._etParamVIP_VoiceFX.eParamVIP_VoiceFX_QuiverDepth;
                    break;
                case MeltazoControlID.MicVoiceFXModulation:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_VoiceFX;
                    AParamID.paramId.paramIdVIP_VoiceFX = VellaZa._etParamVIP_VoiceFX.eParamVIP_VoiceFX_ContourDepth;
                    break;
                case MeltazoControlID.MicVoiceFXVariability:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_VoiceFX;
                    AParamID.paramId.paramIdVIP_VoiceFX = VellaZa._etParamVIP_VoiceFX.eParamVIP_VoiceFX_PitchVariability;
                    break;
                // The SmartVolume controls use the MicSmartVolume feature: Enable switches it, and
                // the Value control is written to the Strength parameter.
                case MeltazoControlID.MicSmrtVolEnable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_MicSmartVolume;
                    AParamID.paramId.paramIdVIP_MicSmartVolume = VellaZa._etParamVIP_MicSmartVolume.eParamVIP_MicSmartVolume_Enable;
                    break;
                case MeltazoControlID.MicSmrtVolValue:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_MicSmartVolume;
                    AParamID.paramId.paramIdVIP_MicSmartVolume = VellaZa._etParamVIP_MicSmartVolume.eParamVIP_MicSmartVolume_Strength;
                    break;
                // The EQ group follows the same layout as VoiceFX. An enable flag and the preset
                // operations sit under eFeature_Effects_VIP_MicEQ, followed by a preamp gain and
                // eight band levels.
                case MeltazoControlID.MicEQEnable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_MicEQ;
                    AParamID.paramId.paramIdVIP_MicEQ = VellaZa._etParamVIP_MicEQ.eParamVIP_MicEQ_Enable;
                    break;
                case MeltazoControlID.MicEQActivePreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_MicEQ;
                    AParamID.paramId.paramIdVIP_MicEQ = VellaZa._etParamVIP_MicEQ.eParamVIP_MicEQ_ActivePreset;
                    break;
                case MeltazoControlID.MicEQEnumPreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_MicEQ;
                    AParamID.paramId.paramIdVIP_MicEQ = VellaZa._etParamVIP_MicEQ.eParamVIP_MicEQ_EnumPreset;
                    break;
                case MeltazoControlID.MicEQSavePreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_MicEQ;
                    AParamID.paramId.paramIdVIP_MicEQ = VellaZa._etParamVIP_MicEQ.eParamVIP_MicEQ_SavePreset;
                    break;
                case MeltazoControlID.MicEQRemovePreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_MicEQ;
                    AParamID.paramId.paramIdVIP_MicEQ = VellaZa._etParamVIP_MicEQ.eParamVIP_MicEQ_RemovePreset;
                    break;
                // The preamp gain is a separate parameter from the band levels and is not counted
                // among the eight bands.
                case MeltazoControlID.MicEQPreampGain:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_MicEQ;
                    AParamID.paramId.paramIdVIP_MicEQ = VellaZa._etParamVIP_MicEQ.eParamVIP_MicEQ_PreampGain;
                    break;
                // Band controls are numbered from 1 but band parameters from 0, so each case
                // subtracts one. For example MicEQBand1 selects Band0_Level and MicEQBand8 selects
                // Band7_Level. Keep this offset when adding or reordering bands.
                case MeltazoControlID.MicEQBand1:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_MicEQ;
                    AParamID.paramId.paramIdVIP_MicEQ = VellaZa._etParamVIP_MicEQ.eParamVIP_MicEQ_Band0_Level;
                    break;
                case MeltazoControlID.MicEQBand2:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_MicEQ;
                    AParamID.paramId.paramIdVIP_MicEQ = VellaZa._etParamVIP_MicEQ.eParamVIP_MicEQ_Band1_Level;
                    break;
                case MeltazoControlID.MicEQBand3:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_MicEQ;
                    AParamID.paramId.paramIdVIP_MicEQ = VellaZa._etParamVIP_MicEQ.eParamVIP_MicEQ_Band2_Level;
                    break;
                case MeltazoControlID.MicEQBand4:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_MicEQ;
                    AParamID.paramId.paramIdVIP_MicEQ = VellaZa._etParamVIP_MicEQ.eParamVIP_MicEQ_Band3_Level;
                    break;
                case MeltazoControlID.MicEQBand5:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_MicEQ;
                    AParamID.paramId.paramIdVIP_MicEQ = VellaZa._etParamVIP_MicEQ.eParamVIP_MicEQ_Band4_Level;
                    break;
                case MeltazoControlID.MicEQBand6:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_MicEQ;
                    AParamID.paramId.paramIdVIP_MicEQ = VellaZa._etParamVIP_MicEQ.eParamVIP_MicEQ_Band5_Level;
                    break;
                case MeltazoControlID.MicEQBand7:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_MicEQ;
                    AParamID.paramId.paramIdVIP_MicEQ = VellaZa._etParamVIP_MicEQ.eParamVIP_MicEQ_Band6_Level;
                    break;
                case MeltazoControlID.MicEQBand8:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_MicEQ;
                    AParamID.paramId.paramIdVIP_MicEQ = VellaZa._etParamVIP_MicEQ.eParamVIP_MicEQ_Band7_Level;
                    break;
                // The level control for noise reduction is mapped to the StrengthV2 parameter,
                // alongside the feature's Enable flag.
                case MeltazoControlID.MicNoiseEnable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_NoiseReduction;
                    AParamID.paramId.paramIdVIP_NoiseReduction = VellaZa._etParamVIP_NoiseReduction.eParamVIP_NoiseReduction_Enable;
                    break;
                case MeltazoControlID.MicNoiseLevel:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_NoiseReduction;
                    AParamID.paramId.paramIdVIP_NoiseReduction = VellaZa._etParamVIP_NoiseReduction.eParamVIP_NoiseReduction_StrengthV2;
                    break;
                // Echo handling has only an enable control, which maps to the Enable parameter of
                // the AEC feature.
                case MeltazoControlID.MicEchoEnable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_AEC;
                    AParamID.paramId.paramIdVIP_AEC = VellaZa._etParamVIP_AEC.eParamVIP_AEC_Enable;
                    break;
                // The VoiceFcs pair targets the MicArray feature. The enable flag maps to Enable,
                // and the value control sets the WedgeAngle parameter.
                case MeltazoControlID.MicVoiceFcsEnable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_MicArray;
                    AParamID.paramId.paramIdVIP_MicArray = VellaZa._etParamVIP_MicArray.eParamVIP_MicArray_Enable;
                    break;
                case MeltazoControlID.MicVoiceFcsValue:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_MicArray;
                    AParamID.paramId.paramIdVIP_MicArray = VellaZa._etParamVIP_MicArray.eParamVIP_MicArray_WedgeAngle;
                    break;
                // The first microphone's reverb uses eFeature_Effects_MicReverb with the shared
                // _etParamReverb enum. It exposes enable plus the four preset operations, with no
                // tuning values.
                case MeltazoControlID.MicReverbEnable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_Enable;
                    break;
                case MeltazoControlID.MicReverbActivePreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_ActivePreset;
                    break;
                case MeltazoControlID.MicReverbEnumPreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_EnumPreset;
                    break;
                case MeltazoControlID.MicReverbSavePreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_SavePreset;
                    break;
                case MeltazoControlID.MicReverbRemovePreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_RemovePreset;
                    break;
                // Mute and boost are device-level controls under
                // eFeature_Device_MicrophoneControl. They use the paramIdDeviceMicrophoneControl
                // member instead of a VIP effect member.
                case MeltazoControlID.MicrophoneMasterMute:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Device_MicrophoneControl;
                    AParamID.paramId.paramIdDeviceMicrophoneControl = VellaZa._etParamDeviceMicrophoneControl.eParamDeviceMicrophoneControl_MasterMicMute;
                    break;
                case MeltazoControlID.MicrophoneBoost:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Device_MicrophoneControl;
                    AParamID.paramId.paramIdDeviceMicrophoneControl = VellaZa._etParamDeviceMicrophoneControl.eParamDeviceMicrophoneControl_MicBoost;
                    break;
                // The system microphone-config feature carries two enumeration parameters
                // (available sources and available types) and one type setting per microphone
                // input, Mic1Type and Mic2Type.
                case MeltazoControlID.MicrophoneConfigEnumSource:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_MicrophoneConfig;
                    AParamID.paramId.paramIdSystemMicrophoneConfig = VellaZa._etParamSystemMicrophoneConfig.eParamSystemMicrophoneConfig_EnumMicrophoneSource;
                    break;
                case MeltazoControlID.MicrophoneConfigEnumType:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_MicrophoneConfig;
                    AParamID.paramId.paramIdSystemMicrophoneConfig = VellaZa._etParamSystemMicrophoneConfig.eParamSystemMicrophoneConfig_EnumMicrophoneType;
                    break;
                case MeltazoControlID.MicrophoneConfigMic1Type:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_MicrophoneConfig;
                    AParamID.paramId.paramIdSystemMicrophoneConfig = VellaZa._etParamSystemMicrophoneConfig.eParamSystemMicrophoneConfig_Mic1Type;
                    break;
                case MeltazoControlID.MicrophoneConfigMic2Type:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_MicrophoneConfig;
                    AParamID.paramId.paramIdSystemMicrophoneConfig = VellaZa._etParamSystemMicrophoneConfig.eParamSystemMicrophoneConfig_Mic2Type;
                    break;
                // The per-input line/mic configuration goes through the device-specific
                // MeltazoDeviceControl feature, with one parameter for each input.
                case MeltazoControlID.MicLineMic1Config:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_MeltazoDeviceControl;
                    AParamID.paramId.paramIdMeltazoDeviceControl = VellaZa._etParamMeltazoDeviceControl.eParamMeltazoDeviceControl_LineMic1Config;
                    break;
                case MeltazoControlID.MicLineMic2Config:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_MeltazoDeviceControl;
                    AParamID.paramId.paramIdMeltazoDeviceControl = VellaZa._etParamMeltazoDeviceControl.eParamMeltazoDeviceControl_LineMic2Config;
                    break;
                // VIP source selection goes through the processing-control feature. One parameter
                // enumerates the possible sources and the other selects one of them.
                case MeltazoControlID.MicEnumVIPSource:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_ProcessingControl;
                    AParamID.paramId.paramIdProcessingControl = VellaZa._etParamProcessingControl.eParamProcessingControl_EnumVIPSource;
                    break;
                case MeltazoControlID.MicVIPSourceSelect:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_ProcessingControl;
                    AParamID.paramId.paramIdProcessingControl = VellaZa._etParamProcessingControl.eParamProcessingControl_VIPSourceSelect;
                    break;

                // An unmatched ID still leaves AParamID in a defined state: featureId becomes
                // eFeature_Invalid and the generic paramIdInvalid member becomes eParamInvalid.
                // Without this, the caller would see whatever stale values were already in the
                // struct.
                default:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Invalid;
                    AParamID.paramId.paramIdInvalid = VellaZa._etParam.eParamInvalid;
                    // The log shows the enum's ToString form, which is the member name for a
                    // defined value and the bare number for an undefined one. No exception is
                    // thrown, so callers detect the miss only through featureId.
                    Util.PrintDebug("Meltazo Control ID Not Found - " + AID.ToString());
                    break;

            }
        }

        /// <summary>
        /// Fills AParamID for second-microphone controls using the same write-two-fields pattern as
        /// AssignParamIDMicLineIn. Only VoiceFX preset and enable, SmartVolume, EQ and reverb
        /// enable are covered. Any other Mic2 control, and every first-microphone control, falls to
        /// the invalid default.
        /// </summary>
        private void AssignParamIDMicLineIn2(ref VellaZa._stParam AParamID, MeltazoControlID AID)
        {
            // Every case pairs a Mic2-specific feature ID with the same parameter enum the first
            // microphone uses. The feature ID alone is what directs the value to the second input.
            switch (AID)
            {
                // Mic2 VoiceFX exposes only enable and the four preset operations. Its parameter
                // values come from _etParamVIP_VoiceFX under eFeature_Effects_VIP_Mic2VoiceFX.
                case MeltazoControlID.Mic2VoiceFXEnable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_Mic2VoiceFX;
                    AParamID.paramId.paramIdVIP_VoiceFX = VellaZa._etParamVIP_VoiceFX.eParamVIP_VoiceFX_Enable;
                    break;
                case MeltazoControlID.Mic2VoiceFXActivePreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_Mic2VoiceFX;
                    AParamID.paramId.paramIdVIP_VoiceFX = VellaZa._etParamVIP_VoiceFX.eParamVIP_VoiceFX_ActivePreset;
                    break;
                case MeltazoControlID.Mic2VoiceFXEnumPreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_Mic2VoiceFX;
                    AParamID.paramId.paramIdVIP_VoiceFX = VellaZa._etParamVIP_VoiceFX.eParamVIP_VoiceFX_EnumPreset;
                    break;
                case MeltazoControlID.Mic2VoiceFXSavePreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_Mic2VoiceFX;
                    AParamID.paramId.paramIdVIP_VoiceFX = VellaZa._etParamVIP_VoiceFX.eParamVIP_VoiceFX_SavePreset;
                    break;
                case MeltazoControlID.Mic2VoiceFXRemovePreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_Mic2VoiceFX;
                    AParamID.paramId.paramIdVIP_VoiceFX = VellaZa._etParamVIP_VoiceFX.eParamVIP_VoiceFX_RemovePreset;
                    break;
                // Mic2 SmartVolume reuses the _etParamVIP_MicSmartVolume Enable and Strength
                // values and writes them to paramIdVIP_MicSmartVolume, with the Mic2SmartVolume
                // feature as the only difference from the first microphone.
                case MeltazoControlID.Mic2SmrtVolEnable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_Mic2SmartVolume;
                    AParamID.paramId.paramIdVIP_MicSmartVolume = VellaZa._etParamVIP_MicSmartVolume.eParamVIP_MicSmartVolume_Enable;
                    break;
                case MeltazoControlID.Mic2SmrtVolValue:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_Mic2SmartVolume;
                    AParamID.paramId.paramIdVIP_MicSmartVolume = VellaZa._etParamVIP_MicSmartVolume.eParamVIP_MicSmartVolume_Strength;
                    break;
                // Mic2 EQ repeats the first microphone's EQ layout, with enable, presets, preamp
                // gain and eight bands, under eFeature_Effects_VIP_Mic2EQ and the shared
                // _etParamVIP_MicEQ values.
                case MeltazoControlID.Mic2EQEnable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_Mic2EQ;
                    AParamID.paramId.paramIdVIP_MicEQ = VellaZa._etParamVIP_MicEQ.eParamVIP_MicEQ_Enable;
                    break;
                case MeltazoControlID.Mic2EQActivePreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_Mic2EQ;
                    AParamID.paramId.paramIdVIP_MicEQ = VellaZa._etParamVIP_MicEQ.eParamVIP_MicEQ_ActivePreset;
                    break;
                case MeltazoControlID.Mic2EQEnumPreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_Mic2EQ;
                    AParamID.paramId.paramIdVIP_MicEQ = VellaZa._etParamVIP_MicEQ.eParamVIP_MicEQ_EnumPreset;
                    break;
                case MeltazoControlID.Mic2EQSavePreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_Mic2EQ;
                    AParamID.paramId.paramIdVIP_MicEQ = VellaZa._etParamVIP_MicEQ.eParamVIP_MicEQ_SavePreset;
                    break;
                case MeltazoControlID.Mic2EQRemovePreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_Mic2EQ;
                    AParamID.paramId.paramIdVIP_MicEQ = VellaZa._etParamVIP_MicEQ.eParamVIP_MicEQ_RemovePreset;
                    break;
                case MeltazoControlID.Mic2EQPreampGain:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_Mic2EQ;
                    AParamID.paramId.paramIdVIP_MicEQ = VellaZa._etParamVIP_MicEQ.eParamVIP_MicEQ_PreampGain;
                    break;
                // The same one-step index shift applies here: Mic2EQBand1 selects Band0_Level and
                // Mic2EQBand8 selects Band7_Level.
                case MeltazoControlID.Mic2EQBand1:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_Mic2EQ;
                    AParamID.paramId.paramIdVIP_MicEQ = VellaZa._etParamVIP_MicEQ.eParamVIP_MicEQ_Band0_Level;
                    break;
                case MeltazoControlID.Mic2EQBand2:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_Mic2EQ;
                    AParamID.paramId.paramIdVIP_MicEQ = VellaZa._etParamVIP_MicEQ.eParamVIP_MicEQ_Band1_Level;
                    break;
                case MeltazoControlID.Mic2EQBand3:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_Mic2EQ;
                    AParamID.paramId.paramIdVIP_MicEQ = VellaZa._etParamVIP_MicEQ.eParamVIP_MicEQ_Band2_Level;
                    break;
                case MeltazoControlID.Mic2EQBand4:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_Mic2EQ;
                    AParamID.paramId.paramIdVIP_MicEQ = VellaZa._etParamVIP_MicEQ.eParamVIP_MicEQ_Band3_Level;
                    break;
                case MeltazoControlID.Mic2EQBand5:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_Mic2EQ;
                    AParamID.paramId.paramIdVIP_MicEQ = VellaZa._etParamVIP_MicEQ.eParamVIP_MicEQ_Band4_Level;
                    break;
                case MeltazoControlID.Mic2EQBand6:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_Mic2EQ;
                    AParamID.paramId.paramIdVIP_MicEQ = VellaZa._etParamVIP_MicEQ.eParamVIP_MicEQ_Band5_Level;
                    break;
                case MeltazoControlID.Mic2EQBand7:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_Mic2EQ;
                    AParamID.paramId.paramIdVIP_MicEQ = VellaZa._etParamVIP_MicEQ.eParamVIP_MicEQ_Band6_Level;
                    break;
                case MeltazoControlID.Mic2EQBand8:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_VIP_Mic2EQ;
                    AParamID.paramId.paramIdVIP_MicEQ = VellaZa._etParamVIP_MicEQ.eParamVIP_MicEQ_Band7_Level;
                    break;
                // Mic2 reverb exposes only its enable flag, unlike the first microphone's reverb,
                // which also has preset operations.
                case MeltazoControlID.Mic2ReverbEnable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_Mic2Reverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_Enable;
                    break;

                // This default matches the one in AssignParamIDMicLineIn: featureId becomes
                // eFeature_Invalid, paramIdInvalid becomes eParamInvalid, and the ID is logged.
                default:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Invalid;
                    AParamID.paramId.paramIdInvalid = VellaZa._etParam.eParamInvalid;
                    // The message text is the same as in the first method, so the log line alone
                    // does not show which of the two mapping methods rejected the ID.
                    Util.PrintDebug("Meltazo Control ID Not Found - " + AID.ToString());
                    break;

            }
        }
    }
}

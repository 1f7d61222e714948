/*
 * Turns application-level settings into the parameter identifiers and data blocks the device layer
 * expects. The two save methods copy a list of commands into one unmanaged block. They then wrap
 * that block's pointer, count and slot (plus a genre mask in the Ex form) in a details struct,
 * marshal that struct into a second block, and pass it to SetParamValueEx under the
 * effects-profile feature. Both blocks are freed after the call. NewParamID picks a mapping helper
 * from the hundreds part of a control ID, and that helper fills in the feature and parameter pair.
 * Every path reads the shared CurrentContext, and the save methods do nothing until bIsInitialized
 * is set.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;

namespace Meltazo {
    public partial class SoundCoreObject {

        /// <summary>
        /// Writes the commands in the list into profile slot ASlotIndex. Returns false when the
        /// object is not initialized or the list is empty; otherwise it returns whatever
        /// SetParamValueEx reports. The list is passed by ref but is only read.
        /// </summary>
        public bool SaveProfileDetailToFirmware(uint ASlotIndex, ref List<stMiscellaneousSingleCommand> miscellaneousCommandList) {
            if (!bIsInitialized) {
                return false;
            }

            // Stays false when the list is empty, so an empty list returns false without
            // contacting the device.
            bool res = false;

            int lCount = miscellaneousCommandList.Count;

            // Only a non-empty list is sent. This also means the size passed to AllocHGlobal is
            // never zero.
            if (lCount > 0) {
                // Copies only paramType, paramSrcID and flValue from each list entry into a fresh
                // struct. Any other field of stMiscellaneousSingleCommand keeps its default value
                // in what is sent.
                stMiscellaneousSingleCommand[] lMSCArray = new stMiscellaneousSingleCommand[lCount];

                for (int i = 0; i < lCount; i++) {
                    lMSCArray[i] = new stMiscellaneousSingleCommand();
                    lMSCArray[i].paramType = miscellaneousCommandList[i].paramType;
                    lMSCArray[i].paramSrcID = miscellaneousCommandList[i].paramSrcID;
                    lMSCArray[i].flValue = miscellaneousCommandList[i].flValue;
                }

                // The details struct carries a pointer to the command block, not the commands
                // themselves. That block must therefore stay allocated until SetParamValueEx has
                // returned.
                stVT1728I2CPassthroughProfileDetails lFullDetails = new stVT1728I2CPassthroughProfileDetails();

                // Fill up with the commands
                lFullDetails.dwIndex = ASlotIndex;
                lFullDetails.dwCount = (uint)lCount;
                // One contiguous unmanaged buffer sized for lCount marshaled commands laid end to
                // end. For example, three commands reserve three element-sized slots.
                lFullDetails.ptMiscellaneousSingleCommandArray = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(stMiscellaneousSingleCommand)) * lCount); 

                // A separate cursor walks the buffer so that the base pointer stored in the struct
                // stays intact for the native side and for the later FreeHGlobal.
                IntPtr lPtTemp = lFullDetails.ptMiscellaneousSingleCommandArray;
                for (int i = 0; i < lCount; i++) {
                    // fDeleteOld is false because the destination is freshly allocated memory that
                    // holds no earlier structure to release.
                    Marshal.StructureToPtr(lMSCArray[i], lPtTemp, false);
                    // Moves the cursor by one marshaled element, going through long to do the
                    // pointer arithmetic. Element i therefore lands at base + i × size; the third
                    // command, for instance, starts at base + 2 × size.
                    lPtTemp = (IntPtr)((long)(lPtTemp) + System.Runtime.InteropServices.Marshal.SizeOf(lMSCArray[i]));
                }

                // Built inline instead of through NewParamID, so this feature and parameter pair
                // is fixed. It targets the effects-profile detail parameter in the current
                // context.
                VellaZa._stParam paramID = new VellaZa._stParam();
                paramID.contextId = this.CurrentContext;
                paramID.featureId = VellaZa._etFeature.eFeature_EffectsProfile;
                paramID.paramId.paramIdEffectsProfile = VellaZa._etParamEffectsProfile.eParamEffectsProfile_EffectsDetail;

                // A second unmanaged block holds the marshaled details struct. paramSize tells the
                // receiver how many bytes to read from paramData.
                VellaZa._PARAM_DATA paramData = new VellaZa._PARAM_DATA();
                paramData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(lFullDetails));
                Marshal.StructureToPtr(lFullDetails, paramData.paramData, false);
                paramData.paramSize = (uint)Marshal.SizeOf(lFullDetails);

                // The pointer inside the details struct still refers to the command block, which
                // is still allocated at this point.
                res = SetParamValueEx(paramID, ref paramData);

                // Freed whatever the result of the call. The outer block goes first and then the
                // command block it points to, so no live block is left referring to freed memory.
                Marshal.FreeHGlobal(paramData.paramData);

                if (lFullDetails.ptMiscellaneousSingleCommandArray != IntPtr.Zero) {
                    Marshal.FreeHGlobal(lFullDetails.ptMiscellaneousSingleCommandArray);
                }
            }

            // false when the list was empty, otherwise the device call's result.
            return res;
        }

        /// <summary>
        /// Works the same way as SaveProfileDetailToFirmware, but uses the Ex details struct, which
        /// adds dwGenreBitwiseMask, and the EffectsDetailEx parameter. The same rules apply: it
        /// returns false when not initialized or when the list is empty, and both unmanaged blocks
        /// are freed after the call.
        /// </summary>
        public bool SaveProfileDetailToFirmwareEx(uint ASlotIndex, uint dwGenreBitwiseMask, ref List<stMiscellaneousSingleCommand> miscellaneousCommandList) {
            if (!bIsInitialized) {
                return false;
            }

            bool res = false;

            int lCount = miscellaneousCommandList.Count;

            if (lCount > 0) {
                stMiscellaneousSingleCommand[] lMSCArray = new stMiscellaneousSingleCommand[lCount];

                // Copies the same three fields per command as the non-Ex method.
                for (int i = 0; i < lCount; i++) {
                    lMSCArray[i] = new stMiscellaneousSingleCommand();
                    lMSCArray[i].paramType = miscellaneousCommandList[i].paramType;
                    lMSCArray[i].paramSrcID = miscellaneousCommandList[i].paramSrcID;
                    lMSCArray[i].flValue = miscellaneousCommandList[i].flValue;
                }

                stVT1728I2CPassthroughProfileDetailsEx lFullDetails = new stVT1728I2CPassthroughProfileDetailsEx();

                // Fill up with the commands
                lFullDetails.dwIndex = ASlotIndex;
                lFullDetails.dwCount = (uint)lCount;
                // The mask is passed through unchanged; this method does not check or interpret
                // it.
                lFullDetails.dwGenreBitwiseMask = dwGenreBitwiseMask;
                // Sized for lCount commands back to back, exactly as in the non-Ex method.
                lFullDetails.ptMiscellaneousSingleCommandArray = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(stMiscellaneousSingleCommand)) * lCount); 

                IntPtr lPtTemp = lFullDetails.ptMiscellaneousSingleCommandArray;
                for (int i = 0; i < lCount; i++) {
                    Marshal.StructureToPtr(lMSCArray[i], lPtTemp, false);
                    // Same stride walk, placing element i at base + i × marshaled size.
                    lPtTemp = (IntPtr)((long)(lPtTemp) + System.Runtime.InteropServices.Marshal.SizeOf(lMSCArray[i]));
                }

                VellaZa._stParam paramID = new VellaZa._stParam();
                paramID.contextId = this.CurrentContext;
                paramID.featureId = VellaZa._etFeature.eFeature_EffectsProfile;
                // The Ex parameter id goes with the Ex struct layout. The receiver gets paramSize
                // bytes of the Ex struct under this id, so changing one without the other changes
                // what it reads.
                paramID.paramId.paramIdEffectsProfile = VellaZa._etParamEffectsProfile.eParamEffectsProfile_EffectsDetailEx;

                VellaZa._PARAM_DATA paramData = new VellaZa._PARAM_DATA();
                // Sized from the Ex struct, which includes the genre-mask field.
                paramData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(lFullDetails));
                Marshal.StructureToPtr(lFullDetails, paramData.paramData, false);
                paramData.paramSize = (uint)Marshal.SizeOf(lFullDetails);

                // The command block is still allocated here because it is freed only after this
                // call returns.
                res = SetParamValueEx(paramID, ref paramData);

                // Released after the call whether it succeeded or failed.
                Marshal.FreeHGlobal(paramData.paramData);

                if (lFullDetails.ptMiscellaneousSingleCommandArray != IntPtr.Zero) {
                    Marshal.FreeHGlobal(lFullDetails.ptMiscellaneousSingleCommandArray);
                }
            }

            return res;
        }

        /// <summary>
        /// Builds the feature and parameter pair for a control ID in the current context. The
        /// dispatch key is the integer quotient of the ID's numeric value by 100. An ID whose group
        /// has no helper, or which its helper does not list, gets the invalid pair and a debug
        /// message.
        /// </summary>
        private VellaZa._stParam NewParamID(MeltazoControlID AID) {

            VellaZa._stParam paramID = new VellaZa._stParam();
            paramID.contextId = this.CurrentContext;

            // Integer division drops the last two digits. For example, a value of 205 gives 2 and
            // goes to the speaker/headphone mapper. Values from 10100 to 10199 give 101 and go to
            // the mic/line-in mapper, so groups 101 to 103 sit in a separate numeric range.
            int lCMajor = (int)AID / 100;
            switch (lCMajor) {
                case 1: AssignParamIDTHXTruStudio(ref paramID, AID); break;
                case 2: AssignParamIDSpkHP(ref paramID, AID); break;
                case 3: AssignParamIDSpkCalibrator(ref paramID, AID); break;
                case 4: AssignParamIDMixer(ref paramID, AID); break;
                case 101: AssignParamIDMicLineIn(ref paramID, AID); break;
                case 102: AssignParamIDMicLineIn2(ref paramID, AID); break;
                case 103: AssignParamIDMicReverb(ref paramID, AID); break;
                case 5: AssignParamIDEqualizer(ref paramID, AID); break;
                case 6: AssignParamIDKaraoke(ref paramID, AID); break;
                case 7: AssignParamIDCinematic(ref paramID, AID); break;
                case 8: AssignParamIDJackSetup(ref paramID, AID); break;
                case 9: AssignParamIDAdvance(ref paramID, AID); break;
                case 11: AssignParamIDEAXReverb(ref paramID, AID); break;
                case 12: AssignParamIDScoutMode(ref paramID, AID); break;
                case 13: AssignParamIDHWProfile(ref paramID, AID); break;
                case 14: AssignParamIDDeviceControlPermission(ref paramID, AID); break;
                case 15: AssignParamIDXena2Control(ref paramID, AID); break;
                case 16: AssignParamIDBattery(ref paramID, AID); break;
                case 17: AssignParamIDDeviceFeature(ref paramID, AID); break;
                case 18: AssignParamIDCustomEQ(ref paramID, AID); break;
                // Any group number not listed, such as 10 or 19, ends here. Both featureId and
                // paramId are set to their invalid values so callers can recognise a failed
                // lookup.
                default:
                    paramID.featureId = VellaZa._etFeature.eFeature_Invalid;
                    paramID.paramId.paramIdInvalid = VellaZa._etParam.eParamInvalid;

                    // Logs the ID that matched no group. The caller still gets the invalid pair
                    // back.
                    Util.PrintDebug("Meltazo Control ID Not Found - " + AID);
                    break;
            }

            return paramID;
        }

        /// <summary>
        /// Maps group-1 IDs. Several IDs share one feature and differ only in the parameter; for
        /// example, THXSurroundEnable, THXSurroundValue and THXSurroundMode all use the CMSS3D
        /// feature. The feature is always written together with the union member that matches it.
        /// </summary>
        private void AssignParamIDTHXTruStudio(ref VellaZa._stParam AParamID, MeltazoControlID AID) {
            switch (AID) {
                case MeltazoControlID.THXMasterOnOff:
                    AParamID.featureId = VellaZa._etFeature.eFeature_EfxMasterControl;
                    AParamID.paramId.paramIdEfxMasterControl = VellaZa._etParamEfxMasterControl.eParamEfxMasterControl_THXMasterOnOff;
                    break;
                // The enable, level and mode IDs for one effect share a feature. Only the union
                // member that matches that feature is assigned.
                case MeltazoControlID.THXSurroundEnable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_CMSS3D;
                    AParamID.paramId.paramIdCMSS3D = VellaZa._etParamCMSS3D.eParamCMSS3D_Enable;
                    break;
                case MeltazoControlID.THXSurroundValue:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_CMSS3D;
                    AParamID.paramId.paramIdCMSS3D = VellaZa._etParamCMSS3D.eParamCMSS3D_Immersionlevel;
                    break;
                case MeltazoControlID.THXSurroundMode:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_CMSS3D;
                    AParamID.paramId.paramIdCMSS3D = VellaZa._etParamCMSS3D.eParamCMSS3D_ImmersionMode;
                    break;
                case MeltazoControlID.THXSimpleSurroundEnable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SimpleSurround;
                    AParamID.paramId.paramIdSimpleSurround = VellaZa._etParamSimpleSurround.eParamSimpleSurround_Enable;
                    break;
                case MeltazoControlID.THXSimpleSurroundValue:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SimpleSurround;
                    AParamID.paramId.paramIdSimpleSurround = VellaZa._etParamSimpleSurround.eParamSimpleSurround_Level;
                    break;
                // The active surround type lives under its own SurroundType feature, separate from
                // the CMSS3D parameters above.
                case MeltazoControlID.THXSurroundActiveType:
                    AParamID.featureId = VellaZa._etFeature.eFeature_SurroundType;
                    AParamID.paramId.paramIdSurroundType = VellaZa._etParamSurroundType.eParamSurroundType_Active;
                    break;
                case MeltazoControlID.THXCrystalEnable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_Crystalizer;
                    AParamID.paramId.paramIdCrystalizer = VellaZa._etParamCrystalizer.eParamCrystalizer_Enable;
                    break;
                case MeltazoControlID.THXCrystalValue:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_Crystalizer;
                    AParamID.paramId.paramIdCrystalizer = VellaZa._etParamCrystalizer.eParamCrystalizer_Level;
                    break;
                case MeltazoControlID.THXBassEnable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_XBass;
                    AParamID.paramId.paramIdXBass = VellaZa._etParamXBass.eParamXBass_Enable;
                    break;
                case MeltazoControlID.THXBassValue:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_XBass;
                    AParamID.paramId.paramIdXBass = VellaZa._etParamXBass.eParamXBass_Strength;
                    break;
                // The bass-frequency ID is a third parameter of the XBass feature, beside the
                // enable and strength parameters.
                case MeltazoControlID.THXBassFreqValue:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_XBass;
                    AParamID.paramId.paramIdXBass = VellaZa._etParamXBass.eParamXBass_Freq_Hz;
                    break;
                case MeltazoControlID.THXDlgPlusEnable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_DialogPlus;
                    AParamID.paramId.paramIdDialogPlus = VellaZa._etParamDialogPlus.eParamDialogPlus_Enable;
                    break;
                case MeltazoControlID.THXDlgPlusValue:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_DialogPlus;
                    AParamID.paramId.paramIdDialogPlus = VellaZa._etParamDialogPlus.eParamDialogPlus_Strength;
                    break;
                case MeltazoControlID.THXDlgPlusMode:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_DialogPlus;
                    AParamID.paramId.paramIdDialogPlus = VellaZa._etParamDialogPlus.eParamDialogPlus_Mode;
                    break;
                // Four smart-volume IDs share this one feature and differ only in the parameter
                // selected.
                case MeltazoControlID.THXSmrtVolEnable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SmartVolume;
                    AParamID.paramId.paramIdSmartVolume = VellaZa._etParamSmartVolume.eParamSmartVolume_Enable;
                    break;
                case MeltazoControlID.THXSmrtVolValue:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SmartVolume;
                    AParamID.paramId.paramIdSmartVolume = VellaZa._etParamSmartVolume.eParamSmartVolume_Strength;
                    break;
                case MeltazoControlID.THXSmrtVolMode:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SmartVolume;
                    AParamID.paramId.paramIdSmartVolume = VellaZa._etParamSmartVolume.eParamSmartVolume_Mode;
                    break;
                case MeltazoControlID.THXSmrtVolPlusMode:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SmartVolume;
                    AParamID.paramId.paramIdSmartVolume = VellaZa._etParamSmartVolume.eParamSmartVolume_PlusMode;
                    break;
                // Unlike the other IDs here, THXSpeakerEQ maps to the speaker-enhancement feature,
                // namely its EQ-enable parameter.
                case MeltazoControlID.THXSpeakerEQ:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerEnhancement;
                    AParamID.paramId.paramIdSpeakerEnhancement = VellaZa._etParamSpeakerEnhancement.eParamSpeakerEnhancement_EQEnable;
                    break;
                // Reached by an ID whose value falls in this group's range but is not listed
                // above. It gets the same invalid pair and log message as an unknown group in
                // NewParamID.
                default:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Invalid;
                    AParamID.paramId.paramIdInvalid = VellaZa._etParam.eParamInvalid;

                    Util.PrintDebug("Meltazo Control ID Not Found - " + AID);
                    break;
            }
        }

        /// <summary>
        /// Maps group-2 IDs across four features. These are bass management, processing control
        /// (speaker config, direct modes, SPDIF pass-through, amplifier, HRTF and speaker-model
        /// settings), device control (multiplex outputs and headphone load) and speaker enhancement
        /// (presets).
        /// </summary>
        private void AssignParamIDSpkHP(ref VellaZa._stParam AParamID, MeltazoControlID AID) {
            switch (AID) {
                case MeltazoControlID.SpkSwfMgtEnable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_BassManagement;
                    AParamID.paramId.paramIdBassManagement = VellaZa._etParamBassManagement.eParamBassManagement_Enable;
                    break;
                case MeltazoControlID.SpkSwfMgtFreqValue:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_BassManagement;
                    AParamID.paramId.paramIdBassManagement = VellaZa._etParamBassManagement.eParamBassManagement_CrossOverFreq_Hz;
                    break;
                case MeltazoControlID.SpkSwfBoostEnable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_BassManagement;
                    AParamID.paramId.paramIdBassManagement = VellaZa._etParamBassManagement.eParamBassManagement_SubwooferBoost;
                    break;
                // The speaker-configuration IDs from here on all share the processing-control
                // feature and differ only in the parameter.
                case MeltazoControlID.SpkConfig:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_ProcessingControl;
                    AParamID.paramId.paramIdProcessingControl = VellaZa._etParamProcessingControl.eParamProcessingControl_SpeakerConfig;
                    break;
                case MeltazoControlID.SpkPhysicalSpkConfig:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_ProcessingControl;
                    AParamID.paramId.paramIdProcessingControl = VellaZa._etParamProcessingControl.eParamProcessingControl_PhysicalSpeakerConfig;
                    break;
                case MeltazoControlID.SpkSizeSpkConfig:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_ProcessingControl;
                    AParamID.paramId.paramIdProcessingControl = VellaZa._etParamProcessingControl.eParamProcessingControl_SizeSpeakerConfig;
                    break;
                case MeltazoControlID.SpkEnumSpkConfig:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_ProcessingControl;
                    AParamID.paramId.paramIdProcessingControl = VellaZa._etParamProcessingControl.eParamProcessingControl_EnumSpeakerConfig;
                    break;
                // Multiplex-output and headphone-load IDs use the device-control feature rather
                // than processing control.
                case MeltazoControlID.SpkEnumMultiplexOutputs:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_MeltazoDeviceControl;
                    AParamID.paramId.paramIdMeltazoDeviceControl = VellaZa._etParamMeltazoDeviceControl.eParamMeltazoDeviceControl_EnumMultiplexOutputs;
                    break;
                case MeltazoControlID.SpkMultiplexOutput:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_MeltazoDeviceControl;
                    AParamID.paramId.paramIdMeltazoDeviceControl = VellaZa._etParamMeltazoDeviceControl.eParamMeltazoDeviceControl_MultiplexOutput;
                    break;
                case MeltazoControlID.SpkHpLoadSettings:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_MeltazoDeviceControl;
                    AParamID.paramId.paramIdMeltazoDeviceControl = VellaZa._etParamMeltazoDeviceControl.eParamMeltazoDeviceControl_HeadphoneLoadSelect;
                    break;
                case MeltazoControlID.SpkRetainHpLoadSettings:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_MeltazoDeviceControl;
                    AParamID.paramId.paramIdMeltazoDeviceControl = VellaZa._etParamMeltazoDeviceControl.eParamMeltazoDeviceControl_RetainHeadphoneLoadSetting;
                    break;
                // Maps to the V2 preset enumeration. SpkEnumSpkEnhancementPreset, just below, maps
                // to the original enumeration, so the two IDs read different parameters.
                case MeltazoControlID.SpkEnumSpeakerEQ:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerEnhancement;
                    AParamID.paramId.paramIdSpeakerEnhancement = VellaZa._etParamSpeakerEnhancement.eParamSpeakerEnhancement_EnumPresetV2;
                    break;
                case MeltazoControlID.SpkEnumSpkEnhancementPreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerEnhancement;
                    AParamID.paramId.paramIdSpeakerEnhancement = VellaZa._etParamSpeakerEnhancement.eParamSpeakerEnhancement_EnumPreset;
                    break;
                // SpkEnhancementPreset and SpkEQ, just below, resolve to the identical pair, so
                // both IDs address the same device parameter.
                case MeltazoControlID.SpkEnhancementPreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerEnhancement;
                    AParamID.paramId.paramIdSpeakerEnhancement = VellaZa._etParamSpeakerEnhancement.eParamSpeakerEnhancement_Preset;
                    break;
                case MeltazoControlID.SpkEQ:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerEnhancement;
                    AParamID.paramId.paramIdSpeakerEnhancement = VellaZa._etParamSpeakerEnhancement.eParamSpeakerEnhancement_Preset;
                    break;
                case MeltazoControlID.SpkDirectMode:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_ProcessingControl;
                    AParamID.paramId.paramIdProcessingControl = VellaZa._etParamProcessingControl.eParamProcessingControl_DirectMode;
                    break;
                case MeltazoControlID.SpkStereoDirectMode:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_ProcessingControl;
                    AParamID.paramId.paramIdProcessingControl = VellaZa._etParamProcessingControl.eParamProcessingControl_StereoDirectMode;
                    break;
                case MeltazoControlID.SpkSPDIFInPassThrough:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_ProcessingControl;
                    AParamID.paramId.paramIdProcessingControl = VellaZa._etParamProcessingControl.eParamProcessingControl_SPDIFInPassThrough;
                    break;
                case MeltazoControlID.SpkSPDIFOutPassThrough:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_ProcessingControl;
                    AParamID.paramId.paramIdProcessingControl = VellaZa._etParamProcessingControl.eParamProcessingControl_SPDIFOutPassThrough;
                    break;
                case MeltazoControlID.SpkHighPowerAmplifier:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_ProcessingControl;
                    AParamID.paramId.paramIdProcessingControl = VellaZa._etParamProcessingControl.eParamProcessingControl_HighPowerAmplifier;
                    break;
                case MeltazoControlID.SpkHRTFMode:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_ProcessingControl;
                    AParamID.paramId.paramIdProcessingControl = VellaZa._etParamProcessingControl.eParamProcessingControl_SpeakersHRTFMode;
                    break;
                // The speaker-model IDs that follow come in current-value and enumeration pairs,
                // all under processing control.
                case MeltazoControlID.SpkCurrentSpeakerModel:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_ProcessingControl;
                    AParamID.paramId.paramIdProcessingControl = VellaZa._etParamProcessingControl.eParamProcessingControl_SpeakersModel;
                    break;
                case MeltazoControlID.SpkEnumSpeakerModelInfo:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_ProcessingControl;
                    AParamID.paramId.paramIdProcessingControl = VellaZa._etParamProcessingControl.eParamProcessingControl_EnumSpeakersModel;
                    break;
                case MeltazoControlID.SpkSpeakerModelInfo:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_ProcessingControl;
                    AParamID.paramId.paramIdProcessingControl = VellaZa._etParamProcessingControl.eParamProcessingControl_SpeakersModelInfo;
                    break;
                case MeltazoControlID.SpkCurrentSpeakerModelSpeakerPreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_ProcessingControl;
                    AParamID.paramId.paramIdProcessingControl = VellaZa._etParamProcessingControl.eParamProcessingControl_SpeakersPreset;
                    break;
                case MeltazoControlID.SpkEnumSpeakerModelSpeakerPreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_ProcessingControl;
                    AParamID.paramId.paramIdProcessingControl = VellaZa._etParamProcessingControl.eParamProcessingControl_EnumSpeakersPreset;
                    break;
                // The enumerate-targets and current-target IDs, like the model and preset pairs
                // above, split listing the choices from reading or setting the active one.
                case MeltazoControlID.SpkEnumSpeakersOutputTarget:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_ProcessingControl;
                    AParamID.paramId.paramIdProcessingControl = VellaZa._etParamProcessingControl.eParamProcessingControl_EnumSpeakersOutputTarget;
                    break;
                case MeltazoControlID.SpkSpeakersOutputTarget:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_ProcessingControl;
                    AParamID.paramId.paramIdProcessingControl = VellaZa._etParamProcessingControl.eParamProcessingControl_SpeakersOutputTarget;
                    break;
                // An ID in the 200 range that is not listed above ends up with the invalid pair
                // and a debug message.
                default:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Invalid;
                    AParamID.paramId.paramIdInvalid = VellaZa._etParam.eParamInvalid;

                    Util.PrintDebug("Meltazo Control ID Not Found - " + AID);
                    break;
            }
        }
    }
}

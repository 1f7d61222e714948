/*
 * Translates a MeltazoControlID into the VellaZa parameter address that names one setting: a
 * feature ID plus a parameter ID taken from the enum that belongs to that feature. Each method
 * covers one group of controls (mic reverb, graphic equalizer, custom EQ, pitch shift, cinematic
 * encoder and decoder options, and jack or device setup). Each writes its answer into a
 * caller-owned _stParam passed by ref and returns nothing. None of the methods reads or changes
 * state of the SoundCoreObject or calls another, so they can be used in any order. An ID outside a
 * method's group raises no exception: it becomes the invalid feature and invalid parameter and is
 * logged through Util.PrintDebug, so eFeature_Invalid in featureId is the only sign of a miss.
 */
using System.Windows;
using VellaZa;

namespace Meltazo
{
    public partial class SoundCoreObject
    {
        /// <summary>
        /// Fills AParamID for the microphone reverb controls. Every matched case sets featureId to
        /// eFeature_Effects_MicReverb and stores the matching _etParamReverb value in
        /// paramId.paramIdReverb. Control names and parameter names line up one to one, so
        /// MicReverbDecayTime becomes eParamReverb_DecayTime. Because the struct is passed by ref,
        /// the caller's own variable is changed. Only featureId and the one paramId member named in
        /// the case are written, so any other field keeps the value it had on entry.
        /// </summary>
        private void AssignParamIDMicReverb(ref VellaZa._stParam AParamID, MeltazoControlID AID)
        {
            // The switch compares enum values, so the order of the cases has no effect on the
            // result. A new reverb control needs a case here with both assignments; without one,
            // its ID falls into default and is reported as not found.
            switch(AID)
            {
                // The parameter value comes from the reverb-specific enum, so it only means
                // something together with the reverb feature ID set just above it; each case
                // therefore writes the pair, never the parameter alone.
                case MeltazoControlID.MicReverbRoomLevel:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_RoomLevel;
                    break;
                case MeltazoControlID.MicReverbRoomHF:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_RoomHF;                
                    break;
                case MeltazoControlID.MicReverbRoomLF:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_RoomLF;                
                    break;
                case MeltazoControlID.MicReverbDecayTime:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_DecayTime;                
                    break;
                case MeltazoControlID.MicReverbDecayHFRatio:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_DecayHFRatio;                
                    break;
                case MeltazoControlID.MicReverbDecayLFRatio:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_DecayLFRatio;                
                    break;
                case MeltazoControlID.MicReverbReflectionsLevel:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_ReflectionsLevel;                
                    break;
                case MeltazoControlID.MicReverbReflectionsDelay:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_ReflectionsDelay;                
                    break;
                case MeltazoControlID.MicReverbReverbLevel:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_ReverbLevel;                
                    break;
                case MeltazoControlID.MicReverbReverbDelay:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_ReverbDelay;                
                    break;
                case MeltazoControlID.MicReverbSize:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_Size;                
                    break;
                case MeltazoControlID.MicReverbDiffusion:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_Diffusion;                
                    break;
                case MeltazoControlID.MicReverbAirAbsorptionHF:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_AirAbsorptionHF;                
                    break;
                // The Scale controls are parameter IDs distinct from their unscaled counterparts.
                // MicReverbDecayTimeScale maps to eParamReverb_DecayTimeScale, not to
                // eParamReverb_DecayTime, so the two must stay separate cases when this table is
                // edited.
                case MeltazoControlID.MicReverbDecayTimeScale:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_DecayTimeScale;                
                    break;
                case MeltazoControlID.MicReverbDecayHFLimit:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_DecayHFLimit;                
                    break;
                case MeltazoControlID.MicReverbReflectionsLevelScale:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_ReflectionsLevelScale;                
                    break;
                case MeltazoControlID.MicReverbReflectionsDelayScale:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_ReflectionsDelayScale;                
                    break;
                case MeltazoControlID.MicReverbReverbLevelScale:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_ReverbLevelScale;                
                    break;
                case MeltazoControlID.MicReverbReverbDelayScale:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_ReverbDelayScale;                
                    break;
                // HFCutOff and LFCutOff map to the same-named parameters. As in every reverb case,
                // featureId is rewritten each time, so the pair is complete whichever case is hit.
                case MeltazoControlID.MicReverbHFCutOff:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_HFCutOff;                
                    break;
                case MeltazoControlID.MicReverbLFCutOff:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_LFCutOff;                
                    break;
                case MeltazoControlID.MicReverbDetuneRate:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_DetuneRate;                
                    break;
                case MeltazoControlID.MicReverbDetuneDepth:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_DetuneDepth;                
                    break;
                case MeltazoControlID.MicReverbEchoDepth:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_EchoDepth;                
                    break;
                case MeltazoControlID.MicReverbEchoRate:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_EchoRate;                
                    break;
                case MeltazoControlID.MicReverbDetuneRateScale:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_DetuneRateScale;                
                    break;
                case MeltazoControlID.MicReverbEchoRateScale:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_EchoRateScale;                
                    break;
                // Reflections and late reverb each have an azimuth and a diverge pan parameter,
                // and these four cases map them by name like the rest.
                case MeltazoControlID.MicReverbReflectionsPanAzimuth:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_ReflectionsPanAzimuth;                
                    break;
                case MeltazoControlID.MicReverbReflectionsPanDiverge:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_ReflectionsPanDiverge;                
                    break;
                case MeltazoControlID.MicReverbReverbPanAzimuth:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_ReverbPanAzimuth;                
                    break;
                case MeltazoControlID.MicReverbReverbPanDiverge:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_MicReverb;
                    AParamID.paramId.paramIdReverb = VellaZa._etParamReverb.eParamReverb_ReverbPanDiverge;                
                    break;
                // Any control ID not listed above lands here, including valid IDs from another
                // group. Passing MeltazoControlID.EqualizerBand1 to this method gives
                // eFeature_Invalid rather than a graphic EQ address, because this method does not
                // pick the group.
                default:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Invalid;
                    // The invalid marker is written through paramIdInvalid with the generic
                    // _etParam enum rather than the reverb enum, so a failed lookup has the same
                    // shape in every method of this file.
                    AParamID.paramId.paramIdInvalid = VellaZa._etParam.eParamInvalid; 
                    // AID.ToString() yields the enum member name, or the plain number when the
                    // value is not a defined member, so even an out-of-range cast produces a
                    // readable log line. No exception is thrown and the caller receives the
                    // invalid address.
                    Util.PrintDebug("Meltazo Control ID Not Found - " + AID.ToString());
                    break;
            }
        }

        /// <summary>
        /// Maps the graphic equalizer controls to eFeature_Effects_GraphicEQ and a
        /// _etParamGraphicEQ value in paramId.paramIdGraphicEQ. Besides band gains, it covers the
        /// enable switch, preset handling, preamp gain and the bass and treble levels, each as a
        /// separate parameter ID under the same feature.
        /// </summary>
        private void AssignParamIDEqualizer(ref VellaZa._stParam AParamID, MeltazoControlID AID)
        {
            switch(AID)
            {                        
                // The enable switch and the four preset operations (active, enumerate, save,
                // remove) get an address the same way as the level controls. This method only
                // picks the ID; it neither reads nor writes the value behind it.
                case MeltazoControlID.EqualizerEnable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_GraphicEQ;
                    AParamID.paramId.paramIdGraphicEQ = VellaZa._etParamGraphicEQ.eParamGraphicEQ_Enable;
                    break;
                case MeltazoControlID.EqualizerActivePreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_GraphicEQ;
                    AParamID.paramId.paramIdGraphicEQ = VellaZa._etParamGraphicEQ.eParamGraphicEQ_ActivePreset;
                    break;
                case MeltazoControlID.EqualizerEnumPreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_GraphicEQ;
                    AParamID.paramId.paramIdGraphicEQ = VellaZa._etParamGraphicEQ.eParamGraphicEQ_EnumPreset;
                    break;
                case MeltazoControlID.EqualizerSavePreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_GraphicEQ;
                    AParamID.paramId.paramIdGraphicEQ = VellaZa._etParamGraphicEQ.eParamGraphicEQ_SavePreset;
                    break;
                case MeltazoControlID.EqualizerRemovePreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_GraphicEQ;
                    AParamID.paramId.paramIdGraphicEQ = VellaZa._etParamGraphicEQ.eParamGraphicEQ_RemovePreset;
                    break;
                case MeltazoControlID.EqualizerPreamp:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_GraphicEQ;
                    AParamID.paramId.paramIdGraphicEQ = VellaZa._etParamGraphicEQ.eParamGraphicEQ_PreampGain;
                    break;
                // Band numbering shifts by one here: control IDs count from 1 while the parameter
                // enum counts from 0. EqualizerBand1 maps to eParamGraphicEQ_Band0_Gain and
                // EqualizerBand4 to eParamGraphicEQ_Band3_Gain, and any new band case must keep
                // this minus-one offset.
                case MeltazoControlID.EqualizerBand1:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_GraphicEQ;
                    AParamID.paramId.paramIdGraphicEQ = VellaZa._etParamGraphicEQ.eParamGraphicEQ_Band0_Gain;
                    break;
                case MeltazoControlID.EqualizerBand2:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_GraphicEQ;
                    AParamID.paramId.paramIdGraphicEQ = VellaZa._etParamGraphicEQ.eParamGraphicEQ_Band1_Gain;
                    break;
                case MeltazoControlID.EqualizerBand3:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_GraphicEQ;
                    AParamID.paramId.paramIdGraphicEQ = VellaZa._etParamGraphicEQ.eParamGraphicEQ_Band2_Gain;                    
                    break;
                case MeltazoControlID.EqualizerBand4:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_GraphicEQ;
                    AParamID.paramId.paramIdGraphicEQ = VellaZa._etParamGraphicEQ.eParamGraphicEQ_Band3_Gain;
                    break;
                case MeltazoControlID.EqualizerBand5:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_GraphicEQ;
                    AParamID.paramId.paramIdGraphicEQ = VellaZa._etParamGraphicEQ.eParamGraphicEQ_Band4_Gain;
                    break;
                case MeltazoControlID.EqualizerBand6:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_GraphicEQ;
                    AParamID.paramId.paramIdGraphicEQ = VellaZa._etParamGraphicEQ.eParamGraphicEQ_Band5_Gain;
                    break;
                case MeltazoControlID.EqualizerBand7:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_GraphicEQ;
                    AParamID.paramId.paramIdGraphicEQ = VellaZa._etParamGraphicEQ.eParamGraphicEQ_Band6_Gain;
                    break;
                case MeltazoControlID.EqualizerBand8:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_GraphicEQ;
                    AParamID.paramId.paramIdGraphicEQ = VellaZa._etParamGraphicEQ.eParamGraphicEQ_Band7_Gain;                   
                    break;               
                case MeltazoControlID.EqualizerBand9:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_GraphicEQ;
                    AParamID.paramId.paramIdGraphicEQ = VellaZa._etParamGraphicEQ.eParamGraphicEQ_Band8_Gain;
                    break;
                // The last band, EqualizerBand10, maps to eParamGraphicEQ_Band9_Gain, so ten gain
                // bands are addressed, numbered 0 to 9 on the parameter side.
                case MeltazoControlID.EqualizerBand10:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_GraphicEQ;
                    AParamID.paramId.paramIdGraphicEQ = VellaZa._etParamGraphicEQ.eParamGraphicEQ_Band9_Gain;
                    break;
                // Bass and treble levels have their own parameter IDs and are not aliases for any
                // band gain.
                case MeltazoControlID.EqualizerBassLevel:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_GraphicEQ;
                    AParamID.paramId.paramIdGraphicEQ = VellaZa._etParamGraphicEQ.eParamGraphicEQ_BassLevel;
                    break;
                case MeltazoControlID.EqualizerTrebleLevel:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_GraphicEQ;
                    AParamID.paramId.paramIdGraphicEQ = VellaZa._etParamGraphicEQ.eParamGraphicEQ_TrebleLevel;
                    break;
                // Unknown IDs get the same invalid address as in the reverb method. A custom EQ
                // band such as CustomEQBand1 also ends up here, since custom EQ has its own method
                // and feature.
                default:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Invalid;
                    AParamID.paramId.paramIdInvalid = VellaZa._etParam.eParamInvalid;
                    Util.PrintDebug("Meltazo Control ID Not Found - " + AID.ToString());
                    break;
            }
        }

        /// <summary>
        /// Maps custom EQ controls to eFeature_Effects_CustomEQ and a _etParamCustomEQ value in
        /// paramId.paramIdCustomEQ. It is a different feature from the graphic equalizer:
        /// EqualizerPreamp and CustomEQPreamp give different feature IDs and come from different
        /// parameter enums, so the two groups cannot share cases.
        /// </summary>
        private void AssignParamIDCustomEQ(ref VellaZa._stParam AParamID, MeltazoControlID AID)
        {
            switch(AID)
            {                        
                case MeltazoControlID.CustomEQEnable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_CustomEQ;
                    AParamID.paramId.paramIdCustomEQ = VellaZa._etParamCustomEQ.eParamCustomEQ_Enable;
                    break;
                // Two preset families are mapped here. Multiband presets have active, enumerate,
                // save and remove IDs, while voicing presets have only active and enumerate in
                // this table; any other voicing preset control would reach default.
                case MeltazoControlID.CustomEQActiveMultibandPreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_CustomEQ;
                    AParamID.paramId.paramIdCustomEQ = VellaZa._etParamCustomEQ.eParamCustomEQ_ActiveMultibandPreset;
                    break;
                case MeltazoControlID.CustomEQEnumMultibandPreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_CustomEQ;
                    AParamID.paramId.paramIdCustomEQ = VellaZa._etParamCustomEQ.eParamCustomEQ_EnumMultibandPreset;
                    break;
                case MeltazoControlID.CustomEQSaveMultibandPreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_CustomEQ;
                    AParamID.paramId.paramIdCustomEQ = VellaZa._etParamCustomEQ.eParamCustomEQ_SaveMultibandPreset;
                    break;
                case MeltazoControlID.CustomEQRemoveMultibandPreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_CustomEQ;
                    AParamID.paramId.paramIdCustomEQ = VellaZa._etParamCustomEQ.eParamCustomEQ_RemoveMultibandPreset;
                    break;
                case MeltazoControlID.CustomEQActiveVoicingPreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_CustomEQ;
                    AParamID.paramId.paramIdCustomEQ = VellaZa._etParamCustomEQ.eParamCustomEQ_ActiveVoicingPreset;
                    break;
                case MeltazoControlID.CustomEQEnumVoicingPreset:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_CustomEQ;
                    AParamID.paramId.paramIdCustomEQ = VellaZa._etParamCustomEQ.eParamCustomEQ_EnumVoicingPreset;
                    break;
                case MeltazoControlID.CustomEQPreamp:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_CustomEQ;
                    AParamID.paramId.paramIdCustomEQ = VellaZa._etParamCustomEQ.eParamCustomEQ_PreampGain;
                    break;
                // Uses the same minus-one offset as the graphic equalizer, so CustomEQBand1 gives
                // eParamCustomEQ_Band0_Gain. Only eight bands are mapped: CustomEQBand1 through
                // CustomEQBand8 become Band0 through Band7.
                case MeltazoControlID.CustomEQBand1:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_CustomEQ;
                    AParamID.paramId.paramIdCustomEQ = VellaZa._etParamCustomEQ.eParamCustomEQ_Band0_Gain;
                    break;
                case MeltazoControlID.CustomEQBand2:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_CustomEQ;
                    AParamID.paramId.paramIdCustomEQ = VellaZa._etParamCustomEQ.eParamCustomEQ_Band1_Gain;
                    break;
                case MeltazoControlID.CustomEQBand3:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_CustomEQ;
                    AParamID.paramId.paramIdCustomEQ = VellaZa._etParamCustomEQ.eParamCustomEQ_Band2_Gain;                    
                    break;
                case MeltazoControlID.CustomEQBand4:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_CustomEQ;
                    AParamID.paramId.paramIdCustomEQ = VellaZa._etParamCustomEQ.eParamCustomEQ_Band3_Gain;
                    break;
                case MeltazoControlID.CustomEQBand5:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_CustomEQ;
                    AParamID.paramId.paramIdCustomEQ = VellaZa._etParamCustomEQ.eParamCustomEQ_Band4_Gain;
                    break;
                case MeltazoControlID.CustomEQBand6:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_CustomEQ;
                    AParamID.paramId.paramIdCustomEQ = VellaZa._etParamCustomEQ.eParamCustomEQ_Band5_Gain;
                    break;
                case MeltazoControlID.CustomEQBand7:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_CustomEQ;
                    AParamID.paramId.paramIdCustomEQ = VellaZa._etParamCustomEQ.eParamCustomEQ_Band6_Gain;
                    break;
                case MeltazoControlID.CustomEQBand8:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_CustomEQ;
                    AParamID.paramId.paramIdCustomEQ = VellaZa._etParamCustomEQ.eParamCustomEQ_Band7_Gain;                   
                    break;
                // The bass and treble levels carry the Multiband prefix in both the control and
                // the parameter enum. They are mapped like the band cases, as separate IDs under
                // the custom EQ feature.
                case MeltazoControlID.CustomEQMultibandBassLevel:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_CustomEQ;
                    AParamID.paramId.paramIdCustomEQ = VellaZa._etParamCustomEQ.eParamCustomEQ_MultibandBassLevel;
                    break;
                case MeltazoControlID.CustomEQMultibandTrebleLevel:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_CustomEQ;
                    AParamID.paramId.paramIdCustomEQ = VellaZa._etParamCustomEQ.eParamCustomEQ_MultibandTrebleLevel;
                    break;
                // Falls back to the invalid address and the log line. This includes graphic
                // equalizer IDs, which share words such as Band and Preamp with this group but are
                // different enum members.
                default:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Invalid;
                    AParamID.paramId.paramIdInvalid = VellaZa._etParam.eParamInvalid;
                    Util.PrintDebug("Meltazo Control ID Not Found - " + AID.ToString());
                    break;
            }
        }

        /// <summary>
        /// Handles the karaoke group, which holds a single control here: PitchShiftFactor maps to
        /// the pitch shift effect's ShiftFactor parameter. Every other ID, even one whose name
        /// sounds karaoke related, takes the default branch.
        /// </summary>
        private void AssignParamIDKaraoke(ref VellaZa._stParam AParamID, MeltazoControlID AID)
        {
            switch(AID)
            {
                // The feature is eFeature_Effects_PitchShift and the parameter goes into
                // paramId.paramIdPitchShift. A new karaoke control needs its own case with both
                // assignments.
                case MeltazoControlID.PitchShiftFactor:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_PitchShift;
                    AParamID.paramId.paramIdPitchShift = VellaZa._etParamPitchShift.eParamPitchShift_ShiftFactor;
                    break;            
                // With only one case, almost every ID reaches this branch. It writes the same
                // invalid marker and log line as the other groups.
                default:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Invalid;
                    AParamID.paramId.paramIdInvalid = VellaZa._etParam.eParamInvalid;
                    Util.PrintDebug("Meltazo Control ID Not Found - " + AID.ToString());
                    break;
            }
        }

        /// <summary>
        /// Covers the cinematic group, which, unlike the others, spans three features: the DDLive
        /// encoder, the DTSInteractive encoder and the DolbyDigital decoder. The control ID prefix
        /// shows which: CineEnc IDs go to an encoder feature and CineDec IDs to the decoder. Each
        /// feature writes a different member of paramId.
        /// </summary>
        private void AssignParamIDCinematic(ref VellaZa._stParam AParamID, MeltazoControlID AID)
        {
            switch(AID)
            {
                // Only the enable switch is mapped for the DDLive encoder, under
                // eFeature_Encoder_DDLive with the value in paramId.paramIdDDLive.
                case MeltazoControlID.CineEncDDLEnable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Encoder_DDLive;
                    AParamID.paramId.paramIdDDLive = VellaZa._etParamDDLive.eParamDDLive_Enable;
                    break;
                // The four CineEncDTS cases all use eFeature_Encoder_DTSInteractive and differ
                // only in the parameter: the encoder enable, and the NeoPC enable, mode and gain
                // level. CineEncDTSNeoPCLevel maps to eParamDTSInteractive_NeoPC_GainLevel, so the
                // control name leaves out the word Gain.
                case MeltazoControlID.CineEncDTSEnable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Encoder_DTSInteractive;
                    AParamID.paramId.paramIdDTSInteractive = VellaZa._etParamDTSInteractive.eParamDTSInteractive_Enable;
                    break;
                case MeltazoControlID.CineEncDTSNeoPCEnable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Encoder_DTSInteractive;
                    AParamID.paramId.paramIdDTSInteractive = VellaZa._etParamDTSInteractive.eParamDTSInteractive_NeoPC_Enable;
                    break;
                case MeltazoControlID.CineEncDTSNeoPCMode:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Encoder_DTSInteractive;
                    AParamID.paramId.paramIdDTSInteractive = VellaZa._etParamDTSInteractive.eParamDTSInteractive_NeoPC_Mode;
                    break;
                case MeltazoControlID.CineEncDTSNeoPCLevel:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Encoder_DTSInteractive;
                    AParamID.paramId.paramIdDTSInteractive = VellaZa._etParamDTSInteractive.eParamDTSInteractive_NeoPC_GainLevel;
                    break;
                // The three CineDec cases share eFeature_Decoder_DolbyDigital and write
                // paramId.paramIdDolbyDigital. CineDecDRCMode maps to
                // eParamDolbyDigital_DynamicRange, CineDecDPLMode to
                // eParamDolbyDigital_DolbyPrologic and CineDecDDExMode to
                // eParamDolbyDigital_DolbyDigitalEX, so control and parameter names do not match
                // word for word.
                case MeltazoControlID.CineDecDRCMode:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Decoder_DolbyDigital;
                    AParamID.paramId.paramIdDolbyDigital = VellaZa._etParamDolbyDigital.eParamDolbyDigital_DynamicRange;
                    break;
                case MeltazoControlID.CineDecDPLMode:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Decoder_DolbyDigital;
                    AParamID.paramId.paramIdDolbyDigital = VellaZa._etParamDolbyDigital.eParamDolbyDigital_DolbyPrologic;
                    break;
                case MeltazoControlID.CineDecDDExMode:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Decoder_DolbyDigital;
                    AParamID.paramId.paramIdDolbyDigital = VellaZa._etParamDolbyDigital.eParamDolbyDigital_DolbyDigitalEX;
                    break;
                // Any ID outside these eight cinematic cases becomes the invalid address and is
                // logged.
                default:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Invalid;
                    AParamID.paramId.paramIdInvalid = VellaZa._etParam.eParamInvalid;
                    Util.PrintDebug("Meltazo Control ID Not Found - " + AID.ToString());
                    break;
            }
        }

        /// <summary>
        /// Maps jack and device setup controls, all under eFeature_System_MeltazoDeviceControl with
        /// the value in paramId.paramIdMeltazoDeviceControl. This is the only group in the file
        /// whose feature is a system feature instead of an effect, encoder or decoder.
        /// </summary>
        private void AssignParamIDJackSetup(ref VellaZa._stParam AParamID, MeltazoControlID AID)
        {
            switch(AID)
            {
                // Enumerating device configurations and the device configuration itself are
                // separate parameter IDs. JackEnumDeviceConfig gives
                // eParamMeltazoDeviceControl_EnumDeviceConfiguration, while JackDeviceConfig gives
                // eParamMeltazoDeviceControl_DeviceConfiguration.
                case MeltazoControlID.JackEnumDeviceConfig:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_MeltazoDeviceControl;
                    AParamID.paramId.paramIdMeltazoDeviceControl = VellaZa._etParamMeltazoDeviceControl.eParamMeltazoDeviceControl_EnumDeviceConfiguration;
                    break;
                case MeltazoControlID.JackDeviceConfig:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_MeltazoDeviceControl;
                    AParamID.paramId.paramIdMeltazoDeviceControl = VellaZa._etParamMeltazoDeviceControl.eParamMeltazoDeviceControl_DeviceConfiguration;
                    break;
                case MeltazoControlID.JackLineOutConfig:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_MeltazoDeviceControl;
                    AParamID.paramId.paramIdMeltazoDeviceControl = VellaZa._etParamMeltazoDeviceControl.eParamMeltazoDeviceControl_LineOutConfig;
                    break;
                // JackStatus and JackInfo map to their own same-named parameters, under the same
                // device control feature as the configuration entries.
                case MeltazoControlID.JackStatus:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_MeltazoDeviceControl;
                    AParamID.paramId.paramIdMeltazoDeviceControl = VellaZa._etParamMeltazoDeviceControl.eParamMeltazoDeviceControl_JackStatus;
                    break;
                case MeltazoControlID.JackInfo:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_MeltazoDeviceControl;
                    AParamID.paramId.paramIdMeltazoDeviceControl = VellaZa._etParamMeltazoDeviceControl.eParamMeltazoDeviceControl_JackInfo;
                    break;
                // As in every method here, a miss sets featureId to eFeature_Invalid and
                // paramIdInvalid to eParamInvalid. Since nothing is returned, that pair is the
                // only signal to the caller that the ID was not in this group.
                default:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Invalid;
                    AParamID.paramId.paramIdInvalid = VellaZa._etParam.eParamInvalid;
                    Util.PrintDebug("Meltazo Control ID Not Found - " + AID.ToString());
                    break;
            }
        }   
    }
}

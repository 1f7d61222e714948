// The sound engine's interop types (type library 6712A0A7-C487-4A22-BB44-8A57D03265D8): the
// interfaces, enums and structs the program passes to the engine. The parameter numbers are the
// ones MeltazoControl's callback tables decode.
using System;
using System.Runtime.InteropServices;

namespace VellaZa
{
	#region -- interfaces -----------------------------------------------------
	/// <summary>
	/// The engine of one endpoint. Failures arrive as exceptions; the Enum calls end with a
	/// COMException after the last entry.
	/// </summary>
	public interface ISoundCore
	{
		/// <summary>
		/// Takes the info by ref. infoType eHardwareInfoType_EndpointId is the only kind the enum
		/// names, so info always carries an endpoint ID as a fixed 260-element UTF-16 array. A NUL
		/// ends the text there, the same rule Util.ConvertToString reads by.
		/// </summary>
		void BindHardware(ref _stHardwareInfo hardwareInfo);
		/// <summary>
		/// The index picks one entry of the engine's context list. The struct that comes back pairs
		/// an _etContext with a 64-character description.
		/// </summary>
		void EnumContexts(uint index, out _stContextInfo contextInfo);
		void GetContext(out _etContext context);
		/// <summary>
		/// The second argument tells the engine how to set the new context up.
		/// eRestoreState_LastState (0) returns it to its last state, and eRestoreState_AllDefault
		/// (1) resets it to defaults.
		/// </summary>
		void SetContext(_etContext context, _etRestoreState restoreState);
		void GetContextInfo(_etContext context, out _stContextInfo contextInfo);
		/// <summary>
		/// Features are enumerated per context. The same index may name a different feature under a
		/// different _etContext.
		/// </summary>
		void EnumFeatures(_etContext context, uint index, out _stFeatureInfo featureInfo);
		/// <summary>
		/// The index comes before the feature here, while EnumFeatures puts the context and then
		/// the index. The reply's paramId holds the full context, feature and parameter triple,
		/// ready to pass to GetParamInfo or GetParamValue.
		/// </summary>
		void EnumParams(_etContext context, uint index, _etFeature feature, out _stParamInfo paramInfo);
		/// <summary>
		/// The param argument names one parameter by context, feature and parameter number. The
		/// reply carries its type, its default, min, max and step values, and a description.
		/// </summary>
		void GetParamInfo(_stParam param, out _stParamInfo paramInfo);
		/// <summary>
		/// The returned _stParamValue holds a paramType. That type decides which member of paramVal
		/// holds the value.
		/// </summary>
		void GetParamValue(_stParam param, out _stParamValue paramValue);
		void SetParamValue(_stParam param, _stParamValue paramValue);
		/// <summary>
		/// The Ex variants take a raw buffer in place of a _stParamValue. paramData is an IntPtr,
		/// so the marshaller does not manage that memory. It must stay valid for the whole call and
		/// be freed by whoever allocated it.
		/// </summary>
		void GetParamValueEx_unsafe(_stParam param, ref _PARAM_DATA paramData);
		void SetParamValueEx_unsafe(_stParam param, ref _PARAM_DATA paramData);
	}

	/// <summary>
	/// The engine's event source: one callback per engine, cleared by UnregisterEventCallback.
	/// </summary>
	public interface IEventNotify
	{
		/// <summary>
		/// eventMask is a plain uint made of _etEventMask bits. The six named bits OR together to
		/// 0x3F, so the 0xFF the program passes covers all of them plus two bits no member names.
		/// </summary>
		void RegisterEventCallback(uint eventMask, ICallback callback);
		/// <summary>
		/// Takes no argument, because each engine keeps a single callback.
		/// </summary>
		void UnregisterEventCallback();
	}

	public interface ICallback
	{
		/// <summary>
		/// Receives the event by value. eventInfo.@event says which kind of event it is. For a
		/// parameter event, eventData.callbackParam names the feature and the raw parameter number.
		/// </summary>
		void EventCallback(_stEventInfo eventInfo);
	}
	#endregion

	#region -- enums ----------------------------------------------------------
	/// <summary>
	/// The members are numbered implicitly from 0, so Invalid is 0, Standard 1, Entertainment 2 and
	/// Karaoke 3. Reordering them would change the numbers passed to the engine.
	/// </summary>
	public enum _etContext
	{
		eContext_Invalid,
		eContext_Standard,
		eContext_Entertainment,
		eContext_Karaoke
	}

	public enum _etRestoreState
	{
		eRestoreState_LastState,
		eRestoreState_AllDefault
	}

	/// <summary>
	/// Float is 0, Dword 1 and Bool 2. The type selects which member of _utParamValue holds the
	/// value.
	/// </summary>
	public enum _etParamType
	{
		eParamType_Float,
		eParamType_Dword,
		eParamType_Bool
	}

	/// <summary>
	/// The only member is 0. It marks _stHardwareInfo.info as an endpoint ID.
	/// </summary>
	public enum _etHardwareInfoType
	{
		eHardwareInfoType_EndpointId
	}

	/// <summary>
	/// One bit per event kind; the program registers for all of them with 0xFF.
	/// </summary>
	public enum _etEventMask
	{
		eEvent_ParamChange = 0x01,
		eEvent_ConfigChange = 0x02,
		eEvent_External = 0x04,
		eEvent_ContextChange = 0x08,
		eEvent_FeatureRequery = 0x10,
		eEvent_DeviceReset = 0x20
	}

	/// <summary>
	/// Lists no members, so every value of this type is an unnamed number cast from the engine's
	/// data.
	/// </summary>
	public enum _etMicrophoneConfigSource
	{
	}

	/// <summary>
	/// Only the invalid marker -1 is named. Real parameter numbers come from the per-feature
	/// _etParam… enums, whose values here are all 0 or above.
	/// </summary>
	public enum _etParam
	{
		eParamInvalid = -1
	}

	/// <summary>
	/// The values are implicit, so a member's position is its number. Invalid is 0, SmartVolume 11,
	/// CustomEQ 25, GraphicEQ 26 and Miscellaneous 52. Inserting or removing a member shifts every
	/// later number.
	/// </summary>
	public enum _etFeature
	{
		eFeature_Invalid,
		eFeature_System_ProcessingControl,
		eFeature_System_MeltazoDeviceControl,
		eFeature_System_HWProfileControl,
		eFeature_System_MicrophoneConfig,
		eFeature_Device_MicrophoneControl,
		eFeature_Direct_MonitorControl,
		eFeature_Effects_CMSS3D,
		eFeature_Effects_SimpleSurround,
		eFeature_Effects_Crystalizer,
		eFeature_Effects_XBass,
		eFeature_Effects_SmartVolume,
		eFeature_Effects_DialogPlus,
		eFeature_Effects_VIP_VoiceFX,
		eFeature_Effects_VIP_NoiseReduction,
		eFeature_Effects_VIP_AEC,
		eFeature_Effects_VIP_Silencer,
		eFeature_Effects_VIP_MicSmartVolume,
		eFeature_Effects_VIP_MicArray,
		eFeature_Effects_VIP_MicEQ,
		eFeature_Effects_VIP_DualMicEndFiring,
		eFeature_Effects_VIP_Mic2VoiceFX,
		eFeature_Effects_VIP_Mic2SmartVolume,
		eFeature_Effects_VIP_Mic2EQ,
		eFeature_Effects_BassManagement,
		eFeature_Effects_CustomEQ,
		eFeature_Effects_GraphicEQ,
		eFeature_Effects_EAXEnvironment,
		eFeature_Effects_EAX3,
		eFeature_Effects_SpeakerEnhancement,
		eFeature_Effects_SpeakerCalibrator,
		eFeature_Effects_LineNoiseReduction,
		eFeature_Effects_PitchShift,
		eFeature_Effects_Reverb,
		eFeature_Effects_MicReverb,
		eFeature_Effects_Mic2Reverb,
		eFeature_Effects_ANC,
		eFeature_EffectsProfile,
		eFeature_EfxMasterControl,
		eFeature_SurroundType,
		eFeature_Encoder_DDLive,
		eFeature_Encoder_DTSInteractive,
		eFeature_Decoder_DolbyDigital,
		eFeature_Decoder_DTS,
		eFeature_Decoder_DolbyTrueHD,
		eFeature_USBPowerOverdrive,
		eFeature_BluetoothAutoConnect,
		eFeature_DeviceControlPermission,
		eFeature_Xena2Control,
		eFeature_Battery,
		eFeature_LEDControl,
		eFeature_SirenControl,
		eFeature_Miscellaneous
	}

	public enum _etParamANC
	{
		eParamANC_Enable = 0x0
	}

	/// <summary>
	/// The values are explicit, so the gap from 0x2 to 0x5 is kept. Renumbering would break the
	/// match with the engine.
	/// </summary>
	public enum _etParamBassManagement
	{
		eParamBassManagement_Enable = 0x0,
		eParamBassManagement_CrossOverFreq_Hz = 0x1,
		eParamBassManagement_SubwooferBoost = 0x6
	}

	public enum _etParamBattery
	{
		eParamBattery_Info = 0x0,
		eParamBattery_Level = 0x1,
		eParamBattery_Status = 0x2
	}

	public enum _etParamBluetoothAutoConnect
	{
		eParamBluetoothAutoConnect_Enable = 0x0
	}

	public enum _etParamCMSS3D
	{
		eParamCMSS3D_Enable = 0x0,
		eParamCMSS3D_Immersionlevel = 0x1,
		eParamCMSS3D_ImmersionMode = 0x2
	}

	public enum _etParamCrystalizer
	{
		eParamCrystalizer_Enable = 0x0,
		eParamCrystalizer_Level = 0x1
	}

	/// <summary>
	/// The same numbering scheme runs through the preset-bearing enums below. Enable is 0x0 and
	/// preamp 0x1. Band N gain is 0x2 + N, so Band7 is 0x9. Bass and treble levels sit at
	/// 0x40/0x41. Enum, Active, Save and Remove sit at 0x100, 0x102, 0x103 and 0x104, with 0x101
	/// unnamed.
	/// </summary>
	public enum _etParamCustomEQ
	{
		eParamCustomEQ_Enable = 0x0,
		eParamCustomEQ_PreampGain = 0x1,
		eParamCustomEQ_Band0_Gain = 0x2,
		eParamCustomEQ_Band1_Gain = 0x3,
		eParamCustomEQ_Band2_Gain = 0x4,
		eParamCustomEQ_Band3_Gain = 0x5,
		eParamCustomEQ_Band4_Gain = 0x6,
		eParamCustomEQ_Band5_Gain = 0x7,
		eParamCustomEQ_Band6_Gain = 0x8,
		eParamCustomEQ_Band7_Gain = 0x9,
		eParamCustomEQ_MultibandBassLevel = 0x40,
		eParamCustomEQ_MultibandTrebleLevel = 0x41,
		/// <summary>
		/// Lists the multiband presets, whose IDs etMultibandPresetCustomEQ names. 0x200 and 0x202
		/// repeat the pattern for the voicing presets.
		/// </summary>
		eParamCustomEQ_EnumMultibandPreset = 0x100,
		eParamCustomEQ_ActiveMultibandPreset = 0x102,
		eParamCustomEQ_SaveMultibandPreset = 0x103,
		eParamCustomEQ_RemoveMultibandPreset = 0x104,
		eParamCustomEQ_EnumVoicingPreset = 0x200,
		eParamCustomEQ_ActiveVoicingPreset = 0x202
	}

	public enum _etParamDDLive
	{
		eParamDDLive_Enable = 0x0
	}

	public enum _etParamDTSInteractive
	{
		eParamDTSInteractive_Enable = 0x0,
		eParamDTSInteractive_NeoPC_Enable = 0x1,
		eParamDTSInteractive_NeoPC_Mode = 0x2,
		eParamDTSInteractive_NeoPC_GainLevel = 0x3
	}

	public enum _etParamDeviceControlPermission
	{
		eParamDeviceControlPermission_PermissionState = 0x0
	}

	public enum _etParamDeviceMicrophoneControl
	{
		eParamDeviceMicrophoneControl_MasterMicMute = 0x0,
		eParamDeviceMicrophoneControl_MicBoost = 0x1
	}

	public enum _etParamDialogPlus
	{
		eParamDialogPlus_Enable = 0x0,
		eParamDialogPlus_Strength = 0x1,
		eParamDialogPlus_Mode = 0x2
	}

	public enum _etParamDirectMonitorControl
	{
		eParamDirectMonitorControl_LineIn1Enable = 0x0,
		eParamDirectMonitorControl_Mic1Enable = 0x1,
		eParamDirectMonitorControl_FPMic1Enable = 0x2,
		eParamDirectMonitorControl_FPAux1Enable = 0x3,
		eParamDirectMonitorControl_LineIn2Enable = 0x4,
		eParamDirectMonitorControl_Mic2Enable = 0x5,
		eParamDirectMonitorControl_EnumDirMonitorSource = 0x6,
		eParamDirectMonitorControl_Mic1Level = 0x7,
		eParamDirectMonitorControl_Mic2Level = 0x8,
		eParamDirectMonitorControl_MasterMicEnable = 0x9
	}

	/// <summary>
	/// 0x2 is unnamed, and the explicit numbers keep DolbyDigitalEX at 0x3.
	/// </summary>
	public enum _etParamDolbyDigital
	{
		eParamDolbyDigital_DynamicRange = 0x0,
		eParamDolbyDigital_DolbyPrologic = 0x1,
		eParamDolbyDigital_DolbyDigitalEX = 0x3
	}

	public enum _etParamEAX3
	{
		eParamEAX3_EnumPreset = 0x100,
		eParamEAX3_ActivePreset = 0x102
	}

	public enum _etParamEAXEnvironment
	{
		eParamEAXEnvironment_Enable = 0x0,
		eParamEAXEnvironment_Level = 0x1
	}

	/// <summary>
	/// Every number from 0x0 to 0xD is named except 0x6.
	/// </summary>
	public enum _etParamEffectsProfile
	{
		eParamEffectsProfile_NumProfile = 0x0,
		eParamEffectsProfile_ProfileInfo = 0x1,
		eParamEffectsProfile_ProfileSave = 0x2,
		eParamEffectsProfile_ProfileLoad = 0x3,
		eParamEffectsProfile_ActiveProfile = 0x4,
		eParamEffectsProfile_EffectsDetail = 0x5,
		eParamEffectsProfile_AvatarID = 0x7,
		eParamEffectsProfile_RestoreProfile = 0x8,
		eParamEffectsProfile_ProfileLoadComplete = 0x9,
		eParamEffectsProfile_CopyProfile = 0xA,
		eParamEffectsProfile_SwapProfile = 0xB,
		eParamEffectsProfile_ProfileName = 0xC,
		eParamEffectsProfile_EffectsDetailEx = 0xD
	}

	public enum _etParamEfxMasterControl
	{
		eParamEfxMasterControl_THXMasterOnOff = 0x2,
		eParamEfxMasterControl_VIPMasterOnOff = 0x5,
		eParamEfxMasterControl_SCOUTModeMasterOnOff = 0x6,
		eParamEfxMasterControl_SBXMasterOnOff = 0x7
	}

	/// <summary>
	/// Ten bands against CustomEQ's eight. Band N gain is again 0x2 + N, so Band9 is 0xB.
	/// </summary>
	public enum _etParamGraphicEQ
	{
		eParamGraphicEQ_Enable = 0x0,
		eParamGraphicEQ_PreampGain = 0x1,
		eParamGraphicEQ_Band0_Gain = 0x2,
		eParamGraphicEQ_Band1_Gain = 0x3,
		eParamGraphicEQ_Band2_Gain = 0x4,
		eParamGraphicEQ_Band3_Gain = 0x5,
		eParamGraphicEQ_Band4_Gain = 0x6,
		eParamGraphicEQ_Band5_Gain = 0x7,
		eParamGraphicEQ_Band6_Gain = 0x8,
		eParamGraphicEQ_Band7_Gain = 0x9,
		eParamGraphicEQ_Band8_Gain = 0xA,
		eParamGraphicEQ_Band9_Gain = 0xB,
		eParamGraphicEQ_BassLevel = 0x40,
		eParamGraphicEQ_TrebleLevel = 0x41,
		eParamGraphicEQ_EnumPreset = 0x100,
		eParamGraphicEQ_ActivePreset = 0x102,
		eParamGraphicEQ_SavePreset = 0x103,
		eParamGraphicEQ_RemovePreset = 0x104
	}

	/// <summary>
	/// These five members lack the feature prefix the other enums use, but their values are still
	/// the parameter numbers under eFeature_System_HWProfileControl.
	/// </summary>
	public enum _etParamHWProfileControl
	{
		eParamNumHWProfileTHX = 0x0,
		eParamHWProfileTHX = 0x1,
		eParamHWProfileTHX_Valid = 0x2,
		eParamLoadHWProfileTHX = 0x3,
		eParamQueryHWProfileTHX = 0x4
	}

	public enum _etParamLEDControl
	{
		eParamLEDControl_OnOff = 0x0,
		eParamLEDMode = 0x1,
		eParamLEDIntensity = 0x2,
		eParamLEDPulsation = 0x3
	}

	public enum _etParamMeltazoDeviceControl
	{
		eParamMeltazoDeviceControl_LineOutConfig = 0x0,
		eParamMeltazoDeviceControl_LineMic1Config = 0x1,
		eParamMeltazoDeviceControl_LineMic2Config = 0x2,
		eParamMeltazoDeviceControl_SpdifOutSourceSelect = 0x3,
		eParamMeltazoDeviceControl_SPDIFIn_BitMatchedRecord = 0x5,
		eParamMeltazoDeviceControl_JackInfo = 0x8,
		eParamMeltazoDeviceControl_JackStatus = 0x9,
		eParamMeltazoDeviceControl_DeviceConfiguration = 0xA,
		eParamMeltazoDeviceControl_EnumDeviceConfiguration = 0xB,
		eParamMeltazoDeviceControl_EnumMultiplexInputs = 0xC,
		eParamMeltazoDeviceControl_MultiplexInput = 0xD,
		eParamMeltazoDeviceControl_EnumMultiplexOutputs = 0xE,
		eParamMeltazoDeviceControl_MultiplexOutput = 0xF,
		eParamMeltazoDeviceControl_HeadphoneLoadSelect = 0x10,
		eParamMeltazoDeviceControl_RetainHeadphoneLoadSetting = 0x11,
		eParamMeltazoDeviceControl_EnumAssociatedDevices = 0x12,
		eParamMeltazoDeviceControl_BlueToothDeviceInfo = 0x13,
		eParamMeltazoDeviceControl_FirmwareVersionStringEx = 0x15,
		eParamMeltazoDeviceControl_AutoSleepMode = 0x16
	}

	public enum _etParamMiscellaneous
	{
		eParamMiscellaneous_SingleCommand = 0x0,
		eParamMiscellaneous_MultipleCommands = 0x1,
		eParamMiscellaneous_XPlusModeEnable = 0x2,
		eParamMiscellaneous_APOEnable = 0x3
	}

	public enum _etParamPitchShift
	{
		eParamPitchShift_ShiftFactor = 0x1
	}

	/// <summary>
	/// 0x5 is unnamed, so EnumVIPSource stays at 0x6.
	/// </summary>
	public enum _etParamProcessingControl
	{
		eParamProcessingControl_SpeakerConfig = 0x0,
		eParamProcessingControl_PhysicalSpeakerConfig = 0x1,
		eParamProcessingControl_SizeSpeakerConfig = 0x2,
		eParamProcessingControl_EnumSpeakerConfig = 0x3,
		eParamProcessingControl_VIPSourceSelect = 0x4,
		eParamProcessingControl_EnumVIPSource = 0x6,
		eParamProcessingControl_DirectMode = 0x7,
		eParamProcessingControl_StereoDirectMode = 0x8,
		eParamProcessingControl_SPDIFInPassThrough = 0x9,
		eParamProcessingControl_SPDIFOutPassThrough = 0xA,
		eParamProcessingControl_HighPowerAmplifier = 0xB,
		eParamProcessingControl_EnumSpeakersModel = 0xC,
		eParamProcessingControl_SpeakersModelInfo = 0xD,
		eParamProcessingControl_SpeakersModel = 0xE,
		eParamProcessingControl_EnumSpeakersPreset = 0xF,
		eParamProcessingControl_SpeakersPreset = 0x10,
		eParamProcessingControl_SpeakersHRTFMode = 0x11,
		eParamProcessingControl_EnumSpeakersOutputTarget = 0x12,
		eParamProcessingControl_SpeakersOutputTarget = 0x13
	}

	/// <summary>
	/// The effect's parameters run from 0x0 to 0x1F without gaps. The preset block at 0x100–0x104
	/// follows the same scheme as CustomEQ.
	/// </summary>
	public enum _etParamReverb
	{
		eParamReverb_Enable = 0x0,
		eParamReverb_RoomLevel = 0x1,
		eParamReverb_RoomHF = 0x2,
		eParamReverb_RoomLF = 0x3,
		eParamReverb_DecayTime = 0x4,
		eParamReverb_DecayHFRatio = 0x5,
		eParamReverb_DecayLFRatio = 0x6,
		eParamReverb_ReflectionsLevel = 0x7,
		eParamReverb_ReflectionsDelay = 0x8,
		eParamReverb_ReverbLevel = 0x9,
		eParamReverb_ReverbDelay = 0xA,
		eParamReverb_Size = 0xB,
		eParamReverb_Diffusion = 0xC,
		eParamReverb_AirAbsorptionHF = 0xD,
		eParamReverb_DecayTimeScale = 0xE,
		eParamReverb_DecayHFLimit = 0xF,
		eParamReverb_ReflectionsLevelScale = 0x10,
		eParamReverb_ReflectionsDelayScale = 0x11,
		eParamReverb_ReverbLevelScale = 0x12,
		eParamReverb_ReverbDelayScale = 0x13,
		eParamReverb_HFCutOff = 0x14,
		eParamReverb_LFCutOff = 0x15,
		eParamReverb_DetuneRate = 0x16,
		eParamReverb_DetuneDepth = 0x17,
		eParamReverb_EchoDepth = 0x18,
		eParamReverb_EchoRate = 0x19,
		eParamReverb_DetuneRateScale = 0x1A,
		eParamReverb_EchoRateScale = 0x1B,
		eParamReverb_ReflectionsPanAzimuth = 0x1C,
		eParamReverb_ReflectionsPanDiverge = 0x1D,
		eParamReverb_ReverbPanAzimuth = 0x1E,
		eParamReverb_ReverbPanDiverge = 0x1F,
		eParamReverb_EnumPreset = 0x100,
		eParamReverb_ActivePreset = 0x102,
		eParamReverb_SavePreset = 0x103,
		eParamReverb_RemovePreset = 0x104
	}

	public enum _etParamSimpleSurround
	{
		eParamSimpleSurround_Enable = 0x0,
		eParamSimpleSurround_Level = 0x1
	}

	public enum _etParamSirenControl
	{
		eParamSirenControl_Enable = 0x0
	}

	public enum _etParamSmartVolume
	{
		eParamSmartVolume_Enable = 0x0,
		eParamSmartVolume_Strength = 0x1,
		eParamSmartVolume_Mode = 0x2,
		eParamSmartVolume_PlusMode = 0x3
	}

	/// <summary>
	/// Three blocks of eight channels in one order: FL, FR, FC, LFE, RL, RR, SL, SR. Levels are
	/// 0x1–0x8, Invert is level + 0x8 and Delay is level + 0x10. For example, RearLeft is 0x5, 0xD
	/// and 0x15.
	/// </summary>
	public enum _etParamSpeakerCalibrator
	{
		eParamSpeakerCalibrator_CenterEQ = 0x0,
		eParamSpeakerCalibrator_FrontLeft_Level = 0x1,
		eParamSpeakerCalibrator_FrontRight_Level = 0x2,
		eParamSpeakerCalibrator_FrontCenter_Level = 0x3,
		eParamSpeakerCalibrator_LFE_Level = 0x4,
		eParamSpeakerCalibrator_RearLeft_Level = 0x5,
		eParamSpeakerCalibrator_RearRight_Level = 0x6,
		eParamSpeakerCalibrator_SurroundLeft_Level = 0x7,
		eParamSpeakerCalibrator_SurroundRight_Level = 0x8,
		eParamSpeakerCalibrator_FrontLeft_Invert = 0x9,
		eParamSpeakerCalibrator_FrontRight_Invert = 0xA,
		eParamSpeakerCalibrator_FrontCenter_Invert = 0xB,
		eParamSpeakerCalibrator_LFE_Invert = 0xC,
		eParamSpeakerCalibrator_RearLeft_Invert = 0xD,
		eParamSpeakerCalibrator_RearRight_Invert = 0xE,
		eParamSpeakerCalibrator_SurroundLeft_Invert = 0xF,
		eParamSpeakerCalibrator_SurroundRight_Invert = 0x10,
		eParamSpeakerCalibrator_FrontLeft_Delay = 0x11,
		eParamSpeakerCalibrator_FrontRight_Delay = 0x12,
		eParamSpeakerCalibrator_FrontCenter_Delay = 0x13,
		eParamSpeakerCalibrator_LFE_Delay = 0x14,
		eParamSpeakerCalibrator_RearLeft_Delay = 0x15,
		eParamSpeakerCalibrator_RearRight_Delay = 0x16,
		eParamSpeakerCalibrator_SurroundLeft_Delay = 0x17,
		eParamSpeakerCalibrator_SurroundRight_Delay = 0x18,
		eParamSpeakerCalibrator_MasterVolume = 0x19,
		eParamSpeakerCalibrator_Mute = 0x1A,
		eParamSpeakerCalibrator_MaxSpeakerDistance = 0x100
	}

	/// <summary>
	/// 0x1 is unnamed. The V1 and V2 enumerations reply with _stEnumSpeakerEnhancementPreset and
	/// _stEnumSpeakerEnhancementPresetV2 respectively.
	/// </summary>
	public enum _etParamSpeakerEnhancement
	{
		eParamSpeakerEnhancement_EQEnable = 0x0,
		eParamSpeakerEnhancement_EnumPreset = 0x2,
		eParamSpeakerEnhancement_EnumPresetV2 = 0x3,
		eParamSpeakerEnhancement_Preset = 0x4
	}

	public enum _etParamSurroundType
	{
		eParamSurroundType_Active = 0x0
	}

	public enum _etParamSystemMicrophoneConfig
	{
		eParamSystemMicrophoneConfig_EnumMicrophoneSource = 0x0,
		eParamSystemMicrophoneConfig_EnumMicrophoneType = 0x1,
		eParamSystemMicrophoneConfig_Mic1Type = 0x2,
		eParamSystemMicrophoneConfig_Mic2Type = 0x3
	}

	public enum _etParamUSBPowerOverdrive
	{
		eParamUSBPowerOverdrive_Enable = 0x0
	}

	public enum _etParamVIP_AEC
	{
		eParamVIP_AEC_Enable = 0x0
	}

	public enum _etParamVIP_MicArray
	{
		eParamVIP_MicArray_Enable = 0x0,
		eParamVIP_MicArray_WedgeAngle = 0x2
	}

	/// <summary>
	/// The mic EQ has eight bands named Level rather than Gain. Band N is 0x2 + N, and the preset
	/// block is at 0x100–0x104.
	/// </summary>
	public enum _etParamVIP_MicEQ
	{
		eParamVIP_MicEQ_Enable = 0x0,
		eParamVIP_MicEQ_PreampGain = 0x1,
		eParamVIP_MicEQ_Band0_Level = 0x2,
		eParamVIP_MicEQ_Band1_Level = 0x3,
		eParamVIP_MicEQ_Band2_Level = 0x4,
		eParamVIP_MicEQ_Band3_Level = 0x5,
		eParamVIP_MicEQ_Band4_Level = 0x6,
		eParamVIP_MicEQ_Band5_Level = 0x7,
		eParamVIP_MicEQ_Band6_Level = 0x8,
		eParamVIP_MicEQ_Band7_Level = 0x9,
		eParamVIP_MicEQ_EnumPreset = 0x100,
		eParamVIP_MicEQ_ActivePreset = 0x102,
		eParamVIP_MicEQ_SavePreset = 0x103,
		eParamVIP_MicEQ_RemovePreset = 0x104
	}

	public enum _etParamVIP_MicSmartVolume
	{
		eParamVIP_MicSmartVolume_Enable = 0x0,
		eParamVIP_MicSmartVolume_Strength = 0x1
	}

	public enum _etParamVIP_NoiseReduction
	{
		eParamVIP_NoiseReduction_Enable = 0x0,
		eParamVIP_NoiseReduction_StrengthV2 = 0x2
	}

	public enum _etParamVIP_VoiceFX
	{
		eParamVIP_VoiceFX_Enable = 0x0,
		eParamVIP_VoiceFX_FormantFreq1 = 0x1,
		eParamVIP_VoiceFX_FormantFreq2 = 0x2,
		eParamVIP_VoiceFX_FormantFreq3 = 0x3,
		eParamVIP_VoiceFX_PitchMod = 0x4,
		eParamVIP_VoiceFX_EnvelopeMod = 0x5,
		eParamVIP_VoiceFX_PitchVariability = 0x6,
		eParamVIP_VoiceFX_QuiverDepth = 0x7,
		eParamVIP_VoiceFX_ContourDepth = 0x8,
		eParamVIP_VoiceFX_EnumPreset = 0x100,
		eParamVIP_VoiceFX_ActivePreset = 0x102,
		eParamVIP_VoiceFX_SavePreset = 0x103,
		eParamVIP_VoiceFX_RemovePreset = 0x104
	}

	public enum _etParamXBass
	{
		eParamXBass_Enable = 0x0,
		eParamXBass_Strength = 0x1,
		eParamXBass_Freq_Hz = 0x2
	}

	/// <summary>
	/// The only per-feature enum here whose numbers run without a gap from 0x0 to its last member,
	/// 0xB.
	/// </summary>
	public enum _etParamXena2Control
	{
		eParamXena2Control_SlotcardStatus = 0x0,
		eParamXena2Control_HeadsetStatus = 0x1,
		eParamXena2Control_Pulsation = 0x2,
		eParamXena2Control_Intensity = 0x3,
		eParamXena2Control_BatteryLevel = 0x4,
		eParamXena2Control_BatteryLevelStepSize = 0x5,
		eParamXena2Control_BatteryChargingStatus = 0x6,
		eParamXena2Control_LowBattStatus = 0x7,
		eParamXena2Control_USBPowered = 0x8,
		eParamXena2Control_PollingInterval = 0x9,
		eParamXena2Control_TxVersion = 0xA,
		eParamXena2Control_RxVersion = 0xB
	}

	/// <summary>
	/// This and the enums down to _etParamWaveTest list no members. Any value of their types is a
	/// raw number cast in.
	/// </summary>
	public enum _etParamProductInfo
	{
	}

	public enum _etParamVIP_Silencer
	{
	}

	public enum _etParamDTS
	{
	}

	public enum _etParamDolbyTrueHD
	{
	}

	public enum _etParamLineNoiseReduction
	{
	}

	public enum _etParamVIP_DualMicEndFiring
	{
	}

	public enum _etParamWaveTest
	{
	}
	#endregion

	#region -- structs --------------------------------------------------------
	/// <summary>
	/// Pack = 4 aligns each field to at most 4 bytes. The two enum fields are 4-byte ints.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct _stParam
	{
		public _etContext contextId;
		public _etFeature featureId;
		public _utParamId paramId;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct _stParamValue
	{
		/// <summary>
		/// paramType must agree with the member written into paramVal, because the engine reads the
		/// union by that type.
		/// </summary>
		public _etParamType paramType;
		public _utParamValue paramVal;
	}

	/// <summary>
	/// Only Float and Dword parameters carry a range; szDescription is UTF-16 ending in a NUL.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct _stParamInfo
	{
		/// <summary>
		/// The full triple that names this parameter, as EnumParams returns it.
		/// </summary>
		public _stParam paramId;
		public _etParamType paramType;
		public uint paramAttrib;
		public _stParamValue defaultVal;
		public _stParamValue minVal;
		public _stParamValue maxVal;
		public _stParamValue stepSize;
		/// <summary>
		/// 64 UTF-16 units, or 128 bytes, sit inline in the struct.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
		public ushort[] szDescription;
	}

	/// <summary>
	/// The request and the reply of an Ex call share the buffer at paramData.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct _PARAM_DATA
	{
		/// <summary>
		/// With default packing, an 8-byte pointer on a 64-bit process pads the struct to 16 bytes,
		/// and a 4-byte pointer on a 32-bit process gives 8.
		/// </summary>
		public IntPtr paramData;
		public uint paramSize;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct _stCallbackParam
	{
		public _etFeature featureId;
		/// <summary>
		/// A plain uint because its meaning depends on featureId. For example, featureId
		/// eFeature_Effects_SmartVolume with paramId 2 is eParamSmartVolume_Mode.
		/// </summary>
		public uint paramId;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct _utEventData
	{
		/// <summary>
		/// The only payload this struct carries here.
		/// </summary>
		public _stCallbackParam callbackParam;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct _stEventInfo
	{
		/// <summary>
		/// The @ lets the C# keyword "event" serve as the field name. The value is one of the
		/// _etEventMask bits.
		/// </summary>
		public _etEventMask @event;
		public _utEventData eventData;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct _utInfo
	{
		/// <summary>
		/// 260 UTF-16 units, or 520 bytes, inline.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 260)]
		public ushort[] endpointId;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct _stHardwareInfo
	{
		public _etHardwareInfoType infoType;
		public _utInfo info;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct _stContextInfo
	{
		/// <summary>
		/// EnumContexts and GetContextInfo fill this ID and its 64-character description.
		/// </summary>
		public _etContext contextId;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
		public ushort[] szDescription;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct _stFeatureInfo
	{
		/// <summary>
		/// EnumFeatures fills this ID and its 64-character description.
		/// </summary>
		public _etFeature featureId;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
		public ushort[] szDescription;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct _stSpeakerEnhancementPreset
	{
		/// <summary>
		/// This pair is shared: _stEnumSpeakerEnhancementPreset and the V2 struct both start with
		/// it.
		/// </summary>
		public uint index;
		public uint speakerConfig;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct _stEnumSpeakerConfigData
	{
		public uint index;
		/// <summary>
		/// Each entry of the speaker configuration enumeration pairs its index with one speaker
		/// mask.
		/// </summary>
		public uint speakerMask;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct _stEnumSpeakerEnhancementPreset
	{
		/// <summary>
		/// The only field, so this struct's layout is exactly _stSpeakerEnhancementPreset's 8
		/// bytes.
		/// </summary>
		public _stSpeakerEnhancementPreset SEPreset;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct _stEnumSpeakerEnhancementPresetV2
	{
		/// <summary>
		/// Starting with the same 8 bytes as the V1 struct keeps the two alike up to presetId. The
		/// V2 struct then adds a signed ID, a 64-unit display name and a 260-unit image file path.
		/// </summary>
		public _stSpeakerEnhancementPreset SEPreset;
		public int presetId;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
		public ushort[] displayName;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 260)]
		public ushort[] imageFile;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct _stEnumMultiplexOutputsItemsData
	{
		/// <summary>
		/// Laid out the same as _stEnumMultiplexInputItemsData: two uints, index then item.
		/// </summary>
		public uint index;
		public uint dwItem;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct _stEnumMultiplexInputItemsData
	{
		public uint index;
		public uint dwItem;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct _stDirectMonitorInputSourceInfo
	{
		/// <summary>
		/// index and source take 8 bytes, the name 128 and the device ID 520, which makes 656 bytes
		/// with no padding.
		/// </summary>
		public uint index;
		public uint source;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
		public ushort[] DeviceName;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 260)]
		public ushort[] deviceId;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct _stAssociatedDeviceInfo
	{
		/// <summary>
		/// Like _stDirectMonitorInputSourceInfo without the source field: 4 + 128 + 520 = 652
		/// bytes.
		/// </summary>
		public uint index;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
		public ushort[] DeviceName;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 260)]
		public ushort[] deviceId;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct _stMicrophoneConfigSourceInfo
	{
		public uint index;
		/// <summary>
		/// source uses the member-less _etMicrophoneConfigSource, so its values come only from the
		/// engine's numbers.
		/// </summary>
		public _etMicrophoneConfigSource source;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct _stMicrophoneConfigTypeInfo
	{
		public _etMicrophoneConfigSource source;
		/// <summary>
		/// type is a plain uint paired with the source it applies to.
		/// </summary>
		public uint type;
	}
	#endregion
}

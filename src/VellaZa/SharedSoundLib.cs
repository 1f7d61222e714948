using System;
using System.Runtime.InteropServices;
using VellaZa;
using static Meltazo.MeltazoLegacy;

namespace VellaZa
{
    #region -- unions ---------------------------------------------------------
	/// <summary>
	/// Every field sits at offset 0, so the struct is four bytes and writing one view overwrites
	/// the others. For example, floatVal 1.0f read back through dwordVal gives 0x3F800000, not 1.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Pack = 4, Size = 4), TypeIdentifier("6712A0A7-C487-4A22-BB44-8A57D03265D8", "VellaZa._utParamValue")]
	public struct _utParamValue
	{
		/// <summary>
		/// Only the field the parameter's type calls for gives a meaningful reading. The rest
		/// reinterpret the same bits.
		/// </summary>
		[FieldOffset(0)]
		public float floatVal;

		/// <summary>
		/// This is an int, not a bool, so the 4-byte size and layout are kept. Nonzero reads as
		/// true under the usual C convention.
		/// </summary>
		[FieldOffset(0)]
		public int boolVal;

		[FieldOffset(0)]
		public uint dwordVal;

		[FieldOffset(0)]
		public int longVal;
	}

	/// <summary>
	/// Each member is a different parameter enum overlaid on one 4-byte slot. The caller must pick
	/// the member that matches the effect being addressed.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Pack = 4, Size = 4), TypeIdentifier("6712A0A7-C487-4A22-BB44-8A57D03265D8", "VellaZa._utParamId")]
	public struct _utParamId
	{
		/// <summary>
		/// This shares storage with paramIdDummy and every other member. Setting any one of them
		/// sets the value seen by all.
		/// </summary>
		[FieldOffset(0)]
		public _etParam paramIdInvalid;

		[FieldOffset(0)]
		public _etParamMeltazoDeviceControl paramIdMeltazoDeviceControl;

		[FieldOffset(0)]
		public _etParamProcessingControl paramIdProcessingControl;

		[FieldOffset(0)]
		public _etParamHWProfileControl paramIdHWProfileControl;

		[FieldOffset(0)]
		public _etParamProductInfo paramIdProductInfo;

		[FieldOffset(0)]
		public _etParamCMSS3D paramIdCMSS3D;

		[FieldOffset(0)]
		public _etParamDialogPlus paramIdDialogPlus;

		[FieldOffset(0)]
		public _etParamSmartVolume paramIdSmartVolume;

		[FieldOffset(0)]
		public _etParamCrystalizer paramIdCrystalizer;

		[FieldOffset(0)]
		public _etParamGraphicEQ paramIdGraphicEQ;

		[FieldOffset(0)]
		public _etParamXBass paramIdXBass;

		[FieldOffset(0)]
		public _etParamBassManagement paramIdBassManagement;

		[FieldOffset(0)]
		public _etParamSpeakerEnhancement paramIdSpeakerEnhancement;

		[FieldOffset(0)]
		public _etParamSpeakerCalibrator paramIdSpeakerCalibrator;

		[FieldOffset(0)]
		public _etParamSimpleSurround paramIdSimpleSurround;

		[FieldOffset(0)]
		public _etParamEAXEnvironment paramIdEAXEnvironment;

		[FieldOffset(0)]
		public _etParamEAX3 paramIdEAX3;

		[FieldOffset(0)]
		public _etParamReverb paramIdReverb;

		[FieldOffset(0)]
		public _etParamPitchShift paramIdPitchShift;

		[FieldOffset(0)]
		public _etParamVIP_VoiceFX paramIdVIP_VoiceFX;

		[FieldOffset(0)]
		public _etParamVIP_Silencer paramIdVIP_Silencer;

		[FieldOffset(0)]
		public _etParamVIP_NoiseReduction paramIdVIP_NoiseReduction;

		[FieldOffset(0)]
		public _etParamVIP_AEC paramIdVIP_AEC;

		[FieldOffset(0)]
		public _etParamVIP_MicArray paramIdVIP_MicArray;

		[FieldOffset(0)]
		public _etParamVIP_MicSmartVolume paramIdVIP_MicSmartVolume;

		[FieldOffset(0)]
		public _etParamVIP_MicEQ paramIdVIP_MicEQ;

		[FieldOffset(0)]
		public _etParamDolbyDigital paramIdDolbyDigital;

		[FieldOffset(0)]
		public _etParamDTS paramIdDTS;

		[FieldOffset(0)]
		public _etParamDolbyTrueHD paramIdDolbyTrueHD;

		[FieldOffset(0)]
		public _etParamDDLive paramIdDDLive;

		[FieldOffset(0)]
		public _etParamDTSInteractive paramIdDTSInteractive;

		[FieldOffset(0)]
		public _etParamEfxMasterControl paramIdEfxMasterControl;

		[FieldOffset(0)]
		public _etParamUSBPowerOverdrive paramIdUSBPowerOverdrive;

		[FieldOffset(0)]
		public _etParamEffectsProfile paramIdEffectsProfile;

		[FieldOffset(0)]
		public _etParamDeviceControlPermission paramIdDeviceControlPermission;

		[FieldOffset(0)]
		public _etParamBluetoothAutoConnect paramIdBluetoothAutoConnect;

		[FieldOffset(0)]
		public _etParamXena2Control paramIdXena2Control;

		[FieldOffset(0)]
		public _etParamDirectMonitorControl paramIdDirectMonitorControl;

		[FieldOffset(0)]
		public _etParamBattery paramIdBattery;

		[FieldOffset(0)]
		public _etParamLineNoiseReduction paramIdLineNoiseReduction;

		[FieldOffset(0)]
		public _etParamVIP_DualMicEndFiring paramIdVIP_DualMicEndFiring;

		[FieldOffset(0)]
		public _etParamANC paramIdANC;

		[FieldOffset(0)]
		public _etParamLEDControl paramIdLEDControl;

		[FieldOffset(0)]
		public _etParamSurroundType paramIdSurroundType;

		[FieldOffset(0)]
		public _etParamSirenControl paramIdSirenControl;

		[FieldOffset(0)]
		public _etParamMiscellaneous paramIdMiscellaneous;

		[FieldOffset(0)]
		public _etParamWaveTest paramIdWaveTest;

		[FieldOffset(0)]
		public _etParamSystemMicrophoneConfig paramIdSystemMicrophoneConfig;

		[FieldOffset(0)]
		public _etParamDeviceMicrophoneControl paramIdDeviceMicrophoneControl;

		[FieldOffset(0)]
		public _etParamCustomEQ paramIdCustomEQ;

		/// <summary>
		/// This has the same type and offset as paramIdInvalid, so it adds no storage and is a
		/// second name for the same slot.
		/// </summary>
		[FieldOffset(0)]
		public _etParam paramIdDummy;
	}
	#endregion
}
namespace Meltazo
{
	/// <summary>
	/// Each element of the array holds one channel's volume, so its length follows the device's
	/// channel count.
	/// </summary>
	public delegate void AudioLibAVolumeCallbackHandle(CTREGISTERVOLUMEPROC_DATA AData, float[] AflChannelVolumesArray);
	
	public delegate void AudioLibDeviceNotifyCallbackHandle(CTREGISTERNOTIFYPROCMSG ADeviceNotify, 
		CTREGISTERNOTIFYPROC_DATA AData);

	public delegate void AudioLibMasterVolumeCallbackHandle(double AVolume, bool AMute);

	public delegate void EncoderStatusChangedEventHandle();

	public delegate void HotKeyStatusChangedEventHandle(string AEndpointID);

	public delegate void HotKeyStatusChangedPrioritizedEventHandle(string AEndpointID);

	/// <summary>
	/// T is not used by the signature, so each closed type of this delegate has the same shape.
	/// </summary>
	public delegate void MeltazoAppSavedProfileStatusChangedEventHandler<T>(MeltazoAppSavedProfileStatusID AID);

	/// <summary>
	/// AParam is a raw 32-bit value whose meaning depends on AID. AEndpointID says which endpoint
	/// the event came from.
	/// </summary>
	public delegate void MeltazoCallbackHandler(_etEventMask AEventMask, MeltazoControlID AID, uint AParam, string AEndpointID);

	public delegate void MeltazoControlValueChangedNotify(MeltazoControlID AID);

	/// <summary>
	/// If AUpdateProfileDetailNow is false, the handler may hold off on refreshing the profile
	/// details.
	/// </summary>
	public delegate void MeltazoFWSavedProfileStatusChangedEventHandler(object sender, MeltazoFWSavedProfileStatusID AID, bool AUpdateProfileDetailNow);

	public delegate void MeltazoHWProfileStatusChangedEventHandler(object sender, MeltazoHWProfileStatusID AID, bool AUpdateProfileDetailNow);

	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	public delegate int PFNCTMFSESSIONPROC(CTMFSESSIONPROCMSG AMsg, int lParam, int lparamUserData);

	public delegate void MeltazoPageChangedNotify();

	public delegate void ActivePlaybackEndpointChangedNotify();

	public delegate void MalCTMediaPlayerEventDelegate(MalCTMediaPlayerEventType eventType);

	/// <summary>
	/// Defines an ActivePattenIndex.
	/// </summary>
	public enum ActivePattenIndex
	{
		/// <summary>
		/// None is 0, so a default-valued field reads as no pattern rather than the first real one.
		/// </summary>
		None,
		ColourCycle,
		SpectrumAnalyzer,
		Static,
		Wave,
		Pulsate,
		Blink,
		Morph,
		Aurora
	}

	/// <summary>
	/// Defines an ActiveSlotColor.
	/// </summary>
	public enum ActiveSlotColor
	{
		/// <summary>
		/// The order of these values follows R, G, B, A. Code that indexes colour components by
		/// this enum depends on that order.
		/// </summary>
		RColor,
		GColor,
		BColor,
		AColor
	}
	/// <summary>
	/// Defines an ActiveSlotIndex.
	/// </summary>
	public enum ActiveSlotIndex
	{
		/// <summary>
		/// There are six slots, numbered 0 to 5. Any value cast from an int above 5 falls outside
		/// the defined names.
		/// </summary>
		Slot0,
		Slot1,
		Slot2,
		Slot3,
		Slot4,
		Slot5
	}

	/// <summary>
	/// Enumerator containing the CTEffect SurroundType.
	/// </summary>
	public enum CTEffectCtrlSurroundType : uint
	{
		/// <summary>
		/// Simple Surround.
		/// </summary>
		SurroundType_Simple,
		/// <summary>
		/// CMSS 3D.
		/// </summary>
		SurroundType_CMSS,
		/// <summary>
		/// No surround.
		/// </summary>
		SurroundType_None
	}
	public enum CTMFPLAYERSTATE
	{
		CTMFPLAYERSTATE_Closed,
		CTMFPLAYERSTATE_Ready,
		CTMFPLAYERSTATE_OpenPending,
		CTMFPLAYERSTATE_Started,
		CTMFPLAYERSTATE_Paused,
		CTMFPLAYERSTATE_Stopped,
		CTMFPLAYERSTATE_Closing
	};

	/// <summary>
	/// These values are given explicitly from 0. Unknown is uint.MaxValue so that it can never
	/// collide with a real message added after it.
	/// </summary>
	public enum CTMFSESSIONPROCMSG : uint
	{
		CTMFSESSIONPROCMSG_MESessionStarted = 0x0,
		CTMFSESSIONPROCMSG_MESessionEnded,
		CTMFSESSIONPROCMSG_MESessionPaused,
		CTMFSESSIONPROCMSG_MESessionStopped,
		CTMFSESSIONPROCMSG_MESessionClosed,
		CTMFSESSIONPROCMSG_MEAudioSessionVolumeChanged,
		CTMFSESSIONPROCMSG_MEAudioSessionDeviceRemoved,
		CTMFSESSIONPROCMSG_Unknown = uint.MaxValue
	};

	/// <summary>
	/// IsFactory tells built-in entries apart from user-made ones that share the same ID range.
	/// </summary>
	public struct CustomComboboxTag
	{
		public int ID;

		public bool IsFactory;
	}

	/// <summary>
	/// The slider value display type.
	/// </summary>
	public enum CTSliderValueType
	{
		CTSliderNone,
		CTSliderValuePercentage,
		CTSliderValueHz,
		CTSliderValuedB,
		CTSliderValuePlusdB,
		CTSliderValueDegree
	}

	public enum DeviceType : uint
	{
		Unknown,
		Keyboard,
		Mouse
	};

	
	/// <summary>
	/// Defines the Dialog Plus mode value.
	/// </summary>
	public enum DialogPlusModeID : uint
	{
		/// <summary>
		/// Default and Normal share the value 1. ToString on that value may return either name, so
		/// do not rely on names for round-tripping.
		/// </summary>
		Default = 1,
		Off = 0,
		Normal = 1,
		Balanced = 2,
		DialogFocus = 3
	}

	/// <summary>
	/// Defines an DirectionFlagIndex.
	/// </summary>
	public enum DirectionFlagIndex
	{
		None,
		Loop,
		Bounce
	}
	/// <summary>
	/// Defines an DirectionIndex.
	/// </summary>
	public enum DirectionIndex
	{
		None,
		LeftToRight,
		RightToLeft
	}

	/// <summary>
	/// Each flag turns one UI page on or off. A default struct has every flag false, which shows no
	/// pages.
	/// </summary>
	public struct FEATURE_PAGE_LIST
	{
		public bool PageMessage;

		public bool PageProfile;

		public bool PageEQ;

		public bool PageTHXTruStudioPro;

		public bool PageDolby;

		public bool PageClarity;

		public bool PageVoiceFx;

		public bool PageLighting;

		public bool PageScout;

		public bool PageAccess;

		public bool PageGeneral;

		public bool PageDevice;

		public bool PagePerformance;

		public bool PageMacros;
	}

    /// <summary>
    /// This receives a _stEventInfo struct by value, so changes the handler makes do not flow back
    /// to the caller.
    /// </summary>
    public delegate void EventCallbackHandler(_stEventInfo eventInfo);

    /// <summary>
    /// AEndpointID names the endpoint whose engine raised the event.
    /// </summary>
    public delegate void SoundCoreCallbackHandler(string AEndpointID, _stEventInfo AEventInfo);

    /// <summary>
	/// Defines an FWSavedProfileEffectItem.
	/// </summary>
	public struct FWSavedProfileEffectItem
	{
		/// <summary>
		/// ParamDetailString carries a text form alongside ParamDetail, and the two must be kept
		/// consistent by whoever fills them.
		/// </summary>
		public MeltazoControlID MalCtrlID;

		public stEffectsParamDetail ParamDetail;

		public string ParamDetailString;
	}

	/// <summary>
	/// Defines an HWProfileEffectItem.
	/// </summary>
	public struct HWProfileEffectItem
	{
		public MeltazoControlID MalCtrlID;

		public stEffectsParamDetail ParamDetail;

		public string ParamDetailString;
	}
	
	/// <summary>
	/// Defines the Hide Feature Event.
	/// </summary>
	public delegate void HideFeatureEventHandler(object sender, bool done);

	/// <summary>
	/// Defines an HotKeyTask.
	/// </summary>
	public enum HotKeyTask : uint
	{
		/// <summary>
		/// This starts at 1 so that 0 is not a valid task. SBX is 2 and Voice is 3.
		/// </summary>
		ScoutModeOn = 1U,
		SBX,
		Voice
	}

	public enum InsertType : uint
	{
		KeyDown,
		KeyUp,
		MouseDown,
		MouseUp
	}

	/// <summary>
	/// Defines the Jack extended configuration info type.
	/// </summary>
	public enum JackConfigExInfoType
	{
		configExHPComboJackInfo,
		configExDuplicateJackLocationInfo,
		configExMultiJackLinkInfo
	}

	/// <summary>
	/// Defines the Jack Detection Status.
	/// </summary>
	public struct JackStatus
	{
		/// <summary>
		/// The three ConfigEx fields line up with the kinds in JackConfigExInfoType: combo-jack
		/// order, a custom jack link and a duplicate location.
		/// </summary>
		public int JackID;

		public bool Connected;

		public PinConfig Config;

		public int ConfigExOrder;

		public int ConfigExCustomJack;

		public int ConfigExDupLocation;
	}
	
	/// <summary>
	///  The Enum presents the KeyZoneOptions.
	/// </summary>
	public enum KeyZoneOptions : uint
	{
		Custom,
		All,
		/// <summary>
		/// Invalid is uint.MaxValue to keep it clear of any real zone value that might be added
		/// after All.
		/// </summary>
		Invalid = uint.MaxValue
	}
	
	/// <summary>
	/// Defines an LEDPresetType.
	/// </summary>
	public enum LEDPresetType
	{
		PresetTypeFactory,
		PresetTypeCustom
	}

	/// <summary>
	/// Enumerator containing the MeltazoControlID.
	/// </summary>
	public enum MeltazoControlID
	{
		/// <summary>
		/// The hundreds digit groups the IDs by feature area, for example 1xx THX, 2xx speakers and
		/// 3xx the calibrator. Members without a value take the previous value plus one, so
		/// inserting a member in the middle shifts every later ID.
		/// </summary>
		THXMasterOnOff = 100,
		THXSurroundEnable = 101,
		/// <summary>
		/// This is 102 because it follows THXSurroundEnable = 101 without an explicit value. Values
		/// stored or passed to the device depend on this order.
		/// </summary>
		THXSurroundValue,
		THXSurroundMode,
		THXSimpleSurroundEnable = 104,
		THXSimpleSurroundValue,
		THXSurroundActiveType,
		THXCrystalEnable = 107,
		THXCrystalValue,
		THXBassEnable = 109,
		THXBassValue,
		THXBassFreqValue,
		THXDlgPlusEnable,
		THXDlgPlusValue,
		THXDlgPlusMode,
		THXSmrtVolEnable,
		THXSmrtVolValue,
		THXSmrtVolMode,
		THXSmrtVolPlusMode,
		THXSpeakerEQ,
		/// <summary>
		/// THX IDs end at THXSpeakerEQ = 119, so the block 120 to 200 is left unused.
		/// </summary>
		SpkSwfMgtEnable = 201,
		SpkSwfMgtFreqValue,
		SpkSwfBoostEnable,
		SpkConfig = 211,
		SpkPhysicalSpkConfig,
		SpkSizeSpkConfig,
		SpkEnumSpkConfig,
		SpkEnhancementPreset,
		SpkEnumSpkEnhancementPreset,
		/// <summary>
		/// SpkEnumSpeakersOutputTarget works out to 239, under the 301 where the calibrator block
		/// starts.
		/// </summary>
		SpkEnumMultiplexOutputs = 221,
		SpkMultiplexOutput,
		SpkHpLoadSettings,
		SpkRetainHpLoadSettings,
		SpkEnumSpeakerEQ,
		SpkEQ,
		SpkDirectMode,
		SpkStereoDirectMode,
		SpkSPDIFInPassThrough,
		SpkSPDIFOutPassThrough,
		SpkHighPowerAmplifier,
		SpkHRTFMode,
		SpkEnumSpeakerModelInfo,
		SpkSpeakerModelInfo,
		SpkCurrentSpeakerModel,
		SpkEnumSpeakerModelSpeakerPreset,
		SpkCurrentSpeakerModelSpeakerPreset,
		SpkEnumSpeakersOutputTarget,
		SpkSpeakersOutputTarget,
		SpkCalibratorCenterEQ = 301,
		SpkCalibratorFrontLeftLevel,
		SpkCalibratorFrontRightLevel,
		SpkCalibratorFrontCenterLevel,
		SpkCalibratorLFELevel,
		SpkCalibratorRearLeftLevel,
		SpkCalibratorRearRightLevel,
		SpkCalibratorSurroundLeftLevel,
		SpkCalibratorSurroundRightLevel,
		SpkCalibratorFrontLeftInvert,
		SpkCalibratorFrontRightInvert,
		SpkCalibratorFrontCenterInvert,
		SpkCalibratorLFEInvert,
		SpkCalibratorRearLeftInvert,
		SpkCalibratorRearRightInvert,
		SpkCalibratorSurroundLeftInvert,
		SpkCalibratorSurroundRightInvert,
		SpkCalibratorFrontLeftDelay,
		SpkCalibratorFrontRightDelay,
		SpkCalibratorFrontCenterDelay,
		SpkCalibratorLFEDelay,
		SpkCalibratorRearLeftDelay,
		SpkCalibratorRearRightDelay,
		SpkCalibratorSurroundLeftDelay,
		SpkCalibratorSurroundRightDelay,
		SpkCalibratorMasterVolume,
		SpkCalibratorMute,
		SpkCalibratorMaxSpeakerDistance,
		/// <summary>
		/// This is 401. MixerEnumAssociatedDeviceData works out to 414.
		/// </summary>
		MixerUpdate = 401,
		MixerEnumMultiplexInputs,
		MixerMultiplexInput,
		MixerEnumDirectMonitorSource,
		MixerDirectMonitorLineIn1Enable,
		MixerDirectMonitorLineIn2Enable,
		MixerDirectMonitorMic1Enable,
		MixerDirectMonitorMic2Enable,
		MixerDirectMonitorFPMic1Enable,
		MixerDirectMonitorFPAux1Enable,
		MixerDirectMonitorMasterMicEnable,
		MixerDirectMonitorMic1Level,
		MixerDirectMonitorMic2Level,
		MixerEnumAssociatedDeviceData,
		EqualizerEnable = 501,
		EqualizerActivePreset,
		EqualizerEnumPreset,
		EqualizerSavePreset,
		EqualizerRemovePreset,
		EqualizerPreamp,
		EqualizerBand1,
		EqualizerBand2,
		EqualizerBand3,
		EqualizerBand4,
		EqualizerBand5,
		EqualizerBand6,
		EqualizerBand7,
		EqualizerBand8,
		EqualizerBand9,
		EqualizerBand10,
		EqualizerBassLevel,
		EqualizerTrebleLevel,
		PitchShiftFactor = 601,
		CineEncDDLEnable = 701,
		CineEncDTSEnable,
		CineEncDTSNeoPCEnable,
		CineEncDTSNeoPCMode,
		CineEncDTSNeoPCLevel,
		CineDecDRCMode,
		CineDecDPLMode,
		CineDecDDExMode,
		JackEnumDeviceConfig = 801,
		JackDeviceConfig,
		JackLineOutConfig,
		JackStatus,
		JackInfo,
		AdvBitMatch = 901,
		AdvSpdifOutSource,
		AdvUSBPowerOverdrive,
		AdvBluetoothAutoConnect,
		AdvNumHWProfileTHX,
		AdvSaveHWProfileTHX,
		AdvSaveHWProfileTHXValid,
		AdvLoadHWProfileTHX,
		AdvQueryHWProfileTHX,
		AdvLEDOnOff,
		AdvLEDMode,
		AdvLEDIntensity,
		AdvLEDPulsation,
		AdvSirenCtrlEnable,
		AdvBluetoothDeviceInfo,
		AdvMiscellaneousSingleCommand,
		AdvMiscellaneousMultipleCommands,
		AdvMiscellaneousXPlusModeEnable,
		AdvMiscellaneousAPOEnable,
		AdvFirmwareVersionStringEx,
		AdvAutoSleepMode,
		EAXEnvEnable = 1101,
		EAXEnvValue,
		EAX3ActivePreset = 1103,
		EAX3EnumPreset,
		ScoutModeOnOff = 1201,
		ProfileNum = 1301,
		ProfileInfo,
		ProfileSave,
		ProfileLoad,
		ProfileActive,
		ProfileDetail,
		ProfileCopy,
		ProfileSwap,
		ProfileDetailEx,
		ProfileAvatarID,
		ProfileRestore,
		ProfileLoadComplete,
		ProfileName,
		/// <summary>
		/// SBXMasterOnOff follows ProfileName in sequence and so is 1314 in the profile range, not
		/// a value of its own.
		/// </summary>
		SBXMasterOnOff,
		DeviceControlPermissionState = 1401,
		Xena2ControlSlotcardStatus = 1501,
		Xena2ControlHeadsetStatus,
		Xena2ControlPulsation,
		Xena2ControlIntensity,
		Xena2ControlBatteryLevel,
		Xena2ControlBatteryLevelStepSize,
		Xena2ControlBatteryChargingStatus,
		Xena2ControlLowBattStatus,
		Xena2ControlUSBPowered,
		Xena2ControlPollingInterval,
		Xena2ControlTxVersion,
		Xena2ControlRxVersion,
		BatteryInfo = 1601,
		BatteryLevel,
		BatteryStatus,
		ANCEnable = 1701,
		CustomEQEnable = 1801,
		CustomEQActiveMultibandPreset,
		CustomEQEnumMultibandPreset,
		CustomEQSaveMultibandPreset,
		CustomEQRemoveMultibandPreset,
		CustomEQActiveVoicingPreset,
		CustomEQEnumVoicingPreset,
		CustomEQPreamp,
		CustomEQBand1,
		CustomEQBand2,
		CustomEQBand3,
		CustomEQBand4,
		CustomEQBand5,
		CustomEQBand6,
		CustomEQBand7,
		CustomEQBand8,
		CustomEQBand9,
		CustomEQBand10,
		CustomEQMultibandBassLevel,
		CustomEQMultibandTrebleLevel,
		LightingEnable = 1901,
		LightingSlot,
		LightingPattern,
		LightingPresetName,
		/// <summary>
		/// Values from 10101 up are microphone controls. The 10201 and 10301 blocks hold the second
		/// mic and the mic reverb details.
		/// </summary>
		MicMasterOnOff = 10101,
		MicVoiceFXEnable = 10102,
		MicVoiceFXActivePreset,
		MicVoiceFXEnumPreset,
		MicVoiceFXSavePreset,
		MicVoiceFXRemovePreset,
		MicVoiceFXPitch,
		MicVoiceFXFormats,
		MicVoiceFXF1,
		MicVoiceFXF2,
		MicVoiceFXF3,
		MicVoiceFXQuiver,
		MicVoiceFXModulation,
		MicVoiceFXVariability,
		MicSmrtVolEnable,
		MicSmrtVolValue,
		MicEQEnable,
		MicEQActivePreset,
		MicEQEnumPreset,
		MicEQSavePreset,
		MicEQRemovePreset,
		MicEQPreampGain,
		MicEQBand1,
		MicEQBand2,
		MicEQBand3,
		MicEQBand4,
		MicEQBand5,
		MicEQBand6,
		MicEQBand7,
		MicEQBand8,
		MicNoiseEnable,
		MicNoiseLevel,
		MicEchoEnable,
		MicVoiceFcsEnable,
		MicVoiceFcsValue,
		MicReverbEnable,
		MicReverbActivePreset,
		MicReverbEnumPreset,
		MicReverbSavePreset,
		MicReverbRemovePreset,
		MicrophoneMasterMute,
		MicrophoneBoost,
		MicrophoneConfigEnumSource,
		MicrophoneConfigEnumType,
		MicrophoneConfigMic1Type,
		MicrophoneConfigMic2Type,
		MicLineMic1Config,
		MicLineMic2Config,
		MicEnumVIPSource,
		MicVIPSourceSelect,
		MicWindowsDefault,
		Mic2VoiceFXEnable = 10201,
		Mic2VoiceFXActivePreset,
		Mic2VoiceFXEnumPreset,
		Mic2VoiceFXSavePreset,
		Mic2VoiceFXRemovePreset,
		Mic2SmrtVolEnable,
		Mic2SmrtVolValue,
		Mic2EQEnable,
		Mic2EQActivePreset,
		Mic2EQEnumPreset,
		Mic2EQSavePreset,
		Mic2EQRemovePreset,
		Mic2EQPreampGain,
		Mic2EQBand1,
		Mic2EQBand2,
		Mic2EQBand3,
		Mic2EQBand4,
		Mic2EQBand5,
		Mic2EQBand6,
		Mic2EQBand7,
		Mic2EQBand8,
		Mic2ReverbEnable,
		MicReverbRoomLevel = 10301,
		MicReverbRoomHF,
		MicReverbRoomLF,
		MicReverbDecayTime,
		MicReverbDecayHFRatio,
		MicReverbDecayLFRatio,
		MicReverbReflectionsLevel,
		MicReverbReflectionsDelay,
		MicReverbReverbLevel,
		MicReverbReverbDelay,
		MicReverbSize,
		MicReverbDiffusion,
		MicReverbAirAbsorptionHF,
		MicReverbDecayTimeScale,
		MicReverbDecayHFLimit,
		MicReverbReflectionsLevelScale,
		MicReverbReflectionsDelayScale,
		MicReverbReverbLevelScale,
		MicReverbReverbDelayScale,
		MicReverbHFCutOff,
		MicReverbLFCutOff,
		MicReverbDetuneRate,
		MicReverbDetuneDepth,
		MicReverbEchoDepth,
		MicReverbEchoRate,
		MicReverbDetuneRateScale,
		MicReverbEchoRateScale,
		MicReverbReflectionsPanAzimuth,
		MicReverbReflectionsPanDiverge,
		MicReverbReverbPanAzimuth,
		MicReverbReverbPanDiverge,
		/// <summary>
		/// -1 cannot clash with any defined ID, since all of them are positive.
		/// </summary>
		Invalid = -1
	}

	/// <summary>
	/// Enumerator containing the MeltazoFeaturesID.
	/// </summary>
	public enum MeltazoFeaturesID
	{
		/// <summary>
		/// THXTruStudioPro is 0, and the rest follow in order. Reordering these changes every
		/// stored or compared value.
		/// </summary>
		THXTruStudioPro,
		MicLineIn,
		ScoutMode,
		SpeakerHeadphone,
		Cinematic,
		Mixer,
		Equalizer,
		Karaoke,
		JackSetup,
		EAXReverb,
		AdvanceFeatures,
		SBUpgradePage,
		SBGamingPage,
		THXDemoPage,
		CrystalVoiceDemoPage,
		HWSpkProfile,
		HWMicProfile,
		SBXEqualizer,
		ProductPage,
		CustomEQ,
		Profile
	}

	/// <summary>
	/// Defines the Meltazo page display mode.
	/// </summary>
	public enum MeltazoFeaturesListType
	{
		PlaybackFeaturesList,
		RecordingFeaturesList,
		DeviceFeaturesList,
		AllFeaturesList
	}

	/// <summary>
	///  Defines the Meltazo vew control group used for reset control.
	/// </summary>
	public enum MeltazoGroupID
	{
		/// <summary>
		/// This starts at 1, so 0 means no group. The gap up to 101 keeps the microphone groups
		/// apart from the others.
		/// </summary>
		THXTruStudioPro = 1,
		SpeakerHeadphone,
		SpeakerCalibrator,
		Mixer,
		Equalizer,
		Karaoke,
		Cinematic,
		JackSetup,
		Advance,
		Reserved,
		EAXReverb,
		ScoutMode,
		EffectsProfile,
		DeviceControlPermission,
		Xena2Control,
		Battery,
		DeviceFeature,
		CustomEQ,
		Lighting,
		MicrophoneLineIn = 101,
		MicrophoneLineIn2,
		MicReverb
	}
}

/*
 * Declares the fixed-layout data blocks exchanged with the sound engine and firmware, the decoded
 * pin-configuration fields, and the enums that number effects and firmware commands. There are no
 * methods here, only data shapes. The blocks use sequential layout so that their fields keep
 * declaration order when marshalled. Inline strings and byte blocks use ByValArray or ByValTStr,
 * so every block has one fixed size. Several blocks pair a count with an IntPtr to an unmanaged
 * array of another struct in this file, which must be read element by element at that struct's
 * marshalled size. The two command enums take their numbers from CTHIDRpALibrary's SCP query
 * enums, which the using static directive lets this file name without qualification.
 */
using System;
using System.Runtime.InteropServices;
using static CTHIDRpALibrary;

namespace Meltazo
{
	#region -- engine and firmware data blocks (passed through the Ex parameters) --
	/// <summary>
	/// A single uint, so the block marshals to 4 bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct stPresetData
	{
		public uint presetId;
	}

	/// <summary>
	/// presetType 0 is a factory preset; presetName is the UTF-16 name, ending in a NUL.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct stPresetInfo
	{
		public uint presetId;
		public byte presetType;
		/// <summary>
		/// 64 bytes of UTF-16 hold at most 31 characters plus the ending NUL. Byte arrays need no
		/// alignment, so presetName starts at offset 5, right after presetType. The 69 bytes of
		/// fields are padded to 72 so that the struct size is a multiple of the uint's 4-byte
		/// alignment.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
		public byte[] presetName;
	}

	/// <summary>
	/// presetInfo is embedded inline, not referenced by pointer, so the block is 4 + 72 = 76 bytes,
	/// with presetInfo starting at offset 4.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct stEnumPresetData
	{
		public uint index;
		public stPresetInfo presetInfo;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct stSavePresetData
	{
		/// <summary>
		/// The same 64-byte size as stPresetInfo.presetName, so a name can be copied between the
		/// two arrays byte for byte.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
		public byte[] presetName;
	}

	/// <summary>
	/// Two uints, 8 bytes in all, with index first.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct stEnumSpeakersOutputTarget
	{
		public uint index;
		public uint speakerOutputTarget;
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct stVIPInputSourceInfo
	{
		public uint index;
		/// <summary>
		/// With CharSet.Unicode a char array marshals as 2-byte characters, so this field is 520
		/// bytes and the block is 524. Building a string from the whole array keeps the trailing
		/// NUL characters, so text must be cut at the first '\0'.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 260)]
		public char[] deviceId;
	}

	/// <summary>
	/// Two uints, 8 bytes, with index at offset 0 and jackUsageConfig at offset 4.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct stEnumDeviceConfigurationData
	{
		public uint index;
		public uint jackUsageConfig;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct stProfileEfxParamData
	{
		public uint ProfileEfx;
		/// <summary>
		/// A bool in a sequential struct marshals by default as a 4-byte Win32 BOOL, so this block
		/// is 8 bytes, not 5.
		/// </summary>
		public bool bIsValid;
	}

	/// <summary>
	/// Three uints in declaration order, 12 bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct stBatteryInfo
	{
		public uint MaxLevel;
		public uint MinLevel;
		public uint StepSize;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct stProfileInfo
	{
		public uint ProfileIndex;
		public uint ProfileMainID;
		public uint ProfileSubID;
		/// <summary>
		/// Each of the three bools marshals as 4 bytes, so the block is 3 × 4 + 3 × 4 = 24 bytes.
		/// </summary>
		public bool IsDefault;
		public bool IsCustomizable;
		public bool IsAutoSave;
	}

	/// <summary>
	/// szName holds MeltazoControl.MaxGeneralProfileChars characters and the ending NUL.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct stProfileName
	{
		public uint dwIndex;
		/// <summary>
		/// 257 characters means the 256 usable ones plus the NUL. That is 514 bytes after the
		/// 4-byte dwIndex, for 518 bytes of fields, padded to 520 for the uint's alignment.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 257)]
		public char[] szName;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct stActiveProfile
	{
		public uint ProfileIndex;
		/// <summary>
		/// IsDirty marshals as a 4-byte BOOL, giving 8 bytes.
		/// </summary>
		public bool IsDirty;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct stCopyProfile
	{
		/// <summary>
		/// Source index first and destination second. Swapping the two fields would swap the
		/// meaning of every copy request built with this struct.
		/// </summary>
		public uint dwIndexSource;
		public uint dwIndexDestination;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct stSwapProfile
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct stProfileAvatarID
	{
		/// <summary>
		/// Two uints, 8 bytes: the index and the avatar number stored for it.
		/// </summary>
		public uint index;
		public uint AvatarID;
	}

	/// <summary>
	/// The engine allocates the EffectsParamDetail array with CoTaskMem; the caller frees it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct stProfileEffectsDetail
	{
		public uint ProfileIndex;
		public uint NumEffectsParam;
		/// <summary>
		/// Points to NumEffectsParam entries of stEffectsParamDetail, each 16 bytes when
		/// marshalled. Entry i therefore starts at EffectsParamDetail + i × 16; for example, 3
		/// entries span 48 bytes. Read each entry with Marshal.PtrToStructure, then release the
		/// block with Marshal.FreeCoTaskMem once, after all entries are read. On 64-bit the pointer
		/// sits at offset 8 after padding, and the block is 16 bytes; on 32-bit it is 12.
		/// </summary>
		public IntPtr EffectsParamDetail;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct stProfileEffectsDetailEx
	{
		public uint ProfileIndex;
		public uint NumEffectsParam;
		public IntPtr EffectsParamDetail;
		/// <summary>
		/// The mask comes after the three fields that match stProfileEffectsDetail, so those fields
		/// keep the same offsets and the array is read the same way. On 64-bit the mask is at
		/// offset 16 and the block pads to 24 bytes; on 32-bit it is at offset 12 and the block is
		/// 16.
		/// </summary>
		public uint dwGenreBitwiseMask;
	}

	/// <summary>
	/// ParamType is one of the EFieldValueType values; ParamValue holds the value's four bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct stEffectsParamDetail
	{
		public uint ProfileEffectID;
		public uint ProfileEffectParamID;
		public uint ParamType;
		/// <summary>
		/// The four bytes are stored in memory order. For example, a float of 1.0 is 00 00 80 3F on
		/// a little-endian machine. Copy them into UnionBytesEffect to read them as a number.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public byte[] ParamValue;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct stJackInfo
	{
		/// <summary>
		/// Three uints, 12 bytes: the jack and its two configuration words.
		/// </summary>
		public uint jack;
		public uint jackConfig;
		public uint jackConfigEx;
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct stBluetoothDeviceInfo
	{
		public uint VendorID;
		public uint ProductID;
		/// <summary>
		/// ByValTStr with CharSet.Unicode reserves 64 UTF-16 characters (128 bytes) inline. The
		/// marshaller truncates a longer string to 63 characters plus a NUL. The whole block is 4 +
		/// 4 + 128 = 136 bytes.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
		public string BluetoothBroadcastName;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct stFirmwareVersionStringEx
	{
	}

	/// <summary>
	/// The same 12 bytes as CTHIDRpALibrary.VT1728I2CPASSTHROUGHSCPCOMMANDPARAM.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct stMiscellaneousSingleCommand
	{
		/// <summary>
		/// paramType and paramSrcID carry the numbers of etMiscellaneousSingleCommandParamType and
		/// etMiscellaneousSingleCommandSourceID. The 4-byte float completes the 12 bytes.
		/// </summary>
		public uint paramType;
		public uint paramSrcID;
		public float flValue;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct stMiscellaneousMultipleCommands
	{
		public uint dwCount;
		/// <summary>
		/// Points to dwCount stMiscellaneousSingleCommand entries of 12 bytes each, so 5 commands
		/// occupy 60 bytes. On 64-bit the pointer is padded to offset 8, making the block 16 bytes.
		/// </summary>
		public IntPtr ptMiscellaneousSingleCommandArray;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct stVT1728I2CPassthroughProfileDetails
	{
		public uint dwIndex;
		public uint dwCount;
		/// <summary>
		/// dwIndex and dwCount fill the first 8 bytes, so the pointer lands at offset 8 on both
		/// 32-bit and 64-bit. The array it references uses the same 12-byte command entries as
		/// stMiscellaneousMultipleCommands.
		/// </summary>
		public IntPtr ptMiscellaneousSingleCommandArray;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct stVT1728I2CPassthroughProfileDetailsEx
	{
		public uint dwIndex;
		public uint dwCount;
		public IntPtr ptMiscellaneousSingleCommandArray;
		/// <summary>
		/// Appending the mask keeps the first three fields at the same offsets as
		/// stVT1728I2CPassthroughProfileDetails. On 64-bit the mask is at offset 16 and the block
		/// pads to 24 bytes; on 32-bit it is at offset 12 and the block is 16.
		/// </summary>
		public uint dwGenreBitwiseMask;
	}

	/// <summary>
	/// The four bytes of an effect value, read as a float or an int.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct UnionBytesEffect
	{
		/// <summary>
		/// All views start at offset 0, so writing any one of them changes the others. On a
		/// little-endian machine EffectByte1 is the lowest byte of EffectInt: setting EffectInt to
		/// 1 gives bytes 01 00 00 00. Filling the four bytes from ParamValue and then reading
		/// EffectFloat or EffectInt, chosen by ParamType, recovers the value without conversion.
		/// </summary>
		[FieldOffset(0)] public byte EffectByte1;
		[FieldOffset(1)] public byte EffectByte2;
		[FieldOffset(2)] public byte EffectByte3;
		[FieldOffset(3)] public byte EffectByte4;
		[FieldOffset(0)] public float EffectFloat;
		[FieldOffset(0)] public int EffectInt;
	}

	/// <summary>
	/// The values of stEffectsParamDetail.ParamType.
	/// </summary>
	public static class EFieldValueType
	{
		/// <summary>
		/// FLOAT is 0, INT is 1 and SHORT is 2. MeltazoControlParamInfoType numbers its float and
		/// uint32 types differently, so values from the two sets must not be mixed.
		/// </summary>
		public const uint SB_EFFECT_PARAM_FLOAT = 0;
		public const uint SB_EFFECT_PARAM_INT = 1;
		public const uint SB_EFFECT_PARAM_SHORT = 2;
	}
	#endregion

	#region -- jack pin configuration (the fields of the pin configuration word) --
	/// <summary>
	/// Each field holds one decoded part of the configuration word as its own value. The struct has
	/// no code that packs or unpacks bits, so the caller does the shifting and masking.
	/// </summary>
	public struct PinConfig
	{
		public PinSequence Sequence;
		public PinAssociation DefAssociation;
		public uint Misc;
		public PinColor Color;
		public PinConnType ConnType;
		public PinDefaultDevice DefDevice;
		public PinLocation03 Location1;
		public PinLocation45 Location2;
		public PinConnectivity Connectivity;
	}

	/// <summary>
	/// Enums with few or no members still accept any int through a cast, so a decoded field can
	/// hold a value with no name here; default(T) is 0 for each of them. PinSequence.HP is 15 and
	/// PinLocation03.Front is 2.
	/// </summary>
	public enum PinSequence { HP = 0xF }
	public enum PinAssociation { Group }
	public enum PinLocation03 { Front = 0x2 }
	public enum PinLocation45 { }
	public enum PinColor { }
	public enum PinConnType { }
	public enum PinDefaultDevice { }
	public enum PinConnectivity { }
	#endregion

	#region -- enums --
	/// <summary>
	/// The values follow position, so None is 0, GraphicEQ is 1 and CustomEQ is 2.
	/// </summary>
	public enum etEQType
	{
		eEQType_None,
		eEQType_GraphicEQ,
		eEQType_CustomEQ
	}

	public enum etMultiplexOutputs : uint
	{
	}

	/// <summary>
	/// Preset_13 is 13 and GEMSiBXModePre1 follows at 14. Off is 0xFFFFFFFF, uint.MaxValue, so it
	/// can never equal a preset number. Presets 1 to 12 have no names and are reached by casting.
	/// </summary>
	public enum etCustomEQActiveMultibandPreset : uint
	{
		eCustomEQActiveMulBandPreset_Preset_0 = 0,
		eCustomEQActiveMulBandPreset_Preset_13 = 13,
		eCustomEQActiveMulBandPreset_GEMSiBXModePre1 = 14,
		eEQActivePreset_Off = 0xFFFFFFFF
	}

	/// <summary>
	/// Value 1 has no member here, so a cast from 1 yields an unnamed value.
	/// </summary>
	public enum MeltazoControlParamInfoType
	{
		TypeFLOAT = 0,
		TypeUINT32 = 2
	}

	/// <summary>
	/// Groups start at 1, so default(etEffectGroupID), which is 0, names no group.
	/// </summary>
	public enum etEffectGroupID : uint
	{
		eEffectGroupID_CMSS3D = 1,
		eEffectGroupID_VoiceEffect = 2
	}

	/// <summary>
	/// The 32 members are numbered by position, from 0 to 31. Inserting or reordering a member
	/// changes every later number, so new members belong at the end.
	/// </summary>
	public enum etCMSS3DEffect : uint
	{
		eCMSS3DEffect_Speaker_ON_OFF,
		eCMSS3DEffect_Speakers_Level,
		eCMSS3DEffect_DPlus_ON_OFF,
		eCMSS3DEffect_DPlus_Level,
		eCMSS3DEffect_SmartVolume_ON_OFF,
		eCMSS3DEffect_SmartVolume_Level,
		eCMSS3DEffect_SmartVolume_Mode,
		eCMSS3DEffect_Crystalizer_ON_OFF,
		eCMSS3DEffect_Crystalizer_Level,
		eCMSS3DEffect_Equalizer_ON_OFF,
		eCMSS3DEffect_Equalizer_Gain,
		/// <summary>
		/// Equalizer_Band_1 is 11, so band n is 10 + n; for example, Band_4 is 14 and Band_10 is
		/// 20.
		/// </summary>
		eCMSS3DEffect_Equalizer_Band_1,
		eCMSS3DEffect_Equalizer_Band_2,
		eCMSS3DEffect_Equalizer_Band_3,
		eCMSS3DEffect_Equalizer_Band_4,
		eCMSS3DEffect_Equalizer_Band_5,
		eCMSS3DEffect_Equalizer_Band_6,
		eCMSS3DEffect_Equalizer_Band_7,
		eCMSS3DEffect_Equalizer_Band_8,
		eCMSS3DEffect_Equalizer_Band_9,
		eCMSS3DEffect_Equalizer_Band_10,
		eCMSS3DEffect_Live3D_ON_OFF,
		eCMSS3DEffect_Live3D_Level,
		eCMSS3DEffect_BASS_Frequency,
		eCMSS3DEffect_BASS_ON_OFF,
		eCMSS3DEffect_BASS_Level,
		eCMSS3DEffect_Master_ON_OFF,
		eCMSS3DEffect_SmartVolumePlus_Mode,
		eCMSS3DEffect_Surround_Mode,
		eCMSS3DEffect_Speaker_Virtualization_Mode,
		eCMSS3DEffect_Dolby_40,
		eCMSS3DEffect_DigitalPlus_Mode
	}

	/// <summary>
	/// Numbered by position from UseApp at 0 to FX2_OnOff at 12. Pitch is 3, and F1 to F3 are 5 to
	/// 7.
	/// </summary>
	public enum etVoicefxEffect : uint
	{
		eVoicefxEffect_UseApp,
		eVoicefxEffect_Enabled,
		eVoicefxEffect_Off,
		eVoicefxEffect_Pitch,
		eVoicefxEffect_Formants,
		eVoicefxEffect_F1,
		eVoicefxEffect_F2,
		eVoicefxEffect_F3,
		eVoicefxEffect_Quiver,
		eVoicefxEffect_Modulation,
		eVoicefxEffect_Variability,
		eVoicefxEffect_FX1_Active,
		eVoicefxEffect_FX2_OnOff
	}

	/// <summary>
	/// The firmware's command numbers: the SCP query list of CTHIDRpALibrary under shorter names.
	/// DialogPlusMode is not in that list and takes the next number after its last entry.
	/// </summary>
	public enum etMiscellaneousSingleCommandParamType : uint
	{
		/// <summary>
		/// Every member is cast from the library's enum, so these numbers follow that enum, and the
		/// alphabetical order here does not affect any value.
		/// </summary>
		ParamType_AECEnable = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_AECEnable,
		ParamType_BassManagementCrossoverFrequency = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_BassManagementCrossoverFrequency,
		ParamType_BassManagementEnable = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_BassManagementEnable,
		ParamType_CMSS3DEnable = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_CMSS3DEnable,
		ParamType_CMSS3DImmersion = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_CMSS3DImmersion,
		ParamType_CMSS3DMode = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_CMSS3DMode,
		ParamType_CalibratorCenterEQEnable = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_CalibratorCenterEQEnable,
		ParamType_CalibratorChannelDelayCenter = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelDelayCenter,
		ParamType_CalibratorChannelDelayLeft = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelDelayLeft,
		ParamType_CalibratorChannelDelayRearLeft = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelDelayRearLeft,
		ParamType_CalibratorChannelDelayRearRight = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelDelayRearRight,
		ParamType_CalibratorChannelDelayRight = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelDelayRight,
		ParamType_CalibratorChannelDelaySideLeft = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelDelaySideLeft,
		ParamType_CalibratorChannelDelaySideRight = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelDelaySideRight,
		ParamType_CalibratorChannelDelaySubwoofer = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelDelaySubwoofer,
		ParamType_CalibratorChannelInverseCenter = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelInverseCenter,
		ParamType_CalibratorChannelInverseLeft = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelInverseLeft,
		ParamType_CalibratorChannelInverseRearLeft = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelInverseRearLeft,
		ParamType_CalibratorChannelInverseRearRight = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelInverseRearRight,
		ParamType_CalibratorChannelInverseRight = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelInverseRight,
		ParamType_CalibratorChannelInverseSideLeft = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelInverseSideLeft,
		ParamType_CalibratorChannelInverseSideRight = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelInverseSideRight,
		ParamType_CalibratorChannelInverseSubwoofer = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelInverseSubwoofer,
		ParamType_CalibratorChannelLevelCenter = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelLevelCenter,
		ParamType_CalibratorChannelLevelLeft = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelLevelLeft,
		ParamType_CalibratorChannelLevelRearLeft = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelLevelRearLeft,
		ParamType_CalibratorChannelLevelRearRight = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelLevelRearRight,
		ParamType_CalibratorChannelLevelRight = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelLevelRight,
		ParamType_CalibratorChannelLevelSideLeft = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelLevelSideLeft,
		ParamType_CalibratorChannelLevelSideRight = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelLevelSideRight,
		ParamType_CalibratorChannelLevelSubwoofer = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelLevelSubwoofer,
		ParamType_CrystalizerEnable = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_CrystalizerEnable,
		ParamType_CrystalizerLevel = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_CrystalizerLevel,
		ParamType_DialogPlusEnable = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_DialogPlusEnable,
		ParamType_DialogPlusStrength = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_DialogPlusStrength,
		ParamType_DolbyDigitalDecoderDynamicRange = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_DolbyDigitalDecoderDynamicRange,
		ParamType_GraphicEQBand0Gain = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_GraphicEQBand0Gain,
		ParamType_GraphicEQBand1Gain = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_GraphicEQBand1Gain,
		ParamType_GraphicEQBand2Gain = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_GraphicEQBand2Gain,
		ParamType_GraphicEQBand3Gain = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_GraphicEQBand3Gain,
		ParamType_GraphicEQBand4Gain = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_GraphicEQBand4Gain,
		ParamType_GraphicEQBand5Gain = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_GraphicEQBand5Gain,
		ParamType_GraphicEQBand6Gain = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_GraphicEQBand6Gain,
		ParamType_GraphicEQBand7Gain = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_GraphicEQBand7Gain,
		ParamType_GraphicEQBand8Gain = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_GraphicEQBand8Gain,
		ParamType_GraphicEQBand9Gain = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_GraphicEQBand9Gain,
		ParamType_GraphicEQEnable = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_GraphicEQEnable,
		ParamType_GraphicEQPreampGain = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_GraphicEQPreampGain,
		ParamType_MasterMute = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MasterMute,
		ParamType_MasterVolume = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MasterVolume,
		ParamType_MicEQEnable = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicEQEnable,
		ParamType_MicEQGain0 = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicEQGain0,
		ParamType_MicEQGain1 = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicEQGain1,
		ParamType_MicEQGain2 = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicEQGain2,
		ParamType_MicEQGain3 = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicEQGain3,
		ParamType_MicEQGain4 = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicEQGain4,
		ParamType_MicEQGain5 = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicEQGain5,
		ParamType_MicEQGain6 = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicEQGain6,
		ParamType_MicEQGain7 = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicEQGain7,
		ParamType_MicReverbAirAbsorptionHF = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbAirAbsorptionHF,
		ParamType_MicReverbDecayHFLimit = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbDecayHFLimit,
		ParamType_MicReverbDecayTime = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbDecayTime,
		ParamType_MicReverbDecayTimeScale = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbDecayTimeScale,
		ParamType_MicReverbDetuneDepth = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbDetuneDepth,
		ParamType_MicReverbDetuneRate = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbDetuneRate,
		ParamType_MicReverbDetuneRateScale = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbDetuneRateScale,
		ParamType_MicReverbDiffusion = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbDiffusion,
		ParamType_MicReverbEchoDepth = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbEchoDepth,
		ParamType_MicReverbEchoRate = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbEchoRate,
		ParamType_MicReverbEchoRateScale = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbEchoRateScale,
		ParamType_MicReverbEnable = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbEnable,
		ParamType_MicReverbHFCutoff = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbHFCutoff,
		ParamType_MicReverbHFDecayRatio = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbHFDecayRatio,
		ParamType_MicReverbLFCutoff = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbLFCutoff,
		ParamType_MicReverbLFDecayRatio = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbLFDecayRatio,
		ParamType_MicReverbLevelMic1 = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbLevelMic1,
		ParamType_MicReverbReflectDelay = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbReflectDelay,
		ParamType_MicReverbReflectDelayScale = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbReflectDelayScale,
		ParamType_MicReverbReflectLevel = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbReflectLevel,
		ParamType_MicReverbReflectLevelScale = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbReflectLevelScale,
		ParamType_MicReverbReflectPanAzimuth = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbReflectPanAzimuth,
		ParamType_MicReverbReflectPanDiverge = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbReflectPanDiverge,
		ParamType_MicReverbReverbDelay = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbReverbDelay,
		ParamType_MicReverbReverbDelayScale = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbReverbDelayScale,
		ParamType_MicReverbReverbPanAzimuth = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbReverbPanAzimuth,
		ParamType_MicReverbReverbPanDivert = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbReverbPanDivert,
		ParamType_MicReverbReverbScale = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbReverbScale,
		ParamType_MicReverbRoomHF = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbRoomHF,
		ParamType_MicReverbRoomLF = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbRoomLF,
		ParamType_MicReverbRoomLevel = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbRoomLevel,
		ParamType_MicReverbSize = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicReverbSize,
		ParamType_MicSVMEnable = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicSVMEnable,
		ParamType_MicSVMStrength = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_MicSVMStrength,
		ParamType_NoiseReductionEnable = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_NoiseReductionEnable,
		ParamType_NoiseReductionStrength = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_NoiseReductionStrength,
		ParamType_SVMEnable = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_SVMEnable,
		ParamType_SVMMode = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_SVMMode,
		ParamType_SVMPlusMode = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_SVMPlusMode,
		ParamType_SVMStrength = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_SVMStrength,
		ParamType_SpeakerConfiguration = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_SpeakerConfiguration,
		ParamType_SpeakerEQEnable = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_SpeakerEQEnable,
		ParamType_SubWooferBoost = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_SubWooferBoost,
		/// <summary>
		/// Unknown is mapped like the rest, so its number is whatever the library assigns.
		/// </summary>
		ParamType_Unknown = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_Unknown,
		ParamType_VoiceFXContourDepth = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_VoiceFXContourDepth,
		ParamType_VoiceFXEnable = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_VoiceFXEnable,
		ParamType_VoiceFXEnvelopeModulation = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_VoiceFXEnvelopeModulation,
		ParamType_VoiceFXFormant1Freq = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_VoiceFXFormant1Freq,
		ParamType_VoiceFXFormant2Freq = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_VoiceFXFormant2Freq,
		ParamType_VoiceFXFormant3Freq = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_VoiceFXFormant3Freq,
		ParamType_VoiceFXPitchModulation = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_VoiceFXPitchModulation,
		ParamType_VoiceFXPitchVariability = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_VoiceFXPitchVariability,
		ParamType_VoiceFXQuiverDepth = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_VoiceFXQuiverDepth,
		ParamType_VoiceFocusEnable = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_VoiceFocusEnable,
		ParamType_VoiceFocusWedgeAngle = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_VoiceFocusWedgeAngle,
		ParamType_XBassCrossoverFrequency = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_XBassCrossoverFrequency,
		ParamType_XBassEnable = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_XBassEnable,
		ParamType_XBassStrength = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_XBassStrength,
		/// <summary>
		/// Treble is the one library entry without an alias in this enum; DialogPlusMode is its
		/// number plus one.
		/// </summary>
		ParamType_DialogPlusMode = (uint)VT1728MELTAZOSCPQUERY_ParamType.VT1728MELTAZOSCPQUERY_ParamType_Treble + 1
	}

	public enum etMiscellaneousSingleCommandSourceID : uint
	{
		/// <summary>
		/// Only these three source numbers have names here; any other number from the library's
		/// source enum can be carried only by casting.
		/// </summary>
		SourceID_NotApplicable = (uint)VT1728MELTAZOSCPQUERY_SourceID.VT1728MELTAZOSCPQUERY_SourceID_NotApplicable,
		SourceID_Mic2 = (uint)VT1728MELTAZOSCPQUERY_SourceID.VT1728MELTAZOSCPQUERY_SourceID_Mic2,
		SourceID_Unknown = (uint)VT1728MELTAZOSCPQUERY_SourceID.VT1728MELTAZOSCPQUERY_SourceID_Unknown
	}
	#endregion
}

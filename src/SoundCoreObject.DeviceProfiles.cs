/*
 * Wraps a native parameter get/set interface for audio device profiles, microphone configuration,
 * battery, jacks, Bluetooth identity, firmware string and batched miscellaneous commands. Most
 * public methods follow one pattern: return false unless bIsInitialized, build a parameter ID
 * (through NewParamID or by filling CurrentContext, feature and parameter fields by hand),
 * allocate an unmanaged HGlobal buffer sized to the struct, marshal the request into it, call
 * GetParamValueEx or SetParamValueEx, marshal the answer back from that same buffer and free it.
 * The list readers either loop an index until a get fails or walk a native array that the native
 * side allocates, released afterwards with CoTaskMemFree. Private helpers split packed 32-bit jack
 * configuration words into small bit fields for GetJackInfoList.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Meltazo
{
	public partial class SoundCoreObject
	{
		/// <summary>
		/// Enumerates sources by index, starting at 0, with one GetParamValueEx call per index, and
		/// stops at the first failing call. The list is cleared before the initialization check, so
		/// an uninitialized call returns false with an empty list. The result is true only when at
		/// least one source was read.
		/// </summary>
		public bool GetMicrophoneConfigSourceList(MeltazoControlID AID, List<VellaZa._stMicrophoneConfigSourceInfo> AMicrophoneConfigSrcList)
		{
			// clear the destination list
			AMicrophoneConfigSrcList.Clear();

			// exit in case not initialized
			if (!bIsInitialized)
				return false;

			// prepare parameters
			VellaZa._stParam paramMicConfigSrc = NewParamID(AID);
			VellaZa._stMicrophoneConfigSourceInfo MicConfigSrcData = new VellaZa._stMicrophoneConfigSourceInfo();
			// The index is the request key; the native side writes its answer into the same buffer
			// the request was marshalled into.
			MicConfigSrcData.index = 0;

			VellaZa._PARAM_DATA MicConfigSrcParamData = new VellaZa._PARAM_DATA();
			// One buffer serves every pass of the loop and is freed once after it.
			MicConfigSrcParamData.paramData	= Marshal.AllocHGlobal( Marshal.SizeOf( MicConfigSrcData ) );
			MicConfigSrcParamData.paramSize	= (uint)Marshal.SizeOf( MicConfigSrcData );

			// enumerate 
			uint uiMicConfigSrcCount = 0;
			do
			{
				// The request is marshalled again on each pass because the previous call overwrote
				// the buffer with its result; this also puts the next index in place. After two
				// successful reads, index is 2 here.
				Marshal.StructureToPtr(MicConfigSrcData, MicConfigSrcParamData.paramData, false);

				// This is the loop's only exit. If calls succeed for indexes 0, 1 and 2 and fail
				// at 3, the list ends with three entries.
				if (GetParamValueEx(paramMicConfigSrc, ref MicConfigSrcParamData) != true)
				{
					break;
				}

				// convert data into the struct
				VellaZa._stMicrophoneConfigSourceInfo resMicConfig = new VellaZa._stMicrophoneConfigSourceInfo();
				resMicConfig = (VellaZa._stMicrophoneConfigSourceInfo)Marshal.PtrToStructure(MicConfigSrcParamData.paramData, typeof(VellaZa._stMicrophoneConfigSourceInfo));
				Util.PrintDebug("Enum Microphone Config Source: " + uiMicConfigSrcCount + ": " + resMicConfig.source);

				// add data into the destination list
				AMicrophoneConfigSrcList.Add(resMicConfig);

				// advance counter
				MicConfigSrcData.index++;
				uiMicConfigSrcCount++;
			}
			while (true);

			// release back memory
			Marshal.FreeHGlobal(MicConfigSrcParamData.paramData);

			// return
			return (AMicrophoneConfigSrcList.Count > 0);
		}

		/// <summary>
		/// Sends the source ID as the request and reads the type bitmask back. ATypeBitmask is
		/// written only when the call succeeds, so on failure it keeps the caller's value.
		/// </summary>
		public bool GetMicrophoneConfigTypeBitmask(MeltazoControlID AID, VellaZa._etMicrophoneConfigSource ASourceID, ref uint ATypeBitmask)
		{
			// exit in case not initialized
			if (!bIsInitialized)
				return false;

			// call the actual method
			bool bResult = false;

			// prepare parameters
			VellaZa._stParam paramMicConfigTypeEx = NewParamID(AID);
			VellaZa._stMicrophoneConfigTypeInfo MicConfigTypeEx = new VellaZa._stMicrophoneConfigTypeInfo();
			// The source field selects which source's type bitmask the native side fills in.
			MicConfigTypeEx.source = ASourceID;

			VellaZa._PARAM_DATA MicConfigTypeParamData = new VellaZa._PARAM_DATA();
			MicConfigTypeParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(MicConfigTypeEx));
			MicConfigTypeParamData.paramSize = (uint)Marshal.SizeOf(MicConfigTypeEx);

			Marshal.StructureToPtr(MicConfigTypeEx, MicConfigTypeParamData.paramData, false);
			if (GetParamValueEx(paramMicConfigTypeEx, ref MicConfigTypeParamData) == true)
			{
				VellaZa._stMicrophoneConfigTypeInfo resMicConfig = new VellaZa._stMicrophoneConfigTypeInfo();
				resMicConfig = (VellaZa._stMicrophoneConfigTypeInfo)Marshal.PtrToStructure(MicConfigTypeParamData.paramData, typeof(VellaZa._stMicrophoneConfigTypeInfo));

				// Only the type field is copied out; the echoed source is used just for the debug
				// line.
				ATypeBitmask = resMicConfig.type;
				Util.PrintDebug("Enum Microphone Config Type Bitmask: " + resMicConfig.source + " / " + resMicConfig.type);

				bResult = true;
			}

			// release back memory
			Marshal.FreeHGlobal(MicConfigTypeParamData.paramData);

			return bResult;
		}

		/// <summary>
		/// The caller's struct is both the request and the destination. It is replaced by the
		/// native answer only on success and is left as passed on failure.
		/// </summary>
		public bool GetBatteryInfo(MeltazoControlID AID, ref stBatteryInfo ABatteryInfo)
		{
			// exit in case not initialized
			if (!bIsInitialized)
				return false;

			// call the actual method
			bool bResult = false;

			// prepare parameters
			VellaZa._stParam paramBatteryInfo = NewParamID(AID);

			VellaZa._PARAM_DATA BatteryInfoParamData = new VellaZa._PARAM_DATA();
			// The buffer size comes from the marshalled size of the caller's struct type, so the
			// native side must expect exactly that layout.
			BatteryInfoParamData.paramData	= Marshal.AllocHGlobal(Marshal.SizeOf(ABatteryInfo));
			BatteryInfoParamData.paramSize	= (uint)Marshal.SizeOf(ABatteryInfo);

			Marshal.StructureToPtr(ABatteryInfo, BatteryInfoParamData.paramData, false);
			if (GetParamValueEx(paramBatteryInfo, ref BatteryInfoParamData) == true)
			{
				// convert data into the struct
				ABatteryInfo = (stBatteryInfo)Marshal.PtrToStructure(BatteryInfoParamData.paramData, typeof(stBatteryInfo));
				Util.PrintDebug("Battery Info: Max Level " + ABatteryInfo.MaxLevel + " / Min Level " + ABatteryInfo.MinLevel + " / Step Size " + ABatteryInfo.StepSize);

				bResult = true;
			}

			// release back memory
			Marshal.FreeHGlobal(BatteryInfoParamData.paramData);

			// return
			return bResult;
		}

		/// <summary>
		/// Returns true whenever the object is initialized, whatever GetParamValueEx reports. When
		/// the get fails, AProfileData stays as the caller passed it.
		/// </summary>
		public bool GetProfileEfxParamData(MeltazoControlID AID, ref stProfileEfxParamData AProfileData)
		{
			// exit in case not initialized
			if (!bIsInitialized)
				return false;

			// prepare parameters
			VellaZa._stParam paramValue = NewParamID(AID);

			VellaZa._PARAM_DATA ProfileEfxParamData = new VellaZa._PARAM_DATA();
			ProfileEfxParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(AProfileData));
			ProfileEfxParamData.paramSize = (uint)Marshal.SizeOf(AProfileData);
			Marshal.StructureToPtr(AProfileData, ProfileEfxParamData.paramData, false);
			if (GetParamValueEx(paramValue, ref ProfileEfxParamData))
			{
				stProfileEfxParamData resProfileEfxParamData = new stProfileEfxParamData();
				resProfileEfxParamData = (stProfileEfxParamData)Marshal.PtrToStructure(ProfileEfxParamData.paramData, typeof(stProfileEfxParamData));

				Util.PrintDebug("Profile Efx: " + resProfileEfxParamData.ProfileEfx + " Valid: " + resProfileEfxParamData.bIsValid);
				// Only these two fields are copied back; any other fields of AProfileData keep the
				// values the caller supplied.
				AProfileData.ProfileEfx = resProfileEfxParamData.ProfileEfx;
				AProfileData.bIsValid	= resProfileEfxParamData.bIsValid;
			}
			// release allocated memory
			Marshal.FreeHGlobal(ProfileEfxParamData.paramData);

			return true;
		}

		/// <summary>
		/// On success the whole caller struct is replaced by the native answer; the result reports
		/// whether the get succeeded.
		/// </summary>
		public bool GetProfileInfo(MeltazoControlID AID, ref stProfileInfo AProfileInfo)
		{
			// exit in case not initialized
			if (!bIsInitialized)
				return false;

			// call the actual method
			bool bResult = false;

			// Because the struct is passed by ref, IsAutoSave is cleared in the caller's copy
			// before the request is marshalled. The request therefore always carries false there,
			// and on failure the caller sees it reset to false.
			AProfileInfo.IsAutoSave = false;

			// prepare parameters
			VellaZa._stParam paramValue = NewParamID(AID);

			VellaZa._PARAM_DATA ParamData = new VellaZa._PARAM_DATA();
			ParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(AProfileInfo));
			ParamData.paramSize = (uint)Marshal.SizeOf(AProfileInfo);
			Marshal.StructureToPtr(AProfileInfo, ParamData.paramData, false);
			if (GetParamValueEx(paramValue, ref ParamData) == true)
			{
				// convert data into the struct
				AProfileInfo = (stProfileInfo)Marshal.PtrToStructure(ParamData.paramData, typeof(stProfileInfo));
				Util.PrintDebug("Profile Info: Index " + AProfileInfo.ProfileIndex + " / MainID " + AProfileInfo.ProfileMainID + " / SubID " + AProfileInfo.ProfileSubID + " / IsDefault " + AProfileInfo.IsDefault + " / IsCustomizable " + AProfileInfo.IsCustomizable + " / IsAutoSave " + AProfileInfo.IsAutoSave);

				bResult = true;
			}

			// release back memory
			Marshal.FreeHGlobal(ParamData.paramData);

			return bResult;
		}

		/// <summary>
		/// Builds the parameter ID by hand rather than through NewParamID: the current context, the
		/// effects-profile feature and the ProfileInfo parameter. It then writes the caller's
		/// struct and returns SetParamValueEx's result; AProfileInfo is not changed.
		/// </summary>
		public bool SetProfileInfo(ref stProfileInfo AProfileInfo)
		{
			// exit in case not initialized
			if (!bIsInitialized)
				return false;

			// call the actual method
			bool bResult = false;
		
			// prepare parameters
			VellaZa._stParam paramSetProfileInfo = new VellaZa._stParam();
			// CurrentContext is read at call time, so the write goes to whichever context is
			// current when the method runs.
			paramSetProfileInfo.contextId = CurrentContext;
			paramSetProfileInfo.featureId = VellaZa._etFeature.eFeature_EffectsProfile;
			paramSetProfileInfo.paramId.paramIdEffectsProfile = VellaZa._etParamEffectsProfile.eParamEffectsProfile_ProfileInfo;

			VellaZa._PARAM_DATA ParamData = new VellaZa._PARAM_DATA();
			ParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(AProfileInfo));
			Marshal.StructureToPtr(AProfileInfo, ParamData.paramData, false);
			ParamData.paramSize = (uint)Marshal.SizeOf(AProfileInfo);

			bResult = SetParamValueEx(paramSetProfileInfo, ref ParamData);

			Marshal.FreeHGlobal(ParamData.paramData);

			return bResult;
		}

		/// <summary>
		/// Same hand-built write as SetProfileInfo, aimed at the ProfileName parameter of the
		/// effects-profile feature. The struct is only sent, never read back.
		/// </summary>
		public bool SetProfileName(ref stProfileName AProfileName)
		{
			// exit in case not initialized
			if (!bIsInitialized)
				return false;

			// call the actual method
			bool bResult = false;
		
			// prepare parameters
			VellaZa._stParam paramSetProfileInfo = new VellaZa._stParam();
			paramSetProfileInfo.contextId = CurrentContext;
			paramSetProfileInfo.featureId = VellaZa._etFeature.eFeature_EffectsProfile;
			paramSetProfileInfo.paramId.paramIdEffectsProfile = VellaZa._etParamEffectsProfile.eParamEffectsProfile_ProfileName;

			VellaZa._PARAM_DATA ParamData = new VellaZa._PARAM_DATA();
			ParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(AProfileName));
			Marshal.StructureToPtr(AProfileName, ParamData.paramData, false);
			ParamData.paramSize = (uint)Marshal.SizeOf(AProfileName);

			bResult = SetParamValueEx(paramSetProfileInfo, ref ParamData);

			Marshal.FreeHGlobal(ParamData.paramData);

			return bResult;
		}

		/// <summary>
		/// On success the caller's struct is overwritten with the active profile index and dirty
		/// flag. On failure it is left unchanged and false is returned.
		/// </summary>
		public bool GetActiveProfile(MeltazoControlID AID, ref stActiveProfile AActiveProfile)
		{
			// exit in case not initialized
			if (!bIsInitialized)
				return false;

			// call the actual method
			bool bResult = false;
		
			// prepare parameters
			VellaZa._stParam paramValue = NewParamID(AID);

			VellaZa._PARAM_DATA ParamData = new VellaZa._PARAM_DATA();
			ParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(AActiveProfile));
			ParamData.paramSize = (uint)Marshal.SizeOf(AActiveProfile);
			Marshal.StructureToPtr(AActiveProfile, ParamData.paramData, false);
			if (GetParamValueEx(paramValue, ref ParamData) == true)
			{
				// convert data into the struct
				AActiveProfile = (stActiveProfile)Marshal.PtrToStructure(ParamData.paramData, typeof(stActiveProfile));
				Util.PrintDebug("Profile Active Index: " + AActiveProfile.ProfileIndex + " / IsDirty " + AActiveProfile.IsDirty);

				bResult = true;
			}

			// release back memory
			Marshal.FreeHGlobal(ParamData.paramData);

			return bResult;
		}

		/// <summary>
		/// Copying is a plain parameter write: the struct describing the copy goes to the
		/// CopyProfile parameter, and the result is SetParamValueEx's result.
		/// </summary>
		public bool CopyProfile(ref stCopyProfile AProfileInfo)
		{
			// exit in case not initialized
			if (!bIsInitialized)
				return false;

			// call the actual method
			bool bResult = false;
		
			// prepare parameters
			VellaZa._stParam paramSetProfileInfo = new VellaZa._stParam();
			paramSetProfileInfo.contextId = CurrentContext;
			paramSetProfileInfo.featureId = VellaZa._etFeature.eFeature_EffectsProfile;
			paramSetProfileInfo.paramId.paramIdEffectsProfile = VellaZa._etParamEffectsProfile.eParamEffectsProfile_CopyProfile;

			VellaZa._PARAM_DATA ParamData = new VellaZa._PARAM_DATA();
			ParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(AProfileInfo));
			Marshal.StructureToPtr(AProfileInfo, ParamData.paramData, false);
			ParamData.paramSize = (uint)Marshal.SizeOf(AProfileInfo);

			bResult = SetParamValueEx(paramSetProfileInfo, ref ParamData);

			Marshal.FreeHGlobal(ParamData.paramData);

			return bResult;
		}

		/// <summary>
		/// Swapping is a write of the caller's struct to the SwapProfile parameter, built like
		/// CopyProfile.
		/// </summary>
		public bool SwapProfile(ref stSwapProfile AProfileInfo)
		{
			// exit in case not initialized
			if (!bIsInitialized)
				return false;

			// call the actual method
			bool bResult = false;
		
			// prepare parameters
			VellaZa._stParam paramSetProfileInfo = new VellaZa._stParam();
			paramSetProfileInfo.contextId = CurrentContext;
			paramSetProfileInfo.featureId = VellaZa._etFeature.eFeature_EffectsProfile;
			paramSetProfileInfo.paramId.paramIdEffectsProfile = VellaZa._etParamEffectsProfile.eParamEffectsProfile_SwapProfile;

			VellaZa._PARAM_DATA ParamData = new VellaZa._PARAM_DATA();
			ParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(AProfileInfo));
			Marshal.StructureToPtr(AProfileInfo, ParamData.paramData, false);
			ParamData.paramSize = (uint)Marshal.SizeOf(AProfileInfo);

			bResult = SetParamValueEx(paramSetProfileInfo, ref ParamData);

			Marshal.FreeHGlobal(ParamData.paramData);

			return bResult;
		}

		/// <summary>
		/// Works in two steps. The get returns a header holding a count and a pointer to a native
		/// array of stEffectsParamDetail. Each element is then copied into the list, and the array
		/// is freed. The list is cleared first, so on any failure it is empty.
		/// </summary>
		public bool GetProfileEffectList(MeltazoControlID AID, uint AProfileIndex, List<stEffectsParamDetail> AEffectParamList)
		{
			// clear the destination list
			AEffectParamList.Clear();

			// exit in case not initialized
			if (!bIsInitialized)
				return false;

			// call the actual method

			// obtain output info through normal API call
			stProfileEffectsDetail resEffectsDetail = new stProfileEffectsDetail();
			// ProfileIndex in the request selects which profile's effects the native side
			// describes.
			resEffectsDetail.ProfileIndex = AProfileIndex;

			// prepare parameters
			VellaZa._stParam paramValue = NewParamID(AID);

			VellaZa._PARAM_DATA EffectsDetailParamData = new VellaZa._PARAM_DATA();
			EffectsDetailParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(resEffectsDetail));
			EffectsDetailParamData.paramSize = (uint)Marshal.SizeOf(resEffectsDetail);
			Marshal.StructureToPtr(resEffectsDetail, EffectsDetailParamData.paramData, false);
			// do actual call and convert data into the struct
			bool bResult = GetParamValueEx(paramValue, ref EffectsDetailParamData);
			if (bResult == true)
			{
				resEffectsDetail = (stProfileEffectsDetail)Marshal.PtrToStructure(EffectsDetailParamData.paramData, typeof(stProfileEffectsDetail));
				UInt32 uiNumberOfEffectsParam = resEffectsDetail.NumEffectsParam;
				Util.PrintDebug("Profile Detail: Num Effects " + resEffectsDetail.NumEffectsParam);

				// obtain detail of effect parameters
				IntPtr ipEffectsParamDetail = resEffectsDetail.EffectsParamDetail;
				// Walks the array by stride. With NumEffectsParam 3 and an element size of 16
				// bytes, elements are read at p, p+16 and p+32.
				for (int i=0; i<(int)uiNumberOfEffectsParam; i++)
				{
					stEffectsParamDetail resEffectsParamDetailEx = new stEffectsParamDetail();
					resEffectsParamDetailEx = (stEffectsParamDetail)Marshal.PtrToStructure(ipEffectsParamDetail, typeof(stEffectsParamDetail));
					Util.PrintDebug("Profile Detail: Effects " + i + " / ID 0x" + resEffectsParamDetailEx.ProfileEffectID.ToString("X") + " / ParamID 0x" + resEffectsParamDetailEx.ProfileEffectParamID.ToString("X") + " / Value " + Util.ConvertToStringX(resEffectsParamDetailEx.ParamValue) + " / Type " + resEffectsParamDetailEx.ParamType);
					AEffectParamList.Add(resEffectsParamDetailEx);

					// The pointer is advanced through Int64 arithmetic so the full 64-bit address
					// is kept. The stride is the managed marshal size, which must match the native
					// element size.
					ipEffectsParamDetail = (IntPtr)((Int64)ipEffectsParamDetail + Marshal.SizeOf(resEffectsParamDetailEx));
				}

				// Freed only in the success branch, after every element has been copied; the list
				// holds managed copies, so its entries remain valid.
				CoTaskMemFree(resEffectsDetail.EffectsParamDetail);
			}

			// release back memory
			Marshal.FreeHGlobal(EffectsDetailParamData.paramData);

			return bResult;
		}

		/// <summary>
		/// Same two-step read as GetProfileEffectList, with a genre bitmask added to the request;
		/// elements are copied without a per-element debug line.
		/// </summary>
		public bool GetProfileEffectListEx(MeltazoControlID AID, uint AProfileIndex, uint AGenreBitwiseMask, List<stEffectsParamDetail> AEffectParamList)
		{
			// clear the destination list
			AEffectParamList.Clear();

			// exit in case not initialized
			if (!bIsInitialized)
				return false;

			// call the actual method

			// obtain output info through normal API call
			stProfileEffectsDetailEx resEffectsDetailEx = new stProfileEffectsDetailEx();
			resEffectsDetailEx.ProfileIndex = AProfileIndex;
			// The genre bitmask goes with the request and is the only input that differs from
			// GetProfileEffectList.
			resEffectsDetailEx.dwGenreBitwiseMask = AGenreBitwiseMask;

			// prepare parameters
			VellaZa._stParam paramValue = NewParamID(AID);

			VellaZa._PARAM_DATA EffectsDetailParamData = new VellaZa._PARAM_DATA();
			EffectsDetailParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(resEffectsDetailEx));
			EffectsDetailParamData.paramSize = (uint)Marshal.SizeOf(resEffectsDetailEx);
			Marshal.StructureToPtr(resEffectsDetailEx, EffectsDetailParamData.paramData, false);
			// do actual call and convert data into the struct
			bool bResult = GetParamValueEx(paramValue, ref EffectsDetailParamData);
			if (bResult == true)
			{
				resEffectsDetailEx = (stProfileEffectsDetailEx)Marshal.PtrToStructure(EffectsDetailParamData.paramData, typeof(stProfileEffectsDetailEx));
				UInt32 uiNumberOfEffectsParam = resEffectsDetailEx.NumEffectsParam;
				Util.PrintDebug("Profile DetailEx: Num Effects " + resEffectsDetailEx.NumEffectsParam);

				// obtain detail of effect parameters
				IntPtr ipEffectsParamDetail = resEffectsDetailEx.EffectsParamDetail;
				for (int i=0; i<(int)uiNumberOfEffectsParam; i++)
				{
					stEffectsParamDetail resEffectsParamDetailEx = new stEffectsParamDetail();
					resEffectsParamDetailEx = (stEffectsParamDetail)Marshal.PtrToStructure(ipEffectsParamDetail, typeof(stEffectsParamDetail));
					AEffectParamList.Add(resEffectsParamDetailEx);

					ipEffectsParamDetail = (IntPtr)((Int64)ipEffectsParamDetail + Marshal.SizeOf(resEffectsParamDetailEx));
				}

				CoTaskMemFree(resEffectsDetailEx.EffectsParamDetail);
			}

			// release back memory
			Marshal.FreeHGlobal(EffectsDetailParamData.paramData);

			return bResult;
		}

		/// <summary>
		/// Always targets the ProfileName control ID. The caller's struct, including dwIndex, is
		/// sent as the request. Returns true whenever initialized; on a failed get the struct is
		/// left unchanged.
		/// </summary>
		public bool GetProfileName(ref stProfileName AProfileName)
		{
			// exit in case not initialized
			if (!bIsInitialized)
				return false;

			// prepare parameters
			VellaZa._stParam paramValue = NewParamID(MeltazoControlID.ProfileName);

			VellaZa._PARAM_DATA ProfileNameParamData = new VellaZa._PARAM_DATA();
			ProfileNameParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(AProfileName));
			ProfileNameParamData.paramSize = (uint)Marshal.SizeOf(AProfileName);
			Marshal.StructureToPtr(AProfileName, ProfileNameParamData.paramData, false);
			if (GetParamValueEx(paramValue, ref ProfileNameParamData))
			{
				// convert data into the struct
				AProfileName = (stProfileName)Marshal.PtrToStructure(ProfileNameParamData.paramData, typeof(stProfileName));
				Util.PrintDebug("Profile Name: Index " + AProfileName.dwIndex + " / Name " + AProfileName.szName);
			}
			// release back memory
			Marshal.FreeHGlobal(ProfileNameParamData.paramData);

			return true;
		}

		/// <summary>
		/// The caller's struct, including its index, is sent as the request and replaced on
		/// success. True is returned whenever initialized, even when the get fails.
		/// </summary>
		public bool GetProfileAvatarID(MeltazoControlID AID, ref stProfileAvatarID AProfileAvatarID)
		{
			// exit in case not initialized
			if (!bIsInitialized)
				return false;

			// prepare parameters
			VellaZa._stParam paramValue = NewParamID(AID);

			VellaZa._PARAM_DATA ProfileAvatarIDParamData = new VellaZa._PARAM_DATA();
			ProfileAvatarIDParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(AProfileAvatarID));
			ProfileAvatarIDParamData.paramSize = (uint)Marshal.SizeOf(AProfileAvatarID);
			Marshal.StructureToPtr(AProfileAvatarID, ProfileAvatarIDParamData.paramData, false);
			if (GetParamValueEx(paramValue, ref ProfileAvatarIDParamData))
			{
				// convert data into the struct
				AProfileAvatarID = (stProfileAvatarID)Marshal.PtrToStructure(ProfileAvatarIDParamData.paramData, typeof(stProfileAvatarID));
				Util.PrintDebug("Profile Avatar: Index " + AProfileAvatarID.index + " / ID " + AProfileAvatarID.AvatarID);
			}
			// release back memory
			Marshal.FreeHGlobal(ProfileAvatarIDParamData.paramData);

			return true;
		}

		/// <summary>
		/// Splits a 32-bit jack configuration word into fields: sequence in bits 0-3, association
		/// 4-7, misc 8-11, color 12-15, connection type 16-19, default device 20-23, Location1
		/// 24-27, Location2 28-29 and connectivity 30-31. For 0x01014010 that gives sequence 0,
		/// association 1, misc 0, color 4, connection type 1, device 0, Location1 1, Location2 0,
		/// connectivity 0.
		/// </summary>
		void GetJackPinConfig(uint AJackConfig, ref PinConfig APinConfig)
		{
			// decomposing info
			uint tmpPinConfig = AJackConfig & 0x0Fu;
			try
			{
				APinConfig.Sequence = (PinSequence)tmpPinConfig;
			}
			catch
			{
				APinConfig.Sequence = PinSequence.HP;
			}

			tmpPinConfig = (AJackConfig >> 0x04) & 0x0Fu;
			try
			{
				APinConfig.DefAssociation = (PinAssociation)tmpPinConfig;
			}
			catch
			{
				APinConfig.DefAssociation = PinAssociation.Group;
			}

			// Misc is kept as the raw nibble number rather than an enum.
			APinConfig.Misc = (AJackConfig >> 0x08) & 0x0Fu;

			tmpPinConfig = (AJackConfig >> 0x0C) & 0x0Fu;
			APinConfig.Color = (PinColor)tmpPinConfig;

			tmpPinConfig = (AJackConfig >> 0x10) & 0x0Fu;
			APinConfig.ConnType = (PinConnType)tmpPinConfig;

			tmpPinConfig = (AJackConfig >> 0x14) & 0x0Fu;
			APinConfig.DefDevice = (PinDefaultDevice)tmpPinConfig;

			tmpPinConfig = (AJackConfig >> 0x18) & 0x0Fu;
			try
			{
				APinConfig.Location1 = (PinLocation03)tmpPinConfig;
			}
			catch
			{
				APinConfig.Location1 = PinLocation03.Front;
			}

			// The location byte is split in two: its low nibble goes to Location1 and the next two
			// bits, masked with 0x03, go to Location2.
			tmpPinConfig = (AJackConfig >> 0x1C) & 0x03u;
			APinConfig.Location2 = (PinLocation45)tmpPinConfig;

			// The top two bits of the word hold connectivity, so the shift by 30 leaves nothing
			// above them to mask out.
			tmpPinConfig = (AJackConfig >> 0x1E) & 0x03u;
			APinConfig.Connectivity = (PinConnectivity)tmpPinConfig;
		}

		/// <summary>
		/// The order is the low nibble of the extended configuration word, so it ranges from 0 to
		/// 15.
		/// </summary>
		int GetJackPinConfigExOrder(uint APinConfigEx)
		{
			return (int)(APinConfigEx & 0x0Fu);
		}

		/// <summary>
		/// The info type sits in bits 8-11. Values 0, 1 and 2 map to the three kinds; any other
		/// value, 3 to 15, falls back to the same kind as 0.
		/// </summary>
		JackConfigExInfoType GetJackPinConfigExInfoType(uint APinConfigEx)
		{
			int tmpInfoType = (int)((APinConfigEx >> 8) & 0x0Fu);
			switch (tmpInfoType)
			{
				case 0: return JackConfigExInfoType.configExHPComboJackInfo;
				case 1: return JackConfigExInfoType.configExDuplicateJackLocationInfo;
				case 2: return JackConfigExInfoType.configExMultiJackLinkInfo;
				default: return JackConfigExInfoType.configExHPComboJackInfo;
			}
		}

		/// <summary>
		/// Bits 12-15 count as a custom jack only when the info type is the headphone-combo kind,
		/// including the fallback values. For 0x00003005 that gives type 0, custom jack 3 and order
		/// 5; any other type yields 0.
		/// </summary>
		int GetJackPinConfigExCustomJack(uint APinConfigEx)
		{
			if (GetJackPinConfigExInfoType(APinConfigEx) == JackConfigExInfoType.configExHPComboJackInfo)
			{
				return (int)((APinConfigEx >> 12) & 0x0Fu);
			}
			else
			{
				// no custom jack
				return 0;
			}
		}

		/// <summary>
		/// Bits 16-19 are read only when the info type is 1. For 0x00020101 that gives duplicate
		/// location 2 and order 1; any other type returns 0.
		/// </summary>
		int GetJackPinConfigExDuplicateLocation(uint APinConfigEx)
		{
			if (GetJackPinConfigExInfoType(APinConfigEx) == JackConfigExInfoType.configExDuplicateJackLocationInfo)
			{
				return (int)((APinConfigEx >> 16) & 0x0Fu);
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// The jack status word holds connection flags in its low 16 bits and detected/enabled
		/// flags in its high 16 bits. Each enabled jack is queried for its configuration. Returns
		/// true once the status word is read, even if no jack is enabled or every query fails;
		/// returns false if the status read fails or the object is uninitialized.
		/// </summary>
		public bool GetJackInfoList(List<JackStatus> AJackInfoList)
		{
			// clear the destination list
			AJackInfoList.Clear();

			// exit in case not initialized
			if (!bIsInitialized)
				return false;

			// get jack connectivity
			UInt32 uiJackStatus;
			if (GetParamInt(MeltazoControlID.JackStatus, out uiJackStatus))
			{
				// With status 0x00050001 the enabled mask is 0x0005, so jacks 0 and 2 are queried;
				// jack 0 is reported connected and jack 2 is not.
				uint jacksDetectedEnableMask = uiJackStatus >> 16;

				// prepare parameters
				VellaZa._stParam paramValue = NewParamID(MeltazoControlID.JackInfo);

				stJackInfo resJackInfo = new stJackInfo();
				VellaZa._PARAM_DATA ParamData = new VellaZa._PARAM_DATA();
				ParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(resJackInfo));
				ParamData.paramSize = (uint)Marshal.SizeOf(resJackInfo);

				// Sixteen passes cover the sixteen bits of the enabled mask.
				for (int i=0; i<16; i++)
				{
					int tmpPinMask = 0x01 << i;
					if ((jacksDetectedEnableMask & tmpPinMask) == tmpPinMask)
					{
						// The request key is the single-bit mask, not the index: jack 2 is
						// requested as 4, while JackID stores 2.
						resJackInfo.jack = (uint)tmpPinMask;
						Marshal.StructureToPtr(resJackInfo, ParamData.paramData, false);

						// A failed query skips that jack without notice, so the list can be
						// shorter than the number of enabled bits.
						if (GetParamValueEx(paramValue, ref ParamData))
						{
							stJackInfo resJackInfoEx = new stJackInfo();
							resJackInfoEx = (stJackInfo)Marshal.PtrToStructure(ParamData.paramData, typeof(stJackInfo));

							// create jack status object
							JackStatus tmpJackStatus = new JackStatus();
							tmpJackStatus.JackID = i;

							// connected or not
							tmpJackStatus.Connected = ((uiJackStatus & tmpPinMask) == tmpPinMask);

							// ConfigEx
							tmpJackStatus.ConfigExOrder = GetJackPinConfigExOrder(resJackInfoEx.jackConfigEx);
							tmpJackStatus.ConfigExCustomJack = GetJackPinConfigExCustomJack(resJackInfoEx.jackConfigEx);
							tmpJackStatus.ConfigExDupLocation = GetJackPinConfigExDuplicateLocation(resJackInfoEx.jackConfigEx);

							// config
							tmpJackStatus.Config = new PinConfig();
							// Config is created first and then filled through ref by the decoder.
							GetJackPinConfig(resJackInfoEx.jackConfig, ref tmpJackStatus.Config);

							// display status
							Util.PrintDebug("Jack Config: ");
							Util.PrintDebug("Jack ID: " + tmpJackStatus.JackID);
							Util.PrintDebug("Jack Connected: " + tmpJackStatus.Connected);
							Util.PrintDebug("Jack Pin Config Ex: 0x" + resJackInfoEx.jackConfigEx.ToString("X")
								+ " / Order: 0x" + tmpJackStatus.ConfigExOrder.ToString("X")
								+ " / Custom: 0x" + tmpJackStatus.ConfigExCustomJack.ToString("X")
								+ " / Dup Loc: 0x" + tmpJackStatus.ConfigExDupLocation.ToString("X"));
							Util.PrintDebug("Jack Pin Config: 0x"  + resJackInfoEx.jackConfig.ToString("X"));
							Util.PrintDebug("Jack Pin Config: " + tmpJackStatus.Config.Color + "/"
								+ tmpJackStatus.Config.Connectivity + "/"
								+ tmpJackStatus.Config.ConnType + "/"
								+ tmpJackStatus.Config.DefAssociation + "/"
								+ tmpJackStatus.Config.DefDevice + "/"
								+ tmpJackStatus.Config.Location1 + "/"
								+ tmpJackStatus.Config.Location2 + "/"
								+ tmpJackStatus.Config.Misc + "/"
								+ tmpJackStatus.Config.Sequence);

							// add to destination list
							AJackInfoList.Add(tmpJackStatus);
						}
					}
				}

				// release back memory
				Marshal.FreeHGlobal(ParamData.paramData);

				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Always targets the Bluetooth device-info control ID. Returns true whenever initialized;
		/// on a failed get the caller's struct is left as passed.
		/// </summary>
		public bool GetBluetoothDeviceInfo(ref stBluetoothDeviceInfo ABluetoothDeviceInfo)
		{
			// exit in case not initialized
			if (!bIsInitialized)
				return false;

			// prepare parameters
			VellaZa._stParam paramValue = NewParamID(MeltazoControlID.AdvBluetoothDeviceInfo);

			VellaZa._PARAM_DATA BluetoothDeviceInfoParamData = new VellaZa._PARAM_DATA();
			BluetoothDeviceInfoParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(ABluetoothDeviceInfo));
			BluetoothDeviceInfoParamData.paramSize = (uint)Marshal.SizeOf(ABluetoothDeviceInfo);
			Marshal.StructureToPtr(ABluetoothDeviceInfo, BluetoothDeviceInfoParamData.paramData, false);
			if (GetParamValueEx(paramValue, ref BluetoothDeviceInfoParamData))
			{
				// convert data into the struct
				ABluetoothDeviceInfo = (stBluetoothDeviceInfo)Marshal.PtrToStructure(BluetoothDeviceInfoParamData.paramData, typeof(stBluetoothDeviceInfo));
				Util.PrintDebug("BluetoothDeviceInfo: VID 0x" + ABluetoothDeviceInfo.VendorID.ToString("X")
					+ "/ PID 0x" + ABluetoothDeviceInfo.ProductID.ToString("X")
					+ " / BroadcastName " + ABluetoothDeviceInfo.BluetoothBroadcastName);
 			}
			// release back memory
			Marshal.FreeHGlobal(BluetoothDeviceInfoParamData.paramData);

			return true;
		}

		/// <summary>
		/// Unlike the Bluetooth reader, the result reflects whether the get succeeded. The struct
		/// is replaced only on success.
		/// </summary>
		public bool GetFirmwareVersionStringEx(ref stFirmwareVersionStringEx AFirmwareVersionStringEx)
		{
			// exit in case not initialized
			if (!bIsInitialized)
				return false;

			// call the actual method
			bool bResult = false;

			// prepare parameters
			VellaZa._stParam paramValue = NewParamID(MeltazoControlID.AdvFirmwareVersionStringEx);


			VellaZa._PARAM_DATA FirmwareVersionStringExParamData = new VellaZa._PARAM_DATA();
			FirmwareVersionStringExParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(AFirmwareVersionStringEx));
			FirmwareVersionStringExParamData.paramSize = (uint)Marshal.SizeOf(AFirmwareVersionStringEx);

			Marshal.StructureToPtr(AFirmwareVersionStringEx, FirmwareVersionStringExParamData.paramData, false);
			if (GetParamValueEx(paramValue, ref FirmwareVersionStringExParamData) == true)
			{
				AFirmwareVersionStringEx = (stFirmwareVersionStringEx)Marshal.PtrToStructure(FirmwareVersionStringExParamData.paramData, typeof(stFirmwareVersionStringEx));

				bResult = true;
			}

			// release back memory
			Marshal.FreeHGlobal(FirmwareVersionStringExParamData.paramData);

			return bResult;
		}

		/// <summary>
		/// Sends a list of commands as one write. Each command is copied into an array, laid out
		/// back to back in one HGlobal block, and described by a header holding the count and a
		/// pointer to that block. The header goes into a second block passed to SetParamValueEx,
		/// and both blocks are freed afterwards. An empty list returns false without any native
		/// call, and the list itself is not modified.
		/// </summary>
		public bool SetMiscellaneousMultipleCommand(ref List<stMiscellaneousSingleCommand> miscellaneousCommandList)
		{
			// exit in case not initialized
			if (!bIsInitialized)
				return false;

			// call the actual method
			bool bResult = false;

			int iMiscellaneousCommandListCount = miscellaneousCommandList.Count;

			if (iMiscellaneousCommandListCount > 0)
			{
				// The intermediate array copies only paramType, paramSrcID and flValue from each
				// list entry; any other fields start at their defaults.
				stMiscellaneousSingleCommand[] resMiscellaneousCommandList = new stMiscellaneousSingleCommand[iMiscellaneousCommandListCount];
				for (int i = 0; i < iMiscellaneousCommandListCount; ++i)
				{
					resMiscellaneousCommandList[i] = new stMiscellaneousSingleCommand();
					resMiscellaneousCommandList[i].paramType = miscellaneousCommandList[i].paramType;
					resMiscellaneousCommandList[i].paramSrcID = miscellaneousCommandList[i].paramSrcID;
					resMiscellaneousCommandList[i].flValue = miscellaneousCommandList[i].flValue;
				}

				stMiscellaneousMultipleCommands MiscellaneousMultipleCommands = new stMiscellaneousMultipleCommands();

				MiscellaneousMultipleCommands.dwCount = (UInt32)iMiscellaneousCommandListCount;
				// The block holds count times element size bytes; three commands with a 12-byte
				// element would need 36 bytes.
				MiscellaneousMultipleCommands.ptMiscellaneousSingleCommandArray = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(stMiscellaneousSingleCommand)) * iMiscellaneousCommandListCount);
				IntPtr tmpArray = MiscellaneousMultipleCommands.ptMiscellaneousSingleCommandArray;

				for (int i = 0; i < iMiscellaneousCommandListCount; ++i)
				{	
					Marshal.StructureToPtr(resMiscellaneousCommandList[i], tmpArray, false);
					// Each command is marshalled at the running pointer, which then moves on by
					// one element size, keeping the array contiguous as the header's single
					// pointer requires.
					tmpArray = (IntPtr)((Int64)tmpArray + Marshal.SizeOf(resMiscellaneousCommandList[i]));
				}

				// prepare parameters
				VellaZa._stParam paramSetMultipleCommands = new VellaZa._stParam();
				paramSetMultipleCommands.contextId = CurrentContext;
				paramSetMultipleCommands.featureId = VellaZa._etFeature.eFeature_Miscellaneous;
				paramSetMultipleCommands.paramId.paramIdMiscellaneous = VellaZa._etParamMiscellaneous.eParamMiscellaneous_MultipleCommands;

				VellaZa._PARAM_DATA ParamData = new VellaZa._PARAM_DATA();
				ParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(MiscellaneousMultipleCommands));
				// The header carries only the array's address, so the array block must stay
				// allocated until SetParamValueEx returns; it is released after that call.
				Marshal.StructureToPtr(MiscellaneousMultipleCommands, ParamData.paramData, false);
				ParamData.paramSize = (uint)Marshal.SizeOf(MiscellaneousMultipleCommands);

				bResult = SetParamValueEx(paramSetMultipleCommands, ref ParamData);

				Marshal.FreeHGlobal(ParamData.paramData);

				if (MiscellaneousMultipleCommands.ptMiscellaneousSingleCommandArray != IntPtr.Zero)
				{
					// Free the unmanaged memory.
					Marshal.FreeHGlobal(MiscellaneousMultipleCommands.ptMiscellaneousSingleCommandArray);
				}
			}

			return bResult;
		}
	}
}

/*
 * Mirrors the effect profiles stored on an audio device in a local list, tracks which one is
 * active, and reports every change through one status event. InitializeProfileList reads the
 * profile count and each profile's info through the sound-core object, then
 * UpdateCurrentFWSavedProfileIndex matches the device's active profile index against that list.
 * Device notifications enter through UpdateFWSavedProfile, which filters by endpoint and routes
 * each control ID to a refresh, a cache invalidation or an event. Per-profile effect details load
 * lazily in InitializeFWSavedProfile, and IfCurrentProfileModified compares them with a cache of
 * current device values that is filled on first use and cleared on every list rebuild. Selecting,
 * saving and restoring write the profile's device index back through SetParamInt.
 */
using System.Collections.Generic;

using System.Collections;

using System.Windows.Media;

using System.Windows;

using etProfileTypeID = CTHIDRpALibrary.PROFILETYPEID;
namespace Meltazo
{
	public class MeltazoFWSavedProfile
	{
		/// <summary>
		/// Subscribers receive the sender, the kind of change and a flag passed through unchanged
		/// from the call that triggered the event.
		/// </summary>
		public delegate void MeltazoFWSavedProfileStatusChangedEventHandler(object sender, MeltazoFWSavedProfileStatusID AID, bool AUpdateProfileDetailNow);

		/// <summary>
		/// A list position (the "slot" or "enum index") is not the device ProfileIndex: the two
		/// diverge when device index 0 is skipped or a profile's info read fails. On scratch-slot
		/// hardware the last entry is the scratch slot.
		/// </summary>
		private List<FWSavedProfileObject> FWSavedProfileList;

		/// <summary>
		/// Null when the control lacks the effects-profile feature or none was given; every device
		/// access checks for null first.
		/// </summary>
		private SoundCoreObject SndCoreObject;

		/// <summary>
		/// Optional; the name lookups fall back to it only when it has been set.
		/// </summary>
		private MeltazoAppSavedProfile MalAppProfileMgr;

		/// <summary>
		/// Backing delegate for the event below; null while nobody is subscribed.
		/// </summary>
		private MeltazoFWSavedProfileStatusChangedEventHandler ci;

		private CTAudioLibrary AudioLibrary;

		private bool UpdateCallbackForTHXSurround = true;

		/// <summary>
		/// Position in FWSavedProfileList, not a device index; -1 means no profile is selected.
		/// </summary>
		private int _currentFWSavedProfileindex = -1;

		/// <summary>
		/// Cached display name of the current profile; an empty string means it is unresolved and
		/// the next GetCurrentFWSavedProfileProfileName call recomputes it.
		/// </summary>
		private string strCurrentFWSavedProfileName = "";

		/// <summary>
		/// The bounds check also guards against a stale index after the list was rebuilt shorter.
		/// </summary>
		public FWSavedProfileObject CurrentFWSavedProfile
		{
			get
			{
				if (CurrentFWSavedProfileIndex >= 0 && CurrentFWSavedProfileIndex < FWSavedProfileList.Count)
				{
					return FWSavedProfileList[CurrentFWSavedProfileIndex];
				}
				return null;
			}
		}

		/// <summary>
		/// The index is passed unchanged to the app profile manager; the result is empty when no
		/// manager is set.
		/// </summary>
		public string GetAppSavedProfileNameMatchedWithFWDetail(uint nFWSavedProfileIndex)
		{
			string result = "";
			if (MalAppProfileMgr != null)
			{
				result = MalAppProfileMgr.GetMatchedProfileNameFromFWDetail(nFWSavedProfileIndex);
			}
			return result;
		}

		/// <summary>
		/// The image comes from the stored AvatarID plus the hardware ID, so it needs no device
		/// query.
		/// </summary>
		public ImageSource CurrentFWSavedProfileAvatar
		{
			get
			{
				if (CurrentFWSavedProfileIndex >= 0 && CurrentFWSavedProfileIndex < FWSavedProfileList.Count)
				{
					return MeltazoFWSavedProfileUtil.GetFWSavedProfileAvatarImageSource(FWSavedProfileList[CurrentFWSavedProfileIndex].AvatarID, AudioLibrary.HardwareID);
				}
				return null;
			}
		}

		/// <summary>
		/// The setter raises ProfileSelectedChanged only on a real change and always with the
		/// detail flag false; UpdateCurrentFWSavedProfileIndex writes the field directly so it can
		/// pass its own flag.
		/// </summary>
		private int CurrentFWSavedProfileIndex
		{
			get
			{
				return _currentFWSavedProfileindex;
			}
			set
			{
				if (_currentFWSavedProfileindex != value)
				{
					_currentFWSavedProfileindex = value;
					CallMeltazoFWSavedProfileStatusChanged(MeltazoFWSavedProfileStatusID.ProfileSelectedChanged, false);
				}
			}
		}

		/// <summary>
		/// On scratch-slot hardware the scratch entry is excluded: a list of 5 entries reports 4.
		/// </summary>
		public int FWSavedProfileCount
		{
			get
			{
				if (ProductInfo.HasScratchSlotInFWProfile(AudioLibrary.HardwareID))
				{
					return FWSavedProfileList.Count - 1;
				}
				return FWSavedProfileList.Count;
			}
		}

		/// <summary>
		/// Unlike FWSavedProfileCount, this counts the raw list, scratch slot included.
		/// </summary>
		public bool HasFWSavedProfile
		{
			get
			{
				return FWSavedProfileList.Count > 0;
			}
		}

		public event MeltazoFWSavedProfileStatusChangedEventHandler MeltazoFWSavedProfileStatusChanged
		{
			add
			{
				ci += value;
			}
			remove
			{
				ci -= value;
			}
		}

		/// <summary>
		/// Resolves the name lazily and caches it until ResetCurrentFWSavedProfileName clears it;
		/// GetProfileNameByEnumIndex also refreshes the cache when asked for the current slot.
		/// </summary>
		public string GetCurrentFWSavedProfileProfileName()
		{
			if (strCurrentFWSavedProfileName == "")
			{
				strCurrentFWSavedProfileName = GetProfileNameByEnumIndex(CurrentFWSavedProfileIndex);
			}
			return strCurrentFWSavedProfileName;
		}

		/// <summary>
		/// With bSetCustom the custom name is pinned, so later lookups for the current slot return
		/// it without resolving; otherwise the cache is emptied and the next lookup recomputes.
		/// </summary>
		public void ResetCurrentFWSavedProfileName(bool bSetCustom = false)
		{
			if (bSetCustom)
			{
				strCurrentFWSavedProfileName = MeltazoUtil.GetCustomPresentName();
			}
			else
			{
				strCurrentFWSavedProfileName = "";
			}
			Util.PrintDebug("ResetCurrentFWSavedProfileName");
		}

		public SoundCoreObject GetSoundCoreObject()
		{
			return SndCoreObject;
		}

		public void SetAppSavedProfileMgr(MeltazoAppSavedProfile AMalAppProfileMgr)
		{
			MalAppProfileMgr = AMalAppProfileMgr;
		}

		/// <summary>
		/// Reports whether the sound core validates the ProfileLoadComplete control; false when
		/// there is no sound core.
		/// </summary>
		public bool SupportShowBusyCursor()
		{
			if (SndCoreObject != null)
			{
				return SndCoreObject.ValidateParamInfo(MeltazoControlID.ProfileLoadComplete);
			}
			return false;
		}

		/// <summary>
		/// The list starts empty and SndCoreObject stays null until InitializeProfileList receives
		/// a sound core.
		/// </summary>
		public MeltazoFWSavedProfile(CTAudioLibrary AudioLib)
		{
			AudioLibrary = AudioLib;
			FWSavedProfileList = new List<FWSavedProfileObject>();
		}

		/// <summary>
		/// The control is kept only if it has the effects-profile feature; otherwise it is dropped,
		/// so the rebuild below yields an empty list and index -1.
		/// </summary>
		public void InitializeProfileList(SoundCoreObject ASndCoreCtrl)
		{
			ClearCurrentValueList();
			FWSavedProfileList.Clear();
			if (ASndCoreCtrl != null && ASndCoreCtrl.HasFeatureID(VellaZa._etFeature.eFeature_EffectsProfile))
			{
				SndCoreObject = ASndCoreCtrl;
			}
			else
			{
				SndCoreObject = null;
			}
			InitializeProfileList();
		}

		/// <summary>
		/// Rebuilds the list from the device. Clearing the current-value cache first keeps
		/// IfCurrentProfileModified from comparing against values read under an earlier state.
		/// Nothing is read unless device control is permitted.
		/// </summary>
		public void InitializeProfileList()
		{
			ClearCurrentValueList();
			FWSavedProfileList.Clear();
			if (SndCoreObject != null && SndCoreObject.DeviceControlPermitted)
			{
				uint AValue;
				// ProfileNum gives the count; device indices 0 to count-1 are queried one by one.
				if (SndCoreObject.GetParamInt(MeltazoControlID.ProfileNum, out AValue))
				{
					SndCoreObject.ValidateParamInfo(MeltazoControlID.ProfileAvatarID);
					for (int i = 0; i < AValue; i++)
					{
						// When the hardware ID equals this string, device index 0 is skipped: with
						// a count of 4 the list holds indices 1, 2 and 3, so slot i maps to device
						// index i+1 if every read succeeds.
						if (i == 0 && !(AudioLibrary.HardwareID != "USB_VID_041E_PID_3247"))
						{
							continue;
						}
						stProfileInfo ProfileInfoValue = default(stProfileInfo);
						ProfileInfoValue.ProfileIndex = (uint)i;
						// A profile whose info read fails is left out, which shifts the
						// slot-to-index mapping further; lookups therefore go through
						// GetSlotIndexByProfileIndex.
						if (SndCoreObject.GetProfileInfo(MeltazoControlID.ProfileInfo, ref ProfileInfoValue))
						{
							FWSavedProfileObject item = new FWSavedProfileObject();
							item.ProfileIndex = ProfileInfoValue.ProfileIndex;
							item.MainIndex = ProfileInfoValue.ProfileMainID;
							item.SubIndex = ProfileInfoValue.ProfileSubID;
							item.IsFactoryDefault = ProfileInfoValue.IsDefault;
							item.IsCustomizable = ProfileInfoValue.IsCustomizable;
							item.IsAutoSave = ProfileInfoValue.IsAutoSave;
							stProfileAvatarID ProfileAvatarValue = default(stProfileAvatarID);
							ProfileAvatarValue.index = (uint)i;
							etProfileTypeID ProfileType = etProfileTypeID.PROFILETYPEID_Device;
							// The avatar is derived from the main and sub IDs rather than read
							// from the device.
							item.AvatarID = (int)MeltazoFWSavedProfileUtil.GetFWSavedProfileAvatarIDFromProfileIndex(ProfileType, item.MainIndex, item.SubIndex);
							FWSavedProfileList.Add(item);
						}
					}
					// After a rebuild the selection is re-matched, and a changed selection is
					// reported with the detail flag set.
					UpdateCurrentFWSavedProfileIndex(true);
				}
				else
				{
					// A failed count read clears the selection; the setter raises the event only
					// if a profile was selected before.
					CurrentFWSavedProfileIndex = -1;
				}
			}
			else
			{
				CurrentFWSavedProfileIndex = -1;
			}
		}

		/// <summary>
		/// Resetting to -1 before the search means a missing active profile or a failed read leaves
		/// nothing selected. Writing the field instead of the property avoids an intermediate event
		/// for -1, so at most one ProfileSelectedChanged is raised, carrying the caller's flag.
		/// </summary>
		public void UpdateCurrentFWSavedProfileIndex(bool AUpdateProfileDetailNow)
		{
			int OrgFWSavedProfileindex = _currentFWSavedProfileindex;
			_currentFWSavedProfileindex = -1;
			if (SndCoreObject != null)
			{
				stActiveProfile ActiveProfile = default(stActiveProfile);
				if (SndCoreObject.GetActiveProfile(MeltazoControlID.ProfileActive, ref ActiveProfile))
				{
					for (int i = 0; i < FWSavedProfileList.Count; i++)
					{
						if (FWSavedProfileList[i].ProfileIndex == ActiveProfile.ProfileIndex)
						{
							_currentFWSavedProfileindex = i;
							break;
						}
					}
				}
			}
			if (OrgFWSavedProfileindex != _currentFWSavedProfileindex)
			{
				CallMeltazoFWSavedProfileStatusChanged(MeltazoFWSavedProfileStatusID.ProfileSelectedChanged, AUpdateProfileDetailNow);
			}
		}

		/// <summary>
		/// Returns the raw device index, not a list position; -1 when there is no sound core or the
		/// read fails.
		/// </summary>
		public int GetCurrentActiveProfileIndex()
		{
			int CurrentActiveProfileIdx = -1;
			if (SndCoreObject != null)
			{
				stActiveProfile ActiveProfile = default(stActiveProfile);
				if (SndCoreObject.GetActiveProfile(MeltazoControlID.ProfileActive, ref ActiveProfile))
				{
					CurrentActiveProfileIdx = (int)ActiveProfile.ProfileIndex;
				}
			}
			return CurrentActiveProfileIdx;
		}

		/// <summary>
		/// Refreshes one entry in place, looked up by device index.
		/// </summary>
		public void UpdateFWSavedProfileInfo(int AProfileIndex, bool AUpdateProfileDetailNow, bool bSendCallback = true)
		{
			Util.PrintDebug("UpdateFWSavedProfileInfo(), AProfileIndex=" + AProfileIndex + ", AUpdateProfileDetailNow=" + AUpdateProfileDetailNow);
			// An unknown device index yields -1, so nothing is read and no event is raised.
			int SlotIndex = GetSlotIndexByProfileIndex((uint)AProfileIndex);
			if (SlotIndex >= 0 && SlotIndex < FWSavedProfileList.Count && SndCoreObject != null)
			{
				stProfileInfo ProfileInfoValue = default(stProfileInfo);
				ProfileInfoValue.ProfileIndex = (uint)AProfileIndex;
				if (SndCoreObject.GetProfileInfo(MeltazoControlID.ProfileInfo, ref ProfileInfoValue))
				{
					FWSavedProfileList[SlotIndex].ProfileIndex = ProfileInfoValue.ProfileIndex;
					FWSavedProfileList[SlotIndex].MainIndex = ProfileInfoValue.ProfileMainID;
					FWSavedProfileList[SlotIndex].SubIndex = ProfileInfoValue.ProfileSubID;
					FWSavedProfileList[SlotIndex].IsFactoryDefault = ProfileInfoValue.IsDefault;
					FWSavedProfileList[SlotIndex].IsCustomizable = ProfileInfoValue.IsCustomizable;
					FWSavedProfileList[SlotIndex].IsAutoSave = ProfileInfoValue.IsAutoSave;
					etProfileTypeID ProfileType = etProfileTypeID.PROFILETYPEID_Device;
					FWSavedProfileList[SlotIndex].AvatarID = (int)MeltazoFWSavedProfileUtil.GetFWSavedProfileAvatarIDFromProfileIndex(ProfileType, ProfileInfoValue.ProfileMainID, ProfileInfoValue.ProfileSubID);
					Util.PrintDebug("UpdateFWSavedProfileInfo(), ProfileIndex=" + ProfileInfoValue.ProfileIndex + ", MainID=" + ProfileInfoValue.ProfileMainID + ", SubID=" + ProfileInfoValue.ProfileSubID);
					// The comparison is between a list position and the index from
					// GetScratchSlotProfileIndex; when that returns 9999 no position matches, so
					// ProfileInfoChanged is raised.
					if (SlotIndex == GetScratchSlotProfileIndex())
					{
						Util.PrintDebug("UpdateFWSavedProfileInfo(), ScratchSlot Profileinfo change, do not reset FW listbox!");
					}
					else
					{
						Util.PrintDebug("UpdateFWSavedProfileInfo(), Profileinfo change, Reset FW listbox!");
						CallMeltazoFWSavedProfileStatusChanged(MeltazoFWSavedProfileStatusID.ProfileInfoChanged, AUpdateProfileDetailNow);
					}
				}
			}
		}

		/// <summary>
		/// An unknown device index leaves the list untouched and raises no event.
		/// </summary>
		private void ResetFWSavedProfileIndex(int AProfileIndex, bool AUpdateProfileDetailNow)
		{
			int SlotIndex = GetSlotIndexByProfileIndex((uint)AProfileIndex);
			if (SlotIndex >= 0)
			{
				// The cached effects are dropped so the next InitializeFWSavedProfile call reloads
				// them.
				FWSavedProfileList[SlotIndex].HasInitialized = false;
				CallMeltazoFWSavedProfileStatusChanged(MeltazoFWSavedProfileStatusID.ProfileDetailChanged, AUpdateProfileDetailNow);
			}
		}

		/// <summary>
		/// Returns the live list, not a copy, so changes made by the caller affect this object.
		/// </summary>
		public List<FWSavedProfileObject> GetFWSavedProfileList()
		{
			return FWSavedProfileList;
		}

		/// <summary>
		/// Invokes subscribers synchronously on the calling thread; does nothing with none
		/// attached.
		/// </summary>
		private void CallMeltazoFWSavedProfileStatusChanged(MeltazoFWSavedProfileStatusID AID, bool AUpdateProfileDetailNow)
		{
			if (ci != null)
			{
				ci(this, AID, AUpdateProfileDetailNow);
			}
		}

		public void PauseUpdateForTHXSurround(bool AEnable)
		{
			UpdateCallbackForTHXSurround = AEnable;
		}

		/// <summary>
		/// Loads a profile's effect details once per object. HasInitialized is set before loading,
		/// so an empty or failed read still counts as loaded until something invalidates it; every
		/// non-null profile therefore returns true.
		/// </summary>
		public bool InitializeFWSavedProfile(FWSavedProfileObject AFWSavedProfile)
		{
			if (AFWSavedProfile == null)
			{
				return false;
			}
			if (!AFWSavedProfile.HasInitialized)
			{
				AFWSavedProfile.HasInitialized = true;
				AFWSavedProfile.EffectItemList.Clear();
				if (SndCoreObject != null)
				{
					List<stEffectsParamDetail> ProfileDetailList = new List<stEffectsParamDetail>();
					SndCoreObject.GetProfileEffectList(MeltazoControlID.ProfileDetail, AFWSavedProfile.ProfileIndex, ProfileDetailList);
					for (int i = 0; i < ProfileDetailList.Count; i++)
					{
						// Entries whose effect and parameter IDs map to Invalid are skipped and
						// never compared.
						MeltazoControlID vID = MeltazoUtil.GetEffectMeltazoID(ProfileDetailList[i].ProfileEffectID, ProfileDetailList[i].ProfileEffectParamID);
						if (vID != MeltazoControlID.Invalid)
						{
							AFWSavedProfile.AddFWSavedProfileEffect(vID, ProfileDetailList[i]);
						}
					}
				}
			}
			return AFWSavedProfile.HasInitialized;
		}

		/// <summary>
		/// Rebuilds only for this object's own endpoint, reusing the current sound core, which is
		/// re-checked for the effects-profile feature.
		/// </summary>
		public void HandleFeatureRequery(string AEndpointID)
		{
			if (SndCoreObject != null && !(SndCoreObject.GetEndpointID != AEndpointID))
			{
				InitializeProfileList(SndCoreObject);
			}
		}

		public void UpdateFWSavedProfile(MeltazoControlID AID, uint AProfileIndex, string AEndpointID, bool AUpdateProfileDetailNow = false)
		{
			// Only notifications from this object's own endpoint are handled.
			if (SndCoreObject == null || SndCoreObject.GetEndpointID != AEndpointID)
			{
				return;
			}
			switch (AID)
			{
				// Name changes need no action here.
				case MeltazoControlID.ProfileName:
					break;
				case MeltazoControlID.SBXMasterOnOff:
					UpdateCurrentAvatarMasterOnOff(AUpdateProfileDetailNow);
					break;
				// The two equalizer preset cases mark cached details stale instead of reloading
				// them immediately.
				case MeltazoControlID.EqualizerRemovePreset:
					UpdateFWSavedProfileForEqualizerRemovePreset();
					break;
				case MeltazoControlID.EqualizerSavePreset:
					UpdateFWSavedProfileForEqualizerSavePreset();
					break;
				case MeltazoControlID.ProfileActive:
					Util.PrintDebug("UpdateFWSavedProfile 1, ProfileActive");
					UpdateCurrentFWSavedProfileIndex(AUpdateProfileDetailNow);
					break;
				case MeltazoControlID.ProfileInfo:
					Util.PrintDebug("UpdateFWSavedProfile 1, ProfileInfo, AProfileIndex = " + AProfileIndex);
					UpdateFWSavedProfileInfo((int)AProfileIndex, AUpdateProfileDetailNow);
					break;
				case MeltazoControlID.ProfileDetail:
				case MeltazoControlID.ProfileRestore:
					ResetFWSavedProfileIndex((int)AProfileIndex, AUpdateProfileDetailNow);
					break;
				case MeltazoControlID.ProfileLoadComplete:
					CallMeltazoFWSavedProfileStatusChanged(MeltazoFWSavedProfileStatusID.ProfileLoadCompleted, false);
					break;
				// A copy can change several entries, so the whole list is rebuilt before
				// ProfileInfoChanged is raised.
				case MeltazoControlID.ProfileCopy:
					InitializeProfileList();
					CallMeltazoFWSavedProfileStatusChanged(MeltazoFWSavedProfileStatusID.ProfileInfoChanged, false);
					break;
				case MeltazoControlID.ProfileSave:
				case MeltazoControlID.ProfileLoad:
				case MeltazoControlID.ProfileSwap:
				case MeltazoControlID.ProfileDetailEx:
				case MeltazoControlID.ProfileAvatarID:
				default:
					// Any other ID only refreshes the cached current value. The
					// event is raised only when that ID is already cached and the device read
					// succeeds.
					if (UpdateCurrentValue(AID))
					{
						CallMeltazoFWSavedProfileStatusChanged(MeltazoFWSavedProfileStatusID.MeltazoFeatureChanged, AUpdateProfileDetailNow);
					}
					break;
			}
		}

		/// <summary>
		/// Marks as stale every loaded profile whose stored active equalizer preset value is above
		/// 10, so InitializeFWSavedProfile reloads it. Profiles not yet loaded are skipped because
		/// they have nothing cached.
		/// </summary>
		private void UpdateFWSavedProfileForEqualizerRemovePreset()
		{
			for (int i = 0; i < FWSavedProfileList.Count; i++)
			{
				if (!FWSavedProfileList[i].HasInitialized)
				{
					continue;
				}
				string EqActiveStr = "";
				if (FWSavedProfileList[i].GetFWSavedProfileEffectValueAsString(MeltazoControlID.EqualizerActivePreset, ref EqActiveStr))
				{
					int EqActiveValue = Util.ConvertStringToInt(EqActiveStr);
					if (EqActiveValue > 10)
					{
						FWSavedProfileList[i].HasInitialized = false;
					}
				}
			}
		}

		/// <summary>
		/// Same as the remove case, but a stored value of 0 also marks the profile stale.
		/// </summary>
		private void UpdateFWSavedProfileForEqualizerSavePreset()
		{
			for (int i = 0; i < FWSavedProfileList.Count; i++)
			{
				if (!FWSavedProfileList[i].HasInitialized)
				{
					continue;
				}
				string EqActiveStr = "";
				if (FWSavedProfileList[i].GetFWSavedProfileEffectValueAsString(MeltazoControlID.EqualizerActivePreset, ref EqActiveStr))
				{
					int EqActiveValue = Util.ConvertStringToInt(EqActiveStr);
					if (EqActiveValue == 0 || EqActiveValue > 10)
					{
						FWSavedProfileList[i].HasInitialized = false;
					}
				}
			}
		}

		/// <summary>
		/// A master on/off change is reported to subscribers as an avatar change.
		/// </summary>
		private void UpdateCurrentAvatarMasterOnOff(bool AUpdateProfileDetailNow)
		{
			CallMeltazoFWSavedProfileStatusChanged(MeltazoFWSavedProfileStatusID.ProfileAvatarChanged, AUpdateProfileDetailNow);
		}

		/// <summary>
		/// ProfileLoadStarted is raised before the write and regardless of its outcome; the result
		/// is that of SetParamInt.
		/// </summary>
		public bool SelectFWSavedProfile(FWSavedProfileObject AFWSavedProfile)
		{
			if (AFWSavedProfile == null)
			{
				return false;
			}
			if (SndCoreObject != null)
			{
				CallMeltazoFWSavedProfileStatusChanged(MeltazoFWSavedProfileStatusID.ProfileLoadStarted, false);
				return SndCoreObject.SetParamInt(MeltazoControlID.ProfileLoad, AFWSavedProfile.ProfileIndex);
			}
			return false;
		}

		/// <summary>
		/// Selects by list position; an out-of-range position returns false without raising any
		/// event.
		/// </summary>
		public bool SelectFWSavedProfile(int AIndex)
		{
			bool Result = false;
			if (AIndex >= 0 && AIndex < FWSavedProfileList.Count && SndCoreObject != null)
			{
				CallMeltazoFWSavedProfileStatusChanged(MeltazoFWSavedProfileStatusID.ProfileLoadStarted, false);
				return SndCoreObject.SetParamInt(MeltazoControlID.ProfileLoad, FWSavedProfileList[AIndex].ProfileIndex);
			}
			return Result;
		}

		/// <summary>
		/// The device index is written as given, without checking it against the list.
		/// </summary>
		public bool SelectFWSavedProfileByProfileIndex(uint AProfileIndex)
		{
			if (SndCoreObject != null)
			{
				CallMeltazoFWSavedProfileStatusChanged(MeltazoFWSavedProfileStatusID.ProfileLoadStarted, false);
				return SndCoreObject.SetParamInt(MeltazoControlID.ProfileLoad, AProfileIndex);
			}
			return false;
		}

		/// <summary>
		/// Returns false when no profile is current.
		/// </summary>
		public bool SaveCurrentFWSavedProfile()
		{
			return SaveFWSavedProfile(CurrentFWSavedProfile);
		}

		/// <summary>
		/// Writes the profile's device index to ProfileSave; false for a null profile or no sound
		/// core.
		/// </summary>
		private bool SaveFWSavedProfile(FWSavedProfileObject AFWSavedProfile)
		{
			if (AFWSavedProfile == null)
			{
				return false;
			}
			if (SndCoreObject != null)
			{
				return SndCoreObject.SetParamInt(MeltazoControlID.ProfileSave, AFWSavedProfile.ProfileIndex);
			}
			return false;
		}

		/// <summary>
		/// Writes the profile's device index to ProfileRestore; the ProfileRestore notification
		/// later marks its cached details stale.
		/// </summary>
		private bool RestoreFWSavedProfile(FWSavedProfileObject AFWSavedProfile)
		{
			if (AFWSavedProfile == null)
			{
				return false;
			}
			if (SndCoreObject != null)
			{
				return SndCoreObject.SetParamInt(MeltazoControlID.ProfileRestore, AFWSavedProfile.ProfileIndex);
			}
			return false;
		}

		/// <summary>
		/// Only auto-save profiles prompt the user; OK leads to a restore followed by a reload. The
		/// result is false when there is no current profile, the profile is not auto-save, or the
		/// user cancels.
		/// </summary>
		public bool ResetCurrentFWSavedProfile(bool IsProfileModified)
		{
			bool Result = false;
			FWSavedProfileObject CurrentFWSavedProfile = this.CurrentFWSavedProfile;
			if (CurrentFWSavedProfile != null)
			{
				int DoAction = 0;
				if (CurrentFWSavedProfile.IsAutoSave)
				{
					string ResStrMessage;
					// The message choice depends on there being one counted profile whose main ID
					// is 65 or above; otherwise the message includes the profile's resolved name.
					if (FWSavedProfileCount == 1 && CurrentFWSavedProfile.MainIndex >= 65)
					{
						ResStrMessage = MeltazoUtil.GetResourceString("resStrConfirmToRestoreCVProfile");
					}
					else
					{
						string CurrentSelectedProfileName = GetCurrentFWSavedProfileProfileName();
						ResStrMessage = string.Format(MeltazoUtil.GetResourceString("resStrConfirmToRestoreProfile"), CurrentSelectedProfileName);
					}
					MessageBoxResult ret = MeltazoUtil.ShowMessageBox(ResStrMessage, App.AppTitle, MessageBoxButton.OKCancel, MessageBoxResult.None);
					if (ret == MessageBoxResult.OK)
					{
						DoAction = 2;
					}
				}
				if (DoAction > 0)
				{
					if (DoAction == 1)
					{
						Result = SelectFWSavedProfile(CurrentFWSavedProfile);
					}
					else if (DoAction == 2)
					{
						// The non-short-circuit & runs the select even when the restore write
						// fails, and the result is true only if both succeed.
						Result = RestoreFWSavedProfile(CurrentFWSavedProfile) & SelectFWSavedProfile(CurrentFWSavedProfile);
					}
				}
			}
			return Result;
		}

		/// <summary>
		/// Returns true when the value cannot be validated or read, and otherwise the device's
		/// master on/off state.
		/// </summary>
		private bool IsSBXMasterOn()
		{
			bool Result = true;
			bool value;
			if (SndCoreObject != null && SndCoreObject.ValidateParamInfo(MeltazoControlID.SBXMasterOnOff) && SndCoreObject.GetParamBool(MeltazoControlID.SBXMasterOnOff, out value))
			{
				Result = value;
			}
			return Result;
		}

		/* current value list */

		private Hashtable CurrentValueList = new Hashtable();
		/// <summary>
		/// The cache maps control IDs to string values; emptying it makes the next
		/// InitializeCurrentValue re-read everything from the device.
		/// </summary>
		private void ClearCurrentValueList()
		{
			CurrentValueList.Clear();
		}

		/// <summary>
		/// Loads the current profile's details, fills the value cache if empty, and returns true at
		/// the first effect whose stored string differs from the current one, e.g. a stored band
		/// value "3" against a current "5". IDs missing from the cache return "Invalid" and are
		/// skipped.
		/// </summary>
		public bool IfCurrentProfileModified()
		{
			FWSavedProfileObject AFWSavedProfile = CurrentFWSavedProfile;
			// A null current profile makes InitializeFWSavedProfile return false, so the result is
			// false.
			if (InitializeFWSavedProfile(AFWSavedProfile))
			{
				InitializeCurrentValue();
				for (int idx = 0; idx < AFWSavedProfile.EffectItemList.Count; idx++)
				{
					MeltazoControlID vID = AFWSavedProfile.EffectItemList[idx].MalCtrlID;
					string strCurrentValue = GetCurrentValueAsString(vID);
					if (strCurrentValue != "Invalid")
					{
						string strProfileValue = AFWSavedProfile.EffectItemList[idx].ParamDetailString;
						Util.PrintDebug("sProfileValue " + strProfileValue + ", sCurrent " + strCurrentValue);
						if (strCurrentValue != strProfileValue)
						{
							Util.PrintDebug("Profile has modified: " + vID + " P: " + strProfileValue + " C: " + strCurrentValue);
							return true;
						}
					}
				}
			}
			return false;
		}

		/** Avatar related methods **/
		public ImageSource GetProfileAvatarByEnumIndex(int AIndex)
		{
			// AIndex must be a valid list position; the List indexer throws otherwise.
			int nAvatarID = FWSavedProfileList[AIndex].AvatarID;
			return MeltazoFWSavedProfileUtil.GetFWSavedProfileAvatarImageSource(nAvatarID, AudioLibrary.HardwareID);
		}

		public ImageSource GetProfileAvatarByEnumIndex_Selected(int AIndex)
		{
			int nAvatarID = FWSavedProfileList[AIndex].AvatarID;
			return MeltazoFWSavedProfileUtil.GetFWSavedProfileAvatarImageSource_Selected(nAvatarID, AudioLibrary.HardwareID);
		}

		/// <summary>
		/// Returns the list position, not the device index that GetCurrentActiveProfileIndex
		/// returns.
		/// </summary>
		public int GetEnumIndexOfCurrentActiveProfile()
		{
			return CurrentFWSavedProfileIndex;
		}

		/// <summary>
		/// The scratch slot is the last entry, reported only when the list has more than one entry;
		/// 9999 is returned otherwise.
		/// </summary>
		public uint GetScratchSlotProfileIndex()
		{
			if (ProductInfo.HasScratchSlotInFWProfile(AudioLibrary.HardwareID) && FWSavedProfileList.Count > 1)
			{
				return FWSavedProfileList[FWSavedProfileList.Count - 1].ProfileIndex;
			}
			return 9999u;
		}

		/// <summary>
		/// Returns 9999 for a position outside the list.
		/// </summary>
		public uint GetProfileIndexByEnumIndex(int ASlotIndex)
		{
			if (ASlotIndex >= 0 && ASlotIndex < FWSavedProfileList.Count)
			{
				return FWSavedProfileList[ASlotIndex].ProfileIndex;
			}
			return 9999u;
		}

		/// <summary>
		/// Linear search that returns the first entry with the given device index, or -1.
		/// </summary>
		public int GetSlotIndexByProfileIndex(uint AProfileIndex)
		{
			int SlotIndex = -1;
			for (int idx = 0; idx < FWSavedProfileList.Count; idx++)
			{
				if (FWSavedProfileList[idx].ProfileIndex == AProfileIndex)
				{
					SlotIndex = idx;
					break;
				}
			}
			return SlotIndex;
		}

		public string GetProfileNameByEnumIndex(int AIndex)
		{
			// A cached name for the current slot wins, including a pinned custom name.
			if (AIndex == CurrentFWSavedProfileIndex && strCurrentFWSavedProfileName != "")
			{
				Util.PrintDebug("GetProfileNameByEnumIndex: existing " + strCurrentFWSavedProfileName);
				return strCurrentFWSavedProfileName;
			}
			Util.PrintDebug("GetProfileNameByEnumIndex: " + AIndex.ToString());
			string result = "";
			// Resolution order: the name from the category IDs, then the app profile manager by
			// category, then a detail match (skipped for the listed hardware ID), then a fallback.
			if (AIndex >= 0 && AIndex < FWSavedProfileList.Count)
			{
				uint MainIndex = FWSavedProfileList[AIndex].MainIndex;
				uint SubIndex = FWSavedProfileList[AIndex].SubIndex;
				etProfileTypeID ProfileType = etProfileTypeID.PROFILETYPEID_Device;
				result = MeltazoFWSavedProfileUtil.GetProfileNameByCategoryID(ProfileType, MainIndex, SubIndex, AudioLibrary.HardwareID);
				Util.PrintDebug("mIndex=" + MainIndex + ", sIndex=" + SubIndex + ", strName=" + result);
				if (result == "" && MalAppProfileMgr != null)
				{
					result = MalAppProfileMgr.GetAppSavedProfileNameByCategoryID(ProfileType, MainIndex, SubIndex);
				}
				if (result == "" && AudioLibrary.HardwareID != "USB_VID_041E_PID_3247")
				{
					// The list position, not the device index, is what gets passed here.
					result = GetAppSavedProfileNameMatchedWithFWDetail((uint)AIndex);
				}
				if (result == "")
				{
					if (AudioLibrary.HardwareID == "USB_VID_041E_PID_3247")
					{
						// This early return bypasses the cache update below, so this name is never
						// cached.
						return MeltazoUtil.GetResourceString("resStrProfilePersonal");
					}
					result = MeltazoUtil.GetCustomPresentName();
				}
				
			}
			// Keeps the cached name in step whenever the current slot is resolved.
			if (AIndex == CurrentFWSavedProfileIndex && strCurrentFWSavedProfileName != result)
			{
				strCurrentFWSavedProfileName = result;
			}
			return result;
		}

		/// <summary>
		/// "Invalid" marks an ID that was never cached; IfCurrentProfileModified skips such IDs.
		/// </summary>
		private string GetCurrentValueAsString(MeltazoControlID AID)
		{
			if (CurrentValueList.ContainsKey(AID))
			{
				return (string)CurrentValueList[AID];
			}
			return "Invalid";
		}

		/// <summary>
		/// Fills the cache only when empty, so repeated comparisons reuse one snapshot until a
		/// rebuild clears it. Entries are added only for features the device has, and MicNoiseLevel
		/// only when that control exists.
		/// </summary>
		private void InitializeCurrentValue()
		{
			if (CurrentValueList.Count == 0)
			{
				SoundCoreObject SndCoreCtrl = GetSoundCoreObject();
				if (SndCoreCtrl != null)
				{
					if (SndCoreCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_CMSS3D))
					{
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.THXSurroundEnable);
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.THXSurroundValue);
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.THXSurroundMode);
					}
					if (SndCoreCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_Crystalizer))
					{
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.THXCrystalEnable);
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.THXCrystalValue);
					}
					if (SndCoreCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_XBass))
					{
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.THXBassEnable);
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.THXBassValue);
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.THXBassFreqValue);
					}
					if (SndCoreCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_SmartVolume))
					{
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.THXSmrtVolEnable);
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.THXSmrtVolValue);
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.THXSmrtVolMode);
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.THXSmrtVolPlusMode);
					}
					if (SndCoreCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_DialogPlus))
					{
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.THXDlgPlusEnable);
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.THXDlgPlusValue);
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.THXDlgPlusMode);
					}
					if (SndCoreCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_CustomEQ))
					{
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.CustomEQEnable);
						AddCurrentValueListWithPresetString(SndCoreCtrl, MeltazoControlID.CustomEQActiveVoicingPreset);
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.CustomEQPreamp);
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.CustomEQBand1);
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.CustomEQBand2);
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.CustomEQBand3);
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.CustomEQBand4);
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.CustomEQBand5);
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.CustomEQBand6);
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.CustomEQBand7);
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.CustomEQBand8);
					}
					if (SndCoreCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_VIP_VoiceFX))
					{
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.MicVoiceFXEnable);
						AddCurrentValueListWithPresetString(SndCoreCtrl, MeltazoControlID.MicVoiceFXActivePreset);
					}
					if (SndCoreCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_VIP_MicSmartVolume))
					{
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.MicSmrtVolEnable);
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.MicSmrtVolValue);
					}
					if (SndCoreCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_VIP_NoiseReduction))
					{
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.MicNoiseEnable);
						if(SndCoreCtrl.HasMeltazoControlID(MeltazoControlID.MicNoiseLevel))
						{
							AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.MicNoiseLevel);
						}
					}
					if (SndCoreCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_VIP_AEC))
					{
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.MicEchoEnable);
					}
					if (SndCoreCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_VIP_MicArray))
					{
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.MicVoiceFcsEnable);
						AddCurrentValueListWithString(SndCoreCtrl, MeltazoControlID.MicVoiceFcsValue);
					}
				}
			}
		}

		/// <summary>
		/// A failed read is stored as "0", so the comparison still runs against that value.
		/// Hashtable.Add throws on a duplicate key, which cannot occur here because the cache is
		/// filled only when empty.
		/// </summary>
		private void AddCurrentValueListWithString(SoundCoreObject AScObject, MeltazoControlID AID)
		{
			string out_sValue;
			if (AScObject.GetParamAsHWProfileString(AID, out out_sValue))
			{
				CurrentValueList.Add(AID, out_sValue);
			}
			else
			{
				CurrentValueList.Add(AID, "0");
			}
		}

		/// <summary>
		/// Preset controls are read as their active preset string and fall back to "0" in the same
		/// way.
		/// </summary>
		private void AddCurrentValueListWithPresetString(SoundCoreObject AScObject, MeltazoControlID AID)
		{
			string out_sValue;
			if (AScObject.GetActivePresetAsString(AID, out out_sValue))
			{
				CurrentValueList.Add(AID, out_sValue);
			}
			else
			{
				CurrentValueList.Add(AID, "0");
			}
		}

		/// <summary>
		/// Refreshes only IDs already cached, using the same read method each was cached with;
		/// returns true only when the read succeeds, which is what triggers MeltazoFeatureChanged.
		/// </summary>
		private bool UpdateCurrentValue(MeltazoControlID AID)
		{
			if (CurrentValueList.ContainsKey(AID))
			{
				SoundCoreObject SndCoreCtrl = GetSoundCoreObject();
				if (SndCoreCtrl != null)
				{
					string out_sValue;
					if (AID == MeltazoControlID.EqualizerActivePreset || AID == MeltazoControlID.CustomEQActiveVoicingPreset || AID == MeltazoControlID.MicVoiceFXActivePreset)
					{
						if (SndCoreCtrl.GetActivePresetAsString(AID, out out_sValue))
						{
							CurrentValueList[AID] = out_sValue;
							return true;
						}
					}
					else if (SndCoreCtrl.GetParamAsHWProfileString(AID, out out_sValue))
					{
						CurrentValueList[AID] = out_sValue;
						return true;
					}
				}
			}
			return false;
		}

	}
}

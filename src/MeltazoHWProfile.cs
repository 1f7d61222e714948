/*
 * Keeps a local copy of the selected sound device's profile list and live effect values, and turns
 * device notifications into MeltazoHWProfileStatusChanged events. InitializeProfileList must run
 * first: it stores the SoundCoreObject, rebuilds HWProfileList by querying each index, then reads
 * the active index. Without a capable device, most methods return false or do nothing.
 * UpdateHWProfile filters notifications by endpoint and dispatches them to handlers that refresh
 * one field, mark profiles for reload or refresh one cached value. IfCurrentProfileModified loads
 * profile details and live values lazily and compares them as strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Collections;
using CTSwUpd;
using System.Windows.Threading;

namespace Meltazo
{
    /// <summary>
    /// Mirrors the device's profile list for the selected sound device and raises
    /// MeltazoHWProfileStatusChanged when the selection, details or live values change.
    /// </summary>
    public class MeltazoHWProfile
    {
        #region private properties

        /// <summary>
        /// CurrentHWProfile and UpdateHWProfileInfo use list positions as device profile indices.
        /// That holds as long as every per-index info query in InitializeProfileList succeeds. The
        /// list is cleared and refilled in place, so references from GetHWProfileList see each
        /// rebuild.
        /// </summary>
        private List<HWProfileObject> HWProfileList;
        /// <summary>
        /// Null when no device was given or the device lacks the effects-profile feature. Most
        /// methods check this first and fall back to false or do nothing.
        /// </summary>
        private SoundCoreObject SndCoreObject;
        /// <summary>
        /// Keyed by MeltazoControlID with string values in the same format as
        /// HWProfileEffectItem.ParamDetailString; it is filled at most once per initialization
        /// because InitializeCurrentValue runs only when it is empty.
        /// </summary>
        private Hashtable CurrentValueList = new Hashtable();
        /// <summary>
        /// Raw active index from the device, or -1 for none. It is not clamped to the list, so
        /// readers check bounds and treat an out-of-range value as no current profile.
        /// </summary>
        private int _currenthwprofileindex = -1;

        #endregion

        #region public properties and events

        public event MeltazoHWProfileStatusChangedEventHandler MeltazoHWProfileStatusChanged;

        /// <summary>
        /// Null for -1 or for any index the device reports beyond the loaded list.
        /// </summary>
        public HWProfileObject CurrentHWProfile
        {
			get
            {
				if ((CurrentHWProfileIndex >= 0) && (CurrentHWProfileIndex < HWProfileList.Count))
                {
                    return HWProfileList[CurrentHWProfileIndex];
                }
                return null;
            }
        }

        /// <summary>
        /// Empty string when there is no current profile. Otherwise the name comes from the main
        /// and sub index lookup, so unknown pairs give the unknown-string resource.
        /// </summary>
        public string CurrentHWProfileName
        {
            get
            {
                if ((CurrentHWProfileIndex >= 0) && (CurrentHWProfileIndex < HWProfileList.Count))
                {
                    uint AMainIndex = HWProfileList[CurrentHWProfileIndex].MainIndex;
                    uint ASubIndex = HWProfileList[CurrentHWProfileIndex].SubIndex;
                    return MeltazoHWProfileUtil.GetHWProfileName(AMainIndex, ASubIndex);
                }
                return "";
            }
        }

        public ImageSource CurrentHWProfileAvatar
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The setter raises ProfileSelectedChanged, with no immediate detail update, only when the
        /// value actually changes. UpdateCurrentHWProfileIndex writes the backing field directly so
        /// it can raise the event every time with its own flag.
        /// </summary>
        private int CurrentHWProfileIndex
        {
            get
            {
                return _currenthwprofileindex;
            }
            set
            {
                if (_currenthwprofileindex != value)
                {
                    _currenthwprofileindex = value;
					CallMeltazoHWProfileStatusChanged(MeltazoHWProfileStatusID.ProfileSelectedChanged, false);
                }
            }
        }

        public int HWProfileCount
        {
            get { return HWProfileList.Count; }
        }

		public bool HasHWProfile
        {
            get { return (HWProfileList.Count > 0); }
        }

        #endregion

        public MeltazoHWProfile()
        {
            HWProfileList = new List<HWProfileObject>();
        }

        /// 
        /// Refresh HW Profile list
        /// \param ASndCoreCtrl
        ///                 SoundCoreControl
        /// 
        public void InitializeProfileList(SoundCoreObject ASndCoreCtrl)
		{
            // Clearing the cached live values makes the next IfCurrentProfileModified call read
            // them again from the current device.
            ClearCurrentValueList();
            HWProfileList.Clear();
            // The device object is kept only if it advertises the effects-profile feature. It is
            // kept even when device control is not permitted, so later select, save and restore
            // calls still reach it.
            if ((ASndCoreCtrl != null) && (ASndCoreCtrl.HasFeatureID(VellaZa._etFeature.eFeature_EffectsProfile)))
            {
                SndCoreObject = ASndCoreCtrl;
            }
            else
            {
                SndCoreObject = null;
            }

            if ((SndCoreObject != null) && SndCoreObject.DeviceControlPermitted)
            {
                uint AHWProfileListSize;
                if (SndCoreObject.GetParamInt(MeltazoControlID.ProfileNum, out AHWProfileListSize))
                {
                    bool avatarexist = SndCoreObject.ValidateParamInfo(MeltazoControlID.ProfileAvatarID);
                    // The int counter is compared with the uint size by widening both to long. A
                    // profile whose info query fails is skipped, so the list can end up shorter
                    // than the reported count.
                    for (int i = 0; i < AHWProfileListSize; i++)
                    {
                        stProfileInfo CProfileInfo;
                        CProfileInfo = new stProfileInfo();

                        // The index set here tells GetProfileInfo which profile to fill in.
                        CProfileInfo.ProfileIndex = (uint)i;

                        if (SndCoreObject.GetProfileInfo(MeltazoControlID.ProfileInfo, ref CProfileInfo))
                        {
                            HWProfileObject HWProfile = new HWProfileObject();

                            HWProfile.ProfileIndex = CProfileInfo.ProfileIndex;
                            HWProfile.MainIndex = CProfileInfo.ProfileMainID;
                            HWProfile.SubIndex = CProfileInfo.ProfileSubID;
                            HWProfile.IsFactoryDefault = CProfileInfo.IsDefault;
                            HWProfile.IsCustomizable = CProfileInfo.IsCustomizable;
                            HWProfile.IsAutoSave = CProfileInfo.IsAutoSave;
                            stProfileAvatarID CProfileAvatarID;
                            CProfileAvatarID = new stProfileAvatarID();
                            CProfileAvatarID.index = (uint)i;
                            // avatarexist is checked once before the loop. When the avatar control
                            // is missing or a read fails, AvatarID gets the -1 sentinel.
                            if (avatarexist && SndCoreObject.GetProfileAvatarID(MeltazoControlID.ProfileAvatarID, ref CProfileAvatarID))
                            {
                                HWProfile.AvatarID = (int)(CProfileAvatarID.AvatarID);
                            }
                            else
                                HWProfile.AvatarID = (int)MeltazoHWProfileAvatar.AVATAR_MAIN_INVALID;

                            HWProfileList.Add(HWProfile);
                        }
                    }
                    // Reads the active index and raises ProfileSelectedChanged with an immediate
                    // detail update, even if the index did not change.
                    UpdateCurrentHWProfileIndex(true);
                }
				else
				{
					// Goes through the setter, so the event fires only if a profile was selected
					// before.
					CurrentHWProfileIndex = -1;
				}
			}
			else
			{
                CurrentHWProfileIndex = -1;
			}
		}

		/// <summary>
		/// Bypasses the property setter so that exactly one ProfileSelectedChanged is raised per
		/// call, carrying the caller's flag. A missing device or a failed read leaves -1.
		/// </summary>
		public void UpdateCurrentHWProfileIndex(bool AUpdateProfileDetailNow)
        {
			if (SndCoreObject != null)
			{
                stActiveProfile CActiveProfile;
                CActiveProfile = new stActiveProfile();
                if (SndCoreObject.GetActiveProfile(MeltazoControlID.ProfileActive, ref CActiveProfile))
                {
                    _currenthwprofileindex = (int)CActiveProfile.ProfileIndex;
                }
                else
                {
                    _currenthwprofileindex = -1;
                }
            }
			else
			{
                _currenthwprofileindex = -1;
			}
			CallMeltazoHWProfileStatusChanged(MeltazoHWProfileStatusID.ProfileSelectedChanged, AUpdateProfileDetailNow);
        }

        /// <summary>
        /// Reads only the factory-default flag again, for one profile. Out-of-range indices, a
        /// missing device or a failed query change nothing and raise no event.
        /// </summary>
        private void UpdateHWProfileInfo(int AProfileIndex, bool AUpdateProfileDetailNow)
        {
            if (AProfileIndex >= 0 && AProfileIndex < HWProfileList.Count && SndCoreObject != null)
            {
                stProfileInfo CProfileInfo;
                CProfileInfo = new stProfileInfo();

                CProfileInfo.ProfileIndex = (uint)AProfileIndex;
                if (SndCoreObject.GetProfileInfo(MeltazoControlID.ProfileInfo, ref CProfileInfo))
                {
                    HWProfileList[AProfileIndex].IsFactoryDefault = CProfileInfo.IsDefault;
                    CallMeltazoHWProfileStatusChanged(MeltazoHWProfileStatusID.ProfileInfoChanged, AUpdateProfileDetailNow);
                }
            }
        }

        /// <summary>
        /// Clearing HasInitialized makes the next InitializeHWProfile call read this profile's
        /// effect list from the device again.
        /// </summary>
        private void ResetHWProfileIndex(int AProfileIndex, bool AUpdateProfileDetailNow)
        {
            if (AProfileIndex >= 0 && AProfileIndex < HWProfileList.Count)
            {
                HWProfileList[AProfileIndex].HasInitialized = false;	
				//force update on profile name/icon when new profiles/settings have been saved or discard
				CallMeltazoHWProfileStatusChanged(MeltazoHWProfileStatusID.ProfileDetailChanged, AUpdateProfileDetailNow);
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, so callers see later rebuilds and any changes they
        /// make alter this object's state.
        /// </summary>
        public List<HWProfileObject> GetHWProfileList()
        {
            return HWProfileList;
        }

		/// <summary>
		/// Handlers run synchronously on the calling thread, with this object as sender.
		/// </summary>
		private void CallMeltazoHWProfileStatusChanged(MeltazoHWProfileStatusID AID, bool AUpdateProfileDetailNow)
        {
            if (MeltazoHWProfileStatusChanged != null)
            {
                MeltazoHWProfileStatusChanged(this, AID, AUpdateProfileDetailNow);
            }
        }

        /// <summary>
        /// Loads effect details once per profile. HasInitialized is set before the device read, so
        /// a profile read with no device stays marked as loaded, with an empty list, until
        /// something clears the flag. Effects whose IDs map to Invalid are dropped. For any
        /// non-null profile the result is always true, since the flag is either set here or was
        /// already set.
        /// </summary>
        public bool InitializeHWProfile(HWProfileObject AHWProfile)
        {
            if (AHWProfile == null) return false;

            if (!AHWProfile.HasInitialized)
            {
                AHWProfile.HasInitialized = true;
                AHWProfile.EffectItemList.Clear();
                if (SndCoreObject != null)
                {
                    List<stEffectsParamDetail> AEffectItemList = new List<stEffectsParamDetail>();
                    SndCoreObject.GetProfileEffectList(MeltazoControlID.ProfileDetail, AHWProfile.ProfileIndex, AEffectItemList);
                    for (int i = 0; i < AEffectItemList.Count; i++)
                    {
                        MeltazoControlID CMalID = MeltazoUtil.GetEffectMeltazoID(AEffectItemList[i].ProfileEffectID, AEffectItemList[i].ProfileEffectParamID);
                        if (CMalID != MeltazoControlID.Invalid)
                        {
                            AHWProfile.AddHWProfileEffect(CMalID, AEffectItemList[i]);
                        }
                    }
                }
            }
            return AHWProfile.HasInitialized;
        }

        /// <summary>
        /// Acts only on notifications for the stored device's endpoint. A rebuild checks the
        /// feature again; if it is gone, SndCoreObject becomes null and later requeries are ignored
        /// until InitializeProfileList is called from elsewhere.
        /// </summary>
        public void HandleFeatureRequery(string AEndpointID)
        {
            if (SndCoreObject != null)
            {
                if (SndCoreObject.GetEndpointID != AEndpointID)
                {
                    //ignore if this controlid is not belong to current endpoint
                    return;
                }
                InitializeProfileList(SndCoreObject);
            }
        }

        /// <summary>
        /// Entry point for device notifications. Nothing happens without a device or when the
        /// endpoint differs. In the default unchecked context, an AProfileIndex above int.MaxValue
        /// becomes negative when cast to int and fails the range checks of the handlers that use
        /// it.
        /// </summary>
        public void UpdateHWProfile(MeltazoControlID AID, uint AProfileIndex, string AEndpointID, bool AUpdateProfileDetailNow)
        {
            if (SndCoreObject != null)
            {
                if (SndCoreObject.GetEndpointID != AEndpointID)
                {
                    //ignore if this controlid is not belong to current endpoint
                    return;
                }
                switch (AID)
                {
                    case MeltazoControlID.SBXMasterOnOff:
						UpdateCurrentAvatarMasterOnOff(AUpdateProfileDetailNow);
                        break;
                    case MeltazoControlID.EqualizerRemovePreset:
						UpdateHWProfileForEqualizerRemovePreset();
                        break;
                    case MeltazoControlID.EqualizerSavePreset:
						UpdateHWProfileForEqualizerSavePreset();
						break;
                    case MeltazoControlID.ProfileActive:
						UpdateCurrentHWProfileIndex(AUpdateProfileDetailNow);
						break;
                    case MeltazoControlID.ProfileInfo:
                        UpdateHWProfileInfo((int)AProfileIndex, AUpdateProfileDetailNow);
                        break;
                    case MeltazoControlID.ProfileDetail:
                    case MeltazoControlID.ProfileRestore:
						ResetHWProfileIndex((int)AProfileIndex, AUpdateProfileDetailNow);
                        break;
                    case MeltazoControlID.ProfileLoadComplete:
                        CallMeltazoHWProfileStatusChanged(MeltazoHWProfileStatusID.ProfileLoadCompleted, false);
                        break;
                    case MeltazoControlID.ProfileSave:
                    case MeltazoControlID.ProfileLoad:
                    case MeltazoControlID.ProfileName:
                    // Save, load, name and any other ID refresh the cached live value. The
                    // feature-changed event is raised only when the ID was already cached and
                    // reading it again succeeded.
                    default:
						if (UpdateCurrentValue(AID))
						{
							CallMeltazoHWProfileStatusChanged(MeltazoHWProfileStatusID.MeltazoFeatureChanged, AUpdateProfileDetailNow);
						}
                        break;
                }
            }
        }

		/// <summary>
		/// Among profiles whose details are already loaded, those whose stored equalizer active
		/// preset is above 10 are marked for reload. Profiles that are not loaded are left alone,
		/// since their next load reads fresh details anyway.
		/// </summary>
		private void UpdateHWProfileForEqualizerRemovePreset()
		{
			for (int i = 0; i < HWProfileList.Count; i++)
			{
				if (HWProfileList[i].HasInitialized)
				{
					String ActvPreset = "";
					if (HWProfileList[i].GetHWProfileEffectValueAsString(MeltazoControlID.EqualizerActivePreset, ref ActvPreset))
					{
						int value = Util.ConvertStringToInt(ActvPreset);
						if (value > 10)
						{
							HWProfileList[i].HasInitialized = false;
						}
					}
				}
			}
		}

		/// <summary>
		/// Like the remove handler, but a stored preset of 0 is also marked. Example: a stored 5
		/// stays cached, while 0 or 12 forces a reload.
		/// </summary>
		private void UpdateHWProfileForEqualizerSavePreset()
		{
			for (int i = 0; i < HWProfileList.Count; i++)
			{
				if (HWProfileList[i].HasInitialized)
				{
					String ActvPreset = "";
					if (HWProfileList[i].GetHWProfileEffectValueAsString(MeltazoControlID.EqualizerActivePreset, ref ActvPreset))
					{
						int value = Util.ConvertStringToInt(ActvPreset);
						if ((value == 0) || (value > 10))
						{
							HWProfileList[i].HasInitialized = false;
						}
					}
				}
			}
		}

        private void UpdateCurrentAvatarMasterOnOff(bool AUpdateProfileDetailNow)
        {
             CallMeltazoHWProfileStatusChanged(MeltazoHWProfileStatusID.ProfileAvatarChanged, AUpdateProfileDetailNow);
        }

        /// <summary>
        /// ProfileLoadStarted is raised before the write and even if the write fails. Completion is
        /// reported separately, when a ProfileLoadComplete notification reaches UpdateHWProfile.
        /// </summary>
        public bool SelectHWProfile(HWProfileObject AHWProfile)
        {
            if (AHWProfile == null) return false;
            if (SndCoreObject != null)
            {
                CallMeltazoHWProfileStatusChanged(MeltazoHWProfileStatusID.ProfileLoadStarted, false);
                return SndCoreObject.SetParamInt(MeltazoControlID.ProfileLoad, AHWProfile.ProfileIndex);
            }
            return false;
        }

        /// <summary>
        /// Returns false when there is no current profile or no device.
        /// </summary>
        public bool SaveCurrentHWProfile()
        {
            return SaveHWProfile(CurrentHWProfile);
        }

        private bool SaveHWProfile(HWProfileObject AHWProfile)
        {
            if (AHWProfile == null) return false;
            if (SndCoreObject != null)
            {
                return SndCoreObject.SetParamInt(MeltazoControlID.ProfileSave, AHWProfile.ProfileIndex);
            }
            return false;
        }

        private bool RestoreHWProfile(HWProfileObject AHWProfile)
        {
            if (AHWProfile == null) return false;
            if (SndCoreObject != null)
            {
                return SndCoreObject.SetParamInt(MeltazoControlID.ProfileRestore, AHWProfile.ProfileIndex);
            }
            return false;
        }

        /// <summary>
        /// Only auto-save profiles are handled: after the user confirms, the profile is restored
        /// and then loaded again. Other profiles, a cancel, or no current profile return false
        /// without touching the device.
        /// </summary>
        public bool ResetCurrentHWProfile(bool IsProfileModified)
        {
			bool Result = false;
            HWProfileObject AHWProfile = CurrentHWProfile;
			if (AHWProfile != null)
			{
				int action = 0;
				if (AHWProfile.IsAutoSave)
				{
                    String message;
                    // With a single profile whose main index is 65 or more, a dedicated prompt
                    // with no profile name is used. Otherwise the profile name is inserted into
                    // the format; for example, main 1, sub 2 inserts the night-mode name.
                    if (HWProfileCount == 1 && AHWProfile.MainIndex >= 65)
                    {
                        message = MeltazoUtil.GetResourceString("resStrConfirmToRestoreCVProfile");
                    }
                    else
                    {
                        message = String.Format(MeltazoUtil.GetResourceString("resStrConfirmToRestoreProfile"), MeltazoHWProfileUtil.GetHWProfileName(AHWProfile.MainIndex, AHWProfile.SubIndex));
                    }
                    if (MeltazoUtil.ShowMessageBox(message, App.AppTitle, MessageBoxButton.OKCancel, MessageBoxResult.None) == MessageBoxResult.OK)
                    {
                        action = 2;
                    }
				}
                if (action != 0)
                {
                    if (action == 1)
                    {
                        Result = SelectHWProfile(AHWProfile);
                    }
                    else if (action == 2)
                    {
						Result = RestoreHWProfile(AHWProfile);
						// The &= operator always evaluates its right side, so the reload is
						// attempted even when the restore failed, and Result is true only if both
						// succeed.
						Result &= SelectHWProfile(AHWProfile);
                    }
                }
			}
			return Result;
        }

		/// <summary>
		/// Defaults to on when there is no device, the control is not valid, or the read fails.
		/// </summary>
		private bool IsSBXMasterOn()
		{
			bool On = true;
			bool TempBool;
			if ((SndCoreObject != null) && SndCoreObject.ValidateParamInfo(MeltazoControlID.SBXMasterOnOff) &&
                SndCoreObject.GetParamBool(MeltazoControlID.SBXMasterOnOff, out TempBool))
			{
				On = TempBool;
			}
			return On;
		}

        private void ClearCurrentValueList()
        {
            CurrentValueList.Clear();
        }

        /// <summary>
        /// Compares each stored effect string of the current profile with the cached live value and
        /// stops at the first difference. A null current profile returns false. The comparison is
        /// ordinal string equality.
        /// </summary>
        public bool IfCurrentProfileModified()
        {
            HWProfileObject AHWProfile = CurrentHWProfile;
			// Loads the profile's effect list first and then the live values, so both sides exist
			// before comparing.
			if (InitializeHWProfile(AHWProfile))
            {
                InitializeCurrentValue();
                for (int i = 0; i < AHWProfile.EffectItemList.Count; i++)
                {
                    MeltazoControlID CMalID = AHWProfile.EffectItemList[i].MalCtrlID;
                    string cv = GetCurrentValueAsString(CMalID);
                    string pv = AHWProfile.EffectItemList[i].ParamDetailString;
                    if (cv != pv)
                    {
                        Util.PrintDebug("Profile has modified: " + CMalID + " P: " + pv + " C: " + cv); 
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// IDs that were never cached read as "0", the same text ConvertParamDetailToString gives
        /// unknown types. A profile effect stored as "0" with no live counterpart therefore counts
        /// as unchanged.
        /// </summary>
        private string GetCurrentValueAsString(MeltazoControlID AID)
        {
            if (CurrentValueList.ContainsKey(AID))
            {
                return (string)CurrentValueList[AID];
            }
            return "0";
        }

        /// <summary>
        /// Runs only while the cache is empty, so after one fill each ID is refreshed by
        /// UpdateCurrentValue, and the cache is cleared only by InitializeProfileList. With no
        /// device, or no listed feature, nothing is added and the next call tries again. Each ID
        /// appears once below, so Hashtable.Add never meets a duplicate key.
        /// </summary>
        private void InitializeCurrentValue()
        {
            if (CurrentValueList.Count == 0)
            {
                SoundCoreObject CScObj = GetSoundCoreObject();
                if (CScObj != null)
                {
                    /// load feature list
                    if (CScObj.HasFeatureID(VellaZa._etFeature.eFeature_Effects_CMSS3D))
                    {
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.THXSurroundEnable);
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.THXSurroundValue);
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.THXSurroundMode);
                    }
                    if (CScObj.HasFeatureID(VellaZa._etFeature.eFeature_Effects_Crystalizer))
                    {
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.THXCrystalEnable);
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.THXCrystalValue);
                    }
                    if (CScObj.HasFeatureID(VellaZa._etFeature.eFeature_Effects_XBass))
                    {
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.THXBassEnable);
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.THXBassValue);
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.THXBassFreqValue);
                    }
                    if (CScObj.HasFeatureID(VellaZa._etFeature.eFeature_Effects_SmartVolume))
                    {
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.THXSmrtVolEnable);
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.THXSmrtVolValue);
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.THXSmrtVolMode);
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.THXSmrtVolPlusMode);
                    }
                    if (CScObj.HasFeatureID(VellaZa._etFeature.eFeature_Effects_DialogPlus))
                    {
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.THXDlgPlusEnable);
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.THXDlgPlusValue);
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.THXDlgPlusMode);
                    }
                    if (CScObj.HasFeatureID(VellaZa._etFeature.eFeature_Effects_CustomEQ))
                    {
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.CustomEQEnable);
                        AddCurrentValueListWithPresetString(CScObj, MeltazoControlID.CustomEQActiveVoicingPreset);
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.CustomEQPreamp);
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.CustomEQBand1);
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.CustomEQBand2);
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.CustomEQBand3);
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.CustomEQBand4);
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.CustomEQBand5);
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.CustomEQBand6);
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.CustomEQBand7);
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.CustomEQBand8);
                    }
                    if (CScObj.HasFeatureID(VellaZa._etFeature.eFeature_Effects_VIP_VoiceFX))
                    {
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.MicVoiceFXEnable);
                        AddCurrentValueListWithPresetString(CScObj, MeltazoControlID.MicVoiceFXActivePreset);
                    }
                    if (CScObj.HasFeatureID(VellaZa._etFeature.eFeature_Effects_VIP_MicSmartVolume))
                    {
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.MicSmrtVolEnable);
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.MicSmrtVolValue);
                    }
                    if (CScObj.HasFeatureID(VellaZa._etFeature.eFeature_Effects_VIP_NoiseReduction))
                    {
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.MicNoiseEnable);
                        // Noise level is read only when the device also exposes that control, on
                        // top of having the noise-reduction feature.
                        if (CScObj.HasMeltazoControlID(MeltazoControlID.MicNoiseLevel))
                        {
                            AddCurrentValueListWithString(CScObj, MeltazoControlID.MicNoiseLevel);
                        }
                    }
                    if (CScObj.HasFeatureID(VellaZa._etFeature.eFeature_Effects_VIP_AEC))
                    {
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.MicEchoEnable);
                    }
                    if (CScObj.HasFeatureID(VellaZa._etFeature.eFeature_Effects_VIP_MicArray))
                    {
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.MicVoiceFcsEnable);
                        AddCurrentValueListWithString(CScObj, MeltazoControlID.MicVoiceFcsValue);
                    }
                }
            }
        }

        /// <summary>
        /// A failed read still adds the key with "0", so the ID counts as tracked and
        /// UpdateCurrentValue can refresh it later.
        /// </summary>
        private void AddCurrentValueListWithString(SoundCoreObject AScObject, MeltazoControlID AID)
        {
            string V;
			if (AScObject.GetParamAsHWProfileString(AID, out V))
			{
				CurrentValueList.Add(AID, V);
			}
			else
			{
				CurrentValueList.Add(AID, "0");
			}
        }

        /// <summary>
        /// Preset controls are read as their active preset text rather than a parameter value, with
        /// the same "0" fallback.
        /// </summary>
        private void AddCurrentValueListWithPresetString(SoundCoreObject AScObject, MeltazoControlID AID)
        {
            string V;
            if (AScObject.GetActivePresetAsString(AID, out V))
            {
                CurrentValueList.Add(AID, V);
            }
            else
            {
                CurrentValueList.Add(AID, "0");
            }
        }

        /// <summary>
        /// Refreshes only IDs already cached, so notifications for untracked controls return false
        /// and raise no event. The three preset IDs use the preset reader and all others use the
        /// parameter reader. A failed read keeps the old value and returns false.
        /// </summary>
        private bool UpdateCurrentValue(MeltazoControlID AID)
        {
            if (CurrentValueList.ContainsKey(AID))
            {
                SoundCoreObject CScObj = GetSoundCoreObject();
                if (CScObj != null)
                {
                    string V;
					if ((AID == MeltazoControlID.EqualizerActivePreset) || (AID == MeltazoControlID.CustomEQActiveVoicingPreset) || (AID == MeltazoControlID.MicVoiceFXActivePreset))
					{
						if (CScObj.GetActivePresetAsString(AID, out V))
						{
							CurrentValueList[AID] = V;
							return true;
						}
					}
					else
					{
						if (CScObj.GetParamAsHWProfileString(AID, out V))
						{
							CurrentValueList[AID] = V;
							return true;
						}
					}
                }
            }
            return false;
        }

		/// <summary>
		/// Null until InitializeProfileList finds a device with the effects-profile feature.
		/// </summary>
		public SoundCoreObject GetSoundCoreObject()
		{
			return SndCoreObject;
		}

		///if backend support notice for profile loading completed
		public bool SupportShowBusyCursor()
		{
			// True only when the device validates the load-complete control, which is the
			// notification UpdateHWProfile turns into ProfileLoadCompleted.
			return (SndCoreObject != null) && (SndCoreObject.ValidateParamInfo(MeltazoControlID.ProfileLoadComplete));
		}
    }
}

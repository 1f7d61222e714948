/*
 * Keeps saved audio-effect profiles for one device: it reads profile XML into a flat key table,
 * compares that table with live MeltazoControl values to tell whether the active profile still
 * matches, applies a chosen profile to the control, and writes live values back out as XML.
 * LoadLastProfile must run first, because it sets the hardware and endpoint IDs and the folders
 * that the other paths use. GetProfileList builds the list lazily from the factory and save
 * folders, and select, save, delete, import and export return early until it exists. Live values
 * read during comparison are cached per ID. Status changes go out through
 * MeltazoProfileStatusChanged.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;

namespace Meltazo
{
	// <summary>
	// MeltazoProfile class
	// </summary>
	public class MeltazoProfile
	{
		#region Events.

		/// <summary>
		/// Raised through CallMeltazoProfileStatusChanged. ProfileChanged is sent when the current
		/// profile or its modified flag is reset, and ProfileListChanged after a profile is saved,
		/// deleted or imported.
		/// </summary>
		public event MeltazoProfileStatusChangedEventHandler<MeltazoProfileStatusID> MeltazoProfileStatusChanged;

		#endregion Events.

		#region Properties.

		/// <summary>
		/// True when CurrentHardwareID is not the empty string, or when MeltazoUtil reports an
		/// internal test. LoadLastProfile sets the ID to "" for hardware that ProductInfo does not
		/// support.
		/// </summary>
		public bool ProfileSupported
		{
			get
			{
				return ((CurrentHardwareID != "") || MeltazoUtil.IsInternalTest());
			}
		}

		/// <summary>
		/// Full path of the active profile file, or "" for none. Assigning through the property
		/// also stores the path under the "Profile" value of GetRegistryProfileKey when a hardware
		/// ID is set, and LoadLastProfile reads it back from there. ClearAllProfiles and the start
		/// of LoadLastProfile write _CurrentProfileFullName directly, so they change it without a
		/// registry write.
		/// </summary>
		private string CurrentProfileFullName
		{
			get
			{
				return _CurrentProfileFullName;
			}
			set
			{
				_CurrentProfileFullName = value;
				if (CurrentHardwareID != "")
				{
					MeltazoUtil.SetCurrentUserRegistryKey(GetRegistryProfileKey(), "Profile", _CurrentProfileFullName);
				}
			}
		}

		// Avatar accessor
		public string Avatar
		{
			get { return _Avatar; }

			// SetAvatar normalizes a new value first, so a path to a missing file becomes "". The
			// result is then compared with CurrentProfileAvatar: a difference marks the profile
			// modified, and a match may clear the mark through RevertProfileModified. Assigning
			// the value already held does nothing, not even the registry write.
			set
			{
				if (value != _Avatar)
				{
					SetAvatar(value);
				
					if (CheckAvatarModified())
					{
						SetProfileModified(true);
					}
					else
					{
						RevertProfileModified();
					}
				}
			}
		}

		/// <summary>
		/// Keeps the path only if it names an existing file and otherwise stores "". The result
		/// goes to the "Avatar" registry value when a hardware ID is set. Unlike the Avatar setter
		/// it never touches the modified flag, so loading code can set the avatar without changing
		/// HasModified.
		/// </summary>
		private void SetAvatar(string ANewAvatar)
		{
			if (ANewAvatar != "")
			{
				if (File.Exists(ANewAvatar))
				{
					_Avatar = ANewAvatar;
				}
				else
				{
					_Avatar = "";
				}
			}
			else
			{
				_Avatar = "";
			}

			if (CurrentHardwareID != "")
			{
				MeltazoUtil.SetCurrentUserRegistryKey(GetRegistryProfileKey(), "Avatar", _Avatar);
			}
		}

		#endregion Properties.

		#region Fields.

		//<summary>
		// Meltazo parameter list.
		//</summary>
		private Hashtable MalXMLList = new Hashtable();

		//<summary>
		// Meltazo current value list.
		//</summary>
		private Hashtable CurrentValueList = new Hashtable();

		//<summary>
		// Profile avatar used to check if avatar modified.
		//</summary>
		private string CurrentProfileAvatar = "";

		//<summary>
		// Update callback for THXSurround value.
		//   It seems that there are some callbacks for this parameter during speaker switch.
		// It would result if "THX Custom" to be checked for those callbacks.  We must
		// temporarily disable those callback when executing speaker switch.
		//</summary>
		private bool UpdateCallbackForTHXSurround = true;

		//<summary>
		// Current profile full name.
		//</summary>
		private string _CurrentProfileFullName = "";

		//<summary>
		// Source of avatar.
		//</summary>
		private string _Avatar = "";

		#endregion

		#region Xml keyword definition.

		//<summary>
		// Current XML version support.
		//</summary>
		private string CurrentXMLVersion = "2.0";

		//<summary>
		// Meltazo profile XML define string.
		//</summary>
		private string strXMLHeader = "profile";


		//<summary>
		// Meltazo profile information definitions.
		//</summary>
		private string strXMLInfo = "info";

		/// <summary>
		/// Element names under the info element. Their values are looked up through GetInfoKey, so
		/// the avatar is read from "info_avatar" and the name from "info_profile_name".
		/// SaveProfileToXML writes avatar, device_id, profile_name and version but never
		/// profile_id, so saved profiles are always named by profile_name.
		/// </summary>
		private string strXMLAvatar = "avatar";
		private string strXMLDeviceID = "device_id";
		private string strXMLProfileID = "profile_id";
		private string strXMLProfileName = "profile_name";
		private string strXMLVersion = "version";


		//<summary>
		// Meltazo module settings definitions.
		//</summary>
		private string strXMLSettings = "settings";

		/// <summary>
		/// Attribute names used on the settings child elements. A level attribute on the surround
		/// element becomes the key "settings_surround_level" through GetSettingsKey, and
		/// UpdateXMLListToMeltazoID then renames that key.
		/// </summary>
		private string strXMLEnable = "enable";
		private string strXMLLevel = "level";
		private string strXMLCrossoverFreq = "cross_freq";
		private string strXMLMode = "mode";
		private string strXMLPlusMode = "plus_mode";
		private string strXMLPreset = "preset";
		
		// Equalizer preset
		private string strXMLBand1 = "band0";
		/// <summary>
		/// The XML names count from zero while the fields and control IDs count from one, so
		/// EqualizerBand1 is written and read as band0 and EqualizerBand10 as band9.
		/// </summary>
		private string strXMLBand2 = "band1";
		private string strXMLBand3 = "band2";
		private string strXMLBand4 = "band3";
		private string strXMLBand5 = "band4";
		private string strXMLBand6 = "band5";
		private string strXMLBand7 = "band6";
		private string strXMLBand8 = "band7";
		private string strXMLBand9 = "band8";
		private string strXMLBand10 = "band9";
		private string strXMLGain = "gain";
		private string strXMLPreamp = "preamp";
		
		// Module xml settings
		private string strXMLTrue = "true";
		/// <summary>
		/// StringToBool accepts only "true" in any letter case; "false" and any other text read as
		/// false.
		/// </summary>
		private string strXMLFalse = "false";
		
		/// <summary>
		/// Element names of version "1.0" profiles. UpdateXMLListToMeltazoID reads them only when
		/// info_version is exactly "1.0", and SaveProfileToXML never writes them.
		/// </summary>
		private string strXMLTHXSurround = "thx_surround";
		private string strXMLTHXCrystalizer = "thx_crystalizer";
		private string strXMLTHXBass = "thx_bass";
		private string strXMLTHXSmartVolume = "thx_svm";
		private string strXMLTHXDialogPlus = "thx_dlgplus";
		
		/// <summary>
		/// Element names that current saves write. They are read for any version other than "1.0",
		/// including files without a version; stereo_surround carries the simple surround values.
		/// </summary>
		private string strXMLSurround = "surround";
		private string strXMLCrystalizer = "crystalizer";
		private string strXMLBass = "bass";
		private string strXMLSmartVolume = "svm";
		private string strXMLDialogPlus = "dlgplus";
		private string strXMLSimpleSurround = "stereo_surround";
		
		/// <summary>
		/// Voice-effect element and attribute names. These, like the equalizer and the blocks
		/// below, are converted the same way for every version.
		/// </summary>
		private string strXMLVoiceFX = "voicefx";
		private string strXMLPitch = "pitch";
		private string strXMLFormants = "formants";
		private string strXMLF1 = "f1";
		private string strXMLF2 = "f2";
		private string strXMLF3 = "f3";
		private string strXMLQuiver = "quiver";
		private string strXMLModulation = "modulation";
		private string strXMLVariability = "variability";

		/// <summary>
		/// The color element's mode attribute stays a string key ("settings_color_mode") because no
		/// conversion renames it. CheckColorThemeModified and ApplyColorThemeSettings read it by
		/// that key.
		/// </summary>
		private string strXMLColorTheme = "color";
		private string strXMLScoutMode = "scout_mode";
		private string strXMLSpkCfg = "spkcfg";
		private string strXMLSwfMgt = "swf_mgt";

		/// <summary>
		/// Only the preset attribute of voicing_eq is converted. InsertMeltazoSettings writes no
		/// voicing_eq element.
		/// </summary>
		private string strXMLEqualizer = "graphic_eq";
		private string strXMLvoicingEqualizer = "voicing_eq";
		private string strXMLEAXEnv = "eax_effects";

		#endregion

		/// <summary>
		/// Meltazo card products compare equalizer values with the live ones before writing them.
		/// See ApplyEqualizerSettings.
		/// </summary>
		public MeltazoProfile(MeltazoControl ACtrl, CTAudioLibrary AudioLib, EncoderManager AEncoderMgr)
		{
			// Apply some settings differently.
			CheckPresetValueBeforeApply = ProductInfo.IsMeltazoCardProduct();

			// Every live value that this class compares, applies or saves comes from or goes to
			// this control. AudioLibrary later supplies the hardware and endpoint IDs for
			// ReloadProfile. The IDs and folders stay unset until LoadLastProfile runs.
			MalCtrl = ACtrl;
			AudioLibrary = AudioLib;
			// The list starts empty with HasInitialized false, so the first GetProfileList call
			// builds it.
			MeltazoProfileList = new List<MeltazoAppSavedProfileInfo>();
		}

		#region Public methods.

		/// <summary>
		/// Passing false makes CheckModified ignore the surround enable and value IDs. The caller
		/// must pass true again afterwards, because nothing else in the class restores it.
		/// </summary>
		public void PauseUpdateForTHXSurround(bool AEnable)
		{
			UpdateCallbackForTHXSurround = AEnable;
		}

		/// <summary>
		/// Picks the folder of shipped profiles under the application base directory. It is
		/// profile\{host GUID} when ProductInfo saves host profiles, profile\&lt;hardware ID&gt;
		/// when factory profiles are chosen by hardware ID, and profile otherwise.
		/// GetFactoryDefaultProfileName and InitializeProfileList read from it.
		/// </summary>
		private void SetProfileFactoryFolder(string AHardwareID)
		{
			string folder;
			if (ProductInfo.SaveHostProfile())
			{
				// Endpoint profile
				folder = "profile\\{" + MalLgcyLib.HostGuid.ToString() + "}";
			}
			else
			{
				// Device profile.
				if (ProductInfo.LoadFactoryProfileByHardwareID())
				{
					folder = "profile\\" + AHardwareID;
				}
				else
				{
					// Profile is loaded by product ID.
					folder = "profile";
				}
			}

			ProfileFactoryFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder);
		}

		/// <summary>
		/// User profiles go under local application data: a fixed top folder, then the app-data
		/// folder name from ProductInfo, then profile\ followed by {host GUID} or the hardware ID.
		/// It follows the same host-profile rule as the factory folder. The folder is created only
		/// on save or import.
		/// </summary>
		private void SetProfileSaveFolder(string AHardwareID)
		{
			string folder;
			if (ProductInfo.SaveHostProfile())
			{
				folder = "Sonvera\\" + ProductInfo.GetAppDataFolderName() + "\\profile\\{" + MalLgcyLib.HostGuid.ToString() + "}";
			}
			else
			{
				folder = "Sonvera\\" + ProductInfo.GetAppDataFolderName() + "\\profile\\" + AHardwareID;
			}

			ProfileSaveFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), folder);
		}

		// Get registry key for the last used profile.
		public string GetRegistryProfileKey()
		{
			// Host-profile products keep the last profile and the avatar per endpoint; the others
			// keep them per hardware ID, so hardware ID X gives the key "Settings\X". Both IDs are
			// set by LoadLastProfile and are unset before it runs.
			if (ProductInfo.SaveHostProfile())
			{
				return @"Settings\" + CurrentEndpointID;
			}
			else
			{
				return @"Settings\" + CurrentHardwareID;
			}
		}

		/// <summary>
		/// Forgets the device: it empties the list and marks it unbuilt, then clears both IDs and
		/// the active file name. The registry's last-profile value is left as it was. The single
		/// ProfileChanged event lets listeners see the empty state.
		/// </summary>
		public void ClearAllProfiles()
		{
			HasInitialized = false;
			MeltazoProfileList.Clear();
			CurrentHardwareID = "";
			CurrentEndpointID = "";
			_CurrentProfileFullName = "";

			CallMeltazoProfileStatusChanged(MeltazoProfileStatusID.ProfileChanged);
		}
	
		#region Profile Modification Functions
		
		/// <summary>
		/// Takes the ID of a control to re-check. The do/while(false) gives one exit point, and
		/// nothing happens with no active profile, for muted surround IDs, or for IDs the profile
		/// does not store. Otherwise the cached live value is dropped so that CheckIDModified reads
		/// it fresh. A difference marks the profile modified, except for the equalizer and
		/// voice-effect active presets, which leave the flag as it is. An equal value lets
		/// RevertProfileModified test whether the whole profile matches again.
		/// </summary>
		public void CheckModified(MeltazoControlID AID)
		{
			do
			{
				if (CurrentProfileFullName == "")
				{
					break;
				}

				// It seems that there are some callbacks for THXSurround feature during speaker switch.
				// It would result if "THX Custom" to be checked for those callbacks.  We must
				// temporarily disable those callback when executing speaker switch.
				if ((UpdateCallbackForTHXSurround == false) && ((AID == MeltazoControlID.THXSurroundEnable) || (AID == MeltazoControlID.THXSurroundValue)))
				{
					break;
				}
				
				// Remove it first, make sure if it's not the profile value.				
				if (MalXMLList.ContainsKey(AID))
				{
					RemoveCurrentValue(AID);
					// Example: the profile stores "0.5" for a band. If the live string becomes
					// anything else, the profile is marked modified; once it reads "0.5" again,
					// RevertProfileModified gets the chance to clear the mark.
					if (CheckIDModified(MalXMLList, AID))
					{
						// Check again if the same preset is selected.
						switch (AID)
						{
							case (MeltazoControlID.EqualizerActivePreset):
							case (MeltazoControlID.MicVoiceFXActivePreset):
							{
								break;
							}
										
							default:
							{
								SetProfileModified(true);
								break;
							}
						}
					}
					else
					{
						RevertProfileModified();
					}
				}
			}
			while (false);
		}

		/// <summary>
		/// Clears the modified flag only when all of these hold: the flag is set, ProductInfo
		/// supports profile sync for this device, the avatar equals the loaded one, and
		/// CompareMeltazoSettings finds no stored value that differs from the live one. Without
		/// sync support the flag therefore stays set until a profile is loaded, selected or saved.
		/// </summary>
		private void RevertProfileModified()
		{
			if (HasModified && SupportProfileSync)
			{
				if (CheckAvatarModified() == false)
				{
					if (CompareMeltazoSettings(MalXMLList))
					{
						SetProfileModified(false);
					}
				}
			}
		}

		/// <summary>
		/// Compares paths without regard to letter case, so "A.PNG" and "a.png" count as the same
		/// avatar.
		/// </summary>
		private bool CheckAvatarModified()
		{
			if (CurrentProfileAvatar.ToLower() != Avatar.ToLower())
			{
				Util.PrintDebug(@"Profile settings mismatch: Avatar P: " + CurrentProfileAvatar + " C: " + Avatar);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns true only when the table holds a color mode and it differs from a five-character
		/// slice of the current theme's source URI, starting at index 11. A table without a color
		/// mode never counts as modified. The key is a string, not a control ID, so it is built
		/// with GetSettingsKey.
		/// </summary>
		private bool CheckColorThemeModified(Hashtable AHashList)
		{
			if (AHashList.ContainsKey(GetSettingsKey(strXMLColorTheme + "_" + strXMLMode)))
			{
				string str = MeltazoUtil.CurrentColorTheme.Source.ToString();
				if (str != null)
				{
					str = str.Substring(11, 5);
					string str2 = (string)AHashList[GetSettingsKey(strXMLColorTheme + "_" + strXMLMode)];
					return (str2 != str);
				}
			}

			return false;
		}

		// Check if the given ID is modified or not.
		private bool CheckIDModified(Hashtable AHashList, MeltazoControlID AID)
		{
			// A stored ID counts as modified only when its live value can be read and differs as a
			// string. An ID missing from the table, or one the control cannot report, counts as
			// unchanged. Because the comparison is by string, "0.5" and "0.50" differ.
			string ValueInXml;
			if (AHashList.ContainsKey(AID))
			{
				// Check if the first value exists in list.
				if (GetCurrentValue(AID, out ValueInXml))
				{
					if ((string)AHashList[AID] != ValueInXml)
					{
						Util.PrintDebug(@"Profile settings mismatch: " + AID + " P: " + (string)AHashList[AID] + " C: " + ValueInXml);
						return true;
					}
				}
			}
			
			return false;
		}

		/// <summary>
		/// Returns the cached live value and asks MalCtrl for it as a string only on the first
		/// request for an ID. A failed read is not cached, so the next call asks the control again;
		/// on failure it returns false with an empty string.
		/// </summary>
		private bool GetCurrentValue(MeltazoControlID AID, out string AStrValue)
		{
			if (CurrentValueList.ContainsKey(AID) == false)
			{
				string strValue;
				if (MalCtrl.GetParamAsString(AID, out strValue))
				{
					CurrentValueList.Add(AID, strValue);
				}
				else
				{
					AStrValue = "";
					return false;
				}
			}

			AStrValue = (string)CurrentValueList[AID];
			return true;
		}

		/// <summary>
		/// Returns whether an entry was removed; CheckModified ignores the result.
		/// </summary>
		private bool RemoveCurrentValue(MeltazoControlID AID)
		{
			if (CurrentValueList.ContainsKey(AID))
			{
				CurrentValueList.Remove(AID);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Sets the flag and always raises ProfileChanged, even when the value does not change.
		/// </summary>
		public void SetProfileModified(bool AModified)
		{
			HasModified = AModified;
			CallMeltazoProfileStatusChanged(MeltazoProfileStatusID.ProfileChanged);
		}
				
		#endregion Profile Modification Functions

		#region Profile File Access Methods

		/// <summary>
		/// Reads DefaultProfile from the [Settings] section of Profile.ini in the factory folder
		/// and joins it to that folder, so DefaultProfile=Music.xml gives &lt;factory
		/// folder&gt;\Music.xml. Returns "" when the ini file is missing or the entry is empty. The
		/// named file is not checked for existence here.
		/// </summary>
		private string GetFactoryDefaultProfileName()
		{
			string strResult = "";

			// Use searched file for result first.
			string strInfoFile = Path.Combine(ProfileFactoryFolder, "Profile.ini");
			if (File.Exists(strInfoFile))
			{
				string filename;
				filename = Util.GetIniFileString(strInfoFile, "Settings", "DefaultProfile", strResult);
				if (filename != "")
				{
					return Path.Combine(ProfileFactoryFolder, filename);
				}				
				else
				{
					return strResult;
				}
			}			
			return strResult;
		}
				
		#region Last Used Profile Access Methods.

		/// <summary>
		/// Only hardware IDs that ProductInfo accepts become CurrentHardwareID. Others leave it
		/// empty, which turns off the registry writes and makes SaveProfileToXML refuse to write.
		/// </summary>
		private bool CheckHardwareIDSupported(string AHardwareID)
		{
			return ProductInfo.SupportAppProfile(AHardwareID);
		}

		// 
		// Load last used profile for the given card.
		// 
		public void LoadLastProfile(string AHardwareID, string AEndpointID)
		{
			// Resetting HasInitialized makes the next GetProfileList rebuild the list from the
			// folders set below.
			HasInitialized = false;

			if (CheckHardwareIDSupported(AHardwareID))
			{
				CurrentHardwareID = AHardwareID;
			}
			else
			{
				CurrentHardwareID = "";
			}
			
			// The endpoint ID is kept even for unsupported hardware. The folders are built from
			// the hardware ID as passed, not from CurrentHardwareID.
			CurrentEndpointID = AEndpointID;
			SetProfileFactoryFolder(AHardwareID);
			SetProfileSaveFolder(AHardwareID);
			
			bool LastProfileFound = false;
			// Cleared through the field, so the registry's last-profile value is kept until a new
			// profile is chosen.
			_CurrentProfileFullName = "";
			
			// Cached values from before this call are dropped, so the comparisons below read the
			// control afresh.
			ClearCurrentValueList();
			
			// Always load the default profile if it's display using APO interface.
			// Don't need to compare if the same profile is used (Usually for Apple devices).
			SupportProfileSync = ProductInfo.SupportAppProfileSync(AHardwareID);
			if (AHardwareID != "")
			{
				// The registry value defaults to the factory default path, so a device with no
				// stored choice tries that file first. It is loaded without a hardware check and
				// converted to control IDs. It counts as found only when every stored setting
				// equals the live one; a file that loads but differs stays in MalXMLList and
				// _CurrentProfileFullName.
				string strRegFullName = MeltazoUtil.GetCurrentUserRegistryKey(GetRegistryProfileKey(), "Profile", GetFactoryDefaultProfileName());
				if ((strRegFullName != "") && File.Exists(strRegFullName))
				{
					if (LoadProfileFromXML(strRegFullName, MalXMLList, false, false, true))
					{
						_CurrentProfileFullName = strRegFullName;
						SetCurrentProfileAvatar();
					
						if (CompareMeltazoSettings(MalXMLList))
						{
							HasModified = false;
							LastProfileFound = true;
						}
					}
				}
			
				// With sync support, a mismatch falls back to the first list entry whose settings
				// all match the live ones, and building that list here sets HasInitialized. The
				// match becomes current through the property, which records it in the registry.
				// MalXMLList becomes a copy, so later loads that clear MalXMLList leave the list
				// entry intact.
				if (LastProfileFound == false && SupportProfileSync)
				{
					MeltazoAppSavedProfileInfo info;
					
					info = SearchMatchingProfile();
					if (info.Equals(default(MeltazoAppSavedProfileInfo)) == false)
					{
						CurrentProfileFullName = info.ProfileFileName;
						MalXMLList = new Hashtable(info.ContentXMLList);
						SetCurrentProfileAvatar();
						HasModified = false;
						LastProfileFound = true;
					}
				}
			}
			
			// Use default avatar if profile not found.
			if (LastProfileFound == false)
			{
				// No profile matched, so the state is marked modified. The avatar comes from this
				// device's registry value, or is "" when the hardware is unsupported.
				HasModified = true;
			
				string strRegAvatar = "";
				if (CurrentHardwareID != "")
				{
					strRegAvatar = MeltazoUtil.GetCurrentUserRegistryKey(GetRegistryProfileKey(), "Avatar", "");
				}
			
				SetAvatar(strRegAvatar);
			}

			// One ProfileChanged event covers every outcome above.
			CallMeltazoProfileStatusChanged(MeltazoProfileStatusID.ProfileChanged);
		}

		private void ClearCurrentValueList()
		{
			CurrentValueList.Clear();
		}
			
		/// <summary>
		/// Returns the first profile in list order whose stored settings all equal the live ones,
		/// or default(MeltazoAppSavedProfileInfo) if none does. Calling this builds the profile list
		/// if needed.
		/// </summary>
		private MeltazoAppSavedProfileInfo SearchMatchingProfile()
		{									
			// Stays -1 when no entry matches. Live values are read through the cache, so each
			// control is read once however many profiles are tried.
			int DefaultIndex = -1;

			Util.PrintDebug(@"Searching for matching profile");
			List<MeltazoAppSavedProfileInfo> ProfileList = GetProfileList();
			
			for (int i = 0; i < ProfileList.Count; i++)
			{
				MeltazoAppSavedProfileInfo info = ProfileList[i];
				if (CompareMeltazoSettings(info.ContentXMLList))
				{
					DefaultIndex = i;
					break;
				}
			}
			Util.PrintDebug(@"Searching profile completed");
			
			if (DefaultIndex >= 0)
			{
				return ProfileList[DefaultIndex];
			}

			return default(MeltazoAppSavedProfileInfo);
		}

		/// <summary>
		/// Makes the factory default file current and records it in the registry, then loads it
		/// into MalXMLList and takes its avatar. No Apply method is called, so the live controls
		/// keep their values while HasModified is set false. When Profile.ini names no file, the
		/// name becomes "" and MalXMLList is still cleared by the load.
		/// </summary>
		public void RestoreDefault()
		{
			CurrentProfileFullName = GetFactoryDefaultProfileName();
			LoadProfileFromXML(CurrentProfileFullName, MalXMLList, false, false, true);
			SetCurrentProfileAvatar();
			HasModified = false;
			CallMeltazoProfileStatusChanged(MeltazoProfileStatusID.ProfileChanged);
		}

		/// <summary>
		/// Takes the avatar path stored in the loaded profile, or "" when there is none. On
		/// products that use PNG avatars, "jpg" is replaced with "png" anywhere in the path. The
		/// path then goes through SetAvatar, which drops missing files, and the normalized result
		/// becomes CurrentProfileAvatar, the baseline for later avatar checks. The try/catch
		/// absorbs a value that is not a string.
		/// </summary>
		private void SetCurrentProfileAvatar()
		{
			string strAvatar = "";
			string strAvatarKey = GetInfoKey(strXMLAvatar);
			if (MalXMLList.ContainsKey(strAvatarKey))
			{
				try
				{
					strAvatar = (string)MalXMLList[strAvatarKey];
					if (ProductInfo.IsUsePngForProfileAvatar())
					{
						strAvatar = strAvatar.Replace("jpg", "png");
					}
				}
				catch {}
			}

			SetAvatar(strAvatar);
			CurrentProfileAvatar = Avatar;
		}

		/// <summary>
		/// Defaults to the custom preset name from MeltazoUtil. For an unmodified active profile,
		/// the name comes from MalXMLList while the list is unbuilt, or from the list entry with
		/// the same path (ignoring case) once the list exists; with no such entry the default
		/// stays. With no hardware ID and no unmodified active profile, the result is "".
		/// </summary>
		public string GetProfileDisplayName()
		{
			string strResult = MeltazoUtil.GetCustomPresentName();
			if (HasModified == false && CurrentProfileFullName != "")
			{
				if (HasInitialized == false)
				{
					strResult = GetProfileName(MalXMLList);
				}
				else
				{
					string strProfileFile = CurrentProfileFullName.ToLower();
					// The loop does not stop at a match, so a later entry with the same path would
					// supply the name.
					for (int i = 0; i < MeltazoProfileList.Count; ++i)
					{
						if (MeltazoProfileList[i].ProfileFileName.ToLower() == strProfileFile)
						{
							strResult = MeltazoProfileList[i].DisplayName;
						}
					}
				}				
			}
			else if (CurrentHardwareID == "")
			{
				strResult = "";
			}

			return strResult;
		}

		#endregion Last Used Profile Access Methods.
		
		#region Profile List Access Methods.

		//
		// List comparison functions.
		//
		private int ProfileComparisonFunction(MeltazoAppSavedProfileInfo p1, MeltazoAppSavedProfileInfo p2)
		{
			// Profile of same type are compared by its display name.
			if (p1.ProfileType == p2.ProfileType)
			{
				// String.CompareTo is culture-sensitive, so names of the same type sort in the
				// current culture's order.
				return p1.DisplayName.CompareTo(p2.DisplayName);
			}
			
			// Standard profile comes first.
			if (p1.ProfileType == MeltazoAppSavedProfileType.ProfileTypeStandard)
			{
				return -1;
			}
			
			// Reached only when the types differ and p1 is custom, so p1 sorts after p2.
			return 1;
		}
		
		/// <summary>
		/// Used instead of the name order for the HunterAnalog product. Both IDs go through
		/// Int32.Parse, so "10" sorts after "9", which a string order would not do. An ID that is
		/// not a whole number makes Parse throw.
		/// </summary>
		private int ProfileIDComparisonFunction(MeltazoAppSavedProfileInfo p1, MeltazoAppSavedProfileInfo p2)
		{
			// Orders by numeric profile_id. User-saved profiles carry none; they sort after the
			// profiles that do, and among themselves as ProfileComparisonFunction orders them.
			bool bHasID1 = p1.ContentXMLList.ContainsKey("info_profile_id");
			bool bHasID2 = p2.ContentXMLList.ContainsKey("info_profile_id");
			if (bHasID1 != bHasID2)
			{
				return (bHasID1 ? -1 : 1);
			}
			else if (bHasID1 == false)
			{
				return ProfileComparisonFunction(p1, p2);
			}

			return Int32.Parse(p1.ContentXMLList["info_profile_id"].ToString()).CompareTo(Int32.Parse(p2.ContentXMLList["info_profile_id"].ToString()));
		}

		//
		// Insert profile to profile list sorted by display name.
		//
		private void InsertProfileToProfileList(List<MeltazoAppSavedProfileInfo> AProfileList, MeltazoAppSavedProfileInfo AProfileInfo)
		{
			// Inserts before the first entry that compares greater, or appends when none does, so
			// a new entry goes after any equal ones. Example: for the list [Standard A, Custom B,
			// Custom D] and a new Custom C, A and B compare lower and D compares greater, so C
			// lands at index 2.
			int ASortedIndex = AProfileList.Count;
			for (int i = 0; i < AProfileList.Count; ++i)
			{
				MeltazoAppSavedProfileInfo info = AProfileList[i];
				
				// Insert to i_th position if ( info > AProfileInfo ).
				if (ProfileComparisonFunction(info, AProfileInfo) > 0)
				{
					ASortedIndex = i;
					break;
				}
			}
			
			AProfileList.Insert(ASortedIndex, AProfileInfo);
		}
		
		//
		// Initialize the profile list.
		//
		private void InitializeProfileList()
		{
			// Factory files are read before saved ones, and both are then sorted together.
			// Standard profiles come before custom ones, or, for HunterAnalog, profiles with an ID
			// come before those without. List.Sort is not stable, so entries that compare equal
			// may change places.
			MeltazoProfileList.Clear();
			LoadProfileList(ProfileFactoryFolder, MeltazoProfileList, true);
			LoadProfileList(ProfileSaveFolder, MeltazoProfileList, false);
			
			if (ProductInfo.GetMeltazoProductID() == MeltazoProductID.HunterAnalog)
			{
				if (MeltazoProfileList.Count > 0)
				{
					MeltazoProfileList.Sort(ProfileIDComparisonFunction);
				}
			}
			else
			{
				MeltazoProfileList.Sort(ProfileComparisonFunction);
			}
		}
		
		//
		// Get the profile list.  Initialize the list if not initialized.
		//
		public List<MeltazoAppSavedProfileInfo> GetProfileList()
		{
			// The flag is set before the list is built, so an empty or partial build still counts
			// as initialized. It is not retried until LoadLastProfile or ClearAllProfiles resets
			// the flag. The caller gets the list object itself, not a copy.
			if (HasInitialized == false)
			{
				HasInitialized = true;
				InitializeProfileList();
			}
			
			return MeltazoProfileList;
		}

		/// <summary>
		/// Adds each .xml file in the folder (extension matched without regard to case) that
		/// CheckValidProfileXML accepts, typed Standard when AFactory is set and Custom otherwise.
		/// A missing folder adds nothing. Any exception silently ends the scan and keeps the
		/// entries already added. Each file gets its own table, so no two entries share one.
		/// </summary>
		private void LoadProfileList(string AProfileFolder, List<MeltazoAppSavedProfileInfo> AList, bool AFactory)
		{
			if (Directory.Exists(AProfileFolder) == false)
			{
				return;
			}

			string[] FileArray;
			string DisplayName;
			string AvatarFileName;
			Hashtable ContentList;

			try
			{
				FileArray = Directory.GetFiles(AProfileFolder);
				for (int i = 0; i < FileArray.Length; ++i)
				{
					// Make sure it's xml file.
					string ext = Path.GetExtension(FileArray[i]);
					if (ext.ToLower() == ".xml")
					{
						DisplayName = "";
						AvatarFileName = "";
						ContentList = new Hashtable();

						// Saved files must match the device, a check that factory files skip, and
						// no message box is shown during the scan.
						if (CheckValidProfileXML(FileArray[i], ContentList, AFactory, false, ref DisplayName, ref AvatarFileName))
						{
							MeltazoAppSavedProfileInfo info = new MeltazoAppSavedProfileInfo();
							info.ProfileFileName = FileArray[i];
                    		info.DisplayName = DisplayName;
							info.ContentXMLList = ContentList;
							info.AvatarFileName = AvatarFileName;
                            
                            if (AFactory)
                            {
								info.ProfileType = MeltazoAppSavedProfileType.ProfileTypeStandard;
							}
							else
							{
								info.ProfileType = MeltazoAppSavedProfileType.ProfileTypeCustom;
                            }
                            
                            AList.Add(info);
						}
					}
				}
			}
			catch {}
		}

		/// <summary>
		/// Loads the file into AHashList and accepts it only if it yields a display name. The
		/// avatar output is the stored path with ".jpg" changed to ".png" on PNG products, or ""
		/// when that file does not exist. When the name is missing, the corrupted-profile message
		/// is shown if APromptError is set and only logged otherwise.
		/// </summary>
		private bool CheckValidProfileXML(string AFilename, Hashtable AHashList, bool AFactory, bool APromptError, ref string ADisplayName, ref string AAvatarFileName)
		{
			// Keys are converted to control IDs only when profile sync is supported. This matches
			// how CompareMeltazoSettings later reads the list.
			if (LoadProfileFromXML(AFilename, AHashList, (AFactory == false), APromptError, SupportProfileSync))
			{
				string strAvatarKey;

				AAvatarFileName = "";
				strAvatarKey = GetInfoKey(strXMLAvatar);
				if (AHashList.ContainsKey(strAvatarKey))
				{
					AAvatarFileName = (string)AHashList[strAvatarKey];
					// Update Jpg too.
					if (ProductInfo.IsUsePngForProfileAvatar())
					{
						AAvatarFileName = AAvatarFileName.Replace(".jpg", ".png");
					}

					if (File.Exists(AAvatarFileName) == false)
					{
						AAvatarFileName = "";
					}
				}

				ADisplayName = GetProfileName(AHashList);
				if (ADisplayName != "")
				{
					return true;
				}
				else
				{
					if (APromptError)
					{
						MeltazoUtil.ShowMessageBox(MeltazoUtil.GetResourceString("resStrErrProfileCorrupted"), App.AppTitle, MessageBoxButton.OK, MessageBoxResult.None);
					}
					else
                	{
					    Util.PrintDebug(MeltazoUtil.GetResourceString("resStrErrProfileCorrupted") + ": " + AFilename); 
				    }
                }
			}
			
			return false;
		}
		
		/// <summary>
		/// Maps the profile_id of shipped profiles to localized names from resources. Only "1"
		/// through "11" are known; anything else, including "01", gives "", so GetProfileName falls
		/// back to profile_name.
		/// </summary>
		private string GetFactoryProfileName(string AProfileID)
		{
			switch (AProfileID)
			{
				case ("1") :
				return MeltazoUtil.GetResourceString("resStrProfileMusic");

				case ("2") :
				return MeltazoUtil.GetResourceString("resStrProfileMovie");

				case ("3") :
				return MeltazoUtil.GetResourceString("resStrProfileGame");

				case ("4") :
				return MeltazoUtil.GetResourceString("resStrProfileAdventureAndAction");

				case ("5") :
				return MeltazoUtil.GetResourceString("resStrProfileDrivingSimulation");

				case ("6") :
				return MeltazoUtil.GetResourceString("resStrProfileFatal1ty");

				case ("7") :
				return MeltazoUtil.GetResourceString("resStrProfileFirstPersonShooter");

				case ("8") :
				return MeltazoUtil.GetResourceString("resStrProfileRealTimeStrategy");

				case ("9") :
				return MeltazoUtil.GetResourceString("resStrPresetDefault");

				case ("10") :
				return MeltazoUtil.GetResourceString("resStrProfileVoice");

				case ("11") :
				return MeltazoUtil.GetResourceString("resStrProfileEffectsOff");
							
				default:
				return "";
			}
		}

		/// <summary>
		/// Prefers the localized name for a known profile_id and falls back to the profile_name
		/// text. Returns "" when neither gives a name, and CheckValidProfileXML treats that as a
		/// corrupt file. The try blocks absorb values that are not strings.
		/// </summary>
		private string GetProfileName(Hashtable AContentList)
		{
			string strResult = "";
			string strContentKey = GetInfoKey(strXMLProfileID);
			if (AContentList.ContainsKey(strContentKey))
			{
				try
				{
					string AProfileID = (string)AContentList[strContentKey];
					strResult = GetFactoryProfileName(AProfileID);
				}
				catch {}
			}
			
			if (strResult == "")
			{
				strContentKey = GetInfoKey(strXMLProfileName);
				if (AContentList.ContainsKey(strContentKey))
				{
					try
				{
					strResult = (string)AContentList[strContentKey];
				}
				catch {}
			}
		}

			return strResult;
		}

		/// <summary>
		/// Builds the table key for an info value: "avatar" gives "info_avatar".
		/// </summary>
		private string GetInfoKey(string AKey)
		{
			return strXMLInfo + "_" + AKey;
		}
		
		/// <summary>
		/// Builds the table key for a settings value: "color_mode" gives "settings_color_mode".
		/// </summary>
		private string GetSettingsKey(string AKey)
		{
			return strXMLSettings + "_" + AKey;
		}

		/// <summary>
		/// Index for a list whose position 0 means no profile, so the entry at list position i is
		/// reported as i + 1. Returns 0 when the list is unbuilt, the profile is modified, no
		/// profile is active, or its path is not in the list.
		/// </summary>
		public int GetProfileIndex()
		{
			int ReturnIndex = 0;
			if (HasInitialized == false)
			{
				return ReturnIndex;
			}

			if (HasModified == false && CurrentProfileFullName != "")
			{
				string strProfileFile = CurrentProfileFullName.ToLower();
				for (int i = 0; i < MeltazoProfileList.Count; ++i)
				{
					if (MeltazoProfileList[i].ProfileFileName.ToLower() == strProfileFile)
					{
						ReturnIndex = i + 1;
						break;
					}
				}

				return ReturnIndex;
			}
			else
			{
				// Current not using any profile.
				// Set "0" as default position.
				return ReturnIndex;
			}
		}

		/// <summary>
		/// Takes the same one-based index: 1 gives the first entry's path, while 0 and anything
		/// past the end give "".
		/// </summary>
		private string GetProfileFullName(int AIndex)
		{
			// Set "0" as default position.
			AIndex -= 1;

			// Out of range.
			if (AIndex < 0 || AIndex >= MeltazoProfileList.Count)
			{
				return "";
			}
			
			return MeltazoProfileList[AIndex].ProfileFileName;
		}

		/// <summary>
		/// Loads the chosen file into MalXMLList (converted, with no hardware check) and writes its
		/// values to the live controls. It then makes the file current and records it in the
		/// registry. Index 0, an index out of range or a failed load leaves the current name as it
		/// was, but ProfileChanged is still raised.
		/// </summary>
		public void SetProfileIndex(int AIndex)
		{
			if (HasInitialized == false)
			{
				return;
			}

			string strFilename = GetProfileFullName(AIndex);
			if (strFilename != "" && LoadProfileFromXML(strFilename, MalXMLList, false, false, true))
			{
				// HasModified is true while the values are written and is set false only after the
				// new name and avatar are in place. The method therefore ends unmodified whatever
				// the writes to MalCtrl cause in between. It is assigned directly, so the event at
				// the end is the only one this method raises.
				HasModified = true;
				ApplyMeltazoSettings(MalXMLList);

				CurrentProfileFullName = strFilename;
				SetCurrentProfileAvatar();
				HasModified = false;
			}

			CallMeltazoProfileStatusChanged(MeltazoProfileStatusID.ProfileChanged);
		}

		/// <summary>
		/// Returns the table itself, not a copy. Later loads may clear and refill this object, or
		/// LoadLastProfile may replace it with another.
		/// </summary>
		public Hashtable GetCurrentProfileInfoList()
		{
			return MalXMLList;
		}

		/// <summary>
		/// Saves the live values as a new custom profile named AName and makes it current. Returns
		/// false when the list is unbuilt, when the user declines to overwrite a custom profile of
		/// the same name, or when the XML cannot be written, which includes having no supported
		/// hardware ID.
		/// </summary>
		public bool SaveAsProfile(string AName)
		{
			bool ret = false;
			if (HasInitialized == false)
			{
				return ret;
			}

			// Overwriting the active profile clears the avatar; the new profile keeps it.
			string strAvatar = Avatar;
			if (CheckDuplicatedProfileName(AName))
			{
				SetAvatar(strAvatar);

				// Create profile folder if needed.
				if (Directory.Exists(ProfileSaveFolder) == false)
				{
					Directory.CreateDirectory(ProfileSaveFolder);
				}

				// Try to find out a guid filename.
				string strFilename = Util.GetSaveGuidFullName(ProfileSaveFolder, ".xml", "");

				if (SaveProfileToXML(strFilename, AName, false))
				{
					// Load profile to update info list.
					LoadProfileFromXML(strFilename, MalXMLList, false, false, true);

					// Insert the new one to list.
					MeltazoAppSavedProfileInfo info = new MeltazoAppSavedProfileInfo();
                    info.ProfileFileName = strFilename;
                    info.DisplayName = AName;
                    info.AvatarFileName = this.Avatar;
                    info.ProfileType = MeltazoAppSavedProfileType.ProfileTypeCustom;
                    // The entry gets a copy because every later load clears and refills
                    // MalXMLList.
                    info.ContentXMLList = new Hashtable(MalXMLList);
                    InsertProfileToProfileList(MeltazoProfileList, info);
					
					// The property records the new file in the registry. HasModified is cleared
					// directly, so only ProfileListChanged is raised.
					CurrentProfileFullName = strFilename;
					CurrentProfileAvatar = Avatar;
					HasModified = false;
					ret = true;

					// Update index.
					CallMeltazoProfileStatusChanged(MeltazoProfileStatusID.ProfileListChanged);
				}
			}
			
			return ret;
		}

		/// <summary>
		/// Uses the same one-based index as GetProfileIndex, and standard profiles are never
		/// deleted. The entry leaves the list only if the file is gone after File.Delete. Deleting
		/// the active profile clears its name in the registry and resets the avatar.
		/// CurrentProfileAvatar is cleared first, so assigning "" to Avatar finds no difference and
		/// goes through RevertProfileModified instead of marking the profile modified.
		/// </summary>
		public void DeleteProfileIndex(int AIndex)
		{
			if (HasInitialized == false)
			{
				return;
			}
			
			// Set "0" as default position.
			AIndex -= 1;
			
			// Only delete custom profile.
			if (AIndex >= 0 && AIndex < MeltazoProfileList.Count)
			{
				if (MeltazoProfileList[AIndex].ProfileType == MeltazoAppSavedProfileType.ProfileTypeStandard)
				{
					return;
				}
				
				string strFilename = MeltazoProfileList[AIndex].ProfileFileName;
				if (strFilename != "")
				{
					File.Delete(strFilename);
					if (File.Exists(strFilename) == false)
					{
						MeltazoProfileList.RemoveAt(AIndex);
						if (CurrentProfileFullName.ToLower() == strFilename.ToLower())
						{
						  CurrentProfileFullName = "";
							CurrentProfileAvatar = "";
							Avatar = "";
						}

						CallMeltazoProfileStatusChanged(MeltazoProfileStatusID.ProfileListChanged);
					}
				}
			}
		}
		
		/// <summary>
		/// Invokes the event only when a handler is attached. Handlers run synchronously on the
		/// caller's thread.
		/// </summary>
		public void CallMeltazoProfileStatusChanged(MeltazoProfileStatusID AID)
		{
			if (MeltazoProfileStatusChanged != null)
			{
				MeltazoProfileStatusChanged(AID);
			}
		}

		/// <summary>
		/// Draws new GUIDs, lowercased and with dashes removed (32 hex digits), until the file name
		/// built from one does not exist yet.
		/// </summary>
		private string GetProfileSaveFullName()
		{
			Guid guid;
			string strName, strFilename;
			
			guid = Guid.NewGuid();
			strName = guid.ToString().ToLower().Replace("-", "");
			strFilename = ProfileSaveFolder + strName + ".xml";
			
			while (File.Exists(strFilename))
			{
				guid = Guid.NewGuid();
				strName = guid.ToString().ToLower().Replace("-", "");
				strFilename = ProfileSaveFolder + strName + ".xml";
			}

			return strFilename;
		}

		/// <summary>
		/// Copies an outside profile file into the save folder as a new custom profile. The source
		/// must pass CheckValidProfileXML with the device check and error messages, and its name
		/// must not clash with a custom profile the user refuses to overwrite. The table parsed
		/// during validation becomes the entry's content, so the copy is not read again. The
		/// current profile and HasModified are not changed.
		/// </summary>
		public void ImportProfile(string AFilename)
		{
			if (HasInitialized == false)
			{
				return;
			}

			string DisplayName = "";
			string AvatarFileName = "";
			Hashtable AHashList = new Hashtable();

			if (CheckValidProfileXML(AFilename, AHashList, false, true, ref DisplayName, ref AvatarFileName) &&
				CheckDuplicatedProfileName(DisplayName))
			{
				// Create profile folder if needed.
				if (Directory.Exists(ProfileSaveFolder) == false)
				{
					Directory.CreateDirectory(ProfileSaveFolder);
				}

				// Copy file.
				string strFilename = Util.GetSaveGuidFullName(ProfileSaveFolder, ".xml", "");
				// The copy gets a new file name in the save folder, so the source file name is not
				// kept.
				File.Copy(AFilename, strFilename, true);

				if (File.Exists(strFilename))
				{
					MeltazoAppSavedProfileInfo info = new MeltazoAppSavedProfileInfo();
					info.ProfileFileName = strFilename;
					info.DisplayName = DisplayName;
					info.ProfileType = MeltazoAppSavedProfileType.ProfileTypeCustom;
					info.ContentXMLList = AHashList;
					info.AvatarFileName = AvatarFileName;
                    InsertProfileToProfileList(MeltazoProfileList, info);
					CallMeltazoProfileStatusChanged(MeltazoProfileStatusID.ProfileListChanged);
				}
			}
		}

		/// <summary>
		/// Returns true when the name may be used. That is the case when no custom profile has it
		/// (ignoring case), or when the user agrees to replace it, in which case the old profile is
		/// deleted right away. Standard profiles may share a name with a new custom one. Returns
		/// false only when the user answers No.
		/// </summary>
		private bool CheckDuplicatedProfileName(string ANewName)
		{
			int SameNameIndex = -1;

			for (int i = 0; i < MeltazoProfileList.Count; ++i)
			{
				if ((MeltazoProfileList[i].DisplayName.ToLower() == ANewName.ToLower()) &&
					(MeltazoProfileList[i].ProfileType == MeltazoAppSavedProfileType.ProfileTypeCustom))
				{
					SameNameIndex = i;
					break;
				}
			}	

			// Delete the existing one.
			if (SameNameIndex >= 0)
			{
				MessageBoxResult result;
				result = MessageBox.Show(MeltazoUtil.GetResourceString("resStrConfirmOverwriteProfile"), App.AppTitle, MessageBoxButton.YesNo);
				if (result == MessageBoxResult.Yes)
				{
					// +1 for first item is "Free hand".
					DeleteProfileIndex(SameNameIndex + 1);
					return true;
				}
				else
				{
					return false;
				}
			}
			
			return true;
		}

		/// <summary>
		/// Writes the live values to AFilename, using the file name without its extension as the
		/// profile name, so Party.xml is saved as profile Party. The list and the current profile
		/// are unchanged, and SaveProfileToXML only logs failures.
		/// </summary>
		public void ExportProfile(string AFilename)
		{
			if (HasInitialized == false)
			{
				return;
			}

			SaveProfileToXML(AFilename, Path.GetFileNameWithoutExtension(AFilename), false);
		}

		/// <summary>
		/// Returns an element &lt;ATitle&gt; that holds AValue as its text node; the caller appends
		/// it. Setting the text node's Value lets XmlDocument escape characters such as &lt; when
		/// saving.
		/// </summary>
		private static XmlElement CreateChildTextNode(XmlDocument AxmlDoc, string ATitle, string AValue)
		{
			XmlElement xmlEle;
			XmlText xmlText;
			
			xmlEle = AxmlDoc.CreateElement(ATitle);
			xmlText = AxmlDoc.CreateTextNode("");
			xmlText.Value = AValue;

			xmlEle.AppendChild(xmlText);
			return xmlEle;
		}

		// 
		// Save current profile. 
		// 
		private bool SaveProfileToXML(string AFilename, string AProfileName, bool AExport)
		{
			// With no supported hardware ID nothing is written and false is returned.
			if (CurrentHardwareID == "")
			{
				return false;
			}

			bool ret = false;

			try
			{
				// Any old file is removed first, so the Load below always fails and the catch
				// writes a skeleton: a UTF-8 file with an XML declaration and an empty profile
				// root element. Loading that skeleton gives the DocumentElement that the rest
				// builds on.
				if (File.Exists(AFilename))
				{
					File.Delete(AFilename);
				}

				XmlDocument xmlDoc = new XmlDocument();
				try
				{
					xmlDoc.Load(AFilename);
				}
				catch (FileNotFoundException)
				{
					// Create it but still need to reload as FileNotFoundException exception
					// will be throw out during next Load() (Don't know why).
					XmlTextWriter tempWriter = new XmlTextWriter(AFilename, System.Text.Encoding.UTF8);
					tempWriter.Formatting = Formatting.Indented;
					tempWriter.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");
					tempWriter.WriteStartElement(strXMLHeader);
					tempWriter.Close();
					
					xmlDoc.Load(AFilename);
				}

				// Resulting layout: a profile root holding an info element (avatar, device_id,
				// profile_name, version) and a settings element with one child per supported
				// feature, whose values are attributes.
				XmlNode root = xmlDoc.DocumentElement;
				XmlElement xmlInfoEle = xmlDoc.CreateElement(strXMLInfo);
				
				// Save information.
				root.AppendChild(xmlInfoEle);
				if (AExport == false)
				{
					// Only the avatar's file name is stored, not its folder, and it is left out
					// when AExport is set.
					xmlInfoEle.AppendChild(CreateChildTextNode(xmlDoc, strXMLAvatar, Path.GetFileName(Avatar)));
				}
				xmlInfoEle.AppendChild(CreateChildTextNode(xmlDoc, strXMLDeviceID, CurrentHardwareID));
				xmlInfoEle.AppendChild(CreateChildTextNode(xmlDoc, strXMLProfileName, AProfileName));
				xmlInfoEle.AppendChild(CreateChildTextNode(xmlDoc, strXMLVersion, CurrentXMLVersion));

				// Save settings.
				XmlElement xmlSettingsEle = xmlDoc.CreateElement(strXMLSettings);
				
				root.AppendChild(xmlSettingsEle);
				InsertMeltazoSettings(xmlDoc, xmlSettingsEle);
								
				xmlDoc.Save(AFilename);
				ret = true;
			}
			catch
			{
				// Any failure, from deleting the old file to the final Save, ends up here and is
				// only logged; the method then returns false.
				Util.PrintDebug(@"Error in saving profile name: " + AFilename);
			}
			
			return ret;
		}
		
		/// <summary>
		/// Reads the XML into the flat key table, replacing what the table held. With
		/// ACheckHardwareID set and no host profiles, the file must carry a matching device_id. The
		/// version is checked only when errors are prompted.
		/// </summary>
		private bool LoadProfileFromXML(string AFilename, Hashtable AHashList, bool ACheckHardwareID, bool APromptError, bool AConvertToMeltazoID)
		{
			// Because the table is cleared first, MalXMLList loses its previous profile even when
			// the load then fails.
			AHashList.Clear();
			if (XmlParserUtil.LoadXmlFile(AFilename, AHashList))
			{
				// Check compatibility if needed.
				if (ACheckHardwareID && !ProductInfo.SaveHostProfile())
				{
					string KeyDevID, KeyVersion;

					KeyDevID = GetInfoKey(strXMLDeviceID);
					KeyVersion = GetInfoKey(strXMLVersion);

					// Current hareware must be one of the list. If the key is NOT exist, it is an invalid configuration and should not be process.
					if (	!AHashList.Contains(KeyDevID) || 
							!CheckCompatiblity((string)AHashList[KeyDevID]) ||
							(	APromptError && AHashList.Contains(KeyVersion) && 
								!CheckVersionCompatiblity((string)AHashList[KeyVersion])))
					{
						if (APromptError)
						{
							MeltazoUtil.ShowMessageBox(MeltazoUtil.GetResourceString("resStrErrProfileIncompatible"), App.AppTitle, MessageBoxButton.OK, MessageBoxResult.None);
						}
						else
                    	{
					        Util.PrintDebug(MeltazoUtil.GetResourceString("resStrErrProfileIncompatible") + ": " + AFilename); 
				        }

						return false;
					}
				}

				// Conversion renames setting keys to MeltazoControlID values. Without it, keys
				// stay strings such as "settings_surround_level", which the compare and apply
				// methods do not look up.
				if (AConvertToMeltazoID)
				{
					UpdateXMLListToMeltazoID(AHashList);
				}
				return true;
			}
			else
			{
				if (APromptError)
				{
					MeltazoUtil.ShowMessageBox(MeltazoUtil.GetResourceString("resStrErrProfileCorrupted"), App.AppTitle, MessageBoxButton.OK, MessageBoxResult.None);
				}
				else
				{
					Util.PrintDebug(MeltazoUtil.GetResourceString("resStrErrProfileCorrupted") + ": " + AFilename); 
				}			
			}

			return false;
		}

		/// <summary>
		/// USB IDs must equal the current hardware ID, ignoring case. HDAUDIO and PCI IDs are
		/// compared only up to their last "SUBSYS_", so PCI\VEN_A&amp;SUBSYS_11 matches a current
		/// PCI\VEN_A&amp;SUBSYS_22. Both IDs must then contain "SUBSYS_", because String.Remove
		/// rejects the -1 that LastIndexOf returns otherwise. The prefix test is case-sensitive,
		/// and any other ID is accepted.
		/// </summary>
		private bool CheckCompatiblity(string ADeviceID)
		{
			if (ADeviceID.StartsWith("USB"))
			{
				return (ADeviceID.ToUpper() == CurrentHardwareID.ToUpper());
			}
			else if (ADeviceID.StartsWith("HDAUDIO") || ADeviceID.StartsWith("PCI"))
			{
				string strOriginal = ADeviceID.Remove(ADeviceID.LastIndexOf("SUBSYS_"));
				string strCurrent = CurrentHardwareID.Remove(CurrentHardwareID.LastIndexOf("SUBSYS_"));
				
				return (strOriginal.ToUpper() == strCurrent.ToUpper());
			}

			return true;
		}

		/// <summary>
		/// Parses both strings as System.Version and accepts versions up to CurrentXMLVersion:
		/// "1.0" and "2.0" pass, "2.1" fails. Text that is not a version makes the Version
		/// constructor throw.
		/// </summary>
		private bool CheckVersionCompatiblity(string AVersion)
		{
			Version ProfileVersion = new Version(AVersion);
			Version SupportedVersion = new Version(CurrentXMLVersion);

			return SupportedVersion >= ProfileVersion;
		}
			
		/// <summary>
		/// Moves a settings value to its control ID key, reformatted as a float with the invariant
		/// culture so that it uses '.' as the decimal separator. A value that parses to 0.5 is
		/// stored as "0.5" however the file spelled it. Missing keys are skipped, and Hashtable.Add
		/// throws if the new key is already present.
		/// </summary>
		private void ReplaceHashListKeyWithDecimalCheck(Hashtable AHashList, string AOriginalKey, MeltazoControlID ANewKey)
		{
			float fValue;
			string strValue;

			AOriginalKey = GetSettingsKey(AOriginalKey);
			if (AHashList.ContainsKey(AOriginalKey))
			{
				strValue = (string)AHashList[AOriginalKey];
				fValue = Util.ConvertStringToFloat(strValue);

				// Convert to standard decimal.
				AHashList.Add(ANewKey, fValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
				AHashList.Remove(AOriginalKey);
			}
		}

		/// <summary>
		/// Like the decimal form, but for levels stored as a fraction: values above 1 are taken as
		/// percent and divided by 100. So "75" becomes "0.75", while "0.6" and "1" are kept.
		/// SetMeltazoValueAsPercentage later scales the fraction to the control's range.
		/// </summary>
		private void ReplaceHashListKeyWithPercentageCheck(Hashtable AHashList, string AOriginalKey, MeltazoControlID ANewKey)
		{
			float fValue;
			string strValue;

			AOriginalKey = GetSettingsKey(AOriginalKey);
			if (AHashList.ContainsKey(AOriginalKey))
			{
				strValue = (string)AHashList[AOriginalKey];
				fValue = Util.ConvertStringToFloat(strValue);

				// Convert to percentage value.
				if (fValue > 1)
				{
					fValue /= 100;
				}
				
				AHashList.Add(ANewKey, fValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
				AHashList.Remove(AOriginalKey);
			}
		}
		
		/// <summary>
		/// Renames the key without touching the value; used for flags, modes and presets.
		/// </summary>
		private void ReplaceHashListKey(Hashtable AHashList, string AOriginalKey, MeltazoControlID ANewKey)
		{
			AOriginalKey = GetSettingsKey(AOriginalKey);
			if (AHashList.ContainsKey(AOriginalKey))
			{
				AHashList.Add(ANewKey, (string)AHashList[AOriginalKey]);
				AHashList.Remove(AOriginalKey);
			}
		}

		/// <summary>
		/// String-to-string form: both names get the settings prefix, so ("a", "b") moves
		/// "settings_a" to "settings_b".
		/// </summary>
		private void ReplaceHashListKey(Hashtable AHashList, string AOriginalKey, string ANewKey)
		{
			AOriginalKey = GetSettingsKey(AOriginalKey);
			ANewKey = GetSettingsKey(ANewKey);
			if (AHashList.ContainsKey(AOriginalKey))
			{
				AHashList.Add(ANewKey, (string)AHashList[AOriginalKey]);
				AHashList.Remove(AOriginalKey);
			}
		}

		// Update old version XMLList key to match Meltazo ID.
		private void UpdateXMLListToMeltazoID(Hashtable AHashList)
		{
		    // Version "1.0" files use the thx_ element names and store the bass level as a plain
		    // decimal. Any other version, or none, uses the current names and treats the bass
		    // level as a percentage. The current names also add surround mode, stereo surround,
		    // smart-volume plus mode and dialog mode. Only the exact string "1.0" selects the old
		    // names.
		    if (AHashList.Contains(GetInfoKey(strXMLVersion)) && (string)AHashList[GetInfoKey(strXMLVersion)] == "1.0")
		    {
			ReplaceHashListKey(AHashList, strXMLTHXSurround + "_" + strXMLEnable, MeltazoControlID.THXSurroundEnable);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLTHXSurround + "_" + strXMLLevel, MeltazoControlID.THXSurroundValue);
		
			ReplaceHashListKey(AHashList, strXMLTHXCrystalizer + "_" + strXMLEnable, MeltazoControlID.THXCrystalEnable);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLTHXCrystalizer + "_" + strXMLLevel, MeltazoControlID.THXCrystalValue);
		
			ReplaceHashListKey(AHashList, strXMLTHXBass + "_" + strXMLEnable, MeltazoControlID.THXBassEnable);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLTHXBass + "_" + strXMLLevel, MeltazoControlID.THXBassValue);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLTHXBass + "_" + strXMLCrossoverFreq, MeltazoControlID.THXBassFreqValue);
		
			ReplaceHashListKey(AHashList, strXMLTHXSmartVolume + "_" + strXMLEnable, MeltazoControlID.THXSmrtVolEnable);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLTHXSmartVolume + "_" + strXMLLevel, MeltazoControlID.THXSmrtVolValue);
			ReplaceHashListKey(AHashList, strXMLTHXSmartVolume + "_" + strXMLMode, MeltazoControlID.THXSmrtVolMode);

			ReplaceHashListKey(AHashList, strXMLTHXDialogPlus + "_" + strXMLEnable, MeltazoControlID.THXDlgPlusEnable);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLTHXDialogPlus + "_" + strXMLLevel, MeltazoControlID.THXDlgPlusValue);
		    }
		    else
		    {
			ReplaceHashListKey(AHashList, strXMLSurround + "_" + strXMLEnable, MeltazoControlID.THXSurroundEnable);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLSurround + "_" + strXMLLevel, MeltazoControlID.THXSurroundValue);
			ReplaceHashListKey(AHashList, strXMLSurround + "_" + strXMLMode, MeltazoControlID.THXSurroundMode);
			ReplaceHashListKey(AHashList, strXMLSimpleSurround + "_" + strXMLEnable, MeltazoControlID.THXSimpleSurroundEnable);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLSimpleSurround + "_" + strXMLLevel, MeltazoControlID.THXSimpleSurroundValue);
			
			ReplaceHashListKey(AHashList, strXMLCrystalizer + "_" + strXMLEnable, MeltazoControlID.THXCrystalEnable);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLCrystalizer + "_" + strXMLLevel, MeltazoControlID.THXCrystalValue);
		
			ReplaceHashListKey(AHashList, strXMLBass + "_" + strXMLEnable, MeltazoControlID.THXBassEnable);
			ReplaceHashListKeyWithPercentageCheck(AHashList, strXMLBass + "_" + strXMLLevel, MeltazoControlID.THXBassValue);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLBass + "_" + strXMLCrossoverFreq, MeltazoControlID.THXBassFreqValue);
		
			ReplaceHashListKey(AHashList, strXMLSmartVolume + "_" + strXMLEnable, MeltazoControlID.THXSmrtVolEnable);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLSmartVolume + "_" + strXMLLevel, MeltazoControlID.THXSmrtVolValue);
			ReplaceHashListKey(AHashList, strXMLSmartVolume + "_" + strXMLMode, MeltazoControlID.THXSmrtVolMode);
			ReplaceHashListKey(AHashList, strXMLSmartVolume + "_" + strXMLPlusMode, MeltazoControlID.THXSmrtVolPlusMode);
		
			ReplaceHashListKey(AHashList, strXMLDialogPlus + "_" + strXMLEnable, MeltazoControlID.THXDlgPlusEnable);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLDialogPlus + "_" + strXMLLevel, MeltazoControlID.THXDlgPlusValue);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLDialogPlus + "_" + strXMLLevel, MeltazoControlID.THXDlgPlusValue);
			ReplaceHashListKey(AHashList, strXMLDialogPlus + "_" + strXMLMode, MeltazoControlID.THXDlgPlusMode);
		    }

			// The remaining blocks have the same names in every version.
			ReplaceHashListKey(AHashList, strXMLVoiceFX + "_" + strXMLEnable, MeltazoControlID.MicVoiceFXEnable);
			ReplaceHashListKey(AHashList, strXMLVoiceFX + "_" + strXMLPreset, MeltazoControlID.MicVoiceFXActivePreset);
			
			ReplaceHashListKey(AHashList, strXMLEqualizer + "_" + strXMLEnable, MeltazoControlID.EqualizerEnable);
			ReplaceHashListKey(AHashList, strXMLEqualizer + "_" + strXMLPreset, MeltazoControlID.EqualizerActivePreset);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLPreamp, MeltazoControlID.EqualizerPreamp);
		   
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLBand1, MeltazoControlID.EqualizerBand1);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLBand2, MeltazoControlID.EqualizerBand2);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLBand3, MeltazoControlID.EqualizerBand3);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLBand4, MeltazoControlID.EqualizerBand4);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLBand5, MeltazoControlID.EqualizerBand5);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLBand6, MeltazoControlID.EqualizerBand6);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLBand7, MeltazoControlID.EqualizerBand7);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLBand8, MeltazoControlID.EqualizerBand8);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLBand9, MeltazoControlID.EqualizerBand9);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEqualizer + "_" + strXMLBand10, MeltazoControlID.EqualizerBand10);

			ReplaceHashListKey(AHashList, strXMLvoicingEqualizer + "_" + strXMLPreset, MeltazoControlID.CustomEQActiveVoicingPreset);
			
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLVoiceFX + "_" + strXMLPitch, MeltazoControlID.MicVoiceFXPitch);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLVoiceFX + "_" + strXMLFormants, MeltazoControlID.MicVoiceFXFormats);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLVoiceFX + "_" + strXMLF1, MeltazoControlID.MicVoiceFXF1);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLVoiceFX + "_" + strXMLF2, MeltazoControlID.MicVoiceFXF2);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLVoiceFX + "_" + strXMLF3, MeltazoControlID.MicVoiceFXF3);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLVoiceFX + "_" + strXMLQuiver, MeltazoControlID.MicVoiceFXQuiver);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLVoiceFX + "_" + strXMLModulation, MeltazoControlID.MicVoiceFXModulation);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLVoiceFX + "_" + strXMLVariability, MeltazoControlID.MicVoiceFXVariability);
	
			ReplaceHashListKey(AHashList, strXMLScoutMode + "_" + strXMLEnable, MeltazoControlID.ScoutModeOnOff);

			ReplaceHashListKey(AHashList, strXMLSpkCfg + "_" + strXMLMode, MeltazoControlID.SpkConfig);

			ReplaceHashListKey(AHashList, strXMLSwfMgt + "_" + strXMLEnable, MeltazoControlID.SpkSwfMgtEnable);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLSwfMgt + "_" + strXMLCrossoverFreq, MeltazoControlID.SpkSwfMgtFreqValue);
			ReplaceHashListKey(AHashList, strXMLSwfMgt + "_" + strXMLGain, MeltazoControlID.SpkSwfBoostEnable);

			ReplaceHashListKey(AHashList, strXMLEAXEnv + "_" + strXMLEnable, MeltazoControlID.EAXEnvEnable);
			ReplaceHashListKeyWithDecimalCheck(AHashList, strXMLEAXEnv + "_" + strXMLLevel, MeltazoControlID.EAXEnvValue);
			ReplaceHashListKey(AHashList, strXMLEAXEnv + "_" + strXMLPreset, MeltazoControlID.EAX3ActivePreset);
		}

		/// <summary>
		/// Returns true when no stored value differs from the live one, checking in a fixed order
		/// and stopping at the first difference. IDs absent from the table count as equal, so an
		/// empty table matches any live state, and so does an unreadable control. The equalizer,
		/// voice-effect and voicing active presets are not compared. The color theme is compared
		/// through its string key.
		/// </summary>
		private bool CompareMeltazoSettings(Hashtable AHashList)
		{
			// THX Studio.
			if (CheckIDModified(AHashList, MeltazoControlID.THXSurroundEnable))
			{
				return false;
			}
			
			if (CheckIDModified(AHashList, MeltazoControlID.THXSurroundValue))
			{
				return false;
			}
			
			if (CheckIDModified(AHashList, MeltazoControlID.THXSurroundMode))
			{
				return false;
			}
			
			if (CheckIDModified(AHashList, MeltazoControlID.THXSimpleSurroundEnable))
			{
				return false;
			}
			
			if (CheckIDModified(AHashList, MeltazoControlID.THXSimpleSurroundValue))
			{
				return false;
			}
			
			if (CheckIDModified(AHashList, MeltazoControlID.THXCrystalEnable))
			{
				return false;
			}
			
			if (CheckIDModified(AHashList, MeltazoControlID.THXCrystalValue))
			{
				return false;
			}
			
			if (CheckIDModified(AHashList, MeltazoControlID.THXBassEnable))
			{
				return false;
			}
			
			if (CheckIDModified(AHashList, MeltazoControlID.THXBassValue))
			{
				return false;
			}
			
			if (CheckIDModified(AHashList, MeltazoControlID.THXBassFreqValue))
			{
				return false;
			}
			
			
			if (CheckIDModified(AHashList, MeltazoControlID.THXSmrtVolEnable))
			{
				return false;
			}
			
			if (CheckIDModified(AHashList, MeltazoControlID.THXSmrtVolValue))
			{
				return false;
			}
			
			if (CheckIDModified(AHashList, MeltazoControlID.THXSmrtVolMode))
			{
				return false;
			}
			
			if (CheckIDModified(AHashList, MeltazoControlID.THXSmrtVolPlusMode))
			{
				return false;
			}
			
			if (CheckIDModified(AHashList, MeltazoControlID.THXDlgPlusEnable))
			{
				return false;
			}

			if (CheckIDModified(AHashList, MeltazoControlID.THXDlgPlusValue))
			{
				return false;
			}

			if (CheckIDModified(AHashList, MeltazoControlID.THXDlgPlusMode))
			{
				return false;
			}

			// VoiceFX
			if (CheckIDModified(AHashList, MeltazoControlID.MicVoiceFXEnable))
			{
				return false;
			}

			if (CheckIDModified(AHashList, MeltazoControlID.MicVoiceFXPitch))
			{
				return false;
			}
			
			if (CheckIDModified(AHashList, MeltazoControlID.MicVoiceFXFormats))
			{
				return false;
			}
			
			if (CheckIDModified(AHashList, MeltazoControlID.MicVoiceFXF1))
			{
				return false;
			}

			if (CheckIDModified(AHashList, MeltazoControlID.MicVoiceFXF2))
			{
				return false;
			}			
			
			if (CheckIDModified(AHashList, MeltazoControlID.MicVoiceFXF3))
			{
				return false;
			}

			if (CheckIDModified(AHashList, MeltazoControlID.MicVoiceFXQuiver))
			{
				return false;
			}

			if (CheckIDModified(AHashList, MeltazoControlID.MicVoiceFXModulation))
			{
				return false;
			}
			
			if (CheckIDModified(AHashList, MeltazoControlID.MicVoiceFXVariability))
			{
				return false;
			}

			if (CheckIDModified(AHashList, MeltazoControlID.EqualizerEnable))
			{
				return false;
			}
			
			if (CheckIDModified(AHashList, MeltazoControlID.EqualizerPreamp))
			{
				return false;
			}
			
			if (CheckIDModified(AHashList, MeltazoControlID.EqualizerBand1))
			{
				return false;
			}

			if (CheckIDModified(AHashList, MeltazoControlID.EqualizerBand2))
			{
				return false;
			}
			
			if (CheckIDModified(AHashList, MeltazoControlID.EqualizerBand3))
			{
				return false;
			}

			if (CheckIDModified(AHashList, MeltazoControlID.EqualizerBand4))
			{
				return false;
			}
			
			if (CheckIDModified(AHashList, MeltazoControlID.EqualizerBand5))
			{
				return false;
			}

			if (CheckIDModified(AHashList, MeltazoControlID.EqualizerBand6))
			{
				return false;
			}
			
			if (CheckIDModified(AHashList, MeltazoControlID.EqualizerBand7))
			{
				return false;
			}

			if (CheckIDModified(AHashList, MeltazoControlID.EqualizerBand8))
			{
				return false;
			}
			
			if (CheckIDModified(AHashList, MeltazoControlID.EqualizerBand9))
			{
				return false;
			}

			if (CheckIDModified(AHashList, MeltazoControlID.EqualizerBand10))
			{
				return false;
			}

			if (CheckColorThemeModified(AHashList))
			{
				return false;
			}

			if (AHashList.ContainsKey(MeltazoControlID.ScoutModeOnOff) && CheckIDModified(AHashList, MeltazoControlID.ScoutModeOnOff))
			{
				return false;
			}           

			if (AHashList.ContainsKey(MeltazoControlID.SpkConfig) && CheckIDModified(AHashList, MeltazoControlID.SpkConfig))
			{
				return false;
			}
			
			if (CheckIDModified(AHashList, MeltazoControlID.SpkSwfMgtEnable))
			{
				return false;
			}

			if (CheckIDModified(AHashList, MeltazoControlID.SpkSwfMgtFreqValue))
			{
				return false;
			}

			if (CheckIDModified(AHashList, MeltazoControlID.SpkSwfBoostEnable))
			{
				return false;
			}

			if (CheckIDModified(AHashList, MeltazoControlID.EAXEnvEnable))
			{
				return false;
			}

			if (CheckIDModified(AHashList, MeltazoControlID.EAXEnvValue))
			{
				return false;
			}

			if (CheckIDModified(AHashList, MeltazoControlID.EAX3ActivePreset))
			{
				return false;
			}
			
			return true;
		}

		private bool StringToBool(string AValue)
		{
			return (AValue.ToLower() == strXMLTrue);
		}				

		/// <summary>
		/// Any text that Convert.ToUInt32 rejects, such as "-1", "abc" or "4294967296", becomes 0.
		/// </summary>
		private uint StringToUInt(string AValue)
		{
			uint u32Value;
			
			try
			{
				u32Value = Convert.ToUInt32(AValue);
			}
			catch
			{
				u32Value = 0;
			}
			
			return u32Value;
		}
		
		/// <summary>
		/// Each SetMeltazoValueAs method writes only IDs present in the table, so a profile that
		/// lacks a block leaves those controls as they are. This one writes true only for "true" in
		/// any case.
		/// </summary>
		private void SetMeltazoValueAsBool(Hashtable AHashList, MeltazoControlID AID)
		{
			if (AHashList.ContainsKey(AID))
			{
				string strValue;
				bool tempValue;
				
				strValue = (string)AHashList[AID];
				tempValue = StringToBool(strValue);
				MalCtrl.SetParamBool(AID, tempValue);
			}
		}
		
		/// <summary>
		/// Text that cannot be parsed is written as 0.
		/// </summary>
		private void SetMeltazoValueAsInt(Hashtable AHashList, MeltazoControlID AID)
		{
			if (AHashList.ContainsKey(AID))
			{
				string strValue;
				uint u32Value;
				
				strValue = (string)AHashList[AID];
				u32Value = StringToUInt(strValue);
				MalCtrl.SetParamInt(AID, u32Value);
			}
		}
		
		/// <summary>
		/// Selects a preset by number through SetActivePreset instead of writing a parameter value.
		/// </summary>
		private void SetMeltazoValueAsPreset(Hashtable AHashList, MeltazoControlID AID)
		{
			if (AHashList.ContainsKey(AID))
			{
				string strValue;
				uint u32Value;
				
				strValue = (string)AHashList[AID];
				u32Value = StringToUInt(strValue);
				MalCtrl.SetActivePreset(AID, u32Value);
			}
		}
		
		private void SetMeltazoValueAsFloat(Hashtable AHashList, MeltazoControlID AID)
		{
			if (AHashList.ContainsKey(AID))
			{
				string strValue;
				float fValue;
				
				strValue = (string)AHashList[AID];
				fValue = Util.ConvertStringToFloat(strValue);
				
				MalCtrl.SetParamFloat(AID, fValue);
			}
		}

		/// <summary>
		/// Turns a stored fraction into a control value by multiplying it by the width of the
		/// control's range, the inverse of GetParamPercentage used on save. For example, 0.4 with
		/// range 0 to 100 gives 40. Nothing is written when the range cannot be read.
		/// </summary>
		private void SetMeltazoValueAsPercentage(Hashtable AHashList, MeltazoControlID AID)
		{
			if (AHashList.ContainsKey(AID))
			{
				string strValue;
				float fValue;
				double AMin, AMax, ADefault, AStep;
				uint ADivision;
				
				strValue = (string)AHashList[AID];
				fValue = Util.ConvertStringToFloat(strValue);
				
				
				if (MalCtrl.GetParamInfoRange(AID, out ADefault, out AMin, out AMax, out AStep, out ADivision))
				{
					MalCtrl.SetParamFloat(AID, fValue * ((float)(AMax - AMin)));
				}
			}
		}
		
		/// <summary>
		/// Writes only when the live value can be read and its string differs from the stored one;
		/// a failed read skips the write. The comparison is by string, so the same number spelled
		/// differently is written again.
		/// </summary>
		private void CheckAndSetMeltazoValueAsFloat(Hashtable AHashList, MeltazoControlID AID)
		{
			if (AHashList.ContainsKey(AID))
			{
				string strValue;
				string strCurrentValue;
				float fValue;
				
				strValue = (string)AHashList[AID];
				
				// Only update parameters if value changed.
				if (MalCtrl.GetParamAsString(AID, out strCurrentValue) && strCurrentValue != strValue)
				{
					fValue = Util.ConvertStringToFloat(strValue);				
					MalCtrl.SetParamFloat(AID, fValue);
				}
			}
		}
		
		/// <summary>
		/// Writes a profile to the live controls in this block order, leaving alone any IDs and
		/// keys the table lacks. SetProfileIndex is its caller in this class.
		/// </summary>
		private void ApplyMeltazoSettings(Hashtable AHashList)
		{	
			ApplyTHXTruStudioSettings(AHashList);
			ApplyVIPSettings(AHashList);
			ApplyEqualizerSettings(AHashList);
			ApplyColorThemeSettings(AHashList);
			ApplyScoutModeSettings(AHashList);
			ApplyEAXReverbSettings(AHashList);
			ApplySpeakerSettings(AHashList);
		}

		/// <summary>
		/// Maps the stored mode to one of six theme URIs from MeltazoUtil; an unknown mode loads
		/// nothing.
		/// </summary>
		private void ApplyColorThemeSettings(Hashtable AHashList)
		{
			if (AHashList.ContainsKey(GetSettingsKey(strXMLColorTheme + "_" + strXMLMode)))
			{
				string AThemeURI = "";
				string AMode = "";
				
				AMode = (string)AHashList[GetSettingsKey(strXMLColorTheme + "_" + strXMLMode)];
				
				if (AMode == "ZetaC")
				{
					AThemeURI = MeltazoUtil.MalThemeZetaCyan;
				}
				else if (AMode == "ZetaB")
				{
					AThemeURI = MeltazoUtil.MalThemeZetaBlue;
				}
				else if (AMode == "ZetaG")
				{
					AThemeURI = MeltazoUtil.MalThemeZetaGreen;
				}
				else if (AMode == "ZetaR")
				{
					AThemeURI = MeltazoUtil.MalThemeZetaRed;
				}
				else if (AMode == "ZetaY")
				{
					AThemeURI = MeltazoUtil.MalThemeZetaYellow;
				}
				else if (AMode == "ZetaP")
				{
					AThemeURI = MeltazoUtil.MalThemeZetaPurple;
				}
				
				if (AThemeURI != "")
				{
					MeltazoUtil.LoadTheme(AThemeURI);
				}
			}
		}

		/// <summary>
		/// Within each block the enable flag is written before its mode and level. The bass level
		/// goes through the percentage form because it is saved as a fraction of the range.
		/// </summary>
		private void ApplyTHXTruStudioSettings(Hashtable AHashList)
		{
			SetMeltazoValueAsBool(AHashList, MeltazoControlID.THXSurroundEnable);
			SetMeltazoValueAsInt(AHashList, MeltazoControlID.THXSurroundMode);
			SetMeltazoValueAsFloat(AHashList, MeltazoControlID.THXSurroundValue);
			SetMeltazoValueAsBool(AHashList, MeltazoControlID.THXSimpleSurroundEnable);
			SetMeltazoValueAsFloat(AHashList, MeltazoControlID.THXSimpleSurroundValue);
			
			SetMeltazoValueAsBool(AHashList, MeltazoControlID.THXCrystalEnable);
			SetMeltazoValueAsFloat(AHashList, MeltazoControlID.THXCrystalValue);
			
			SetMeltazoValueAsBool(AHashList, MeltazoControlID.THXBassEnable);
			SetMeltazoValueAsPercentage(AHashList, MeltazoControlID.THXBassValue);
			SetMeltazoValueAsFloat(AHashList, MeltazoControlID.THXBassFreqValue);
			
			SetMeltazoValueAsBool(AHashList, MeltazoControlID.THXSmrtVolEnable);
			SetMeltazoValueAsInt(AHashList, MeltazoControlID.THXSmrtVolMode);
			SetMeltazoValueAsInt(AHashList, MeltazoControlID.THXSmrtVolPlusMode);
			SetMeltazoValueAsFloat(AHashList, MeltazoControlID.THXSmrtVolValue);
			
			SetMeltazoValueAsBool(AHashList, MeltazoControlID.THXDlgPlusEnable);
			SetMeltazoValueAsInt(AHashList, MeltazoControlID.THXDlgPlusMode);
			SetMeltazoValueAsFloat(AHashList, MeltazoControlID.THXDlgPlusValue);
		}

		/// <summary>
		/// The voice preset is selected first, so the individual voice values are written after it.
		/// </summary>
		private void ApplyVIPSettings(Hashtable AHashList)
		{
			SetMeltazoValueAsBool(AHashList, MeltazoControlID.MicVoiceFXEnable);
			SetMeltazoValueAsPreset(AHashList, MeltazoControlID.MicVoiceFXActivePreset);
		
			SetMeltazoValueAsFloat(AHashList, MeltazoControlID.MicVoiceFXPitch);
			SetMeltazoValueAsFloat(AHashList, MeltazoControlID.MicVoiceFXFormats);
			SetMeltazoValueAsFloat(AHashList, MeltazoControlID.MicVoiceFXF1);
			SetMeltazoValueAsFloat(AHashList, MeltazoControlID.MicVoiceFXF2);
			SetMeltazoValueAsFloat(AHashList, MeltazoControlID.MicVoiceFXF3);
			SetMeltazoValueAsFloat(AHashList, MeltazoControlID.MicVoiceFXQuiver);
			SetMeltazoValueAsFloat(AHashList, MeltazoControlID.MicVoiceFXModulation);
			SetMeltazoValueAsFloat(AHashList, MeltazoControlID.MicVoiceFXVariability);
		}

		private void ApplyScoutModeSettings(Hashtable AHashList)
		{
			SetMeltazoValueAsBool(AHashList, MeltazoControlID.ScoutModeOnOff);
		}

		private void ApplySpeakerSettings(Hashtable AHashList)
		{
			SetMeltazoValueAsInt(AHashList, MeltazoControlID.SpkConfig);

			SetMeltazoValueAsBool(AHashList, MeltazoControlID.SpkSwfMgtEnable);
			SetMeltazoValueAsFloat(AHashList, MeltazoControlID.SpkSwfMgtFreqValue);
			SetMeltazoValueAsBool(AHashList, MeltazoControlID.SpkSwfBoostEnable);
		}

		private void ApplyEqualizerSettings(Hashtable AHashList)
		{
			SetMeltazoValueAsBool(AHashList, MeltazoControlID.EqualizerEnable);
			SetMeltazoValueAsPreset(AHashList, MeltazoControlID.EqualizerActivePreset);

			// On Meltazo card products each band is written only when its value has changed. This
			// follows the preset selected just above.
			if (CheckPresetValueBeforeApply)
			{
				CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerPreamp);

				CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand1);
				CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand2);
				CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand3);
				CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand4);
				CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand5);
				CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand6);
				CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand7);
				CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand8);
				CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand9);
				CheckAndSetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand10);
			}
			else
			{
				// Other products write the preamp and all ten bands unconditionally.
				SetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerPreamp);

				SetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand1);
				SetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand2);
				SetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand3);
				SetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand4);
				SetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand5);
				SetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand6);
				SetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand7);
				SetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand8);
				SetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand9);
				SetMeltazoValueAsFloat(AHashList, MeltazoControlID.EqualizerBand10);
			}
		}

		/// <summary>
		/// The environment preset is selected after the enable flag and level are written.
		/// </summary>
		private void ApplyEAXReverbSettings(Hashtable AHashList)
		{
			SetMeltazoValueAsBool(AHashList, MeltazoControlID.EAXEnvEnable);
			SetMeltazoValueAsFloat(AHashList, MeltazoControlID.EAXEnvValue);
			SetMeltazoValueAsPreset(AHashList, MeltazoControlID.EAX3ActivePreset);
		}
		
		/// <summary>
		/// Appends one child element per block to the settings element. Each block checks its own
		/// feature, except color, which is always written. The order differs from
		/// ApplyMeltazoSettings (speaker before reverb), which has no effect because reading uses
		/// keys, not positions.
		/// </summary>
		private void InsertMeltazoSettings(XmlDocument xmlDoc, XmlElement xmlEle)
		{
			InsertTHXTruStudioSettings(xmlDoc, xmlEle);
			InsertVIPSettings(xmlDoc, xmlEle);
			InsertEqualizerSettings(xmlDoc, xmlEle);
			InsertColorThemeSettings(xmlDoc, xmlEle);
			InsertScoutModeSettings(xmlDoc, xmlEle);
			InsertSpeakerSettings(xmlDoc, xmlEle);
			InsertEAXReverbSettings(xmlDoc, xmlEle);
		}

		/// <summary>
		/// The inverse of SetMeltazoValueAsPercentage. For example a value of 50 in the range 0 to
		/// 100 gives 0.5. It fails if either the value or the range cannot be read.
		/// </summary>
		private bool GetParamPercentage(MeltazoControlID AID, out float AValue)
		{
			float fValue;
			double AMin, AMax, ADefault, AStep; 
			uint ADivision;

			AValue = 0;
			
			if (MalCtrl.GetParamFloat(AID, out fValue) &&
				MalCtrl.GetParamInfoRange(AID, out ADefault, out AMin, out AMax, out AStep, out ADivision))
			{
				// Divides by the range width only: a live value of 40 in range 0 to 100 gives 0.4.
				AValue = fValue / (float)(AMax - AMin);
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// The color element is written on every save, with MeltazoUtil's current theme string as
		/// its mode attribute.
		/// </summary>
		private void InsertColorThemeSettings(XmlDocument xmlDoc, XmlElement xmlEle)
		{
			XmlElement xmlColorEle;
			string strValue;
			
			xmlColorEle = xmlDoc.CreateElement(strXMLColorTheme);
			strValue = MeltazoUtil.GetCurrentColorThemeStr();
			xmlColorEle.SetAttribute(strXMLMode, strValue);
			xmlEle.AppendChild(xmlColorEle);
		}
		
		/// <summary>
		/// Each effect gets an element only when MalCtrl reports its feature, and each attribute
		/// only when its read succeeds, so a saved file may lack any of them. Reading and comparing
		/// treat missing keys as unchanged. Floats are written with the invariant culture, so files
		/// read the same in any locale.
		/// </summary>
		private void InsertTHXTruStudioSettings(XmlDocument xmlDoc, XmlElement xmlEle)
		{	
			bool tempBool;
			uint tempUint;
			float tempValue;
			
			XmlElement xmlThxEle;
			
			if (MalCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_CMSS3D))
			{
				xmlThxEle = xmlDoc.CreateElement(strXMLSurround);
				// Surround
				if (MalCtrl.GetParamBool(MeltazoControlID.THXSurroundEnable, out tempBool))
				{
					xmlThxEle.SetAttribute(strXMLEnable, (tempBool ? strXMLTrue : strXMLFalse));
				}
				if (MalCtrl.GetParamFloat(MeltazoControlID.THXSurroundValue, out tempValue))
				{
					xmlThxEle.SetAttribute(strXMLLevel, tempValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}
				if (MalCtrl.GetParamInt(MeltazoControlID.THXSurroundMode, out tempUint))
				{
					xmlThxEle.SetAttribute(strXMLMode, tempUint.ToString());
				}
				xmlEle.AppendChild(xmlThxEle);
			}

			if (MalCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_SimpleSurround))
			{
				xmlThxEle = xmlDoc.CreateElement(strXMLSimpleSurround);
				// Simple Surround
				if (MalCtrl.GetParamBool(MeltazoControlID.THXSimpleSurroundEnable, out tempBool))
				{
					xmlThxEle.SetAttribute(strXMLEnable, (tempBool ? strXMLTrue : strXMLFalse));
				}
				if (MalCtrl.GetParamFloat(MeltazoControlID.THXSimpleSurroundValue, out tempValue))
				{
					xmlThxEle.SetAttribute(strXMLLevel, tempValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}
				xmlEle.AppendChild(xmlThxEle);
			}

			if (MalCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_Crystalizer))
			{
				xmlThxEle = xmlDoc.CreateElement(strXMLCrystalizer);
				// Crystalizer
				if (MalCtrl.GetParamBool(MeltazoControlID.THXCrystalEnable, out tempBool))
				{
					xmlThxEle.SetAttribute(strXMLEnable, (tempBool ? strXMLTrue : strXMLFalse));
				}
				if (MalCtrl.GetParamFloat(MeltazoControlID.THXCrystalValue, out tempValue))
				{
					xmlThxEle.SetAttribute(strXMLLevel, tempValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}
				xmlEle.AppendChild(xmlThxEle);
			}

			if (MalCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_XBass))
			{
				xmlThxEle = xmlDoc.CreateElement(strXMLBass);
				// Bass
				if (MalCtrl.GetParamBool(MeltazoControlID.THXBassEnable, out tempBool))
				{
					xmlThxEle.SetAttribute(strXMLEnable, (tempBool ? strXMLTrue : strXMLFalse));
				}
				// The bass level is stored as a fraction of the control range, not as the raw
				// value.
				if (GetParamPercentage(MeltazoControlID.THXBassValue, out tempValue))
				{
					xmlThxEle.SetAttribute(strXMLLevel, tempValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}
				if (MalCtrl.GetParamFloat(MeltazoControlID.THXBassFreqValue, out tempValue))
				{
					xmlThxEle.SetAttribute(strXMLCrossoverFreq, tempValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}
				xmlEle.AppendChild(xmlThxEle);
			}
	
			if (MalCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_SmartVolume))
			{
				xmlThxEle = xmlDoc.CreateElement(strXMLSmartVolume);
				// Smart Volume
				if (MalCtrl.GetParamBool(MeltazoControlID.THXSmrtVolEnable, out tempBool))
				{
					xmlThxEle.SetAttribute(strXMLEnable, (tempBool ? strXMLTrue : strXMLFalse));
				}
				if (MalCtrl.GetParamFloat(MeltazoControlID.THXSmrtVolValue, out tempValue))
				{
					xmlThxEle.SetAttribute(strXMLLevel, tempValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}
				if (MalCtrl.GetParamInt(MeltazoControlID.THXSmrtVolMode, out tempUint))
				{
					xmlThxEle.SetAttribute(strXMLMode, tempUint.ToString());
				}
				if (MalCtrl.GetParamInt(MeltazoControlID.THXSmrtVolPlusMode, out tempUint))
				{
					xmlThxEle.SetAttribute(strXMLPlusMode, tempUint.ToString());
				}
				xmlEle.AppendChild(xmlThxEle);
			}
	
			if (MalCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_DialogPlus))
			{
				xmlThxEle = xmlDoc.CreateElement(strXMLDialogPlus);
				// DialogPlus
				if (MalCtrl.GetParamBool(MeltazoControlID.THXDlgPlusEnable, out tempBool))
				{
					xmlThxEle.SetAttribute(strXMLEnable, (tempBool ? strXMLTrue : strXMLFalse));
				}
				if (MalCtrl.GetParamFloat(MeltazoControlID.THXDlgPlusValue, out tempValue))
				{
					xmlThxEle.SetAttribute(strXMLLevel, tempValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}
				if (MalCtrl.GetParamInt(MeltazoControlID.THXDlgPlusMode, out tempUint))
				{
					xmlThxEle.SetAttribute(strXMLMode, tempUint.ToString());
				}
				xmlEle.AppendChild(xmlThxEle);
			}
		}

		/// <summary>
		/// Writes one voicefx element with enable, preset and the eight voice values when the
		/// voice-effect feature exists.
		/// </summary>
		private void InsertVIPSettings(XmlDocument xmlDoc, XmlElement xmlEle)
		{
			if (MalCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_VIP_VoiceFX))
			{
				bool tempBool;
				float tempValue;
				uint u32Value;
				
				XmlElement xmlVipEle;
				xmlVipEle = xmlDoc.CreateElement(strXMLVoiceFX);
	
				if (MalCtrl.GetParamBool(MeltazoControlID.MicVoiceFXEnable, out tempBool))
				{
					xmlVipEle.SetAttribute(strXMLEnable, (tempBool ? strXMLTrue : strXMLFalse));
				}
		
				if (MalCtrl.GetActivePreset(MeltazoControlID.MicVoiceFXActivePreset, out u32Value))
				{
					xmlVipEle.SetAttribute(strXMLPreset, u32Value.ToString());
				}

				if (MalCtrl.GetParamFloat(MeltazoControlID.MicVoiceFXPitch, out tempValue))
				{
					xmlVipEle.SetAttribute(strXMLPitch, tempValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}
			
				if (MalCtrl.GetParamFloat(MeltazoControlID.MicVoiceFXFormats, out tempValue))
				{
					xmlVipEle.SetAttribute(strXMLFormants, tempValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}
			
				if (MalCtrl.GetParamFloat(MeltazoControlID.MicVoiceFXF1, out tempValue))
				{
					xmlVipEle.SetAttribute(strXMLF1, tempValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}

				if (MalCtrl.GetParamFloat(MeltazoControlID.MicVoiceFXF2, out tempValue))
				{
					xmlVipEle.SetAttribute(strXMLF2, tempValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}

				if (MalCtrl.GetParamFloat(MeltazoControlID.MicVoiceFXF3, out tempValue))
				{
					xmlVipEle.SetAttribute(strXMLF3, tempValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}

				if (MalCtrl.GetParamFloat(MeltazoControlID.MicVoiceFXQuiver, out tempValue))
				{
					xmlVipEle.SetAttribute(strXMLQuiver, tempValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}

				if (MalCtrl.GetParamFloat(MeltazoControlID.MicVoiceFXModulation, out tempValue))
				{
					xmlVipEle.SetAttribute(strXMLModulation, tempValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}

				if (MalCtrl.GetParamFloat(MeltazoControlID.MicVoiceFXVariability, out tempValue))
				{
					xmlVipEle.SetAttribute(strXMLVariability, tempValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}
				
				xmlEle.AppendChild(xmlVipEle);
			}
		}
		
		/// <summary>
		/// Unlike the other blocks, this checks the control ID rather than a feature, and writes no
		/// element at all when the read fails.
		/// </summary>
		private void InsertScoutModeSettings(XmlDocument xmlDoc, XmlElement xmlEle)
		{
			bool tempBool;

			if (MalCtrl.HasMeltazoControlID(MeltazoControlID.ScoutModeOnOff) && MalCtrl.GetParamBool(MeltazoControlID.ScoutModeOnOff, out tempBool))
			{
				XmlElement xmlScoutEle;
				xmlScoutEle = xmlDoc.CreateElement(strXMLScoutMode);
				xmlScoutEle.SetAttribute(strXMLEnable, (tempBool ? strXMLTrue : strXMLFalse));
				xmlEle.AppendChild(xmlScoutEle);
			}
		}

		/// <summary>
		/// The speaker configuration element is written whenever the processing-control feature
		/// exists, empty if the mode cannot be read. The bass-management element carries enable,
		/// crossover and the boost flag, which is stored as the gain attribute.
		/// </summary>
		private void InsertSpeakerSettings(XmlDocument xmlDoc, XmlElement xmlEle)
		{
			uint tempUint;
			bool tempBool;
			float tempValue;

			if (MalCtrl.HasFeatureID(VellaZa._etFeature.eFeature_System_ProcessingControl))
			{
				XmlElement xmlScfgEle;
				xmlScfgEle = xmlDoc.CreateElement(strXMLSpkCfg);

				if (MalCtrl.GetParamInt(MeltazoControlID.SpkConfig, out tempUint))
				{
					xmlScfgEle.SetAttribute(strXMLMode, tempUint.ToString());
				}

				xmlEle.AppendChild(xmlScfgEle);
			}

			if (MalCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_BassManagement))
			{
				XmlElement xmlSwfMgtEle;
				xmlSwfMgtEle = xmlDoc.CreateElement(strXMLSwfMgt);

				if (MalCtrl.GetParamBool(MeltazoControlID.SpkSwfMgtEnable, out tempBool))
				{
					xmlSwfMgtEle.SetAttribute(strXMLEnable, (tempBool ? strXMLTrue : strXMLFalse));
				}
			
				if (MalCtrl.GetParamFloat(MeltazoControlID.SpkSwfMgtFreqValue, out tempValue))
				{
					xmlSwfMgtEle.SetAttribute(strXMLCrossoverFreq, tempValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}

				if (MalCtrl.GetParamBool(MeltazoControlID.SpkSwfBoostEnable, out tempBool))
				{
					xmlSwfMgtEle.SetAttribute(strXMLGain, (tempBool ? strXMLTrue : strXMLFalse));
				}

				xmlEle.AppendChild(xmlSwfMgtEle);
			}
		}

		private void InsertCinematicSettings(XmlDocument xmlDoc, XmlElement xmlEle)
		{
		}
		
		/// <summary>
		/// Writes graphic_eq with enable, active preset, preamp and band0 to band9 when the graphic
		/// equalizer feature exists.
		/// </summary>
		private void InsertEqualizerSettings(XmlDocument xmlDoc, XmlElement xmlEle)
		{
			if (MalCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_GraphicEQ))
			{
				bool tempBool;
				float tempValue;
				uint tempUint;
				
				XmlElement xmlEqEle;
				xmlEqEle = xmlDoc.CreateElement(strXMLEqualizer);
			
				if (MalCtrl.GetParamBool(MeltazoControlID.EqualizerEnable, out tempBool))
				{
					xmlEqEle.SetAttribute(strXMLEnable, (tempBool ? strXMLTrue : strXMLFalse));
				}
			
				if (MalCtrl.GetActivePreset(MeltazoControlID.EqualizerActivePreset, out tempUint))
				{
					xmlEqEle.SetAttribute(strXMLPreset, tempUint.ToString());
				}
			
				if (MalCtrl.GetParamFloat(MeltazoControlID.EqualizerPreamp, out tempValue))
				{
					xmlEqEle.SetAttribute(strXMLPreamp, tempValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}

				if (MalCtrl.GetParamFloat(MeltazoControlID.EqualizerBand1, out tempValue))
				{
					xmlEqEle.SetAttribute(strXMLBand1, tempValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}

				if (MalCtrl.GetParamFloat(MeltazoControlID.EqualizerBand2, out tempValue))
				{
					xmlEqEle.SetAttribute(strXMLBand2, tempValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}

				if (MalCtrl.GetParamFloat(MeltazoControlID.EqualizerBand3, out tempValue))
				{
					xmlEqEle.SetAttribute(strXMLBand3, tempValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}

				if (MalCtrl.GetParamFloat(MeltazoControlID.EqualizerBand4, out tempValue))
				{
					xmlEqEle.SetAttribute(strXMLBand4, tempValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}

				if (MalCtrl.GetParamFloat(MeltazoControlID.EqualizerBand5, out tempValue))
				{
					xmlEqEle.SetAttribute(strXMLBand5, tempValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}

				if (MalCtrl.GetParamFloat(MeltazoControlID.EqualizerBand6, out tempValue))
				{
					xmlEqEle.SetAttribute(strXMLBand6, tempValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}

				if (MalCtrl.GetParamFloat(MeltazoControlID.EqualizerBand7, out tempValue))
				{
					xmlEqEle.SetAttribute(strXMLBand7, tempValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}

				if (MalCtrl.GetParamFloat(MeltazoControlID.EqualizerBand8, out tempValue))
				{
					xmlEqEle.SetAttribute(strXMLBand8, tempValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}

				if (MalCtrl.GetParamFloat(MeltazoControlID.EqualizerBand9, out tempValue))
				{
					xmlEqEle.SetAttribute(strXMLBand9, tempValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}

				if (MalCtrl.GetParamFloat(MeltazoControlID.EqualizerBand10, out tempValue))
				{
					xmlEqEle.SetAttribute(strXMLBand10, tempValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}

				xmlEle.AppendChild(xmlEqEle);
			}
		}
		
		private void InsertEAXReverbSettings(XmlDocument xmlDoc, XmlElement xmlEle)
		{
			// The preset attribute needs a second feature check; the enable flag and level only
			// need this one.
			if (MalCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_EAXEnvironment))
			{
				bool tempBool;
				float tempValue;
				uint u32Value;
				
				XmlElement xmlEAXEle;
				xmlEAXEle = xmlDoc.CreateElement(strXMLEAXEnv);
				
				if (MalCtrl.GetParamBool(MeltazoControlID.EAXEnvEnable, out tempBool))
				{
					xmlEAXEle.SetAttribute(strXMLEnable, (tempBool ? strXMLTrue : strXMLFalse));
				}
			
				if (MalCtrl.GetParamFloat(MeltazoControlID.EAXEnvValue, out tempValue))
				{
					xmlEAXEle.SetAttribute(strXMLLevel, tempValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}
			
				if (MalCtrl.HasFeatureID(VellaZa._etFeature.eFeature_Effects_EAX3))
				{
					if (MalCtrl.GetActivePreset(MeltazoControlID.EAX3ActivePreset, out u32Value))
					{
						xmlEAXEle.SetAttribute(strXMLPreset, u32Value.ToString());
					}
				}

				xmlEle.AppendChild(xmlEAXEle);
			}
		}

		#endregion Profile List Access Methods.

		#endregion Profile File Access Methods

		#region Profile Properties.

		/// <summary>
		/// Empty for unsupported hardware, and null before the first LoadLastProfile.
		/// </summary>
		public string GetCurrentHardwareID()
		{
			return CurrentHardwareID;
		}
		
		#endregion Profile Properties.

		#region Miscellaneous Methods.

		// 
		// Reload profile from current settings and update profile list.
		//  
		public void ReloadProfile()
		{
			// Reads the IDs again from the audio library and reloads. Since LoadLastProfile resets
			// HasInitialized, GetProfileList then rebuilds the list at once.
			LoadLastProfile(AudioLibrary.HardwareID, AudioLibrary.PlaybackEndpointID);
			GetProfileList();
		}

		#endregion Miscellaneous methods.

		#endregion Public methods.

		#region Private fields.

		private MeltazoControl MalCtrl;
		private CTAudioLibrary AudioLibrary;

		/// <summary>
		/// False until GetProfileList builds the list; LoadLastProfile and ClearAllProfiles reset
		/// it. While it is false the list-editing methods return early and GetProfileIndex reports
		/// 0.
		/// </summary>
		private bool HasInitialized;
		/// <summary>
		/// True when the live settings are not known to equal the active profile. It decides
		/// whether the display name and index refer to that profile.
		/// </summary>
		private bool HasModified;
		/// <summary>
		/// Set per device in LoadLastProfile from ProductInfo. It allows live settings to be
		/// matched against the list and the modified flag to be cleared.
		/// </summary>
		private bool SupportProfileSync;
		private string CurrentHardwareID;							// Only valid if the card is supported.
		/// <summary>
		/// Used only to build the registry key for host-profile products.
		/// </summary>
		private string CurrentEndpointID;
		private string ProfileSaveFolder;					// Folder to save the profile.
		private string ProfileFactoryFolder;				// Folder of IDE provided profile.
		/// <summary>
		/// Sorted profiles; position i is shown as index i + 1, and 0 means no profile.
		/// </summary>
		private List<MeltazoAppSavedProfileInfo> MeltazoProfileList;
		/// <summary>
		/// Set once in the constructor from ProductInfo. It selects the compare-before-write path
		/// in ApplyEqualizerSettings.
		/// </summary>
		private bool CheckPresetValueBeforeApply;

		#endregion Private fields.
	}

	/// <summary>
	/// ProfileChanged means the current profile or its modified state may have changed;
	/// ProfileListChanged means entries were added or removed.
	/// </summary>
	public enum MeltazoProfileStatusID
	{
		ProfileChanged,
		ProfileListChanged
	}

	/// <summary>
	/// Handlers receive only the status ID, not the profile or a sender.
	/// </summary>
	public delegate void MeltazoProfileStatusChangedEventHandler<T>(MeltazoProfileStatusID AID);
}

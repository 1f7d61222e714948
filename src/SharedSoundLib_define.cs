using System.Collections;
using Meltazo;

namespace Meltazo
{
    /// <summary>
	/// Defines an MeltazoAppSavedProfileInfo.
	/// </summary>
	public struct MeltazoAppSavedProfileInfo
	{
		/// <summary>
		/// MainID and SubID are both needed to tell saved profiles apart. The display name may not
		/// be unique.
		/// </summary>
		public MeltazoAppSavedProfileType ProfileType;

		public uint MainID;

		public uint SubID;

		public string ProfileFileName;

		public string DisplayName;

		/// <summary>
		/// This can be null on a default struct, so check it before you enumerate it.
		/// </summary>
		public Hashtable ContentXMLList;

		public string AvatarFileName;
	}

	/// <summary>
	/// Defines an MeltazoAppSavedProfileStatusID.
	/// </summary>
	public enum MeltazoAppSavedProfileStatusID
	{
		ProfileChanged,
		ProfileListChanged,
		ProfileItemAdded,
		ProfileItemDeleted
	}

	/// <summary>
	/// Defines an MeltazoAppSavedProfileType.
	/// </summary>
	public enum MeltazoAppSavedProfileType
	{
		ProfileTypeStandard,
		ProfileTypeCustom,
		ProfileTypePrioritizedUserSaved
	}
	/// <summary>
	/// Success is 0. Any nonzero value means initialization did not finish.
	/// </summary>
	public enum MalCtrlInitResult
	{
		Success,
		BindHardwareFail,
		GetContextFail,
		Unknown
	}

	/// <summary>
	/// Defines an MeltazoFWSavedProfileStatusID.
	/// </summary>
	public enum MeltazoFWSavedProfileStatusID
	{
		/// <summary>
		/// The order of these members matches MeltazoHWProfileStatusID, so handlers can treat both
		/// enums alike by value.
		/// </summary>
		ProfileNameChanged = 0,
		ProfileAvatarChanged,
		ProfileInfoChanged,
		ProfileDetailChanged,
		ProfileSelectedChanged,
		MeltazoFeatureChanged,
		ProfileLoadStarted,
		ProfileLoadCompleted
	}

	/// <summary>
	/// Defines an MeltazoHWProfileStatusID.
	/// </summary>
	public enum MeltazoHWProfileStatusID
	{
		ProfileNameChanged,
		ProfileAvatarChanged,
		ProfileInfoChanged,
		ProfileDetailChanged,
		ProfileSelectedChanged,
		MeltazoFeatureChanged,
		ProfileLoadStarted,
		ProfileLoadCompleted
	}

	/// <summary>
	/// Enumerator containing the media player event type.
	/// </summary>
	public enum MalCTMediaPlayerEventType
	{
		PlaybackStarted = 0,
		PlaybackStopped,
		PlaybackPaused,
		PlaybackCompleted,
		PlaybackProgress,
		AudioSessionDeviceRemoved,
		Unknown
	}
}

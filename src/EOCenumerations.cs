/*
 * Holds one hardware sound profile and turns its effect parameters into text. It also maps a
 * profile's numeric main and sub indices to localized names and descriptions. HWProfileObject
 * stores identity flags read from the device plus a list of effect items. Each item added through
 * AddHWProfileEffect carries its raw parameter and a string rendering, so later lookups return
 * that string without decoding again. MeltazoHWProfileUtil keeps no state: every method picks a
 * resource key with nested switches and falls back to the unknown-string resource when no case
 * matches.
 */
using System.Collections.Generic;

namespace Meltazo
{
    #region Meltazo HW Profile

    /// <summary>
    /// The device fields are copied in by InitializeProfileList. EffectItemList stays empty until
    /// InitializeHWProfile loads the profile's details, and HasInitialized records whether that
    /// load has happened so other code can clear it to force a reload.
    /// </summary>
    public class HWProfileObject
    {
        public uint ProfileIndex;
        public uint MainIndex;
        public uint SubIndex;
        /// <summary>
        /// Starts true but is overwritten with the device's default flag whenever the object is
        /// filled from device profile info.
        /// </summary>
        public bool IsFactoryDefault = true;
        public bool IsCustomizable;
        public bool IsAutoSave;
        /// <summary>
        /// Holds -1 (AVATAR_MAIN_INVALID) when the device offers no avatar for the profile or the
        /// read fails.
        /// </summary>
        public int AvatarID;
        /// <summary>
        /// False means EffectItemList may be empty or stale. The loader sets it true before reading
        /// details, and the refresh handlers set it false so the next load reads them again.
        /// </summary>
        public bool HasInitialized;

        public List<HWProfileEffectItem> EffectItemList;

        public HWProfileObject()
        {
            EffectItemList = new List<HWProfileEffectItem>();
        }

        /// <summary>
        /// HWProfileEffectItem is a value type here, since its fields are assigned on a local that
        /// is never constructed, so the list stores a copy. The text rendering is computed once at
        /// insert time. Duplicate IDs are appended, not rejected.
        /// </summary>
        public void AddHWProfileEffect(MeltazoControlID AID, stEffectsParamDetail AParamDetail)
        {
            HWProfileEffectItem C;
            C.MalCtrlID = AID;
            C.ParamDetail = AParamDetail;
            C.ParamDetailString = ConvertParamDetailToString(AParamDetail);
            EffectItemList.Add(C);
        }

        /// <summary>
        /// Linear scan that returns the first item with a matching ID, so with duplicates the
        /// earliest one added wins. On a miss it returns false and leaves AEffectString untouched,
        /// which is why callers set a starting value before calling.
        /// </summary>
        public bool GetHWProfileEffectValueAsString(MeltazoControlID AID, ref string AEffectString)
        {
            for (int i = 0; i < EffectItemList.Count; i++)
            {
                HWProfileEffectItem C = EffectItemList[i];
                if (C.MalCtrlID == AID)
                {
                    AEffectString = C.ParamDetailString;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Renders by ParamType. Types 1 and 2 decode the bytes as an int and print the number.
        /// Type 0 decodes a float with the invariant culture, so 0.5 prints "0.5" rather than
        /// "0,5". Any other type yields "0". IfCurrentProfileModified compares this text exactly
        /// against live values, so the format must stay stable.
        /// </summary>
        private string ConvertParamDetailToString(stEffectsParamDetail AParamDetail)
        {
            switch (AParamDetail.ParamType)
            {
                case 1: //int
					int temp = ConvertBytesToInt(AParamDetail.ParamValue);
                    return temp.ToString();
                case 2: //bool
                    int ib = ConvertBytesToInt(AParamDetail.ParamValue);
                    return ib.ToString();
                case 0: //float
                    float fb = ConvertBytesToFloat(AParamDetail.ParamValue);
                    return fb.ToString(System.Globalization.CultureInfo.InvariantCulture);
                default:
                    return "0";
            }
        }

        /// <summary>
        /// Copies the first four bytes into UnionBytesEffect's byte fields and reads back
        /// EffectFloat. Bytes past index 3 are ignored, and an array shorter than four throws
        /// IndexOutOfRangeException.
        /// </summary>
        private float ConvertBytesToFloat(byte[] AByteArray)
        {
            UnionBytesEffect CUnionEffect;
            CUnionEffect = new UnionBytesEffect();

            CUnionEffect.EffectByte1 = AByteArray[0];
            CUnionEffect.EffectByte2 = AByteArray[1];
            CUnionEffect.EffectByte3 = AByteArray[2];
            CUnionEffect.EffectByte4 = AByteArray[3];
            return CUnionEffect.EffectFloat;
        }

        /// <summary>
        /// Same four-byte copy as ConvertBytesToFloat but reads EffectInt instead, so the order of
        /// the bytes in the array decides the integer produced.
        /// </summary>
        private int ConvertBytesToInt(byte[] AByteArray)
        {
            UnionBytesEffect CUnionEffect;
            CUnionEffect = new UnionBytesEffect();

            CUnionEffect.EffectByte1 = AByteArray[0];
            CUnionEffect.EffectByte2 = AByteArray[1];
            CUnionEffect.EffectByte3 = AByteArray[2];
            CUnionEffect.EffectByte4 = AByteArray[3];
            return CUnionEffect.EffectInt;
        }
    }

    /// <summary>
    /// Sentinel stored in HWProfileObject.AvatarID when no avatar ID can be read.
    /// </summary>
    public enum MeltazoHWProfileAvatar
    {
        AVATAR_MAIN_INVALID = -1
    }

    public class MeltazoHWProfileUtil
    {
        /// <summary>
        /// Maps a group ID straight to a resource key: 3, 1, 2 and 65 each have their own string,
        /// and everything else, including 66, gets the unknown string. For 65 it returns the
        /// general profiles string, not the communication group string that GetHWProfileName
        /// returns for main 65, sub 0.
        /// </summary>
        public static string GetProfileGroupName(uint AGroupID)
        {
            switch (AGroupID)
            {
                case 3:
                    return MeltazoUtil.GetResourceString("resStrProfileGroupGaming");
                case 1:
                    return MeltazoUtil.GetResourceString("resStrProfileGroupMovies");
                case 2:
                    return MeltazoUtil.GetResourceString("resStrProfileMusic");
                case 65:
                    return MeltazoUtil.GetResourceString("resStrProfiles");
                default:
                    return MeltazoUtil.GetResourceString("resStrUnknown");
            }
        }

        /// <summary>
        /// Sub index 0 returns the group's own name and sub indices 1 through 4 return a specific
        /// profile name. An unlisted sub index breaks out of the inner switch and, like an unlisted
        /// main index, returns the unknown string fetched up front. Example: (1, 2) yields the
        /// night-mode resource, while (1, 7) and (4, 0) both yield unknown.
        /// </summary>
        public static string GetHWProfileName(uint AMainIndex, uint ASubIndex)
        {
            string RStr = MeltazoUtil.GetResourceString("resStrUnknown");
            switch (AMainIndex)
            {
                case 3:
                    switch (ASubIndex)
                    {
                        case 0:
                            return MeltazoUtil.GetResourceString("resStrProfileGroupGaming");
                        case 1:
                            return MeltazoUtil.GetResourceString("resStrProfilePositionalAudio");
                        case 2:
                            return MeltazoUtil.GetResourceString("resStrProfileCinematicAction");
                        case 3:
                            return MeltazoUtil.GetResourceString("resStrProfileStadiumSurround");
                        case 4:
                            return MeltazoUtil.GetResourceString("resStrProfileClearComms");
                    }
                    break;
                case 1:
                    switch (ASubIndex)
                    {
                        case 0:
                            return MeltazoUtil.GetResourceString("resStrProfileGroupMovies");
                        case 1:
                            return MeltazoUtil.GetResourceString("resStrProfileDynamicBoost");
                        case 2:
                            return MeltazoUtil.GetResourceString("resStrProfileNightMode");
                        case 3:
                            return MeltazoUtil.GetResourceString("resStrProfileLoudMode");
                        case 4:
                            return MeltazoUtil.GetResourceString("resStrProfileClearDialog");
                    }
                    break;
                case 2:
                    switch (ASubIndex)
                    {
                        case 0:
                            return MeltazoUtil.GetResourceString("resStrProfileMusic");
                        case 1:
                            return MeltazoUtil.GetResourceString("resStrProfileWarmSound");
                        case 2:
                            return MeltazoUtil.GetResourceString("resStrProfileVocalPurity");
                        case 3:
                            return MeltazoUtil.GetResourceString("resStrProfileSBXDefault");
                        case 4:
                            return MeltazoUtil.GetResourceString("resStrProfileSmartVolume");
                    }
                    break;
                case 65:
                    switch (ASubIndex)
                    {
                        case 0:
                            return MeltazoUtil.GetResourceString("resStrProfileGroupCommunication");
                        case 1:
                            return MeltazoUtil.GetResourceString("resStrProfileVoiceCall");
                        case 2:
                            return MeltazoUtil.GetResourceString("resStrProfileVoiceFocus");
                        case 3:
                            return MeltazoUtil.GetResourceString("resStrProfileVoiceRecognition");
                        case 4:
                            return MeltazoUtil.GetResourceString("resStrProfileVoiceFX");
                    }
                    break;
                case 66:
                    switch (ASubIndex)
                    {
                        case 0:
                            return MeltazoUtil.GetResourceString("resStrProfileGroupKaraoke");
                        case 1:
                            return MeltazoUtil.GetResourceString("resStrProfileKaraoke");
                        case 2:
                            return MeltazoUtil.GetResourceString("resStrProfileChat");
                        case 3:
                            return MeltazoUtil.GetResourceString("resStrProfileBroadcast");
                        case 4:
                            return MeltazoUtil.GetResourceString("resStrProfileRecording");
                    }
                    break;
            }
            return RStr;
        }

        /// <summary>
        /// Same layout as GetHWProfileName but with no sub index 0 entries and no main index 66. A
        /// group header such as (3, 0) or any (66, n) pair therefore returns the unknown string.
        /// </summary>
        public static string GetHWProfileDescription(uint AMainIndex, uint ASubIndex)
        {
            string RStr = MeltazoUtil.GetResourceString("resStrUnknown");
            switch (AMainIndex)
            {
                case 3:
                    switch (ASubIndex)
                    {
                        case 1:
                            return MeltazoUtil.GetResourceString("resStrDescriptionPositionalAudio");
                        case 2:
                            return MeltazoUtil.GetResourceString("resStrDescriptionCinematicAction");
                        case 3:
                            return MeltazoUtil.GetResourceString("resStrDescriptionStadiumSurround");
                        case 4:
                            return MeltazoUtil.GetResourceString("resStrDescriptionClearComms");
                    }
                    break;
                case 1:
                    switch (ASubIndex)
                    {
                        case 1:
                            return MeltazoUtil.GetResourceString("resStrDescriptionDynamicBoost");
                        case 2:
                            return MeltazoUtil.GetResourceString("resStrDescriptionNightMode");
                        case 3:
                            return MeltazoUtil.GetResourceString("resStrDescriptionLoudMode");
                        case 4:
                            return MeltazoUtil.GetResourceString("resStrDescriptionClearDialog");
                    }
                    break;
                case 2:
                    switch (ASubIndex)
                    {
                        case 1:
                            return MeltazoUtil.GetResourceString("resStrDescriptionWarmSound");
                        case 2:
                            return MeltazoUtil.GetResourceString("resStrDescriptionVocalPurity");
                        case 3:
                            return MeltazoUtil.GetResourceString("resStrDescriptionSBXDefault");
                        case 4:
                            return MeltazoUtil.GetResourceString("resStrDescriptionSmartVolume");
                    }
                    break;
                case 65:
                    switch (ASubIndex)
                    {
                        case 1:
                            return MeltazoUtil.GetResourceString("resStrDescriptionVoiceCall");
                        case 2:
                            return MeltazoUtil.GetResourceString("resStrDescriptionVoiceFocus");
                        case 3:
                            return MeltazoUtil.GetResourceString("resStrDescriptionVoiceRecognition");
                        case 4:
                            return MeltazoUtil.GetResourceString("resStrDescriptionVoiceFX");
                    }
                    break;
            }
            return RStr;
        }
    }
    #endregion
}

/*
 * Maps a saved profile's main and sub category indices to a display name, an avatar enum value and
 * an avatar image for the WPF UI. GetFWSavedProfileAvatarIDFromProfileIndex turns an index pair
 * into an etProfileAvatarID. The two image methods take that value as an int, together with a
 * hardware ID string, and choose a resource key for MeltazoUtil.GetResourceImageBrush: one method
 * for the normal look and one for the selected look. GetProfileNameByCategoryID works from the
 * same index pair and resolves names through MeltazoUtil.GetResourceString or literal strings.
 * Each mapping branches first on whether the profile type is PROFILETYPEID_Device and then, where
 * relevant, on the hardware ID, so the same pair can give different results per branch. Every
 * method is static and keeps no state.
 */
using System;

using etProfileTypeID = CTHIDRpALibrary.PROFILETYPEID;
namespace Meltazo
{
	public class MeltazoFWSavedProfileUtil
	{
        /// <summary>
        /// Sub IDs are only meaningful together with a main index. Each category reuses the same
        /// numbers: 10 for the category itself and 11 upward for the entries under it, so 11 is
        /// three different members at once. The mapping methods below therefore never compare a sub
        /// ID across categories.
        /// </summary>
        public enum etProfileCategory_SubIDs : uint
        {
            // Action & Adventure
            SubID_ActionAndAdventure = 10,
            /// <summary>
            /// Game-specific entries under main index 4 start at 11. GetProfileNameByCategoryID
            /// names the category on sub 0 rather than on this group's value 10, so sub 10 gives ""
            /// there. GetFWSavedProfileAvatarIDFromProfileIndex sends sub 10 to the category avatar
            /// through its default branch.
            /// </summary>
            SubID_ActionAndAdventure_MetalGearSolidVThePhantomPain = 11,
            SubID_ActionAndAdventure_TheWitcher3WildHunt = 12,
            SubID_ActionAndAdventure_FinalFantasyXIV = 13,
            // Driving Simulation
            SubID_DrivingSimulation = 10,
            /// <summary>
            /// Entries under main index 5, numbered from 11 like every other category in this enum.
            /// </summary>
            SubID_DrivingSimulation_ProjectCars = 11,
            SubID_DrivingSimulation_RocketLeague = 12,
            // First Player Shooting
            SubID_FirstPersonShooter = 10,
            /// <summary>
            /// Entries under main index 7 run from 11 to 15; any other sub value under that main
            /// index falls to the category-level name or avatar.
            /// </summary>
            SubID_FirstPersonShooter_CallOfDutySeries = 11,
            SubID_FirstPersonShooter_CounterStrikeGlobalOffensive = 12,
            SubID_FirstPersonShooter_Battlefield1 = 13,
            SubID_FirstPersonShooter_CallOfDutyInfiniteWarfare = 14,
            SubID_FirstPersonShooter_Overwatch = 15,
            // Real-Time Strategy
            SubID_RealTimeStrategy = 10,
            /// <summary>
            /// Entries under main index 8. Their numbers overlap the other categories' entries,
            /// which is harmless because each switch below handles one category only.
            /// </summary>
            SubID_RealTimeStrategy_Dota2 = 11,
            SubID_RealTimeStrategy_LeagueOfLegends = 12,
        }

        /// <summary>
        /// No member has an explicit value, so the values follow declaration order from 0:
        /// AvatarIDUndefined is 0, AvatarIDDeviceProfileUndefined is 1, and
        /// AvatarIDDeviceProfileMusic is 4. The image methods take a plain int and compare it with
        /// (int) casts of these members. Inserting or reordering a member therefore shifts the
        /// number of every member after it, and any int taken earlier from this enum would then
        /// resolve to a different image.
        /// </summary>
        public enum etProfileAvatarID
        {
            /// <summary>
            /// Value 0. It is the starting value of the result in the non-device branch of
            /// GetFWSavedProfileAvatarIDFromProfileIndex, and that branch also returns it for sub 0
            /// and for unlisted sub values.
            /// </summary>
            AvatarIDUndefined,
            /// <summary>
            /// Returned for device profiles with main index 0.
            /// </summary>
            AvatarIDDeviceProfileUndefined,
            /// <summary>
            /// The device branch's fallback for main index 127, for unknown sub values under main
            /// index 12, and for any unlisted main index.
            /// </summary>
            AvatarIDDeviceProfileUnknown,
            AvatarIDDeviceProfileCustom,
            AvatarIDDeviceProfileMusic,
            AvatarIDDeviceProfileMovie,
            AvatarIDDeviceProfileGame,
            AvatarIDDeviceProfileActionAndAdventure,
            AvatarIDDeviceProfileDrivingSimulation,
            AvatarIDDeviceProfileFatal1ty,
            AvatarIDDeviceProfileFirstPersonShooter,
            AvatarIDDeviceProfileRealTimeStrategy,
            AvatarIDDeviceProfileDefault,
            AvatarIDDeviceProfileVoice,
            AvatarIDDeviceProfileNeutral,
            AvatarIDDeviceProfileSports,
            AvatarIDDeviceProfileStadium,
            AvatarIDDeviceProfileNight,
            /// <summary>
            /// These members are returned only from the device branch of
            /// GetFWSavedProfileAvatarIDFromProfileIndex, one for each game-specific sub ID under
            /// main indices 4, 5, 7 and 8.
            /// </summary>
            AvatarSubID_ActionAndAdventure_MetalGearSolidVThePhantomPain,
            AvatarSubID_ActionAndAdventure_TheWitcher3WildHunt,
            AvatarSubID_ActionAndAdventure_FinalFantasyXIV,
            AvatarSubID_DrivingSimulation_ProjectCars,
            AvatarSubID_DrivingSimulation_RocketLeague,
            AvatarSubID_FirstPersonShooter_CallOfDutySeries,
            AvatarSubID_FirstPersonShooter_CounterStrikeGlobalOffensive,
            AvatarSubID_FirstPersonShooter_Battlefield1,
            AvatarSubID_FirstPersonShooter_CallOfDutyInfiniteWarfare,
            AvatarSubID_FirstPersonShooter_Overwatch,
            AvatarSubID_RealTimeStrategy_Dota2,
            AvatarSubID_RealTimeStrategy_LeagueOfLegends,
            /// <summary>
            /// Only the non-device branch of GetFWSavedProfileAvatarIDFromProfileIndex produces
            /// these group members, from sub values 1 to 4 under main indices 3, 1, 2 and 65.
            /// Neither image method has a case for them, so they get the default image:
            /// "customEnable" in the ...3247 branch, "ImageAvatarCustom" otherwise, and the "Over"
            /// custom key when selected.
            /// </summary>
            AvatarIDGamingScoutMode,
            AvatarIDGamingCinematicAction,
            AvatarIDGamingStadiumSurround,
            AvatarIDGamingClearComms,
            AvatarIDMovieDynamicBoost,
            AvatarIDMovieNightMode,
            AvatarIDMovieLoudMode,
            AvatarIDMovieClearDialog,
            AvatarIDMusicWarmSound,
            AvatarIDMusicVocalPurity,
            AvatarIDMusicExplosiveBass,
            AvatarIDMusicSmartVolume,
            AvatarIDCommunicationGroupChat,
            AvatarIDCommunicationVoiceFocus,
            AvatarIDCommunicationVoiceRecognition,
            AvatarIDCommunicationVoiceFX,
            /// <summary>
            /// No method in this class returns these AudioOn and Mic members from profile indices.
            /// GetFWSavedProfileAvatarImageSource still gives each of them its own image key in
            /// both hardware branches.
            /// </summary>
            AvatarIDAudioOnDynamicBoost,
            AvatarIDAudioOnVolumeEqualizer,
            AvatarIDAudioOnVolumeAmplifier,
            AvatarIDAudioOnClearDialog,
            AvatarIDAudioOnWarmSound,
            AvatarIDAudioOnVocalPurity,
            AvatarIDAudioOnBoomingBass,
            AvatarIDAudioOnAdaptiveVolume,
            AvatarIDAudioOnPositionalAudio,
            AvatarIDAudioOnCinematicAction,
            AvatarIDAudioOnStadium,
            AvatarIDAudioOnClearComms,
            AvatarIDMicGroupChat,
            AvatarIDMicVoiceFocus,
            AvatarIDMicVoiceRecognition,
            AvatarIDMicVoiceFX
        }

        /// <summary>
        /// check if the ProfileInfo is FactoryProfile
        /// </summary>
        /// <param name="AMainIndex">main category id</param>
        /// <param name="ASubIndex">sub category id</param>
        /// <returns>true|false</returns>
        public static bool GetIsFacotryProfile(UInt32 AMainIndex, UInt32 ASubIndex)
        {
            // Starts false, so any index outside the accepted range reports a non-factory profile.
            bool bRtn = false;
            // True exactly when AMainIndex is between 1 and 126 inclusive. For example, 126 gives
            // true, while 0, 127 and UInt32.MaxValue give false. ASubIndex plays no part in the
            // result.
            if ((AMainIndex > 0) && (AMainIndex < 127))
                bRtn = true;
            return bRtn;
        }

        /// <summary>
        /// get the name of ProfileInfo <BR />
        /// based on proper parameters
        /// </summary>
        /// <param name="AProfileTypeID"></param>
        /// <param name="AMainIndex">main category id</param>
        /// <param name="ASubIndex">sub category id</param>
        /// <param name="strHWID"></param>
        /// <returns></returns>
        public static string GetProfileNameByCategoryID(etProfileTypeID AProfileTypeID, UInt32 AMainIndex, UInt32 ASubIndex, String strHWID)
        {
            // Stays "" unless a case below assigns it. Every index pair that the assigning
            // branches do not list therefore yields an empty name rather than null.
            String strRtnName = "";
            // Device profiles and all other profile types use different numbering. Under a device
            // profile, main index 1 resolves to a music-type name, while the non-device switch
            // uses 1 for its movie group.
            if (AProfileTypeID == etProfileTypeID.PROFILETYPEID_Device)
            {
                // For these two hardware IDs, every case returns at once, and several categories
                // produce literal English names instead of resource strings. This is also the only
                // branch that names individual game-specific sub IDs. Any other hardware ID,
                // including null, goes to the else branch.
                if ((strHWID == "USB_VID_041E_PID_3247") || (strHWID == "USB_VID_041E_PID_30CA"))
                {
                    // Main indices 0 to 13, 126, 127 and UInt32.MaxValue are handled explicitly.
                    // All other values reach the default case.
                    switch (AMainIndex)
                    {
                        // Main index 0 has no name for these hardware IDs, whereas the other
                        // device branch asks MeltazoUtil.GetCustomPresentName.
                        case 0:
                            return "";
                        case 1:
                            return @"Concert";
                        case 2:
                            return @"Cinema";
                        case 3:
                            return @"Gaming";
                        // Sub 0 is the category entry and gets the localized category name. The
                        // cases 11 to 13 are cast to UInt32 so that they are constants of the
                        // switch's own type. Any other sub value, including the enum's category
                        // value 10, returns "". Example: main 4 with sub 12 returns the second
                        // literal title.
                        case 4:
                            switch (ASubIndex)
                            {
                                case 0:
                                    return MeltazoUtil.GetResourceString("resStrProfileAdventureAndAction");
                                case (UInt32)etProfileCategory_SubIDs.SubID_ActionAndAdventure_MetalGearSolidVThePhantomPain:
                                    return "Metal Gear Solid V The Phantom Pain";
                                case (UInt32)etProfileCategory_SubIDs.SubID_ActionAndAdventure_TheWitcher3WildHunt:
                                    return "The Witcher 3 Wild Hunt";
                                case (UInt32)etProfileCategory_SubIDs.SubID_ActionAndAdventure_FinalFantasyXIV:
                                    return "Final Fantasy";
                                default:
                                    return "";
                            }
                        // Same pattern as main index 4: sub 0 gives the category name, 11 and 12
                        // give literal titles, and anything else gives "".
                        case 5:
                            switch (ASubIndex)
                            {
                                case 0:
                                    return MeltazoUtil.GetResourceString("resStrProfileDrivingSimulation");
                                case (UInt32)etProfileCategory_SubIDs.SubID_DrivingSimulation_ProjectCars:
                                    return "Project Cars";
                                case (UInt32)etProfileCategory_SubIDs.SubID_DrivingSimulation_RocketLeague:
                                    return "Rocket League";
                                default:
                                    return "";
                            }
                        // Main index 6 has no sub entries, so every sub value gives the same name.
                        case 6:
                            return MeltazoUtil.GetResourceString("resStrProfileFatal1ty");
                        // Five game-specific sub IDs, 11 to 15, are listed here; the two entries
                        // with sub IDs 11 and 14 carry distinct titles even though both share one
                        // image later.
                        case 7:
                            switch (ASubIndex)
                            {
                                case 0:
                                    return MeltazoUtil.GetResourceString("resStrProfileFirstPersonShooter");
                                case (UInt32)etProfileCategory_SubIDs.SubID_FirstPersonShooter_CallOfDutySeries:
                                    return "Call of Duty Series";
                                case (UInt32)etProfileCategory_SubIDs.SubID_FirstPersonShooter_CounterStrikeGlobalOffensive:
                                    return "Counter-Strike: Global Offensive";
                                case (UInt32)etProfileCategory_SubIDs.SubID_FirstPersonShooter_Battlefield1:
                                    return "Battlefield 1";
                                case (UInt32)etProfileCategory_SubIDs.SubID_FirstPersonShooter_CallOfDutyInfiniteWarfare:
                                    return "Call of Duty: Infinite Warfare";
                                case (UInt32)etProfileCategory_SubIDs.SubID_FirstPersonShooter_Overwatch:
                                    return "Overwatch";
                                default:
                                    return "";
                            }
                        // Sub 0 gives the category name and 11 or 12 a literal title; every other
                        // sub value gives "".
                        case 8:
                            switch (ASubIndex)
                            {
                                case 0:
                                    return MeltazoUtil.GetResourceString("resStrProfileRealTimeStrategy");
                                case (UInt32)etProfileCategory_SubIDs.SubID_RealTimeStrategy_Dota2:
                                    return "Dota 2";
                                case (UInt32)etProfileCategory_SubIDs.SubID_RealTimeStrategy_LeagueOfLegends:
                                    return "League of Legends";
                                default:
                                    return "";
                            }
                        case 9:
                            return MeltazoUtil.GetResourceString("resStrPresetDefault");
                        case 10:
                            return MeltazoUtil.GetResourceString("resStrProfileVoice");
                        case 11:
                            return @"Neutral";
                        // Main index 12 carries two named sub entries, 0 and 1. Any other sub
                        // value returns "".
                        case 12:
                            switch (ASubIndex)
                            {
                                case 0:
                                    return MeltazoUtil.GetResourceString("resStrProfileSports");
                                case 1:
                                    return MeltazoUtil.GetResourceString("resStrProfileStadium");
                                default:
                                    return "";
                            }
                        case 13:
                            return @"Night";
                        // Main indices 126 and 127 are deliberately nameless. GetIsFacotryProfile
                        // counts 126 as a factory profile and 127 as not.
                        case 126:
                            return "";
                        case 127:
                            return "";
                        // The default covers main indices 14 to 125 and 128 upward. Only
                        // UInt32.MaxValue gets a name, the localized personal-profile string;
                        // every other value in this range returns "".
                        default:
                            if (AMainIndex == UInt32.MaxValue)
                            {
                                return MeltazoUtil.GetResourceString("resStrProfilePersonal");
                            }
                            else
                            {
                                return "";
                            }
                    }
                }
                else
                {
                    // For other hardware IDs, only category-level names exist. Under main indices
                    // 4, 5, 7 and 8, any sub value other than 0 leaves the name empty; for
                    // example, main 7 with sub 15 gives "" here, while the branch above gives a
                    // title.
                    switch (AMainIndex)
                    {
                        case 0:
                            // Main index 0 takes its name from MeltazoUtil rather than from a
                            // resource key.
                            strRtnName = MeltazoUtil.GetCustomPresentName();
                            break;
                        case 1:
                            strRtnName = MeltazoUtil.GetResourceString("resStrProfileMusic");
                            break;
                        case 2:
                            strRtnName = MeltazoUtil.GetResourceString("resStrProfileMovie");
                            break;
                        case 3:
                            strRtnName = MeltazoUtil.GetResourceString("resStrProfileGame");
                            break;
                        // Only the category entry has a name under this hardware branch. A
                        // game-specific sub ID such as 11 breaks out with strRtnName still "".
                        case 4:
                            if (ASubIndex == 0)
                            {
                                strRtnName = MeltazoUtil.GetResourceString("resStrProfileAdventureAndAction");
                            }
                            break;
                        case 5:
                            if (ASubIndex == 0)
                            {
                                strRtnName = MeltazoUtil.GetResourceString("resStrProfileDrivingSimulation");
                            }
                            break;
                        // Main index 6 ignores the sub index in this branch as well.
                        case 6:
                            strRtnName = MeltazoUtil.GetResourceString("resStrProfileFatal1ty");
                            break;
                        case 7:
                            if (ASubIndex == 0)
                            {
                                strRtnName = MeltazoUtil.GetResourceString("resStrProfileFirstPersonShooter");
                            }
                            break;
                        case 8:
                            if (ASubIndex == 0)
                            {
                                strRtnName = MeltazoUtil.GetResourceString("resStrProfileRealTimeStrategy");
                            }
                            break;
                        case 9:
                            strRtnName = MeltazoUtil.GetResourceString("resStrPresetDefault");
                            break;
                        case 10:
                            strRtnName = MeltazoUtil.GetResourceString("resStrProfileVoice");
                            break;
                        // Uses a resource key here, whereas the branch above returns a fixed
                        // literal for the same main index.
                        case 11:
                            strRtnName = MeltazoUtil.GetResourceString("resStrPresetNeutral");
                            break;
                        case 12:
                            switch (ASubIndex)
                            {
                                case 0:
                                    strRtnName = MeltazoUtil.GetResourceString("resStrProfileSports");
                                    break;
                                case 1:
                                    strRtnName = MeltazoUtil.GetResourceString("resStrProfileStadium");
                                    break;
                                default:
                                    break;
                            }
                            break;
                        // Also resolved through a resource key. The other device branch returns a
                        // literal for index 13.
                        case 13:
                            strRtnName = MeltazoUtil.GetResourceString("resStrFtValueNight");
                            break;
                        // Main indices 126 and 127 are set to "" explicitly, which matches the
                        // empty starting value.
                        case 126:
                            strRtnName = "";
                            break;
                        case 127:
                            strRtnName = "";
                            break;
                        // 0xFFFFFFFF is UInt32.MaxValue. This branch maps it to the localized
                        // unknown string, while the branch for the two listed hardware IDs maps
                        // the same value to the personal-profile string.
                        case 0xFFFFFFFF:
                            strRtnName = MeltazoUtil.GetResourceString("resStrUnknown");
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                // Non-device profiles use grouped numbering. Main indices 3, 1, 2, 65 and 66 take
                // sub 0 as the group name and 1 to 4 as entries within the group; main indices 4
                // to 7 ignore the sub index. Every other combination keeps the empty starting
                // value. Example: main 65 with sub 3 resolves the voice-recognition key.
                switch (AMainIndex)
                {
                    // Main index 3 is the gaming group, with sub 0 naming the group and subs 1 to
                    // 4 naming its entries. Sub 5 or higher leaves the name "".
                    case 3:
                        switch (ASubIndex)
                        {
                            case 0:
                                strRtnName = MeltazoUtil.GetResourceString("resStrProfileGroupGaming");
                                break;
                            case 1:
                                strRtnName = MeltazoUtil.GetResourceString("resStrProfilePositionalAudio");
                                break;
                            case 2:
                                strRtnName = MeltazoUtil.GetResourceString("resStrProfileCinematicAction");
                                break;
                            case 3:
                                strRtnName = MeltazoUtil.GetResourceString("resStrProfileStadiumSurround");
                                break;
                            case 4:
                                strRtnName = MeltazoUtil.GetResourceString("resStrProfileClearComms");
                                break;
                            default:
                                break;
                        }
                        break;
                    // Main index 1 is the movie group in this numbering; sub 0 is the group name.
                    case 1:
                        switch (ASubIndex)
                        {
                            case 0:
                                strRtnName = MeltazoUtil.GetResourceString("resStrProfileGroupMovies");
                                break;
                            case 1:
                                strRtnName = MeltazoUtil.GetResourceString("resStrProfileDynamicBoost");
                                break;
                            case 2:
                                strRtnName = MeltazoUtil.GetResourceString("resStrProfileNightMode");
                                break;
                            case 3:
                                strRtnName = MeltazoUtil.GetResourceString("resStrProfileLoudMode");
                                break;
                            case 4:
                                strRtnName = MeltazoUtil.GetResourceString("resStrProfileClearDialog");
                                break;
                            default:
                                break;
                        }
                        break;
                    // Main index 2 is the music group. Sub 0 reuses the same music key that device
                    // profiles use for main index 1.
                    case 2:
                        switch (ASubIndex)
                        {
                            case 0:
                                strRtnName = MeltazoUtil.GetResourceString("resStrProfileMusic");
                                break;
                            case 1:
                                strRtnName = MeltazoUtil.GetResourceString("resStrProfileWarmSound");
                                break;
                            case 2:
                                strRtnName = MeltazoUtil.GetResourceString("resStrProfileVocalPurity");
                                break;
                            case 3:
                                strRtnName = MeltazoUtil.GetResourceString("resStrProfileSBXDefault");
                                break;
                            case 4:
                                strRtnName = MeltazoUtil.GetResourceString("resStrProfileSmartVolume");
                                break;
                            default:
                                break;
                        }
                        break;
                    // Main index 65 is the communication group, with the group name at sub 0 and
                    // four entries after it.
                    case 65:
                        switch (ASubIndex)
                        {
                            case 0:
                                strRtnName = MeltazoUtil.GetResourceString("resStrProfileGroupCommunication");
                                break;
                            case 1:
                                strRtnName = MeltazoUtil.GetResourceString("resStrProfileVoiceCall");
                                break;
                            case 2:
                                strRtnName = MeltazoUtil.GetResourceString("resStrProfileVoiceFocus");
                                break;
                            case 3:
                                strRtnName = MeltazoUtil.GetResourceString("resStrProfileVoiceRecognition");
                                break;
                            case 4:
                                strRtnName = MeltazoUtil.GetResourceString("resStrProfileVoiceFX");
                                break;
                            default:
                                break;
                        }
                        break;
                    // Main index 66 has five named entries. The avatar mapping below gives every
                    // sub value under 66 AvatarIDUndefined, so names exist here without matching
                    // avatars.
                    case 66:
                        switch (ASubIndex)
                        {
                            case 0:
                                strRtnName = MeltazoUtil.GetResourceString("resStrProfileGroupKaraoke");
                                break;
                            case 1:
                                strRtnName = MeltazoUtil.GetResourceString("resStrProfileKaraoke");
                                break;
                            case 2:
                                strRtnName = MeltazoUtil.GetResourceString("resStrProfileChat");
                                break;
                            case 3:
                                strRtnName = MeltazoUtil.GetResourceString("resStrProfileBroadcast");
                                break;
                            case 4:
                                strRtnName = MeltazoUtil.GetResourceString("resStrProfileRecording");
                                break;
                            default:
                                break;
                        }
                        break;
                    // These four main indices name a category whatever the sub index is. Main
                    // index 6 resolves the real-time-strategy key, and
                    // GetFWSavedProfileAvatarIDFromProfileIndex maps non-device main index 6 to
                    // the real-time-strategy avatar.
                    case 4:
                        strRtnName = MeltazoUtil.GetResourceString("resStrProfileAdventureAndAction");
                        break;
                    case 5:
                        strRtnName = MeltazoUtil.GetResourceString("resStrProfileDrivingSimulation");
                        break;
                    case 7:
                        strRtnName = MeltazoUtil.GetResourceString("resStrProfileFirstPersonShooter");
                        break;
                    case 6:
                        strRtnName = MeltazoUtil.GetResourceString("resStrProfileRealTimeStrategy");
                        break;
                    default:
                        break;
                }
            }
            // Reached only from the device branch for other hardware IDs and from the non-device
            // branch. The branch for the two listed hardware IDs returns earlier from inside its
            // switch.
            return strRtnName;
        }

        /// <summary>
        /// get AvatarID of the ProfileInfo <BR />
        /// based on proper parameters
        /// </summary>
        /// <param name="AProfileTypeID"></param>
        /// <param name="AMainIndex">main category id</param>
        /// <param name="ASubIndex">sub category id</param>
        /// <returns></returns>
        public static etProfileAvatarID GetFWSavedProfileAvatarIDFromProfileIndex(etProfileTypeID AProfileTypeID, UInt32 AMainIndex, UInt32 ASubIndex)
        {
            // Used only by the non-device branch. The device branch returns straight from every
            // case, so its result never passes through this variable.
            etProfileAvatarID nRtn = etProfileAvatarID.AvatarIDUndefined;
            // Unlike GetProfileNameByCategoryID, this method takes no hardware ID, so one device
            // mapping serves every device. The image methods apply the hardware distinction later.
            if (AProfileTypeID == etProfileTypeID.PROFILETYPEID_Device)
            {
                // Every path through this switch returns, including its default. A device profile
                // never yields AvatarIDUndefined.
                switch (AMainIndex)
                {
                    case 0:
                        return etProfileAvatarID.AvatarIDDeviceProfileUndefined;
                    case 1:
                        return etProfileAvatarID.AvatarIDDeviceProfileMusic;
                    case 2:
                        return etProfileAvatarID.AvatarIDDeviceProfileMovie;
                    case 3:
                        return etProfileAvatarID.AvatarIDDeviceProfileGame;
                    case 4:
                        // The sub index is cast to the category enum so that the cases can name
                        // members. Because each category reuses 11 upward, a single switch over
                        // all categories would contain duplicate labels; each inner switch lists
                        // only its own category's members. Example: main 4 with sub 13 returns the
                        // third AvatarSubID_ActionAndAdventure member, while sub 0, 10 or 99
                        // returns AvatarIDDeviceProfileActionAndAdventure.
                        switch ((etProfileCategory_SubIDs)ASubIndex)
                        {
                            //Action & Adventure
                            case etProfileCategory_SubIDs.SubID_ActionAndAdventure_MetalGearSolidVThePhantomPain:
                                return etProfileAvatarID.AvatarSubID_ActionAndAdventure_MetalGearSolidVThePhantomPain;
                            case etProfileCategory_SubIDs.SubID_ActionAndAdventure_TheWitcher3WildHunt:
                                return etProfileAvatarID.AvatarSubID_ActionAndAdventure_TheWitcher3WildHunt;
                            case etProfileCategory_SubIDs.SubID_ActionAndAdventure_FinalFantasyXIV:
                                return etProfileAvatarID.AvatarSubID_ActionAndAdventure_FinalFantasyXIV;
                            default:
                                return etProfileAvatarID.AvatarIDDeviceProfileActionAndAdventure;
                        }
                    case 5:
                        // Sub 11 and 12 select the driving-simulation sub avatars. Everything
                        // else, including 0 and 10, selects the category avatar.
                        switch ((etProfileCategory_SubIDs)ASubIndex)
                        {
                            //Driving Simulation
                            case etProfileCategory_SubIDs.SubID_DrivingSimulation_ProjectCars:
                                return etProfileAvatarID.AvatarSubID_DrivingSimulation_ProjectCars;
                            case etProfileCategory_SubIDs.SubID_DrivingSimulation_RocketLeague:
                                return etProfileAvatarID.AvatarSubID_DrivingSimulation_RocketLeague;
                            default:
                                return etProfileAvatarID.AvatarIDDeviceProfileDrivingSimulation;
                        }
                    case 6:
                        return etProfileAvatarID.AvatarIDDeviceProfileFatal1ty;
                    case 7:
                        // Five sub values from 11 to 15 each have their own avatar. Any other sub
                        // value gives the first-person-shooter category avatar.
                        switch ((etProfileCategory_SubIDs)ASubIndex)
                        {
                            //First Player Shooting
                            case etProfileCategory_SubIDs.SubID_FirstPersonShooter_CallOfDutySeries:
                                return etProfileAvatarID.AvatarSubID_FirstPersonShooter_CallOfDutySeries;
                            case etProfileCategory_SubIDs.SubID_FirstPersonShooter_CounterStrikeGlobalOffensive:
                                return etProfileAvatarID.AvatarSubID_FirstPersonShooter_CounterStrikeGlobalOffensive;
                            case etProfileCategory_SubIDs.SubID_FirstPersonShooter_Battlefield1:
                                return etProfileAvatarID.AvatarSubID_FirstPersonShooter_Battlefield1;
                            case etProfileCategory_SubIDs.SubID_FirstPersonShooter_CallOfDutyInfiniteWarfare:
                                return etProfileAvatarID.AvatarSubID_FirstPersonShooter_CallOfDutyInfiniteWarfare;
                            case etProfileCategory_SubIDs.SubID_FirstPersonShooter_Overwatch:
                                return etProfileAvatarID.AvatarSubID_FirstPersonShooter_Overwatch;
                            default:
                                return etProfileAvatarID.AvatarIDDeviceProfileFirstPersonShooter;
                        }
                    case 8:
                        // Only 11 and 12 are specific here. The default returns the
                        // real-time-strategy category avatar.
                        switch ((etProfileCategory_SubIDs)ASubIndex)
                        {
                            //Real-Time Strategy
                            case etProfileCategory_SubIDs.SubID_RealTimeStrategy_Dota2:
                                return etProfileAvatarID.AvatarSubID_RealTimeStrategy_Dota2;
                            case etProfileCategory_SubIDs.SubID_RealTimeStrategy_LeagueOfLegends:
                                return etProfileAvatarID.AvatarSubID_RealTimeStrategy_LeagueOfLegends;
                            default:
                                return etProfileAvatarID.AvatarIDDeviceProfileRealTimeStrategy;
                        }
                    //Device Favorite
                    case 9:
                        // Main indices 9 to 11 and 13 have no sub entries, so the sub index does
                        // not matter.
                        return etProfileAvatarID.AvatarIDDeviceProfileDefault;
                    case 10:
                        return etProfileAvatarID.AvatarIDDeviceProfileVoice;
                    case 11:
                        return etProfileAvatarID.AvatarIDDeviceProfileNeutral;
                    case 12:
                        // Unlike the game categories, an unlisted sub value under main index 12
                        // gives the unknown avatar rather than a category avatar.
                        switch (ASubIndex)
                        {
                            case 0:
                                return etProfileAvatarID.AvatarIDDeviceProfileSports;
                            case 1:
                                return etProfileAvatarID.AvatarIDDeviceProfileStadium;
                            default:
                                return etProfileAvatarID.AvatarIDDeviceProfileUnknown;
                        }
                    case 13:
                        return etProfileAvatarID.AvatarIDDeviceProfileNight;
                    // Main index 127 is listed explicitly, but 126 and every other unlisted value
                    // reach the default, and both arms of the default return the unknown avatar.
                    // Device profiles with main index 14, 126 or UInt32.MaxValue all get
                    // AvatarIDDeviceProfileUnknown.
                    case 127:
                        return etProfileAvatarID.AvatarIDDeviceProfileUnknown;
                    default:
                        if (AMainIndex == UInt32.MaxValue)
                        {
                            return etProfileAvatarID.AvatarIDDeviceProfileUnknown;
                        }
                        else
                        {
                            return etProfileAvatarID.AvatarIDDeviceProfileUnknown;
                        }
                }
            }
            else
            {
                // The non-device numbering mirrors GetProfileNameByCategoryID's grouped layout.
                // Sub 0, the group entry, always maps to AvatarIDUndefined, and subs 1 to 4 map to
                // specific members.
                switch (AMainIndex)
                {
                    case 3:
                        // Example: main 3 with sub 2 gives AvatarIDGamingCinematicAction, and sub
                        // 7 falls to the default and stays AvatarIDUndefined.
                        switch (ASubIndex)
                        {
                            case 0:
                                nRtn = etProfileAvatarID.AvatarIDUndefined;
                                break;
                            case 1:
                                nRtn = etProfileAvatarID.AvatarIDGamingScoutMode;
                                break;
                            case 2:
                                nRtn = etProfileAvatarID.AvatarIDGamingCinematicAction;
                                break;
                            case 3:
                                nRtn = etProfileAvatarID.AvatarIDGamingStadiumSurround;
                                break;
                            case 4:
                                nRtn = etProfileAvatarID.AvatarIDGamingClearComms;
                                break;
                            default:
                                nRtn = etProfileAvatarID.AvatarIDUndefined;
                                break;
                        }
                        break;
                    case 1:
                        // Main index 1 is the movie group here; subs 1 to 4 select the four Movie
                        // members in order.
                        switch (ASubIndex)
                        {
                            case 0:
                                nRtn = etProfileAvatarID.AvatarIDUndefined;
                                break;
                            case 1:
                                nRtn = etProfileAvatarID.AvatarIDMovieDynamicBoost;
                                break;
                            case 2:
                                nRtn = etProfileAvatarID.AvatarIDMovieNightMode;
                                break;
                            case 3:
                                nRtn = etProfileAvatarID.AvatarIDMovieLoudMode;
                                break;
                            case 4:
                                nRtn = etProfileAvatarID.AvatarIDMovieClearDialog;
                                break;
                            default:
                                nRtn = etProfileAvatarID.AvatarIDUndefined;
                                break;
                        }
                        break;
                    case 2:
                        // Main index 2 is the music group; subs 1 to 4 select the four Music
                        // members.
                        switch (ASubIndex)
                        {
                            case 0:
                                nRtn = etProfileAvatarID.AvatarIDUndefined;
                                break;
                            case 1:
                                nRtn = etProfileAvatarID.AvatarIDMusicWarmSound;
                                break;
                            case 2:
                                nRtn = etProfileAvatarID.AvatarIDMusicVocalPurity;
                                break;
                            case 3:
                                nRtn = etProfileAvatarID.AvatarIDMusicExplosiveBass;
                                break;
                            case 4:
                                nRtn = etProfileAvatarID.AvatarIDMusicSmartVolume;
                                break;
                            default:
                                nRtn = etProfileAvatarID.AvatarIDUndefined;
                                break;
                        }
                        break;
                    case 65:
                        // Main index 65 is the communication group; subs 1 to 4 select the four
                        // Communication members.
                        switch (ASubIndex)
                        {
                            case 0:
                                nRtn = etProfileAvatarID.AvatarIDUndefined;
                                break;
                            case 1:
                                nRtn = etProfileAvatarID.AvatarIDCommunicationGroupChat;
                                break;
                            case 2:
                                nRtn = etProfileAvatarID.AvatarIDCommunicationVoiceFocus;
                                break;
                            case 3:
                                nRtn = etProfileAvatarID.AvatarIDCommunicationVoiceRecognition;
                                break;
                            case 4:
                                nRtn = etProfileAvatarID.AvatarIDCommunicationVoiceFX;
                                break;
                            default:
                                nRtn = etProfileAvatarID.AvatarIDUndefined;
                                break;
                        }
                        break;
                    case 66:
                        // Every sub value under main index 66, listed or not, maps to
                        // AvatarIDUndefined, so these profiles always use the undefined avatar's
                        // image.
                        switch (ASubIndex)
                        {
                            case 0:
                                nRtn = etProfileAvatarID.AvatarIDUndefined;
                                break;
                            case 1:
                                nRtn = etProfileAvatarID.AvatarIDUndefined;
                                break;
                            case 2:
                                nRtn = etProfileAvatarID.AvatarIDUndefined;
                                break;
                            case 3:
                                nRtn = etProfileAvatarID.AvatarIDUndefined;
                                break;
                            case 4:
                                nRtn = etProfileAvatarID.AvatarIDUndefined;
                                break;
                            default:
                                nRtn = etProfileAvatarID.AvatarIDUndefined;
                                break;
                        }
                        break;
                    // Main indices 4 to 7 reuse the device category avatars and ignore the sub
                    // index. Main index 6 maps to the real-time-strategy avatar, which agrees with
                    // the name this class gives non-device main index 6.
                    case 4:
                        nRtn = etProfileAvatarID.AvatarIDDeviceProfileActionAndAdventure;
                        break;
                    case 5:
                        nRtn = etProfileAvatarID.AvatarIDDeviceProfileDrivingSimulation;
                        break;
                    case 7:
                        nRtn = etProfileAvatarID.AvatarIDDeviceProfileFirstPersonShooter;
                        break;
                    case 6:
                        nRtn = etProfileAvatarID.AvatarIDDeviceProfileRealTimeStrategy;
                        break;
                    // Any other main index leaves the result at AvatarIDUndefined.
                    default:
                        break;
                }
            }


            // Only the non-device branch reaches this return.
            return nRtn;
        }

        /// <summary>
        /// get ImageSource of the Avatar <BR />
        /// for normal UI context use 
        /// </summary>
        /// <param name="AAvatarID"></param>
        /// <param name="strHWID"></param>
        /// <returns></returns>
        public static System.Windows.Media.ImageSource GetFWSavedProfileAvatarImageSource(int AAvatarID, String strHWID)
        {
            // This checks only the ...3247 hardware ID, unlike GetProfileNameByCategoryID, which
            // also accepts ...30CA. Any other string, including ...30CA and null, takes the else
            // branch.
            if (strHWID == "USB_VID_041E_PID_3247")
            {
                // AAvatarID is an int so that callers can pass a stored number. Each case compares
                // it with an etProfileAvatarID member cast to int, so the result depends on the
                // enum's declaration order.
                switch (AAvatarID)
                {
                    // For this hardware, undefined, custom and unknown avatars and the default all
                    // resolve to "customEnable".
                    case (int)etProfileAvatarID.AvatarIDUndefined:
                        return MeltazoUtil.GetResourceImageBrush("customEnable");
                    // The AudioOn and Mic keys are identical in both hardware branches. Only
                    // device-profile and sub-ID avatars differ between them.
                    case (int)etProfileAvatarID.AvatarIDAudioOnDynamicBoost:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarDynamicBoost");
                    case (int)etProfileAvatarID.AvatarIDAudioOnVolumeEqualizer:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarVolumeEqualizer");
                    case (int)etProfileAvatarID.AvatarIDAudioOnVolumeAmplifier:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarVolumeAmplifier");
                    case (int)etProfileAvatarID.AvatarIDAudioOnClearDialog:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarClearDialog");
                    case (int)etProfileAvatarID.AvatarIDAudioOnWarmSound:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarWarmSound");
                    case (int)etProfileAvatarID.AvatarIDAudioOnVocalPurity:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarVocalPurity");
                    case (int)etProfileAvatarID.AvatarIDAudioOnBoomingBass:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarBoomingBass");
                    case (int)etProfileAvatarID.AvatarIDAudioOnAdaptiveVolume:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarAdaptiveVolume");
                    case (int)etProfileAvatarID.AvatarIDAudioOnPositionalAudio:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarPositionalAudio");
                    case (int)etProfileAvatarID.AvatarIDAudioOnCinematicAction:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarCinematicAction");
                    case (int)etProfileAvatarID.AvatarIDAudioOnStadium:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarStadiumSurround");
                    case (int)etProfileAvatarID.AvatarIDAudioOnClearComms:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarClearComms");
                    case (int)etProfileAvatarID.AvatarIDMicGroupChat:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarVoiceCall");
                    case (int)etProfileAvatarID.AvatarIDMicVoiceFocus:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarNoiseElimination");
                    case (int)etProfileAvatarID.AvatarIDMicVoiceRecognition:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarSpeechToText");
                    case (int)etProfileAvatarID.AvatarIDMicVoiceFX:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarVoiceMorph");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileUndefined:
                        return MeltazoUtil.GetResourceImageBrush("customEnable");
                    // Device avatars for music, movie, game and night use "ProfileAvatarAvenger"
                    // keys in this branch, while the other categories share the generic
                    // "ImageAvatar" keys with the else branch.
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileMusic:
                        return MeltazoUtil.GetResourceImageBrush("ProfileAvatarAvengerConcert");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileMovie:
                        return MeltazoUtil.GetResourceImageBrush("ProfileAvatarAvengerCinema");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileGame:
                        return MeltazoUtil.GetResourceImageBrush("ProfileAvatarAvengerGaming");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileActionAndAdventure:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarSword");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileDrivingSimulation:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarWheel");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileFatal1ty:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarCustom");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileFirstPersonShooter:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarSniper");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileRealTimeStrategy:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarMap");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileDefault:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarDefault");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileVoice:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarCustom");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileNeutral:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarCustom");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileSports:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarSports");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileStadium:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarStadium");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileNight:
                        return MeltazoUtil.GetResourceImageBrush("ProfileAvatarAvengerNight");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileCustom:
                        return MeltazoUtil.GetResourceImageBrush("customEnable");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileUnknown:
                        return MeltazoUtil.GetResourceImageBrush("customEnable");
                    // Seven AvatarSubID members have a case in this branch. The other five,
                    // including both driving-simulation ones, reach the default and show
                    // "customEnable".
                    case (int)etProfileAvatarID.AvatarSubID_ActionAndAdventure_FinalFantasyXIV:
                        return MeltazoUtil.GetResourceImageBrush("ProfileAvatarAvengerFinalFantasy");
                    case (int)etProfileAvatarID.AvatarSubID_FirstPersonShooter_Battlefield1:
                        return MeltazoUtil.GetResourceImageBrush("ProfileAvatarAvengerBattlefield1");
                    // Two AvatarSubID members share one image key through this stacked case.
                    case (int)etProfileAvatarID.AvatarSubID_FirstPersonShooter_CallOfDutySeries:
                    case (int)etProfileAvatarID.AvatarSubID_FirstPersonShooter_CallOfDutyInfiniteWarfare:
                        return MeltazoUtil.GetResourceImageBrush("ProfileAvatarAvengerCallOfDuty");
                    case (int)etProfileAvatarID.AvatarSubID_FirstPersonShooter_CounterStrikeGlobalOffensive:
                        return MeltazoUtil.GetResourceImageBrush("ProfileAvatarAvengerCounterStrike");
                    case (int)etProfileAvatarID.AvatarSubID_RealTimeStrategy_Dota2:
                        return MeltazoUtil.GetResourceImageBrush("ProfileAvatarAvengerDota2");
                    case (int)etProfileAvatarID.AvatarSubID_FirstPersonShooter_Overwatch:
                        return MeltazoUtil.GetResourceImageBrush("ProfileAvatarAvengerOverWatch");
                    // The default covers the Gaming, Movie, Music and Communication members, the
                    // AvatarSubID members without a case, and any int outside the enum.
                    default:
                        return MeltazoUtil.GetResourceImageBrush("customEnable");
                }
            }
            else
            {
                // The else branch has no case for AvatarIDDeviceProfileNight,
                // AvatarIDDeviceProfileCustom or any AvatarSubID member. All of these and any
                // unlisted int return "ImageAvatarCustom". Example:
                // AvatarSubID_RealTimeStrategy_Dota2 shows its own image on the ...3247 hardware
                // but "ImageAvatarCustom" here.
                switch (AAvatarID)
                {
                    // Outside the ...3247 hardware, undefined avatars use "ImageAvatarCustom"
                    // rather than "customEnable".
                    case (int)etProfileAvatarID.AvatarIDUndefined:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarCustom");
                    case (int)etProfileAvatarID.AvatarIDAudioOnDynamicBoost:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarDynamicBoost");
                    case (int)etProfileAvatarID.AvatarIDAudioOnVolumeEqualizer:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarVolumeEqualizer");
                    case (int)etProfileAvatarID.AvatarIDAudioOnVolumeAmplifier:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarVolumeAmplifier");
                    case (int)etProfileAvatarID.AvatarIDAudioOnClearDialog:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarClearDialog");
                    case (int)etProfileAvatarID.AvatarIDAudioOnWarmSound:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarWarmSound");
                    case (int)etProfileAvatarID.AvatarIDAudioOnVocalPurity:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarVocalPurity");
                    case (int)etProfileAvatarID.AvatarIDAudioOnBoomingBass:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarBoomingBass");
                    case (int)etProfileAvatarID.AvatarIDAudioOnAdaptiveVolume:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarAdaptiveVolume");
                    case (int)etProfileAvatarID.AvatarIDAudioOnPositionalAudio:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarPositionalAudio");
                    case (int)etProfileAvatarID.AvatarIDAudioOnCinematicAction:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarCinematicAction");
                    case (int)etProfileAvatarID.AvatarIDAudioOnStadium:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarStadiumSurround");
                    case (int)etProfileAvatarID.AvatarIDAudioOnClearComms:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarClearComms");
                    case (int)etProfileAvatarID.AvatarIDMicGroupChat:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarVoiceCall");
                    case (int)etProfileAvatarID.AvatarIDMicVoiceFocus:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarNoiseElimination");
                    case (int)etProfileAvatarID.AvatarIDMicVoiceRecognition:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarSpeechToText");
                    case (int)etProfileAvatarID.AvatarIDMicVoiceFX:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarVoiceMorph");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileUndefined:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarCustom");
                    // Music and movie device avatars get their own images in this branch, while
                    // the game device avatar shares "ImageAvatarCustom".
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileMusic:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarMusic");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileMovie:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarMovie");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileGame:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarCustom");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileActionAndAdventure:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarSword");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileDrivingSimulation:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarWheel");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileFatal1ty:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarCustom");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileFirstPersonShooter:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarSniper");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileRealTimeStrategy:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarMap");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileDefault:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarDefault");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileVoice:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarCustom");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileNeutral:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarCustom");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileSports:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarSports");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileStadium:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarStadium");
                    // The unknown avatar and the default resolve to the same key, so any unlisted
                    // value looks the same as an unknown profile.
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileUnknown:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarCustom");
                    default:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarCustom");
                }
            }
        }

        /// <summary>
        /// get ImageSource of the Avatar <BR />
        /// for normal UI context - Selected status use 
        /// </summary>
        /// <param name="AAvatarID"></param>
        /// <param name="strHWID"></param>
        /// <returns></returns>
        public static System.Windows.Media.ImageSource GetFWSavedProfileAvatarImageSource_Selected(int AAvatarID, String strHWID)
        {
            // Uses the same hardware split as GetFWSavedProfileAvatarImageSource, so the normal
            // and selected images of one avatar come from the same branch.
            if (strHWID == "USB_VID_041E_PID_3247")
            {
                // Only device-profile avatars have selected-state cases. AvatarIDUndefined, the
                // AudioOn, Mic, group and AvatarSubID members all fall to the default
                // "customEnable". Example: AvatarSubID_FirstPersonShooter_Battlefield1 has its own
                // normal image here but shows "customEnable" when selected.
                switch (AAvatarID)
                {
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileUndefined:
                        return MeltazoUtil.GetResourceImageBrush("customEnable");
                    // Music, movie, game and night reuse the same "ProfileAvatarAvenger" keys as
                    // the normal state, so selection does not change their look on this hardware.
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileMusic:
                        return MeltazoUtil.GetResourceImageBrush("ProfileAvatarAvengerConcert");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileMovie:
                        return MeltazoUtil.GetResourceImageBrush("ProfileAvatarAvengerCinema");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileGame:
                        return MeltazoUtil.GetResourceImageBrush("ProfileAvatarAvengerGaming");
                    // Category avatars switch to the key with an "Over" suffix, the selected
                    // counterpart of the normal-state key.
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileActionAndAdventure:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarSwordOver");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileDrivingSimulation:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarWheelOver");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileFatal1ty:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarCustomOver");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileFirstPersonShooter:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarSniperOver");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileRealTimeStrategy:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarMapOver");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileDefault:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarDefaultOver");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileVoice:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarCustomOver");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileNeutral:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarCustomOver");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileSports:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarSportsOver");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileStadium:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarStadiumOver");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileNight:
                        return MeltazoUtil.GetResourceImageBrush("ProfileAvatarAvengerNight");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileCustom:
                        return MeltazoUtil.GetResourceImageBrush("customEnable");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileUnknown:
                        return MeltazoUtil.GetResourceImageBrush("customEnable");
                    // Every unlisted int resolves to "customEnable", the same key that undefined,
                    // custom and unknown avatars use.
                    default:
                        return MeltazoUtil.GetResourceImageBrush("customEnable");
                }
            }
            else
            {
                // Every case here returns an "Over" key. The fallback is "ImageAvatarCustomOver",
                // the selected counterpart of the normal method's "ImageAvatarCustom".
                switch (AAvatarID)
                {
                    // Undefined, game, voice, neutral and unknown device avatars all share the
                    // custom selected image in this branch.
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileUndefined:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarCustomOver");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileMusic:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarMusicOver");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileMovie:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarMovieOver");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileGame:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarCustomOver");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileActionAndAdventure:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarSwordOver");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileDrivingSimulation:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarWheelOver");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileFatal1ty:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarCustomOver");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileFirstPersonShooter:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarSniperOver");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileRealTimeStrategy:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarMapOver");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileDefault:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarDefaultOver");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileVoice:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarCustomOver");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileNeutral:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarCustomOver");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileSports:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarSportsOver");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileStadium:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarStadiumOver");
                    case (int)etProfileAvatarID.AvatarIDDeviceProfileUnknown:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarCustomOver");
                    // AvatarIDUndefined, AvatarIDDeviceProfileNight, AvatarIDDeviceProfileCustom
                    // and every non-device or sub-ID avatar reach this default.
                    default:
                        return MeltazoUtil.GetResourceImageBrush("ImageAvatarCustomOver");
                }
            }
        }
    }
}

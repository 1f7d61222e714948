/*
 * Applies stored lighting and keyboard presets to a device and reads or writes general-control
 * values such as performance settings, macro assignments, macro buffers and the macro on/off
 * state. The preset methods turn one LEDPresetInfo into an ordered series of setter calls on this
 * class. The keyboard path also raises the shared bSetProfileID and dwFlagForApplySettings fields
 * while those calls run and puts them back to false and 0x00000001 at its end. The general-control
 * methods copy a library struct into unmanaged memory, pass the pointer to
 * HIDCtrl.GetGeneralControlParam or SetGeneralControlParam, copy any result back and free the
 * memory. Device notification handlers pass their data on to multicast delegates that callers add
 * or remove through the SetCBFn methods.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Runtime.InteropServices;
using System.Linq;

using Microsoft.Win32;
using System.Windows.Threading;
using System.Windows.Controls;

using static CTHIDRpALibrary;

namespace Meltazo
{
    public partial class HIDControl
    {
        /// <summary>
        /// The backing type is uint, so these values cast to and from unsigned library fields
        /// without a sign conversion.
        /// </summary>
        public enum DeviceCategory : uint
        {
            Audio = 0x00000000,
            Keyboard = 0x00000001,
            Mouse = 0x00000002
        }
        /// <summary>
        /// Values are fixed at 0 to 3, so any stored or compared number keeps its meaning if
        /// members are reordered.
        /// </summary>
        public enum FeatureAvailability
        {
            Supported = 0,
            NotSupported = 1,
            Hidden = 2,
            CurrentlyUnavailable = 3
        };

        /// <summary>
        /// Off is 0; Default and ToneAndVoice both have the value 1, so a stored 1 may print or
        /// parse as either name.
        /// </summary>
        public enum AudioPromptControlModeID : uint

        {

            Default = 1,
            Off = 0,
            ToneAndVoice = 1,


            ToneOnly = 2
        }



        /// <summary>
        /// Selects the slot first and then applies the preset in this order: LED group count
        /// (Static only), pattern, timing (all but Static), direction (Wave only), eight group
        /// colours and the grouping mode (all but Aurora and ColourCycle), and on/off state last.
        /// </summary>
        public void SetLightingUserProfileToSlot(uint SlotID, LEDPresetInfo AnLEDPreset)
        {
            SetCurrentLEDActiveSlot(SlotID);
            CTHIDRpALibrary.CTLED_Pattern dwPattern = (CTLED_Pattern)AnLEDPreset.Pattern;
            // Only Static changes the group count. One colour group gives 1 group and more groups
            // give 7, so ColorGroups 3 maps to 7. For other patterns the count is left as it was.
            if ((dwPattern == CTLED_Pattern.CTLED_Pattern_Static) && (AnLEDPreset.ColorGroups == 1))
            {
                SetLEDGroupNum(CTLED_Pattern.CTLED_Pattern_Static, 1);     //when setting each set of static colors 1. each group will set color0,1,2,3,4,5,6 to prevent from one wrong setting group to mass up the whole LED light dislay 2. set to 1 LED if solid color is chosen to prevent from bleeding LEDs
            }
            else if ((dwPattern == CTLED_Pattern.CTLED_Pattern_Static))
            {
                SetLEDGroupNum(CTLED_Pattern.CTLED_Pattern_Static, 7);     //when setting each set of static colors 1. each group will set color0,1,2,3,4,5,6 to prevent from one wrong setting group to mass up the whole LED light dislay 2. set to 1 LED if solid color is chosen to prevent from bleeding LEDs
            }

            SetCurrentActiveLEDPattern(dwPattern);
            // Static is the only pattern that gets no timing call, so AnLEDPreset.Speed has no
            // effect on a static preset.
            if (dwPattern != CTLED_Pattern.CTLED_Pattern_Static)
            {
                SetCurrentActiveLEDPatternTiming(dwPattern, AnLEDPreset.Speed);
            }
            // Wave is the only pattern that gets a direction. Other patterns keep whatever
            // direction the device already had.
            switch (dwPattern)
            {
                case CTLED_Pattern.CTLED_Pattern_Wave:
                    SetCurrentActiveLEDPatternDirection((CTLED_Pattern)AnLEDPreset.Pattern, (CTLED_PatternDirectionFlag)AnLEDPreset.DirectionFlag, (CTHIDRpALibrary.CTLED_PatternDirection)AnLEDPreset.Direction);
                    break;
            }

            // Aurora and ColourCycle skip both the colour copy and the grouping call, so the Group
            // fields keep the values from an earlier preset.
            if ((dwPattern != CTLED_Pattern.CTLED_Pattern_Aurora) && (dwPattern != CTLED_Pattern.CTLED_Pattern_ColourCycle))
            {
                // Columns 0 to 7 of row 0 go into eight sets of shared Group fields that
                // LEDGrouping_ForAvenger reads. LEDColors must therefore have at least one row and
                // eight columns, or indexing throws.
                GroupAlpha = AnLEDPreset.LEDColors[0, 0].A;
                GroupRed = AnLEDPreset.LEDColors[0, 0].R;
                GroupGreen = AnLEDPreset.LEDColors[0, 0].G;
                GroupBlue = AnLEDPreset.LEDColors[0, 0].B;

                GroupAlpha1 = AnLEDPreset.LEDColors[0, 1].A;
                GroupRed1 = AnLEDPreset.LEDColors[0, 1].R;
                GroupGreen1 = AnLEDPreset.LEDColors[0, 1].G;
                GroupBlue1 = AnLEDPreset.LEDColors[0, 1].B;

                GroupAlpha2 = AnLEDPreset.LEDColors[0, 2].A;
                GroupRed2 = AnLEDPreset.LEDColors[0, 2].R;
                GroupGreen2 = AnLEDPreset.LEDColors[0, 2].G;
                GroupBlue2 = AnLEDPreset.LEDColors[0, 2].B;

                GroupAlpha3 = AnLEDPreset.LEDColors[0, 3].A;
                GroupRed3 = AnLEDPreset.LEDColors[0, 3].R;
                GroupGreen3 = AnLEDPreset.LEDColors[0, 3].G;
                GroupBlue3 = AnLEDPreset.LEDColors[0, 3].B;

                GroupAlpha4 = AnLEDPreset.LEDColors[0, 4].A;
                GroupRed4 = AnLEDPreset.LEDColors[0, 4].R;
                GroupGreen4 = AnLEDPreset.LEDColors[0, 4].G;
                GroupBlue4 = AnLEDPreset.LEDColors[0, 4].B;

                GroupAlpha5 = AnLEDPreset.LEDColors[0, 5].A;
                GroupRed5 = AnLEDPreset.LEDColors[0, 5].R;
                GroupGreen5 = AnLEDPreset.LEDColors[0, 5].G;
                GroupBlue5 = AnLEDPreset.LEDColors[0, 5].B;

                GroupAlpha6 = AnLEDPreset.LEDColors[0, 6].A;
                GroupRed6 = AnLEDPreset.LEDColors[0, 6].R;
                GroupGreen6 = AnLEDPreset.LEDColors[0, 6].G;
                GroupBlue6 = AnLEDPreset.LEDColors[0, 6].B;

                GroupAlpha7 = AnLEDPreset.LEDColors[0, 7].A;
                GroupRed7 = AnLEDPreset.LEDColors[0, 7].R;
                GroupGreen7 = AnLEDPreset.LEDColors[0, 7].G;
                GroupBlue7 = AnLEDPreset.LEDColors[0, 7].B;

                // This uses the same test as the group-count choice above, so a one-group Static
                // preset gets SoloColorFill and every other case that reaches here gets
                // NormalColorFill.
                if ((dwPattern == CTLED_Pattern.CTLED_Pattern_Static) && (AnLEDPreset.ColorGroups == 1))
                {
                    LEDGrouping_ForAvenger("Avenger", "SoloColorFill");
                }
                else
                {
                    LEDGrouping_ForAvenger("Avenger", "NormalColorFill");
                }
            }

            // On/off is applied last, so a preset that is switched off still has its slot, pattern
            // and colours written first.
            SetCurrentLEDONMode(AnLEDPreset.OnOff);
        }

        /// <summary>
        /// Applies a keyboard preset and its per-key overrides. While it runs, bSetProfileID is
        /// true and dwFlagForApplySettings is changed from step to step, and the setter calls made
        /// here can see both fields. Both are reset to false and 0x00000001 at the end.
        /// </summary>
        public void SetKeyboardUserProfile(LEDPresetInfo AnLEDPreset)
        {
            bSetProfileID = true;
            dwFlagForApplySettings = 0x00000001;


            // Preset and sub-preset IDs are stored in shared fields so the setters that run during
            // this call can tag their writes with the profile.
            nProfileMainID = Convert.ToUInt32(AnLEDPreset.PresetID);
            nProfileSubID = Convert.ToUInt32(AnLEDPreset.SubPresetID);

            CTHIDRpALibrary.CTLED_Pattern dwPattern = (CTLED_Pattern)AnLEDPreset.Pattern;

            // && binds tighter than ||, so the test reads (per-key data present) OR (preset off).
            // For example, three keys with null individualKeyInfo and OnOff true gives flag
            // 0x00000001, and OnOff false gives 0x00000002 in every case.
            if ((AnLEDPreset.nNumIndividualKeys > 0) && (AnLEDPreset.individualKeyInfo != null) || !AnLEDPreset.OnOff)
            {
                //No Blink or Pulsate for now so we have to turn off eeverything first
                dwFlagForApplySettings = 0x00000002;
            }
            else
            {
                dwFlagForApplySettings = 0x00000001;
            }

            if ((AnLEDPreset.nNumIndividualKeys > 0) && (AnLEDPreset.individualKeyInfo != null))
            {
                // The pulsate and blink passes can both run, with blink after pulsate. Each one
                // runs only when its speed is above zero.
                if (AnLEDPreset.SpeedPulsate > 0)
                {
                    CTLED_Pattern pattern = CTLED_Pattern.CTLED_Pattern_Pulsate;
                    CTLED_PatternDirection direction = CTLED_PatternDirection.CTLED_PatternDirection_Unknown;
                    bool useauroraReactive = true;
                    bool useRandomColor = true;
                    SetKeyboadPatternAllKey(false, pattern, useauroraReactive, direction, false, AnLEDPreset.SpeedPulsate, useRandomColor);
                }
                if (AnLEDPreset.SpeedBlink > 0)
                {
                    CTLED_Pattern pattern = CTLED_Pattern.CTLED_Pattern_Blink;
                    CTLED_PatternDirection direction = CTLED_PatternDirection.CTLED_PatternDirection_Unknown;
                    bool useauroraReactive = true;
                    bool useRandomColor = true;
                    SetKeyboadPatternAllKey(false, pattern, useauroraReactive, direction, false, AnLEDPreset.SpeedBlink, useRandomColor);
                }
            }

            #region "For Family 14 and prior"
            // A Static preset with one colour group writes only the solo colour and the solo
            // grouping. Because bSolo is then true, the pattern grouping below is skipped.
            bool bSolo = false;
            if ((dwPattern == CTLED_Pattern.CTLED_Pattern_Static) && (AnLEDPreset.ColorGroups == 1))
            {
                bSolo = true;
                KBSoloAlpha0 = AnLEDPreset.LEDColors[0, 0].A;
                KBSoloRed0 = AnLEDPreset.LEDColors[0, 0].R;
                KBSoloGreen0 = AnLEDPreset.LEDColors[0, 0].G;
                KBSoloBlue0 = AnLEDPreset.LEDColors[0, 0].B;

                LEDGrouping_SoloForKeyboard();
            }
            #endregion

            if (bSolo == false)
            {

                // Aurora skips the colour copy but still reaches LEDGrouping_PatternForKeyboard
                // with the preset's direction and speed.
                if (dwPattern != CTLED_Pattern.CTLED_Pattern_Aurora)
                {
                    #region "For Family 14 and prior"
                    KBGroup0Alpha0 = AnLEDPreset.LEDColors[0, 0].A;
                    KBGroup0Red0 = AnLEDPreset.LEDColors[0, 0].R;
                    KBGroup0Green0 = AnLEDPreset.LEDColors[0, 0].G;
                    KBGroup0Blue0 = AnLEDPreset.LEDColors[0, 0].B;

                    KBGroup0Alpha1 = AnLEDPreset.LEDColors[0, 1].A;
                    KBGroup0Red1 = AnLEDPreset.LEDColors[0, 1].R;
                    KBGroup0Green1 = AnLEDPreset.LEDColors[0, 1].G;
                    KBGroup0Blue1 = AnLEDPreset.LEDColors[0, 1].B;

                    KBGroup0Alpha2 = AnLEDPreset.LEDColors[0, 2].A;
                    KBGroup0Red2 = AnLEDPreset.LEDColors[0, 2].R;
                    KBGroup0Green2 = AnLEDPreset.LEDColors[0, 2].G;
                    KBGroup0Blue2 = AnLEDPreset.LEDColors[0, 2].B;

                    KBGroup0Alpha3 = AnLEDPreset.LEDColors[0, 3].A;
                    KBGroup0Red3 = AnLEDPreset.LEDColors[0, 3].R;
                    KBGroup0Green3 = AnLEDPreset.LEDColors[0, 3].G;
                    KBGroup0Blue3 = AnLEDPreset.LEDColors[0, 3].B;

                    KBGroup0Alpha4 = AnLEDPreset.LEDColors[0, 4].A;
                    KBGroup0Red4 = AnLEDPreset.LEDColors[0, 4].R;
                    KBGroup0Green4 = AnLEDPreset.LEDColors[0, 4].G;
                    KBGroup0Blue4 = AnLEDPreset.LEDColors[0, 4].B;

                    KBGroup0Alpha5 = AnLEDPreset.LEDColors[0, 5].A;
                    KBGroup0Red5 = AnLEDPreset.LEDColors[0, 5].R;
                    KBGroup0Green5 = AnLEDPreset.LEDColors[0, 5].G;
                    KBGroup0Blue5 = AnLEDPreset.LEDColors[0, 5].B;

                    KBGroup0Alpha6 = AnLEDPreset.LEDColors[0, 6].A;
                    KBGroup0Red6 = AnLEDPreset.LEDColors[0, 6].R;
                    KBGroup0Green6 = AnLEDPreset.LEDColors[0, 6].G;
                    KBGroup0Blue6 = AnLEDPreset.LEDColors[0, 6].B;

                    KBGroup0Alpha7 = AnLEDPreset.LEDColors[0, 7].A;
                    KBGroup0Red7 = AnLEDPreset.LEDColors[0, 7].R;
                    KBGroup0Green7 = AnLEDPreset.LEDColors[0, 7].G;
                    KBGroup0Blue7 = AnLEDPreset.LEDColors[0, 7].B;
                    #endregion
                }

                bool normalMode = true;

                // For Static the colours are already applied through the group setting, so
                // normalMode false tells the pattern call not to apply them again.
                if (dwPattern == CTLED_Pattern.CTLED_Pattern_Static)
                {
                    //avoid calling this for static as we should have done that as part of the LED Group setting already
                    normalMode = false;
                }

                LEDGrouping_PatternForKeyboard(normalMode, dwPattern, (CTLED_PatternDirection)AnLEDPreset.Direction, (CTLED_PatternDirectionFlag)AnLEDPreset.DirectionFlag, AnLEDPreset.Speed);
            }
            #region Set Individal Keys

            // Builds four parallel lists in which position n in each list describes the same key.
            // Explicit keys come first, then one FollowGlobal entry for each key that was not set.
            if ((AnLEDPreset.nNumIndividualKeys > 0) && (AnLEDPreset.individualKeyInfo != null))
            {
                List<CTKEYBOARD_LEDIndex> LEDIndexList = new List<CTKEYBOARD_LEDIndex>();
                List<CTLED_Pattern> LEDPatternList = new List<CTLED_Pattern>();
                List<uint> speedList = new List<uint>();
                List<Color> LEDColorList = new List<Color>();

                int nTotalNumOfKeys = nNumTotalKeyboardKeys;
                int nNumOfIndividualKeys = AnLEDPreset.individualKeyInfo.Length;
                // bIndex[k] is true when key k has its own setting. Its length is taken from
                // nNumTotalKeyboardKeys, not from the preset.
                bool[] bIndex = new bool[nTotalNumOfKeys];
                for (int j = 0; j < nTotalNumOfKeys; j++)
                {
                    bIndex[j] = false;
                }
                for (int i = 0; i < nNumOfIndividualKeys; i++)
                {
                    uint id = AnLEDPreset.individualKeyInfo[i].ButtonID;
                    // An ID at or above the key total is not marked here but is still added to the
                    // lists below with its own pattern.
                    if (id < nTotalNumOfKeys) bIndex[id] = true;
                    CTLED_Pattern pattern = (CTLED_Pattern)AnLEDPreset.individualKeyInfo[i].Pattern;
                    uint speed = AnLEDPreset.individualKeyInfo[i].Speed;

                    Color aColor = new Color();
                    // Only the first colour of each key's LEDColors is sent. Any other entries are
                    // ignored.
                    aColor.A = AnLEDPreset.individualKeyInfo[i].LEDColors[0, 0].A;
                    aColor.R = AnLEDPreset.individualKeyInfo[i].LEDColors[0, 0].R;
                    aColor.G = AnLEDPreset.individualKeyInfo[i].LEDColors[0, 0].G;
                    aColor.B = AnLEDPreset.individualKeyInfo[i].LEDColors[0, 0].B;

                    LEDIndexList.Add((CTHIDRpALibrary.CTKEYBOARD_LEDIndex)id);
                    LEDPatternList.Add(pattern);
                    speedList.Add(speed);
                    LEDColorList.Add(aColor);
                }
                // The colour is opaque black. It is only a filler for FollowGlobal entries, which
                // take their look from the global pattern.
                Color defaultGlobal = new Color();
                defaultGlobal.A = 0xFF;
                defaultGlobal.R = 0;
                defaultGlobal.G = 0;
                defaultGlobal.B = 0;

                // Example: with 3 keys in total and one explicit key 1, the lists end as key 1
                // with its own settings, then key 0 and key 2 as FollowGlobal with speed 0.
                for (int i = 0; i < nTotalNumOfKeys; i++)
                {
                    if (bIndex[i] == true)
                    {
                        Util.PrintDebug("Not follow global - " + i.ToString());
                    }
                    else
                    {
                        Util.PrintDebug("Follow global - " + i.ToString());
                        LEDIndexList.Add((CTKEYBOARD_LEDIndex)i);
                        LEDPatternList.Add(CTLED_Pattern.CTLED_Pattern_FollowGlobal);
                        speedList.Add(0);
                        LEDColorList.Add(defaultGlobal);
                    }
                }
                if (LEDIndexList.Count > 0)
                {
                    // The per-key write uses flag 0x00000002 when the preset is off and 0x00000003
                    // when it is on.
                    if (!AnLEDPreset.OnOff)
                    {
                        dwFlagForApplySettings = 0x00000002;
                    }
                    else
                    {
                        dwFlagForApplySettings = 0x00000003;
                    }

                    // The two null arguments leave those per-key options unset. The lists must
                    // stay the same length and in the same order.
                    LED_SetIndividualKeyForKeyboard(LEDIndexList, LEDPatternList, null, null, speedList, LEDColorList, 1);

                }
            }
            #endregion
            // When the preset is off, the keyboard is switched off after every other write, with
            // flag 0x00000003.
            if (!AnLEDPreset.OnOff)
            {
                dwFlagForApplySettings = 0x00000003;
                SetKeyboardOnOff(AnLEDPreset.OnOff);
            }

            // Restores the defaults so later calls outside a profile load see no profile context.
            // An exception before this line would leave both fields as they were.
            bSetProfileID = false;
            dwFlagForApplySettings = 0x00000001;
        }

        /// <summary>
        /// Returns true and fills dwData1 only when the library returns S_OK. On failure or a
        /// caught exception, dwData1 keeps the caller's value. A cached value is accepted in place
        /// of a device read, and device ID 0 is used.
        /// </summary>
        public bool GetKeyboardMousePerformance(CTHIDRpALibrary.GETGENERALCONTROL_Msg AMsg, ref uint dwData1)
        {
            bool bRet = false;
            CTHIDRpALibrary.CTHIDGENERALCONTROL_GetData AnStruct = new CTHIDRpALibrary.CTHIDGENERALCONTROL_GetData();
            AnStruct.fGetFromCacheIfAvailableInsteadOfFromDevice = true;
            System.IntPtr pStruct = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(AnStruct));
            System.Runtime.InteropServices.Marshal.StructureToPtr(AnStruct, pStruct, false);
            uint dwDeviceId = 0;

            try
            {
                if (HIDCtrl.GetGeneralControlParam(AMsg, pStruct, dwDeviceId) == HRes.S_OK)
                {
                    AnStruct = (CTHIDRpALibrary.CTHIDGENERALCONTROL_GetData)Marshal.PtrToStructure(pStruct, typeof(CTHIDRpALibrary.CTHIDGENERALCONTROL_GetData));
                    dwData1 = AnStruct.dwData1;
                    bRet = true;
                }
            }
            catch (System.Exception ex)
            {
                Util.PrintDebug(ex.Message);
            }
            // The free comes after the try/catch, so the unmanaged buffer is released whether the
            // call succeeds, fails or throws.
            System.Runtime.InteropServices.Marshal.FreeHGlobal(pStruct);
            return bRet;
        }
        /// <summary>
        /// Writes dwData1 with apply flag 1 and asks the library to persist it and to skip the
        /// write if the value is unchanged. Returns true only on S_OK.
        /// </summary>
        public bool SetKeyboardMousePerformance(CTHIDRpALibrary.SETGENERALCONTROL_Msg AMsg, uint dwData1)
        {
            bool bRet = false;
            CTHIDRpALibrary.CTHIDGENERALCONTROL_SetData AnStruct = new CTHIDRpALibrary.CTHIDGENERALCONTROL_SetData();

            AnStruct.dwFlagForApplySettings = 1;
            AnStruct.fPersistent = true;
            AnStruct.fSkipIfSameValue = true;
            AnStruct.dwData1 = dwData1;
            System.IntPtr pStruct = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(AnStruct));
            System.Runtime.InteropServices.Marshal.StructureToPtr(AnStruct, pStruct, false);
            uint dwDeviceId = 0;

            try
            {
                if (HIDCtrl.SetGeneralControlParam(AMsg, pStruct, dwDeviceId) == HRes.S_OK)
                {
                    bRet = true;
                }
            }
            catch (System.Exception ex)
            {
                Util.PrintDebug(ex.Message);
            }
            System.Runtime.InteropServices.Marshal.FreeHGlobal(pStruct);
            return bRet;
        }

        /// <summary>
        /// Passes the new active slot to CBLEDActiveSlot listeners as an int. With no listeners,
        /// the event is only logged.
        /// </summary>
        private void HandleDeviceControlStatusLEDActiveSlotModeNotifyCallback(CTHIDRpALibrary.SETDEVICECONTROLPARAM_SetCreativeLedActiveSlot AData)
        {
            Util.PrintDebug("Callback Set LED Active Slot Control: " + AData.dwState.ToString());
            if (CBLEDActiveSlot != null)
            {
                CBLEDActiveSlot(Convert.ToInt32(AData.dwState));
            }


        }

        /// <summary>
        /// Delegates are combined with +=, so each registration adds a listener, and registering
        /// the same method twice makes it run twice for each event.
        /// </summary>
        public void SetCBFnAudioPrompt(PFNCBAudioPromptCtrl ACBFn)
        {
            CBAudioPromptCtrl += ACBFn;
        }
        public void SetCBFnAutoSleepMode(PFNCBAutoSleepMode ACBFn)
        {
            CBAutoSleepMode += ACBFn;
        }


        /// <summary>
        /// The speaker output-target bit mask is passed to listeners without change.
        /// </summary>
        private void HandleDeviceControlStatusOutputTargetStatusNotifyCallback(CTHIDRpALibrary.SETDEVICECONTROLPARAM_SetActiveSpeakersOutputTarget AData)
        {
            Util.PrintDebug("Callback Output Target: " + AData.dwSpeakersOutputTargetBitwiseMask.ToString());
            if (CBOutputTargetCtrl != null)
            {
                CBOutputTargetCtrl(AData.dwSpeakersOutputTargetBitwiseMask);
            }
        }
        public void SetCBFnOutputTargetStatus(PFNCBOutputTargetCtrl ACBFn)
        {

            CBOutputTargetCtrl += ACBFn;
        }

        public void SetCBFnLEDONOFMode(PFNLEDONOFMode led)
        {

            CBLEDonoff += led;
        }
        /// <summary>
        /// -= removes the last matching registration. Removing a delegate that was never added
        /// leaves the list unchanged.
        /// </summary>
        public void SetCBFnLEDONOFMode_UnRegister(PFNLEDONOFMode led)
        {

            CBLEDonoff -= led;
        }

        public void SetCBFnLEDActiveSlotMode(PFNLEDActiveSlotMode ledASlot)
        {
            CBLEDActiveSlot += ledASlot;
        }
        public void SetCBFnLEDActiveSlotMode_UnRegister(PFNLEDActiveSlotMode ledASlot)
        {
            CBLEDActiveSlot -= ledASlot;
        }
        /// <summary>
        /// Converts the reported pattern to int before passing it to listeners, so they receive its
        /// numeric value and not the library enum.
        /// </summary>
        private void HandleDeviceControlStatusLEDActivePatternModeNotifyCallback(CTHIDRpALibrary.SETDEVICECONTROLPARAM_SetCreativeLedPattern AData)
        {
            Util.PrintDebug("Callback Set LED Active Pattern Control: " + AData.patternLed_.ToString());
            if (CBLEDActivePattern != null)
            {
                CBLEDActivePattern(Convert.ToInt32(AData.patternLed_));
            }
        }
        public void SetCBFnLEDActivePatternMode(PFNLEDActivePatternMode ledAPattern)
        {
            CBLEDActivePattern += ledAPattern;
        }
        public void SetCBFnLEDActivePatternMode_Unregister(PFNLEDActivePatternMode ledAPattern)
        {
            CBLEDActivePattern -= ledAPattern;
        }

        /// <summary>
        /// The log line joins pattern and period with no separator. Listeners get both as ints,
        /// with the period in milliseconds.
        /// </summary>
        private void HandleDeviceControlStatusLEDActivePatternTimingModeNotifyCallback(CTHIDRpALibrary.CTHIDDEVICECONTROL_CreativeLedPatternTiming AData)
        {
            Util.PrintDebug("Callback Set LED Active Pattern Timing Control: " + AData.patternLed_.ToString() + AData.dwPeriodicTimeInMilliseconds.ToString());
            if (CBLEDActivePatternTiming != null)
            {
                CBLEDActivePatternTiming(Convert.ToInt32(AData.patternLed_), Convert.ToInt32(AData.dwPeriodicTimeInMilliseconds));
            }
        }
        public void SetCBFnLEDActivePatternTimingMode(PFNLEDActivePatternModeTiming ledAPattern)
        {
            CBLEDActivePatternTiming += ledAPattern;
        }
        public void SetCBFnLEDActivePatternTimingMode_Unregister(PFNLEDActivePatternModeTiming ledAPattern)
        {
            CBLEDActivePatternTiming -= ledAPattern;
        }

        /// <summary>
        /// Flag and direction are passed to listeners as raw uint values, together with the pattern
        /// as an int.
        /// </summary>
        private void HandleDeviceControlStatusLEDActivePatternDirectionModeNotifyCallback(CTHIDRpALibrary.CTHIDDEVICECONTROL_CreativeLedPatternDirection AData)
        {
            Util.PrintDebug("Callback Set LED Active Pattern Timing Control: " + AData.patternLed_.ToString() + AData.flagLedPatternDirection.ToString() + AData.directionLed.ToString());
            if (CBLEDActivePatternDirection != null)
            {
                CBLEDActivePatternDirection(Convert.ToInt32(AData.patternLed_), (uint)AData.flagLedPatternDirection, (uint)AData.directionLed);
            }
        }
        public void SetCBFnLEDActiveWavePatternDirectionMode(PFNLEDActiveWavePatternModeDirection ledAPattern)
        {
            CBLEDActivePatternDirection += ledAPattern;
        }
        public void SetCBFnLEDActiveWavePatternDirectionMode_Unregister(PFNLEDActiveWavePatternModeDirection ledAPattern)
        {
            CBLEDActivePatternDirection -= ledAPattern;
        }

        /// <summary>
        /// Only the slot index reaches listeners. They must read the profile name themselves if
        /// they need it.
        /// </summary>
        private void HandleDeviceControlStatusLedSlotProfileNameNotifyCallback(CTHIDRpALibrary.CTHIDDEVICECONTROL_CreativeLedSlotProfileName AData)
        {
            Util.PrintDebug("Callback Set Led Slot Profile Name ");
            if (CBLEDSlotProfileName != null)
            {
                CBLEDSlotProfileName(AData.dwIndex);
            }
        }

        public void SetCBFnLEDSlotProfileName(PFNLEDSlotProfileName AFunction)
        {
            CBLEDSlotProfileName += AFunction;
        }
        public void SetCBFnLEDSlotProfileName_Unregister(PFNLEDSlotProfileName AFunction)
        {
            CBLEDSlotProfileName -= AFunction;
        }
        public void SetCBFnKeyboardPerKeyInfo(PFNKEYBOARD_PERKEYINFO AFunction)
        {
            CBKeyboardPerKeyInfo += AFunction;
        }
        public void SetCBFnKeyboardPerKeyInfo_Unregister(PFNKEYBOARD_PERKEYINFO AFunction)
        {
            CBKeyboardPerKeyInfo -= AFunction;
        }
        /// <summary>
        /// Macro Key
        /// </summary>
        public void GetMacroKeyAssignment(
            uint uintAKey,

            ref CTKEYANDBUTTON_FunctionId idFunction,
            ref uint dwParam1,
            ref uint dwParam2,
            ref uint dwParam3,
            ref uint dwParam4)
        {
            // hr stays 0 and fills the device-ID position that the other calls here also set to 0.
            uint hr = 0;
            GETGENERALCONTROLPARAM_GetMacroKeyAssignment stMacro = new GETGENERALCONTROLPARAM_GetMacroKeyAssignment();

            // A cached assignment is accepted so that reading many macro keys need not query the
            // device each time.
            stMacro.fGetFromCacheIfAvailableInsteadOfFromDevice = true;
            stMacro.dwMacroIndex = uintAKey;


            IntPtr pMacro = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(stMacro));
            System.Runtime.InteropServices.Marshal.StructureToPtr(stMacro, pMacro, false);

            try
            {
                // The ref outputs are written only on S_OK. Otherwise, and on a caught exception,
                // they keep the values the caller passed in.
                if (HIDCtrl.GetGeneralControlParam(GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetMacroKeyAssignment, pMacro, hr) == HRes.S_OK)
                {
                    stMacro = (GETGENERALCONTROLPARAM_GetMacroKeyAssignment)Marshal.PtrToStructure(pMacro, typeof(GETGENERALCONTROLPARAM_GetMacroKeyAssignment));
                    idFunction = stMacro.idFunction;
                    dwParam1 = stMacro.dwParam1;
                    dwParam2 = stMacro.dwParam2;
                    dwParam3 = stMacro.dwParam3;
                    dwParam4 = stMacro.dwParam4;
                }
            }
            catch (System.Exception err)
            {
                Util.PrintDebug(err.Message);
            }
            System.Runtime.InteropServices.Marshal.FreeHGlobal(pMacro);
        }

        /// <summary>
        /// Macro Key
        /// </summary>
        public void SetMacroKeyAssignment(
            uint uintAKey,
            CTKEYANDBUTTON_FunctionId idFunction,
            uint dwParam1,
            uint dwParam2,
            uint dwParam3,
            uint dwParam4)
        {

            uint hr = 0;
            SETGENERALCONTROLPARAM_SetMacroKeyAssignment stMacro = new SETGENERALCONTROLPARAM_SetMacroKeyAssignment();

            // fApplySettings true asks the library to apply the new assignment along with storing
            // it.
            stMacro.fApplySettings = true;
            stMacro.dwMacroIndex = uintAKey;
            stMacro.idFunction = idFunction;
            stMacro.dwParam1 = dwParam1;
            stMacro.dwParam2 = dwParam2;
            stMacro.dwParam3 = dwParam3;
            stMacro.dwParam4 = dwParam4;


            IntPtr pMacro = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(stMacro));
            System.Runtime.InteropServices.Marshal.StructureToPtr(stMacro, pMacro, false);
            try
            {
                HIDCtrl.SetGeneralControlParam(SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetMacroKeyAssignment, pMacro, hr);
            }
            catch (System.Exception err)
            {
                Util.PrintDebug(err.Message);
            }
            System.Runtime.InteropServices.Marshal.FreeHGlobal(pMacro);
        }
        /// <summary>
        /// Macro key buffer
        /// </summary>
        public byte[] GetMacroBuffer(uint macroKeyIndex)
        {

            // Reads the macro map for one index and returns a copy of its data array. The struct
            // is read back from unmanaged memory whatever the library returned, and there is no
            // try/catch, so exceptions reach the caller.
            CTHIDRpALibrary.CTHIDGENERALCONTROL_MacroKeyMap stMacro = new CTHIDRpALibrary.CTHIDGENERALCONTROL_MacroKeyMap();
            stMacro.dwMacroIndex = macroKeyIndex;

            IntPtr pMacroKey = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(stMacro));
            System.Runtime.InteropServices.Marshal.StructureToPtr(stMacro, pMacroKey, false);
            HIDCtrl.GetGeneralControlParam(CTHIDRpALibrary.GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetMacroKeyMap, pMacroKey, 0);
            stMacro = (CTHIDRpALibrary.CTHIDGENERALCONTROL_MacroKeyMap)System.Runtime.InteropServices.Marshal.PtrToStructure(pMacroKey, typeof(CTHIDRpALibrary.CTHIDGENERALCONTROL_MacroKeyMap));
            System.Runtime.InteropServices.Marshal.FreeHGlobal(pMacroKey);
            // The raw-data struct only holds the copied array before it is returned.
            CTMacroMgr.CTMACROMGRMACRORAWDATA stReport = new CTMacroMgr.CTMACROMGRMACRORAWDATA();
            stReport.buffer = stMacro.bDataArray.ToArray();
            return stReport.buffer;
        }
        /// <summary>
        /// Macro key buffer
        /// </summary>
        public void SetMacroBuffer(uint macroKeyIndex, byte[] macroBuffer)
        {
            CTHIDRpALibrary.CTHIDGENERALCONTROL_MacroKeyMap stMacroKey = new CTHIDRpALibrary.CTHIDGENERALCONTROL_MacroKeyMap();

            stMacroKey.dwMacroIndex = macroKeyIndex;
            // ToArray gives the struct its own copy, so later changes to the caller's array do not
            // affect what is marshalled.
            stMacroKey.bDataArray = macroBuffer.ToArray(); ;


            IntPtr pMacroKey = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(stMacroKey));
            System.Runtime.InteropServices.Marshal.StructureToPtr(stMacroKey, pMacroKey, false);
            HIDCtrl.SetGeneralControlParam(CTHIDRpALibrary.SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetMacroKeyMap, pMacroKey, 0);
            
            // The struct is read back after the write, but the result is not used or returned.
            stMacroKey = (CTHIDRpALibrary.CTHIDGENERALCONTROL_MacroKeyMap)System.Runtime.InteropServices.Marshal.PtrToStructure(pMacroKey, typeof(CTHIDRpALibrary.CTHIDGENERALCONTROL_MacroKeyMap));
            System.Runtime.InteropServices.Marshal.FreeHGlobal(pMacroKey);
        }
        /// <summary>
        /// Returns true only when dwData1 is exactly 1. Any other value, including the
        /// zero-initialised struct when nothing is written back, gives false.
        /// </summary>
        public bool GetMacroOnOff()
        {
            CTHIDRpALibrary.CTHIDGENERALCONTROL_Data stMacroEnable = new CTHIDRpALibrary.CTHIDGENERALCONTROL_Data();
            IntPtr pMacroEnable = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(stMacroEnable));
            System.Runtime.InteropServices.Marshal.StructureToPtr(stMacroEnable, pMacroEnable, false);


            uint hr = 0;
            HIDCtrl.GetGeneralControlParam(GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetCustomFunctionStateOfKeyAndButton, pMacroEnable, hr);

            {
                stMacroEnable = (CTHIDRpALibrary.CTHIDGENERALCONTROL_Data)System.Runtime.InteropServices.Marshal.PtrToStructure(pMacroEnable, typeof(CTHIDRpALibrary.CTHIDGENERALCONTROL_Data));
            }
            System.Runtime.InteropServices.Marshal.FreeHGlobal(pMacroEnable);

            return (stMacroEnable.dwData1 == 1);
        }
        public void SetMacroOnOff(bool bOnOff)
        {
            CTHIDRpALibrary.CTHIDGENERALCONTROL_Data ansStruct = new CTHIDRpALibrary.CTHIDGENERALCONTROL_Data();
            // Convert.ToUInt32 maps true to 1 and false to 0, the same values GetMacroOnOff
            // compares against.
            ansStruct.dwData1 = Convert.ToUInt32(bOnOff);
            IntPtr pMacro = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(ansStruct));
            System.Runtime.InteropServices.Marshal.StructureToPtr(ansStruct, pMacro, false);
            uint hr = 0;
            HIDCtrl.SetGeneralControlParam(SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetCustomFunctionStateOfKeyAndButton, pMacro, hr);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(pMacro);
        }
    }
}

/*
 * Reads and writes keyboard LED, slot-profile and audio settings through HIDCtrl. Each method
 * follows one pattern: fill a managed parameter struct, copy it into AllocHGlobal memory, send the
 * pointer with a message ID, copy results back with PtrToStructure when the call returns S_OK,
 * then free the buffer. Exceptions are logged with Util.PrintDebug and reported as false. LED
 * colour reads leave their results in the class's Group* fields and NumLEDGroup, and
 * SetKeyboadPatternAllKey can update activeKBTimingBPM. Buffers holding a V2 colour structure go
 * through InitialiseLedV2ColourStructure before the request and ReleaseLedV2ColourStructure before
 * FreeHGlobal.
 */
using System;
using System.Runtime.InteropServices;
using static CTHIDRpALibrary;
using System.Windows;

namespace Meltazo
{
    public partial class HIDControl
    {
        /// <summary>
        /// Reads one key's LED pattern and the periodic timing for that pattern by sending two
        /// GetLedV2Settings requests. The first request returns colour groups, and the key's
        /// pattern is taken from them. The second request carries that pattern with colour ignored,
        /// and its reply supplies the cycles-per-minute value. APattern and nTimingBPS are written
        /// only on the success path. The method returns true only when the last request's hResult
        /// is S_OK.
        /// </summary>
        public bool GetIndividualLEDPatternTimingForKeyboard(CTHIDRpALibrary.CTKEYBOARD_LEDIndex nButtonID, ref CTHIDRpALibrary.CTLED_Pattern APattern, ref uint nTimingBPS)
        {
            // Fixed at 1, so the loop below runs exactly once, for the single key in nButtonID.
            int Button_Count = 1;
            uint hResult = HRes.E_FAIL;
            uint ReservedParam = 0;

            CTHIDRpALibrary.GETGENERALCONTROLPARAM_GetLedV2Settings lPattern = new CTHIDRpALibrary.GETGENERALCONTROLPARAM_GetLedV2Settings();
            InitGetSetLedV2Settings(ref lPattern);

            lPattern.fGlobal = false;
            // The master on/off state is included in the request only when the keyboard supports
            // switching it. Otherwise the device is told to ignore it.
            lPattern.fIgnoreMasterLedState = bKeyboardOnOffAvailable ? false : true;
            // Colour is un-ignored, so the groups come back and the key's pattern can be read
            // from them.
            lPattern.fIgnoreColour = false;

            // The buffer is sized from the managed struct. The same buffer is passed to every
            // colour-structure call at patternData + 76, so that offset must stay identical across
            // the Initialise, Retrieve and Release calls.
            IntPtr patternData = Marshal.AllocHGlobal(Marshal.SizeOf(lPattern));
            Marshal.StructureToPtr(lPattern, patternData, false);

            // This result is overwritten by the request below. Only the request's hResult decides
            // which branch runs.
            hResult = HIDCtrl.InitialiseLedV2ColourStructure(patternData + 76, ReservedParam);

            try
            {
                hResult = HIDCtrl.GetGeneralControlParam(CTHIDRpALibrary.GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetLedV2Settings,
                                                        patternData, ReservedParam);
            }
            catch (Exception ex)
            {
                // If the request throws, the colour structure is released and the buffer freed
                // before returning. Returning without those two calls would leave the unmanaged
                // memory allocated.
                Util.PrintDebug(ex.Message);
                HIDCtrl.ReleaseLedV2ColourStructure(patternData + 76, ReservedParam);
                Marshal.FreeHGlobal(patternData);
                return false;
            }

            if (hResult == HRes.S_OK)
            {
                uint GroupCount = 0;
                // This call sets GroupCount, but the loop below is bounded by Button_Count and
                // does not use it.
                hResult = HIDCtrl.RetrieveNumLedV2GroupsFromColourStructure(patternData + 76, ref GroupCount, ReservedParam);

                for (int Group = 0; Group < Button_Count; ++Group)
                {
                    // The key's LED index is passed directly as the group index. The pattern read
                    // for that group becomes the key's pattern.
                    uint tb = (uint)nButtonID;
                    CTLED_Pattern tp = CTLED_Pattern.CTLED_Pattern_Unknown;
                    hResult = HIDCtrl.RetrieveLedV2PatternOfGroupFromColourStructure(patternData + 76, tb, ref tp, ReservedParam);
                    APattern = tp;

                    // The reply is copied back from unmanaged memory first. The second request
                    // then starts from the values the device just returned rather than from the
                    // original request struct.
                    lPattern = (CTHIDRpALibrary.GETGENERALCONTROLPARAM_GetLedV2Settings)
                        Marshal.PtrToStructure(patternData, typeof(CTHIDRpALibrary.GETGENERALCONTROLPARAM_GetLedV2Settings));
                    // These flags ask only for the pattern and its periodic time. Profile ID,
                    // direction, direction flag and colour are ignored, and patternLed names the
                    // pattern whose timing is wanted.
                    lPattern.fIgnoreProfileID = true;
                    lPattern.fGlobal = false;
                    lPattern.fIgnorePattern = false;
                    lPattern.fIgnorePeriodicTime = false;
                    lPattern.fIgnorePatternDirection = true;
                    lPattern.fIgnorePatternDirectionFlag = true;
                    lPattern.fIgnoreColour = true;
                    lPattern.patternLed = APattern;
                    // The first buffer is released and freed before a new one is allocated.
                    // Because patternData is reassigned, the release and free after the loop act
                    // on this second buffer.
                    HIDCtrl.ReleaseLedV2ColourStructure(patternData + 76, ReservedParam);
                    Marshal.FreeHGlobal(patternData);
                    patternData = Marshal.AllocHGlobal(Marshal.SizeOf(lPattern));
                    Marshal.StructureToPtr(lPattern, patternData, false);

                    hResult = HIDCtrl.InitialiseLedV2ColourStructure(patternData + 76, ReservedParam);
                    // Its hResult is the last value assigned inside the loop, so it is what the
                    // final S_OK check tests.
                    hResult = HIDCtrl.GetGeneralControlParam(CTHIDRpALibrary.GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetLedV2Settings, patternData, ReservedParam);
                    lPattern = (CTHIDRpALibrary.GETGENERALCONTROLPARAM_GetLedV2Settings)
                        Marshal.PtrToStructure(patternData, typeof(CTHIDRpALibrary.GETGENERALCONTROLPARAM_GetLedV2Settings));

                    // nTimingBPS receives the cycles-per-minute field from the second reply,
                    // copied without conversion.
                    nTimingBPS = lPattern.dwPeriodicTimeInCyclesPerMinute;
                }
                // This is the single cleanup for the buffer allocated inside the loop.
                HIDCtrl.ReleaseLedV2ColourStructure(patternData + 76, ReservedParam);
                Marshal.FreeHGlobal(patternData);
            }
            else
            {
                // On a failed first request, the buffer is still released and freed here. hResult
                // stays non-S_OK, so the method returns false and APattern and nTimingBPS are
                // untouched.
                Util.PrintDebug("GETGENERALCONTROL_Msg_GetLedV2Settings FAILED.");
                HIDCtrl.ReleaseLedV2ColourStructure(patternData + 76, ReservedParam);
                Marshal.FreeHGlobal(patternData);
            }

            if (hResult == HRes.S_OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the colour of each LED group for the currently active pattern into the
        /// GroupAlpha/Red/Green/Blue fields, suffixed 1 to 7 for groups 1 to 7. It uses paramIndex
        /// 0 and slotIndex UInt32.MaxValue, unlike the per-slot variant. It returns true only if
        /// the last call made, normally the colour read of the highest group, returned S_OK.
        /// </summary>
        public Boolean GetLEDColor()
        {
            uint hResult = HRes.E_FAIL;
            uint ReservedParam = 0;

            CTHIDRpALibrary.GETDEVICECONTROLPARAM_GetCreativeLedColour SetLedColorParam = new CTHIDRpALibrary.GETDEVICECONTROLPARAM_GetCreativeLedColour();

            uint paramIndex = 0;
            uint slotIndex = UInt32.MaxValue;

            IntPtr SetLedSlotParamPtr = Marshal.AllocHGlobal(Marshal.SizeOf(SetLedColorParam));
            Marshal.StructureToPtr(SetLedColorParam, SetLedSlotParamPtr, false);

            // The active pattern comes from GetCurrentActiveLEDPattern and is passed to
            // InitialiseLedColourStructure, so the colour layout follows that pattern.
            CTLED_Pattern ActivePattern = (CTLED_Pattern)(uint)GetCurrentActiveLEDPattern();

            // A pattern value of 0 ends the read before any device call. The buffer is freed here
            // because the common free near the end is not reached on this path.
            if ((uint)ActivePattern == 0)
            {
                Marshal.FreeHGlobal(SetLedSlotParamPtr);
                return false;
            }

            hResult = HIDCtrl.InitialiseLedColourStructure(SetLedSlotParamPtr, paramIndex, slotIndex, ActivePattern, ReservedParam);

            if (hResult == HRes.S_OK)
            {
                try
                {
                    hResult = HIDCtrl.GetDeviceControlParam(CTHIDRpALibrary.GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetCreativeLedColour,
                    SetLedSlotParamPtr, ReservedParam);
                }
                catch (Exception ex)
                {
                    Util.PrintDebug(ex.Message);
                    Marshal.FreeHGlobal(SetLedSlotParamPtr);
                    return false;
                }

                if (hResult == HRes.S_OK)
                {
                    uint GroupCount = 0;

                    // If counting fails, GroupCount becomes 0 and the loop is skipped. hResult
                    // keeps the failed count result, so the method returns false.
                    hResult = HIDCtrl.RetrieveNumLedGroupsFromColourStructure(SetLedSlotParamPtr, ref GroupCount, ReservedParam);
                    if (hResult != HRes.S_OK)
                    {
                        GroupCount = 0;
                    }

                    // NumLEDGroup is updated only for the static pattern. Other patterns leave the
                    // value from an earlier call.
                    if (ActivePattern == CTLED_Pattern.CTLED_Pattern_Static)
                        NumLEDGroup = GroupCount;

                    // Example: GroupCount 3 fills the unsuffixed fields for group 0 and the "1"
                    // and "2" fields for groups 1 and 2. The result of group 2's read becomes
                    // hResult.
                    for (uint Group = 0; Group < GroupCount; ++Group)
                    {
                        CTHIDRpALibrary.CTColour color = new CTHIDRpALibrary.CTColour();
                        // A fresh CTColour buffer is allocated per group and freed at the end of
                        // that group's iteration.
                        IntPtr ctc = Marshal.AllocHGlobal(Marshal.SizeOf(color));
                        Marshal.StructureToPtr(color, ctc, false);
                        // Only LED 0 of each group is read, because Leds is fixed at 1.
                        uint Leds = 1;
                        for (uint Light = 0; Light < Leds; Light++)
                        {
                            hResult = HIDCtrl.RetrieveLedColourFromColourStructure(SetLedSlotParamPtr, Group, Light, ctc, ReservedParam);
                            color = (CTHIDRpALibrary.CTColour)Marshal
                                .PtrToStructure(ctc, typeof(CTHIDRpALibrary.CTColour));

                            // Group indexes map to field sets 0 to 7. A group index beyond 7
                            // matches no case, so its colour is read and then not stored.
                            switch (Group)
                            {
                                case 0:
                                    GroupAlpha = color.bAlpha;
                                    GroupRed = color.bRed;
                                    GroupGreen = color.bGreen;
                                    GroupBlue = color.bBlue;
                                    break;
                                case 1:
                                    GroupAlpha1 = color.bAlpha;
                                    GroupRed1 = color.bRed;
                                    GroupGreen1 = color.bGreen;
                                    GroupBlue1 = color.bBlue;
                                    break;
                                case 2:
                                    GroupAlpha2 = color.bAlpha;
                                    GroupRed2 = color.bRed;
                                    GroupGreen2 = color.bGreen;
                                    GroupBlue2 = color.bBlue;
                                    break;
                                case 3:
                                    GroupAlpha3 = color.bAlpha;
                                    GroupRed3 = color.bRed;
                                    GroupGreen3 = color.bGreen;
                                    GroupBlue3 = color.bBlue;
                                    break;
                                case 4:
                                    GroupAlpha4 = color.bAlpha;
                                    GroupRed4 = color.bRed;
                                    GroupGreen4 = color.bGreen;
                                    GroupBlue4 = color.bBlue;
                                    break;
                                case 5:
                                    GroupAlpha5 = color.bAlpha;
                                    GroupRed5 = color.bRed;
                                    GroupGreen5 = color.bGreen;
                                    GroupBlue5 = color.bBlue;
                                    break;
                                case 6:
                                    GroupAlpha6 = color.bAlpha;
                                    GroupRed6 = color.bRed;
                                    GroupGreen6 = color.bGreen;
                                    GroupBlue6 = color.bBlue;
                                    break;
                                case 7:
                                    GroupAlpha7 = color.bAlpha;
                                    GroupRed7 = color.bRed;
                                    GroupGreen7 = color.bGreen;
                                    GroupBlue7 = color.bBlue;
                                    break;
                            }
                        }
                        Marshal.FreeHGlobal(ctc);
                    }

                }
            }
            else
            {
                // Reached when initialising the colour structure fails. hResult is forced to
                // E_FAIL so the method returns false after the shared free below.
                hResult = HRes.E_FAIL;
            }
            Marshal.FreeHGlobal(SetLedSlotParamPtr);

            if (hResult == HRes.S_OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads LED colours for the slot that GetCurrentLEDActiveSlot reports as active, by
        /// passing its index to GetLEDColorForPersonalBySlotIndes.
        /// </summary>
        public Boolean GetLEDColorForPersonal()
        {
            uint activeID = (uint)GetCurrentLEDActiveSlot();
            return GetLEDColorForPersonalBySlotIndes(activeID);
        }

        /// <summary>
        /// Same flow as GetLEDColor, but it asks with paramIndex 1 for the given slot index. It
        /// also has no early exit when the active pattern is 0. Colours land in the same Group*
        /// fields, and NumLEDGroup is updated for the static pattern. The return is true only if
        /// the last call made returned S_OK.
        /// </summary>
        public Boolean GetLEDColorForPersonalBySlotIndes(uint slotid)
        {
            uint hResult = HRes.E_FAIL;
            uint ReservedParam = 0;

            CTHIDRpALibrary.GETDEVICECONTROLPARAM_GetCreativeLedColour SetLedColorParam = new CTHIDRpALibrary.GETDEVICECONTROLPARAM_GetCreativeLedColour();

            uint paramIndex = 1;
            uint slotIndex = slotid;

            IntPtr SetLedSlotParamPtr = Marshal.AllocHGlobal(Marshal.SizeOf(SetLedColorParam));
            Marshal.StructureToPtr(SetLedColorParam, SetLedSlotParamPtr, false);

            // The current active pattern is used even though a specific slot is requested, so the
            // slot's colours are read in the active pattern's layout.
            CTLED_Pattern ActivePattern = (CTLED_Pattern)(uint)GetCurrentActiveLEDPattern();

            hResult = HIDCtrl.InitialiseLedColourStructure(SetLedSlotParamPtr, paramIndex, slotIndex, ActivePattern, ReservedParam);

            if (hResult == HRes.S_OK)
            {
                try
                {
                    hResult = HIDCtrl.GetDeviceControlParam(CTHIDRpALibrary.GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetCreativeLedColour,
                    SetLedSlotParamPtr, ReservedParam);
                }
                catch (Exception ex)
                {
                    Util.PrintDebug(ex.Message);
                    Marshal.FreeHGlobal(SetLedSlotParamPtr);
                    return false;
                }

                if (hResult == HRes.S_OK)
                {
                    uint GroupCount = 0;

                    // A failed count sets GroupCount to 0 and leaves hResult non-S_OK, so no
                    // fields change and the method returns false.
                    hResult = HIDCtrl.RetrieveNumLedGroupsFromColourStructure(SetLedSlotParamPtr, ref GroupCount, ReservedParam);
                    if (hResult != HRes.S_OK)
                    {
                        GroupCount = 0;
                    }

                    if (ActivePattern == CTLED_Pattern.CTLED_Pattern_Static)
                        NumLEDGroup = GroupCount;

                    for (uint Group = 0; Group < GroupCount; ++Group)
                    {
                        CTHIDRpALibrary.CTColour color = new CTHIDRpALibrary.CTColour();
                        IntPtr ctc = Marshal.AllocHGlobal(Marshal.SizeOf(color));
                        Marshal.StructureToPtr(color, ctc, false);
                        uint Leds = 1;
                        for (uint Light = 0; Light < Leds; Light++)
                        {
                            hResult = HIDCtrl.RetrieveLedColourFromColourStructure(SetLedSlotParamPtr, Group, Light, ctc, ReservedParam);
                            color = (CTHIDRpALibrary.CTColour)Marshal
                                .PtrToStructure(ctc, typeof(CTHIDRpALibrary.CTColour));

                            // Only group indexes 0 to 6 have cases here. A group at index 7 or
                            // higher is read but stored nowhere.
                            switch (Group)
                            {
                                case 0:
                                    GroupAlpha = color.bAlpha;
                                    GroupRed = color.bRed;
                                    GroupGreen = color.bGreen;
                                    GroupBlue = color.bBlue;
                                    break;
                                case 1:
                                    GroupAlpha1 = color.bAlpha;
                                    GroupRed1 = color.bRed;
                                    GroupGreen1 = color.bGreen;
                                    GroupBlue1 = color.bBlue;
                                    break;
                                case 2:
                                    GroupAlpha2 = color.bAlpha;
                                    GroupRed2 = color.bRed;
                                    GroupGreen2 = color.bGreen;
                                    GroupBlue2 = color.bBlue;
                                    break;
                                case 3:
                                    GroupAlpha3 = color.bAlpha;
                                    GroupRed3 = color.bRed;
                                    GroupGreen3 = color.bGreen;
                                    GroupBlue3 = color.bBlue;
                                    break;
                                case 4:
                                    GroupAlpha4 = color.bAlpha;
                                    GroupRed4 = color.bRed;
                                    GroupGreen4 = color.bGreen;
                                    GroupBlue4 = color.bBlue;
                                    break;
                                case 5:
                                    GroupAlpha5 = color.bAlpha;
                                    GroupRed5 = color.bRed;
                                    GroupGreen5 = color.bGreen;
                                    GroupBlue5 = color.bBlue;
                                    break;
                                case 6:
                                    GroupAlpha6 = color.bAlpha;
                                    GroupRed6 = color.bRed;
                                    GroupGreen6 = color.bGreen;
                                    GroupBlue6 = color.bBlue;
                                    break;
                            }
                        }
                        Marshal.FreeHGlobal(ctc);
                    }

                }
            }
            else
            {
                hResult = HRes.E_FAIL;
            }
            // This single free covers every path except the exception branch, which frees and
            // returns on its own.
            Marshal.FreeHGlobal(SetLedSlotParamPtr);

            if (hResult == HRes.S_OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Asks the device to copy the LED slot profile at index Source onto index distination. It
        /// returns true only when SetDeviceControlParam returns S_OK. The finally block frees the
        /// buffer on every path, including both returns and the exception case.
        /// </summary>
        public Boolean CopyLEDProfile(uint Source, uint distination)
        {
            CTHIDDEVICECONTROL_CreativeLedSlotProfileCopy profile = new CTHIDDEVICECONTROL_CreativeLedSlotProfileCopy();
            profile.dwIndexDestination = distination;
            profile.dwIndexSource = Source;

            IntPtr profilePtr = Marshal.AllocHGlobal(Marshal.SizeOf(profile));
            Marshal.StructureToPtr(profile, profilePtr, false);
            uint dwReserved = 0;

            try
            {
                uint hResult = HIDCtrl.SetDeviceControlParam(SETDEVICECONTROL_Msg.SETDEVICECONTROL_Msg_CopyCreativeLedSlotProfile, profilePtr, dwReserved);
                if (hResult != HRes.S_OK)
                {
                    return false;
                }
                else { return true; }
            }
            catch (Exception ex)
            {
                Util.PrintDebug(ex.Message);
                return false;
            }
            finally
            {
                Marshal.FreeHGlobal(profilePtr);
            }

        }

        /// <summary>
        /// Asks the device to exchange the LED slot profiles at indexes SourceA and SourceB. It
        /// returns true only if the request returns S_OK without throwing. The finally block frees
        /// the buffer before either return.
        /// </summary>
        public Boolean SwapLEDProfile(uint SourceA, uint SourceB)
        {
            CTHIDDEVICECONTROL_CreativeLedSlotProfileSwap profile = new CTHIDDEVICECONTROL_CreativeLedSlotProfileSwap();
            profile.dwIndexA = SourceA;
            profile.dwIndexB = SourceB;

            IntPtr profilePtr = Marshal.AllocHGlobal(Marshal.SizeOf(profile));
            Marshal.StructureToPtr(profile, profilePtr, false);
            uint dwReserved = 0;

            try
            {
                uint hResult = HIDCtrl.SetDeviceControlParam(CTHIDRpALibrary.SETDEVICECONTROL_Msg.SETDEVICECONTROL_Msg_SwapCreativeLedSlotProfile, profilePtr, dwReserved);
                if (hResult != HRes.S_OK)
                {
                    return false;
                }

            }
            catch (Exception ex)
            {
                Util.PrintDebug(ex.Message);
                return false;
            }
            finally
            {
                Marshal.FreeHGlobal(profilePtr);
            }

            return true;
        }

        /// <summary>
        /// Reads the maximum LED slot profile name length the device supports into AMaxLen. The
        /// uint is cast to int. AMaxLen is left unchanged when the request fails or throws, and the
        /// method then returns false.
        /// </summary>
        public Boolean GetCreativeLedSlotProfileNameMaxLength(ref int AMaxLen)
        {
            Boolean bResult = false;

            CTHIDRpALibrary.CTHIDDEVICECONTROL_CreativeLedSlotProfileNameSupportedInfo nameInfo = new CTHIDRpALibrary.CTHIDDEVICECONTROL_CreativeLedSlotProfileNameSupportedInfo();
            IntPtr namePtr = Marshal.AllocHGlobal(Marshal.SizeOf(nameInfo));
            Marshal.StructureToPtr(nameInfo, namePtr, false);
            uint dwReserved = 0;

            try
            {
                uint res = HIDCtrl.GetDeviceControlParam(CTHIDRpALibrary.GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetCreativeLedSlotProfileNameSupportedInfo, namePtr, dwReserved);
                if (res == HRes.S_OK)
                {
                    nameInfo = (CTHIDRpALibrary.CTHIDDEVICECONTROL_CreativeLedSlotProfileNameSupportedInfo)Marshal.PtrToStructure(namePtr,
                        typeof(CTHIDRpALibrary.CTHIDDEVICECONTROL_CreativeLedSlotProfileNameSupportedInfo));
                    AMaxLen = (int)nameInfo.dwMaxLen;
                    bResult = true;
                }

            }
            catch (Exception ex)
            {
                Util.PrintDebug(ex.Message);
            }

            Marshal.FreeHGlobal(namePtr);

            return bResult;
        }

        /// <summary>
        /// Reads the name of LED slot profile dwIdx into ASlotProfileName. The string is left
        /// unchanged unless the request returns S_OK.
        /// </summary>
        public Boolean GetCreativeLedSlotProfileName(uint dwIdx, ref String ASlotProfileName)
        {
            Boolean bResult = false;

            CTHIDRpALibrary.CTHIDDEVICECONTROL_CreativeLedSlotProfileName slotName = new CTHIDRpALibrary.CTHIDDEVICECONTROL_CreativeLedSlotProfileName();
            slotName.dwIndex = dwIdx;

            IntPtr namePtr = Marshal.AllocHGlobal(Marshal.SizeOf(slotName));
            Marshal.StructureToPtr(slotName, namePtr, false);
            uint dwReserved = 0;

            try
            {
                uint res = HIDCtrl.GetDeviceControlParam(CTHIDRpALibrary.GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetCreativeLedSlotProfileName, namePtr, dwReserved);
                if (res == HRes.S_OK)
                {
                    slotName = (CTHIDRpALibrary.CTHIDDEVICECONTROL_CreativeLedSlotProfileName)Marshal.PtrToStructure(namePtr,
                        typeof(CTHIDRpALibrary.CTHIDDEVICECONTROL_CreativeLedSlotProfileName));

                    // szName is a char array, and the whole buffer, padding included, is first
                    // turned into a string.
                    ASlotProfileName = new string(slotName.szName);

                    // The name buffer is fixed-size and NUL-padded, so the text is cut at the
                    // first NUL. An unnamed slot, NUL from the start, reads as "".
                    int Pos = ASlotProfileName.IndexOf('\0');
                    if (Pos >= 0)
                    {
                        ASlotProfileName = ASlotProfileName.Substring(0, Pos);
                    }
                    Util.PrintDebug("Get Creative Led Slot Profile Name: " + ASlotProfileName);

                    bResult = true;
                }

            }
            catch (Exception ex)
            {
                Util.PrintDebug(ex.Message);
            }

            Marshal.FreeHGlobal(namePtr);

            return bResult;
        }

        /// <summary>
        /// Writes ASlotProfileName as the name of LED slot profile dwIdx. The name is copied into a
        /// 257-char buffer followed by a NUL. For "Game", chars 0 to 3 hold the text and index 4
        /// holds '\0'. The rest of the new array is already '\0'. It returns true only when the
        /// request returns S_OK.
        /// </summary>
        public Boolean SetCreativeLedSlotProfileName(uint dwIdx, String ASlotProfileName)
        {
            Boolean bResult = false;
            CTHIDRpALibrary.CTHIDDEVICECONTROL_CreativeLedSlotProfileName slotName = new CTHIDRpALibrary.CTHIDDEVICECONTROL_CreativeLedSlotProfileName();
            slotName.dwIndex = dwIdx;
            slotName.szName = new char[257];
            Array.Copy(ASlotProfileName.ToCharArray(), slotName.szName, ASlotProfileName.ToCharArray().Length);
            // The terminator goes right after the copied characters. This works for an empty name
            // too, where it lands at index 0.
            slotName.szName[ASlotProfileName.ToCharArray().Length] = '\0';

            IntPtr namePtr = Marshal.AllocHGlobal(Marshal.SizeOf(slotName));
            Marshal.StructureToPtr(slotName, namePtr, false);
            uint dwReserved = 0;

            try
            {
                uint res = HIDCtrl.SetDeviceControlParam(CTHIDRpALibrary.SETDEVICECONTROL_Msg.SETDEVICECONTROL_Msg_SetCreativeLedSlotProfileName, namePtr, dwReserved);
                if (res == HRes.S_OK)
                {
                    // The log rebuilds the name from the buffer using the input's length, so it
                    // shows exactly the characters that were copied.
                    Util.PrintDebug("Set Creative Led Slot Profile Name: " + new string(slotName.szName, 0, ASlotProfileName.Length));
                    bResult = true;
                }
            }
            catch (Exception ex)
            {
                Util.PrintDebug(ex.Message);
            }

            System.Runtime.InteropServices.Marshal.FreeHGlobal(namePtr);
            return bResult;
        }

        /// <summary>
        /// Sets the name of audio profile dwIdx, with the profile type set to PROFILETYPEID_Device.
        /// It returns true only when SetProfileName returns S_OK.
        /// </summary>
        public Boolean SetCreativeAudioSlotProfileName(uint dwIdx, String AAudioProfileName)
        {
            Boolean bResult = false;
            CTHIDDEVICECONTROL_ProfileName profileName = new CTHIDDEVICECONTROL_ProfileName();
            profileName.paramProfileTypeID = CTHIDRpALibrary.PROFILETYPEID.PROFILETYPEID_Device;
            // The index field is a byte. In the default unchecked context, dwIdx above 255 keeps
            // only its low 8 bits, so 257 becomes 1.
            profileName.dwIndex = (byte)dwIdx;
            profileName.szName = AAudioProfileName;

            IntPtr namePtr = Marshal.AllocHGlobal(Marshal.SizeOf(profileName));
            Marshal.StructureToPtr(profileName, namePtr, false);
            uint dwReserved = 0;

            try
            {
                uint res = HIDCtrl.SetDeviceControlParam(CTHIDRpALibrary.SETDEVICECONTROL_Msg.SETDEVICECONTROL_Msg_SetProfileName, namePtr, dwReserved);
                if (res == HRes.S_OK)
                {
                    Util.PrintDebug("Set Creative Audio Slot Profile Name: " + profileName.szName);
                    bResult = true;
                }
            }
            catch (Exception ex)
            {
                Util.PrintDebug(ex.Message);
            }

            System.Runtime.InteropServices.Marshal.FreeHGlobal(namePtr);
            return bResult;
        }

        /// <summary>
        /// Reads the name of device-type audio profile dwIdx into ASlotProfileName. The index is
        /// truncated to a byte as in the setter. The name is left unchanged unless the request
        /// returns S_OK.
        /// </summary>
        public Boolean GetCreativeAudioSlotProfileName(uint dwIdx, ref String ASlotProfileName)
        {
            Boolean bResult = false;

            CTHIDDEVICECONTROL_ProfileName profileName = new CTHIDDEVICECONTROL_ProfileName();
            profileName.paramProfileTypeID = CTHIDRpALibrary.PROFILETYPEID.PROFILETYPEID_Device;
            profileName.dwIndex = (byte)dwIdx;

            // The request struct, with its type and index, is copied into the buffer so the device
            // knows which profile to return.
            int nBufLen = System.Runtime.InteropServices.Marshal.SizeOf(profileName);

            IntPtr namePtr = Marshal.AllocHGlobal(nBufLen);
            Marshal.StructureToPtr(profileName, namePtr, false);
            uint dwReserved = 0;

            try
            {
                uint res = HIDCtrl.GetDeviceControlParam(CTHIDRpALibrary.GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetProfileName, namePtr, dwReserved);
                if (res == HRes.S_OK)
                {
                    profileName = (CTHIDRpALibrary.CTHIDDEVICECONTROL_ProfileName)Marshal.PtrToStructure(namePtr,
                        typeof(CTHIDRpALibrary.CTHIDDEVICECONTROL_ProfileName)
                        );

                    ASlotProfileName = profileName.szName;
                    Util.PrintDebug("Get Creative Audio Slot Profile Name: " + ASlotProfileName);

                    bResult = true;
                }
            }
            catch (Exception ex)
            {
                Util.PrintDebug(ex.Message);
            }

            Marshal.FreeHGlobal(namePtr);
            return bResult;
        }

        /// <summary>
        /// Switches the keyboard's master LED state on or off and makes the change persistent. When
        /// bKeyboardOnOffAvailable is false it returns false without contacting the device. It
        /// returns true only when the request returns S_OK.
        /// </summary>
        public Boolean SetKeyboardOnOff(Boolean AOn)
        {
            if (false == bKeyboardOnOffAvailable)
                return false;

            CTHIDRpALibrary.SETGENERALCONTROLPARAM_SetLedV2Settings lPattern = new CTHIDRpALibrary.SETGENERALCONTROLPARAM_SetLedV2Settings();

            InitGetSetLedV2Settings(ref lPattern);

            lPattern.fPersistent = true; //make it persistant
            // The master state is un-ignored here so the value set below takes effect. Fields not
            // set here keep the values from InitGetSetLedV2Settings.
            lPattern.fIgnoreMasterLedState = false;
            lPattern.dwLedIndex = UInt32.MaxValue; //keyboard itself
            lPattern.fGlobalPatternMode = bGlobalPatternMode;
            // true maps to 1 and false maps to 0.
            lPattern.dwMasterLedState = (uint)(AOn ? 1 : 0);

            IntPtr patternData = Marshal.AllocHGlobal(Marshal.SizeOf(lPattern));
            Marshal.StructureToPtr(lPattern, patternData, false);
            uint dwReserved = 0;


            try
            {

                uint hResult = HIDCtrl.SetGeneralControlParam(CTHIDRpALibrary.SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetLedV2Settings,
                                                           patternData, dwReserved);
                if (hResult != HRes.S_OK)
                {
                    return false;
                }

            }
            catch (Exception ex)
            {
                Util.PrintDebug(ex.Message);
                return false;
            }
            finally
            {
                Marshal.FreeHGlobal(patternData);
            }
            return true;
        }

        /// <summary>
        /// Writes the main and sub profile IDs to the keyboard, persistently, using the current
        /// bGlobalPatternMode. Unlike SetKeyboardOnOff, it does not check bKeyboardOnOffAvailable
        /// first. It returns true only when the request returns S_OK.
        /// </summary>
        public Boolean SetKeyboardProfileIDs(uint AMainID, uint ASubID)
        {
            CTHIDRpALibrary.SETGENERALCONTROLPARAM_SetLedV2Settings lPattern = new CTHIDRpALibrary.SETGENERALCONTROLPARAM_SetLedV2Settings();

            InitGetSetLedV2Settings(ref lPattern);

            // Profile IDs are un-ignored so the device applies dwProfileIDMain and dwProfileIDSub.
            lPattern.fIgnoreProfileID = false;
            lPattern.fPersistent = true; //make it persistant
            lPattern.dwLedIndex = UInt32.MaxValue; //keyboard itself
            lPattern.fGlobalPatternMode = bGlobalPatternMode;
            lPattern.dwProfileIDMain = AMainID;
            lPattern.dwProfileIDSub = ASubID;

            IntPtr patternData = Marshal.AllocHGlobal(Marshal.SizeOf(lPattern));
            Marshal.StructureToPtr(lPattern, patternData, false);
            uint dwReserved = 0;


            try
            {

                uint hResult = HIDCtrl.SetGeneralControlParam(CTHIDRpALibrary.SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetLedV2Settings,
                                                           patternData, dwReserved);
                if (hResult != HRes.S_OK)
                {
                    return false;
                }

            }
            catch (Exception ex)
            {
                Util.PrintDebug(ex.Message);
                return false;
            }
            finally
            {
                Marshal.FreeHGlobal(patternData);
            }
            return true;
        }

        /// <summary>
        /// Applies pattern, direction and timing to the whole keyboard in one SetLedV2Settings
        /// request, with the master LED state set to on. PatternTF, DirectionTF and TimeTF are
        /// ignore flags: true tells the device to skip that setting. Colour is always ignored. It
        /// returns true only when the request returns S_OK.
        /// </summary>
        public Boolean SetKeyboadPatternAllKey(Boolean PatternTF, CTHIDRpALibrary.CTLED_Pattern APattern,
                                                Boolean DirectionTF, CTHIDRpALibrary.CTLED_PatternDirection Direction,
                                               Boolean TimeTF, uint Timing, Boolean bPersistant)
        {
            CTHIDRpALibrary.SETGENERALCONTROLPARAM_SetLedV2Settings lPattern = new CTHIDRpALibrary.SETGENERALCONTROLPARAM_SetLedV2Settings();

            InitGetSetLedV2Settings(ref lPattern);

            lPattern.fPersistent = bPersistant; //make it persistant

            // The on state in dwMasterLedState is only taken into account when the keyboard
            // supports on/off switching.
            lPattern.fIgnoreMasterLedState = bKeyboardOnOffAvailable ? false : true;
            lPattern.dwMasterLedState = 1;  //on

            lPattern.dwLedIndex = UInt32.MaxValue; //keyboard itself
            lPattern.fIgnorePattern = PatternTF;
            lPattern.patternLed = APattern;
            lPattern.fGlobalPatternMode = bGlobalPatternMode;
            lPattern.fIgnorePatternDirectionFlag = false; //always loop while keyboard active
            lPattern.flagLedPatternDirection = CTHIDRpALibrary.CTLED_PatternDirectionFlag.CTLED_PatternDirectionFlag_Looping;
            lPattern.fIgnorePatternDirection = DirectionTF;
            lPattern.directionLed = Direction;
            lPattern.fIgnorePeriodicTime = TimeTF;
            // Timing is sent only as cycles per minute, with the millisecond field zeroed.
            lPattern.dwPeriodicTimeInMilliseconds = 0;
            lPattern.dwPeriodicTimeInCyclesPerMinute = Timing;
            lPattern.fIgnoreColour = true;

            IntPtr patternData = Marshal.AllocHGlobal(Marshal.SizeOf(lPattern));
            Marshal.StructureToPtr(lPattern, patternData, false);
            uint dwReserved = 0;


            try
            {

                uint hResult = HIDCtrl.SetGeneralControlParam(CTHIDRpALibrary.SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetLedV2Settings,
                                                           patternData, dwReserved);
                // The cached timing is updated only after a successful write that applied both
                // pattern and timing to the pattern already marked active. Example: APattern equal
                // to activeKBPattern, TimeTF false, PatternTF false and Timing 30 sets
                // activeKBTimingBPM to 30. Any ignore flag set to true leaves the cache unchanged.
                if (hResult == HRes.S_OK && TimeTF == false && PatternTF == false && APattern == activeKBPattern)
                {
                    activeKBTimingBPM = Timing;
                }
                if (hResult != HRes.S_OK)
                {
                    return false;
                }

            }
            catch (Exception ex)
            {
                Util.PrintDebug(ex.Message);
                return false;
            }
            finally
            {
                Marshal.FreeHGlobal(patternData);
            }
            return true;
        }

        /// <summary>
        /// Fills the caller's struct with the device's supported audio prompt controls. It returns
        /// true only if the resulting dwTotalNumberOfAudioPromptControl is nonzero.
        /// </summary>
        public Boolean EnumAudioPrompts(ref CTHIDRpALibrary.GETDEVICECONTROLPARAM_GetSupportedAudioPromptControl GetSupportedAudioPromptCtrl)
        {
            // The buffer is sized from the caller's struct and sent without first copying that
            // struct into it.
            IntPtr GetSpkVolPtr = Marshal.AllocHGlobal(Marshal.SizeOf(GetSupportedAudioPromptCtrl));
            uint dwReserved = 0;

            try
            {
                uint res = HIDCtrl.GetDeviceControlParam(CTHIDRpALibrary.GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetSupportedAudioPromptControl,
                    GetSpkVolPtr, dwReserved);

                if (res == HRes.S_OK)
                {
                    GetSupportedAudioPromptCtrl = (CTHIDRpALibrary.GETDEVICECONTROLPARAM_GetSupportedAudioPromptControl)Marshal.PtrToStructure(
                            GetSpkVolPtr, typeof(CTHIDRpALibrary.GETDEVICECONTROLPARAM_GetSupportedAudioPromptControl));
                }
                else
                {
                    // On a non-S_OK reply, the count is zeroed so the method returns false. If the
                    // call throws, the struct is left as passed in, and the result follows the
                    // count it already held.
                    GetSupportedAudioPromptCtrl.dwTotalNumberOfAudioPromptControl = 0;
                }
            }
            catch (Exception ex)
            {
                Util.PrintDebug(ex.Message);
            }
            Marshal.FreeHGlobal(GetSpkVolPtr);

            return (GetSupportedAudioPromptCtrl.dwTotalNumberOfAudioPromptControl == 0 ? false : true);
        }

        /// <summary>
        /// Returns the device's current audio prompt state, converting bState to int through its
        /// string form. If the request fails or throws, the value comes from the
        /// default-constructed struct.
        /// </summary>
        public int GetCurrentAudioPrompt()
        {
            CTHIDRpALibrary.GETDEVICECONTROLPARAM_GetAudioPromptControl GetAudioPromptCtrl =
                    new CTHIDRpALibrary.GETDEVICECONTROLPARAM_GetAudioPromptControl();

            IntPtr GetSpkVolPtr = Marshal.AllocHGlobal(Marshal.SizeOf(GetAudioPromptCtrl));
            uint dwReserved = 0;

            try
            {
                uint res = HIDCtrl.GetDeviceControlParam(CTHIDRpALibrary.GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetAudioPromptControl,
                    GetSpkVolPtr, dwReserved);

                if (res == HRes.S_OK)
                {
                    GetAudioPromptCtrl = (CTHIDRpALibrary.GETDEVICECONTROLPARAM_GetAudioPromptControl)Marshal.PtrToStructure(
                            GetSpkVolPtr, typeof(CTHIDRpALibrary.GETDEVICECONTROLPARAM_GetAudioPromptControl));
                }
            }
            catch (Exception ex)
            {
                Util.PrintDebug(ex.Message);
            }
            Marshal.FreeHGlobal(GetSpkVolPtr);

            return Convert.ToInt32(GetAudioPromptCtrl.bState.ToString());
        }

        /// <summary>
        /// Parses stringIdx into a byte and sends it as the audio prompt state. Convert.ToByte runs
        /// before the try block, so a non-numeric string or a value above 255 throws to the caller
        /// before any memory is allocated. Device failures are not reported: the method returns
        /// early, and the finally block frees the buffer.
        /// </summary>
        public void SetCurrentAudioPrompt(string stringIdx)
        {
            CTHIDRpALibrary.SETDEVICECONTROLPARAM_SetAudioPromptControl setAudioPromptCtrl =
                new CTHIDRpALibrary.SETDEVICECONTROLPARAM_SetAudioPromptControl();

            setAudioPromptCtrl.bState = Convert.ToByte(stringIdx);

            IntPtr SetAudioPromptCtrlPtr = Marshal.AllocHGlobal(Marshal.SizeOf(setAudioPromptCtrl));
            Marshal.StructureToPtr(setAudioPromptCtrl, SetAudioPromptCtrlPtr, false);
            uint dwReserved = 0;


            try
            {

                uint hResult = HIDCtrl.SetDeviceControlParam(CTHIDRpALibrary.SETDEVICECONTROL_Msg.SETDEVICECONTROL_Msg_SetAudioPromptControl,
                                                           SetAudioPromptCtrlPtr, dwReserved);
                if (hResult != HRes.S_OK)
                {
                    return;
                }

            }
            catch (Exception ex)
            {
                Util.PrintDebug(ex.Message);
            }
            finally
            {
                Marshal.FreeHGlobal(SetAudioPromptCtrlPtr);
            }

        }

        /// <summary>
        /// Reads the active speaker output target bitmask into AJackMask. If the request fails or
        /// throws, AJackMask is set to 0, so callers see an empty mask rather than a stale value.
        /// </summary>
        public void GetCurrentOutputTargetStatus(ref uint AJackMask)
        {
            CTHIDRpALibrary.GETDEVICECONTROLPARAM_GetActiveSpeakersOutputTarget GetActiveSpeakersOutputTarget =
                    new CTHIDRpALibrary.GETDEVICECONTROLPARAM_GetActiveSpeakersOutputTarget();

            IntPtr GetSpkVolPtr = Marshal.AllocHGlobal(Marshal.SizeOf(GetActiveSpeakersOutputTarget));
            uint dwReserved = 0;

            bool bRes = false;

            try
            {
                uint res = HIDCtrl.GetDeviceControlParam(CTHIDRpALibrary.GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetActiveSpeakersOutputTarget,
                    GetSpkVolPtr, dwReserved);

                if (res == HRes.S_OK)
                {
                    GetActiveSpeakersOutputTarget = (CTHIDRpALibrary.GETDEVICECONTROLPARAM_GetActiveSpeakersOutputTarget)Marshal.PtrToStructure(
                            GetSpkVolPtr, typeof(CTHIDRpALibrary.GETDEVICECONTROLPARAM_GetActiveSpeakersOutputTarget));
                    // bRes records success, so the result is applied only after the buffer has
                    // been freed.
                    bRes = true;
                }
            }
            catch (Exception ex)
            {
                Util.PrintDebug(ex.Message);
            }
            Marshal.FreeHGlobal(GetSpkVolPtr);

            if (bRes)
            {
                AJackMask = GetActiveSpeakersOutputTarget.dwSpeakersOutputTargetBitwiseMask;
            }
            else
            {
                AJackMask = 0;
            }
        }

    }
}

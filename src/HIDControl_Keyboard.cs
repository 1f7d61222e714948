/*
 * Reads LED lighting settings from the device through the HIDCtrl native calls and hands them on
 * in one of three ways: it stores them in HIDControl fields, fills a caller's LEDPresetInfo or
 * lists, or invokes CBKeyboardPerKeyInfo. The colour readers share one sequence. They prepare a
 * GETGENERALCONTROLPARAM_GetLedV2Settings with InitGetSetLedV2Settings and a few flags, copy it
 * into an unmanaged block, and initialise the colour structure addressed 76 bytes into that block.
 * Then they send the GetLedV2Settings query and walk groups, LEDs and colour layers through the
 * Retrieve calls, releasing the colour structure before the block is freed. The global readers
 * query twice: first to learn the active pattern, then to read that pattern's direction, timing
 * and colours. The timing reader skips the colour structure entirely.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Runtime.InteropServices;
using System.Windows.Media;

using static CTHIDRpALibrary;

namespace Meltazo
{
    public partial class HIDControl
    {
        #region //----------------------------Keyboard-----------------------------------------
        /// <summary>
        /// Reads the global or non-global lighting state, chosen by bGlobal, into this object's
        /// fields: active pattern, direction, direction flag and timing, plus colours stored
        /// through the KBSolo fields or SaveColor. A lone colour is also reported through
        /// CBKeyboardPerKeyInfo. pageUI may be null; when given, its keyboard simulation timer is
        /// stopped before the second query. Returns true early when the active pattern is Cosmic or
        /// WaveCycleBounce, after storing only activeKBPattern. Otherwise it returns true only when
        /// the last library call of the second pass returned S_OK.
        /// </summary>
        public bool GetGlobalLEDColorForKeyboard(bool bGlobal, KeyboardLightingMenuPage pageUI)
        {
            uint hResult = HRes.E_FAIL;
            uint hResExtended = 0;

            #region mapping
            // Managed copy of the request; InitGetSetLedV2Settings prepares it before the flags
            // below override selected fields.
            GETGENERALCONTROLPARAM_GetLedV2Settings getLedV2Settings = new GETGENERALCONTROLPARAM_GetLedV2Settings();

            InitGetSetLedV2Settings(ref getLedV2Settings);

            getLedV2Settings.fGlobal = bGlobal;
            // The master LED state is ignored whenever the keyboard has no on/off control:
            // bKeyboardOnOffAvailable false gives fIgnoreMasterLedState true, and true gives
            // false.
            getLedV2Settings.fIgnoreMasterLedState = bKeyboardOnOffAvailable ? false : true;

            //allocate IntPtr
            IntPtr pLedV2Setting = Marshal.AllocHGlobal(Marshal.SizeOf(getLedV2Settings));

            // Copies the request into the unmanaged block so the native query sees the flags set
            // above; fDeleteOld is false because the block is freshly allocated and holds nothing
            // to release.
            Marshal.StructureToPtr(getLedV2Settings, pLedV2Setting, false);

            // Every colour call in this file passes the block start plus 76 bytes, so all of them
            // work on the same embedded colour structure. It is initialised before the query fills
            // it and must be released before the block is freed.
            hResult = HIDCtrl.InitialiseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);

            try
            {
                // On success the library has written the current settings, including the active
                // global pattern, back into the block.
                hResult = HIDCtrl.GetGeneralControlParam(GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetLedV2Settings, pLedV2Setting, hResExtended);
            }
            catch (System.Exception ex)
            {
                Util.PrintDebug(ex.Message);

                // Release comes before FreeHGlobal because the colour structure lives inside the
                // block; reversing the order would release through freed memory.
                HIDCtrl.ReleaseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);
                Marshal.FreeHGlobal(pLedV2Setting);

                return false;
            }
            #endregion

            // A failed first query ends the read with false after the same release-then-free
            // cleanup; no field of this object has been changed yet.
            if (hResult != HRes.S_OK)
            {
                HIDCtrl.ReleaseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);
                Marshal.FreeHGlobal(pLedV2Setting);

                return false;
            }

            // The device's reply is copied back into the managed struct, which is then edited and
            // resent, so every value read here carries into the second request unless overridden
            // below.
            getLedV2Settings = (GETGENERALCONTROLPARAM_GetLedV2Settings)Marshal.PtrToStructure(pLedV2Setting, typeof(GETGENERALCONTROLPARAM_GetLedV2Settings));

            // Stored on the object because SaveColor chooses its mouse slot mapping from this
            // value.
            this.activeKBPattern = getLedV2Settings.activeGlobalLedPattern;

            //this is so-called firmware based pattern
            //UI does not support, just return
            if (activeKBPattern == CTLED_Pattern.CTLED_Pattern_Cosmic || activeKBPattern == CTLED_Pattern.CTLED_Pattern_WaveCycleBounce)
            {
                HIDCtrl.ReleaseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);
                Marshal.FreeHGlobal(pLedV2Setting);

                return true;
            }

            //stop current simulation
            if (pageUI != null)
            {
                // Halts any running keyboard simulation on the page before the stored colours are
                // replaced by the second query.
                pageUI.StopKeyboardSimulateTimer();
            }

            #region
            // Second request: the ignore flags are cleared so the reply covers pattern, periodic
            // time, direction, direction flag and colour. patternLed is set to the pattern just
            // read, so those details are asked for the active pattern.
            getLedV2Settings.fIgnoreProfileID = true;
            getLedV2Settings.fGlobal = bGlobal;
            getLedV2Settings.fIgnoreMasterLedState = bKeyboardOnOffAvailable ? false : true;
            getLedV2Settings.fIgnorePattern = false;
            getLedV2Settings.fIgnorePeriodicTime = false;
            getLedV2Settings.fIgnorePatternDirection = false;
            getLedV2Settings.fIgnorePatternDirectionFlag = false;
            getLedV2Settings.fIgnoreColour = false;
            getLedV2Settings.patternLed = activeKBPattern;

            // The first block is finished with; its colour structure is released and the block
            // freed before a fresh block is built from the edited request.
            HIDCtrl.ReleaseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);
            Marshal.FreeHGlobal(pLedV2Setting);

            //allocate IntPtr
            pLedV2Setting = Marshal.AllocHGlobal(Marshal.SizeOf(getLedV2Settings));

            // The fresh block starts from the edited managed request, and its colour structure is
            // initialised again at the same 76-byte offset before the query.
            Marshal.StructureToPtr(getLedV2Settings, pLedV2Setting, false);

            hResult = HIDCtrl.InitialiseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);

            try
            {
                hResult = HIDCtrl.GetGeneralControlParam(GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetLedV2Settings, pLedV2Setting, hResExtended);

                // Direction, flag, timing and colours are read only on success; on failure nothing
                // more is stored and the method returns false because hResult is not S_OK.
                if (hResult == HRes.S_OK)
                {
                    //get the Led V2 through unmanagedc Color handler
                    getLedV2Settings = (GETGENERALCONTROLPARAM_GetLedV2Settings)Marshal.PtrToStructure(pLedV2Setting, typeof(GETGENERALCONTROLPARAM_GetLedV2Settings));

                    activeKBPatternDirection = getLedV2Settings.directionLed;

                    activeKBDirectionFlag = getLedV2Settings.flagLedPatternDirection;

                    // Timing is stored as cycles per minute, while the callback below receives the
                    // millisecond period from the same reply.
                    activeKBTimingBPM = getLedV2Settings.dwPeriodicTimeInCyclesPerMinute;

                    uint dwTotalNumLedGroups = 0;

                    // Group count from the filled colour structure; with zero groups the loop is
                    // skipped and hResult stays as this call set it.
                    hResult = HIDCtrl.RetrieveNumLedV2GroupsFromColourStructure(pLedV2Setting + (sizeof(byte) * 76), ref dwTotalNumLedGroups, hResExtended);

                    // Each group reports its own pattern and number of colour layers; the group
                    // count and layer count together decide where each colour is stored.
                    for (uint nTotalColorGroupIndex = 0; nTotalColorGroupIndex < dwTotalNumLedGroups; nTotalColorGroupIndex++)
                    {
                        // Stays Unknown if the retrieve call does not write it.
                        CTLED_Pattern ledPattern = CTLED_Pattern.CTLED_Pattern_Unknown;

                        hResult = HIDCtrl.RetrieveLedV2PatternOfGroupFromColourStructure(pLedV2Setting + (sizeof(byte) * 76), nTotalColorGroupIndex,
                            ref ledPattern, hResExtended);

                        uint dwNumLedsInGroup = 0;

                        hResult = HIDCtrl.RetrieveNumLedV2InGroupFromColourStructure(pLedV2Setting + (sizeof(byte) * 76), nTotalColorGroupIndex,
                            ref dwNumLedsInGroup, hResExtended);


                        uint dwNumColourLayersInGroup = 0;

                        hResult = HIDCtrl.RetrieveNumLedV2ColourLayersFromColourStructure(pLedV2Setting + (sizeof(byte) * 76), nTotalColorGroupIndex,
                            ref dwNumColourLayersInGroup, hResExtended);

                        Util.PrintDebug("**** GetGlobalLEDColorForKeyboard, dwTotalNumLedGroups = " + dwTotalNumLedGroups + ", dwNumColourLayers = " + dwNumColourLayersInGroup);

                        // Each layer is copied out through its own small unmanaged buffer, freed
                        // right after it is read.
                        for (uint k = 0; k < dwNumColourLayersInGroup; k++)
                        {
                            CTColour colourLayerHid = new CTColour();

                            // A default CTColour is written into the buffer first, so the buffer
                            // holds defined bytes before the retrieve call fills it.
                            IntPtr pColourLayerHid = Marshal.AllocHGlobal(Marshal.SizeOf(colourLayerHid));

                            Marshal.StructureToPtr(colourLayerHid, pColourLayerHid, false);

                            hResult = HIDCtrl.RetrieveLedV2ColourFromColourStructure(pLedV2Setting + (sizeof(byte) * 76), nTotalColorGroupIndex, k,
                                pColourLayerHid, hResExtended);

                            colourLayerHid = (CTColour)Marshal.PtrToStructure(pColourLayerHid, typeof(CTColour));
                            Marshal.FreeHGlobal(pColourLayerHid);

                            // Storage depends on the reply's shape. One group with one layer fills
                            // the KBSolo fields and calls the callback. One group with several
                            // layers saves layer k at slot k. Several groups of one layer each
                            // save each colour at the group index. Several groups with several
                            // layers store nothing. Example: 3 groups of 1 layer lead to
                            // SaveColor(0), SaveColor(1) and SaveColor(2).
                            if (dwTotalNumLedGroups == 1 && dwNumColourLayersInGroup == 1)
                            {
                                this.KBSoloAlpha0 = colourLayerHid.bAlpha;
                                this.KBSoloRed0 = colourLayerHid.bRed;
                                this.KBSoloGreen0 = colourLayerHid.bGreen;
                                this.KBSoloBlue0 = colourLayerHid.bBlue;

                                // If a callback is assigned, it receives NotApplicable as the key
                                // index, along with the group's pattern and the reply's
                                // millisecond period.
                                this.CBKeyboardPerKeyInfo?.Invoke(CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_NotApplicable, ledPattern, colourLayerHid, getLedV2Settings.dwPeriodicTimeInMilliseconds);
                            }
                            else if (dwTotalNumLedGroups == 1 && dwNumColourLayersInGroup > 1)
                            {
                                // The layer index picks the slot, so layer 2 lands in the
                                // KBGroup0*2 fields unless the mouse mapping in SaveColor moves
                                // it.
                                SaveColor(k, colourLayerHid);
                            }
                            else if (dwTotalNumLedGroups > 1 && dwNumColourLayersInGroup == 1)
                            {
                                // The group index picks the slot; an index that SaveColor has no
                                // case for is dropped.
                                SaveColor(nTotalColorGroupIndex, colourLayerHid);
                            }
                        }
                    }
                    // Released after all the colour reads.
                    HIDCtrl.ReleaseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);
                }
                else
                {
                    Util.PrintDebug("GETGENERALCONTROL_Msg_GetLedV2Settings FAILED.");
                    HIDCtrl.ReleaseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);
                }

            }
            catch (System.Exception ex)
            {
                Util.PrintDebug(ex.Message);

                // An exception inside the loops releases the colour structure here; the finally
                // below still frees the block, so this catch does not free it.
                HIDCtrl.ReleaseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);

                return false;
            }
            finally
            {
                // Runs on every way out of the try, including the return false from the catch
                // above.
                Marshal.FreeHGlobal(pLedV2Setting);
            }

            #endregion

            // hResult holds whatever the last library call set: the final colour retrieve when
            // there were layers, otherwise an earlier retrieve.
            if (hResult == HRes.S_OK)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same two-pass read as the overload above, but results go into the caller's LEDPresetInfo
        /// instead of this object's fields. It does not set activeKBPattern, stops no timer and
        /// invokes no callback. Cosmic and WaveCycleBounce are read in full like any other pattern.
        /// Returns false on a failed or throwing query, otherwise true only when the last library
        /// call returned S_OK.
        /// </summary>
        public bool GetGlobalLEDColorForKeyboard(bool bGlobal, ref LEDPresetInfo AnLEDPreset)
        {
            uint hResult = HRes.E_FAIL;
            uint hResExtended = 0;

            #region mapping
            GETGENERALCONTROLPARAM_GetLedV2Settings getLedV2Settings = new GETGENERALCONTROLPARAM_GetLedV2Settings();

            InitGetSetLedV2Settings(ref getLedV2Settings);

            // Unlike the other overload, the first request leaves fIgnoreMasterLedState as
            // InitGetSetLedV2Settings set it; the master state rule is applied only to the second
            // request.
            getLedV2Settings.fGlobal = bGlobal;

            //allocate IntPtr
            IntPtr pLedV2Setting = Marshal.AllocHGlobal(Marshal.SizeOf(getLedV2Settings));

            Marshal.StructureToPtr(getLedV2Settings, pLedV2Setting, false);

            hResult = HIDCtrl.InitialiseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);

            try
            {
                hResult = HIDCtrl.GetGeneralControlParam(GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetLedV2Settings, pLedV2Setting, hResExtended);
            }
            catch (System.Exception ex)
            {
                Util.PrintDebug(ex.Message);

                HIDCtrl.ReleaseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);
                Marshal.FreeHGlobal(pLedV2Setting);

                return false;
            }
            #endregion

            if (hResult != HRes.S_OK)
            {
                HIDCtrl.ReleaseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);
                Marshal.FreeHGlobal(pLedV2Setting);

                return false;
            }

            getLedV2Settings = (GETGENERALCONTROLPARAM_GetLedV2Settings)Marshal.PtrToStructure(pLedV2Setting, typeof(GETGENERALCONTROLPARAM_GetLedV2Settings));

            // Written before the second query, so the preset's Pattern is set even if that query
            // fails. SaveColor reads this value to decide on the mouse mapping.
            AnLEDPreset.Pattern = (uint)(getLedV2Settings.activeGlobalLedPattern);

            #region
            getLedV2Settings.fIgnoreProfileID = true;
            getLedV2Settings.fGlobal = bGlobal;
            getLedV2Settings.fIgnoreMasterLedState = bKeyboardOnOffAvailable ? false : true;
            getLedV2Settings.fIgnorePattern = false;
            getLedV2Settings.fIgnorePeriodicTime = false;
            getLedV2Settings.fIgnorePatternDirection = false;
            getLedV2Settings.fIgnorePatternDirectionFlag = false;
            getLedV2Settings.fIgnoreColour = false;
            // The second request asks for the details of the pattern reported by the first reply.
            getLedV2Settings.patternLed = getLedV2Settings.activeGlobalLedPattern;

            // The first block is released and freed before the second block is built, as in the
            // other overload.
            HIDCtrl.ReleaseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);
            Marshal.FreeHGlobal(pLedV2Setting);

            //allocate IntPtr
            pLedV2Setting = Marshal.AllocHGlobal(Marshal.SizeOf(getLedV2Settings));

            Marshal.StructureToPtr(getLedV2Settings, pLedV2Setting, false);

            hResult = HIDCtrl.InitialiseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);

            try
            {
                hResult = HIDCtrl.GetGeneralControlParam(GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetLedV2Settings, pLedV2Setting, hResExtended);

                if (hResult == HRes.S_OK)
                {
                    //get the Led V2 through unmanagedc Color handler
                    getLedV2Settings = (GETGENERALCONTROLPARAM_GetLedV2Settings)Marshal.PtrToStructure(pLedV2Setting, typeof(GETGENERALCONTROLPARAM_GetLedV2Settings));

                    AnLEDPreset.Direction = (uint)(getLedV2Settings.directionLed);

                    AnLEDPreset.DirectionFlag = (uint)(getLedV2Settings.flagLedPatternDirection);

                    // Speed holds the cycles-per-minute value; the millisecond period is not
                    // copied into the preset.
                    AnLEDPreset.Speed = getLedV2Settings.dwPeriodicTimeInCyclesPerMinute;

                    uint dwTotalNumLedGroups = 0;

                    hResult = HIDCtrl.RetrieveNumLedV2GroupsFromColourStructure(pLedV2Setting + (sizeof(byte) * 76), ref dwTotalNumLedGroups, hResExtended);

                    for (uint nTotalColorGroupIndex = 0; nTotalColorGroupIndex < dwTotalNumLedGroups; nTotalColorGroupIndex++)
                    {
                        CTLED_Pattern ledPattern = CTLED_Pattern.CTLED_Pattern_Unknown;

                        hResult = HIDCtrl.RetrieveLedV2PatternOfGroupFromColourStructure(pLedV2Setting + (sizeof(byte) * 76), nTotalColorGroupIndex,
                            ref ledPattern, hResExtended);

                        uint dwNumLedsInGroup = 0;

                        hResult = HIDCtrl.RetrieveNumLedV2InGroupFromColourStructure(pLedV2Setting + (sizeof(byte) * 76), nTotalColorGroupIndex,
                            ref dwNumLedsInGroup, hResExtended);


                        uint dwNumColourLayersInGroup = 0;

                        hResult = HIDCtrl.RetrieveNumLedV2ColourLayersFromColourStructure(pLedV2Setting + (sizeof(byte) * 76), nTotalColorGroupIndex,
                            ref dwNumColourLayersInGroup, hResExtended);

                        for (uint k = 0; k < dwNumColourLayersInGroup; k++)
                        {
                            CTColour colourLayerHid = new CTColour();

                            IntPtr pColourLayerHid = Marshal.AllocHGlobal(Marshal.SizeOf(colourLayerHid));

                            Marshal.StructureToPtr(colourLayerHid, pColourLayerHid, false);

                            hResult = HIDCtrl.RetrieveLedV2ColourFromColourStructure(pLedV2Setting + (sizeof(byte) * 76), nTotalColorGroupIndex, k,
                                pColourLayerHid, hResExtended);

                            colourLayerHid = (CTColour)Marshal.PtrToStructure(pColourLayerHid, typeof(CTColour));
                            Marshal.FreeHGlobal(pColourLayerHid);

                            // Same three shapes as the other overload. A lone colour fills
                            // LEDColors[0, 0] and sets 1 group by 1 layer. Layers of one group are
                            // saved by layer index, single-layer groups by group index, and any
                            // other shape stores nothing.
                            if (dwTotalNumLedGroups == 1 && dwNumColourLayersInGroup == 1)
                            {
                                AnLEDPreset.ColorGroups = 1;
                                AnLEDPreset.ColorLayers = 1;

                                AnLEDPreset.LEDColors[0, 0].A = colourLayerHid.bAlpha;
                                AnLEDPreset.LEDColors[0, 0].R = colourLayerHid.bRed;
                                AnLEDPreset.LEDColors[0, 0].G = colourLayerHid.bGreen;
                                AnLEDPreset.LEDColors[0, 0].B = colourLayerHid.bBlue;
                            }
                            else if (dwTotalNumLedGroups == 1 && dwNumColourLayersInGroup > 1)
                            {
                                // SaveColor sets ColorGroups to 8 and ColorLayers to 1 and writes
                                // into row 0 of LEDColors at the chosen column.
                                SaveColor(k, colourLayerHid, ref AnLEDPreset);
                            }
                            else if (dwTotalNumLedGroups > 1 && dwNumColourLayersInGroup == 1)
                            {
                                SaveColor(nTotalColorGroupIndex, colourLayerHid, ref AnLEDPreset);
                            }
                        }
                    }
                    HIDCtrl.ReleaseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);
                }
                else
                {
                    Util.PrintDebug("GETGENERALCONTROL_Msg_GetLedV2Settings FAILED.");
                    HIDCtrl.ReleaseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);
                }

            }
            catch (System.Exception ex)
            {
                Util.PrintDebug(ex.Message);

                // Releases on error; the finally below frees the block.
                HIDCtrl.ReleaseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);

                return false;
            }
            finally
            {
                Marshal.FreeHGlobal(pLedV2Setting);
            }

            #endregion

            // The result reflects the last library call made in the second pass.
            if (hResult == HRes.S_OK)
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Reads the periodic time for one pattern, APattern, without using the colour structure.
        /// Only Pulsate and Blink copy dwPeriodicTimeInCyclesPerMinute into nTimingForPattern. For
        /// any other pattern a successful query still returns true and leaves nTimingForPattern as
        /// the caller passed it. Returns false on an exception or a non-S_OK result.
        /// </summary>
        public bool GetGlobalLEDTimeByPatternForKeyboard(bool bGlobal, CTLED_Pattern APattern, ref uint nTimingForPattern)
        {
            uint hResult = HRes.E_FAIL;
            uint hResExtended = 0;

            #region mapping
            GETGENERALCONTROLPARAM_GetLedV2Settings getLedV2Settings = new GETGENERALCONTROLPARAM_GetLedV2Settings();

            InitGetSetLedV2Settings(ref getLedV2Settings);

            // Only pattern and periodic time are un-ignored, and patternLed names the pattern
            // whose timing is wanted.
            getLedV2Settings.fGlobal = bGlobal;
            getLedV2Settings.fIgnorePattern = false;
            getLedV2Settings.fIgnorePeriodicTime = false;
            getLedV2Settings.patternLed = APattern;

            //allocate IntPtr
            IntPtr pLedV2Setting = Marshal.AllocHGlobal(Marshal.SizeOf(getLedV2Settings));

            // No colour structure is initialised for this request, so there is nothing to release;
            // the block is freed in the finally.
            Marshal.StructureToPtr(getLedV2Settings, pLedV2Setting, false);

            try
            {
                hResult = HIDCtrl.GetGeneralControlParam(GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetLedV2Settings, pLedV2Setting, hResExtended);

                if (hResult == HRes.S_OK)
                {
                    //get the Led V2 through unmanaged structure handler
                    getLedV2Settings = (GETGENERALCONTROLPARAM_GetLedV2Settings)Marshal.PtrToStructure(pLedV2Setting, typeof(GETGENERALCONTROLPARAM_GetLedV2Settings));

                    // Both branches read the same field; Pulsate and Blink are the only patterns
                    // that assign the output.
                    if (APattern == CTLED_Pattern.CTLED_Pattern_Pulsate)
                    {
                        nTimingForPattern = getLedV2Settings.dwPeriodicTimeInCyclesPerMinute;
                    }
                    else if (APattern == CTLED_Pattern.CTLED_Pattern_Blink)
                    {
                        nTimingForPattern = getLedV2Settings.dwPeriodicTimeInCyclesPerMinute;
                    }
                }

            }
            catch (System.Exception ex)
            {
                Util.PrintDebug(ex.Message);

                return false;
            }
            finally
            {
                Marshal.FreeHGlobal(pLedV2Setting);
            }

            #endregion

            if (hResult == HRes.S_OK)
            {
                return true;
            }

            return false;
        }
        #endregion       
        
        /// <summary>
        /// Stores one colour into one of eight field sets, KBGroup0*0 through KBGroup0*7, chosen by
        /// nColorGroup. When the device category is Mouse and activeKBPattern is Static, Pulsate or
        /// Blink, the index first passes through a mapping that folds twelve indexes onto the eight
        /// slots in a different order. Otherwise the index is used as is. An index that ends
        /// outside 0 to 7 stores nothing.
        /// </summary>
        private void SaveColor(uint nColorGroup, CTColour colourLayerHid)
        {
            // Starts as the incoming index, so non-mouse devices, other patterns and unmapped
            // indexes keep it unchanged.
            uint nActualColorGroup = nColorGroup;

            if (this.nDeviceCategory == DeviceCategory.Mouse)
            {
                if (this.activeKBPattern == CTLED_Pattern.CTLED_Pattern_Static || this.activeKBPattern == CTLED_Pattern.CTLED_Pattern_Pulsate
                    || this.activeKBPattern == CTLED_Pattern.CTLED_Pattern_Blink)
                {
                    // Example: index 3 maps to slot 5 and index 11 to slot 7. The paired indexes 0
                    // and 1, 2 and 3, 7 and 8, and 9 and 10 share a slot, so a later call
                    // overwrites the earlier one's colour. Index 12 has no case and stays 12.
                    switch (nColorGroup)
                    {
                        case 0:
                        case 1://KCM_LOGO_BUTTON
                            {
                                nActualColorGroup = 6;
                                break;
                            }
                        case 2:
                        case 3://KCM_SIDE_LIGHTING_ANTERIOR
                            {
                                nActualColorGroup = 5;
                                break;
                            }
                        case 4://KCM_SIDE_LIGHTING_STRIP
                            {
                                nActualColorGroup = 4;
                                break;
                            }
                        case 5://KCM_SIDE_LIGHTING_POSTERIOR
                            {
                                nActualColorGroup = 3;
                                break;
                            }
                        case 6://KCM_SCROLL_THUMB
                            {
                                nActualColorGroup = 2;
                                break;
                            }
                        case 7:
                        case 8://KCM_FRONT_SCROLL_TRIANGLES
                            {
                                nActualColorGroup = 1;
                                break;
                            }
                        case 9:
                        case 10://KCM_REAR_SCROLL_TRIANGLES
                            {
                                nActualColorGroup = 0;
                                break;
                            }
                        case 11://KCM_COG_BUTTON
                            {
                                nActualColorGroup = 7;
                                break;
                            }
                    }
                }
            }

            // The slot number selects which field set to overwrite; all four channels are copied
            // as given, and no case matches a slot of 8 or more.
            switch (nActualColorGroup)
            {
                case 0:
                    {
                        this.KBGroup0Alpha0 = colourLayerHid.bAlpha;
                        this.KBGroup0Red0 = colourLayerHid.bRed;
                        this.KBGroup0Green0 = colourLayerHid.bGreen;
                        this.KBGroup0Blue0 = colourLayerHid.bBlue;

                        break;
                    }
                case 1:
                    {
                        this.KBGroup0Alpha1 = colourLayerHid.bAlpha;
                        this.KBGroup0Red1 = colourLayerHid.bRed;
                        this.KBGroup0Green1 = colourLayerHid.bGreen;
                        this.KBGroup0Blue1 = colourLayerHid.bBlue;

                        break;
                    }
                case 2:
                    {
                        this.KBGroup0Alpha2 = colourLayerHid.bAlpha;
                        this.KBGroup0Red2 = colourLayerHid.bRed;
                        this.KBGroup0Green2 = colourLayerHid.bGreen;
                        this.KBGroup0Blue2 = colourLayerHid.bBlue;

                        break;
                    }
                case 3:
                    {
                        this.KBGroup0Alpha3 = colourLayerHid.bAlpha;
                        this.KBGroup0Red3 = colourLayerHid.bRed;
                        this.KBGroup0Green3 = colourLayerHid.bGreen;
                        this.KBGroup0Blue3 = colourLayerHid.bBlue;

                        break;
                    }
                case 4:
                    {
                        this.KBGroup0Alpha4 = colourLayerHid.bAlpha;
                        this.KBGroup0Red4 = colourLayerHid.bRed;
                        this.KBGroup0Green4 = colourLayerHid.bGreen;
                        this.KBGroup0Blue4 = colourLayerHid.bBlue;

                        break;
                    }
                case 5:
                    {
                        this.KBGroup0Alpha5 = colourLayerHid.bAlpha;
                        this.KBGroup0Red5 = colourLayerHid.bRed;
                        this.KBGroup0Green5 = colourLayerHid.bGreen;
                        this.KBGroup0Blue5 = colourLayerHid.bBlue;

                        break;
                    }
                case 6:
                    {
                        this.KBGroup0Alpha6 = colourLayerHid.bAlpha;
                        this.KBGroup0Red6 = colourLayerHid.bRed;
                        this.KBGroup0Green6 = colourLayerHid.bGreen;
                        this.KBGroup0Blue6 = colourLayerHid.bBlue;

                        break;
                    }
                case 7:
                    {
                        this.KBGroup0Alpha7 = colourLayerHid.bAlpha;
                        this.KBGroup0Red7 = colourLayerHid.bRed;
                        this.KBGroup0Green7 = colourLayerHid.bGreen;
                        this.KBGroup0Blue7 = colourLayerHid.bBlue;

                        break;
                    }
            }
        }
    
        /// <summary>
        /// Preset form of SaveColor: the same mouse mapping applies, decided by AnLEDPreset.Pattern
        /// instead of activeKBPattern, and the colour goes into row 0 of the caller's LEDColors.
        /// </summary>
        private void SaveColor(uint nColorGroup, CTColour colourLayerHid, ref LEDPresetInfo AnLEDPreset)
        {
            // These are set on every call, even when the colour ends up not stored, so any preset
            // that reaches here reports 8 groups by 1 layer.
            AnLEDPreset.ColorGroups = 8;
            AnLEDPreset.ColorLayers = 1;

            uint nActualColorGroup = nColorGroup;

            if (this.nDeviceCategory == DeviceCategory.Mouse)
            {
                // The pattern the caller stored from its first query decides whether the mapping
                // applies.
                if ((CTLED_Pattern)AnLEDPreset.Pattern == CTLED_Pattern.CTLED_Pattern_Static || (CTLED_Pattern)AnLEDPreset.Pattern == CTLED_Pattern.CTLED_Pattern_Pulsate
                    || (CTLED_Pattern)AnLEDPreset.Pattern == CTLED_Pattern.CTLED_Pattern_Blink)
                {
                    switch (nColorGroup)
                    {
                        case 0:
                        case 1://KCM_LOGO_BUTTON
                            {
                                nActualColorGroup = 6;
                                break;
                            }
                        case 2:
                        case 3://KCM_SIDE_LIGHTING_ANTERIOR
                            {
                                nActualColorGroup = 5;
                                break;
                            }
                        case 4://KCM_SIDE_LIGHTING_STRIP
                            {
                                nActualColorGroup = 4;
                                break;
                            }
                        case 5://KCM_SIDE_LIGHTING_POSTERIOR
                            {
                                nActualColorGroup = 3;
                                break;
                            }
                        case 6://KCM_SCROLL_THUMB
                            {
                                nActualColorGroup = 2;
                                break;
                            }
                        case 7:
                        case 8://KCM_FRONT_SCROLL_TRIANGLES
                            {
                                nActualColorGroup = 1;
                                break;
                            }
                        case 9:
                        case 10://KCM_REAR_SCROLL_TRIANGLES
                            {
                                nActualColorGroup = 0;
                                break;
                            }
                        case 11://KCM_COG_BUTTON
                            {
                                nActualColorGroup = 7;
                                break;
                            }
                    }
                }
            }

            // Keeps the column within 0 to 7, so an unmapped index such as 12 is dropped instead
            // of being used as a column.
            if (nActualColorGroup >= 0 && nActualColorGroup < 8)
            {
                AnLEDPreset.LEDColors[0, nActualColorGroup].A = colourLayerHid.bAlpha;
                AnLEDPreset.LEDColors[0, nActualColorGroup].R = colourLayerHid.bRed;
                AnLEDPreset.LEDColors[0, nActualColorGroup].G = colourLayerHid.bGreen;
                AnLEDPreset.LEDColors[0, nActualColorGroup].B = colourLayerHid.bBlue;
            }
        }

        #region
        /// <summary>
        /// Reads non-global settings and reports every colour layer of every group through
        /// CBKeyboardPerKeyInfo, with the group's pattern and an LED ID from that group. Nothing is
        /// stored on the object. Returns false if the query throws or fails; otherwise the result
        /// follows the last retrieve call.
        /// </summary>
        public bool GetAllIndividualLEDColorForKeyboard()
        {
            uint hResult = HRes.E_FAIL;
            uint hResExtended = 0;

            #region mapping
            GETGENERALCONTROLPARAM_GetLedV2Settings getLedV2Settings = new GETGENERALCONTROLPARAM_GetLedV2Settings();

            #region
            InitGetSetLedV2Settings(ref getLedV2Settings);

            // fGlobal false selects the non-global settings, and fIgnoreColour false lets the
            // colour structure be filled.
            getLedV2Settings.fGlobal = false;
            getLedV2Settings.fIgnoreMasterLedState = bKeyboardOnOffAvailable ? false : true;

            getLedV2Settings.fIgnoreColour = false;
            #endregion

            //allocate IntPtr
            IntPtr pLedV2Setting = Marshal.AllocHGlobal(Marshal.SizeOf(getLedV2Settings));

            Marshal.StructureToPtr(getLedV2Settings, pLedV2Setting, false);

            // Initialised here and released on both branches below before the block is freed.
            hResult = HIDCtrl.InitialiseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);

            try
            {
                hResult = HIDCtrl.GetGeneralControlParam(GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetLedV2Settings, pLedV2Setting, hResExtended);
            }
            catch (System.Exception ex)
            {
                Util.PrintDebug(ex.Message);

                HIDCtrl.ReleaseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);
                Marshal.FreeHGlobal(pLedV2Setting);

                return false;
            }

            #endregion

            // On success the groups are walked; on either branch the colour structure is released,
            // and the block is freed afterwards.
            if (hResult == HRes.S_OK)
            {
                uint numColourGroups = 0;

                hResult = HIDCtrl.RetrieveNumLedV2GroupsFromColourStructure(pLedV2Setting + (sizeof(byte) * 76), ref numColourGroups, hResExtended);

                for (uint i = 0; i < numColourGroups; i++)
                {
                    CTLED_Pattern ledPattern = CTLED_Pattern.CTLED_Pattern_Unknown;

                    hResult = HIDCtrl.RetrieveLedV2PatternOfGroupFromColourStructure(pLedV2Setting + (sizeof(byte) * 76), i,
                        ref ledPattern, hResExtended);

                    uint dwNumLedsInGroup = 0;

                    hResult = HIDCtrl.RetrieveNumLedV2InGroupFromColourStructure(pLedV2Setting + (sizeof(byte) * 76), i,
                        ref dwNumLedsInGroup, hResExtended);

                    // All LED IDs of the group are read into this one variable. After the loop it
                    // holds the ID of the group's last LED, or 0 if the group has none, and that
                    // single ID is what the callback receives.
                    uint nButtonIndex = 0;

                    for (uint o = 0; o < dwNumLedsInGroup; o++)
                    {
                        hResult = HIDCtrl.RetrieveLedV2IDFromColourStructure(pLedV2Setting + (sizeof(byte) * 76), i, o,
                            ref nButtonIndex, hResExtended);
                    }

                    uint dwNumColourLayersInGroup = 0;

                    hResult = HIDCtrl.RetrieveNumLedV2ColourLayersFromColourStructure(pLedV2Setting + (sizeof(byte) * 76), i,
                        ref dwNumColourLayersInGroup, hResExtended);

                    // One colour read per layer, each through its own buffer freed right after
                    // use.
                    for (uint j = 0; j < dwNumColourLayersInGroup; j++)
                    {
                        CTColour color = new CTColour();

                        IntPtr pColour = Marshal.AllocHGlobal(Marshal.SizeOf(color));

                        Marshal.StructureToPtr(color, pColour, false);

                        hResult = HIDCtrl.RetrieveLedV2ColourFromColourStructure(pLedV2Setting + (sizeof(byte) * 76), i, j,
                           pColour, hResExtended);

                        color = (CTColour)Marshal.PtrToStructure(pColour, typeof(CTColour));
                        Marshal.FreeHGlobal(pColour);

                        // Called once per layer; with no callback assigned, the colours are read
                        // and discarded.
                        this.CBKeyboardPerKeyInfo?.Invoke((CTKEYBOARD_LEDIndex)nButtonIndex, ledPattern, color, getLedV2Settings.dwPeriodicTimeInMilliseconds);
                    }
                }
                HIDCtrl.ReleaseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);
            }
            else
            {
                Util.PrintDebug("GETGENERALCONTROL_Msg_GetLedV2Settings FAILED.");
                HIDCtrl.ReleaseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);
            }

            // Freed only after the release on whichever branch ran above.
            Marshal.FreeHGlobal(pLedV2Setting);

            if (hResult == HRes.S_OK)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads only the groups named in AButtonIDList and reports each of their colour layers
        /// through CBKeyboardPerKeyInfo. An empty list returns false before anything is allocated.
        /// An exception while reading a group releases the colour structure, frees the block and
        /// returns false at once.
        /// </summary>
        public bool GetIndividualLEDColorForKeyboard(List<CTKEYBOARD_LEDIndex> AButtonIDList)
        {
            int nCount = AButtonIDList.Count;

            if (nCount <= 0)
            {
                return false;
            }

            uint hResult = HRes.E_FAIL;
            uint hResExtended = 0;

            #region mapping
            GETGENERALCONTROLPARAM_GetLedV2Settings getLedV2Settings = new GETGENERALCONTROLPARAM_GetLedV2Settings();

            #region
            InitGetSetLedV2Settings(ref getLedV2Settings);

            getLedV2Settings.fGlobal = false;
            getLedV2Settings.fIgnoreMasterLedState = bKeyboardOnOffAvailable ? false : true;

            getLedV2Settings.fIgnoreColour = false;
            #endregion

            //allocate IntPtr
            IntPtr pLedV2Setting = Marshal.AllocHGlobal(Marshal.SizeOf(getLedV2Settings));

            Marshal.StructureToPtr(getLedV2Settings, pLedV2Setting, false);

            hResult = HIDCtrl.InitialiseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);

            try
            {
                hResult = HIDCtrl.GetGeneralControlParam(GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetLedV2Settings, pLedV2Setting, hResExtended);
            }
            catch (System.Exception ex)
            {
                Util.PrintDebug(ex.Message);

                HIDCtrl.ReleaseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);
                Marshal.FreeHGlobal(pLedV2Setting);

                return false;
            }

            #endregion

            if (hResult == HRes.S_OK)
            {
                uint numColourGroups = 0;

                hResult = HIDCtrl.RetrieveNumLedV2GroupsFromColourStructure(pLedV2Setting + (sizeof(byte) * 76), ref numColourGroups, hResExtended);

                // The loop is driven by the caller's list, one pass per entry.
                for (int q = 0; q < nCount; q++)
                {
                    // Each entry's numeric value is used directly as a group index; for example,
                    // an entry whose enum value is 5 reads group 5.
                    uint nGroupIndex = (uint)AButtonIDList[q];

                    CTLED_Pattern ledPattern = CTLED_Pattern.CTLED_Pattern_Unknown;

                    // A per-entry try: on exception the cleanup happens inside the catch and the
                    // method returns, so the release after the loop is not reached.
                    try
                    {
                        hResult = HIDCtrl.RetrieveLedV2PatternOfGroupFromColourStructure(pLedV2Setting + (sizeof(byte) * 76), nGroupIndex,
                            ref ledPattern, hResExtended);

                        uint dwNumLedsInGroup = 0;

                        hResult = HIDCtrl.RetrieveNumLedV2InGroupFromColourStructure(pLedV2Setting + (sizeof(byte) * 76), nGroupIndex,
                            ref dwNumLedsInGroup, hResExtended);

                        uint nButtonIndex = 0;

                        for (uint o = 0; o < dwNumLedsInGroup; o++)
                        {
                            hResult = HIDCtrl.RetrieveLedV2IDFromColourStructure(pLedV2Setting + (sizeof(byte) * 76), nGroupIndex, o,
                                ref nButtonIndex, hResExtended);
                        }

                        uint dwNumColourLayersInGroup = 0;

                        hResult = HIDCtrl.RetrieveNumLedV2ColourLayersFromColourStructure(pLedV2Setting + (sizeof(byte) * 76), nGroupIndex,
                            ref dwNumColourLayersInGroup, hResExtended);

                        for (uint j = 0; j < dwNumColourLayersInGroup; j++)
                        {
                            CTColour color = new CTColour();

                            IntPtr pColour = System.Runtime.InteropServices.Marshal.AllocHGlobal(Marshal.SizeOf(color));

                            Marshal.StructureToPtr(color, pColour, false);

                            hResult = HIDCtrl.RetrieveLedV2ColourFromColourStructure(pLedV2Setting + (sizeof(byte) * 76), nGroupIndex, j,
                               pColour, hResExtended);

                            color = (CTColour)Marshal.PtrToStructure(pColour, typeof(CTColour));
                            Marshal.FreeHGlobal(pColour);

                            // Same callback shape as the all-groups reader: the group's last LED
                            // ID, the group's pattern, and one call per layer.
                            this.CBKeyboardPerKeyInfo?.Invoke((CTKEYBOARD_LEDIndex)nButtonIndex, ledPattern, color, getLedV2Settings.dwPeriodicTimeInMilliseconds);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Util.PrintDebug(ex.Message);

                        HIDCtrl.ReleaseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);
                        Marshal.FreeHGlobal(pLedV2Setting);

                        return false;
                    }
                }

                // Reached only when every entry was read without an exception.
                HIDCtrl.ReleaseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);
            }
            else
            {
                Util.PrintDebug("GETGENERALCONTROL_Msg_GetLedV2Settings FAILED.");
                HIDCtrl.ReleaseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);
            }

            Marshal.FreeHGlobal(pLedV2Setting);

            if (hResult == HRes.S_OK)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Like the overload above, but it fills the caller's lists. APatternList gets one pattern
        /// per entry, and AColorList one Color per entry, taken from layer 0. Either list may be
        /// null to skip it, and the LED and layer walk runs only when AColorList is not null.
        /// bSimulateOnUI additionally sends every layer to CBKeyboardPerKeyInfo. Items are appended
        /// after whatever the lists already hold.
        /// </summary>
        public bool GetIndividualLEDColorForKeyboard(List<CTKEYBOARD_LEDIndex> AButtonIDList, ref List<Color> AColorList, ref List<CTLED_Pattern> APatternList, bool bSimulateOnUI = false)
        {
            int nCount = AButtonIDList.Count;

            if (nCount <= 0)
            {
                return false;
            }

            uint hResult = HRes.E_FAIL;
            uint hResExtended = 0;

            #region mapping
            GETGENERALCONTROLPARAM_GetLedV2Settings getLedV2Settings = new GETGENERALCONTROLPARAM_GetLedV2Settings();

            #region
            InitGetSetLedV2Settings(ref getLedV2Settings);

            getLedV2Settings.fGlobal = false;
            getLedV2Settings.fIgnoreMasterLedState = bKeyboardOnOffAvailable ? false : true;

            getLedV2Settings.fIgnoreColour = false;
            #endregion

            //allocate IntPtr
            IntPtr pLedV2Setting = Marshal.AllocHGlobal(Marshal.SizeOf(getLedV2Settings));

            Marshal.StructureToPtr(getLedV2Settings, pLedV2Setting, false);

            hResult = HIDCtrl.InitialiseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);

            try
            {
                hResult = HIDCtrl.GetGeneralControlParam(GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetLedV2Settings, pLedV2Setting, hResExtended);
            }
            catch (System.Exception ex)
            {
                Util.PrintDebug(ex.Message);

                HIDCtrl.ReleaseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);
                Marshal.FreeHGlobal(pLedV2Setting);

                return false;
            }

            #endregion

            if (hResult == HRes.S_OK)
            {
                uint numColourGroups = 0;

                hResult = HIDCtrl.RetrieveNumLedV2GroupsFromColourStructure(pLedV2Setting + (sizeof(byte) * 76), ref numColourGroups, hResExtended);

                for (int q = 0; q < nCount; q++)
                {
                    uint nGroupIndex = (uint)AButtonIDList[q];

                    CTLED_Pattern ledPattern = CTLED_Pattern.CTLED_Pattern_Unknown;

                    try
                    {
                        hResult = HIDCtrl.RetrieveLedV2PatternOfGroupFromColourStructure(pLedV2Setting + (sizeof(byte) * 76), nGroupIndex,
                            ref ledPattern, hResExtended);

                        // The pattern is added before the colours are read, so if an exception
                        // occurs mid-entry, APatternList holds one item more than AColorList.
                        if (APatternList != null)
                        {
                            APatternList.Add(ledPattern);
                        }

                        if (AColorList != null)
                        {
                            // A default Color has A, R, G and B all zero; it is added unchanged
                            // when the group has no colour layers.
                            Color sColor = new Color();

                            uint dwNumLedsInGroup = 0;

                            hResult = HIDCtrl.RetrieveNumLedV2InGroupFromColourStructure(pLedV2Setting + (sizeof(byte) * 76), nGroupIndex,
                                ref dwNumLedsInGroup, hResExtended);

                            uint nButtonIndex = 0;

                            for (uint o = 0; o < dwNumLedsInGroup; o++)
                            {
                                hResult = HIDCtrl.RetrieveLedV2IDFromColourStructure(pLedV2Setting + (sizeof(byte) * 76), nGroupIndex, o,
                                    ref nButtonIndex, hResExtended);
                            }

                            uint dwNumColourLayersInGroup = 0;

                            hResult = HIDCtrl.RetrieveNumLedV2ColourLayersFromColourStructure(pLedV2Setting + (sizeof(byte) * 76), nGroupIndex,
                                ref dwNumColourLayersInGroup, hResExtended);

                            for (uint j = 0; j < dwNumColourLayersInGroup; j++)
                            {
                                CTColour color = new CTColour();

                                IntPtr pColour = System.Runtime.InteropServices.Marshal.AllocHGlobal(Marshal.SizeOf(color));

                                Marshal.StructureToPtr(color, pColour, false);

                                hResult = HIDCtrl.RetrieveLedV2ColourFromColourStructure(pLedV2Setting + (sizeof(byte) * 76), nGroupIndex, j,
                                   pColour, hResExtended);

                                color = (CTColour)Marshal.PtrToStructure(pColour, typeof(CTColour));
                                Marshal.FreeHGlobal(pColour);

                                // With bSimulateOnUI true every layer is reported, not only the
                                // first; the key index is the last LED ID found above.
                                if (bSimulateOnUI)
                                {
                                    CTKEYBOARD_LEDIndex nGroupID = (CTKEYBOARD_LEDIndex)nButtonIndex;

                                    this.CBKeyboardPerKeyInfo?.Invoke(nGroupID, ledPattern, color, getLedV2Settings.dwPeriodicTimeInMilliseconds);
                                }

                                // Only layer 0 is copied into the list entry; later layers reach
                                // the callback only.
                                if (j == 0)
                                {
                                    sColor.A = color.bAlpha;
                                    sColor.R = color.bRed;
                                    sColor.G = color.bGreen;
                                    sColor.B = color.bBlue;
                                }
                            }

                            // One Color per entry, so AColorList grows in step with AButtonIDList
                            // when every entry succeeds.
                            AColorList.Add(sColor);
                        }
                    }
                    catch(System.Exception ex)
                    {
                        Util.PrintDebug(ex.Message);

                        HIDCtrl.ReleaseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);
                        Marshal.FreeHGlobal(pLedV2Setting);

                        return false;
                    }
                }

                // Released after all entries; the block is freed just below on both branches.
                HIDCtrl.ReleaseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);
            }
            else
            {
                Util.PrintDebug("GETGENERALCONTROL_Msg_GetLedV2Settings FAILED.");
                HIDCtrl.ReleaseLedV2ColourStructure(pLedV2Setting + (sizeof(byte) * 76), hResExtended);
            }

            Marshal.FreeHGlobal(pLedV2Setting);

            // As in the other readers, the result reflects the last library call made.
            if (hResult == HRes.S_OK)
            {
                return true;
            }

            return false;
        }
        #endregion
    }
}

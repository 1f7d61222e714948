/*
 * Builds LED grouping and colour requests for lighting devices and reads back group and LED
 * counts, all by marshalling parameter structures into unmanaged buffers handed to the HIDCtrl
 * wrapper. The write paths share one sequence: copy a SETDEVICECONTROLPARAM_SetCreativeLedColour
 * into an HGlobal buffer, call AllocateLedGroupingPatternAndColour, call
 * FillupLedGroupingPatternAndColour once per group, send the result with SetDeviceControlParam,
 * then call DeallocateLedGroupingPatternAndColour before freeing the buffer. GetLEDGroupNum and
 * SetLEDGroupNum share the NumLEDGroup field as a cache of the group count, and SetLEDGroupNum
 * sizes its groups from GetLEDNum. The remaining members fill LED settings structures, store
 * per-layer keyboard colours in fields, and route keyboard pattern requests to one-group or
 * eight-group helpers.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using static CTHIDRpALibrary;

namespace Meltazo
{
    public partial class HIDControl
    {
        //---------------------------------------------------------------------------------------------
        // 0101) AUXILARY CONTROL - LED CUSTOMISATION
        //        1> LEDGrouping_ForAvenger
        //        2> GetLEDGroupNum
        //        3> GetLEDNum
        //        4> SetLEDGroupNum

        //   GetLEDGroupNum
        //      GetDeviceControlParam, RetrieveNumLedGroupsFromColourStructure, InitialiseLedColourStructure
        //   GetLEDNum
        //      GetDeviceControlParam, GETDEVICECONTROLPARAM_GetCreativeLedInfo, 
        //   SetLEDGroupNum
        //      SetDeviceControlParam, AllocateLedGroupingPatternAndColour, FillupLedGroupingPatternAndColour
        public bool LEDGrouping_ForAvenger(string Device, string colorMode)
        {
            // Writes the current group colours to an Avenger (0x3247) or Meltazo (0x30CA) device.
            // "SoloColorFill" uses one group holding every LED, and any other mode uses the
            // per-product group table; that includes "Rainbow", which runs Rainbow() and then
            // continues. Returns true only when the final SetDeviceControlParam reports S_OK.
            // Returns false for other product IDs and for the Aurora and ColourCycle patterns.
            if (colorMode == "Rainbow")
            {
                Rainbow();
            }
        
            // dwResult starts as E_FAIL, so if the allocation call fails and no group is filled,
            // the method returns false.
            uint dwResult       = HRes.E_FAIL;
            uint dwCategory     = 0; // Lighting Control
            int[,] iArray_LedGrouping   = null;
            uint dwNumLedGroup          = 7;
           
            // Selects the grouping table and group count by product ID. dwNumLedGroup sets how
            // many rows the fill loop reads, and each row must be long enough for the iLength
            // chosen later for the same mode.
            switch (nProductID)
            {
                case 0x3247:    // Avenger
                    if (colorMode == "SoloColorFill")
                    {
                        // Solo table: a single row whose column 0 holds the LED count, 49,
                        // followed by LED indices 0 to 48. Column 0 is what
                        // FillupLedGroupingPatternAndColour receives as the group's size.
                        iArray_LedGrouping = new int[1, 50] { {49, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9,
                                                              10, 11, 12, 13, 14, 15, 16, 17, 18, 19,
                                                              20, 21, 22, 23, 24, 25, 26, 27, 28, 29,
                                                              30, 31, 32, 33, 34, 35, 36, 37, 38, 39,
                                                              40, 41, 42, 43, 44, 45, 46, 47, 48 } };
                        dwNumLedGroup = 1;
                    }
                    else
                    {

                        //        { GroupA0,  led0,  led1,  led2,   led3,  led4,  led5,  led6,  led7 },
                        //        { GroupA1,  led0,  led1,  led2,   led3,  led4,  led5,  led6,  led7 },
                        //        { GroupA2,  led0,  led1,  led2,   led3,  led4,  led5,  led6,  led7 },
                        //        { GroupA3,  led0,  led1,  led2,   led3,  led4,  led5,  led6,  led7 },
                        //        { GroupA4,  led0,  led1,  led2,   led3,  led4,  led5,  led6,  led7 },
                        //        { GroupA5,  led0,  led1,  led2,   led3,  led4,  led5,  led6,  led7 },
                        //        { GroupA6,  led0,  led1,  led2,   led3,  led4,  led5,  led6,  led7 },
                        //        { GroupA7,  0,     0,     0,      0,     0,     0,     0,     0 } 

                        iArray_LedGrouping = new int[,] 
                 { { 7,  0,   1,   2,   3,   4,   5,   6},
                   { 7,  7,   8,   9,   10,  11,  12,  13},
                   { 7,  14,  15,  16,  17,  18,  19,  20},
                   { 7,  21,  22,  23,  24,  25,  26,  27},
                   { 7,  28,  29,  30,  31,  32,  33,  34},
                   { 7,  35,  36,  37,  38,  39,  40,  41},
                   { 7,  42,  43,  44,  45,  46,  47,  48},
                   { 7,  0,   0,   0,   0,   0,   0,   0} }; 

                        // Seven rows of seven consecutive indices cover LEDs 0 to 48. With
                        // dwNumLedGroup at 7 the fill loop reads rows 0 to 6, so the eighth row of
                        // zeros is not read.
                        dwNumLedGroup = 7;
                    }
                    break;
                case 0x30CA:    // Meltazo
                    if (colorMode == "SoloColorFill")
                    {
                        // Meltazo solo: one group whose count column is 8, holding LED indices 0
                        // to 7.
                        iArray_LedGrouping = new int[1, 9] { { 8,  0, 1, 2, 3, 4, 5, 6, 7 } };
                        dwNumLedGroup = 1;
                    }
                    else
                    {
                        // Meltazo group mode: eight one-LED groups, with row i holding LED i, so
                        // each LED can take its own group colour.
                        iArray_LedGrouping = new int[8,
                            2] {
                                // GroupA0,   led0 
                                      {  1,     0 },
                                      {  1,     1 },
                                      {  1,     2 },
                                      {  1,     3 },
                                      {  1,     4 },
                                      {  1,     5 },
                                      {  1,     6 },
                                      {  1,     7 },
                            };

                        dwNumLedGroup = 8;
                    }
                    break;
                // Returns before any unmanaged memory is allocated, so nothing needs freeing on
                // this path.
                default:        // Hanuman
                    return false;
            }
            
            // The pattern from GetCurrentActiveLEDPattern is later passed to
            // AllocateLedGroupingPatternAndColour. Aurora and ColourCycle stop the method here,
            // before any buffer is allocated.
            CTLED_Pattern pattern = (CTLED_Pattern)GetCurrentActiveLEDPattern();

            if (   (pattern == CTLED_Pattern.CTLED_Pattern_Aurora) || (pattern == CTLED_Pattern.CTLED_Pattern_ColourCycle))
            {
                return false;
            }
            
            // One colour layer per group is sent. This count bounds both the copy into
            // ledColourArray and the number of entries written to pArray_LedColourLayer.
            uint dwNumColourLayer   = 1; // Only One Layer for Oly585 and Oly691  
            
            SETDEVICECONTROLPARAM_SetCreativeLedColour  ledColourStructure = new SETDEVICECONTROLPARAM_SetCreativeLedColour();
            
            // The group count is set before the structure is copied into unmanaged memory, so the
            // buffer carries it into AllocateLedGroupingPatternAndColour.
            ledColourStructure.colourLed.dwNumLedGroups = dwNumLedGroup;
            // Every return after this point frees pHidParamBuffer, either in the catch block or at
            // the end of the method.
            IntPtr pHidParamBuffer = Marshal.AllocHGlobal(Marshal.SizeOf(ledColourStructure));
            Marshal.StructureToPtr(ledColourStructure, pHidParamBuffer, false);
            
            uint dwLedGroup = 0;
            uint dwLedIndex = 0xFFFFFFFF; // set 0xFFFFFFFF to ignore this parameter

            // Groups are filled and sent only when allocation succeeds, and the matching
            // Deallocate call sits inside this block.
            if (HIDCtrl.AllocateLedGroupingPatternAndColour(pHidParamBuffer, dwLedGroup, dwLedIndex, pattern, dwNumLedGroup, dwCategory) == HRes.S_OK)
            {
                for (int i = 0; i < dwNumLedGroup; i++)
                {
                    // Other product IDs have already returned false above, so for the products
                    // that reach here one of the cases below replaces this default.
                    int iLength = iCol_MaxNumLedPerGroup;
                    
                    // The length matches the row's LED count: 49 or 7 for Avenger, 8 or 1 for
                    // Meltazo. A longer value would read past the end of the table row.
                    switch (nProductID)
                    {
                        case 0x3247:    // Avenger                            
                            if (colorMode == "SoloColorFill")
                            {
                                iLength = 49;
                            }
                            else
                            {
                                iLength = 7;
                            }
                            break;
                        case 0x30CA:    // Meltazo
                            if (colorMode == "SoloColorFill")
                            {
                                iLength = 8;
                            }
                            else
                            {
                                iLength = 1;
                            }
                            break;
                        default:        // Hanuman
                            break;
                    }

                    // Copies columns 1 to iLength of row i, skipping the count in column 0. For
                    // example, Avenger group mode with i = 2 yields LEDs 14 to 20.
                    int[] iArray_LedIndex = new int[iLength]; 
                    for (int count = 0; count < iLength; count ++)
                    {
                        iArray_LedIndex[count]      = iArray_LedGrouping[i, count + 1];                        
                    }

                    
                    // Grouping here
                    pArray_LedGrouping          = Marshal.AllocHGlobal(Marshal.SizeOf(iArray_LedIndex[0]) * iLength);
                    // The index list goes into the shared pArray_LedGrouping field, which is freed
                    // after a successful fill call.
                    Marshal.Copy(iArray_LedIndex, 0, pArray_LedGrouping, iLength);
                    
                    // ColourArray has one row in solo mode and one row per group otherwise (7 for
                    // Avenger, 8 for Meltazo), so row i exists for every loop index.
                    int iMaxNumColourLayer      = (int)dwNumLedGroup;

                    if (colorMode == "SoloColorFill")
                    {
                        iMaxNumColourLayer = 1;
                    }
                    else
                    {
                        iMaxNumColourLayer = (int)dwNumLedGroup;
                    }
                     
                    // For each row r, column 0 holds group r's colour from the GroupAlpha,
                    // GroupRed, GroupGreen and GroupBlue fields, suffixed with r when r is above
                    // 0. Column 1 holds fixed values. The whole table is rebuilt on each pass,
                    // although only row i is read.
                    CTColour[,] ColourArray = new CTColour[iMaxNumColourLayer, iCol_MaxNumColourLayer];                 
                    ColourArray[0, 0].bAlpha    = GroupAlpha;
                    ColourArray[0, 0].bRed      = GroupRed;
                    ColourArray[0, 0].bGreen    = GroupGreen;
                    ColourArray[0, 0].bBlue     = GroupBlue;
                    ColourArray[0, 1].bAlpha    = 255;
                    ColourArray[0, 1].bRed      = 120;
                    ColourArray[0, 1].bGreen    = 154;
                    ColourArray[0, 1].bBlue     = 188;

                    // Avenger group mode uses 7 rows (0 to 6), and Meltazo group mode also needs
                    // row 7. The checks use >= so the table is never indexed past its row count.
                    if (iMaxNumColourLayer >= 7)
                    {
                        ColourArray[1, 0].bAlpha    = GroupAlpha1;
                        ColourArray[1, 0].bRed      = GroupRed1;
                        ColourArray[1, 0].bGreen    = GroupGreen1;
                        ColourArray[1, 0].bBlue     = GroupBlue1;
                        ColourArray[1, 1].bAlpha    = 255;
                        ColourArray[1, 1].bRed      = 68;
                        ColourArray[1, 1].bGreen    = 85;
                        ColourArray[1, 1].bBlue     = 102;

                        ColourArray[2, 0].bAlpha    = GroupAlpha2;
                        ColourArray[2, 0].bRed      = GroupRed2;
                        ColourArray[2, 0].bGreen    = GroupGreen2;
                        ColourArray[2, 0].bBlue     = GroupBlue2;
                        ColourArray[2, 1].bAlpha    = 170;
                        ColourArray[2, 1].bRed      = 187;
                        ColourArray[2, 1].bGreen    = 204;
                        ColourArray[2, 1].bBlue     = 221;

                        ColourArray[3, 0].bAlpha    = GroupAlpha3;
                        ColourArray[3, 0].bRed      = GroupRed3;
                        ColourArray[3, 0].bGreen    = GroupGreen3;
                        ColourArray[3, 0].bBlue     = GroupBlue3;
                        ColourArray[3, 1].bAlpha    = 170;
                        ColourArray[3, 1].bRed      = 187;
                        ColourArray[3, 1].bGreen    = 204;
                        ColourArray[3, 1].bBlue     = 221;

                        ColourArray[4, 0].bAlpha    = GroupAlpha4;
                        ColourArray[4, 0].bRed      = GroupRed4;
                        ColourArray[4, 0].bGreen    = GroupGreen4;
                        ColourArray[4, 0].bBlue     = GroupBlue4;
                        ColourArray[4, 1].bAlpha    = 170;
                        ColourArray[4, 1].bRed      = 187;
                        ColourArray[4, 1].bGreen    = 204;
                        ColourArray[4, 1].bBlue     = 221;

                        ColourArray[5, 0].bAlpha    = GroupAlpha5;
                        ColourArray[5, 0].bRed      = GroupRed5;
                        ColourArray[5, 0].bGreen    = GroupGreen5;
                        ColourArray[5, 0].bBlue     = GroupBlue5;
                        ColourArray[5, 1].bAlpha    = 170;
                        ColourArray[5, 1].bRed      = 187;
                        ColourArray[5, 1].bGreen    = 204;
                        ColourArray[5, 1].bBlue     = 221;

                        ColourArray[6, 0].bAlpha    = GroupAlpha6;
                        ColourArray[6, 0].bRed      = GroupRed6;
                        ColourArray[6, 0].bGreen    = GroupGreen6;
                        ColourArray[6, 0].bBlue     = GroupBlue6;
                        ColourArray[6, 1].bAlpha    = 170;
                        ColourArray[6, 1].bRed      = 187;
                        ColourArray[6, 1].bGreen    = 204;
                        ColourArray[6, 1].bBlue     = 221;
                    }

                    if (iMaxNumColourLayer >= 8)
                    {
                        ColourArray[7, 0].bAlpha    = GroupAlpha7;
                        ColourArray[7, 0].bRed      = GroupRed7;
                        ColourArray[7, 0].bGreen    = GroupGreen7;
                        ColourArray[7, 0].bBlue     = GroupBlue7;
                        ColourArray[7, 1].bAlpha    = 170;
                        ColourArray[7, 1].bRed      = 187;
                        ColourArray[7, 1].bGreen    = 204;
                        ColourArray[7, 1].bBlue     = 221;
                    }

                    // Color Layer here
                    CTColour[] ledColourArray = new CTColour[iCol_MaxNumColourLayer];
                    // With one layer, only ColourArray[i, 0] is copied. Group i is therefore sent
                    // the colour from its own Group fields, and column 1 never reaches the device.
                    for (int j    = 0; j < dwNumColourLayer; j ++)
                    {

                        ledColourArray[j] = ColourArray[i, j];
                    }
                    
                    // Space is reserved for iCol_MaxNumColourLayer colours, but only the first
                    // dwNumColourLayer entries are written, each at offset k times the CTColour
                    // size.
                    pArray_LedColourLayer       = Marshal.AllocHGlobal(Marshal.SizeOf(ledColourArray[0]) * iCol_MaxNumColourLayer);
                    
                    for (int k = 0; k < dwNumColourLayer; k++)
                    {
                        Marshal.StructureToPtr(ledColourArray[k], pArray_LedColourLayer + Marshal.SizeOf(ledColourArray[0]) * k, false);
                    }
                    
                    // Group i is filled with its LED count from column 0, its index list and its
                    // colour layer. The pattern is passed as Unknown here because the active
                    // pattern was already given to the allocation call.
                    dwResult = HIDCtrl.FillupLedGroupingPatternAndColour(pHidParamBuffer, (uint)i, (uint)iArray_LedGrouping[i, 0], pArray_LedGrouping, CTLED_Pattern.CTLED_Pattern_Unknown, dwNumColourLayer, pArray_LedColourLayer, dwCategory);
                    if (dwResult != HRes.S_OK)
                    {
                        // A failing group stops the loop and leaves dwResult non-S_OK, so the send
                        // below is skipped and the method returns false.
                        break;
                    }
                    
                    // Both per-group buffers are released before the next pass reassigns the
                    // shared fields.
                    Marshal.FreeHGlobal(pArray_LedGrouping);
                    Marshal.FreeHGlobal(pArray_LedColourLayer);
                }
                
                if (dwResult == HRes.S_OK)
                {
                    try
                    {
                        // Sends the filled structure to the device, and this result becomes the
                        // method's return value.
                        dwResult = HIDCtrl.SetDeviceControlParam(SETDEVICECONTROL_Msg.SETDEVICECONTROL_Msg_SetCreativeLedColour, pHidParamBuffer, dwCategory);
                    }
                    catch(Exception ex)
                    {
                        // On an exception the group data is released before the buffer itself, in
                        // the same order as the normal path.
                        HIDCtrl.DeallocateLedGroupingPatternAndColour(pHidParamBuffer, dwCategory);
                        Marshal.FreeHGlobal(pHidParamBuffer);
                        Util.PrintDebug(ex.Message);
                        return false;
                    }
                }
                // Runs whether or not the send succeeded. It takes pHidParamBuffer, so it has to
                // come before that buffer is freed below.
                HIDCtrl.DeallocateLedGroupingPatternAndColour(pHidParamBuffer, dwCategory);
            }
            Marshal.FreeHGlobal(pHidParamBuffer);
            
            if (dwResult == HRes.S_OK)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
        
        /// <summary>
        /// Reports the number of LED groups for APattern through dwNumLedGroup. A non-zero
        /// NumLEDGroup is returned from the cache; otherwise the device is queried and the result
        /// is cached. If initialisation, the query or the count retrieval fails, it returns false
        /// and reports 0. If an exception is thrown it reports 1, so callers should check the
        /// return value before trusting the count.
        /// </summary>
        public bool GetLEDGroupNum(CTHIDRpALibrary.CTLED_Pattern APattern, ref uint dwNumLedGroup)
        {
            

            // SDK
            // Because of :
            //     there are situations where the configuration pane will switch from aurora to install mode and then back to aurora
            //     the returned LED group number can be different in each call with aurora mode and that will affect the number of 
            //     combo boxes created and also the UI alignment
            // Therefore, my quick fix is to cache the Aurora led group number and reset it back to 0 if the user changes the DPI mode.
            if (NumLEDGroup != 0)
            {
                dwNumLedGroup = NumLEDGroup;
                return true;
            }
            
            uint dwResult       = HRes.E_FAIL;
            uint dwCategory     = 0; // Lighting Control
            
            // The empty structure is copied into unmanaged memory and prepared by
            // InitialiseLedColourStructure before the device query fills it.
            GETDEVICECONTROLPARAM_GetCreativeLedColour  paramHid = new GETDEVICECONTROLPARAM_GetCreativeLedColour();
            
            uint dwFlagForReturnedLedColourStructure    = 0;
            uint dwNumLedGroupsToRetrieveInStructure    = 0xFFFFFFFF;
            
            IntPtr pHidParamBuffer = Marshal.AllocHGlobal(Marshal.SizeOf(paramHid));
            Marshal.StructureToPtr(paramHid, pHidParamBuffer, false);

            dwResult = HIDCtrl.InitialiseLedColourStructure(pHidParamBuffer, dwFlagForReturnedLedColourStructure, dwNumLedGroupsToRetrieveInStructure, APattern, dwCategory);
            
            if (dwResult == HRes.S_OK)
            {
                try
                {
                    dwResult = HIDCtrl.GetDeviceControlParam(GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetCreativeLedColour, pHidParamBuffer, dwCategory);
                    if (dwResult == HRes.S_OK)
                    {
                        uint dwNumLedGroups     = 0;
                        
                        dwResult                = HIDCtrl.RetrieveNumLedGroupsFromColourStructure(pHidParamBuffer, ref dwNumLedGroups, dwCategory);
                        if (dwResult != HRes.S_OK)
                        {
                            // A failed retrieval stores 0. This keeps the cache empty, so the next
                            // call queries the device again.
                            dwNumLedGroups = 0;
                        }

                        NumLEDGroup = dwNumLedGroups;
                    }
                }
                catch(Exception ex)
                {
                    // An exception reports one group and skips caching, so NumLEDGroup stays 0.
                    dwNumLedGroup = 1;
                    Util.PrintDebug(ex.Message);
                    Marshal.FreeHGlobal(pHidParamBuffer);
                    return false;
                }
            }
            Marshal.FreeHGlobal(pHidParamBuffer);

            // NumLEDGroup here is either the freshly retrieved count or 0 after a failure, because
            // a non-zero cache already returned above.
            dwNumLedGroup = NumLEDGroup;
            return (dwResult == HRes.S_OK) ? true : false;
            
        }

        /// <summary>
        /// Asks the device for its LED info and returns dwTotalNumLeds, or 0 when the query fails
        /// or throws. SetLEDGroupNum uses this count to size its groups.
        /// </summary>
        public int GetLEDNum()
        {
            int dwNumLeds = 0;
            
            uint dwResult = HRes.E_FAIL;
            uint dwCategory = 0; // Lighting Control
            
            GETDEVICECONTROLPARAM_GetCreativeLedInfo paramHid = new GETDEVICECONTROLPARAM_GetCreativeLedInfo();
            IntPtr pHidParamBuffer = Marshal.AllocHGlobal(Marshal.SizeOf(paramHid));
            Marshal.StructureToPtr(paramHid, pHidParamBuffer, false);
            
            try
            {
                dwResult = HIDCtrl.GetDeviceControlParam(GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetCreativeLedInfo, pHidParamBuffer, dwCategory);
                if (dwResult == HRes.S_OK)
                {
                    // The reply is read back from the unmanaged buffer, since the device call
                    // writes there and not into paramHid.
                    paramHid    = (GETDEVICECONTROLPARAM_GetCreativeLedInfo)Marshal.PtrToStructure(pHidParamBuffer, typeof(GETDEVICECONTROLPARAM_GetCreativeLedInfo));
                    dwNumLeds   = (int)paramHid.dwTotalNumLeds;
                }
            }
            catch(Exception ex)
            {
                Util.PrintDebug(ex.Message);
                Marshal.FreeHGlobal(pHidParamBuffer);
                return dwNumLeds;
            }
            
            Marshal.FreeHGlobal(pHidParamBuffer);
            return dwNumLeds;
        }

        /// <summary>
        /// Splits the device's LEDs into dwNumLedGroup groups of consecutive indices and sends that
        /// grouping for APattern with no colour layers. Returns true only when the device accepts
        /// it. For Aurora and ColourCycle nothing is sent and it returns false.
        /// </summary>
        public bool SetLEDGroupNum(CTHIDRpALibrary.CTLED_Pattern APattern, uint dwNumLedGroup)
        {
            uint dwResult   = HRes.E_FAIL;
            uint dwCategory = 0; // Lighting Control
            // The cache read by GetLEDGroupNum is updated before any device call, so it holds the
            // new count even when the send below fails or is skipped.
            NumLEDGroup     = dwNumLedGroup;

            int[,] iArray_LedGrouping   = null;
            // A failed LED query gives 0 here, which feeds both the table choice and the
            // group-size division below.
            int  iMaxNumLeds            = GetLEDNum();

            // 1> SollGroup
            //        { GroupA0,   led0,  led1,  led2,   led3,  led4,  led5,  led6,  led7 },
            if (dwNumLedGroup == 1)
            {
                // With N LEDs the solo row holds N followed by indices 0 to N-1. For 8 LEDs that
                // is {8, 0, 1, ..., 7}.
                iArray_LedGrouping = new int[1, iMaxNumLeds + 1];
                iArray_LedGrouping[0, 0] = iMaxNumLeds;
                for (int count = 1; count < iMaxNumLeds + 1; count++)
                {
                    iArray_LedGrouping[0, count] = count - 1;
                }
            }
            // 2> IndividualGroup
            else if (dwNumLedGroup == iMaxNumLeds)
            {
                // Individual grouping: row i holds a count of 1 and LED index i, listed for eight
                // LEDs.
                iArray_LedGrouping = new int[8,
                                2] {
                                      { 1,     0 },
                                      { 1,     1 },
                                      { 1,     2 },
                                      { 1,     3 },
                                      { 1,     4 },
                                      { 1,     5 },
                                      { 1,     6 },
                                      { 1,     7 },
                            };
            }
            else
            {
                // Any other count uses seven rows of seven consecutive indices covering LEDs 0 to
                // 48, plus a final row of zeros.
                iArray_LedGrouping = new int[8,
                8] { //       { GroupA0,  led0,  led1,  led2,   led3,  led4,  led5,  led6,  led7 },
                        { 7,  0,   1,   2,   3,   4,   5,   6},
                        { 7,  7,   8,   9,   10,  11,  12,  13},
                        { 7,  14,  15,  16,  17,  18,  19,  20},
                        { 7,  21,  22,  23,  24,  25,  26,  27},
                        { 7,  28,  29,  30,  31,  32,  33,  34},
                        { 7,  35,  36,  37,  38,  39,  40,  41},
                        { 7,  42,  43,  44,  45,  46,  47,  48},
                        { 7,  0,   0,   0,   0,   0,   0,   0} }; 
            }

            CTLED_Pattern pattern = APattern;
            // For Aurora and ColourCycle this whole block is skipped, leaving dwResult at E_FAIL.
            if (pattern != CTLED_Pattern.CTLED_Pattern_Aurora && pattern != CTLED_Pattern.CTLED_Pattern_ColourCycle)
            {
                // Color Layer Num
                uint dwNumColourLayer = 0;

                // The layer count above is zero, so the fill calls below send grouping only, with
                // no colours.
                SETDEVICECONTROLPARAM_SetCreativeLedColour ledColourStructure = new SETDEVICECONTROLPARAM_SetCreativeLedColour();

                ledColourStructure.colourLed.dwNumLedGroups = dwNumLedGroup;
                IntPtr pHidParamBuffer = Marshal.AllocHGlobal(Marshal.SizeOf(ledColourStructure));
                Marshal.StructureToPtr(ledColourStructure, pHidParamBuffer, false);

                uint dwLedGroup = 0;
                uint dwLedIndex = 0xFFFFFFFF; // set 0xFFFFFFFF to ignore this parameter
                if (HIDCtrl.AllocateLedGroupingPatternAndColour(pHidParamBuffer, dwLedGroup, dwLedIndex, pattern, dwNumLedGroup, dwCategory) == HRes.S_OK)
                {
                    for (int i = 0; i < dwNumLedGroup; i++)
                    {
                        // The group size comes from integer division. For example, 49 LEDs in 7
                        // groups gives 7, and 8 LEDs in 8 groups gives 1. Group i holds the next
                        // iLength LEDs, which is what each table row lists for the counts it fits.
                        int iLength = iMaxNumLeds / (int)dwNumLedGroup;

                        // For a single group the length is set per product: 49 for Avenger and 8
                        // for Meltazo. Other products keep iMaxNumLeds, which is the division by
                        // 1.
                        if (dwNumLedGroup == 1)
                        {
                            switch (nProductID)
                            {
                                case 0x3247:    // Avenger
                                    iLength = 49;
                                    break;
                                case 0x30CA:    // Meltazo
                                    iLength = 8;
                                    break;
                                default:        // Hanuman
                                    break;
                            }

                        }

                        int[] iArray_LedIndex = new int[iLength];
                        for (int count = 0; count < iLength; count++)
                        {
                            // Indices are computed here, not read from the table: group i gets
                            // i*iLength up to i*iLength+iLength-1. With 49 LEDs in 7 groups, group
                            // 3 holds LEDs 21 to 27.
                            iArray_LedIndex[count] = i * iLength + count;
                        }


                        // Grouping here
                        pArray_LedGrouping = Marshal.AllocHGlobal(Marshal.SizeOf(iArray_LedIndex[0]) * iLength);
                        Marshal.Copy(iArray_LedIndex, 0, pArray_LedGrouping, iLength);


                        // iLength is passed as the group's LED count so it matches the index list.
                        // pArray_LedColourLayer is the shared field, passed with a layer count of
                        // zero.
                        dwResult = HIDCtrl.FillupLedGroupingPatternAndColour(pHidParamBuffer, (uint)i, (uint)iLength, pArray_LedGrouping, CTLED_Pattern.CTLED_Pattern_Unknown, dwNumColourLayer, pArray_LedColourLayer, dwCategory);
                        if (dwResult != HRes.S_OK)
                        {
                            // Stops at the first failing group, and dwResult keeps that failure so
                            // the send is skipped.
                            break;
                        }

                        // Freed after each successful fill so the next pass can reassign the
                        // shared field.
                        Marshal.FreeHGlobal(pArray_LedGrouping);
                    }

                    
                    if (dwResult == HRes.S_OK)
                    {
                        try
                        {
                            // Sends the grouping to the device, and this result becomes the
                            // method's return value.
                            dwResult = HIDCtrl.SetDeviceControlParam(SETDEVICECONTROL_Msg.SETDEVICECONTROL_Msg_SetCreativeLedColour, pHidParamBuffer, dwCategory);
                        }
                        catch (Exception ex)
                        {
                            Util.PrintDebug(ex.Message);
                            Marshal.FreeHGlobal(pHidParamBuffer);
                            return false;
                        }
                    }
                    // Group data is released whether or not the send succeeded, and before
                    // pHidParamBuffer is freed.
                    HIDCtrl.DeallocateLedGroupingPatternAndColour(pHidParamBuffer, dwCategory);
                }
                Marshal.FreeHGlobal(pHidParamBuffer);
            }

            if (dwResult == HRes.S_OK)
            {
                    return true;
            }
            else
            {
                    return false;
            }                       

        }
        
        /// <summary>
        /// Sets every fIgnore flag of the set structure to true and copies the class field
        /// dwFlagForApplySettings into it. The structure is passed by ref, so the caller's own copy
        /// is the one changed.
        /// </summary>
        private void InitGetSetLedV2Settings(ref SETGENERALCONTROLPARAM_SetLedV2Settings SetAudioPromptCtrl)
        {
            SetAudioPromptCtrl.fIgnoreProfileID             = true;
            SetAudioPromptCtrl.fIgnoreMasterLedState        = true;
            SetAudioPromptCtrl.fIgnorePattern               = true;
            SetAudioPromptCtrl.fIgnorePatternDirection      = true;
            SetAudioPromptCtrl.fIgnorePatternDirectionFlag  = true;
            SetAudioPromptCtrl.fIgnorePeriodicTime          = true;
            SetAudioPromptCtrl.fIgnoreColour                = true;
            SetAudioPromptCtrl.dwFlagForApplySettings       = dwFlagForApplySettings;
        }

        /// <summary>
        /// Sets the same seven fIgnore flags to true on the get structure and also sets
        /// fGetFromCacheIfAvailableInsteadOfFromDevice. This overload takes no apply flag.
        /// </summary>
        private void InitGetSetLedV2Settings(ref GETGENERALCONTROLPARAM_GetLedV2Settings paramHid)
        {
            paramHid.fIgnoreProfileID                        = true;
            paramHid.fIgnoreMasterLedState                   = true;
            paramHid.fIgnorePattern                          = true;
            paramHid.fIgnorePatternDirection                 = true;
            paramHid.fIgnorePatternDirectionFlag             = true;
            paramHid.fIgnorePeriodicTime                     = true;
            paramHid.fIgnoreColour                           = true;
            paramHid.fGetFromCacheIfAvailableInsteadOfFromDevice = true;
        }

        /// <summary>
        /// Stores one ARGB colour in the keyboard colour fields chosen by ColorMode.
        /// "ColorLayerSolo" sets the KBSolo fields suffixed 0, and "ColorLayerZero" through
        /// "ColorLayerSeven" set the KBGroup0 fields suffixed 0 to 7. Any other string changes
        /// nothing.
        /// </summary>
        public void FillClolorByLayer(string ColorMode, byte GAlpha, byte GRed, byte GGreen, byte GBlue)        
        {
            switch (ColorMode)
            {
                // SoloGroup
                case "ColorLayerSolo":
                    KBSoloAlpha0 = GAlpha;
                    KBSoloRed0 = GRed;
                    KBSoloGreen0 = GGreen;
                    KBSoloBlue0 = GBlue;
                    break;

                // Group0
                case "ColorLayerZero":
                    KBGroup0Alpha0 = GAlpha;
                    KBGroup0Red0 = GRed;
                    KBGroup0Green0 = GGreen;                     
                    KBGroup0Blue0 = GBlue;                    
                    break;

                // Group1
                case "ColorLayerOne":
                    KBGroup0Alpha1 = GAlpha;
                    KBGroup0Red1 = GRed;
                    KBGroup0Green1 = GGreen;
                    KBGroup0Blue1 = GBlue;
                    break;

                // Group2
                case "ColorLayerTwo":
                    KBGroup0Alpha2 = GAlpha;
                    KBGroup0Red2 = GRed;
                    KBGroup0Green2 = GGreen;                    
                    KBGroup0Blue2 = GBlue;                    
                    break;

                // Group3
                case "ColorLayerThree":
                    KBGroup0Alpha3 = GAlpha;                    
                    KBGroup0Red3 = GRed;
                    KBGroup0Green3 = GGreen;
                    KBGroup0Blue3 = GBlue;                    
                    break;

                // Group4
                case "ColorLayerFour":
                    KBGroup0Alpha4 = GAlpha;
                    KBGroup0Red4 = GRed;
                    KBGroup0Green4 = GGreen;
                    KBGroup0Blue4 = GBlue;                    
                    break;

                // Group5
                case "ColorLayerFive":
                    KBGroup0Alpha5 = GAlpha;                    
                    KBGroup0Red5 = GRed;
                    KBGroup0Green5 = GGreen;
                    KBGroup0Blue5 = GBlue;                    
                    break;

                // Group6
                case "ColorLayerSix":
                    KBGroup0Alpha6 = GAlpha;                    
                    KBGroup0Red6 = GRed;
                    KBGroup0Green6 = GGreen;
                    KBGroup0Blue6 = GBlue;                    
                    break;

                // Group7
                case "ColorLayerSeven":
                    KBGroup0Alpha7 = GAlpha;                    
                    KBGroup0Red7 = GRed;
                    KBGroup0Green7 = GGreen;
                    KBGroup0Blue7 = GBlue;                    
                    break;

                default:                    
                    break;
            }
        }

        /// <summary>
        /// Applies a static pattern as one group, with unknown direction, unknown direction flag
        /// and 0 timing, and returns the helper's result.
        /// </summary>
        public bool LEDGrouping_SoloForKeyboard()
        {
            return LEDGrouping_OneLEDGroupForKeyboard(CTLED_Pattern.CTLED_Pattern_Static, CTLED_PatternDirection.CTLED_PatternDirection_Unknown, CTLED_PatternDirectionFlag.CTLED_PatternDirectionFlag_Unknown, 0);
        }

        /// <summary>
        /// Picks the one-group or eight-group helper by pattern and returns that helper's result.
        /// Patterns other than Pulsate, Static, Blink, Wave and ColourCycle send nothing and return
        /// false.
        /// </summary>
        public bool LEDGrouping_PatternForKeyboard(bool                             AGolbalPatternMode  , 
                                                   CTLED_Pattern                    APattern            , 
                                                   CTLED_PatternDirection           APatternDirection   , 
                                                   CTLED_PatternDirectionFlag       ADirectionFlag      , 
                                                   uint                             ATimingBPS)
        {
            if (    APattern == CTLED_Pattern.CTLED_Pattern_Pulsate || 
                    APattern == CTLED_Pattern.CTLED_Pattern_Static  ||
                    // patch issue to set one LED group for Kaner Mouse [ Blink ]
                    APattern == CTLED_Pattern.CTLED_Pattern_Blink )
            {
                // PATCH ISSUE ONLY, GREY States
                if (    nDeviceCategory == HIDControl.DeviceCategory.Mouse && 
                        APattern == CTLED_Pattern.CTLED_Pattern_Pulsate)
                {
                    // A mouse using Pulsate ignores the global flag and always takes the
                    // eight-group path below.
                    AGolbalPatternMode  = false;                
                }

                // With the global flag set, Pulsate, Static and Blink are applied as one group;
                // otherwise they go to eight groups.
                if (AGolbalPatternMode)
                {
                    return LEDGrouping_OneLEDGroupForKeyboard(APattern, APatternDirection, ADirectionFlag, ATimingBPS);
                }
                
                return LEDGrouping_EightLEDGroupForKeyboard(APattern, APatternDirection, ADirectionFlag, ATimingBPS);                
            }

            // patch issue to set one LED group for Kaner Mouse [ Color Cycle ]
            else if ( APattern == CTLED_Pattern.CTLED_Pattern_Wave || APattern == CTLED_Pattern.CTLED_Pattern_ColourCycle )
            {
                // Wave and ColourCycle are applied as one group regardless of AGolbalPatternMode.
                return LEDGrouping_OneLEDGroupForKeyboard(APattern, APatternDirection, ADirectionFlag, ATimingBPS);
            }
            
            return false;
        }


    }
}

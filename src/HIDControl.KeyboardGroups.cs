/*
 * Drives the keyboard's LED lighting through the native HIDCtrl interface, either writing a
 * settings block or reading one back. Each write builds a SETGENERALCONTROLPARAM_SetLedV2Settings
 * value and copies it into unmanaged memory. It then allocates a per-group table 76 bytes into
 * that buffer and fills one entry per LED group with key indexes and colour layers. Finally it
 * sends the block with SetGeneralControlParam, deallocates the table and frees the buffer, in that
 * order. Each read initialises the colour structure at the same offset, calls
 * GetGeneralControlParam, copies the buffer back into a managed struct and releases it. State
 * shared with the rest of the class ties the two sides together: the profile IDs and
 * bKeyboardOnOffAvailable set by the readers shape later writes, and bGlobalPatternMode records
 * the last mode written or read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Media;
using static CTHIDRpALibrary;

namespace Meltazo
{
	public partial class HIDControl
	{
		/// <summary>
		/// Applies one pattern in global mode: the settings block carries APattern with
		/// fGlobalPatternMode set, and a single group with zero keys is filled only to hand over
		/// the colour layers. A static pattern sends one layer from the KBSolo colour fields; any
		/// other pattern sends seven layers from the KBGroup0 fields numbered 0 to 6. Returns true
		/// only when the group fill and the send both return S_OK; if the native allocation fails,
		/// nResult stays E_FAIL and the result is false.
		/// </summary>
		private bool LEDGrouping_OneLEDGroupForKeyboard( CTLED_Pattern APattern, CTLED_PatternDirection APatternDirection, CTLED_PatternDirectionFlag ADirectionFlag, uint ATimingBPS )
		{
			// Starts as E_FAIL so that any path that skips the native calls ends in a false
			// return.
			uint					nResult					= HRes.E_FAIL;
			uint					nFlags					= 0x0;
			int[,]					LEDGroupingTable		= null;
			uint					nArray_LedGrouping		= 1;
			int						nNumLEDKeys				= 0;
			// Column 0 of each row holds the group's key count and the key indexes follow it, so a
			// zero-key table is 1 by 1 and holds only the count set below.
			LEDGroupingTable = new int[nArray_LedGrouping, nNumLEDKeys + 1];

			LEDGroupingTable[0,0] = 0;
			
			// Seven colour layers for animated patterns; a static pattern needs just the start
			// colour, so the count drops to one. This count sizes the KBColour row, the Colour
			// array and the unmanaged layer buffer alike.
			uint					nArray_LedColourLayer	= 7;
			if ( APattern == CTLED_Pattern.CTLED_Pattern_Static )
			{
				nArray_LedColourLayer = 1;
			}

			SETGENERALCONTROLPARAM_SetLedV2Settings SetLEDSettingsData = new SETGENERALCONTROLPARAM_SetLedV2Settings();
			// Fields not assigned below keep whatever InitGetSetLedV2Settings put there.
			InitGetSetLedV2Settings( ref SetLEDSettingsData );

			// The profile IDs are applied only when bSetProfileID is true; otherwise they are
			// still written but fIgnoreProfileID is set.
			SetLEDSettingsData.fIgnoreProfileID				= bSetProfileID ? false : true;
			SetLEDSettingsData.dwProfileIDMain 				= nProfileMainID;
			SetLEDSettingsData.dwProfileIDSub				= nProfileSubID;
			SetLEDSettingsData.fPersistent 					= true;				
			// bKeyboardOnOffAvailable becomes true only after GetIsKeyboardLEDOn reads the device
			// successfully, so until then the master state below is sent with its ignore flag set.
			SetLEDSettingsData.fIgnoreMasterLedState		= bKeyboardOnOffAvailable ? false : true;// This is used to turn the LEDs on or off
			// When the master state is not ignored, this writes 1, the same value
			// GetIsKeyboardLEDOn reads back as lighting on.
			SetLEDSettingsData.dwMasterLedState				= 1;
			
			SetLEDSettingsData.dwLedIndex					= UInt32.MaxValue;	// Set for all LEDs in the device
			SetLEDSettingsData.fGlobalPatternMode			= true;
			SetLEDSettingsData.fIgnorePattern				= false;			// Ignore the settings for this pattern if true
			SetLEDSettingsData.patternLed 					= APattern;			// Animation mode for LEDs, like breathing or throbbing
			// Direction and direction flag are only honoured for the wave pattern; for every other
			// pattern both are sent with their ignore flags set.
			SetLEDSettingsData.fIgnorePatternDirection		= APattern == CTLED_Pattern.CTLED_Pattern_Wave ? false : true;
			SetLEDSettingsData.directionLed 				= APatternDirection;
			SetLEDSettingsData.fIgnorePatternDirectionFlag	= APattern == CTLED_Pattern.CTLED_Pattern_Wave ? false : true;
			SetLEDSettingsData.flagLedPatternDirection		= ADirectionFlag;
			// Timing is given only in cycles per minute from ATimingBPS; the millisecond field is
			// left at zero.
			SetLEDSettingsData.fIgnorePeriodicTime			= false;
			SetLEDSettingsData.dwPeriodicTimeInMilliseconds 		= 0;
			SetLEDSettingsData.dwPeriodicTimeInCyclesPerMinute	= ATimingBPS;
			SetLEDSettingsData.fIgnoreColour					= false;
			
			// Recorded before the device call, so bGlobalPatternMode holds the requested mode even
			// if the write below fails.
			bGlobalPatternMode = SetLEDSettingsData.fGlobalPatternMode;
			
			// The native calls take a pointer into this block, so it is copied into unmanaged
			// memory; StructureToPtr gets false because the fresh allocation holds no earlier
			// structure to release.
			IntPtr SetLEDSettings = Marshal.AllocHGlobal( Marshal.SizeOf( SetLEDSettingsData ));
			Marshal.StructureToPtr( SetLEDSettingsData, SetLEDSettings, false );

			// Allocation, filling and deallocation all take the pointer 76 bytes into the settings
			// buffer, so all three calls must use the same offset. The table is deallocated only
			// inside this branch, that is, only when allocation succeeded.
			if ( HIDCtrl.AllocateLedV2GroupingPatternAndColour( SetLEDSettings + 76 , nArray_LedGrouping, nFlags ) == HRes.S_OK )
			{
				for ( int iGroupArray = 0; iGroupArray < nArray_LedGrouping; iGroupArray++ )
				{
					// With zero keys this array is empty and the copy loop does not run.
					int[]	LEDGrouping = new int[nNumLEDKeys];
					int		iNumLEDKeys;
					for ( iNumLEDKeys = 0; iNumLEDKeys < nNumLEDKeys; iNumLEDKeys++ )
					{
						LEDGrouping[iNumLEDKeys] = LEDGroupingTable[iGroupArray, iNumLEDKeys + 1];
					}

					// An empty group gets a null pointer instead of an allocation, which matters
					// because LEDGrouping[0] in the size expression would throw on an empty array.
					if ( nNumLEDKeys == 0 )
					{					
						pArray_LedGrouping = IntPtr.Zero;
					}
					else
					{
						pArray_LedGrouping = Marshal.AllocHGlobal( Marshal.SizeOf( LEDGrouping[0] ) * nNumLEDKeys );
						// Copying a native array from a managed array
						Marshal.Copy( LEDGrouping, 0, pArray_LedGrouping, nNumLEDKeys );
					}

					// One colour row is enough because only group 0 is filled here, and
					// iGroupArray never exceeds 0 in this loop.
					int nCount = 1;
					CTColour[,] KBColour = new CTColour[nCount,nArray_LedColourLayer];
					
					// Static fills only the start-colour slot from the KBSolo fields; other
					// patterns fill the start slot and slots 1 to 6 from KBGroup0, matching the
					// seven-layer count chosen above.
					if ( APattern == CTLED_Pattern.CTLED_Pattern_Static )
					{
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bAlpha = KBSoloAlpha0;
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bRed   = KBSoloRed0;
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bGreen = KBSoloGreen0;
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bBlue  = KBSoloBlue0;		
					}
					else
					{
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bAlpha = KBGroup0Alpha0;
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bRed   = KBGroup0Red0;
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bGreen = KBGroup0Green0;
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bBlue  = KBGroup0Blue0;
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_1].bAlpha = KBGroup0Alpha1;
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_1].bRed   = KBGroup0Red1;
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_1].bGreen = KBGroup0Green1;
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_1].bBlue  = KBGroup0Blue1;
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_2].bAlpha = KBGroup0Alpha2;
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_2].bRed   = KBGroup0Red2;
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_2].bGreen = KBGroup0Green2;
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_2].bBlue  = KBGroup0Blue2;
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_3].bAlpha = KBGroup0Alpha3;
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_3].bRed   = KBGroup0Red3;
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_3].bGreen = KBGroup0Green3;
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_3].bBlue  = KBGroup0Blue3;
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_4].bAlpha = KBGroup0Alpha4;
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_4].bRed   = KBGroup0Red4;
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_4].bGreen = KBGroup0Green4;
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_4].bBlue  = KBGroup0Blue4;
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_5].bAlpha = KBGroup0Alpha5;
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_5].bRed   = KBGroup0Red5;
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_5].bGreen = KBGroup0Green5;
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_5].bBlue  = KBGroup0Blue5;
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_6].bAlpha = KBGroup0Alpha6;
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_6].bRed   = KBGroup0Red6;
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_6].bGreen = KBGroup0Green6;
						KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_6].bBlue  = KBGroup0Blue6;
					}

					// The group's row is copied into a flat array so each CTColour can be
					// marshalled in turn; layer n is written at n times the struct size from the
					// buffer start, so with a struct size of s, layer 3 starts at byte 3s.
					CTColour[] Colour = new CTColour[(int)nArray_LedColourLayer];
					for ( int nColourIndex = 0; nColourIndex < (int)nArray_LedColourLayer; nColourIndex++ )
					{
						Colour[nColourIndex] = KBColour[iGroupArray,nColourIndex];
					}
					pArray_LedColourLayer = Marshal.AllocHGlobal( Marshal.SizeOf( Colour[0] ) * (int)nArray_LedColourLayer );
					for ( int nColourIndex = 0; nColourIndex < (int)nArray_LedColourLayer; nColourIndex++ )
					{
						Marshal.StructureToPtr( Colour[nColourIndex], pArray_LedColourLayer + ( Marshal.SizeOf( Colour[0] ) * nColourIndex ), false );
					}

					// Arguments are the group index, its key count from column 0 (here 0), the key
					// pointer and the colour layers; the group pattern is Unknown because APattern
					// was already placed in patternLed with global mode on.
					nResult	= HIDCtrl.FillupLedV2GroupingPatternAndColour( SetLEDSettings + 76,
																		   (uint)iGroupArray,
																		   (uint)LEDGroupingTable[iGroupArray,0],
																		   pArray_LedGrouping,
																		   CTLED_Pattern.CTLED_Pattern_Unknown,
																		   nArray_LedColourLayer,
																		   pArray_LedColourLayer,
																		   nFlags );
					// A failed fill stops the loop and leaves nResult non-OK, which skips the send
					// below.
					if ( nResult != HRes.S_OK )
					{
						break;
					}
					// Per-group buffers are released after each successful fill; FreeHGlobal on
					// IntPtr.Zero, as for the empty group, does nothing.
					Marshal.FreeHGlobal( pArray_LedGrouping );
					Marshal.FreeHGlobal( pArray_LedColourLayer );
				}
					
				// The block is sent only after every group was filled successfully.
				if ( nResult == HRes.S_OK )
				{
					nResult = HIDCtrl.SetGeneralControlParam( SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetLedV2Settings, SetLEDSettings, nFlags );
				}

				// Deallocation follows the send whether or not it succeeded, and must come before
				// the settings buffer that holds the table is freed.
				HIDCtrl.DeallocateLedV2GroupingPatternAndColour( SetLEDSettings + 76, nFlags );
			}
			Marshal.FreeHGlobal( SetLEDSettings );
			
			if ( nResult == HRes.S_OK )
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Splits the LEDs into eight fixed groups, each with the pattern APattern and one solid
		/// colour: group n takes the KBGroup0 colour fields numbered n, so colour fields 0 to 7 map
		/// onto the eight table rows. Global mode is off and the block's own pattern carries its
		/// ignore flag, so the pattern travels in each group's fill call instead. Returns true only
		/// when every fill and the final send return S_OK.
		/// </summary>
		private bool LEDGrouping_EightLEDGroupForKeyboard( CTLED_Pattern APattern, CTLED_PatternDirection APatternDirection, CTLED_PatternDirectionFlag ADirectionFlag, uint ATimingBPS )
		{
			uint					nResult					= HRes.E_FAIL;
			uint					nFlags					= 0x0;
			uint[,]					LEDGroupingTable		= null;
			// Eight groups, one per row of LEDGroupingTable; both tables below have exactly eight
			// rows, and the loop reads one row per group.
			uint					nArray_LedGrouping		= 8;

			// Key slots read per row: a keyboard reads 18 indexes after the count column of its
			// 19-column table; any other device category reads 2 from its 3-column table.
			int						nNumLEDKeys = 18;
			if (nDeviceCategory == DeviceCategory.Keyboard)
				nNumLEDKeys = 18;
			else
				nNumLEDKeys = 2;	

			// Each row is the group's key count followed by LED indexes, padded with
			// UInt32.MaxValue so every row has the same width, as a rectangular array needs. For
			// example, the first keyboard row has count 15 with the 15 indexes 0, 1, 13 … 76 and
			// then three padding entries, and the last row has count 1 with the single index 126.
			// In the short table, one-key rows pad their second slot the same way.
			if (nDeviceCategory == DeviceCategory.Keyboard)
				LEDGroupingTable = new uint[,] {
					{ 15, 0, 1, 13, 14, 15, 29, 30, 31, 44, 45, 59, 60, 74, 75, 76, UInt32.MaxValue, UInt32.MaxValue, UInt32.MaxValue }, 
					{ 15, 2, 3, 16, 17, 18, 32, 33, 34, 46, 47, 48, 62, 63, 64, 77, UInt32.MaxValue, UInt32.MaxValue, UInt32.MaxValue }, 
					{ 16, 4, 5, 6, 19, 20, 21, 35, 36, 37, 49, 50, 51, 65, 66, 67, 80, UInt32.MaxValue, UInt32.MaxValue},
					{ 15, 7, 8, 22, 23, 24, 38, 39, 40, 52, 53, 54, 68, 69, 70, 84, UInt32.MaxValue, UInt32.MaxValue, UInt32.MaxValue }, 
					{ 18, 9, 10, 11, 12, 25, 26, 28, 41, 42, 43, 55, 56, 58, 71, 73, 85, 86, 87 },
					// 2nd row of inner control panel
					{ 13, 109, 117, 125, 100, 99, 98, 108, 107, 106, 115, 116, 124, 123, UInt32.MaxValue, UInt32.MaxValue, UInt32.MaxValue, UInt32.MaxValue, UInt32.MaxValue },
					// 3rd row of inner control panel
					{ 17, 97, 96, 95, 94, 105, 104, 103, 102, 113, 112, 111, 114, 120, 119, 118, 122, 121, UInt32.MaxValue },
					// 4th row of inner control panel
					{  1, 126, UInt32.MaxValue, UInt32.MaxValue, UInt32.MaxValue, UInt32.MaxValue, UInt32.MaxValue, UInt32.MaxValue, UInt32.MaxValue, UInt32.MaxValue, UInt32.MaxValue, UInt32.MaxValue, UInt32.MaxValue, UInt32.MaxValue, UInt32.MaxValue, UInt32.MaxValue, UInt32.MaxValue, UInt32.MaxValue, UInt32.MaxValue } 
				};
			else
				LEDGroupingTable = new uint[,] {
					{ 2, 10, 9 }, 
					{ 2, 8, 7 },
					{ 1, 6, UInt32.MaxValue },
					{ 1, 5, UInt32.MaxValue },
					{ 1, 4, UInt32.MaxValue }, 
					{ 2, 3, 2 },
					{ 2, 1, 0 },
					{ 1, 0x80000001, UInt32.MaxValue } 
				};
			
			// One colour layer per group: each group is a single colour taken from the KBColour
			// row matching its index.
			uint					nArray_LedColourLayer	= 1;
			
			SETGENERALCONTROLPARAM_SetLedV2Settings SetLEDSettingsData = new SETGENERALCONTROLPARAM_SetLedV2Settings();
			InitGetSetLedV2Settings( ref SetLEDSettingsData );

			SetLEDSettingsData.fIgnoreProfileID				= bSetProfileID ? false : true;
			SetLEDSettingsData.dwProfileIDMain 				= nProfileMainID;
			SetLEDSettingsData.dwProfileIDSub				= nProfileSubID;
			SetLEDSettingsData.fPersistent 					= true;				
			SetLEDSettingsData.fIgnoreMasterLedState		= bKeyboardOnOffAvailable ? false : true;// This is used to turn the LEDs on or off
			SetLEDSettingsData.dwMasterLedState				= 1;
			
			SetLEDSettingsData.dwLedIndex					= UInt32.MaxValue;	// Set for all LEDs in the device
			SetLEDSettingsData.fGlobalPatternMode			= false;
			SetLEDSettingsData.fIgnorePattern				= true;				// Ignore the settings for this pattern if true
			SetLEDSettingsData.patternLed 					= CTLED_Pattern.CTLED_Pattern_Unknown;	// Animation mode for LEDs, like breathing or throbbing
			// Direction settings still depend on APattern being wave, exactly as in the
			// single-group write.
			SetLEDSettingsData.fIgnorePatternDirection		= APattern == CTLED_Pattern.CTLED_Pattern_Wave ? false : true;
			SetLEDSettingsData.directionLed 				= APatternDirection;
			SetLEDSettingsData.fIgnorePatternDirectionFlag	= APattern == CTLED_Pattern.CTLED_Pattern_Wave ? false : true;
			SetLEDSettingsData.flagLedPatternDirection		= ADirectionFlag;
			SetLEDSettingsData.fIgnorePeriodicTime			= false;
			SetLEDSettingsData.dwPeriodicTimeInMilliseconds 		= 0;
			SetLEDSettingsData.dwPeriodicTimeInCyclesPerMinute	= ATimingBPS;
			SetLEDSettingsData.fIgnoreColour					= false;

			// As in the single-group write, this is recorded before the device call, so here it
			// becomes false even if the write fails.
			bGlobalPatternMode = SetLEDSettingsData.fGlobalPatternMode;

			IntPtr SetLEDSettings = Marshal.AllocHGlobal( Marshal.SizeOf( SetLEDSettingsData ));
			Marshal.StructureToPtr( SetLEDSettingsData, SetLEDSettings, false );
			
			// Space for eight groups is requested; the loop below fills indexes 0 to 7 into it.
			if ( HIDCtrl.AllocateLedV2GroupingPatternAndColour( SetLEDSettings + 76 , nArray_LedGrouping, nFlags ) == HRes.S_OK ) 
			{
				for ( int iGroupArray = 0; iGroupArray < nArray_LedGrouping; iGroupArray++ )
				{
					int nNumLEDKeysBasedOnDevice = nNumLEDKeys;

					int[]	LEDGrouping		= new int[nNumLEDKeysBasedOnDevice];
					int		iNumLEDKeys;
					for ( iNumLEDKeys=0; iNumLEDKeys<nNumLEDKeysBasedOnDevice; iNumLEDKeys++)
					{
						// Every slot is copied, padding included, and the uint values are cast to
						// int, so in the default unchecked context UInt32.MaxValue padding becomes
						// -1; the fill call receives the count from column 0 separately.
						LEDGrouping[iNumLEDKeys] = (int)LEDGroupingTable[iGroupArray,iNumLEDKeys + 1];
					}

					// Copying a native array from a managed array
					pArray_LedGrouping = Marshal.AllocHGlobal( ( Marshal.SizeOf( LEDGrouping[0] ) * nNumLEDKeysBasedOnDevice));				
					Marshal.Copy( LEDGrouping, 0, pArray_LedGrouping, nNumLEDKeysBasedOnDevice);

					// All eight rows are filled on each pass and the row at iGroupArray is picked
					// below; for group 5, that is the KBGroup0 alpha, red, green and blue fields
					// numbered 5.
					int nCount = (int)nArray_LedGrouping;
					CTColour[,] KBColour = new CTColour[nCount,nArray_LedColourLayer];
					
					KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bAlpha = KBGroup0Alpha0;
					KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bRed   = KBGroup0Red0;
					KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bGreen = KBGroup0Green0;
					KBColour[0,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bBlue  = KBGroup0Blue0;
					KBColour[1,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bAlpha = KBGroup0Alpha1;
					KBColour[1,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bRed   = KBGroup0Red1;
					KBColour[1,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bGreen = KBGroup0Green1;
					KBColour[1,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bBlue  = KBGroup0Blue1;
					KBColour[2,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bAlpha = KBGroup0Alpha2;
					KBColour[2,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bRed   = KBGroup0Red2;
					KBColour[2,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bGreen = KBGroup0Green2;
					KBColour[2,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bBlue  = KBGroup0Blue2;
					KBColour[3,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bAlpha = KBGroup0Alpha3;
					KBColour[3,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bRed   = KBGroup0Red3;
					KBColour[3,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bGreen = KBGroup0Green3;
					KBColour[3,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bBlue  = KBGroup0Blue3;
					KBColour[4,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bAlpha = KBGroup0Alpha4;
					KBColour[4,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bRed   = KBGroup0Red4;
					KBColour[4,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bGreen = KBGroup0Green4;
					KBColour[4,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bBlue  = KBGroup0Blue4;
					KBColour[5,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bAlpha = KBGroup0Alpha5;
					KBColour[5,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bRed   = KBGroup0Red5;
					KBColour[5,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bGreen = KBGroup0Green5;
					KBColour[5,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bBlue  = KBGroup0Blue5;
					KBColour[6,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bAlpha = KBGroup0Alpha6;
					KBColour[6,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bRed   = KBGroup0Red6;
					KBColour[6,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bGreen = KBGroup0Green6;
					KBColour[6,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bBlue  = KBGroup0Blue6;
					KBColour[7,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bAlpha = KBGroup0Alpha7;
					KBColour[7,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bRed   = KBGroup0Red7;
					KBColour[7,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bGreen = KBGroup0Green7;
					KBColour[7,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bBlue  = KBGroup0Blue7;
					
					// Copies this group's single layer and marshals it into its own unmanaged
					// buffer.
					CTColour[] Colour = new CTColour[(int)nArray_LedColourLayer];
					for ( int nColourIndex = 0; nColourIndex < (int)nArray_LedColourLayer; nColourIndex++ )
					{
						Colour[nColourIndex] = KBColour[iGroupArray,nColourIndex];
					}
					pArray_LedColourLayer = Marshal.AllocHGlobal( Marshal.SizeOf(Colour[0]) * (int)nArray_LedColourLayer );
					for ( int nColourIndex = 0; nColourIndex < (int)nArray_LedColourLayer; nColourIndex++ )
					{
						Marshal.StructureToPtr( Colour[nColourIndex], pArray_LedColourLayer + ( Marshal.SizeOf( Colour[0] ) * nColourIndex ), false );
					}

 					// Unlike the single-group write, APattern is passed here, so each of the eight
 					// groups carries the pattern itself.
 					nResult	= HIDCtrl.FillupLedV2GroupingPatternAndColour( SetLEDSettings + 76,
																		   (uint)iGroupArray,
																		   (uint)LEDGroupingTable[iGroupArray,0],
																		   pArray_LedGrouping,
																		   APattern,
																		   nArray_LedColourLayer,
																		   pArray_LedColourLayer,
																		   nFlags );
					// A failed fill ends the loop; the send below is then skipped and false is
					// returned.
					if ( nResult != HRes.S_OK )
					{
						break;
					}
					// The group's buffers are released before the next pass reassigns the shared
					// pointer fields.
					Marshal.FreeHGlobal( pArray_LedGrouping );
					Marshal.FreeHGlobal( pArray_LedColourLayer );
				}
					
				if ( nResult == HRes.S_OK )
				{
					nResult = HIDCtrl.SetGeneralControlParam( SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetLedV2Settings, SetLEDSettings, nFlags );
				}

				// As in the single-group write, the table is deallocated after the send attempt
				// and before the settings buffer is freed.
				HIDCtrl.DeallocateLedV2GroupingPatternAndColour( SetLEDSettings + 76 , nFlags );
			}
			Marshal.FreeHGlobal( SetLEDSettings );
			
			if ( nResult == HRes.S_OK )
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gives each key in AButtonIDList its own one-key group, with the pattern from
		/// APatternList and colours either from AColorList or from the stored KB colour fields.
		/// APatternList, and AColorList when not null, are indexed by group, so they need at least
		/// as many items as AButtonIDList. nColourLayer sets how many colour layers each group
		/// sends; with AColorList only layer 0 is filled and any further layers go out as zero. The
		/// settings block itself has global mode off and its pattern, direction, direction flag and
		/// timing all marked as ignored.
		/// </summary>
		public bool LED_SetIndividualKeyForKeyboard( List<CTKEYBOARD_LEDIndex> AButtonIDList, List<CTLED_Pattern> APatternList, List<CTLED_PatternDirection> APatternDirectionList, List<CTLED_PatternDirectionFlag> ADirectionFlagList, List<uint> ATimingBPSList, List<Color> AColorList, int nColourLayer )
		{
			uint					nResult					= HRes.E_FAIL;
			uint					nFlags					= 0x0;
			int[,]					LEDGroupingTable		= null;
			int						nArray_LedGrouping		= AButtonIDList.Count;
			uint					nButtonIDCount			= 1;

			// Each row is a count of 1 followed by one key index, so the table is N by 2; two
			// buttons with indexes a and b give the rows {1, a} and {1, b}.
			LEDGroupingTable = new int[nArray_LedGrouping, nButtonIDCount + 1];
			LEDGroupingTable[0,0] = nArray_LedGrouping;
			for ( int iGroupArray = 0; iGroupArray < nArray_LedGrouping; iGroupArray++ )
			{
				LEDGroupingTable[iGroupArray, 0] = 1;
				// The enum value is cast to its integer LED index for the native key array.
				LEDGroupingTable[iGroupArray, 1] = (int)AButtonIDList[iGroupArray];
			}
			
			int						nArray_LedColourLayer	= nColourLayer;

			SETGENERALCONTROLPARAM_SetLedV2Settings SetLEDSettingsData = new SETGENERALCONTROLPARAM_SetLedV2Settings();
			InitGetSetLedV2Settings( ref SetLEDSettingsData );

			SetLEDSettingsData.fIgnoreProfileID				= bSetProfileID ? false : true;
			SetLEDSettingsData.dwProfileIDMain 				= nProfileMainID;
			SetLEDSettingsData.dwProfileIDSub				= nProfileSubID;
			SetLEDSettingsData.fPersistent 					= true;				
			SetLEDSettingsData.fIgnoreMasterLedState		= bKeyboardOnOffAvailable ? false : true;// This is used to turn the LEDs on or off
			SetLEDSettingsData.dwMasterLedState				= 1;
			
			SetLEDSettingsData.dwLedIndex					= UInt32.MaxValue;						// Set for all LEDs in the device
			SetLEDSettingsData.fGlobalPatternMode			= false;											
			// Of the fields below, only the colour is left without an ignore flag; the per-key
			// patterns travel in the fill calls instead.
			SetLEDSettingsData.fIgnorePattern				= true;								// Ignore the settings for this pattern if true
			SetLEDSettingsData.patternLed 					= CTLED_Pattern.CTLED_Pattern_Unknown;	// Animation mode for LEDs, like breathing or throbbing
			SetLEDSettingsData.fIgnorePatternDirection		= true;													// if moving lights, like wave
			SetLEDSettingsData.directionLed 				= CTLED_PatternDirection.CTLED_PatternDirection_Unknown;
			SetLEDSettingsData.fIgnorePatternDirectionFlag	= true;
			SetLEDSettingsData.flagLedPatternDirection 		= CTLED_PatternDirectionFlag.CTLED_PatternDirectionFlag_Unknown;
			SetLEDSettingsData.fIgnorePeriodicTime			= true;	
			SetLEDSettingsData.dwPeriodicTimeInMilliseconds 		= 0;
			SetLEDSettingsData.dwPeriodicTimeInCyclesPerMinute	= 0;
			SetLEDSettingsData.fIgnoreColour					= false;

			// After this write, bGlobalPatternMode reads false.
			bGlobalPatternMode = SetLEDSettingsData.fGlobalPatternMode;

			IntPtr SetLEDSettings = Marshal.AllocHGlobal( Marshal.SizeOf( SetLEDSettingsData ));
			Marshal.StructureToPtr( SetLEDSettingsData, SetLEDSettings, false );
			
			// One group per button is requested, so the fill loop must cover indexes 0 to Count
			// minus 1.
			if ( HIDCtrl.AllocateLedV2GroupingPatternAndColour( SetLEDSettings + 76 , (uint)nArray_LedGrouping, nFlags ) == HRes.S_OK ) 
			{
				int iNumLEDKeys = (int)nButtonIDCount;
				
				// Rows are at least seven wide so the fixed-colour branch below can write all
				// seven KBGroup0 slots even when fewer layers are sent; only the first
				// nColourLayer slots are copied out later. With more than seven layers the extra
				// slots exist but stay zero.
				CTColour [,] KBColour = new CTColour[nArray_LedGrouping, Math.Max( nArray_LedColourLayer, 7 ) ];
				for ( int iGroupArray = 0; iGroupArray < nArray_LedGrouping; iGroupArray++ )
				{
					int[]	LEDGrouping		= new int[iNumLEDKeys];
					int		iIndex;
					
					for ( iIndex=0; iIndex<iNumLEDKeys; iIndex++)
					{
						LEDGrouping[iIndex] = LEDGroupingTable[iGroupArray,iIndex + 1];
					}

					// Copying a native array from a managed array
					pArray_LedGrouping = Marshal.AllocHGlobal( ( Marshal.SizeOf( LEDGrouping[0] ) * iNumLEDKeys));
					Marshal.Copy( LEDGrouping, 0, pArray_LedGrouping, iNumLEDKeys);

					// Without AColorList the colours come from the stored fields: one layer takes
					// the KBSolo colour, two to seven layers take the KBGroup0 set, and any other
					// count leaves the row zero. With three layers, for instance, all seven slots
					// are written but only the first three are sent.
					if ( AColorList == null ) 
					{
						if ( nArray_LedColourLayer == 1 ) 
						{
							// Group 0
							// LEDs are all the same colour									
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bAlpha = KBSoloAlpha0;
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bRed   = KBSoloRed0;
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bGreen = KBSoloGreen0;
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bBlue  = KBSoloBlue0;
						}
						else if ( nArray_LedColourLayer > 1 && nArray_LedColourLayer <= 7 )
						{
							// Group 0
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bAlpha = KBGroup0Alpha0;
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bRed   = KBGroup0Red0;
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bGreen = KBGroup0Green0;
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_Start].bBlue  = KBGroup0Blue0;
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_1].bAlpha = KBGroup0Alpha1;
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_1].bRed   = KBGroup0Red1;
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_1].bGreen = KBGroup0Green1;
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_1].bBlue  = KBGroup0Blue1;
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_2].bAlpha = KBGroup0Alpha2;
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_2].bRed   = KBGroup0Red2;
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_2].bGreen = KBGroup0Green2;
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_2].bBlue  = KBGroup0Blue2;
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_3].bAlpha = KBGroup0Alpha3;
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_3].bRed   = KBGroup0Red3;
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_3].bGreen = KBGroup0Green3;
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_3].bBlue  = KBGroup0Blue3;
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_4].bAlpha = KBGroup0Alpha4;
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_4].bRed   = KBGroup0Red4;
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_4].bGreen = KBGroup0Green4;
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_4].bBlue  = KBGroup0Blue4;
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_5].bAlpha = KBGroup0Alpha5;
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_5].bRed   = KBGroup0Red5;
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_5].bGreen = KBGroup0Green5;
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_5].bBlue  = KBGroup0Blue5;
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_6].bAlpha = KBGroup0Alpha6;
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_6].bRed   = KBGroup0Red6;
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_6].bGreen = KBGroup0Green6;
							KBColour[iGroupArray,(int)CTLED_PatternColour.CTLED_PatternColour_6].bBlue  = KBGroup0Blue6;
						}
					}
					else
					{
						// from colour picker
						KBColour[iGroupArray,0].bAlpha = AColorList[iGroupArray].A;
						KBColour[iGroupArray,0].bRed   = AColorList[iGroupArray].R;
						KBColour[iGroupArray,0].bGreen = AColorList[iGroupArray].G;
						KBColour[iGroupArray,0].bBlue  = AColorList[iGroupArray].B;

					}
					
					// Zero layers send a null colour pointer, since new CTColour[0] would make the
					// Colour[0] size lookup below throw.
					if (nArray_LedColourLayer == 0)
					{
						pArray_LedColourLayer = IntPtr.Zero;
					}
					else
					{
						CTColour[] Colour = new CTColour[(int)nArray_LedColourLayer];
						for ( int nColourIndex = 0; nColourIndex < (int)nArray_LedColourLayer; nColourIndex++ )
						{
							Colour[nColourIndex] = KBColour[iGroupArray,nColourIndex];
						}

						pArray_LedColourLayer = Marshal.AllocHGlobal( Marshal.SizeOf( Colour[0] ) * (int)nArray_LedColourLayer );
						for ( int nColourIndex = 0; nColourIndex < (int)nArray_LedColourLayer; nColourIndex++ )
						{
							Marshal.StructureToPtr( Colour[nColourIndex], pArray_LedColourLayer + ( Marshal.SizeOf( Colour[0] ) * nColourIndex ), false );
						}
					}

					// Each group carries its own pattern from APatternList and a key count of 1
					// from column 0.
					nResult	= HIDCtrl.FillupLedV2GroupingPatternAndColour( SetLEDSettings + 76,
																		   (uint)iGroupArray,
																		   (uint)LEDGroupingTable[iGroupArray,0],
																		   pArray_LedGrouping,
																		   APatternList[iGroupArray],
																		   (uint)nArray_LedColourLayer,
																		   pArray_LedColourLayer,
																		   nFlags );
					// Freed before the result is checked, so a failed fill releases these buffers
					// too; FreeHGlobal on IntPtr.Zero does nothing.
					Marshal.FreeHGlobal( pArray_LedGrouping );
					Marshal.FreeHGlobal( pArray_LedColourLayer );
					if ( nResult != HRes.S_OK )
					{
						break;
					}
					
				}
				
				// Sent only when every group was filled.
				if ( nResult == HRes.S_OK )
				{
					nResult = HIDCtrl.SetGeneralControlParam( SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetLedV2Settings, SetLEDSettings, nFlags );
				}

				HIDCtrl.DeallocateLedV2GroupingPatternAndColour( SetLEDSettings + 76 , nFlags );
			}
			Marshal.FreeHGlobal( SetLEDSettings );
			
			if ( nResult == HRes.S_OK )
			{
				return true;
			}
			return false;
		}
		
		// Gets the current keyboard profile id
		public bool GetCurrentKeyboardProfileID( ref uint nMainID, ref uint nSubID )
		{
			// Reads the settings block back with the profile ID included, stores the main and sub
			// IDs in nProfileMainID and nProfileSubID for later writes, and copies them to the ref
			// arguments. On a failed call or an exception both ref arguments become
			// UInt32.MaxValue, the stored fields keep their old values, and false is returned.
			uint					nResult					= HRes.E_FAIL;
			uint					nFlags					= 0x0;

			GETGENERALCONTROLPARAM_GetLedV2Settings GetLEDSettingsData = new GETGENERALCONTROLPARAM_GetLedV2Settings();
			InitGetSetLedV2Settings( ref GetLEDSettingsData );
			// Clearing the ignore flag asks the read to include the profile IDs; other fields keep
			// their InitGetSetLedV2Settings values.
			GetLEDSettingsData.fIgnoreProfileID			= false;		
			IntPtr GetLEDSettings = Marshal.AllocHGlobal( Marshal.SizeOf( GetLEDSettingsData ));
			Marshal.StructureToPtr( GetLEDSettingsData, GetLEDSettings, false );

			// The colour structure inside the buffer is initialised before the read and released
			// after it.
			nResult = HIDCtrl.InitialiseLedV2ColourStructure( GetLEDSettings + 76, nFlags );

			try
			{
				// Each failure path releases the colour structure before freeing the buffer that
				// contains it, the same order as the success path below.
				nResult = HIDCtrl.GetGeneralControlParam( GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetLedV2Settings, GetLEDSettings, nFlags );
				if ( nResult != HRes.S_OK )
				{
					HIDCtrl.ReleaseLedV2ColourStructure( GetLEDSettings + 76, nFlags );
					Marshal.FreeHGlobal( GetLEDSettings );
					nMainID = UInt32.MaxValue;
					nSubID = UInt32.MaxValue;
					return false;
				}

			}
			catch (Exception ex)
			{
				// Exceptions from the native call are logged and turned into a false return with
				// the same cleanup as a failed result.
				Util.PrintDebug(ex.Message);
				HIDCtrl.ReleaseLedV2ColourStructure( GetLEDSettings + 76, nFlags );
				Marshal.FreeHGlobal( GetLEDSettings );
				nMainID = UInt32.MaxValue;
				nSubID = UInt32.MaxValue;
				return false;
			}

			// The buffer is copied back into the managed struct before the colour structure is
			// released and the memory freed, because after FreeHGlobal its contents can no longer
			// be read.
			GetLEDSettingsData = (GETGENERALCONTROLPARAM_GetLedV2Settings)Marshal.PtrToStructure( GetLEDSettings, typeof( GETGENERALCONTROLPARAM_GetLedV2Settings ));
			HIDCtrl.ReleaseLedV2ColourStructure( GetLEDSettings + 76, nFlags );
			Marshal.FreeHGlobal( GetLEDSettings );
			
			// These fields feed dwProfileIDMain and dwProfileIDSub in every LED write in this
			// class.
			nProfileMainID = GetLEDSettingsData.dwProfileIDMain;
			nProfileSubID  = GetLEDSettingsData.dwProfileIDSub;
			nMainID = nProfileMainID;
			nSubID = nProfileSubID;

			return true;
		}
		
		// Gets whether the keyboard LEDs are on
		public bool GetIsKeyboardLEDOn( ref bool ALightingOn )
		{
			// Cleared first, so a failed read leaves later LED writes with their master LED state
			// ignored; it is set again only at the end of a successful read.
			bKeyboardOnOffAvailable = false;

			uint					nResult					= HRes.E_FAIL;
			uint					nFlags					= 0x0;

			GETGENERALCONTROLPARAM_GetLedV2Settings GetLEDSettingsData = new GETGENERALCONTROLPARAM_GetLedV2Settings();
			InitGetSetLedV2Settings( ref GetLEDSettingsData );
			// The master LED state's ignore flag is cleared so that the read includes it.
			GetLEDSettingsData.fIgnoreMasterLedState = false;		
			IntPtr GetLEDSettings = Marshal.AllocHGlobal( Marshal.SizeOf( GetLEDSettingsData ));
			Marshal.StructureToPtr( GetLEDSettingsData, GetLEDSettings, false );

			nResult = HIDCtrl.InitialiseLedV2ColourStructure( GetLEDSettings + 76, nFlags );

			try
			{
			nResult = HIDCtrl.GetGeneralControlParam( GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetLedV2Settings, GetLEDSettings, nFlags );
			if ( nResult != HRes.S_OK )
			{
				HIDCtrl.ReleaseLedV2ColourStructure( GetLEDSettings + 76, nFlags );
				Marshal.FreeHGlobal( GetLEDSettings );
				return false;
			}
			}
			catch (Exception ex)
			{
				Util.PrintDebug(ex.Message);
				HIDCtrl.ReleaseLedV2ColourStructure( GetLEDSettings + 76, nFlags );
				Marshal.FreeHGlobal( GetLEDSettings );
				return false;
			}

			GetLEDSettingsData = (GETGENERALCONTROLPARAM_GetLedV2Settings)Marshal.PtrToStructure( GetLEDSettings, typeof( GETGENERALCONTROLPARAM_GetLedV2Settings ));
			HIDCtrl.ReleaseLedV2ColourStructure( GetLEDSettings + 76, nFlags );
			Marshal.FreeHGlobal( GetLEDSettings );
			// Only a value of exactly 1 counts as on, so 0 or any other value reads as off; on the
			// failure paths above, ALightingOn is never assigned.
			ALightingOn = GetLEDSettingsData.dwMasterLedState == 1 ? true : false;
			// Marks the on/off state as readable, which lets the LED writes send dwMasterLedState
			// instead of flagging it as ignored.
			bKeyboardOnOffAvailable = true;
			return true;
		}

		// Get to see if the device is on Global Mode
		// If global mode true, only one GUI colour wheel, otherwise need 7
		public bool GetIsLEDPatternModeGlobal( ref bool AIsGlobal )
		{
			// Reads the settings block back with every flag as InitGetSetLedV2Settings left it and
			// takes its fGlobalPatternMode. On success the value is stored in bGlobalPatternMode
			// and returned through AIsGlobal; on a failed call or an exception both keep their old
			// values and false is returned.
			uint					nResult					= HRes.E_FAIL;
			uint					nFlags					= 0x0;

			GETGENERALCONTROLPARAM_GetLedV2Settings GetLEDSettingsData = new GETGENERALCONTROLPARAM_GetLedV2Settings();
			InitGetSetLedV2Settings( ref GetLEDSettingsData );
			IntPtr GetLEDSettings = Marshal.AllocHGlobal( Marshal.SizeOf( GetLEDSettingsData ));
			Marshal.StructureToPtr( GetLEDSettingsData, GetLEDSettings, false );

			// Paired with ReleaseLedV2ColourStructure on each of the three exit paths below.
			nResult = HIDCtrl.InitialiseLedV2ColourStructure( GetLEDSettings + 76, nFlags );

			try
			{
				nResult = HIDCtrl.GetGeneralControlParam( GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetLedV2Settings, GetLEDSettings, nFlags );
				if ( nResult != HRes.S_OK )
				{
					HIDCtrl.ReleaseLedV2ColourStructure( GetLEDSettings + 76, nFlags );
					Marshal.FreeHGlobal( GetLEDSettings );
					return false;
				}

			}
			catch (Exception ex)
			{
				Util.PrintDebug(ex.Message);
				HIDCtrl.ReleaseLedV2ColourStructure( GetLEDSettings + 76, nFlags );
				Marshal.FreeHGlobal( GetLEDSettings );
				return false;
			}

			GetLEDSettingsData = (GETGENERALCONTROLPARAM_GetLedV2Settings)Marshal.PtrToStructure( GetLEDSettings, typeof( GETGENERALCONTROLPARAM_GetLedV2Settings ));
			HIDCtrl.ReleaseLedV2ColourStructure( GetLEDSettings + 76, nFlags );
			Marshal.FreeHGlobal( GetLEDSettings );
			// Replaces the mode last recorded by an LED write with the value read back from the
			// device.
			bGlobalPatternMode = GetLEDSettingsData.fGlobalPatternMode;
			AIsGlobal = bGlobalPatternMode;
			return true;
		}
	
	}
}

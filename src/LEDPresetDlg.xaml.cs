/*
 * Defines the data for an LED lighting preset: base identity fields, pattern and speed settings, a
 * two-dimensional colour grid, and an optional list of per-key entries. Both types are structs, so
 * assigning one copies its fields. The Color arrays and the per-key array are reference types,
 * however, so copies share those arrays. The per-key list is managed by CreateIndividualKeyInfo,
 * which sizes it, and AddIndividualKeyInfo, which grows it by one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

namespace Meltazo
{
    /// <summary>
    /// Settings for one key. The constructor starts ButtonID at UInt32.MaxValue and builds a 1 by 1
    /// colour grid.
    /// </summary>
    public struct LEDIndividualKeyInfo
    {
        public UInt32 ButtonID;
        public UInt32 Pattern;
        public UInt32 Speed;
        public UInt32	ColorLayers;	// number of x
        public UInt32	ColorGroups;	// number of y
        public Color[,]	LEDColors;		// [x, y]

        /// <summary>
        /// Elements created by new LEDIndividualKeyInfo[n] skip this constructor. They get ButtonID
        /// 0 and a null LEDColors array.
        /// </summary>
        public LEDIndividualKeyInfo(UInt32 sizeX, UInt32 sizeY)
        {
            ButtonID = UInt32.MaxValue;
            Pattern = 0;
            Speed = 0;
            ColorLayers = 1;
            ColorGroups = 1;
            LEDColors = new Color[ColorLayers, ColorGroups];
        }
    };

    public struct LEDPresetInfo
    {
        // Base preset
        public LEDPresetType	PresetType;
        public string	FileName;
        public string	AvatarFileName;
        public string	DisplayName;
        public string  PresetID;
        public string SubPresetID;
        public bool		OnOff;

        // Details
        public bool		GlobalPattern;
        public UInt32   nNumIndividualKeys;
        public UInt32	Pattern;
        public UInt32	Direction;
        public UInt32   DirectionFlag;
        public UInt32	Speed;
        public UInt32   SpeedPulsate;
        public UInt32   SpeedBlink;
        public UInt32	ColorLayers;	// number of layers
        public UInt32	ColorGroups;	// number of groups
        /// <summary>
        /// The first index runs over ColorLayers (sizeX) and the second over ColorGroups (sizeY),
        /// as allocated in the constructor.
        /// </summary>
        public Color[,] LEDColors;	    // [groups, layers]
        public LEDIndividualKeyInfo[] individualKeyInfo;


        /// <summary>
        /// sizeX becomes ColorLayers and sizeY becomes ColorGroups. For example, (3, 4) gives a
        /// colour grid indexed [0..2, 0..3] with every entry set to default(Color).
        /// </summary>
        public LEDPresetInfo(UInt32 sizeX, UInt32 sizeY)
        {
            PresetType = LEDPresetType.PresetTypeFactory;
            FileName = "";
            AvatarFileName = "";
            DisplayName = "";
            PresetID = "";
            SubPresetID = "";
            OnOff = true;
            GlobalPattern = false;
            nNumIndividualKeys = 0;
            Pattern = 0;
            Direction = 0;
            DirectionFlag = 0; 
            Speed = 0;
            SpeedPulsate = 0;
            SpeedBlink = 0;
            ColorLayers = sizeX;
            ColorGroups = sizeY;
            LEDColors = new Color[ColorLayers, ColorGroups];
            individualKeyInfo = null;
        }

        /// <summary>
        /// Discards any existing entries and allocates a fresh array of default-valued entries. The
        /// nNumIndividualKeys parameter has the same name as the field.
        /// </summary>
        public void CreateIndividualKeyInfo(UInt32 nNumIndividualKeys)
        {
            this.ClearIndividualKeyInfo();

            // Because the count is unsigned, this is true only for zero, which leaves the list
            // null rather than empty.
            if (nNumIndividualKeys <= 0)
            {
                individualKeyInfo = null;
                return;
            }

            individualKeyInfo = new LEDIndividualKeyInfo[nNumIndividualKeys];
        }

        private void ClearIndividualKeyInfo()
        {
            if (individualKeyInfo != null)
            {
                individualKeyInfo = null;
            }
        }

        /// <summary>
        /// Appends by reallocating. With 2 existing entries, the array becomes length 3 and the new
        /// entry goes at index 2. With a null list, the result has length 1. Since this mutates the
        /// struct, calling it on a copy, such as a value read out of a collection, changes only
        /// that copy.
        /// </summary>
        public void AddIndividualKeyInfo(LEDIndividualKeyInfo ANewInfo)
        {
            int nCnt = 0; 
            LEDIndividualKeyInfo[] oldKeyInfo = null;
            if (individualKeyInfo != null)
            {
                nCnt = individualKeyInfo.Length;

                oldKeyInfo = new LEDIndividualKeyInfo[nCnt];
                for (int i = 0; i < nCnt; i++)
                {
                    oldKeyInfo[i] = individualKeyInfo[i];
                }
            }
            this.ClearIndividualKeyInfo();

            individualKeyInfo = new LEDIndividualKeyInfo[nCnt + 1];
            if (oldKeyInfo != null)
            {
                for (int i = 0; i < nCnt; i++)
                {
                    individualKeyInfo[i] = oldKeyInfo[i];
                }
                oldKeyInfo = null;
            }
            // The appended struct is copied in, but its LEDColors array is still shared with the
            // caller's value.
            individualKeyInfo[nCnt] = ANewInfo;
        }
    }
}

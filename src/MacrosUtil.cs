/*
 * Turns keyboard key indices, mouse button indices and a modifier bit field into the short labels
 * the user sees, and turns those labels back into key and button indices. FormatKeySequence builds
 * a "Ctrl + Shift + A" style string from one modifier field and three key indices, using
 * GetKeyNameFromKeyIndex for each key. Keys captured as WPF Key values travel the other way:
 * GetCharFromVirtualKey gives a label, GetHIDKeyFromVirtualKey turns that label into an enum
 * member suffix, and GetKeyIndexFromName parses it. The shared string constants and resource
 * lookups connect the two directions, so a label changed in one place must still be matched in the
 * others.
 */
using System;
using System.Windows.Input;
using static CTHIDRpALibrary;

namespace Meltazo
{
    /// <summary>
    /// Holds only static members, so it is used without an instance. The public arrays above are
    /// mutable static fields shared by every caller. keysModifier lists the same seven keys that
    /// GetModifierBitMask maps to a bit. keysReserve lists the same seventeen reserved indices that
    /// GetKeyNameFromKeyIndex names as the empty string. IsOneOf is the helper for testing a key
    /// against any of these lists.
    /// </summary>
    public class MacrosUtil
    {
        // Modifier Keys
        public static CTHIDRpALibrary.CTKEYBOARD_KeyIndex[] keysModifier = new CTHIDRpALibrary.CTKEYBOARD_KeyIndex[]
        {
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_LeftShift,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_RightShift,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_LeftCtrl,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_RightCtrl,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_LeftAlt,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_RightAlt,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_LeftWindows,
        };

        // Custom Buttons
        public static CTHIDRpALibrary.CTKEYBOARD_KeyIndex[] keysCustom = new CTHIDRpALibrary.CTKEYBOARD_KeyIndex[]
        {
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_M1,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_M2,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_M3,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_M4,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_M5,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Fn,
        };

        //Should not configure reserved keys
        public static CTHIDRpALibrary.CTKEYBOARD_KeyIndex[] keysReserve = new CTHIDRpALibrary.CTKEYBOARD_KeyIndex[]
        {
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved27,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved57,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved61,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved72,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved78,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved79,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved81,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved82,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved83,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved88,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved89,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved90,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved91,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved92,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved93,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved101,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved110
        };

        // keys with long name
        public static CTHIDRpALibrary.CTKEYBOARD_KeyIndex[] keysWithLongName = new CTHIDRpALibrary.CTKEYBOARD_KeyIndex[]
        {
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Backspace,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Space,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Enter,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_LeftShift,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_RightShift,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_PadNumLock,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_PadFullstop,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Pad0,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Pad1,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Pad2,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Pad3,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Pad4,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Pad5,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Pad6,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Pad7,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Pad8,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Pad9,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_PadPlus,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_PadMinus,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_PadAsterisk,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_PadForwardSlash,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_PageUp,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_PageDown,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_PrintScreen,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Pause,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_ScrollLock,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_PadEnter,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_UpArrow,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_LeftArrow,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_RightArrow,
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_DownArrow
        };

        /// <summary>
        /// Returns true when obj equals some element of arr; Array.IndexOf compares with Equals.
        /// For the enum arrays above, obj must be a CTKEYBOARD_KeyIndex: a boxed integer with the
        /// same numeric value is a different type and does not match.
        /// </summary>
        public static bool IsOneOf(Array arr, object obj)
        {
            // For the zero-based arrays here, IndexOf returns -1 on a miss, so any index of 0 or
            // more counts as found.
            return Array.IndexOf(arr, obj) > -1;
        }

        public const string DefaultMacroName = "Macro";

        /// <summary>
        /// These labels are written by GetKeyNameFromKeyIndex and GetCharFromVirtualKey and matched
        /// again by substring in GetHIDKeyFromVirtualKey. Changing one changes both the displayed
        /// text and the parsing. Any new value must not contain, or be contained in, another label
        /// that GetHIDKeyFromVirtualKey checks earlier.
        /// </summary>
        public const string KeyWin = "Win";
        public const string KeyCapsLk = "CapsLk";
        public const string KeyPrtScr = "PrtScr";
        public const string KeyScrLk = "ScrLk";
        public const string KeyIns = "Ins";
        public const string KeyDel = "Del";
        public const string KeyPgUp = "PgUp";
        public const string KeyPgDn = "PgDn";
        public const string KeyNumLk = "NumLk";
        /// <summary>
        /// "Num/" holds "/", so GetHIDKeyFromVirtualKey has to test it before the plain "/" check;
        /// "Num-" and "Num." have the same link to "-" and ".".
        /// </summary>
        public const string KeyNumDiv = "Num/";
        public const string KeyNumMul = "Num*";
        public const string KeyNumMin = "Num-";
        public const string KeyNumPls = "Num+";
        public const string KeyNum0 = "Num0";
        public const string KeyNum1 = "Num1";
        public const string KeyNum2 = "Num2";
        public const string KeyNum3 = "Num3";
        public const string KeyNum4 = "Num4";
        public const string KeyNum5 = "Num5";
        public const string KeyNum6 = "Num6";
        public const string KeyNum7 = "Num7";
        public const string KeyNum8 = "Num8";
        public const string KeyNum9 = "Num9";
        public const string KeyNumDec = "Num.";
        /// <summary>
        /// "NumEnter" holds none of the substrings GetHIDKeyFromVirtualKey looks for, so that
        /// method returns it unchanged.
        /// </summary>
        public const string KeyNumEnter = "NumEnter";

        /// <summary>
        /// dwParam1 is a modifier bit field in which each modifier has a left bit and a right bit.
        /// dwParam2 to dwParam4 are CTKEYBOARD_KeyIndex values. Modifiers are always written in the
        /// order Ctrl, Shift, Alt, Win, joined with " + ", and then the key names follow. Example:
        /// dwParam1 = 3 (Ctrl bit 1 plus Shift bit 2) with dwParam2 = the A index and the other two
        /// set to a reserved index gives "Ctrl + Shift + A".
        /// </summary>
        public static string FormatKeySequence(uint dwParam1, uint dwParam2, uint dwParam3, uint dwParam4)
        {
            // s stays empty until something is appended, and the later steps use that emptiness to
            // decide whether a " + " separator is needed.
            string s = "";

            // Bits 1 and 16 are the left and right Ctrl masks returned by GetModifierBitMask.
            // Either bit, or both, produces a single "Ctrl", so a label never says which side was
            // pressed.
            if ((dwParam1 & 1u) > 0 ||
                (dwParam1 & 16u) > 0)
            {
                s += "Ctrl";
            }

            // Bits 2 and 32 are the left and right Shift masks from GetModifierBitMask.
            if ((dwParam1 & 2u) > 0 ||
                (dwParam1 & 32u) > 0)
            {
                // The separator is added only when an earlier modifier was written. For example,
                // dwParam1 = 2 alone gives "Shift", not " + Shift".
                s += String.IsNullOrEmpty(s) ? "Shift" : " + Shift";
            }

            // Bits 4 and 64 are the left and right Alt masks from GetModifierBitMask.
            if ((dwParam1 & 4u) > 0 ||
                (dwParam1 & 64u) > 0)
            {
                s += String.IsNullOrEmpty(s) ? "Alt" : " + Alt";
            }

            // Bit 8 is the LeftWindows mask from GetModifierBitMask. Bit 128 is also read as Win
            // here, although GetModifierBitMask returns it for no key.
            if ((dwParam1 & 8u) > 0 ||
                (dwParam1 & 128u) > 0)
            {
                // KeyWin is used for the first modifier and the literal "Win" after a separator.
                // Both are the same text today, so editing KeyWin alone would make the two forms
                // differ.
                s += String.IsNullOrEmpty(s) ? MacrosUtil.KeyWin : " + Win";
            }

            // The raw values are cast without checking; a value with no named case below gets an
            // empty name.
            CTKEYBOARD_KeyIndex key1 = (CTKEYBOARD_KeyIndex)dwParam2;
            CTKEYBOARD_KeyIndex key2 = (CTKEYBOARD_KeyIndex)dwParam3;
            CTKEYBOARD_KeyIndex key3 = (CTKEYBOARD_KeyIndex)dwParam4;
            // Reserved and unmapped indices come back as the empty string, and the appends below
            // skip empty names. That is how an unused key slot stays out of the label.
            string key1Name = GetKeyNameFromKeyIndex(key1);
            string key2Name = GetKeyNameFromKeyIndex(key2);
            string key3Name = GetKeyNameFromKeyIndex(key3);
            // Only the left-hand names carry "L-", so LeftShift becomes "Shift" while RightShift
            // keeps "R-Shift". This lets a left modifier key match the bare modifier words written
            // above.
            key1Name = key1Name.Replace("L-", ""); // Omit the Left prefix
            key2Name = key2Name.Replace("L-", "");
            key3Name = key3Name.Replace("L-", "");
            // With no modifier bits, key1Name starts the string without a separator, and each
            // non-empty later key is appended with " + ".
            if (String.IsNullOrEmpty(s))
            {
                s = key1Name;
                s += (!String.IsNullOrEmpty(key2Name)) ? " + " + key2Name : "";
                s += (!String.IsNullOrEmpty(key3Name)) ? " + " + key3Name : "";
            }
            else
            {
                // A key name is skipped only when it equals the whole string built so far.
                // Example: dwParam1 = 1 and key1 = LeftCtrl gives s = "Ctrl" and key1Name = "Ctrl"
                // after the prefix strip, so the result is "Ctrl" rather than "Ctrl + Ctrl". Once
                // s holds two or more parts, no key name can equal it.
                s += (!String.IsNullOrEmpty(key1Name) && s != key1Name) ? " + " + key1Name : "";
                s += (!String.IsNullOrEmpty(key2Name) && s != key2Name) ? " + " + key2Name : "";
                s += (!String.IsNullOrEmpty(key3Name) && s != key3Name) ? " + " + key3Name : "";
            }
            // Returns the empty string when no modifier bit is set and all three indices have
            // empty names.
            return s;
        }

        /// <summary>
        /// Maps one keyboard index to its display label. Letters, digits and punctuation are fixed
        /// literals, several keys use the shared constants, and some keys go through
        /// GetResourceString, so their text follows the application's resources. The left Shift,
        /// Ctrl and Alt names carry an "L-" prefix that FormatKeySequence removes.
        /// </summary>
        public static String GetKeyNameFromKeyIndex(CTKEYBOARD_KeyIndex nKeyIdx)
        {
            String sRetVal = "";

            // The switch has no default case, so any index without a case, including
            // NotApplicable, leaves sRetVal as "".
            switch (nKeyIdx)
            {
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Esc:
                    sRetVal = "Esc";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_F1:
                    sRetVal = "F1";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_F2:
                    sRetVal = "F2";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_F3:
                    sRetVal = "F3";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_F4:
                    sRetVal = "F4";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_F5:
                    sRetVal = "F5";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_F6:
                    sRetVal = "F6";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_F7:
                    sRetVal = "F7";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_F8:
                    sRetVal = "F8";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_F9:
                    sRetVal = "F9";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_F10:
                    sRetVal = "F10";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_F11:
                    sRetVal = "F11";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_F12:
                    sRetVal = "F12";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_M1:
                    sRetVal = "M1";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_BackQuote:
                    sRetVal = "`";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_1:
                    sRetVal = "1";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_2:
                    sRetVal = "2";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_3:
                    sRetVal = "3";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_4:
                    sRetVal = "4";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_5:
                    sRetVal = "5";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_6:
                    sRetVal = "6";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_7:
                    sRetVal = "7";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_8:
                    sRetVal = "8";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_9:
                    sRetVal = "9";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_0:
                    sRetVal = "0";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Minus:
                    sRetVal = "-";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Equal:
                    sRetVal = "=";
                    break;
                // Every reserved index maps to "", the same set as keysReserve, so a reserved slot
                // disappears from a formatted sequence.
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved27:
                    sRetVal = "";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Backspace:
                    // Resource-backed names such as this one are compared by exact equality or by
                    // substring in GetHIDKeyFromVirtualKey, so changing a resource value can
                    // change how a label is parsed back.
                    sRetVal = MeltazoUtil.GetResourceString("resStrBackspace");
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_M2:
                    sRetVal = "M2";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Tab:
                    sRetVal = MeltazoUtil.GetResourceString("resStrTab");
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Q:
                    sRetVal = "Q";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_W:
                    sRetVal = "W";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_E:
                    sRetVal = "E";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_R:
                    sRetVal = "R";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_T:
                    sRetVal = "T";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Y:
                    sRetVal = "Y";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_U:
                    sRetVal = "U";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_I:
                    sRetVal = "I";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_O:
                    sRetVal = "O";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_P:
                    sRetVal = "P";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_OpenBracket:
                    sRetVal = "[";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_ClosedBracket:
                    sRetVal = "]";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_BackSlash:
                    sRetVal = "\\";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_M3:
                    sRetVal = "M3";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_CapsLock:
                    sRetVal = MacrosUtil.KeyCapsLk;
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_A:
                    sRetVal = "A";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_S:
                    sRetVal = "S";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_D:
                    sRetVal = "D";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_F:
                    sRetVal = "F";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_G:
                    sRetVal = "G";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_H:
                    sRetVal = "H";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_J:
                    sRetVal = "J";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_K:
                    sRetVal = "K";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_L:
                    sRetVal = "L";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Semicolon:
                    sRetVal = ";";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Apostrophe:
                    sRetVal = "'";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved57:
                    sRetVal = "";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Enter:
                    sRetVal = MeltazoUtil.GetResourceString("resStrEnter");
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_M4:
                    sRetVal = "M4";
                    break;
                // The "L-" prefix tells this key apart from RightShift in a single-key label;
                // FormatKeySequence strips it when building combinations.
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_LeftShift:
                    sRetVal = "L-Shift";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved61:
                    sRetVal = "";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Z:
                    sRetVal = "Z";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_X:
                    sRetVal = "X";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_C:
                    sRetVal = "C";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_V:
                    sRetVal = "V";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_B:
                    sRetVal = "B";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_N:
                    sRetVal = "N";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_M:
                    sRetVal = "M";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Comma:
                    sRetVal = ",";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Fullstop:
                    sRetVal = ".";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_ForwardSlash:
                    sRetVal = "/";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved72:
                    sRetVal = "";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_RightShift:
                    sRetVal = "R-Shift";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_M5:
                    sRetVal = "M5";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_LeftCtrl:
                    sRetVal = "L-Ctrl";
                    break;
                // Uses KeyWin so the label equals the "Win" written for the modifier bit. That
                // equality is what lets FormatKeySequence drop the duplicate in a Win-only
                // sequence.
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_LeftWindows:
                    sRetVal = MacrosUtil.KeyWin;
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_LeftAlt:
                    sRetVal = "L-Alt";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved78:
                    sRetVal = "";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved79:
                    sRetVal = "";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Space:
                    sRetVal = MeltazoUtil.GetResourceString("resStrSpace");
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved81:
                    sRetVal = "";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved82:
                    sRetVal = "";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved83:
                    sRetVal = "";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_RightAlt:
                    sRetVal = "R-Alt";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Fn:
                    sRetVal = "Fn";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Menu:
                    sRetVal = MeltazoUtil.GetResourceString("resStrMenu");
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_RightCtrl:
                    sRetVal = "R-Ctrl";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved88:
                    sRetVal = "";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved89:
                    sRetVal = "";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved90:
                    sRetVal = "";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved91:
                    sRetVal = "";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved92:
                    sRetVal = "";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved93:
                    sRetVal = "";
                    break;
                // The keypad keys reuse the Num constants, so GetHIDKeyFromVirtualKey can map
                // these labels back to their Pad names.
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_PadMinus:
                    sRetVal = MacrosUtil.KeyNumMin;
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_PadAsterisk:
                    sRetVal = MacrosUtil.KeyNumMul;
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_PadForwardSlash:
                    sRetVal = MacrosUtil.KeyNumDiv;
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_PadNumLock:
                    sRetVal = MacrosUtil.KeyNumLk;
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_PageUp:
                    sRetVal = MacrosUtil.KeyPgUp;
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Home:
                    sRetVal = MeltazoUtil.GetResourceString("resStrHome");
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Insert:
                    sRetVal = MacrosUtil.KeyIns;
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved101:
                    sRetVal = "";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_PadPlus:
                    sRetVal = MacrosUtil.KeyNumPls;
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Pad9:
                    sRetVal = MacrosUtil.KeyNum9;
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Pad8:
                    sRetVal = MacrosUtil.KeyNum8;
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Pad7:
                    sRetVal = MacrosUtil.KeyNum7;
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_PageDown:
                    sRetVal = MacrosUtil.KeyPgDn;
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_End:
                    sRetVal = MeltazoUtil.GetResourceString("resStrEnd");
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Delete:
                    sRetVal = MacrosUtil.KeyDel;
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_PrintScreen:
                    sRetVal = MacrosUtil.KeyPrtScr;
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Reserved110:
                    sRetVal = "";
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Pad6:
                    sRetVal = MacrosUtil.KeyNum6;
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Pad5:
                    sRetVal = MacrosUtil.KeyNum5;
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Pad4:
                    sRetVal = MacrosUtil.KeyNum4;
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Pad1:
                    sRetVal = MacrosUtil.KeyNum1;
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_UpArrow:
                    sRetVal = MeltazoUtil.GetResourceString("resStrUp");
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_LeftArrow:
                    sRetVal = MeltazoUtil.GetResourceString("resStrLeft");
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_ScrollLock:
                    sRetVal = MacrosUtil.KeyScrLk;
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_PadEnter:
                    sRetVal = MacrosUtil.KeyNumEnter;
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Pad3:
                    sRetVal = MacrosUtil.KeyNum3;
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Pad2:
                    sRetVal = MacrosUtil.KeyNum2;
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_PadFullstop:
                    sRetVal = MacrosUtil.KeyNumDec;
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Pad0:
                    sRetVal = MacrosUtil.KeyNum0;
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_RightArrow:
                    sRetVal = MeltazoUtil.GetResourceString("resStrRight");
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_DownArrow:
                    sRetVal = MeltazoUtil.GetResourceString("resStrDown");
                    break;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Pause:
                    sRetVal = MeltazoUtil.GetResourceString("resStrPause");
                    break;
            }
            // The result is never null; when there is no match it is "".
            return sRetVal;
        }

        /// <summary>
        /// Returns the single bit that FormatKeySequence reads for a modifier key: 1, 2, 4 and 8
        /// for left Ctrl, Shift, Alt and Windows, and 16, 32 and 64 for right Ctrl, Shift and Alt.
        /// Combining the results with | builds the dwParam1 field, for example LeftCtrl |
        /// RightShift = 1 | 32 = 33.
        /// </summary>
        public static UInt32 GetModifierBitMask(CTKEYBOARD_KeyIndex key)
        {
            switch (key)
            {
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_LeftCtrl:
                    return 1u;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_RightCtrl:
                    return 16u;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_LeftAlt:
                    return 4u;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_RightAlt:
                    return 64u;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_LeftShift:
                    return 2u;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_RightShift:
                    return 32u;
                case CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_LeftWindows:
                    return 8u;
                default:
                    break;
            }
            // UInt32.MaxValue marks a key that is not a modifier. Because every bit is set,
            // callers must test for it before OR-ing a result into a modifier field.
            return UInt32.MaxValue;
        }

        /// <summary>
        /// The inverse of GetModifierBitMask for one bit at a time.
        /// </summary>
        public static CTKEYBOARD_KeyIndex GetKeyIndexFromBitmask(UInt32 dwBitMask)
        {
            // Only a value with exactly one of the seven bits set matches. A combined mask such as
            // 3 (Ctrl plus Shift), or bit 128, falls through to NotApplicable.
            switch (dwBitMask)
            {
                case 1u:
                    return CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_LeftCtrl;
                case 16u:
                    return CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_RightCtrl;
                case 4u:
                    return CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_LeftAlt;
                case 64u:
                    return CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_RightAlt;
                case 2u:
                    return CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_LeftShift;
                case 32u:
                    return CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_RightShift;
                case 8u:
                    return CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_LeftWindows;
                default:
                    break;
            }
            return CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_NotApplicable;
        }

        /// <summary>
        /// Turns a WPF Key into the same style of label that GetKeyNameFromKeyIndex produces, so a
        /// captured key can be shown and later parsed by GetHIDKeyFromVirtualKey. Keys without a
        /// case fall back to the enum member name.
        /// </summary>
        public static string GetCharFromVirtualKey(Key key)
        {
            switch (key)
            {
                case Key.Escape:
                    return "Esc";
                case Key.D0:
                    return "0";
                case Key.D1:
                    return "1";
                case Key.D2:
                    return "2";
                case Key.D3:
                    return "3";
                case Key.D4:
                    return "4";
                case Key.D5:
                    return "5";
                case Key.D6:
                    return "6";
                case Key.D7:
                    return "7";
                case Key.D8:
                    return "8";
                case Key.D9:
                    return "9";
                // These go through the same resource strings as the key-index names, and
                // GetHIDKeyFromVirtualKey compares them by exact equality to get "Backspace" and
                // "Enter".
                case Key.Back:
                    return MeltazoUtil.GetResourceString("resStrBackspace");
                case Key.Capital:
                    return MacrosUtil.KeyCapsLk;
                case Key.Return:
                    return MeltazoUtil.GetResourceString("resStrEnter");

                // Prior and Next are the WPF names for Page Up and Page Down. Mapping them to the
                // shared PgUp and PgDn labels is what lets GetHIDKeyFromVirtualKey find "PageUp"
                // and "PageDown".
                case Key.Snapshot:
                    return MacrosUtil.KeyPrtScr;
                case Key.Insert:
                    return MacrosUtil.KeyIns;
                case Key.Delete:
                    return MacrosUtil.KeyDel;
                case Key.Prior:
                    return MacrosUtil.KeyPgUp;
                case Key.Next:
                    return MacrosUtil.KeyPgDn;

                // Each OEM key gets one fixed character, whatever the active keyboard layout
                // prints on it. The characters are the same ones GetHIDKeyFromVirtualKey looks
                // for, for example Oem4 gives "[", which later maps to OpenBracket.
                case Key.Oem3:
                    return "`";
                case Key.OemMinus:
                    return "-";
                case Key.OemPlus:
                    return "=";
                case Key.Oem4:
                    return "[";
                case Key.Oem6:
                    return "]";
                case Key.Oem5:
                    return "\\";
                case Key.Oem1:
                    return ";";
                case Key.Oem7:
                    return "'";
                case Key.OemComma:
                    return ",";
                case Key.OemPeriod:
                    return ".";
                case Key.Oem2:
                    return "/";

                case Key.Apps:
                    return MeltazoUtil.GetResourceString("resStrMenu");

                case Key.Scroll:
                    return MacrosUtil.KeyScrLk;
                case Key.NumLock:
                    return MacrosUtil.KeyNumLk;
                // The numpad operators and digits reuse the Num constants, so their labels match
                // the keypad labels from GetKeyNameFromKeyIndex.
                case Key.Divide:
                    return MacrosUtil.KeyNumDiv;
                case Key.Multiply:
                    return MacrosUtil.KeyNumMul;
                case Key.Subtract:
                    return MacrosUtil.KeyNumMin;
                case Key.Add:
                    return MacrosUtil.KeyNumPls;
                case Key.NumPad0:
                    return MacrosUtil.KeyNum0;
                case Key.NumPad1:
                    return MacrosUtil.KeyNum1;
                case Key.NumPad2:
                    return MacrosUtil.KeyNum2;
                case Key.NumPad3:
                    return MacrosUtil.KeyNum3;
                case Key.NumPad4:
                    return MacrosUtil.KeyNum4;
                case Key.NumPad5:
                    return MacrosUtil.KeyNum5;
                case Key.NumPad6:
                    return MacrosUtil.KeyNum6;
                case Key.NumPad7:
                    return MacrosUtil.KeyNum7;
                case Key.NumPad8:
                    return MacrosUtil.KeyNum8;
                case Key.NumPad9:
                    return MacrosUtil.KeyNum9;
                case Key.Decimal:
                    return MacrosUtil.KeyNumDec;

                // Left and right modifiers share one bare label with no side marker, so
                // GetHIDKeyFromVirtualKey can only map them back to the left-hand keys.
                case Key.LeftCtrl:
                    return "Ctrl";
                case Key.RightCtrl:
                    return "Ctrl";
                case Key.LeftAlt:
                    return "Alt";
                case Key.RightAlt:
                    return "Alt";
                case Key.LeftShift:
                    return "Shift";
                case Key.RightShift:
                    return "Shift";
                // Only LWin has a case. RWin falls to the default and returns "RWin".
                case Key.LWin:
                    return MacrosUtil.KeyWin;
                // The default covers keys such as letters, function keys, Tab, Home, End, Space
                // and the arrows: Key.A gives "A", Key.F5 gives "F5" and Key.Up gives "Up". These
                // names either equal an enum member suffix or hold a word that
                // GetHIDKeyFromVirtualKey looks for.
                default:
                    return key.ToString();
            }
        }

        /// <summary>
        /// Turns a label into the member suffix of CTKEYBOARD_KeyIndex, for GetKeyIndexFromName.
        /// The checks run top to bottom and the first match wins, so a label containing several
        /// known substrings maps to the earliest one. When nothing matches, the input is returned
        /// as it is, which works for labels that already equal a suffix, such as "A", "F5", "1" or
        /// "Esc".
        /// </summary>
        public static string GetHIDKeyFromVirtualKey(string strHotkey)
        {
            // Convert the LL Hook key to HID key
            if (strHotkey.Trim() == MeltazoUtil.GetResourceString("resStrBackspace"))
            {
                return "Backspace";
            }
            else if (strHotkey.Trim() == MeltazoUtil.GetResourceString("resStrEnter"))
            {
                return "Enter";
            }
            else if (strHotkey.Trim() == MeltazoUtil.GetResourceString("resStrMenu"))
            {
                return "Menu";
            }
            else if (strHotkey.Contains(KeyNumLk))
            {
                return "PadNumLock";
            }
            else if (strHotkey.Contains(KeyNumDiv))
            {
                return "PadForwardSlash";
            }
            else if (strHotkey.Contains(KeyNumMul))
            {
                return "PadAsterisk";
            }
            else if (strHotkey.Contains(KeyNumMin))
            {
                return "PadMinus";
            }
            else if (strHotkey.Contains(KeyNum0))
            {
                return "Pad0";
            }
            else if (strHotkey.Contains(KeyNum1))
            {
                return "Pad1";
            }
            else if (strHotkey.Contains(KeyNum2))
            {
                return "Pad2";
            }
            else if (strHotkey.Contains(KeyNum3))
            {
                return "Pad3";
            }
            else if (strHotkey.Contains(KeyNum4))
            {
                return "Pad4";
            }
            else if (strHotkey.Contains(KeyNum5))
            {
                return "Pad5";
            }
            else if (strHotkey.Contains(KeyNum6))
            {
                return "Pad6";
            }
            else if (strHotkey.Contains(KeyNum7))
            {
                return "Pad7";
            }
            else if (strHotkey.Contains(KeyNum8))
            {
                return "Pad8";
            }
            else if (strHotkey.Contains(KeyNum9))
            {
                return "Pad9";
            }
            else if (strHotkey.Contains(KeyNumPls))
            {
                return "PadPlus";
            }
            else if (strHotkey.Contains("Return"))
            {
                return "PadEnter";
            }
            else if (strHotkey.Contains(KeyNumDec))
            {
                return "PadFullstop";
            }
            else if (strHotkey.Contains(KeyPrtScr))
            {
                return "PrintScreen";
            }
            else if (strHotkey.Contains(KeyScrLk))
            {
                return "ScrollLock";
            }
            else if (strHotkey.Contains(KeyCapsLk))
            {
                return "CapsLock";
            }
            else if (strHotkey.Contains(KeyPgUp))
            {
                return "PageUp";
            }
            else if (strHotkey.Contains(KeyPgDn))
            {
                return "PageDown";
            }
            else if (strHotkey.Contains(KeyIns))
            {
                return "Insert";
            }
            else if (strHotkey.Contains(KeyDel))
            {
                return "Delete";
            }
            else if (strHotkey.Contains("`"))
            {
                return "BackQuote";
            }
            else if (strHotkey.Contains("-"))
            {
                return "Minus";
            }
            else if (strHotkey.Contains("="))
            {
                return "Equal";
            }
            else if (strHotkey.Contains("\\"))
            {
                return "BackSlash";
            }
            else if (strHotkey.Contains("["))
            {
                return "OpenBracket";
            }
            else if (strHotkey.Contains("]"))
            {
                return "ClosedBracket";
            }
            else if (strHotkey.Contains(";"))
            {
                return "Semicolon";
            }
            else if (strHotkey.Contains("'"))
            {
                return "Apostrophe";
            }
            else if (strHotkey.Contains(","))
            {
                return "Comma";
            }
            else if (strHotkey.Contains("."))
            {
                return "Fullstop";
            }
            else if (strHotkey.Contains("/"))
            {
                return "ForwardSlash";
            }
            else if (strHotkey.Contains("Menu"))
            {
                return "Menu";
            }
            else if (strHotkey.Contains("Up"))
            {
                return "UpArrow";
            }
            else if (strHotkey.Contains("Down"))
            {
                return "DownArrow";
            }
            else if (strHotkey.Contains("Left"))
            {
                return "LeftArrow";
            }
            else if (strHotkey.Contains("Right"))
            {
                return "RightArrow";
            }
            else if (strHotkey.Contains("Ctrl"))
            {
                return "LeftCtrl";
            }
            else if (strHotkey.Contains("Shift"))
            {
                return "LeftShift";
            }
            else if (strHotkey.Contains("Alt"))
            {
                return "LeftAlt";
            }
            else if (strHotkey.Contains(KeyWin))
            {
                return "LeftWindows";
            }
            // The unchanged input must then be a valid member suffix, or Enum.Parse in
            // GetKeyIndexFromName fails.
            return strHotkey;
        }

        /// <summary>
        /// Chooses the label for one recorded macro event by hook type. keyIdx is read as a
        /// keyboard index for keyboard events and as a mouse button index for mouse events. Any
        /// other hook type leaves the result as "".
        /// </summary>
        public static string GetEventName(CTMacroMgr.CTMACROMGRHOOKTYPE eHookType, UInt32 keyIdx)
        {
            String sRetVal = "";

            // Keyboard
            if (eHookType == CTMacroMgr.CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Keyboard)
            {
                sRetVal = GetKeyNameFromKeyIndex((CTKEYBOARD_KeyIndex)keyIdx);
            }
            // Mouse
            else if (eHookType == CTMacroMgr.CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Mouse)
            {
                sRetVal = GetButtonNameFromIndex((CTMOUSE_ButtonIndex)keyIdx);
            }
            // Delay
            else if (eHookType == CTMacroMgr.CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Unknown)
            {
                sRetVal = MeltazoUtil.GetResourceString("resStrDelay");
            }

            return sRetVal;
        }

        /// <summary>
        /// Maps a mouse button index to its resource label. GetButtonIndexFromName reverses this by
        /// comparing against the same resource strings.
        /// </summary>
        public static String GetButtonNameFromIndex(CTMOUSE_ButtonIndex btnIndex)
        {
            String sRetVal = "";

            switch (btnIndex)
            {
                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Left:
                    sRetVal = MeltazoUtil.GetResourceString("resStrLeftClick");
                    break;
                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Right:
                    sRetVal = MeltazoUtil.GetResourceString("resStrRightClick");
                    break;
                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Middle:
                    sRetVal = MeltazoUtil.GetResourceString("resStrMiddleClick");
                    break;
                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Back:
                    sRetVal = MeltazoUtil.GetResourceString("resStrBack");
                    break;
                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Forward:
                    sRetVal = MeltazoUtil.GetResourceString("resStrForward");
                    break;
                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Dpi:
                    sRetVal = MeltazoUtil.GetResourceString("resStrDpiCycle");
                    break;
                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Sniper:
                    sRetVal = MeltazoUtil.GetResourceString("resStrSniper");
                    break;
                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_WheelDown:
                    sRetVal = MeltazoUtil.GetResourceString("resStrScrollDown");
                    break;
                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_WheelUp:
                    sRetVal = MeltazoUtil.GetResourceString("resStrScrollUp");
                    break;
                // Indices without a case, including NotApplicable, give "".
                default:
                    break;
            }
            return sRetVal;
        }


        /// <summary>
        /// The inverse of GetButtonNameFromIndex. It uses exact, case-sensitive comparison with the
        /// current resource strings, so a name saved under different resource text will not match.
        /// The checks run in order, so if two resource strings were ever equal, the earlier button
        /// would win.
        /// </summary>
        public static CTMOUSE_ButtonIndex GetButtonIndexFromName(string strName)
        {
            if (strName == MeltazoUtil.GetResourceString("resStrLeftClick"))
            {
                return CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Left;
            }
            else if (strName == MeltazoUtil.GetResourceString("resStrRightClick"))
            {
                return CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Right;
            }
            else if (strName == MeltazoUtil.GetResourceString("resStrMiddleClick"))
            {
                return CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Middle;
            }
            else if (strName == MeltazoUtil.GetResourceString("resStrBack"))
            {
                return CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Back;
            }
            else if (strName == MeltazoUtil.GetResourceString("resStrForward"))
            {
                return CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Forward;
            }
            else if (strName == MeltazoUtil.GetResourceString("resStrDpiCycle"))
            {
                return CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Dpi;
            }
            else if (strName == MeltazoUtil.GetResourceString("resStrSniper"))
            {
                return CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Sniper;
            }
            else if (strName == MeltazoUtil.GetResourceString("resStrScrollDown"))
            {
                return CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_WheelDown;
            }
            else if (strName == MeltazoUtil.GetResourceString("resStrScrollUp"))
            {
                return CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_WheelUp;
            }
            // NotApplicable signals that the name did not match, in place of throwing an
            // exception.
            return CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_NotApplicable;
        }

        /// <summary>
        /// Builds the full member name by adding the "CTKEYBOARD_KeyIndex_" prefix to the suffix
        /// from GetHIDKeyFromVirtualKey. For example, "PgUp" becomes "PageUp" and parses to
        /// CTKEYBOARD_KeyIndex_PageUp.
        /// </summary>
        public static CTKEYBOARD_KeyIndex GetKeyIndexFromName(string strKey)
        {
            string strHIDKey = GetHIDKeyFromVirtualKey(strKey);

            // Enum.Parse is case-sensitive here and throws ArgumentException when no member has
            // the built name, so callers must pass labels that map to a real key.
            return (CTKEYBOARD_KeyIndex)Enum.Parse(typeof(CTKEYBOARD_KeyIndex), "CTKEYBOARD_KeyIndex_" + strHIDKey);
        }
    }
}

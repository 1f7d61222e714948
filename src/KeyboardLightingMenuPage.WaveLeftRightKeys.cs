/*
 * Builds the key groups for the left-right wave lighting effect and averages two colours.
 * CollectionKeyForWaveLeftAndRight fills twenty-one shared lists, AButtonID21Group0 through
 * AButtonID21Group20, with keyboard LED indices. The keys go roughly column by column, from the M
 * keys at the far left edge to the keypad at the far right, so a group's number marks its
 * horizontal position. The group sizes differ (from three to eight keys) because the physical
 * columns are uneven. CreateMidColor returns the channel-by-channel midpoint of two colours, for a
 * colour between two given ones.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using System.IO;
using System.Windows;
using static CTHIDRpALibrary;

namespace Meltazo
{
    /// <summary>
    /// Interaction logic for LightingMenuPage.xaml
    /// </summary>
    public partial class KeyboardLightingMenuPage : MeltazoPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Fills the twenty-one group lists in a fixed left-to-right order; each Add appends, so
        /// the order of keys within a group and the group each key lands in are set only by the
        /// sequence of calls below.
        /// </summary>
        public void CollectionKeyForWaveLeftAndRight()
        {
            // Runs before any key is added, so whatever this reset does to the wave lists is
            // finished before the groups are filled again; the Adds below never remove entries
            // themselves.
            ClearWavebuttonStringForLRAndAnti();
            // Group 0 is the leftmost position and holds only the five macro keys M1 to M5, ahead
            // of the main block.
            AButtonID21Group0.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_M1);
            AButtonID21Group0.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_M2);
            AButtonID21Group0.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_M3);
            AButtonID21Group0.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_M4);
            AButtonID21Group0.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_M5);
            // Group 1 is the first main-block column, from Esc down to LeftCtrl, six keys.
            AButtonID21Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Esc);
            AButtonID21Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_BackQuote);
            AButtonID21Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Tab);
            AButtonID21Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_CapsLock);
            AButtonID21Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_LeftShift);
            AButtonID21Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_LeftCtrl);
            // From here on, each group starts with a function key (F1, F2, …) and takes the
            // number, letter and modifier keys that sit below it, so one group is a slanted column
            // rather than a strict vertical line.
            AButtonID21Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F1);
            AButtonID21Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_1);
            AButtonID21Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_2);
            AButtonID21Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Q);
            AButtonID21Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_A);
            AButtonID21Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Z);
            AButtonID21Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_LeftWindows);
            AButtonID21Group3.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F2);
            AButtonID21Group3.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_3);
            AButtonID21Group3.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_W);
            AButtonID21Group3.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_S);
            AButtonID21Group3.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_X);
            AButtonID21Group3.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_LeftAlt);
            AButtonID21Group4.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F3);
            AButtonID21Group4.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_4);
            AButtonID21Group4.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_E);
            AButtonID21Group4.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_D);
            AButtonID21Group4.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_C);
            AButtonID21Group5.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F4);
            AButtonID21Group5.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_5);
            AButtonID21Group5.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_R);
            AButtonID21Group5.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F);
            AButtonID21Group5.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_V);
            // Group 6 has eight keys, T, Y, G, H, B and Space among them, so the wave lights the
            // wide middle of the board, including the whole space bar, as a single step.
            AButtonID21Group6.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F5);
            AButtonID21Group6.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_6);
            AButtonID21Group6.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_T);
            AButtonID21Group6.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Y);
            AButtonID21Group6.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_G);
            AButtonID21Group6.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_H);
            AButtonID21Group6.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_B);
            AButtonID21Group6.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Space);
            AButtonID21Group7.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F6);
            AButtonID21Group7.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_7);
            AButtonID21Group7.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_U);
            AButtonID21Group7.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_J);
            AButtonID21Group7.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_N);
            AButtonID21Group8.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F7);
            AButtonID21Group8.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_8);
            AButtonID21Group8.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_I);
            AButtonID21Group8.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_K);
            AButtonID21Group8.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_M);
            AButtonID21Group9.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F8);
            AButtonID21Group9.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_9);
            AButtonID21Group9.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_O);
            AButtonID21Group9.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_L);
            AButtonID21Group9.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Comma);
            // Group 10 is also eight keys wide: it holds several punctuation keys and RightAlt, so
            // the right side of the main block needs fewer steps than the left.
            AButtonID21Group10.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F9);
            AButtonID21Group10.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_0);
            AButtonID21Group10.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Minus);
            AButtonID21Group10.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_P);
            AButtonID21Group10.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Semicolon);
            AButtonID21Group10.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Fullstop);
            AButtonID21Group10.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_ForwardSlash);
            AButtonID21Group10.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_RightAlt);
            // Fn goes in with the F10 column, not with the other bottom-row modifiers.
            AButtonID21Group11.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F10);
            AButtonID21Group11.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Equal);
            AButtonID21Group11.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_OpenBracket);
            AButtonID21Group11.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_ClosedBracket);
            AButtonID21Group11.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Apostrophe);
            AButtonID21Group11.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Fn);
            // Menu is added ahead of F11 in group 12, which holds four keys, as do groups 13, 14
            // and 16.
            AButtonID21Group12.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Menu);
            AButtonID21Group12.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F11);
            AButtonID21Group12.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Backspace);
            AButtonID21Group12.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_RightShift);
            AButtonID21Group13.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F12);
            AButtonID21Group13.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_BackSlash);
            AButtonID21Group13.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_RightCtrl);
            AButtonID21Group13.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Enter);
            // Groups 14 to 16 cover the navigation cluster and arrows, and LeftArrow sits in group
            // 14 with Insert and Delete rather than alongside the other arrows in group 15.
            AButtonID21Group14.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_PrintScreen);
            AButtonID21Group14.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Insert);
            AButtonID21Group14.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Delete);
            AButtonID21Group14.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_LeftArrow);
            AButtonID21Group15.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_ScrollLock);
            AButtonID21Group15.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Home);
            AButtonID21Group15.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_End);
            AButtonID21Group15.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_UpArrow);
            AButtonID21Group15.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_DownArrow);
            // Group 16 ends the navigation cluster with RightArrow, one step after Up and Down.
            AButtonID21Group16.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pause);
            AButtonID21Group16.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_PageUp);
            AButtonID21Group16.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_PageDown);
            AButtonID21Group16.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_RightArrow);
            // Groups 17 to 20 cover the numeric keypad, one keypad column per group.
            AButtonID21Group17.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_PadNumLock);
            AButtonID21Group17.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pad7);
            AButtonID21Group17.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pad4);
            AButtonID21Group17.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pad1);
            AButtonID21Group17.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pad0);
            // The Logo key shares group 18 with the keypad's second column, so it lights in the
            // same wave step.
            AButtonID21Group18.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Logo);
            AButtonID21Group18.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_PadForwardSlash);
            AButtonID21Group18.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pad8);
            AButtonID21Group18.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pad5);
            AButtonID21Group18.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pad2);
            AButtonID21Group19.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_PadAsterisk);
            AButtonID21Group19.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pad9);
            AButtonID21Group19.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pad6);
            AButtonID21Group19.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pad3);
            AButtonID21Group19.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_PadFullstop);
            // Group 20 is the last, rightmost step and the smallest, with three keys.
            AButtonID21Group20.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_PadMinus);
            AButtonID21Group20.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_PadPlus);
            AButtonID21Group20.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_PadEnter);
        }

        /// <summary>
        /// Gives the colour midway between Ctemp0 and Ctemp1 on each channel, with alpha averaged
        /// as well, not kept.
        /// </summary>
        private System.Windows.Media.Color CreateMidColor(System.Windows.Media.Color Ctemp0, System.Windows.Media.Color Ctemp1)
        {
            // Each channel sum is computed as an int, so two bytes add up to at most 510 without
            // wrapping, and halving it gives at most 255, which Convert.ToByte accepts. Integer
            // division drops the fraction: red 255 and red 0 give 255 / 2 = 127, and blending a
            // colour with itself returns the same colour.
            return System.Windows.Media.Color.FromArgb(Convert.ToByte((Ctemp0.A + Ctemp1.A) / 2), Convert.ToByte((Ctemp0.R + Ctemp1.R) / 2), Convert.ToByte((Ctemp0.G + Ctemp1.G) / 2), Convert.ToByte((Ctemp0.B + Ctemp1.B) / 2));
        }
    }
}

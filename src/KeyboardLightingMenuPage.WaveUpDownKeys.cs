/*
 * Sorts keyboard LED indices into six ordered lists, one per physical key row from the top row
 * down, and leaves a seventh list empty. The group lists are fields of the page.
 * ClearWavebuttonString empties them in place through ClearButtonList.
 * CollectionKeyForWaveUPAndDown then refills Group0 through Group5. A key's row number is the list
 * it sits in, and its place in the list follows its position across the row from left to right,
 * from the main block through the navigation keys to the numeric pad.
 */
using System;
using System.Collections.Generic;

namespace Meltazo
{
    public partial class KeyboardLightingMenuPage : MeltazoPage
    {
        /// <summary>
        /// Empties the passed list in place rather than replacing it, so anything else holding the
        /// same list object sees it empty. A null list is skipped without an exception.
        /// </summary>
        private void ClearButtonList(ref List<CTHIDRpALibrary.CTKEYBOARD_LEDIndex> AbuttonList)
        {
            // With no list there is nothing to remove, so a null reference falls through and the
            // method returns having done nothing.
            if (AbuttonList != null)
            {
                // Walks from the last index down to zero, so each RemoveAt takes the current tail
                // and no later elements have to shift. For a list of three, the loop removes index
                // 2, then 1, then 0. For an empty list, Count - 1 is -1, so the body never runs.
                for (Int32 Index = AbuttonList.Count - 1; Index >= 0; Index--)
                {
                    AbuttonList.RemoveAt(Index);
                }
            }
        }
        /// <summary>
        /// Resets all seven group lists, Group6 included, so every list is empty before any refill.
        /// Lists that are null are passed over by ClearButtonList.
        /// </summary>
        private void ClearWavebuttonString()
        {
            // Each call passes the field by ref. ClearButtonList only removes items, so the field
            // keeps pointing at the same list object.
            ClearButtonList(ref AButtonID7Group0);
            ClearButtonList(ref AButtonID7Group1);
            ClearButtonList(ref AButtonID7Group2);
            ClearButtonList(ref AButtonID7Group3);
            ClearButtonList(ref AButtonID7Group4);
            ClearButtonList(ref AButtonID7Group5);
            ClearButtonList(ref AButtonID7Group6);
        }


        /// <summary>
        /// Rebuilds the row groups from scratch. It clears them all first, then appends a fixed
        /// sequence of LED indices to Group0 through Group5. Group0 gets 17 keys, Group1 22, Group2
        /// 22, Group3 17, Group4 18 and Group5 14. Each key is added to exactly one list, so a key
        /// never belongs to two rows.
        /// </summary>
        public void CollectionKeyForWaveUPAndDown()
        {
            // Clearing must come before the Add calls. Without it, a second call would append
            // every key again, for example leaving Group0 with 34 entries in which each key
            // appears twice.
            ClearWavebuttonString();
            // Colection AButtonID7Group0
            AButtonID7Group0.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Esc);
            // Group0 is the top row and the only group without an M key at its head. Esc comes
            // first, followed by F1 through F12 in order, then Print Screen, Scroll Lock and
            // Pause, with Logo last.
            AButtonID7Group0.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F1);
            AButtonID7Group0.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F2);
            AButtonID7Group0.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F3);
            AButtonID7Group0.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F4);
            AButtonID7Group0.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F5);
            AButtonID7Group0.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F6);
            AButtonID7Group0.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F7);
            AButtonID7Group0.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F8);
            AButtonID7Group0.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F9);
            AButtonID7Group0.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F10);
            AButtonID7Group0.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F11);
            AButtonID7Group0.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F12);
            AButtonID7Group0.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_PrintScreen);
            AButtonID7Group0.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_ScrollLock);
            AButtonID7Group0.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pause);
            AButtonID7Group0.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Logo);

            // Colection AButtonID7Group1
            AButtonID7Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_M1);
            // From Group1 down, each row list opens with its M key, here M1, ahead of the row's
            // first ordinary key. Across the groups M1 to M5 act as a leading column.
            AButtonID7Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_BackQuote);
            AButtonID7Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_1);
            AButtonID7Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_2);
            AButtonID7Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_3);
            AButtonID7Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_4);
            AButtonID7Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_5);
            AButtonID7Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_6);
            AButtonID7Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_7);
            AButtonID7Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_8);
            AButtonID7Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_9);
            AButtonID7Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_0);
            AButtonID7Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Minus);
            AButtonID7Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Equal);
            AButtonID7Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Backspace);
            // The navigation keys Insert, Home and PageUp join the number row, so they take the
            // same row index as the digit keys beside them.
            AButtonID7Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Insert);
            AButtonID7Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Home);
            AButtonID7Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_PageUp);
            // The numeric pad's top four keys close out Group1, which gives this row 22 entries in
            // all.
            AButtonID7Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_PadNumLock);
            AButtonID7Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_PadForwardSlash);
            AButtonID7Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_PadAsterisk);
            AButtonID7Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_PadMinus);

            // Colection AButtonID7Group2
            AButtonID7Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_M2);
            // Group2 is the Tab row. It runs Tab, Q to P, the two brackets and BackSlash, then
            // Delete, End and PageDown.
            AButtonID7Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Tab);
            AButtonID7Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Q);
            AButtonID7Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_W);
            AButtonID7Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_E);
            AButtonID7Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_R);
            AButtonID7Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_T);
            AButtonID7Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Y);
            AButtonID7Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_U);
            AButtonID7Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_I);
            AButtonID7Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_O);
            AButtonID7Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_P);
            AButtonID7Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_OpenBracket);
            AButtonID7Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_ClosedBracket);
            AButtonID7Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_BackSlash);
            AButtonID7Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Delete);
            AButtonID7Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_End);
            AButtonID7Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_PageDown);
            // The pad keys 7, 8 and 9 and PadPlus end Group2. PadPlus is listed only here, so it
            // belongs to this row alone and not to Group3 as well.
            AButtonID7Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pad7);
            AButtonID7Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pad8);
            AButtonID7Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pad9);
            AButtonID7Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_PadPlus);

            // Colection AButtonID7Group3
            AButtonID7Group3.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_M3);
            // Group3 is the home row: CapsLock, A to L, Semicolon, Apostrophe and Enter. It has no
            // navigation keys, so after Enter it goes straight on to Pad4 through Pad6.
            AButtonID7Group3.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_CapsLock);
            AButtonID7Group3.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_A);
            AButtonID7Group3.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_S);
            AButtonID7Group3.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_D);
            AButtonID7Group3.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F);
            AButtonID7Group3.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_G);
            AButtonID7Group3.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_H);
            AButtonID7Group3.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_J);
            AButtonID7Group3.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_K);
            AButtonID7Group3.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_L);
            AButtonID7Group3.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Semicolon);
            AButtonID7Group3.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Apostrophe);
            // Enter is added only in Group3 and appears in no other list.
            AButtonID7Group3.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Enter);
            AButtonID7Group3.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pad4);
            AButtonID7Group3.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pad5);
            AButtonID7Group3.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pad6);

            // Colection AButtonID7Group4
            AButtonID7Group4.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_M4);
            // Group4 is the shift row, holding both shift keys and Z to ForwardSlash between them.
            AButtonID7Group4.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_LeftShift);
            AButtonID7Group4.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Z);
            AButtonID7Group4.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_X);
            AButtonID7Group4.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_C);
            AButtonID7Group4.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_V);
            AButtonID7Group4.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_B);
            AButtonID7Group4.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_N);
            AButtonID7Group4.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_M);
            AButtonID7Group4.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Comma);
            AButtonID7Group4.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Fullstop);
            AButtonID7Group4.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_ForwardSlash);
            AButtonID7Group4.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_RightShift);
            // UpArrow sits in Group4 with the shift row, one group above the other three arrows,
            // which are added in Group5.
            AButtonID7Group4.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_UpArrow);
            AButtonID7Group4.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pad1);
            AButtonID7Group4.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pad2);
            AButtonID7Group4.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pad3);
            // PadEnter is listed only in Group4 and appears once, like PadPlus in Group2.
            AButtonID7Group4.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_PadEnter);

            // Colection AButtonID7Group5
            AButtonID7Group5.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_M5);
            // Group5 is the bottom row. It holds the modifier keys on both sides of Space,
            // including Fn and Menu.
            AButtonID7Group5.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_LeftCtrl);
            AButtonID7Group5.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_LeftWindows);
            AButtonID7Group5.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_LeftAlt);
            AButtonID7Group5.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Space);
            AButtonID7Group5.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_RightAlt);
            AButtonID7Group5.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Fn);
            AButtonID7Group5.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Menu);
            AButtonID7Group5.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_RightCtrl);
            // Left, Down and Right arrows share Group5, one row below UpArrow.
            AButtonID7Group5.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_LeftArrow);
            AButtonID7Group5.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_DownArrow);
            AButtonID7Group5.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_RightArrow);
            // Pad0 and PadFullstop end the bottom row. Nothing is added to Group6, so after this
            // method it stays empty.
            AButtonID7Group5.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pad0);
            AButtonID7Group5.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_PadFullstop);
        }

    }
}

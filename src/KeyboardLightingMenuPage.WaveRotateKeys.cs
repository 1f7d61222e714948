/*
 * Prepares a wave lighting effect in two parts. WaveRepeatFuntion builds a looping storyboard in
 * which 21 colour animations on one named brush each start a fixed step after the one before.
 * CollectionKeyForClockwiseAntiClockwise refills 21 key groups, indices 0 to 20, with keyboard LED
 * indices that follow one another around the board. It empties every AButtonID21Group list through
 * ClearWavebuttonStringForLRAndAnti before adding keys, so after each call the groups hold only
 * the layout written here. Both parts work in 21 steps, but nothing in this code ties a given
 * animation to a given group.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Meltazo
{
    public partial class KeyboardLightingMenuPage : MeltazoPage, INotifyPropertyChanged
    {

        /// <summary>
        /// Spaces the 21 animations so each starts time milliseconds after the one before, adds
        /// them all to AStoryBoard and aims them at the Color property of the brush named strBrush.
        /// Only BeginTime and the targeting are written here; the colours, durations and easing are
        /// whatever the caller set. Children are appended, so anything already in the storyboard
        /// stays and runs alongside them.
        /// </summary>
        void WaveRepeatFuntion(Storyboard AStoryBoard, ColorAnimation Color0, ColorAnimation Color1, ColorAnimation Color2, ColorAnimation Color3, ColorAnimation Color4, ColorAnimation Color5, ColorAnimation Color6, ColorAnimation Color7, ColorAnimation Color8, ColorAnimation Color9, ColorAnimation Color10, ColorAnimation Color11, ColorAnimation Color12, ColorAnimation Color13, ColorAnimation Color14, ColorAnimation Color15, ColorAnimation Color16, ColorAnimation Color17, ColorAnimation Color18, ColorAnimation Color19, ColorAnimation Color20, int time, string strBrush)
        {
            // With Forever and no Duration set, the storyboard restarts once its last child has
            // ended. Its natural length is the latest end among its children, here Color20's begin
            // time plus its own duration. So each cycle lasts 20 * time ms plus that duration
            // before Color0 runs again.
            AStoryBoard.RepeatBehavior = RepeatBehavior.Forever;
            // Begin offsets grow with the index: for time = 50, Color0 starts at 0 ms, Color1 at
            // 50 ms, Color10 at 500 ms and Color20 at 1000 ms. With time = 0 all 21 start together
            // and no stagger is left.
            Color0.BeginTime = TimeSpan.FromMilliseconds(0);
            Color1.BeginTime = TimeSpan.FromMilliseconds(time);
            Color2.BeginTime = TimeSpan.FromMilliseconds(time * 2);
            Color3.BeginTime = TimeSpan.FromMilliseconds(time * 3);
            Color4.BeginTime = TimeSpan.FromMilliseconds(time * 4);
            Color5.BeginTime = TimeSpan.FromMilliseconds(time * 5);
            Color6.BeginTime = TimeSpan.FromMilliseconds(time * 6);
            Color7.BeginTime = TimeSpan.FromMilliseconds(time * 7);
            Color8.BeginTime = TimeSpan.FromMilliseconds(time * 8);
            Color9.BeginTime = TimeSpan.FromMilliseconds(time * 9);
            Color10.BeginTime = TimeSpan.FromMilliseconds(time * 10);
            Color11.BeginTime = TimeSpan.FromMilliseconds(time * 11);
            Color12.BeginTime = TimeSpan.FromMilliseconds(time * 12);
            Color13.BeginTime = TimeSpan.FromMilliseconds(time * 13);
            Color14.BeginTime = TimeSpan.FromMilliseconds(time * 14);
            Color15.BeginTime = TimeSpan.FromMilliseconds(time * 15);
            Color16.BeginTime = TimeSpan.FromMilliseconds(time * 16);
            Color17.BeginTime = TimeSpan.FromMilliseconds(time * 17);
            Color18.BeginTime = TimeSpan.FromMilliseconds(time * 18);
            Color19.BeginTime = TimeSpan.FromMilliseconds(time * 19);
            Color20.BeginTime = TimeSpan.FromMilliseconds(time * 20);
            // An animation runs only once it is in the storyboard's Children. The BeginTime
            // offsets set above count from the moment the storyboard, and each repeat of it,
            // begins.
            AStoryBoard.Children.Add(Color0);
            AStoryBoard.Children.Add(Color1);
            AStoryBoard.Children.Add(Color2);
            AStoryBoard.Children.Add(Color3);
            AStoryBoard.Children.Add(Color4);
            AStoryBoard.Children.Add(Color5);
            AStoryBoard.Children.Add(Color6);
            AStoryBoard.Children.Add(Color7);
            AStoryBoard.Children.Add(Color8);
            AStoryBoard.Children.Add(Color9);
            AStoryBoard.Children.Add(Color10);
            AStoryBoard.Children.Add(Color11);
            AStoryBoard.Children.Add(Color12);
            AStoryBoard.Children.Add(Color13);
            AStoryBoard.Children.Add(Color14);
            AStoryBoard.Children.Add(Color15);
            AStoryBoard.Children.Add(Color16);
            AStoryBoard.Children.Add(Color17);
            AStoryBoard.Children.Add(Color18);
            AStoryBoard.Children.Add(Color19);
            AStoryBoard.Children.Add(Color20);
            // All 21 animations find their target by this name when the storyboard is begun, so
            // strBrush must resolve in the name scope of the element that begins it, or Begin
            // cannot find the target. Every child drives the same property, so which colour shows
            // at any instant depends on how the begin times and durations overlap.
            Storyboard.SetTargetName(Color0, strBrush);
            Storyboard.SetTargetName(Color1, strBrush);
            Storyboard.SetTargetName(Color2, strBrush);
            Storyboard.SetTargetName(Color3, strBrush);
            Storyboard.SetTargetName(Color4, strBrush);
            Storyboard.SetTargetName(Color5, strBrush);
            Storyboard.SetTargetName(Color6, strBrush);
            Storyboard.SetTargetName(Color7, strBrush);
            Storyboard.SetTargetName(Color8, strBrush);
            Storyboard.SetTargetName(Color9, strBrush);
            Storyboard.SetTargetName(Color10, strBrush);
            Storyboard.SetTargetName(Color11, strBrush);
            Storyboard.SetTargetName(Color12, strBrush);
            Storyboard.SetTargetName(Color13, strBrush);
            Storyboard.SetTargetName(Color14, strBrush);
            Storyboard.SetTargetName(Color15, strBrush);
            Storyboard.SetTargetName(Color16, strBrush);
            Storyboard.SetTargetName(Color17, strBrush);
            Storyboard.SetTargetName(Color18, strBrush);
            Storyboard.SetTargetName(Color19, strBrush);
            Storyboard.SetTargetName(Color20, strBrush);
            // The path is SolidColorBrush.ColorProperty, so the named object has to carry that
            // property, such as a SolidColorBrush, for the ColorAnimation values to apply.
            Storyboard.SetTargetProperty(Color0, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetProperty(Color1, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetProperty(Color2, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetProperty(Color3, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetProperty(Color4, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetProperty(Color5, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetProperty(Color6, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetProperty(Color7, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetProperty(Color8, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetProperty(Color9, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetProperty(Color10, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetProperty(Color11, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetProperty(Color12, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetProperty(Color13, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetProperty(Color14, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetProperty(Color15, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetProperty(Color16, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetProperty(Color17, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetProperty(Color18, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetProperty(Color19, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetProperty(Color20, new PropertyPath(SolidColorBrush.ColorProperty));
        }

        /// <summary>
        /// Rebuilds the 21 AButtonID21Group lists as slices of the keyboard. Read in order, the
        /// groups sweep around the board: rightwards across the function row, then down through the
        /// right half of the letter rows, the navigation block and the numeric pad, then leftwards
        /// along the bottom row, and up the left half to finish at Esc in group 20. Groups hold
        /// between three and eight keys, so neighbouring steps cover different numbers of keys.
        /// </summary>
        public void CollectionKeyForClockwiseAntiClockwise()
        {
            // Clearing comes first because the Add calls below never remove anything. Without it,
            // a second call would add every key again on top of the old contents.
            ClearWavebuttonStringForLRAndAnti();

            // Group 0 pairs F1 and F2 with the 3 and 4 number keys. Esc and the 1 and 2 keys go to
            // the last group, 20.
            AButtonID21Group0.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F1);
            AButtonID21Group0.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F2);
            AButtonID21Group0.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_3);
            AButtonID21Group0.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_4);

            // Groups 1 and 2 follow group 0's pattern of two function keys with two number keys:
            // F3 and F4 with 5 and 6, then F5 and F6 with 7 and 8.
            AButtonID21Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F3);
            AButtonID21Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F4);
            AButtonID21Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_5);
            AButtonID21Group1.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_6);

            AButtonID21Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F5);
            AButtonID21Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F6);
            AButtonID21Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_7);
            AButtonID21Group2.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_8);

            AButtonID21Group3.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F7);
            AButtonID21Group3.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F8);
            // Group 3 has only three keys. The 0 key goes to group 4, together with F9 to F11,
            // Minus and Equal.
            AButtonID21Group3.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_9);

            AButtonID21Group4.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F9);
            AButtonID21Group4.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F10);
            AButtonID21Group4.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F11);
            AButtonID21Group4.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_0);
            AButtonID21Group4.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Minus);
            AButtonID21Group4.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Equal);

            // Group 5 covers the top-right corner: Backspace, F12, the PrintScreen, ScrollLock and
            // Pause cluster, and Logo.
            AButtonID21Group5.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Backspace);
            AButtonID21Group5.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F12);
            AButtonID21Group5.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_PrintScreen);
            AButtonID21Group5.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_ScrollLock);
            AButtonID21Group5.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pause);
            AButtonID21Group5.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Logo);

            // Groups 6, 8, 9, 11 and 12 take the navigation keys and numeric pad, interleaved with
            // the right half of the letter rows in groups 7, 10 and 13. The sequence therefore
            // alternates between the main block and the pad as it moves down the right side.
            AButtonID21Group6.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Insert);
            AButtonID21Group6.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Home);
            AButtonID21Group6.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_PageUp);
            AButtonID21Group6.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_PadNumLock);
            AButtonID21Group6.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_PadForwardSlash);
            AButtonID21Group6.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_PadAsterisk);
            AButtonID21Group6.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_PadMinus);

            AButtonID21Group7.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Y);
            AButtonID21Group7.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_U);
            AButtonID21Group7.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_I);
            AButtonID21Group7.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_O);
            AButtonID21Group7.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_P);
            AButtonID21Group7.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_OpenBracket);
            AButtonID21Group7.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_ClosedBracket);
            AButtonID21Group7.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_BackSlash);

            // PadPlus shares group 8 with Delete, End and PageDown; it is not with Pad7 to Pad9 in
            // group 9.
            AButtonID21Group8.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_PadPlus);
            AButtonID21Group8.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Delete);
            AButtonID21Group8.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_End);
            AButtonID21Group8.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_PageDown);

            AButtonID21Group9.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pad7);
            AButtonID21Group9.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pad8);
            AButtonID21Group9.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pad9);

            AButtonID21Group10.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_H);
            AButtonID21Group10.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_J);
            AButtonID21Group10.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_K);
            AButtonID21Group10.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_L);
            AButtonID21Group10.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Semicolon);
            AButtonID21Group10.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Apostrophe);
            AButtonID21Group10.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Enter);

            AButtonID21Group11.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pad4);
            AButtonID21Group11.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pad5);
            AButtonID21Group11.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pad6);

            // Group 12 mixes UpArrow and RightShift with Pad1 to Pad3 and PadEnter, covering the
            // lower right area.
            AButtonID21Group12.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_UpArrow);
            AButtonID21Group12.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pad1);
            AButtonID21Group12.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pad2);
            AButtonID21Group12.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pad3);
            AButtonID21Group12.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_PadEnter);
            AButtonID21Group12.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_RightShift);

            AButtonID21Group13.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_N);
            AButtonID21Group13.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_M);
            AButtonID21Group13.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Comma);
            AButtonID21Group13.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Fullstop);
            AButtonID21Group13.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_ForwardSlash);
            AButtonID21Group13.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_RightCtrl);

            // Groups 14 to 16 run leftwards along the bottom. They take Menu, the arrows, Pad0 and
            // PadFullstop first, then Space, RightAlt and Fn, then the left modifiers with M5.
            AButtonID21Group14.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Menu);
            AButtonID21Group14.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_LeftArrow);
            AButtonID21Group14.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_DownArrow);
            AButtonID21Group14.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_RightArrow);
            AButtonID21Group14.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Pad0);
            AButtonID21Group14.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_PadFullstop);

            AButtonID21Group15.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Space);
            AButtonID21Group15.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_RightAlt);
            AButtonID21Group15.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Fn);

            AButtonID21Group16.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_M5);
            AButtonID21Group16.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_LeftCtrl);
            AButtonID21Group16.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_LeftWindows);
            AButtonID21Group16.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_LeftAlt);

            // Groups 17 to 20 climb the left side. Each starts with one of M4, M3, M2 and M1,
            // followed by the left half of a row, from the Shift row up to the number row.
            AButtonID21Group17.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_M4);
            AButtonID21Group17.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_LeftShift);
            AButtonID21Group17.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Z);
            AButtonID21Group17.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_X);
            AButtonID21Group17.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_C);
            AButtonID21Group17.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_V);
            AButtonID21Group17.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_B);

            AButtonID21Group18.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_M3);
            AButtonID21Group18.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_CapsLock);
            AButtonID21Group18.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_A);
            AButtonID21Group18.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_S);
            AButtonID21Group18.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_D);
            AButtonID21Group18.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_F);
            AButtonID21Group18.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_G);

            AButtonID21Group19.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_M2);
            AButtonID21Group19.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Tab);
            AButtonID21Group19.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Q);
            AButtonID21Group19.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_W);
            AButtonID21Group19.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_E);
            AButtonID21Group19.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_R);
            AButtonID21Group19.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_T);

            // Group 20 ends next to where group 0 begins: Esc sits beside F1 and 2 beside 3.
            // Stepping from group 20 back to group 0 therefore stays continuous around the board.
            AButtonID21Group20.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_M1);
            AButtonID21Group20.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_BackQuote);
            AButtonID21Group20.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_1);
            AButtonID21Group20.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_2);
            AButtonID21Group20.Add(CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_Esc);
        }

        /// <summary>
        /// Resets all 21 groups through ClearButtonList. Each field is passed by ref, so
        /// ClearButtonList may replace the field itself and not only change the object it refers
        /// to. For that reason the groups must be fields or variables, not properties.
        /// </summary>
        void ClearWavebuttonStringForLRAndAnti()
        {
            // The order of these calls does not matter, because each one touches only its own
            // group.
            ClearButtonList(ref AButtonID21Group0);
            ClearButtonList(ref AButtonID21Group1);
            ClearButtonList(ref AButtonID21Group2);
            ClearButtonList(ref AButtonID21Group3);
            ClearButtonList(ref AButtonID21Group4);
            ClearButtonList(ref AButtonID21Group5);
            ClearButtonList(ref AButtonID21Group6);
            ClearButtonList(ref AButtonID21Group7);
            ClearButtonList(ref AButtonID21Group8);
            ClearButtonList(ref AButtonID21Group9);
            ClearButtonList(ref AButtonID21Group10);
            ClearButtonList(ref AButtonID21Group11);
            ClearButtonList(ref AButtonID21Group12);
            ClearButtonList(ref AButtonID21Group13);
            ClearButtonList(ref AButtonID21Group14);
            ClearButtonList(ref AButtonID21Group15);
            ClearButtonList(ref AButtonID21Group16);
            ClearButtonList(ref AButtonID21Group17);
            ClearButtonList(ref AButtonID21Group18);
            ClearButtonList(ref AButtonID21Group19);
            ClearButtonList(ref AButtonID21Group20);
        }
    }
}

/*
 * Manages key selection on an on-screen keyboard and mirrors lighting state onto each key's Path
 * element. A mouse click or Ctrl+A changes SelectedButtonIDList, and OnKeyAdded then rebuilds the
 * individual-key panel from that list, reading stored colour and pattern through hidCtrl when
 * exactly one key is selected. ApplyPatternToIndividualKeys and ApplyColorToIndividualKeys send
 * the selection to hidCtrl and read back the first key's colour into df.SoloColor and the solo
 * swatch. CBKEYBOARD_PERKEYINFO paints each reported key either with a static brush or with a
 * repeating colour animation, using the period that SimulateIndividualKeyOnUI stores in
 * nPeriodTimePulsateInMS and tracking the animations in pulsateStoryboards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;

namespace Meltazo
{
    public partial class KeyboardLightingMenuPage : MeltazoPage
    {
        /// <summary>
        /// Previews the wave effect using the seven colour slots of keyboard group 0; each
        /// direction pair first collects its own key set, then passes a per-segment time to a wave
        /// routine.
        /// </summary>
        private void SimulateWaveOnUI()
        {
            // Each slot carries its own alpha, so a slot with alpha 0 previews as fully
            // transparent.
            var colorStatic1 = Color.FromArgb(hidCtrl.KBGroup0Alpha0, hidCtrl.KBGroup0Red0, hidCtrl.KBGroup0Green0, hidCtrl.KBGroup0Blue0);
            var colorStatic2 = Color.FromArgb(hidCtrl.KBGroup0Alpha1, hidCtrl.KBGroup0Red1, hidCtrl.KBGroup0Green1, hidCtrl.KBGroup0Blue1);
            var colorStatic3 = Color.FromArgb(hidCtrl.KBGroup0Alpha2, hidCtrl.KBGroup0Red2, hidCtrl.KBGroup0Green2, hidCtrl.KBGroup0Blue2);
            var colorStatic4 = Color.FromArgb(hidCtrl.KBGroup0Alpha3, hidCtrl.KBGroup0Red3, hidCtrl.KBGroup0Green3, hidCtrl.KBGroup0Blue3);
            var colorStatic5 = Color.FromArgb(hidCtrl.KBGroup0Alpha4, hidCtrl.KBGroup0Red4, hidCtrl.KBGroup0Green4, hidCtrl.KBGroup0Blue4);
            var colorStatic6 = Color.FromArgb(hidCtrl.KBGroup0Alpha5, hidCtrl.KBGroup0Red5, hidCtrl.KBGroup0Green5, hidCtrl.KBGroup0Blue5);
            var colorStatic7 = Color.FromArgb(hidCtrl.KBGroup0Alpha6, hidCtrl.KBGroup0Red6, hidCtrl.KBGroup0Green6, hidCtrl.KBGroup0Blue6);

            // A direction outside these six cases falls through the switch and nothing is
            // previewed.
            switch (activeDirection)
            {
                case CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_TopToBottom:
                case CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_BottomToTop:
                    // Both vertical directions use the same key collection and routine;
                    // activeDirection is passed on so the routine can tell the two orders apart.
                    CollectionKeyForWaveUPAndDown();

                    // One beat in milliseconds is split into 7 segments with integer division: at
                    // the default of 60 BPM, 60000 / 60 = 1000, and 1000 / 7 = 142 ms. At 120 BPM
                    // the result is 500 / 7 = 71 ms.
                    int MSECPERSEG0 = 60000 / 60 / 7;

                    // A BPM of 0 keeps the 60 BPM default, which also avoids dividing by zero.
                    if (hidCtrl.activeKBTimingBPM > 0)
                    {
                        MSECPERSEG0 = 60000 / (int)hidCtrl.activeKBTimingBPM / 7;
                    }
                    WaveUpDown(colorStatic1, colorStatic2, colorStatic3, colorStatic4, colorStatic5, colorStatic6, colorStatic7, MSECPERSEG0, activeDirection);

                    break;
                case CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight:
                case CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft:

                    CollectionKeyForWaveLeftAndRight();

                    // Horizontal waves split the beat into 21 segments, so at 60 BPM 1000 / 21
                    // gives 47 ms per segment.
                    int MSECPERSEG = 60000 / 60 / 21;

                    if (hidCtrl.activeKBTimingBPM > 0)
                    {
                        MSECPERSEG = 60000 / (int)hidCtrl.activeKBTimingBPM / 21;
                    }
                    WaveLeftRightAndClockwiseAntiClockwise(colorStatic1, colorStatic2, colorStatic3, colorStatic4, colorStatic5, colorStatic6, colorStatic7, MSECPERSEG, activeDirection);
                    break;
                case CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Clockwise:
                case CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Anticlockwise:
                    // Rotational waves reuse the horizontal wave routine with the same 21-segment
                    // timing and differ only in how the keys are collected.
                    CollectionKeyForClockwiseAntiClockwise();

                    int MSECPERSEG2 = 60000 / 60 / 21;

                    if (hidCtrl.activeKBTimingBPM > 0)
                    {
                        MSECPERSEG2 = 60000 / (int)hidCtrl.activeKBTimingBPM / 21;
                    }
                    WaveLeftRightAndClockwiseAntiClockwise(colorStatic1, colorStatic2, colorStatic3, colorStatic4, colorStatic5, colorStatic6, colorStatic7, MSECPERSEG2, activeDirection);
                    break;
            }
        }

        private void LightingPage_OnMouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Handles a click on a key Path, adding that key to SelectedButtonIDList or removing it.
        /// The click is ignored while the LED switch is shown and unchecked.
        /// </summary>
        private void KeyboardKeyPressed(object sender, MouseButtonEventArgs e)
        {
            // Control the keyboard on/off switch
            //
            if (cbLEDONOF.Visibility == System.Windows.Visibility.Visible)
            {
                if (cbLEDONOF.IsChecked == false)
                {
                    return;
                }
            }

            if (GetKeyZoneOptionFromUI() == KeyZoneOptions.All)
            {
                // With the All zone active, the individual-pattern controls are switched on by the
                // first key click.
                EnableIndividualPatterns(true);
            }

            // The Path's Tag must hold a member name of CTKEYBOARD_LEDIndex. An empty tag is
            // ignored, and Enum.Parse throws for any name that is not a member.
            var strButtonID = (string)(sender as Path).Tag;
            if (String.IsNullOrEmpty(strButtonID)) return;
            var nButtonID = (CTHIDRpALibrary.CTKEYBOARD_LEDIndex)(Enum.Parse(typeof(CTHIDRpALibrary.CTKEYBOARD_LEDIndex), strButtonID));

            Util.PrintDebug("KeyboardKeyPressed, nButtonID = " + nButtonID.ToString());

            // The Path must also be registered under the enum name in this page's name scope; if
            // it is not found, the click changes nothing.
            var path = (Path)FindName(nButtonID.ToString());
            if (path == null) return;

            // The key to work on.
            bool bExist = false;
            // Scans from the end so that RemoveAt(i) cannot shift an entry that has not been
            // checked yet; the loop stops at the first match.
            for (int i = SelectedButtonIDList.Count - 1; i >= 0; i--)
            {
                var index = SelectedButtonIDList[i];
                if (index == nButtonID)
                {
                    bExist = true;
                    // Already inside list; rule out
                    UnSelectKey(nButtonID);
                    SelectedButtonIDList.RemoveAt(i);
                    break;
                }
            }

            // Unselect keys if ctrl key not being held.
            if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
            {
                ClearAllSelectedKeys();
            }

            if (!bExist)
            {
                SelectKey(nButtonID);
                SelectedButtonIDList.Add(nButtonID);
            }
            //  This key is added.
            OnKeyAdded();
        }

        /// <summary>
        /// Rebuilds the individual-key panel from SelectedButtonIDList. No keys clears all three
        /// pattern boxes, one key loads its stored colour and pattern, and several keys show the
        /// grey swatch with no box checked.
        /// </summary>
        private void OnKeyAdded()
        {
            // bSetIndividualKeys is true only while at least one key is selected; it decides
            // further down whether the individual motion panel is covered.
            if (SelectedButtonIDList.Count > 0)
            {
                bSetIndividualKeys = true;
            }
            else
            {
                bSetIndividualKeys = false;
            }

            // The individual motion grid and default direction panel replace the global ones
            // whatever the count, even when the selection is now empty.
            gridMotion.Visibility = Visibility.Collapsed;
            gridIndividualMotion.Visibility = Visibility.Visible;
            
            WaveDirection.Visibility = Visibility.Collapsed;
            DefaultDirection.Visibility = Visibility.Visible;

            DefaultColor.Visibility = Visibility.Collapsed;

            if (SelectedButtonIDList.Count == 0)
            {
                IndivPulsatePattern.IsChecked = false;
                IndivSoloPattern.IsChecked = false;
                IndivFollowGlobalPattern.IsChecked = false;
            }

            if (SelectedButtonIDList.Count == 1)
            {
                var nButtonID = SelectedButtonIDList[0];

                List<CTHIDRpALibrary.CTKEYBOARD_LEDIndex> KeyIndexList = new List<CTHIDRpALibrary.CTKEYBOARD_LEDIndex>();
                KeyIndexList.Add(nButtonID);

                List<Color> CTColorList = new List<Color>();
                List<CTHIDRpALibrary.CTLED_Pattern> CTPatternList = null;
                // The pattern list is passed as null and only the returned colour list is used
                // here.
                hidCtrl.GetIndividualLEDColorForKeyboard(KeyIndexList, ref CTColorList, ref CTPatternList, false);
                if (CTColorList.Count > 0)
                {
                    df.SoloColor = CTColorList[0];
                    // The swatch brush is rebuilt from the four channels of the first returned
                    // colour, and the same ARGB values are pushed into the "ColorLayerSolo" layer.
                    rtlfillSolo.Fill = new SolidColorBrush(Color.FromArgb(CTColorList[0].A, CTColorList[0].R, CTColorList[0].G, CTColorList[0].B));
                    hidCtrl.FillClolorByLayer("ColorLayerSolo", df.SoloColor.A, df.SoloColor.R, df.SoloColor.G, df.SoloColor.B);
                }

                SelectKey(nButtonID);

                // get pattern
                CTHIDRpALibrary.CTLED_Pattern CTIndividualPattern = CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Unknown;
                // Defaults in case the call leaves its ref arguments untouched. A pattern that
                // stays Unknown, or any pattern other than the three below, leaves all three boxes
                // unchecked.
                uint CTIndividualPatternTiming = 10;
                hidCtrl.GetIndividualLEDPatternTimingForKeyboard(nButtonID, ref CTIndividualPattern, ref CTIndividualPatternTiming);
                IndivPulsatePattern.IsChecked = (CTIndividualPattern == CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Pulsate);
                IndivSoloPattern.IsChecked = (CTIndividualPattern == CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static);
                IndivFollowGlobalPattern.IsChecked = (CTIndividualPattern == CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_FollowGlobal);
            }
            else if (SelectedButtonIDList.Count > 1)
            {
                // Several keys can have different colours, so the swatch shows the grey fill
                // instead; the read assumes rtlfillGrey.Fill is a SolidColorBrush.
                df.SoloColor = (Color)(rtlfillGrey.Fill.GetValue(SolidColorBrush.ColorProperty));
                rtlfillSolo.Fill = rtlfillGrey.Fill;

                IndivPulsatePattern.IsChecked = false;
                IndivSoloPattern.IsChecked = false;
                IndivFollowGlobalPattern.IsChecked = false;
            }

            // Update UI 
            if (bSetIndividualKeys)
            {
                // Uncovering the motion panel and using the main font colour marks the individual
                // controls as usable; the grey brush and cover below mark them as unusable.
                rectCoverIndivMotion.Visibility = Visibility.Collapsed;
                txtIndivMotion.Foreground = MeltazoUtil.GetResourceSolidColorBrush("MainFontBrush");
            }
            else
            {
                rectCoverIndivMotion.Visibility = Visibility.Visible;
                txtIndivMotion.Foreground = MeltazoUtil.GetResourceSolidColorBrush("LightingGreyBrush");
            }

            // UpdateIndividualControlUI runs last so that it sees the checkbox states set above.
            UpdateIndividualControlUI();
        }

        /// <summary>
        /// Chooses which colour panel the individual controls show. With neither Pulsate nor Solo
        /// checked (the follow-global case), NoDefaultColor is shown; otherwise SoloColor is shown.
        /// </summary>
        private void UpdateIndividualControlUI()
        {
            // IsChecked is a nullable bool, so an indeterminate (null) box does not equal false
            // and leads to the SoloColor branch.
            if ((false == IndivPulsatePattern.IsChecked) && (false == IndivSoloPattern.IsChecked)) // default
            {
                NoDefaultColor.Visibility = System.Windows.Visibility.Visible;
                DefaultColor.Visibility = System.Windows.Visibility.Collapsed;
                SoloColor.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                NoDefaultColor.Visibility = System.Windows.Visibility.Collapsed;
                DefaultColor.Visibility = System.Windows.Visibility.Collapsed;
                SoloColor.Visibility = System.Windows.Visibility.Visible;
            }

            // Individual keys always show the static speed control and the default direction
            // panel, whichever colour panel is shown.
            AuroraSpeed.Visibility = System.Windows.Visibility.Collapsed;
            StaticSpeed.Visibility = System.Windows.Visibility.Visible;

            WaveDirection.Visibility = Visibility.Collapsed;
            DefaultDirection.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Sends one pattern for every selected key as two parallel lists, one entry per key, then
        /// reads back the first key's colour into the solo swatch. With no selection nothing is
        /// sent.
        /// </summary>
        private void ApplyPatternToIndividualKeys(CTHIDRpALibrary.CTLED_Pattern APattern)
        {
            List<CTHIDRpALibrary.CTKEYBOARD_LEDIndex> KeyIndexList = new List<CTHIDRpALibrary.CTKEYBOARD_LEDIndex>();
            List<CTHIDRpALibrary.CTLED_Pattern> PatternList = new List<CTHIDRpALibrary.CTLED_Pattern>();

            for (int i = 0; i < SelectedButtonIDList.Count; ++i )
            {
                KeyIndexList.Add(SelectedButtonIDList[i]);
                PatternList.Add(APattern);
            }

            if (KeyIndexList.Count > 0)
            {
                // The four null lists and the final 0 differ from ApplyColorToIndividualKeys,
                // which passes 1.
                hidCtrl.LED_SetIndividualKeyForKeyboard(KeyIndexList, PatternList, null, null, null, null, 0);

                // update UI
                List<Color> CTColorList = new List<Color>();
                List<CTHIDRpALibrary.CTLED_Pattern> CTPatternList = new List<CTHIDRpALibrary.CTLED_Pattern>();
                hidCtrl.GetIndividualLEDColorForKeyboard(KeyIndexList, ref CTColorList, ref CTPatternList, true);

                if (CTColorList.Count > 0)
                {
                    df.SoloColor = CTColorList[0];
                    rtlfillSolo.Fill = new SolidColorBrush(Color.FromArgb(CTColorList[0].A, CTColorList[0].R, CTColorList[0].G, CTColorList[0].B));
                    hidCtrl.FillClolorByLayer("ColorLayerSolo", df.SoloColor.A, df.SoloColor.R, df.SoloColor.G, df.SoloColor.B);
                }

                // Returning keys to FollowGlobal re-runs the global preview first and then the
                // per-key refresh, so individual overrides are drawn over the global effect.
                if(CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_FollowGlobal == APattern)
                {
                    SimulateGlobalPatternOnUI();
                    SimulateIndividualKeyOnUI();
                }
            }
        }

        /// <summary>
        /// Sends the selected keys to hidCtrl with a pattern derived from the checkboxes. Pulsate
        /// wins over Solo, and with neither checked the keys follow the global pattern.
        /// </summary>
        private void ApplyColorToIndividualKeys()
        {
            List<CTHIDRpALibrary.CTKEYBOARD_LEDIndex> KeyIndexList = new List<CTHIDRpALibrary.CTKEYBOARD_LEDIndex>();
            List<CTHIDRpALibrary.CTLED_Pattern> PatternList = new List<CTHIDRpALibrary.CTLED_Pattern>();

            CTHIDRpALibrary.CTLED_Pattern ControlPattern = CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_FollowGlobal;

            if (IndivPulsatePattern.IsChecked == true)
            {
                ControlPattern = CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Pulsate;
            }
            else if (IndivSoloPattern.IsChecked == true)
            {
                ControlPattern = CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static;
            }

            for (int i = 0; i < SelectedButtonIDList.Count; ++i)
            {
                KeyIndexList.Add(SelectedButtonIDList[i]);
                PatternList.Add(ControlPattern);
            }

            if (KeyIndexList.Count > 0)
            {
                // All keys get the same ControlPattern; the trailing 1 is the only argument that
                // differs from the pattern-only call.
                hidCtrl.LED_SetIndividualKeyForKeyboard(KeyIndexList, PatternList, null, null, null, null, 1);

                // update UI
                List<Color> CTColorList = new List<Color>();
                List<CTHIDRpALibrary.CTLED_Pattern> CTPatternList = new List<CTHIDRpALibrary.CTLED_Pattern>();
                hidCtrl.GetIndividualLEDColorForKeyboard(KeyIndexList, ref CTColorList, ref CTPatternList, true);
                if (CTColorList.Count > 0)
                {
                    df.SoloColor = CTColorList[0];
                    rtlfillSolo.Fill = new SolidColorBrush(Color.FromArgb(CTColorList[0].A, CTColorList[0].R, CTColorList[0].G, CTColorList[0].B));
                    hidCtrl.FillClolorByLayer("ColorLayerSolo", df.SoloColor.A, df.SoloColor.R, df.SoloColor.G, df.SoloColor.B);
                }
            }
        }

        /// <summary>
        /// Ctrl+A selects every key, but only in the All zone and only while the LED switch is on
        /// or hidden.
        /// </summary>
        private void KeyboardPage_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Keyboard.Modifiers must equal Control exactly, so Ctrl+Shift+A does not match.
            if (e.Key == Key.A && Keyboard.Modifiers == ModifierKeys.Control)
            {
                if (cbLEDONOF.Visibility == System.Windows.Visibility.Visible)
                {
                    if (cbLEDONOF.IsChecked == false)
                    {
                        return;
                    }
                }

                if (GetKeyZoneOptionFromUI() == KeyZoneOptions.All)
                {
                    Util.PrintDebug("Select all!");
                    // The previous selection is cleared first so that keys are not added twice to
                    // SelectedButtonIDList.
                    ClearAllSelectedKeys();

                    int length = HIDControl.nNumTotalKeyboardKeys;

                    for (int i = 0; i < length; ++i)
                    {
                        // Every integer below nNumTotalKeyboardKeys is cast to a key index. Any
                        // value equal to NotApplicable is skipped, so it never reaches SelectKey
                        // or the list.
                        var nButtonID = (CTHIDRpALibrary.CTKEYBOARD_LEDIndex)(i);
                        if (nButtonID == CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_NotApplicable)
                        {
                            continue;
                        }

                        SelectKey(nButtonID);
                        SelectedButtonIDList.Add(nButtonID);
                    }

                    //  This key is added.
                    OnKeyAdded();
                }
            }
        }

        private void KeyboardPage_PreviewKeyUp(object sender, KeyEventArgs e)
        {
        }

        #region CallBack
        /// <summary>
        /// Paints one key as reported by hidCtrl. bUpdateUI stays true while painting. Pulsate
        /// starts a repeating animation, Static fills a solid brush, and any other pattern paints
        /// nothing.
        /// </summary>
        public void CBKEYBOARD_PERKEYINFO(CTHIDRpALibrary.CTKEYBOARD_LEDIndex nButtonID, CTHIDRpALibrary.CTLED_Pattern nPatternID,
                                                 CTHIDRpALibrary.CTColour color, UInt32 nPeriodTimeMS)
        {
            bUpdateUI = true;
            byte bAlpha = color.bAlpha;
            var bRed = color.bRed;
            var bGreen = color.bGreen;
            var bBlue = color.bBlue;

            bool bLEDOnOff = true;

            // Control the keyboard on/off switch
            //
            if (cbLEDONOF.Visibility == System.Windows.Visibility.Visible)
            {
                // While the visible LED switch is off, the key is painted opaque black and never
                // animated, whatever colour was reported.
                if (cbLEDONOF.IsChecked == false)
                {
                    // This is to make sure on next time when user toggle ON, it shows the right color choice.
                    bLEDOnOff = false;

                    bAlpha = 0xFF;
                    bRed = 0x0;
                    bGreen = 0x0;
                    bBlue = 0x0;
                }
            }

            var c1 = new Color();
            c1 = Color.FromArgb(bAlpha, bRed, bGreen, bBlue);

            if (nPatternID == CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Pulsate)
            {
                if (bLEDOnOff)
                {
                    // The stored period comes from SimulateIndividualKeyOnUI; until it is
                    // positive, a 1000 ms cycle is used.
                    if (nPeriodTimePulsateInMS > 0)
                    {
                        PulsateOneKeyOneColorLayer(nButtonID, c1, nPeriodTimePulsateInMS);
                    }
                    else
                    {
                        PulsateOneKeyOneColorLayer(nButtonID, c1, 1000);
                    }
                }
                else
                {
                    // With the LEDs off, a pulsating key is shown as static black instead of
                    // animating.
                    FillStaticColorForKey(nButtonID, c1);
                }
            }
            else if (nPatternID == CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static)
            {
                // For Static, the NotApplicable index means the colour applies to every key.
                if (nButtonID == CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_NotApplicable)
                {
                    // Application ALL;
                    for (int i = 0; i < HIDControl.nNumTotalKeyboardKeys; ++i)
                    {
                        // The loop covers every index below nNumTotalKeyboardKeys;
                        // FillStaticColorForKey returns early for NotApplicable, so no key is
                        // painted for that value.
                        FillStaticColorForKey((CTHIDRpALibrary.CTKEYBOARD_LEDIndex)i, c1);
                    }
                }
                else
                {
                    FillStaticColorForKey(nButtonID, c1);
                }
            }
            bUpdateUI = false;
        }

        /// <summary>
        /// Refreshes per-key state from hidCtrl. The pulsate period is stored first, so any
        /// pulsating key painted by CBKEYBOARD_PERKEYINFO after the colour request uses the new
        /// period.
        /// </summary>
        private void SimulateIndividualKeyOnUI()
        {
            if (hidCtrl != null)
            {
                UInt32 uTime = 0;
                // The returned value is treated as beats per minute: 60000 / 120 gives a 500 ms
                // cycle. If the call fails or returns 0, the previous period is kept.
                if (hidCtrl.GetGlobalLEDTimeByPatternForKeyboard(true, CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Pulsate, ref uTime))
                {
                    if (uTime > 0)
                    {
                        nPeriodTimePulsateInMS = 60000 / (int)uTime;
                    }
                }

                hidCtrl.GetAllIndividualLEDColorForKeyboard();
            }
        }

        /// <summary>
        /// Gives a key a solid colour. The mirror Path named with the "C_" prefix receives the same
        /// brush object, so both always show the same colour.
        /// </summary>
        private void FillStaticColorForKey(CTHIDRpALibrary.CTKEYBOARD_LEDIndex nButtonID, Color c)
        {
            if (nButtonID == CTHIDRpALibrary.CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_NotApplicable)
            {
                return;
            }

            var path = (Path)FindName(nButtonID.ToString());
            if (path != null)
            {
                path.Fill = new SolidColorBrush(c);
                var pathTrace = (Path)this.FindName("C_" + nButtonID.ToString());
                if (pathTrace != null)
                {
                    pathTrace.Fill = path.Fill;
                }
            }
        }

        /// <summary>
        /// Holds at most one pulsate storyboard per key, so that starting a new pulsate on a key
        /// can first stop the one already running.
        /// </summary>
        private readonly Dictionary<CTHIDRpALibrary.CTKEYBOARD_LEDIndex, Storyboard> pulsateStoryboards = new Dictionary<CTHIDRpALibrary.CTKEYBOARD_LEDIndex, Storyboard>();

        // Public for general control...
        public void PulsateOneKeyOneColorLayer(CTHIDRpALibrary.CTKEYBOARD_LEDIndex nButtonID, Color C, int time)
        {
            // Both Paths share one new brush, and the animation changes that brush's Color, so the
            // key and its "C_" mirror pulse together.
            var path = (Path)FindName(nButtonID.ToString());
            if (path != null)
            {
                var brush = new SolidColorBrush();
                path.Fill = brush;

                var pathTrace = (Path)this.FindName("C_" + nButtonID.ToString());
                if (pathTrace != null)
                {
                    pathTrace.Fill = path.Fill;
                }

                string Brush_name = nButtonID.ToString() + "_Brush";
                
                // RegisterName throws if the name is already registered in the scope, so a
                // previous brush registered under the same key's name is unregistered first.
                var brushName = FindName(Brush_name);
                if (brushName != null) UnregisterName(Brush_name);
                RegisterName(Brush_name, brush);

                // Each cycle fades from Transparent up to C over the given time, then jumps back
                // to Transparent because there is no AutoReverse. For example, time 500 gives a
                // half-second fade-in repeated forever.
                var animation1 = new ColorAnimation(Colors.Transparent, C, new Duration(TimeSpan.FromMilliseconds(time)))
                {
                    BeginTime = TimeSpan.FromMilliseconds(0.0)
                };

                var sb1 = new Storyboard { RepeatBehavior = RepeatBehavior.Forever };
                sb1.Children.Add(animation1);

                Storyboard.SetTargetName(animation1, Brush_name);
                Storyboard.SetTargetProperty(animation1, new PropertyPath(SolidColorBrush.ColorProperty));

                Storyboard oldSb;
                // The old storyboard was started as controllable on the same Path, so Remove can
                // stop it before the new one is stored and started.
                if (pulsateStoryboards.TryGetValue(nButtonID, out oldSb)) oldSb.Remove(path);
                pulsateStoryboards[nButtonID] = sb1;
                // Passing true makes this storyboard controllable, which the Remove call on the
                // next pulsate of this key needs.
                sb1.Begin(path, true);
            }
        }
            #endregion
    }
}

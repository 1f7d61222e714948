/*
 * Drives on-screen previews of keyboard lighting effects on the page's key shapes. The pulsate,
 * blink and cycle methods each build a seven-step color storyboard from the KBGroup0 colors on
 * hidCtrl, timed from the active BPM. Each one binds that storyboard to a single named brush
 * shared by every key body and cap, then begins it on every key after removing the previous
 * all-keys storyboard. The cosmic preview instead runs a Windows Forms timer that flashes a random
 * non-reserved key red through the shared storyBoard_Cosmic. Two click handlers apply the pulsate
 * or static pattern to individually set keys behind a wait cursor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Shapes;

using static CTHIDRpALibrary;

namespace Meltazo
{
    /// <summary>
    /// Interaction logic for KeyboardLightingMenuPage.xaml
    /// </summary>
    public partial class KeyboardLightingMenuPage : Meltazo.MeltazoPage
    {
        // Storyboard begun on every key by the latest pulsate, blink or cycle preview, removed from
        // the keys by the next one.
        private Storyboard allKeysStoryboard;

        public void SimulatePulsateAllKeySevenColor()
        {
            // One beat per step: 1000 ms when no BPM is set (zero or below); otherwise 60000 ms
            // per minute divided by the BPM, so 120 BPM gives 500 ms per color.
            int PulsateAllKeys_Interval = 1000;
            if (hidCtrl.activeKBTimingBPM > 0)
            {
                PulsateAllKeys_Interval = (int)(60000 / hidCtrl.activeKBTimingBPM);
            }

            // A single brush is shared by every key, so animating its Color changes the whole
            // keyboard at once.
            SolidColorBrush PulsateAllKeys_Brush = new SolidColorBrush();
            string PulsateAllKeys_BrushName = "PulsateAllKeys_Brush";
            // RegisterName throws if the name is already in use, so a brush left by an earlier
            // call is unregistered first. The storyboard finds its target through this name, so
            // registration must come before Begin.
            object pulsateAllKeys_BrushObj = FindName(PulsateAllKeys_BrushName);
            if (pulsateAllKeys_BrushObj != null)
                UnregisterName(PulsateAllKeys_BrushName);
            RegisterName(PulsateAllKeys_BrushName, PulsateAllKeys_Brush);

            // Each step fades from transparent up to one of the seven group colors over one
            // interval, and the next step starts again from transparent. The steps begin at 0 to 6
            // intervals, so one pass lasts seven intervals, e.g. 3.5 s at 500 ms.
            ColorAnimation pulsateAnimation1 = new ColorAnimation(Colors.Transparent,
                                                                  Color.FromArgb(hidCtrl.KBGroup0Alpha0, hidCtrl.KBGroup0Red0, hidCtrl.KBGroup0Green0, hidCtrl.KBGroup0Blue0),
                                                                  new Duration(TimeSpan.FromMilliseconds(PulsateAllKeys_Interval)));
            pulsateAnimation1.BeginTime = TimeSpan.FromMilliseconds(0);

            ColorAnimation pulsateAnimation2 = new ColorAnimation(Colors.Transparent,
                                                                  Color.FromArgb(hidCtrl.KBGroup0Alpha1, hidCtrl.KBGroup0Red1, hidCtrl.KBGroup0Green1, hidCtrl.KBGroup0Blue1),
                                                                  new Duration(TimeSpan.FromMilliseconds(PulsateAllKeys_Interval)));
            // A BeginTime of n intervals places this step right after the previous one; at 500 ms
            // this step runs from 500 to 1000 ms.
            pulsateAnimation2.BeginTime = TimeSpan.FromMilliseconds(PulsateAllKeys_Interval);

            ColorAnimation pulsateAnimation3 = new ColorAnimation(Colors.Transparent,
                                                                  Color.FromArgb(hidCtrl.KBGroup0Alpha2, hidCtrl.KBGroup0Red2, hidCtrl.KBGroup0Green2, hidCtrl.KBGroup0Blue2),
                                                                  new Duration(TimeSpan.FromMilliseconds(PulsateAllKeys_Interval)));
            pulsateAnimation3.BeginTime = TimeSpan.FromMilliseconds(PulsateAllKeys_Interval * 2);

            ColorAnimation pulsateAnimation4 = new ColorAnimation(Colors.Transparent,
                                                                  Color.FromArgb(hidCtrl.KBGroup0Alpha3, hidCtrl.KBGroup0Red3, hidCtrl.KBGroup0Green3, hidCtrl.KBGroup0Blue3),
                                                                  new Duration(TimeSpan.FromMilliseconds(PulsateAllKeys_Interval)));
            pulsateAnimation4.BeginTime = TimeSpan.FromMilliseconds(PulsateAllKeys_Interval * 3);

            ColorAnimation pulsateAnimation5 = new ColorAnimation(Colors.Transparent,
                                                                  Color.FromArgb(hidCtrl.KBGroup0Alpha4, hidCtrl.KBGroup0Red4, hidCtrl.KBGroup0Green4, hidCtrl.KBGroup0Blue4),
                                                                  new Duration(TimeSpan.FromMilliseconds(PulsateAllKeys_Interval)));
            pulsateAnimation5.BeginTime = TimeSpan.FromMilliseconds(PulsateAllKeys_Interval * 4);

            ColorAnimation pulsateAnimation6 = new ColorAnimation(Colors.Transparent,
                                                                  Color.FromArgb(hidCtrl.KBGroup0Alpha5, hidCtrl.KBGroup0Red5, hidCtrl.KBGroup0Green5, hidCtrl.KBGroup0Blue5),
                                                                  new Duration(TimeSpan.FromMilliseconds(PulsateAllKeys_Interval)));
            pulsateAnimation6.BeginTime = TimeSpan.FromMilliseconds(PulsateAllKeys_Interval * 5);

            ColorAnimation pulsateAnimation7 = new ColorAnimation(Colors.Transparent,
                                                                  Color.FromArgb(hidCtrl.KBGroup0Alpha6, hidCtrl.KBGroup0Red6, hidCtrl.KBGroup0Green6, hidCtrl.KBGroup0Blue6),
                                                                  new Duration(TimeSpan.FromMilliseconds(PulsateAllKeys_Interval)));
            pulsateAnimation7.BeginTime = TimeSpan.FromMilliseconds(PulsateAllKeys_Interval * 6);

            Storyboard storyBoard = new Storyboard();
            // Repeats the seven-step pass without end; it stops only when another preview removes
            // it from the keys.
            storyBoard.RepeatBehavior = RepeatBehavior.Forever;

            storyBoard.Children.Add(pulsateAnimation1);
            storyBoard.Children.Add(pulsateAnimation2);
            storyBoard.Children.Add(pulsateAnimation3);
            storyBoard.Children.Add(pulsateAnimation4);
            storyBoard.Children.Add(pulsateAnimation5);
            storyBoard.Children.Add(pulsateAnimation6);
            storyBoard.Children.Add(pulsateAnimation7);

            // Every step targets the Color property of the registered brush by name, not by
            // reference.
            Storyboard.SetTargetName(pulsateAnimation1, PulsateAllKeys_BrushName);
            Storyboard.SetTargetProperty(pulsateAnimation1, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(pulsateAnimation2, PulsateAllKeys_BrushName);
            Storyboard.SetTargetProperty(pulsateAnimation2, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(pulsateAnimation3, PulsateAllKeys_BrushName);
            Storyboard.SetTargetProperty(pulsateAnimation3, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(pulsateAnimation4, PulsateAllKeys_BrushName);
            Storyboard.SetTargetProperty(pulsateAnimation4, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(pulsateAnimation5, PulsateAllKeys_BrushName);
            Storyboard.SetTargetProperty(pulsateAnimation5, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(pulsateAnimation6, PulsateAllKeys_BrushName);
            Storyboard.SetTargetProperty(pulsateAnimation6, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(pulsateAnimation7, PulsateAllKeys_BrushName);
            Storyboard.SetTargetProperty(pulsateAnimation7, new PropertyPath(SolidColorBrush.ColorProperty));

            // Key shapes are found by the enum name of each LED index, and the matching cap uses
            // the same name prefixed with C_. Indexes without a shape on the page are skipped, and
            // a cap is filled only when its body exists.
            int totalKeys = HIDControl.nNumTotalKeyboardKeys;
            for (int nIndex = 0; nIndex < totalKeys; ++nIndex)
            {
                // The loop index is cast through uint to the LED enum, so each value from 0 to
                // nNumTotalKeyboardKeys minus 1 names one key.
                CTKEYBOARD_LEDIndex SelectedButton = (CTKEYBOARD_LEDIndex)(uint)nIndex;

                Path KeyBody = (Path)FindName(SelectedButton.ToString());
                Path KeyCap = (Path)FindName("C_" + SelectedButton.ToString());

                if (KeyBody != null)
                {
                    KeyBody.Fill = PulsateAllKeys_Brush;
                    // The cap takes the body's brush so both parts of the key change together.
                    if (KeyCap != null)
                        KeyCap.Fill = KeyBody.Fill;
                }
            }

            // Second pass: the brush is already on every key, so starting the storyboard needs
            // only the bodies.
            for (int nIndex = 0; nIndex < totalKeys; ++nIndex)
            {
                CTKEYBOARD_LEDIndex SelectedButton = (CTKEYBOARD_LEDIndex)(uint)nIndex;

                Path KeyBody = (Path)FindName(SelectedButton.ToString());
                if (KeyBody != null)
                {
                    // Stops the previous pulsate, blink or cycle preview on this key before
                    // starting the new one. Remove takes effect because that storyboard was begun
                    // with isControllable true.
                    if (allKeysStoryboard != null) allKeysStoryboard.Remove(KeyBody);
                    // Passing true makes this storyboard controllable, so the next preview can
                    // remove it from this key.
                    storyBoard.Begin(KeyBody, true);
                }
            }
            allKeysStoryboard = storyBoard;
        }
        public void SimulateBlinkAllKeySevenColor()
        {
            // Same timing rule as pulsate: 1000 ms by default, otherwise 60000 divided by the BPM.
            int BlinkAllKeys_Interval = 1000;
            if (hidCtrl.activeKBTimingBPM > 0)
            {
                BlinkAllKeys_Interval = (int)(60000 / hidCtrl.activeKBTimingBPM);
            }

            // The blink brush has its own registered name, so it does not collide with the pulsate
            // or cycle brushes.
            SolidColorBrush BlinkAllKeys_Brush = new SolidColorBrush();
            string BlinkAllKeys_BrushName = "BlinkAllKeys_Brush";
            object blinkAllKeysKeys_BrushObj = FindName(BlinkAllKeys_BrushName);
            if (blinkAllKeysKeys_BrushObj != null)
                UnregisterName(BlinkAllKeys_BrushName);
            RegisterName(BlinkAllKeys_BrushName, BlinkAllKeys_Brush);

            // From and To are the same color, so each step holds a flat color for one interval and
            // switches abruptly at the next BeginTime instead of fading. Seven steps give a pass
            // of seven intervals.
            Color clrTemp = Color.FromArgb(hidCtrl.KBGroup0Alpha0, hidCtrl.KBGroup0Red0, hidCtrl.KBGroup0Green0, hidCtrl.KBGroup0Blue0);
            ColorAnimation blinkAnimation1 = new ColorAnimation(clrTemp, clrTemp,
                                                                  new Duration(TimeSpan.FromMilliseconds(BlinkAllKeys_Interval)));
            blinkAnimation1.BeginTime = TimeSpan.FromMilliseconds(0);

            clrTemp = Color.FromArgb(hidCtrl.KBGroup0Alpha1, hidCtrl.KBGroup0Red1, hidCtrl.KBGroup0Green1, hidCtrl.KBGroup0Blue1);
            ColorAnimation blinkAnimation2 = new ColorAnimation(clrTemp, clrTemp,
                                                                  new Duration(TimeSpan.FromMilliseconds(BlinkAllKeys_Interval)));
            blinkAnimation2.BeginTime = TimeSpan.FromMilliseconds(BlinkAllKeys_Interval);

            clrTemp = Color.FromArgb(hidCtrl.KBGroup0Alpha2, hidCtrl.KBGroup0Red2, hidCtrl.KBGroup0Green2, hidCtrl.KBGroup0Blue2);
            ColorAnimation blinkAnimation3 = new ColorAnimation(clrTemp, clrTemp,
                                                                  new Duration(TimeSpan.FromMilliseconds(BlinkAllKeys_Interval)));
            blinkAnimation3.BeginTime = TimeSpan.FromMilliseconds(BlinkAllKeys_Interval * 2);

            clrTemp = Color.FromArgb(hidCtrl.KBGroup0Alpha3, hidCtrl.KBGroup0Red3, hidCtrl.KBGroup0Green3, hidCtrl.KBGroup0Blue3);
            ColorAnimation blinkAnimation4 = new ColorAnimation(clrTemp, clrTemp,
                                                                  new Duration(TimeSpan.FromMilliseconds(BlinkAllKeys_Interval)));
            blinkAnimation4.BeginTime = TimeSpan.FromMilliseconds(BlinkAllKeys_Interval * 3);

            clrTemp = Color.FromArgb(hidCtrl.KBGroup0Alpha4, hidCtrl.KBGroup0Red4, hidCtrl.KBGroup0Green4, hidCtrl.KBGroup0Blue4);
            ColorAnimation blinkAnimation5 = new ColorAnimation(clrTemp, clrTemp,
                                                                  new Duration(TimeSpan.FromMilliseconds(BlinkAllKeys_Interval)));
            blinkAnimation5.BeginTime = TimeSpan.FromMilliseconds(BlinkAllKeys_Interval * 4);

            clrTemp = Color.FromArgb(hidCtrl.KBGroup0Alpha5, hidCtrl.KBGroup0Red5, hidCtrl.KBGroup0Green5, hidCtrl.KBGroup0Blue5);
            ColorAnimation blinkAnimation6 = new ColorAnimation(clrTemp, clrTemp,
                                                                  new Duration(TimeSpan.FromMilliseconds(BlinkAllKeys_Interval)));
            blinkAnimation6.BeginTime = TimeSpan.FromMilliseconds(BlinkAllKeys_Interval * 5);

            clrTemp = Color.FromArgb(hidCtrl.KBGroup0Alpha6, hidCtrl.KBGroup0Red6, hidCtrl.KBGroup0Green6, hidCtrl.KBGroup0Blue6);
            ColorAnimation blinkAnimation7 = new ColorAnimation(clrTemp, clrTemp,
                                                                  new Duration(TimeSpan.FromMilliseconds(BlinkAllKeys_Interval)));
            blinkAnimation7.BeginTime = TimeSpan.FromMilliseconds(BlinkAllKeys_Interval * 6);

            Storyboard storyBoard = new Storyboard();
            storyBoard.RepeatBehavior = RepeatBehavior.Forever;

            storyBoard.Children.Add(blinkAnimation1);
            storyBoard.Children.Add(blinkAnimation2);
            storyBoard.Children.Add(blinkAnimation3);
            storyBoard.Children.Add(blinkAnimation4);
            storyBoard.Children.Add(blinkAnimation5);
            storyBoard.Children.Add(blinkAnimation6);
            storyBoard.Children.Add(blinkAnimation7);

            Storyboard.SetTargetName(blinkAnimation1, BlinkAllKeys_BrushName);
            Storyboard.SetTargetProperty(blinkAnimation1, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(blinkAnimation2, BlinkAllKeys_BrushName);
            Storyboard.SetTargetProperty(blinkAnimation2, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(blinkAnimation3, BlinkAllKeys_BrushName);
            Storyboard.SetTargetProperty(blinkAnimation3, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(blinkAnimation4, BlinkAllKeys_BrushName);
            Storyboard.SetTargetProperty(blinkAnimation4, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(blinkAnimation5, BlinkAllKeys_BrushName);
            Storyboard.SetTargetProperty(blinkAnimation5, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(blinkAnimation6, BlinkAllKeys_BrushName);
            Storyboard.SetTargetProperty(blinkAnimation6, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(blinkAnimation7, BlinkAllKeys_BrushName);
            Storyboard.SetTargetProperty(blinkAnimation7, new PropertyPath(SolidColorBrush.ColorProperty));

            // Body and cap share the blink brush, the same way as in the pulsate preview.
            int totalKeys = HIDControl.nNumTotalKeyboardKeys;
            for (int nIndex = 0; nIndex < totalKeys; ++nIndex)
            {
                CTKEYBOARD_LEDIndex SelectedButton = (CTKEYBOARD_LEDIndex)(uint)nIndex;

                Path KeyBody = (Path)FindName(SelectedButton.ToString());
                Path KeyCap = (Path)FindName("C_" + SelectedButton.ToString());

                if (KeyBody != null)
                {
                    KeyBody.Fill = BlinkAllKeys_Brush;
                    if (KeyCap != null)
                        KeyCap.Fill = KeyBody.Fill;
                }
            }

            for (int nIndex = 0; nIndex < totalKeys; ++nIndex)
            {
                CTKEYBOARD_LEDIndex SelectedButton = (CTKEYBOARD_LEDIndex)(uint)nIndex;

                Path KeyBody = (Path)FindName(SelectedButton.ToString());
                if (KeyBody != null)
                {
                    // Replaces whichever all-keys preview ran before, whether it was a pulsate,
                    // blink or cycle one.
                    if (allKeysStoryboard != null) allKeysStoryboard.Remove(KeyBody);
                    storyBoard.Begin(KeyBody, true);
                }
            }
            allKeysStoryboard = storyBoard;
        }
        public void SimulateCycleAllKeySevenColor()
        {
            int CycleAllKeys_Interval = 1000;
            if (hidCtrl.activeKBTimingBPM > 0)
            {
                CycleAllKeys_Interval = (int)(60000 / hidCtrl.activeKBTimingBPM);
            }

            // The cycle brush has its own registered name and is replaced on each call, as in the
            // other two previews.
            SolidColorBrush CycleAllKeys_Brush = new SolidColorBrush();
            string CycleAllKeys_BrushName = "CycleAllKeys_Brush";
            object cycleAllKeys_BrushObj = FindName(CycleAllKeys_BrushName);
            if (cycleAllKeys_BrushObj != null)
                UnregisterName(CycleAllKeys_BrushName);
            RegisterName(CycleAllKeys_BrushName, CycleAllKeys_Brush);

            // The seven group colors are read once, so each can serve as the end of one step and
            // the start of the next.
            Color clrTemp1 = Color.FromArgb(hidCtrl.KBGroup0Alpha0, hidCtrl.KBGroup0Red0, hidCtrl.KBGroup0Green0, hidCtrl.KBGroup0Blue0);
            Color clrTemp2 = Color.FromArgb(hidCtrl.KBGroup0Alpha1, hidCtrl.KBGroup0Red1, hidCtrl.KBGroup0Green1, hidCtrl.KBGroup0Blue1);
            Color clrTemp3 = Color.FromArgb(hidCtrl.KBGroup0Alpha2, hidCtrl.KBGroup0Red2, hidCtrl.KBGroup0Green2, hidCtrl.KBGroup0Blue2);
            Color clrTemp4 = Color.FromArgb(hidCtrl.KBGroup0Alpha3, hidCtrl.KBGroup0Red3, hidCtrl.KBGroup0Green3, hidCtrl.KBGroup0Blue3);
            Color clrTemp5 = Color.FromArgb(hidCtrl.KBGroup0Alpha4, hidCtrl.KBGroup0Red4, hidCtrl.KBGroup0Green4, hidCtrl.KBGroup0Blue4);
            Color clrTemp6 = Color.FromArgb(hidCtrl.KBGroup0Alpha5, hidCtrl.KBGroup0Red5, hidCtrl.KBGroup0Green5, hidCtrl.KBGroup0Blue5);
            Color clrTemp7 = Color.FromArgb(hidCtrl.KBGroup0Alpha6, hidCtrl.KBGroup0Red6, hidCtrl.KBGroup0Green6, hidCtrl.KBGroup0Blue6);

            // Each step fades from color k to color k+1 over one interval. The seventh fades from
            // color 7 back to color 1, so the end of a pass matches the start of the next and the
            // endless loop has no jump.
            ColorAnimation blinkAnimation1 = new ColorAnimation(clrTemp1, clrTemp2,
                                                                  new Duration(TimeSpan.FromMilliseconds(CycleAllKeys_Interval)));
            blinkAnimation1.BeginTime = TimeSpan.FromMilliseconds(0);

            ColorAnimation blinkAnimation2 = new ColorAnimation(clrTemp2, clrTemp3,
                                                                  new Duration(TimeSpan.FromMilliseconds(CycleAllKeys_Interval)));
            blinkAnimation2.BeginTime = TimeSpan.FromMilliseconds(CycleAllKeys_Interval);

            ColorAnimation blinkAnimation3 = new ColorAnimation(clrTemp3, clrTemp4,
                                                                  new Duration(TimeSpan.FromMilliseconds(CycleAllKeys_Interval)));
            blinkAnimation3.BeginTime = TimeSpan.FromMilliseconds(CycleAllKeys_Interval * 2);

            ColorAnimation blinkAnimation4 = new ColorAnimation(clrTemp4, clrTemp5,
                                                                  new Duration(TimeSpan.FromMilliseconds(CycleAllKeys_Interval)));
            blinkAnimation4.BeginTime = TimeSpan.FromMilliseconds(CycleAllKeys_Interval * 3);

            ColorAnimation blinkAnimation5 = new ColorAnimation(clrTemp5, clrTemp6,
                                                                  new Duration(TimeSpan.FromMilliseconds(CycleAllKeys_Interval)));
            blinkAnimation5.BeginTime = TimeSpan.FromMilliseconds(CycleAllKeys_Interval * 4);

            ColorAnimation blinkAnimation6 = new ColorAnimation(clrTemp6, clrTemp7,
                                                                  new Duration(TimeSpan.FromMilliseconds(CycleAllKeys_Interval)));
            blinkAnimation6.BeginTime = TimeSpan.FromMilliseconds(CycleAllKeys_Interval * 5);

            ColorAnimation blinkAnimation7 = new ColorAnimation(clrTemp7, clrTemp1,
                                                                  new Duration(TimeSpan.FromMilliseconds(CycleAllKeys_Interval)));
            blinkAnimation7.BeginTime = TimeSpan.FromMilliseconds(CycleAllKeys_Interval * 6);

            Storyboard storyBoard = new Storyboard();
            storyBoard.RepeatBehavior = RepeatBehavior.Forever;

            storyBoard.Children.Add(blinkAnimation1);
            storyBoard.Children.Add(blinkAnimation2);
            storyBoard.Children.Add(blinkAnimation3);
            storyBoard.Children.Add(blinkAnimation4);
            storyBoard.Children.Add(blinkAnimation5);
            storyBoard.Children.Add(blinkAnimation6);
            storyBoard.Children.Add(blinkAnimation7);

            Storyboard.SetTargetName(blinkAnimation1, CycleAllKeys_BrushName);
            Storyboard.SetTargetProperty(blinkAnimation1, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(blinkAnimation2, CycleAllKeys_BrushName);
            Storyboard.SetTargetProperty(blinkAnimation2, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(blinkAnimation3, CycleAllKeys_BrushName);
            Storyboard.SetTargetProperty(blinkAnimation3, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(blinkAnimation4, CycleAllKeys_BrushName);
            Storyboard.SetTargetProperty(blinkAnimation4, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(blinkAnimation5, CycleAllKeys_BrushName);
            Storyboard.SetTargetProperty(blinkAnimation5, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(blinkAnimation6, CycleAllKeys_BrushName);
            Storyboard.SetTargetProperty(blinkAnimation6, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(blinkAnimation7, CycleAllKeys_BrushName);
            Storyboard.SetTargetProperty(blinkAnimation7, new PropertyPath(SolidColorBrush.ColorProperty));

            int totalKeys = HIDControl.nNumTotalKeyboardKeys;
            for (int nIndex = 0; nIndex < totalKeys; ++nIndex)
            {
                CTKEYBOARD_LEDIndex SelectedButton = (CTKEYBOARD_LEDIndex)(uint)nIndex;

                Path KeyBody = (Path)FindName(SelectedButton.ToString());
                Path KeyCap = (Path)FindName("C_" + SelectedButton.ToString());

                if (KeyBody != null)
                {
                    KeyBody.Fill = CycleAllKeys_Brush;
                    if (KeyCap != null)
                        KeyCap.Fill = KeyBody.Fill;
                }
            }

            // Starts the cycle on every key body, dropping the prior all-keys storyboard first.
            for (int nIndex = 0; nIndex < totalKeys; ++nIndex)
            {
                CTKEYBOARD_LEDIndex SelectedButton = (CTKEYBOARD_LEDIndex)(uint)nIndex;

                Path KeyBody = (Path)FindName(SelectedButton.ToString());
                if (KeyBody != null)
                {
                    if (allKeysStoryboard != null) allKeysStoryboard.Remove(KeyBody);
                    storyBoard.Begin(KeyBody, true);
                }
            }
            allKeysStoryboard = storyBoard;
        }
        /// <summary>
        /// Pauses the cosmic and bouncing timers if they exist and are running. The timers are
        /// disabled, not discarded, so SimulateCosmic can re-enable the same instance. The all-keys
        /// storyboard is left as it is.
        /// </summary>
        public void StopKeyboardSimulateTimer()
        {
            if (NotifyCosmicTimer != null && NotifyCosmicTimer.Enabled == true)
            {
                NotifyCosmicTimer.Enabled = false;
            }
            if (NotifybouncingTimer != null && NotifybouncingTimer.Enabled == true) 
            { 
                NotifybouncingTimer.Enabled = false;
            }
        }
        /// <summary>
        /// Starts the cosmic preview after first calling SimulateOffKeyboad. The timer and its Tick
        /// handler are created only on the first call, so later calls re-enable it without adding a
        /// second handler.
        /// </summary>
        public void SimulateCosmic()
        {
            SimulateOffKeyboad();

            if (NotifyCosmicTimer == null)
            {
                // A Windows Forms timer raises Tick on the thread that created it, through that
                // thread's message loop.
                NotifyCosmicTimer = new System.Windows.Forms.Timer();
                NotifyCosmicTimer.Tick += new EventHandler(this.SpikePerSecond);
                // 200 ms between ticks, so five keys spike per second.
                NotifyCosmicTimer.Interval = 200;
            }

            NotifyCosmicTimer.Enabled = true;
        }
        /// <summary>
        /// Runs on each timer tick: one random key flashes red, with 1280 ms for each fade.
        /// </summary>
        private void SpikePerSecond(object sender, EventArgs e)
        {
            SpikeOneKeyOneColorLayer(GetRandomKey(), Colors.Red, 1280);
        }
        /// <summary>
        /// Draws a random LED index from 0 to nNumTotalKeyboardKeys minus 1 and draws again while
        /// the index is in MacrosUtil.keysReserve, so reserved keys never spike. The starting
        /// NotApplicable value is always overwritten by the first draw.
        /// </summary>
        private CTKEYBOARD_LEDIndex GetRandomKey()
        {
            CTKEYBOARD_LEDIndex nIndex = CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_NotApplicable;
            do { int nTemp = randomNum.Next(HIDControl.nNumTotalKeyboardKeys); nIndex = (CTKEYBOARD_LEDIndex)(uint)nTemp; } while (MacrosUtil.IsOneOf(MacrosUtil.keysReserve, nIndex));
            return nIndex;
        }
        /// <summary>
        /// Flashes one key from black to C and back. Each call gives the key a new brush registered
        /// as the key name plus _Brush, replacing any earlier registration of that name, so a key
        /// that is hit again gets a new brush.
        /// </summary>
        public void SpikeOneKeyOneColorLayer(CTKEYBOARD_LEDIndex nButtonID, Color C, int time)
        {
            Path KeyBody = (Path)FindName(nButtonID.ToString());
            if (KeyBody != null)
            {
                SolidColorBrush Btn_Brush = new SolidColorBrush();
                KeyBody.Fill = Btn_Brush;

                Path KeyCap = (Path)FindName("C_" + nButtonID.ToString());
                if (KeyCap != null)
                {
                    KeyCap.Fill = KeyBody.Fill;
                }

                string strBrushName = nButtonID.ToString() + "_Brush";
                object obj = FindName(strBrushName);
                if (obj != null)
                    UnregisterName(strBrushName);
                RegisterName(strBrushName, Btn_Brush);

                // Rise: black to C over time ms, starting at once.
                ColorAnimation ca2 = new ColorAnimation(Colors.Black, C,
                    new Duration(TimeSpan.FromMilliseconds(time)));
                ca2.BeginTime = TimeSpan.FromMilliseconds(0);

                // Fall: C back to black over time ms, starting halfway through the rise. With time
                // 1280, the rise spans 0 to 1280 ms and the fall 640 to 1920 ms, so both animate
                // the same Color property for 640 ms.
                ColorAnimation ca3 = new ColorAnimation(C, Colors.Black,
                    new Duration(TimeSpan.FromMilliseconds(time)));
                ca3.BeginTime = TimeSpan.FromMilliseconds(time / 2);

                // storyBoard_Cosmic is one storyboard shared by all spikes, so its children are
                // cleared and rebuilt for the current key before each Begin.
                storyBoard_Cosmic.Children.Clear();

                storyBoard_Cosmic.Children.Add(ca2);
                storyBoard_Cosmic.Children.Add(ca3);

                Storyboard.SetTargetName(ca3, strBrushName);
                Storyboard.SetTargetProperty(ca3, ppSolidColurBrushProp);

                Storyboard.SetTargetName(ca2, strBrushName);
                Storyboard.SetTargetProperty(ca2, ppSolidColurBrushProp);

                // Begun on this key only, as controllable.
                storyBoard_Cosmic.Begin(KeyBody, true);
            }
        }
        void storyBoardCosmic_Completed(object sender, EventArgs e)
        {
        }

        void storyBoardWLRB_Completed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles the individual pulsate toggle. The personal settings are flagged for saving
        /// before the mode check, so the flag is set even when the click is undone.
        /// </summary>
        private void btnIndivPulsatePattern_Click(object sender, RoutedEventArgs e)
        {
            bNeedToSavePersonal = true;

            // Outside individual-key mode, the toggle is unchecked again and no pattern is
            // applied.
            if (bSetIndividualKeys == false)
            {
                IndivPulsatePattern.IsChecked = false;
                return;
            }

            // The wait cursor is forced while the pattern is applied and the controls are
            // refreshed. Afterwards the override is set to the page's own Cursor value.
            Cursor currentCursor = this.Cursor;
            Mouse.OverrideCursor = Cursors.Wait;
            ApplyPatternToIndividualKeys(CTLED_Pattern.CTLED_Pattern_Pulsate);
            UpdateIndividualControlUI();
            Mouse.OverrideCursor = currentCursor;
        }

        /// <summary>
        /// Same flow as the pulsate toggle, but it applies the static pattern instead.
        /// </summary>
        private void btnIndivSoloPattern_Click(object sender, RoutedEventArgs e)
        {
            bNeedToSavePersonal = true;

            if (bSetIndividualKeys == false)
            {
                IndivSoloPattern.IsChecked = false;
                return;
            }

            Cursor currentCursor = this.Cursor; 
            Mouse.OverrideCursor = Cursors.Wait; //set your cursor      
            ApplyPatternToIndividualKeys(CTLED_Pattern.CTLED_Pattern_Static); //your heavy job      
            UpdateIndividualControlUI();
            Mouse.OverrideCursor = currentCursor; //set original        
        }
    }
}

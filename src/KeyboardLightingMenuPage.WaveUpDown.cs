/*
 * Runs an on-screen preview of a looping color wave across six groups of key shapes, taken from
 * the AButtonID7Group0 to AButtonID7Group5 collections. WaveUpDown first removes the storyboards
 * that its previous call began on the keys. It then gives each group one SolidColorBrush, which is
 * also put on each key's "C_" companion shape, and registers that brush under a fixed name. For
 * each brush it builds a storyboard of seven color steps that repeats forever. Each later group's
 * storyboard starts one step further back in the color sequence, so colors travel from group to
 * group, starting at Group0 or at Group5 depending on direction. The six storyboards are kept in
 * waveUpDownStoryboards, and the next call reads them before it replaces them.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace Meltazo
{
    public partial class KeyboardLightingMenuPage : MeltazoPage
    {
        // Storyboards begun by the latest WaveUpDown call, removed from the keys on the next call.
        private Storyboard[] waveUpDownStoryboards;

		/// <summary>
		/// Animates the key groups through Ctemp0 to Ctemp6 and back to Ctemp0. Each step lasts
		/// time milliseconds, so one full cycle lasts 7 * time. TopToBottom and Clockwise take the
		/// same path, with Group0 leading and Group5 trailing. BottomToTop and Anticlockwise
		/// reverse it, with Group5 leading and Group0 trailing. Any other direction still removes
		/// the previous call's storyboards and re-registers the brush names, but it recolors no key
		/// and begins nothing.
		/// </summary>
		public void WaveUpDown(Color Ctemp0, Color Ctemp1, Color Ctemp2, Color Ctemp3, Color Ctemp4, Color Ctemp5, Color Ctemp6, int time , CTHIDRpALibrary.CTLED_PatternDirection nDirection)
        {
            #region Wave Light Effect
            // One storyboard per group. storyboard0 drives the leading group, and each higher
            // number drives the next group along the wave, up to storyboard5 for the trailing
            // group.
            Storyboard storyboard0 = new Storyboard();
            Storyboard storyboard1 = new Storyboard();
            Storyboard storyboard2 = new Storyboard();
            Storyboard storyboard3 = new Storyboard();
            Storyboard storyboard4 = new Storyboard();
            Storyboard storyboard5 = new Storyboard();

            // The field is null only before the first call. After that it holds the six
            // storyboards begun last time, and these must be taken off the keys before new ones
            // start on them.
            if (waveUpDownStoryboards != null)
            {
                // Every old storyboard is tried against every key in all six groups. This covers
                // whichever group each one was begun on, whatever direction the previous call
                // used, without tracking the pairing.
                foreach (var group in new[] { AButtonID7Group0, AButtonID7Group1, AButtonID7Group2, AButtonID7Group3, AButtonID7Group4, AButtonID7Group5 })
                {
                    foreach (CTHIDRpALibrary.CTKEYBOARD_LEDIndex element in group)
                    {
                        // Keys are found by the name of their LED index member. An index with no
                        // element of that name is skipped. A name bound to something that is not a
                        // Path makes the cast throw.
                        Path oldPath = (Path)this.FindName(element.ToString());
                        if (oldPath != null)
                        {
                            // Remove stops the clocks that were begun with this Path as the
                            // containing object. This works because every Begin below passes true
                            // for isControllable, which makes those clocks controllable and so
                            // removable.
                            foreach (Storyboard oldStoryboard in waveUpDownStoryboards)
                                oldStoryboard.Remove(oldPath);
                        }
                    }
                }
            }

            //Off all
            SolidColorBrush OffAllBrush = new SolidColorBrush();

            // Reused by each leading-group loop below. The fill loops for the other groups use
            // name2, and the run loops use name1.
            string name;
            // Picks the leading group: Group0 for the two forward directions, Group5 for the two
            // reverse ones. The same either-or test is repeated before every group so that each
            // brush and storyboard pair lands on mirrored groups.
            if (CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_TopToBottom == nDirection || CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Clockwise == nDirection)
            {
                foreach (CTHIDRpALibrary.CTKEYBOARD_LEDIndex element in AButtonID7Group0)
                {
                    name = element.ToString();
                    if (String.IsNullOrEmpty(name) == false)
                    {
                        // The same brush object is assigned to every key in the group. Animating
                        // that brush's Color later recolors them all at once.
                        Path path = (Path)this.FindName(name);
                        if (path != null)
                        {
                            path.Fill = OffAllBrush;
                            // The "C_" shape gets the very brush its key holds. It never has a
                            // storyboard begun on it, yet it follows the wave because it shares
                            // that brush.
                            Path C_path = (Path)this.FindName("C_" + name);
                            if (C_path != null)
                            {
                                C_path.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            else if (CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_BottomToTop == nDirection || CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Anticlockwise == nDirection)
            {
                // Reverse directions make Group5 the leading group, so it gets the brush that
                // storyboard0 animates.
                foreach (CTHIDRpALibrary.CTKEYBOARD_LEDIndex element in AButtonID7Group5)
                {
                    name = element.ToString();
                    if (String.IsNullOrEmpty(name) == false)
                    {
                        Path path = (Path)this.FindName(name);
                        if (path != null)
                        {
                            path.Fill = OffAllBrush;
                            Path C_path = (Path)this.FindName("C_" + name);
                            if (C_path != null)
                            {
                                C_path.Fill = path.Fill;
                            }
                        }
                    }
                }
            }

            // name1 is filled in only by the run loops near the end, and name2 only by the fill
            // loops for the five later groups.
            string name1;
            string name2;
            //Group0
            #region Group0 custom color change to Off
            string name0 = "MyAnimatedBrush";
            // A second registration under an existing name would throw. The name left by the
            // previous call is dropped first, so on every call it points to this call's new brush.
            if (this.FindName(name0) != null)
                this.UnregisterName(name0);
            // The leading group's brush is the one storyboard0 animates, under the name
            // "MyAnimatedBrush". Registering it after it was put on the keys is fine, because the
            // storyboard resolves the name only when it is begun.
            this.RegisterName(name0, OffAllBrush);

            // Worked example with time = 250: this step fades Ctemp0 to Ctemp1 over 0–250 ms, the
            // next one Ctemp1 to Ctemp2 over 250–500 ms, and so on. The last step fades Ctemp6
            // back to Ctemp0 over 1500–1750 ms, so every repeat starts from the color the cycle
            // ended on.
            ColorAnimation colorAnimation0 = new ColorAnimation(Ctemp0, Ctemp1, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation0.BeginTime = System.TimeSpan.FromMilliseconds(0 * time);

            ColorAnimation colorAnimation1 = new ColorAnimation(Ctemp1, Ctemp2, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation1.BeginTime = System.TimeSpan.FromMilliseconds(1 * time);

            ColorAnimation colorAnimation2 = new ColorAnimation(Ctemp2, Ctemp3, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation2.BeginTime = System.TimeSpan.FromMilliseconds(2 * time);

            ColorAnimation colorAnimation3 = new ColorAnimation(Ctemp3, Ctemp4, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation3.BeginTime = System.TimeSpan.FromMilliseconds(3 * time);

            ColorAnimation colorAnimation4 = new ColorAnimation(Ctemp4, Ctemp5, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation4.BeginTime = System.TimeSpan.FromMilliseconds(4 * time);

            ColorAnimation colorAnimation5 = new ColorAnimation(Ctemp5, Ctemp6, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation5.BeginTime = System.TimeSpan.FromMilliseconds(5 * time);

            ColorAnimation colorAnimation6 = new ColorAnimation(Ctemp6, Ctemp0, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation6.BeginTime = System.TimeSpan.FromMilliseconds(6 * time);

            // The storyboard lasts until its last child ends, at 7 * time. RepeatBehavior.Forever
            // restarts it from the first step each time, so the leading group cycles until the
            // next call removes it.
            storyboard0.RepeatBehavior = RepeatBehavior.Forever;
            storyboard0.Children.Add(colorAnimation0);
            storyboard0.Children.Add(colorAnimation1);
            storyboard0.Children.Add(colorAnimation2);
            storyboard0.Children.Add(colorAnimation3);
            storyboard0.Children.Add(colorAnimation4);
            storyboard0.Children.Add(colorAnimation5);
            storyboard0.Children.Add(colorAnimation6);

            // Each animation targets the brush by its registered name, not by reference. The name
            // is looked up from the Path passed to Begin, so the name and the brush must both be
            // registered before the run section starts.
            Storyboard.SetTargetName(colorAnimation0, name0);
            Storyboard.SetTargetProperty(colorAnimation0, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation1, name0);
            Storyboard.SetTargetProperty(colorAnimation1, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation2, name0);
            Storyboard.SetTargetProperty(colorAnimation2, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation3, name0);
            Storyboard.SetTargetProperty(colorAnimation3, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation4, name0);
            Storyboard.SetTargetProperty(colorAnimation4, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation5, name0);
            Storyboard.SetTargetProperty(colorAnimation5, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation6, name0);
            Storyboard.SetTargetProperty(colorAnimation6, new PropertyPath(SolidColorBrush.ColorProperty));

            // Second group's brush. It is registered below under "MyAnimatedBrush1", and
            // storyboard1 reaches it through that name.
            SolidColorBrush MyAnimatedBrush = new SolidColorBrush();
            // Group1 comes second for the forward directions; Group4 comes second for the reverse
            // ones, next to the leading Group5.
            if (CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_TopToBottom == nDirection || CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Clockwise == nDirection)
            {
                foreach (CTHIDRpALibrary.CTKEYBOARD_LEDIndex element in AButtonID7Group1)
                {
                    name2 = element.ToString();
                    if (String.IsNullOrEmpty(name2) == false)
                    {
                        Path path = (Path)this.FindName(name2);
                        if (path != null)
                        {
                            path.Fill = MyAnimatedBrush;
                            Path C_path = (Path)this.FindName("C_" + name2);
                            if (C_path != null)
                            {
                                C_path.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            else if (CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_BottomToTop == nDirection || CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Anticlockwise == nDirection)
            {
                foreach (CTHIDRpALibrary.CTKEYBOARD_LEDIndex element in AButtonID7Group4)
                {
                    name2 = element.ToString();
                    if (String.IsNullOrEmpty(name2) == false)
                    {
                        Path path = (Path)this.FindName(name2);
                        if (path != null)
                        {
                            path.Fill = MyAnimatedBrush;
                            Path C_path = (Path)this.FindName("C_" + name2);
                            if (C_path != null)
                            {
                                C_path.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            #endregion

            //Group1
            #region Group1 Custom color change to MyAnimatedBrush
            string name8 = "MyAnimatedBrush1";
            // Same re-registration pattern as for "MyAnimatedBrush": drop the old binding, then
            // bind the name to this call's second brush.
            if (this.FindName(name8) != null)
                this.UnregisterName(name8);
            this.RegisterName(name8, MyAnimatedBrush);

            // This storyboard starts one step behind storyboard0. It first fades Ctemp6 to Ctemp0,
            // then at 1 * time it begins Ctemp0 to Ctemp1, which storyboard0 did at 0. With time =
            // 250, the second group shows each color 250 ms after the leading group.
            ColorAnimation colorAnimation16 = new ColorAnimation(Ctemp6, Ctemp0, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation16.BeginTime = System.TimeSpan.FromMilliseconds(0 * time);

            ColorAnimation colorAnimation17 = new ColorAnimation(Ctemp0, Ctemp1, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation17.BeginTime = System.TimeSpan.FromMilliseconds(1 * time);

            ColorAnimation colorAnimation18 = new ColorAnimation(Ctemp1, Ctemp2, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation18.BeginTime = System.TimeSpan.FromMilliseconds(2 * time);

            ColorAnimation colorAnimation19 = new ColorAnimation(Ctemp2, Ctemp3, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation19.BeginTime = System.TimeSpan.FromMilliseconds(3 * time);

            ColorAnimation colorAnimation20 = new ColorAnimation(Ctemp3, Ctemp4, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation20.BeginTime = System.TimeSpan.FromMilliseconds(4 * time);

            ColorAnimation colorAnimation21 = new ColorAnimation(Ctemp4, Ctemp5, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation21.BeginTime = System.TimeSpan.FromMilliseconds(5 * time);

            ColorAnimation colorAnimation22 = new ColorAnimation(Ctemp5, Ctemp6, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation22.BeginTime = System.TimeSpan.FromMilliseconds(6 * time);

            // The cycle length is the same 7 * time as storyboard0, so the one-step lag between
            // the two groups holds for every repeat.
            storyboard1.RepeatBehavior = RepeatBehavior.Forever;
            storyboard1.Children.Add(colorAnimation16);
            storyboard1.Children.Add(colorAnimation17);
            storyboard1.Children.Add(colorAnimation18);
            storyboard1.Children.Add(colorAnimation19);
            storyboard1.Children.Add(colorAnimation20);
            storyboard1.Children.Add(colorAnimation21);
            storyboard1.Children.Add(colorAnimation22);

            Storyboard.SetTargetName(colorAnimation16, name8);
            Storyboard.SetTargetProperty(colorAnimation16, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation17, name8);
            Storyboard.SetTargetProperty(colorAnimation17, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation18, name8);
            Storyboard.SetTargetProperty(colorAnimation18, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation19, name8);
            Storyboard.SetTargetProperty(colorAnimation19, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation20, name8);
            Storyboard.SetTargetProperty(colorAnimation20, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation21, name8);
            Storyboard.SetTargetProperty(colorAnimation21, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation22, name8);
            Storyboard.SetTargetProperty(colorAnimation22, new PropertyPath(SolidColorBrush.ColorProperty));


            // Third group's brush. It is registered as "MyAnimatedBrush2" and animated by
            // storyboard2.
            SolidColorBrush MyAnimatedBrush1 = new SolidColorBrush();
            if (CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_TopToBottom == nDirection || CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Clockwise == nDirection)
            {
                // Forward directions place the third brush on Group2; the reverse branch uses
                // Group3, the mirror position counted from Group5.
                foreach (CTHIDRpALibrary.CTKEYBOARD_LEDIndex element in AButtonID7Group2)
                {
                    name2 = element.ToString();
                    if (String.IsNullOrEmpty(name2) == false)
                    {
                        Path path1 = (Path)this.FindName(name2);
                        if (path1 != null)
                        {
                            path1.Fill = MyAnimatedBrush1;
                            Path C_path = (Path)this.FindName("C_" + name2);
                            if (C_path != null)
                            {
                                C_path.Fill = path1.Fill;
                            }
                        }
                    }
                }
            }
            else if (CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_BottomToTop == nDirection || CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Anticlockwise == nDirection)
            {
                foreach (CTHIDRpALibrary.CTKEYBOARD_LEDIndex element in AButtonID7Group3)
                {
                    name2 = element.ToString();
                    if (String.IsNullOrEmpty(name2) == false)
                    {
                        Path path1 = (Path)this.FindName(name2);
                        if (path1 != null)
                        {
                            path1.Fill = MyAnimatedBrush1;
                            Path C_path = (Path)this.FindName("C_" + name2);
                            if (C_path != null)
                            {
                                C_path.Fill = path1.Fill;
                            }
                        }
                    }
                }
            }
            #endregion Group1

            //Group2
            #region Group2 Custom color change to MyAnimatedBrush1
            string name3 = "MyAnimatedBrush2";
            // Binds "MyAnimatedBrush2" to the third group's brush so that storyboard2 can find it
            // by name.
            if (this.FindName(name3) != null)
                this.UnregisterName(name3);
            this.RegisterName(name3, MyAnimatedBrush1);

            // Two steps behind the leading group: Ctemp5 to Ctemp6, then Ctemp6 to Ctemp0. It
            // reaches Ctemp0 to Ctemp1 at 2 * time, which is 500 ms when time = 250.
            ColorAnimation colorAnimation6_1 = new ColorAnimation(Ctemp5, Ctemp6, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation6_1.BeginTime = System.TimeSpan.FromMilliseconds(0 * time);

            ColorAnimation colorAnimation7 = new ColorAnimation(Ctemp6, Ctemp0, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation7.BeginTime = System.TimeSpan.FromMilliseconds(1 * time);

            ColorAnimation colorAnimation8 = new ColorAnimation(Ctemp0, Ctemp1, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation8.BeginTime = System.TimeSpan.FromMilliseconds(2 * time);

            ColorAnimation colorAnimation9 = new ColorAnimation(Ctemp1, Ctemp2, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation9.BeginTime = System.TimeSpan.FromMilliseconds(3 * time);

            ColorAnimation colorAnimation10 = new ColorAnimation(Ctemp2, Ctemp3, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation10.BeginTime = System.TimeSpan.FromMilliseconds(4 * time);

            ColorAnimation colorAnimation11 = new ColorAnimation(Ctemp3, Ctemp4, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation11.BeginTime = System.TimeSpan.FromMilliseconds(5 * time);

            ColorAnimation colorAnimation12 = new ColorAnimation(Ctemp4, Ctemp5, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation12.BeginTime = System.TimeSpan.FromMilliseconds(6 * time);

            // Same seven-step, forever-repeating layout. Only the starting point in the color
            // sequence differs from the storyboards before it, and that alone sets the group's
            // place in the wave.
            storyboard2.RepeatBehavior = RepeatBehavior.Forever;
            storyboard2.Children.Add(colorAnimation6_1);
            storyboard2.Children.Add(colorAnimation7);
            storyboard2.Children.Add(colorAnimation8);
            storyboard2.Children.Add(colorAnimation9);
            storyboard2.Children.Add(colorAnimation10);
            storyboard2.Children.Add(colorAnimation11);
            storyboard2.Children.Add(colorAnimation12);

            Storyboard.SetTargetName(colorAnimation6_1, name3);
            Storyboard.SetTargetProperty(colorAnimation6_1, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation7, name3);
            Storyboard.SetTargetProperty(colorAnimation7, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation8, name3);
            Storyboard.SetTargetProperty(colorAnimation8, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation9, name3);
            Storyboard.SetTargetProperty(colorAnimation9, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation10, name3);
            Storyboard.SetTargetProperty(colorAnimation10, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation11, name3);
            Storyboard.SetTargetProperty(colorAnimation11, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation12, name3);
            Storyboard.SetTargetProperty(colorAnimation12, new PropertyPath(SolidColorBrush.ColorProperty));

            // Fourth group's brush. It is registered as "MyAnimatedBrush3" and animated by
            // storyboard3.
            SolidColorBrush MyAnimatedBrush2 = new SolidColorBrush();
            if (CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_TopToBottom == nDirection || CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Clockwise == nDirection)
            {
                // Group3 is fourth for the forward directions and Group2 for the reverse ones.
                // Together with the previous block, this swaps the two middle groups between
                // directions.
                foreach (CTHIDRpALibrary.CTKEYBOARD_LEDIndex element in AButtonID7Group3)
                {
                    name2 = element.ToString();
                    if (String.IsNullOrEmpty(name2) == false)
                    {
                        Path path2 = (Path)this.FindName(name2);
                        if (path2 != null)
                        {
                            path2.Fill = MyAnimatedBrush2;
                            Path C_path = (Path)this.FindName("C_" + name2);
                            if (C_path != null)
                            {
                                C_path.Fill = path2.Fill;
                            }
                        }
                    }
                }
            }
            else if (CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_BottomToTop == nDirection || CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Anticlockwise == nDirection)
            {
                foreach (CTHIDRpALibrary.CTKEYBOARD_LEDIndex element in AButtonID7Group2)
                {
                    name2 = element.ToString();
                    if (String.IsNullOrEmpty(name2) == false)
                    {
                        Path path2 = (Path)this.FindName(name2);
                        if (path2 != null)
                        {
                            path2.Fill = MyAnimatedBrush2;
                            Path C_path = (Path)this.FindName("C_" + name2);
                            if (C_path != null)
                            {
                                C_path.Fill = path2.Fill;
                            }
                        }
                    }
                }
            }
            #endregion Group2

            //Group3
            #region Group3 Custom color change to MyAnimatedBrush2
            string name4 = "MyAnimatedBrush3";
            // Binds "MyAnimatedBrush3" to the fourth group's brush. This name is looked up only
            // when storyboard3 is begun.
            if (this.FindName(name4) != null)
                this.UnregisterName(name4);
            this.RegisterName(name4, MyAnimatedBrush2);

            // Three steps behind the leading group: it starts at Ctemp4 to Ctemp5 and reaches
            // Ctemp0 to Ctemp1 at 3 * time, which is 750 ms when time = 250.
            ColorAnimation colorAnimation12_1 = new ColorAnimation(Ctemp4, Ctemp5, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation12_1.BeginTime = System.TimeSpan.FromMilliseconds(0 * time);

            ColorAnimation colorAnimation13 = new ColorAnimation(Ctemp5, Ctemp6, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation13.BeginTime = System.TimeSpan.FromMilliseconds(1 * time);

            ColorAnimation colorAnimation14 = new ColorAnimation(Ctemp6, Ctemp0, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation14.BeginTime = System.TimeSpan.FromMilliseconds(2 * time);

            ColorAnimation colorAnimation15 = new ColorAnimation(Ctemp0, Ctemp1, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation15.BeginTime = System.TimeSpan.FromMilliseconds(3 * time);

            ColorAnimation colorAnimation16_1 = new ColorAnimation(Ctemp1, Ctemp2, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation16_1.BeginTime = System.TimeSpan.FromMilliseconds(4 * time);

            ColorAnimation colorAnimation17_1 = new ColorAnimation(Ctemp2, Ctemp3, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation17_1.BeginTime = System.TimeSpan.FromMilliseconds(5 * time);

            ColorAnimation colorAnimation18_1 = new ColorAnimation(Ctemp3, Ctemp4, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation18_1.BeginTime = System.TimeSpan.FromMilliseconds(6 * time);

            storyboard3.RepeatBehavior = RepeatBehavior.Forever;
            storyboard3.Children.Add(colorAnimation12_1);
            storyboard3.Children.Add(colorAnimation13);
            storyboard3.Children.Add(colorAnimation14);
            storyboard3.Children.Add(colorAnimation15);
            storyboard3.Children.Add(colorAnimation16_1);
            storyboard3.Children.Add(colorAnimation17_1);
            storyboard3.Children.Add(colorAnimation18_1);

            Storyboard.SetTargetName(colorAnimation12_1, name4);
            Storyboard.SetTargetProperty(colorAnimation12_1, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation13, name4);
            Storyboard.SetTargetProperty(colorAnimation13, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation14, name4);
            Storyboard.SetTargetProperty(colorAnimation14, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation15, name4);
            Storyboard.SetTargetProperty(colorAnimation15, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation16_1, name4);
            Storyboard.SetTargetProperty(colorAnimation16_1, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation17_1, name4);
            Storyboard.SetTargetProperty(colorAnimation17_1, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation18_1, name4);
            Storyboard.SetTargetProperty(colorAnimation18_1, new PropertyPath(SolidColorBrush.ColorProperty));

            // Fifth group's brush. It is registered as "MyAnimatedBrush4" and animated by
            // storyboard4.
            SolidColorBrush MyAnimatedBrush3 = new SolidColorBrush();
            if (CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_TopToBottom == nDirection || CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Clockwise == nDirection)
            {
                // Group4 is fifth for the forward directions; Group1 is fifth for the reverse
                // ones, next to the trailing Group0.
                foreach (CTHIDRpALibrary.CTKEYBOARD_LEDIndex element in AButtonID7Group4)
                {
                    name2 = element.ToString();
                    if (String.IsNullOrEmpty(name2) == false)
                    {
                        Path path3 = (Path)this.FindName(name2);
                        if (path3 != null)
                        {
                            path3.Fill = MyAnimatedBrush3;
                            Path C_path = (Path)this.FindName("C_" + name2);
                            if (C_path != null)
                            {
                                C_path.Fill = path3.Fill;
                            }
                        }
                    }
                }
            }
            else if (CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_BottomToTop == nDirection || CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Anticlockwise == nDirection)
            {
                foreach (CTHIDRpALibrary.CTKEYBOARD_LEDIndex element in AButtonID7Group1)
                {
                    name2 = element.ToString();
                    if (String.IsNullOrEmpty(name2) == false)
                    {
                        Path path3 = (Path)this.FindName(name2);
                        if (path3 != null)
                        {
                            path3.Fill = MyAnimatedBrush3;
                            Path C_path = (Path)this.FindName("C_" + name2);
                            if (C_path != null)
                            {
                                C_path.Fill = path3.Fill;
                            }
                        }
                    }
                }
            }
            #endregion Group3

            //Group4
            #region Group4 Custom color change to MyAnimatedBrush3
            string name5 = "MyAnimatedBrush4";
            // Binds "MyAnimatedBrush4" to the fifth group's brush.
            if (this.FindName(name5) != null)
                this.UnregisterName(name5);
            this.RegisterName(name5, MyAnimatedBrush3);

            // Four steps behind the leading group: it starts at Ctemp3 to Ctemp4 and reaches
            // Ctemp0 to Ctemp1 at 4 * time.
            ColorAnimation colorAnimation18_2 = new ColorAnimation(Ctemp3, Ctemp4, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation18_2.BeginTime = System.TimeSpan.FromMilliseconds(0 * time);

            ColorAnimation colorAnimation19_1 = new ColorAnimation(Ctemp4, Ctemp5, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation19_1.BeginTime = System.TimeSpan.FromMilliseconds(1 * time);

            ColorAnimation colorAnimation20_1 = new ColorAnimation(Ctemp5, Ctemp6, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation20_1.BeginTime = System.TimeSpan.FromMilliseconds(2 * time);

            ColorAnimation colorAnimation21_1 = new ColorAnimation(Ctemp6, Ctemp0, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation21_1.BeginTime = System.TimeSpan.FromMilliseconds(3 * time);

            ColorAnimation colorAnimation22_1 = new ColorAnimation(Ctemp0, Ctemp1, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation22_1.BeginTime = System.TimeSpan.FromMilliseconds(4 * time);

            ColorAnimation colorAnimation23 = new ColorAnimation(Ctemp1, Ctemp2, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation23.BeginTime = System.TimeSpan.FromMilliseconds(5 * time);

            ColorAnimation colorAnimation24 = new ColorAnimation(Ctemp2, Ctemp3, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation24.BeginTime = System.TimeSpan.FromMilliseconds(6 * time);

            storyboard4.RepeatBehavior = RepeatBehavior.Forever;
            storyboard4.Children.Add(colorAnimation18_2);
            storyboard4.Children.Add(colorAnimation19_1);
            storyboard4.Children.Add(colorAnimation20_1);
            storyboard4.Children.Add(colorAnimation21_1);
            storyboard4.Children.Add(colorAnimation22_1);
            storyboard4.Children.Add(colorAnimation23);
            storyboard4.Children.Add(colorAnimation24);

            Storyboard.SetTargetName(colorAnimation18_2, name5);
            Storyboard.SetTargetProperty(colorAnimation18_2, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation19_1, name5);
            Storyboard.SetTargetProperty(colorAnimation19_1, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation20_1, name5);
            Storyboard.SetTargetProperty(colorAnimation20_1, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation21_1, name5);
            Storyboard.SetTargetProperty(colorAnimation21_1, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation22_1, name5);
            Storyboard.SetTargetProperty(colorAnimation22_1, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation23, name5);
            Storyboard.SetTargetProperty(colorAnimation23, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation24, name5);
            Storyboard.SetTargetProperty(colorAnimation24, new PropertyPath(SolidColorBrush.ColorProperty));

            // Trailing group's brush. It is registered as "MyAnimatedBrush5" and animated by
            // storyboard5.
            SolidColorBrush MyAnimatedBrush4 = new SolidColorBrush();
            if (CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_TopToBottom == nDirection || CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Clockwise == nDirection)
            {
                // Forward directions end the wave at Group5; reverse directions end it at Group0.
                // These are the two groups that led in the opposite direction.
                foreach (CTHIDRpALibrary.CTKEYBOARD_LEDIndex element in AButtonID7Group5)
                {
                    name2 = element.ToString();
                    if (String.IsNullOrEmpty(name2) == false)
                    {
                        Path path4 = (Path)this.FindName(name2);
                        if (path4 != null)
                        {
                            path4.Fill = MyAnimatedBrush4;
                            Path C_path = (Path)this.FindName("C_" + name2);
                            if (C_path != null)
                            {
                                C_path.Fill = path4.Fill;
                            }
                        }
                    }
                }
            }
            else if (CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_BottomToTop == nDirection || CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Anticlockwise == nDirection)
            {
                foreach (CTHIDRpALibrary.CTKEYBOARD_LEDIndex element in AButtonID7Group0)
                {
                    name2 = element.ToString();
                    if (String.IsNullOrEmpty(name2) == false)
                    {
                        Path path4 = (Path)this.FindName(name2);
                        if (path4 != null)
                        {
                            path4.Fill = MyAnimatedBrush4;
                            Path C_path = (Path)this.FindName("C_" + name2);
                            if (C_path != null)
                            {
                                C_path.Fill = path4.Fill;
                            }
                        }
                    }
                }
            }
            #endregion Group4

            //Group5
            #region Group5 Custom color change to MyAnimatedBrush4
            string name6 = "MyAnimatedBrush5";
            // Binds "MyAnimatedBrush5" to the trailing group's brush. This is the last name
            // registered before any storyboard begins.
            if (this.FindName(name6) != null)
                this.UnregisterName(name6);
            this.RegisterName(name6, MyAnimatedBrush4);

            // Five steps behind the leading group: it starts at Ctemp2 to Ctemp3 and reaches
            // Ctemp0 to Ctemp1 at 5 * time. With time = 250 that is 1250 ms, and two steps later,
            // at 1750 ms, the leading group's next cycle begins.
            ColorAnimation colorAnimation24_1 = new ColorAnimation(Ctemp2, Ctemp3, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation24_1.BeginTime = System.TimeSpan.FromMilliseconds(0 * time);

            ColorAnimation colorAnimation25 = new ColorAnimation(Ctemp3, Ctemp4, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation25.BeginTime = System.TimeSpan.FromMilliseconds(1 * time);

            ColorAnimation colorAnimation26 = new ColorAnimation(Ctemp4, Ctemp5, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation26.BeginTime = System.TimeSpan.FromMilliseconds(2 * time);

            ColorAnimation colorAnimation27 = new ColorAnimation(Ctemp5, Ctemp6, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation27.BeginTime = System.TimeSpan.FromMilliseconds(3 * time);

            ColorAnimation colorAnimation28 = new ColorAnimation(Ctemp6, Ctemp0, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation28.BeginTime = System.TimeSpan.FromMilliseconds(4 * time);

            ColorAnimation colorAnimation29 = new ColorAnimation(Ctemp0, Ctemp1, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation29.BeginTime = System.TimeSpan.FromMilliseconds(5 * time);

            ColorAnimation colorAnimation30 = new ColorAnimation(Ctemp1, Ctemp2, new Duration(TimeSpan.FromMilliseconds(time)));
            colorAnimation30.BeginTime = System.TimeSpan.FromMilliseconds(6 * time);

            // All six storyboards now share the 7 * time length and differ only in their starting
            // step. The wave comes from these fixed phase offsets, not from delaying when each
            // storyboard is begun.
            storyboard5.RepeatBehavior = RepeatBehavior.Forever;
            storyboard5.Children.Add(colorAnimation24_1);
            storyboard5.Children.Add(colorAnimation25);
            storyboard5.Children.Add(colorAnimation26);
            storyboard5.Children.Add(colorAnimation27);
            storyboard5.Children.Add(colorAnimation28);
            storyboard5.Children.Add(colorAnimation29);
            storyboard5.Children.Add(colorAnimation30);

            Storyboard.SetTargetName(colorAnimation24_1, name6);
            Storyboard.SetTargetProperty(colorAnimation24_1, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation25, name6);
            Storyboard.SetTargetProperty(colorAnimation25, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation26, name6);
            Storyboard.SetTargetProperty(colorAnimation26, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation27, name6);
            Storyboard.SetTargetProperty(colorAnimation27, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation28, name6);
            Storyboard.SetTargetProperty(colorAnimation28, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation29, name6);
            Storyboard.SetTargetProperty(colorAnimation29, new PropertyPath(SolidColorBrush.ColorProperty));
            Storyboard.SetTargetName(colorAnimation30, name6);
            Storyboard.SetTargetProperty(colorAnimation30, new PropertyPath(SolidColorBrush.ColorProperty));
            #endregion Group5

            //Run effect
            #region Run effect
            if (CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_TopToBottom == nDirection || CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Clockwise == nDirection)
            {
                // Starts storyboard0 once for each key in the leading group. Each Begin resolves
                // "MyAnimatedBrush" from that key and records the key as the containing object
                // that the removal loop at the top of the next call passes to Remove.
                foreach (CTHIDRpALibrary.CTKEYBOARD_LEDIndex element in AButtonID7Group0)
                {
                    name1 = element.ToString();
                    if (String.IsNullOrEmpty(name1) == false)
                    {
                        Path path = (Path)this.FindName(name1);
                        if (path != null)
                        {
                            // Every key in the group points storyboard0 at the same brush, so one
                            // shared color runs for the whole group. Passing true keeps the clocks
                            // controllable so that Remove can stop them later.
                            storyboard0.Begin(path, true);
                        }
                    }
                }
            }
            else if (CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_BottomToTop == nDirection || CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Anticlockwise == nDirection)
            {
                // Reverse directions start storyboard0 on Group5, the group whose keys hold the
                // leading brush.
                foreach (CTHIDRpALibrary.CTKEYBOARD_LEDIndex element in AButtonID7Group5)
                {
                    name1 = element.ToString();
                    if (String.IsNullOrEmpty(name1) == false)
                    {
                        Path path = (Path)this.FindName(name1);
                        if (path != null)
                        {
                            storyboard0.Begin(path, true);
                        }
                    }
                }
            }

            if (CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_TopToBottom == nDirection || CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Clockwise == nDirection)
            {
                // storyboard1 is begun from the keys of the group that holds the second brush, so
                // its name lookup reaches that brush. A group with no matching Path begins
                // nothing, and its brush keeps its unanimated color.
                foreach (CTHIDRpALibrary.CTKEYBOARD_LEDIndex element in AButtonID7Group1)
                {
                    name1 = element.ToString();
                    if (String.IsNullOrEmpty(name1) == false)
                    {
                        Path path = (Path)this.FindName(name1);
                        if (path != null)
                        {
                            storyboard1.Begin(path, true);
                        }
                    }
                }
            }
            else if (CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_BottomToTop == nDirection || CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Anticlockwise == nDirection)
            {
                // In reverse, the second brush sits on Group4, so storyboard1 is begun from those
                // keys.
                foreach (CTHIDRpALibrary.CTKEYBOARD_LEDIndex element in AButtonID7Group4)
                {
                    name1 = element.ToString();
                    if (String.IsNullOrEmpty(name1) == false)
                    {
                        Path path = (Path)this.FindName(name1);
                        if (path != null)
                        {
                            storyboard1.Begin(path, true);
                        }
                    }
                }
            }

            if (CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_TopToBottom == nDirection || CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Clockwise == nDirection)
            {
                // storyboard2 follows the placement of the third brush: Group2 forward, Group3 in
                // reverse.
                foreach (CTHIDRpALibrary.CTKEYBOARD_LEDIndex element in AButtonID7Group2)
                {
                    name1 = element.ToString();
                    if (String.IsNullOrEmpty(name1) == false)
                    {
                        Path path = (Path)this.FindName(name1);
                        if (path != null)
                        {
                            storyboard2.Begin(path, true);
                        }
                    }
                }
            }
            else if (CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_BottomToTop == nDirection || CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Anticlockwise == nDirection)
            {
                foreach (CTHIDRpALibrary.CTKEYBOARD_LEDIndex element in AButtonID7Group3)
                {
                    name1 = element.ToString();
                    if (String.IsNullOrEmpty(name1) == false)
                    {
                        Path path = (Path)this.FindName(name1);
                        if (path != null)
                        {
                            storyboard2.Begin(path, true);
                        }
                    }
                }
            }

            if (CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_TopToBottom == nDirection || CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Clockwise == nDirection)
            {
                // storyboard3 follows the fourth brush: Group3 forward, Group2 in reverse.
                foreach (CTHIDRpALibrary.CTKEYBOARD_LEDIndex element in AButtonID7Group3)
                {
                    name1 = element.ToString();
                    if (String.IsNullOrEmpty(name1) == false)
                    {
                        Path path = (Path)this.FindName(name1);
                        if (path != null)
                        {
                            storyboard3.Begin(path, true);
                        }
                    }
                }
            }
            else if (CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_BottomToTop == nDirection || CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Anticlockwise == nDirection)
            {
                foreach (CTHIDRpALibrary.CTKEYBOARD_LEDIndex element in AButtonID7Group2)
                {
                    name1 = element.ToString();
                    if (String.IsNullOrEmpty(name1) == false)
                    {
                        Path path = (Path)this.FindName(name1);
                        if (path != null)
                        {
                            storyboard3.Begin(path, true);
                        }
                    }
                }
            }

            if (CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_TopToBottom == nDirection || CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Clockwise == nDirection)
            {
                // storyboard4 follows the fifth brush: Group4 forward, Group1 in reverse.
                foreach (CTHIDRpALibrary.CTKEYBOARD_LEDIndex element in AButtonID7Group4)
                {
                    name1 = element.ToString();
                    if (String.IsNullOrEmpty(name1) == false)
                    {
                        Path path = (Path)this.FindName(name1);
                        if (path != null)
                        {
                            storyboard4.Begin(path, true);
                        }
                    }
                }
            }
            else if (CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_BottomToTop == nDirection || CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Anticlockwise == nDirection)
            {
                foreach (CTHIDRpALibrary.CTKEYBOARD_LEDIndex element in AButtonID7Group1)
                {
                    name1 = element.ToString();
                    if (String.IsNullOrEmpty(name1) == false)
                    {
                        Path path = (Path)this.FindName(name1);
                        if (path != null)
                        {
                            storyboard4.Begin(path, true);
                        }
                    }
                }
            }

            if (CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_TopToBottom == nDirection || CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Clockwise == nDirection)
            {
                // storyboard5 drives the trailing group: Group5 forward, Group0 in reverse.
                foreach (CTHIDRpALibrary.CTKEYBOARD_LEDIndex element in AButtonID7Group5)
                {
                    name1 = element.ToString();
                    if (String.IsNullOrEmpty(name1) == false)
                    {
                        Path path = (Path)this.FindName(name1);
                        if (path != null)
                        {
                            storyboard5.Begin(path, true);
                        }
                    }
                }
            }
            else if (CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_BottomToTop == nDirection || CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Anticlockwise == nDirection)
            {
                foreach (CTHIDRpALibrary.CTKEYBOARD_LEDIndex element in AButtonID7Group0)
                {
                    name1 = element.ToString();
                    if (String.IsNullOrEmpty(name1) == false)
                    {
                        Path path = (Path)this.FindName(name1);
                        if (path != null)
                        {
                            storyboard5.Begin(path, true);
                        }
                    }
                }
            }
            // This is set only after every Begin has run. If a lookup throws partway, the field
            // still holds the previous call's storyboards. If the direction matched nothing, it
            // holds six storyboards that were never begun.
            waveUpDownStoryboards = new Storyboard[] { storyboard0, storyboard1, storyboard2, storyboard3, storyboard4, storyboard5 };
            #endregion Run effect
            #endregion Wave Light Effect
        }
    }
}

/*
 * Builds and starts the wave preview for the keyboard drawing on this page. The ring-direction
 * method turns a ring direction into a row direction, sets the shared storyboards to repeat
 * forever, runs the row builder, and then sets them back to one pass. The builder clears the
 * storyboards. For each of 21 columns it makes a brush, puts it on that column's key Paths and
 * their C_ copies, registers it under a numbered name and gives its storyboard 21 colour entries.
 * Only after all columns are built does it begin each storyboard on its keys, using the same
 * mirrored group mapping.
 */
using Meltazo;
using System;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Interop;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Converters;
using System.Windows.Threading;
using static CTHIDRpALibrary;
namespace Meltazo
{
    public partial class KeyboardLightingMenuPage : MeltazoPage, INotifyPropertyChanged
    {
        /// <summary>
        /// The Wave preview: the 21 columns of WaveLeftRightBouncing, repeating until the next
        /// preview. Clockwise runs the ring groups in the left-to-right order, anticlockwise in the
        /// right-to-left order. The bouncing preview runs the same storyboards once per step, so the
        /// repeat is set back after they have begun.
        /// </summary>
        public void WaveLeftRightAndClockwiseAntiClockwise(Color Ctemp0, Color Ctemp1, Color Ctemp2, Color Ctemp3, Color Ctemp4, Color Ctemp5, Color Ctemp6, int time, CTLED_PatternDirection nPattern)
        {
            // Inside WaveLeftRightBouncing only LeftToRight and RightToLeft attach brushes and
            // start storyboards, so the two ring directions are rewritten to them here. Clockwise
            // becomes LeftToRight and Anticlockwise becomes RightToLeft. Any other value passes
            // through unchanged; the storyboards are then built but none of them is begun.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_Clockwise)
                nPattern = CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight;
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_Anticlockwise)
                nPattern = CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft;

            // The repeat is set on the shared storyboard objects before the builder runs, because
            // the builder begins every storyboard before it returns. With Forever, each column
            // loops its 21 entries, every 4200 ms when time = 200, until the storyboard is stopped
            // or replaced.
            foreach (Storyboard storyBoard in storyBoardsWLRB)
                storyBoard.RepeatBehavior = RepeatBehavior.Forever;
            // The seven colours and time are passed through unchanged; only the direction has been
            // adjusted above. This call is where the Forever setting takes effect, because every
            // Begin in the preview happens inside it.
            WaveLeftRightBouncing(Ctemp0, Ctemp1, Ctemp2, Ctemp3, Ctemp4, Ctemp5, Ctemp6, time, nPattern);
            // After the call the storyboards are left at one iteration, so a later direct call to
            // WaveLeftRightBouncing plays each column's list through once. RepeatBehavior(1) is a
            // count of one pass, not a length of time.
            foreach (Storyboard storyBoard in storyBoardsWLRB)
                storyBoard.RepeatBehavior = new RepeatBehavior(1);
        }

        /// <summary>
        /// Builds and starts the bouncing-wave preview across 21 key columns. Each column k, from 0
        /// to 20, gets its own SolidColorBrush, registered under its own name, and its own
        /// storyboard storyBoardsWLRB[k], which is given 21 colour animations. Ctemp0 to Ctemp6 are
        /// the seven colours in cycle order. time is the length of one animation entry in
        /// milliseconds, and nPattern decides which key group each column drives. The arrays
        /// AButtonID21Group0 to AButtonID21Group20 must not be null, because foreach over a null
        /// array throws. An empty group simply colours nothing and starts nothing.
        /// </summary>
        public void WaveLeftRightBouncing(Color Ctemp0, Color Ctemp1, Color Ctemp2, Color Ctemp3, Color Ctemp4, Color Ctemp5, Color Ctemp6, int time, CTLED_PatternDirection nPattern)
        {
            // The storyboards live in a field and are reused from call to call. Clearing their
            // children first drops whatever animations an earlier call left in them before the
            // calls below hand them new ones. The array must hold at least 21 storyboards, because
            // indexes 0 to 20 are used below.
            for (int j = 0; j < storyBoardsWLRB.Length; j++)
            {
                // The loop is bounded by the array's Length rather than by 21. Every storyboard in
                // the array is therefore cleared, including any past index 20 that the rest of
                // this method never uses.
                storyBoardsWLRB[j].Children.Clear();
            }
            // Each intermediate colour comes from one neighbouring pair in the cycle: mc12_0 from
            // Ctemp0 and Ctemp1, and so on up to mc12_5 from Ctemp5 and Ctemp6. The lists below
            // always pass through mc12_i on the way from Ctemp(i) to Ctemp(i+1), so each change of
            // colour takes two entries.
            Color mc12_0 = CreateMidColor(Ctemp0, Ctemp1);
            // In every column's list each entry starts on the colour the entry before it ended on.
            // That only holds because each intermediate is computed once and used as both an end
            // and a start. mc12_1, for example, ends the Ctemp1 to mc12_1 entry and begins the
            // mc12_1 to Ctemp2 entry.
            Color mc12_1 = CreateMidColor(Ctemp1, Ctemp2);
            // Each input colour feeds two intermediates. Ctemp2 feeds both mc12_1 and mc12_2, so
            // changing one colour changes the blends on both sides of it.
            Color mc12_2 = CreateMidColor(Ctemp2, Ctemp3);
            Color mc12_3 = CreateMidColor(Ctemp3, Ctemp4);
            Color mc12_4 = CreateMidColor(Ctemp4, Ctemp5);
            // mc12_5 is the last of the forward pairs. Seven colours give seven neighbour pairs,
            // and the seventh, Ctemp6 with Ctemp0, is mc12_6 below.
            Color mc12_5 = CreateMidColor(Ctemp5, Ctemp6);
            // mc12_6 pairs the last colour with the first, Ctemp6 with Ctemp0, so the cycle can
            // wrap from Ctemp6 back to Ctemp0 through an intermediate instead of jumping.
            Color mc12_6 = CreateMidColor(Ctemp6, Ctemp0);
            // One Duration is shared by every entry of every column, which keeps all 21 columns on
            // the same step length. time is in milliseconds and must not be negative, since
            // Duration rejects a negative TimeSpan. A time of 0 makes every entry instant.
            Duration d12time = new Duration(TimeSpan.FromMilliseconds(time));
            // animatedBrush is reassigned to a new SolidColorBrush at the top of each of the 21
            // column sections. A new SolidColorBrush starts transparent. The variable is only a
            // handle; each brush stays in use through the Fill of its keys and through its
            // registered name.
            SolidColorBrush animatedBrush;
            // path is shared by every loop in the method. It is only read right after a FindName
            // has assigned it, so a Path left over from an earlier key never reaches a Fill or a
            // Begin.
            Path path;

            #region StoryBoardWLRB
            // A new brush is made for each column on each call. Columns must not share a brush, or
            // they would all show one colour. Within a column, every key and its copy share this
            // one brush, so a single storyboard colours them all. Setting it as Fill replaces the
            // brush an earlier call left on these keys.
            animatedBrush = new SolidColorBrush();
            // Left to right, column k drives group k, so column 0 takes AButtonID21Group0 and the
            // colours travel from group 0 towards group 20.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                // Left to right, the keys of AButtonID21Group0 take column 0's brush in array
                // order. A key listed twice gets the same brush twice. A key also listed in a
                // later group ends up with that later column's brush, because the sections run
                // from column 0 to column 20.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group0)
                {
                    // The enum member name is also the x:Name of the key's Path on this page, so
                    // renaming either side breaks the link for that key. A value with no defined
                    // member turns into its number instead.
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        // FindName returns null when no element has the name, and the as cast
                        // gives null when the element is not a Path. Either way the key is skipped
                        // and the loop goes on.
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            // Fill is set on the original before the copy is looked up. The copy
                            // reads path.Fill, so it gets this column's brush only because this
                            // line runs first; in the other order it would take the key's previous
                            // brush.
                            path.Fill = animatedBrush;
                            // The copy of a key is the Path named C_ followed by the same name. It
                            // is looked up only when the original was found, so a copy without its
                            // original stays uncoloured.
                            Path path2 = this.FindName("C_" + name) as Path;
                            // When the copy is missing, the original keeps its brush and the loop
                            // moves on to the next key. A missing copy never stops the column.
                            if (path2 != null)
                            {
                                // This gives the copy the very same brush object, not a snapshot
                                // of its colour. Every animated change to the brush therefore
                                // shows on the key and its copy together.
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // Right to left, column k drives group 20 - k, so column 0 takes
                // AButtonID21Group20. The colour lists are the same in both directions; only the
                // group each column is attached to is mirrored.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group20)
                {
                    // With nPattern = RightToLeft, the keys of AButtonID21Group20 take column 0's
                    // brush. The column whose list opens on a Ctemp0 hold therefore sits at the
                    // group 20 end, and the colours travel towards group 0.
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            // This is the same assignment as in the left-to-right branch. The two
                            // branches differ only in the array they walk.
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            // RegisterName throws an ArgumentException when the name is already in this page's
            // name scope, which is true after any earlier call. UnregisterName throws when the
            // name is absent, which is true on the first call. Testing with FindName first avoids
            // both cases.
            if (this.FindName("MyAnimatedBrush") != null)
            {
                // From here until RegisterName runs, FindName("MyAnimatedBrush") returns null, so
                // nothing may look the name up between these two steps.
                this.UnregisterName("MyAnimatedBrush");
            }
            // Column 0's brush is registered as MyAnimatedBrush with no number; columns 1 to 20
            // use MyAnimatedBrush1 to MyAnimatedBrush20. Registration comes before the name is
            // passed to WaveBouncingFuntion, so by then the name already refers to this call's
            // brush and not to one from an earlier call.
            this.RegisterName("MyAnimatedBrush", animatedBrush);
            // Column 0's list is the pattern the other columns are cut from. It has three entries
            // per colour: a hold (Ctemp0 to Ctemp0), a blend to the intermediate (Ctemp0 to
            // mc12_0) and a blend on to the next colour (mc12_0 to Ctemp1), repeated colour by
            // colour. Every column passes exactly 21 entries of the same d12time, so each list
            // spans 21 × time. With time = 200 that is 4200 ms: a colour is held for 200 ms and
            // reaches the next colour after 400 ms of blending.
            this.WaveBouncingFuntion(storyBoardsWLRB[0],
                new ColorAnimation(Ctemp0, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, mc12_0, d12time),
                new ColorAnimation(mc12_0, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, mc12_1, d12time),
                new ColorAnimation(mc12_1, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, mc12_2, d12time),
                new ColorAnimation(mc12_2, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, mc12_3, d12time),
                new ColorAnimation(mc12_3, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, mc12_4, d12time),
                new ColorAnimation(mc12_4, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, mc12_5, d12time),
                new ColorAnimation(mc12_5, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, Ctemp5, d12time),
                time, "MyAnimatedBrush"
                );
            #endregion <StoryBoardWLRB>

            #region StoryBoardWLRB
            // Column 1: the brush goes to group 1 left to right and to group 19 right to left, and
            // is registered as MyAnimatedBrush1.
            animatedBrush = new SolidColorBrush();
            // Each section tests the direction for itself. A value other than LeftToRight or
            // RightToLeft skips both branches, so the new brush is still registered under
            // MyAnimatedBrush1 but fills no key.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                // Group 1 sits next to group 0. Column 1's one-entry delay therefore shows on the
                // keyboard as a one-group step along the row, and the colours move from group 0
                // towards group 20.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group1)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            // Column 1's brush from an earlier call is replaced on these keys
                            // here, and its name is released below. After this call no key's Fill
                            // and no registered name refers to that older brush.
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // The mirror rule is 20 - k. For column 1 that is 20 - 1 = 19, so right to left,
                // group 19 takes this brush.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group19)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            // This is the same replace-then-register step as for column 0, here under
            // MyAnimatedBrush1. Each column's name must stay unique, or a later column's
            // registration would take the name over from an earlier one.
            if (this.FindName("MyAnimatedBrush1") != null)
            {
                // Like every registration step, this runs before all the Begin calls at the end of
                // the method. An exception from the name scope here stops the method before any
                // storyboard has been begun, so a failed build never leaves some columns running
                // and others not.
                this.UnregisterName("MyAnimatedBrush1");
            }
            // From column 1 to column 20, one timing rule holds: column k holds Ctemp j at entry
            // (k + 3j) mod 21. For column 1 and Ctemp0 that is entry 1, which runs from 200 to 400
            // ms when time = 200.
            this.RegisterName("MyAnimatedBrush1", animatedBrush);
            // Column 1's list is column 0's list moved one entry later. It opens with mc12_6 to
            // Ctemp0, and its second entry equals column 0's first. Each later column repeats this
            // against the one before it, taking the previous column's last entry as its own first.
            // So what column k-1 shows at entry n, column k shows at entry n + 1, which is what
            // makes the colours travel across the columns. With time = 200 the wave moves on one
            // column every 200 ms. This column's list ends with Ctemp6 held for two entries.
            this.WaveBouncingFuntion(storyBoardsWLRB[1],
                new ColorAnimation(mc12_6, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, mc12_0, d12time),
                new ColorAnimation(mc12_0, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, mc12_1, d12time),
                new ColorAnimation(mc12_1, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, mc12_2, d12time),
                new ColorAnimation(mc12_2, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, mc12_3, d12time),
                new ColorAnimation(mc12_3, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, mc12_4, d12time),
                new ColorAnimation(mc12_4, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, mc12_5, d12time),
                new ColorAnimation(mc12_5, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, Ctemp6, d12time),
                time, "MyAnimatedBrush1"
                );
            #endregion <StoryBoardWLRB1>

            #region StoryBoardWLRB
            // Column 2: the brush goes to group 2 left to right and to group 18 right to left,
            // under MyAnimatedBrush2.
            animatedBrush = new SolidColorBrush();
            // Column 2 drives group 2 left to right. By (k + 3j) mod 21 it holds Ctemp0 at entry
            // 2, from 400 to 600 ms when time = 200. That is two steps after column 0 holds Ctemp0
            // from 0 to 200 ms.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                // If AButtonID21Group2 is empty, this brush goes on no key, and the start loop for
                // column 2 then begins nothing. Storyboard 2 is built but never started.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group2)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // 20 - 2 = 18, so right to left, group 18 takes column 2's brush.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group18)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            // As on the left-to-right side, the copy below gets this same brush
                            // object only because this line runs before the copy reads path.Fill.
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            // This check runs whether or not any key took the brush, so after the next line
            // MyAnimatedBrush2 always refers to this call's brush.
            if (this.FindName("MyAnimatedBrush2") != null)
            {
                this.UnregisterName("MyAnimatedBrush2");
            }
            this.RegisterName("MyAnimatedBrush2", animatedBrush);
            // Column 2 opens two entries behind column 0, with Ctemp6 to mc12_6. From here through
            // column 18, every list is exactly the previous column's list with its last entry
            // moved to the front. Because there are as many columns as entries, the columns at one
            // entry index span a whole cycle. At entry 0, columns 0, 3, 6, 9, 12, 15 and 18 hold
            // Ctemp0, Ctemp6, Ctemp5, Ctemp4, Ctemp3, Ctemp2 and Ctemp1, with two blending columns
            // between each pair.
            this.WaveBouncingFuntion(storyBoardsWLRB[2],
                new ColorAnimation(Ctemp6, mc12_6, d12time),
                new ColorAnimation(mc12_6, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, mc12_0, d12time),
                new ColorAnimation(mc12_0, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, mc12_1, d12time),
                new ColorAnimation(mc12_1, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, mc12_2, d12time),
                new ColorAnimation(mc12_2, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, mc12_3, d12time),
                new ColorAnimation(mc12_3, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, mc12_4, d12time),
                new ColorAnimation(mc12_4, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, mc12_5, d12time),
                new ColorAnimation(mc12_5, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, Ctemp6, d12time),
                time, "MyAnimatedBrush2"
                );
            #endregion <StoryBoardWLRB2>

            #region StoryBoardWLRB
            // Column 3: group 3 left to right, group 17 right to left, under MyAnimatedBrush3.
            animatedBrush = new SolidColorBrush();
            // Column 3 drives group 3 left to right. When time = 200 it holds Ctemp0 at entry 3,
            // from 600 to 800 ms, and Ctemp1 at entry 3 + 3 = 6, from 1200 to 1400 ms.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group3)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // 20 - 3 = 17, so right to left, group 17 takes this brush.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group17)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            // Keys are looked up through this page's FindName. A Path that lives
                            // in a separate name scope, such as one created inside a template, is
                            // not found and keeps its fill.
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            if (this.FindName("MyAnimatedBrush3") != null)
            {
                this.UnregisterName("MyAnimatedBrush3");
            }
            // The name is registered on the page, the same scope every key Path above was found
            // in. The name can therefore be resolved from any of those keys.
            this.RegisterName("MyAnimatedBrush3", animatedBrush);
            // Column 3 opens three entries behind column 0, holding Ctemp6, so at entry 0 it shows
            // the colour that comes before Ctemp0 in the cycle.
            this.WaveBouncingFuntion(storyBoardsWLRB[3],
                new ColorAnimation(Ctemp6, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, mc12_6, d12time),
                new ColorAnimation(mc12_6, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, mc12_0, d12time),
                new ColorAnimation(mc12_0, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, mc12_1, d12time),
                new ColorAnimation(mc12_1, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, mc12_2, d12time),
                new ColorAnimation(mc12_2, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, mc12_3, d12time),
                new ColorAnimation(mc12_3, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, mc12_4, d12time),
                new ColorAnimation(mc12_4, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, mc12_5, d12time),
                new ColorAnimation(mc12_5, Ctemp6, d12time),
                time, "MyAnimatedBrush3"
                );
            #endregion <StoryBoardWLRB3>

            #region StoryBoardWLRB
            // Column 4: group 4 left to right, group 16 right to left, under MyAnimatedBrush4.
            animatedBrush = new SolidColorBrush();
            // Column 4 drives group 4 left to right. It holds Ctemp0 at entry 4, from 800 to 1000
            // ms when time = 200. Its Ctemp6 hold falls at (4 + 18) mod 21 = 1, right after its
            // opening blend.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group4)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // 20 - 4 = 16, so right to left, group 16 takes column 4's brush.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group16)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            // A key listed in group 4 and in another group gets both brushes in
                            // turn. It keeps the brush of whichever column's section runs later.
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            if (this.FindName("MyAnimatedBrush4") != null)
            {
                this.UnregisterName("MyAnimatedBrush4");
            }
            // At this point MyAnimatedBrush to MyAnimatedBrush4 refer to brushes made in this
            // call. The higher names still refer to the previous call's brushes, or are absent on
            // a first call, until their own sections run.
            this.RegisterName("MyAnimatedBrush4", animatedBrush);
            // Column 4 opens with mc12_5 to Ctemp6, four entries behind column 0.
            this.WaveBouncingFuntion(storyBoardsWLRB[4],
                new ColorAnimation(mc12_5, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, mc12_6, d12time),
                new ColorAnimation(mc12_6, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, mc12_0, d12time),
                new ColorAnimation(mc12_0, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, mc12_1, d12time),
                new ColorAnimation(mc12_1, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, mc12_2, d12time),
                new ColorAnimation(mc12_2, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, mc12_3, d12time),
                new ColorAnimation(mc12_3, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, mc12_4, d12time),
                new ColorAnimation(mc12_4, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, mc12_5, d12time),
                time, "MyAnimatedBrush4"
                );
            #endregion <StoryBoardWLRB4>

            #region StoryBoardWLRB
            // Column 5: group 5 left to right, group 15 right to left, under MyAnimatedBrush5.
            animatedBrush = new SolidColorBrush();
            // Column 5 drives group 5 left to right. When time = 200 it holds Ctemp0 at entry 5,
            // from 1000 to 1200 ms, and Ctemp3 at entry 5 + 9 = 14, from 2800 to 3000 ms.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                // Every key in group 5 shares one brush. They change colour together and cannot
                // drift apart within the column.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group5)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // 20 - 5 = 15, so right to left, group 15 takes this brush.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group15)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            if (this.FindName("MyAnimatedBrush5") != null)
            {
                this.UnregisterName("MyAnimatedBrush5");
            }
            // Once registered, the name stays in the page's scope until the next call's check
            // removes it. Nothing in this method unregisters it when the preview ends.
            this.RegisterName("MyAnimatedBrush5", animatedBrush);
            // Column 5 opens with Ctemp5 to mc12_5, five entries behind column 0.
            this.WaveBouncingFuntion(storyBoardsWLRB[5],
                new ColorAnimation(Ctemp5, mc12_5, d12time),
                new ColorAnimation(mc12_5, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, mc12_6, d12time),
                new ColorAnimation(mc12_6, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, mc12_0, d12time),
                new ColorAnimation(mc12_0, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, mc12_1, d12time),
                new ColorAnimation(mc12_1, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, mc12_2, d12time),
                new ColorAnimation(mc12_2, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, mc12_3, d12time),
                new ColorAnimation(mc12_3, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, mc12_4, d12time),
                new ColorAnimation(mc12_4, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, Ctemp5, d12time),
                time, "MyAnimatedBrush5"
                );
            #endregion <StoryBoardWLRB5>

            #region StoryBoardWLRB
            // Column 6: group 6 left to right, group 14 right to left, under MyAnimatedBrush6.
            animatedBrush = new SolidColorBrush();
            // Column 6 drives group 6 left to right. It holds Ctemp0 at entry 6, from 1200 to 1400
            // ms when time = 200. Its opening Ctemp5 hold matches the rule: (6 + 15) mod 21 = 0.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                // Left to right, group 6 is six groups from group 0, and column 6 trails column 0
                // by six entries. When time = 200 that is 1200 ms.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group6)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // 20 - 6 = 14, so right to left, group 14 takes column 6's brush.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group14)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            if (this.FindName("MyAnimatedBrush6") != null)
            {
                this.UnregisterName("MyAnimatedBrush6");
            }
            // MyAnimatedBrush6 is registered even if no key took the brush. Registration does not
            // depend on the direction branches above.
            this.RegisterName("MyAnimatedBrush6", animatedBrush);
            // Column 6 opens holding Ctemp5, six entries behind column 0. Every third column opens
            // on a hold, one colour further back each time.
            this.WaveBouncingFuntion(storyBoardsWLRB[6],
                new ColorAnimation(Ctemp5, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, mc12_5, d12time),
                new ColorAnimation(mc12_5, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, mc12_6, d12time),
                new ColorAnimation(mc12_6, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, mc12_0, d12time),
                new ColorAnimation(mc12_0, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, mc12_1, d12time),
                new ColorAnimation(mc12_1, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, mc12_2, d12time),
                new ColorAnimation(mc12_2, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, mc12_3, d12time),
                new ColorAnimation(mc12_3, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, mc12_4, d12time),
                new ColorAnimation(mc12_4, Ctemp5, d12time),
                time, "MyAnimatedBrush6"
                );
            #endregion <StoryBoardWLRB6>

            #region StoryBoardWLRB
            // Column 7: group 7 left to right, group 13 right to left, under MyAnimatedBrush7.
            animatedBrush = new SolidColorBrush();
            // Column 7 drives group 7 left to right. It holds Ctemp0 at entry 7 and Ctemp2 at 7 +
            // 6 = 13. When time = 200 these run from 1400 to 1600 ms and from 2600 to 2800 ms.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group7)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // 20 - 7 = 13, so right to left, group 13 takes this brush.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group13)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            // Right to left, the brush set here goes on the keys of group 13. Left
                            // to right, column 13 puts its own brush on these same keys.
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            if (this.FindName("MyAnimatedBrush7") != null)
            {
                this.UnregisterName("MyAnimatedBrush7");
            }
            this.RegisterName("MyAnimatedBrush7", animatedBrush);
            // Column 7 opens with mc12_4 to Ctemp5, seven entries behind column 0.
            this.WaveBouncingFuntion(storyBoardsWLRB[7],
                new ColorAnimation(mc12_4, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, mc12_5, d12time),
                new ColorAnimation(mc12_5, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, mc12_6, d12time),
                new ColorAnimation(mc12_6, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, mc12_0, d12time),
                new ColorAnimation(mc12_0, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, mc12_1, d12time),
                new ColorAnimation(mc12_1, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, mc12_2, d12time),
                new ColorAnimation(mc12_2, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, mc12_3, d12time),
                new ColorAnimation(mc12_3, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, mc12_4, d12time),
                time, "MyAnimatedBrush7"
                );
            #endregion <StoryBoardWLRB7>

            #region StoryBoardWLRB
            // Column 8: group 8 left to right, group 12 right to left, under MyAnimatedBrush8.
            animatedBrush = new SolidColorBrush();
            // Column 8 drives group 8 left to right and holds Ctemp0 at entry 8, from 1600 to 1800
            // ms when time = 200. Its Ctemp4 hold lands on its last entry, 8 + 12 = 20, and its
            // first entry blends away from Ctemp4, so a repeat of the list joins without a jump.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group8)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // 20 - 8 = 12, so right to left, group 12 takes column 8's brush.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group12)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            if (this.FindName("MyAnimatedBrush8") != null)
            {
                this.UnregisterName("MyAnimatedBrush8");
            }
            this.RegisterName("MyAnimatedBrush8", animatedBrush);
            // Column 8 opens with Ctemp4 to mc12_4, eight entries behind column 0.
            this.WaveBouncingFuntion(storyBoardsWLRB[8],
                new ColorAnimation(Ctemp4, mc12_4, d12time),
                new ColorAnimation(mc12_4, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, mc12_5, d12time),
                new ColorAnimation(mc12_5, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, mc12_6, d12time),
                new ColorAnimation(mc12_6, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, mc12_0, d12time),
                new ColorAnimation(mc12_0, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, mc12_1, d12time),
                new ColorAnimation(mc12_1, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, mc12_2, d12time),
                new ColorAnimation(mc12_2, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, mc12_3, d12time),
                new ColorAnimation(mc12_3, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, Ctemp4, d12time),
                time, "MyAnimatedBrush8"
                );
            #endregion <StoryBoardWLRB8>

            #region StoryBoardWLRB
            // Column 9: group 9 left to right, group 11 right to left, under MyAnimatedBrush9.
            animatedBrush = new SolidColorBrush();
            // Column 9 drives group 9 left to right and holds Ctemp0 at entry 9, from 1800 to 2000
            // ms when time = 200. Its Ctemp4 hold is at 9 + 12 = 21, which wraps to entry 0, the
            // hold it opens with.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group9)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // 20 - 9 = 11, so right to left, group 11 takes this brush.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group11)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            if (this.FindName("MyAnimatedBrush9") != null)
            {
                this.UnregisterName("MyAnimatedBrush9");
            }
            this.RegisterName("MyAnimatedBrush9", animatedBrush);
            // Column 9 opens holding Ctemp4, nine entries behind column 0.
            this.WaveBouncingFuntion(storyBoardsWLRB[9],
                new ColorAnimation(Ctemp4, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, mc12_4, d12time),
                new ColorAnimation(mc12_4, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, mc12_5, d12time),
                new ColorAnimation(mc12_5, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, mc12_6, d12time),
                new ColorAnimation(mc12_6, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, mc12_0, d12time),
                new ColorAnimation(mc12_0, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, mc12_1, d12time),
                new ColorAnimation(mc12_1, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, mc12_2, d12time),
                new ColorAnimation(mc12_2, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, mc12_3, d12time),
                new ColorAnimation(mc12_3, Ctemp4, d12time),
                time, "MyAnimatedBrush9"
                );
            #endregion <StoryBoardWLRB9>

            #region StoryBoardWLRB
            // Column 10: the middle column, group 10 in both directions, under MyAnimatedBrush10.
            animatedBrush = new SolidColorBrush();
            // Column 10 holds Ctemp0 at entry 10, from 2000 to 2200 ms when time = 200. That is
            // the middle of the 4200 ms list.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group10)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // 20 - 10 = 10, so right to left uses the same group as left to right for the
                // middle column.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group10)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            // Because both branches use group 10, this column's keys are the same
                            // in both directions. Its neighbours swap instead: column 9 drives
                            // group 9 left to right and group 11 right to left, and column 11 does
                            // the reverse.
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            if (this.FindName("MyAnimatedBrush10") != null)
            {
                this.UnregisterName("MyAnimatedBrush10");
            }
            this.RegisterName("MyAnimatedBrush10", animatedBrush);
            // Column 10 opens with mc12_3 to Ctemp4, ten entries behind column 0. It is the middle
            // column, so both directions attach it to group 10.
            this.WaveBouncingFuntion(storyBoardsWLRB[10],
                new ColorAnimation(mc12_3, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, mc12_4, d12time),
                new ColorAnimation(mc12_4, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, mc12_5, d12time),
                new ColorAnimation(mc12_5, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, mc12_6, d12time),
                new ColorAnimation(mc12_6, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, mc12_0, d12time),
                new ColorAnimation(mc12_0, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, mc12_1, d12time),
                new ColorAnimation(mc12_1, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, mc12_2, d12time),
                new ColorAnimation(mc12_2, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, mc12_3, d12time),
                time, "MyAnimatedBrush10"
                );
            #endregion <StoryBoardWLRB10>

            #region StoryBoardWLRB
            // Column 11: group 11 left to right, group 9 right to left, under MyAnimatedBrush11.
            animatedBrush = new SolidColorBrush();
            // Column 11 drives group 11 left to right and holds Ctemp0 at entry 11, from 2200 to
            // 2400 ms when time = 200. Its Ctemp3 hold is at 11 + 9 = 20, its last entry.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group11)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // 20 - 11 = 9, so right to left, group 9 takes this brush. Left to right, group 9
                // belongs to column 9.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group9)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            if (this.FindName("MyAnimatedBrush11") != null)
            {
                this.UnregisterName("MyAnimatedBrush11");
            }
            this.RegisterName("MyAnimatedBrush11", animatedBrush);
            // Column 11 opens with Ctemp3 to mc12_3, eleven entries behind column 0.
            this.WaveBouncingFuntion(storyBoardsWLRB[11],
                new ColorAnimation(Ctemp3, mc12_3, d12time),
                new ColorAnimation(mc12_3, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, mc12_4, d12time),
                new ColorAnimation(mc12_4, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, mc12_5, d12time),
                new ColorAnimation(mc12_5, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, mc12_6, d12time),
                new ColorAnimation(mc12_6, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, mc12_0, d12time),
                new ColorAnimation(mc12_0, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, mc12_1, d12time),
                new ColorAnimation(mc12_1, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, mc12_2, d12time),
                new ColorAnimation(mc12_2, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, Ctemp3, d12time),
                time, "MyAnimatedBrush11"
                );
            #endregion <StoryBoardWLRB11>

            #region StoryBoardWLRB
            // Column 12: group 12 left to right, group 8 right to left, under MyAnimatedBrush12.
            animatedBrush = new SolidColorBrush();
            // Column 12 drives group 12 left to right and holds Ctemp0 at entry 12, from 2400 to
            // 2600 ms when time = 200. Its Ctemp3 hold wraps to (12 + 9) mod 21 = 0, the entry it
            // opens with.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group12)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // 20 - 12 = 8, so right to left, group 8 takes column 12's brush.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group8)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            if (this.FindName("MyAnimatedBrush12") != null)
            {
                this.UnregisterName("MyAnimatedBrush12");
            }
            this.RegisterName("MyAnimatedBrush12", animatedBrush);
            // Column 12 opens holding Ctemp3, twelve entries behind column 0.
            this.WaveBouncingFuntion(storyBoardsWLRB[12],
                new ColorAnimation(Ctemp3, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, mc12_3, d12time),
                new ColorAnimation(mc12_3, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, mc12_4, d12time),
                new ColorAnimation(mc12_4, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, mc12_5, d12time),
                new ColorAnimation(mc12_5, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, mc12_6, d12time),
                new ColorAnimation(mc12_6, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, mc12_0, d12time),
                new ColorAnimation(mc12_0, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, mc12_1, d12time),
                new ColorAnimation(mc12_1, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, mc12_2, d12time),
                new ColorAnimation(mc12_2, Ctemp3, d12time),
                time, "MyAnimatedBrush12"
                );
            #endregion <StoryBoardWLRB12>

            #region StoryBoardWLRB
            // Column 13: group 13 left to right, group 7 right to left, under MyAnimatedBrush13.
            animatedBrush = new SolidColorBrush();
            // Column 13 drives group 13 left to right and holds Ctemp0 at entry 13, from 2600 to
            // 2800 ms when time = 200. Its Ctemp5 hold is at (13 + 15) mod 21 = 7.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group13)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // 20 - 13 = 7, so right to left, group 7 takes this brush.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group7)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            if (this.FindName("MyAnimatedBrush13") != null)
            {
                this.UnregisterName("MyAnimatedBrush13");
            }
            this.RegisterName("MyAnimatedBrush13", animatedBrush);
            // Column 13 opens with mc12_2 to Ctemp3, thirteen entries behind column 0.
            this.WaveBouncingFuntion(storyBoardsWLRB[13],
                new ColorAnimation(mc12_2, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, mc12_3, d12time),
                new ColorAnimation(mc12_3, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, mc12_4, d12time),
                new ColorAnimation(mc12_4, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, mc12_5, d12time),
                new ColorAnimation(mc12_5, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, mc12_6, d12time),
                new ColorAnimation(mc12_6, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, mc12_0, d12time),
                new ColorAnimation(mc12_0, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, mc12_1, d12time),
                new ColorAnimation(mc12_1, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, mc12_2, d12time),
                time, "MyAnimatedBrush13"
                );
            #endregion <StoryBoardWLRB13>

            #region StoryBoardWLRB
            // Column 14: group 14 left to right, group 6 right to left, under MyAnimatedBrush14.
            animatedBrush = new SolidColorBrush();
            // Column 14 drives group 14 left to right and holds Ctemp0 at entry 14, from 2800 to
            // 3000 ms when time = 200. Its Ctemp2 hold is at 14 + 6 = 20, its last entry.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group14)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // 20 - 14 = 6, so right to left, group 6 takes column 14's brush.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group6)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            if (this.FindName("MyAnimatedBrush14") != null)
            {
                this.UnregisterName("MyAnimatedBrush14");
            }
            this.RegisterName("MyAnimatedBrush14", animatedBrush);
            // Column 14 opens with Ctemp2 to mc12_2, fourteen entries behind column 0.
            this.WaveBouncingFuntion(storyBoardsWLRB[14],
                new ColorAnimation(Ctemp2, mc12_2, d12time),
                new ColorAnimation(mc12_2, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, mc12_3, d12time),
                new ColorAnimation(mc12_3, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, mc12_4, d12time),
                new ColorAnimation(mc12_4, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, mc12_5, d12time),
                new ColorAnimation(mc12_5, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, mc12_6, d12time),
                new ColorAnimation(mc12_6, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, mc12_0, d12time),
                new ColorAnimation(mc12_0, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, mc12_1, d12time),
                new ColorAnimation(mc12_1, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, Ctemp2, d12time),
                time, "MyAnimatedBrush14"
                );
            #endregion <StoryBoardWLRB14>

            #region StoryBoardWLRB
            // Column 15: group 15 left to right, group 5 right to left, under MyAnimatedBrush15.
            animatedBrush = new SolidColorBrush();
            // Column 15 drives group 15 left to right and holds Ctemp0 at entry 15, from 3000 to
            // 3200 ms when time = 200. Its Ctemp2 hold is at (15 + 6) mod 21 = 0, the hold it
            // opens with.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group15)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // 20 - 15 = 5, so right to left, group 5 takes this brush.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group5)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            if (this.FindName("MyAnimatedBrush15") != null)
            {
                this.UnregisterName("MyAnimatedBrush15");
            }
            this.RegisterName("MyAnimatedBrush15", animatedBrush);
            // Column 15 opens holding Ctemp2, fifteen entries behind column 0.
            this.WaveBouncingFuntion(storyBoardsWLRB[15],
                new ColorAnimation(Ctemp2, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, mc12_2, d12time),
                new ColorAnimation(mc12_2, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, mc12_3, d12time),
                new ColorAnimation(mc12_3, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, mc12_4, d12time),
                new ColorAnimation(mc12_4, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, mc12_5, d12time),
                new ColorAnimation(mc12_5, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, mc12_6, d12time),
                new ColorAnimation(mc12_6, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, mc12_0, d12time),
                new ColorAnimation(mc12_0, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, mc12_1, d12time),
                new ColorAnimation(mc12_1, Ctemp2, d12time),
                time, "MyAnimatedBrush15"
                );
            #endregion <StoryBoardWLRB15>

            #region StoryBoardWLRB
            // Column 16: group 16 left to right, group 4 right to left, under MyAnimatedBrush16.
            animatedBrush = new SolidColorBrush();
            // Column 16 drives group 16 left to right and holds Ctemp0 at entry 16, from 3200 to
            // 3400 ms when time = 200. Its Ctemp1 hold is at 16 + 3 = 19.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group16)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // 20 - 16 = 4, so right to left, group 4 takes column 16's brush.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group4)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            if (this.FindName("MyAnimatedBrush16") != null)
            {
                this.UnregisterName("MyAnimatedBrush16");
            }
            this.RegisterName("MyAnimatedBrush16", animatedBrush);
            // Column 16 opens with mc12_1 to Ctemp2, sixteen entries behind column 0.
            this.WaveBouncingFuntion(storyBoardsWLRB[16],
                new ColorAnimation(mc12_1, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, mc12_2, d12time),
                new ColorAnimation(mc12_2, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, mc12_3, d12time),
                new ColorAnimation(mc12_3, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, mc12_4, d12time),
                new ColorAnimation(mc12_4, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, mc12_5, d12time),
                new ColorAnimation(mc12_5, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, mc12_6, d12time),
                new ColorAnimation(mc12_6, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, mc12_0, d12time),
                new ColorAnimation(mc12_0, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, mc12_1, d12time),
                time, "MyAnimatedBrush16"
                );
            #endregion <StoryBoardWLRB16>

            #region StoryBoardWLRB
            // Column 17: group 17 left to right, group 3 right to left, under MyAnimatedBrush17.
            animatedBrush = new SolidColorBrush();
            // Column 17 drives group 17 left to right and holds Ctemp0 at entry 17, from 3400 to
            // 3600 ms when time = 200. Its Ctemp1 hold is at 17 + 3 = 20, its last entry.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group17)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // 20 - 17 = 3, so right to left, group 3 takes this brush.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group3)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            if (this.FindName("MyAnimatedBrush17") != null)
            {
                this.UnregisterName("MyAnimatedBrush17");
            }
            this.RegisterName("MyAnimatedBrush17", animatedBrush);
            // Column 17 opens with Ctemp1 to mc12_1, seventeen entries behind column 0.
            this.WaveBouncingFuntion(storyBoardsWLRB[17],
                new ColorAnimation(Ctemp1, mc12_1, d12time),
                new ColorAnimation(mc12_1, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, mc12_2, d12time),
                new ColorAnimation(mc12_2, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, mc12_3, d12time),
                new ColorAnimation(mc12_3, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, mc12_4, d12time),
                new ColorAnimation(mc12_4, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, mc12_5, d12time),
                new ColorAnimation(mc12_5, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, mc12_6, d12time),
                new ColorAnimation(mc12_6, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, mc12_0, d12time),
                new ColorAnimation(mc12_0, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, Ctemp1, d12time),
                time, "MyAnimatedBrush17"
                );
            #endregion <StoryBoardWLRB17>

            #region StoryBoardWLRB
            // Column 18: group 18 left to right, group 2 right to left, under MyAnimatedBrush18.
            animatedBrush = new SolidColorBrush();
            // Column 18 drives group 18 left to right and holds Ctemp0 at entry 18, from 3600 to
            // 3800 ms when time = 200. Its Ctemp1 hold is at (18 + 3) mod 21 = 0.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group18)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // 20 - 18 = 2, so right to left, group 2 takes column 18's brush.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group2)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            if (this.FindName("MyAnimatedBrush18") != null)
            {
                this.UnregisterName("MyAnimatedBrush18");
            }
            this.RegisterName("MyAnimatedBrush18", animatedBrush);
            // Column 18 opens holding Ctemp1, eighteen entries behind column 0. It is the last
            // column whose list is an exact one-entry shift of its neighbour's.
            this.WaveBouncingFuntion(storyBoardsWLRB[18],
                new ColorAnimation(Ctemp1, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, mc12_1, d12time),
                new ColorAnimation(mc12_1, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, mc12_2, d12time),
                new ColorAnimation(mc12_2, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, mc12_3, d12time),
                new ColorAnimation(mc12_3, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, mc12_4, d12time),
                new ColorAnimation(mc12_4, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, mc12_5, d12time),
                new ColorAnimation(mc12_5, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, mc12_6, d12time),
                new ColorAnimation(mc12_6, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, mc12_0, d12time),
                new ColorAnimation(mc12_0, Ctemp1, d12time),
                time, "MyAnimatedBrush18"
                );
            #endregion <StoryBoardWLRB18>

            #region StoryBoardWLRB
            // Column 19: group 19 left to right, group 1 right to left, under MyAnimatedBrush19.
            animatedBrush = new SolidColorBrush();
            // Column 19 drives group 19 left to right and holds Ctemp0 at entry 19, from 3800 to
            // 4000 ms when time = 200. It holds Ctemp1 at entries 0 and 1, from 0 to 400 ms.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group19)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft || nPattern == CTLED_PatternDirection.CTLED_PatternDirection_Anticlockwise)
            {
                // Right to left, column 19 takes group 1, since 20 - 19 = 1.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group1)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            if (this.FindName("MyAnimatedBrush19") != null)
            {
                this.UnregisterName("MyAnimatedBrush19");
            }
            this.RegisterName("MyAnimatedBrush19", animatedBrush);
            // Column 19 opens by holding Ctemp1 for two entries, and column 20 below holds it for
            // three, so the far end of the row starts on a steady Ctemp1. Both lists still have 21
            // entries, which keeps these columns the same length as the rest.
            this.WaveBouncingFuntion(storyBoardsWLRB[19],
                new ColorAnimation(Ctemp1, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, mc12_1, d12time),
                new ColorAnimation(mc12_1, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, mc12_2, d12time),
                new ColorAnimation(mc12_2, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, mc12_3, d12time),
                new ColorAnimation(mc12_3, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, mc12_4, d12time),
                new ColorAnimation(mc12_4, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, mc12_5, d12time),
                new ColorAnimation(mc12_5, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, mc12_6, d12time),
                new ColorAnimation(mc12_6, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, mc12_0, d12time),
                time, "MyAnimatedBrush19"
                );
            #endregion <StoryBoardWLRB19>

            #region StoryBoardWLRB
            // Column 20: the last group, 20, left to right and the first group, 0, right to left,
            // under MyAnimatedBrush20.
            animatedBrush = new SolidColorBrush();
            // Column 20 holds Ctemp0 at entry 20, the last slot, from 4000 to 4200 ms when time =
            // 200. The Ctemp0 hold reaches the far column just as each list ends.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group20)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // Right to left, column 20 takes group 0, since 20 - 20 = 0. The Ctemp1 holds at
                // the start of this column then sit at the group 0 end of the row.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group0)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            path.Fill = animatedBrush;
                            Path path2 = this.FindName("C_" + name) as Path;
                            if (path2 != null)
                            {
                                path2.Fill = path.Fill;
                            }
                        }
                    }
                }
            }
            if (this.FindName("MyAnimatedBrush20") != null)
            {
                this.UnregisterName("MyAnimatedBrush20");
            }
            // This is the last registration. After it, all 21 names refer to brushes made in this
            // call, which is why starting is left to the loops below.
            this.RegisterName("MyAnimatedBrush20", animatedBrush);
            // Column 20 opens holding Ctemp1 for three entries and ends holding Ctemp0, still 21
            // entries long.
            this.WaveBouncingFuntion(storyBoardsWLRB[20],
                new ColorAnimation(Ctemp1, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, Ctemp1, d12time),
                new ColorAnimation(Ctemp1, mc12_1, d12time),
                new ColorAnimation(mc12_1, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, Ctemp2, d12time),
                new ColorAnimation(Ctemp2, mc12_2, d12time),
                new ColorAnimation(mc12_2, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, Ctemp3, d12time),
                new ColorAnimation(Ctemp3, mc12_3, d12time),
                new ColorAnimation(mc12_3, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, Ctemp4, d12time),
                new ColorAnimation(Ctemp4, mc12_4, d12time),
                new ColorAnimation(mc12_4, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, Ctemp5, d12time),
                new ColorAnimation(Ctemp5, mc12_5, d12time),
                new ColorAnimation(mc12_5, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, Ctemp6, d12time),
                new ColorAnimation(Ctemp6, mc12_6, d12time),
                new ColorAnimation(mc12_6, Ctemp0, d12time),
                new ColorAnimation(Ctemp0, Ctemp0, d12time),
                time, "MyAnimatedBrush20"
                );
            #endregion <StoryBoardWLRB20>
            // Nothing is started until all 21 brushes are attached and registered, so every column
            // begins in this one pass from its first entry. Only LeftToRight and RightToLeft start
            // any storyboard; any other direction leaves the storyboards built but not begun.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                // Keep the start groups identical to the brush section above: column k on group k
                // left to right, and on group 20 - k right to left.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group0)
                {
                    // The start pass looks each key up by name again instead of keeping the Paths
                    // found in the brush pass. It relies on FindName giving the same answers both
                    // times, so every key that got a brush also gets its storyboard begun.
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        // Only original keys are looked up here. The C_ copies are never passed to
                        // Begin; they follow the animation only because they share the brush
                        // object.
                        path = this.FindName(name) as Path;
                        // A key that is missing from the page is skipped here as it was in the
                        // brush pass. Storyboard 0 is begun once per key actually found, and a
                        // group with no found keys leaves it unstarted.
                        if (path != null)
                        {
                            // The same storyboard is begun once for each key in the group. Passing
                            // true for isControllable means it can later be paused, stopped or
                            // removed by calling those methods with the same element. Begin uses
                            // SnapshotAndReplace by default, so when the keys share one brush,
                            // each call takes over the animated property from the call before it.
                            // All of them start within this one pass.
                            storyBoardsWLRB[0].Begin(path, true);
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // Right to left, column 0 starts on group 20, which is where its brush went.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group20)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            // Right to left, this begins storyboard 0 on the keys of group 20, the
                            // same keys that took MyAnimatedBrush above.
                            storyBoardsWLRB[0].Begin(path, true);
                        }
                    }
                }
            }
            // Start column 1 on group 1 left to right, or group 19 right to left, matching its
            // brush section.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                // Column 1 is begun only after every key of column 0 has been begun, so within
                // this pass the columns start in index order.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group1)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            // This is the same storyboard object that already holds column 1's 21
                            // entries. When the call comes through the ring-direction method, its
                            // Forever setting is what this Begin uses.
                            storyBoardsWLRB[1].Begin(path, true);
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // Right to left, storyboard 1 is begun on group 19, which is where
                // MyAnimatedBrush1 went.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group19)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[1].Begin(path, true);
                        }
                    }
                }
            }
            // Start column 2 on group 2 left to right, or group 18 right to left.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                // Column 2 starts on group 2 left to right. When time = 200 its keys reach their
                // Ctemp0 hold 400 ms after this Begin.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group2)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[2].Begin(path, true);
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // Group 18 is the group that took MyAnimatedBrush2 right to left, so storyboard 2
                // is begun there.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group18)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[2].Begin(path, true);
                        }
                    }
                }
            }
            // Start column 3 on group 3 left to right, or group 17 right to left.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                // A key listed in two groups is begun on by both columns' storyboards. Its Fill,
                // however, is only the brush of the column whose section ran later.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group3)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[3].Begin(path, true);
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // Right to left, storyboard 3 starts on group 17, matching its brush section.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group17)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[3].Begin(path, true);
                        }
                    }
                }
            }
            // Start column 4 on group 4 left to right, or group 16 right to left.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                // Each Begin starts storyboard 4 from its first entry, so all found keys of group
                // 4 open on entry 0 together.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group4)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[4].Begin(path, true);
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // Right to left, storyboard 4 starts on group 16.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group16)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[4].Begin(path, true);
                        }
                    }
                }
            }
            // Start column 5 on group 5 left to right, or group 15 right to left.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                // Column 5 starts on group 5 left to right. When time = 200 it reaches its Ctemp0
                // hold 1000 ms after this Begin.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group5)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[5].Begin(path, true);
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // Right to left, storyboard 5 starts on group 15, where MyAnimatedBrush5 went.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group15)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[5].Begin(path, true);
                        }
                    }
                }
            }
            // Start column 6 on group 6 left to right, or group 14 right to left.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                // Column 6 starts on group 6 left to right. When time = 200 it reaches its Ctemp0
                // hold 1200 ms after this Begin.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group6)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[6].Begin(path, true);
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // Right to left, storyboard 6 starts on group 14.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group14)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[6].Begin(path, true);
                        }
                    }
                }
            }
            // Start column 7 on group 7 left to right, or group 13 right to left.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                // A missing key in group 7 costs only its lookups. The remaining keys of the group
                // are begun as usual.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group7)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[7].Begin(path, true);
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // Right to left, storyboard 7 starts on group 13.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group13)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[7].Begin(path, true);
                        }
                    }
                }
            }
            // Start column 8 on group 8 left to right, or group 12 right to left.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                // Column 8's list ends on Ctemp4, and its first entry starts from Ctemp4. When
                // Forever is in effect, its keys pass from entry 20 back to entry 0 with no jump
                // in colour.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group8)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[8].Begin(path, true);
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // Right to left, storyboard 8 starts on group 12.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group12)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[8].Begin(path, true);
                        }
                    }
                }
            }
            // Start column 9 on group 9 left to right, or group 11 right to left.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                // Column 9 starts on group 9 left to right. When time = 200 it reaches its Ctemp0
                // hold 1800 ms after this Begin.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group9)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[9].Begin(path, true);
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // Right to left, storyboard 9 starts on group 11, the group column 11 uses left to
                // right.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group11)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[9].Begin(path, true);
                        }
                    }
                }
            }
            // Start column 10 on group 10; both branches use the same group because it is the
            // middle column.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group10)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            // When time = 200, group 10 reaches its Ctemp0 hold 2000 ms after this
                            // Begin in either direction.
                            storyBoardsWLRB[10].Begin(path, true);
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group10)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[10].Begin(path, true);
                        }
                    }
                }
            }
            // Start column 11 on group 11 left to right, or group 9 right to left.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                // Column 11 starts on group 11 left to right. When time = 200 it reaches its
                // Ctemp0 hold 2200 ms after this Begin.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group11)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[11].Begin(path, true);
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // Right to left, storyboard 11 starts on group 9, the group column 9 uses left to
                // right.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group9)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[11].Begin(path, true);
                        }
                    }
                }
            }
            // Start column 12 on group 12 left to right, or group 8 right to left.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                // Column 12 starts on group 12 left to right. When time = 200 it reaches its
                // Ctemp0 hold 2400 ms after this Begin.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group12)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[12].Begin(path, true);
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // Right to left, storyboard 12 starts on group 8.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group8)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[12].Begin(path, true);
                        }
                    }
                }
            }
            // Start column 13 on group 13 left to right, or group 7 right to left.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                // Column 13 starts on group 13 left to right. When time = 200 it reaches its
                // Ctemp0 hold 2600 ms after this Begin.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group13)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[13].Begin(path, true);
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // Right to left, storyboard 13 starts on group 7.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group7)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[13].Begin(path, true);
                        }
                    }
                }
            }
            // Start column 14 on group 14 left to right, or group 6 right to left.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                // Column 14 starts on group 14 left to right. When time = 200 it reaches its
                // Ctemp0 hold 2800 ms after this Begin.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group14)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[14].Begin(path, true);
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // Right to left, storyboard 14 starts on group 6.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group6)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[14].Begin(path, true);
                        }
                    }
                }
            }
            // Start column 15 on group 15 left to right, or group 5 right to left.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                // Column 15 starts on group 15 left to right. When time = 200 it reaches its
                // Ctemp0 hold 3000 ms after this Begin.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group15)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[15].Begin(path, true);
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // Right to left, storyboard 15 starts on group 5.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group5)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[15].Begin(path, true);
                        }
                    }
                }
            }
            // Start column 16 on group 16 left to right, or group 4 right to left.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                // Column 16 starts on group 16 left to right. When time = 200 it reaches its
                // Ctemp0 hold 3200 ms after this Begin.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group16)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[16].Begin(path, true);
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // Right to left, storyboard 16 starts on group 4.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group4)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[16].Begin(path, true);
                        }
                    }
                }
            }
            // Start column 17 on group 17 left to right, or group 3 right to left.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                // Column 17 starts on group 17 left to right. When time = 200 it reaches its
                // Ctemp0 hold 3400 ms after this Begin.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group17)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[17].Begin(path, true);
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // Right to left, storyboard 17 starts on group 3.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group3)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[17].Begin(path, true);
                        }
                    }
                }
            }
            // Start column 18 on group 18 left to right, or group 2 right to left.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                // Column 18 starts on group 18 left to right. When time = 200 it reaches its
                // Ctemp0 hold 3600 ms after this Begin.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group18)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[18].Begin(path, true);
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // Right to left, storyboard 18 starts on group 2.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group2)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[18].Begin(path, true);
                        }
                    }
                }
            }
            // Start column 19 on group 19 left to right, or group 1 right to left.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                // Column 19 starts on group 19 left to right. When time = 200 it holds Ctemp1 for
                // the first 400 ms and Ctemp0 from 3800 to 4000 ms.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group19)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[19].Begin(path, true);
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // Right to left, storyboard 19 starts on group 1, where MyAnimatedBrush19 went.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group1)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[19].Begin(path, true);
                        }
                    }
                }
            }
            // Start column 20 on group 20 left to right, or group 0 right to left. This is the
            // last of the 21 storyboards started in this pass.
            if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight)
            {
                // Column 20 starts on group 20 left to right. When time = 200 it holds Ctemp1 for
                // the first 600 ms and Ctemp0 for the final 200 ms of the 4200 ms list.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group20)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            storyBoardsWLRB[20].Begin(path, true);
                        }
                    }
                }
            }
            else if (nPattern == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft)
            {
                // Right to left, storyboard 20 starts on group 0. This leaves the steady Ctemp1
                // opening of columns 19 and 20 at the group 0 and group 1 end of the row.
                foreach (CTKEYBOARD_LEDIndex c in AButtonID21Group0)
                {
                    string name = c.ToString();
                    if (!String.IsNullOrEmpty(name))
                    {
                        path = this.FindName(name) as Path;
                        if (path != null)
                        {
                            // This is the last Begin of the pass. When the method returns, every
                            // column whose group had a found key is running, all from their first
                            // entry.
                            storyBoardsWLRB[20].Begin(path, true);
                        }
                    }
                }
            }
        }
    }
}

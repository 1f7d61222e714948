/*
 * Plays a "bouncing" lighting effect on the keyboard as part of the lighting menu page.
 * SimulateBouncing gathers the keys used by the left/right wave, blanks the keyboard and arms a
 * Windows Forms timer. Each tick sends one wave in a single color, cycling through seven colors
 * and alternating direction. The timer, the step counter and the direction flag are page fields
 * shared between the start method and the tick handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;

using static CTHIDRpALibrary;
using System.Windows.Threading;
using System.Threading;



namespace Meltazo
{
    /// <summary>
    /// Interaction logic for KeyboardLightingMenuPage.xaml
    /// </summary>
    public partial class KeyboardLightingMenuPage : MeltazoPage, INotifyPropertyChanged
    {        
        #region Bouncing Pattern
        /// <summary>
        /// Local numeric codes for the two directions, cast through uint into the library's
        /// CTLED_PatternDirection.
        /// </summary>
        private enum LedPatternDirectionType : uint
        {
            CTLED_PatternDirectionLeftRight = 1,
            CTLED_PatternDirectionRightLeft = 2
        }

        public void SimulateBouncing()
        {
            Util.PrintDebug("SimulateBouncing()");
            CollectionKeyForWaveLeftAndRight();
            SimulateOffKeyboad();

            // The timer is built and its Tick handler attached only on the first call, so later
            // restarts reuse it without adding a second handler.
            if (NotifybouncingTimer == null)
            {
                NotifybouncingTimer = new System.Windows.Forms.Timer();

                NotifybouncingTimer.Tick += new EventHandler(BouncingPerTime1);
                NotifybouncingTimer.Interval = 890;
            }

            // Restarting always begins at the first color moving left to right.
            countbouncing = 0;
            bBouncingLeftToRight = true;
            // Runs the first step right away rather than waiting the 890 ms interval for the first
            // tick.
            BouncingPerTime1(null, null);
            NotifybouncingTimer.Enabled = true;
        }
        private void BouncingPerTime1(Object sender, EventArgs e)
        {
            CTHIDRpALibrary.CTLED_PatternDirection thisPatternDirection = (CTHIDRpALibrary.CTLED_PatternDirection)(uint)((bBouncingLeftToRight == true) ? LedPatternDirectionType.CTLED_PatternDirectionLeftRight : LedPatternDirectionType.CTLED_PatternDirectionRightLeft);
            // Only the counter's current value, from 0 to 6, selects the lead color; the other six
            // color slots stay black.
            if (countbouncing == 0)
            {                
                WaveLeftRightBouncing(colorBouncing0, Colors.Black, Colors.Black, Colors.Black, Colors.Black, Colors.Black, Colors.Black,
                            timingBouncing, thisPatternDirection);
            }
            if (countbouncing == 1)
            {                
                WaveLeftRightBouncing(colorBouncing1, Colors.Black, Colors.Black, Colors.Black, Colors.Black, Colors.Black, Colors.Black,
                            timingBouncing, thisPatternDirection);
            }
            if (countbouncing == 2)
            {                
                WaveLeftRightBouncing(colorBouncing2, Colors.Black, Colors.Black, Colors.Black, Colors.Black, Colors.Black, Colors.Black,
                            timingBouncing, thisPatternDirection);
            }
            if (countbouncing == 3)
            {                
                WaveLeftRightBouncing(colorBouncing3, Colors.Black, Colors.Black, Colors.Black, Colors.Black, Colors.Black, Colors.Black,
                            timingBouncing, thisPatternDirection);
            }
            if (countbouncing == 4)
            {                
                WaveLeftRightBouncing(colorBouncing4, Colors.Black, Colors.Black, Colors.Black, Colors.Black, Colors.Black, Colors.Black,
                            timingBouncing, thisPatternDirection);
            }
            if (countbouncing == 5)
            {                
                WaveLeftRightBouncing(colorBouncing5, Colors.Black, Colors.Black, Colors.Black, Colors.Black, Colors.Black, Colors.Black,
                            timingBouncing, thisPatternDirection);
            }
            if (countbouncing == 6)
            {                
                WaveLeftRightBouncing(colorBouncing6, Colors.Black, Colors.Black, Colors.Black, Colors.Black, Colors.Black, Colors.Black,
                            timingBouncing, thisPatternDirection);
            }            
            countbouncing++;
            // Seven steps flip the direction an odd number of times, so a cycle starting
            // left-to-right at step 0 ends left-to-right at step 6, and the next cycle starts
            // right-to-left.
            bBouncingLeftToRight = !bBouncingLeftToRight;
            // Wraps after step 6 so the colors repeat.
            if (countbouncing == 7)
            {
                countbouncing = 0;
            }
        }
        #endregion        

    }
}

/*
 * Implements a circular value control whose bar spans 300 degrees, leaving a 60-degree gap. Value
 * and CurrentAngle are kept in step through two lookup tables rebuilt from Minimum, Maximum and
 * Step. ProgressAngles maps a value offset to an angle, and ValuePieAngles maps an angle back to a
 * value. Setting Value moves the angle; setting the angle recomputes Value, pushes it to
 * MainProgressBar and raises ValueChanged; a finished move raises ValueChangeCompleted. A
 * DispatcherTimer can step the angle gradually towards a target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;

namespace Meltazo
{
    /// <summary>
    /// Interaction logic for SmallCircularProgressBarControl.xaml
    /// </summary>
    public partial class SmallCircularProgressBarControl : UserControl
    {
        private static int SymmetryOpenAngle = 30;

        private static int OpenAngle = 60;

        private static int HalfOpenAngle = OpenAngle / 2;

        /// <summary>
        /// 360 minus twice 30, so 300 degrees of usable bar.
        /// </summary>
        private int FullBarAngle = 360 - (2 * SymmetryOpenAngle);

        private DispatcherTimer SliderTimer;

        private static readonly DependencyProperty ModeOrLevelProperty =
            DependencyProperty.Register("ModeOrLevel", typeof(Int32), typeof(SmallCircularProgressBarControl),
            new UIPropertyMetadata(0));

        public Int32 ModeOrLevel
        {
            get { return (Int32)GetValue(ModeOrLevelProperty); }
            set { SetValue(ModeOrLevelProperty, value); }
        }

        public void ShowValueText(Boolean bShow)
        {
            if (bShow == true)
            {
                tblkValue.Visibility = Visibility.Visible;
            }
            else
            {
                tblkValue.Visibility = Visibility.Collapsed;
            }
        }

        private static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(Int32), typeof(SmallCircularProgressBarControl),
            new UIPropertyMetadata(100));

        public Int32 Maximum
        {
            get { return (Int32)GetValue(MaximumProperty); }
            set
            {
                SetValue(MaximumProperty, value);
                // Rebuilds the angle tables. Only assignments through this property do so, since a
                // binding or a direct SetValue writes the dependency property without running this
                // setter.
                CalculateProgressAndValueAngles();
            }
        }

        private static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(Int32), typeof(SmallCircularProgressBarControl),
            new UIPropertyMetadata(0));

        public Int32 Minimum
        {
            get { return (Int32)GetValue(MinimumProperty); }
            set
            {
                SetValue(MinimumProperty, value);
                CalculateProgressAndValueAngles();
            }
        }

        private static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(Int32), typeof(SmallCircularProgressBarControl));

        public Int32 Value
        {
            get { return (Int32)GetValue(ValueProperty); }
            set
            {
                // Out-of-range values are ignored, and an unchanged value does nothing. That
                // equality check also stops the Value and CurrentAngle setters from calling each
                // other without end.
                if (value >= this.Minimum && value <= this.Maximum)
                {
                    Int32 oldvalue = (Int32)GetValue(ValueProperty);

                    if (value != oldvalue)
                    {
                        SetValue(ValueProperty, value);

                        // Trace with defaults (0 to 100, Step 1): setting 5 sets CurrentAngle to
                        // ProgressAngles[5] = 15. That setter maps 15 back to 5 and raises
                        // ValueChanged, and then ValueChangeCompleted follows.
                        MoveCurrentAngleValue(false);
                    }
                }
            }
        }


        private static readonly DependencyProperty StepProperty =
            DependencyProperty.Register("Step", typeof(Int32), typeof(SmallCircularProgressBarControl),
            new UIPropertyMetadata(1));

        public Int32 Step
        {
            get { return (Int32)GetValue(StepProperty); }
            set 
            { 
                SetValue(StepProperty, value);
                // The angle tables depend on Step, Minimum and Maximum, so a change to any of
                // them rebuilds them.
                CalculateProgressAndValueAngles();
            }
        }

        private static readonly DependencyProperty CurrentAngleProperty =
            DependencyProperty.Register("CurrentAngle", typeof(Int32), typeof(SmallCircularProgressBarControl),
            new UIPropertyMetadata(0));

        public Int32 CurrentAngle
        {
            get { return (Int32)GetValue(CurrentAngleProperty); }
            set 
            { 
                // Every assignment, even of the same angle, recomputes Value from the angle.
                SetValue(CurrentAngleProperty, value);
                UpdateCurrentAngleValue(value);
            }
        }

        public String ValueText
        {
            get { return tblkValue.Text; }
            set { tblkValue.Text = value; }
        }

        public event RoutedPropertyChangedEventHandler<Int32> ValueChanged;

        public event EventHandler ValueChangeCompleted;

        /// <summary>
        /// Last value reported through ValueChanged. It starts at 0, so a first change to 0 is not
        /// reported.
        /// </summary>
        private Int32 OldValue;

        private void HandleSliderValueChanged()
        {
            RoutedPropertyChangedEventArgs<Int32> eventargs =
                new RoutedPropertyChangedEventArgs<Int32>(OldValue, this.Value);

            // Reports only a value that differs from the last one reported, so repeated angle
            // updates within one value step fire once.
            if (OldValue != eventargs.NewValue)
            {
                OldValue = eventargs.NewValue;

                this.MainProgressBar.Value = eventargs.NewValue;

                if (this.ValueChanged != null)
                {
                    this.ValueChanged(this, eventargs);
                }
            }
        }

        private void HandleValueChangeCompleted()
        {
            if (this.ValueChangeCompleted != null)
            {
                this.ValueChangeCompleted(this, new EventArgs());
            }
        }

        public SmallCircularProgressBarControl()
        {
            InitializeComponent();

            tblkValue.Visibility = Visibility.Collapsed;

            SliderTimer = new DispatcherTimer();
            // Ticks every 10 ms while an animated move runs; MoveCurrentAngleValue is the only
            // place that starts it.
            SliderTimer.Interval = new TimeSpan(0, 0, 0, 0, 10);
            SliderTimer.Tick += new EventHandler(OnSliderTimerTick);

            // Builds the tables from the defaults (Minimum 0, Maximum 100, Step 1) so value and
            // angle lookups work before any property is set.
            CalculateProgressAndValueAngles();
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // re-apply the current wheel marker position
            SetWheelMarkerPosition(this.CurrentAngle);
        }

        private List<Point> allowedWheelMarkerPositions;

        /// <summary>
        /// Builds one point per degree along the circle, from 240 down to 0 degrees and then from
        /// 360 down to 301. This skips the 60 degrees centered on 270, which is the bottom on
        /// screen because Y is subtracted. The value named top holds the X coordinate and left
        /// holds the Y.
        /// </summary>
        private List<Point> CreateCirclePath(Point center, double radius)
        {
            List<Point> circlePath = new List<Point>();
            for (int counter = 270 - SymmetryOpenAngle; counter >= 0; counter -= 1)
            {
                double degree = counter * Math.PI / 180;
                double top = center.X + Math.Cos(degree) * radius;
                double left = center.Y - Math.Sin(degree) * radius;
                circlePath.Add(new Point(top, left));
            }

            for (int counter = 360; counter > 270 + SymmetryOpenAngle; counter -= 1)
            {
                double degree = counter * Math.PI / 180;
                double top = center.X + Math.Cos(degree) * radius;
                double left = center.Y - Math.Sin(degree) * radius;
                circlePath.Add(new Point(top, left));
            }

            return circlePath;
        }

        private void CalculateProgressAndValueAngles()
        {
            // Both tables are rebuilt together so they always describe the same Minimum, Maximum
            // and Step.
            if (this.ProgressAngles != null)
                this.ProgressAngles = null;
            this.ProgressAngles = this.CreateProgressAngles();

            if (this.ValuePieAngles != null)
                this.ValuePieAngles = null;
            this.ValuePieAngles = this.CreateValuePieAngles();
        }

        private List<Int32> ProgressAngles;

        private List<Int32> CreateProgressAngles()
        {
            List<Int32> result = new List<Int32>();

            Int32 step = Math.Min(1, this.Step);
            if (step == 0)
                step = 1;

            // With Minimum 0, Maximum 100 and Step 1 there are 100 positions, giving angles 0, 3,
            // 6 up to 297 and then 300. Index n is the angle for value Minimum + n.
            Int32 num_allowed_positions = (this.Maximum - this.Minimum) / step;

            for (int counter = 0; counter < num_allowed_positions; counter++)
            {
                Int32 angle = counter * FullBarAngle / num_allowed_positions;
                result.Add(angle);
            }
            result.Add(FullBarAngle);

            return result;
        }

        private List<Int32> ValuePieAngles;

        private List<Int32> CreateValuePieAngles()
        {
            List<Int32> result = new List<Int32>();

            Int32 step = Math.Min(1, this.Step);
            if (step == 0)
                step = 1;

            // One more position than ProgressAngles, and counting starts at 1. With 0 to 100 the
            // entries are 1*300/101 = 2, 600/101 = 5 and so on, ending with 300, so each entry is
            // the upper angle bound of one value.
            Int32 num_allowed_positions = (this.Maximum - this.Minimum + 1) / step;

            for (int counter = 1; counter < num_allowed_positions; counter++)
            {
                Int32 angle = counter * FullBarAngle / num_allowed_positions;
                result.Add(angle);
            }
            result.Add(FullBarAngle);

            return result;
        }

        private void SetWheelMarkerPosition(Int32 AMarkerPos)
        {
            this.CurrentAngle = AMarkerPos;
        }

        private Boolean MoveCurrentAngleValue(Boolean AAnimated)
        {
            Boolean success = false;

            Int32 CurrentValue = this.Value - this.Minimum;
            // Value minus Minimum indexes ProgressAngles. An index outside the table leaves the
            // angle unchanged and returns false, and so does a value already at its angle.
            if ((CurrentValue >= 0) && (CurrentValue < this.ProgressAngles.Count))
            {
                Int32 anglevalue = this.ProgressAngles[CurrentValue];

                if (CurrentAngle != anglevalue)
                {
                    success = true;

                    if (AAnimated)
                    {
                        this.SliderTimer.Stop();
                        this.TimerFinalAngle = anglevalue;

                        // The animated step is a tenth of the distance in whole degrees, but at
                        // least one degree. For example, from 0 to 45 it moves 4 per tick (4, 8 up
                        // to 44) and then clamps to 45.
                        if (Math.Abs(anglevalue - CurrentAngle) < 10)
                        {
                            this.TimerAngleInc = ((anglevalue - CurrentAngle) > 0) ? 1 : -1;
                        }
                        else
                        {
                            this.TimerAngleInc = (anglevalue - CurrentAngle) / 10;
                        }
                        this.SliderTimer.Start();
                    }
                    else
                    {
                        this.CurrentAngle = anglevalue;
                        this.HandleValueChangeCompleted();
                    }
                }
            }
            return success;
        }

        private Int32 TimerAngleInc;
        private Int32 TimerFinalAngle;

        private void OnSliderTimerTick(object sender, EventArgs e)
        {
            Int32 newangle = this.CurrentAngle + this.TimerAngleInc;

            Boolean done = false;
            // A step that would pass the target is clamped to it and the timer stops. Completion
            // is reported after the final angle is applied.
            if (this.TimerAngleInc > 0)
            {
                if (newangle > this.TimerFinalAngle)
                {
                    newangle = this.TimerFinalAngle;
                    this.SliderTimer.Stop();
                    done = true;
                }
            }
            else
            {
                if (newangle < this.TimerFinalAngle)
                {
                    newangle = this.TimerFinalAngle;
                    this.SliderTimer.Stop();
                    done = true;
                }
            }

            CurrentAngle = newangle;

            if (done)
            {
                HandleValueChangeCompleted();
            }
        }

        private void UpdateCurrentAngleValue(Int32 AAngle)
        {
            Int32 new_value = 0;
            // Finds the first ValuePieAngles entry that the angle does not exceed. With defaults,
            // 15 is above entry 4 (14) but not entry 5 (17), so the value is Minimum + 5. An angle
            // past every entry leaves the index at 0, giving Minimum.
            for (int counter = 0; counter < this.ValuePieAngles.Count; counter++)
            {
                if (AAngle <= this.ValuePieAngles[counter])
                {
                    new_value = counter;
                    break;
                }
            }
            this.Value = new_value + this.Minimum;
            // Runs even when the Value setter ignored the assignment, so MainProgressBar and
            // ValueChanged follow Value as it stands.
            HandleSliderValueChanged();
        }

        private double GetDistance(Point a, Point b)
        {
            double x = a.X - b.X;
            double y = a.Y - b.Y;
            return Math.Sqrt(Math.Pow(x, 2) + Math.Pow(y, 2));
        }
    }
}

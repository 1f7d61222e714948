/*
 * Provides a circular slider whose marker moves along a 300-degree arc with a 60-degree gap at the
 * bottom, and keeps an integer Value in step with a bar angle stored in CurrentAngle. Setting
 * CurrentAngle places the marker on a precomputed point path and derives Value from a table of
 * angle boundaries. Setting Value from outside snaps CurrentAngle to that value's angle in a
 * second table. Mouse drags, clicks on the bar, the mouse wheel and arrow keys all feed one of
 * these two properties. A dispatcher timer animates the final snap after a drag, and the
 * ValueChangeCompleted event marks the end of each change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Meltazo
{
    public partial class CircularSliderControl : UserControl
    {
        /// <summary>
        /// Drives the animated snap in OnSliderTimerTick; it is stopped before each restart, so
        /// only one animation runs at a time.
        /// </summary>
        private DispatcherTimer SliderTimer;
        /// <summary>
        /// Holds one point per bar degree, indexed by CurrentAngle (0 to 300). It stays null until
        /// the first SizeChanged, and UpdateCurrentAngleValue skips marker placement while it is
        /// null.
        /// </summary>
        private List<Point> allowedWheelMarkerPositions;
        /// <summary>
        /// While true, changes to Value do not snap the marker, so it can follow the mouse freely.
        /// MouseMove ignores input when this is false.
        /// </summary>
        private bool isDraggingMarker;
        /// <summary>
        /// Holds the last value reported through ValueChanged, so repeated calls to
        /// HandleSliderValueChanged raise the event only once per real change.
        /// </summary>
        private int OldValue;
        /// <summary>
        /// Holds the target bar angle for each value, indexed by Value minus Minimum.
        /// </summary>
        private List<int> ProgressAngles;
        /// <summary>
        /// Holds the upper angle boundary for each value, searched in order to turn an angle back
        /// into a value.
        /// </summary>
        private List<int> ValuePieAngles;
        /// <summary>
        /// Sets the per-tick angle change and the target angle for the running snap animation; both
        /// are set together in MoveCurrentAngleValue.
        /// </summary>
        private int TimerAngleInc;
        private int TimerFinalAngle;

        #region "dependency properties definitions"

        public int Maximum
        {
            get { return (int)this.GetValue(MaximumProperty); }
            set { this.SetValue(MaximumProperty, value);

                // The angle tables are rebuilt only in this CLR setter. A change made directly
                // through SetValue or a binding does not rebuild them.
                CalculateProgressAndValueAngles();
                }
        }

        public int Minimum
        {
            get { return (int)this.GetValue(MinimumProperty); }
            set { this.SetValue(MinimumProperty, value);

                CalculateProgressAndValueAngles();
                }
        }

        public int Value
        {
            get { return (int)this.GetValue(ValueProperty); }
            set
            {
                // Values outside Minimum to Maximum are silently dropped, so Value += 1 at the
                // maximum does nothing. A value equal to the current one is also dropped, which
                // stops the recursion with CurrentAngle.
                if (value >= Minimum && value <= Maximum && value != (int)GetValue(ValueProperty))
                {
                    SetValue(ValueProperty, value);

                    // Outside a drag, a new value snaps the marker at once to that value's angle.
                    // During a drag the marker stays where the mouse put it until
                    // HandleDraggingMarkerFinish.
                    if (!isDraggingMarker)
                        MoveCurrentAngleValue(false);
                }

            }
        }

        public int Step
        {
            get { return (int)this.GetValue(StepProperty); }
            set { this.SetValue(StepProperty, value);

                CalculateProgressAndValueAngles();

                }
        }

        public int CurrentAngle
        {
            get { return (int)this.GetValue(CurrentAngleProperty); }
            set { 
                // There is no equality check, so assigning the same angle still repositions the
                // marker and recomputes Value. SizeChanged and the timer's last tick rely on this.
                this.SetValue(CurrentAngleProperty, value);
                UpdateCurrentAngleValue(value);
            }
        }

        #endregion

        public string ValueText
        {
            get
            { return tblkValue.Text; }
            set { tblkValue.Text = value; }
        }

        public Brush SliderBrush
        {
            get { return MainProgreeBar.Foreground; }
            set { MainProgreeBar.Foreground = value; }
        }

        public bool IsActiveState
        {
            get {

                // True only when the control is enabled and the bar uses the active brush
                // resource; the brush comparison is by reference.
                return this.IsEnabled && MainProgreeBar.Foreground == MeltazoUtil.GetResourceSolidColorBrush("CircularSliderBrush");
            }
            set {

                // A disabled control always gets the disabled brush, whatever value is assigned.
                if (this.IsEnabled)
                {
                    if (value)
                    {
                        MainProgreeBar.Foreground = MeltazoUtil.GetResourceSolidColorBrush("CircularSliderBrush");
                    }
                    else
                    {
                        MainProgreeBar.Foreground = MeltazoUtil.GetResourceSolidColorBrush("CircularSliderDisableBrush");
                    }
                }
                else
                    MainProgreeBar.Foreground = MeltazoUtil.GetResourceSolidColorBrush("CircularSliderDisableBrush");
            }
        }


        public event RoutedPropertyChangedEventHandler<int> ValueChanged;

        public event EventHandler ValueChangeCompleted;

        private void HandleSliderValueChanged()
        {
            // Builds the arguments from the last reported value and the current Value. If they
            // differ, it records the new value, moves the progress bar and raises ValueChanged.
            RoutedPropertyChangedEventArgs<int> e = new RoutedPropertyChangedEventArgs<int>(OldValue, Value);

            if (OldValue != e.NewValue)
            {
                OldValue = e.NewValue;
                MainProgreeBar.Value = e.NewValue;
                if (ValueChanged != null)
                {
                    ValueChanged(this, e);
                    
                }
            }
        }

        private void HandleValueChangeCompleted()
        {
            if (ValueChangeCompleted != null)
            {
                // Raised once a change has settled: after a non-animated snap, after the timer
                // reaches its target, or when a drag ends.
                ValueChangeCompleted(this, new EventArgs());
            }
        }
      
        //the beginning of marker, which is at the center of to thicknes of progress bar
        private static int SymmetryOpenAngle = 30;
        /// <summary>
        /// Gives the usable arc length: 360 - 2 * 30 = 300 degrees, the highest valid CurrentAngle.
        /// </summary>
        private int FullBarAngle = 360 - 2 * SymmetryOpenAngle;

        public CircularSliderControl()
        {
            InitializeComponent();

            SliderTimer = new DispatcherTimer();
            // Ticks every 10 ms, so a ten-step snap animation lasts about 100 ms.
            SliderTimer.Interval = new TimeSpan(0, 0, 0, 0, 10);
            SliderTimer.Tick += new EventHandler(OnSliderTimerTick);

            // Builds the angle tables from the registered defaults (Minimum 0, Maximum 100, Step
            // 1), because defaults do not go through the CLR setters.
            CalculateProgressAndValueAngles();
        }

        /// <summary>
        /// on size changed gets the exact middle point  and calculates the path on which the wheel marker moves
        /// </summary>        
        private void UserControl_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            // Builds the marker path from the new size. Until this has run once, the path is null,
            // so the marker is placed here for any angle set before the control has been sized.
            Size s = e.NewSize;
            // For a 200 by 100 control, the center is (100, 50) and the radius is 0.9 * 50 = 45,
            // so the arc fits the shorter side.
            var center = new Point(s.Width / 2.0, e.NewSize.Height / 2.0);
            var radiusCoefficient = 0.9;
            var radius = ((center.X < center.Y) ? center.X : center.Y) * radiusCoefficient;

            allowedWheelMarkerPositions = CreateCirclePath(center, radius);
            SetWheelMarkerPosition(CurrentAngle);
        }

        /// <summary>
        /// creates the list of points along the open arc. each point for 1 degree on wheel
        /// </summary>
        /// <param name="center">center of wheel</param>
        /// <param name="radius">radius</param>
        /// <returns>list of points, one for each degree of the arc</returns>
        private List<Point> CreateCirclePath(Point center, double radius)
        {
            var positions = new List<Point>();
            // Walks from 240 degrees (lower left) down to 0 degrees (right), clockwise on screen,
            // because Y is subtracted. This gives indices 0 to 240; index 60 is the leftmost point
            // and index 150 is the top.
            for (double angle = 270 - SymmetryOpenAngle; angle >= 0; angle--)
            {
                double ang = angle * Math.PI / 180;
                var Xcord = center.X + Math.Cos(ang) * radius;
                var Ycord = center.Y - Math.Sin(ang) * radius;

                positions.Add(new Point(Xcord, Ycord));
            }
            // Continues from 360 degrees down to 301 degrees, which gives indices 241 to 300. The
            // list ends with 301 points, and the 60 degrees around straight down stay empty as the
            // gap.
            for (double angle = 360; angle > 270 + SymmetryOpenAngle; angle--)
            {
                double ang = angle * Math.PI / 180;
                var Xcord = center.X + Math.Cos(ang) * radius;
                var Ycord = center.Y - Math.Sin(ang) * radius;

                positions.Add(new Point(Xcord, Ycord));
            }
            return positions;
        }

        /// <summary>
        /// creates two lists. The first list is total full progres angle divided by allowed steps
        /// second list represents array of a range of angles from the first list
        /// </summary>
        private void CalculateProgressAndValueAngles()
        {
            if (ProgressAngles != null)
                ProgressAngles = null;

            ProgressAngles = CreateProgressAngles();

            if (ValuePieAngles != null)
                ValuePieAngles = null;

            ValuePieAngles = CreateValuePieAngles();
        }

        /// <summary>
        /// this function creates the list of angles from 0 to the max angle of progress bar (360-2*SymmetryOpen). The list is calculated as wholeAngle divided 
        /// by the count of allowed steps.
        /// </summary>
        private List<int> CreateProgressAngles()
        {
            var progressAngles = new List<int>();
            // Math.Min(1, Step) gives 1 for any Step of 1 or more, and a Step of 0 is also turned
            // into 1. With the defaults, step is 1.
            int step = Math.Min(1, Step);
            if (step == 0)
                step = 1;

            // With Minimum 0 and Maximum 100, there are 100 intervals, so the angles are 0, 3, 6,
            // ... 297. When Maximum equals Minimum, the loop is skipped.
            int ValuesAmount = (Maximum - Minimum) / step;
            for (var counter = 0; counter < ValuesAmount; counter++)
            {
                int angle = counter * FullBarAngle / ValuesAmount;

                progressAngles.Add(angle);
            }
            // Appending the full bar angle makes the last value land exactly on the end of the
            // arc; with the defaults, the list has 101 entries.
            progressAngles.Add(FullBarAngle);
            return progressAngles;
        }

        /// <summary>
        /// the angle pie which represents the current value
        /// </summary>
        private List<int> CreateValuePieAngles()
        {
            var valuePieAngles = new List<int>();
            int step = Math.Min(1, Step);
            if (step == 0)
                step = 1;

            // The 300 degrees are split into Maximum - Minimum + 1 slices, 101 with the defaults.
            // The boundaries are counter * 300 / 101: 2, 5, 8, ... Entry k is the upper boundary
            // of value Minimum + k.
            int ValuesAmount = (Maximum - Minimum + 1) / step;
            for (int counter = 1; counter < ValuesAmount; counter++)
            {
                int angle = counter * FullBarAngle / ValuesAmount;

                valuePieAngles.Add(angle);
            }
            valuePieAngles.Add(FullBarAngle);

            return valuePieAngles;
        }

        private void UserControl_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!isDraggingMarker)
                return;

            //gets the position of mouse
            var currentPos = e.GetPosition(this);
            // Assumes the path has been built by SizeChanged; every drag move scans all 301
            // points.
            double[] distances = new double[allowedWheelMarkerPositions.Count];

            int closestPointIndex = 0;
            int i;
            //cycles over the list of arc points, calculates the distance from the mouse point to every point and stores it to an array
            for (i = 0; i < allowedWheelMarkerPositions.Count; i++)
                distances[i] = GetDistance(currentPos, allowedWheelMarkerPositions[i]);

            //process the array searching for min
            for (i = 0; i < distances.Length; i++)
                if (distances[i] < distances[closestPointIndex])
                    closestPointIndex = i;

            //theclosest point with min distance between the current postion and the moving wheel
            var closest = allowedWheelMarkerPositions[closestPointIndex];

            MoveWheelMarkerPosition(closest, closestPointIndex);
        }

        private double GetDistance(Point a, Point b)
        {

            double xDiff = a.X - b.X;
            double yDiff = a.Y - b.Y;
            // Gives the plain Euclidean distance; only its ordering matters to the caller.
            return Math.Sqrt(Math.Pow(xDiff, 2) + Math.Pow(yDiff, 2));
        }

        /// <summary>
        /// sets the new coordinates of Marker
        /// </summary>
        private void SetMarkerPosition(Point closest)
        {
            // Shifts the marker by half its size, so its center, not its corner, sits on the arc
            // point.
            Marker.Margin = new Thickness(
                closest.X - Marker.Width / 2.0, closest.Y - Marker.Height / 2.0, 0, 0);
            // Repositioning the marker is one of the points where a changed Value gets reported.
            HandleSliderValueChanged();
        }
		
        private void SetWheelMarkerPosition(int AMarkerPos)
        {
            // Goes through the CurrentAngle setter, so the marker, Value and ValueChanged all
            // follow.
            CurrentAngle = AMarkerPos;
        }

        /// <summary>
        /// Moves the wheel marker to the corresponding angle done by value
        /// </summary>
        private bool MoveCurrentAngleValue(bool AAnimated)
        {
            var result = false;
            //Need to change the value
            var pieceIndex = Value - Minimum;
            if ((pieceIndex >= 0) && (pieceIndex < ProgressAngles.Count))
            {
                var newAngleValue = ProgressAngles[pieceIndex];
                if (CurrentAngle != newAngleValue)
                {
                    result = true;
                    if (AAnimated)
                    {
					    SliderTimer.Stop();
                       TimerFinalAngle = newAngleValue;
                       // Moves of under 10 degrees step by 1 degree per tick. Longer moves step by
                       // a tenth of the distance, rounded toward zero: from 40 to 145, the
                       // increment is 10, and the tick after 140 is clamped to 145.
                       if (Math.Abs(newAngleValue - CurrentAngle) < 10)
                          TimerAngleInc = (newAngleValue - CurrentAngle > 0) ? 1 : -1;
                       else
                          TimerAngleInc = (newAngleValue - CurrentAngle) / 10;
                        // Completion is then raised by the timer, not here.
                        SliderTimer.Start();
                    }
                    else
                    {
                        CurrentAngle = newAngleValue;
                        HandleValueChangeCompleted();
                    }
                }
            }
            // Returns true when a move was started or done, which tells HandleDraggingMarkerFinish
            // whether completion is already taken care of.
            return result;
        }

        private void OnSliderTimerTick(object sender, EventArgs e)
        {
            var newAngle = CurrentAngle + TimerAngleInc;
            var completed = false;
            if (TimerAngleInc > 0)
            {
                // Only passing the target stops the timer. If a tick lands exactly on it, the next
                // tick overshoots, is clamped back to the target, and only then raises completion;
                // for example, from 40 to 150 with an increment of 11.
                if (newAngle > TimerFinalAngle)
                {
                    newAngle = TimerFinalAngle;
					SliderTimer.Stop();
                    completed = true;
                }
            }
            else
            {
                if (newAngle < TimerFinalAngle)
                {
                    newAngle = TimerFinalAngle;
					SliderTimer.Stop();
                    completed = true;
                }
            }
            // Assigned on every tick, so the marker and Value follow the animation step by step.
            CurrentAngle = newAngle;
            if (completed)
                HandleValueChangeCompleted();
        }

        private void UpdateCurrentAngleValue(int AAngle)
        {
            //gets the closest coordinates and sets its margin
            if (allowedWheelMarkerPositions != null)
            {
                // The angle is used directly as the path index; the path has exactly one point per
                // bar degree.
                Point closest = allowedWheelMarkerPositions[AAngle];
                SetMarkerPosition(closest);
            }

            int relativeValue = 0;
            // Worked example with the defaults: for angle 150, the first boundary not below it is
            // 151 (51 * 300 / 101), found at index 50, so Value becomes 50. Angles 0 to 2 give
            // index 0.
            for (int pieceIndex = 0; pieceIndex < ValuePieAngles.Count; pieceIndex++)
            {
                if (AAngle <= ValuePieAngles[pieceIndex])
                {
                    relativeValue = pieceIndex;
                    break;
                }
            }
            // Outside a drag, the Value setter may reassign CurrentAngle to the snapped angle. For
            // angle 151, Value 50 snaps it to 150, and that nested pass finds the value unchanged
            // and stops.
            Value = relativeValue + this.Minimum;
            // Reports the value just set, so the final value of a drag is not missed.
            HandleSliderValueChanged();
        }

        /// <summary>
        /// Moves the wheel marker to the closest arc point while dragging. When the mouse jumps across
        /// the open gap of the wheel, the marker is pinned to the nearest end of the bar.
        /// </summary>
        /// <param name="closest">the closest arc point</param>
        /// <param name="closestPointIndex">index of the closest arc point</param>
        private void MoveWheelMarkerPosition(Point closest, int closestPointIndex)
        {
            var tmpPointIndex = closestPointIndex;
            //Key solution for the circular move problem
            int point45 = 90 - SymmetryOpenAngle;
            int point225 = 270 - SymmetryOpenAngle;
            int pointIn = point45 / 2;
            int pointOut = pointIn + point225;

            // The marker is near the start but the mouse is nearest the far end. Index 270 to 300,
            // just across the gap, pins the marker to 0 and keeps the drag; index 241 to 269 also
            // ends the drag.
            if ((CurrentAngle < point45) && (tmpPointIndex > point225))
            {
                if (tmpPointIndex < pointOut)
                    ActivateDraggingMarker(false);
                tmpPointIndex = 0;

            }
            else
                if ((CurrentAngle > (point225)) && (tmpPointIndex < point45))
                {
                    // Index 31 to 59 ends the drag, while 0 to 30 only pins the marker to the end.
                    if (tmpPointIndex > pointIn)
                        ActivateDraggingMarker(false);
                    tmpPointIndex = FullBarAngle;
                }
            SetWheelMarkerPosition(tmpPointIndex);
            // A drag ended by a gap jump is reported as complete here, because
            // HandleDraggingMarkerFinish will later see no drag in progress.
            if (!isDraggingMarker)
                HandleValueChangeCompleted();
        }

        private void HandleDraggingMarkerFinish()
        {
            // Captured before dragging is switched off, so completion is raised only for a drag
            // that was really in progress.
            var EventCompleted = isDraggingMarker;
            ActivateDraggingMarker(false);
            // Snaps the free drag angle to the exact angle of the current value with animation. If
            // no move is needed, completion is raised here instead of by the timer.
            if (!MoveCurrentAngleValue(true))
            {
                if (EventCompleted)
                    HandleValueChangeCompleted();
            }
        }

        private void Marker_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A press on the marker only starts dragging; the marker moves on the following
            // MouseMove.
            ActivateDraggingMarker(true);
        }

        private void ActivateDraggingMarker(bool AEnable)
        {
            isDraggingMarker = AEnable;
            // Fills the marker with the active brush while dragging and with white otherwise, as a
            // visual drag indicator.
            EllipseMarker.Fill = (AEnable ?
                MeltazoUtil.GetResourceSolidColorBrush("CircularSliderBrush") : Brushes.White);
        }

        private void UserControl_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Leaving the control ends a drag just like releasing the button does.
            HandleDraggingMarkerFinish();
        }

        private void UserControl_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            HandleDraggingMarkerFinish();
            // Undoes the capture taken in userControl_MouseDown.
            this.ReleaseMouseCapture();
        }

        private void MainProgreeBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ActivateDraggingMarker(true);
            var position = e.GetPosition(this);
            var center = new Point(this.ActualWidth / 2.0, this.ActualHeight / 2.0);
            double angle = 0;
            // Each quadrant converts the angle from the horizontal axis to bar degrees, where 60
            // is the left edge and 240 the right edge. A click 30 degrees above the left
            // horizontal gives 30 + 60 = 90.
            if (position.X < center.X)
            {
                if (position.Y < center.Y)
                {
                    double adiasent = center.X - position.X;
                    double oposite = center.Y - position.Y;
                    angle = Math.Atan2(oposite, adiasent) * 180 / Math.PI + (90 - SymmetryOpenAngle);
                }
                else
                {
                    double adiasent = center.X - position.X;
                    double oposite = position.Y - center.Y;
                    angle = (90 - SymmetryOpenAngle) - Math.Atan2(oposite, adiasent) * 180 / Math.PI;
                }
            }
            else
            {
                if (position.Y < center.Y)
                {
                    double adiasent = position.X - center.X;
                    double oposite = center.Y - position.Y;
                    angle = (270 - SymmetryOpenAngle) - Math.Atan2(oposite, adiasent) * 180 / Math.PI;
                }
                else
                {
                    double adiasent = position.X - center.X;
                    double oposite = position.Y - center.Y;
                    angle = Math.Atan2(oposite, adiasent) * 180 / Math.PI + (270 - SymmetryOpenAngle);
                }
            }
            // The rounded angle goes through the CurrentAngle setter. Dragging was switched on
            // first, so the marker lands on the click point without snapping.
            CurrentAngle = Convert.ToInt32(angle);
            // ValueChanged is raised here without the old-versus-new check of
            // HandleSliderValueChanged, which has already updated OldValue.
            var e2 = new RoutedPropertyChangedEventArgs<int>(OldValue, Value);
            if (ValueChanged != null)
                ValueChanged.Invoke(this, e2);
        }

        private void userControl_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // Any non-positive delta counts as a step down. Steps past Minimum or Maximum are
            // dropped by the Value setter.
            if (e.Delta > 0) Value += 1;
            else Value -= 1;
            e.Handled = true;
        }

        private void userControl_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Left or Down decreases the value, and Right or Up increases it.
            if (e.Key == System.Windows.Input.Key.Left || e.Key == System.Windows.Input.Key.Down)
            {
                Value -= 1;
                e.Handled = true;
            }
            else if (e.Key == System.Windows.Input.Key.Right || e.Key == System.Windows.Input.Key.Up)
            {
                Value += 1;
                e.Handled = true;
            }
            else if (e.Key != System.Windows.Input.Key.Tab)
            {
                e.Handled = true;
            }
        }

        private void userControl_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Focusing makes the keyboard handler work after a click. Capturing keeps mouse events
            // flowing while dragging outside the control.
            this.Focus();
            this.CaptureMouse();
        }

        #region "dependency properties definitions"

        /// <summary>
        /// Registered as dependency properties with defaults of 100, 0 and 1. The CLR wrappers
        /// above add the recalculation and snapping behavior.
        /// </summary>
        private static readonly DependencyProperty MaximumProperty =
           DependencyProperty.Register("Maximum",
           typeof(int), typeof(CircularSliderControl), new UIPropertyMetadata(100));

        private static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum",
            typeof(int), typeof(CircularSliderControl), new UIPropertyMetadata(0));

        /// <summary>
        /// Registered without metadata, so Value starts at 0.
        /// </summary>
        private static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value",
            typeof(int), typeof(CircularSliderControl));

        private static readonly DependencyProperty StepProperty =
            DependencyProperty.Register("Step",
            typeof(int), typeof(CircularSliderControl), new UIPropertyMetadata(1));

        private static readonly DependencyProperty CurrentAngleProperty =
            DependencyProperty.Register("CurrentAngle",
            typeof(int), typeof(CircularSliderControl), new UIPropertyMetadata(0));

        #endregion
    }
}

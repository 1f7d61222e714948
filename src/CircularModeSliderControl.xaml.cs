/*
 * Implements a circular slider drawn as a 300-degree arc with a 60-degree opening centred at the
 * bottom, whose integer Value runs from Minimum to Maximum in Step increments. The marker position
 * is an arc angle, CurrentAngle, which runs clockwise from 0 at the opening's left edge to 300 at
 * its right edge. It also serves as an index into a list of 301 screen points that is rebuilt on
 * each resize. Setting CurrentAngle places the marker and derives Value from the equal pie slices
 * in ValuePieAngles. Setting Value outside a drag or animation moves the marker to that value's
 * angle in ProgressAngles. Drags, clicks on the bar, the wheel and arrow keys all end in one of
 * these two setters, and a 10 ms timer animates the snap after a drag, raising ValueChanged as the
 * value moves and ValueChangeCompleted once it settles.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows.Threading;

namespace Meltazo
{
    /// <summary>
    /// Interaction logic for CircularModeSliderControl.xaml
    /// </summary>
    public partial class CircularModeSliderControl : UserControl
    {
        /// <summary>
        /// InitializeComponent must run first because the ModeOrLevel setter touches the named text
        /// blocks. Default property values never pass through the setters, so the angle lists are
        /// built explicitly at the end; until then MoveCurrentAngleValue and
        /// UpdateCurrentAngleValue would find them null.
        /// </summary>
        public CircularModeSliderControl()
        {
            InitializeComponent();
            // changed step size for smoother movement of wheel control
            SliderTimer = new DispatcherTimer();
            // With the per-tick step chosen in MoveCurrentAngleValue, a long snap takes about ten
            // or eleven ticks, roughly a tenth of a second.
            SliderTimer.Interval = new TimeSpan(0, 0, 0, 0, 10);
            SliderTimer.Tick += new EventHandler(OnSliderTimerTick);
            ModeOrLevel = 0;
            CalculateProgressAndValueAngles();
        }

        /// <summary>
        /// No property-changed callbacks are registered, so the CLR wrappers below hold every side
        /// effect; a direct SetValue on these updates no angles, labels or marker. Value has no
        /// metadata and starts at the int default 0.
        /// </summary>
        private static readonly DependencyProperty ModeOrLevelProperty = DependencyProperty.Register("ModeOrLevel", typeof(int), typeof(CircularModeSliderControl), new UIPropertyMetadata(0));
        private static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(int), typeof(CircularModeSliderControl), new UIPropertyMetadata(100));
        private static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(int), typeof(CircularModeSliderControl), new UIPropertyMetadata(0));
        private static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(int), typeof(CircularModeSliderControl));
        private static readonly DependencyProperty StepProperty = DependencyProperty.Register("Step", typeof(int), typeof(CircularModeSliderControl), new UIPropertyMetadata(1));
        private static readonly DependencyProperty CurrentAngleProperty = DependencyProperty.Register("CurrentAngle", typeof(int), typeof(CircularModeSliderControl), new UIPropertyMetadata(0));
        /// <summary>
        /// Half the width of the bottom opening in degrees; the arc spans 360 minus twice this.
        /// </summary>
        private static int SymmetryOpenAngle = 30;

        /// <summary>
        /// Arc length in degrees (300): the largest valid CurrentAngle and the final entry of both
        /// angle lists.
        /// </summary>
        private int FullBarAngle = 360 - 2 * SymmetryOpenAngle;

        private DispatcherTimer SliderTimer;
        /// <summary>
        /// Marker centres along the arc, one per degree, where the index equals CurrentAngle; null
        /// until the first SizeChanged.
        /// </summary>
        private List<Point> allowedWheelMarkerPositions;
        /// <summary>
        /// Set from a press on the marker or bar until the drag ends; MouseMove tracks the pointer
        /// only while it is set.
        /// </summary>
        private bool isDraggingMarker;
        /// <summary>
        /// Last Value reported through ValueChanged; HandleSliderValueChanged compares against it
        /// so repeated calls raise the event once per change.
        /// </summary>
        private int OldValue;
        /// <summary>
        /// Angle for each value index k = (Value - Minimum) / Step, used to place the marker for a
        /// given Value.
        /// </summary>
        private List<int> ProgressAngles;
        /// <summary>
        /// Upper edge of each value's pie slice; an angle maps to the first slice whose edge is not
        /// below it.
        /// </summary>
        private List<int> ValuePieAngles;
        /// <summary>
        /// Signed per-tick angle step and target of the snap animation, written by
        /// MoveCurrentAngleValue and read by OnSliderTimerTick.
        /// </summary>
        private int TimerAngleInc;
        private int TimerFinalAngle;
        private bool bMustPrint;
        /// <summary>
        /// Set only around the CurrentAngle assignment inside OnSliderTimerTick.
        /// </summary>
        private bool isAnimatingMarker;

        /// <summary>
        /// Switches the bar between two styles taken from resources; FindResource throws when a key
        /// is missing, so the null check only catches a resource that is not a Style.
        /// </summary>
        public bool ThickStroke
        {
            get
            {
                return _ThickStroke;
            }
            set
            {
                _ThickStroke = value;
                if (_ThickStroke)
                {
                    Style style = FindResource("ThickProgressBarStyle") as Style;
                    if (style != null)
                    {
                        MainProgreeBar.Style = style;
                    }
                }
                else
                {
                    Style style = FindResource("ProgressBarStyle") as Style;
                    if (style != null)
                    {
                        MainProgreeBar.Style = style;
                    }
                }
            }
        }
        private bool _ThickStroke;

        /// <summary>
        /// Setting true shows the value text at once; setting false hides nothing now and only
        /// takes effect the next time ModeOrLevel is set or a drag ends in mode 0.
        /// </summary>
        public bool bAlwaysShowValueText
        {
            get
            {
                return _bAlwaysShowValueText;
            }
            set
            {
                _bAlwaysShowValueText = value;
                if (_bAlwaysShowValueText)
                {
                    tblkValue.Visibility = Visibility.Visible;
                }
            }
        }
        private bool _bAlwaysShowValueText;

        /// <summary>
        /// Mode 0 shows the min, mid and max labels. Mode 1 depends on the count Maximum - Minimum
        /// + 1, taken in units regardless of Step: with 4 values, such as Minimum 0 and Maximum 3,
        /// the mid label gives way to the two side labels; with 3 values the mode-0 layout is used.
        /// Any other count in mode 1, or any other mode, leaves visibilities unchanged. Since the
        /// count is read only when this is set, set Minimum and Maximum first.
        /// </summary>
        public int ModeOrLevel
        {
            set
            {
                this.SetValue(ModeOrLevelProperty, value);
                if (value == 0)
                {
                    this.tblkMinValue.Visibility = Visibility.Visible;
                    this.tblkMidValue.Visibility = Visibility.Visible;
                    this.tblkMaxValue.Visibility = Visibility.Visible;
                    this.tblkValue.Visibility = bAlwaysShowValueText ? Visibility.Visible : Visibility.Hidden;
                    this.tblkLeftSideValue.Visibility = Visibility.Hidden;
                    this.tblkRightSideValue.Visibility = Visibility.Hidden;
                }
                else if (value == 1)
                {
                    if (Maximum - Minimum + 1 == 4)
                    {
                        this.tblkMinValue.Visibility = Visibility.Visible;
                        this.tblkMidValue.Visibility = Visibility.Hidden;
                        this.tblkMaxValue.Visibility = Visibility.Visible;
                        this.tblkValue.Visibility = bAlwaysShowValueText ? Visibility.Visible : Visibility.Hidden;
                        this.tblkLeftSideValue.Visibility = Visibility.Visible;
                        this.tblkRightSideValue.Visibility = Visibility.Visible;
                    }
                    else if (Maximum - Minimum + 1 == 3)
                    {
                        this.tblkMinValue.Visibility = Visibility.Visible;
                        this.tblkMidValue.Visibility = Visibility.Visible;
                        this.tblkMaxValue.Visibility = Visibility.Visible;
                        this.tblkValue.Visibility = bAlwaysShowValueText ? Visibility.Visible : Visibility.Hidden;
                        this.tblkLeftSideValue.Visibility = Visibility.Hidden;
                        this.tblkRightSideValue.Visibility = Visibility.Hidden;
                    }
                }
            }
            get
            {
                return ((int)this.GetValue(ModeOrLevelProperty));
            }
        }

        /// <summary>
        /// Applies one brush to all six text blocks; the bar keeps its colour from SliderBrush or
        /// IsActiveState.
        /// </summary>
        public void SetForground(Brush ABrush)
        {
            tblkMinValue.Foreground = ABrush;
            tblkMidValue.Foreground = ABrush;
            tblkMaxValue.Foreground = ABrush;
            tblkValue.Foreground = ABrush;
            tblkLeftSideValue.Foreground = ABrush;
            tblkRightSideValue.Foreground = ABrush;
        }

        /// <summary>
        /// Changing either bound rebuilds both angle lists, but neither setter moves the marker or
        /// clamps Value; a Value already outside the new range stays until something assigns it
        /// again.
        /// </summary>
        public int Maximum
        {
            set
            {
                SetValue(MaximumProperty, value);
                CalculateProgressAndValueAngles();
            }
            get
            {
                return ((int)GetValue(MaximumProperty));
            }
        }

        public int Minimum
        {
            set
            {
                SetValue(MinimumProperty, value);
                CalculateProgressAndValueAngles();
            }
            get
            {
                return ((int)GetValue(MinimumProperty));
            }
        }
        public void SetValueTextFontSize(Double nSize)
        { 
            tblkValue.FontSize = nSize;
        }

        /// <summary>
        /// Values outside Minimum..Maximum are dropped without an exception, which is what stops
        /// the wheel and arrow keys at the ends. A value between steps is stored as given, while
        /// the marker goes to the angle of the step index (Value - Minimum) / Step, truncated. The
        /// snap runs even when the value is unchanged.
        /// </summary>
        public int Value
        {
            set
            {
                if (value >= Minimum && value <= Maximum)
                {
                    if (value != ((int)GetValue(ValueProperty)))
                    {
                        SetValue(ValueProperty, value);
                    }
                    // During a drag or the snap animation the marker leads, and Value only follows
                    // the marker. Moving the angle here would fight the drag or the animation.
                    if (!isDraggingMarker && !isAnimatingMarker)
                    {
                        MoveCurrentAngleValue(false);
                    }
                }
            }
            get
            {
                return ((int)GetValue(ValueProperty));
            }
        }
        /// <summary>
        /// A Step of 0 is treated as 1 when the lists are built.
        /// </summary>
        public int Step
        {
            set
            {
                SetValue(StepProperty, value);
                if (bMustPrint)
                {
                    Util.PrintDebug("Step******");
                }
                // Both angle lists depend on Step, Minimum and Maximum, so a change to any of
                // them rebuilds them.
                CalculateProgressAndValueAngles();
            }
            get
            {
                return ((int)GetValue(StepProperty));
            }
        }

        /// <summary>
        /// Must stay within 0..FullBarAngle because it indexes allowedWheelMarkerPositions. Each
        /// assignment places the marker and recomputes Value from the angle, so this is the driving
        /// property during drags and animation.
        /// </summary>
        public int CurrentAngle
        {
            set
            {
                SetValue(CurrentAngleProperty, value);
                UpdateCurrentAngleValue(value);
            }
            get
            {
                return ((int)GetValue(CurrentAngleProperty));
            }
        }

        /// <summary>
        /// Set by the host; the control never formats Value into this text itself.
        /// </summary>
        public string ValueText
        {
            set
            {
                tblkValue.Text = value;
            }
            get
            {
                return tblkValue.Text;
            }
        }

        public string MinValueText
        {
            set
            {
                tblkMinValue.Text = value;
            }
            get
            {
                return tblkMinValue.Text;
            }
        }

        public string MidValueText
        {
            set
            {
                tblkMidValue.Text = value;
            }
            get
            {
                return tblkMidValue.Text;
            }
        }
        public string MaxValueText
        {
            set
            {
                tblkMaxValue.Text = value;
            }
            get
            {
                return tblkMaxValue.Text;
            }
        }
        public string LeftSideValueText
        {
            set
            {
                tblkLeftSideValue.Text = value;
            }
            get
            {
                return tblkLeftSideValue.Text;
            }
        }
        public string RightSideValueText
        {
            set
            {
                tblkRightSideValue.Text = value;
            }
            get
            {
                return tblkRightSideValue.Text;
            }
        }

        /// <summary>
        /// Same Foreground that IsActiveState writes, so whichever is set last wins.
        /// </summary>
        public Brush SliderBrush
        {
            get
            {
                return MainProgreeBar.Foreground;
            }
            set
            {
                MainProgreeBar.Foreground = value;
            }
        }

        /// <summary>
        /// Returns true is the user control is active (is enabled)
        /// </summary>
        public bool IsActiveState
        {
            // Active means enabled and the bar foreground equals the CircularSliderBrush resource;
            // any other brush reads as inactive.
            get
            {
                return this.IsEnabled &&
                    this.MainProgreeBar.Foreground == MeltazoUtil.GetResourceSolidColorBrush("CircularSliderBrush");
            }
            set
            {
                // A disabled control always gets the disabled brush, whatever value is assigned.
                if(this.IsEnabled)
                {
                    if(value)
                    {
                        // Activate
                        this.MainProgreeBar.Foreground = MeltazoUtil.GetResourceSolidColorBrush("CircularSliderBrush");
                    }
                    else
                    {
                        // Disable
                        this.MainProgreeBar.Foreground = MeltazoUtil.GetResourceSolidColorBrush("CircularSliderDisableBrush");
                    }
                }
                else
                {
                    // Not Active is disabled
                    this.MainProgreeBar.Foreground = MeltazoUtil.GetResourceSolidColorBrush("CircularSliderDisableBrush");
                }
            }
        }

        /// <summary>
        /// ValueChanged carries old and new Value as the value moves; ValueChangeCompleted fires
        /// when a drag, snap or direct assignment settles.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<int> ValueChanged;
        public event EventHandler ValueChangeCompleted;

        #region Slider Timer Members
        /// <summary>
        /// Builds the args before updating OldValue so they carry the previous value, mirrors Value
        /// into the bar, and raises ValueChanged only on a real change. SetMarkerPosition and
        /// UpdateCurrentAngleValue both call this for one move, and the OldValue check keeps that
        /// from raising the event twice.
        /// </summary>
        private void HandleSliderValueChanged()
        {
            var e = new RoutedPropertyChangedEventArgs<int>(OldValue,Value);
            if (OldValue != e.NewValue)
            {
                OldValue = e.NewValue;
                if (bMustPrint)
                {
                    Util.PrintDebug("HandleSliderValueChanged, MainProgreeBar.Value = " + MainProgreeBar.Value.ToString() + ", args.NewValue = " + e.NewValue.ToString() + ", OldValue = " + OldValue.ToString());
                }

                MainProgreeBar.Value = (double)(e.NewValue);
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
                var e = new EventArgs();
                ValueChangeCompleted(this, e);
            }
        }

        #endregion

        #region Event Handlers
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var size = e.NewSize;
            var center = new Point(size.Width / 2.0, e.NewSize.Height / 2.0);
            var horizontalToVerticalCenterDistance = center.X < center.Y ? center.X : center.Y; //The distance between center of the wheel to its top bottom ... It should be the minimum of those two
            // Fits the arc to the smaller half-dimension at 90 percent: for 200 x 160 the centre
            // is (100, 80) and the radius 0.9 * 80 = 72.
            var radius = horizontalToVerticalCenterDistance * 0.9;
            this.allowedWheelMarkerPositions = CreateCirclePath(center, radius);
            // CurrentAngle indexes allowedWheelMarkerPositions, which stays null until this first
            // runs, so the marker is placed here for any angle set before the first layout.
            this.SetWheelMarkerPosition(this.CurrentAngle);
        }

        /// <summary>
        /// Lists one point per degree in arc order. The first loop walks the mathematical angle
        /// from 240 down to 0 (241 points, lower left over the top to the right), the second from
        /// 360 down to 301 (60 points, right down to lower right). That puts index 0 at the
        /// opening's left edge, 150 at the top and 300 at the right edge. The y term is subtracted
        /// because screen y grows downward.
        /// </summary>
        private List<Point> CreateCirclePath(Point center, double radius)
        {
            var retVal = new List<Point>();
            for (var angle = 270.0 - SymmetryOpenAngle; angle >= 0.0; angle--)
            {
                // Degrees to radians, pi / 180.
                var radianAngle = angle * 0.017453292519943295;
                var x = center.X + Math.Cos(radianAngle) * radius;
                var y = center.Y - Math.Sin(radianAngle) * radius;
                retVal.Add(new Point(x, y));
            }
            for (var angle = 360.0; angle > 270 + SymmetryOpenAngle; angle--)
            {
                var radianAngle = angle * 0.017453292519943295;
                var x = center.X + Math.Cos(radianAngle) * radius;
                var y = center.Y - Math.Sin(radianAngle) * radius;
                retVal.Add(new Point(x, y));
            }

            return retVal;
        }

        /// <summary>
        /// Rebuilds both lists together so they always match the current Minimum, Maximum and Step.
        /// </summary>
        private void CalculateProgressAndValueAngles()
        {
            if (this.ProgressAngles != null)
            {
                ProgressAngles = null;
            }
            this.ProgressAngles = CreateProgressAngles();
            if (this.ValuePieAngles != null)
            {
                ValuePieAngles = null;
            }
            this.ValuePieAngles = CreateValuePieAngles();
        }

        /// <summary>
        /// With n = round((Maximum - Minimum) / Step), produces n + 1 angles i * 300 / n, the last
        /// pinned to exactly 300. For 0..3 with Step 1 the list is 0, 100, 200, 300; for 0..100 it
        /// is 0, 3, 6, ..., 297, 300. If Maximum equals Minimum, n is 0, the loop never runs and
        /// the list is just 300.
        /// </summary>
        private List<int> CreateProgressAngles()
        {
            var retVal = new List<int>();
            int nStepLocal = this.Step;
            if (nStepLocal == 0)
                nStepLocal = 1;
            for (var i = 0; i < (int)((double)(Maximum - Minimum) / (double)nStepLocal + 0.5); i++)
            {
                int nVal = i * FullBarAngle / (int)((double)(Maximum - Minimum) / (double)nStepLocal + 0.5);
                retVal.Add(nVal);
                if (bMustPrint)
                {
                    Util.PrintDebug("CreateProgressAngles (" + i.ToString() + ") = " + nVal.ToString());
                }
            }
            retVal.Add(FullBarAngle);
            if (bMustPrint)
            {
                Util.PrintDebug("CreateProgressAngles (last) = " + FullBarAngle.ToString());
            }
            return retVal;
        }

        /// <summary>
        /// Splits the arc into m = n + 1 equal slices, one per value, storing each upper edge i *
        /// 300 / m for i = 1..m-1 plus a final 300. For 0..3 with Step 1, m is (int)4.5 = 4 and the
        /// edges are 75, 150, 225, 300. Angles up to 75 then give the first value and 76 to 150 the
        /// second. Each progress angle (0, 100, 200, 300) falls inside its own value's slice.
        /// </summary>
        private List<int> CreateValuePieAngles()
        {
            var retVal = new List<int>();
            int nStepLocal = this.Step;
            if (nStepLocal == 0)
                nStepLocal = 1;
            for (var i = 1; i < (int)((double)(Maximum - Minimum) / (double)nStepLocal + 1.0 + 0.5); i++)
            {
                int nVal = i * FullBarAngle / (int)((double)(Maximum - Minimum) / (double)nStepLocal + 1.0 + 0.5);
                retVal.Add(nVal);
                if (bMustPrint)
                {
                    Util.PrintDebug("CreateValuePieAngles (" + (i - 1).ToString() + ") = " + nVal.ToString());
                }
            }
            retVal.Add(FullBarAngle);
            if (bMustPrint)
            {
                Util.PrintDebug("CreateValuePieAngles (last) = " + FullBarAngle.ToString());
            }
            return retVal;
        }

        /// <summary>
        /// While dragging, a linear scan over all arc points finds the one nearest the pointer. Its
        /// index becomes the new angle, so the marker stays on the arc however far the pointer
        /// strays from it.
        /// </summary>
        private void UserControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.isDraggingMarker == false)
            {
                return;
            }

            var currentPoint = e.GetPosition((IInputElement)this);
            var distances = new double[allowedWheelMarkerPositions.Count];
            var closestPointIndex = 0;
            for (var i = 0; i < allowedWheelMarkerPositions.Count; i++)
            {
                distances[i] = this.GetDistance(currentPoint, allowedWheelMarkerPositions[i]);
            }
            for (var i = 0; i < distances.Length; i++)
            {
                if (distances[i] < distances[closestPointIndex])
                {
                    closestPointIndex = i;
                }
            }
            var closest = allowedWheelMarkerPositions[closestPointIndex];
            this.MoveWheelMarkerPosition(closest, closestPointIndex);
        }

        private double GetDistance(Point a, Point b)
        {
            var xDiff = a.X - b.X;
            var yDiff = a.Y - b.Y;
            return Math.Sqrt(Math.Pow(xDiff, 2.0) + Math.Pow(yDiff, 2.0));
        }

        /// <summary>
        /// Centres the marker on the point through its top-left margin, raised by the height of
        /// gridMidValue, then reports any pending value change.
        /// </summary>
        private void SetMarkerPosition(Point closest)
        {
            var left = closest.X - Marker.Width / 2.0;
            var top = closest.Y - Marker.Height / 2.0;
            top -= this.gridMidValue.ActualHeight;
            Marker.Margin = new Thickness(left, top, 0, 0);
            HandleSliderValueChanged();
        }

        private void SetWheelMarkerPosition(int AMarkerPos)
        {
            this.CurrentAngle = AMarkerPos;
        }

        /// <summary>
        /// Moves the marker to the angle for the current Value, either at once or through the
        /// timer, and returns whether the angle had to change. For 0..3 with Step 1 and Value 2,
        /// the index is 2 and the angle 200.
        /// </summary>
        private Boolean MoveCurrentAngleValue(bool AAnimated)
        {
            Boolean bValueChanged = false;
            var nIndex = (Value - Minimum) / Step;
            // When the next value's progress angle still lies inside this value's slice, the next
            // angle is used; the bounds checks keep nIndex + 1 inside ProgressAngles and nIndex
            // inside ValuePieAngles.
            if (nIndex > 0 && nIndex < ProgressAngles.Count - 1 && nIndex < ValuePieAngles.Count && ProgressAngles[nIndex + 1] <= ValuePieAngles[nIndex])
            {
                if (bMustPrint)
                {
                    Util.PrintDebug(" nIndex++ !!");
                }
                nIndex++;
            }
            // Prevent overflow
            if (nIndex >= 0 && nIndex < ProgressAngles.Count)
            {
                var nAngle = ProgressAngles[nIndex];
                if (bMustPrint)
                {
                    Util.PrintDebug("MoveCurrentAngleValue, Value = " + Value.ToString() + ", CurrentAngle = " + CurrentAngle.ToString() + ", nAngle = " + nAngle.ToString() + ", AAnimated = " + AAnimated.ToString());
                }
                if (CurrentAngle != nAngle)
                {
                    bValueChanged = true;
                    if (AAnimated)
                    {
                        // start a timer to move slider animated.
                        SliderTimer.Stop();
                        TimerFinalAngle = nAngle;
                        if (bMustPrint)
                        {
                            Util.PrintDebug("MoveCurrentAngleValue, TimerFinalAngle = " + TimerFinalAngle.ToString());
                        }
                        // Short moves go one degree per tick; longer ones move a tenth of the
                        // distance per tick, truncated. From 0 to 95 the step is 9, so ten ticks
                        // reach 90 and the eleventh is clamped to 95.
                        if (Math.Abs(nAngle - CurrentAngle) < 10)
                        {
                            TimerAngleInc = (nAngle - CurrentAngle) > 0 ? 1 : -1;
                        }
                        else
                        {
                            TimerAngleInc = (nAngle - CurrentAngle) / 10;
                        }
                        SliderTimer.Start();
                    }
                    else
                    {
                        // Stops any running snap so it cannot drag the marker back toward an older
                        // target after this jump.
                        SliderTimer.Stop();
                        CurrentAngle = nAngle;
                        HandleValueChangeCompleted();
                    }
                }
            }
            return bValueChanged;

        }

        /// <summary>
        /// Advances one increment and clamps at TimerFinalAngle, stopping on the first tick that
        /// would pass it; a tick that lands exactly on the target is followed by one more.
        /// ValueChangeCompleted is raised only on that last tick.
        /// </summary>
        private void OnSliderTimerTick(object sender, EventArgs e)
        {
            int nAngle = CurrentAngle + TimerAngleInc;
            Boolean bFinished = false;
            if (TimerAngleInc > 0)
            {
                if (nAngle > TimerFinalAngle)
                {
                    nAngle = TimerFinalAngle;
                    SliderTimer.Stop();
                    bFinished = true;
                }
            }
            else
            {
                if (nAngle < TimerFinalAngle)
                {
                    nAngle = TimerFinalAngle;
                    SliderTimer.Stop();
                    bFinished = true;
                }
            }
            isAnimatingMarker = true;
            CurrentAngle = nAngle;
            isAnimatingMarker = false;
            if (bFinished)
            {
                HandleValueChangeCompleted();
            }
        }

        /// <summary>
        /// Places the marker if the arc exists, then takes the first slice whose upper edge is at
        /// or above the angle as the value index. With edges 75, 150, 225, 300 and Step 1 from 0,
        /// angle 160 gives index 2 and Value 2.
        /// </summary>
        private void UpdateCurrentAngleValue(int AAngle)
        {
            if (allowedWheelMarkerPositions != null)
            {
                Point pos = allowedWheelMarkerPositions[AAngle];
                SetMarkerPosition(pos);
            }
            var nIndex = 0;
            for (var i = 0; i < ValuePieAngles.Count; i++)
            {
                if (AAngle <= ValuePieAngles[i])
                {
                    nIndex = i;
                    break;
                }
            }
            // Goes through the Value setter, which outside a drag or snap re-snaps the marker to
            // the step angle; that re-entry stops once the angle already matches.
            this.Value = (nIndex) * Step + Minimum;
            HandleSliderValueChanged();
            if (bMustPrint)
            {
                Util.PrintDebug("UpdateCurrentAngleValue, AAngle = " + AAngle.ToString() + ", nIndex = " + nIndex.ToString() + ", ValuePieAngles[i]=" + ValuePieAngles[nIndex].ToString() + ", Value = " + Value.ToString());
            }
        }

        /// <summary>
        /// Keeps a drag from jumping across the bottom opening. With the 30-degree half opening the
        /// limits are 60 and 240, with midpoints 30 and 270. Coming from below 60, a nearest point
        /// above 240 is pinned to 0, and the drag ends if it lies below 270. Coming from above 240,
        /// a point below 60 is pinned to 300, ending the drag if it lies above 30.
        /// </summary>
        private void MoveWheelMarkerPosition(Point closest, int closestPointIndex)
        {
            var nTempAngle = closestPointIndex;
            int nBotAngle = 90 - SymmetryOpenAngle;
            int nTopAngle = 270 - SymmetryOpenAngle;
            //re-calculate to handle opening symmetric
            var nMidAngleMid = nBotAngle / 2;
            var nMidAngleMidBottom = nMidAngleMid + nTopAngle;
            if ((CurrentAngle < nBotAngle) && (nTempAngle > nTopAngle))
            {
                if (nTempAngle < nMidAngleMidBottom)
                {
                    ActivateDraggingMarker(false);
                }
                nTempAngle = 0;
            }
            else if ((CurrentAngle > (nTopAngle)) && (nTempAngle < nBotAngle))
            {
                if (nTempAngle > nMidAngleMid)
                {
                    ActivateDraggingMarker(false);
                }
                nTempAngle = FullBarAngle;
            }
            this.SetWheelMarkerPosition(nTempAngle);
            // When the drag was ended above, the CurrentAngle assignment passed through the
            // unguarded Value setter and snapped, so completion is reported here.
            if (isDraggingMarker == false)
            {
                HandleValueChangeCompleted();
            }
        }

        /// <summary>
        /// Ends any drag, then animates the marker to the step angle for the current Value. If no
        /// animation is needed, completion is raised here, but only after a real drag; otherwise
        /// OnSliderTimerTick raises it when the snap lands. This also runs on mouse leave and
        /// button up with no drag in progress.
        /// </summary>
        private void HandleDraggingMarkerFinish()
        {
            var bActivateDraggingMarker = this.isDraggingMarker;
            this.ActivateDraggingMarker(false);
            if (!MoveCurrentAngleValue(true))
            {
                if (bActivateDraggingMarker)
                {
                    HandleValueChangeCompleted();
                }
            }
        }

        private void Marker_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ActivateDraggingMarker(true);
        }

        /// <summary>
        /// Fills the marker with the active brush while dragging and white otherwise; in mode 0 the
        /// value text stays visible for the length of the drag.
        /// </summary>
        private void ActivateDraggingMarker(Boolean AEnable)
        {
            isDraggingMarker = AEnable;
            EllipseMarker.Fill = AEnable ? MeltazoUtil.GetResourceSolidColorBrush("CircularSliderBrush") : Brushes.White;
            Util.PrintDebug("ActivateDraggingMarker, AEnable = " + AEnable.ToString());
            if (ModeOrLevel == 0)
            {
                if (AEnable)
                {
                    tblkValue.Visibility = Visibility.Visible;
                }
                else
                {
                    tblkValue.Visibility = bAlwaysShowValueText ? Visibility.Visible : Visibility.Hidden;
                }
            }
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            HandleDraggingMarkerFinish();
        }

        /// <summary>
        /// Releases the capture taken in userControl_MouseDown once the drag is finished.
        /// </summary>
        private void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            HandleDraggingMarkerFinish();
            this.ReleaseMouseCapture();
        }

        /// <summary>
        /// Starts a drag first so that assigning CurrentAngle below does not trigger the Value
        /// setter's snap, then converts the click into an arc angle around the control's centre.
        /// Each quadrant measures atan2 from the nearer horizontal axis and offsets it so straight
        /// left gives 60, straight up 150 and straight right 240, matching CreateCirclePath's
        /// indices.
        /// </summary>
        private void MainProgreeBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ActivateDraggingMarker(true);
            var pos = e.GetPosition((IInputElement)this);
            var center = new Point(this.ActualWidth / 2.0, this.ActualHeight / 2.0);
            double angle = 0.0;
            double xDiff;
            double yDiff;
            if (pos.X < center.X)
            {
                if (pos.Y < center.Y)
                {
                    xDiff = center.X - pos.X;
                    yDiff = center.Y - pos.Y;
                    angle = Math.Atan2(yDiff, xDiff) * (180 / Math.PI) + (90 - SymmetryOpenAngle);
                }
                else
                {
                    xDiff = center.X - pos.X;
                    yDiff = pos.Y - center.Y;
                    angle = (90 - SymmetryOpenAngle) - Math.Atan2(yDiff, xDiff) * (180 / Math.PI);
                }
            }
            else
            {
                if (pos.Y < center.Y)
                {
                    xDiff = pos.X - center.X;
                    yDiff = center.Y - pos.Y;
                    angle = (270 - SymmetryOpenAngle) - Math.Atan2(yDiff, xDiff) * (180 / Math.PI);
                }
                else
                {
                    xDiff = pos.X - center.X;
                    yDiff = pos.Y - center.Y;
                    // A point 45 degrees below the right axis gives 240 + 45 = 285, close to the
                    // opening's right edge at 300.
                    angle = Math.Atan2(yDiff, xDiff) * (180 / Math.PI) + (270 - SymmetryOpenAngle);
                }
            }
            // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
            // neighbour.
            CurrentAngle = Convert.ToInt32(angle);
            var e2 = new RoutedPropertyChangedEventArgs<int>(OldValue, Value);
            if (bMustPrint)
            {
                Util.PrintDebug("MainProgreeBar_MouseLeftButtonDown, OldValue = " + OldValue.ToString() + ", Value = " + Value.ToString());
            }
            // Raised even when the click left the value unchanged; by this point the CurrentAngle
            // assignment has already moved OldValue to the current Value.
            if (ValueChanged != null)
            {
                ValueChanged(this, e2);
            }
        }

        /// <summary>
        /// Adds the ability to use the mouse wheel to change our slider
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void userControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.Delta > 0)
            {
                Value += Step;
            }
            else
            {
                Value -= Step;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Left and Down subtract one Step and Right and Up add one; Tab stays unhandled so focus
        /// navigation still works, and every other key is marked handled so it goes no further.
        /// </summary>
        private void userControl_KeyDown(object sender, KeyEventArgs e)
        {
            // The follwoing is done because KeyDown does not work for some keys as expected ...
            if ((e.Key == Key.Left) ||
                (e.Key == Key.Down))
            {
                Value -= Step;
                e.Handled = true;
            }
            else if ((e.Key == Key.Right) ||
                (e.Key == Key.Up))
            {
                Value += Step;
                e.Handled = true;
            }
            else if (e.Key == Key.Tab)
            {
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Focus lets KeyDown reach the control, and the capture keeps mouse moves and the
        /// button-up arriving here while the pointer is outside during a drag.
        /// </summary>
        private void userControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Focus();
            this.CaptureMouse();
        }

        #endregion

    }
}

/*
 * Implements a circular slider for an integer value from Minimum1 to Maximum1 in Step1 increments,
 * drawn as a 300-degree arc with the open gap at the bottom. The marker position is an angle from
 * 0 to FullBarAngle along the arc, and that angle also indexes a list of screen points rebuilt on
 * every resize. Setting CurrentAngle1 moves the marker and derives Value1 from the ValuePieAngles
 * slice bounds. Setting Value1 while not dragging moves the angle back to that value's entry in
 * ProgressAngles. Dragging, clicks on the bar, the mouse wheel and arrow keys all feed this loop.
 * Releasing a drag animates the marker onto its value's angle with a timer, then raises
 * ValueChangeCompleted.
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
    /// <summary>
    /// Interaction logic for CircularSliderControlSpeed.xaml
    /// </summary>
    public partial class CircularSliderControlSPeed : UserControl
    {

        private static readonly DependencyProperty MaximumProperty1 =
            DependencyProperty.Register("Maximum1", typeof(int),
            typeof(CircularSliderControlSPeed), new UIPropertyMetadata(100));

        private static readonly DependencyProperty MinimumProperty1 =
           DependencyProperty.Register("Minimum1", typeof(int),
           typeof(CircularSliderControlSPeed), new UIPropertyMetadata(0));

        /// <summary>
        /// No default metadata is given, so Value1 starts at 0.
        /// </summary>
        private static readonly DependencyProperty ValueProperty1 =
           DependencyProperty.Register("Value1", typeof(int), typeof(CircularSliderControlSPeed));

        private static readonly DependencyProperty StepProperty1 =
            DependencyProperty.Register("Step1", typeof(int), typeof(CircularSliderControlSPeed), new UIPropertyMetadata(1));

        private static readonly DependencyProperty CurrentAngleProperty1 =
            DependencyProperty.Register("CurrentAngle1", typeof(int), typeof(CircularSliderControlSPeed), new UIPropertyMetadata(0));

        //! This will define the size of the control. 
        //! For example, if 20, then the control will start 20 degrees from the top an extend clockwise to 20 degrees from the top (320 degrees)
        private static int SymmetryOpenAngle = 30;


        public int Maximum1
        {
            get { return (int)GetValue(MaximumProperty1); }
            set
            {
                SetValue(MaximumProperty1, value);
                CalculateProgressAndValueAngles();
            }
        }


        public int Minimum1
        {
            get { return (int)GetValue(MinimumProperty1); }
            set
            {
                SetValue(MinimumProperty1, value);
                CalculateProgressAndValueAngles();
            }
        }

        public int Value1
        {
            get { return ((int)GetValue(ValueProperty1)); }
            set
            {
                // Out-of-range values are dropped rather than clamped, and the equality test stops
                // the angle-to-value-to-angle round trip once both agree. While dragging, the
                // angle drives the value, so the marker is not moved back.
                if (value >= Minimum1 && value <= Maximum1 && value != ((int)GetValue(ValueProperty1)))
                {
                    SetValue(ValueProperty1, value);
                    //update de sliderbar
                    if (!isDraggingMarker)
                        MoveCurrentAngleValue(false);
                }
            }
        }

        public int Step1
        {
            get { return ((int)GetValue(StepProperty1)); }
            set
            {
                SetValue(StepProperty1, value);
                // Step1 changes how many values fit on the arc, so the angle tables are rebuilt.
                // Maximum1 and Minimum1 trigger this rebuild as well.
                CalculateProgressAndValueAngles();
            }

        }

        public int CurrentAngle1
        {
            get { return ((int)GetValue(CurrentAngleProperty1)); }
            set
            {
                // The angle is used as an index into the arc's point list, so it must stay within
                // 0 to FullBarAngle once that list exists.
                SetValue(CurrentAngleProperty1, value);
                UpdateCurrentAngleValue(value);
            }

        }

        public string ValueText
        {
            get { return tblkValue.Text; }
            set
            {
                tblkValue.Text = value;
                // The unit is shown only when both the unit and the value text are non-empty;
                // Hidden keeps its layout space so the value text does not shift.
                if (string.IsNullOrEmpty(tblkUnit.Text) || string.IsNullOrEmpty(tblkValue.Text))
                    tblkUnit.Visibility = System.Windows.Visibility.Hidden;
                else
                    tblkUnit.Visibility = System.Windows.Visibility.Visible;
            }
        }

        public string UnitText
        {
            get { return tblkUnit.Text; }
            set
            {
                tblkUnit.Text = value;
                if (string.IsNullOrEmpty(tblkUnit.Text) || string.IsNullOrEmpty(tblkValue.Text))
                    tblkUnit.Visibility = System.Windows.Visibility.Hidden;
                else
                    tblkUnit.Visibility = System.Windows.Visibility.Visible;
            }
        }

        public System.Windows.Media.Brush SliderBrush { get { return MainProgreeBar.Foreground; } set { MainProgreeBar.Foreground = value; } }     

        public event RoutedPropertyChangedEventHandler<int> ValueChanged;
           
        public event EventHandler ValueChangeCompleted;

        public CircularSliderControlSPeed()
        {
            this.InitializeComponent();
            // Each 10 ms tick moves the marker one step of the snap animation started by
            // MoveCurrentAngleValue(true).
            SliderTimer = new DispatcherTimer();
            SliderTimer.Interval = new TimeSpan(0, 0, 0, 0, 10);
            SliderTimer.Tick += OnSliderTimerTick;
            // Builds the angle tables from the default range 0 to 100 with step 1, so they exist
            // before any value or angle is set.
            CalculateProgressAndValueAngles();    
        }
            
        /// <summary>
        /// Last value reported through ValueChanged, starting at 0; HandleSliderValueChanged
        /// compares against it to drop repeat notifications.
        /// </summary>
        private int OldValue;

        /************** HELP METODS **********/
        /// When size of the control is changed, a new geometry is created according to
        /// new size.
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Point center = new Point(e.NewSize.Width / 2, e.NewSize.Height / 2);
            // The arc radius is 90% of the smaller half-dimension, so a 200x100 control gets
            // radius 45 around (100, 50).
            double radius = ((center.X < center.Y ? center.X : center.Y) * 0.9); //90% of the radius
            allowedWheelMarkerPositions = this.CreateCirclePath(center, radius);
            this.SetWheelMarkerPosition(CurrentAngle1);
        }

        /// Partiendo del centro, creamos un ciculo (realmente  medio hasta el centro) y añadimos los puntos en el que pasa.
        private List<Point> CreateCirclePath(Point center, double radius)
        {
            // Produces 301 points, one per whole degree. Index 0 is the lower-left end (240
            // degrees), index 240 is the rightmost point (0 degrees) and index 300 is the
            // lower-right end (301 degrees). Index 241 repeats the rightmost point as 360 degrees,
            // so a list index equals the angle travelled clockwise from the start.
            List<Point> points = new List<Point>();

            //left semi circle
            for (double i = (270 - SymmetryOpenAngle); i >= 0; i--)
            {
                double angle = (i) * Math.PI / 180;// (radian = (PI/180) * degree)
                double x1 = center.X + Math.Cos(angle) * radius;
                double y1 = center.Y - Math.Sin(angle) * radius;
                points.Add(new Point(x1, y1));
            }

            //right semi circle
            for (double i = 360; i > (270 + SymmetryOpenAngle); i--)
            {
                double angle = (i) * Math.PI / 180;// (radian = (PI/180) * degree)
                double x1 = center.X + Math.Cos(angle) * radius;
                double y1 = center.Y - Math.Sin(angle) * radius;
                points.Add(new Point(x1, y1));
            }

            return points;
        }

        /// Devuelve distancia entre 2 puntos
        private double GetDistance(Point a, Point b)
        {
            double xDiff = a.X - b.X;
            double yDiff = a.Y - b.Y;
            return Math.Sqrt(Math.Pow(xDiff, 2) + Math.Pow(yDiff, 2));
        }


        /// Set angles to 0,359 and re-asigning margins
        /// If slider is dragged and mouse cursor is put in a position different from the thim line. 
        /// Set the slider thumb in the nearest position allowed.
        /// <param name="closest"></param>
        private void SetMarkerPosition(Point closest)
        {
            // Centres the marker on the point and lifts it 5 pixels; the ValueChanged check that
            // follows uses Value1 before it is recomputed from the angle.
            Marker.Margin = new Thickness(closest.X - (Marker.Width / 2), closest.Y - (Marker.Height / 2) - 5, 0, 0);
            HandleSliderValueChanged();
        }

        private void SetWheelMarkerPosition(int AMarkerPos)
        {
            CurrentAngle1 = AMarkerPos;
        }

        private bool MoveCurrentAngleValue(bool AAnimated)
        {
            bool bResult = false;

            // Integer division rounds down to the value's step index, e.g. (7 - 0) / 3 = 2.
            int nIndex = (Value1 - Minimum1) / Step1;
            // For an interior index, the index moves up by one when the next progress angle does
            // not exceed this index's slice bound in ValuePieAngles.
            if (nIndex > 0 && nIndex < ProgressAngles.Count - 1 && nIndex < ValuePieAngles.Count)
            {
                if (ProgressAngles[nIndex + 1] <= ValuePieAngles[nIndex])
                {
                    if (bMustPrint)
                        Util.PrintDebug(" nIndex++ !!");
                    nIndex++;
                }
            }

            if (nIndex >= 0 && nIndex < ProgressAngles.Count)
            {
                int nAngle = ProgressAngles[nIndex];
                if (bMustPrint)
                    Util.PrintDebug("MoveCurrentAngleValue, Value = " + Value1.ToString() + ", CurrentAngle = " +
                    CurrentAngle1.ToString() + ", nAngle = " + nAngle.ToString() + ", AAnimated = " + AAnimated.ToString());

                // Returns false when the marker already sits on the target angle, which lets
                // HandleDraggingMarkerFinish raise the completion event itself.
                if (CurrentAngle1 != nAngle)
                {
                    bResult = true;
                    if (AAnimated)
                    {
                        SliderTimer.Stop();
                        TimerFinalAngle = nAngle;
                        // Within 10 degrees the marker moves one degree per tick; otherwise it
                        // moves a tenth of the distance, rounded toward zero. A move from 0 to 25
                        // uses steps of 2, reaching 24 and then clamping to 25 on the 13th tick.
                        if (Math.Abs(nAngle - CurrentAngle1) < 10)
                            TimerAngleInc = (nAngle - CurrentAngle1) > 0 ? 1 : -1;
                        else
                            TimerAngleInc = (nAngle - CurrentAngle1) / 10;
                        SliderTimer.Start();
                    }
                    else
                    {
                        // Without animation, the jump and the completion event happen at once.
                        CurrentAngle1 = nAngle;
                        HandleValueChangeCompleted();
                    }
                }
            }

            return bResult;
        }


        /// <summary>
        /// Marker angle for each value index, with FullBarAngle appended.
        /// </summary>
        private List<int> ProgressAngles;
        /// <summary>
        /// Upper angle bound of each value index's slice; an angle belongs to the first index whose
        /// bound it does not exceed.
        /// </summary>
        private List<int> ValuePieAngles;

        private void OnSliderTimerTick(object sender, EventArgs e)
        {
            // Once a step passes TimerFinalAngle, the angle is clamped to it, the timer stops and
            // completion is raised. A step that lands exactly on the target needs one more tick to
            // finish.
            int nNewAngle = CurrentAngle1 + TimerAngleInc;
            bool bFinish = false;

            if (TimerAngleInc > 0)
            {
                if (nNewAngle > TimerFinalAngle)
                {
                    nNewAngle = TimerFinalAngle;
                    SliderTimer.Stop();
                    bFinish = true;
                }
            }
            else
            {
                if (nNewAngle < TimerFinalAngle)
                {
                    nNewAngle = TimerFinalAngle;
                    SliderTimer.Stop();
                    bFinish = true;
                }
            }

            CurrentAngle1 = nNewAngle;
            if (bFinish)
                HandleValueChangeCompleted();
        }

        /// <summary>
        /// 360 minus twice the 30-degree open angle, i.e. 300 degrees, which is the highest valid
        /// marker angle.
        /// </summary>
        private int FullBarAngle = 360 - (2 * SymmetryOpenAngle);
        private DispatcherTimer SliderTimer;
        private List<Point> allowedWheelMarkerPositions;
        private bool isDraggingMarker;
        private int TimerAngleInc;
        private int TimerFinalAngle;
        /// <summary>
        /// Defaults to false, which keeps the debug output off.
        /// </summary>
        private bool bMustPrint;

        private void CalculateProgressAndValueAngles()
        {
            ProgressAngles = CreateProgressAngles();
            ValuePieAngles = CreateValuePieAngles();
        }

        private List<int> CreateProgressAngles() 
        {
            if (ProgressAngles != null)
                ProgressAngles = null;
            List<int> angles = new List<int>();

            int nStep = Step1;
            if (nStep == 0)
                nStep = 1;
            // The step count rounds half up, and a Step1 of zero is treated as 1. For Minimum1 0,
            // Maximum1 10 and Step1 3, 3.33 becomes 3 steps, giving angles 0, 100, 200 and 300.
            int nSteps = (int)((Maximum1 - Minimum1) / (double)nStep + 0.5);
            for (int i = 0; i < nSteps; i++)
            {
                int nAngle = i * FullBarAngle / nSteps;
                angles.Add(nAngle);
            }
            angles.Add(FullBarAngle);
            return angles;
        }

        private List<int> CreateValuePieAngles()
        {
            if (ValuePieAngles != null)
                ValuePieAngles = null;

            List<int> angles = new List<int>();

            int nStep = Step1;
            if (nStep == 0)
                nStep = 1;

            // Uses one more step than the progress table and starts at i = 1, so each entry is the
            // upper bound of one value's slice. For range 0 to 10 with step 3, this gives 4 steps
            // and bounds 75, 150, 225 and 300, into which the progress angles 0, 100, 200 and 300
            // fall as indices 0 to 3.
            int nSteps = (int)((Maximum1 - Minimum1) / (double)nStep + 1 + 0.5);
            for (int i = 1; i < nSteps; i++)
            {
                int nAngle = i * FullBarAngle / nSteps;
                angles.Add(nAngle);
                if (bMustPrint)
                    Util.PrintDebug("CreateValuePieAngles (" + (i - 1).ToString() + ") = " + nAngle.ToString());
            }
            angles.Add(FullBarAngle);
            if (bMustPrint)
                Util.PrintDebug("CreateValuePieAngles (last) = " + FullBarAngle.ToString());
            return angles;
        }

        private void UserControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (!isDraggingMarker)
                return;

            Point mousePoint = e.GetPosition(this);
            // Finds the arc point nearest the cursor by a linear scan over all 301 points. Because
            // its index is the angle, the point index becomes the new marker angle.
            double[] distances = new double[this.allowedWheelMarkerPositions.Count];
            int closestPointIndex = 0;

            for (int i = 0; i < this.allowedWheelMarkerPositions.Count; i++)
                distances[i] = GetDistance(mousePoint, this.allowedWheelMarkerPositions[i]);

            // The strict comparison keeps the lowest index on ties, such as the duplicated
            // rightmost point.
            for (int i = 0; i < distances.Length; i++)
                if (distances[i] < distances[closestPointIndex])
                    closestPointIndex = i;

            Point closest = this.allowedWheelMarkerPositions[closestPointIndex];
            this.MoveWheelMarkerPosition(closest, closestPointIndex);
        }

        private void MoveWheelMarkerPosition(Point closest, int closestPointIndex)
        {
            int nIndex = closestPointIndex;
            // With the 30-degree open angle, these are 60, 240, 30 and 270. They detect a drag
            // that tries to jump across the bottom gap.
            int nOpenAngle = (90 - SymmetryOpenAngle);
            int nEndAngle = (270 - SymmetryOpenAngle);
            int nMiddleAngle = nOpenAngle / 2;
            int nShortAnim = nMiddleAngle + nEndAngle;
            // Starting near the beginning, a jump to the far end pins the marker at 0. A jump
            // landing before 270 ends the drag; for example, at angle 10 a nearest index of 250
            // stops dragging, while 290 keeps dragging but still holds the marker at 0.
            if (CurrentAngle1 < nOpenAngle && nIndex > nEndAngle)
            {
                if (nIndex < nShortAnim)
                    ActivateDraggingMarker(false);
                nIndex = 0;
            }
            else if (CurrentAngle1 > nEndAngle && nIndex < nOpenAngle)
            {
                if (nIndex > nMiddleAngle)
                    ActivateDraggingMarker(false);
                nIndex = FullBarAngle;
            }

            SetWheelMarkerPosition(nIndex);
            // A drag ended by the gap check reports completion here, because mouse-up will find
            // dragging already off.
            if (!isDraggingMarker)
                HandleValueChangeCompleted();
        }

        private void HandleDraggingMarkerFinish()
        {
            bool bDragging = isDraggingMarker;
            ActivateDraggingMarker(false);
            // Snaps the marker to the exact angle of its value with animation, in which case the
            // timer raises completion. If no move is needed, completion is raised here, but only
            // if a drag had actually been in progress.
            if (!MoveCurrentAngleValue(true))
            {
                if (bDragging)
                    HandleValueChangeCompleted();
            }
        }

        private void Marker_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ActivateDraggingMarker(true);
        }

        private void ActivateDraggingMarker(bool AEnable)
        {
            isDraggingMarker = AEnable;
            // The fill shows drag state: the resource brush while dragging, white otherwise.
            EllipseMarker.Fill = AEnable ? MeltazoUtil.GetResourceSolidColorBrush("CircularSliderBrush") : Brushes.White;
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the control ends a drag just as releasing the button does.
            HandleDraggingMarkerFinish();
        }

        private void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            HandleDraggingMarkerFinish();
            // Pairs with the capture taken in userControl_MouseDown.
            this.ReleaseMouseCapture();
        }

        private void MainProgreeBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ActivateDraggingMarker(true);

            Point mousePoint = e.GetPosition(this);
            Point center = new Point(this.ActualWidth / 2, this.ActualHeight / 2);
            double angle = 0;
            // Converts the click to an arc angle per screen quadrant. Straight left gives 60,
            // straight up 150 and straight right 240, so clicks on the arc give 0 to 300.
            if (mousePoint.X < center.X)
            {
                if (mousePoint.Y < center.Y)
                {
                    double xDiff = center.X - mousePoint.X;
                    double yDiff = center.Y - mousePoint.Y;
                    angle = Math.Atan2(yDiff, xDiff) * 180 / Math.PI + (90 - SymmetryOpenAngle); //por el angulo de inicio,
                }
                else
                {
                    double xDiff = center.X - mousePoint.X;
                    double yDiff = mousePoint.Y - center.Y;
                    angle = (90 - SymmetryOpenAngle) - Math.Atan2(yDiff, xDiff) * 180 / Math.PI; //por el angulo de inicio,
                }
            }
            else if (mousePoint.Y < center.Y)
            {
                double xDiff = mousePoint.X - center.X;
                double yDiff = center.Y - mousePoint.Y;
                angle = (270 - SymmetryOpenAngle) - Math.Atan2(yDiff, xDiff) * 180 / Math.PI; //por el angulo de inicio,
            }
            else
            {
                double xDiff = mousePoint.X - center.X;
                double yDiff = mousePoint.Y - center.Y;
                angle = Math.Atan2(yDiff, xDiff) * 180 / Math.PI + (270 - SymmetryOpenAngle); //por el angulo de inicio
            }

            // Convert.ToInt32 rounds to the nearest integer and resolves halves to the even
            // neighbour. Setting the angle moves the marker and recomputes the value.
            CurrentAngle1 = Convert.ToInt32(angle);
            RoutedPropertyChangedEventArgs<int> ChangeValue = new RoutedPropertyChangedEventArgs<int>(OldValue, Value1);
            // ValueChanged is raised here without the equality check used in
            // HandleSliderValueChanged.
            if (ValueChanged != null)
                ValueChanged(this, ChangeValue);
        }

        private void userControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The Value1 setter drops out-of-range results, so with Maximum1 100, Step1 5 and
            // value 99, scrolling up leaves 99.
            if (e.Delta > 0)
                Value1 += Step1;
            else
                Value1 -= Step1;
            e.Handled = true;
        }



        private void userControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Left ||
                e.Key == System.Windows.Input.Key.Down)
            {
                Value1 -= Step1;
                e.Handled = true;
            }
            // Right and up adds to X/Y axis.
            else if (e.Key == System.Windows.Input.Key.Right ||
                e.Key == System.Windows.Input.Key.Up)
            {
                Value1 += Step1;
                e.Handled = true;
            }
            else if (e.Key != System.Windows.Input.Key.Tab)
            {
                // Every other key except Tab is swallowed, so Tab still moves focus away.
                e.Handled = true;
            }
        }

        private void userControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Focus lets KeyDown receive the arrow keys, and capture keeps mouse moves and the
            // button release arriving while the cursor is outside the control.
            this.Focus();
            this.CaptureMouse();
        }

        private void HandleSliderValueChanged()
        {
            // Also updates the progress bar, which displays Value1 itself rather than the angle.
            RoutedPropertyChangedEventArgs<int> ChangeValue = new RoutedPropertyChangedEventArgs<int>(OldValue, Value1);
            // nada que hacer
            if (OldValue == ChangeValue.NewValue)
                return; 
            // update de old value
            OldValue = ChangeValue.NewValue; 
            // update de visual component
            MainProgreeBar.Value = ChangeValue.NewValue;
            // dar la señal
            if (ValueChanged != null)
                ValueChanged(this, ChangeValue);
        }

        private void HandleValueChangeCompleted()
        {
            if (ValueChangeCompleted != null)
                ValueChangeCompleted(this, new EventArgs());
        }

        private void UpdateCurrentAngleValue(int AAngle)
        {
            // The point list exists only after the first SizeChanged, so earlier angle changes do
            // not move the marker or recompute the value.
            if (allowedWheelMarkerPositions == null)
                return;
            Point marckerPos = allowedWheelMarkerPositions[AAngle];

            SetMarkerPosition(marckerPos);
            int nIndex = 0;
            // Picks the first slice whose bound is at least the angle. With bounds 75, 150, 225
            // and 300, angle 120 gives index 1.
            for (int i=0; i<ValuePieAngles.Count; i++)
            {
                if (AAngle <= ValuePieAngles[i])
                {
                    nIndex = i;
                    break;
                }
            }

            // Goes through the Value1 setter; when not dragging and the value changed, that setter
            // moves the angle back onto the value's progress angle.
            Value1 =  nIndex * Step1 + Minimum1;
            HandleSliderValueChanged();
            if (bMustPrint)
                Util.PrintDebug("UpdateCurrentAngleValue, AAngle = " + AAngle.ToString() +
                    ", nIndex = " + nIndex.ToString() + ", ValuePieAngles[i]=" + ValuePieAngles[nIndex].ToString() +
                    ", Value = " + Value1.ToString());
        }
    }
}

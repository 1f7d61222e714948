using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace Meltazo
{
    /// <summary>
    /// Arc shape whose ends are set by two angles in degrees; the arc fills the element's render
    /// size less the stroke thickness.
    /// </summary>
    public class ArcKnob : System.Windows.Shapes.Shape
    {
        /// <summary>
        /// Dependency property for setting the angle at which the arc starts
        /// </summary>
        public static readonly DependencyProperty StartAngleKnobProperty = DependencyProperty.Register("StartAngleKnob", typeof(double), typeof(ArcKnob), new UIPropertyMetadata(0.0, UpdateArc));
        /// <summary>
        /// Dependency property for setting the angle at which the arc finishes
        /// </summary>
        public static readonly DependencyProperty EndAngleKnobProperty = DependencyProperty.Register("EndAngleKnob", typeof(double), typeof(ArcKnob), new UIPropertyMetadata(90.0, UpdateArc));

        /// <summary>
        /// Specifies the angle from which the arc will start
        /// </summary>
        public double StartAngleKnob
        {
            get { return (double)GetValue(StartAngleKnobProperty); }
            set { SetValue(StartAngleKnobProperty, value); }
        }

        /// <summary>
        /// Specifies the angle at which the arc will end
        /// </summary>
        public double EndAngleKnob
        {
            get { return (double)GetValue(EndAngleKnobProperty); }
            set { SetValue(EndAngleKnobProperty, value); }
        }

        /// <summary>
        /// Method used to re draw the arc when the start and end angles change
        /// </summary>
        /// <param name="d">DependencyObject instance that uses this method</param>
        /// <param name="e">Event argument</param>
        protected static void UpdateArc(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // This is only registered as the change callback of properties owned by ArcKnob, so d
            // is always an ArcKnob here.
            ArcKnob arc = d as ArcKnob;
            arc.InvalidateVisual();
        }

        //Starting point of the geometry
        protected override Geometry DefiningGeometry
        {
            // A new geometry is built on every read, so its size always follows the current
            // RenderSize and StrokeThickness.
            get { return GetArcGeometry(); }
        }

        //Makes the arc visible by rendering the geometry backgrounnd and stroke 
        protected override void OnRender(DrawingContext drawingContext)
        {

            // Fill is passed as null so only the outline is drawn; the figure is open and a fill
            // would close it into a wedge.
            drawingContext.DrawGeometry(null, new Pen(this.Stroke, this.StrokeThickness), GetArcGeometry());
        }

        /// <summary>
        /// Method which creates geometry for our arc 
        /// </summary>
        /// <returns></returns>
        private Geometry GetArcGeometry()
        {
            // Ordering the angles makes the arc run from the smaller angle to the larger, so
            // swapping StartAngleKnob and EndAngleKnob draws the same arc.
            Point startPoint = PointAtAngle(Math.Min(StartAngleKnob, EndAngleKnob));
            Point endPoint = PointAtAngle(Math.Max(StartAngleKnob, EndAngleKnob));
            // Radii are half of the size less the stroke, clamped at 0 so a stroke wider than the
            // element gives no negative size.
            Size arcSize = new Size(Math.Max(0, RenderSize.Width - StrokeThickness) / 2,
                                    Math.Max(0, RenderSize.Height - StrokeThickness) / 2);

            // ArcTo needs this flag to choose between the two possible arcs through the same
            // endpoints; a span of 270 degrees sets it, 90 does not.
            bool isLargeArc = Math.Abs(EndAngleKnob - StartAngleKnob) > 180;

            StreamGeometry geometry = new StreamGeometry();

            using (StreamGeometryContext context = geometry.Open())
            {
                context.BeginFigure(startPoint, isFilled: false, isClosed: false);
                context.ArcTo(endPoint, arcSize, 0, isLargeArc, SweepDirection.Clockwise, isStroked: true, isSmoothJoin: false);
            }

            // Points are computed in a box shrunk by the stroke, so shifting by half the stroke
            // keeps the whole stroke inside the render bounds.
            geometry.Transform = new TranslateTransform(StrokeThickness / 2, StrokeThickness / 2);

            return geometry;
        }

        /// <summary>
        /// Method determines a point given an angle
        /// </summary>
        /// <param name="angle">The angle where the point will lie</param>
        /// <returns>Point of the given angle</returns>
        private Point PointAtAngle(double angle)
        {
            double angleInRadians = angle * (Math.PI / 180);
            double xr,yr;
            Size size = this.RenderSize;
            xr = (size.Width - this.StrokeThickness) / 2;
            yr = (this.RenderSize.Height - this.StrokeThickness) / 2;
            // Angle 0 lands on the left edge (x = 0) and 90 on the top (y = 0); with radius 50,
            // 180 degrees gives x = 100, the right edge.
            double x = xr - xr * Math.Cos(angleInRadians);
            double y = yr - yr * Math.Sin(angleInRadians);
            return new Point(x, y);
        }

    }
}

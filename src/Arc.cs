/*
 * Draws an open elliptical arc between two angles given in degrees, as a WPF Shape. A change to
 * either angle property invalidates the visual. OnRender and DefiningGeometry both build the same
 * StreamGeometry through GetArcGeometry. That method places the end points with PointAtAngle
 * inside a box inset by the stroke thickness.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Media;

namespace Meltazo
{
    public class Arc : Shape
    {
        public static readonly DependencyProperty StartAngleProperty =
            DependencyProperty.Register("StartAngle", typeof(double), typeof(Arc),
                new UIPropertyMetadata(0d, new PropertyChangedCallback(UpdateArc)));

        public double StartAngle
        {
            get
            {
                return (double)GetValue(StartAngleProperty);
            }
            set
            {
                SetValue(StartAngleProperty, value);
            }
        }

        /// <summary>
        /// Default 90, so an untouched Arc draws the quarter from the left middle to the top middle
        /// of its box.
        /// </summary>
        public static readonly DependencyProperty EndAngleProperty =
            DependencyProperty.Register("EndAngle", typeof(double), typeof(Arc),
                new UIPropertyMetadata(90d, new PropertyChangedCallback(UpdateArc)));

        public double EndAngle
        {
            get
            {
                return (double)GetValue(EndAngleProperty);
            }
            set
            {
                SetValue(EndAngleProperty, value);
            }
        }

        /// <summary>
        /// Shared change callback for both angle properties. It is registered only on Arc, so the
        /// cast yields the arc whose angle changed.
        /// </summary>
        protected static void UpdateArc(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Arc arc = d as Arc;
            arc.InvalidateVisual();
        }

        protected override Geometry DefiningGeometry
        {
            get { return GetArcGeometry(); }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawGeometry(null, new Pen(Stroke, StrokeThickness),
            GetArcGeometry());
        }

        private Geometry GetArcGeometry()
        {
            // The smaller angle is always the start, so swapping StartAngle and EndAngle draws the
            // same arc.
            Point startPoint = PointAtAngle(Math.Min(StartAngle, EndAngle));
            Point endPoint = PointAtAngle(Math.Max(StartAngle, EndAngle));

            Size arcSize = new Size(
                Math.Max(0, (RenderSize.Width - StrokeThickness) / 2),
                Math.Max(0, (RenderSize.Height - StrokeThickness) / 2));

            // Two end points fit both the short and the long way round, so this picks one. For
            // example, 0 to 270 spans 270 degrees, so the long clockwise arc is used.
            bool isLargeArc =
                Math.Abs(EndAngle - StartAngle) > 180;

            StreamGeometry streamGeometry = new StreamGeometry();
            using (StreamGeometryContext geometryContext = streamGeometry.Open())
            {
                // start new figure
                geometryContext.BeginFigure(startPoint, false /* is filled */, false /* is closed */);

                // ArcTo...
                geometryContext.ArcTo(
                    endPoint, // endPoint
                    arcSize, // arcSize
                    0, // rotationAngle
                    isLargeArc, // isLargeArc
                    SweepDirection.Clockwise, // sweepDirection
                    true, // isStroked
                    false /* is smooth join */
                );
            }

            // The path was computed in a box shrunk by the stroke thickness, and shifting it by
            // half the thickness keeps the centered stroke inside RenderSize. For example, width
            // 100 and thickness 10 give x from 0 to 90, moved to 5 to 95, with stroke edges at 0
            // and 100.
            streamGeometry.Transform = new TranslateTransform(StrokeThickness / 2, StrokeThickness / 2);
            return streamGeometry;
        }

        private Point PointAtAngle(double angle)
        {
            double angleRad = angle * (Math.PI / 180.0);

            double width = (RenderSize.Width - StrokeThickness) / 2;
            double height = (RenderSize.Height - StrokeThickness) / 2;
            double radius = width;

            // Angle 0 maps to the left middle, 90 to the top middle and 180 to the right middle,
            // so angles grow clockwise on screen, matching the sweep direction. The half width and
            // half height match the arc size used in GetArcGeometry.
            double pointX = width - (radius * Math.Cos(angleRad));
            double pointY = height - (height * Math.Sin(angleRad));

            return new Point(pointX, pointY);
        }
    }
}

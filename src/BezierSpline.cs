using System;
using System.Windows;

namespace Meltazo
{
    /// <summary>
    /// The smooth curve through the EQ band points: an open cubic Bezier spline whose first and
    /// second derivatives are continuous at each inner knot, with no curvature at the ends.
    /// </summary>
    public static class BezierSpline
    {
        /// <summary>
        /// For n knots, n-1 control points each; segment i runs from knot i to knot i+1.
        /// </summary>
        public static void GetCurveControlPoints(Point[] knots, out Point[] firstControlPoints, out Point[] secondControlPoints)
        {
            int n = knots.Length - 1;
            if (n < 1)
                throw new ArgumentException("At least two knots are needed.", "knots");
            firstControlPoints = new Point[n];
            secondControlPoints = new Point[n];
            if (n == 1)
            {
                // A straight line: the control points split it in thirds.
                firstControlPoints[0] = new Point((2 * knots[0].X + knots[1].X) / 3, (2 * knots[0].Y + knots[1].Y) / 3);
                secondControlPoints[0] = new Point(2 * firstControlPoints[0].X - knots[0].X, 2 * firstControlPoints[0].Y - knots[0].Y);
                return;
            }

            double[] x = GetFirstControlPoints(knots, p => p.X);
            double[] y = GetFirstControlPoints(knots, p => p.Y);
            for (int i = 0; i < n; i++)
            {
                firstControlPoints[i] = new Point(x[i], y[i]);
                secondControlPoints[i] = (i < n - 1)
                    ? new Point(2 * knots[i + 1].X - x[i + 1], 2 * knots[i + 1].Y - y[i + 1])
                    : new Point((knots[n].X + x[n - 1]) / 2, (knots[n].Y + y[n - 1]) / 2);
            }
        }//GetCurveControlPoints

        /// <summary>
        /// Solves the tridiagonal system for one coordinate of the first control points (rows
        /// [2 1], [1 4 1]..., [1 3.5]) by forward elimination and back substitution.
        /// </summary>
        private static double[] GetFirstControlPoints(Point[] knots, Func<Point, double> coord)
        {
            int n = knots.Length - 1;
            double[] rhs = new double[n];
            rhs[0] = coord(knots[0]) + 2 * coord(knots[1]);
            for (int i = 1; i < n - 1; i++)
                rhs[i] = 4 * coord(knots[i]) + 2 * coord(knots[i + 1]);
            rhs[n - 1] = (8 * coord(knots[n - 1]) + coord(knots[n])) / 2.0;

            double[] result = new double[n];
            double[] tmp = new double[n];
            double b = 2.0;
            result[0] = rhs[0] / b;
            for (int i = 1; i < n; i++)
            {
                tmp[i] = 1 / b;
                b = ((i < n - 1) ? 4.0 : 3.5) - tmp[i];
                result[i] = (rhs[i] - result[i - 1]) / b;
            }
            for (int i = 1; i < n; i++)
                result[n - i - 1] -= tmp[n - i] * result[n - i];
            return result;
        }//GetFirstControlPoints
    }//BezierSpline
}

/*
 * Converts a numeric binding value into a 0-to-1 result for one-way WPF bindings. A static
 * surround type, shared by every instance, forces the result to 1 when it is None.
 */
using System;
using System.Windows.Data;

using System.Windows;

namespace Meltazo
{
    public class DoubleToCMSSFrontCenterSpkOpacityValueConverter : IValueConverter
    {
        /// <summary>
        /// Static, so setting SurroundType changes conversions in every binding that uses this
        /// converter.
        /// </summary>
        private static CTEffectCtrlSurroundType _surroundtype = CTEffectCtrlSurroundType.SurroundType_CMSS;

        public static CTEffectCtrlSurroundType SurroundType
        {
            get
            {
                return _surroundtype;
            }
            set
            {
                _surroundtype = value;
            }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object returns;

            try
            {
                if (_surroundtype == CTEffectCtrlSurroundType.SurroundType_None)
                {
                    return 1;
                }

                double val = System.Convert.ToDouble(value);

                // Piecewise ramp: values up to 33 give 0, 33 to 67 rises linearly, 67 to 100 gives
                // 1, and anything above 100 gives 0. For example, 50 gives (50-33)/34 = 0.5.
                if (val <= 33)
                {
                    returns = 0;
                }
                else if (val <= 67)
                {
                    returns = (val - 33) / 34;
                }
                else if (val <= 100)
                {
                    returns = 1;
                }
                else
                {
                    returns = 0;
                }
                return returns;
            }
            catch (Exception)
            {
                // A value that cannot be converted to double yields 0 instead of failing the
                // binding.
                return 0;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

using System;
using System.Windows.Data;

namespace Meltazo
{
    /// Clase para calcular la posicion del boton por defecto en el sliderbar

    public class SliderDefaultBtnPositionConverter2 : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            System.Windows.Thickness t = new System.Windows.Thickness(0);
            double trackMargin = 13;
            double correctionValue = 0;

            //values[0]= pos actual
            //values[1]= minimo
            //values[2] = maximo
            //values[3] = ancho total de lo que se recorre
            //values[4] = ancho del botón
            if (values.Length == 5 && values[0] != null)
            {
                try
                {
                    //par el 0, para no sobrepasarse del margen máximo
                    if (System.Convert.ToDouble(values[0]) >= (System.Convert.ToDouble(values[2]) - System.Convert.ToDouble(values[1]))/2)
                        correctionValue = 1;
                    else
                        correctionValue = 0;


                    // Calculate left margin with formula:
                    // Left = (pos - min) / (max - min) * (width - 2 * margin) - btnWidth / 2 + margin + correction
                    t.Left = ((System.Convert.ToDouble(values[0]) - System.Convert.ToDouble(values[1])) / (System.Convert.ToDouble(values[2]) - System.Convert.ToDouble(values[1])))
                        * (System.Convert.ToDouble(values[3]) - trackMargin*2) - (System.Convert.ToDouble(values[4]) / 2) + trackMargin + correctionValue;
                    // A fixed vertical offset puts the button below the track.
                    t.Top = 25;
                    t.Right = 0;
                    t.Bottom = 0;

                    return t;
                }
                catch (Exception)
                {
                    // A conversion failure, such as max equal to min or a value that cannot be
                    // converted, falls back to a zero margin.
                    return t;
                }
            }
            else
            {
                return t;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

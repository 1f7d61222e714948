/*
 * Turns a boxed CTMOUSE_ButtonIndex value into a display label for WPF binding. Convert unboxes
 * the value and maps each listed button to a resource key, fetching the text through
 * MeltazoUtil.GetResourceString. Unlisted values and failed casts give an empty string. Conversion
 * runs one way only.
 */
using System;
using System.Windows.Data;

namespace Meltazo
{
    public class MouseButtonEnumDescConverter : IValueConverter
    {
         /// <summary>
         /// Explicit interface implementation, so it is reachable only through IValueConverter;
         /// targetType, parameter and culture are ignored.
         /// </summary>
         object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            CTHIDRpALibrary.CTMOUSE_ButtonIndex mouseButton;

            try
            {
                // A null value, or a boxed value of an incompatible type, makes this unboxing
                // throw, and the catch below returns an empty label.
                mouseButton = (CTHIDRpALibrary.CTMOUSE_ButtonIndex)value;

                switch (mouseButton)
                {
                    case CTHIDRpALibrary.CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Left:
                        return MeltazoUtil.GetResourceString("resStrLeftClick");
                    case CTHIDRpALibrary.CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Right:
                        return MeltazoUtil.GetResourceString("resStrRightClick");
                    case CTHIDRpALibrary.CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Middle:
                        return MeltazoUtil.GetResourceString("resStrMiddleClick");
                    case CTHIDRpALibrary.CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Back:
                        return MeltazoUtil.GetResourceString("resStrBack");
                    case CTHIDRpALibrary.CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Forward:
                        return MeltazoUtil.GetResourceString("resStrForward");
                    case CTHIDRpALibrary.CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Dpi:
                        return MeltazoUtil.GetResourceString("resStrDpiCycle");
                    case CTHIDRpALibrary.CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Sniper:
                        return MeltazoUtil.GetResourceString("resStrSniper");
                    case CTHIDRpALibrary.CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_WheelDown:
                        return MeltazoUtil.GetResourceString("resStrScrollDown");
                    case CTHIDRpALibrary.CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_WheelUp:
                        return MeltazoUtil.GetResourceString("resStrScrollUp");
                    // Any enum value without a case above gets an empty label.
                    default:
                        return string.Empty;
                }
            }
            catch
            {
                // Any exception, including one from the resource lookup, yields an empty label
                // instead of escaping into the binding.
                return string.Empty;
            }
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The input is ignored, so a label cannot be turned back into a button index.
            return string.Empty;
        }
    }
}

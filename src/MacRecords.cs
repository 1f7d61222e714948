/*
 * Holds a macro record's name and path as properties that raise PropertyChanged, so a bound view
 * refreshes when either one changes. It also holds the keyboard page's mouse-function enum and
 * three one-way WPF converters. The first turns that enum into localized text, the second turns a
 * keymap panel's Visibility into a show or hide tooltip, and the third turns a Visibility into a
 * bool. All the text comes from MeltazoUtil.GetResourceString, so it follows whichever string
 * dictionaries the application has merged.
 */
using System.ComponentModel;
using System;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Text;
using System.Windows;

namespace Meltazo
{
    #region MacRecords

    // A class that is used to store data to the Macro library
    public class MacRecords : INotifyPropertyChanged
    {
        private string _recName;
        private string _recPath;

        #region CTOR
        /// <summary>
        /// Both fields are set through the properties, but no handler can be attached yet, so these
        /// two sets raise nothing.
        /// </summary>
        public MacRecords(string aName, string aPath)
        {
            recName = aName;
            recPath = aPath;
        }
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // Without a listener, nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region PublicProperties
        /// <summary>
        /// The string passed to OnPropertyChanged must match the property name exactly, because
        /// bindings match on it; renaming the property means renaming the string too.
        /// </summary>
        public string recName
        {
            get { return _recName; }
            set
            {
                // PropertyChanged is raised on every set, even when the new value equals the old
                // one.
                _recName = value;
                OnPropertyChanged("recName");
            }
        }

        public string recPath
        {
            get { return _recPath; }
            set
            {
                _recPath = value;
                OnPropertyChanged("recPath");
            }
        }
        #endregion
    }
    #endregion

    // The keyboard page's mouse-function combo items, in this order (cast from SelectedIndex).
    public enum MouseButtonsForKeyboard
    {
        LeftClick,
        RightClick,
        MiddleClick,
        Back,
        Forward,
        ScrollDown,
        ScrollUp
    }

    #region Converters
    public class MouseBtnForKBEnumDescConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            MouseButtonsForKeyboard buttons;
            try
            {
                // An unboxing cast: a boxed enum value or a boxed int works (3 becomes Back, which
                // gives resStrBack), while null or another type throws and the catch below returns
                // "".
                buttons = (MouseButtonsForKeyboard)value;
                switch (buttons)
                {
                    case MouseButtonsForKeyboard.LeftClick:
                        return MeltazoUtil.GetResourceString("resStrLeftClick");
                    case MouseButtonsForKeyboard.RightClick:
                        return MeltazoUtil.GetResourceString("resStrRightClick");
                    case MouseButtonsForKeyboard.MiddleClick:
                        return MeltazoUtil.GetResourceString("resStrMiddleClick");
                    case MouseButtonsForKeyboard.Back:
                        return MeltazoUtil.GetResourceString("resStrBack");
                    case MouseButtonsForKeyboard.Forward:
                        return MeltazoUtil.GetResourceString("resStrForward");
                    case MouseButtonsForKeyboard.ScrollDown:
                        return MeltazoUtil.GetResourceString("resStrScrollDown");
                    case MouseButtonsForKeyboard.ScrollUp:
                        return MeltazoUtil.GetResourceString("resStrScrollUp");
                    // Numbers outside 0..6, such as a boxed 9, land here.
                    default:
                        return "";
                }
            }
            catch
            {
                return "";
            }
        }
        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only Convert is used; converting back yields an empty string, not an enum.
            return string.Empty;
        }
    }

    public class VisibilityToTooltipConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Only Collapsed gives the show text; Visible and Hidden both give the hide text.
                // The keymap's name fills the format's placeholder.
                if ((Visibility)value == Visibility.Collapsed)
                    return string.Format(MeltazoUtil.GetResourceString("resStrShowX"), MeltazoUtil.GetResourceString("resStrKeymap"));
                else
                    return string.Format(MeltazoUtil.GetResourceString("resStrHideX"), MeltazoUtil.GetResourceString("resStrKeymap"));
            }
            catch (Exception)
            {
                // A value that isn't a Visibility falls back to the show text.
                return string.Format(MeltazoUtil.GetResourceString("resStrShowX"), MeltazoUtil.GetResourceString("resStrKeymap"));
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
    public class VisibilityToBooleanConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Hidden and Collapsed both give false.
                return (Visibility)value == Visibility.Visible;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
    #endregion
}

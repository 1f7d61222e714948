/*
 * Wraps a Slider in a user control with a reset-to-default button and a value label revealed on
 * hover or focus. Most properties pass straight through to the inner slider, so value, range and
 * orientation live only there. Slider changes are re-raised as ValueChanged, and the focus and
 * mouse handlers all go through ShowLabel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Meltazo
{
    /// <summary>
    /// Interaction logic for CTVSlider.xaml
    /// </summary>
    public partial class CTVSlider : UserControl
    {
        #region Properties
        private double _defaultval;
        public double DefaultValue
        {
            get { return _defaultval; }
            set
            {
                _defaultval = value;
                // The field is stored even without the button; the click handler reads the field,
                // not the Tag.
                if (DefaultButton != null)
                    DefaultButton.Tag = _defaultval;
            }
        }

        public double Value
        {
            get { return MainSlider.Value; }
            set { MainSlider.Value = value; }
        }

        public double MinValue
        {
            get { return MainSlider.Minimum; }
            set { MainSlider.Minimum = value; }
        }

        public double MaxValue
        {
            get { return MainSlider.Maximum; }
            set
            {
                MainSlider.Maximum = value;
                // Only a maximum of exactly 1 switches to steps of 0.1 and 0.01, and other maxima
                // leave the steps untouched. A StepSize set before MaxValue = 1 is overwritten
                // here.
                if (value == 1)
                {
                    MainSlider.LargeChange = 0.1;
                    MainSlider.SmallChange = 0.01;
                    MainSlider.TickFrequency = 0.01;
                }
            }
        }

        public double StepSize
        {
            get { return MainSlider.TickFrequency; }
            set { MainSlider.TickFrequency = value; }
        }

        public Orientation Orientation
        {
            get { return MainSlider.Orientation; }
            set { MainSlider.Orientation = value; }
        }

        private CTSliderValueType _slidervaluetype;
        public CTSliderValueType SliderValueType
        {
            get { return _slidervaluetype; }
            set
            {
                _slidervaluetype = value;
                ValueLabel.Tag = _slidervaluetype;
            }
        }

        /// <summary>
        /// Hidden by default so ShowLabel can reveal the label; any other value pins it in that
        /// state.
        /// </summary>
        private Visibility _valuelabelvisibility = Visibility.Hidden;
        public Visibility ValueLabelVisibility
        {
            get { return _valuelabelvisibility; }
            set
            {
                _valuelabelvisibility = value;
                ValueLabel.Visibility = value;
            }
        }

        public double ValueLabelWidth
        {
            // Reads the rendered ActualWidth but writes Width, so a read before layout gives 0.
            get { return ValueLabel.ActualWidth; }
            set { ValueLabel.Width = value; }
        }

        public Visibility DefaultButtonVisibility
        {
            get { return DefaultButton.Visibility; }
            set { DefaultButton.Visibility = value; }
        }

        #endregion

        #region Events
        public event RoutedPropertyChangedEventHandler<double> ValueChanged;
        /// <summary>
        /// Passes the inner slider's arguments on unchanged, with this control as sender.
        /// </summary>
        void MainSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) { if (ValueChanged != null) ValueChanged(this, e); }
        #endregion

        public CTVSlider()
        {
            InitializeComponent();
        }

        #region Methods
        private void DefaultButton_Click(object sender, RoutedEventArgs e)
        {
            // A default that was never set resets the slider to 0, which the slider clamps into
            // its range.
            MainSlider.Value = _defaultval;
        }

        private void ShowLabel(bool AShow)
        {
            // Acts only while the chosen visibility is Hidden, so a label set to Visible or
            // Collapsed is never toggled.
            if (_valuelabelvisibility == Visibility.Hidden)
            {
                if (AShow)
                    ValueLabel.Visibility = Visibility.Visible;
                else
                    ValueLabel.Visibility = Visibility.Hidden;
            }
        }
        #endregion

        #region "Event handlers"
        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            ShowLabel(true);
        }

        private void UserControl_LostFocus(object sender, RoutedEventArgs e)
        {
            ShowLabel(false);
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            ShowLabel(true);
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            ShowLabel(false);
        }
        #endregion
    }
}

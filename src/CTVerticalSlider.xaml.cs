/*
 * Wraps a Slider in a user control with a button that restores a stored default and a value label
 * revealed on hover or focus. Value, range and orientation are read and written on the inner
 * slider, not cached. Inner value changes re-surface as ValueChanged, and every focus and mouse
 * handler goes through ShowLabel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Meltazo
{
    /// <summary>
    /// Interaction logic for CTVerticalSlider.xaml
    /// </summary>
    public partial class CTVerticalSlider : UserControl
    {
        #region Properties

        private double _defaultval;
        public double DefaultValue
        {
            get { return _defaultval; }
            set
            {
                _defaultval = value;
                // The button may be absent; the value is kept in the field either way, and the
                // click handler reads only the field.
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
                // Exactly 1 is treated as a 0..1 scale: page step 0.1, arrow step and tick 0.01.
                // Any other maximum keeps the slider's existing steps.
                if (value == 1)
                {
                    MainSlider.LargeChange = 0.1;
                    MainSlider.SmallChange = 0.01;
                    MainSlider.TickFrequency = 0.01;
                }
            }
        }

        public Orientation Orientation
        {
            get { return MainSlider.Orientation; }
            set { MainSlider.Orientation = value; }
        }

        /// <summary>
        /// Hidden means hover and focus control the label; Visible or Collapsed fixes it.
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
            // ActualWidth is the laid-out width, 0 before layout, while the setter writes Width.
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
        /// Forwards with this control as sender; with no handler attached nothing is raised.
        /// </summary>
        void MainSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) { if (ValueChanged != null) ValueChanged(this, e); }
        #endregion

        public CTVerticalSlider()
        {
            InitializeComponent();
        }

        #region Methods
        private void DefaultButton_Click(object sender, RoutedEventArgs e)
        {
            // With no default set this is 0, and the slider clamps it into Minimum..Maximum.
            MainSlider.Value = _defaultval;
        }

        private void ShowLabel(bool AShow)
        {
            // A label made permanently visible or collapsed is left alone.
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

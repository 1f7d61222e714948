/*
 * Wraps a volume Slider and a mute toggle button in a user control, forwarding the slider's value,
 * range and change event and the button's clicks. The value label is shown on hover or focus
 * through ShowLabel; no visibility preference is stored, so showing always reveals it.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

namespace Meltazo
{
    /// <summary>
    /// Interaction logic for CTVolumeSlider.xaml
    /// </summary>
    public partial class CTVolumeSlider : UserControl
    {
        #region Properties

        public double VolumeValue
        {
            get { return MainSlider.Value; }
            set { MainSlider.Value = value; }
        }

        /// <summary>
        /// Setter only; the current minimum cannot be read back through this control.
        /// </summary>
        public double MinVolumeValue
        {
            set { MainSlider.Minimum = value; }
        }

        public double MaxVolumeValue
        {
            set
            {
                MainSlider.Maximum = value;
                // A 0..1 volume scale gets steps of 0.1 and 0.01, and other maxima keep the
                // existing steps.
                if (value == 1)
                {
                    MainSlider.LargeChange = 0.1;
                    MainSlider.SmallChange = 0.01;
                    MainSlider.TickFrequency = 0.01;
                }
            }
        }

        public bool IsMute
        {
            // IsChecked is nullable, so an indeterminate button reads as not muted.
            get { return MuteButton.IsChecked == true; }
            set { MuteButton.IsChecked = value; }
        }
        #endregion

        #region Events
        public event RoutedEventHandler MuteButtonClicked;
        /// <summary>
        /// Re-raised with this control as sender; the checked state is left to the button itself.
        /// </summary>
        void MuteButton_Click(object sender, RoutedEventArgs e) { if (MuteButtonClicked != null) MuteButtonClicked(this, e); }

        public event RoutedPropertyChangedEventHandler<double> ValueChanged;
        void MainSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) { if (ValueChanged != null) ValueChanged(this, e); }
        #endregion

        public CTVolumeSlider()
        {
            InitializeComponent();
        }

        #region Methods
        private void ShowLabel(bool AShow)
        {
            if (AShow)
                ValueLabel.Visibility = Visibility.Visible;
            else
                if (ValueLabel.Visibility == Visibility.Visible)
                    ValueLabel.Visibility = Visibility.Hidden;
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

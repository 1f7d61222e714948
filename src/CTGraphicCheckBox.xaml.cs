/*
 * Wraps an inner CheckBox with a text label and an optional logo image, and exposes its checked
 * state as a dependency property that is kept in step with the inner box. Bindings or styles that
 * set IsCheckedProperty reach the inner box through the change callback. A click on the inner box
 * writes its state back and then raises CheckBoxClick. The text and logo properties read and write
 * the child elements directly and keep no state of their own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Meltazo
{
    /// <summary>
    /// Interaction logic for CTGraphicCheckBox.xaml
    /// </summary>
    public partial class CTGraphicCheckBox : UserControl
    {
        /// <summary>
        /// Nullable so the inner box's indeterminate state can pass through, and the change
        /// callback is the only way a binding or style reaches MainCheckBox.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool?),
            typeof(CTGraphicCheckBox), new PropertyMetadata(OnIsCheckedChanged));

        private static void OnIsCheckedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((CTGraphicCheckBox)d).MainCheckBox.IsChecked = (bool?)e.NewValue;
        }

        public string CheckBoxText { get { return (string)ContentLabel.Content; } set { ContentLabel.Content = value; } }
        public bool CheckBoxLogoIsVisible
        {
            get { return LogoImage.Visibility == Visibility.Visible; }
            // Collapsed rather than Hidden, so a hidden logo gives up its layout space.
            set { LogoImage.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }
        public ImageSource CheckBoxLogo { get { return LogoImage.Source; } set { LogoImage.Source = value; } }
        public double CheckBoxLogoWidth { get { return LogoImage.Width; } set { LogoImage.Width = value; } }
        public double CheckBoxLogoHeight { get { return LogoImage.Height; } set { LogoImage.Height = value; } }

        /// <summary>
        /// The inner CheckBox is the source of the value; the dependency property is kept in sync
        /// with it in both directions.
        /// </summary>
        public bool? IsChecked { 
            get
            {
                return MainCheckBox.IsChecked;
            }
            set
            {
                MainCheckBox.IsChecked = value;
                // The property change callback then assigns the same value to MainCheckBox again,
                // which leaves it unchanged.
                SetValue(IsCheckedProperty, value);
            }
        }

        public event RoutedEventHandler CheckBoxClick;

        public CTGraphicCheckBox()
        {
            InitializeComponent();
        }
        private void MainCheckBox_Click(object sender, RoutedEventArgs e)
        {
            // SetCurrentValue keeps any binding on IsCheckedProperty in place while the clicked
            // state is recorded, and this runs before CheckBoxClick so handlers read the new
            // value.
            SetCurrentValue(IsCheckedProperty, MainCheckBox.IsChecked);
            if (CheckBoxClick != null)
                CheckBoxClick(this, e);
        }
    }
}

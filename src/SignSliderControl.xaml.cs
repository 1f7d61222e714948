/*
 * Wraps a Slider whose template contains positive and negative grids, adding min, max and title
 * labels and a highlight brush. Range setters also write the number into their labels, and
 * StepSize derives the small, tick and large changes. The brush is kept in a field and applied to
 * the template grids, which are found only once the control has loaded.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Meltazo
{
    /// <summary>
    /// Interaction logic for SignSliderControl.xaml
    /// </summary>
    public partial class SignSliderControl : UserControl
    {
        #region Properties
        /// <summary>
        /// Kept so a brush set before Loaded can be applied when the template grids are found.
        /// </summary>
        private SolidColorBrush _highlightedcolorbrush;

        public double Value
        {
            get { return (double)MainSlider.Value; }
            set { MainSlider.Value = value; }
        }

        public double MinValue
        {
            get { return (double)MainSlider.Minimum; }
            set
            {
                MainSlider.Minimum = value;
                // ToString uses the current culture, so a value like 0.5 may show with a comma.
                lblMinimum.Content = value.ToString();
            }
        }

        public double MaxValue
        {
            get { return (double)MainSlider.Maximum; }
            set
            {
                MainSlider.Maximum = value;
                lblMaximum.Content = value.ToString();
            }
        }

        public double StepSize 
        {
            get { return (double)MainSlider.TickFrequency; }
            set 
            { 
                // Zero is ignored, keeping the previous steps.
                if (value == 0)
                    return;
                MainSlider.SmallChange = value; 
                MainSlider.TickFrequency = value;
                // Large change is ten steps when a hundred steps fit under Maximum, else one step:
                // step 1 with Maximum 200 gives 10, and step 5 gives 5.
                if ((MainSlider.TickFrequency * 100) <= MainSlider.Maximum)
                    MainSlider.LargeChange = MainSlider.TickFrequency * 10;
                else
                    MainSlider.LargeChange = MainSlider.TickFrequency;
            }
        }
        
        public string Title
        {
            get { return (string)lblTitle.Content; }
            set { lblTitle.Content = value; }
        }

        public SolidColorBrush HighlightedColorBrush
        {
            get { return _highlightedcolorbrush; }
			set 
			{ 
				_highlightedcolorbrush = value;
				if (PositiveGrid != null)
					PositiveGrid.Background = value;
				if (NegativeGrid != null)
					NegativeGrid.Background = value;
            }
        }
        #endregion

        #region Events
        public event RoutedPropertyChangedEventHandler<double> ValueChanged;
        void MainSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) { if (ValueChanged != null) ValueChanged(this, e); }
        #endregion

        public SignSliderControl()
        {
            InitializeComponent();
        }

        Grid PositiveGrid;
        Grid NegativeGrid;

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // FindName returns null when the template has no part by that name, and the cast then
            // leaves the field null.
            PositiveGrid = (Grid)MainSlider.Template.FindName("GridPositive", MainSlider);
            if (PositiveGrid != null)
                PositiveGrid.Background = _highlightedcolorbrush;

            NegativeGrid = (Grid)MainSlider.Template.FindName("GridNegative", MainSlider);
            if (NegativeGrid != null)
                NegativeGrid.Background = _highlightedcolorbrush;
        }


    }
}

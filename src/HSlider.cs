/*
 * Wraps a slider with a value label and a default-reset button, forwarding range, value, step and
 * orientation to the inner slider and re-raising its ValueChanged with the control as sender. A
 * value-type setting is copied into the label's Tag, and focus or mouse hover shows the label
 * while its configured visibility is Hidden. A multi-value converter turns five bound numbers into
 * a Thickness whose left margin moves an element along a track to match a value's position, with a
 * fixed top margin.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Meltazo
{
  /// <summary>
  /// Interaction logic for HSlider.xaml
  /// </summary>
  public partial class CTHSlider : System.Windows.Controls.UserControl
  {
    public double DefaultValue
    {
      get { return this._defaultval; }
      set 
      {
        this._defaultval = value;
        // Without the button only the field is stored; its Tag is not filled in later by this
        // code.
        if (DefaultButton != null)
        {
          DefaultButton.Tag = this._defaultval;
        }

      }
    }
    private double _defaultval;

    public double Value
    {
      get { return this.MainSlider.Value; }
      set { this.MainSlider.Value = value; }
    }

    public double MinValue
    {
      get { return this.MainSlider.Minimum; }
      set { this.MainSlider.Minimum = value; }
    }

    public double MaxValue
    {
      get { return this.MainSlider.Maximum; }
      set { this.MainSlider.Maximum = value; }
    }

    public double StepSize
    {
      get { return this.MainSlider.TickFrequency; }
      // A zero step is ignored, and the result depends on Maximum at the time of the call, so
      // MaxValue should be set before StepSize.
      set 
      {
        if (value != 0)
        {

          // With Maximum of 1 or less the tick is at least Maximum/100, so Maximum 1 and step
          // 0.001 give a tick and small change of 0.01.
          if (MainSlider.Maximum <= 1.0)
          {
            MainSlider.TickFrequency = Math.Max(MainSlider.Maximum / 100.0, value);
            MainSlider.SmallChange = MainSlider.TickFrequency;
          }
          else
          {
            MainSlider.SmallChange = value;
            MainSlider.TickFrequency = value;
          }
          // Ten ticks per large change only when at least a hundred ticks fit under Maximum, e.g.
          // Maximum 200 with step 2 gives 20; otherwise one tick.
          if (MainSlider.TickFrequency * 100.0 <= MainSlider.Maximum)
          {
            MainSlider.LargeChange = MainSlider.TickFrequency * 10.0;
          }
          else
          {
            MainSlider.LargeChange = MainSlider.TickFrequency;
          }
        }
      }
    }

    public System.Windows.Controls.Orientation Orientation
    {
      get { return this.MainSlider.Orientation; } 
      set { this.MainSlider.Orientation = value; } 
    }

    public CTSliderValueType SliderValueType
    {
      get { return this._slidervaluetype; }
      set { this._slidervaluetype = value;
        this.ValueLabel.Tag = this._slidervaluetype;
      }
    }
    private CTSliderValueType _slidervaluetype;

    public System.Windows.Visibility ValueLabelVisibility
    {
      get { return this._valuelabelvisibility; }
      set
      {
        this._valuelabelvisibility = value;
        this.ValueLabel.Visibility = value;
      }
    }
    private System.Windows.Visibility _valuelabelvisibility = System.Windows.Visibility.Hidden;

    public double ValueLabelWidth
    {
      // Returns the rendered width, which can differ from the Width last assigned.
      get { return this.ValueLabel.ActualWidth; }
      set{this.ValueLabel.Width = value;}
    }

    public System.Windows.Visibility DefaultButtonVisibility
    {
      get{return DefaultButton.Visibility;}
      set{this.DefaultButton.Visibility = value;}
    }

    public System.Windows.Thickness ValueLabelMargin
    {
      get { return this.ValueLabel.Margin; }
      set { this.ValueLabel.Margin = value; }
    }


    public event RoutedPropertyChangedEventHandler<double> ValueChanged;
    public CTHSlider()
    {
      this.InitializeComponent();

    }
    #region private

    private void DefaultButton_Click(object sender, RoutedEventArgs e)
    {
      MainSlider.Value = this._defaultval;
    }

    /// <summary>
    /// Does nothing unless ValueLabelVisibility is Hidden, so an explicitly Visible or Collapsed
    /// label ignores focus and hover.
    /// </summary>
    private void ShowLabel(bool AShow)
    {
      if(this._valuelabelvisibility == System.Windows.Visibility.Hidden)
      {
        if(AShow)
        {
          ValueLabel.Visibility = System.Windows.Visibility.Visible;
        }
        else
        {
          ValueLabel.Visibility = System.Windows.Visibility.Hidden;
        }
      }
    }


    #endregion
    #region Events

    private void MainSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
      if (ValueChanged != null)
        ValueChanged(this, e);
    }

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

  public class SliderDefaultBtnPositionConverter : IMultiValueConverter
  {
    #region IMultiValueConverter Members

    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      Thickness Ret = new Thickness(0);
      if(values.Length == 5)
      {
        if(values[0] != null)
        {
          try
          {
            double OffSet = 13;
            // Odd adds one pixel when the first value is at least half of the span between the
            // second and third values.
            int Odd = ((System.Convert.ToDouble(values[0]) >= (System.Convert.ToDouble(values[2]) - System.Convert.ToDouble(values[1])) / 2.0) ? 1 : 0);

            // Left maps the fraction (v0 - v1) / (v2 - v1) onto the fourth value less 13 pixels at
            // each end, then shifts left by half the fifth value. Example: 50 in 0..100 over width
            // 226 with width 20 gives 0.5 * 200 - 10 + 13 + 1 = 104.
            Ret.Left = (System.Convert.ToDouble(values[0]) - System.Convert.ToDouble(values[1])) / (System.Convert.ToDouble(values[2]) - System.Convert.ToDouble(values[1])) * (System.Convert.ToDouble(values[3]) - 2.0 * OffSet)
              - System.Convert.ToDouble(values[4]) / 2.0 + OffSet + Odd;
            // The top offset is fixed regardless of input; right and bottom stay zero.
            Ret.Top = 25.0;

            Ret.Right = 0.0;
            Ret.Bottom = 0.0;
            return Ret;
          }
          catch(Exception)
          {
            return Ret;
          }
        }
      }
      return Ret;

    }

    /// <summary>
    /// Only one-way conversion is supported; converting back always throws.
    /// </summary>
    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException();
    }

    #endregion
  }
}

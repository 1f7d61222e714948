/*
 * Wraps a slider in a user control with a value label and a reset button, exposing the inner
 * slider's range, value, step and orientation as plain properties that forward to it. A stored
 * default value is copied into the button's Tag and written back to the slider when the button is
 * clicked. Slider value changes are re-raised through ValueChanged with this control as sender.
 * Focus and mouse-hover events show or hide the label, but only while its configured visibility is
 * Hidden.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Meltazo
{
  public partial class CTSlider : System.Windows.Controls.UserControl
  {
    public double DefaultValue
    {
      get { return this._defaultval; }
      // When DefaultButton is null only the field is stored, and nothing here copies it into the
      // Tag later.
      set
      {
        this._defaultval = value;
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
      // A zero step is ignored. The branches read the current Maximum, so MaxValue should be set
      // first; changing Maximum afterwards does not recompute these values.
      set
      {
        if (value != 0)
        {

          // For a range topping out at 1 or less the tick is raised to at least a hundredth of
          // Maximum: Maximum 0.5 with step 0.001 gives tick and small change 0.005.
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
          // LargeChange is ten ticks only when the range holds at least a hundred ticks: Maximum
          // 100 with step 1 gives 10, Maximum 50 with step 1 gives 1.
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

    /// <summary>
    /// The getter returns the rendered width, which can differ from the Width last set.
    /// </summary>
    public double ValueLabelWidth
    {
      get { return this.ValueLabel.ActualWidth; }
      set { this.ValueLabel.Width = value; }
    }

    public System.Windows.Visibility DefaultButtonVisibility
    {
      get { return DefaultButton.Visibility; }
      set { this.DefaultButton.Visibility = value; }
    }

    public System.Windows.Thickness ValueLabelMargin
    {
      get { return this.ValueLabel.Margin; }
      set { this.ValueLabel.Margin = value; }
    }


    public event RoutedPropertyChangedEventHandler<double> ValueChanged;
    public CTSlider()
    {
      this.InitializeComponent();

    }
    #region private

    /// <summary>
    /// Resets to the stored default, not to MinValue.
    /// </summary>
    private void DefaultButton_Click(object sender, RoutedEventArgs e)
    {
      MainSlider.Value = this._defaultval;
    }

    /// <summary>
    /// Acts only while ValueLabelVisibility is Hidden, its initial value; once it is set to Visible
    /// or Collapsed, focus and hover leave the label alone.
    /// </summary>
    private void ShowLabel(bool AShow)
    {
      if (this._valuelabelvisibility == System.Windows.Visibility.Hidden)
      {
        if (AShow)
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
}

// Stand-in for Microsoft.Samples.CustomControls.ColorPickerDialog (a colour-picker dialog that no
// package registry serves), with the members the lighting pages call: a small window where the
// alpha, red, green and blue values are picked with sliders or typed in, with a preview and
// OK/Cancel. ShowDialog() returns true on OK; SelectedColor is the picked colour.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Microsoft.Samples.CustomControls
{
    public class ColorPickerDialog : Window
    {
        private readonly Slider[] sliders = new Slider[4];  // A, R, G, B
        private readonly Rectangle preview = new Rectangle() { Height = 40, Margin = new Thickness(4) };
        private Color startingColor = Colors.White;

        public ColorPickerDialog()
        {
            Title = "Color";
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;

            StackPanel panel = new StackPanel() { Margin = new Thickness(8), Width = 280 };
            string[] names = { "A", "R", "G", "B" };
            for (int i = 0; i < sliders.Length; i++)
            {
                Slider slider = new Slider() { Minimum = 0, Maximum = 255, Value = 255, IsSnapToTickEnabled = true, TickFrequency = 1, VerticalAlignment = VerticalAlignment.Center };
                TextBox text = new TextBox() { Width = 40, Margin = new Thickness(6, 0, 0, 0) };
                text.SetBinding(TextBox.TextProperty, new Binding("Value") { Source = slider, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
                slider.ValueChanged += (s, e) => preview.Fill = new SolidColorBrush(SelectedColor);
                sliders[i] = slider;

                DockPanel row = new DockPanel() { Margin = new Thickness(4) };
                TextBlock label = new TextBlock() { Text = names[i], Width = 16, VerticalAlignment = VerticalAlignment.Center };
                DockPanel.SetDock(label, Dock.Left);
                DockPanel.SetDock(text, Dock.Right);
                row.Children.Add(label);
                row.Children.Add(text);
                row.Children.Add(slider);
                panel.Children.Add(row);
            }
            panel.Children.Add(preview);

            Button ok = new Button() { Content = "OK", IsDefault = true, Width = 80, Margin = new Thickness(4) };
            ok.Click += (s, e) => DialogResult = true;
            Button cancel = new Button() { Content = "Cancel", IsCancel = true, Width = 80, Margin = new Thickness(4) };
            StackPanel buttons = new StackPanel() { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            panel.Children.Add(buttons);

            Content = panel;
            StartingColor = startingColor;
        }

        /// <summary>
        /// The colour the dialog opens with.
        /// </summary>
        public Color StartingColor
        {
            get { return startingColor; }
            set
            {
                startingColor = value;
                sliders[0].Value = value.A;
                sliders[1].Value = value.R;
                sliders[2].Value = value.G;
                sliders[3].Value = value.B;
                preview.Fill = new SolidColorBrush(value);
            }
        }

        public Color SelectedColor
        {
            get { return Color.FromArgb((byte)sliders[0].Value, (byte)sliders[1].Value, (byte)sliders[2].Value, (byte)sliders[3].Value); }
        }

        public byte SelectedColorA { get { return SelectedColor.A; } }
        public byte SelectedColorR { get { return SelectedColor.R; } }
        public byte SelectedColorG { get { return SelectedColor.G; } }
        public byte SelectedColorB { get { return SelectedColor.B; } }
    }//ColorPickerDialog
}

/*
 * Asks for a preset name and validates it before closing. ShowAsSaveDialog stores the maximum
 * length and forbidden characters, then shows the window modally. The OK handler rejects names
 * with a forbidden character or longer than the maximum; only a successful OK sets DialogResult,
 * and the trimmed text is then returned through ANewName.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Meltazo
{
    public partial class SavePresetDialog : Window
    {
        /// <summary>
        /// Zero or less turns the length check off.
        /// </summary>
        int MaxCharLength;
        char[] InvalideChars;

        public SavePresetDialog()
        {
            InitializeComponent();
            txtPresetNameWarning.Visibility = System.Windows.Visibility.Hidden;
            // OK starts enabled only if the box already holds non-blank text; TextChanged keeps
            // this in step.
            btnSaveOK.IsEnabled = (tboxSaveName.Text.Trim() != "");
            tboxSaveName.Focus();
        }

        /// <summary>
        /// ANewName is written only when the dialog returns true; otherwise the caller's value
        /// stays as it was.
        /// </summary>
        public bool ShowAsSaveDialog(int AMaxLength, char[] AInvalidChars, ref string ANewName)
        {
            MaxCharLength = AMaxLength;
            InvalideChars = AInvalidChars;
            txtPresetNameWarning.Text = String.Format(MeltazoUtil.GetResourceString("resStrPresetNameWarning"), MaxCharLength);

            if (ShowDialog() == true)
            {
                ANewName = GetSaveName();
                return true;
            }
            return false;
        }

        private string GetSaveName()
        {
            // Trimming makes a name of only spaces count as empty, and surrounding spaces are
            // never returned.
            return tboxSaveName.Text.Trim();
        }

        private void btnSaveOK_Click(object sender, RoutedEventArgs e)
        {
            string newName = GetSaveName();
            // Characters are checked before length, so a name failing both shows only the
            // character warning.
            if ((InvalideChars != null) && newName.IndexOfAny(InvalideChars) >= 0)
            {
                MeltazoUtil.ShowMessageBox(String.Format(MeltazoUtil.GetResourceString("resStrPresetNameInvalidWarning"), ConvertCharArrayToStr(InvalideChars)),
                    App.AppTitle, MessageBoxButton.OK, MessageBoxResult.None);
                tboxSaveName.Focus();
                return;
            }
            if ((MaxCharLength > 0) && (newName.Length > MaxCharLength))
            {
                MeltazoUtil.ShowMessageBox(String.Format(MeltazoUtil.GetResourceString("resStrPresetNameWarning"), MaxCharLength),
                    App.AppTitle, MessageBoxButton.OK, MessageBoxResult.None);
                tboxSaveName.Focus();
                // Puts the caret at the end of the text.
                tboxSaveName.Select(tboxSaveName.Text.Length, 0);
                return;
            }
            DialogResult = true;
        }

        private string ConvertCharArrayToStr(char[] ACharArray)
        {
            string str = "";
            foreach (char c in ACharArray)
            {
                // Joins the characters with single spaces; example: '/' and ':' give "/ : ", which
                // Trim turns into "/ :".
                str = str + c + " ";
            }
            return str.Trim();
        }

        private void btnSaveCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void tboxSaveName_TextChanged(object sender, TextChangedEventArgs e)
        {
            string newName = GetSaveName();
            btnSaveOK.IsEnabled = (newName != "");
            // Shows the inline warning while the trimmed name is over the limit; before
            // ShowAsSaveDialog runs the limit is 0, so no warning appears.
            if ((MaxCharLength > 0) &&
                (newName.Length > MaxCharLength))
            {
                txtPresetNameWarning.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                txtPresetNameWarning.Visibility = System.Windows.Visibility.Hidden;
            }
        }



        private void gridDragMove_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only single clicks start a drag.
            if (e.ClickCount <= 1)
                DragWindow(sender, e);
        }

        private void DragWindow(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

    }
}

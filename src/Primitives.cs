/*
 * Two click-to-edit controls each show a text block, swap in an editor when it is clicked, and
 * swap back and raise a change event when editing ends. ClickToEditTextBox edits free text,
 * optionally limited to digits, and reports old and new strings through ValueChanged.
 * ClickToEditTextBoxCombox edits a macro event binding. For keyboard events it turns a key press
 * into a key name; for mouse events it picks a button from a combo box; it reports the chosen
 * numeric ID through EventIDChanged. Enter or loss of focus commits an edit.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Meltazo
{
    public partial class ClickToEditTextBox : UserControl
    {
        public ClickToEditTextBox()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(ClickToEditTextBox), new UIPropertyMetadata());
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly DependencyProperty MaxLengthProperty =
        DependencyProperty.Register("MaxLength", typeof(int), typeof(ClickToEditTextBox), new UIPropertyMetadata(256));
        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        public static readonly DependencyProperty DigitalInputProperty =
        DependencyProperty.Register("DigitalInput", typeof(bool), typeof(ClickToEditTextBox), new UIPropertyMetadata(false));
        public bool DigitalInput
        {
            get { return (bool)GetValue(DigitalInputProperty); }
            set { SetValue(DigitalInputProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<string> ValueChanged;

        /// <summary>
        /// The text is trimmed, and with DigitalInput on every inner space is also removed (" 1 2 "
        /// becomes "12"). An empty result keeps the editor open and returns keyboard focus to it,
        /// so an empty string is never committed here.
        /// </summary>
        private void texbox_LostFocus(object sender, RoutedEventArgs e)
        {
            // user is done editing
            string strTrim = texbox.Text.Trim();

            if(this.DigitalInput == true)
                strTrim = strTrim.Replace(" ", "");
            
            if (String.IsNullOrEmpty(strTrim) == true)
            {
                this.Dispatcher.BeginInvoke((Action)(() => { Keyboard.Focus(texbox); }), DispatcherPriority.Render);
            }
            else
            {
                // display text
                texblk.Visibility = Visibility.Visible;
                texbox.Visibility = Visibility.Hidden;

                // The args are built before Text is assigned, so OldValue holds the previous text.
                var e1 = new RoutedPropertyChangedEventArgs<string>(this.Text, strTrim);
                this.Text = strTrim;
                ValueChanged(this, e1);
            }
        }

        /// <summary>
        /// All existing text is selected, so typing replaces it.
        /// </summary>
        private void texblk_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // user wants to edit text
            texblk.Visibility = Visibility.Hidden;
            texbox.Visibility = Visibility.Visible;

            // force keyboard focus, previous MouseDown doesn't give the keyboard focus automatically
            this.Dispatcher.BeginInvoke((Action)(() => { Keyboard.Focus(texbox); }), DispatcherPriority.Render);
            texbox.SelectAll();
        }

        /// <summary>
        /// Typed input is filtered only when DigitalInput is on; each composition must be digits
        /// 0-9 alone, so "7" passes while "7a" or "-" is rejected.
        /// </summary>
        private void PrevTxtInput_texbox(object sender, TextCompositionEventArgs e)
        {
            if (this.DigitalInput == false)
            {
                e.Handled = false;
                return;
            }            

            e.Handled = !IsTextAllowed(e.Text);
        }

        private static bool IsTextAllowed(String text)
        {
            Regex regex = new Regex("[^0-9]");
            return !regex.IsMatch(text);
        }

        /// <summary>
        /// Enter commits by calling the lost-focus handler directly; that handler never reads its
        /// event arguments, so null is passed.
        /// </summary>
        private void TextBoxKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e == null)
                return;

            if (e.Key == Key.Return)
            {
                this.texbox_LostFocus(sender, null);
            }
        }
    }




    public partial class ClickToEditTextBoxCombox : UserControl
    {
        public ClickToEditTextBoxCombox()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(ClickToEditTextBoxCombox), new UIPropertyMetadata());
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        #region EventType
        public static readonly DependencyProperty EventTypeProperty =
            DependencyProperty.Register("EventType", typeof(CTMacroMgr.CTMACROMGRHOOKTYPE), typeof(ClickToEditTextBoxCombox), new UIPropertyMetadata());
        /// <summary>
        /// Chooses which editor a click opens: Keyboard opens the text box, Mouse the combo box,
        /// and Unknown leaves the text block showing.
        /// </summary>
        public CTMacroMgr.CTMACROMGRHOOKTYPE EventType
        {
            get { return (CTMacroMgr.CTMACROMGRHOOKTYPE)GetValue(EventTypeProperty); }
            set { SetValue(EventTypeProperty, value); }
        }

        #endregion // EventType

        #region EventID
        public static readonly DependencyProperty EventIDProperty =
            DependencyProperty.Register("EventID", typeof(UInt32), typeof(ClickToEditTextBoxCombox), new UIPropertyMetadata());

        /// <summary>
        /// This control never assigns it; EventIDChanged carries the current value as OldValue and
        /// the newly chosen ID as NewValue.
        /// </summary>
        public UInt32 EventID
        {
            get
            {
                return (UInt32)GetValue(EventIDProperty);
            }
            set
            {
                SetValue(EventIDProperty, value);
            }
        }

        public event RoutedPropertyChangedEventHandler<UInt32> EventIDChanged;

        #endregion // EventID

        private void texblk_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // user wants to edit text
            if (this.EventType == CTMacroMgr.CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Unknown)
                return;

            texblk.Visibility = Visibility.Hidden;

            if (this.EventType == CTMacroMgr.CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Keyboard)
            {
                texbox.Visibility = Visibility.Visible;

                // force keyboard focus, previous MouseDown doesn't give the keyboard focus automatically
                this.Dispatcher.BeginInvoke((Action)(() => { Keyboard.Focus(texbox); }), DispatcherPriority.Render);
                texbox.SelectAll();
            }
            else if (this.EventType == CTMacroMgr.CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Mouse)
            {
                combox.Visibility = Visibility.Visible;
                bManualSelection = false; // 防止設定 combox.SelectedIndex 時會觸發 sel_comboxMouseButton 錯誤處理
                // IDs of 7 and above sit two entries lower in the combo box: EventID 7 selects
                // entry 5, while EventID 3 selects entry 3. The selection handlers apply the
                // reverse shift.
                if (EventID >= 7)
                    combox.SelectedIndex = (int)(EventID - 2);
                else
                    combox.SelectedIndex = (int)EventID;

                // force keyboard focus, previous MouseDown doesn't give the keyboard focus automatically
                this.Dispatcher.BeginInvoke((Action)(() => { Keyboard.Focus(combox); }), DispatcherPriority.Render);
            }
        }

        /// <summary>
        /// Captures the pressed key instead of typed text. Any key, including Alt combinations
        /// reported as Key.System, replaces the box's content with that key's display name.
        /// </summary>
        private void PrvKeyDown_texbox(object sender, KeyEventArgs e)
        {
            e.Handled = true; // Setting to true prevents the textbox from dispalying other precessing chars.

            System.Windows.Input.Key keyReal = (e.Key == Key.System) ? e.SystemKey : e.Key;
            string strKeyName = MacrosUtil.GetCharFromVirtualKey(keyReal);
            texbox.Text = strKeyName;
        }

        /// <summary>
        /// True by default; it is cleared just before code sets SelectedIndex, so
        /// sel_comboxMouseButton skips that one change and sets the flag back.
        /// </summary>
        private bool bManualSelection = true;
        /// <summary>
        /// Entries 5 and up map to IDs two higher (entry 5 gives 7, entry 4 gives 4). The text
        /// block then shows the button's name, and EventIDChanged reports the ID.
        /// </summary>
        private void sel_comboxMouseButton(object sender, SelectionChangedEventArgs e)
        {
            // combox 由畫面上之滑鼠點選造成的事件是 bManualSelection 是 true
            // combox 由程式設定是 bManualSelection 是 false
            
            if (bManualSelection == false)
            {
                bManualSelection = true;
                return;
            }

            UInt32 nIndex = (UInt32)combox.SelectedIndex;
            if (combox.SelectedIndex >= 5)
                nIndex = (UInt32)combox.SelectedIndex + 2;

            texblk.Text = MacrosUtil.GetButtonNameFromIndex((CTHIDRpALibrary.CTMOUSE_ButtonIndex)nIndex);

            texblk.Visibility = Visibility.Visible;
            combox.Visibility = Visibility.Hidden;

            var e1 = new RoutedPropertyChangedEventArgs<UInt32>(this.EventID, nIndex);
            EventIDChanged(this, e1);
        }

        /// <summary>
        /// Runs the same index shift when the drop-down closes, so EventIDChanged fires even if the
        /// selection did not change.
        /// </summary>
        private void close_comboxMouseButton(object sender, EventArgs e)
        {
            UInt32 nIndex = (UInt32)combox.SelectedIndex;
            if (combox.SelectedIndex >= 5)
                nIndex = (UInt32)combox.SelectedIndex + 2;

            texblk.Text = MacrosUtil.GetButtonNameFromIndex((CTHIDRpALibrary.CTMOUSE_ButtonIndex)nIndex);

            texblk.Visibility = Visibility.Visible;
            combox.Visibility = Visibility.Hidden;

            var e1 = new RoutedPropertyChangedEventArgs<UInt32>(this.EventID, nIndex);
            EventIDChanged(this, e1);
        }

        /// <summary>
        /// The captured key name is shown unchanged and converted back to a numeric key ID by
        /// MacrosUtil.GetKeyIndexFromName before it is reported.
        /// </summary>
        private void texbox_LostFocus(object sender, RoutedEventArgs e)
        {
            // user is done editing
            texblk.Visibility = Visibility.Visible;
            texbox.Visibility = Visibility.Hidden;
            
            // 把輸入字體傳送出去，再查換成 ID
            texblk.Text = texbox.Text;
            UInt32 nID = (UInt32)MacrosUtil.GetKeyIndexFromName(texblk.Text);

            var e1 = new RoutedPropertyChangedEventArgs<UInt32>(this.EventID, nID);
            EventIDChanged(this, e1);
        }

        /// <summary>
        /// Restores display mode with the current selection's button name but raises no event,
        /// leaving reporting to the selection and close handlers.
        /// </summary>
        private void combox_LostFocus(object sender, RoutedEventArgs e)
        {
            // user is done editing
            UInt32 nIndex = (UInt32)combox.SelectedIndex;
            if (combox.SelectedIndex >= 5)
                nIndex = (UInt32)combox.SelectedIndex + 2;

            texblk.Text = MacrosUtil.GetButtonNameFromIndex((CTHIDRpALibrary.CTMOUSE_ButtonIndex)nIndex);

            combox.Visibility = Visibility.Hidden;
            texblk.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Enter commits the captured key through the text box's lost-focus handler.
        /// </summary>
        private void TextBoxKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e == null)
                return;

            if (e.Key == Key.Return)
            {
                this.texbox_LostFocus(sender, null);
            }
        }
    }
}

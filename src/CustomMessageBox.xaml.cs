/*
 * Shows a modal message box whose buttons are built at run time from a MessageBoxButton value; its
 * result is the one stored on the clicked button. ShowDialogWith fills in the caption and text,
 * records which result marks the default button, builds the buttons, and then blocks in ShowDialog
 * until a button or btnClose closes the window. Dragging the title grid moves the window, and two
 * helpers look up local resources, returning null or 0 when a lookup fails.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Meltazo
{
    /// <summary>
    /// Interaction logic for CustomMessageBox.xaml
    /// </summary>
    public partial class CustomMessageBox : Window
    {
        /// <summary>
        /// Set only by a button click; on a new instance it stays MessageBoxResult.None if btnClose
        /// closes the window, while a reused instance keeps its earlier result.
        /// </summary>
        MessageBoxResult MsgBoxResult;
        /// <summary>
        /// The button whose result equals this value becomes the default; with the None default, no
        /// button matches.
        /// </summary>
        MessageBoxResult DefMsgBoxResult;

        public CustomMessageBox()
        {
            InitializeComponent();
        }

        public MessageBoxResult ShowDialogWith(string AMessageBoxText, string ACaption, MessageBoxButton AButton,
                                        MessageBoxResult aDefBut = MessageBoxResult.None)
        {
            // set main title and message body
            lblMainTitle.Content = ACaption;
            tbMessage.Text = AMessageBoxText;

            DefMsgBoxResult = aDefBut;

            // message box buttons definition
            InitializeButtons(AButton);

            // Blocks until the window closes, so the result is read only after a click or
            // btnClose.
            ShowDialog();
            return MsgBoxResult;
        }

        private void gridTitle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragWindow(sender, e);
        }

        private void DragWindow(object sender, MouseButtonEventArgs e)
        {
            // Drag the window when this occurs
            DragMove();
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        // message box buttons
        private void InitializeButtons(MessageBoxButton AButton)
        {
            // Cleared first, so that a reused instance does not keep buttons from an earlier call.
            gridButtons.Children.Clear();

            switch (AButton)
            {
                case MessageBoxButton.OK:
                    CreateControlButton(MeltazoUtil.GetResourceString("resStrOK"), MessageBoxResult.OK);
                    break;
                case MessageBoxButton.OKCancel:
                    CreateControlButton(MeltazoUtil.GetResourceString("resStrOK"), MessageBoxResult.OK);
                    CreateControlButton(MeltazoUtil.GetResourceString("resStrCancel"), MessageBoxResult.Cancel);
                    break;
                case MessageBoxButton.YesNo:
                    CreateControlButton(MeltazoUtil.GetResourceString("resStrYes"), MessageBoxResult.Yes);
                    CreateControlButton(MeltazoUtil.GetResourceString("resStrNo"), MessageBoxResult.No);
                    break;
                case MessageBoxButton.YesNoCancel:
                    CreateControlButton(MeltazoUtil.GetResourceString("resStrYes"), MessageBoxResult.Yes);
                    CreateControlButton(MeltazoUtil.GetResourceString("resStrNo"), MessageBoxResult.No);
                    CreateControlButton(MeltazoUtil.GetResourceString("resStrCancel"), MessageBoxResult.Cancel);
                    break;
            }
        }
        /// <summary>
        /// Buttons appear in gridButtons in the order of the calls, for example Yes, No, Cancel.
        /// </summary>
        private void CreateControlButton(string AText, MessageBoxResult AMsgBoxResult, bool AIsDefault = false)
        {
            Button newButton = new Button();

            newButton.Style = GetLocalResourceStyle("MessageBoxButtonStyle");
            newButton.Content = AText;
            // The result is carried in Tag and read back by OnControlButtonClick.
            newButton.Tag = AMsgBoxResult;
            newButton.IsDefault = (AMsgBoxResult == DefMsgBoxResult);
            newButton.Click += OnControlButtonClick;

            gridButtons.Children.Add(newButton);
        }
        private void OnControlButtonClick(object sender, RoutedEventArgs e)
        {
            // The window closes even if the sender or its Tag is not as expected, and MsgBoxResult
            // then keeps its old value.
            if (sender is System.Windows.Controls.Button)
            {
                if ((((System.Windows.Controls.Button)sender).Tag is MessageBoxResult))
                {
                    MsgBoxResult = (MessageBoxResult)((System.Windows.Controls.Button)sender).Tag;
                }
            }
            Close();
        }

        /// <summary>
        /// FindResource throws when the key is missing, and the cast throws for a non-Style value;
        /// both cases return null instead.
        /// </summary>
        public Style GetLocalResourceStyle(string ResName)
        {
            Style temp = null;

            try { temp = (Style)FindResource(ResName); }
            catch (Exception) { }

            return temp;
        }

        /// <summary>
        /// Returns 0 for a missing key or for a value that is not a boxed double.
        /// </summary>
        public double GetLocalResourceDouble(string ResName)
        {
            double temp = 0;

            try { temp = (double)FindResource(ResName); }
            catch (Exception) { }

            return temp;
        }
    }
}

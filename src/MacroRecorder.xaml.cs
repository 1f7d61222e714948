/*
 * Provides a dialog for recording, browsing and editing input macros that are stored as .mac files
 * in one folder. The macro list shares its collection with the caller. The step list is rebuilt
 * from whatever a MacrosMgr instance holds, and that manager does all recording, editing, import
 * and export. While recording, the manager calls CBMacroHookEvent for each captured event and
 * CBMacroStatusEvent when a buffer fills or a hook stops. Every edit follows the same order:
 * change the manager's events, export them to the selected macro's file, then re-import that file
 * with RefreshRecorder so the rows and event indices match the manager again. A macro must
 * therefore be selected before any step edit, and the callbacks stay registered until
 * click_btnClose removes them.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Windows.Shapes;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace Meltazo
{
    /// <summary>
    /// Interaction logic for MacroRecorder.xaml
    /// </summary>
    public partial class MacroRecorder : Window
    {
        #region " CONTROL DESIGN TIME DEFINITIONS "

        /// <summary>
        /// Lowest delay in milliseconds accepted by the constant-delay box and by per-step delay
        /// edits. Blank or non-numeric input and smaller values are replaced by it. It is also the
        /// delay given to an inserted step when constant delay is off.
        /// </summary>
        public const uint MIN_REC_DELAY = 1;
        /// <summary>
        /// Highest delay in milliseconds, the largest unsigned 16-bit value; larger entries are
        /// lowered to it, so typing 70000 leaves 65535.
        /// </summary>
        public const uint MAX_REC_DELAY = 65535;
        #endregion " CONTROL DESIGN TIME DEFINITIONS "


        #region " PRIVATE VARIABLES "
        /// <summary>
        /// Mirrors the three record-source checkboxes as they change. Starting a recording reads
        /// the checkboxes themselves, not this object.
        /// </summary>
        private RecMode recMode = new RecMode();
        /// <summary>
        /// Holds the events of one macro at a time, which is why each selection change or refresh
        /// calls ClearAllEvents before importing another file.
        /// </summary>
        private MacrosMgr macrosMgr;

        /// <summary>
        /// Folder in which AddNewRecording builds the paths of new macro files.
        /// </summary>
        private string MacrosPath = "";
        #endregion " PRIVATE VARIABLES "


        #region " PUBLIC VARIABLES "

        /// <summary>
        /// The caller's own collection, so macros added or deleted here also appear in the caller's
        /// list.
        /// </summary>
        public ObservableCollection<MacRecords> MacrosList;

        /// <summary>
        /// Name of the selected macro, or empty when nothing is selected.
        /// </summary>
        public string strLastSelectedMacros = "";
        /// <summary>
        /// Index of the selected macro, -1 for none. The caller may set it before the window is
        /// shown, and mouseDown_listBoxMacros compares it with the current selection.
        /// </summary>
        public int iSelectedMacro = -1;

        /// <summary>
        /// Rows shown in the step list, with an event row for each recorded event and a delay row
        /// between each pair. Three events give five rows: e0, d0, e1, d1, e2. A delay row has hook
        /// type Unknown, key index uint.MaxValue and the eventIdx of the event before it.
        /// </summary>
        public ObservableCollection<RECStep> RECStepsList = new ObservableCollection<RECStep>();
        public ObservableCollection<MixedRECStep> mixedRECSteps = new ObservableCollection<MixedRECStep>();


        #region " DEVICE TYPE "
        public DeviceType devType;
        #endregion " DEVICE TYPE "

        public CTHIDRpALibrary.ICTHIDRpA HIDCtrl;

        /// <summary>
        /// Set for the whole run of AddNewRecording, so a second call that arrives while one is
        /// still running returns at once and does not add a second macro.
        /// </summary>
        public bool bAddingRecording = false;

        /// <summary>
        /// True once the trailing button-up step of a stopped recording has been dealt with.
        /// click_RECButton clears it on stop, and CBMacroStatusEvent sets it after removing that
        /// step, so the removal happens at most once per stop.
        /// </summary>
        public bool bRemovedLastLC = true;

        #endregion " PUBLIC VARIABLES "


        #region " CONSTRUCTOR / DESTROCTOR "

        /// <summary>
        /// Builds only the UI. No manager or macro list is attached, so the handlers that use
        /// macrosMgr or MacrosList cannot run on this instance.
        /// </summary>
        public MacroRecorder()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The recording, step and extra step lists are bound first, then the item style is
        /// extended, the callbacks are registered and the stored delay settings are shown.
        /// </summary>
        public MacroRecorder(MacrosMgr macMgr, string AMacrosPath, ref ObservableCollection<MacRecords> AMacrosList)
        {
            InitializeComponent();

            macrosMgr = macMgr;
            MacrosPath = AMacrosPath;
            MacrosList = AMacrosList;
            listBoxMacros.ItemsSource = MacrosList;



            listBoxRECSteps.ItemsSource = RECStepsList;
            listBoxMixedRECSteps.ItemsSource = mixedRECSteps;

            // Extends the step list's item style from XAML so that each row accepts drops and
            // reports left-button presses. The style is then assigned back to the list.
            Style s = listBoxRECSteps.ItemContainerStyle;
            s.Setters.Add(new Setter(UIElement.AllowDropProperty, true));
            s.Setters.Add(new EventSetter(UIElement.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(this.s_PreviewMouseLeftButtonDown)));
            s.Setters.Add(new EventSetter(ListBoxItem.DropEvent, new DragEventHandler(this.listbox1_Drop)));
           
            listBoxRECSteps.ItemContainerStyle = s;



            // From here on, the manager calls back into this window for every captured event and
            // every hook status change. click_btnClose removes both callbacks.
            macrosMgr.SetCBFnMacroHookEvent(new MacrosMgr.PFNCBMacroHookEvent(CBMacroHookEvent));
            macrosMgr.SetCBFnMacroStatusEvent(new MacrosMgr.PFNCBMacroStatusEvent(CBMacroStatusEvent));

            // Get Default Settings 
            macrosMgr.GetCurrentDefaultSettings();

            // Ticks the constant-delay box only when the manager's stored delay type is constant,
            // and shows the stored delay value whichever type is active.
            checkbox_InsertDelay.IsChecked = (macrosMgr.eDelayType == CTMacroMgr.CTMACROMGRCFGDELAYTYPE.CTMACROMGRCFGDELAYTYPE_ConstantDelay) ? true : false;
            textbox_Delay.Text = macrosMgr.dwConstantDelayInMs.ToString();

            // The three header labels are shown in upper case whatever text the XAML gives them.
            lbWindowTitle.Content = lbWindowTitle.Content.ToString().ToUpper();
            lblSubTitleMacroRecs.Content = lblSubTitleMacroRecs.Content.ToString().ToUpper();
            lblSubTitleRecMode.Content = lblSubTitleRecMode.Content.ToString().ToUpper();

            // The tooltip shows the accepted range, for example "[1~65535]".
            textbox_Delay.ToolTip = "[" + MIN_REC_DELAY + "~" + MAX_REC_DELAY + "]";

            // The pages set iSelectedMacro after construction and before ShowDialog, so the
            // chosen recording is selected once the window has loaded.
            Loaded += (sender, args) => listBoxMacros.SelectedIndex = iSelectedMacro;

        }

        #endregion " CONSTRUCTOR / DESTROCTOR "


        #region " UI EVENT HANDLERS "

        /// <summary>
        /// An active recording is stopped before the callbacks are removed, so no hook event
        /// arrives after the window has stopped listening. The removal passes new delegates built
        /// from the same two methods.
        /// </summary>
        private void click_btnClose(object sender, RoutedEventArgs e)
        {

            if (macrosMgr.fRecording)
            {
                macrosMgr.StopRecording();
                btnREC.IsChecked = false;
            }
            macrosMgr.UnSetCBFnMacroHookEvent(new MacrosMgr.PFNCBMacroHookEvent(CBMacroHookEvent));
            macrosMgr.UnSetCBFnMacroStatusEvent(new MacrosMgr.PFNCBMacroStatusEvent(CBMacroStatusEvent));
            Close();
        }

        private void s_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        private void listbox1_Drop(object sender, DragEventArgs e)
        {
        }
        #region " SET DEVICE TYPE "

        /// <summary>
        /// Stores the device type given by the caller.
        /// </summary>
        public void SetDeviceType(DeviceType dt)
        {
            devType = dt;
        }
        #endregion " SET DEVICE TYPE "


        #region " MOUSE DRAG, CLOSE "

        /// <summary>
        /// Pressing the left button on the title grid lets the user drag the window. DragMove needs
        /// the left button held down, which is the case inside this handler.
        /// </summary>
        private void grdTitle_MouseLBtnDown(object sender, MouseButtonEventArgs e)
        {
            DragWindow(sender, e);
        }

        private void DragWindow(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// Closes the window straight away. Stopping a recording and removing the callbacks are
        /// done in click_btnClose.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion " MOUSE DRAG, CLOSE "


        #region " MACROS RECORDINGS UI - CLICK EVENT HANDLERS "

        /// <summary>
        /// Both overloads come from a user action, so they leave bAuto false and the inline name
        /// editor opens.
        /// </summary>
        private void click_AddNewRecording(object sender, MouseButtonEventArgs e)
        {
            AddNewRecording();
        }

        private void click_AddNewRecording(object sender, RoutedEventArgs e)
        {
            AddNewRecording();
        }

        /// <summary>
        /// Adds a macro named "Macro" plus the first free number and selects it. With bAuto true,
        /// as when a recording starts with nothing selected, the name editor is not opened.
        /// </summary>
        private void AddNewRecording(bool bAuto = false)
        {

            if (bAddingRecording)
                return;

            bAddingRecording = true;

            string strNewMacroName = "";
            string strNewMacroPath = "";

            int iMacroNumber = 0;

            // Numbers are tried from 1 upward until neither a file nor a list entry uses the name.
            // For example, if Macro1.mac is on disk and Macro2 is only in the list, 1 and 2 are
            // skipped and Macro3 is chosen.
            do
            {
                iMacroNumber++;
                strNewMacroName = string.Format("Macro" + iMacroNumber.ToString());
                // Only the path is built here. The .mac file is first written when the manager
                // exports to it, such as when a recording stops.
                strNewMacroPath = System.IO.Path.Combine(MacrosPath, string.Format("{0}{1}", strNewMacroName, ".mac"));
            } while (System.IO.File.Exists(strNewMacroPath) || MacrosList.FirstOrDefault(r => r.recName == strNewMacroName) != null);

            // The new macro is inserted at the top and selected. That selection change fires
            // selChanged_listBoxMacros, which clears the steps and, as the macro's file does not
            // exist yet, loads none.
            MacrosList.Insert(0, new MacRecords(strNewMacroName, strNewMacroPath));
            listBoxMacros.SelectedIndex = 0;

            if (!bAuto)
            {
                // The container for index 0 is made at the next layout pass, so it is taken when
                // the generator reports it. The Loaded handler then opens the inline name editor
                // once the item has been drawn.
                listBoxMacros.ItemContainerGenerator.StatusChanged += new EventHandler(ItemContainerGenerator_StatusChanged);
            }

            // The new macro starts with no rows and no events in the manager, so a recording that
            // follows begins empty.
            RECStepsList.Clear();

            macrosMgr.ClearAllEvents();

            // The guard is released only after the list and the manager have both been cleared.
            bAddingRecording = false;
        }
        /// <summary>
        /// This can fire several times while containers are built. It reacts only once they are
        /// generated, and then unsubscribes so it runs once for each added macro.
        /// </summary>
        private void ItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            if (this.listBoxMacros.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                this.listBoxMacros.ItemContainerGenerator.StatusChanged -= new EventHandler(ItemContainerGenerator_StatusChanged);
                // With the list scrolled down, the top row gets no container and no editor opens.
                ListBoxItem lbiTemp = listBoxMacros.ItemContainerGenerator.ContainerFromIndex(0) as ListBoxItem;
                if (lbiTemp != null)
                    lbiTemp.Loaded += new RoutedEventHandler(MacroListBoxItem_Loaded);
            }
        }

        /// <summary>
        /// Unsubscribes first, so the editor opens only on the row's first load and not every time
        /// the container loads again. The display TextBlock is hidden and the TextBox shown in its
        /// place.
        /// </summary>
        private void MacroListBoxItem_Loaded(object sender, RoutedEventArgs e)
        {
            (sender as ListBoxItem).Loaded -= new RoutedEventHandler(MacroListBoxItem_Loaded);
            
            var ctb = VisualTreeHelpers.FindChild<ClickToEditTextBox>(sender as ListBoxItem);
            var txt = VisualTreeHelpers.FindChild<TextBlock>(ctb);
            txt.Visibility = Visibility.Hidden;
            var tbox = VisualTreeHelpers.FindChild<TextBox>(ctb);
            tbox.Visibility = Visibility.Visible;
            // Focus and select-all are queued at Input priority so that they run after the TextBox
            // has been made visible and can take focus. The whole default name is then selected,
            // ready to be typed over.
            tbox.Dispatcher.BeginInvoke(
            System.Windows.Threading.DispatcherPriority.Input,
            new System.Threading.ThreadStart(() =>
            {
                tbox.Focus();
                tbox.SelectAll();
            }));
        }
        /// <summary>
        /// The row's DataContext is the macro, so the bin button deletes its own row's macro
        /// whichever macro is selected. The file is removed from disk before the entry leaves the
        /// list, and nothing changes unless the user answers Yes.
        /// </summary>
        private void click_btnMacrosListThrashbin(object sender, RoutedEventArgs e)
        {
            Button bs = (Button)sender;
            MacRecords mcr = (MacRecords)bs.DataContext;
            int idx = MacrosList.IndexOf(mcr);

            // The resource string is used as a format pattern, with the macro name filling its
            // placeholder.
            string strContent = string.Format(MeltazoUtil.GetResourceString("resStrDeleteThisPresetName"), mcr.recName);
            MessageBoxResult messageBoxResult = MeltazoUtil.ShowMessageBox(strContent, this.Title, MessageBoxButton.YesNo, MessageBoxResult.Yes);

            if (messageBoxResult == MessageBoxResult.Yes)
            {
                File.Delete(mcr.recPath);
                MacrosList.Remove(mcr);
            }
        }

        /// <summary>
        /// After confirmation the rows and the manager's events are cleared. The insert button is
        /// hidden because no step row is selected any more.
        /// </summary>
        private void click_btnClearAll(object sender, RoutedEventArgs e)
        {
            string strContent = string.Format(MeltazoUtil.GetResourceString("resStrClearAllConfirmation"));
            MessageBoxResult messageBoxResult = MeltazoUtil.ShowMessageBox(strContent, this.Title, MessageBoxButton.YesNo, MessageBoxResult.Yes);
            if (messageBoxResult == MessageBoxResult.Yes)
            {
                RECStepsList.Clear();

                macrosMgr.ClearAllEvents();

                btnInsertStep.Visibility = Visibility.Hidden;

                // When a macro is selected, its file is overwritten with the now empty event set,
                // so the clearing is saved.
                if (listBoxMacros.SelectedIndex != -1)
                    macrosMgr.ExportToFile(MacrosList[listBoxMacros.SelectedIndex].recPath);
            }
        }

        /// <summary>
        /// Loads the steps of the newly selected macro into both the manager and the rows. A
        /// selection of -1 clears everything.
        /// </summary>
        private void selChanged_listBoxMacros(object sender, SelectionChangedEventArgs e)
        {
            iSelectedMacro = (sender as ListBox).SelectedIndex;

            
            if (iSelectedMacro == -1)
            {
                RECStepsList.Clear();

                macrosMgr.ClearAllEvents();
                strLastSelectedMacros = "";
                
                return;
            }

            MacRecords mcr = (MacRecords)(sender as ListBox).SelectedItem;

            strLastSelectedMacros = mcr.recName;
            // The name is given to the manager before the import, so later exports carry this
            // macro's name.
            macrosMgr.strMacroName = strLastSelectedMacros;
            
            // The previous macro's events are dropped before the import, because the manager holds
            // only one macro.
            macrosMgr.ClearAllEvents();
            RECStepsList.Clear();

            btnInsertStep.Visibility = Visibility.Hidden;

            // A macro with no file yet has no steps; it is only named as the current macro.
            if (!File.Exists(mcr.recPath))
                return;

            // Import fills the manager from the file and returns the macro data. The rows below
            // are built from that data, not read back from the manager.
            CTMacroMgr.CTMACROMGRMACRODATA macrosStruct = macrosMgr.ImportFromFile(mcr.recPath);
            
            // Uses the row layout of RECStepsList. With three events, i=0 adds e0, i=1 adds d0
            // then e1, and i=2 adds d1 then e2.
            for ( int i = 0; i < macrosStruct.dwNumMacroKeys; i++)
            {
                if (i != 0)
                {
                    // The delay row in front of event i shows the delay stored on event i-1 and
                    // takes i-1 as its index. Deleting or editing that delay therefore targets
                    // event i-1.
                    RECStepsList.Add(new RECStep(Convert.ToUInt32(i - 1), 
                                                                        CTMacroMgr.CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Unknown,
                                                                        uint.MaxValue,
                                                                        Convert.ToDouble(macrosStruct.stEventData[i - 1].dwEventDelayMs),
                                                                        CTMacroMgr.CTMACROMGREVENTACTION.CTMACROMGRCFGEVENTACTION_Unknown));
                }

                // Event rows show the stored event code and a duration of 0, because their delay
                // is carried by the row that follows.
                RECStepsList.Add(new RECStep(Convert.ToUInt32(i), 
                                                                    macrosStruct.stEventData[i].eHookType,
                                                                    macrosStruct.stEventData[i].dwEventCode,
                                                                    0,
                                                                    macrosStruct.stEventData[i].eEventAction));
            }
        }

        private void mouseDown_listBoxMacros(object sender, MouseButtonEventArgs e)
        {
            // The items take their own clicks, so a click that reaches the list (below the
            // items) clears the selection.
            if (iSelectedMacro == (sender as ListBox).SelectedIndex)
            {
                iSelectedMacro = -1;
                // Clearing the selection raises selChanged_listBoxMacros with -1, which empties
                // the rows and the manager.
                listBoxMacros.UnselectAll();
            }
        }

        private void macrosRecordings_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }
        #endregion " MACROS RECORDINGS UI - CLICK EVENT HANDLERS "


        #region " RECORD SETUP - CLICK EVENT HANDLERS "


        /// <summary>
        /// The insert button is shown only for event rows. Delay rows have hook type Unknown, and
        /// an insert uses the selected row's event index.
        /// </summary>
        private void RECSteps_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int iSelectedItem = (sender as ListBox).SelectedIndex;

            if (iSelectedItem == -1)
            {
                btnInsertStep.Visibility = Visibility.Hidden;
                return;
            }

            if (RECStepsList[iSelectedItem].hookType != CTMacroMgr.CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Unknown)
                btnInsertStep.Visibility = Visibility.Visible;
            else
                btnInsertStep.Visibility = Visibility.Hidden;

        }

        private void RECSteps_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }



        private void click_RECButton(object sender, RoutedEventArgs e)
        {
            // Stopping: fRecording is cleared before StopRecording, and bRemovedLastLC is reset so
            // the mouse hook's next Stop status can remove the trailing stop click.
            if (macrosMgr.fRecording)
            {
                bRemovedLastLC = false;

                macrosMgr.fRecording = false;
                macrosMgr.StopRecording();

                // Saves the stopped recording under the selected macro's name and path. Any
                // exception here, such as when no macro is selected, is ignored and the controls
                // are still re-enabled.
                try
                {
                    macrosMgr.strMacroName = (this.listBoxMacros.SelectedItem as MacRecords).recName;
                    macrosMgr.ExportToFile((this.listBoxMacros.SelectedItem as MacRecords).recPath);
                }
                catch
                {
                }
                
                RECEnableControls(true);
                btnREC.IsChecked = false;
            }
            else
            {
                bool keyboardTrigger, mouseBtnTrigger, mousePosTrigger;

                keyboardTrigger = checkbox_Keyboard.IsChecked.Value;
                mouseBtnTrigger = checkbox_MouseBtn.IsChecked.Value;
                mousePosTrigger = checkbox_MousePos.IsChecked.Value;

                // At least one input source must be ticked. If none is, the button is unticked
                // again and no recording starts.
                if (!keyboardTrigger && !mouseBtnTrigger && !mousePosTrigger)
                {
                    btnREC.IsChecked = false;
                    return;
                }
                else
                {
                    // A macro is created and selected first when none is selected, so the export
                    // on stop has a path to write to.
                    if (listBoxMacros.SelectedIndex == -1)
                        AddNewRecording(true);
                    
                    // Controls are disabled before the hooks start, so the selection and the steps
                    // cannot change while events are being captured.
                    RECEnableControls(false);
                    macrosMgr.StartRecording(keyboardTrigger, mouseBtnTrigger, mousePosTrigger);
                    btnREC.IsChecked = true;
                }
            }
        }
        /// <summary>
        /// While recording, the keyboard hook is switched on or off at once. When not recording,
        /// only recMode changes.
        /// </summary>
        private void check_Keyboard(object sender, RoutedEventArgs e)
        {
            recMode.keyboardMode = (sender as CheckBox).IsChecked.Value;

            if (macrosMgr.fRecording)
                macrosMgr.SetKeyboardHook(recMode.keyboardMode);
        }
        private void check_MouseBtn(object sender, RoutedEventArgs e)
        {
            recMode.mouseBtnMode = (sender as CheckBox).IsChecked.Value;

            if (macrosMgr.fRecording)
                macrosMgr.SetMouseHook(recMode.mouseBtnMode);
        }
        /// <summary>
        /// Only stored in recMode. Unlike the other two sources, no hook is changed during a
        /// recording.
        /// </summary>
        private void check_MousePos(object sender, RoutedEventArgs e)
        {
            recMode.mousePosMode = (sender as CheckBox).IsChecked.Value;
        }
        /// <summary>
        /// Ticking the box checks and limits the typed delay and sets a constant delay with it.
        /// Unticking sets a variable delay with 0. For example, " 0" becomes "0", which is raised
        /// to 1, and "abc" fails to parse and becomes 1.
        /// </summary>
        private void click_InsertDelay(object sender, RoutedEventArgs e)
        {
            bool useConstantDelayMode = (sender as CheckBox).IsChecked.Value;

            if (useConstantDelayMode)
            {
                uint uiDelayInMs = 0;

                textbox_Delay.Text = textbox_Delay.Text.Replace(" ", "");
                if (!uint.TryParse(textbox_Delay.Text, out uiDelayInMs))
                {
                    textbox_Delay.Text = MIN_REC_DELAY.ToString();
                    uiDelayInMs = MIN_REC_DELAY;
                }
                if (uiDelayInMs < MIN_REC_DELAY)
                {
                    textbox_Delay.Text = MIN_REC_DELAY.ToString();
                    uiDelayInMs = MIN_REC_DELAY;
                }
                if (uiDelayInMs > MAX_REC_DELAY)
                {
                    textbox_Delay.Text = MAX_REC_DELAY.ToString();
                    uiDelayInMs = MAX_REC_DELAY;
                }

                macrosMgr.SetDelay(CTMacroMgr.CTMACROMGRCFGDELAYTYPE.CTMACROMGRCFGDELAYTYPE_ConstantDelay, uiDelayInMs);
            }
            else
            {
                macrosMgr.SetDelay(CTMacroMgr.CTMACROMGRCFGDELAYTYPE.CTMACROMGRCFGDELAYTYPE_VariableDelay, 0);
            }
        }
        /// <summary>
        /// Runs when the delay box loses focus, and also when KeyDown_Delay calls it with null
        /// arguments. It clears focus, limits the value in the same way as click_InsertDelay, and
        /// passes it to the manager as a constant delay.
        /// </summary>
        private void lostfoc_texboxDelay(object sender, RoutedEventArgs e)
        {
            Keyboard.ClearFocus();
            uint uiDelayInMs = 0;

            textbox_Delay.Text = textbox_Delay.Text.Replace(" ", "");
            if (!uint.TryParse(textbox_Delay.Text, out uiDelayInMs))
            {
                textbox_Delay.Text = MIN_REC_DELAY.ToString();
                uiDelayInMs = MIN_REC_DELAY;
            }
            if (uiDelayInMs < MIN_REC_DELAY)
            {
                textbox_Delay.Text = MIN_REC_DELAY.ToString();
                uiDelayInMs = MIN_REC_DELAY;
            }
            if (uiDelayInMs > MAX_REC_DELAY)
            {
                textbox_Delay.Text = MAX_REC_DELAY.ToString();
                uiDelayInMs = MAX_REC_DELAY;
            }

            macrosMgr.SetDelay(CTMacroMgr.CTMACROMGRCFGDELAYTYPE.CTMACROMGRCFGDELAYTYPE_ConstantDelay, uiDelayInMs);
        }

        /// <summary>
        /// Enter commits the delay the same way leaving the box does, without the user having to
        /// click elsewhere.
        /// </summary>
        private void KeyDown_Delay(object sender, KeyEventArgs e)
        {
            if (e == null)
                return;
            if (e.Key == Key.Enter)
            {
                lostfoc_texboxDelay(sender, null);
            }
        }

        /// <summary>
        /// Typed characters that are not digits are rejected before they reach the box. Spaces are
        /// also removed each time the value is committed.
        /// </summary>
        private void PreviewTextInput_Delay(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }

        /// <summary>
        /// The pattern matches any single non-digit, so the text is allowed only when it is all
        /// digits; "12" passes and "1a" fails.
        /// </summary>
        private static bool IsTextAllowed(string text)
        {
            Regex regex = new Regex("[^0-9]"); //regex that matches disallowed text;
            return !regex.IsMatch(text);
        }

        /// <summary>
        /// Turns off, or back on, every control that could change the macro selection, the
        /// recording mode or the steps during a recording.
        /// </summary>
        private void RECEnableControls(bool bEnable)
        {
            btnClose.IsEnabled = bEnable;
            btnAddRecording.IsEnabled = bEnable;
            labAddRecording.IsEnabled = bEnable;
            listBoxMacros.IsEnabled = bEnable;

            grdRecordMode.IsEnabled = bEnable;
            btnInsertStep.IsEnabled = bEnable;
            listBoxRECSteps.IsEnabled = bEnable;
            btnClearAll.IsEnabled = bEnable;
        }

        #endregion " RECORD SETUP - EVENT HANDLERS "


        #region " DIVERSE "

        /// <summary>
        /// Creates the file, or truncates it to zero bytes if it exists. The stream is disposed at
        /// once so no handle stays open.
        /// </summary>
        public static void CreateEmptyFile(string filename)
        {
            File.Create(filename).Dispose();
        }

        /// <summary>
        /// Called by the manager for each captured event, and appends rows in the same layout an
        /// import produces. For example, dwIndex 2 with a previous delay of 120 adds a delay row
        /// with index 1 and duration 120, then the event row with index 2. Event 0 has no delay row
        /// in front of it.
        /// </summary>
        public void CBMacroHookEvent(uint dwIndex,
                                                                        CTMacroMgr.CTMACROMGRHOOKTYPE eHookType,
                                                                        uint uintKeyIndex,
                                                                        double dPreviousDelay,
                                                                        CTMacroMgr.CTMACROMGREVENTACTION eEventAction)
        {

            if (dwIndex == 0)
            {
                RECStepsList.Add(new RECStep(dwIndex, eHookType, uintKeyIndex, 0, eEventAction));
            }
            else
            {
                RECStepsList.Add(new RECStep(dwIndex - 1, CTMacroMgr.CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Unknown, uint.MaxValue, dPreviousDelay, CTMacroMgr.CTMACROMGREVENTACTION.CTMACROMGRCFGEVENTACTION_Unknown));

                RECStepsList.Add(new RECStep(dwIndex, eHookType, uintKeyIndex, 0, eEventAction));

                RECStepsList[RECStepsList.Count - 2].duration = dPreviousDelay;

            }
            // Keeps the newest row in view while the recording grows.
            listBoxRECSteps.ScrollIntoView(this.listBoxRECSteps.Items[this.listBoxRECSteps.Items.Count - 1]);
        }

        /// <summary>
        /// When the buffer fills, the recording is saved to the selected macro and the controls are
        /// re-enabled before the user is told. When the mouse hook stops, a trailing button-up
        /// event with code 0 is removed once.
        /// </summary>
        public void CBMacroStatusEvent(CTMacroMgr.CTMACROMGRHOOKTYPE eDevice, CTMacroMgr.CTMACROMGRHOOKSTATE eState)
        {
            if (eState == CTMacroMgr.CTMACROMGRHOOKSTATE.CTMACROMGRHOOKSTATE_BufferFull)
            {
                btnREC.IsChecked = false;

                macrosMgr.strMacroName = (this.listBoxMacros.SelectedItem as MacRecords).recName;
                macrosMgr.ExportToFile((this.listBoxMacros.SelectedItem as MacRecords).recPath);

                RECEnableControls(true);
                string strContent = string.Format(MeltazoUtil.GetResourceString("resStrRecordingBufferFull"));
                MeltazoUtil.ShowMessageBox(strContent, this.Title, MessageBoxButton.OK, MessageBoxResult.None);


            }
            else if (eState == CTMacroMgr.CTMACROMGRHOOKSTATE.CTMACROMGRHOOKSTATE_Stop && eDevice == CTMacroMgr.CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Mouse)
            {
                // With one row or none there is no trailing event to remove.
                if (RECStepsList.Count <= 1)
                    return;
                try
                {
                    if (bRemovedLastLC)
                        return;

                    uint idxLastEvent = RECStepsList[RECStepsList.Count - 1].eventIdx;
                    // Only a last row that is a button-up with key index 0 is removed. Any other
                    // final event is kept.
                    if (RECStepsList[RECStepsList.Count - 1].eventAction == CTMacroMgr.CTMACROMGREVENTACTION.CTMACROMGRCFGEVENTACTION_ButtonUp && RECStepsList[RECStepsList.Count - 1].keyIdx == 0)
                    {
                        // The last event is deleted first, then the event at the index before it,
                        // so the second call still points at the event it means. The result is
                        // saved and the rows are rebuilt.
                        macrosMgr.DeleteStep(idxLastEvent);
                        macrosMgr.DeleteStep(idxLastEvent - 1); // REMOVE TIMESTAMP
                        macrosMgr.ExportToFile((this.listBoxMacros.SelectedItem as MacRecords).recPath);

                        RefreshRecorder();

                        bRemovedLastLC = true;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Runs after an inline rename. If another macro already uses the new name, the editor is
        /// reopened with the text selected, and nothing is saved.
        /// </summary>
        private void vc_texboxMacroName(object sender, RoutedPropertyChangedEventArgs<string> e)
        {

            ClickToEditTextBox ctb = (ClickToEditTextBox)sender;
            MacRecords aL = (MacRecords)ctb.DataContext;
            int idx = MacrosList.IndexOf(aL);

            string strval = e.NewValue;

            for (int i = 0; i < MacrosList.Count; i++)
            {
                if (MacrosList[i].recName == e.NewValue && i != idx)
                {
                    var txt = VisualTreeHelpers.FindChild<TextBlock>(ctb);
                    txt.Visibility = Visibility.Hidden;
                    var tbox = VisualTreeHelpers.FindChild<TextBox>(ctb);
                    tbox.Visibility = Visibility.Visible;
                    tbox.Dispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Input,
                    new System.Threading.ThreadStart(() =>
                    {
                        tbox.Focus();
                        tbox.SelectAll();
                    }));

                    return;
                }
            }
            
            // The new name goes into the manager and is saved to the macro's existing path. The
            // file is not renamed.
            macrosMgr.strMacroName = MacrosList[idx].recName;
            macrosMgr.ExportToFile(MacrosList[idx].recPath);
        }

        /// <summary>
        /// Rebuilds the manager and the rows from the selected macro's file. After any step edit
        /// this renumbers eventIdx on every row to match the manager's new order.
        /// </summary>
        private void RefreshRecorder()
        {
            macrosMgr.ClearAllEvents();
            RECStepsList.Clear();


            CTMacroMgr.CTMACROMGRMACRODATA macrosStruct = macrosMgr.ImportFromFile((this.listBoxMacros.SelectedItem as MacRecords).recPath);

            for (int iRECSteps = 0; iRECSteps < macrosStruct.dwNumMacroKeys; iRECSteps++)
            {
                if (iRECSteps != 0)
                {
                    RECStepsList.Add(new RECStep(Convert.ToUInt32(iRECSteps - 1),
                                                                        CTMacroMgr.CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Unknown,
                                                                        uint.MaxValue,
                                                                        Convert.ToDouble(macrosStruct.stEventData[iRECSteps - 1].dwEventDelayMs),
                                                                        CTMacroMgr.CTMACROMGREVENTACTION.CTMACROMGRCFGEVENTACTION_Unknown));
                }

                RECStepsList.Add(new RECStep(Convert.ToUInt32(iRECSteps),
                                                                    macrosStruct.stEventData[iRECSteps].eHookType,
                                                                    macrosStruct.stEventData[iRECSteps].dwEventCode,
                                                                    0,
                                                                    macrosStruct.stEventData[iRECSteps].eEventAction));
            }
        }
        /// <summary>
        /// Sends the new key or button code to the manager, saves, rebuilds, and then reselects the
        /// same row position, because the rebuild replaces all row objects. A row that is neither
        /// keyboard nor mouse sends an Unknown edit with code uint.MaxValue.
        /// </summary>
        private void vc_texcomboxRECStep(object sender, RoutedPropertyChangedEventArgs<uint> e)
        {
            ClickToEditTextBoxCombox ctb = (ClickToEditTextBoxCombox)sender;
            RECStep recStep = (RECStep)ctb.DataContext;

            int iEventIdx = 0;
            uint uiEventCode = uint.MaxValue;

            CTMacroMgr.CTMACROMGREDITTYPE eEditType = CTMacroMgr.CTMACROMGREDITTYPE.CTMACROMGREDITTYPE_Unknown;

            iEventIdx = RECStepsList.IndexOf(recStep);
            if (RECStepsList[iEventIdx].hookType == CTMacroMgr.CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Keyboard)
            {
                eEditType = CTMacroMgr.CTMACROMGREDITTYPE.CTMACROMGREDITTYPE_Key;
                uiEventCode = e.NewValue;
            }
            else if (RECStepsList[iEventIdx].hookType == CTMacroMgr.CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Mouse)
            {
                eEditType = CTMacroMgr.CTMACROMGREDITTYPE.CTMACROMGREDITTYPE_Mouse;
                uiEventCode = e.NewValue;
            }

            macrosMgr.EditStep(RECStepsList[iEventIdx].eventIdx, eEditType, uiEventCode);
            macrosMgr.ExportToFile((this.listBoxMacros.SelectedItem as MacRecords).recPath);

            RefreshRecorder();
            this.listBoxRECSteps.SelectedIndex = iEventIdx;
        }
        /// <summary>
        /// Handles an edit of a delay row's value. The row's duration is set to the limited value,
        /// so the display matches what is sent to the manager.
        /// </summary>
        private void vc_texboxRECStepDelay(object sender, RoutedPropertyChangedEventArgs<String> e)
        {

            ClickToEditTextBox ctb = (ClickToEditTextBox)sender;
            RECStep recStep = (RECStep)ctb.DataContext;

            int iEventIdx = RECStepsList.IndexOf(recStep);
            uint uiCurValue = uint.Parse(e.OldValue);
            uint uiNewValue = 0;
            string t = e.NewValue.Replace(" ", "");
            if (!uint.TryParse(t, out uiNewValue))
            {
                uiNewValue = MIN_REC_DELAY;
                RECStepsList[iEventIdx].duration = Convert.ToDouble(MIN_REC_DELAY);
            }
            if (uiNewValue < MIN_REC_DELAY)
            {
                uiNewValue = MIN_REC_DELAY;
                RECStepsList[iEventIdx].duration = Convert.ToDouble(MIN_REC_DELAY);
            }
            if (uiNewValue > MAX_REC_DELAY)
            {
                uiNewValue = MAX_REC_DELAY;
                RECStepsList[iEventIdx].duration = Convert.ToDouble(MAX_REC_DELAY);
            }

            // If the manager refuses the new delay, the buffer-full message is shown, the row
            // shows 1, and the file is not written.
            if(!macrosMgr.EditDelay(RECStepsList[iEventIdx].eventIdx, uiNewValue))
            {
                string strContent = string.Format(MeltazoUtil.GetResourceString("resStrRecordingBufferFull"));
                MeltazoUtil.ShowMessageBox(strContent, this.Title, MessageBoxButton.OK, MessageBoxResult.None);
                RECStepsList[iEventIdx].duration = Convert.ToDouble(1);
                return;
            }

            macrosMgr.ExportToFile((this.listBoxMacros.SelectedItem as MacRecords).recPath);
        }
        /// <summary>
        /// Removes the event behind the clicked row, then that row and the row after it. When the
        /// clicked row is last there is no following row, and the error from that removal is
        /// ignored.
        /// </summary>
        private void click_btnRECStepsListThrashbin(object sender, RoutedEventArgs e)
        {
            Button bs = (Button)sender;
            RECStep recStep = (RECStep)bs.DataContext;

            int iEventIdx = listBoxRECSteps.Items.IndexOf(recStep);
            uint equivalentMacroIdx = 0;
            equivalentMacroIdx = RECStepsList[iEventIdx].eventIdx;

            macrosMgr.DeleteStep(equivalentMacroIdx);
            try
            {
                RECStepsList.RemoveAt(iEventIdx + 1);
            }
            catch
            {
            }
            RECStepsList.RemoveAt(iEventIdx);
            // The change is saved and the rows rebuilt, so the remaining rows get consecutive
            // indices from the manager.
            macrosMgr.ExportToFile((this.listBoxMacros.SelectedItem as MacRecords).recPath);

            RefreshRecorder();
        }
        private void click_btnRECStepsListReorder(object sender, RoutedEventArgs e)
        {
        }

        private void click_btnRECStepsListReorder(object sender, MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// Opens the editor on a newly inserted row once. Keyboard steps get a focused TextBox with
        /// its text selected; mouse steps get a focused ComboBox.
        /// </summary>
        private void RECStepBoxItem_Loaded(object sender, RoutedEventArgs e)
        {
            (sender as ListBoxItem).Loaded -= new RoutedEventHandler(RECStepBoxItem_Loaded);
            var ctb = VisualTreeHelpers.FindChild<ClickToEditTextBoxCombox>(sender as ListBoxItem);
            var txt = VisualTreeHelpers.FindChild<TextBlock>(ctb);
            txt.Visibility = Visibility.Hidden;
            if (ctb.EventType == CTMacroMgr.CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Keyboard)
            {
                var tbox = VisualTreeHelpers.FindChild<TextBox>(ctb);
                tbox.Visibility = Visibility.Visible;
                // Focus is queued at Input priority, after the editor has become visible.
                tbox.Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Input,
                new System.Threading.ThreadStart(() =>
                {
                    tbox.Focus();
                    tbox.SelectAll();
                }));
            }
            else if (ctb.EventType == CTMacroMgr.CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Mouse)
            {
                var cbox = VisualTreeHelpers.FindChild<ComboBox>(ctb);
                cbox.Visibility = Visibility.Visible;
                cbox.Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Input,
                new System.Threading.ThreadStart(() =>
                {
                    cbox.Focus();
                }));
            }

        }



        #region " HANDLE ESC TO ESCAPE FROM CTB EDITING "

        /// <summary>
        /// Escape is marked handled at window level, so it goes no further once this handler has
        /// seen it.
        /// </summary>
        private void KeyDown_Window(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
            }
        }
        #endregion " HANDLE ESC TO ESCAPE FROM CTB EDITING "

        #endregion " DIVERSE "

        #endregion " CLICK EVENT HANDLERS "


        #region " ADD NEW STEP "
        /// <summary>
        /// Builds a new context menu on each click, with one item each for key down, key up, mouse
        /// down and mouse up. Each item's Tag holds the InsertType that click_InsertMenuItem reads.
        /// Setting IsOpen shows the menu straight away.
        /// </summary>
        private void click_btnInsertStep(object sender, RoutedEventArgs e)
        {
            ContextMenu cm = new ContextMenu();
            MenuItem mnitem_insertKeyDownEvent = new MenuItem();
            MenuItem mnitem_insertKeyUpEvent = new MenuItem();
            MenuItem mnitem_insertMouseDownEvent = new MenuItem();
            MenuItem mnitem_insertMouseUpEvent = new MenuItem();

            // SET CONTEXTMENU STYLE
            mnitem_insertKeyDownEvent.Style = MeltazoUtil.GetResourceStyle("OptionComboBoxMenuItemStyle");
            mnitem_insertKeyUpEvent.Style = MeltazoUtil.GetResourceStyle("OptionComboBoxMenuItemStyle");
            mnitem_insertMouseDownEvent.Style = MeltazoUtil.GetResourceStyle("OptionComboBoxMenuItemStyle");
            mnitem_insertMouseUpEvent.Style = MeltazoUtil.GetResourceStyle("OptionComboBoxMenuItemStyle");
                
            mnitem_insertKeyDownEvent.Header = MeltazoUtil.GetResourceString("resStrKeyDown");
            mnitem_insertKeyUpEvent.Header = MeltazoUtil.GetResourceString("resStrKeyUp");
            mnitem_insertMouseDownEvent.Header = MeltazoUtil.GetResourceString("resStrMouseDown");
            mnitem_insertMouseUpEvent.Header = MeltazoUtil.GetResourceString("resStrMouseUp");

            mnitem_insertKeyDownEvent.Tag = InsertType.KeyDown;
            mnitem_insertKeyUpEvent.Tag = InsertType.KeyUp;
            mnitem_insertMouseDownEvent.Tag = InsertType.MouseDown;
            mnitem_insertMouseUpEvent.Tag = InsertType.MouseUp;

            mnitem_insertKeyDownEvent.Click += click_InsertMenuItem;
            mnitem_insertKeyUpEvent.Click += click_InsertMenuItem;
            mnitem_insertMouseDownEvent.Click += click_InsertMenuItem;
            mnitem_insertMouseUpEvent.Click += click_InsertMenuItem;

            cm.Items.Add(mnitem_insertKeyDownEvent);
            cm.Items.Add(mnitem_insertKeyUpEvent);
            cm.Items.Add(mnitem_insertMouseDownEvent);
            cm.Items.Add(mnitem_insertMouseUpEvent);

            cm.IsOpen = true;
        }

        /// <summary>
        /// Inserts a blank event of the chosen kind at the selected row's event index. Mouse steps
        /// get code 0 and keyboard steps uint.MaxValue. The selected row is always an event row,
        /// because the insert button is hidden on delay rows.
        /// </summary>
        private void click_InsertMenuItem(object sender, RoutedEventArgs e)
        {
            InsertType itemTag = (InsertType)(sender as MenuItem).Tag;
            uint equivalentMacroIdx = RECStepsList[this.listBoxRECSteps.SelectedIndex].eventIdx;

            CTMacroMgr.CTMACROMGRHOOKTYPE eHookType = CTMacroMgr.CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Unknown;
            CTMacroMgr.CTMACROMGREVENTACTION eEventAction = CTMacroMgr.CTMACROMGREVENTACTION.CTMACROMGRCFGEVENTACTION_Unknown;
            int idx;
            uint code, delay;

            switch (itemTag)
            {
                case InsertType.KeyDown:
                    {
                        eHookType = CTMacroMgr.CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Keyboard;
                        eEventAction = CTMacroMgr.CTMACROMGREVENTACTION.CTMACROMGRCFGEVENTACTION_KeyDown;

                        break;
                    }
                case InsertType.KeyUp:
                    {
                        eHookType = CTMacroMgr.CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Keyboard;
                        eEventAction = CTMacroMgr.CTMACROMGREVENTACTION.CTMACROMGRCFGEVENTACTION_KeyUp;

                        break;
                    }
                case InsertType.MouseDown:
                    {
                        eHookType = CTMacroMgr.CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Mouse;
                        eEventAction = CTMacroMgr.CTMACROMGREVENTACTION.CTMACROMGRCFGEVENTACTION_ButtonDown;

                        break;
                    }
                case InsertType.MouseUp:
                    {
                        eHookType = CTMacroMgr.CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Mouse;
                        eEventAction = CTMacroMgr.CTMACROMGREVENTACTION.CTMACROMGRCFGEVENTACTION_ButtonUp;

                        break;
                    }
            }

            // The row position is kept before the rebuild, because RefreshRecorder clears the list
            // and the selection with it.
            idx = this.listBoxRECSteps.SelectedIndex;
            code = (eHookType == CTMacroMgr.CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Mouse) ? 0 : uint.MaxValue;
            // With constant delay on, the step takes the delay box value, which has been limited
            // to the range each time it was committed. Otherwise it takes MIN_REC_DELAY, which is
            // 1 ms.
            delay = (checkbox_InsertDelay.IsChecked.Value) ? uint.Parse(textbox_Delay.Text) : MIN_REC_DELAY;


            // A refused insert shows the buffer-full message and leaves both the file and the rows
            // unchanged.
            if (!macrosMgr.InsertStep(equivalentMacroIdx, eEventAction, code, delay))
            {
                string strContent = string.Format(MeltazoUtil.GetResourceString("resStrRecordingBufferFull"));
                MeltazoUtil.ShowMessageBox(strContent, this.Title, MessageBoxButton.OK, MessageBoxResult.None);
                return;
            }
            // The new step is saved and the list rebuilt from the file, so the steps after it take
            // their new event indices. Its row takes the selected step's place; the Loaded handler
            // then opens its key or button editor.
            macrosMgr.ExportToFile((this.listBoxMacros.SelectedItem as MacRecords).recPath);
            RefreshRecorder();
            this.listBoxRECSteps.SelectedIndex = idx;

            // The row's container is made by a layout pass, which is run here so it can be taken.
            // A row scrolled out of view gets none, and its editor is not opened.
            this.listBoxRECSteps.UpdateLayout();
            ListBoxItem lbiTemp = this.listBoxRECSteps.ItemContainerGenerator.ContainerFromIndex(idx) as ListBoxItem;
            if (lbiTemp != null)
                lbiTemp.Loaded += new RoutedEventHandler(RECStepBoxItem_Loaded);
        }

        #endregion " ADD NEW STEP "
    }
}

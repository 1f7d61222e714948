/*
 * Shows which function each mouse control carries on the device and lets the user change it to its
 * default, a saved macro recording, a keyboard shortcut or another mouse function. The constructor
 * reads the on/off state, builds the macro list from the `.mac` files in a shared documents
 * folder, then paints every control's current assignment. Clicking a control stores it in
 * crrMouseCtrl, and every later handler reads and writes the device through hidCtrl for that
 * control. The on-screen labels double as state: several handlers compare them against the
 * localized left-click text so that no change leaves the mouse without a left click.
 * bManualSelection and fProcessing mute handlers while the code itself changes the controls.
 */
using System;
using static CTHIDRpALibrary;
using System.IO;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Automation.Peers;
using System.Text.RegularExpressions;
using Path = System.Windows.Shapes.Path;

namespace Meltazo
{
    /// <summary>
    /// Interaction logic for MacroMousePage.xaml
    /// </summary>
    public partial class MacroMousePage : MeltazoPage
    {

        /// <summary>
        /// Bounds for the "repeat N times" count. The device stores the count minus one (SetNumLoop
        /// gets n - 1, SelectMouseCtrl adds 1 back), so 1..255 is stored as 0..254.
        /// </summary>
        public const uint MIN_PLAY_TIME = 1;
        public const uint MAX_PLAY_TIME = 255;
        
        /// <summary>
        /// Device access for this page. It is also handed to the macro manager through its HIDCtrl
        /// member.
        /// </summary>
        private HIDControl hidCtrl;
        /// <summary>
        /// Used only to update the application icon when macros are switched on or off. It is
        /// null-checked there.
        /// </summary>
        private MainWindow mainWin;
        /// <summary>
        /// Created in InitMacroRecordings. LoadButtonAssignments uses it for macro names, so it
        /// must exist before that call.
        /// </summary>
        private MacrosMgr macrosMgr;
        /// <summary>
        /// Re-entry flag for KeyAssignment_tbPreviewKeyUp. It is set while that handler works, so a
        /// nested key-up (for example while its message box is open) returns at once.
        /// </summary>
        private bool fProcessing = false;

        /// <summary>
        /// The control being edited, or NotApplicable when none is selected. Handlers build element
        /// names from its enum name, e.g. "tb_" + "CTMOUSE_ButtonIndex_Right".
        /// </summary>
        private CTMOUSE_ButtonIndex crrMouseCtrl = CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_NotApplicable;
        /// <summary>
        /// Bound to comboxMacroList, so a combo index is also an index into this list. It is passed
        /// by ref to the recorder dialog, which can change it.
        /// </summary>
        private ObservableCollection<MacRecords> MacrosList = new ObservableCollection<MacRecords>();
        /// <summary>
        /// Set by InitMacroRecordings to the common-documents macros folder. The recorder dialog
        /// gets it as its working folder.
        /// </summary>
        public string UserMacrosPath = "";

        public MacroMousePage(MainWindow mainWinTemp, HIDControl hidCtrlTemp)
        {
            InitializeComponent();
            
            mainWin = mainWinTemp;
            hidCtrl = hidCtrlTemp;
            _ = hidCtrl;

            // The title and assignment captions from the XAML are upper-cased at run time rather
            // than in the resources.
            lblTitle.Content = lblTitle.Content.ToString().ToUpper();
            cbMacroOnOff.IsChecked = hidCtrl.GetMacroOnOff();
            // The cast is safe from null here because IsChecked was just set from a bool on the
            // previous line.
            cbMacroOnOff.Content = (bool)cbMacroOnOff.IsChecked ? MeltazoUtil.GetResourceString("resStrOn") : MeltazoUtil.GetResourceString("resStrOff");

            lbAssignment.Content = lbAssignment.Content.ToString().ToUpper();

            // Produces the tooltip "[1~255]" from the constants. MaxLength 3 still lets "999" be
            // typed; every reader of this box clamps it to MAX_PLAY_TIME.
            textbox_Repetition.ToolTip = "[" + MIN_PLAY_TIME + "~" + MAX_PLAY_TIME + "]";
            textbox_Repetition.MaxLength = 3;

            // Must run before LoadButtonAssignments, which calls macrosMgr.GetMacroName for
            // controls holding a macro.
            InitMacroRecordings();

            LoadButtonAssignments();
        }

        /// <summary>
        /// Reads every control's assignment from the device and writes a readable label into its
        /// "tb_" TextBlock. For any recognized function it also fills the "pBtn_" shape with the
        /// KeyAssigned brush. Function ids not listed in the switch, such as Default, leave the
        /// label as the XAML defines it and add no fill.
        /// </summary>
        public void LoadButtonAssignments()
        {
            // Walks the enum by value from Left to WheelUp. Every value in that range is expected
            // to name a "tb_" TextBlock, because the result of FindName is used without a null
            // check.
            for (CTMOUSE_ButtonIndex mb = CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Left; mb <= CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_WheelUp; mb++)
            {
                // The locals start as Unknown and zero, so a read that leaves them untouched falls
                // through the switch and marks nothing.
                CTKEYANDBUTTON_FunctionId funcId = CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Unknown;
                uint dwModBitmask = 0;
                uint dwHIDKeyboardKeysBitmask = 0;
                uint dwHIDMouseButtonsBitmask = 0;
                uint dwHIDConsumerModeKeysBitmask = 0;

                // The five values come back through ref parameters: the function id, then a
                // modifier or button mask and three HID masks whose meaning depends on that id.
                hidCtrl.GetMacroKeyAssignment((uint)mb, ref funcId, ref dwModBitmask, ref dwHIDKeyboardKeysBitmask, ref dwHIDMouseButtonsBitmask, ref dwHIDConsumerModeKeysBitmask);

                bool fIsAssigned = false;
                TextBlock tbAssignment = (TextBlock)this.FindName("tb_" + mb.ToString());
                switch (funcId)
                {
                    case CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Macro:
                        // For a macro, the name is read from the macro buffer stored on the
                        // device, not from the file list. So a macro that has no file in the
                        // folder still shows its name.
                        byte[] macroBuffer = hidCtrl.GetMacroBuffer((uint)mb);
                        string strMacroName = macrosMgr.GetMacroName(macroBuffer);
                        string strMacroRec = MeltazoUtil.GetResourceString("resStrMacroRecording") + ": " + strMacroName;
                        tbAssignment.Text = strMacroRec;
                        fIsAssigned = true;
                        break;

                    case CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_KeyboardKey:
                        // FormatKeySequence turns all four masks into the same text that
                        // SelectMouseCtrl puts in tboxHotkey. The left-click guard and the label
                        // therefore agree.
                        string strKey = MacrosUtil.FormatKeySequence(dwModBitmask, dwHIDKeyboardKeysBitmask, dwHIDMouseButtonsBitmask, dwHIDConsumerModeKeysBitmask);
                        tbAssignment.Text = strKey;
                        fIsAssigned = true;
                        break;
                    case CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_MouseStandardButton:

                        // For a standard button, dwModBitmask carries a one-hot button mask, the
                        // inverse of GetMouseBitmaskFromMouseCtrl. For example, 0x04 shows middle
                        // click. An unlisted mask keeps the old label but the control is still
                        // marked as assigned.
                        switch (dwModBitmask)
                        {
                            case 0x00000001:
                                tbAssignment.Text = MeltazoUtil.GetResourceString("resStrLeftClick");
                                break;
                            case 0x00000002:
                                tbAssignment.Text = MeltazoUtil.GetResourceString("resStrRightClick");
                                break;
                            case 0x00000004:
                                tbAssignment.Text = MeltazoUtil.GetResourceString("resStrMiddleClick");
                                break;
                            case 0x00000008:
                                tbAssignment.Text = MeltazoUtil.GetResourceString("resStrBack");
                                break;
                            case 0x00000010:
                                tbAssignment.Text = MeltazoUtil.GetResourceString("resStrForward");
                                break;
                        }

                        fIsAssigned = true;
                        break;
                    
                    case CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Wheel:

                        // For the wheel function, dwModBitmask is a direction code rather than a
                        // bitmask: 0 is scroll up and 1 is scroll down. This matches the values
                        // GetMouseBitmaskFromMouseCtrl returns for WheelUp and WheelDown.
                        switch (dwModBitmask)
                        {
                            case 0:
                                tbAssignment.Text = MeltazoUtil.GetResourceString("resStrScrollUp");
                                break;
                            case 1:
                                tbAssignment.Text = MeltazoUtil.GetResourceString("resStrScrollDown");
                                break;
                        }

                        fIsAssigned = true;
                        break;
                    // All four DPI function ids share one label. This page itself writes only
                    // DpiCyclicIncrement, in sel_comboxMouseButton.
                    case CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_DpiIncrement:
                    case CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_DpiDecrement:
                    case CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_DpiCyclicIncrement:
                    case CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_DpiCyclicDecrement:
                        tbAssignment.Text = MeltazoUtil.GetResourceString("resStrDpiCycle");
                        fIsAssigned = true;
                        break;
                    case CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Sniper:
                        tbAssignment.Text = MeltazoUtil.GetResourceString("resStrSniper");
                        fIsAssigned = true;
                        break;
                }

                // Only sets the fill. Clearing it for unassigned controls is left to
                // RestoreMouseControl.
                if (fIsAssigned)
                {
                    Path pButton = (Path)this.FindName("pBtn_" + mb.ToString());
                    if (pButton != null)
                    {
                        pButton.Fill = (SolidColorBrush)(this.FindResource("KeyAssigned"));
                    }
                }
            }
        }

        /// <summary>
        /// Makes sure the macros folder exists, creates and initializes the macro manager, and
        /// lists each top-level `.mac` file under its stored macro name. The folder is created
        /// outside the try, so only errors from the file scan are swallowed.
        /// </summary>
        private void InitMacroRecordings()
        {
            var subPath = "Creative\\" + ProductInfo.GetAppDataFolderName() + "\\macros\\USB_VID_041E_PID_3127";
            UserMacrosPath = System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments),
                subPath
            );

            if (!Directory.Exists(UserMacrosPath))
            {
                Directory.CreateDirectory(UserMacrosPath);
            }

            macrosMgr = new MacrosMgr(hidCtrl.HIDCtrl);
            // The manager must be initialized before any GetMacroName or ImportFromFile call on
            // it. The numeric arguments are passed through as given.
            macrosMgr.InitializeMacroMgrCtrl(1054, 12583, "");
            macrosMgr.GetCurrentDefaultSettings();

            try
            {
                DirectoryInfo d = new DirectoryInfo(UserMacrosPath);
                // GetFiles searches only the folder itself, not subfolders. With a three-letter
                // extension pattern, .NET on Windows also matches longer extensions that start
                // with "mac".
                FileInfo[] fis = d.GetFiles("*.mac");
                foreach (FileInfo fi in fis)
                {
                    string strAlias = macrosMgr.GetMacroName(fi.FullName);
                    // When a file holds no name, the file name is used instead, e.g. "combo.mac"
                    // is listed as "combo". Two files can end up with the same name;
                    // SelectMouseCtrl then matches the first one.
                    if (string.IsNullOrEmpty(strAlias))
                    {
                        strAlias = System.IO.Path.GetFileNameWithoutExtension(fi.FullName);
                    }
                    MacrosList.Add(new MacRecords(strAlias, fi.FullName));
                }

                // Bound only after the scan. If the scan throws, the empty catch leaves the combo
                // with no ItemsSource while MacrosList may hold some entries.
                comboxMacroList.ItemsSource = MacrosList;
            }
            catch { }
        }

        private void MacroMousePg_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on every Loaded event, and WPF raises Loaded again each time the page is put
            // back into the visual tree.
            CTGA.SendView("Macro");
        }

        /// <summary>
        /// Marks a control as selected. Its radio button is checked, and its button and leader-line
        /// shapes get the KeySelected stroke. Elements are found by name prefix plus the enum name,
        /// and any that FindName cannot find are skipped.
        /// </summary>
        private void HiglightButton(CTMOUSE_ButtonIndex nButtonID)
        {
            string strButtonID = nButtonID.ToString();

            RadioButton rb = (RadioButton)this.FindName("rb_" + strButtonID);
            if (rb != null)
            {
                rb.IsChecked = true;
            }

            Path pBtn = (Path)this.FindName("pBtn_" + strButtonID);
            Path pLeg = (Path)this.FindName("pLeg_" + strButtonID);
            if (pBtn != null)
            {
                pBtn.Stroke = (SolidColorBrush)(this.FindResource("KeySelected"));
            }

            if (pLeg != null)
            {
                pLeg.Stroke = (SolidColorBrush)(this.FindResource("KeySelected"));
            }
        }

        /// <summary>
        /// Reverses HiglightButton. The button outline goes back to transparent and the leader line
        /// back to KeyBorderLine. SelectMouseCtrl calls it with NotApplicable on the first
        /// selection, and in that case only the null checks decide what is touched.
        /// </summary>
        private void UnHiglightButton(CTMOUSE_ButtonIndex nButtonID)
        {
            string strButtonID = nButtonID.ToString();

            RadioButton rb = (RadioButton)this.FindName("rb_" + strButtonID);
            if (rb != null)
            {
                rb.IsChecked = false;
            }

            Path pBtn = (Path)this.FindName("pBtn_" + strButtonID);
            Path pLeg = (Path)this.FindName("pLeg_" + strButtonID);
            if (pBtn != null)
            {
                pBtn.Stroke = Brushes.Transparent;
            }

            if (pLeg != null)
            {
                pLeg.Stroke = (SolidColorBrush)(this.FindResource("KeyBorderLine"));
            }
        }

        /// <summary>
        /// Gives the mask written with an assignment. Left through Forward get the one-hot masks
        /// the device reports for standard buttons. WheelUp and WheelDown get the direction codes 0
        /// and 1, so WheelDown and Left share the value 1; only the function id sent alongside
        /// tells them apart. Dpi, Sniper and anything else give 0.
        /// </summary>
        private uint GetMouseBitmaskFromMouseCtrl(CTMOUSE_ButtonIndex mb)
        {
            switch (mb)
            {
                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Left:
                    return 0x00000001;
                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Right:
                    return 0x00000002;
                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Middle:
                    return 0x00000004;
                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Back:
                    return 0x00000008;
                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Forward:
                    return 0x00000010;
                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_WheelUp:
                    return 0x00000000;
                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_WheelDown:
                    return 0x00000001;
                default:
                    return 0x00000000;
            }
        }

        /// <summary>
        /// Gives the localized label for a combo choice, which is also each control's native
        /// function label. Values outside the list give an empty string.
        /// </summary>
        private string GetMouseFunctionFromMouseCtrl(CTMOUSE_ButtonIndex mb)
        {
            switch (mb)
            {
                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Left:
                    return MeltazoUtil.GetResourceString("resStrLeftClick");
                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Right:
                    return MeltazoUtil.GetResourceString("resStrRightClick");
                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Middle:
                    return MeltazoUtil.GetResourceString("resStrMiddleClick");
                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Back:
                    return MeltazoUtil.GetResourceString("resStrBack");
                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Forward:
                    return MeltazoUtil.GetResourceString("resStrForward");
                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Dpi:
                    return MeltazoUtil.GetResourceString("resStrDpiCycle");
                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Sniper:
                    return MeltazoUtil.GetResourceString("resStrSniper");
                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_WheelUp:
                    return MeltazoUtil.GetResourceString("resStrScrollUp");
                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_WheelDown:
                    return MeltazoUtil.GetResourceString("resStrScrollDown");
                default:
                    return "";
            }
        }

        /// <summary>
        /// Inverse of the standard-button masks. Any other mask, including 0, falls back to Left,
        /// so the combo then shows left click.
        /// </summary>
        private CTMOUSE_ButtonIndex GetMouseCtrlFromBitmask(uint dwMask)
        {
            switch (dwMask)
            {
                case 0x00000001:
                    return CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Left;
                case 0x00000002:
                    return CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Right;
                case 0x00000004:
                    return CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Middle;
                case 0x00000008:
                    return CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Back;
                case 0x00000010:
                    return CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Forward;
                default:
                    return CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Left;
            }
        }

        /// <summary>
        /// Puts a control back to its native label and clears its fill. The default case returns
        /// before the fill step, so NotApplicable or an unlisted value changes nothing.
        /// </summary>
        private void RestoreMouseControl(CTMOUSE_ButtonIndex mb)
        {
            switch (mb)
            {
                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Left:
                    tb_CTMOUSE_ButtonIndex_Left.Text = MeltazoUtil.GetResourceString("resStrLeftClick");
                    break;

                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Right:
                    tb_CTMOUSE_ButtonIndex_Right.Text = MeltazoUtil.GetResourceString("resStrRightClick");
                    break;

                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Middle:
                    tb_CTMOUSE_ButtonIndex_Middle.Text = MeltazoUtil.GetResourceString("resStrMiddleClick");
                    break;

                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Back:
                    tb_CTMOUSE_ButtonIndex_Back.Text = MeltazoUtil.GetResourceString("resStrBack");
                    break;

                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Forward:
                    tb_CTMOUSE_ButtonIndex_Forward.Text = MeltazoUtil.GetResourceString("resStrForward");
                    break;

                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Dpi:
                    tb_CTMOUSE_ButtonIndex_Dpi.Text = MeltazoUtil.GetResourceString("resStrDpiCycle");
                    break;

                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Sniper:
                    tb_CTMOUSE_ButtonIndex_Sniper.Text = MeltazoUtil.GetResourceString("resStrSniper");
                    break;

                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_WheelDown:
                    tb_CTMOUSE_ButtonIndex_WheelDown.Text = MeltazoUtil.GetResourceString("resStrScrollDown");
                    break;

                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_WheelUp:
                    tb_CTMOUSE_ButtonIndex_WheelUp.Text = MeltazoUtil.GetResourceString("resStrScrollUp");
                    break;

                default:
                    return;
            }

            {
                Path p = (Path)this.FindName("pBtn_" + mb.ToString());
                if (p != null)
                {
                    p.Fill = Brushes.Transparent;
                }
            }
        }

        /// <summary>
        /// Writes the label for a new assignment and fills the button shape with KeyAssigned. These
        /// labels are later read back by the left-click guards, so the exact text matters. With
        /// fDefault the work goes to RestoreMouseControl instead.
        /// </summary>
        private void AssignMouseControl(CTMOUSE_ButtonIndex mb, bool fDefault, string strAssignment)
        {
            if (fDefault)
            {
                RestoreMouseControl(mb);
                return;
            }

            switch (mb)
            {
                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Left:
                    tb_CTMOUSE_ButtonIndex_Left.Text = strAssignment;
                    break;

                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Right:
                    tb_CTMOUSE_ButtonIndex_Right.Text = strAssignment;
                    break;

                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Middle:
                    tb_CTMOUSE_ButtonIndex_Middle.Text = strAssignment;
                    break;

                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Back:
                    tb_CTMOUSE_ButtonIndex_Back.Text = strAssignment;
                    break;

                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Forward:
                    tb_CTMOUSE_ButtonIndex_Forward.Text = strAssignment;
                    break;

                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Dpi:
                    tb_CTMOUSE_ButtonIndex_Dpi.Text = strAssignment;
                    break;

                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Sniper:
                    tb_CTMOUSE_ButtonIndex_Sniper.Text = strAssignment;
                    break;

                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_WheelDown:
                    tb_CTMOUSE_ButtonIndex_WheelDown.Text = strAssignment;
                    break;

                case CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_WheelUp:
                    tb_CTMOUSE_ButtonIndex_WheelUp.Text = strAssignment;
                    break;

                default:
                    return;
            }

            {
                Path p = (Path)this.FindName("pBtn_" + mb.ToString());
                if (p != null)
                {
                    p.Fill = (SolidColorBrush)(this.FindResource("KeyAssigned"));
                }
            }
        }

        /// <summary>
        /// Resets the selected control to its default function on the device and in the UI. The
        /// left-click guard is skipped when the selected control is Left, because its default is
        /// left click anyway. For any other control showing left click, the reset is refused unless
        /// another control also shows left click.
        /// </summary>
        private void click_btnNone(object sender, RoutedEventArgs e)
        {
            if(crrMouseCtrl != CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Left)
            {
                TextBlock _tbSelect = (TextBlock)this.FindName("tb_" + crrMouseCtrl.ToString());
                bool isOtherLeftClickSet = false;

                // CompareTo equal to 0 is used as equality against the localized left-click label.
                // The check depends on labels, not on device data.
                if (_tbSelect.Text.CompareTo(MeltazoUtil.GetResourceString("resStrLeftClick")) == 0)
                {
                    // Scans every other control's label in enum order and stops at the first
                    // left-click label it finds.
                    for (CTMOUSE_ButtonIndex mb = CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Left; mb <= CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_WheelUp; mb++)
                    {
                        if (mb != crrMouseCtrl)
                        {
                            TextBlock tbAssignment = (TextBlock)this.FindName("tb_" + mb.ToString());
                            if (tbAssignment.Text.CompareTo(MeltazoUtil.GetResourceString("resStrLeftClick")) == 0)
                            {
                                isOtherLeftClickSet = true;
                                break;
                            }
                        }
                    }

                    if (!isOtherLeftClickSet)
                    {
                        MeltazoUtil.ShowMessageBox(MeltazoUtil.GetResourceString("resStrErrNoOtherLeftClick"), App.AppTitle, MessageBoxButton.OK, MessageBoxResult.None);
                        // Moves the UI to the mouse tab with index 0, which is left click. When
                        // sel_comboxMouseButton handles that change, index 0 passes its guard and
                        // writes left click to this control again.
                        btnMouse.IsChecked = true;
                        comboxMouseButton.SelectedIndex = 0;
                        
                        return;
                    }
                }
            }

            // Default takes zero masks. RestoreMouseControl then resets the label and fill to
            // match.
            hidCtrl.SetMacroKeyAssignment((uint)crrMouseCtrl, CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Default, 0, 0, 0, 0);
            RestoreMouseControl(crrMouseCtrl);

            // Clears the other inputs. Setting the combos to -1 makes their selection handlers
            // return at once, so nothing else is written.
            comboxMacroList.SelectedIndex = -1;
            tboxHotkey.Text = "";
            comboxMouseButton.SelectedIndex = -1;
        }

        private void click_btnRecordings(object sender, RoutedEventArgs e)
        {
            return;
        }

        private void click_btnKeyboard(object sender, RoutedEventArgs e)
        {
            // Moving focus to tboxHotkey means the next key press reaches the two preview key
            // handlers below.
            tboxHotkey.Focus();
        }

        private void click_btnMouse(object sender, RoutedEventArgs e)
        {
            return;
        }

        /// <summary>
        /// Shows the keys being pressed as text in tboxHotkey without writing anything to the
        /// device; KeyAssignment_tbPreviewKeyUp does the write. The pressed keys are displayed in
        /// the fixed order Ctrl, Shift, Alt, Win, key. For example, Ctrl+Shift+A gives "Ctrl +
        /// Shift + A" with localized modifier names. The modifier bits here (Alt 1, Ctrl 2, Shift
        /// 4, Win 8) are used only inside this method.
        /// </summary>
        private void KeyAssignment_tbPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!(sender is TextBox))
            {
                return;
            }

            // Marking the event handled keeps the TextBox from inserting the typed character, so
            // only the composed display text appears.
            e.Handled = true;

            // With Alt held, WPF reports Key.System and puts the real key in SystemKey.
            var pressedKey = (e.Key == Key.System ? e.SystemKey : e.Key);
            uint pressedKeyMod = 0;
            uint pressedKeyIndex = 0;

            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                pressedKeyMod |= 0x00000002;
            }
            if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
            {
                pressedKeyMod |= 0x00000004;
            }
            if ((Keyboard.Modifiers & ModifierKeys.Alt) != 0)
            {
                pressedKeyMod |= 0x00000001;
            }
            // Win is not part of Keyboard.Modifiers here, so both Windows keys are polled
            // directly.
            if (Keyboard.IsKeyDown(Key.LWin) || Keyboard.IsKeyDown(Key.RWin))
            {
                pressedKeyMod |= 0x00000008;
            }

            // A modifier key on its own counts as "no key", so pressing only Ctrl displays "Ctrl"
            // with no trailing key.
            if (pressedKey == Key.LeftShift || pressedKey == Key.RightShift
                || pressedKey == Key.LeftCtrl || pressedKey == Key.RightCtrl
                || pressedKey == Key.LeftAlt || pressedKey == Key.RightAlt
                || pressedKey == Key.LWin || pressedKey == Key.RWin)
            {
                pressedKeyIndex = 0;
            }
            else
            {
                // The value only marks that a non-modifier key was pressed. The key itself is
                // recovered later from the display text.
                pressedKeyIndex = (uint)pressedKey;
            }

            // Nothing pressed that can be shown, so the box is emptied.
            if (pressedKeyIndex == 0 && pressedKeyMod == 0)
            {
                tboxHotkey.Text = "";
                return;
            }

            string display = "";

            if ((pressedKeyMod & 0x00000002) != 0)
            {
                display = MeltazoUtil.GetResourceString("resStrKeyCtrl");
            }
            if ((pressedKeyMod & 0x00000004) != 0)
            {
                if (string.IsNullOrEmpty(display))
                {
                    display = MeltazoUtil.GetResourceString("resStrKeyShift");
                }
                else
                {
                    display = display + " + " + MeltazoUtil.GetResourceString("resStrKeyShift");
                }
            }
            if ((pressedKeyMod & 0x00000001) != 0)
            {
                if (string.IsNullOrEmpty(display))
                {
                    display = MeltazoUtil.GetResourceString("resStrKeyAlt");
                }
                else
                {
                    display = display + " + " + MeltazoUtil.GetResourceString("resStrKeyAlt");
                }
            }
            if ((pressedKeyMod & 0x00000008) != 0)
            {
                if (string.IsNullOrEmpty(display))
                {
                    display = "Win";
                }
                else
                {
                    display += " + Win";
                }
            }
            if (pressedKeyIndex != 0)
            {
                if (string.IsNullOrEmpty(display))
                {
                    // The key part comes from GetCharFromVirtualKey. KeyAssignment_tbPreviewKeyUp
                    // later maps that same text back with GetHIDKeyFromVirtualKey.
                    display = MacrosUtil.GetCharFromVirtualKey(pressedKey);
                }
                else
                {
                    display = display + " + " + MacrosUtil.GetCharFromVirtualKey(pressedKey);
                }
            }

            tboxHotkey.Text = display;
        }

        /// <summary>
        /// Turns the text in tboxHotkey into a keyboard assignment for the selected control and
        /// writes it to the device. It runs on every key release, so letting go of Ctrl after
        /// Ctrl+A writes the same assignment again from the unchanged text. Failures while parsing
        /// the key leave the device and the label as they were.
        /// </summary>
        private void KeyAssignment_tbPreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (!(sender is TextBox))
            {
                return;
            }

            if (fProcessing == true)
            {
                return;
            }
            // Every exit after this line must clear fProcessing. Otherwise later key-ups would be
            // ignored.
            fProcessing = true;
            
            TextBlock _tbSelect = (TextBlock)this.FindName("tb_" + crrMouseCtrl.ToString());
            bool isOtherLeftClickSet = false;

            // Same left-click guard as click_btnNone, but it also runs when the selected control
            // is Left.
            if (_tbSelect.Text.CompareTo(MeltazoUtil.GetResourceString("resStrLeftClick")) == 0)
            {
                for (CTMOUSE_ButtonIndex mb = CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Left; mb <= CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_WheelUp; mb++)
                {
                    if (mb != crrMouseCtrl)
                    {
                        TextBlock tbAssignment = (TextBlock)this.FindName("tb_" + mb.ToString());
                        if (tbAssignment.Text.CompareTo(MeltazoUtil.GetResourceString("resStrLeftClick")) == 0)
                        {
                            isOtherLeftClickSet = true;
                            break;
                        }
                    }
                }

                if (!isOtherLeftClickSet)
                {
                    MeltazoUtil.ShowMessageBox(MeltazoUtil.GetResourceString("resStrErrNoOtherLeftClick"), App.AppTitle, MessageBoxButton.OK, MessageBoxResult.None);
                    btnMouse.IsChecked = true;
                    comboxMouseButton.SelectedIndex = 0;
                    tboxHotkey.Text = "";
                    fProcessing = false;
                    return;
                }
            }

            string val = tboxHotkey.Text;
            uint modid = 0;

            // Rebuilds the device modifier mask from the display text: Ctrl 1, Shift 2, Alt 4, Win
            // 8. This layout differs from the one used inside KeyAssignment_tbPreviewKeyDown. Each
            // found label is removed so that only the key name remains.
            if (val.Contains(MeltazoUtil.GetResourceString("resStrKeyCtrl")))
            {
                modid |= 0x00000001;
                val = val.Replace(MeltazoUtil.GetResourceString("resStrKeyCtrl"), "");
            }

            if (val.Contains(MeltazoUtil.GetResourceString("resStrKeyShift")))
            {
                modid |= 0x00000002;
                val = val.Replace(MeltazoUtil.GetResourceString("resStrKeyShift"), "");
            }

            if (val.Contains(MeltazoUtil.GetResourceString("resStrKeyAlt")))
            {
                modid |= 0x00000004;
                val = val.Replace(MeltazoUtil.GetResourceString("resStrKeyAlt"), "");
            }

            if (val.Contains("Win"))
            {
                modid |= 0x00000008;
                val = val.Replace("Win", "");
            }
            
            // Drops the " +" separators. For example, "Ctrl + Shift + A" becomes " +  + A" and
            // then "  A". The value is trimmed before use.
            val = val.Replace(" +", "");
            val = MacrosUtil.GetHIDKeyFromVirtualKey(val);

            try
            {
                CTKEYBOARD_KeyIndex kid = CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_NotApplicable;
                if (!string.IsNullOrEmpty(val.Trim()))
                {
                    
                    // The trimmed HID key name is appended to "CTKEYBOARD_KeyIndex_" and parsed as
                    // an enum member. A name that is not a member throws, and the empty catch then
                    // skips both the write and the label.
                    kid = (CTKEYBOARD_KeyIndex)Enum.Parse(typeof(CTKEYBOARD_KeyIndex), "CTKEYBOARD_KeyIndex_" + val.Trim());
                }
                else
                {
                    // With only modifiers held, the key index comes from the modifier mask, so
                    // e.g. "Ctrl" alone still gets an assignment.
                    kid = MacrosUtil.GetKeyIndexFromBitmask(modid);
                }

                // Writes the modifier mask and key index. The mouse and consumer masks are passed
                // as 0xFFFFFFFF, as in the mouse-function writes in sel_comboxMouseButton.
                hidCtrl.SetMacroKeyAssignment((uint)crrMouseCtrl, CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_KeyboardKey, modid, (uint)kid, 0xFFFFFFFF, 0xFFFFFFFF);
                AssignMouseControl(crrMouseCtrl, false, tboxHotkey.Text);
            }
            catch
            {
            }

            // Only one kind of assignment is shown at a time, so the macro and mouse combos are
            // cleared. Their handlers return early on -1.
            comboxMacroList.SelectedIndex = -1;
            comboxMouseButton.SelectedIndex = -1;

            e.Handled = true;
            fProcessing = false;
        }

        private void KeyAssignment_tbLostFocus(object sender, RoutedEventArgs e)
        {
            return;
        }

        /// <summary>
        /// Applies a repeat choice to the macro already on the selected control. For "N times" it
        /// first clamps the count: empty or non-numeric text gives 1, and "300" gives 255. Nothing
        /// is written unless a macro is selected and bManualSelection is true, so setting these
        /// buttons during SelectMouseCtrl changes nothing on the device.
        /// </summary>
        private void click_btnRepetition(object sender, RoutedEventArgs e)
        {
            uint n = 0;
            if ((sender as RadioButton) == btnRepeatNx)
            {
                textbox_Repetition.Text = textbox_Repetition.Text.Replace(" ", string.Empty);
                if (!uint.TryParse(textbox_Repetition.Text, out n))
                {
                    textbox_Repetition.Text = MIN_PLAY_TIME.ToString();
                    n = MIN_PLAY_TIME;
                }
                if (n < MIN_PLAY_TIME)
                {
                    textbox_Repetition.Text = MIN_PLAY_TIME.ToString();
                    n = MIN_PLAY_TIME;
                }
                if (n > MAX_PLAY_TIME)
                {
                    textbox_Repetition.Text = MAX_PLAY_TIME.ToString();
                    n = MAX_PLAY_TIME;
                }
            }

            if (comboxMacroList.SelectedIndex == -1 || !bManualSelection)
            {
                return;
            }

            try
            {
                // The current buffer is read, changed and written back, so the rest of the stored
                // macro is kept.
                byte[] pMacroBuffer = hidCtrl.GetMacroBuffer((uint)crrMouseCtrl);
                if ((sender as RadioButton) == btnRepeatForever)
                {
                    // HoldLoop changes only the mode. The stored loop count is left as it was.
                    macrosMgr.SetExecutionMode(ref pMacroBuffer, CTMacroMgr.CTMACROMGRCFGEXECUTIONTYPE.CTMACROMGRCFGEXECUTIONTYPE_HoldLoop);
                    hidCtrl.SetMacroBuffer((uint)crrMouseCtrl, pMacroBuffer);
                }
                else if ((sender as RadioButton) == btnRepeatNx)
                {
                    macrosMgr.SetExecutionMode(ref pMacroBuffer, CTMacroMgr.CTMACROMGRCFGEXECUTIONTYPE.CTMACROMGRCFGEXECUTIONTYPE_Loop);
                    // Stores n - 1, e.g. 5 repeats is stored as 4.
                    macrosMgr.SetNumLoop(ref pMacroBuffer, n - 1);
                    hidCtrl.SetMacroBuffer((uint)crrMouseCtrl, pMacroBuffer);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Clamps the typed count the same way as click_btnRepetition and writes only the loop
        /// count to the selected control's macro. The execution mode is left unchanged. Clearing
        /// focus first takes the caret out of the box once editing ends.
        /// </summary>
        private void lostfoc_texboxRepetition(object sender, RoutedEventArgs e)
        {
            Keyboard.ClearFocus();

            uint n = 0;
            textbox_Repetition.Text = textbox_Repetition.Text.Replace(" ", string.Empty);
            if (!uint.TryParse(textbox_Repetition.Text, out n))
            {
                textbox_Repetition.Text = MIN_PLAY_TIME.ToString();
                n = MIN_PLAY_TIME;
            }
            if (n < MIN_PLAY_TIME)
            {
                textbox_Repetition.Text = MIN_PLAY_TIME.ToString();
                n = MIN_PLAY_TIME;
            }
            if (n > MAX_PLAY_TIME)
            {
                textbox_Repetition.Text = MAX_PLAY_TIME.ToString();
                n = MAX_PLAY_TIME;
            }

            if (comboxMacroList.SelectedIndex == -1)
            {
                return;
            }

            try
            {
                byte[] pMacroBuffer = hidCtrl.GetMacroBuffer((uint)crrMouseCtrl);
                macrosMgr.SetNumLoop(ref pMacroBuffer, n - 1);
                hidCtrl.SetMacroBuffer((uint)crrMouseCtrl, pMacroBuffer);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Enter runs the lost-focus logic directly. The null argument is safe because that handler
        /// never reads its event args.
        /// </summary>
        private void keydown_texboxRepetition(object sender, KeyEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            if (e.Key == Key.Return)
            {
                lostfoc_texboxRepetition(sender, null);
            }
        }

        private void click_OpenRecorder(object sender, RoutedEventArgs e)
        {
            // The dialog shares the macro manager, the folder and the bound list, so macros it
            // adds or changes appear in comboxMacroList. When a macro is selected, its index and
            // name are handed over so the dialog starts on it.
            MacroRecorder dlg = new MacroRecorder(macrosMgr, UserMacrosPath, ref MacrosList);
            dlg.Owner = App.Current.MainWindow;
            dlg.SetDeviceType(DeviceType.Mouse);
            if (comboxMacroList.SelectedIndex != -1)
            {
                dlg.iSelectedMacro = comboxMacroList.SelectedIndex;
                dlg.strLastSelectedMacros = (MacrosList[comboxMacroList.SelectedIndex]).recName;
            }
            dlg.ShowDialog();

            // Resetting to -1 before setting the dialog's index makes SelectionChanged fire even
            // when the index is unchanged. sel_comboxMacroList therefore re-imports and reassigns
            // that macro. A result of -1 leaves the combo empty.
            comboxMacroList.SelectedIndex = -1;
            comboxMacroList.SelectedIndex = dlg.iSelectedMacro;
        }

        /// <summary>
        /// Handler for clicks on the mouse drawing. The shape's Tag must be the exact enum member
        /// name, e.g. "CTMOUSE_ButtonIndex_Middle", or Enum.Parse throws.
        /// </summary>
        private void click_MouseControls(object sender, MouseButtonEventArgs e)
        {
            grdButtonAssignment.IsEnabled = true;
            
            string tag = (string)(sender as Path).Tag;
            CTMOUSE_ButtonIndex selectedMouseCtrl = (CTMOUSE_ButtonIndex)Enum.Parse(typeof(CTMOUSE_ButtonIndex), tag);

            SelectMouseCtrl(selectedMouseCtrl);
        }

        /// <summary>
        /// Radio-button version of the handler above. It takes the same Tag rule and the same path
        /// into SelectMouseCtrl.
        /// </summary>
        private void click_MouseControls(object sender, RoutedEventArgs e)
        {
            grdButtonAssignment.IsEnabled = true;

            CTMOUSE_ButtonIndex selectedMouseCtrl = (CTMOUSE_ButtonIndex)Enum.Parse(typeof(CTMOUSE_ButtonIndex), (sender as RadioButton).Tag.ToString());

            SelectMouseCtrl(selectedMouseCtrl);
        }

        /// <summary>
        /// Clicking the selected control again deselects it, disables the assignment area and shows
        /// the "none selected" message. Any other control becomes current and is highlighted. Its
        /// device assignment is then read back into the tab buttons, combos, hotkey box and repeat
        /// fields.
        /// </summary>
        private void SelectMouseCtrl(CTMOUSE_ButtonIndex selMouseCtrl)
        {
            if (selMouseCtrl == crrMouseCtrl)
            {
                UnHiglightButton(crrMouseCtrl);
                crrMouseCtrl = CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_NotApplicable;

                grdButtonAssignment.IsEnabled = false;
                btnNone.IsChecked = false;
                btnRecordings.IsChecked = false;
                btnKeyboard.IsChecked = false;
                btnMouse.IsChecked = false;
                grdNonSelected.Visibility = Visibility.Visible;

                return;
            }

            UnHiglightButton(crrMouseCtrl);

            // Hide message when any a button is selected
            grdNonSelected.Visibility = Visibility.Hidden;
            
            crrMouseCtrl = selMouseCtrl;
            HiglightButton(crrMouseCtrl);

            CTKEYANDBUTTON_FunctionId funcId = CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Unknown;
            uint dwModBitmask = 0;

            uint dwHIDKeyboardKeysBitmask = 0;
            uint dwHIDMouseButtonsBitmask = 0;
            uint dwHIDConsumerModeKeysBitmask = 0;

            // The assignment is read fresh from the device rather than from the labels.
            hidCtrl.GetMacroKeyAssignment((uint)crrMouseCtrl, ref funcId, ref dwModBitmask, ref dwHIDKeyboardKeysBitmask, ref dwHIDMouseButtonsBitmask, ref dwHIDConsumerModeKeysBitmask);

            // Inputs are cleared before the switch, so only the field matching the assignment ends
            // up filled. Combo changes to -1 return early in their handlers.
            comboxMacroList.SelectedIndex = -1;
            iCurrMacro = -1;
            tboxHotkey.Text = "";
            comboxMouseButton.SelectedIndex = -1;

            switch (funcId)
            {
                case CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Default:
                    btnNone.IsChecked = true;
                    break;

                case CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Macro:
                    btnRecordings.IsChecked = true;

                    byte[] macroBuffer = hidCtrl.GetMacroBuffer((uint)crrMouseCtrl);
                    string strMacroName = macrosMgr.GetMacroName(macroBuffer);

                    // bManualSelection stays false while the combo and repeat buttons are set from
                    // device data. This keeps sel_comboxMacroList and click_btnRepetition from
                    // writing them back. It is restored once loading is done.
                    bManualSelection = false;

                    // FirstOrDefault takes the first recording with that name; a name with no match
                    // gives null, which clears the combo and sets iCurrMacro to -1.
                    MacRecords selMacRecord = MacrosList.FirstOrDefault(r => r.recName == strMacroName);
                    comboxMacroList.SelectedItem = selMacRecord;
                    iCurrMacro = MacrosList.IndexOf(selMacRecord);

                    CTMacroMgr.CTMACROMGRCFGEXECUTIONTYPE execMode = macrosMgr.GetExecutionMode(macroBuffer);
                    // Undoes the stored n - 1, so a stored 4 is shown as 5.
                    uint loopTimes = macrosMgr.GetNumLoop(macroBuffer) + 1;
                    if (execMode == CTMacroMgr.CTMACROMGRCFGEXECUTIONTYPE.CTMACROMGRCFGEXECUTIONTYPE_HoldLoop)
                    {
                        btnRepeatForever.IsChecked = true;
                    }
                    else
                    {
                        btnRepeatNx.IsChecked = true;
                        textbox_Repetition.Text = loopTimes.ToString();
                    }

                    bManualSelection = true;

                    break;

                case CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_KeyboardKey:
                    btnKeyboard.IsChecked = true;
                    tboxHotkey.Text = MacrosUtil.FormatKeySequence(dwModBitmask, dwHIDKeyboardKeysBitmask, dwHIDMouseButtonsBitmask, dwHIDConsumerModeKeysBitmask);
                    break;

                case CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_MouseStandardButton:
                    btnMouse.IsChecked = true;
                    // The combo index equals the enum value, matching the cast in
                    // sel_comboxMouseButton. When that handler sees this change, it writes the
                    // same function back. For example, mask 0x02 gives Right, whose index maps
                    // back to 0x02.
                    comboxMouseButton.SelectedIndex = (int)GetMouseCtrlFromBitmask(dwModBitmask);
                    break;
                case CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Wheel:
                    btnMouse.IsChecked = true;
                    if (dwModBitmask == 0x00000000)
                    {
                        comboxMouseButton.SelectedIndex = 8; // CTMOUSE_ButtonIndex_WheelUp = 0x00000008
                    }
                    else if (dwModBitmask == 0x00000001)
                    {
                        comboxMouseButton.SelectedIndex = 7; // CTMOUSE_ButtonIndex_WheelDown = 0x00000007
                    }
                    
                    break;
                // Only this DPI function id selects the DPI entry. The other DPI ids leave the
                // mouse combo empty.
                case CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_DpiCyclicIncrement:
                    btnMouse.IsChecked = true;
                    comboxMouseButton.SelectedIndex = 5; // CTMOUSE_ButtonIndex_Dpi = 0x00000005
                    break;
                case CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Sniper:
                    btnMouse.IsChecked = true;
                    comboxMouseButton.SelectedIndex = 6; // CTMOUSE_ButtonIndex_Sniper = 0x00000006
                    break;
            }
        }

        /// <summary>
        /// Assigns the chosen macro file to the selected control. The left-click guard runs first,
        /// then the file must exist. Empty macros need the user's confirmation. After that the file
        /// is stored on the device and the current repeat settings are applied to the stored
        /// buffer. Calls from code while bManualSelection is false, and clearing the selection, do
        /// nothing.
        /// </summary>
        private void sel_comboxMacroList(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            if (cb.SelectedIndex == -1 || !bManualSelection)
            {
                return;
            }

            TextBlock _tbSelect = (TextBlock)this.FindName("tb_" + crrMouseCtrl.ToString());
            bool isOtherLeftClickSet = false;

            if (_tbSelect.Text.CompareTo(MeltazoUtil.GetResourceString("resStrLeftClick")) == 0)
            {
                for (CTMOUSE_ButtonIndex mb = CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Left; mb <= CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_WheelUp; mb++)
                {
                    if (mb != crrMouseCtrl)
                    {
                        TextBlock tbAssignment = (TextBlock)this.FindName("tb_" + mb.ToString());
                        if (tbAssignment.Text.CompareTo(MeltazoUtil.GetResourceString("resStrLeftClick")) == 0)
                        {
                            isOtherLeftClickSet = true;
                            break;
                        }
                    }
                }

                if (!isOtherLeftClickSet)
                {
                    MeltazoUtil.ShowMessageBox(MeltazoUtil.GetResourceString("resStrErrNoOtherLeftClick"), App.AppTitle, MessageBoxButton.OK, MessageBoxResult.None);
                    btnMouse.IsChecked = true;
                    comboxMouseButton.SelectedIndex = 0;
                    // Clearing the combo re-enters this handler, which returns at the -1 check.
                    comboxMacroList.SelectedIndex = -1;
                    fProcessing = false;
                    return;
                }
            }

            string strSelected = ((MacRecords)comboxMacroList.SelectedItem).recPath;
            // A missing file ends the handler before anything is written or tracked. The combo
            // keeps showing the selection.
            if (!File.Exists(strSelected))
            {
                return;
            }

            // Remembers the previous index so that declining an empty macro can restore it.
            iPrevMacro = iCurrMacro;
            iCurrMacro = cb.SelectedIndex;

            CTMacroMgr.CTMACROMGRMACRODATA macroData = macrosMgr.ImportFromFile((comboxMacroList.SelectedItem as MacRecords).recPath);
            // A file with zero macro keys needs a Yes before it is assigned. On No the combo goes
            // back to the previous macro, or is cleared when that index is -1.
            if (macroData.dwNumMacroKeys < 1)
            {
                string text = string.Format(MeltazoUtil.GetResourceString("resStrAssignEmptyMacroConfirmation"), macroData.szMacroName);
                if (MeltazoUtil.ShowMessageBox(text, App.AppTitle, MessageBoxButton.YesNo, MessageBoxResult.Yes) != MessageBoxResult.Yes)
                {
                    // bManualSelection is false while the old index is restored, so the nested
                    // SelectionChanged does not assign it again.
                    bManualSelection = false;
                    comboxMacroList.SelectedIndex = iPrevMacro;
                    iCurrMacro = iPrevMacro;
                    bManualSelection = true;

                    return;
                }
            }

            // The buffer is read back from hidCtrl after SetFromFile, so the mode and loop changes
            // below apply on top of what that call stored for this control.
            macrosMgr.SetFromFile((uint)crrMouseCtrl, strSelected);

            try
            {
                byte[] pMacroBuffer = hidCtrl.GetMacroBuffer((uint)crrMouseCtrl);
                string strMacroRec = MeltazoUtil.GetResourceString("resStrMacroRecording") + ": " + macrosMgr.GetMacroName(pMacroBuffer);
                AssignMouseControl(crrMouseCtrl, false, strMacroRec);

                // The mode follows whichever repeat button is checked now, not what the file held.
                CTMacroMgr.CTMACROMGRCFGEXECUTIONTYPE execMode = btnRepeatForever.IsChecked.Value
                    ? CTMacroMgr.CTMACROMGRCFGEXECUTIONTYPE.CTMACROMGRCFGEXECUTIONTYPE_HoldLoop
                    : CTMacroMgr.CTMACROMGRCFGEXECUTIONTYPE.CTMACROMGRCFGEXECUTIONTYPE_Loop;

                macrosMgr.SetExecutionMode(ref pMacroBuffer, execMode);

                uint repeat = 0;
                textbox_Repetition.Text = textbox_Repetition.Text.Replace(" ", string.Empty);
                if (!uint.TryParse(textbox_Repetition.Text, out repeat))
                {
                    textbox_Repetition.Text = MIN_PLAY_TIME.ToString();
                    repeat = MIN_PLAY_TIME;
                }
                if (repeat < MIN_PLAY_TIME)
                {
                    textbox_Repetition.Text = MIN_PLAY_TIME.ToString();
                    repeat = MIN_PLAY_TIME;
                }
                if (repeat > MAX_PLAY_TIME)
                {
                    textbox_Repetition.Text = MAX_PLAY_TIME.ToString();
                    repeat = MAX_PLAY_TIME;
                }

                // The count is clamped and stored minus one, so 3 is stored as 2. SelectMouseCtrl
                // adds the one back.
                macrosMgr.SetNumLoop(ref pMacroBuffer, repeat - 1);
                hidCtrl.SetMacroBuffer((uint)crrMouseCtrl, pMacroBuffer);
            }
            catch
            {
            }

            tboxHotkey.Text = "";
            comboxMouseButton.SelectedIndex = -1;
        }

        /// <summary>
        /// Assigns a mouse function from the combo to the selected control. Index 0 is left click,
        /// so choosing it never needs the guard. Any other choice on a control that shows left
        /// click needs another control that shows left click too.
        /// </summary>
        private void sel_comboxMouseButton(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            if (cb.SelectedIndex == -1)
            {
                return;
            }

            TextBlock _tbSelect = (TextBlock)this.FindName("tb_" + crrMouseCtrl.ToString());
            bool isOtherLeftClickSet = false;

            if (_tbSelect.Text.CompareTo(MeltazoUtil.GetResourceString("resStrLeftClick")) == 0 &&
                cb.SelectedIndex != 0)
            {
                for (CTMOUSE_ButtonIndex mb = CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Left; mb <= CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_WheelUp; mb++)
                {
                    if (mb != crrMouseCtrl)
                    {
                        TextBlock tbAssignment = (TextBlock)this.FindName("tb_" + mb.ToString());
                        if (tbAssignment.Text.CompareTo(MeltazoUtil.GetResourceString("resStrLeftClick")) == 0)
                        {
                            isOtherLeftClickSet = true;
                            break;
                        }
                    }
                }

                if (!isOtherLeftClickSet)
                {
                    MeltazoUtil.ShowMessageBox(MeltazoUtil.GetResourceString("resStrErrNoOtherLeftClick"), App.AppTitle, MessageBoxButton.OK, MessageBoxResult.None);
                    // On refusal the combo is put back. The Left control itself is cleared to -1,
                    // which returns early in the nested call. Any other control gets index 0,
                    // whose nested call reassigns left click.
                    cb.SelectedIndex = (crrMouseCtrl == CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Left) ? -1 : 0;
                    return;
                }
            }

            // Combo indexes follow the enum: 0 to 4 are standard buttons with one-hot masks, 5 is
            // DPI, 6 is sniper, and higher indexes are wheel directions. For example, index 7
            // casts to WheelDown, whose direction code 1 is sent with the Wheel function.
            if (cb.SelectedIndex < 5)
            {
                hidCtrl.SetMacroKeyAssignment((uint)crrMouseCtrl, CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_MouseStandardButton, GetMouseBitmaskFromMouseCtrl((CTMOUSE_ButtonIndex)cb.SelectedIndex), 0xFFFFFFFF, 0xFFFFFFFF, 0xFFFFFFFF);
            }
            else if (cb.SelectedIndex == 5) // Dpi index
            {
                hidCtrl.SetMacroKeyAssignment((uint)crrMouseCtrl, CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_DpiCyclicIncrement, 0x00000000, 0xFFFFFFFF, 0xFFFFFFFF, 0xFFFFFFFF);
            }
            else if (cb.SelectedIndex == 6) // Sniper index
            {
                hidCtrl.SetMacroKeyAssignment((uint)crrMouseCtrl, CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Sniper, 0x00000000, 0xFFFFFFFF, 0xFFFFFFFF, 0xFFFFFFFF);
            }
            else if (cb.SelectedIndex > 6) // mouse scroll
            {
                hidCtrl.SetMacroKeyAssignment((uint)crrMouseCtrl, CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Wheel, GetMouseBitmaskFromMouseCtrl((CTMOUSE_ButtonIndex)cb.SelectedIndex), 0xFFFFFFFF, 0xFFFFFFFF, 0xFFFFFFFF);
            }

            // When the choice is the control's own native function (index equal to its enum
            // value), the label and fill go back to default. The device still gets this explicit
            // assignment rather than the Default function.
            AssignMouseControl(crrMouseCtrl, (cb.SelectedIndex == (int)crrMouseCtrl), GetMouseFunctionFromMouseCtrl((CTMOUSE_ButtonIndex)cb.SelectedIndex));

            comboxMacroList.SelectedIndex = -1;
            tboxHotkey.Text = "";
        }

        /// <summary>
        /// Switching macros off also deselects the current control and disables editing, the same
        /// as deselecting in SelectMouseCtrl. Either way the new state is written to the device and
        /// passed to the main window's icon.
        /// </summary>
        private void click_cbMacroOnOff(object sender, RoutedEventArgs e)
        {
            var fChecked = (sender as CheckBox).IsChecked.Value;
            if (fChecked)
            {
                cbMacroOnOff.Content = MeltazoUtil.GetResourceString("resStrOn");
            }
            else
            {
                cbMacroOnOff.Content = MeltazoUtil.GetResourceString("resStrOff");

                UnHiglightButton(crrMouseCtrl);
                crrMouseCtrl = CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_NotApplicable;
                grdButtonAssignment.IsEnabled = false;
                btnNone.IsChecked = false;
                btnRecordings.IsChecked = false;
                btnKeyboard.IsChecked = false;
                btnMouse.IsChecked = false;
                grdNonSelected.Visibility = Visibility.Visible;
            }

            hidCtrl.SetMacroOnOff(fChecked);

            if (mainWin != null)
            {
                mainWin.UpdateAppIcon(fChecked);
            }
        }

        private void PreviewTextInput_Repetition(object sender, TextCompositionEventArgs e)
        {
            // Blocks typed input that is not made only of digits. Range checks happen later, when
            // the count is used.
            e.Handled = !IsTextAllowed(e.Text);
        }

        private static bool IsTextAllowed(string text)
        {
            // Matches any non-digit character, so an empty string counts as allowed.
            Regex regex = new Regex("[^0-9]");
            return !regex.IsMatch(text);
        }

        #region properties
        /// <summary>
        /// False while code sets the macro combo or repeat buttons itself. sel_comboxMacroList and
        /// click_btnRepetition then skip device writes.
        /// </summary>
        private bool bManualSelection = true;
        /// <summary>
        /// Combo index before and after the last macro choice. sel_comboxMacroList uses them to
        /// revert when an empty macro is declined, and SelectMouseCtrl resets them.
        /// </summary>
        private int iPrevMacro = -1;
        private int iCurrMacro = -1;
        #endregion
    }
}

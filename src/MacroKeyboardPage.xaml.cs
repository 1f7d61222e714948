/*
 * Backs a WPF page where the user picks a key on a drawn keyboard and binds it to a keyboard
 * shortcut, a mouse button or wheel action, a saved macro recording, or its default behaviour,
 * writing each choice to the device through hidCtrl and macrosMgr. Drawn keys are Path elements
 * named "B_" plus the key index enum name for the outline and "C_" plus the same name for the
 * glyph, so key lookups go through FindName with those prefixes. keyAssList mirrors the keys that
 * have a non-default binding and feeds the assignment grid, while KeySelected holds the key the
 * binding handlers write to. The flags bManSelKeyAss and bManSelMacroList are cleared around
 * code-driven selection changes so the grid and macro combo handlers ignore them. The constructor
 * must build macrosMgr in InitMacroRecordings before LoadKeyAssignments, because macro bindings
 * are named through it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Path = System.Windows.Shapes.Path;

namespace Meltazo {
    public partial class MacroKeyboardPage : MeltazoPage {
        public const uint MIN_PLAY_TIME = 1;

        /// <summary>
        /// Upper bound of the repetition count shown to the user. Every clamp of textbox_Repetition
        /// caps at this value, and the device stores the count minus one, so a count of 255 is
        /// stored as 254.
        /// </summary>
        public const uint MAX_PLAY_TIME = 255u;

        /// <summary>
        /// Device access used to read and write per-key bindings, per-key macro buffers and the
        /// global macro on/off switch.
        /// </summary>
        private HIDControl hidCtrl;

        /// <summary>
        /// Used only to update the application icon when the macro switch is toggled.
        /// click_cbMacroOnOff checks it for null first.
        /// </summary>
        private MainWindow mainWin;

        public uint TimeSpeed;

        private List<CTHIDRpALibrary.CTKEYBOARD_KeyIndex> listModifierKey = new List<CTHIDRpALibrary.CTKEYBOARD_KeyIndex>();

        /// <summary>
        /// The key whose binding is being edited, or NotApplicable when none is. SelectKey and
        /// UnSelectKey do nothing for NotApplicable, so they can be called without checking.
        /// </summary>
        private CTHIDRpALibrary.CTKEYBOARD_KeyIndex KeySelected = CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_NotApplicable;

        /// <summary>
        /// Holds one entry per key that has a non-default binding. Entries are found by keyIndex
        /// with SingleOrDefault, which throws if two entries share a key, so each add path first
        /// looks for an existing entry and updates it instead.
        /// </summary>
        private ObservableCollection<KeyAssignment> keyAssList = new ObservableCollection<KeyAssignment>();

        /// <summary>
        /// Recordings found as .mac files in UserMacrosPath, bound to comboxMacroList. The recorder
        /// window is also handed this collection by ref.
        /// </summary>
        private ObservableCollection<MacRecords> MacrosList = new ObservableCollection<MacRecords>();

        /// <summary>
        /// Created in InitMacroRecordings and used to read names, loop counts and execution modes
        /// out of macro byte buffers and to import macro files.
        /// </summary>
        private MacrosMgr macrosMgr;

        /// <summary>
        /// Set by InitMacroRecordings to a folder under the common documents folder. The recorder
        /// window also receives it.
        /// </summary>
        public string UserMacrosPath = "";

        /// <summary>
        /// Set while KeyAssignment_tbPreviewKeyUp runs, so a nested key-up during the device writes
        /// returns at once.
        /// </summary>
        private bool fProcessing;

        /// <summary>
        /// True when a macro combo selection comes from the user. Code clears it while setting the
        /// combo itself, so sel_comboxMacroList and click_btnRepetition return early and don't
        /// rewrite the key's macro.
        /// </summary>
        private bool bManSelMacroList = true;

        /// <summary>
        /// True when a grid selection comes from the user. Code clears it while selecting rows
        /// itself, so selchg_KeyAssDatagrid doesn't call back into click_KeyboardKey.
        /// </summary>
        private bool bManSelKeyAss = true;

        /// <summary>
        /// Combo index in effect before the latest user pick. It is restored when the user declines
        /// to bind an empty recording.
        /// </summary>
        private int iPrevMacro = -1;

        /// <summary>
        /// Combo index of the recording bound to the selected key, or -1 when none is.
        /// </summary>
        private int iCurrMacro = -1;

        /// <summary>
        /// Builds the page around the shared device controller, mirrors the device's macro switch
        /// and bindings into the controls, and only then starts reacting to list changes.
        /// </summary>
        public MacroKeyboardPage(MainWindow mainWinTemp, HIDControl hidCtrlTemp) {
            this.InitializeComponent();
            mainWin = mainWinTemp;
            hidCtrl = hidCtrlTemp;
            // Header texts come from resources and are upper-cased at run time instead of being
            // stored that way.
            lblTitle.Content = lblTitle.Content.ToString().ToUpper();
            // The checkbox state and its On/Off caption both follow the device's current macro
            // switch.
            cbMacroOnOff.IsChecked = hidCtrl.GetMacroOnOff();
            cbMacroOnOff.Content = cbMacroOnOff.IsChecked.Value ? MeltazoUtil.GetResourceString("resStrOn") : MeltazoUtil.GetResourceString("resStrOff");
            lbHotkey.Content = lbHotkey.Content.ToString().ToUpper();
            lbAssignment.Content = lbAssignment.Content.ToString().ToUpper();
            keyHeader.Header = keyHeader.Header.ToString().ToUpper();
            assignmentHeader.Header = assignmentHeader.Header.ToString().ToUpper();
            // Column 5 is the one that VisibilityChanged_KeyMap widens to 264 when the key map
            // shows, so the map starts hidden.
            gridKeyboardAndKeymap.ColumnDefinitions[5].Width = new GridLength(0.0);
            // Shows the allowed range, "[1~255]", as a tooltip.
            textbox_Repetition.ToolTip = "[" + 1u + "~" + MAX_PLAY_TIME + "]";
            // Three characters plus the digit-only filter in PreviewTextInput_Repetition limit
            // input to 0 through 999. The clamps then bring any value into 1 through 255.
            textbox_Repetition.MaxLength = 3;
            dg_KeyAssignment.ItemsSource = keyAssList;
            // Must run before LoadKeyAssignments, which uses macrosMgr to name macro bindings.
            InitMacroRecordings();
            LoadKeyAssignments();
            // Subscribed after the initial load, so the rows added by LoadKeyAssignments don't
            // each get selected and scrolled to by keyAssList_CollectionChanged.
            keyAssList.CollectionChanged += keyAssList_CollectionChanged;
        }

        /// <summary>
        /// On finalization, releases macrosMgr and unhooks the list handler added in the
        /// constructor.
        /// </summary>
        ~MacroKeyboardPage() {
            macrosMgr.Uninitialize();
            keyAssList.CollectionChanged -= keyAssList_CollectionChanged;
        }

        /// <summary>
        /// Walks key indexes from Esc up to, but not including, 126, skipping reserved keys. For
        /// each key it reads the device binding and turns it into a grid row plus a filled outline
        /// with a tooltip. Keys bound to Default, or to a function id not listed in the switch, get
        /// no row. For example, a key bound as MouseStandardButton with value 2 becomes a row
        /// labelled with the resStrRightClick text.
        /// </summary>
        public void LoadKeyAssignments() {
            for (CTHIDRpALibrary.CTKEYBOARD_KeyIndex i = CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Esc; (uint)i < 126u; i++) {
                if (!MacrosUtil.IsOneOf(MacrosUtil.keysReserve, i)) {
                    CTHIDRpALibrary.CTKEYANDBUTTON_FunctionId eFB_FunctionId = CTHIDRpALibrary.CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Unknown;
                    uint dwValue = 0u;
                    uint dwModifiers = 0u;
                    uint dwGenericType = 0u;
                    uint dwspecificGenericType = 0u;
                    // Fills the function id and up to four values through ref parameters. Which
                    // values carry meaning depends on the function id.
                    hidCtrl.GetMacroKeyAssignment((uint)i, ref eFB_FunctionId, ref dwValue, ref dwModifiers, ref dwGenericType, ref dwspecificGenericType);
                    bool haveAss = false;
                    string keyAss = "";
                    switch (eFB_FunctionId) {
                        case CTHIDRpALibrary.CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Macro: {
                            // The macro's name is read from the buffer stored on the device, not
                            // from a file, so the label shows what the key actually holds.
                            byte[] pbMacroData = hidCtrl.GetMacroBuffer((uint)i);
                            string GUIname = macrosMgr.GetMacroName(pbMacroData);
                            string strMacroRecording = MeltazoUtil.GetResourceString("resStrMacroRecording") + ": " + GUIname;
                            KeyAssignment ka = new KeyAssignment(i, MacrosUtil.GetKeyNameFromKeyIndex(i), strMacroRecording);
                            keyAssList.Add(ka);
                            haveAss = true;
                            keyAss = strMacroRecording;
                            break;
                        }
                        case CTHIDRpALibrary.CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Disabled: {
                            string strDisabled = MeltazoUtil.GetResourceString("resStrDisabled");
                            KeyAssignment ka = new KeyAssignment(i, MacrosUtil.GetKeyNameFromKeyIndex(i), strDisabled);
                            keyAssList.Add(ka);
                            haveAss = true;
                            keyAss = strDisabled;
                            break;
                        }
                        case CTHIDRpALibrary.CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Default:
                            break;
                        case CTHIDRpALibrary.CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_KeyboardKey: {
                            string strFormatKeySeq = MacrosUtil.FormatKeySequence(dwValue, dwModifiers, dwGenericType, dwspecificGenericType);
                            KeyAssignment ka = new KeyAssignment(i, MacrosUtil.GetKeyNameFromKeyIndex(i), strFormatKeySeq);
                            keyAssList.Add(ka);
                            haveAss = true;
                            keyAss = strFormatKeySeq;
                            break;
                        }
                        case CTHIDRpALibrary.CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_MouseStandardButton: {
                            // The value is a button bit: 1 left, 2 right, 4 middle, 8 back, 16
                            // forward. Any other value still adds a row, but with an empty label.
                            string strMouseClick = "";
                            switch (dwValue) {
                                case 1u:
                                    strMouseClick = MeltazoUtil.GetResourceString("resStrLeftClick");
                                    break;
                                case 2u:
                                    strMouseClick = MeltazoUtil.GetResourceString("resStrRightClick");
                                    break;
                                case 4u:
                                    strMouseClick = MeltazoUtil.GetResourceString("resStrMiddleClick");
                                    break;
                                case 8u:
                                    strMouseClick = MeltazoUtil.GetResourceString("resStrBack");
                                    break;
                                case 16u:
                                    strMouseClick = MeltazoUtil.GetResourceString("resStrForward");
                                    break;
                            }
                            KeyAssignment ka = new KeyAssignment(i, MacrosUtil.GetKeyNameFromKeyIndex(i), strMouseClick);
                            keyAssList.Add(ka);
                            haveAss = true;
                            keyAss = strMouseClick;
                            break;
                        }
                        case CTHIDRpALibrary.CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Wheel: {
                            string strMouseScroll = "";
                            // Wheel direction: 0 is scroll up and 1 is scroll down, the same
                            // values GetMouseBitmaskFromMouseCtrl writes. Any other value gives an
                            // empty label.
                            switch (dwValue) {
                                case 0u:
                                    strMouseScroll = MeltazoUtil.GetResourceString("resStrScrollUp");
                                    break;
                                case 1u:
                                    strMouseScroll = MeltazoUtil.GetResourceString("resStrScrollDown");
                                    break;
                            }
                            KeyAssignment ka = new KeyAssignment(i, MacrosUtil.GetKeyNameFromKeyIndex(i), strMouseScroll);
                            keyAssList.Add(ka);
                            haveAss = true;
                            keyAss = strMouseScroll;
                            break;
                        }
                    }
                    if (haveAss) {
                        // FindName returns null for a key with no drawn outline, so such a key
                        // only gets a grid row.
                        System.Windows.Shapes.Path keyBorder = (System.Windows.Shapes.Path)FindName("B_" + i.ToString());
                        if (keyBorder != null) {
                            keyBorder.Fill = FindResource("KeyAssigned") as SolidColorBrush;
                            keyBorder.ToolTip = keyAss;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets up the macro folder, creates macrosMgr for the device, and fills MacrosList from
        /// the .mac files in the folder. Because macrosMgr is created here, this must run before
        /// anything that names or edits macros.
        /// </summary>
        private void InitMacroRecordings() {
            string path = "Sonavox\\" + ProductInfo.GetAppDataFolderName() + "\\macros\\USB_VID_" + "041E" + "_PID_" + "3126";
            UserMacrosPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), path);
            // The folder is created on first use so that GetFiles below and the recorder window
            // have somewhere to read and save.
            if (!Directory.Exists(UserMacrosPath)) {
                Directory.CreateDirectory(UserMacrosPath);
            }
            macrosMgr = new MacrosMgr(hidCtrl.HIDCtrl);
            macrosMgr.InitializeMacroMgrCtrl(1054u, 12582u, "");
            macrosMgr.GetCurrentDefaultSettings();
            // An exception while listing or naming any file stops the loop and skips the
            // ItemsSource assignment, leaving the combo unbound. Files added before the failure
            // stay in MacrosList.
            try {
                FileInfo[] MacrosFileList = new DirectoryInfo(UserMacrosPath).GetFiles("*.mac");
                foreach (FileInfo item in MacrosFileList) {
                    string GUIName = macrosMgr.GetMacroName(item.FullName);
                    MacrosList.Add(new MacRecords(GUIName, item.FullName));
                }
                comboxMacroList.ItemsSource = MacrosList;
            }
            catch {
            }
        }

        /// <summary>
        /// Reports a view named "Macro" through CTGA.SendView each time the page loads.
        /// </summary>
        private void MacroKBPg_Loaded(object sender, RoutedEventArgs e) {
            CTGA.SendView("Macro");
        }

        /// <summary>
        /// Handles a click on a key outline, and is also called from selchg_KeyAssDatagrid with a
        /// null event. The sender's name minus "B_" must be a CTKEYBOARD_KeyIndex member name.
        /// Clicking the selected key again deselects it and resets the editor. Clicking any other
        /// key selects it, clears all editors, reads its device binding and fills the one editor
        /// that matches.
        /// </summary>
        private void click_KeyboardKey(object sender, MouseButtonEventArgs e) {
            string key = ((Path)sender).Name;
            key = key.Replace("B_", "");
            // A sender named exactly "B_" leaves nothing to parse.
            if (string.IsNullOrEmpty(key)) {
                return;
            }
            // Enum.Parse throws if the name isn't a member, and no exception is caught here.
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex kiTemp = (CTHIDRpALibrary.CTKEYBOARD_KeyIndex)Enum.Parse(typeof(CTHIDRpALibrary.CTKEYBOARD_KeyIndex), key);
            Util.PrintDebug("click_KeyboardKey [" + kiTemp.ToString() + "]");
            if (kiTemp == KeySelected) {
                UnSelectKey(KeySelected);
                KeySelected = CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_NotApplicable;
                HotKey1.Style = MeltazoUtil.GetResourceStyle("MacroHotkeyEmptyStyle");
                // The guard keeps this code-driven deselection from reaching
                // selchg_KeyAssDatagrid.
                bManSelKeyAss = false;
                dg_KeyAssignment.SelectedIndex = -1;
                bManSelKeyAss = true;
                grdHotKeyAssignment.IsEnabled = false;
                btnNone.IsChecked = false;
                btnRecordings.IsChecked = false;
                btnKeyboard.IsChecked = false;
                btnMouse.IsChecked = false;
                grdNonSelected.Visibility = Visibility.Visible;
                return;
            }
            grdNonSelected.Visibility = Visibility.Hidden;
            UnSelectKey(KeySelected);
            KeySelected = kiTemp;
            SelectKey(KeySelected);
            grdHotKeyAssignment.IsEnabled = true;
            // Every editor is cleared before the binding is read, so a value left over from the
            // previous key can't show. Setting the combos to -1 reaches their handlers, which
            // return at once on -1.
            comboxMacroList.SelectedIndex = -1;
            iCurrMacro = -1;
            tboxHotkey.Text = "";
            comboxMouseButton.SelectedIndex = -1;
            CTHIDRpALibrary.CTKEYANDBUTTON_FunctionId eFB_FunctionId = CTHIDRpALibrary.CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Unknown;
            uint dwValue = 0u;
            uint dwModifiers = 0u;
            uint dwGenericType = 0u;
            uint dwspecificGenericType = 0u;
            hidCtrl.GetMacroKeyAssignment((uint)KeySelected, ref eFB_FunctionId, ref dwValue, ref dwModifiers, ref dwGenericType, ref dwspecificGenericType);
            // While the guard is down, HighlightKeyAss can select the key's row without the grid
            // handler calling back here. Default keys are skipped because they have no row.
            bManSelKeyAss = false;
            dg_KeyAssignment.SelectedIndex = -1;
            if (eFB_FunctionId != CTHIDRpALibrary.CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Default) {
                HighlightKeyAss(KeySelected);
            }
            bManSelKeyAss = true;
            switch (eFB_FunctionId) {
                case CTHIDRpALibrary.CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_MouseStandardButton:
                    btnMouse.IsChecked = true;
                    // Maps the device button bit back to a combo index: 1→0, 2→1, 4→2, 8→3, 16→4.
                    // This is the inverse of GetMouseBitmaskFromMouseCtrl, which treats the combo
                    // index as a MouseButtonsForKeyboard value.
                    switch (dwValue) {
                        case 1u:
                            comboxMouseButton.SelectedIndex = 0;
                            break;
                        case 2u:
                            comboxMouseButton.SelectedIndex = 1;
                            break;
                        case 4u:
                            comboxMouseButton.SelectedIndex = 2;
                            break;
                        case 8u:
                            comboxMouseButton.SelectedIndex = 3;
                            break;
                        case 16u:
                            comboxMouseButton.SelectedIndex = 4;
                            break;
                    }
                    return;
                case CTHIDRpALibrary.CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Wheel:
                    btnMouse.IsChecked = true;
                    // Wheel values map in reverse order: 0 (scroll up) selects index 6 and 1
                    // (scroll down) selects index 5.
                    switch (dwValue) {
                        case 0u:
                            comboxMouseButton.SelectedIndex = 6;
                            break;
                        case 1u:
                            comboxMouseButton.SelectedIndex = 5;
                            break;
                    }
                    return;
                case CTHIDRpALibrary.CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Default:
                    btnNone.IsChecked = true;
                    return;
                case CTHIDRpALibrary.CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Macro: {
                        btnRecordings.IsChecked = true;
                        byte[] pbMacroData = hidCtrl.GetMacroBuffer((uint)KeySelected);
                        string strMacroName = macrosMgr.GetMacroName(pbMacroData);
                        // This is matched by display name. If two recording files have the same
                        // name, FirstOrDefault takes the first. No match leaves the combo empty.
                        MacRecords findMacro = MacrosList.FirstOrDefault((MacRecords r) => r.recName == strMacroName);
                        CTMacroMgr.CTMACROMGRCFGEXECUTIONTYPE executionMode = macrosMgr.GetExecutionMode(pbMacroData);
                        // The device stores the loop count minus one, so a stored 2 is shown as 3
                        // repetitions.
                        uint numLoop = macrosMgr.GetNumLoop(pbMacroData) + 1;
                        // With the guard down, the SelectedItem change below doesn't reach
                        // sel_comboxMacroList, which would otherwise re-import the file onto the
                        // key and rewrite its loop settings.
                        bManSelMacroList = false;
                        // HoldLoop shows as repeat forever. Any other mode shows as repeat N, and
                        // only then is the count written to the text box.
                        if (executionMode == CTMacroMgr.CTMACROMGRCFGEXECUTIONTYPE.CTMACROMGRCFGEXECUTIONTYPE_HoldLoop) {
                            btnRepeatForever.IsChecked = true;
                        }
                        else {
                            btnRepeatNx.IsChecked = true;
                            textbox_Repetition.Text = numLoop.ToString();
                        }
                        comboxMacroList.SelectedItem = findMacro;
                        // Becomes -1 when no recording in MacrosList has the macro's name.
                        iCurrMacro = comboxMacroList.SelectedIndex;
                        bManSelMacroList = true;
                        break;
                    }
                case CTHIDRpALibrary.CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_KeyboardKey:
                    btnKeyboard.IsChecked = true;
                    tboxHotkey.Text = MacrosUtil.FormatKeySequence(dwValue, dwModifiers, dwGenericType, dwspecificGenericType);
                    break;
            }
        }

        /// <summary>
        /// Gives a readable tooltip for the hotkey preview. Modifier, arrow and whitespace keys get
        /// localized names, keypad keys get fixed "Num" labels, and any other key gets null, which
        /// shows no tooltip.
        /// </summary>
        private string GetTooltipForKey(CTHIDRpALibrary.CTKEYBOARD_KeyIndex nKeyIdx) {
            switch (nKeyIdx) {
                case CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Backspace:
                    return MeltazoUtil.GetResourceString("resStrBackspace");
                case CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Tab:
                    return MeltazoUtil.GetResourceString("resStrTab");
                case CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Enter:
                    return MeltazoUtil.GetResourceString("resStrEnter");
                case CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_LeftShift:
                    return MeltazoUtil.GetResourceString("resStrLeftShift");
                case CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_RightShift:
                    return MeltazoUtil.GetResourceString("resStrRightShift");
                case CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_LeftCtrl:
                    return MeltazoUtil.GetResourceString("resStrLeftCtrl");
                case CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_RightCtrl:
                    return MeltazoUtil.GetResourceString("resStrRightCtrl");
                case CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_LeftAlt:
                    return MeltazoUtil.GetResourceString("resStrLeftAlt");
                case CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_RightAlt:
                    return MeltazoUtil.GetResourceString("resStrRightAlt");
                case CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_LeftWindows:
                    return MeltazoUtil.GetResourceString("resStrWindows");
                case CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_UpArrow:
                    return MeltazoUtil.GetResourceString("resStrUp");
                case CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_DownArrow:
                    return MeltazoUtil.GetResourceString("resStrDown");
                case CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_LeftArrow:
                    return MeltazoUtil.GetResourceString("resStrLeft");
                case CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_RightArrow:
                    return MeltazoUtil.GetResourceString("resStrRight");
                case CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Space:
                    return MeltazoUtil.GetResourceString("resStrSpace");
                case CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Menu:
                    return MeltazoUtil.GetResourceString("resStrMenu");
                case CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_PadForwardSlash:
                    return "Num/";
                case CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_PadAsterisk:
                    return "Num*";
                case CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_PadMinus:
                    return "Num-";
                case CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_PadPlus:
                    return "Num+";
                case CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_PadFullstop:
                    return "Num.";
                case CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_PadEnter:
                    return "NumEnter";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Marks a key as selected by drawing its outline with the KeySelected brush at thickness 2
        /// and filling its glyph. It also copies the glyph's geometry into the hotkey preview
        /// CharPath. The glyph is used without a null check, so a key with a B_ outline is expected
        /// to have a C_ glyph too.
        /// </summary>
        private void SelectKey(CTHIDRpALibrary.CTKEYBOARD_KeyIndex nKeyIdx) {
            if (nKeyIdx != CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_NotApplicable) {
                string sKeyName = nKeyIdx.ToString();
                Path borderKey = (Path)((FrameworkElement)this).FindName("B_" + sKeyName);
                Path charKey = (Path)((FrameworkElement)this).FindName("C_" + sKeyName);
                if (borderKey != null) {
                    borderKey.Stroke = ((FrameworkElement)this).FindResource("KeySelected") as SolidColorBrush;
                    borderKey.StrokeThickness = 2.0;
                    charKey.Fill = ((FrameworkElement)this).FindResource("KeySelected") as SolidColorBrush;
                    HotKey1.Style = MeltazoUtil.GetResourceStyle("MacroHotkeyAssignedStyle");
                    CharPath.Data = charKey.Data;
                    HotKey1.ToolTip = GetTooltipForKey(nKeyIdx);
                }
            }
        }

        /// <summary>
        /// Restores the outline and glyph to the KeyBorderLine brush and thickness 1. Nothing
        /// happens for NotApplicable or for a key without an outline.
        /// </summary>
        private void UnSelectKey(CTHIDRpALibrary.CTKEYBOARD_KeyIndex nKeyIdx) {
            if (nKeyIdx != CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_NotApplicable) {
                string sKeyName = nKeyIdx.ToString();
                Path borderKey = (Path)((FrameworkElement)this).FindName("B_" + sKeyName);
                Path charKey = (Path)((FrameworkElement)this).FindName("C_" + sKeyName);
                if (borderKey != null) {
                    borderKey.Stroke = ((FrameworkElement)this).FindResource("KeyBorderLine") as SolidColorBrush;
                    borderKey.StrokeThickness = 1.0;
                    charKey.Fill = ((FrameworkElement)this).FindResource("KeyBorderLine") as SolidColorBrush;
                }
            }
        }

        private void click_btnHotkey1(object sender, RoutedEventArgs e) {
        }

        /// <summary>
        /// Returns the selected key to its default behaviour. The device is written only when the
        /// key has a row, so a key without a row is left as it is. The three editors are cleared
        /// either way. DeleteAssignment also calls this with a null event.
        /// </summary>
        private void click_btnNone(object sender, RoutedEventArgs e) {
            KeyAssignment keyAss = keyAssList.SingleOrDefault((KeyAssignment r) => r.keyIndex == KeySelected);
            if (keyAss != null) {
                hidCtrl.SetMacroKeyAssignment((uint)KeySelected, CTHIDRpALibrary.CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Default, 0u, 0u, 0u, 0u);
                keyAssList.Remove(keyAss);
                Path keyBorder = (Path)FindName("B_" + KeySelected.ToString());
                keyBorder.Fill = Brushes.Transparent;
                keyBorder.ToolTip = null;
            }
            // With the last row gone, the key map is hidden, which VisibilityChanged_KeyMap turns
            // into a zero-width column.
            if (keyAssList.Count < 1) {
                gridKeyMap.Visibility = Visibility.Hidden;
            }
            comboxMacroList.SelectedIndex = -1;
            tboxHotkey.Text = "";
            comboxMouseButton.SelectedIndex = -1;
        }

        private void click_btnRecordings(object sender, RoutedEventArgs e) {
        }

        /// <summary>
        /// Focus moves to the text box so the next key press reaches
        /// KeyAssignment_tbPreviewKeyDown.
        /// </summary>
        private void click_btnKeyboard(object sender, RoutedEventArgs e) {
            tboxHotkey.Focus();
        }

        private void click_btnMouse(object sender, RoutedEventArgs e) {
        }

        /// <summary>
        /// Turns the current key press into display text such as the Ctrl text, " + ", the Shift
        /// text, " + A". The bits here only decide which labels appear and in what order.
        /// KeyAssignment_tbPreviewKeyUp rebuilds the device modifier bits from this text, using
        /// different bit values.
        /// </summary>
        private void KeyAssignment_tbPreviewKeyDown(object sender, KeyEventArgs e) {

            if (!(sender is TextBox)) {
                return;
            }
            // Marking the event handled stops the text box from inserting the typed character, so
            // its text is only ever the formatted shortcut.
            e.Handled = true;
            // When Alt is held, WPF reports Key.System and puts the real key in SystemKey, so
            // Alt+F4 yields F4 here.
            Key key = ((e.Key != Key.System) ? e.Key : e.SystemKey);

            uint bitmask = 0u;
            uint keyevent = 0u;
            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0) {
                bitmask |= 2;
            }
            if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0) {
                bitmask |= 4;
            }
            if ((Keyboard.Modifiers & ModifierKeys.Alt) != 0) {
                bitmask |= 1;
            }
            if (Keyboard.IsKeyDown(Key.LWin) || Keyboard.IsKeyDown(Key.RWin)) {
                bitmask |= 8;
            }
            // A modifier pressed on its own leaves keyevent at 0, so holding only Shift gives
            // bitmask 4 and the text is just the Shift label.
            if (key != Key.LeftShift && key != Key.RightShift && key != Key.LeftCtrl && key != Key.RightCtrl && key != Key.LeftAlt && key != Key.RightAlt && key != Key.LWin && key != Key.RWin) {
                keyevent = (uint)key;
            }
            else {
                keyevent = 0u;
            }
            // With neither a key nor a modifier left, the box is cleared, and the key-up handler
            // then returns early.
            if (keyevent == 0 && bitmask == 0) {
                tboxHotkey.Text = "";
                return;
            }

            string formattedstr = "";
            if ((bitmask & 2) != 0) {
                formattedstr = MeltazoUtil.GetResourceString("resStrKeyCtrl");
            }
            if ((bitmask & 4) != 0) {
                formattedstr = ((!string.IsNullOrEmpty(formattedstr)) ? (formattedstr + " + " + MeltazoUtil.GetResourceString("resStrKeyShift")) : MeltazoUtil.GetResourceString("resStrKeyShift"));
            }
            if ((bitmask & 1) != 0) {
                formattedstr = ((!string.IsNullOrEmpty(formattedstr)) ? (formattedstr + " + " + MeltazoUtil.GetResourceString("resStrKeyAlt")) : MeltazoUtil.GetResourceString("resStrKeyAlt"));
            }
            if ((bitmask & 8) != 0) {
                formattedstr = ((!string.IsNullOrEmpty(formattedstr)) ? (formattedstr + " + Win") : "Win");
            }
            // The non-modifier key always comes last. For example, Ctrl+Shift+A gives bitmask 6
            // and keyevent Key.A, and the text ends with " + A".
            if (keyevent != 0) {
                formattedstr = ((!string.IsNullOrEmpty(formattedstr)) ? (formattedstr + " + " + MacrosUtil.GetCharFromVirtualKey((Key)keyevent)) : MacrosUtil.GetCharFromVirtualKey((Key)keyevent));
            }

            tboxHotkey.Text = formattedstr;
        }

        /// <summary>
        /// Parses the shortcut text back into device modifier bits (Ctrl 1, Shift 2, Alt 4, Win 8)
        /// and a HID key index, then writes a KeyboardKey binding for the selected key. A shortcut
        /// equal to the key's own name, or a lone modifier matching the key itself, clears the
        /// binding instead.
        /// </summary>
        private void KeyAssignment_tbPreviewKeyUp(object sender, KeyEventArgs e) {
            if (!(sender is TextBox)) {
                return;
            }
            if (fProcessing) {
                return;
            }
            fProcessing = true;
            if (string.IsNullOrEmpty(tboxHotkey.Text)) {
                fProcessing = false;
                return;
            }
            string hotkey = tboxHotkey.Text;
            uint bitmask = 0;
            // Each label found sets its bit and is stripped from the text, leaving only separators
            // and the key name.
            if (hotkey.Contains(MeltazoUtil.GetResourceString("resStrKeyCtrl"))) {
                bitmask |= 1;
                hotkey = hotkey.Replace(MeltazoUtil.GetResourceString("resStrKeyCtrl"), "");
            }
            if (hotkey.Contains(MeltazoUtil.GetResourceString("resStrKeyShift"))) {
                bitmask |= 2;
                hotkey = hotkey.Replace(MeltazoUtil.GetResourceString("resStrKeyShift"), "");
            }
            if (hotkey.Contains(MeltazoUtil.GetResourceString("resStrKeyAlt"))) {
                bitmask |= 4;
                hotkey = hotkey.Replace(MeltazoUtil.GetResourceString("resStrKeyAlt"), "");
            }
            if (hotkey.Contains("Win")) {
                bitmask |= 8;
                hotkey = hotkey.Replace("Win", "");
            }
            // Tracing Ctrl + Shift + A: stripping the labels leaves " +  + A", removing each " +"
            // leaves "  A", and the Trim below yields "A".
            hotkey = hotkey.Replace(" +", "");
            hotkey = MacrosUtil.GetHIDKeyFromVirtualKey(hotkey);
            bool haveHotkey = true;
            try {
                CTHIDRpALibrary.CTKEYBOARD_KeyIndex keySeq = CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_NotApplicable;
                if (!string.IsNullOrEmpty(hotkey.Trim())) {
                    // The name must match a CTKEYBOARD_KeyIndex member after the prefix. An
                    // unknown name throws, and the catch below skips every device write.
                    keySeq = (CTHIDRpALibrary.CTKEYBOARD_KeyIndex)Enum.Parse(typeof(CTHIDRpALibrary.CTKEYBOARD_KeyIndex), "CTKEYBOARD_KeyIndex_" + hotkey.Trim());
                }
                else {
                    haveHotkey = false;
                    keySeq = MacrosUtil.GetKeyIndexFromBitmask(bitmask);
                }
                KeyAssignment newka = new KeyAssignment(KeySelected, MacrosUtil.GetKeyNameFromKeyIndex(KeySelected), tboxHotkey.Text);
                // If the list already holds an entry equal to newka, as KeyAssignment defines
                // equality, nothing is written.
                if (!keyAssList.Contains(newka)) {
                    if (!haveHotkey) {
                        // In the modifier-only case, pressing the selected key's own modifier
                        // resets it to default. Examples: selecting L-Shift and pressing Shift
                        // gives bitmask 2, and selecting NumEnter and pressing Enter gives the
                        // text "Enter".
                        if (MacrosUtil.GetKeyNameFromKeyIndex(KeySelected) == tboxHotkey.Text || ((MacrosUtil.GetKeyNameFromKeyIndex(KeySelected) == "L-Ctrl" || MacrosUtil.GetKeyNameFromKeyIndex(KeySelected) == "R-Ctrl") && bitmask == 1) || ((MacrosUtil.GetKeyNameFromKeyIndex(KeySelected) == "L-Shift" || MacrosUtil.GetKeyNameFromKeyIndex(KeySelected) == "R-Shift") && bitmask == 2) || ((MacrosUtil.GetKeyNameFromKeyIndex(KeySelected) == "L-Alt" || MacrosUtil.GetKeyNameFromKeyIndex(KeySelected) == "R-Alt") && bitmask == 4) || (MacrosUtil.GetKeyNameFromKeyIndex(KeySelected) == "Win" && bitmask == 8) || (MacrosUtil.GetKeyNameFromKeyIndex(KeySelected) == "NumEnter" && tboxHotkey.Text == "Enter")) {
                            KeyAssignment oldka2 = keyAssList.SingleOrDefault((KeyAssignment r) => r.keyIndex == KeySelected);
                            if (oldka2 != null) {
                                keyAssList.Remove(oldka2);
                                hidCtrl.SetMacroKeyAssignment((uint)KeySelected, CTHIDRpALibrary.CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Default, 0u, 0u, 0u, 0u);
                                Path keyBorder = (Path)FindName("B_" + KeySelected.ToString());
                                keyBorder.Fill = Brushes.Transparent;
                                keyBorder.ToolTip = null;
                                if (keyAssList.Count < 1) {
                                    gridKeyMap.Visibility = Visibility.Hidden;
                                }
                            }
                        }
                        else {
                            KeyAssignment oldka = keyAssList.SingleOrDefault((KeyAssignment r) => r.keyIndex == KeySelected);
                            if (oldka != null) {
                                oldka.keyAssignment = tboxHotkey.Text;
                            }
                            else {
                                keyAssList.Add(newka);
                            }
                            // In this branch keySeq came from the same bitmask, so whenever it
                            // isn't NotApplicable the bits are cleared. The modifier is then sent
                            // once, as the key, not again as a modifier.
                            if (keySeq != CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_NotApplicable && MacrosUtil.GetKeyIndexFromBitmask(bitmask) == keySeq) {
                                bitmask = 0u;
                            }
                            hidCtrl.SetMacroKeyAssignment((uint)KeySelected, CTHIDRpALibrary.CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_KeyboardKey, bitmask, (uint)keySeq, uint.MaxValue, uint.MaxValue);
                            Path keyBorder3 = (Path)FindName("B_" + KeySelected.ToString());
                            keyBorder3.Fill = FindResource("KeyAssigned") as SolidColorBrush;
                            keyBorder3.ToolTip = tboxHotkey.Text;
                        }
                    }
                    else if (MacrosUtil.GetKeyNameFromKeyIndex(KeySelected) == tboxHotkey.Text) {
                        KeyAssignment oldka3 = keyAssList.SingleOrDefault((KeyAssignment r) => r.keyIndex == KeySelected);
                        if (oldka3 != null) {
                            keyAssList.Remove(oldka3);
                            hidCtrl.SetMacroKeyAssignment((uint)KeySelected, CTHIDRpALibrary.CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Default, 0u, 0u, 0u, 0u);
                            Path keyBorder2 = (Path)FindName("B_" + KeySelected.ToString());
                            keyBorder2.Fill = Brushes.Transparent;
                            keyBorder2.ToolTip = null;
                            if (keyAssList.Count < 1) {
                                gridKeyMap.Visibility = Visibility.Hidden;
                            }
                        }
                    }
                    else {
                        // Updates the key's existing row text in place, or adds a row when the key
                        // had none, so each key keeps one entry.
                        KeyAssignment oldka4 = keyAssList.SingleOrDefault((KeyAssignment r) => r.keyIndex == KeySelected);
                        if (oldka4 != null) {
                            oldka4.keyAssignment = tboxHotkey.Text;
                        }
                        else {
                            keyAssList.Add(newka);
                        }
                        hidCtrl.SetMacroKeyAssignment((uint)KeySelected, CTHIDRpALibrary.CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_KeyboardKey, bitmask, (uint)keySeq, uint.MaxValue, uint.MaxValue);
                        Path keyBorder4 = (Path)FindName("B_" + KeySelected.ToString());
                        keyBorder4.Fill = FindResource("KeyAssigned") as SolidColorBrush;
                        keyBorder4.ToolTip = tboxHotkey.Text;
                    }
                }
            }
            catch {
            }
            // The other two editors are cleared because only one binding type can apply. Since the
            // catch is empty, these lines and the release of fProcessing still run when parsing
            // throws.
            comboxMacroList.SelectedIndex = -1;
            comboxMouseButton.SelectedIndex = -1;
            e.Handled = true;
            fProcessing = false;
        }

        private void KeyAssignment_tbLostFocus(object sender, RoutedEventArgs e) {
        }

        /// <summary>
        /// Applies a repeat choice to the macro already bound to the selected key. The repeat-N
        /// button first normalizes the count: empty or non-numeric text becomes 1, 0 becomes 1, and
        /// 300 becomes 255. If no recording is selected, or the change came from code, the device
        /// is left alone.
        /// </summary>
        private void click_btnRepetition(object sender, RoutedEventArgs e) {
            uint repeat = 0u;
            if (sender is RadioButton && sender == btnRepeatNx) {
                textbox_Repetition.Text = textbox_Repetition.Text.Replace(" ", "");
                if (!uint.TryParse(textbox_Repetition.Text, out repeat)) {
                    textbox_Repetition.Text = 1.ToString();
                    repeat = 1u;
                }
                if (repeat < 1) {
                    textbox_Repetition.Text = 1.ToString();
                    repeat = 1u;
                }
                if (repeat > MAX_PLAY_TIME) {
                    textbox_Repetition.Text = MAX_PLAY_TIME.ToString();
                    repeat = MAX_PLAY_TIME;
                }
            }
            if (comboxMacroList.SelectedIndex == -1 || !bManSelMacroList) {
                return;
            }
            // The key's macro buffer is read from the device, edited through macrosMgr and written
            // back. Forever sets HoldLoop, and N sets Loop with N - 1, so 5 repetitions store 4.
            byte[] pbMacroData;
            try {

                    pbMacroData = hidCtrl.GetMacroBuffer((uint)KeySelected);
                    if (sender is RadioButton && sender == btnRepeatForever) {
                        macrosMgr.SetExecutionMode(ref pbMacroData, CTMacroMgr.CTMACROMGRCFGEXECUTIONTYPE.CTMACROMGRCFGEXECUTIONTYPE_HoldLoop);
                        hidCtrl.SetMacroBuffer((uint)KeySelected, pbMacroData);
                    }
                    else if (sender is RadioButton && sender == btnRepeatNx) {
                        macrosMgr.SetExecutionMode(ref pbMacroData, CTMacroMgr.CTMACROMGRCFGEXECUTIONTYPE.CTMACROMGRCFGEXECUTIONTYPE_Loop);
                        macrosMgr.SetNumLoop(ref pbMacroData, repeat - 1);
                        hidCtrl.SetMacroBuffer((uint)KeySelected, pbMacroData);
                    }
            }
            catch {
            }
        }

        /// <summary>
        /// Commits the typed repetition count with the same clamping as click_btnRepetition, then
        /// writes only the loop count into the key's macro buffer. The execution mode is left
        /// unchanged.
        /// </summary>
        private void lostfoc_texboxRepetition(object sender, RoutedEventArgs e) {
            // Focus is cleared so that pressing Enter, which calls this handler, also ends editing
            // of the box.
            Keyboard.ClearFocus();
            uint repeat = 0u;
            textbox_Repetition.Text = textbox_Repetition.Text.Replace(" ", "");
            if (!uint.TryParse(textbox_Repetition.Text, out repeat)) {
                textbox_Repetition.Text = 1.ToString();
                repeat = 1u;
            }
            if (repeat < 1) {
                textbox_Repetition.Text = 1.ToString();
                repeat = 1u;
            }
            if (repeat > MAX_PLAY_TIME) {
                textbox_Repetition.Text = MAX_PLAY_TIME.ToString();
                repeat = MAX_PLAY_TIME;
            }
            if (comboxMacroList.SelectedIndex == -1) {
                return;
            }
            try {
                byte[] pbMacroData = hidCtrl.GetMacroBuffer((uint)KeySelected);
                macrosMgr.SetNumLoop(ref pbMacroData, repeat - 1);
                hidCtrl.SetMacroBuffer((uint)KeySelected, pbMacroData);
            }
            catch {
            }
        }

        /// <summary>
        /// Enter commits the count by running the lost-focus logic, which reads neither of its
        /// arguments.
        /// </summary>
        private void keydown_texboxRepetition(object sender, KeyEventArgs e) {
            if (e != null && e.Key == Key.Return) {
                lostfoc_texboxRepetition(sender, null);
            }
        }

        /// <summary>
        /// Opens the recorder as a modal dialog on the shared macro manager and recording list,
        /// preselecting the current recording if there is one.
        /// </summary>
        private void click_OpenRecorder(object sender, RoutedEventArgs e) {
            MacroRecorder macroRec = new MacroRecorder(macrosMgr, UserMacrosPath, ref MacrosList);
            macroRec.Owner = Application.Current.MainWindow;
            macroRec.SetDeviceType(DeviceType.Keyboard);
            if (comboxMacroList.SelectedIndex != -1) {
                macroRec.iSelectedMacro = comboxMacroList.SelectedIndex;
                macroRec.strLastSelectedMacros = MacrosList[comboxMacroList.SelectedIndex].recName;
            }
            macroRec.ShowDialog();
            // Going to -1 first makes the next assignment a real change even when the recorder
            // returns the same index. sel_comboxMacroList then fires again and re-applies the
            // possibly edited file to the selected key.
            comboxMacroList.SelectedIndex = -1;
            comboxMacroList.SelectedIndex = macroRec.iSelectedMacro;
        }

        /// <summary>
        /// Toggles the assignment list. The column width follows in VisibilityChanged_KeyMap.
        /// </summary>
        private void click_btKeymap(object sender, RoutedEventArgs e) {
            if (gridKeyMap.Visibility != Visibility.Visible) {
                gridKeyMap.Visibility = Visibility.Visible;
            }
            else {
                gridKeyMap.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Binds the selected key to the chosen mouse action. Indexes below 5 are written as
        /// MouseStandardButton and indexes of 5 or more as Wheel, matching how click_KeyboardKey
        /// maps device values back to indexes 0-4 and 5-6. Index -1, set by code when clearing, is
        /// ignored.
        /// </summary>
        private void sel_comboxMouseButton(object sender, SelectionChangedEventArgs e) {
            ComboBox cbTemp = sender as ComboBox;
            if (cbTemp.SelectedIndex == -1) {
                return;
            }
            try {
                KeyAssignment newka = new KeyAssignment(KeySelected, MacrosUtil.GetKeyNameFromKeyIndex(KeySelected), GetMouseFunctionFromMouseCtrl((MouseButtonsForKeyboard)cbTemp.SelectedIndex));
                if (!keyAssList.Contains(newka)) {
                    // Updates the key's existing row or adds one, so the key keeps a single entry.
                    KeyAssignment oldka = keyAssList.SingleOrDefault((KeyAssignment r) => r.keyIndex == KeySelected);
                    if (oldka != null) {
                        oldka.keyAssignment = GetMouseFunctionFromMouseCtrl((MouseButtonsForKeyboard)cbTemp.SelectedIndex);
                    }
                    else {
                        keyAssList.Add(newka);
                    }
                    if (cbTemp.SelectedIndex < 5) {
                        hidCtrl.SetMacroKeyAssignment((uint)KeySelected, CTHIDRpALibrary.CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_MouseStandardButton, GetMouseBitmaskFromMouseCtrl((MouseButtonsForKeyboard)cbTemp.SelectedIndex), uint.MaxValue, uint.MaxValue, uint.MaxValue);
                    }
                    else if (cbTemp.SelectedIndex > 4) {
                        hidCtrl.SetMacroKeyAssignment((uint)KeySelected, CTHIDRpALibrary.CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Wheel, GetMouseBitmaskFromMouseCtrl((MouseButtonsForKeyboard)cbTemp.SelectedIndex), uint.MaxValue, uint.MaxValue, uint.MaxValue);
                    }
                    Path keyBorder = (Path)FindName("B_" + KeySelected.ToString());
                    keyBorder.Fill = FindResource("KeyAssigned") as SolidColorBrush;
                    keyBorder.ToolTip = GetMouseFunctionFromMouseCtrl((MouseButtonsForKeyboard)cbTemp.SelectedIndex);
                }
            }
            catch {
            }
            // Clearing the macro and shortcut editors leaves the mouse choice as the only value
            // shown.
            comboxMacroList.SelectedIndex = -1;
            tboxHotkey.Text = "";
        }

        /// <summary>
        /// Converts a combo choice into the device value. Buttons use the bits 1, 2, 4, 8 and 16,
        /// and the wheel uses 0 for up and 1 for down. These are the same values LoadKeyAssignments
        /// and click_KeyboardKey decode.
        /// </summary>
        private uint GetMouseBitmaskFromMouseCtrl(MouseButtonsForKeyboard mb) {
            switch (mb) {
                case MouseButtonsForKeyboard.LeftClick:
                    return 1u;
                case MouseButtonsForKeyboard.RightClick:
                    return 2u;
                case MouseButtonsForKeyboard.MiddleClick:
                    return 4u;
                case MouseButtonsForKeyboard.Back:
                    return 8u;
                case MouseButtonsForKeyboard.Forward:
                    return 16u;
                case MouseButtonsForKeyboard.ScrollUp:
                    return 0u;
                case MouseButtonsForKeyboard.ScrollDown:
                    return 1u;
                default:
                    return 0u;
            }
        }

        /// <summary>
        /// Gives the row and tooltip text for a mouse choice, using the same resource strings
        /// LoadKeyAssignments uses, so rows built either way read alike.
        /// </summary>
        private string GetMouseFunctionFromMouseCtrl(MouseButtonsForKeyboard mb) {
            switch (mb) {
                case MouseButtonsForKeyboard.LeftClick:
                    return MeltazoUtil.GetResourceString("resStrLeftClick");
                case MouseButtonsForKeyboard.RightClick:
                    return MeltazoUtil.GetResourceString("resStrRightClick");
                case MouseButtonsForKeyboard.MiddleClick:
                    return MeltazoUtil.GetResourceString("resStrMiddleClick");
                case MouseButtonsForKeyboard.Back:
                    return MeltazoUtil.GetResourceString("resStrBack");
                case MouseButtonsForKeyboard.Forward:
                    return MeltazoUtil.GetResourceString("resStrForward");
                case MouseButtonsForKeyboard.ScrollUp:
                    return MeltazoUtil.GetResourceString("resStrScrollUp");
                case MouseButtonsForKeyboard.ScrollDown:
                    return MeltazoUtil.GetResourceString("resStrScrollDown");
                default:
                    return "";
            }
        }

        /// <summary>
        /// Binds the chosen recording file to the selected key, then applies the current repeat
        /// settings to the key's buffer on the device. It returns early when the change came from
        /// code or the file no longer exists; in that case iCurrMacro is not updated.
        /// </summary>
        private void sel_comboxMacroList(object sender, SelectionChangedEventArgs e) {
            ComboBox cbTemp = sender as ComboBox;
            if (cbTemp.SelectedIndex == -1 || !bManSelMacroList) {
                return;
            }
            string macroPath = ((MacRecords)comboxMacroList.SelectedItem).recPath;
            if (!File.Exists(macroPath)) {
                return;
            }
            iPrevMacro = iCurrMacro;
            iCurrMacro = cbTemp.SelectedIndex;
            CTMacroMgr.CTMACROMGRMACRODATA device2mMacro = macrosMgr.ImportFromFile(((MacRecords)comboxMacroList.SelectedItem).recPath);
            // A recording with no keys needs confirmation. On any answer but Yes, the combo goes
            // back to the previous index under the guard, which is -1 when nothing was selected
            // before.
            if (device2mMacro.dwNumMacroKeys < 1) {
                string strConfirmation = string.Format(MeltazoUtil.GetResourceString("resStrAssignEmptyMacroConfirmation"), device2mMacro.szMacroName);
                if (MeltazoUtil.ShowMessageBox(strConfirmation, App.AppTitle, MessageBoxButton.YesNo, MessageBoxResult.Yes) != MessageBoxResult.Yes) {
                    bManSelMacroList = false;
                    comboxMacroList.SelectedIndex = iPrevMacro;
                    iCurrMacro = iPrevMacro;
                    bManSelMacroList = true;
                    return;
                }
            }
            // After the file is bound, the buffer is read back from the device, so the row label
            // and the loop edits below work on what the key now holds.
            macrosMgr.SetFromFile((uint)KeySelected, macroPath);
            try {
                byte[] pbMacroData = hidCtrl.GetMacroBuffer((uint)KeySelected);
                string keyAss = MeltazoUtil.GetResourceString("resStrMacroRecording") + ": " + macrosMgr.GetMacroName(pbMacroData);
                KeyAssignment newka = new KeyAssignment(KeySelected, MacrosUtil.GetKeyNameFromKeyIndex(KeySelected), keyAss);
                if (!keyAssList.Contains(newka)) {
                    KeyAssignment oldka = keyAssList.SingleOrDefault((KeyAssignment r) => r.keyIndex == KeySelected);
                    if (oldka != null) {
                        oldka.keyAssignment = keyAss;
                    }
                    else {
                        keyAssList.Add(newka);
                    }
                    Path keyBorder = (Path)FindName("B_" + KeySelected.ToString());
                    keyBorder.Fill = FindResource("KeyAssigned") as SolidColorBrush;
                    keyBorder.ToolTip = keyAss;
                }
                // The execution mode and loop count come from the repeat controls as they stand,
                // so a newly bound recording takes on the current repeat choice.
                CTMacroMgr.CTMACROMGRCFGEXECUTIONTYPE excMode = (CTMacroMgr.CTMACROMGRCFGEXECUTIONTYPE)(btnRepeatForever.IsChecked.Value ? 7 : 0);
                macrosMgr.SetExecutionMode(ref pbMacroData, excMode);
                uint repeat = 0u;
                textbox_Repetition.Text = textbox_Repetition.Text.Replace(" ", "");
                if (!uint.TryParse(textbox_Repetition.Text, out repeat)) {
                    textbox_Repetition.Text = 1.ToString();
                    repeat = 1u;
                }
                if (repeat < 1) {
                    textbox_Repetition.Text = 1.ToString();
                    repeat = 1u;
                }
                if (repeat > MAX_PLAY_TIME) {
                    textbox_Repetition.Text = MAX_PLAY_TIME.ToString();
                    repeat = MAX_PLAY_TIME;
                }
                // Stored as count minus one. For example, a count of 1 stores 0.
                macrosMgr.SetNumLoop(ref pbMacroData, repeat - 1);
                hidCtrl.SetMacroBuffer((uint)KeySelected, pbMacroData);
            }
            catch {
            }
            tboxHotkey.Text = "";
            comboxMouseButton.SelectedIndex = -1;
        }

        /// <summary>
        /// Shows or collapses the key map column. When it shows, the selected row is scrolled into
        /// view, because selection may have changed while it was hidden.
        /// </summary>
        private void VisibilityChanged_KeyMap(object sender, DependencyPropertyChangedEventArgs e) {
            if ((bool)e.NewValue) {
                gridKeyboardAndKeymap.ColumnDefinitions[5].Width = new GridLength(264.0);
                if (dg_KeyAssignment.SelectedItem != null) {
                    dg_KeyAssignment.ScrollIntoView(dg_KeyAssignment.SelectedItem);
                }
            }
            else {
                gridKeyboardAndKeymap.ColumnDefinitions[5].Width = new GridLength(0.0);
            }
        }

        /// <summary>
        /// Turns the device macro switch on or off and updates the application icon. Turning it off
        /// also deselects the key and resets the editor, in the same way as clicking the selected
        /// key a second time.
        /// </summary>
        private void click_cbMacroOnOff(object sender, RoutedEventArgs e) {
            bool isOn = (bool)(sender as CheckBox).IsChecked;
            if (isOn) {
                cbMacroOnOff.Content = MeltazoUtil.GetResourceString("resStrOn");
            }
            else {
                cbMacroOnOff.Content = MeltazoUtil.GetResourceString("resStrOff");
                UnSelectKey(KeySelected);
                KeySelected = CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_NotApplicable;
                HotKey1.Style = MeltazoUtil.GetResourceStyle("MacroHotkeyEmptyStyle");
                grdHotKeyAssignment.IsEnabled = false;
                bManSelKeyAss = false;
                dg_KeyAssignment.SelectedIndex = -1;
                bManSelKeyAss = true;
                btnNone.IsChecked = false;
                btnRecordings.IsChecked = false;
                btnKeyboard.IsChecked = false;
                btnMouse.IsChecked = false;
                grdNonSelected.Visibility = Visibility.Visible;
            }
            hidCtrl.SetMacroOnOff(isOn);
            if (mainWin != null) {
                mainWin.UpdateAppIcon(isOn);
            }
        }

        /// <summary>
        /// Selecting a row acts like clicking that key's outline. Code-driven selections are
        /// ignored through bManSelKeyAss, since click_KeyboardKey itself selects rows.
        /// </summary>
        private void selchg_KeyAssDatagrid(object sender, SelectionChangedEventArgs e) {
            int selindex = (sender as DataGrid).SelectedIndex;
            if (selindex == -1 || !bManSelKeyAss) {
                return;
            }
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex ki = (dg_KeyAssignment.Items[selindex] as KeyAssignment).keyIndex;
            Path selPath = (Path)((FrameworkElement)this).FindName("B_" + ki);
            click_KeyboardKey(selPath, null);
        }

        /// <summary>
        /// Selects and scrolls to the key's row when it has one. Callers clear bManSelKeyAss first,
        /// so this selection isn't treated as a user pick.
        /// </summary>
        private void HighlightKeyAss(CTHIDRpALibrary.CTKEYBOARD_KeyIndex ki) {
            KeyAssignment ka = keyAssList.SingleOrDefault((KeyAssignment r) => r.keyIndex == ki);
            if (ka != null) {
                dg_KeyAssignment.SelectedItem = ka;
                dg_KeyAssignment.ScrollIntoView(dg_KeyAssignment.SelectedItem);
            }
        }

        /// <summary>
        /// Rejects typed text containing anything but digits, so the repetition box only gets
        /// digits from typing.
        /// </summary>
        private void PreviewTextInput_Repetition(object sender, TextCompositionEventArgs e) {
            e.Handled = !IsTextAllowed(e.Text);
        }

        /// <summary>
        /// Returns true when the text has no character outside 0-9. An empty string also counts as
        /// allowed.
        /// </summary>
        private static bool IsTextAllowed(string text) {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9]");
            return !regex.IsMatch(text);
        }

        /// <summary>
        /// Handles the row context menu. Deleting the selected key's row goes through
        /// click_btnNone, so the editor state stays consistent. Any other key is reset on the
        /// device before its row is removed.
        /// </summary>
        private void DeleteAssignment(object sender, RoutedEventArgs e) {
            MenuItem menuItem = (MenuItem)sender;
            ContextMenu contextMenu = (ContextMenu)menuItem.Parent;
            DataGridRow row = (DataGridRow)contextMenu.PlacementTarget;
            KeyAssignment KeyAss = (KeyAssignment)row.Item;
            CTHIDRpALibrary.CTKEYBOARD_KeyIndex ki = KeyAss.keyIndex;
            if (ki == KeySelected) {
                click_btnNone(this, null);
                btnNone.IsChecked = true;
                return;
            }
            ResetKey(ki);
            keyAssList.Remove(KeyAss);
            if (keyAssList.Count < 1) {
                gridKeyMap.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Writes the default binding for the key, blocks the calling thread for half a second,
        /// then clears the outline fill. The tooltip is left as it was.
        /// </summary>
        private void ResetKey(CTHIDRpALibrary.CTKEYBOARD_KeyIndex ki) {
            hidCtrl.SetMacroKeyAssignment((uint)ki, CTHIDRpALibrary.CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Default, 0u, 0u, 0u, 0u);
            Thread.Sleep(500);
            UnHighlightAssignedKey(ki);
        }

        private void UnHighlightAssignedKey(CTHIDRpALibrary.CTKEYBOARD_KeyIndex ki) {
            Path keyBorder = (Path)FindName("B_" + ki.ToString());
            keyBorder.Fill = Brushes.Transparent;
        }

        /// <summary>
        /// After confirmation, resets every listed key on the device and then clears the list. The
        /// clear happens after the loop because removing items inside the foreach would throw. At
        /// half a second per key, ten rows block for about five seconds.
        /// </summary>
        private void DeleteAllAssignments(object sender, RoutedEventArgs e) {
            if (MeltazoUtil.ShowMessageBox(MeltazoUtil.GetResourceString("resStrDeleteAllConfirmation"), App.AppTitle, MessageBoxButton.YesNo, MessageBoxResult.None) == MessageBoxResult.Yes) {
                foreach (KeyAssignment key in keyAssList) {
                    ResetKey(key.keyIndex);
                }
                keyAssList.Clear();
                gridKeyMap.Visibility = Visibility.Hidden;
                // None is checked to match the cleared editors, then unchecked again when no key
                // is selected, so no radio button shows as chosen.
                btnNone.IsChecked = true;
                comboxMacroList.SelectedIndex = -1;
                tboxHotkey.Text = "";
                comboxMouseButton.SelectedIndex = -1;
                if (KeySelected == CTHIDRpALibrary.CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_NotApplicable) {
                    btnNone.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Walks up the visual tree from the clicked element. Only a right-click inside a column
        /// header gets the delete-all menu attached, and clicks on rows keep their own menu.
        /// </summary>
        private void MouseRightButtonUp_dgKeyMap(object sender, MouseButtonEventArgs e) {
            DependencyObject depObj = (DependencyObject)e.OriginalSource;
            while (depObj != null && !(depObj is DataGridColumnHeader)) {
                depObj = VisualTreeHelper.GetParent(depObj);
            }
            if (depObj != null && depObj is DataGridColumnHeader) {
                DataGridColumnHeader header = depObj as DataGridColumnHeader;
                ContextMenu contextMenu = (ContextMenu)((FrameworkElement)dg_KeyAssignment).Resources["contextMenu_DeleteAll"];
                header.ContextMenu = contextMenu;
            }
        }

        /// <summary>
        /// Selects and scrolls to each newly added row under the guard, so the grid shows the
        /// latest binding without re-entering click_KeyboardKey. The last item is used because Add
        /// appends at the end.
        /// </summary>
        private void keyAssList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            if (e.Action == NotifyCollectionChangedAction.Add) {
                bManSelKeyAss = false;
                dg_KeyAssignment.SelectedItem = keyAssList[keyAssList.Count - 1];
                dg_KeyAssignment.ScrollIntoView(dg_KeyAssignment.SelectedItem);
                bManSelKeyAss = true;
            }
        }
    }
}

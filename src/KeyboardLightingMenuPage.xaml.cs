/*
 * Drives a keyboard lighting settings page and keeps it in step with a HID device wrapped by
 * HIDControl. The constructor registers device callbacks and loads preset XML files from a factory
 * folder and a user folder into one list, then sorts it. UpdateProfileSelection finds the device's
 * current main and sub profile IDs in that list. OnSettingsParamChange switches the page between
 * global and per-key pattern mode and redraws the on-screen keyboard simulation. The bUpdateUI
 * flag is raised while code changes controls itself, and methods save and restore it so nested
 * calls keep the caller's value.
 */
#region using

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Animation;

using static CTHIDRpALibrary;
#endregion

namespace Meltazo
{
    /// <summary>
    /// Interaction logic for KeyboardLightingMenuPage.xaml 
    /// </summary>
    public partial class KeyboardLightingMenuPage : MeltazoPage, INotifyPropertyChanged
    {
        #region variables
        /// <summary>
        /// May be null. The constructor, ShowUpdateOrErrorMessage, UpdateProfileSelection and
        /// DecideGloabalOrIndividual all check it before use.
        /// </summary>
        private HIDControl hidCtrl;
        private MainWindow mainWin;
        private bool bFirstLaunch = true;
        /// <summary>
        /// True while this page changes controls itself. Most methods save the old value and
        /// restore it, so a call made while it is already true leaves it true.
        /// OnSettingsParamChange instead sets it back to false when it ends.
        /// </summary>
        private bool bUpdateUI;

        private int pattern;
        /// <summary>
        /// Starts as Unknown and is overwritten from hidCtrl only when SimulateGlobalPatternOnUI
        /// succeeds in reading the global keyboard pattern.
        /// </summary>
        private CTLED_PatternDirection activeDirection = CTLED_PatternDirection.CTLED_PatternDirection_Unknown;
        private CTLED_PatternDirectionFlag activeDirectionFlag = CTLED_PatternDirectionFlag.CTLED_PatternDirectionFlag_Unknown;
        /// <summary>
        /// Cast straight from the CTLED_Pattern value in SimulateGlobalPatternOnUI, so it holds the
        /// same number as that pattern.
        /// </summary>
        private ActivePattenIndex activePatternindex;

        /// <summary>
        /// Filled by Task.CreateTasks in the constructor. keyZoneListBox is filled the same way by
        /// Task1.CreateTasks.
        /// </summary>
        private ObservableCollection<Task> tasks;
        ObservableCollection<Task1> keyZoneListBox;
        /// <summary>
        /// Factory presets are loaded first and user presets second, then the list is sorted.
        /// UpdateProfileSelection uses a position in this list as listBox1's SelectedIndex, so the
        /// list box items must stay in the same order.
        /// </summary>
        public List<LEDPresetInfo> listLEDProfiles;
        private uint NumColorGroup = 7;
        private string CurrentImageJPGName = "";
        Default df;
        private Image imp = new Image();
        private Task tak = new Task();
        private Task1 tak1 = new Task1();
        Task1 selectedProfile = null;
        /// <summary>
        /// Counts every preset accepted by LoadPresetList across both the factory and the user
        /// folder.
        /// </summary>
        private int LoadingCount = 0;

        public string FactoryPresetsPath = "";
        public string UserPresetsPath = "";
        /// <summary>
        /// Begins at 255 and is lowered by LoadPresetList to the smallest sub ID among presets
        /// whose PresetID is "127". For example, sub IDs "5" and "2" leave 2. With no such preset
        /// it stays 255.
        /// </summary>
        private uint nSmallestSubID = 255;

        private string ImageSolo = "/Images/LightingImage/but30_light_solo_off.png";
        private string ImageAurora = "/Images/LightingImage/but30_light_aurora_off.png";
        private string ImageWave = "/Images/LightingImage/but30_light_wave_off.png";
        private string ImagePulsate = "/Images/LightingImage/but30_light_radial_off.png";
        private string ImageMood = "/Images/LightingImage/but30_light_mood_off.png";
        private string ImageCycle = "/Images/LightingImage/but30_light_cycle_off.png";

        private string CurrentPersonalImage = "";

        private string CurrentProfileImage = "";
        /// <summary>
        /// Fixed node names for the profile XML format, kept as fields so every use spells them the
        /// same way.
        /// </summary>
        private string strXMLHeader = "profile";
        private string strXMLInfo = "info";
        private string strXMLAvatar = "avatar";
        private string strXMLDeviceID = "device_id";
        private string strXMLProfileID = "profile_id";
        private string strXMLSubProfileID = "subprofile_id";
        private string strXMLProfileName = "profile_name";
        private string strXMLVersion = "version";
        private string strXMLSettings = "settings";
        private string strXMLPattern = "pattern";
        private string strXMLOnOff = "enable";
        private string strXMLGlobalPattern = "global_pattern";
        private string strXMLDirection = "direction";
        private string strXMLDirectionFlag = "directionflag";
        private string strXMLSpeed = "speed";
        private string strXMLSpeedPulsate = "speed_pulsate";
        private string strXMLSpeedBlink = "speed_blink";
        private string strXMLColorLayers = "ColorLayers";
        private string strXMLColorGroups = "ColorGroups";
        private string strXMLColor = "color";
        private string strXMLLayer = "layer";
        private string strXMLGroup = "group";
        private string strXMLColorA = "A";
        private string strXMLColorR = "R";
        private string strXMLColorG = "G";
        private string strXMLColorB = "B";
        private string strXMLIndivPattern = "individual_pattern";
        private string strXMLIndivColorLayers = "individual_ColorLayers";
        private string strXMLIndivColorGroups = "individual_ColorGroups";
        private string strXMLIndivColor = "individual_color";
        private string strXMLIndivKeyCount = "individual_key_count";
        private string strXMLIndivKey = "individual_key";
        private string strXMLIndivKeyID = "individual_key_id";
        private string strXMLIndivSpeed = "individual_speed";
        private bool bSetIndividualKeys;
        private string profiletempName = "";

        /// <summary>
        /// Keys currently highlighted on the on-screen keyboard. ClearAllSelectedKeys empties it
        /// and clears bSetIndividualKeys.
        /// </summary>
        private List<CTKEYBOARD_LEDIndex> SelectedButtonIDList = new List<CTKEYBOARD_LEDIndex>();
        private Random randomNum = new Random();

        private Storyboard storyBoard_Cosmic = new Storyboard();
        /// <summary>
        /// Seven key-index lists, Group0 to Group6, each created empty here.
        /// </summary>
        private List<CTKEYBOARD_LEDIndex> AButtonID7Group0 = new List<CTKEYBOARD_LEDIndex>();
        private List<CTKEYBOARD_LEDIndex> AButtonID7Group1 = new List<CTKEYBOARD_LEDIndex>();
        private List<CTKEYBOARD_LEDIndex> AButtonID7Group2 = new List<CTKEYBOARD_LEDIndex>();
        private List<CTKEYBOARD_LEDIndex> AButtonID7Group3 = new List<CTKEYBOARD_LEDIndex>();
        private List<CTKEYBOARD_LEDIndex> AButtonID7Group4 = new List<CTKEYBOARD_LEDIndex>();
        private List<CTKEYBOARD_LEDIndex> AButtonID7Group5 = new List<CTKEYBOARD_LEDIndex>();
        private List<CTKEYBOARD_LEDIndex> AButtonID7Group6 = new List<CTKEYBOARD_LEDIndex>();

        /// <summary>
        /// Twenty-one key-index lists, Group0 to Group20. storyBoardsWLRB also holds 21
        /// storyboards.
        /// </summary>
        private List<CTKEYBOARD_LEDIndex> AButtonID21Group0 = new List<CTKEYBOARD_LEDIndex>();
        private List<CTKEYBOARD_LEDIndex> AButtonID21Group1 = new List<CTKEYBOARD_LEDIndex>();
        private List<CTKEYBOARD_LEDIndex> AButtonID21Group2 = new List<CTKEYBOARD_LEDIndex>();
        private List<CTKEYBOARD_LEDIndex> AButtonID21Group3 = new List<CTKEYBOARD_LEDIndex>();
        private List<CTKEYBOARD_LEDIndex> AButtonID21Group4 = new List<CTKEYBOARD_LEDIndex>();
        private List<CTKEYBOARD_LEDIndex> AButtonID21Group5 = new List<CTKEYBOARD_LEDIndex>();
        private List<CTKEYBOARD_LEDIndex> AButtonID21Group6 = new List<CTKEYBOARD_LEDIndex>();
        private List<CTKEYBOARD_LEDIndex> AButtonID21Group7 = new List<CTKEYBOARD_LEDIndex>();
        private List<CTKEYBOARD_LEDIndex> AButtonID21Group8 = new List<CTKEYBOARD_LEDIndex>();
        private List<CTKEYBOARD_LEDIndex> AButtonID21Group9 = new List<CTKEYBOARD_LEDIndex>();
        private List<CTKEYBOARD_LEDIndex> AButtonID21Group10 = new List<CTKEYBOARD_LEDIndex>();
        private List<CTKEYBOARD_LEDIndex> AButtonID21Group11 = new List<CTKEYBOARD_LEDIndex>();
        private List<CTKEYBOARD_LEDIndex> AButtonID21Group12 = new List<CTKEYBOARD_LEDIndex>();
        private List<CTKEYBOARD_LEDIndex> AButtonID21Group13 = new List<CTKEYBOARD_LEDIndex>();
        private List<CTKEYBOARD_LEDIndex> AButtonID21Group14 = new List<CTKEYBOARD_LEDIndex>();
        private List<CTKEYBOARD_LEDIndex> AButtonID21Group15 = new List<CTKEYBOARD_LEDIndex>();
        private List<CTKEYBOARD_LEDIndex> AButtonID21Group16 = new List<CTKEYBOARD_LEDIndex>();
        private List<CTKEYBOARD_LEDIndex> AButtonID21Group17 = new List<CTKEYBOARD_LEDIndex>();
        private List<CTKEYBOARD_LEDIndex> AButtonID21Group18 = new List<CTKEYBOARD_LEDIndex>();
        private List<CTKEYBOARD_LEDIndex> AButtonID21Group19 = new List<CTKEYBOARD_LEDIndex>();
        private List<CTKEYBOARD_LEDIndex> AButtonID21Group20 = new List<CTKEYBOARD_LEDIndex>();

        private bool bBouncingLeftToRight = true;
        private int timingBouncing = 35;

        /// <summary>
        /// Seven fully opaque colours: red, orange, yellow, green, blue, magenta and white.
        /// </summary>
        private Color colorBouncing0 = Color.FromArgb(255, 255, 0, 0);
        private Color colorBouncing1 = Color.FromArgb(255, 255, 128, 0);
        private Color colorBouncing2 = Color.FromArgb(255, 255, 255, 0);
        private Color colorBouncing3 = Color.FromArgb(255, 0, 255, 0);
        private Color colorBouncing4 = Color.FromArgb(255, 0, 0, 255);
        private Color colorBouncing5 = Color.FromArgb(255, 255, 0, 255);
        private Color colorBouncing6 = Color.FromArgb(255, 255, 255, 255);

        /// <summary>
        /// Every slot is filled in the constructor, and each storyboard gets
        /// storyBoardWLRB_Completed as its Completed handler.
        /// </summary>
        private Storyboard[] storyBoardsWLRB = new Storyboard[21];
        /// <summary>
        /// Points an animation at SolidColorBrush.Color, so a storyboard can change a brush's
        /// colour rather than replace the brush.
        /// </summary>
        public PropertyPath ppSolidColurBrushProp = new PropertyPath(SolidColorBrush.ColorProperty);

        #endregion

        /// <summary>
        /// A plain get and set on selectedProfile. Setting it does not raise PropertyChanged.
        /// </summary>
        public Task1 SelectedProfile
        {
            get { return selectedProfile; }
            set { selectedProfile = value; }
        }

        /// <summary>
        /// Builds the page in this order: controls, defaults, device callbacks, the ON/OFF check
        /// box, then both preset folders and the sort, the firmware check, and finally the
        /// storyboards. A null hidCtrlTemp skips every device step, and the page still loads
        /// presets.
        /// </summary>
        public KeyboardLightingMenuPage(MainWindow mainWinTemp, HIDControl hidCtrlTemp)
        {
            InitializeComponent();

            // The handler is attached once here, so restarting storyBoard_Cosmic later does not
            // stack extra handlers.
            storyBoard_Cosmic.Completed += new EventHandler(storyBoardCosmic_Completed);

            SldStaticSpeed.EllipseMarker.Fill = MeltazoUtil.GetResourceSolidColorBrush("CircularSliderDisableBrush");

            df = new Default();
            // Every default colour is #FFE00000: fully opaque, red E0, no green or blue.
            df.SoloColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFE00000");
            df.ChooseColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFE00000");
            df.ChooseColor1 = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFE00000");
            df.ChooseColor2 = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFE00000");
            df.ChooseColor3 = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFE00000");
            df.ChooseColor4 = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFE00000");
            df.ChooseColor5 = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFE00000");
            df.ChooseColor6 = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFE00000");
            df.ChooseColor7 = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFE00000");

            SldStaticSpeed.ValueText = "";
            SldStaticSpeed.UnitText = "";

            SldAuroraSpeed.UnitText = MeltazoUtil.GetResourceString("resStrBPM");

            mainWin = mainWinTemp;

            hidCtrl = hidCtrlTemp;

            tasks = null;
            tasks = Task.CreateTasks();

            keyZoneListBox = Task1.CreateTasks();

            // The three callbacks let the device push per-key colours, profile changes and
            // settings changes into this page. They are registered only when a device wrapper
            // exists.
            if (hidCtrl != null)
            {
                hidCtrl.SetCBFnKeyboardPerKeyInfo(CBKEYBOARD_PERKEYINFO);
                hidCtrl.SetCBFnLEDV2ProfileParam(new HIDControl.PFNLEDV2ProfileParam(UpdateProfileSelection));
                hidCtrl.SetCBFnLEDV2SettingsParamChange(new HIDControl.PFNLEDV2SettingsParamChange(OnSettingsParamChange));
            }

            lblLightingTitle.Content = lblLightingTitle.Content.ToString().ToUpper();

            AdjustWrapPanel();


            GetSliderMinMaxStep(CTLED_Pattern.CTLED_Pattern_Wave);

            bool bOn = false;
            // Light ON/OFF
            bool ret = false;
            if (hidCtrl != null)
            {
                // If the query fails, ret stays false and the check box is collapsed. bOn then
                // stays false, so the box is also unchecked.
                ret = hidCtrl.GetIsKeyboardLEDOn(ref bOn);
            }
            cbLEDONOF.Visibility = (ret) ? Visibility.Visible : Visibility.Collapsed;
            cbLEDONOF.IsChecked = bOn;

            listLEDProfiles = new List<LEDPresetInfo>();

            // The factory folder sits under the application's base directory. The same relative
            // path is reused under the shared Documents folder for user presets.
            string strPresetDir = "profile\\USB_VID_041E_PID_3126\\Lighting";
            FactoryPresetsPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strPresetDir);
            Util.PrintDebug(FactoryPresetsPath);
            LoadPresetList(FactoryPresetsPath, listLEDProfiles, true);

            // The user folder is CommonDocuments, then a vendor folder, then the product's AppData
            // folder name, then the same relative preset path.
            string strPresetDir_cbl = "Creative\\" + ProductInfo.GetAppDataFolderName() + "\\" + strPresetDir;
            UserPresetsPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonDocuments), strPresetDir_cbl);
            // User presets are appended to the same list as the factory presets. The folder may
            // not exist; LoadPresetList then returns without adding anything.
            LoadPresetList(UserPresetsPath, listLEDProfiles, false);

            // sort
            listLEDProfiles.Sort(ProfileIDComparisonFunction);

            if (hidCtrl != null)
            {
                // When the device needs newer firmware, every lighting control is disabled and the
                // cover rectangles are shown.
                if (hidCtrl.NeedFWUpdate())
                {
                    EnableAllControls(false);
                }
            }

            // All 21 storyboards share one Completed handler.
            for (int i = 0; i < storyBoardsWLRB.Length; ++i)
            {
                storyBoardsWLRB[i] = new Storyboard();
                storyBoardsWLRB[i].Completed += new EventHandler(storyBoardWLRB_Completed);
            }
        }

        /// <summary>
        /// Each control's IsEnabled follows bEnable. The cover rectangles do the reverse: collapsed
        /// when enabled and visible when disabled, so they sit over the parts that should not be
        /// used.
        /// </summary>
        private void EnableAllControls(bool bEnable)
        {
            cbLEDONOF.IsEnabled = bEnable;
            btnAddProfile.IsEnabled = bEnable;
            IndivSoloPattern.IsEnabled = bEnable;
            IndivPulsatePattern.IsEnabled = bEnable;
            IndivFollowGlobalPattern.IsEnabled = bEnable;
            SoloPattern.IsEnabled = bEnable;
            WavePattern.IsEnabled = bEnable;
            PulsatePattern.IsEnabled = bEnable;
            CyclePattern.IsEnabled = bEnable;
            RadioButton_LoopLeft.IsEnabled = bEnable;
            RadioButton_LoopRight.IsEnabled = bEnable;
            RadioButton_LoopUp.IsEnabled = bEnable;
            RadioButton_LoopDown.IsEnabled = bEnable;
            RadioButton_Clockwise.IsEnabled = bEnable;
            RadioButton_AntiClockwise.IsEnabled = bEnable;
            SldAuroraSpeed.IsEnabled = bEnable;

            rectCoverMultiband.Visibility = (bEnable) ? Visibility.Collapsed : Visibility.Visible;
            rectCoverMultibandSL1.Visibility = (bEnable) ? Visibility.Collapsed : Visibility.Visible;
            rectCoverMultibandSL2.Visibility = (bEnable) ? Visibility.Collapsed : Visibility.Visible;
            rectCoverMultibandSL3.Visibility = (bEnable) ? Visibility.Collapsed : Visibility.Visible;
            rectCoverMultibandSL4.Visibility = (bEnable) ? Visibility.Collapsed : Visibility.Visible;
            rectCoverMultibandkey1.Visibility = (bEnable) ? Visibility.Collapsed : Visibility.Visible;
            rectCoverMultibandkey2.Visibility = (bEnable) ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Shows the firmware-update message when the device reports it needs one. Otherwise,
        /// including when hidCtrl is null, the error message is cleared.
        /// </summary>
        public void ShowUpdateOrErrorMessage()
        {
            bool bNeedUpdateFW = false;
            if (hidCtrl != null)
            {
                if (hidCtrl.NeedFWUpdate())
                {
                    bNeedUpdateFW = true;
                }
            }

            if (bNeedUpdateFW)
            {
                string strMsg = string.Format(MeltazoUtil.GetResourceString("resStrUpdateDeviceFirmware0"), "VANGUARD");
                mainWin.DisplayErrorMessage(true, strMsg, false);
            }
            else
            {
                mainWin.DisplayErrorMessage(false, "", false);
            }
        }

        /// <summary>
        /// Registered as the device's profile callback and also callable directly. It selects the
        /// list entry whose PresetID and SubPresetID equal the device's current IDs and shows that
        /// entry's translated name in upper case. If the query fails or nothing matches, it saves
        /// the personal XML instead.
        /// </summary>
        public void UpdateProfileSelection()
        {
            bool bTemp = bUpdateUI;
            bUpdateUI = true;

            if (hidCtrl != null)
            {
                bool bFoundMatch = false;
                uint MainID = 0, SubID = 0;
                // If this query returns false, bFoundMatch stays false and the personal XML is
                // still saved.
                if (hidCtrl.GetCurrentKeyboardProfileID(ref MainID, ref SubID))
                {
                    Util.PrintDebug("UpdateProfileSelection, nMainID = " + MainID + ", nSubID = " + SubID);
                    for (int i = 0; i < listLEDProfiles.Count; i++)
                    {
                        // Entries with an empty PresetID or SubPresetID are skipped. A non-numeric
                        // ID would make Convert.ToUInt32 throw a FormatException, which nothing
                        // here catches.
                        if (!String.IsNullOrEmpty(listLEDProfiles[i].PresetID) && !String.IsNullOrEmpty(listLEDProfiles[i].SubPresetID))
                        {
                            uint preset = Convert.ToUInt32(listLEDProfiles[i].PresetID);
                            uint subPreset = Convert.ToUInt32(listLEDProfiles[i].SubPresetID);
                            // Example: the device reports 127 and 3, and the entry at index 4 has
                            // PresetID "127" and SubPresetID "3". listBox1 then gets SelectedIndex
                            // 4, the title shows that entry's name, and the loop stops at the
                            // first match.
                            if (preset == MainID && subPreset == SubID)
                            {
                                listBox1.SelectedIndex = i;
                                bFoundMatch = true;
                                // translate lblAudioTitle.Content
                                if (i >= listLEDProfiles.Count) break;
                                lblAudioTitle.Content = MeltazoUtil.GetTranslatedUIString(listLEDProfiles[i].DisplayName).ToUpper();
                                break;
                            }
                        }
                    }
                }
                if (!bFoundMatch)
                {
                    SavingPersonalXMl();
                }

            }
            // Puts back the caller's value instead of forcing false.
            bUpdateUI = bTemp;
        }

        /// <summary>
        /// Registered as the device's settings-change callback. It re-reads the pattern mode
        /// without writing anything back to the device, then lets SavePersonalProfileIfNecessary
        /// decide whether to save.
        /// </summary>
        public void OnSettingsParamChange()
        {
            bUpdateUI = true;

            DecideGloabalOrIndividual();

            SavePersonalProfileIfNecessary();

            bUpdateUI = false;
        }

        #region GlobalLighting
        /// <summary>
        /// Passes false to both Enable methods, so they only redraw the page and send nothing to
        /// the device. If the mode query fails, the page is left as it is.
        /// </summary>
        private void DecideGloabalOrIndividual()
        {
            if (hidCtrl != null)
            {
                bool bGlobalPatternMode = false;
                if (hidCtrl.GetIsLEDPatternModeGlobal(ref bGlobalPatternMode))
                {
                    Util.PrintDebug("bGlobalPatternMode =" + bGlobalPatternMode.ToString());
                    if (bGlobalPatternMode)
                    {
                        EnableGlobalPatterns(false);
                    }
                    else
                    {
                        EnableIndividualPatterns(false);
                    }
                }
            }
        }


        #region IndividualLighting

        /// <summary>
        /// Walks the list backwards so RemoveAt never shifts an item that has not been visited yet.
        /// The second loop then clears every key index from 0 to nNumTotalKeyboardKeys - 1,
        /// including keys that were never in the list.
        /// </summary>
        private void ClearAllSelectedKeys()
        {
            for (int i = SelectedButtonIDList.Count - 1; i >= 0; --i)
            {
                UnSelectKey(SelectedButtonIDList[i]);
                SelectedButtonIDList.RemoveAt(i);
            }
            bSetIndividualKeys = false;

            for (uint i = 0; i < HIDControl.nNumTotalKeyboardKeys; ++i)
            {
                UnSelectKey((CTKEYBOARD_LEDIndex)i);
            }
        }

        /// <summary>
        /// Finds the Path named "S_" plus the enum member name. An index without a matching element
        /// makes FindName return null, and nothing happens. The clamps leave the constants as they
        /// are, giving a translucent white overlay with alpha 100 and RGB 255.
        /// </summary>
        private void SelectKey(CTKEYBOARD_LEDIndex nButtonID)
        {
            if (nButtonID == CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_NotApplicable)
            {
                return;
            }

            string strIndex = nButtonID.ToString();

            System.Windows.Shapes.Path sButton = (System.Windows.Shapes.Path)this.FindName("S_" + strIndex);
            if (sButton != null)
            {
                byte bA = (byte)Math.Min(Math.Max(100, 0), 255);
                byte bR = (byte)Math.Min(Math.Max(255, 0), 255);
                byte bG = (byte)Math.Min(Math.Max(255, 0), 255);
                byte bB = (byte)Math.Min(Math.Max(255, 0), 255);
                Color new_color = new Color();
                new_color = Color.FromArgb(bA, bR, bG, bB);
                sButton.Fill = new SolidColorBrush(new_color);
            }
        }
        /// <summary>
        /// Uses the same "S_" name lookup as SelectKey but paints opaque black (alpha 255, RGB 0),
        /// which is how a key looks when not selected.
        /// </summary>
        private void UnSelectKey(CTKEYBOARD_LEDIndex nButtonID)
        {
            if (nButtonID == CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_NotApplicable)
            {
                return;
            }

            string strIndex = nButtonID.ToString();

            System.Windows.Shapes.Path sButton = (System.Windows.Shapes.Path)this.FindName("S_" + strIndex);
            if (sButton != null)
            {
                byte bA = (byte)Math.Min(Math.Max(255, 0), 255);
                byte bR = (byte)Math.Min(Math.Max(0, 0), 255);
                byte bG = (byte)Math.Min(Math.Max(0, 0), 255);
                byte bB = (byte)Math.Min(Math.Max(0, 0), 255);
                Color new_color = new Color();
                new_color = Color.FromArgb(bA, bR, bG, bB);
                sButton.Fill = new SolidColorBrush(new_color);
            }
        }
        #endregion

        /// <summary>
        /// Clears all key selections and selects the All zone. hidCtrl.bGlobalPatternMode is set
        /// before SetKeyboadPatternAllKey, so that call already sees global mode. GetColorFromHID
        /// then refreshes the colours, whether or not anything was written.
        /// </summary>
        private void EnableGlobalPatterns(bool bSetToFW = true)
        {
            bool bTemp = bUpdateUI;
            bUpdateUI = true;
            ClearAllSelectedKeys();

            listBoxKeyZone.SelectedIndex = GetKeyZoneIndex(KeyZoneOptions.All);

            if (bSetToFW)
            {
                CTLED_Pattern APattern = CTLED_Pattern.CTLED_Pattern_Unknown;
                CTLED_PatternDirection ADirection = CTLED_PatternDirection.CTLED_PatternDirection_Unknown;
                bool bPolling = true;
                hidCtrl.bGlobalPatternMode = true;
                hidCtrl.SetKeyboadPatternAllKey(true, APattern, true, ADirection, true, 0, bPolling);
            }
            GetColorFromHID();

            bUpdateUI = bTemp;
        }

        /// <summary>
        /// Selects the Custom zone and can write individual mode to the device. It then draws the
        /// global pattern first and the per-key colours on top, unless the LEDs are switched off,
        /// in which case the keyboard is drawn off. Finally it resets the three individual pattern
        /// options and greys the individual motion area behind its cover.
        /// </summary>
        private void EnableIndividualPatterns(bool bSetToFW = true)
        {
            bool bTemp = bUpdateUI;
            bUpdateUI = true;

            listBoxKeyZone.SelectedIndex = GetKeyZoneIndex(KeyZoneOptions.Custom);

            if (bSetToFW)
            {
                CTLED_Pattern APattern = CTLED_Pattern.CTLED_Pattern_Unknown;
                CTLED_PatternDirection ADirection = CTLED_PatternDirection.CTLED_PatternDirection_Unknown;
                bool bPolling = true;
                hidCtrl.bGlobalPatternMode = false;
                hidCtrl.SetKeyboadPatternAllKey(true, APattern, true, ADirection, true, 0, bPolling);
            }

            // SET On/Off
            if (cbLEDONOF.Visibility == Visibility.Visible)
            {
                bool bOn = false;
                hidCtrl.GetIsKeyboardLEDOn(ref bOn);
                cbLEDONOF.IsChecked = bOn;
            }

            UpdateOnOFFMode();
            SimulateGlobalPatternOnUI();
            if (cbLEDONOF.Visibility == Visibility.Visible && cbLEDONOF.IsChecked == false)
            {
                SimulateOffKeyboad();
            }
            else
            {
                SimulateIndividualKeyOnUI();
            }

            IndivPulsatePattern.IsChecked = false;
            IndivSoloPattern.IsChecked = false;
            IndivFollowGlobalPattern.IsChecked = false;
            gridIndividualMotion.Visibility = Visibility.Visible;
            gridMotion.Visibility = Visibility.Collapsed;
            UpdateIndividualControlUI();
            rectCoverIndivMotion.Visibility = Visibility.Visible;
            txtIndivMotion.Foreground = MeltazoUtil.GetResourceSolidColorBrush("LightingGreyBrush");

            bUpdateUI = bTemp;
        }

        /// <summary>
        /// Uses the same per-key callback that the device calls, passing the NotApplicable key
        /// index, the Static pattern and opaque black.
        /// </summary>
        private void SimulateOffKeyboad()
        {
            CTColour ACol = new CTColour();
            ACol.bAlpha = 255;
            ACol.bRed = 0;
            ACol.bGreen = 0;
            ACol.bBlue = 0;
            CBKEYBOARD_PERKEYINFO(CTKEYBOARD_LEDIndex.CTKEYBOARD_LEDIndex_NotApplicable, CTLED_Pattern.CTLED_Pattern_Static, ACol, 0);
        }

        /// <summary>
        /// If the device read fails, AGlobalPattern stays Unknown and the active direction fields
        /// keep their old values. SimulatePatternsOnUI then draws the keyboard off.
        /// </summary>
        private void SimulateGlobalPatternOnUI()
        {
            bool bSetToFW = true;
            CTLED_Pattern AGlobalPattern = CTLED_Pattern.CTLED_Pattern_Unknown;
            if (hidCtrl.GetGlobalLEDColorForKeyboard(bSetToFW, this))
            {
                AGlobalPattern = hidCtrl.activeKBPattern;
                activeDirection = hidCtrl.activeKBPatternDirection;
                activeDirectionFlag = hidCtrl.activeKBDirectionFlag;
                activePatternindex = (ActivePattenIndex)AGlobalPattern;
            }
            CurrentPersonalImage = GetAvatarImageWithPattern((int)AGlobalPattern);
            SimulatePatternsOnUI(AGlobalPattern);

        }

        /// <summary>
        /// Stops the running simulation timer before choosing a new drawing, so an earlier
        /// animation cannot keep running alongside the new one. The LEDs-off state wins over any
        /// pattern. Static draws nothing new, and any pattern not listed draws the keyboard off.
        /// </summary>
        private void SimulatePatternsOnUI(CTLED_Pattern APattern)
        {

            StopKeyboardSimulateTimer();
            if (cbLEDONOF.Visibility == Visibility.Visible && cbLEDONOF.IsChecked == false)
            {
                SimulateOffKeyboad();
                return;
            }

            if (APattern == CTLED_Pattern.CTLED_Pattern_Wave)
            {
                SimulateWaveOnUI();
            }
            else if (APattern == CTLED_Pattern.CTLED_Pattern_Pulsate)
            {
                SimulatePulsateAllKeySevenColor();
            }
            else if (APattern == CTLED_Pattern.CTLED_Pattern_ColourCycle)
            {
                SimulateCycleAllKeySevenColor();
            }
            else if (APattern == CTLED_Pattern.CTLED_Pattern_Blink)
            {
                SimulateBlinkAllKeySevenColor();
            }
            else if (APattern == CTLED_Pattern.CTLED_Pattern_Cosmic)
            {
                SimulateCosmic();
            }
            else if (APattern == CTLED_Pattern.CTLED_Pattern_WaveCycleBounce)
            {
                SimulateBouncing();
            }
            else if (APattern == CTLED_Pattern.CTLED_Pattern_Static)
            {
            }
            else
            {
                SimulateOffKeyboad();
            }
        }

        /// <summary>
        /// Reads each .xml file in the folder, matching the extension in any letter case, into a
        /// new LEDPresetInfo. Presets that load are tagged as factory or custom and appended to
        /// AList. A missing folder adds nothing. An exception ends the scan of that folder, while
        /// presets already added stay in AList.
        /// </summary>
        public void LoadPresetList(string APresetFolder, List<LEDPresetInfo> AList, bool IsFactory)
        {
            Util.PrintDebug((IsFactory ? "Factory Presets Folder=" : "User Presets Folder=") + APresetFolder);
            if (!Directory.Exists(APresetFolder)) return;
            try
            {


                string[] filesList = Directory.GetFiles(APresetFolder);
                for (int i = 0; i < filesList.Length; i++)
                {
                    string extension = System.IO.Path.GetExtension(filesList[i]);
                    if (extension.ToLower() == ".xml")
                    {
                        LEDPresetInfo ApresetInfo = new LEDPresetInfo(1, 8);
                        if (LoadLEDPresetXML(filesList[i], ref ApresetInfo))
                        {
                            // Presets with PresetID "11" are left out of the list.
                            if (ApresetInfo.PresetID == "11")
                            {
                                continue;
                            }

                            ApresetInfo.FileName = filesList[i];
                            if (IsFactory)
                            {
                                ApresetInfo.PresetType = LEDPresetType.PresetTypeFactory;
                            }
                            else
                            {
                                ApresetInfo.PresetType = LEDPresetType.PresetTypeCustom;
                            }

                            //get smallest subpreset id
                            if (ApresetInfo.PresetID == "127" && !String.IsNullOrEmpty(ApresetInfo.SubPresetID))
                            {
                                uint id = Convert.ToUInt32(ApresetInfo.SubPresetID);
                                if (nSmallestSubID > id)
                                {
                                    nSmallestSubID = id;
                                }
                            }

                            AList.Add(ApresetInfo);
                            LoadingCount++;
                        }
                    }
                }
            }
            catch
            {

            }
               
        }
        #endregion #region GlobalLighting
    }
}

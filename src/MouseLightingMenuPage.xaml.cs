/*
 * Drives a WPF page that shows and edits a device's LED lighting through an HIDControl. Pattern
 * buttons, a speed slider, wave-direction buttons, an on/off checkbox and colour swatches each
 * send settings to the hardware, and GetColorFromHID reads the device back into those controls.
 * Presets are XML files from a factory folder under the program directory and a user folder under
 * the common documents folder; they are kept in listLEDProfiles, sorted, and mirrored index for
 * index into the Task items bound to listBox1. Picking a preset sends it to the device. Edits set
 * bNeedToSavePersonal, and SavePersonalProfileIfNecessary then stores the device state as a
 * "Personal" user preset. The bUpdateUI flag is raised around programmatic control changes so the
 * change handlers do not echo values back to the device, and bPageReady keeps the speed handlers
 * silent until InitializePage has run.
 */
namespace Meltazo
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Xml;
    using System.Windows.Threading;
    using System.Windows.Media;
    using Microsoft.Samples.CustomControls;

    using System.IO;
    using System.IO.Ports;
    using static CTHIDRpALibrary;
    using System.Windows.Media.Animation;
    using System.Collections.ObjectModel;
 
    /// <summary>
    /// initialize the pages
    /// </summary>
    public partial class MouseLightingMenuPage : MeltazoPage, INotifyPropertyChanged
    {            
        #region Local Variables
        /// <summary>
        /// Highest sub ID used for user-saved presets. GetSuitableUserSavedSubID starts its
        /// downward search for a free sub ID here, and nSmallestSubID starts at the same value, so
        /// a first save with no user presets gets one less than this.
        /// </summary>
        const UInt32 nMaxSubID = 0x000000FF;

        /// <summary>
        /// reference to HID options for controlling the hardware
        /// </summary>
        private HIDControl hidCtrl;
 
        /// <summary>
        /// reference to the mail window
        /// </summary>
        private MainWindow mainWin;

        /// <summary>
        /// flag to indicate if the page is first launched
        /// </summary>
        private bool bFirstLaunch = true;

        /// <summary>
        /// flag for suppressing UI updates if page is
        /// reloading from the device
        /// </summary>
        private bool bUpdateUI;

        /// <summary>
        /// flag for indicate if the page is ready for updating the hardware
        /// </summary>
        private bool bPageReady;

        /// <summary>
        /// Wave direction last read from the device or chosen with the direction buttons. The
        /// colour-picker handler passes it back to the device when it re-sends the active pattern
        /// after a colour change.
        /// </summary>
        CTHIDRpALibrary.CTLED_PatternDirection activeDirection = CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Unknown;

        /// <summary>
        /// Colour-group count tied to the static patterns: the static button sets it to 7 and the
        /// solo button sets it to 1. Both handlers compare it before writing, together with
        /// activePatternindex.
        /// </summary>
        UInt32 NumColorGroup = 7;
        int pattern;
         
        private Image imp = new Image();
        /// <summary>
        /// Scratch item whose ImagePath and LightingDeleteButtonVisibility are filled in before
        /// each Task.AddMyItem call while the list box is rebuilt.
        /// </summary>
        Task tak = new Task();
        Task1 tak1 = new Task1();

        /// <summary>
        /// Item collection returned by Task.AddMyItem and bound to listBox1. It is rebuilt from
        /// listLEDProfiles whenever presets are added or removed, so that list-box item i stands
        /// for listLEDProfiles[i].
        /// </summary>
        private ObservableCollection<Task> tasks;

        /// <summary>
        /// All loaded presets, factory and user, in display order. Positions have to stay aligned
        /// with listBox1, because selection, deletion, name lookup and profile matching all use one
        /// index for both.
        /// </summary>
        public List<LEDPresetInfo> listLEDProfiles;

        /// <summary>
        /// time counter for keyboard-mode pattern 
        /// default : 60 bpm
        /// </summary>
        public UInt32 TimeSpeed;

        /// <summary>
        /// Last colour shown for each of the eight swatches and for the solo colour. Each colour
        /// picker opens on the matching value, and GetColorFromHID refreshes them from the device.
        /// </summary>
        private Default df;

        private Task1 selectedProfile;
        public Task1 SelectedProfile
        {
            get { return selectedProfile; }
            set { selectedProfile = value; }
        }

        /// <summary>
        /// Set by the handlers that change the device state: patterns, speed, direction, colours
        /// and on/off. SavePersonalProfileIfNecessary acts on it; SaveLEDPresetXML,
        /// SavingPersonalXMl and a preset selection clear it.
        /// </summary>
        private bool bNeedToSavePersonal;
        
        /// <summary>
        /// Number of presets LoadPresetList has added across both folders.
        /// </summary>
        private int LoadingCount;

        /// <summary>
        /// Folder of factory presets, filled in by the constructor. Presets read from here get
        /// PresetTypeFactory, and DeleteProfile never removes them.
        /// </summary>
        public String FactoryPresetsPath = "";
        /// <summary>
        /// Folder of user presets. New preset files are written here, and SaveLEDPresetXML creates
        /// the folder when it is missing.
        /// </summary>
        public String UserPresetsPath = "";

        /// <summary>
        /// The smallest user stored liuofhjting profile sub id
        /// </summary>
        private UInt32 nSmallestSubID = 0x000000ff;

        /// <summary>
        /// Active pattern, stored in this page's own enum. The speed handlers cast it straight to
        /// CTLED_Pattern, and GetColorFromHID casts the device's pattern back into it.
        /// </summary>
        private ActivePattenIndex activePatternindex;

        /// <summary>
        /// Values are cast to and from CTLED_Pattern, so each member has to keep the number of the
        /// pattern it names in that enum. SaveLEDPresetXML tests the same raw numbers, for example
        /// 3 for static and 4 for wave.
        /// </summary>
        enum ActivePattenIndex
        {
            ColourCycle = 1,
            Static = 3,
            Wave = 4,
            Pulsate = 5,
            Morph = 7,
            Aurora = 8,
        };

        /// <summary>
        /// Image paths that ChoosingImageForProfileDepfendOnPattern copies into
        /// CurrentProfileImage. The mood image also stands for static lighting outside global mode.
        /// </summary>
        String ImageSolo = "/Images/LightingImage/but30_light_solo_off.png";
        String ImageAurora = "/Images/LightingImage/but30_light_aurora_off.png";
        String ImageWave = "/Images/LightingImage/but30_light_wave_off.png";
        String ImagePulsate = "/Images/LightingImage/but30_light_radial_off.png";
        String ImageMood = "/Images/LightingImage/but30_light_mood_off.png";
        String ImageCycle = "/Images/LightingImage/but30_light_cycle_off.png";

        private String CurrentProfileImage = "";  
        /// <summary>
        /// Image path for the device's current pattern, stored by GetColorFromHID from
        /// GetAvatarImageWithPattern.
        /// </summary>
        private String CurrentPersonalImage;
       

        /// <summary>
        /// Avatar file name matching the device's current pattern, set as a side effect of
        /// GetAvatarImageWithPattern. SaveLightingProfile and SavingPersonalXMl store it as the new
        /// preset's avatar, so it is only current after GetColorFromHID has run.
        /// </summary>
        private String CurrentImageJPGName = "";

        #region Local Variables Xml File Definition
        // Xml Tags Definition
        String strXMLHeader = "profile";
        /// <summary>
        /// Element and attribute names shared by LoadLEDPresetXML and SaveLEDPresetXML. Renaming
        /// one changes the file format in both directions: existing files would no longer supply
        /// that value when loaded, and a file lacking profile_id is deleted by the loader.
        /// </summary>
        String strXMLInfo = "info";
        String strXMLAvatar = "avatar";
        String strXMLDeviceID = "device_id";
        String strXMLProfileID = "profile_id";
        String strXMLSubProfileID = "subprofile_id";

        String strXMLProfileName = "profile_name";
        String strXMLVersion = "version";
        String strXMLSettings = "settings";
        String strXMLPattern = "pattern";
        String strXMLOnOff = "enable";
        String strXMLGlobalPattern = "global_pattern";
        String strXMLDirection = "direction";
        String strXMLDirectionFlag = "directionflag";
        String strXMLSpeed = "speed";
        String strXMLColorLayers = "ColorLayers";
        String strXMLColorGroups = "ColorGroups";

        String strXMLColor = "color";
        String strXMLLayer = "layer";
        String strXMLGroup = "group";
        String strXMLColorA = "A";
        String strXMLColorR = "R";
        String strXMLColorG = "G";
        String strXMLColorB = "B";

        /// <summary>
        /// The individual_* names are read by LoadLEDPresetXML for per-key settings;
        /// SaveLEDPresetXML writes none of them.
        /// </summary>
        String strXMLIndivPattern = "individual_pattern";
        String strXMLIndivColorLayers = "individual_ColorLayers";
        String strXMLIndivColorGroups = "individual_ColorGroups";
        String strXMLIndivColor = "individual_color";
        String strXMLIndivKeyCount = "individual_key_count";
        String strXMLIndivKey = "individual_key";
        String strXMLIndivKeyID = "individual_key_id";
        String strXMLIndivSpeed = "individual_speed";
        #endregion Local Variables Xml File Definition
        #endregion LocalVariables

        #region Ctor
        /// <summary>
        /// Builds the page in a fixed order: controls, default colours, device callback and state,
        /// layout, then both preset folders, sorting, and a firmware check that can lock the page.
        /// </summary>
        public MouseLightingMenuPage(MainWindow mainWinTemp, HIDControl hidCtrlTemp)
        {
            // InitializeComponent has to run first, because every later step touches named
            // controls.
            this.InitializeComponent();

            SldStaticSpeed.EllipseMarker.Fill = MeltazoUtil.GetResourceSolidColorBrush("CircularSliderDisableBrush");

            // All nine remembered colours start with the same value until GetColorFromHID replaces
            // them with the device's colours.
            df = new Default();
            df.SoloColor = (Color)ColorConverter.ConvertFromString("#FFE00000");
            df.ChooseColor = (Color)ColorConverter.ConvertFromString("#FFE00000");
            df.ChooseColor1 = (Color)ColorConverter.ConvertFromString("#FFE00000");
            df.ChooseColor2 = (Color)ColorConverter.ConvertFromString("#FFE00000");
            df.ChooseColor3 = (Color)ColorConverter.ConvertFromString("#FFE00000");
            df.ChooseColor4 = (Color)ColorConverter.ConvertFromString("#FFE00000");
            df.ChooseColor5 = (Color)ColorConverter.ConvertFromString("#FFE00000");
            df.ChooseColor6 = (Color)ColorConverter.ConvertFromString("#FFE00000");
            df.ChooseColor7 = (Color)ColorConverter.ConvertFromString("#FFE00000");

            SldStaticSpeed.ValueText = "";
            SldStaticSpeed.UnitText = "";

            SldAuroraSpeed.UnitText = MeltazoUtil.GetResourceString("resStrBPM");

            // Initialize the Mouse Remap Variables
            mainWin = mainWinTemp;
            hidCtrl = hidCtrlTemp;            

            tasks = null;
            tasks = Task.CreateTasks();
            // Without an HIDControl the page keeps its defaults and skips the device calls here.
            if (hidCtrl != null)
            {
                // Registers UpdateProfileSelection as the callback for device profile changes.
                // UnloadPage removes the same registration.
                hidCtrl.SetCBFnLEDV2ProfileParam(UpdateProfileSelection);

                // Sets the speed slider's range before anything writes a value to it.
                GetSliderMinMaxStep(CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Wave);

                bool bIsLEDOn = false;
                // The return value decides whether the on/off checkbox is shown at all, and the
                // ref argument gives its first state. Later code treats a hidden checkbox as
                // lights on.
                bool bEnable = hidCtrl.GetIsKeyboardLEDOn(ref bIsLEDOn);
                this.cbLEDONOF.Visibility = bEnable ? Visibility.Visible : Visibility.Collapsed;
                this.cbLEDONOF.IsChecked = bIsLEDOn;

                // Reading the device writes slider values here. Since bPageReady is still false,
                // the speed handlers only update their label and send nothing back.
                GetColorFromHID();
            }


            this.lblLightingTitle.Content = this.lblLightingTitle.Content.ToString().ToUpper();

            // Sizes the panels for the current side-bar state and picks the matching device
            // picture.
            AdjustWrapPanel();

            //
            // Loads the profiles.
            listLEDProfiles = new List<LEDPresetInfo>();

            // Factory presets come from a folder under the program's base directory and user
            // presets from a folder under the common documents folder; both feed the same list.
            string sKeyboardPresetPath = @"profile\USB_VID_041E_PID_3127\Lighting";
            FactoryPresetsPath = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, sKeyboardPresetPath);
            Util.PrintDebug(FactoryPresetsPath);
            // Factory files are read first and user files second, but the sort afterwards decides
            // the final order.
            this.LoadPresetList(FactoryPresetsPath, listLEDProfiles, true);
           
            string sKeyboardPresetPath1 = @"ExampleVendor\" + ProductInfo.GetAppDataFolderName() + @"\profile\USB_VID_041E_PID_3127\Lighting";
            UserPresetsPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), sKeyboardPresetPath1);
            this.LoadPresetList(UserPresetsPath, listLEDProfiles, false);

            // After sorting, custom presets come before factory ones, each group by numeric ID and
            // then sub ID, with ID 126 placed last.
            listLEDProfiles.Sort(ProfileIDComparisonFunction);
            
            if (hidCtrl!=null)
            {
                // When the device needs a firmware update, the editing controls are disabled and
                // covered.
                if (hidCtrl.NeedFWUpdate() == true)
                {
                    EnableAllControls(false);
                }          
            }       
        }
        #endregion Ctor

        /// <summary>
        /// Switches the editing controls on or off together and shows the cover rectangles while
        /// they are disabled.
        /// </summary>
        private void EnableAllControls(bool bEnable)
        {
            cbLEDONOF.IsEnabled = bEnable;
            btnAddProfile.IsEnabled = bEnable;
            SoloPattern.IsEnabled = bEnable;
            WavePattern.IsEnabled = bEnable;
            PulsatePattern.IsEnabled = bEnable;
            StaticPattern.IsEnabled = bEnable;
            RadioButton_Clockwise.IsEnabled = bEnable;
            RadioButton_AntiClockwise.IsEnabled = bEnable;
            SldAuroraSpeed.IsEnabled = bEnable;
            
            // The effective clocks still on these shapes. We need deactivate these shapes.
            this.rectCoverMultiband.Visibility = bEnable ? Visibility.Collapsed : Visibility.Visible;
            this.rectCoverMultibandSL1.Visibility = bEnable ? Visibility.Collapsed : Visibility.Visible;
            this.rectCoverMultibandSL2.Visibility = bEnable ? Visibility.Collapsed : Visibility.Visible;
            this.rectCoverMultibandSL3.Visibility = bEnable ? Visibility.Collapsed : Visibility.Visible;
            this.rectCoverMultibandSL4.Visibility = bEnable ? Visibility.Collapsed : Visibility.Visible;         
        }

        /// <summary>
        /// Shows the firmware update message if the device needs it, otherwise clears the message.
        /// </summary>
        public void ShowUpdateOrErrorMessage()
        {
            bool bNeedUpdate = false;
            if (hidCtrl != null && hidCtrl.NeedFWUpdate() == true)
            {
                bNeedUpdate = true;
            }

            if (bNeedUpdate)
            {
                // The resource string gets a fixed device name as its format argument, and the
                // message stays until the next call here clears it.
                string sMessage = string.Format(MeltazoUtil.GetResourceString("resStrUpdateDeviceFirmware0"), "SIEGE");
                this.mainWin.DisplayErrorMessage(true, sMessage, false);
                return;
            }
            // With no update needed, any message the main window shows is cleared.
            this.mainWin.DisplayErrorMessage(false, "", false);
        }

        /// <summary>
        /// Selects the preset in the list box that matches the profile IDs on the device.
        /// </summary>
        public void UpdateProfileSelection()
        {
            Util.PrintDebug("****** UpdateProfileSelection");
            // Raising bUpdateUI keeps the SelectedIndex change below from applying that preset
            // back to the device. The previous value is restored at the end so that nested callers
            // keep their own state.
            bool bBackupUpdateUI = this.bUpdateUI;
            this.bUpdateUI = true;

            if (hidCtrl != null)
            {
                bool bFound = false;
                UInt32 nMainID = 0;
                UInt32 nSubID = 0;
                // IDs are compared as numbers after Convert.ToUInt32, so "07" in a file matches 7
                // on the device. Entries missing either ID are skipped. Example: device IDs
                // 127/254 select the first entry whose PresetID is 127 and whose SubPresetID is
                // 254.
                if (hidCtrl.GetCurrentKeyboardProfileID(ref nMainID, ref nSubID))
                {
                    Util.PrintDebug("UpdateProfileSelection, nMainID = " + nMainID.ToString() + ", nSubID = " + nSubID.ToString());
                    for (int i = 0; i < listLEDProfiles.Count; i++)
                    {
                        if (!string.IsNullOrEmpty(listLEDProfiles[i].PresetID) &&
                            !string.IsNullOrEmpty(listLEDProfiles[i].SubPresetID))
                        {
                            UInt32 nProfileMainID = System.Convert.ToUInt32(listLEDProfiles[i].PresetID);
                            UInt32 nProfileSubID = System.Convert.ToUInt32(listLEDProfiles[i].SubPresetID);
                            if (nProfileMainID == nMainID && nProfileSubID == nSubID)
                            {
                                listBox1.SelectedIndex = i;
                                bFound = true;
                                this.lblAudioTitle.Content = MeltazoUtil.GetTranslatedUIString(listLEDProfiles[i].DisplayName).ToUpper();
                                break;
                            }
                        }
                    }
                }

                // If no preset matches, or the device IDs could not be read, the device's current
                // lighting is stored as the Personal preset and selected, so the list shows an
                // entry for the device's state.
                if (!bFound)
                {
                    SavingPersonalXMl();
                }
            }

            this.bUpdateUI = bBackupUpdateUI;
        }

        /// <summary>
        /// Loads all the preset xml files of a folder into the list.
        /// </summary>
        public void LoadPresetList(String APresetFolder, List<LEDPresetInfo> AList, bool IsFactory)
        {
            Util.PrintDebug((IsFactory ? "Factory Presets Folder=" : "User Presets Folder=") + APresetFolder);
            // A missing folder adds nothing. This is expected for the user folder before any
            // preset has been saved.
            if (!System.IO.Directory.Exists(APresetFolder))
            {
                return;
            }

            try
            {
                // Any exception ends the scan of this folder quietly, and presets added before it
                // stay in the list.
                string[] files = System.IO.Directory.GetFiles(APresetFolder);
                for (int i = 0; i < files.Length; i++)
                {
                    string sExtension = System.IO.Path.GetExtension(files[i]);
                    // The extension check ignores case, so ".XML" files load too. Files with other
                    // extensions are ignored.
                    if (sExtension.ToLower() == ".xml")
                    {
                        LEDPresetInfo presetInfo = new LEDPresetInfo((uint)1, (uint)8);
                        // Files that fail to load, and files whose profile ID is "11", are left
                        // out of the list. By then LoadLEDPresetXML may already have deleted a
                        // file that had no profile ID.
                        if (LoadLEDPresetXML(files[i], ref presetInfo) && presetInfo.PresetID != "11")
                        {
                            presetInfo.FileName = files[i];
                            if (IsFactory)
                            {
                                presetInfo.PresetType = LEDPresetType.PresetTypeFactory;
                            }
                            else
                            {
                                presetInfo.PresetType = LEDPresetType.PresetTypeCustom;
                            }

                            // Tracks the lowest sub ID among presets with main ID 127, so
                            // AddNewPreset_Click can hand out the next lower one. Example: files
                            // with sub IDs 254 and 250 leave nSmallestSubID at 250.
                            if (presetInfo.PresetID == "127" && !string.IsNullOrEmpty(presetInfo.SubPresetID))
                            {
                                UInt32 nSubID = System.Convert.ToUInt32(presetInfo.SubPresetID);
                                if (nSmallestSubID > nSubID)
                                {
                                    nSmallestSubID = nSubID;
                                }
                            }

                            AList.Add(presetInfo);
                            LoadingCount++;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads a lighting preset from an xml file.
        /// </summary>
        public bool LoadLEDPresetXML(String ProfileFilePath, ref LEDPresetInfo APresetInfo)
        {
            // A path that does not exist returns true and leaves APresetInfo unchanged;
            // LoadPresetList only passes paths it has just listed.
            if (System.IO.File.Exists(ProfileFilePath))
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver set, the document loads without fetching external resources it
                // refers to.
                xmlDoc.XmlResolver = null;
                // Malformed XML makes Load throw. The exception leaves this method, and
                // LoadPresetList's catch then ends that folder's scan.
                xmlDoc.Load(ProfileFilePath);

                // Each lookup takes the first element with that tag anywhere in the document, so
                // nesting does not matter and duplicate tags after the first are ignored.
                XmlNodeList xmlNodes = xmlDoc.GetElementsByTagName(strXMLProfileName);
                if (xmlNodes != null && xmlNodes.Count > 0)
                {
                    APresetInfo.DisplayName = xmlNodes[0].InnerText;
                }

                xmlNodes = xmlDoc.GetElementsByTagName(strXMLProfileID);
                if (xmlNodes != null && xmlNodes.Count > 0)
                {
                    APresetInfo.PresetID = xmlNodes[0].InnerText;
                }
                else
                {
                    // A file without a profile_id element is deleted from disk, not just skipped.
                    System.IO.File.Delete(ProfileFilePath);
                    return false;
                }

                xmlNodes = xmlDoc.GetElementsByTagName(strXMLSubProfileID);
                if (xmlNodes != null && xmlNodes.Count > 0)
                {
                    APresetInfo.SubPresetID = xmlNodes[0].InnerText;
                }

                xmlNodes = xmlDoc.GetElementsByTagName(strXMLAvatar);
                if (xmlNodes != null && xmlNodes.Count > 0)
                {
                    APresetInfo.AvatarFileName = xmlNodes[0].InnerText;
                }

                xmlNodes = xmlDoc.GetElementsByTagName(strXMLOnOff);
                if (xmlNodes != null && xmlNodes.Count > 0)
                {
                    // Only the text "false", in any letter case, turns the flag off; any other
                    // text, including an empty element, turns it on. A missing element leaves the
                    // preset's default.
                    if (string.Equals(xmlNodes[0].InnerText, "false", StringComparison.OrdinalIgnoreCase))
                    {
                        APresetInfo.OnOff = false;
                    }
                    else
                    {
                        APresetInfo.OnOff = true;
                    }
                }

                xmlNodes = xmlDoc.GetElementsByTagName(strXMLGlobalPattern);
                if (xmlNodes != null && xmlNodes.Count > 0)
                {
                    if (string.Equals(xmlNodes[0].InnerText, "false", StringComparison.OrdinalIgnoreCase))
                    {
                        APresetInfo.GlobalPattern = false;
                    }
                    else
                    {
                        APresetInfo.GlobalPattern = true;
                    }
                }

                xmlNodes = xmlDoc.GetElementsByTagName(strXMLPattern);
                if (xmlNodes != null && xmlNodes.Count > 0)
                {
                    // A missing pattern element is marked with UInt32.MaxValue. Non-numeric text
                    // makes Convert.ToUInt32 throw.
                    APresetInfo.Pattern = System.Convert.ToUInt32(xmlNodes[0].InnerText);
                }
                else
                {
                    APresetInfo.Pattern = UInt32.MaxValue;
                }

                xmlNodes = xmlDoc.GetElementsByTagName(strXMLDirection);
                if (xmlNodes != null && xmlNodes.Count > 0)
                {
                    APresetInfo.Direction = System.Convert.ToUInt32(xmlNodes[0].InnerText);
                }

                xmlNodes = xmlDoc.GetElementsByTagName(strXMLDirectionFlag);
                if (xmlNodes != null && xmlNodes.Count > 0)
                {
                    APresetInfo.DirectionFlag = System.Convert.ToUInt32(xmlNodes[0].InnerText);
                }

                xmlNodes = xmlDoc.GetElementsByTagName(strXMLSpeed);
                if (xmlNodes != null && xmlNodes.Count > 0)
                {
                    APresetInfo.Speed = System.Convert.ToUInt32(xmlNodes[0].InnerText);
                }

                xmlNodes = xmlDoc.GetElementsByTagName(strXMLColorLayers);
                if (xmlNodes != null && xmlNodes.Count > 0)
                {
                    APresetInfo.ColorLayers = System.Convert.ToUInt32(xmlNodes[0].InnerText);
                }

                xmlNodes = xmlDoc.GetElementsByTagName(strXMLColorGroups);
                if (xmlNodes != null && xmlNodes.Count > 0)
                {
                    APresetInfo.ColorGroups = System.Convert.ToUInt32(xmlNodes[0].InnerText);
                }

                xmlNodes = xmlDoc.GetElementsByTagName(strXMLColor);
                if (xmlNodes != null && xmlNodes.Count > 0)
                {
                    foreach (XmlNode xmlColorNode in xmlNodes)
                    {
                        // Only layer-0 colours are read, and the group attribute picks the column.
                        // A missing attribute, or a group index outside the array, throws. Each
                        // channel must be 0 to 255, because Convert.ToByte throws outside that
                        // range.
                        if (xmlColorNode.Attributes[strXMLLayer].Value == "0")
                        {
                            APresetInfo.LEDColors[0, System.Convert.ToUInt32(xmlColorNode.Attributes[strXMLGroup].Value)] = Color.FromArgb(
                                System.Convert.ToByte(xmlColorNode.Attributes[strXMLColorA].Value),
                                System.Convert.ToByte(xmlColorNode.Attributes[strXMLColorR].Value),
                                System.Convert.ToByte(xmlColorNode.Attributes[strXMLColorG].Value),
                                System.Convert.ToByte(xmlColorNode.Attributes[strXMLColorB].Value));
                        }
                    }
                }

                // The declared key count sizes the per-key array, and key elements beyond it are
                // dropped with a debug message. Example: a count of 2 with three individual_key
                // elements reads the first two; a missing count stays 0, so the first key element
                // already stops the loop.
                UInt32 nNumIndividualKeys = 0;
                xmlNodes = xmlDoc.GetElementsByTagName(strXMLIndivKeyCount);
                if (xmlNodes != null && xmlNodes.Count > 0)
                {
                    nNumIndividualKeys = System.Convert.ToUInt32(xmlNodes[0].InnerText);
                }
                if (nNumIndividualKeys > 0)
                {
                    APresetInfo.CreateIndividualKeyInfo(nNumIndividualKeys);
                }

                xmlNodes = xmlDoc.GetElementsByTagName(strXMLIndivKey);
                if (xmlNodes != null && xmlNodes.Count > 0)
                {
                    int nKeyIndex = 0;
                    foreach (XmlNode xmlKeyNode in xmlNodes)
                    {
                        if (nKeyIndex >= nNumIndividualKeys)
                        {
                            Util.PrintDebug("Error! Individual Key Number exceeded!");
                            break;
                        }

                        APresetInfo.individualKeyInfo[nKeyIndex] = new LEDIndividualKeyInfo((uint)1, (uint)1);

                        XmlNode xmlNode = xmlKeyNode.SelectSingleNode(strXMLIndivKeyID);
                        if (xmlNode != null)
                        {
                            string sKeyID = xmlNode.InnerText;
                            // Key IDs are stored as names of CTKEYBOARD_LEDIndex. Enum.Parse is
                            // case-sensitive here and throws on an unknown name.
                            CTHIDRpALibrary.CTKEYBOARD_LEDIndex keyIndex = (CTHIDRpALibrary.CTKEYBOARD_LEDIndex)Enum.Parse(typeof(CTHIDRpALibrary.CTKEYBOARD_LEDIndex), sKeyID);
                            APresetInfo.individualKeyInfo[nKeyIndex].ButtonID = (UInt32)keyIndex;
                        }

                        xmlNode = xmlKeyNode.SelectSingleNode(strXMLIndivPattern);
                        if (xmlNode != null)
                        {
                            APresetInfo.individualKeyInfo[nKeyIndex].Pattern = System.Convert.ToUInt32(xmlNode.InnerText);
                        }

                        xmlNode = xmlKeyNode.SelectSingleNode(strXMLIndivSpeed);
                        if (xmlNode != null)
                        {
                            APresetInfo.individualKeyInfo[nKeyIndex].Speed = System.Convert.ToUInt32(xmlNode.InnerText);
                        }

                        xmlNode = xmlKeyNode.SelectSingleNode(strXMLIndivColorLayers);
                        if (xmlNode != null)
                        {
                            APresetInfo.individualKeyInfo[nKeyIndex].ColorLayers = System.Convert.ToUInt32(xmlNode.InnerText);
                        }

                        xmlNode = xmlKeyNode.SelectSingleNode(strXMLIndivColorGroups);
                        if (xmlNode != null)
                        {
                            APresetInfo.individualKeyInfo[nKeyIndex].ColorGroups = System.Convert.ToUInt32(xmlNode.InnerText);
                        }

                        // Per-key colours follow the same layer-0 rule and value ranges as the
                        // global colours.
                        XmlNodeList xmlColorNodes = xmlKeyNode.SelectNodes(strXMLIndivColor);
                        if (xmlColorNodes != null && xmlColorNodes.Count > 0)
                        {
                            foreach (XmlNode xmlColorNode in xmlColorNodes)
                            {
                                if (xmlColorNode.Attributes[strXMLLayer].Value == "0")
                                {
                                    APresetInfo.individualKeyInfo[nKeyIndex].LEDColors[0, System.Convert.ToUInt32(xmlColorNode.Attributes[strXMLGroup].Value)] = Color.FromArgb(
                                        System.Convert.ToByte(xmlColorNode.Attributes[strXMLColorA].Value),
                                        System.Convert.ToByte(xmlColorNode.Attributes[strXMLColorR].Value),
                                        System.Convert.ToByte(xmlColorNode.Attributes[strXMLColorG].Value),
                                        System.Convert.ToByte(xmlColorNode.Attributes[strXMLColorB].Value));
                                }
                            }
                        }

                        nKeyIndex++;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Writes a lighting preset into an xml file.
        /// </summary>
        public bool SaveLEDPresetXML(LEDPresetInfo APresetInfo, String AFilename)
        {
            bool bSaved = false;
            try
            {
                if (!System.IO.Directory.Exists(UserPresetsPath))
                {
                    System.IO.Directory.CreateDirectory(UserPresetsPath);
                }
                // An existing file is removed first, so the document is always rebuilt from
                // scratch rather than appended to.
                if (System.IO.File.Exists(AFilename))
                {
                    System.IO.File.Delete(AFilename);
                }

                Util.PrintDebug("Writing " + AFilename);
                XmlDocument xmlDoc = new XmlDocument();
                XmlTextWriter xmlWriter;
                try
                {
                    // The file was just deleted, so Load throws FileNotFoundException. The catch
                    // writes a minimal file holding the declaration and a profile root element,
                    // then loads that.
                    xmlDoc.Load(AFilename);
                }
                catch (System.IO.FileNotFoundException)
                {
                    xmlWriter = new XmlTextWriter(AFilename, System.Text.Encoding.UTF8);
                    xmlWriter.Formatting = System.Xml.Formatting.Indented;
                    xmlWriter.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");
                    xmlWriter.WriteStartElement(strXMLHeader);
                    // Close ends the still-open root element, leaving an empty profile element for
                    // Load to read.
                    xmlWriter.Close();
                    xmlDoc.Load(AFilename);
                }

                XmlNode root = xmlDoc.DocumentElement;

                XmlElement xmlInfo = xmlDoc.CreateElement(strXMLInfo);
                root.AppendChild(xmlInfo);
                xmlInfo.AppendChild(CreateChildTextNode(xmlDoc, strXMLVersion, "1.0"));
                xmlInfo.AppendChild(CreateChildTextNode(xmlDoc, strXMLAvatar, System.IO.Path.GetFileName(APresetInfo.AvatarFileName)));
                xmlInfo.AppendChild(CreateChildTextNode(xmlDoc, strXMLDeviceID, "USB_VID_041E_PID_3127"));
                xmlInfo.AppendChild(CreateChildTextNode(xmlDoc, strXMLProfileName, APresetInfo.DisplayName));
                xmlInfo.AppendChild(CreateChildTextNode(xmlDoc, strXMLProfileID, APresetInfo.PresetID));
                xmlInfo.AppendChild(CreateChildTextNode(xmlDoc, strXMLSubProfileID, APresetInfo.SubPresetID));

                XmlElement xmlSettings = xmlDoc.CreateElement(strXMLSettings);
                root.AppendChild(xmlSettings);
                xmlSettings.AppendChild(CreateChildTextNode(xmlDoc, strXMLOnOff, APresetInfo.OnOff ? "true" : "false"));
                xmlSettings.AppendChild(CreateChildTextNode(xmlDoc, strXMLGlobalPattern, APresetInfo.GlobalPattern ? "true" : "false"));
                xmlSettings.AppendChild(CreateChildTextNode(xmlDoc, strXMLPattern, APresetInfo.Pattern.ToString()));

                // Wave
                if (APresetInfo.Pattern == 4)
                {
                    // Direction and its flag are written only for pattern 4.
                    xmlSettings.AppendChild(CreateChildTextNode(xmlDoc, strXMLDirection, APresetInfo.Direction.ToString()));
                }
                if (APresetInfo.Pattern == 4)
                {
                    xmlSettings.AppendChild(CreateChildTextNode(xmlDoc, strXMLDirectionFlag, APresetInfo.DirectionFlag.ToString()));
                }
                // Static has no speed
                if (APresetInfo.Pattern != 3)
                {
                    xmlSettings.AppendChild(CreateChildTextNode(xmlDoc, strXMLSpeed, APresetInfo.Speed.ToString()));
                }

                // Colour settings are written only for patterns 1, 3, 4 and 5, with all eight
                // layer-0 groups as separate color elements. For other patterns the colours are
                // left out, and LoadLEDPresetXML keeps its defaults.
                if (APresetInfo.Pattern == 3 || APresetInfo.Pattern == 4 || APresetInfo.Pattern == 5 || APresetInfo.Pattern == 1)
                {
                    xmlSettings.AppendChild(CreateChildTextNode(xmlDoc, strXMLColorLayers, APresetInfo.ColorLayers.ToString()));
                    xmlSettings.AppendChild(CreateChildTextNode(xmlDoc, strXMLColorGroups, APresetInfo.ColorGroups.ToString()));
                    for (int i = 0; i < 8; i++)
                    {
                        XmlElement xmlColor = xmlDoc.CreateElement(strXMLColor);
                        xmlColor.SetAttribute(strXMLLayer, "0");
                        xmlColor.SetAttribute(strXMLGroup, i.ToString());
                        xmlColor.SetAttribute(strXMLColorA, APresetInfo.LEDColors[0, i].A.ToString());
                        xmlColor.SetAttribute(strXMLColorR, APresetInfo.LEDColors[0, i].R.ToString());
                        xmlColor.SetAttribute(strXMLColorG, APresetInfo.LEDColors[0, i].G.ToString());
                        xmlColor.SetAttribute(strXMLColorB, APresetInfo.LEDColors[0, i].B.ToString());
                        xmlSettings.AppendChild(xmlColor);
                    }
                }

                xmlDoc.Save(AFilename);
                bSaved = true;
            }
            catch (Exception ex)
            {
                // Any failure, including creating the folder, is logged and reported as false. By
                // then an older file with this name may already be deleted.
                Util.PrintDebug("Error in saving profile name: " + AFilename + ex.ToString());
            }

            // The personal-save flag is cleared whether or not the write succeeded.
            bNeedToSavePersonal = false;
            return bSaved;
        }

        /// <summary>
        /// Builds an element holding AValue as its only text child. The text node's content is
        /// escaped when the document is saved.
        /// </summary>
        private static XmlElement CreateChildTextNode(XmlDocument AxmlDoc, String ATitle, String AValue)
        {
            XmlElement xmlElement = AxmlDoc.CreateElement(ATitle);
            XmlText xmlText = AxmlDoc.CreateTextNode("");
            xmlText.Value = AValue;
            xmlElement.AppendChild(xmlText);
            return xmlElement;
        }

        public override void UnloadPage()
        {
            // Removes the callback registered in the constructor, so device profile events no
            // longer reach this page.
            hidCtrl.SetCBFnLEDV2ProfileParam_Unregister(UpdateProfileSelection);

            Util.PrintDebug("MouseLighitng UnloadPage!");
        }
        /// <summary>
        /// With the side bar shown, the widths are narrow: 620 for both panels, 120 for direction
        /// and 150 for colour and speed. Otherwise they are 740, 160, 190 and 190. The picture is
        /// refreshed afterwards because CheckLightingMainPic also depends on the side bar.
        /// </summary>
        public override void AdjustWrapPanel()
        {
            if (this.mainWin.SideBarExtended.Visibility == Visibility.Visible)
            {
                this.LEDPanel.Width = 620;
                this.LEDPanel1.Width = 620;
                this.gridDirection.Width = 120;
                this.gridColor.Width = 150;
                this.gridSpeed.Width = 150;
            }            
            else
            {

                this.LEDPanel.Width = 740;
                this.LEDPanel1.Width = 740;
                this.gridDirection.Width = 160;
                this.gridColor.Width = 190;
                this.gridSpeed.Width = 190;
            }

            CheckLightingMainPic();         


        }

        // implementation from IDropTarget
        private void OnListViewDragEnter(object sender, DragEventArgs e)
        {
            // Drags over the list view are offered a move effect.
            e.Effects = DragDropEffects.Move;
        }

        // implementation from IDropTarget
        private void OnListViewDrop(object sender, DragEventArgs e)
        {
        }


        // This is called when page is first loaded or when reset
        public override void ResetPage(bool AUpdateNow)
        {
            // True means the next Loaded event only calls UpdateControls; false makes it run
            // InitializePage again.
            if (AUpdateNow)
            {
                bFirstLaunch = false;
            }
            else
            {
                bFirstLaunch = true;
            }
        }

        /// <summary>
        /// Reset the display when focused on a new device.
        /// </summary>
        public override void ResetDeviceInfo()
        {
        }

        private void InitializePage()
        {
            Util.PrintDebug("Lighting InitializePage start");
            // bUpdateUI stays raised until the end so that the setup sends nothing. bPageReady is
            // set first so that later speed changes do reach the device.
            bUpdateUI = true;
          
            this.bPageReady = true;
            InitializeHIDControls();

            bUpdateUI = false;
            Util.PrintDebug("Lighting InitializePage end");
        }

        private void InitializeHIDControls()
        {     
            // The list has to be filled before UpdateProfileSelection, which matches the device's
            // IDs by list index and may add a Personal preset.
            uploadingCurrentProfiletoListBox();
            UpdateProfileSelection();
            this.SldtestingSpeed.IsSnapToTickEnabled = true;
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        ///  The event for the changing of a property.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A function to call when a property changes.
        /// </summary>
        /// <param name="propertyName">The name of the property to change</param>
        protected void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private static UInt32 _SourceB;
        private static UInt32 _SourceA;

        public static UInt32 SourceB
        {
            get { return _SourceB; }
            set
            {
                _SourceB = value;
            }
        }

        public static UInt32 SourceA
        {
            get { return _SourceA; }
            set
            {
                _SourceA = value;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Update all the controls on the page
        /// refers to the current state of the hardware
        /// </summary>
        private void UpdateControls()
        {
            this.bUpdateUI = true;

            this.bUpdateUI = false;
        }

        // We will call this function after Lighting page shows up.
        private void LightingPg_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Errors from CTGA.SendView are swallowed so they never stop page setup.
            try
            {
                CTGA.SendView("Lighting");
            }
            catch{}

            // The first load runs the full InitializePage, and ResetPage chooses which path the
            // next load takes.
            if (bFirstLaunch)
            {
                bFirstLaunch = false;
                InitializePage();
            }
            else
            {
                UpdateControls();
            }
        }

        /// <summary>
        /// Comparer used by listLEDProfiles.Sort. ID 126 is the ID SavingPersonalXMl gives the
        /// Personal preset, which also appends it at the end of the list.
        /// </summary>
        private int ProfileIDComparisonFunction(LEDPresetInfo p1, LEDPresetInfo p2)
        {
            //Force User Saved put on the last one
            if (p1.PresetID=="126")
            {
                return 1;
            }
            if (p2.PresetID == "126")
            {
                return -1;
            }

            // Within one type, entries without an ID go after those with one, IDs compare as
            // integers, and then sub IDs the same way. Example: "9" sorts before "10", which a
            // string compare would reverse; 127/250 comes before 127/254.
            if (p1.PresetType == p2.PresetType)
            {
                if (string.IsNullOrEmpty(p1.PresetID))
                {
                    return 1;
                }
                if (string.IsNullOrEmpty(p2.PresetID))
                {
                    return -1;
                }

                // int.Parse throws on a non-numeric ID. List.Sort wraps that in an
                // InvalidOperationException, which here leaves the constructor.
                if (int.Parse(p1.PresetID.ToString()) > int.Parse(p2.PresetID.ToString()))
                {
                    return 1;
                }
                if (int.Parse(p1.PresetID.ToString()) < int.Parse(p2.PresetID.ToString()))
                {
                    return -1;
                }
                // p1.PresetID == p2.PresetID

                if (string.IsNullOrEmpty(p1.SubPresetID))
                {
                    return 1;
                }
                if (string.IsNullOrEmpty(p2.SubPresetID))
                {
                    return -1;
                }

                if (int.Parse(p1.SubPresetID.ToString()) > int.Parse(p2.SubPresetID.ToString()))
                {
                    return 1;
                }
                if (int.Parse(p1.SubPresetID.ToString()) < int.Parse(p2.SubPresetID.ToString()))
                {
                    return -1;
                }
                // Equal main and sub IDs fall back to a culture-aware comparison of display names.
                if (int.Parse(p1.SubPresetID.ToString()) == int.Parse(p2.SubPresetID.ToString()))
                {
                    Util.PrintDebug("Error! Same LED preset ID found!");
                    return p1.DisplayName.CompareTo(p2.DisplayName);
                }
            }

            // p1.PresetType != p2.PresetType
            if (p1.PresetType == LEDPresetType.PresetTypeCustom)
            {
                // Across types, custom presets come before factory ones, and factory before any
                // other type.
                return -1;
            }
            if (p2.PresetType == LEDPresetType.PresetTypeCustom)
            {
                return 1;
            }
            if (p1.PresetType == LEDPresetType.PresetTypeFactory)
            {
                return -1;
            }
            if (p2.PresetType == LEDPresetType.PresetTypeFactory)
            {
                return 1;
            }
            return -1;
        }

        /// <summary>
        /// Every pattern gets the same range: 10 to 240 in steps of 1, the same bounds
        /// GetTimeFromUI accepts.
        /// </summary>
        public void GetSliderMinMaxStep(CTHIDRpALibrary.CTLED_Pattern APattern)
        {
                    SldAuroraSpeed.Maximum1 = 240;
                    SldAuroraSpeed.Minimum1 = 10;
                    SldAuroraSpeed.Step1 = 1;
        }

        /// <summary>
        /// Puts the slider at the default of 60 with bUpdateUI raised, so the value-change handler
        /// sends nothing. When bReverseSpeed is set the value is mirrored; with a maximum of 240
        /// the slider is placed at 180.
        /// </summary>
        public void GetTiming(CTHIDRpALibrary.CTLED_Pattern APattern)
        {
                    TimeSpeed = 60;
                    bool bBackupUpdateUI = this.bUpdateUI;
                    this.bUpdateUI = true;
                    if (this.bReverseSpeed)
                    {
                        SldAuroraSpeed.Value1 = SldAuroraSpeed.Maximum1 - (int)TimeSpeed;
                    }
                    else
                    {
                        SldAuroraSpeed.Value1 = (int)TimeSpeed;
                    }
                    this.bUpdateUI = bBackupUpdateUI;
        }

        private void UpdateOnOFFMode()
        {
            bool bLEDStateOn;

            // Works only while the lighting grid is visible. Unchecked lights show the cover
            // rectangles over the colour and slider areas and the Off text; checked lights hide
            // them.
            if (this.gridLighting.Visibility == Visibility.Visible)
            {
                CheckLightingMainPic();

                this.rectCoverMultiband.Visibility = this.cbLEDONOF.IsChecked == true ? Visibility.Collapsed : Visibility.Visible;
                this.rectCoverMultibandSL1.Visibility = this.cbLEDONOF.IsChecked == true ? Visibility.Collapsed : Visibility.Visible;
                this.rectCoverMultibandSL2.Visibility = this.cbLEDONOF.IsChecked == true ? Visibility.Collapsed : Visibility.Visible;
                this.rectCoverMultibandSL3.Visibility = this.cbLEDONOF.IsChecked == true ? Visibility.Collapsed : Visibility.Visible;
                this.rectCoverMultibandSL4.Visibility = this.cbLEDONOF.IsChecked == true ? Visibility.Collapsed : Visibility.Visible;

                bLEDStateOn = cbLEDONOF.IsChecked == true;
                cbLEDONOF.Content = bLEDStateOn ? MeltazoUtil.GetResourceString("resStrOn") : MeltazoUtil.GetResourceString("resStrOff");
            }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Asks for a preset name and saves the current lighting as a user preset.
        /// </summary>
        private void AddNewPreset_Click(object sender, RoutedEventArgs e)
        {
            string sNewName = "";
            bool bSave = false;
            // The name dialog limits length to MaxGeneralProfileChars and rejects the invalid-name
            // characters. Cancelling leaves bSave false, and nothing is written.
            if (MeltazoUtil.GetPresetSaveName(0, 0, MeltazoControl.MaxGeneralProfileChars, MeltazoUtil.InvalidNameChars, ref sNewName))
            {
                bool bExist = false;
                for (int i = 0; i < listLEDProfiles.Count; i++)
                {
                    // Names match case-insensitively, and only against non-factory presets, so a
                    // user preset may share a factory preset's name. A match needs Yes before it
                    // is overwritten.
                    if (listLEDProfiles[i].DisplayName.ToLower() == sNewName.ToLower() &&
                        listLEDProfiles[i].PresetType != LEDPresetType.PresetTypeFactory)
                    {
                        bExist = true;
                    }
                }

                if (bExist)
                {
                    if (MeltazoUtil.ShowMessageBox(MeltazoUtil.GetResourceString("resStrConfirmOverwriteProfile"), App.AppTitle,
                        System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxResult.None) == System.Windows.MessageBoxResult.Yes)
                    {
                        bSave = true;
                    }
                }
                else
                {
                    bSave = true;
                }
            }

            if (bSave)
            {
                // While nSmallestSubID is above 0, the next lower value is taken: with no user
                // presets the first save gets 254 and the next 253. At 0,
                // GetSuitableUserSavedSubID searches for a gap, and its result is used even when
                // it is 0.
                UInt32 nSubID = 0;
                if (nSmallestSubID == 0)
                {
                    nSubID = GetSuitableUserSavedSubID();
                }
                else if (nSmallestSubID > 0)
                {
                    nSmallestSubID--;
                    nSubID = nSmallestSubID;
                }
                // SaveLightingProfile first removes any same-named user preset, which is how
                // overwriting takes effect.
                SaveLightingProfile(sNewName, (uint)CTLED_SlotPresetID.LED_SlotPresetID_Custom, nSubID);
            }
        }

        // get the profile ID from Combo box, set the uesr profile to HID.
        public bool SaveLightingProfile(String ANewName, UInt32 nLightingMainID, UInt32 nLightingSubID)
        {
            // Writes the device's current lighting as a new user preset, then lists it, selects it
            // and gives the device its IDs. GetCurrentPresetInfo supplies the content, so pattern
            // and colours come from the device rather than from the page's controls.
            bool bSaved = false;
            // Removes the file and list entry of every user preset with this name; factory presets
            // with the same name are kept.
            DeleteProfile(ANewName);

            // Each new preset gets a GUID-based file name in the user folder, so file names never
            // collide with display names.
            string sDestFilename = Util.GetSaveGuidFullName(this.UserPresetsPath, ".xml", "");
            LEDPresetInfo NewLedPresetInfo = new LEDPresetInfo((uint)1, (uint)8);

            NewLedPresetInfo.FileName = sDestFilename;
            NewLedPresetInfo.DisplayName = ANewName;
            NewLedPresetInfo.AvatarFileName = CurrentImageJPGName ;
            NewLedPresetInfo.PresetID = nLightingMainID.ToString();
            UInt32 ui=nLightingSubID;
            NewLedPresetInfo.SubPresetID = ui.ToString();
            NewLedPresetInfo.PresetType = LEDPresetType.PresetTypeCustom;
            GetCurrentPresetInfo(ref NewLedPresetInfo);
            bSaved = SaveLEDPresetXML(NewLedPresetInfo, sDestFilename);
            // The list, the selection and the device are only changed after a successful write and
            // with a device present.
            if (bSaved == true &&
                this.hidCtrl != null)
            {
                // New presets go to the front of the list rather than to their sorted place; the
                // next load sorts them again.
                listLEDProfiles.Insert(0, NewLedPresetInfo);

                bool bBackupUpdateUI = this.bUpdateUI;
                // Raising bUpdateUI keeps this selection change from re-applying the preset to the
                // device.
                this.bUpdateUI = true;
                RefreshListBox1();              
                listBox1.SelectedIndex = 0;
                listBox1.Items.MoveCurrentToFirst();
                listBox1.ScrollIntoView(listBox1.Items.CurrentItem);
                Util.PrintDebug("SaveLightingProfile, after Set profile shortname: "+ ANewName );
                this.hidCtrl.SetKeyboardProfileIDs(nLightingMainID, nLightingSubID);
                this.lblAudioTitle.Content = MeltazoUtil.GetTranslatedUIString(NewLedPresetInfo.DisplayName).ToUpper();
                this.bUpdateUI = bBackupUpdateUI;
                
            }
            return bSaved;
        }

        /// <summary>
        /// Get next suitable sub preset id
        /// </summary>
        /// <returns>the free sub id, or 0 if none was found</returns>
        private UInt32 GetSuitableUserSavedSubID()
        {
            // Walks the list from the end, where sorting puts the highest ID-127 sub IDs, counting
            // down from 255 while each entry has the expected value. The first entry below the
            // expected value marks a gap. Example: sub IDs 250, 254 and 255, read backwards, move
            // the count from 255 to 254 to 253; then 250 is below 253, so 253 is returned. If no
            // lower ID is met, 0 is returned.
            UInt32 nAvailableSubID = nMaxSubID;
            UInt32 nSubIDChecked = nMaxSubID;
            bool bFoundNextSub = false;
            for (int i=listLEDProfiles.Count - 1; i >= 0; i--)
            {
                if (listLEDProfiles[i].PresetID=="127"
                    && !string.IsNullOrEmpty(listLEDProfiles[i].SubPresetID))
                {
                    UInt32 nUserSubID = System.Convert.ToUInt32(listLEDProfiles[i].SubPresetID);
                    if (nSubIDChecked == nUserSubID)
                    {
                        nSubIDChecked--;
                    }
                    else if (nSubIDChecked > nUserSubID)
                    {
                        bFoundNextSub = true;
                        nAvailableSubID = nSubIDChecked;
                        break;
                    }
                }
            }

            if (!bFoundNextSub)
            {
                nAvailableSubID = 0;
            }

            return nAvailableSubID;
        }

        public void SavingPersonalXMl()
        {
            Util.PrintDebug("SavingPersonalXMl()");

            // The Personal preset has one fixed name and fixed IDs 126/63, so each call replaces
            // the previous copy.
            String sProfileName = "Personal";
            bool bReplace = false;
            bool bExist = false;


            for (int i = 0; i < listLEDProfiles.Count; i++)
            {
                // Any entry named Personal, in any case, counts as existing, but DeleteProfile
                // removes only the non-factory ones.
                if (listLEDProfiles[i].DisplayName.ToLower() == sProfileName.ToLower())
                {
 
                    bExist = true;
                }
            }

            if (bExist)
            {
                DeleteProfile(sProfileName);
            }
            // Replacement always goes ahead; the bExist check only decides whether an old copy is
            // deleted first.
            bReplace = true;

            if (bReplace == true)
            {
                bool bBackupUpdateUI = this.bUpdateUI;
                this.bUpdateUI = true;

                string sDestFilename = Util.GetSaveGuidFullName(this.UserPresetsPath, ".xml", "");
                LEDPresetInfo NewLedPresetInfo = new LEDPresetInfo((uint)1, (uint)8);
                UInt32 nSubID = 63;
                UInt32 nMainID = 126;

                NewLedPresetInfo.FileName = sDestFilename;
                NewLedPresetInfo.DisplayName = sProfileName;
                NewLedPresetInfo.PresetID = nMainID.ToString();
                NewLedPresetInfo.SubPresetID = nSubID.ToString();
                NewLedPresetInfo.AvatarFileName = CurrentImageJPGName;
                NewLedPresetInfo.PresetType = LEDPresetType.PresetTypeCustom;

                // The preset's content comes from the device through GetCurrentPresetInfo.
                GetCurrentPresetInfo(ref NewLedPresetInfo);

                // The entry is listed and selected whatever SaveLEDPresetXML returns.
                SaveLEDPresetXML(NewLedPresetInfo, sDestFilename);

                int i = listLEDProfiles.Count;
                // Appended at the end, where the sort also places ID 126, so its index equals the
                // list count before insertion.
                listLEDProfiles.Insert(i, NewLedPresetInfo);
                Util.PrintDebug("SavingPersonalXMl(), bUpdateUI = " + bUpdateUI.ToString());
                RefreshListBox1();
                listBox1.SelectedIndex = i;
                listBox1.ScrollIntoView(listBox1.Items[i]);

                // Tells the device it now runs preset 126/63, so UpdateProfileSelection can find
                // this entry on the next profile event.
                this.hidCtrl.SetKeyboardProfileIDs(nMainID, nSubID);
                this.lblAudioTitle.Content = MeltazoUtil.GetTranslatedUIString(NewLedPresetInfo.DisplayName).ToUpper();
                this.bUpdateUI = bBackupUpdateUI;
            }

            bNeedToSavePersonal = false;
        }

        private void GetCurrentPresetInfo(ref LEDPresetInfo APresetInfo)
        {
            // A hidden checkbox, meaning the constructor got no on/off state from the device,
            // stores the preset as on.
            APresetInfo.OnOff = this.cbLEDONOF.Visibility != Visibility.Visible ? true : this.cbLEDONOF.IsChecked == true;

            bool bGlobal = hidCtrl.bGlobalPatternMode;
            APresetInfo.GlobalPattern = bGlobal;
            // The preset is passed by reference for the HID control to fill from the device's
            // current lighting in the chosen mode.
            hidCtrl.GetGlobalLEDColorForKeyboard(bGlobal, ref APresetInfo);

            // Per-key data is cleared, so presets saved from this page carry only global settings.
            APresetInfo.nNumIndividualKeys = 0;
            APresetInfo.individualKeyInfo = null;
        }

        #endregion

        #region Event Handlers

        private void btnProfileItemDelete_Click(object sender, RoutedEventArgs e)
        {
            // The delete button's Tag carries the preset's display name.
            string sProfileName = (string)((Button)sender).Tag;
            String sConfirm = "";
            // A custom preset with main ID 125 gets its own confirmation text; any other preset
            // gets its name inserted into the general text.
            if (GetProfileMainID(sProfileName, LEDPresetType.PresetTypeCustom) == "125")
            {
                sConfirm = MeltazoUtil.GetResourceString("resStrDeleteThisAudioLightingPreset");
            }
            else
            {
                sConfirm = string.Format(MeltazoUtil.GetResourceString("resStrDeleteThisPresetName"), sProfileName);
            }
            if (MeltazoUtil.ShowMessageBox(sConfirm, App.AppTitle, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxResult.None) ==
                    System.Windows.MessageBoxResult.Yes)
            {
                DeleteProfile(sProfileName);
            }
            // Runs even when the user answers No. If the selected entry was deleted, nothing is
            // selected and the Personal preset is recreated.
            SavePersonalProfileIfNecessary();
        }

        private string GetProfileMainID(string AProfileName, LEDPresetType APresetType)
        {
            // Returns the first matching ID, or an empty string when no entry with that name and
            // type is found.
            String sMainID = "";
            for (int i = 0; i < listBox1.Items.Count; i++)
            {
                if (string.Equals(listLEDProfiles[i].DisplayName, AProfileName, StringComparison.OrdinalIgnoreCase) &&
                    listLEDProfiles[i].PresetType == APresetType)
                {
                    sMainID = listLEDProfiles[i].PresetID;
                    break;
                }
            }
            return sMainID;
        }

        /// <summary>
        /// Deletes the user presets with the given name.
        /// </summary>
        /// <param name="profileName"></param>
        public void DeleteProfile(String profileName)
        {
            bool bBackupUpdateUI = this.bUpdateUI;
            this.bUpdateUI = true;
            Util.PrintDebug("Try to delete " + profileName); 

            // We will just remove the user saved profile.
            // keep the factory saved profiles always not removable.
            for (int i = listLEDProfiles.Count - 1; i >= 0; i--)
            {
                // The loop runs backwards so that RemoveAt does not shift entries still to be
                // checked. Every matching user preset is removed, not only the first.
                if (string.Equals(listLEDProfiles[i].DisplayName, profileName, StringComparison.OrdinalIgnoreCase) && 
                    listLEDProfiles[i].PresetType != LEDPresetType.PresetTypeFactory)
                {
                    // File, Task item and list entry are removed at the same index, keeping the
                    // list box aligned with listLEDProfiles.
                    DeleteLEDXMLFile(listLEDProfiles[i].FileName);
                    Task.DeleteMyItemDepentOnNumber(i);
                    this.listLEDProfiles.RemoveAt(i);
                }
            }
            this.bUpdateUI = bBackupUpdateUI;
            

        }

        /// <summary>
        /// An empty name is skipped before the call, since File.Delete rejects empty paths. A file
        /// that no longer exists is not an error for File.Delete.
        /// </summary>
        private void DeleteLEDXMLFile(String profileFileName)
        {
            //Deleting XML file
            if (profileFileName != "")
            {
                System.IO.File.Delete(profileFileName);
            }
        }



        public void uploadingCurrentProfiletoListBox()
        {
            if (listLEDProfiles == null)
            { return; }

            tasks = null;

            // Clears the Task store and adds one item per preset in list order, so item i matches
            // listLEDProfiles[i].
            Task.DeleteAllMyItemDepentOnNumber();
            for (int i = 0; i < listLEDProfiles.Count; i++)
            {
                // Delete buttons show only for custom presets with main ID 127 or 125, so Personal
                // (126) and factory presets have no delete button in the list.
                if ((listLEDProfiles[i].PresetType == LEDPresetType.PresetTypeCustom) &&
                    (listLEDProfiles[i].PresetID == "127" || listLEDProfiles[i].PresetID == "125"))
                {
                    tak.LightingDeleteButtonVisibility = Visibility.Visible;
                }
                else
                {
                    tak.LightingDeleteButtonVisibility = Visibility.Collapsed;
                }

                InsertDatatoListBox(listLEDProfiles[i].DisplayName,
                    "/Images/LightingImage/" + listLEDProfiles[i].AvatarFileName, tak.LightingDeleteButtonVisibility);
            }

            // With an empty preset list no item is added, tasks stays null, and the list box is
            // left without a source.
            listBox1.ItemsSource = tasks;
        }

        public void RefreshListBox1()
        {
            // Same rebuild as uploadingCurrentProfiletoListBox, used after presets are added or
            // removed. The source is set by InsertDatatoListBox for each item.
            tasks = null;

            Task.DeleteAllMyItemDepentOnNumber();
            for (int i = 0; i < listLEDProfiles.Count; i++)
            {
                if ((listLEDProfiles[i].PresetType == LEDPresetType.PresetTypeCustom) &&
                    (listLEDProfiles[i].PresetID == "127" || listLEDProfiles[i].PresetID == "125"))
                {
                    tak.LightingDeleteButtonVisibility = Visibility.Visible;
                }
                else
                {
                    tak.LightingDeleteButtonVisibility = Visibility.Collapsed;
                }

                InsertDatatoListBox(listLEDProfiles[i].DisplayName,
                    "/Images/LightingImage/" + listLEDProfiles[i].AvatarFileName, tak.LightingDeleteButtonVisibility);
            }
        }


        //*****************************************
        //Get and Insert imformaiton to ListBox    *
        //*****************************************

        private void InsertDatatoListBox( string name, string imagepath, Visibility VS)
        {
            // AddMyItem returns the whole collection, which is bound to the list box again after
            // every insert.
            tak.ImagePath = imagepath;
            tasks = Task.AddMyItem(name, tak.ImagePath, VS);

            listBox1.ItemsSource = tasks;
        }


        private String GetAvatarImageWithPattern(int APattern)
        { 
            // Besides returning the image path, sets CurrentImageJPGName, the avatar later saved
            // with new presets. Static maps to Solo in global mode and to Mood otherwise, and
            // Morph also maps to Mood. An unlisted pattern returns an empty string and leaves
            // CurrentImageJPGName as it was.
            String sImageName = "";
            switch (APattern)
            {
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_ColourCycle :
                    sImageName = "/Images/LightingImage/but30_light_cycle_off.png";  
                    CurrentImageJPGName = "Cycle.png";
                    break;
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static:
                    if (hidCtrl.bGlobalPatternMode)
                    {
                        sImageName = "/Images/LightingImage/but30_light_solo_off.png";
                        CurrentImageJPGName = "Solo.png";
                    }                    
                    else
                    {
                        sImageName = "/Images/LightingImage/but30_light_mood_off.png";
                        CurrentImageJPGName = "Mood.png";
                    }
                    break;
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Wave:
                    sImageName = "/Images/LightingImage/but30_light_wave_off.png";
                    CurrentImageJPGName = "Wave.png";
                    break;
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Pulsate:
                    sImageName = "/Images/LightingImage/but30_light_radial_off.png";
                    CurrentImageJPGName = "Pulsate.png";
                    break;
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Morph:
                    sImageName = "/Images/LightingImage/but30_light_mood_off.png";
                    CurrentImageJPGName = "Mood.png";
                    break;
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Aurora :
                    sImageName = "/Images/LightingImage/but30_light_aurora_off.png";
                    CurrentImageJPGName = "Aurora.png";
                    break;
            }
            return sImageName;
        }

        public void CheckLightingMainPic()
        { 
            // Chooses among four pictures: the short or long picture by side-bar state, and the on
            // or off version by the checkbox.
            if (this.mainWin.SideBarExtended.Visibility == Visibility.Visible)
            {
                this.ProfileImgae.Source = MeltazoUtil.GetResourceImageBrush(this.cbLEDONOF.IsChecked == true ? "MainMousePicOn" : "MainMousePicOff");                
            }
            else
            {
                this.ProfileImgae.Source = MeltazoUtil.GetResourceImageBrush(this.cbLEDONOF.IsChecked == true ? "MainMouseLongPicOn" : "MainMouseLongPicOff");                
            }
        }
        /// <summary>
        /// Test whether the light/LED on or not.
        /// </summary>

        private void btnLEDOnOf_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.hidCtrl != null)
            {
                // Sends the checkbox state, marks the personal preset as stale and reads the
                // device back. The save itself waits for the next call to
                // SavePersonalProfileIfNecessary.
                hidCtrl.SetKeyboardOnOff((bool)this.cbLEDONOF.IsChecked);
                this.bNeedToSavePersonal = true;

                GetColorFromHID();
            }
        }

        public void ChoosingImageForProfileDepfendOnPattern(int LightingPattern)
        { 
            // Uses the same mapping as GetAvatarImageWithPattern, but Morph has no case here and
            // leaves CurrentProfileImage unchanged.
            switch (LightingPattern)
                {
                    case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_ColourCycle:
                        CurrentProfileImage = ImageCycle;
                        break;
                    case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static:
                        if (hidCtrl.bGlobalPatternMode)
                        {
                            CurrentProfileImage = ImageSolo;
                        }
                        else
                        {
                            CurrentProfileImage = ImageMood;
                        }
                        break;
                    case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Wave:
                        CurrentProfileImage = ImageWave;
                        break;
                    case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Pulsate:
                        CurrentProfileImage = ImagePulsate;
                        break;
                    case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Aurora:
                        CurrentProfileImage = ImageAurora;
                        break;
                }

        }

        private void btnProfiledelet_Click(object sender, System.Windows.RoutedEventArgs e)
        { 
        }

        /// <summary>
        /// Gets the current time from the UI.
        /// </summary>
        /// <returns></returns>
        private UInt32 GetTimeFromUI()
        {
            int timing = this.SldAuroraSpeed.Value1;
            // Values outside 10 to 240 fall back to 60. Example: 250 gives 60, and 120 gives 120.
            if (timing < 10 || timing > 240)
            {
                timing = 60;
            }
            return (UInt32)timing;
        }

        private CTHIDRpALibrary.CTLED_PatternDirection GetWaveDirectionFromUI()
        {
            // When neither radio button is checked, the direction is clockwise.
            CTHIDRpALibrary.CTLED_PatternDirection direction = CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Clockwise;
            if (RadioButton_Clockwise.IsChecked == true)
            {
                direction = CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Clockwise;
            }
            else if (RadioButton_AntiClockwise.IsChecked == true)
            {
                direction = CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Anticlockwise;
            }

            return direction;
        }

        /// <summary>
        /// The event handler to indicate the user clicked on the static pattern button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStaticPattern_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Cursor cursorTemporary = this.Cursor;

            // The wait cursor covers the device call; at the end the page's own cursor is put back
            // as the override.
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;            

            this.bNeedToSavePersonal = true;

            CTLED_Pattern activePattern = CTLED_Pattern.CTLED_Pattern_Static;
            CTLED_PatternDirection activePatternDirection = CTLED_PatternDirection.CTLED_PatternDirection_Unknown;
            bool looping = true;
            bool initialWait = true;

            // Static and solo both send CTLED_Pattern_Static. Clearing global mode marks this as
            // static rather than solo, and GetColorFromHID tells the two apart the same way.
            hidCtrl.bGlobalPatternMode = false;
            hidCtrl.SetKeyboadPatternAllKey(false, activePattern, looping, activePatternDirection, true, 0, initialWait);

            this.DefaultDirection.Visibility = Visibility.Visible;
            this.WaveDirection.Visibility = Visibility.Hidden;
            this.DefaultColor.Visibility = Visibility.Visible;
            this.SoloColor.Visibility = Visibility.Collapsed;
            this.NoDefaultColor.Visibility = Visibility.Collapsed;
            // Static uses seven colour groups, where solo uses one.
            if (activePatternindex != ActivePattenIndex.Static || NumColorGroup != 7)
            {
                activePatternindex = ActivePattenIndex.Static;
                NumColorGroup = 7;
            }
            // Reads the device back so the swatches show the colours now in effect. It then stores
            // the Personal preset, since bNeedToSavePersonal was just set.
            GetColorFromHID();
            SavePersonalProfileIfNecessary();

            System.Windows.Input.Mouse.OverrideCursor = cursorTemporary;
        }


        /// <summary>
        /// The event handler to indicate user clicks on the aurora button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAuroraPattern_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }


        /// <summary>
        /// The event handler to indicate the user clicked on the wave.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnWavePattern_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Cursor cursorTemporary = this.Cursor;

            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;

            this.bNeedToSavePersonal = true;

            CTLED_Pattern activePattern = CTLED_Pattern.CTLED_Pattern_Wave;
            CTLED_PatternDirection activePatternDirection = GetWaveDirectionFromUI();
            // Wave is sent in global mode with looping off and the direction taken from the radio
            // buttons.
            bool looping = false;
            bool initialWait = true;

            hidCtrl.bGlobalPatternMode = true;
            hidCtrl.SetKeyboadPatternAllKey(false, activePattern, looping, activePatternDirection, true, 0, initialWait);

            // Wave shows the direction buttons in place of the default direction area.
            this.DefaultDirection.Visibility = Visibility.Hidden;
            this.WaveDirection.Visibility = Visibility.Visible;
            this.DefaultColor.Visibility = Visibility.Visible;
            this.SoloColor.Visibility = Visibility.Collapsed;
            this.NoDefaultColor.Visibility = Visibility.Collapsed;
            if (activePatternindex != ActivePattenIndex.Wave)
            {
                activePatternindex = ActivePattenIndex.Wave;
            }      
            GetColorFromHID();
            SavePersonalProfileIfNecessary();
            System.Windows.Input.Mouse.OverrideCursor = cursorTemporary;         
        }


        /// <summary>
        /// The event handler to indicate user clicks on the pulsate button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPulsatePattern_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Cursor cursorTemporary = this.Cursor;

            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;

            this.bNeedToSavePersonal = true;

            CTLED_Pattern activePattern = CTLED_Pattern.CTLED_Pattern_Pulsate;
            CTLED_PatternDirection activePatternDirection = CTLED_PatternDirection.CTLED_PatternDirection_Unknown;
            bool looping = true;
            bool initialWait = true;

            // Pulsate runs with global mode off, like static.
            hidCtrl.bGlobalPatternMode = false;
            hidCtrl.SetKeyboadPatternAllKey(false, activePattern, looping, activePatternDirection, true, 0, initialWait);

            this.DefaultDirection.Visibility = Visibility.Visible;
            this.WaveDirection.Visibility = Visibility.Hidden;
            this.DefaultColor.Visibility = Visibility.Visible;
            this.SoloColor.Visibility = Visibility.Collapsed;
            this.NoDefaultColor.Visibility = Visibility.Collapsed;
            if (activePatternindex != ActivePattenIndex.Pulsate)
            {
                activePatternindex = ActivePattenIndex.Pulsate;
            }   
            GetColorFromHID();
            SavePersonalProfileIfNecessary();
            System.Windows.Input.Mouse.OverrideCursor = cursorTemporary;
        }


        private void btnMorphPattern_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void btnCyclePattern_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Cursor cursorTemporary = this.Cursor;

            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;

            this.bNeedToSavePersonal = true;

            CTLED_Pattern activePattern = CTLED_Pattern.CTLED_Pattern_ColourCycle;
            CTLED_PatternDirection activePatternDirection = CTLED_PatternDirection.CTLED_PatternDirection_Unknown;
            bool looping = true;
            bool initialWait = true;

            // Colour cycle runs in global mode; the colour swatches are hidden and NoDefaultColor
            // is shown instead.
            hidCtrl.bGlobalPatternMode = true;
            hidCtrl.SetKeyboadPatternAllKey(false, activePattern, looping, activePatternDirection, true, 0, initialWait);

            this.DefaultDirection.Visibility = Visibility.Visible;
            this.WaveDirection.Visibility = Visibility.Hidden;
            this.DefaultColor.Visibility = Visibility.Collapsed;
            this.NoDefaultColor.Visibility = Visibility.Visible;
            if (activePatternindex != ActivePattenIndex.ColourCycle)
            {
                activePatternindex = ActivePattenIndex.ColourCycle;
            }

            // This pattern is stored as Personal without reading the device back first.
            SavePersonalProfileIfNecessary();
            System.Windows.Input.Mouse.OverrideCursor = cursorTemporary;
        }

        /// <summary>
        /// The event handler to indicate user clicks on the solo button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSoloPattern_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Cursor cursorTemporary = this.Cursor;

            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;

            this.bNeedToSavePersonal = true;

            CTLED_Pattern activePattern = CTLED_Pattern.CTLED_Pattern_Static;
            CTLED_PatternDirection activePatternDirection = CTLED_PatternDirection.CTLED_PatternDirection_Unknown;
            bool looping = true;
            bool initialWait = true;

            // Solo is static lighting in global mode with one colour group, and its single swatch
            // replaces the eight-colour area.
            hidCtrl.bGlobalPatternMode = true;
            hidCtrl.SetKeyboadPatternAllKey(false, activePattern, looping, activePatternDirection, true, 0, initialWait);

            this.DefaultDirection.Visibility = Visibility.Visible;
            this.WaveDirection.Visibility = Visibility.Hidden;
            this.DefaultColor.Visibility = Visibility.Collapsed;
            this.SoloColor.Visibility = Visibility.Visible;
            this.NoDefaultColor.Visibility = Visibility.Collapsed;
            // Checks and resets the same shared state as the static button, but with one group.
            if (activePatternindex != ActivePattenIndex.Static || (NumColorGroup) != 1)
            {
                activePatternindex = ActivePattenIndex.Static;
                NumColorGroup = 1;
            }      
            GetColorFromHID();
            SavePersonalProfileIfNecessary();
            System.Windows.Input.Mouse.OverrideCursor = cursorTemporary;
        }

        private void LoopLeft_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void LoopRight_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void BounceLeft_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void BounceRight_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void Clockwise_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ChangeWaveDirection(CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Clockwise);           
        }

        private void AntiClockwise_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ChangeWaveDirection(CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_Anticlockwise);            
        }

        private  void ChangeWaveDirection(CTLED_PatternDirection ADirection)
        {
            // bBacklightOn is true only when the checkbox is shown and unchecked. In that case the
            // checkbox is checked after the pattern is sent, and the on/off visuals are refreshed.
            // A hidden checkbox leaves it false.
            bool bBacklightOn=false;
            if (cbLEDONOF.Visibility == Visibility.Visible)
            {
                bBacklightOn = !((bool)cbLEDONOF.IsChecked);
            }

            this.bNeedToSavePersonal = true;

            //set direction
            this.activeDirection = ADirection;

            CTLED_Pattern activePattern = CTLED_Pattern.CTLED_Pattern_Wave;

            bool looping = false;
            bool initialWait = true;

            hidCtrl.bGlobalPatternMode = true;
            // A direction change re-sends the whole wave pattern. It sets the personal flag but
            // does not save; the save waits for a later call to SavePersonalProfileIfNecessary.
            hidCtrl.SetKeyboadPatternAllKey(false, activePattern, looping, ADirection, true, 0, initialWait);

            if (bBacklightOn)
            {
                cbLEDONOF.IsChecked = true;

                UpdateOnOFFMode();
            }
        }

        /// <summary>
        /// The event handler to indicate the user has changed the speed of the color
        /// gradient.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AuroraSpeed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        { 
            UInt32 nPreviousTimerBeforeLoading;
            // The label is updated on every change, even during setup. With bReverseSpeed set, the
            // shown value is the maximum minus the slider; with a maximum of 240 and a slider at
            // 200, that is 40.
            if (bReverseSpeed)
            {
                nPreviousTimerBeforeLoading = (UInt32)(SldAuroraSpeed.Maximum1 - Math.Round((double)SldAuroraSpeed.Value1));
            }
            else
            {
                nPreviousTimerBeforeLoading = (UInt32)Math.Round((double)SldAuroraSpeed.Value1);
            }
            SldAuroraSpeed.ValueText = nPreviousTimerBeforeLoading.ToString();
            // Device writes wait until InitializePage has set bPageReady, and are skipped while
            // bUpdateUI is raised.
            if (this.bPageReady == false)
            {
                return;
            }
            if (bUpdateUI)
            {
                return;
            }

            

            // Sends the new speed for the active pattern while the slider moves, with direction
            // Unknown and a final argument of false; the completion handler sends it again with
            // true.
            CTHIDRpALibrary.CTLED_Pattern activePattern = (CTHIDRpALibrary.CTLED_Pattern)activePatternindex;
            CTLED_PatternDirection activePatternDirection = CTLED_PatternDirection.CTLED_PatternDirection_Unknown;
            bool looping = true;
            bool bShort = false;
            

            hidCtrl.SetKeyboadPatternAllKey(false, activePattern, looping, activePatternDirection, false, nPreviousTimerBeforeLoading, bShort);

        }

        private void AuroraSpeed_ValueChangeCompleted(object sender, EventArgs e)
        {

            Util.PrintDebug( "***** AuroraSpeed_ValueChangeCompleted, bUpdateUI="  + bUpdateUI.ToString() + ", bPageReady="+ bPageReady.ToString());
            // Guarded by the same two flags as the value-change handler.
            if (this.bPageReady == false)
            {
                return;
            }
            if (bUpdateUI)
            {
                return;
            }

            UInt32 nSliderValue, nPreviousTimerBeforeLoading;
            
            if (bReverseSpeed)
            {
                nPreviousTimerBeforeLoading = (UInt32)(SldAuroraSpeed.Maximum1 - Math.Round((double)SldAuroraSpeed.Value1));
            }
            else
            {
                nPreviousTimerBeforeLoading = (UInt32)Math.Round((double)SldAuroraSpeed.Value1);
            }

            // The speed actually sent is the label text parsed as an unsigned number. A difference
            // from the slider position is only logged.
            nSliderValue = System.Convert.ToUInt32(SldAuroraSpeed.ValueText);
            if (nPreviousTimerBeforeLoading != nSliderValue)
            {
                Util.PrintDebug("Workaround, aActual=" + nPreviousTimerBeforeLoading.ToString() + ", a = " + SldAuroraSpeed.ValueText);
            }

            // Same backlight rule as ChangeWaveDirection: a visible, unchecked checkbox is checked
            // after the speed has been sent.
            bool bBacklightOn = false;
            if (cbLEDONOF.Visibility == Visibility.Visible)
            {
                bBacklightOn = !((bool)cbLEDONOF.IsChecked);
            }

            this.bNeedToSavePersonal = true;

            CTHIDRpALibrary.CTLED_Pattern activePattern = (CTHIDRpALibrary.CTLED_Pattern)activePatternindex;
            CTLED_PatternDirection activePatternDirection = CTLED_PatternDirection.CTLED_PatternDirection_Unknown;

            bool looping = true;
            bool initialWait = true;

            hidCtrl.SetKeyboadPatternAllKey(false, activePattern, looping, activePatternDirection, false, nSliderValue, initialWait);

            if (bBacklightOn)
            {
                cbLEDONOF.IsChecked = true;
                UpdateOnOFFMode();
            }
        }

        private void StaticSpeed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
        }

        private void SldtestingSpeed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Util.PrintDebug("***** SldtestingSpeed_ValueChanged, bUpdateUI="+ bUpdateUI.ToString());  


        }

        /// <summary>
        /// When set, speed is read as the maximum minus the slider value in both speed handlers and
        /// in GetTiming.
        /// </summary>
        private bool bReverseSpeed;
    
        private void lightPresertProfile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (bUpdateUI)
            {
                return;
            }
        }

        private void lightPresertProfile_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
         
        /// <summary>
        /// Save the personal XML profile if necessary
        /// </summary>
        public void SavePersonalProfileIfNecessary()
        {
            Util.PrintDebug("SavePersonalProfileIfNecessary()");
            // Saves when nothing is selected or when an edit has set bNeedToSavePersonal;
            // SavingPersonalXMl then selects the new Personal entry.
            bool bNeedToRecreate = false;
            int nSelectedIndex = this.listBox1.SelectedIndex;
            if (nSelectedIndex < 0)
            {
                bNeedToRecreate = true;
            }
            if (bNeedToRecreate || this.bNeedToSavePersonal)
            {
                SavingPersonalXMl();
            }
        }

        /// <summary>
        /// The event handler to indicate user selects a different pattern
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainlightPresertProfile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //Here will be triggered twice. The first is selected the profile triggered by MouseDown.
            Util.PrintDebug("MainlightPresertProfile_SelectionChanged(), bUpdateUI = "+ bUpdateUI.ToString());
            // Selections made by code under bUpdateUI are ignored.
            if (bUpdateUI)
            {
                return;
            }

            // With a firmware update pending, the selection is cleared and nothing is sent.
            if (hidCtrl != null && hidCtrl.NeedFWUpdate() == true)
            {
                listBox1.SelectedIndex = -1;
                return;
            }

            if (this.listBox1.SelectedIndex < 0)
            {
                return;
            }

            Cursor cursorTemporary = this.Cursor;
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;

            // The index is kept because SavePersonalProfileIfNecessary may store pending edits as
            // Personal and move the selection there. Restoring it afterwards keeps the edits as
            // Personal before the chosen preset replaces them on the device.
            int i = this.listBox1.SelectedIndex;

            SavePersonalProfileIfNecessary();

            // Setting the index again can raise this handler once more. By then
            // bNeedToSavePersonal is clear, so the nested call only applies the same preset.
            listBox1.SelectedIndex = i;
            this.lblAudioTitle.Content = MeltazoUtil.GetTranslatedUIString(this.listLEDProfiles[i].DisplayName).ToUpper(); 
            // Sends the whole preset to the device, then GetColorFromHID shows what the device
            // reports back.
            this.hidCtrl.SetKeyboardUserProfile(this.listLEDProfiles[i]);
            GetColorFromHID();
            // Choosing a preset is not an edit, so the personal flag is cleared.
            this.bNeedToSavePersonal = false;

            System.Windows.Input.Mouse.OverrideCursor = cursorTemporary;
        }

        #endregion

        #region WatermarkControls

        /// <summary>
        /// With the two properties below you can show  your background value.
        /// This example shows the mix between two color values. You can specify as many
        /// properties as you want.
        /// </summary>
        public Color FillColor
        {
            get { return (Color)GetValue(FillColorProperty); }
            set { SetValue(FillColorProperty, value); }
        }

        // Using a DependencyProperty as the backing store for FillColorA.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty FillColorProperty = DependencyProperty.Register("MouseFillColor", typeof(Color), typeof(MouseLightingMenuPage), new PropertyMetadata(Colors.LightGray));
        #region Color Picker
        /// <summary>
        /// Result of the last colour dialog; only true (OK) applies a colour.
        /// </summary>
        private Nullable<bool> dialogResult;

        private void Show_colorpicker(object sender, MouseButtonEventArgs e)
        {
            // Swatch clicks are ignored while a firmware update is pending.
            if (hidCtrl != null && hidCtrl.NeedFWUpdate() == true)
            {
                return;
            }

            bool bColorChanged = false;
            // Each swatch has its own branch. The dialog opens on the colour remembered in df; OK
            // sends the colour to that swatch's named layer, repaints the swatch and stores the
            // colour back in df. Cancel changes nothing.
            if (sender == this.rtlfill)
            {
                Microsoft.Samples.CustomControls.ColorPickerDialog LightingColorPicker1 = new Microsoft.Samples.CustomControls.ColorPickerDialog();
                MeltazoUtil.TranslateColorPicker(LightingColorPicker1);
                LightingColorPicker1.StartingColor = df.ChooseColor;
                LightingColorPicker1.Owner = this.mainWin;
                byte cA = 0, cR = 0, cG = 0, cB = 0;
                dialogResult = LightingColorPicker1.ShowDialog();
                if (dialogResult == true)
                {
                    cA = LightingColorPicker1.SelectedColorA;
                    cR = LightingColorPicker1.SelectedColorR;
                    cG = LightingColorPicker1.SelectedColorG;
                    cB = LightingColorPicker1.SelectedColorB;

                    // Layer names run from ColorLayerZero to ColorLayerSeven for the eight
                    // swatches, plus ColorLayerSolo for the solo colour.
                    hidCtrl.FillClolorByLayer("ColorLayerZero", cA, cR, cG, cB);

                    rtlfill.Fill = new SolidColorBrush(LightingColorPicker1.SelectedColor);
                    // The colour is converted to its string form and back, keeping alpha and the
                    // three channels.
                    df.ChooseColor = (Color)ColorConverter.ConvertFromString(LightingColorPicker1.SelectedColor.ToString());
                    bColorChanged = true;
 
                }
            }
            else if (sender == this.rtlfill1)
            {
                Microsoft.Samples.CustomControls.ColorPickerDialog LightingColorPicker2 = new Microsoft.Samples.CustomControls.ColorPickerDialog();
                MeltazoUtil.TranslateColorPicker(LightingColorPicker2);
                LightingColorPicker2.StartingColor = df.ChooseColor1;
                LightingColorPicker2.Owner = this.mainWin;

                byte cA = 0, cR = 0, cG = 0, cB = 0;
                dialogResult = LightingColorPicker2.ShowDialog();
                if (dialogResult == true)
                {
                    cA = LightingColorPicker2.SelectedColorA;
                    cR = LightingColorPicker2.SelectedColorR;
                    cG = LightingColorPicker2.SelectedColorG;
                    cB = LightingColorPicker2.SelectedColorB;

                    hidCtrl.FillClolorByLayer("ColorLayerOne", cA, cR, cG, cB);

                    rtlfill1.Fill = new SolidColorBrush(LightingColorPicker2.SelectedColor);
                    df.ChooseColor1 = (Color)ColorConverter.ConvertFromString(LightingColorPicker2.SelectedColor.ToString());

                    bColorChanged = true;
                }
            }
            else if (sender == this.rtlfill2)
            {
                Microsoft.Samples.CustomControls.ColorPickerDialog LightingColorPicker3 = new Microsoft.Samples.CustomControls.ColorPickerDialog();
                MeltazoUtil.TranslateColorPicker(LightingColorPicker3);
                LightingColorPicker3.StartingColor = df.ChooseColor2;
                LightingColorPicker3.Owner = this.mainWin;
                byte cA = 0, cR = 0, cG = 0, cB = 0;
                dialogResult = LightingColorPicker3.ShowDialog();
                if (dialogResult == true)
                {
                    cA = LightingColorPicker3.SelectedColorA;
                    cR = LightingColorPicker3.SelectedColorR;
                    cG = LightingColorPicker3.SelectedColorG;
                    cB = LightingColorPicker3.SelectedColorB;

                    hidCtrl.FillClolorByLayer("ColorLayerTwo", cA, cR, cG, cB);

                    rtlfill2.Fill = new SolidColorBrush(LightingColorPicker3.SelectedColor);
                    df.ChooseColor2 = (Color)ColorConverter.ConvertFromString(LightingColorPicker3.SelectedColor.ToString());

                    bColorChanged = true;
                }
            }
            else if (sender == this.rtlfill3)
            {
                Microsoft.Samples.CustomControls.ColorPickerDialog LightingColorPicker4 = new Microsoft.Samples.CustomControls.ColorPickerDialog();
                MeltazoUtil.TranslateColorPicker(LightingColorPicker4);
                LightingColorPicker4.StartingColor = df.ChooseColor3;
                LightingColorPicker4.Owner = this.mainWin;
                byte cA = 0, cR = 0, cG = 0, cB = 0;
                dialogResult = LightingColorPicker4.ShowDialog();
                if (dialogResult == true)
                {
                    cA = LightingColorPicker4.SelectedColorA;
                    cR = LightingColorPicker4.SelectedColorR;
                    cG = LightingColorPicker4.SelectedColorG;
                    cB = LightingColorPicker4.SelectedColorB;

                    hidCtrl.FillClolorByLayer("ColorLayerThree", cA, cR, cG, cB);

                    rtlfill3.Fill = new SolidColorBrush(LightingColorPicker4.SelectedColor);
                    df.ChooseColor3 = (Color)ColorConverter.ConvertFromString(LightingColorPicker4.SelectedColor.ToString());

                    bColorChanged = true;
                }
            }
            else if (sender == this.rtlfill4)
            {
                Microsoft.Samples.CustomControls.ColorPickerDialog LightingColorPicker5 = new Microsoft.Samples.CustomControls.ColorPickerDialog();
                MeltazoUtil.TranslateColorPicker(LightingColorPicker5);
                LightingColorPicker5.StartingColor = df.ChooseColor4;
                LightingColorPicker5.Owner = this.mainWin;
                byte cA = 0, cR = 0, cG = 0, cB = 0;
                dialogResult = LightingColorPicker5.ShowDialog();
                if (dialogResult == true)
                {
                    cA = LightingColorPicker5.SelectedColorA;
                    cR = LightingColorPicker5.SelectedColorR;
                    cG = LightingColorPicker5.SelectedColorG;
                    cB = LightingColorPicker5.SelectedColorB;

                    hidCtrl.FillClolorByLayer("ColorLayerFour", cA, cR, cG, cB);

                    rtlfill4.Fill = new SolidColorBrush(LightingColorPicker5.SelectedColor);
                    df.ChooseColor4 = (Color)ColorConverter.ConvertFromString(LightingColorPicker5.SelectedColor.ToString());

                    bColorChanged = true;
                }
            }
            else if (sender == this.rtlfill5)
            {
                Microsoft.Samples.CustomControls.ColorPickerDialog LightingColorPicker6 = new Microsoft.Samples.CustomControls.ColorPickerDialog();
                MeltazoUtil.TranslateColorPicker(LightingColorPicker6);
                LightingColorPicker6.StartingColor = df.ChooseColor5;
                LightingColorPicker6.Owner = this.mainWin;
                byte cA = 0, cR = 0, cG = 0, cB = 0;
                dialogResult = LightingColorPicker6.ShowDialog();
                if (dialogResult == true)
                {
                    cA = LightingColorPicker6.SelectedColorA;
                    cR = LightingColorPicker6.SelectedColorR;
                    cG = LightingColorPicker6.SelectedColorG;
                    cB = LightingColorPicker6.SelectedColorB;

                    hidCtrl.FillClolorByLayer("ColorLayerFive", cA, cR, cG, cB);


                    rtlfill5.Fill = new SolidColorBrush(LightingColorPicker6.SelectedColor);
                    df.ChooseColor5 = (Color)ColorConverter.ConvertFromString(LightingColorPicker6.SelectedColor.ToString());

                    bColorChanged = true;
                }
            }
            else if (sender == this.rtlfill6)
            {
                Microsoft.Samples.CustomControls.ColorPickerDialog LightingColorPicker7 = new Microsoft.Samples.CustomControls.ColorPickerDialog();
                MeltazoUtil.TranslateColorPicker(LightingColorPicker7);
                LightingColorPicker7.StartingColor = df.ChooseColor6;
                LightingColorPicker7.Owner = this.mainWin;
                byte cA = 0, cR = 0, cG = 0, cB = 0;
                dialogResult = LightingColorPicker7.ShowDialog();
                if (dialogResult == true)
                {
                    cA = LightingColorPicker7.SelectedColorA;
                    cR = LightingColorPicker7.SelectedColorR;
                    cG = LightingColorPicker7.SelectedColorG;
                    cB = LightingColorPicker7.SelectedColorB;

                    hidCtrl.FillClolorByLayer("ColorLayerSix", cA, cR, cG, cB);

                    rtlfill6.Fill = new SolidColorBrush(LightingColorPicker7.SelectedColor);
                    df.ChooseColor6 = (Color)ColorConverter.ConvertFromString(LightingColorPicker7.SelectedColor.ToString());

                    bColorChanged = true;
                }
            }
            else if (sender == this.colorBlasterX)
            {
                // This swatch repaints rtlfillBlasterX and carries the eighth colour,
                // ColorLayerSeven.
                Microsoft.Samples.CustomControls.ColorPickerDialog LightingColorPicker8 = new Microsoft.Samples.CustomControls.ColorPickerDialog();
                MeltazoUtil.TranslateColorPicker(LightingColorPicker8);
                LightingColorPicker8.StartingColor = df.ChooseColor7 ;
                LightingColorPicker8.Owner = this.mainWin;
                byte cA = 0, cR = 0, cG = 0, cB = 0;
                dialogResult = LightingColorPicker8.ShowDialog();
                if (dialogResult == true)
                {
                    cA = LightingColorPicker8.SelectedColorA;
                    cR = LightingColorPicker8.SelectedColorR;
                    cG = LightingColorPicker8.SelectedColorG;
                    cB = LightingColorPicker8.SelectedColorB;

                    hidCtrl.FillClolorByLayer("ColorLayerSeven", cA, cR, cG, cB);
                    rtlfillBlasterX.Fill = new SolidColorBrush(LightingColorPicker8.SelectedColor);
                    df.ChooseColor7 = (Color)ColorConverter.ConvertFromString(LightingColorPicker8.SelectedColor.ToString());

                    bColorChanged = true;
                }
            }
            else if (sender == this.rtlfillSolo)
            {
                Microsoft.Samples.CustomControls.ColorPickerDialog LightingColorPicker10 = new Microsoft.Samples.CustomControls.ColorPickerDialog();
                MeltazoUtil.TranslateColorPicker(LightingColorPicker10);
                LightingColorPicker10.StartingColor = df.SoloColor ;
                LightingColorPicker10.Owner = this.mainWin;
                byte cA = 0, cR = 0, cG = 0, cB = 0;
                dialogResult = LightingColorPicker10.ShowDialog();
                if (dialogResult == true)
                {
                    cA = LightingColorPicker10.SelectedColorA;
                    cR = LightingColorPicker10.SelectedColorR;
                    cG = LightingColorPicker10.SelectedColorG;
                    cB = LightingColorPicker10.SelectedColorB;
                    hidCtrl.FillClolorByLayer("ColorLayerSolo", cA, cR, cG, cB);
                    rtlfillSolo.Fill = new SolidColorBrush(LightingColorPicker10.SelectedColor);
                    df.SoloColor = (Color)ColorConverter.ConvertFromString(LightingColorPicker10.SelectedColor.ToString());

                    // The solo branch finishes on its own. It turns the lights on if the checkbox
                    // was off, flags the personal preset and regroups the keyboard for solo, then
                    // leaves bColorChanged false so the shared step below does not also re-send a
                    // pattern.
                    bool bBacklightOn = false;
                    if (cbLEDONOF.Visibility == Visibility.Visible)
                    {
                        bBacklightOn = !((bool)cbLEDONOF.IsChecked);
                    }

                    if (bBacklightOn)
                    {
                        cbLEDONOF.IsChecked = true;
                        UpdateOnOFFMode();
                    }
                    
                    this.bNeedToSavePersonal = true;

                    hidCtrl.LEDGrouping_SoloForKeyboard();

                    bColorChanged = false;
                }
            }

            // For the eight swatches: turn the lights on if they were off, flag the personal
            // preset, then re-send the active pattern so the new colour takes effect.
            if (bColorChanged)
            {
                bool bBacklightOn = false;
                if (cbLEDONOF.Visibility == Visibility.Visible)
                {
                    bBacklightOn = !((bool)cbLEDONOF.IsChecked);
                }

                if (bBacklightOn)
                {
                    cbLEDONOF.IsChecked = true;
                    UpdateOnOFFMode();
                }

                this.bNeedToSavePersonal = true;

                bool bInitialWait = true;
                // Static and pulsate are re-sent without the initial wait, while other patterns
                // keep it. The speed comes from GetTimeFromUI, so an out-of-range slider sends 60.
                if (hidCtrl.activeKBPattern == CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static ||
                    hidCtrl.activeKBPattern == CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Pulsate)
                {
                    bInitialWait = false;
                }

                hidCtrl.LEDGrouping_PatternForKeyboard(bInitialWait, hidCtrl.activeKBPattern,
                    activeDirection, CTLED_PatternDirectionFlag.CTLED_PatternDirectionFlag_Looping, GetTimeFromUI());
            }
        }

        #endregion




        #endregion

        #region Show Sound Devices Max

        private void GetColorFromHID()
        {

            // Pulls the device state into the page: on/off, pattern, direction, speed and colours.
            // bUpdateUI stays raised throughout, so setting the checkbox, slider and radio buttons
            // sends nothing back; both branches at the end restore it.
            bool bStoredUpdateUI = bUpdateUI;
            bUpdateUI = true;

            if (this.cbLEDONOF.Visibility == Visibility.Visible)
            {
                bool bIsKeyboardLEDOn = false;
                // Only a visible checkbox is updated, and its state then drives the cover
                // rectangles and the picture in UpdateOnOFFMode.
                hidCtrl.GetIsKeyboardLEDOn(ref bIsKeyboardLEDOn);
                this.cbLEDONOF.IsChecked = bIsKeyboardLEDOn;
            }
            
            UpdateOnOFFMode();

            bool bGlobalPattenMode = false;
            // The device's global-mode answer decides which colours are read. The solo and static
            // checks below test hidCtrl.bGlobalPatternMode instead.
            if (hidCtrl.GetIsLEDPatternModeGlobal(ref bGlobalPattenMode))
            {
                Util.PrintDebug("bGlobal ="+bGlobalPattenMode.ToString());
            }

            CTHIDRpALibrary.CTLED_Pattern pattern = CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Unknown;
            // On success, the HID control's activeKB fields hold the pattern, direction and speed
            // used below. On failure the pattern stays Unknown: no pattern button is checked, and
            // neither speed area shows.
            if (this.hidCtrl.GetGlobalLEDColorForKeyboard(bGlobalPattenMode, null))
            {
                pattern = hidCtrl.activeKBPattern;
                activeDirection = hidCtrl.activeKBPatternDirection;
                activePatternindex = (ActivePattenIndex)pattern;
            }
            // This also updates CurrentImageJPGName, the avatar used by the next saved preset.
            CurrentPersonalImage = GetAvatarImageWithPattern((int)((UInt32)pattern));

            this.WavePattern.IsChecked = (pattern == CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Wave);
            this.PulsatePattern.IsChecked = (pattern == CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Pulsate);
            this.SoloPattern.IsChecked = (pattern == CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static && hidCtrl.bGlobalPatternMode);
            this.StaticPattern.IsChecked = (pattern == CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static && !hidCtrl.bGlobalPatternMode);

            activePatternindex = (ActivePattenIndex)pattern;

            // Static shows the fixed-speed slider. Cycle, wave, pulsate, blink, morph and aurora
            // show the adjustable slider, loaded with the device's BPM.
            StaticSpeed.Visibility = (pattern == CTLED_Pattern.CTLED_Pattern_Static) ? Visibility.Visible : Visibility.Collapsed;
            AuroraSpeed.Visibility = (pattern == CTLED_Pattern.CTLED_Pattern_ColourCycle
                || pattern == CTLED_Pattern.CTLED_Pattern_Wave || pattern == CTLED_Pattern.CTLED_Pattern_Pulsate
                || pattern == CTLED_Pattern.CTLED_Pattern_Blink || pattern == CTLED_Pattern.CTLED_Pattern_Morph
                || pattern == CTLED_Pattern.CTLED_Pattern_Aurora) ? Visibility.Visible : Visibility.Collapsed;
            if (AuroraSpeed.Visibility == Visibility.Visible)
            {
                SldAuroraSpeed.Value1 = (int)hidCtrl.activeKBTimingBPM;
                SldAuroraSpeed.ValueText = hidCtrl.activeKBTimingBPM.ToString();
            }

            // Direction buttons show only for wave and mirror the device's direction. Any other
            // direction value leaves both buttons unchecked.
            this.WaveDirection.Visibility = (pattern == CTLED_Pattern.CTLED_Pattern_Wave) ? Visibility.Visible : Visibility.Collapsed;
            this.DefaultDirection.Visibility = (this.WaveDirection.Visibility == Visibility.Visible) ? Visibility.Collapsed : Visibility.Visible;
            if (this.WaveDirection.Visibility == Visibility.Visible)
            {
                RadioButton_Clockwise.IsChecked = (activeDirection == CTLED_PatternDirection.CTLED_PatternDirection_Clockwise);
                RadioButton_AntiClockwise.IsChecked = (activeDirection == CTLED_PatternDirection.CTLED_PatternDirection_Anticlockwise);
            }

            // The colorBlasterX control is hidden for every pattern, although the eighth colour is
            // still read into its swatch below.
            this.colorBlasterX.Visibility = Visibility.Collapsed;

            // Aurora shows no colour swatches.
            if (pattern == CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Aurora)
            {
                this.NoDefaultColor.Visibility = Visibility.Visible;

                this.bUpdateUI = bStoredUpdateUI;
            }
            else
            {
                this.NoDefaultColor.Visibility = Visibility.Collapsed;

                byte A0 = 0;
                byte R0 = 0;
                byte G0 = 0;
                byte B0 = 0;
                // Solo reads one colour into the solo swatch. Every other pattern reads eight
                // group colours, one per swatch, and keeps df in step so the pickers open on them.
                if (this.SoloPattern.IsChecked == true)
                {
                    A0 = hidCtrl.KBSoloAlpha0;
                    R0 = hidCtrl.KBSoloRed0;
                    G0 = hidCtrl.KBSoloGreen0;
                    B0 = hidCtrl.KBSoloBlue0;

                    Color c = new Color();
                    c = Color.FromArgb(A0, R0, G0, B0);

                    rtlfillSolo.Fill = new SolidColorBrush(c);
                    df.SoloColor = (Color)ColorConverter.ConvertFromString(c.ToString());

                    DefaultColor.Visibility = Visibility.Collapsed;
                    SoloColor.Visibility = Visibility.Visible;
                }
                else
                {
                    A0 = hidCtrl.KBGroup0Alpha0;
                    R0 = hidCtrl.KBGroup0Red0;
                    G0 = hidCtrl.KBGroup0Green0;
                    B0 = hidCtrl.KBGroup0Blue0;

                    Color c0 = new Color();
                    c0 = Color.FromArgb(A0, R0, G0, B0);

                    rtlfill.Fill = new SolidColorBrush(c0);
                    df.ChooseColor = (Color)ColorConverter.ConvertFromString(c0.ToString());

                    A0 = hidCtrl.KBGroup0Alpha1;
                    R0 = hidCtrl.KBGroup0Red1;
                    G0 = hidCtrl.KBGroup0Green1;
                    B0 = hidCtrl.KBGroup0Blue1;

                    Color c1 = new Color();
                    c1 = Color.FromArgb(A0, R0, G0, B0);

                    rtlfill1.Fill = new SolidColorBrush(c1);
                    df.ChooseColor1 = (Color)ColorConverter.ConvertFromString(c1.ToString());

                    A0 = hidCtrl.KBGroup0Alpha2;
                    R0 = hidCtrl.KBGroup0Red2;
                    G0 = hidCtrl.KBGroup0Green2;
                    B0 = hidCtrl.KBGroup0Blue2;

                    Color c2 = new Color();
                    c2 = Color.FromArgb(A0, R0, G0, B0);

                    rtlfill2.Fill = new SolidColorBrush(c2);
                    df.ChooseColor2 = (Color)ColorConverter.ConvertFromString(c2.ToString());

                    A0 = hidCtrl.KBGroup0Alpha3;
                    R0 = hidCtrl.KBGroup0Red3;
                    G0 = hidCtrl.KBGroup0Green3;
                    B0 = hidCtrl.KBGroup0Blue3;

                    Color c3 = new Color();
                    c3 = Color.FromArgb(A0, R0, G0, B0);

                    rtlfill3.Fill = new SolidColorBrush(c3);
                    df.ChooseColor3 = (Color)ColorConverter.ConvertFromString(c3.ToString());

                    A0 = hidCtrl.KBGroup0Alpha4;
                    R0 = hidCtrl.KBGroup0Red4;
                    G0 = hidCtrl.KBGroup0Green4;
                    B0 = hidCtrl.KBGroup0Blue4;

                    Color c4 = new Color();
                    c4 = Color.FromArgb(A0, R0, G0, B0);

                    rtlfill4.Fill = new SolidColorBrush(c4);
                    df.ChooseColor4 = (Color)ColorConverter.ConvertFromString(c4.ToString());

                    A0 = hidCtrl.KBGroup0Alpha5;
                    R0 = hidCtrl.KBGroup0Red5;
                    G0 = hidCtrl.KBGroup0Green5;
                    B0 = hidCtrl.KBGroup0Blue5;

                    Color c5 = new Color();
                    c5 = Color.FromArgb(A0, R0, G0, B0);

                    rtlfill5.Fill = new SolidColorBrush(c5);
                    df.ChooseColor5 = (Color)ColorConverter.ConvertFromString(c5.ToString());

                    A0 = hidCtrl.KBGroup0Alpha6;
                    R0 = hidCtrl.KBGroup0Red6;
                    G0 = hidCtrl.KBGroup0Green6;
                    B0 = hidCtrl.KBGroup0Blue6;

                    Color c6 = new Color();
                    c6 = Color.FromArgb(A0, R0, G0, B0);

                    rtlfill6.Fill = new SolidColorBrush(c6);
                    df.ChooseColor6 = (Color)ColorConverter.ConvertFromString(c6.ToString());

                    A0 = hidCtrl.KBGroup0Alpha7;
                    R0 = hidCtrl.KBGroup0Red7;
                    G0 = hidCtrl.KBGroup0Green7;
                    B0 = hidCtrl.KBGroup0Blue7;

                    Color c7 = new Color();
                    c7 = Color.FromArgb(A0, R0, G0, B0);

                    rtlfillBlasterX.Fill = new SolidColorBrush(c7);
                    df.ChooseColor7 = (Color)ColorConverter.ConvertFromString(c7.ToString());

                    DefaultColor.Visibility = Visibility.Visible;
                    SoloColor.Visibility = Visibility.Collapsed;
                }

                this.bUpdateUI = bStoredUpdateUI;
            }
        }

        #endregion

        #region Save In Extended Mode for Staff

        /// <summary>
        /// Click handler if the page.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LightingPage_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
        }
        #endregion

        private void Page_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // While an update is pending, a click anywhere on the page flashes the firmware
            // message, since the editing controls are disabled.
            if (hidCtrl != null && hidCtrl.NeedFWUpdate() == true)
            {
                this.mainWin.FlashErrorMessage();
            }
        }
    }
}

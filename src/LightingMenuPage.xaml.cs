/*
 * Runs the lighting page of a WPF app. It loads lighting presets from XML files in a factory
 * folder and a user folder, lists them in listBoxSW and lists the device's firmware slots in
 * listBox. It sends the chosen preset, pattern, speed, wave direction and group colors to the
 * device through hidCtrl. The device reports its own changes through callbacks that the
 * constructor registers and UnloadPage removes; these re-read device state and redraw controls
 * with bUpdateUI set, and the selection and speed handlers skip device writes while that flag is
 * true, so redraws are not echoed back. listLEDProfiles is the shared model, and row i of
 * listBoxSW stands for listLEDProfiles[i], which the rebuild and delete methods keep in step.
 * After most user edits InsertPersonalDatatoLastListBox captures the device's current settings
 * into a single "Personal" preset (main ID 126, sub ID 63) saved in the user folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Samples.CustomControls;
using System.Windows.Media;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Input;
using static CTHIDRpALibrary;

namespace Meltazo
{
    /// <summary>
    /// Interaction logic for LightingMenuPage.xaml
    /// </summary>
    public partial class LightingMenuPage : MeltazoPage, INotifyPropertyChanged
    {
        // Main Dependency Property
        public static readonly DependencyProperty FillColorProperty =
            DependencyProperty.Register("FillColor", typeof(Color), typeof(LightingMenuPage), new PropertyMetadata(Colors.LightGray));

        // .NET Property wrapper
        public Color FillColor
        {
            // Backing store is the FillColor dependency property registered above, so XAML
            // bindings and styles can set it; its default is LightGray.
            get { return (Color)GetValue(FillColorProperty); }
            set { SetValue(FillColorProperty, value); }
        }

        // Maximum number of Sub-Profiles for each profile ID
        private const uint nMaxSubID = 63;
        /// <summary>
        /// True until the first Loaded event, when LightingPg_Loaded only marks the page ready
        /// instead of calling UpdateControls. ResetPage(false) sets it again so the next Loaded
        /// behaves the same way.
        /// </summary>
        private bool bFirstLaunch = true;
        /// <summary>
        /// Longest slot profile name the device keeps. It is 16 unless the constructor reads
        /// another value from hidCtrl. Names sent to a slot are cut to this length, and
        /// CheckHighLighting compares preset names cut the same way.
        /// </summary>
        private int nProfileNameMaxLen = 16;
        /// <summary>
        /// Group count of the static pattern as last read from or written to the device. A value of
        /// 1 gives the solo look with one swatch, and other values give the multi-group look. Saved
        /// presets also write it as ColorGroups.
        /// </summary>
        private uint NumColorGroup = 7;

        BasicSoundDeviceProgram BSDev;
        List<MeltazoAppSavedProfileInfo> CurrentProfileList;
        string CurrentImageJPGName = "";
        System.Windows.Controls.Image imp = new System.Windows.Controls.Image();
        /// <summary>
        /// Scratch item whose ImagePath and LightingDeleteButtonVisibility carry values into
        /// Task.AddMyItem and related calls. The same instance is reused for every row, so its
        /// values matter only at the moment of each call.
        /// </summary>
        Task tak = new Task();
        /// <summary>
        /// Scratch item for the firmware slot list (listBox), used the same way as tak but with
        /// Task1's static helpers.
        /// </summary>
        Task1 tak1 = new Task1();
        TextBlock txtCurrentProfileName;

        /// <summary>
        /// Device access used by almost every method. The constructor checks it for null, but most
        /// later code calls it without a check, so the page expects a working instance.
        /// </summary>
        HIDControl hidCtrl = null;
        MeltazoControl MeltazoCtrl = null;
        MainWindow mainWin;
        CTAudioLibrary AudioLibrary = null;
        /// <summary>
        /// Re-entrancy guard. It is true while the page itself changes selections or slider values,
        /// so the SelectionChanged and ValueChanged handlers do not send those changes back to the
        /// device. Most setters save the old value and restore it afterwards, so nested uses stay
        /// consistent.
        /// </summary>
        bool bUpdateUI;
        /// <summary>
        /// Set on the first Loaded event. Before then AuroraSpeed_ValueChanged only updates the
        /// slider text and writes nothing to the device, so slider values assigned during
        /// construction do not reach the hardware.
        /// </summary>
        bool bPageReady;
        // tempory flag value for solving solo color/multi color switch
        int bFirstClick = 0;

        public string FactoryPresetsPath = "";
        public string UserPresetsPath = "";
        /// <summary>
        /// True once a "Personal" preset is known to exist, either loaded from disk (checked in the
        /// constructor) or appended by InsertPersonalDatatoLastListBox. It decides whether that
        /// method updates the existing row's avatar or adds a new row.
        /// </summary>
        bool PersonalProfileExit = false;
        /// <summary>
        /// Both this flag and bAlwaysTranslate are set only for the PID_30CA hardware ID. This one
        /// shows the four firmware slot rows and per-row install buttons. bAlwaysTranslate passes
        /// slot and preset names through MeltazoUtil.GetTranslatedUIString before display.
        /// </summary>
        bool bHasFirmwareSlots = false;
        bool bAlwaysTranslate = false;
        /// <summary>
        /// Last active LED slot read from or sent to the device. Most methods refresh it from
        /// hidCtrl right before use, so a stale value seldom matters.
        /// </summary>
        private int iSlot;
        private bool NotificationOn;
        /// <summary>
        /// Last wave direction flag and direction the page reflected. The direction click handlers
        /// compare against them so the Personal preset is rewritten only when the direction really
        /// changes.
        /// </summary>
        private DirectionFlagIndex Dflagindex;
        private DirectionIndex Dindex;
        /// <summary>
        /// Pattern the controls last showed. Pattern buttons compare against it to avoid rewriting
        /// the Personal preset on a repeat click, and checkedPatternSlotTiming ignores timing
        /// reports for any other pattern.
        /// </summary>
        private ActivePattenIndex activePatternindex;
        private ActiveSlotIndex activeSlotindex;
        private DirectionIndex DindexForPersonal;
        private DirectionFlagIndex DflagindexForPersonal;
        /// <summary>
        /// Pattern captured by GetAvatarImageWithPatternForPersonal for the preset being saved.
        /// SaveLightingProfile and SavingPersonalXMl decide which fields to fill from it: direction
        /// only for Wave, speed for all but Static, colors for all but Aurora and ColourCycle.
        /// </summary>
        private ActivePattenIndex activePatternindexForPersonal;
        private ActiveSlotColor activeColorForPersonal;
        /// <summary>
        /// Row collections returned by the static Task and Task1 helpers and bound as ItemsSource
        /// of listBoxSW and listBox. They are replaced whenever the helpers rebuild or edit their
        /// lists.
        /// </summary>
        private ObservableCollection<Task> tasks;
        private ObservableCollection<Task1> tasksCurrentSlotListBox;
        private Task1 selectedProfile;
        private int LoadingCount;
        private int count23;
        private int count22;
        private int cutlength;
        private string cutString;
        private bool bProfileInList;
        private ObservableCollection<Task> MyList;
        private ObservableCollection<Task> MyTempList;
        private int PersonalCount;
        private uint dFlagePersonalU;
        private uint dDirectionPersonalU;
        private int MainlightPresertCaseValue;
        private bool? dialogResult;
        /// <summary>
        /// Smallest sub ID seen on a main-ID 127 preset while loading, starting at nMaxSubID (63).
        /// AddNewPreset_Click uses one below it for the next preset. Example: loaded sub IDs 63 and
        /// 61 leave 61, so the next save gets 60 and the field becomes 60.
        /// </summary>
        private uint nSmallestSubID = nMaxSubID;
        /// <summary>
        /// Name buffers for the firmware slots, filled by GetCreativeLedSlotProfileName in
        /// uploadingCurrentProfiletoListBox; SlotID0 defaults to 0 and the others to their slot
        /// numbers.
        /// </summary>
        private string SlotProfileName0 = "";
        private uint SlotID0;
        private string SlotProfileName1 = "";
        private uint SlotID1 = 1;
        private string SlotProfileName2 = "";
        private uint SlotID2 = 2;
        private string SlotProfileName3 = "";
        private uint SlotID3 = 3;
        private string SlotProfileName4 = "";
        private uint SlotID4 = 4;
        private string SlotProfileName5 = "";
        private uint SlotID5 = 5;

        // Preset Profile Xml
        private string strXMLHeader = "profile";
        /// <summary>
        /// Element and attribute names shared by LoadLEDPresetXML and SaveLEDPresetXML; the root
        /// name is strXMLHeader above. Changing one side breaks reading of files already saved.
        /// GetElementsByTagName matches names exactly and case-sensitively, so "color" does not
        /// pick up the "ColorLayers" or "ColorGroups" elements.
        /// </summary>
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
        private string strXMLDirection = "direction";
        private string strXMLDirectionFlag = "directionflag";
        private string strXMLSpeed = "speed";
        private string strXMLColorLayers = "ColorLayers";
        private string strXMLColorGroups = "ColorGroups";
        private string strXMLColor = "color";
        private string strXMLLayer = "layer";
        private string strXMLGroup = "group";
        private string strXMLColorA = "A";
        private string strXMLColorR = "R";
        private string strXMLColorG = "G";
        private string strXMLColorB = "B";

        // Pre-defined Lighting Profile ID
        private string profile4Name = "Battlefield 1";
        private string profile5Name = "Call Of Duty Infinite Warfare";
        private string profile6Name = "Counter Strike Global Offensive";
        private string profile7Name = "Dota2";
        private string profile8Name = "Overwatch";
        private string profile0Name = "Gaming";
        private string profile1Name = "Concert";
        private string profile2Name = "Cinema";
        private string profile3Name = "Night";

        /// <summary>
        /// Every preset shown in listBoxSW, factory and user, in display order. Row i of the list
        /// box stands for element i here, so each insert or removal is paired with a rebuild or a
        /// matching Task call at the same index.
        /// </summary>
        public List<LEDPresetInfo> listLEDProfiles;

        // Image resource
        private string ImageSolo = "/Images/LightingImage/but30_light_solo_off.png";
        /// <summary>
        /// Button images (with ImageSolo above) that ChoosingImageForProfileDepfendOnPattern picks
        /// for a firmware slot row after an install. Avatars in listBoxSW use the separate images
        /// returned by GetAvatarImageWithPattern.
        /// </summary>
        private string ImageAurora = "/Images/LightingImage/but30_light_aurora_off.png";
        private string ImageWave = "/Images/LightingImage/but30_light_wave_off.png";
        private string ImagePulsate = "/Images/LightingImage/but30_light_radial_off.png";
        private string ImageMood = "/Images/LightingImage/but30_light_mood_off.png";
        private string ImageCycle = "/Images/LightingImage/but30_light_cycle_off.png";

        /// <summary>
        /// Last known color of each group, used as the starting color of the color picker dialog.
        /// GetColorFromHID and GetcolorForPersonal refresh it from the device, and Show_colorpicker
        /// refreshes it from the user's choice.
        /// </summary>
        private Default df;

        private string CurrentProfileImage = "";
        /// <summary>
        /// Wave direction flag and direction as decimal strings, filled by
        /// GetAvatarImageWithPatternForPersonal and parsed back with Convert.ToUInt32 when a preset
        /// is built. Non-wave patterns set them to empty, and the save paths parse them only for
        /// Wave.
        /// </summary>
        private string dFlagePersonal = "";
        private string dDirectionPersonal = "";
        private static uint _SourceB;
        private static uint _SourceA;

        /// <summary>
        /// Holds the display name of the preset most recently applied from listBoxSW or
        /// SetLightingProfile; the title label is built from it.
        /// </summary>
        LightingProfileNameValue profileData = new LightingProfileNameValue();
        string profiletempName = "";

        public Task1 SelectedProfile
        {
            get { return selectedProfile; }
            set { selectedProfile = value; }
        }

        /// <summary>
        /// Builds the page. It sets default colors, registers device callbacks, detects firmware
        /// slot support, loads and sorts presets from both folders, then calls InitializePage to
        /// fill the lists and controls from device state. InitializeComponent must run first
        /// because every later step touches named XAML controls. AudioLibrary.HardwareID is read
        /// without a null check when building preset paths, so the library must be supplied.
        /// </summary>
        public LightingMenuPage(MeltazoAppSavedProfile appSavedProfileMgrTemp,
            CTAudioLibrary AudioLib,
            MeltazoControl ACtrl,
            HIDControl hidCtrlTemp,
            MainWindow mainWinTemp)
        {
            InitializeComponent();

            // For Use by Testing Version
            SldStaticSpeed.EllipseMarker.Fill = MeltazoUtil.GetResourceSolidColorBrush("CircularSliderDisableBrush");

            // Init
            AudioLibrary = AudioLib;
            // Every df swatch starts as the same opaque red, so the picker has a starting color
            // before GetColorFromHID reads real colors from the device.
            MeltazoCtrl = ACtrl;
            df = new Default();
            df.SoloColor = new Color { A = 0xFF, R = 0xE0, G = 0x00, B = 0x00 };
            df.ChooseColor = new Color { A = 0xFF, R = 0xE0, G = 0x00, B = 0x00 };
            df.ChooseColor1 = new Color { A = 0xFF, R = 0xE0, G = 0x00, B = 0x00 };
            df.ChooseColor2 = new Color { A = 0xFF, R = 0xE0, G = 0x00, B = 0x00 };
            df.ChooseColor3 = new Color { A = 0xFF, R = 0xE0, G = 0x00, B = 0x00 };
            df.ChooseColor4 = new Color { A = 0xFF, R = 0xE0, G = 0x00, B = 0x00 };
            df.ChooseColor5 = new Color { A = 0xFF, R = 0xE0, G = 0x00, B = 0x00 };
            df.ChooseColor6 = new Color { A = 0xFF, R = 0xE0, G = 0x00, B = 0x00 };
            df.ChooseColor7 = new Color { A = 0xFF, R = 0xE0, G = 0x00, B = 0x00 };

            // change to empty unit for product request
            SldStaticSpeed.UnitText = "";
            // The static speed slider shows no unit, while the shared animated-pattern slider
            // shows the localized "resStrBPM" string.
            SldAuroraSpeed.UnitText = MeltazoUtil.GetResourceString("resStrBPM");

            // For reset function to access
            mainWin = mainWinTemp;
            MeltazoCtrl = ACtrl;
            hidCtrl = hidCtrlTemp;

            // Create the tasks.
            tasks = null;
            // Task.CreateTasks and Task1.CreateTasks return the static backing collections that
            // the later AddMyItem and delete calls edit.
            tasksCurrentSlotListBox = null;
            tasks = Task.CreateTasks();
            tasksCurrentSlotListBox = Task1.CreateTasks();

            //Register for event notifications
            if (hidCtrl != null)
            {
                // Each callback is wrapped in a new delegate of the matching HIDControl type.
                // UnloadPage unregisters the same handler methods, so the set of handlers here and
                // there must stay in step.
                hidCtrl.SetCBFnLEDONOFMode(new HIDControl.PFNLEDONOFMode(CBLEDONOFMode));
                hidCtrl.SetCBFnLEDActiveSlotMode(new HIDControl.PFNLEDActiveSlotMode(ActiveSlotCtrl));
                hidCtrl.SetCBFnLEDActivePatternMode(new HIDControl.PFNLEDActivePatternMode(ActivepatternCtrl));
                hidCtrl.SetCBFnLEDActivePatternTimingMode(new HIDControl.PFNLEDActivePatternModeTiming(ActivepatternTimingCtrl));
                hidCtrl.SetCBFnLEDActiveWavePatternDirectionMode(new HIDControl.PFNLEDActiveWavePatternModeDirection(ActiveWavepatternDirectionCtrl));
                hidCtrl.SetCBFnLEDSlotProfileName(new HIDControl.PFNLEDSlotProfileName(CBLEDProfileName));
                hidCtrl.SetCBFnLEDSlotColor(new HIDControl.PFNLEDSlotColor(CBLEDColor));
                hidCtrl.SetCBFnLEDSlotColorPattern(new HIDControl.PFNLEDSlotColorPattern(CBLEDColorPattern));
                // If the device reports its slot name limit, it replaces the default 16. Otherwise
                // the default stays and names are cut to 16 characters.
                int nLength = 0;
                if (hidCtrl.GetCreativeLedSlotProfileNameMaxLength(ref nLength))
                {
                    nProfileNameMaxLen = nLength;
                }
            }

            // Only this exact hardware ID turns on the four firmware slot rows and slot name
            // translation; any other ID, or a null library, keeps both off.
            if (AudioLibrary != null && AudioLibrary.HardwareID == "USB_VID_041E_PID_30CA")
            {
                bHasFirmwareSlots = true;
                bAlwaysTranslate = true;
            }
            // The slot list and its description share one visibility, so both hide together on
            // devices without firmware slots.
            gridFWSLots.Visibility = bHasFirmwareSlots ? Visibility.Visible : Visibility.Collapsed;
            gridFWSLotsDesc.Visibility = gridFWSLots.Visibility;
            lblLightingTitle.Content = lblLightingTitle.Content.ToString().ToUpper();

            // Width setup and the title name run before the preset lists are loaded because they
            // only depend on mainWin and the XAML controls.
            AdjustWrapPanel();
            UpdateCurrentProfileDisplayName();

            // For Use by Testing Version
            SldStaticSpeed.ValueText = "";
            listLEDProfiles = new List<LEDPresetInfo>();
            // Factory presets live under the app's base directory in profile\<hardware
            // ID>\Lighting, so each hardware ID has its own preset set.
            string strPath = "profile\\" + AudioLibrary.HardwareID + "\\Lighting";
            FactoryPresetsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strPath);
            Util.PrintDebug(FactoryPresetsPath);
            // Factory presets load first. Both calls append to the same list, and each call keeps
            // at most one "Personal" preset from its own folder.
            LoadPresetList(FactoryPresetsPath, listLEDProfiles, true);
            // User presets live under the shared Documents folder in a path that also includes the
            // app data folder name and the hardware ID; SaveLEDPresetXML creates this folder when
            // needed.
            strPath = "ExampleVendor\\" + ProductInfo.GetAppDataFolderName() + "\\profile\\" + AudioLibrary.HardwareID + "\\Lighting";
            UserPresetsPath = Path.Combine(Environment.GetFolderPath
                (Environment.SpecialFolder.CommonDocuments), strPath);
            LoadPresetList(UserPresetsPath, listLEDProfiles, false);
            // Sorting before display fixes the row order: custom before factory, by numeric IDs
            // within a type, and any ID 126 preset last.
            listLEDProfiles.Sort(ProfileIDComparisonFunction);
            Util.PrintDebug("PresetCount=" + listLEDProfiles.Count.ToString());
            // The loop only logs each preset, except for the last statement. LEDColors is indexed
            // up to group 6, so every loaded preset needs at least seven groups in layer 0.
            foreach (LEDPresetInfo lpi in listLEDProfiles)
            {
                Util.PrintDebug("PresetType=" + lpi.PresetType);
                Util.PrintDebug("FileName=" + lpi.FileName);
                Util.PrintDebug("AvatarFileName=" + lpi.AvatarFileName);
                Util.PrintDebug("DisplayName=" + lpi.DisplayName);
                Util.PrintDebug("PresetID=" + lpi.PresetID);
                Util.PrintDebug("SubPresetID=" + lpi.SubPresetID);
                Util.PrintDebug("Pattern=" + lpi.Pattern);
                Util.PrintDebug("Direction=" + lpi.Direction);
                Util.PrintDebug("DirectionFlag=" + lpi.DirectionFlag);
                Util.PrintDebug("Speed=" + lpi.Speed);
                Util.PrintDebug("ColorLayers=" + lpi.ColorLayers);
                Util.PrintDebug("ColorGroups=" + lpi.ColorGroups);
                Util.PrintDebug("LEDColors=" + lpi.LEDColors[0, 0]);
                Util.PrintDebug("LEDColors=" + lpi.LEDColors[0, 1]);
                Util.PrintDebug("LEDColors=" + lpi.LEDColors[0, 2]);
                Util.PrintDebug("LEDColors=" + lpi.LEDColors[0, 3]);
                Util.PrintDebug("LEDColors=" + lpi.LEDColors[0, 4]);
                Util.PrintDebug("LEDColors=" + lpi.LEDColors[0, 5]);
                Util.PrintDebug("LEDColors=" + lpi.LEDColors[0, 6]);

                // The value is overwritten on each pass, so only the last preset counts. After the
                // sort an ID 126 preset is last, so this tells whether a Personal preset was
                // loaded; with no presets the flag stays false.
                PersonalProfileExit = IsPersonalProfile(lpi);
            }
            // Runs after presets are loaded because InitializeHIDControls fills listBoxSW from
            // listLEDProfiles and may add the Personal row.
            InitializePage();
        }

        /// <summary>
        /// A preset counts as Personal only when all three match: main ID "126", sub ID equal to
        /// nMaxSubID ("63") and display name "Personal" in any letter case. Example: ID 126, sub ID
        /// 62, name "personal" is not Personal.
        /// </summary>
        private bool IsPersonalProfile(LEDPresetInfo lpi)
        {
            bool bIsPersonal = false;
            if (lpi.PresetID == "126")
            {
                if (lpi.SubPresetID == nMaxSubID.ToString()
                    && String.Equals(lpi.DisplayName, "Personal", StringComparison.OrdinalIgnoreCase))
                {
                    bIsPersonal = true;
                }
            }
            return bIsPersonal;
        }

        /// <summary>
        /// Appends to AList every valid lighting preset XML found directly in APresetFolder, marked
        /// as factory or custom by IsFactory. A missing folder adds nothing. It also lowers
        /// nSmallestSubID and counts loaded presets in LoadingCount. Any exception ends the scan
        /// silently, keeping the presets added before it.
        /// </summary>
        public void LoadPresetList(string APresetFolder,
            List<LEDPresetInfo> AList, bool IsFactory)
        {
            Util.PrintDebug((IsFactory ? "Factory Presets Folder=" : "User Presets Folder=")
                + APresetFolder);
            if (!Directory.Exists(APresetFolder))
            {
                return;
            }
            try
            {
                // Directory.GetFiles lists only files directly in the folder, not in subfolders.
                string[] fileArray = Directory.GetFiles(APresetFolder);
                // Local to this call, so each folder may contribute one Personal preset and later
                // duplicates in the same folder are deleted.
                bool bMultiPersonalFound = false;
                for (int i = 0; i < fileArray.Length; i++)
                {
                    string extension = Path.GetExtension(fileArray[i]);
                    // Extension check ignores letter case, so ".XML" files load too; other files
                    // are skipped.
                    if (extension.ToLower() == ".xml")
                    {
                        // One color layer and eight groups, matching the layer-0 and group indexes
                        // the XML reader writes to.
                        LEDPresetInfo lpi = new LEDPresetInfo(1, 8);
                        // Somehow preset id 11 is "Neutral"...
                        if (LoadLEDPresetXML(fileArray[i], ref lpi) && lpi.PresetID != "11")
                        {
                            // FileName is kept so that deleting the preset later removes this
                            // exact file.
                            lpi.FileName = fileArray[i];
                            if (IsFactory)
                            {
                                lpi.PresetType = LEDPresetType.PresetTypeFactory;
                            }
                            else
                            {
                                lpi.PresetType = LEDPresetType.PresetTypeCustom;
                            }
                            // Find min sub id for adding the next profile
                            UInt32 nSubId;
                            // Only main-ID 127 presets with a sub ID count toward the next free
                            // sub ID. Convert.ToUInt32 throws on non-numeric text, which ends this
                            // folder's scan in the catch below.
                            if (lpi.PresetID == "127"
                                && !String.IsNullOrEmpty(lpi.SubPresetID))
                            {
                                nSubId = System.Convert.ToUInt32(lpi.SubPresetID);
                                if (nSmallestSubID > nSubId)
                                {
                                    nSmallestSubID = nSubId;
                                }
                            }
                            // At most 1 "Personal" profile is kept
                            bool bAddIt = true;
                            // The first Personal preset in this folder is kept. Any later one has
                            // its file deleted from disk and is not added.
                            if (IsPersonalProfile(lpi))
                            {
                                if (bMultiPersonalFound)
                                {
                                    // Remove the duplicated personal profile file
                                    bAddIt = false;
                                    File.Delete(lpi.FileName);
                                }
                                else
                                {
                                    bMultiPersonalFound = true;
                                }
                            }
                            if (bAddIt)
                            {

                                // LoadingCount counts presets added across all calls, not per
                                // folder.
                                AList.Add(lpi);
                                LoadingCount++;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills APresetInfo from the first element of each known tag anywhere in the file and
        /// returns true. A file without a profile_id element is deleted from disk and returns
        /// false. Malformed XML or non-numeric values throw to the caller. Fields whose tags are
        /// absent keep their current values.
        /// </summary>
        public bool LoadLEDPresetXML(string ProfileFilePath,
            ref LEDPresetInfo APresetInfo)
        {
            if (File.Exists(ProfileFilePath))
            {
                XmlDocument xmlProfile = new XmlDocument();
                // With no resolver, Load does not fetch external DTDs or entities that the file
                // refers to.
                xmlProfile.XmlResolver = null;
                xmlProfile.Load(ProfileFilePath);
                XmlNodeList tempNodeList;
                // Only the first match of each tag is used, wherever it sits in the document.
                tempNodeList = xmlProfile.GetElementsByTagName(strXMLProfileName);
                if (tempNodeList != null && tempNodeList.Count > 0)
                {
                    APresetInfo.DisplayName = tempNodeList[0].InnerText;
                }
                tempNodeList = xmlProfile.GetElementsByTagName(strXMLProfileID);
                if (tempNodeList != null && tempNodeList.Count > 0)
                {
                    APresetInfo.PresetID = tempNodeList[0].InnerText;
                }
                else
                {
                    // Delete invalid preset profile file
                    File.Delete(ProfileFilePath);
                    // The caller drops the preset when this returns false; the file is already
                    // gone at this point.
                    return false;
                }
                tempNodeList = xmlProfile.GetElementsByTagName(strXMLSubProfileID);
                if (tempNodeList != null && tempNodeList.Count > 0)
                {
                    APresetInfo.SubPresetID = tempNodeList[0].InnerText;
                }
                tempNodeList = xmlProfile.GetElementsByTagName(strXMLAvatar);
                if (tempNodeList != null && tempNodeList.Count > 0)
                {
                    APresetInfo.AvatarFileName = tempNodeList[0].InnerText;
                }
                // The "enable" text maps to false only when it is "false" in any letter case; any
                // other text, including empty, means on.
                tempNodeList = xmlProfile.GetElementsByTagName(strXMLOnOff);
                if (tempNodeList != null && tempNodeList.Count > 0)
                {
                    if (String.Equals(tempNodeList[0].InnerText, "false",
                        StringComparison.OrdinalIgnoreCase))
                    {
                        APresetInfo.OnOff = false;
                    }
                    else
                    {
                        APresetInfo.OnOff = true;
                    }
                }
                // Numeric settings must parse as unsigned integers, otherwise Convert.ToUInt32
                // throws FormatException or OverflowException.
                tempNodeList = xmlProfile.GetElementsByTagName(strXMLPattern);
                if (tempNodeList != null && tempNodeList.Count > 0)
                {
                    APresetInfo.Pattern = System.Convert.ToUInt32(tempNodeList[0].InnerText);
                }
                tempNodeList = xmlProfile.GetElementsByTagName(strXMLDirection);
                if (tempNodeList != null && tempNodeList.Count > 0)
                {
                    APresetInfo.Direction = System.Convert.ToUInt32(tempNodeList[0].InnerText);
                }
                tempNodeList = xmlProfile.GetElementsByTagName(strXMLDirectionFlag);
                if (tempNodeList != null && tempNodeList.Count > 0)
                {
                    APresetInfo.DirectionFlag = System.Convert.ToUInt32(tempNodeList[0].InnerText);
                }
                tempNodeList = xmlProfile.GetElementsByTagName(strXMLSpeed);
                if (tempNodeList != null && tempNodeList.Count > 0)
                {
                    APresetInfo.Speed = System.Convert.ToUInt32(tempNodeList[0].InnerText);
                }
                tempNodeList = xmlProfile.GetElementsByTagName(strXMLColorLayers);
                if (tempNodeList != null && tempNodeList.Count > 0)
                {
                    APresetInfo.ColorLayers = System.Convert.ToUInt32(tempNodeList[0].InnerText);
                }
                tempNodeList = xmlProfile.GetElementsByTagName(strXMLColorGroups);
                if (tempNodeList != null && tempNodeList.Count > 0)
                {
                    APresetInfo.ColorGroups = System.Convert.ToUInt32(tempNodeList[0].InnerText);
                }
                // Each color element supplies one group. Elements whose layer attribute is not "0"
                // are ignored.
                tempNodeList = xmlProfile.GetElementsByTagName(strXMLColor);
                foreach (XmlNode node in tempNodeList)
                {
                    // A color element without a layer attribute makes Attributes[...] return null,
                    // and .Value then throws.
                    string nLayer = node.Attributes[strXMLLayer].Value;
                    switch (nLayer)
                    {
                        case "0":
                            // The group attribute indexes the second dimension, so a group beyond
                            // the array's size throws. Each channel must parse as a byte (0–255).
                            // Example: layer="0" group="3" A="255" R="224" G="0" B="0" sets
                            // LEDColors[0, 3] to opaque red.
                            APresetInfo.LEDColors[0, System.Convert.ToUInt32(node.Attributes[strXMLGroup].Value)]
                                = Color.FromArgb(
                                System.Convert.ToByte(node.Attributes[strXMLColorA].Value),
                                System.Convert.ToByte(node.Attributes[strXMLColorR].Value),
                                System.Convert.ToByte(node.Attributes[strXMLColorG].Value),
                                System.Convert.ToByte(node.Attributes[strXMLColorB].Value));
                            break;
                        default:
                            break;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Writes APresetInfo to AFilename as a fresh XML file and returns true on success. It
        /// returns false when HardwareID is empty or when any step throws; such errors are logged
        /// and not rethrown. Which settings are written depends on the pattern, and the number of
        /// color elements depends on the hardware ID.
        /// </summary>
        public bool SaveLEDPresetXML(LEDPresetInfo APresetInfo, string AFilename)
        {
            // The hardware ID is written into the file and selects the color count, so saving
            // stops without one.
            if (AudioLibrary.HardwareID == "")
            {
                return false;
            }
            bool bRetVal = false;
            // The user preset folder is created even when AFilename points elsewhere, because
            // presets are saved there.
            try
            {
                // Make sure the parent folder exists first
                if (!Directory.Exists(UserPresetsPath))
                {
                    Directory.CreateDirectory(UserPresetsPath);
                }
                // Removing any existing file first means the Load below always throws
                // FileNotFoundException, so every save starts from a new skeleton.
                if (File.Exists(AFilename))
                {
                    File.Delete(AFilename);
                }
                Util.PrintDebug("Writing " + AFilename);
                // Load needs an existing file, so the catch writes one with a declaration and a
                // root element named by strXMLHeader, then loads it so DocumentElement is that
                // root.
                XmlDocument xmlProfile = new XmlDocument();

                // Properly create an empty XML file for writing afterward
                try
                {
                    xmlProfile.Load(AFilename);
                }
                catch (FileNotFoundException)
                {
                    XmlTextWriter tWriter = new XmlTextWriter(AFilename, Encoding.UTF8);
                    tWriter.Formatting = Formatting.Indented;
                    tWriter.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");
                    tWriter.WriteStartElement(strXMLHeader);
                    tWriter.Close();
                    xmlProfile.Load(AFilename);
                }

                // Both info and settings hang directly under the root element.
                XmlNode xmlProfileRoot = xmlProfile.DocumentElement;

                XmlElement xmlInfoNode = xmlProfile.CreateElement(strXMLInfo);
                xmlProfileRoot.AppendChild(xmlInfoNode);
                xmlInfoNode.AppendChild(CreateChildTextNode(xmlProfile, strXMLVersion, "1.0"));
                // Only the file name of the avatar is stored, with any folder part removed; the
                // list box prefixes "/Images/LightingImage/" when it shows it.
                xmlInfoNode.AppendChild(CreateChildTextNode(xmlProfile, strXMLAvatar
                    , Path.GetFileName(APresetInfo.AvatarFileName)));
                xmlInfoNode.AppendChild(CreateChildTextNode(xmlProfile, strXMLDeviceID,
                    AudioLibrary.HardwareID));
                xmlInfoNode.AppendChild(CreateChildTextNode(xmlProfile, strXMLProfileName
                    , APresetInfo.DisplayName));
                xmlInfoNode.AppendChild(CreateChildTextNode(xmlProfile, strXMLProfileID, APresetInfo.PresetID));
                xmlInfoNode.AppendChild(CreateChildTextNode(xmlProfile, strXMLSubProfileID, APresetInfo.SubPresetID));
                
                // Settings
                XmlElement xmlSettingNode = xmlProfile.CreateElement(strXMLSettings);
                // Settings written depend on the pattern: enable and pattern always, direction and
                // flag only for Wave, speed for everything but Static.
                xmlProfileRoot.AppendChild(xmlSettingNode);
                xmlSettingNode.AppendChild(CreateChildTextNode(xmlProfile, strXMLOnOff,
                    APresetInfo.OnOff ? "true" : "false"));
                xmlSettingNode.AppendChild(CreateChildTextNode(xmlProfile, strXMLPattern,
                    APresetInfo.Pattern.ToString()));
                if (APresetInfo.Pattern == (uint)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Wave)
                {
                    xmlSettingNode.AppendChild(CreateChildTextNode(xmlProfile, strXMLDirection,
                                                APresetInfo.Direction.ToString()));
                }
                if (APresetInfo.Pattern == (uint)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Wave)
                {
                    xmlSettingNode.AppendChild(CreateChildTextNode(xmlProfile, strXMLDirectionFlag,
                                                APresetInfo.DirectionFlag.ToString()));
                }
                if (APresetInfo.Pattern != (uint)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static)
                {
                    xmlSettingNode.AppendChild(CreateChildTextNode(xmlProfile, strXMLSpeed,
                        APresetInfo.Speed.ToString()));
                }
                // Color data is written only for Static, Wave, Pulsate and ColourCycle; other
                // patterns save no colors.
                if (APresetInfo.Pattern == (uint)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static ||
                    APresetInfo.Pattern == (uint)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Wave ||
                    APresetInfo.Pattern == (uint)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Pulsate ||
                    APresetInfo.Pattern == (uint)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_ColourCycle)
                {
                    xmlSettingNode.AppendChild(CreateChildTextNode(xmlProfile, strXMLColorLayers,
                        APresetInfo.ColorLayers.ToString()));
                    xmlSettingNode.AppendChild(CreateChildTextNode(xmlProfile, strXMLColorGroups,
                        APresetInfo.ColorGroups.ToString()));
                    // Color element count follows the hardware: 7 for PID_3247, 8 for PID_30CA and
                    // 1 for others. Example: PID_30CA writes groups 0 to 7 of layer 0.
                    // APresetInfo.LEDColors must have at least that many groups.
                    int maxGroups = 1;
                    if (AudioLibrary.HardwareID == "USB_VID_041E_PID_3247")
                    {
                        maxGroups = 7;
                    }
                    else if (AudioLibrary.HardwareID == "USB_VID_041E_PID_30CA")
                    {
                        maxGroups = 8;
                    }
                    for (int i = 0; i < maxGroups; i++)
                    {
                        XmlElement colorNode = xmlProfile.CreateElement(strXMLColor);
                        colorNode.SetAttribute(strXMLLayer, "0");
                        colorNode.SetAttribute(strXMLGroup, i.ToString());
                        colorNode.SetAttribute(strXMLColorA, APresetInfo.LEDColors[0, i].A.ToString());
                        colorNode.SetAttribute(strXMLColorR, APresetInfo.LEDColors[0, i].R.ToString());
                        colorNode.SetAttribute(strXMLColorG, APresetInfo.LEDColors[0, i].G.ToString());
                        colorNode.SetAttribute(strXMLColorB, APresetInfo.LEDColors[0, i].B.ToString());
                        xmlSettingNode.AppendChild(colorNode);
                    }
                }
                // The whole document, skeleton plus new nodes, overwrites AFilename.
                xmlProfile.Save(AFilename);
                bRetVal = true;
            }
            catch (Exception ex)
            {
                Util.PrintDebug("Error in saving profile name: " + AFilename + ex.ToString());
            }
            return bRetVal;
        }

        /// <summary>
        /// Builds &lt;ATitle&gt;AValue&lt;/ATitle&gt;. Setting the text node's Value means XML
        /// escaping happens when the document is saved.
        /// </summary>
        private static System.Xml.XmlElement CreateChildTextNode(System.Xml.XmlDocument AxmlDoc,
            string ATitle,
            string AValue)
        {
            System.Xml.XmlElement childNode;
            System.Xml.XmlText xText;
            childNode = AxmlDoc.CreateElement(ATitle);
            xText = AxmlDoc.CreateTextNode("");
            xText.Value = AValue;
            childNode.AppendChild(xText);
            return childNode;
        }

        /// <summary>
        /// Asks the user for a name, confirms any overwrite, picks a sub ID and saves the device's
        /// current lighting as a new custom preset.
        /// </summary>
        private void AddNewPreset_Click(object sender, RoutedEventArgs e)
        {
            // Do not trim() to prevent accidental overwriting
            string strNewName = "";
            // The dialog result alone does not decide saving; a name clash also needs the user's
            // Yes.
            bool bProceedToSaveProfile = false;
            uint nLightingMainID = (uint)CTLED_SlotPresetID.LED_SlotPresetID_Custom;

            // Name length is limited by MeltazoControl.MaxGeneralProfileChars and characters by
            // MeltazoUtil.InvalidNameChars.
            if (MeltazoUtil.GetPresetSaveName(0, 0, MeltazoControl.MaxGeneralProfileChars,
                    MeltazoUtil.InvalidNameChars, ref strNewName))
            {
                bProceedToSaveProfile = CanProceedToSaveProfile(strNewName, nLightingMainID);
            }
            if (bProceedToSaveProfile)
            {
                // Sub ID choice: when nSmallestSubID is 0, the next slot comes from
                // GetSuitableUserSavedSubID; otherwise it is decremented and used. Example: 61
                // becomes 60, and the new preset gets 60.
                uint nLightingSubID = 0;
                if (nSmallestSubID == 0)
                {
                    // Find the biggest subID in the user list
                    nLightingSubID = GetSuitableUserSavedSubID();
                }
                else if (nSmallestSubID > 0)
                {
                    // The field itself is lowered, so each later save gets the next lower sub ID
                    // without rescanning.
                    nSmallestSubID--;
                    nLightingSubID = nSmallestSubID;
                }
                SaveLightingProfile(strNewName, nLightingMainID, nLightingSubID);
            }
        }

        /// <summary>
        /// Returns true when ANewName clashes with no non-factory preset, ignoring case, or when
        /// the user agrees to overwrite it. Factory presets with the same name never block a save.
        /// </summary>
        public bool CanProceedToSaveProfile(string ANewName, uint nLighingMainID)
        {
            bool bCanBeSaved = false;
            bool bHasExistingProfile = false;

            // Every preset is checked, so the flag is set if any custom match exists.
            for (int i = 0; i < listLEDProfiles.Count; i++)
            {
                if ((listLEDProfiles[i].DisplayName.ToLower() == ANewName.ToLower()) &&
                    (listLEDProfiles[i].PresetType != LEDPresetType.PresetTypeFactory))
                {
                    bHasExistingProfile = true;
                }
            }

            if (bHasExistingProfile)
            {
                // A main ID of 125 adds the upper-cased "resStrLighting" heading above the
                // standard overwrite question.
                string strWarningMessage = "";
                //Warning message is diffrenet based on the calling source
                if (nLighingMainID == 125)
                {
                    strWarningMessage = MeltazoUtil.GetResourceString("resStrLighting").ToUpper() + "\n\n" + MeltazoUtil.GetResourceString("resStrConfirmOverwriteProfile");
                }
                else
                {
                    strWarningMessage = MeltazoUtil.GetResourceString("resStrConfirmOverwriteProfile");
                }

                // Only Yes allows the save; No or closing the box returns false.
                if (MeltazoUtil.ShowMessageBox(strWarningMessage, App.AppTitle,
                    MessageBoxButton.YesNo, MessageBoxResult.None) == MessageBoxResult.Yes)
                {
                    bCanBeSaved = true;
                }
            }
            else
            {
                bCanBeSaved = true;
            }

            return bCanBeSaved;
        }

        /// <summary>
        /// Saves the active slot's current lighting as a custom preset named ANewName, then puts it
        /// at the top of listBoxSW and selects it. Any non-factory preset with the same name is
        /// deleted first, so callers confirm an overwrite before calling. Returns the result of
        /// SaveLEDPresetXML.
        /// </summary>
        public bool SaveLightingProfile(string ANewName, uint nLighingMainID, uint nLightingSubID)
        {
            // Deleting by name before writing keeps exactly one custom preset per name, file and
            // row included.
            DeleteProfile(ANewName);
            // File name is built by Util.GetSaveGuidFullName inside the user preset folder with an
            // .xml extension.
            string strPresetFilename = Util.GetSaveGuidFullName(UserPresetsPath, ".xml", "");
            LEDPresetInfo PresetAddNew = new LEDPresetInfo(1, 8);

            // GetAllCurrentValue reads pattern, avatar, direction, speed and colors for this slot
            // into the personal fields and hidCtrl's group properties that are read below.
            iSlot = hidCtrl.GetCurrentLEDActiveSlot();
            GetAllCurrentValue(iSlot);

            PresetAddNew.FileName = strPresetFilename;
            PresetAddNew.DisplayName = ANewName;
            PresetAddNew.AvatarFileName = CurrentImageJPGName;
            PresetAddNew.PresetID = nLighingMainID.ToString();
            PresetAddNew.SubPresetID = nLightingSubID.ToString();

            PresetAddNew.PresetType = LEDPresetType.PresetTypeCustom;
            // The enum value is stored as the device pattern number, so ActivePattenIndex must
            // match the device pattern codes.
            PresetAddNew.Pattern =Convert.ToUInt32(activePatternindexForPersonal);
            
            // Direction strings are filled only for the Wave pattern, so they are parsed only in
            // that case.
            if (activePatternindexForPersonal == ActivePattenIndex.Wave)
            {
                PresetAddNew.Direction = Convert.ToUInt32(dDirectionPersonal);
                PresetAddNew.DirectionFlag = Convert.ToUInt32(dFlagePersonal);
            }
            // currentpersonalSpeed is empty for Static, so Speed is read only for animated
            // patterns.
            if (activePatternindexForPersonal != ActivePattenIndex.Static)
            {
                PresetAddNew.Speed = Convert.ToUInt32(currentpersonalSpeed);
            }
            // The preset keeps whether the LEDs are on now, and loading writes it back as
            // "enable".
            PresetAddNew.OnOff = hidCtrl.GetCurrentLEDONMode();
                // Aurora and ColourCycle carry no stored colors; for other patterns all eight
                // groups are copied from the values the device last reported.
                if (activePatternindexForPersonal != ActivePattenIndex.Aurora && activePatternindexForPersonal != ActivePattenIndex.ColourCycle) // display suits pattern.
                {
                    PresetAddNew.ColorLayers = 1;
                    PresetAddNew.ColorGroups = NumColorGroup;
                    PresetAddNew.LEDColors[0, 0].A = hidCtrl.GroupAlpha;
                    PresetAddNew.LEDColors[0, 0].R = hidCtrl.GroupRed;
                    PresetAddNew.LEDColors[0, 0].G = hidCtrl.GroupGreen;
                    PresetAddNew.LEDColors[0, 0].B = hidCtrl.GroupBlue;
                    PresetAddNew.LEDColors[0, 1].A = hidCtrl.GroupAlpha1;
                    PresetAddNew.LEDColors[0, 1].R = hidCtrl.GroupRed1;
                    PresetAddNew.LEDColors[0, 1].G = hidCtrl.GroupGreen1;
                    PresetAddNew.LEDColors[0, 1].B = hidCtrl.GroupBlue1;
                    PresetAddNew.LEDColors[0, 2].A = hidCtrl.GroupAlpha2;
                    PresetAddNew.LEDColors[0, 2].R = hidCtrl.GroupRed2;
                    PresetAddNew.LEDColors[0, 2].G = hidCtrl.GroupGreen2;
                    PresetAddNew.LEDColors[0, 2].B = hidCtrl.GroupBlue2;
                    PresetAddNew.LEDColors[0, 3].A = hidCtrl.GroupAlpha3;
                    PresetAddNew.LEDColors[0, 3].R = hidCtrl.GroupRed3;
                    PresetAddNew.LEDColors[0, 3].G = hidCtrl.GroupGreen3;
                    PresetAddNew.LEDColors[0, 3].B = hidCtrl.GroupBlue3;
                    PresetAddNew.LEDColors[0, 4].A = hidCtrl.GroupAlpha4;
                    PresetAddNew.LEDColors[0, 4].R = hidCtrl.GroupRed4;
                    PresetAddNew.LEDColors[0, 4].G = hidCtrl.GroupGreen4;
                    PresetAddNew.LEDColors[0, 4].B = hidCtrl.GroupBlue4;
                    PresetAddNew.LEDColors[0, 5].A = hidCtrl.GroupAlpha5;
                    PresetAddNew.LEDColors[0, 5].R = hidCtrl.GroupRed5;
                    PresetAddNew.LEDColors[0, 5].G = hidCtrl.GroupGreen5;
                    PresetAddNew.LEDColors[0, 5].B = hidCtrl.GroupBlue5;
                    PresetAddNew.LEDColors[0, 6].A = hidCtrl.GroupAlpha6;
                    PresetAddNew.LEDColors[0, 6].R = hidCtrl.GroupRed6;
                    PresetAddNew.LEDColors[0, 6].G = hidCtrl.GroupGreen6;
                    PresetAddNew.LEDColors[0, 6].B = hidCtrl.GroupBlue6;
                    PresetAddNew.LEDColors[0, 7].A = hidCtrl.GroupAlpha7;
                    PresetAddNew.LEDColors[0, 7].R = hidCtrl.GroupRed7;
                    PresetAddNew.LEDColors[0, 7].G = hidCtrl.GroupGreen7;
                    PresetAddNew.LEDColors[0, 7].B = hidCtrl.GroupBlue7;
                }
            
            bool bSaveResult = SaveLEDPresetXML(PresetAddNew, strPresetFilename);

            // The slot name and the list are updated only after the file was written.
            if (bSaveResult && hidCtrl != null)
            {
                // Check string full width length
                int nCurrentNameSz = ANewName.Length;
                // The file keeps the full name, but the slot gets at most nProfileNameMaxLen
                // characters. Example: with a limit of 16, a 20-character name sends only its
                // first 16 characters to the device.
                if (nCurrentNameSz > nProfileNameMaxLen)
                {
                    // Name too long for fitting the Krato 7 firmware name size limit
                    ANewName = ANewName.Substring(0, nProfileNameMaxLen);
                }
                // The active slot is read again before naming it so the name lands on the slot
                // that is active now.
                iSlot = hidCtrl.GetCurrentLEDActiveSlot();
                hidCtrl.SetCreativeLedSlotProfileName((uint)iSlot, ANewName);

                // Inserted at index 0 to match the row RefreshListBox1 builds first, keeping row i
                // and listLEDProfiles[i] aligned.
                listLEDProfiles.Insert(0, PresetAddNew);
                // Insert into listbox
                bool bPrevState = bUpdateUI;
                // With the guard set, the selection below does not trigger
                // MainlightPresertProfile_SelectionChanged to push the preset back to the device.
                bUpdateUI = true;
                RefreshListBox1();
                // MoveCurrentToFirst and ScrollIntoView keep the new first row visible as well as
                // selected.
                listBoxSW.SelectedIndex = 0;
                listBoxSW.Items.MoveCurrentToFirst();
                listBoxSW.ScrollIntoView(listBoxSW.Items.CurrentItem);
                Util.PrintDebug("SaveLightingProfile, after Set profile shortname: " + ANewName);
                bUpdateUI = bPrevState;
            }

            return bSaveResult;
        }

        /// <summary>
        /// Finds the highest free sub ID for a main-ID 127 preset by walking the list from its end,
        /// where the sort places the largest sub IDs. It expects main-ID 127 entries in descending
        /// sub ID order. If none is free it returns the LED_SlotPresetID_None value.
        /// </summary>
        private uint GetSuitableUserSavedSubID()
        {
            // Find the first empty user profile slot
            uint nSuitableSubID = nMaxSubID;
            // Counts down from 63 while the used sub IDs are consecutive.
            uint nCurrentMaxSubID = nMaxSubID;
            bool bGetSuitableSub = false;

            // To fit non contiguous saved slots, list should be empty before first insert operation!
            for (int i = (listLEDProfiles.Count - 1); i >= 0; i--)
            {
                // Only main-ID 127 presets with a sub ID are looked at; others are skipped without
                // stopping the walk.
                if (listLEDProfiles[i].PresetID == "127"
                    && !String.IsNullOrEmpty(listLEDProfiles[i].SubPresetID))
                {
                    uint nCurrentSubID = System.Convert.ToUInt32(listLEDProfiles[i].SubPresetID);
                    // Example: used sub IDs met as 63, 62, 60. 63 and 62 match and lower the
                    // candidate to 61; 60 is below 61, so 61 is free and returned.
                    if (nCurrentMaxSubID == nCurrentSubID)
                    {
                        nCurrentMaxSubID--;
                    }
                    else if (nCurrentMaxSubID > nCurrentSubID)
                    {
                        bGetSuitableSub = true;
                        nSuitableSubID = nCurrentMaxSubID;
                        break;
                    }
                }
            }
            // No gap found, for example when no main-ID 127 preset exists or every ID down to the
            // last one is taken.
            if (!bGetSuitableSub)
            {
                nSuitableSubID = (uint)CTLED_SlotPresetID.LED_SlotPresetID_None;
            }
            return nSuitableSubID;
        }

        /// <summary>
        /// Replaces the single Personal preset with a snapshot of the active slot's current
        /// lighting (main ID 126, sub ID 63) and appends it as the last row of listBoxSW. The sort
        /// and IsPersonalProfile both depend on these fixed IDs and the name.
        /// </summary>
        public void SavingPersonalXMl()
        {
           
            string temp = "Personal";
                
            bool bCanBeSaved = false;
            bool bHasExistingProfile = false;
            // Name match ignores case and also finds factory presets, but DeleteProfile below
            // removes only non-factory ones.
            for (int i = 0; i < listLEDProfiles.Count; i++)
            {
                if ((listLEDProfiles[i].DisplayName.ToLower() == temp.ToLower()))
                {
                    bHasExistingProfile = true;
                    break;
                }
            }
           
            // Both branches allow saving; an existing Personal preset is just removed first so
            // only one remains.
            if (bHasExistingProfile)
            {
                DeleteProfile(temp);
                bCanBeSaved = true;
            }
            else
            {
                bCanBeSaved = true;
            }
            if (bCanBeSaved)
            {
                // The third argument "Personal" is passed to Util.GetSaveGuidFullName when
                // building the file name.
                string PresetFilename = Util.GetSaveGuidFullName(UserPresetsPath, ".xml", "Personal");
                LEDPresetInfo PresetAddNew = new LEDPresetInfo(1, 8);
                // Reads the active slot's state into the personal fields and hidCtrl's group
                // values before they are copied into the preset.
                iSlot = hidCtrl.GetCurrentLEDActiveSlot();
                GetAllCurrentValue(iSlot);
                PresetAddNew.FileName = PresetFilename;
                PresetAddNew.DisplayName = temp;
                PresetAddNew.PresetID = "126";
                PresetAddNew.SubPresetID = nMaxSubID.ToString();
                PresetAddNew.AvatarFileName = CurrentImageJPGName;
                PresetAddNew.PresetType = LEDPresetType.PresetTypeCustom;
                PresetAddNew.Pattern = Convert.ToUInt32(activePatternindexForPersonal);

                if (activePatternindexForPersonal == ActivePattenIndex.Wave)
                {
                    PresetAddNew.Direction = Convert.ToUInt32(dDirectionPersonal);
                    PresetAddNew.DirectionFlag = Convert.ToUInt32(dFlagePersonal);
                }
                if (activePatternindexForPersonal != ActivePattenIndex.Static)
                {
                    PresetAddNew.Speed = Convert.ToUInt32(currentpersonalSpeed);
                }
                // As in SaveLightingProfile, Aurora and ColourCycle presets are saved without
                // group colors.
                if (activePatternindexForPersonal != ActivePattenIndex.Aurora && activePatternindexForPersonal != ActivePattenIndex.ColourCycle) // display suits pattern.
                {
                    PresetAddNew.ColorLayers = 1;
                    PresetAddNew.ColorGroups = NumColorGroup;
                    PresetAddNew.LEDColors[0, 0].A = hidCtrl.GroupAlpha;
                    PresetAddNew.LEDColors[0, 0].R = hidCtrl.GroupRed;
                    PresetAddNew.LEDColors[0, 0].G = hidCtrl.GroupGreen;
                    PresetAddNew.LEDColors[0, 0].B = hidCtrl.GroupBlue;
                    PresetAddNew.LEDColors[0, 1].A = hidCtrl.GroupAlpha1;
                    PresetAddNew.LEDColors[0, 1].R = hidCtrl.GroupRed1;
                    PresetAddNew.LEDColors[0, 1].G = hidCtrl.GroupGreen1;
                    PresetAddNew.LEDColors[0, 1].B = hidCtrl.GroupBlue1;
                    PresetAddNew.LEDColors[0, 2].A = hidCtrl.GroupAlpha2;
                    PresetAddNew.LEDColors[0, 2].R = hidCtrl.GroupRed2;
                    PresetAddNew.LEDColors[0, 2].G = hidCtrl.GroupGreen2;
                    PresetAddNew.LEDColors[0, 2].B = hidCtrl.GroupBlue2;
                    PresetAddNew.LEDColors[0, 3].A = hidCtrl.GroupAlpha3;
                    PresetAddNew.LEDColors[0, 3].R = hidCtrl.GroupRed3;
                    PresetAddNew.LEDColors[0, 3].G = hidCtrl.GroupGreen3;
                    PresetAddNew.LEDColors[0, 3].B = hidCtrl.GroupBlue3;
                    PresetAddNew.LEDColors[0, 4].A = hidCtrl.GroupAlpha4;
                    PresetAddNew.LEDColors[0, 4].R = hidCtrl.GroupRed4;
                    PresetAddNew.LEDColors[0, 4].G = hidCtrl.GroupGreen4;
                    PresetAddNew.LEDColors[0, 4].B = hidCtrl.GroupBlue4;
                    PresetAddNew.LEDColors[0, 5].A = hidCtrl.GroupAlpha5;
                    PresetAddNew.LEDColors[0, 5].R = hidCtrl.GroupRed5;
                    PresetAddNew.LEDColors[0, 5].G = hidCtrl.GroupGreen5;
                    PresetAddNew.LEDColors[0, 5].B = hidCtrl.GroupBlue5;
                    PresetAddNew.LEDColors[0, 6].A = hidCtrl.GroupAlpha6;
                    PresetAddNew.LEDColors[0, 6].R = hidCtrl.GroupRed6;
                    PresetAddNew.LEDColors[0, 6].G = hidCtrl.GroupGreen6;
                    PresetAddNew.LEDColors[0, 6].B = hidCtrl.GroupBlue6;
                    PresetAddNew.LEDColors[0, 7].A = hidCtrl.GroupAlpha7;
                    PresetAddNew.LEDColors[0, 7].R = hidCtrl.GroupRed7;
                    PresetAddNew.LEDColors[0, 7].G = hidCtrl.GroupGreen7;
                    PresetAddNew.LEDColors[0, 7].B = hidCtrl.GroupBlue7;
                }
                bool bSaveResult = SaveLEDPresetXML(PresetAddNew, PresetFilename);

                // Appending at the end keeps the Personal row last, as the sort also does, so the
                // list and listBoxSW stay aligned after the refresh.
                int nNewIndex = listLEDProfiles.Count;
                listLEDProfiles.Insert(nNewIndex, PresetAddNew);
                RefreshListBox1();
            }
        
        }

        /// <summary>
        /// Deletes the preset named by the clicked button's Tag after the user confirms with OK.
        /// Presets with main ID 125 get a generic warning, others a message naming the preset.
        /// </summary>
        private void btnProfileItemDelete_Click(object sender, RoutedEventArgs e)
        {
            // Check the type of the profile first

            string strProfName = (string)(sender as Button).Tag;


            // The type passed below means only a custom preset's main ID is found; other names get
            // "" and the named message.
            string profileName = "";
            if (GetProfileMainID(strProfName, LEDPresetType.PresetTypeCustom) == "125")
            {
                profileName = MeltazoUtil.GetResourceString("resStrDeleteThisAudioLightingPreset");
            }
            else
            {
                profileName = String.Format(MeltazoUtil.GetResourceString("resStrDeleteThisPresetName"), strProfName);
            }

            if (MeltazoUtil.ShowMessageBox(profileName, App.AppTitle,
                MessageBoxButton.OKCancel, MessageBoxResult.None) == MessageBoxResult.OK)
            {
                // Guard is held during deletion so the list change does not push a preset to the
                // device; the previous value is then restored.
                bool bPrevState = bUpdateUI;
                bUpdateUI = true;
                DeleteProfile(strProfName);
                bUpdateUI = bPrevState;
            }
        }

        /// <summary>
        /// Returns the main ID of the first preset with this display name, ignoring case, and this
        /// type, or "" when none matches.
        /// </summary>
        private string GetProfileMainID(string AProfileName, LEDPresetType APresetType)
        {
            string strMainID = "";
            // The loop bound comes from listBoxSW while the data comes from listLEDProfiles, so it
            // relies on both having the same count.
            for (int i = 0; i < listBoxSW.Items.Count; i++)
            {
                if (String.Equals(listLEDProfiles[i].DisplayName, AProfileName,
                    System.StringComparison.OrdinalIgnoreCase)
                    && listLEDProfiles[i].PresetType == APresetType)
                {
                    strMainID = listLEDProfiles[i].PresetID;
                    break;
                }
            }
            return strMainID;
        }

        /// <summary>
        /// Removes every non-factory preset whose name matches profileName in any letter case: its
        /// file, its listBoxSW row and its list entry. Factory presets are never removed here.
        /// </summary>
        public void DeleteProfile(string profileName)
        {
            Util.PrintDebug("Try to delete " + profileName);
            // Walking backwards means RemoveAt does not shift the entries not yet visited.
            for (int i = listLEDProfiles.Count - 1; i >= 0; i--)
            {
                Util.PrintDebug("[" + i.ToString() + "] " + listLEDProfiles[i].DisplayName);
                if (String.Equals(listLEDProfiles[i].DisplayName, profileName,
                    System.StringComparison.OrdinalIgnoreCase)
                    && listLEDProfiles[i].PresetType != LEDPresetType.PresetTypeFactory)
                {
                    // An empty FileName is skipped inside DeleteLEDXMLFile.
                    DeleteLEDXMLFile(listLEDProfiles[i].FileName);

                    // The row at the same index is removed so listBoxSW stays aligned with
                    // listLEDProfiles.
                    Task.DeleteMyItemDepentOnNumber(i);
                    listLEDProfiles.RemoveAt(i);

                    // In theory, there should be only one identical custom letter profile
                }
            }
        }

        /// <summary>
        /// File.Delete does nothing if the file is already gone, but throws if its folder is
        /// missing.
        /// </summary>
        private void DeleteLEDXMLFile(string profileFileName)
        {
            if (profileFileName != "")
            {
                File.Delete(profileFileName);
            }
        }

        /// <summary>
        /// Rebuilds both lists. It clears and refills the firmware slot rows (slots 1–4, only when
        /// firmware slots exist) from names and patterns read from the device, then rebuilds
        /// listBoxSW from listLEDProfiles. Does nothing if the preset list was never created.
        /// </summary>
        public void uploadingCurrentProfiletoListBox()
        {
            if (listLEDProfiles == null)
            {
                return;
            }

            // uploading firmware slot profile names to listbox1
            hidCtrl.GetCreativeLedSlotProfileName(SlotID0, ref SlotProfileName0);
            // Slot names are read into the SlotProfileName fields through ref arguments; slot 0's
            // name is read but not shown.
            hidCtrl.GetCreativeLedSlotProfileName(SlotID1, ref SlotProfileName1);
            hidCtrl.GetCreativeLedSlotProfileName(SlotID2, ref SlotProfileName2);
            hidCtrl.GetCreativeLedSlotProfileName(SlotID3, ref SlotProfileName3);
            hidCtrl.GetCreativeLedSlotProfileName(SlotID4, ref SlotProfileName4);

            // The static Task1 list is cleared so the rows below start from empty.
            tasksCurrentSlotListBox = null;
            Task1.DeleteAllMyItemDepentOnNumber();// Change listbox status. 

            if (bHasFirmwareSlots)
            {
                // Translated names are only for display; the device keeps its original names.
                if (bAlwaysTranslate)
                {
                    SlotProfileName1 = MeltazoUtil.GetTranslatedUIString(SlotProfileName1);
                    SlotProfileName2 = MeltazoUtil.GetTranslatedUIString(SlotProfileName2);
                    SlotProfileName3 = MeltazoUtil.GetTranslatedUIString(SlotProfileName3);
                    SlotProfileName4 = MeltazoUtil.GetTranslatedUIString(SlotProfileName4);
                }
                // Each slot's avatar comes from that slot's own pattern, not from the active slot.
                string str1 = GetAvatarImageWithPattern(hidCtrl.GetLEDPatternBySlotIndex(SlotID1));
                InsertDatatoCurrentSlotListBox(SlotProfileName1, str1);

                string str2 = GetAvatarImageWithPattern(hidCtrl.GetLEDPatternBySlotIndex(SlotID2));
                InsertDatatoCurrentSlotListBox(SlotProfileName2, str2);

                string str3 = GetAvatarImageWithPattern(hidCtrl.GetLEDPatternBySlotIndex(SlotID3));
                InsertDatatoCurrentSlotListBox(SlotProfileName3, str3);

                string str4 = GetAvatarImageWithPattern(hidCtrl.GetLEDPatternBySlotIndex(SlotID4));
                InsertDatatoCurrentSlotListBox(SlotProfileName4, str4);
            }
            // Clears the static Task list so the preset rows are rebuilt from scratch in list
            // order.
            tasks = null;
            Task.DeleteAllMyItemDepentOnNumber();

            for (int i = 0; i < listLEDProfiles.Count; i++)
            {

                // The delete button shows only for custom presets with main ID 127 or 125; factory
                // presets and Personal (126) cannot be deleted from the list.
                if (listLEDProfiles[i].PresetType == LEDPresetType.PresetTypeCustom)
                {
                    if (listLEDProfiles[i].PresetID == "127" || listLEDProfiles[i].PresetID == "125")
                    {
                        tak.LightingDeleteButtonVisibility = Visibility.Visible;
                        
                    }
                    else
                    {
                        tak.LightingDeleteButtonVisibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    tak.LightingDeleteButtonVisibility = Visibility.Collapsed;
                }

                // Avatar names from the XML are turned into resource paths under
                // /Images/LightingImage/.
                InsertDatatoListBox(listLEDProfiles[i].DisplayName, "/Images/LightingImage/" + listLEDProfiles[i].AvatarFileName,
                tak.LightingDeleteButtonVisibility);
                }
            // Bound again after the loop so an empty preset list still gets the cleared
            // collection.
            listBoxSW.ItemsSource = tasks;
        }

        /// <summary>
        /// Rebuilds listBoxSW rows from listLEDProfiles with the same delete-button rule as
        /// uploadingCurrentProfiletoListBox, without touching the firmware slot rows. Callers that
        /// change selection afterwards set bUpdateUI first.
        /// </summary>
        public void RefreshListBox1()
        {
            // The static row list is emptied so row i matches listLEDProfiles[i] again after the
            // loop.
            tasks = null;
            Task.DeleteAllMyItemDepentOnNumber();
            // Inser all list box
            for (int i = 0; i < listLEDProfiles.Count; i++)
            {
                // Delete button should be only visible for custom profiles
                if (listLEDProfiles[i].PresetType == LEDPresetType.PresetTypeCustom)
                {
                    if (listLEDProfiles[i].PresetID == "127" || listLEDProfiles[i].PresetID == "125")
                    {
                        tak.LightingDeleteButtonVisibility = Visibility.Visible;
                    }
                    else { tak.LightingDeleteButtonVisibility = Visibility.Collapsed; }
                }
                else
                {
                    tak.LightingDeleteButtonVisibility = Visibility.Collapsed;
                }

                InsertDatatoListBox(listLEDProfiles[i].DisplayName, "/Images/LightingImage/" + listLEDProfiles[i].AvatarFileName,
                    tak.LightingDeleteButtonVisibility);
            }
        }

        /// <summary>
        /// Unregisters each device callback that the constructor registered, passing new delegates
        /// for the same handler methods, so the device stops calling into this page.
        /// </summary>
        public override void UnloadPage()
        {
            hidCtrl.SetCBFnLEDONOFMode_UnRegister(new HIDControl.PFNLEDONOFMode(CBLEDONOFMode));
            hidCtrl.SetCBFnLEDActiveSlotMode_UnRegister(new HIDControl.PFNLEDActiveSlotMode(ActiveSlotCtrl));
            hidCtrl.SetCBFnLEDActivePatternMode_Unregister(new HIDControl.PFNLEDActivePatternMode(ActivepatternCtrl));
            hidCtrl.SetCBFnLEDActivePatternTimingMode_Unregister(new HIDControl.PFNLEDActivePatternModeTiming(ActivepatternTimingCtrl));
            hidCtrl.SetCBFnLEDActiveWavePatternDirectionMode_Unregister(new HIDControl.PFNLEDActiveWavePatternModeDirection(ActiveWavepatternDirectionCtrl));
            hidCtrl.SetCBFnLEDSlotProfileName_Unregister(new HIDControl.PFNLEDSlotProfileName(CBLEDProfileName));
            hidCtrl.SetCBFnLEDSlotColor_Unregister(new HIDControl.PFNLEDSlotColor(CBLEDColor));
            hidCtrl.SetCBFnLEDSlotColorPattern_Unregister(new HIDControl.PFNLEDSlotColorPattern(CBLEDColorPattern));
            Util.PrintDebug("Lighitng UnloadPage!");
        }

        /// <summary>
        /// Fits panel and column widths to the side bar. Example: side bar shown gives 620-wide
        /// panels and 120/150/150 columns; hidden gives 740 and 160/190/190. The device picture
        /// also depends on the side bar, so it is chosen again.
        /// </summary>
        public override void AdjustWrapPanel()
        {
            if (mainWin.SideBarExtended.Visibility == Visibility.Visible)
            {
                LEDPanel.Width = 620;
                LEDPanel1.Width = 620;
                gridDirection.Width = 120;
                gridColor.Width = 150;
                gridSpeed.Width = 150;
            }
            else
            {
                LEDPanel.Width = 740;
                LEDPanel1.Width = 740;
                gridDirection.Width = 160;
                gridColor.Width = 190;
                gridSpeed.Width = 190;
            }
            CheckLightingMainPic();
        }

        public override void UpdateCurrentProfileDisplayName()
        {
            string strDisplayName = mainWin.GetCurrentProfileDisplayName(true);
            // With no current profile name the label is hidden; otherwise it shows " | " followed
            // by the name, to sit after the page title.
            if (String.IsNullOrEmpty(strDisplayName))
            {
                lblProfileName.Visibility = Visibility.Collapsed;
                return;
            }
            lblProfileName.Text = " | " + strDisplayName;
            lblProfileName.Visibility = Visibility.Visible;
        }

        private void OnListViewDragEnter(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.Move;
        }

        private void OnListViewDrop(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// AUpdateNow true re-reads everything from the device now and clears bFirstLaunch so the
        /// next Loaded runs UpdateControls. False only marks the page as first-launch, so the next
        /// Loaded skips the refresh.
        /// </summary>
        public override void ResetPage(bool AUpdateNow)
        {
            if (AUpdateNow)
            {
                bFirstLaunch = false;
                InitializePage();
                return;
            }
            bFirstLaunch = true;
        }

        public override void ResetDeviceInfo()
        {
        }

        /// <summary>
        /// Fills both lists and all controls from device state with bUpdateUI held true, so control
        /// changes made during setup are not sent back to the device.
        /// </summary>
        private void InitializePage()
        {
            Util.PrintDebug("Lighting InitializePage start");
            bUpdateUI = true;
            InitializeHIDControls();
            bUpdateUI = false;
            Util.PrintDebug("Lighting InitializePage end");
        }

        /// <summary>
        /// Order matters. The lists are built first so checkedActiveSlot and CheckHighLighting can
        /// select rows in them. Then on/off state, active slot and pattern are shown. If neither
        /// list ends up with a selection, the Personal preset is created or refreshed from the
        /// current device state.
        /// </summary>
        private void InitializeHIDControls()
        {
            uploadingCurrentProfiletoListBox();
            bool OnOfMode = hidCtrl.GetCurrentLEDONMode();
            cbLEDONOF.IsChecked = OnOfMode;
            iSlot = hidCtrl.GetCurrentLEDActiveSlot();
            checkedActiveSlot(iSlot);
            int curPattern = hidCtrl.GetCurrentActiveLEDPattern();
            checkedPatternSlot(curPattern);
            SldtestingSpeed.IsSnapToTickEnabled = true;
            // Neither a firmware slot nor a preset matched the device's state, so the state is
            // captured as Personal and that row is shown.
            if (listBox.SelectedIndex < 0 && listBoxSW.SelectedIndex < 0)
            {
                InsertPersonalDatatoLastListBox("Personal");
            }
            UpdateOnOFFMode();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for bindings; nothing happens when no handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public static uint SourceB
        {
            get { return _SourceB; }
            set { _SourceB = value; }
        }

        public static uint SourceA
        {
            get { return _SourceA; }
            set { _SourceA = value; }
        }

        /// <summary>
        /// Applies the preset picked in listBoxSW to the device: it sends the slot name and
        /// settings, then shows the colors read back. On devices with firmware slots only the
        /// selected row shows its install button, and this part runs even during programmatic
        /// changes.
        /// </summary>
        private void MainlightPresertProfile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (bHasFirmwareSlots)
            {
                for (int i = 0; i < Task.GetCount(); i++)
                {
                    Task.ShowInstallButton(i, i == listBoxSW.SelectedIndex ?
                        Visibility.Visible : Visibility.Collapsed);
                }
            }
            // Programmatic selection (bUpdateUI set) stops here, so list rebuilds and highlighting
            // never rewrite the device.
            if (bUpdateUI)
            {
                return;
            }
            int iListIndex = listBoxSW.SelectedIndex;

            // A cleared selection re-derives the highlight from the device's slot name instead of
            // sending anything.
            if (iListIndex == -1)
            {
                CheckHighLighting();
                return;
            }
            // Guards against a row with no matching entry in listLEDProfiles.
            if (iListIndex >= listLEDProfiles.Count)
            {
                Util.PrintDebug("Unknown error!");
                return;
            }
            profiletempName = listLEDProfiles[iListIndex].DisplayName;

            // The short name sent to the device slot, cut to nProfileNameMaxLen. Example: limit 16
            // and a 31-character name send the first 16 characters.
            string tempHardware;// For user to delete profile.
            tempHardware = listLEDProfiles[iListIndex].DisplayName;

            // For CS 7 firmware profile name size limit
            if (listLEDProfiles[iListIndex].DisplayName.Length > nProfileNameMaxLen)
            {
                tempHardware = tempHardware.Substring(0, nProfileNameMaxLen);
            }
            // The title shows the full preset name in upper case, translated when needed, but only
            // while the LEDs are on.
            if (cbLEDONOF.IsChecked == true)
            {
                if (bAlwaysTranslate)
                {
                    lblAudioTitle.Content = MeltazoUtil.GetTranslatedUIString(profiletempName).ToUpper();
                }
                else
                {
                    lblAudioTitle.Content = profiletempName.ToUpper();
                }
            }
            else
            {
                lblAudioTitle.Content = "";
            }

            // Target slot depends on the hardware. PID_3247 uses the current slot. PID_30CA always
            // works in slot 5, switching to it first. Any other hardware uses slot 0.
            if (AudioLibrary.HardwareID == "USB_VID_041E_PID_3247")// Change lighting data to selected profile. 
            {
                iSlot = hidCtrl.GetCurrentLEDActiveSlot();
            }
            else if (AudioLibrary.HardwareID == "USB_VID_041E_PID_30CA")
            {
                iSlot = hidCtrl.GetCurrentLEDActiveSlot();
                if (iSlot != 5)// Only set LED active slot to linkage slot(5)
                {
                    iSlot = 5;
                    hidCtrl.SetCurrentLEDActiveSlot((uint)iSlot);
                }
            }
            else
            {
                iSlot = 0;
            }

            // Name first, then settings, then colors read back so the swatches show what the
            // device now holds.
            hidCtrl.SetCreativeLedSlotProfileName((uint)iSlot, tempHardware);

            hidCtrl.SetLightingUserProfileToSlot((uint)iSlot, listLEDProfiles[iListIndex]);

            GetColorFromHID();

            // A preset with main ID 11 also switches the LEDs off after being applied.
            if (listLEDProfiles[iListIndex].PresetID == "11")
            {
                hidCtrl.SetCurrentLEDONMode(false);
            }
        }

        /// <summary>
        /// Applies a preset by display name and type from outside the page. A factory preset named
        /// "Neutral" (any case) becomes the device's neutral profile with the slot named "Lights
        /// Off". Otherwise the first preset matching name and type is applied like a list
        /// selection. An unknown name does nothing.
        /// </summary>
        public void SetLightingProfile(string AStrProfileName, LEDPresetType ALEDPresetType)
        {
            if (ALEDPresetType == LEDPresetType.PresetTypeFactory
                && String.Equals(AStrProfileName, "Neutral", StringComparison.OrdinalIgnoreCase))
            {
                // This literal is both the slot name sent to the device and the key translated for
                // the title.
                string profileNameStr = "Lights Off";
                lblAudioTitle.Content = MeltazoUtil.GetTranslatedUIString(profileNameStr).ToUpper();

                iSlot = hidCtrl.GetCurrentLEDActiveSlot();
                if (AudioLibrary.HardwareID == "USB_VID_041E_PID_30CA")
                {
                    if (iSlot != 5)// Only set LED active slot to linkage slot(5)
                    {
                        iSlot = 5;
                        hidCtrl.SetCurrentLEDActiveSlot((uint)iSlot);
                    }
                }
                // PID_30CA works in slot 5 as elsewhere; other hardware uses whatever slot is
                // active.
                hidCtrl.SetCreativeLedSlotProfileName((uint)iSlot, profileNameStr);
                hidCtrl.SetNeutralLightingProfileToSlotID((uint)iSlot);

                GetColorFromHID();
            }
            else
            {
                // -1 means not found; the bounds check below then skips the device writes.
                int iListIndex = -1;
                for (int i = 0; i < listLEDProfiles.Count; i++)
                {
                    if (String.Equals(AStrProfileName, listLEDProfiles[i].DisplayName,
                        StringComparison.OrdinalIgnoreCase)
                        && listLEDProfiles[i].PresetType == ALEDPresetType)
                    {
                        iListIndex = i;
                        break;
                    }
                }
                // Unlike the list handler, this path always shows the title, even when the LEDs
                // are off.
                if (iListIndex >= 0 && iListIndex < listLEDProfiles.Count)
                {
                    profiletempName = listLEDProfiles[iListIndex].DisplayName;

                    // Cut to the device's name limit, as in
                    // MainlightPresertProfile_SelectionChanged.
                    string strShortProfileName = listLEDProfiles[iListIndex].DisplayName;
                    // For CS 7 firmware profile name size limit
                    if (listLEDProfiles[iListIndex].DisplayName.Length > nProfileNameMaxLen)
                    {
                        strShortProfileName = strShortProfileName.Substring(0, nProfileNameMaxLen);
                    }

                    lblAudioTitle.Content = MeltazoUtil.GetTranslatedUIString(profiletempName).ToUpper();

                    iSlot = hidCtrl.GetCurrentLEDActiveSlot();						// Change lighting data to selected profile.
                    if (AudioLibrary.HardwareID == "USB_VID_041E_PID_30CA")
                    {
                        if (iSlot != 5)// Only set LED active slot to linkage slot(5)
                        {
                            iSlot = 5;
                            hidCtrl.SetCurrentLEDActiveSlot((uint)iSlot);
                        }
                    }
                    hidCtrl.SetCreativeLedSlotProfileName((uint)iSlot, strShortProfileName);

                    hidCtrl.SetLightingUserProfileToSlot((uint)iSlot, listLEDProfiles[iListIndex]);

                    GetColorFromHID();
                }
            }
        }
        /// <summary>
        /// Lighter refresh used after reloads and on/off callbacks. It shows on/off state, active
        /// slot (which also refreshes pattern controls and highlighting) and cover state, without
        /// rebuilding lists. bUpdateUI is set to false at the end, not restored.
        /// </summary>
        private void UpdateControls()
        {
            bUpdateUI = true;
            bool OnOfMode = hidCtrl.GetCurrentLEDONMode();
            cbLEDONOF.IsChecked = OnOfMode;
            iSlot = hidCtrl.GetCurrentLEDActiveSlot();
            checkedActiveSlot(iSlot);
            hidCtrl.GetCurrentActiveLEDPattern();
            SldtestingSpeed.IsSnapToTickEnabled = true;
            UpdateOnOFFMode();
            bUpdateUI = false;
        }

        /// <summary>
        /// Reports the view through CTGA.SendView; any exception there is swallowed so the page
        /// still loads. The first Loaded only marks the page ready, because the constructor has
        /// already read device state; later ones refresh controls from the device.
        /// </summary>
        private void LightingPg_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                CTGA.SendView("Lighting");
            }
            catch
            {
                // Do nothing
            }
            if (bFirstLaunch)
            {
                bFirstLaunch = false;
                bPageReady = true;
            }
            else
            {
                UpdateControls();
            }
        }

        /// <summary>
        /// Sort order for listLEDProfiles. Any main ID 126 goes after every other preset. Same
        /// type: empty IDs last, then numeric main ID, then numeric sub ID, then display name.
        /// Different types: custom before others, factory before the rest. Example: factory IDs "9"
        /// and "10" compare as numbers, so 9 comes first.
        /// </summary>
        private int ProfileIDComparisonFunction(LEDPresetInfo p1, LEDPresetInfo p2)
        {
            // Put tempory personal profile to bottom of list when opened from menu
            if (p1.PresetID == "126")
            {
                return 1;
            }
            else if (p2.PresetID == "126")
            {
                return -1;
            }
            // IDs are compared as integers, so a non-numeric ID makes int.Parse throw during the
            // sort.
            if (p1.PresetType == p2.PresetType)
            {
                if (String.IsNullOrEmpty(p1.PresetID))
                {
                    return 1;
                }
                else if (String.IsNullOrEmpty(p2.PresetID))
                {
                    return -1;
                }
                if (int.Parse(p1.PresetID.ToString()) > int.Parse(p2.PresetID.ToString()))
                {
                    return 1;
                }
                else if (int.Parse(p1.PresetID.ToString()) < int.Parse(p2.PresetID.ToString()))
                {
                    return -1;
                }
                else
                {
                    if (String.IsNullOrEmpty(p1.SubPresetID))
                    {
                        return 1;
                    }
                    else if (String.IsNullOrEmpty(p2.SubPresetID))
                    {
                        return -1;
                    }
                    if (int.Parse(p1.SubPresetID.ToString()) > int.Parse(p2.SubPresetID.ToString()))
                    {
                        return 1;
                    }
                    else if (int.Parse(p1.SubPresetID.ToString()) < int.Parse(p2.SubPresetID.ToString()))
                    {
                        return -1;
                    }
                    else if (int.Parse(p1.SubPresetID.ToString()) == int.Parse(p2.SubPresetID.ToString()))
                    {
                        // Equal main and sub IDs fall back to display name order so the sort still
                        // gets a result.
                        Util.PrintDebug("Error! Same LED preset ID found!");
                        return p1.DisplayName.CompareTo(p2.DisplayName);
                    }
                }
            }
            else
            {
                // Custom presets go before factory ones, so the user's own presets lead the list.
                if (p1.PresetType == LEDPresetType.PresetTypeCustom)
                {
                    return -1;
                }
                else if (p2.PresetType == LEDPresetType.PresetTypeCustom)
                {
                    return 1;
                }
                else if (p1.PresetType == LEDPresetType.PresetTypeFactory)
                {
                    return -1;
                }
                else if (p2.PresetType == LEDPresetType.PresetTypeFactory)
                {
                    return 1;
                }
            }
            return -1;
        }



        /// <summary>
        /// Device callback for LED on/off. The checkbox and controls are updated under the guard so
        /// the checkbox change is not sent back.
        /// </summary>
        public void CBLEDONOFMode(bool bLEDONOF)
        {
            bUpdateUI = true;
            cbLEDONOF.IsChecked = bLEDONOF;
            UpdateControls();
            bUpdateUI = false;
        }

        /// <summary>
        /// Device callback for an active slot change. It reflects the slot in both lists under the
        /// guard so their selection handlers do nothing.
        /// </summary>
        public void ActiveSlotCtrl(int ActiveSlotMode)
        {
            bUpdateUI = true;
            iSlot = ActiveSlotMode;
            checkedActiveSlot(iSlot);
            bUpdateUI = false;

            Util.PrintDebug("ActiveSlotCtrl, end, Mode = "
                + ActiveSlotMode.ToString()
                + ", bUpdateUI = "
                + bUpdateUI.ToString());
        }

        /// <summary>
        /// Device callback for a pattern change. It ignores its argument and re-reads the active
        /// pattern from the device, then refreshes pattern controls and, for firmware slots 1–4,
        /// that slot row's avatar.
        /// </summary>
        public void ActivepatternCtrl(int ActivepatternMode)
        {
            bUpdateUI = true;
            pattern = hidCtrl.GetCurrentActiveLEDPattern();
            checkedPatternSlot(pattern);
            string imagepath = GetAvatarImageWithPattern(pattern);
            if (bHasFirmwareSlots)
            {
                int curActiveSlot = hidCtrl.GetCurrentLEDActiveSlot();
                // Slots 1–4 map to rows 0–3 of the slot list; slot 5 and slot 0 have no row.
                // Example: slot 3 updates row 2.
                if (curActiveSlot >= 1 && curActiveSlot < 5)
                {
                    UpdateSlotListAvatar(curActiveSlot - 1, imagepath);
                }
            }

            bUpdateUI = false;
            Util.PrintDebug("ActivepatternCtrl, end, bUpdateUI = " + bUpdateUI.ToString());
        }

        /// <summary>
        /// Device callback for a timing change; checkedPatternSlotTiming ignores it unless it is
        /// for the pattern the page shows.
        /// </summary>
        public void ActivepatternTimingCtrl(int ActivepatternMode, int ActivePatternTiming)
        {
            bUpdateUI = true;
            pattern = ActivepatternMode;
            patternTiming = ActivePatternTiming;
            checkedPatternSlotTiming(pattern, patternTiming);
            bUpdateUI = false;
            Util.PrintDebug("ActivepatternTimingCtrl, end, bUpdateUI = " + bUpdateUI.ToString());
        }

        /// <summary>
        /// Device callback for a wave direction change; it stores the values and checks the
        /// matching direction radio button under the guard.
        /// </summary>
        public void ActiveWavepatternDirectionCtrl(int ActivepatternMode, uint ActiveDirectionFlag,
            uint ActiveDirection)
        {
            bUpdateUI = true;
            pattern = ActivepatternMode;
            DirectionFlag = ActiveDirectionFlag;
            Direction = ActiveDirection;
            checkAliveDirectionFlag(DirectionFlag, Direction);
            bUpdateUI = false;
            Util.PrintDebug("ActiveWavepatternDirectionCtrl, end, bUpdateUI = " + bUpdateUI.ToString());
        }

        /// <summary>
        /// Device callback for a slot name change; only the active slot affects which preset row is
        /// highlighted.
        /// </summary>
        public void CBLEDProfileName(uint nSlotIndex)
        {
            bUpdateUI = true;
            if (nSlotIndex == (uint)hidCtrl.GetCurrentLEDActiveSlot())
            {
                CheckHighLighting();
            }
            bUpdateUI = false;
        }

        /// <summary>
        /// Device callback for a slot color change. For the active slot it reloads the swatches
        /// through GetcolorForPersonal. Aurora and ColourCycle have no swatches to update, so they
        /// return at once.
        /// </summary>
        public void CBLEDColor(uint nSlotIndex)
        {
            bUpdateUI = true;
            if (nSlotIndex == (uint)hidCtrl.GetCurrentLEDActiveSlot())
            {
                int pattern = hidCtrl.GetCurrentActiveLEDPattern();
                if (pattern == (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_ColourCycle ||
                    pattern == (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Aurora)
                {
                    bUpdateUI = false;
                    return;
                }
                GetcolorForPersonal((int)nSlotIndex);
            }
            bUpdateUI = false;
        }

        /// <summary>
        /// Device callback for a color pattern change; like CBLEDColor it skips Aurora and
        /// ColourCycle and otherwise reloads colors for the active pattern.
        /// </summary>
        public void CBLEDColorPattern(int LedPattern)
        {
            bUpdateUI = true;
            if (LedPattern == (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_ColourCycle ||
                LedPattern == (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Aurora)
            {
                bUpdateUI = false;
                return;
            }
            GetColorFromHID();
            bUpdateUI = false;
        }

        /// <summary>
        /// Last values received from device callbacks; pattern is also set by ActivepatternCtrl
        /// from a fresh read.
        /// </summary>
        private int pattern;
        private int patternTiming;
        private uint DirectionFlag;
        private uint Direction;
        /// <summary>
        /// Output buffer for the timing reads in the GetTiming methods; each one resets it to 0
        /// before reading.
        /// </summary>
        public uint TimeSpeed;

        /// <summary>
        /// Reads the wave pattern's direction flag and direction from the device and checks the
        /// matching radio button; on a failed read the controls stay as they are.
        /// </summary>
        public void GetLightingDirectonFlagandDirection()
        {
            uint actDirectionFlag = 0;
            uint actDirection = 0;

            if (hidCtrl.GetCurrentActiveLEDPatternDirectionFlag(
                    CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Wave,
                    ref actDirectionFlag, ref actDirection))
            {
                uint uiFlag = actDirectionFlag;
                uint uiDirection = actDirection;

                checkAliveDirectionFlag(uiFlag, uiDirection);
            }
        }

        /// <summary>
        /// Each GetSliderMinMaxStep method loads one pattern's speed range and step into the shared
        /// SldAuroraSpeed slider, which serves every animated pattern. On a failed read the
        /// previous range stays.
        /// </summary>
        public void GetSliderMinMaxStepCycle()
        {
            uint uitMin = 0, uitMax = 0, uitStep = 0;
            if (hidCtrl.GetCurrentActiveLEDPatternMaxMinStep(
                CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_ColourCycle,
                ref uitMin, ref uitMax, ref uitStep))
            {
                // The range is set before the timing value so the value lands inside the new
                // range.
                NotificationOn = true;
                SldAuroraSpeed.Maximum1 = (int)uitMax;
                NotificationOn = true;
                SldAuroraSpeed.Minimum1 = (int)uitMin;
                NotificationOn = true;
                SldAuroraSpeed.Step1 = (int)uitStep;
            }
        }

        public void GetSliderMinMaxStepStatic()
        {
        }

        /// <summary>
        /// Same as GetSliderMinMaxStepCycle, for the Wave pattern's range.
        /// </summary>
        public void GetSliderMinMaxStepWave()
        {
            uint uitMin = 0, uitMax = 0, uitStep = 0;
            if (hidCtrl.GetCurrentActiveLEDPatternMaxMinStep(
                CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Wave,
                ref uitMin, ref uitMax, ref uitStep))
            {
                NotificationOn = true;
                SldAuroraSpeed.Maximum1 = (int)uitMax;
                NotificationOn = true;
                SldAuroraSpeed.Minimum1 = (int)uitMin;
                NotificationOn = true;
                SldAuroraSpeed.Step1 = (int)uitStep;
            }
        }

        /// <summary>
        /// Same as GetSliderMinMaxStepCycle, for the Pulsate pattern's range.
        /// </summary>
        public void GetSliderMinMaxStepPulsate()
        {
            uint uitMin = 0, uitMax = 0, uitStep = 0;
            if (hidCtrl.GetCurrentActiveLEDPatternMaxMinStep(
                CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Pulsate,
                ref uitMin, ref uitMax, ref uitStep))
            {
                NotificationOn = true;
                SldAuroraSpeed.Maximum1 = (int)uitMax;
                NotificationOn = true;
                SldAuroraSpeed.Minimum1 = (int)uitMin;
                NotificationOn = true;
                SldAuroraSpeed.Step1 = (int)uitStep;
            }
        }

        /// <summary>
        /// Same as GetSliderMinMaxStepCycle, for the Blink pattern's range.
        /// </summary>
        public void GetSliderMinMaxStepBlink()
        {
            uint uitMin = 0, uitMax = 0, uitStep = 0;
            if (hidCtrl.GetCurrentActiveLEDPatternMaxMinStep(
                CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Blink,
                ref uitMin, ref uitMax, ref uitStep))
            {
                NotificationOn = true;
                SldAuroraSpeed.Maximum1 = (int)uitMax;
                NotificationOn = true;
                SldAuroraSpeed.Minimum1 = (int)uitMin;
                NotificationOn = true;
                SldAuroraSpeed.Step1 = (int)uitStep;
            }
        }

        /// <summary>
        /// Same as GetSliderMinMaxStepCycle, for the Morph pattern's range.
        /// </summary>
        public void GetSliderMinMaxStepMorph()
        {
            uint uitMin = 0, uitMax = 0, uitStep = 0;
            if (hidCtrl.GetCurrentActiveLEDPatternMaxMinStep(
                CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Morph,
                ref uitMin, ref uitMax, ref uitStep))
            {
                NotificationOn = true;
                SldAuroraSpeed.Maximum1 = (int)uitMax;
                NotificationOn = true;
                SldAuroraSpeed.Minimum1 = (int)uitMin;
                NotificationOn = true;
                SldAuroraSpeed.Step1 = (int)uitStep;
            }
        }

        /// <summary>
        /// Same as GetSliderMinMaxStepCycle, for the Aurora pattern's range.
        /// </summary>
        public void GetSliderMinMaxStepAurora()
        {
            uint uitMin = 0, uitMax = 0, uitStep = 0;
            if (hidCtrl.GetCurrentActiveLEDPatternMaxMinStep(
                CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Aurora,
                ref uitMin, ref uitMax, ref uitStep))
            {
                NotificationOn = true;
                SldAuroraSpeed.Maximum1 = (int)uitMax;
                NotificationOn = true;
                SldAuroraSpeed.Minimum1 = (int)uitMin;
                NotificationOn = true;
                SldAuroraSpeed.Step1 = (int)uitStep;
            }
        }


        /// <summary>
        /// When true the slider runs opposite to the device value: the slider shows Maximum1 minus
        /// the device timing. Example: maximum 10 and device timing 3 show 7.
        /// AuroraSpeed_ValueChanged applies the inverse when writing back.
        /// </summary>
        private bool bReverseSpeed;

        //all related to LED timing/ speed
        public void GetTimingCycle()
        {
            // Reset to 0 so a failed read does not leave an older pattern's timing in the field.
            TimeSpeed = 0;
            if (hidCtrl.GetCurrentActiveLEDPatternTiming(
                                CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_ColourCycle, ref TimeSpeed))
            {
                NotificationOn = true;
                // Guard is held while setting the slider so AuroraSpeed_ValueChanged does not
                // write the value just read back to the device.
                bool bPrevState = bUpdateUI;
                bUpdateUI = true;
                if (bReverseSpeed)
                {
                    SldAuroraSpeed.Value1 = SldAuroraSpeed.Maximum1 - (int)TimeSpeed;
                }
                else
                {
                    SldAuroraSpeed.Value1 = (int)TimeSpeed;
                }
                bUpdateUI = bPrevState;
            }
        }

        public void GetTimingStatic()
        {
        }

        /// <summary>
        /// Same as GetTimingCycle, for the Wave pattern's timing.
        /// </summary>
        public void GetTimingWave()
        {
            TimeSpeed = 0;
            if (hidCtrl.GetCurrentActiveLEDPatternTiming(
                                CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Wave, ref TimeSpeed))
            {
                NotificationOn = true;
                bool bPrevState = bUpdateUI;
                bUpdateUI = true;
                if (bReverseSpeed)
                {
                    SldAuroraSpeed.Value1 = SldAuroraSpeed.Maximum1 - (int)TimeSpeed;
                }
                else
                {
                    SldAuroraSpeed.Value1 = (int)TimeSpeed;
                }
                bUpdateUI = bPrevState;
            }
        }

        /// <summary>
        /// Same as GetTimingCycle, for the Pulsate pattern's timing.
        /// </summary>
        public void GetTimingPulsate()
        {
            TimeSpeed = 0;
            if (hidCtrl.GetCurrentActiveLEDPatternTiming(
                                CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Pulsate, ref TimeSpeed))
            {
                NotificationOn = true;
                bool bPrevState = bUpdateUI;
                bUpdateUI = true;
                if (bReverseSpeed)
                {
                    SldAuroraSpeed.Value1 = SldAuroraSpeed.Maximum1 - (int)TimeSpeed;
                }
                else
                {
                    SldAuroraSpeed.Value1 = (int)TimeSpeed;
                }
                bUpdateUI = bPrevState;
            }
        }

        /// <summary>
        /// Same as GetTimingCycle, for the Blink pattern's timing.
        /// </summary>
        public void GetTimingBlink()
        {
            TimeSpeed = 0;
            if (hidCtrl.GetCurrentActiveLEDPatternTiming(
                                CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Blink, ref TimeSpeed))
            {
                NotificationOn = true;
                bool bPrevState = bUpdateUI;
                bUpdateUI = true;
                if (bReverseSpeed)
                {
                    SldAuroraSpeed.Value1 = SldAuroraSpeed.Maximum1 - (int)TimeSpeed;
                }
                else
                {
                    SldAuroraSpeed.Value1 = (int)TimeSpeed;
                }
                bUpdateUI = bPrevState;
            }
        }

        /// <summary>
        /// Same as GetTimingCycle, for the Morph pattern's timing.
        /// </summary>
        public void GetTimingMorph()
        {
            TimeSpeed = 0;
            if (hidCtrl.GetCurrentActiveLEDPatternTiming(
                                CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Morph, ref TimeSpeed))
            {
                NotificationOn = true;
                bool bPrevState = bUpdateUI;
                bUpdateUI = true;
                if (bReverseSpeed)
                {
                    SldAuroraSpeed.Value1 = SldAuroraSpeed.Maximum1 - (int)TimeSpeed;
                }
                else
                {
                    SldAuroraSpeed.Value1 = (int)TimeSpeed;
                }
                bUpdateUI = bPrevState;
            }
        }

        /// <summary>
        /// Same as GetTimingCycle, for the Aurora pattern's timing.
        /// </summary>
        public void GetTimingAurora()
        {
            TimeSpeed = 0;
            if (hidCtrl.GetCurrentActiveLEDPatternTiming(
                                CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Aurora, ref TimeSpeed))
            {
                NotificationOn = true;
                bool bPrevState = bUpdateUI;
                bUpdateUI = true;
                if (bReverseSpeed)
                {
                    SldAuroraSpeed.Value1 = SldAuroraSpeed.Maximum1 - (int)TimeSpeed;
                }
                else
                {
                    SldAuroraSpeed.Value1 = (int)TimeSpeed;
                }
                bUpdateUI = bPrevState;
            }
        }

        /// <summary>
        /// Turns the device's wave flag and direction into the stored indexes and the four radio
        /// buttons. Flag 0 is loop and 1 is bounce; direction 1 is left-to-right and 2 is
        /// right-to-left. Example: flag 1 and direction 2 check BounceLeft. Other values leave the
        /// stored indexes unchanged and uncheck all four buttons.
        /// </summary>
        public void checkAliveDirectionFlag(uint Dflag, uint DDirection)
        {
            if (Dflag == 0x00) //loop
            {
                Dflagindex = DirectionFlagIndex.Loop;
                switch (DDirection)
                {
                    case 1: //left to right
                        Dindex = DirectionIndex.LeftToRight;
                        break;
                    case 2: //right to left
                        Dindex = DirectionIndex.RightToLeft;
                        break;
                    default:
                        break;
                }
            }

            if (Dflag == 0x01) //bounce
            {
                Dflagindex = DirectionFlagIndex.Bounce;
                switch (DDirection)
                {
                    case 1:
                        Dindex = DirectionIndex.LeftToRight;
                        break;
                    case 2:
                        Dindex = DirectionIndex.RightToLeft;
                        break;
                    default:
                        break;
                }
            }

            // Each button is set to true or false, so exactly one is checked for a known pair and
            // none for an unknown one.
            RadioButton_LoopRight.IsChecked = (Dflag == 0x00) && (DDirection == 0x01);
            RadioButton_LoopLeft.IsChecked = (Dflag == 0x00) && (DDirection == 0x02);
            RadioButton_BounceRight.IsChecked = (Dflag == 0x01) && (DDirection == 0x01);
            RadioButton_BounceLeft.IsChecked = (Dflag == 0x01) && (DDirection == 0x02);
        }

        /// <summary>
        /// Shows the on/off state only while the lighting grid is visible. When off, the cover
        /// rectangles block the pattern and slot panels, the checkbox reads "Off" and the title is
        /// cleared.
        /// </summary>
        private void UpdateOnOFFMode()
        {
            if (gridLighting.Visibility == Visibility.Visible)
            {
                CheckLightingMainPic();
                // The covers hide when the LEDs are on, so controls are only usable then.
                rectCoverMultiband.Visibility = cbLEDONOF.IsChecked == true ?
                   Visibility.Collapsed : Visibility.Visible;
                rectCoverMultibandSL1.Visibility = cbLEDONOF.IsChecked == true ?
                   Visibility.Collapsed : Visibility.Visible;
                rectCoverMultibandSL2.Visibility = cbLEDONOF.IsChecked == true ?
                   Visibility.Collapsed : Visibility.Visible;
                rectCoverMultibandSL3.Visibility = cbLEDONOF.IsChecked == true ?
                   Visibility.Collapsed : Visibility.Visible;
                rectCoverMultibandSL4.Visibility = cbLEDONOF.IsChecked == true ?
                   Visibility.Collapsed : Visibility.Visible;
                string tempCBcontent = (cbLEDONOF.IsChecked == true) ?
                   MeltazoUtil.GetResourceString("resStrOn") : MeltazoUtil.GetResourceString("resStrOff");
                cbLEDONOF.Content = tempCBcontent;

                if (cbLEDONOF.IsChecked != true)
                {
                    lblAudioTitle.Content = "";
                }
            }
        }
        /// <summary>
        /// Decides which row to highlight from the name stored in the device's active slot. If a
        /// firmware slot row is selected, presets are deselected and the slot name is shown.
        /// Otherwise it selects the first preset whose lower-cased name, cut to nProfileNameMaxLen,
        /// equals the slot name in any case. It selects nothing if none matches.
        /// </summary>
        public void CheckHighLighting()
        {
            iSlot = hidCtrl.GetCurrentLEDActiveSlot();
            string profileNameFromHid = "";
            string profileName = "";
            // A failed read leaves profileName empty, which can only match a preset with an empty
            // name.
            if (hidCtrl.GetCreativeLedSlotProfileName((uint)iSlot, ref profileNameFromHid))
            {
                profileName = profileNameFromHid;
            }
            Util.PrintDebug("CheckHighLighting(), GetCreativeLedSlotProfileName=" + profileName);

            // A selected firmware slot takes priority, and the two lists never both show a
            // selection.
            if (listBox.Items.Count > 0 && listBox.SelectedIndex >= 0)
            {
                listBoxSW.SelectedIndex = -1;
                if (cbLEDONOF.IsChecked == true)
                {
                    if (bAlwaysTranslate)
                    {
                        lblAudioTitle.Content = MeltazoUtil.GetTranslatedUIString(profileName).ToUpper();
                    }
                    else
                    {
                        lblAudioTitle.Content = profileName.ToUpper();
                    }
                }
                else
                {
                    lblAudioTitle.Content = "";
                }
                return;
            }

            // Stays empty when nothing matches, so the title becomes the translation of an empty
            // string.
            string checkingString = "";
            // To set listBox1;
            for (int i = 0; i < listLEDProfiles.Count; i++)
            {
                cutlength = listLEDProfiles[i].DisplayName.Length;
                string currentProfileName = listLEDProfiles[i].DisplayName.ToLower();
                // Example: limit 16 and a longer preset name compare only its first 16 characters,
                // as they were stored in the slot.
                if (cutlength > nProfileNameMaxLen)
                {
                    cutString = currentProfileName.Substring(0, nProfileNameMaxLen);
                }
                else
                {
                    cutString = currentProfileName;
                }

                if (cutString.ToLower() == profileName.ToLower())
                {
                    // The row is selected only if listBoxSW has that index, and under the guard so
                    // the preset is not applied again.
                    if (listBoxSW.Items.Count > 0 && listBoxSW.Items.Count > i)
                    {
                        bool bPrevState = bUpdateUI;
                        bUpdateUI = true;
                        listBoxSW.SelectedIndex = i;
                        checkingString = currentProfileName;
                        if (i >= 0)
                            listBoxSW.ScrollIntoView(listBoxSW.Items[i]);
                        bUpdateUI = bPrevState;
                    }
                    bProfileInList = true;
                    break;
                }
                else
                {
                    bProfileInList = false;
                }
            }
            // No preset matched, so any stale selection is cleared without firing a device write.
            if (bProfileInList == false)
            {
                bool bPrevState = bUpdateUI;
                bUpdateUI = true;
                listBoxSW.SelectedIndex = -1;
                bUpdateUI = bPrevState;
            }

            // The title uses the matched name lower-cased, then translated and upper-cased.
            if (cbLEDONOF.IsChecked == true)
            {
                lblAudioTitle.Content = MeltazoUtil.GetTranslatedUIString(checkingString).ToUpper();
            }
            else
            {
                lblAudioTitle.Content = "";
            }
        }
        
        /// <summary>
        /// Reflects active slot i in the lists and controls. Slots 1–4 select row i-1 of the
        /// firmware list and clear the preset selection. Slot 5 clears the firmware selection and
        /// leaves the preset choice to CheckHighLighting. For all five it reloads colors, pattern
        /// controls and the title. Any other value just clears the firmware selection.
        /// </summary>
        public void checkedActiveSlot(int i)
        {
            Util.PrintDebug("checkedActiveSlot, i = " + i.ToString());
            if (i >= 1 && i <= 5)
            {
                if (i == 5)
                {
                    listBox.SelectedIndex = -1;
                }
                else
                {
                    // Example: slot 3 selects firmware row 2.
                    listBox.SelectedIndex = i - 1;
                    listBoxSW.SelectedIndex = -1;
                }
                GetColorFromHID();

                // The slot number is cast straight to ActiveSlotIndex, so the enum values must
                // match device slot numbers.
                activeSlotindex = (ActiveSlotIndex)i;

                int pattern = hidCtrl.GetCurrentActiveLEDPattern();
                checkedPatternSlot(pattern);

                // The slot name is read separately here; the title below overrides the one
                // CheckHighLighting set.
                string profileName = "";
                hidCtrl.GetCreativeLedSlotProfileName((uint)i, ref profileName);

                CheckHighLighting();
                if (cbLEDONOF.IsChecked == true)
                {
                    // Do translation only when needed
                    if (bAlwaysTranslate)
                    {
                        lblAudioTitle.Content = MeltazoUtil.GetTranslatedUIString(profileName).ToUpper();
                    }
                    else
                    {
                        lblAudioTitle.Content = profileName.ToUpper();
                    }
                }
                else
                {
                    lblAudioTitle.Content = "";
                }
            }
            else
            {
                listBox.SelectedIndex = -1;
            }
            // With no firmware row selected, the preset highlight is worked out again from the
            // slot name.
            if (listBox.SelectedIndex < 0)
            {
                CheckHighLighting();
            }
            Util.PrintDebug("listBox.SelectedIndex = " + listBox.SelectedIndex);
        }




        /// <summary>
        /// Shows a timing the device reported, only when pattern equals the pattern the page
        /// displays. Animated patterns get the shared speed slider set to Timing; Static shows the
        /// static speed control. The guard keeps the slider change from going back to the device
        /// and is restored at the end.
        /// </summary>
        public void checkedPatternSlotTiming(int pattern, int Timing)
        {
            // Reports for a pattern the page is not showing are ignored, so they do not move the
            // shared slider.
            if (activePatternindex != (ActivePattenIndex)pattern)
            {
                return;
            }
            bool bPrevState = bUpdateUI;
            bUpdateUI = true;
            Util.PrintDebug("***** checkedPatternSlotTiming, bUpdateUI=" + bUpdateUI);

            switch (pattern)
            {
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_ColourCycle:
                    StaticSpeed.Visibility = Visibility.Hidden;
                    AuroraSpeed.Visibility = Visibility.Visible;
                    bFirstClick = 1;
                    NotificationOn = true;
                    bUpdateUI = true;
                    SldAuroraSpeed.Value1 = Timing;
                    SldAuroraSpeed.ValueText = Timing.ToString();
                    break;
                // Static has no speed, so only the text of the hidden slider changes.
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static:
                    StaticSpeed.Visibility = Visibility.Visible;
                    AuroraSpeed.Visibility = Visibility.Hidden;
                    SldAuroraSpeed.ValueText = Timing.ToString();
                    break;
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Wave:
                    StaticSpeed.Visibility = Visibility.Hidden;
                    AuroraSpeed.Visibility = Visibility.Visible;
                    bFirstClick = 1;
                    NotificationOn = true;
                    bUpdateUI = true;
                    SldAuroraSpeed.Value1 = Timing;
                    SldAuroraSpeed.ValueText = Timing.ToString();
                    break;
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Pulsate:
                    StaticSpeed.Visibility = Visibility.Hidden;
                    AuroraSpeed.Visibility = Visibility.Visible;
                    bFirstClick = 1;
                    NotificationOn = true;
                    bUpdateUI = true;
                    SldAuroraSpeed.Value1 = Timing;
                    SldAuroraSpeed.ValueText = Timing.ToString();
                    break;
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Blink:
                    StaticSpeed.Visibility = Visibility.Hidden;
                    AuroraSpeed.Visibility = Visibility.Visible;
                    bFirstClick = 1;
                    NotificationOn = true;
                    bUpdateUI = true;
                    SldAuroraSpeed.Value1 = Timing;
                    SldAuroraSpeed.ValueText = Timing.ToString();
                    break;
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Morph:
                    StaticSpeed.Visibility = Visibility.Hidden;
                    AuroraSpeed.Visibility = Visibility.Visible;
                    bFirstClick = 1;
                    NotificationOn = true;
                    bUpdateUI = true;
                    SldAuroraSpeed.Value1 = Timing;
                    SldAuroraSpeed.ValueText = Timing.ToString();
                    break;
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Aurora:
                    StaticSpeed.Visibility = Visibility.Hidden;
                    AuroraSpeed.Visibility = Visibility.Visible;
                    bFirstClick = 1;
                    NotificationOn = true;
                    bUpdateUI = true;
                    SldAuroraSpeed.Value1 = Timing;
                    SldAuroraSpeed.ValueText = Timing.ToString();
                    break;

            }
            bUpdateUI = bPrevState;
        }

        /// <summary>
        /// Shows the multi-group swatch panel that fits the hardware. PID_3247 uses the
        /// seven-swatch panel and PID_30CA the eight-swatch panel. Any other visibility hides or
        /// collapses both. For other hardware a Visible request leaves both unchanged.
        /// </summary>
        private void ShowDefaultColorPicker(Visibility AVisibility)
        {
            // This is a hack to work around the fact this device has 8 groups, hopefully temporarily
            if (Visibility.Visible == AVisibility)
            {
                // Only one of the two panels is ever made visible, so the swatches never overlap.
                if (AudioLibrary.HardwareID == "USB_VID_041E_PID_3247")
                {
                    DefaultColor.Visibility = Visibility.Visible;
                    Default8Color.Visibility = Visibility.Hidden;
                }
                else if (AudioLibrary.HardwareID == "USB_VID_041E_PID_30CA")
                {
                    DefaultColor.Visibility = Visibility.Hidden;
                    Default8Color.Visibility = Visibility.Visible;
                }
            }
            else
            {
                // Hiding applies to both panels, so a pattern without swatches shows neither.
                DefaultColor.Visibility = AVisibility;
                Default8Color.Visibility = AVisibility;
            }
        }

        /// <summary>
        /// Same logic as ShowDefaultColorPicker, for the NoDefault panels shown by patterns without
        /// editable colors, such as Aurora and ColourCycle.
        /// </summary>
        private void ShowNoDefaultColorPicker(Visibility AVisibility)
        {
            // This is a hack to work around the fact this device has 8 groups, hopefully temporarily
            if (Visibility.Visible == AVisibility)
            {
                if (AudioLibrary.HardwareID == "USB_VID_041E_PID_3247")
                {
                    NoDefaultColor.Visibility = Visibility.Visible;
                    NoDefault8Color.Visibility = Visibility.Hidden;
                }
                else if (AudioLibrary.HardwareID == "USB_VID_041E_PID_30CA")
                {
                    NoDefaultColor.Visibility = Visibility.Hidden;
                    NoDefault8Color.Visibility = Visibility.Visible;
                }
            }
            else
            {
                NoDefaultColor.Visibility = AVisibility;
                NoDefault8Color.Visibility = AVisibility;
            }
        }

        /// <summary>
        /// Sets controls for a device pattern code. It checks the pattern's radio button, swaps the
        /// speed control, chooses the color panel, loads the slider range and timing and shows the
        /// direction panel. It records the pattern in activePatternindex. Blink and Morph change
        /// nothing, and Static leaves the radio choice to GetColorFromHID.
        /// </summary>
        public void checkedPatternSlot(int pattern)
        {
            switch (pattern)
            {
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_ColourCycle:
                    CyclePattern.IsChecked = true;
                    StaticSpeed.Visibility = Visibility.Hidden;
                    AuroraSpeed.Visibility = Visibility.Visible;
                    ShowDefaultColorPicker(Visibility.Collapsed);
                    SoloColor.Visibility = Visibility.Hidden;

                    ShowNoDefaultColorPicker(Visibility.Visible);

                    // Range is loaded before timing so the slider value falls inside the new
                    // range.
                    GetSliderMinMaxStepCycle();
                    GetTimingCycle();
                    activePatternindex = ActivePattenIndex.ColourCycle;
                    DefaultDirection.Visibility = Visibility.Visible;
                    WaveDirection.Visibility = Visibility.Hidden;
                    break;
                // Static picks Solo or multi-group in GetColorFromHID from the device's group
                // count, so no radio is checked here.
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static:
                    StaticSpeed.Visibility = Visibility.Visible;
                    AuroraSpeed.Visibility = Visibility.Hidden;
                    ShowNoDefaultColorPicker(Visibility.Collapsed);
                    NotificationOn = true;
                    GetSliderMinMaxStepStatic();
                    bFirstClick = 1;
                    NotificationOn = true;
                    GetTimingStatic();
                    activePatternindex = ActivePattenIndex.Static;
                    DefaultDirection.Visibility = Visibility.Visible;
                    WaveDirection.Visibility = Visibility.Hidden;
                    GetColorFromHID();
                    break;
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Wave:
                    WavePattern.IsChecked = true;
                    StaticSpeed.Visibility = Visibility.Hidden;
                    AuroraSpeed.Visibility = Visibility.Visible;
                    ShowDefaultColorPicker(Visibility.Visible);
                    SoloColor.Visibility = Visibility.Hidden;
                    ShowNoDefaultColorPicker(Visibility.Collapsed);
                    NotificationOn = true;
                    GetSliderMinMaxStepWave();
                    bFirstClick = 1;
                    NotificationOn = true;
                    GetTimingWave();
                    activePatternindex = ActivePattenIndex.Wave;
                    // Only Wave shows direction radios, so only Wave reads direction from the
                    // device.
                    GetLightingDirectonFlagandDirection();
                    DefaultDirection.Visibility = Visibility.Hidden;
                    WaveDirection.Visibility = Visibility.Visible;
                    GetColorFromHID();
                    break;
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Pulsate:
                    PulsatePattern.IsChecked = true;
                    StaticSpeed.Visibility = Visibility.Hidden;
                    AuroraSpeed.Visibility = Visibility.Visible;
                    ShowDefaultColorPicker(Visibility.Visible);
                    SoloColor.Visibility = Visibility.Hidden;
                    ShowNoDefaultColorPicker(Visibility.Collapsed);
                    NotificationOn = true;
                    GetSliderMinMaxStepPulsate();
                    bFirstClick = 1;
                    NotificationOn = true;
                    GetTimingPulsate();
                    activePatternindex = ActivePattenIndex.Pulsate;
                    DefaultDirection.Visibility = Visibility.Visible;
                    WaveDirection.Visibility = Visibility.Hidden;
                    GetColorFromHID();
                    break;
                // No controls change for Blink or Morph, so activePatternindex keeps its previous
                // value.
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Blink:
                    break;
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Morph:
                    break;
                // Aurora shows no editable swatches, so the NoDefault panel is used and no colors
                // are read.
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Aurora:
                    AuroraPattern.IsChecked = true;
                    StaticSpeed.Visibility = Visibility.Hidden;
                    AuroraSpeed.Visibility = Visibility.Visible;
                    ShowDefaultColorPicker(Visibility.Collapsed);
                    SoloColor.Visibility = Visibility.Hidden;
                    ShowNoDefaultColorPicker(Visibility.Visible);
                    NotificationOn = true;
                    GetSliderMinMaxStepAurora();
                    bFirstClick = 1;
                    NotificationOn = true;
                    GetTimingAurora();
                    activePatternindex = ActivePattenIndex.Aurora;
                    DefaultDirection.Visibility = Visibility.Visible;
                    WaveDirection.Visibility = Visibility.Hidden;
                    break;
            }
        }

        /// <summary>
        /// Appends one row to listBoxSW through the static Task list and binds the returned
        /// collection. Callers must insert in listLEDProfiles order to keep rows aligned.
        /// </summary>
        private void InsertDatatoListBox(string name, string imagepath, Visibility VS)
        {
            tak.ImagePath = imagepath;
            // The image path passes through the shared tak item before being handed to
            // Task.AddMyItem.
            tasks = Task.AddMyItem(name, tak.ImagePath, VS);
            listBoxSW.ItemsSource = tasks;
        }

        /// <summary>
        /// Brings the Personal preset in line with the device's current settings after a user
        /// change. It updates or adds the Personal row and rewrites its XML. It names the working
        /// slot "Personal" (slot 5 on PID_30CA) and highlights that row. The name argument is not
        /// used; the name is always "Personal".
        /// </summary>
        private void InsertPersonalDatatoLastListBox(string name)
        {
            // The name is stored in a field because the slot name and title below use it too.
            temp = "Personal";
            // An existing row only gets a new avatar, since its name and position are fixed.
            if (PersonalProfileExit)
            {
                int tempPattern = hidCtrl.GetCurrentActiveLEDPattern();
                string tempImagePath = GetAvatarImageWithPattern(tempPattern);

                tak.ImagePath = tempImagePath;
                // The avatar follows the device's active pattern, so the Personal row's icon
                // matches the lighting.
                tasks = Task.UpdatePersonalItem(tak.ImagePath);

                // Personal is the last row, so the count is its position plus one.
                MyList = Task.CountNum();
                PersonalCount = MyList.Count; // I check count number because last item is personal profile every time.

                // Each change rewrites Personal.xml from the live state; SavingPersonalXMl also
                // rebuilds listBoxSW.
                SavingPersonalXMl();
            }
            else
            {
                int tempPattern = hidCtrl.GetCurrentActiveLEDPattern();
                string tempImagePath = GetAvatarImageWithPattern(tempPattern);

                tak.ImagePath = tempImagePath;
                tak.LightingDeleteButtonVisibility = Visibility.Collapsed; // personal profile can not delete.

                // The Personal row is added at the end with no delete button.
                tasks = Task.AddPersonalItem(temp, tak.ImagePath, tak.LightingDeleteButtonVisibility);// Item is add to last
                listBoxSW.ItemsSource = tasks;
                // Set so later calls update this row instead of adding another.
                PersonalProfileExit = true;

                MyList = Task.CountNum();
                PersonalCount = MyList.Count;

                SavingPersonalXMl();
            }
            iSlot = hidCtrl.GetCurrentLEDActiveSlot();
            // PID_30CA edits happen in slot 5, so it is activated before being renamed.
            if (AudioLibrary.HardwareID == "USB_VID_041E_PID_30CA")
            {
                iSlot = hidCtrl.GetCurrentLEDActiveSlot();					// Change lighting data to selected profile.
                if (iSlot != 5)// Only set LED active slot to linkage slot(5)
                {
                    iSlot = 5;
                    hidCtrl.SetCurrentLEDActiveSlot((uint)iSlot);
                }
            }
            // Naming the slot "Personal" lets CheckHighLighting match the Personal row by name
            // below.
            hidCtrl.SetCreativeLedSlotProfileName((uint)iSlot, temp);
            if (cbLEDONOF.IsChecked == true)
            {
                lblAudioTitle.Content = MeltazoUtil.GetTranslatedUIString(temp).ToUpper();
            }
            else
            {
                lblAudioTitle.Content = "";
            }

            listBoxSW.ItemsSource = tasks;
            // The saved file rebuilt the list, so the selection is worked out again from the new
            // slot name.
            CheckHighLighting();
        }

        /// <summary>
        /// Values captured by GetAvatarImageWithPatternForPersonal: slider speed as text (empty for
        /// Static), the avatar path and the slot's pattern code.
        /// </summary>
        string currentpersonalSpeed;
        string CurrentPersonalImage;
        int Personalpattern = 0;
        private string temp;

        /// <summary>
        /// Returns the avatar path for a pattern and fills the fields used to build a saved preset:
        /// pattern index, avatar file name, wave direction strings and slider speed. Static chooses
        /// Solo or Mood from NumColorGroup as last read. An unknown pattern returns "" and leaves
        /// the fields as they were.
        /// </summary>
        private string GetAvatarImageWithPatternForPersonal(int APattern)
        {
            string strImage = "";
            switch (APattern)
            {
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_ColourCycle:
                    strImage = "/Images/LightingImage/Cycle.png";
                    activePatternindexForPersonal = ActivePattenIndex.ColourCycle;
                    CurrentImageJPGName = "Cycle.png";
                    dFlagePersonal = "";
                    dDirectionPersonal = "";
                    // Speed comes from the slider rather than the device, so it matches what the
                    // page shows.
                    currentpersonalSpeed = SldAuroraSpeed.Value1.ToString();
                    break;
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static:
                    // NumColorGroup of 1 means the solo static look; other counts save the Mood
                    // avatar.
                    if (NumColorGroup == 1)
                    {
                        strImage = "/Images/LightingImage/Solo.png";
                        CurrentImageJPGName = "Solo.png";
                    }
                    else
                    {
                        strImage = "/Images/LightingImage/Mood.png";
                        CurrentImageJPGName = "Mood.png";
                    }
                    activePatternindexForPersonal = ActivePattenIndex.Static;
                    dFlagePersonal = "";
                    dDirectionPersonal = "";
                    currentpersonalSpeed = "";
                    break;
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Wave:
                    strImage = "/Images/LightingImage/Wave.png";
                    activePatternindexForPersonal = ActivePattenIndex.Wave;
                    CurrentImageJPGName = "Wave.png";
                    // On a failed read the direction strings keep their previous values.
                    if (hidCtrl.GetCurrentActiveLEDPatternDirectionFlag(
                        CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Wave,
                        ref dFlagePersonalU, ref dDirectionPersonalU))
                    {
                        dFlagePersonal = dFlagePersonalU.ToString();
                        dDirectionPersonal = dDirectionPersonalU.ToString();
                    }
                    currentpersonalSpeed = SldAuroraSpeed.Value1.ToString();
                    break;
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Pulsate:
                    strImage = "/Images/LightingImage/Pulsate.png";
                    activePatternindexForPersonal = ActivePattenIndex.Pulsate;
                    CurrentImageJPGName = "Pulsate.png";
                    dFlagePersonal = "";
                    dDirectionPersonal = "";
                    currentpersonalSpeed = SldAuroraSpeed.Value1.ToString();
                    break;
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Morph:
                    strImage = "/Images/LightingImage/Mood.png";
                    activePatternindexForPersonal = ActivePattenIndex.Morph;
                    CurrentImageJPGName = "Mood.png";
                    dFlagePersonal = "";
                    dDirectionPersonal = "";
                    currentpersonalSpeed = SldAuroraSpeed.Value1.ToString();
                    break;
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Aurora:
                    strImage = "/Images/LightingImage/Aurora.png";
                    activePatternindexForPersonal = ActivePattenIndex.Aurora;
                    CurrentImageJPGName = "Aurora.png";
                    dFlagePersonal = "";
                    dDirectionPersonal = "";
                    currentpersonalSpeed = SldAuroraSpeed.Value1.ToString();
                    break;
            }
            return strImage;
        }

        /// <summary>
        /// Reads a slot's pattern and colors into the fields that SaveLightingProfile and
        /// SavingPersonalXMl copy into a new preset. Call it before building the preset.
        /// </summary>
        public void GetAllCurrentValue(int nSlotIndex)
        {
            // The pattern is read for the given slot, which can differ from the active pattern
            // shown on the page.
            Personalpattern = hidCtrl.GetLEDPatternBySlotIndex((uint)nSlotIndex);
            CurrentPersonalImage = GetAvatarImageWithPatternForPersonal(Personalpattern);
            GetcolorForPersonal(nSlotIndex);
        }
        private int LastSlectedProfileInSlot4 = 0;
        /// <summary>
        /// Appends one firmware slot row through the static Task1 list and binds the returned
        /// collection to listBox.
        /// </summary>
        private void InsertDatatoCurrentSlotListBox(string name, string imagepath)
        {
            tak1.ImagePath = imagepath;
            tasksCurrentSlotListBox = Task1.AddMyItem(name, tak1.ImagePath);
            listBox.ItemsSource = tasksCurrentSlotListBox;
        }

        /// <summary>
        /// Replaces the avatar of slot row ASlotIndex, which is the slot number minus 1, and
        /// rebinds the list.
        /// </summary>
        private void UpdateSlotListAvatar(int ASlotIndex, string imagepath)
        {
            tak1.ImagePath = imagepath;
            tasksCurrentSlotListBox = Task1.UpdateMyItem(ASlotIndex, tak1.ImagePath);
            listBox.ItemsSource = tasksCurrentSlotListBox;
        }

        /// <summary>
        /// Picks the list avatar for a device pattern code. Static queries the device's group
        /// count, which also updates NumColorGroup, and chooses Solo for 1 group and Mood
        /// otherwise. Wave also sets activePatternindexForPersonal. Unknown codes get the "none"
        /// image.
        /// </summary>
        private string GetAvatarImageWithPattern(int APattern)
        {
            string strImage = "";
            switch (APattern)
            {
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_ColourCycle:
                    strImage = "/Images/LightingImage/Cycle.png";
                    break;
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static:
                    // The group count is read on each call, so this method also refreshes
                    // NumColorGroup for later saves.
                    hidCtrl.GetLEDGroupNum(CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static, ref NumColorGroup);
                    if (NumColorGroup == 1)
                    {
                        strImage = "/Images/LightingImage/Solo.png";
                    }
                    else
                    {
                        strImage = "/Images/LightingImage/Mood.png";
                    }
                    break;
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Wave:
                    strImage = "/Images/LightingImage/Wave.png";
                    activePatternindexForPersonal = ActivePattenIndex.Wave;
                    break;
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Pulsate:
                    strImage = "/Images/LightingImage/Pulsate.png";
                    break;
                case 2:
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Blink:
                    
                    break;
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Morph:
                    strImage = "/Images/LightingImage/Mood.png";
                    break;
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Aurora:
                    strImage = "/Images/LightingImage/Aurora.png";
                    break;
                // Codes not listed above fall back to the "none" button image so every row still
                // has an icon.
                default:
                    strImage = "/Images/LightingImage/but30_light_none_off.png";
                    break;
            }
            return strImage;
        }

        /// <summary>
        /// Chooses the device picture from the hardware ID and on/off state. PID_3247 also uses the
        /// side bar state to pick a short or long picture. Other hardware IDs leave the picture
        /// unchanged.
        /// </summary>
        public void CheckLightingMainPic()
        {
            // A null hardware ID leaves the picture as it is.
            if (AudioLibrary.HardwareID != null)
            {
                switch (AudioLibrary.HardwareID)
                {
                    case "USB_VID_041E_PID_30E3":		// Used to be Katana
                        break;
                    case "USB_VID_041E_PID_30CA":
                        // The resource key is picked by whether the LED checkbox is on.
                        ProfileImgae.Source = MeltazoUtil.GetResourceImageBrush(
                           cbLEDONOF.IsChecked == true ? "ProPicOn" : "ProOff");
                        break;
                    case "USB_VID_041E_PID_3247":		// new
                        // No brushes for Katana on dark/light theme yet
                        if (mainWin.SideBarExtended.Visibility == Visibility.Visible)
                        {
                            // Side bar shown means less width, so the short picture is used.
                            ProfileImgae.Source = MeltazoUtil.GetResourceImageBrush(
                               cbLEDONOF.IsChecked == true ? "KatanaShortOn" : "KatanaShortOff");
                        }
                        else
                        {
                            ProfileImgae.Source = MeltazoUtil.GetResourceImageBrush(
                               cbLEDONOF.IsChecked == true ? "KatanaLongOn" : "KatanaLongOff");
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Sends the checkbox state, treating unchecked and indeterminate as off.
        /// </summary>
        private void btnLEDOnOf_Click(object sender, RoutedEventArgs e)
        {
            bool ONOF = cbLEDONOF.IsChecked == true;
            SetLEDOnOFF(ONOF);
        }

        /// <summary>
        /// Writes on/off to the device, captures the new state into the Personal preset, then
        /// refreshes the covers and labels.
        /// </summary>
        public void SetLEDOnOFF(bool bOn)
        {
            
            hidCtrl.SetCurrentLEDONMode(bOn);
         
            // Switching on or off counts as a user change, so Personal is rewritten too.
            InsertPersonalDatatoLastListBox("Personal");
            UpdateOnOFFMode();
        }
        /// <summary>
        /// Sets CurrentProfileImage to the button image for a pattern, used when a slot row is
        /// rebuilt after an install. Static reads the group count from the device to choose Solo or
        /// Mood. Blink, Morph and unknown codes keep the previous image.
        /// </summary>
        public void ChoosingImageForProfileDepfendOnPattern(int LightingPattern)
        {
            switch (LightingPattern)
            {
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_ColourCycle:
                    CurrentProfileImage = ImageCycle;
                    break;
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static:
                    // The group count read here also updates NumColorGroup.
                    hidCtrl.GetLEDGroupNum(CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static, ref NumColorGroup);
                    if (NumColorGroup == 1)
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
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Blink:
                    break;
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Morph:
                    break;
                case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Aurora:
                    CurrentProfileImage = ImageAurora;
                    break;
                default:
                    break;
            }}
       

        private void cbAutoStandby_Click(object sender, RoutedEventArgs e)
        {
        }

        //each time when click install button it will show a menu layer it easy to save  the profile to certain slot
        private void btnProfileItemInstall_Click(object sender, RoutedEventArgs e)
        {
            // Opens a menu for installing the selected preset into firmware slots 1–4; nothing
            // happens without a valid selection or on hardware without firmware slots.
            int curIndex = listBoxSW.SelectedIndex;
            if (curIndex < 0 || curIndex >= listLEDProfiles.Count)
            {
                return;
            }
            if (bHasFirmwareSlots)
            {
                ContextMenu cm = new ContextMenu();
                MenuItem mi0 = new MenuItem();
                MenuItem mi1 = new MenuItem();
                MenuItem mi2 = new MenuItem();
                MenuItem mi3 = new MenuItem();
                mi0.Click += new RoutedEventHandler(menuItemSaveToSlot0_Click);
                mi1.Click += new RoutedEventHandler(menuItemSaveToSlot1_Click);
                mi2.Click += new RoutedEventHandler(menuItemSaveToSlot2_Click);
                mi3.Click += new RoutedEventHandler(menuItemSaveToSlot3_Click);
                mi0.Style = MeltazoUtil.GetResourceStyle("OptionComboBoxMenuItemStyle");
                mi1.Style = MeltazoUtil.GetResourceStyle("OptionComboBoxMenuItemStyle");
                mi2.Style = MeltazoUtil.GetResourceStyle("OptionComboBoxMenuItemStyle");
                mi3.Style = MeltazoUtil.GetResourceStyle("OptionComboBoxMenuItemStyle");
                // With fewer than four slot rows the items use generic labels; otherwise each
                // label names the slot's current preset it will replace.
                if (Task1.GetCount() < 4)
                {
                    mi0.Header = MeltazoUtil.GetResourceString("resStrSaveToSlot1");
                    mi1.Header = MeltazoUtil.GetResourceString("resStrSaveToSlot2");
                    mi2.Header = MeltazoUtil.GetResourceString("resStrSaveToSlot3");
                    mi3.Header = MeltazoUtil.GetResourceString("resStrSaveToSlot4");
                }
                else
                {
                    mi0.Header = string.Format(MeltazoUtil.GetResourceString("resStrInstallNReplace"), Task1.GetProfileName(0));
                    mi1.Header = string.Format(MeltazoUtil.GetResourceString("resStrInstallNReplace"), Task1.GetProfileName(1));
                    mi2.Header = string.Format(MeltazoUtil.GetResourceString("resStrInstallNReplace"), Task1.GetProfileName(2));
                    mi3.Header = string.Format(MeltazoUtil.GetResourceString("resStrInstallNReplace"), Task1.GetProfileName(3));
                }
                cm.Items.Add(mi0);
                cm.Items.Add(mi1);
                cm.Items.Add(mi2);
                cm.Items.Add(mi3);
                // The menu opens without a placement target, so WPF places it at the mouse
                // position.
                cm.IsOpen = true;
            }
        }

        /// <summary>
        /// Menu items 0–3 install into slots 1–4; this fourth item uses slot 4.
        /// </summary>
        private void menuItemSaveToSlot3_Click(object sender, RoutedEventArgs e)
        {
            InstallToFirmware(4);
        }

        private void menuItemSaveToSlot2_Click(object sender, RoutedEventArgs e)
        {
            InstallToFirmware(3);
        }

        private void menuItemSaveToSlot1_Click(object sender, RoutedEventArgs e)
        {
            InstallToFirmware(2);
        }

        /// <summary>
        /// First menu item, installing into slot 1.
        /// </summary>
        private void menuItemSaveToSlot0_Click(object sender, RoutedEventArgs e)
        {
            InstallToFirmware(1);
        }

        private void InstallToFirmware(uint nSlotNum)
        {
            // 1-4 slot
            if (nSlotNum > 4)
            {
                // Only slots up to 4 are accepted; slot 5 is the working slot and is the source,
                // not a target.
                return;
            }
            // Sync up current profile into linkage slot
            // Let linkage slot do the installation instead of itself to
            // solve the intermediate state upon mode switching issue.
            hidCtrl.CopyLEDProfile(5, nSlotNum);

            // The installed name is read from slot 5, which holds the preset being installed.
            string profileName = "";
            if (hidCtrl.GetCreativeLedSlotProfileName(5, ref profileName))
            {
                Util.PrintDebug("InstallToFirmware, GetCreativeLedSlotProfileName = "
                    + profileName);
            }
            else
            {
                Util.PrintDebug("InstallToFirmware, GetCreativeLedSlotProfileName failed.");
            }

            // Slot N maps to row N-1. Example: slot 2 replaces row 1.
            int ListBoxIndex = (int)nSlotNum - 1;
            // The old row is removed and a new one is added at the same index below, so the slot
            // rows keep their order.
            Task1.DeleteMyItemDepentOnNumber(ListBoxIndex);

            // The image follows the active pattern, which is the pattern of slot 5 when it is the
            // working slot.
            int LightingPattern = hidCtrl.GetCurrentActiveLEDPattern();
            ChoosingImageForProfileDepfendOnPattern(LightingPattern);
            
            string tempStr = "";
            if (bAlwaysTranslate)
            {
                tempStr = MeltazoUtil.GetTranslatedUIString(profileName);
            }
            else
            {
                tempStr = profileName;
            }
            // The row shows the translated name on PID_30CA and the raw name otherwise.
            Task1.AddMyItemDepentOnNumber(ListBoxIndex, tempStr, CurrentProfileImage);
        }

        private void btnProfiledelet_Click(object sender, RoutedEventArgs e)
        { 
        }

        private void btnSlot1_Click(object sender, RoutedEventArgs e)
        {
            hidCtrl.SetCurrentLEDActiveSlot(0);
        }

        private void btnSlot2_Click(object sender, RoutedEventArgs e)
        {
            hidCtrl.SetCurrentLEDActiveSlot(1);
        }

        private void btnSlot3_Click(object sender, RoutedEventArgs e)
        {
            hidCtrl.SetCurrentLEDActiveSlot(2);
        }

        private void btnSlot4_Click(object sender, RoutedEventArgs e)
        {
            hidCtrl.SetCurrentLEDActiveSlot(3);
        }

        private void btnSlot5_Click(object sender, RoutedEventArgs e)
        {
            hidCtrl.SetCurrentLEDActiveSlot(4);
        }

        /// <summary>
        /// Switches to multi-group static lighting. It sets the group count by hardware (8 for
        /// PID_30CA, 7 for PID_3247) and returns for any other hardware. The Personal preset is
        /// rewritten only when the pattern or the recorded group count changes.
        /// </summary>
        private void btnStaticPattern_Click(object sender, RoutedEventArgs e)
        {
            // The group count is set before the pattern so the device enters static mode with the
            // right number of groups.
            if (AudioLibrary.HardwareID == "USB_VID_041E_PID_30CA")
            {
                hidCtrl.SetLEDGroupNum(CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static, 8);
            }
            else if (AudioLibrary.HardwareID == "USB_VID_041E_PID_3247")
            {
                hidCtrl.SetLEDGroupNum(CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static, 7);
            }
            else
            {
                return;
            }
            hidCtrl.SetCurrentActiveLEDPattern(CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static);
            // Mood and Solo share same static control config...
            DefaultDirection.Visibility = Visibility.Visible;
            // Static shares its controls with Solo, so only the swatch panel differs between the
            // two.
            WaveDirection.Visibility = Visibility.Hidden;
            ShowDefaultColorPicker(Visibility.Visible);
            SoloColor.Visibility = Visibility.Hidden;
            ShowNoDefaultColorPicker(Visibility.Collapsed);
            bFirstClick = 1;
            // A repeat click with Static and 7 groups already recorded does not rewrite Personal.
            if (activePatternindex != ActivePattenIndex.Static || NumColorGroup != 7)
            {
                activePatternindex = ActivePattenIndex.Static;
                NumColorGroup = 7;
                InsertPersonalDatatoLastListBox("Personal");
            }
        }

        /// <summary>
        /// Switches to Aurora, which has no editable swatches, and records the change in Personal
        /// only when the pattern changes.
        /// </summary>
        private void btnAuroraPattern_Click(object sender, RoutedEventArgs e)
        {
            hidCtrl.SetCurrentActiveLEDPattern(CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Aurora);
            DefaultDirection.Visibility = Visibility.Visible;
            WaveDirection.Visibility = Visibility.Hidden;
            ShowDefaultColorPicker(Visibility.Collapsed);
            SoloColor.Visibility = Visibility.Hidden;
            ShowNoDefaultColorPicker(Visibility.Visible);
            // Comparing with the recorded pattern keeps a repeat click from rewriting Personal.
            if (activePatternindex != ActivePattenIndex.Aurora)
            {
                activePatternindex = ActivePattenIndex.Aurora;
                InsertPersonalDatatoLastListBox("Personal");
            }
        }

        /// <summary>
        /// Switches to Wave and shows the direction radios in place of the default direction panel;
        /// Personal is rewritten only when the pattern changes.
        /// </summary>
        private void btnWavePattern_Click(object sender, RoutedEventArgs e)
        {
            hidCtrl.SetCurrentActiveLEDPattern(CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Wave);
            DefaultDirection.Visibility = Visibility.Hidden;
            WaveDirection.Visibility = Visibility.Visible;
            ShowDefaultColorPicker(Visibility.Visible);
            SoloColor.Visibility = Visibility.Hidden;
            ShowNoDefaultColorPicker(Visibility.Collapsed);
            bFirstClick = 1;
            if (activePatternindex != ActivePattenIndex.Wave)
            {
                activePatternindex = ActivePattenIndex.Wave;
                InsertPersonalDatatoLastListBox("Personal");
            }
        }

        /// <summary>
        /// Switches to Pulsate with editable swatches; Personal is rewritten only when the pattern
        /// changes.
        /// </summary>
        private void btnPulsatePattern_Click(object sender, RoutedEventArgs e)
        {
            hidCtrl.SetCurrentActiveLEDPattern(CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Pulsate);
            DefaultDirection.Visibility = Visibility.Visible;
            WaveDirection.Visibility = Visibility.Hidden;
            ShowDefaultColorPicker(Visibility.Visible);
            SoloColor.Visibility = Visibility.Hidden;
            ShowNoDefaultColorPicker(Visibility.Collapsed);
            bFirstClick = 1;
            if (activePatternindex != ActivePattenIndex.Pulsate)
            {
                activePatternindex = ActivePattenIndex.Pulsate;
                InsertPersonalDatatoLastListBox("Personal");
            }
        }

        /// <summary>
        /// Switches to Morph without editable swatches; Personal is rewritten only when the pattern
        /// changes.
        /// </summary>
        private void btnMorphPattern_Click(object sender, RoutedEventArgs e)
        {
            hidCtrl.SetCurrentActiveLEDPattern(CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Morph);
            DefaultDirection.Visibility = Visibility.Visible;
            WaveDirection.Visibility = Visibility.Hidden;
            ShowDefaultColorPicker(Visibility.Collapsed);
            SoloColor.Visibility = Visibility.Hidden;
            ShowNoDefaultColorPicker(Visibility.Visible);
            bFirstClick = 1;
            if (activePatternindex != ActivePattenIndex.Morph)
            {
                activePatternindex = ActivePattenIndex.Morph;
                InsertPersonalDatatoLastListBox("Personal");
            }
        }

        /// <summary>
        /// Switches to ColourCycle without editable swatches; Personal is rewritten only when the
        /// pattern changes.
        /// </summary>
        private void btnCyclePattern_Click(object sender, RoutedEventArgs e)
        {
            hidCtrl.SetCurrentActiveLEDPattern(CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_ColourCycle);
            DefaultDirection.Visibility = Visibility.Visible;
            WaveDirection.Visibility = Visibility.Hidden;
            ShowDefaultColorPicker(Visibility.Collapsed);
            ShowNoDefaultColorPicker(Visibility.Visible);
            bFirstClick = 1;
            if (activePatternindex != ActivePattenIndex.ColourCycle)
            {
                activePatternindex = ActivePattenIndex.ColourCycle;
                InsertPersonalDatatoLastListBox("Personal");
            }
        }

        /// <summary>
        /// Switches to single-color static lighting by setting one group before the pattern.
        /// Personal is rewritten only when pattern or group count changes, and the solo swatch then
        /// shows the device's color.
        /// </summary>
        private void btnSoloPattern_Click(object sender, RoutedEventArgs e)
        {
            hidCtrl.SetLEDGroupNum(CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static, 1);
            hidCtrl.SetCurrentActiveLEDPattern(CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static);
            DefaultDirection.Visibility = Visibility.Visible;
            WaveDirection.Visibility = Visibility.Hidden;
            ShowDefaultColorPicker(Visibility.Collapsed);
            ShowNoDefaultColorPicker(Visibility.Collapsed);
            bFirstClick = 1;
            // Static with a different group count counts as a change, so Mood to Solo rewrites
            // Personal.
            if (activePatternindex != ActivePattenIndex.Static || NumColorGroup != 1)
            {
                activePatternindex = ActivePattenIndex.Static;
                NumColorGroup = 1;
                InsertPersonalDatatoLastListBox("Personal");
            }

            // Colors are read back after the switch so the solo swatch shows the device's group 0
            // color.
            GetColorFromHID();
            SoloColor.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Sets wave looping right-to-left on the device and rewrites Personal only when the flag
        /// or direction differs from the last known pair.
        /// </summary>
        private void LoopLeft_Click(object sender, RoutedEventArgs e)
        {
            SetLoopBounceDirection(CTHIDRpALibrary.CTLED_PatternDirectionFlag.CTLED_PatternDirectionFlag_Looping,
                CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft);
            // Comparing with the stored pair keeps a repeat click from rewriting Personal.
            if (Dflagindex != DirectionFlagIndex.Loop
                || Dindex != DirectionIndex.RightToLeft)
            {
                Dflagindex = DirectionFlagIndex.Loop;
                Dindex = DirectionIndex.RightToLeft;
                InsertPersonalDatatoLastListBox("Personal");
            }
        }

        /// <summary>
        /// Same as LoopLeft_Click, for looping left-to-right.
        /// </summary>
        private void LoopRight_Click(object sender, RoutedEventArgs e)
        {
            SetLoopBounceDirection(CTHIDRpALibrary.CTLED_PatternDirectionFlag.CTLED_PatternDirectionFlag_Looping,
                CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight);
            if (Dflagindex != DirectionFlagIndex.Loop
                || Dindex != DirectionIndex.LeftToRight)
            {
                Dflagindex = DirectionFlagIndex.Loop;
                Dindex = DirectionIndex.LeftToRight;
                InsertPersonalDatatoLastListBox("Personal");
            }
        }

        /// <summary>
        /// Same as LoopLeft_Click, for bouncing right-to-left.
        /// </summary>
        private void BounceLeft_Click(object sender, RoutedEventArgs e)
        {
            SetLoopBounceDirection(CTHIDRpALibrary.CTLED_PatternDirectionFlag.CTLED_PatternDirectionFlag_Bouncing,
                CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft);
            if (Dflagindex != DirectionFlagIndex.Bounce
                || Dindex != DirectionIndex.RightToLeft)
            {
                Dflagindex = DirectionFlagIndex.Bounce;
                Dindex = DirectionIndex.RightToLeft;
                InsertPersonalDatatoLastListBox("Personal");
            }
        }

        /// <summary>
        /// Same as LoopLeft_Click, for bouncing left-to-right.
        /// </summary>
        private void BounceRight_Click(object sender, RoutedEventArgs e)
        {
            SetLoopBounceDirection(CTHIDRpALibrary.CTLED_PatternDirectionFlag.CTLED_PatternDirectionFlag_Bouncing,
               CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight);
            if (Dflagindex != DirectionFlagIndex.Bounce
                || Dindex != DirectionIndex.LeftToRight)
            {
                Dflagindex = DirectionFlagIndex.Bounce;
                Dindex = DirectionIndex.LeftToRight;
                InsertPersonalDatatoLastListBox("Personal");
            }
        }

        /// <summary>
        /// Direction applies only to the Wave pattern, so it is always sent for Wave whatever
        /// pattern is active.
        /// </summary>
        private void SetLoopBounceDirection(CTHIDRpALibrary.CTLED_PatternDirectionFlag AFlag,
            CTHIDRpALibrary.CTLED_PatternDirection ADirection)
        {
            hidCtrl.SetCurrentActiveLEDPatternDirection(
                CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Wave, AFlag, ADirection);
        }

        /// <summary>
        /// Turns a slider move into a device timing for the active pattern and rewrites Personal
        /// when the device accepts it. The displayed number always updates. Device writes happen
        /// only after the first Loaded and outside programmatic updates.
        /// </summary>
        private void AuroraSpeed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            Util.PrintDebug("***** AuroraSpeed_ValueChanged, bUpdateUI="
                + bUpdateUI + ", bPageReady=" + bPageReady);
            
            // Example: Value1 4 and not reversed gives 4; reversed with Maximum1 10 gives 6.
            uint nDeviceSpeed;
            if (bReverseSpeed)
            {
                nDeviceSpeed = (uint)(SldAuroraSpeed.Maximum1 - Math.Round((double)SldAuroraSpeed.Value1));
            }
            else
            {
                nDeviceSpeed = (uint)Math.Round((double)SldAuroraSpeed.Value1);
            }
            // The display of UnitText is not refreshed for some reason :(, use this work around
            SldAuroraSpeed.ValueText = nDeviceSpeed.ToString();

            // Before the page is ready, or while code sets the slider, nothing is sent, so slider
            // values read from the device are not written back.
            if (bPageReady)
            {
                if (!bUpdateUI)
                {
                    // The slider is shared, so the active pattern decides which timing it
                    // controls.
                    int pattern = hidCtrl.GetCurrentActiveLEDPattern();
                    switch (pattern)
                    {
                        case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_ColourCycle:
                            if (hidCtrl.SetCurrentActiveLEDPatternTiming(
                CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_ColourCycle, nDeviceSpeed))
                            {
                                InsertPersonalDatatoLastListBox("Personal");
                            }
                            break;
                        // Static has no timing, but the change is still captured in Personal.
                        case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static:
                            InsertPersonalDatatoLastListBox("Personal");
                            break;
                        case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Wave:
                            if (hidCtrl.SetCurrentActiveLEDPatternTiming(
                                                        CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Wave, nDeviceSpeed))
                            {
                                InsertPersonalDatatoLastListBox("Personal");
                            }
                            break;
                        case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Pulsate:
                            if (hidCtrl.SetCurrentActiveLEDPatternTiming(
                                                        CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Pulsate, nDeviceSpeed))
                            {
                                InsertPersonalDatatoLastListBox("Personal");
                            }
                            break;
                        case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Blink:
                            if (hidCtrl.SetCurrentActiveLEDPatternTiming(
                                                        CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Blink, nDeviceSpeed))
                            {
                                InsertPersonalDatatoLastListBox("Personal");
                            }
                            break;
                        case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Morph:
                            if (hidCtrl.SetCurrentActiveLEDPatternTiming(
                                                        CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Morph, nDeviceSpeed))
                            {
                                InsertPersonalDatatoLastListBox("Personal");
                            }
                            break;
                        case (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Aurora:
                            if (hidCtrl.SetCurrentActiveLEDPatternTiming(
                                                        CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Aurora, nDeviceSpeed))
                            {
                                InsertPersonalDatatoLastListBox("Personal");
                            }
                            break;
                    }
                }
            }
        }


        private void StaticSpeed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
        }

        private void SldtestingSpeed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Util.PrintDebug("***** SldtestingSpeed_ValueChanged, bUpdateUI=" + bUpdateUI);
        }

        // onSelection changed of profile listbox
        private void lightPresertProfile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Handles user picks in the firmware slot list. If nothing is selected it first
            // reselects the active slot's row under the guard; slot 5 has no row and stays
            // unselected. Row r then makes slot r+1 active.
            if (!bUpdateUI)
            {
                if (listBox.SelectedIndex < 0)
                {
                    bool bOldUpdateUI = bUpdateUI;
                    bUpdateUI = true;
                    iSlot = hidCtrl.GetCurrentLEDActiveSlot();
                    // Slot 5 is the working slot with no row, so only the recorded slot index
                    // changes.
                    if (iSlot == 5)
                    {
                        activeSlotindex = ActiveSlotIndex.Slot5;
                    }
                    else
                    {
                        listBox.SelectedIndex = iSlot - 1;
                    }
                    bUpdateUI = bOldUpdateUI;
                }
                // Row index plus one is the slot number. Example: row 2 selects slot 3, and no
                // selection (-1) selects slot 0.
                int iListBoxID = listBox.SelectedIndex; iListBoxID++;
                switch (iListBoxID)
                {
                    // For slots 0–3 the pattern controls are refreshed from the slot just
                    // activated.
                    case 0:
                        hidCtrl.SetCurrentLEDActiveSlot(0);
                        activeSlotindex = ActiveSlotIndex.Slot0;
                        int pattern;
                        pattern = hidCtrl.GetCurrentActiveLEDPattern();
                        checkedPatternSlot(pattern);
                        break;
                    case 1:
                        hidCtrl.SetCurrentLEDActiveSlot(1);
                        activeSlotindex = ActiveSlotIndex.Slot1;
                        int pattern1;
                        pattern1 = hidCtrl.GetCurrentActiveLEDPattern();
                        checkedPatternSlot(pattern1);
                        break;
                    case 2:
                        hidCtrl.SetCurrentLEDActiveSlot(2);
                        activeSlotindex = ActiveSlotIndex.Slot2;
                        int pattern2;
                        pattern2 = hidCtrl.GetCurrentActiveLEDPattern();
                        checkedPatternSlot(pattern2);
                        break;
                    case 3:
                        hidCtrl.SetCurrentLEDActiveSlot(3);
                        activeSlotindex = ActiveSlotIndex.Slot3;
                        int pattern3;
                        pattern3 = hidCtrl.GetCurrentActiveLEDPattern();
                        checkedPatternSlot(pattern3);
                        break;
                    // Slot 4 is activated without refreshing the pattern controls here.
                    case 4:
                        hidCtrl.SetCurrentLEDActiveSlot(4);
                        activeSlotindex = ActiveSlotIndex.Slot4;
                        break;
                    case 5:
                        hidCtrl.SetCurrentLEDActiveSlot(5);
                        break;
                }
            }
        }

        private void lightPresertProfile_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Opens a color picker for the clicked swatch. Each seven-swatch and eight-swatch pair
        /// maps to one device group, and the solo swatch maps to group 0. On OK the group color
        /// goes to the device, the swatch and df are updated, grouping is re-applied, and Personal
        /// is rewritten.
        /// </summary>
        private void Show_colorpicker(object sender, MouseButtonEventArgs e)
        {
            // The seven-swatch and eight-swatch versions of a swatch edit the same group, so
            // either can be clicked.
            if (sender == rtlfill || sender == rtlfill_8)
            {
                // Each dialog starts from the color df holds for that group.
                var colorpicker = new ColorPickerDialog();
                MeltazoUtil.TranslateColorPicker(colorpicker);
                colorpicker.StartingColor = df.ChooseColor;
                colorpicker.Owner = mainWin;
                byte A = 0;
                byte R = 0;
                byte G = 0;
                byte B = 0;

                // ShowDialog returns true only for OK; cancel leaves device and swatch unchanged.
                dialogResult = colorpicker.ShowDialog();
                if (dialogResult == true)
                {
                    A = colorpicker.SelectedColorA;
                    R = colorpicker.SelectedColorR;
                    G = colorpicker.SelectedColorG;
                    B = colorpicker.SelectedColorB;
                    // Groups are named by the string key passed to FillClolorByGroup.
                    hidCtrl.FillClolorByGroup("ColorGroupZero", A, R, G, B);
                    (sender as System.Windows.Shapes.Path).Fill = new SolidColorBrush(colorpicker.SelectedColor);
                    // Stored so the next dialog for this group starts from the chosen color.
                    df.ChooseColor = (Color)ColorConverter.ConvertFromString(colorpicker.SelectedColor.ToString());
                    // The multi-group swatches use "NormalColorFill" as the grouping mode.
                    checkHardwareDevice("NormalColorFill");
                }
            }

            else if (sender == rtlfill1 || sender == rtlfill1_8)
            {
                var colorpicker = new ColorPickerDialog();
                MeltazoUtil.TranslateColorPicker(colorpicker);
                colorpicker.StartingColor = df.ChooseColor1;
                colorpicker.Owner = mainWin;
                byte A = 0;
                byte R = 0;
                byte G = 0;
                byte B = 0;

                dialogResult = colorpicker.ShowDialog();
                if (dialogResult == true)
                {
                    A = colorpicker.SelectedColorA;
                    R = colorpicker.SelectedColorR;
                    G = colorpicker.SelectedColorG;
                    B = colorpicker.SelectedColorB;

                    hidCtrl.FillClolorByGroup("ColorGroupOne", A, R, G, B);
                    (sender as System.Windows.Shapes.Path).Fill = new SolidColorBrush(colorpicker.SelectedColor);
                    df.ChooseColor1 = (Color)ColorConverter.ConvertFromString(colorpicker.SelectedColor.ToString());

                    checkHardwareDevice("NormalColorFill");
                }
            }

            else if (sender == rtlfill2 || sender == rtlfill2_8)
            {
                var colorpicker = new ColorPickerDialog();
                MeltazoUtil.TranslateColorPicker(colorpicker);
                colorpicker.StartingColor = df.ChooseColor2;
                colorpicker.Owner = mainWin;
                byte A = 0;
                byte R = 0;
                byte G = 0;
                byte B = 0;

                dialogResult = colorpicker.ShowDialog();
                if (dialogResult == true)
                {
                    A = colorpicker.SelectedColorA;
                    R = colorpicker.SelectedColorR;
                    G = colorpicker.SelectedColorG;
                    B = colorpicker.SelectedColorB;

                    hidCtrl.FillClolorByGroup("ColorGroupTwo", A, R, G, B);
                    (sender as System.Windows.Shapes.Path).Fill = new SolidColorBrush(colorpicker.SelectedColor);
                    df.ChooseColor2 = (Color)ColorConverter.ConvertFromString(colorpicker.SelectedColor.ToString());

                    checkHardwareDevice("NormalColorFill");
                }
            }
            else if (sender == rtlfill3 || sender == rtlfill3_8)
            {
                var colorpicker = new ColorPickerDialog();
                MeltazoUtil.TranslateColorPicker(colorpicker);
                colorpicker.StartingColor = df.ChooseColor3;
                colorpicker.Owner = mainWin;
                byte A = 0;
                byte R = 0;
                byte G = 0;
                byte B = 0;

                dialogResult = colorpicker.ShowDialog();
                if (dialogResult == true)
                {
                    A = colorpicker.SelectedColorA;
                    R = colorpicker.SelectedColorR;
                    G = colorpicker.SelectedColorG;
                    B = colorpicker.SelectedColorB;

                    hidCtrl.FillClolorByGroup("ColorGroupThree", A, R, G, B);
                    (sender as System.Windows.Shapes.Path).Fill = new SolidColorBrush(colorpicker.SelectedColor);
                    df.ChooseColor3 = (Color)ColorConverter.ConvertFromString(colorpicker.SelectedColor.ToString());

                    checkHardwareDevice("NormalColorFill");
                }
            }
            else if (sender == rtlfill4 || sender == rtlfill4_8)
            {
                var colorpicker = new ColorPickerDialog();
                MeltazoUtil.TranslateColorPicker(colorpicker);
                colorpicker.StartingColor = df.ChooseColor4;
                colorpicker.Owner = mainWin;
                byte A = 0;
                byte R = 0;
                byte G = 0;
                byte B = 0;

                dialogResult = colorpicker.ShowDialog();
                if (dialogResult == true)
                {
                    A = colorpicker.SelectedColorA;
                    R = colorpicker.SelectedColorR;
                    G = colorpicker.SelectedColorG;
                    B = colorpicker.SelectedColorB;

                    hidCtrl.FillClolorByGroup("ColorGroupFour", A, R, G, B);
                    (sender as System.Windows.Shapes.Path).Fill = new SolidColorBrush(colorpicker.SelectedColor);
                    df.ChooseColor4 = (Color)ColorConverter.ConvertFromString(colorpicker.SelectedColor.ToString());

                    checkHardwareDevice("NormalColorFill");
                }
            }
            else if (sender == rtlfill5 || sender == rtlfill5_8)
            {
                var colorpicker = new ColorPickerDialog();
                MeltazoUtil.TranslateColorPicker(colorpicker);
                colorpicker.StartingColor = df.ChooseColor5;
                colorpicker.Owner = mainWin;
                byte A = 0;
                byte R = 0;
                byte G = 0;
                byte B = 0;

                dialogResult = colorpicker.ShowDialog();
                if (dialogResult == true)
                {
                    A = colorpicker.SelectedColorA;
                    R = colorpicker.SelectedColorR;
                    G = colorpicker.SelectedColorG;
                    B = colorpicker.SelectedColorB;

                    hidCtrl.FillClolorByGroup("ColorGroupFive", A, R, G, B);
                    (sender as System.Windows.Shapes.Path).Fill = new SolidColorBrush(colorpicker.SelectedColor);
                    df.ChooseColor5 = (Color)ColorConverter.ConvertFromString(colorpicker.SelectedColor.ToString());

                    checkHardwareDevice("NormalColorFill");
                }
            }
            else if (sender == rtlfill6 || sender == rtlfill6_8)
            {
                var colorpicker = new ColorPickerDialog();
                MeltazoUtil.TranslateColorPicker(colorpicker);
                colorpicker.StartingColor = df.ChooseColor6;
                colorpicker.Owner = mainWin;
                byte A = 0;
                byte R = 0;
                byte G = 0;
                byte B = 0;

                dialogResult = colorpicker.ShowDialog();
                if (dialogResult == true)
                {
                    A = colorpicker.SelectedColorA;
                    R = colorpicker.SelectedColorR;
                    G = colorpicker.SelectedColorG;
                    B = colorpicker.SelectedColorB;

                    hidCtrl.FillClolorByGroup("ColorGroupSix", A, R, G, B);
                    (sender as System.Windows.Shapes.Path).Fill = new SolidColorBrush(colorpicker.SelectedColor);
                    df.ChooseColor6 = (Color)ColorConverter.ConvertFromString(colorpicker.SelectedColor.ToString());
                    checkHardwareDevice("NormalColorFill");
                }
            }
            else if (sender == rtlfill7_8)
            {
                // Group 7 exists only on the eight-swatch panel, so there is no seven-swatch
                // version.
                var colorpicker = new ColorPickerDialog();
                MeltazoUtil.TranslateColorPicker(colorpicker);
                colorpicker.StartingColor = df.ChooseColor7;
                colorpicker.Owner = mainWin;
                byte A = 0;
                byte R = 0;
                byte G = 0;
                byte B = 0;

                dialogResult = colorpicker.ShowDialog();
                if (dialogResult == true)
                {
                    A = colorpicker.SelectedColorA;
                    R = colorpicker.SelectedColorR;
                    G = colorpicker.SelectedColorG;
                    B = colorpicker.SelectedColorB;

                    hidCtrl.FillClolorByGroup("ColorGroupSeven", A, R, G, B);
                    (sender as System.Windows.Shapes.Path).Fill = new SolidColorBrush(colorpicker.SelectedColor);
                    df.ChooseColor7 = (Color)ColorConverter.ConvertFromString(colorpicker.SelectedColor.ToString());

                    checkHardwareDevice("NormalColorFill");
                }
            }
            else if (sender == rtlfillSolo)
            {
                // The solo swatch shares group 0 and its df slot with the first multi-group
                // swatch.
                var colorpicker = new ColorPickerDialog();
                MeltazoUtil.TranslateColorPicker(colorpicker);
                colorpicker.StartingColor = df.ChooseColor;
                colorpicker.Owner = mainWin;
                byte A = 0;
                byte R = 0;
                byte G = 0;
                byte B = 0;

                dialogResult = colorpicker.ShowDialog();
                if (dialogResult == true)
                {
                    A = colorpicker.SelectedColorA;
                    R = colorpicker.SelectedColorR;
                    G = colorpicker.SelectedColorG;
                    B = colorpicker.SelectedColorB;

                    hidCtrl.FillClolorByGroup("ColorGroupZero", A, R, G, B);
                    (sender as System.Windows.Shapes.Path).Fill = new SolidColorBrush(colorpicker.SelectedColor);
                    df.ChooseColor = (Color)ColorConverter.ConvertFromString(colorpicker.SelectedColor.ToString());

                    // Solo uses its own grouping mode, "SoloColorFill".
                    checkHardwareDevice("SoloColorFill");
                }
            }
            // Personal is rewritten only after an accepted dialog.
            if (dialogResult == true)
            {
                InsertPersonalDatatoLastListBox("Personal");
            }
        }
        /// <summary>
        /// Applies the "Rainbow" grouping mode, then reads the resulting group colors back into the
        /// swatches.
        /// </summary>
        private void Rainbow_ClickEvent(object sender, RoutedEventArgs e)
        {
            checkHardwareDevice("Rainbow");
            GetColorFromHID();
        }

        /// <summary>
        /// Passes colorMode to hidCtrl.LEDGrouping_ForAvenger with a first argument chosen by
        /// hardware ID; PID_30E3, null and other IDs do nothing.
        /// </summary>
        private void checkHardwareDevice(string colorMode)
        {
            if (AudioLibrary.HardwareID != null)
            {
                // Only PID_30CA and PID_3247 have a grouping call; each passes its own fixed
                // label.
                switch (AudioLibrary.HardwareID)
                {
                    case "USB_VID_041E_PID_30E3":
                        break;
                    case "USB_VID_041E_PID_30CA":
                        hidCtrl.LEDGrouping_ForAvenger("Krato2", colorMode);
                        break;
                    case "USB_VID_041E_PID_3247":
                        hidCtrl.LEDGrouping_ForAvenger("Avenger", colorMode);
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the active pattern's group colors from the device into the swatches and df. Static
        /// with one group fills only the solo swatch and checks Solo. Otherwise eight groups fill
        /// both swatch sets and the multi-group panel is shown. Aurora and ColourCycle return
        /// without reading, and a failed read changes nothing.
        /// </summary>
        private void GetColorFromHID()
        {
            // Colors exist only for patterns with fixed groups, so Aurora and ColourCycle leave
            // the swatches as they are.
            int pattern = hidCtrl.GetCurrentActiveLEDPattern();
            if (pattern == (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_ColourCycle ||
                pattern == (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Aurora)
            {
                return;
            }

            byte A = 0;
            byte R = 0;
            byte G = 0;
            byte B = 0;

            // After a successful read, hidCtrl's GroupAlpha through GroupBlue7 properties hold the
            // colors used below.
            if (hidCtrl.GetLEDColor())
            {
                if (pattern == (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static)
                {
                    // Only Static can switch between one and many groups, so only Static refreshes
                    // NumColorGroup here.
                    hidCtrl.GetLEDGroupNum(CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static, ref NumColorGroup);
                }
                // One static group means Solo, so only group 0 is shown and the method returns
                // early.
                if (pattern == (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static
                    && NumColorGroup == 1)
                {
                    SoloPattern.IsChecked = true;

                    A = hidCtrl.GroupAlpha;
                    R = hidCtrl.GroupRed;
                    G = hidCtrl.GroupGreen;
                    B = hidCtrl.GroupBlue;

                    Color SoloFillColor = new Color();
                    SoloFillColor = Color.FromArgb(A, R, G, B);
                    rtlfillSolo.Fill = new SolidColorBrush(SoloFillColor);
                    df.ChooseColor = (Color)ColorConverter.ConvertFromString(SoloFillColor.ToString());

                    ShowDefaultColorPicker(Visibility.Collapsed);
                    SoloColor.Visibility = Visibility.Visible;
                    return;
                }
                else if (pattern == (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static)
                {
                    StaticPattern.IsChecked = true;
                }

                // Groups 0–6 fill matching swatches in both sets; group 7 fills only the
                // eight-swatch set.
                A = hidCtrl.GroupAlpha;
                R = hidCtrl.GroupRed;
                G = hidCtrl.GroupGreen;
                B = hidCtrl.GroupBlue;

                Color ChooseColor = new Color();
                ChooseColor = Color.FromArgb(A, R, G, B);
                rtlfill.Fill = new SolidColorBrush(ChooseColor);
                // Both swatch sets share one brush, so the hidden set already matches if the
                // panels are swapped.
                rtlfill_8.Fill = rtlfill.Fill;
                // The string round trip through ColorConverter gives back the same color, which df
                // keeps as the dialog start color.
                df.ChooseColor = (Color)ColorConverter.ConvertFromString(ChooseColor.ToString());

                A = hidCtrl.GroupAlpha1;
                R = hidCtrl.GroupRed1;
                G = hidCtrl.GroupGreen1;
                B = hidCtrl.GroupBlue1;

                Color ChooseColor1 = new Color();
                ChooseColor1 = Color.FromArgb(A, R, G, B);
                rtlfill1.Fill = new SolidColorBrush(ChooseColor1);
                rtlfill1_8.Fill = rtlfill1.Fill;
                df.ChooseColor1 = (Color)ColorConverter.ConvertFromString(ChooseColor1.ToString());

                A = hidCtrl.GroupAlpha2;
                R = hidCtrl.GroupRed2;
                G = hidCtrl.GroupGreen2;
                B = hidCtrl.GroupBlue2;

                Color ChooseColor2 = new Color();
                ChooseColor2 = Color.FromArgb(A, R, G, B);
                rtlfill2.Fill = new SolidColorBrush(ChooseColor2);
                rtlfill2_8.Fill = rtlfill2.Fill;
                df.ChooseColor2 = (Color)ColorConverter.ConvertFromString(ChooseColor2.ToString());

                A = hidCtrl.GroupAlpha3;
                R = hidCtrl.GroupRed3;
                G = hidCtrl.GroupGreen3;
                B = hidCtrl.GroupBlue3;

                Color ChooseColor3 = new Color();
                ChooseColor3 = Color.FromArgb(A, R, G, B);
                rtlfill3.Fill = new SolidColorBrush(ChooseColor3);
                rtlfill3_8.Fill = rtlfill3.Fill;
                df.ChooseColor3 = (Color)ColorConverter.ConvertFromString(ChooseColor3.ToString());

                A = hidCtrl.GroupAlpha4;
                R = hidCtrl.GroupRed4;
                G = hidCtrl.GroupGreen4;
                B = hidCtrl.GroupBlue4;

                Color ChooseColor4 = new Color();
                ChooseColor4 = Color.FromArgb(A, R, G, B);
                rtlfill4.Fill = new SolidColorBrush(ChooseColor4);
                rtlfill4_8.Fill = rtlfill4.Fill;
                df.ChooseColor4 = (Color)ColorConverter.ConvertFromString(ChooseColor4.ToString());

                A = hidCtrl.GroupAlpha5;
                R = hidCtrl.GroupRed5;
                G = hidCtrl.GroupGreen5;
                B = hidCtrl.GroupBlue5;

                Color ChooseColor5 = new Color();
                ChooseColor5 = Color.FromArgb(A, R, G, B);
                rtlfill5.Fill = new SolidColorBrush(ChooseColor5);
                rtlfill5_8.Fill = rtlfill5.Fill;
                df.ChooseColor5 = (Color)ColorConverter.ConvertFromString(ChooseColor5.ToString());

                A = hidCtrl.GroupAlpha6;
                R = hidCtrl.GroupRed6;
                G = hidCtrl.GroupGreen6;
                B = hidCtrl.GroupBlue6;

                Color ChooseColor6 = new Color();
                ChooseColor6 = Color.FromArgb(A, R, G, B);
                rtlfill6.Fill = new SolidColorBrush(ChooseColor6);
                rtlfill6_8.Fill = rtlfill6.Fill;
                df.ChooseColor6 = (Color)ColorConverter.ConvertFromString(ChooseColor6.ToString());

                // Group 7 only has a swatch in the eight-swatch set.
                A = hidCtrl.GroupAlpha7;
                R = hidCtrl.GroupRed7;
                G = hidCtrl.GroupGreen7;
                B = hidCtrl.GroupBlue7;

                Color ChooseColorIndex7 = new Color();
                ChooseColorIndex7 = Color.FromArgb(A, R, G, B);
                rtlfill7_8.Fill = new SolidColorBrush(ChooseColorIndex7);
                df.ChooseColor7 = (Color)ColorConverter.ConvertFromString(ChooseColorIndex7.ToString());

                // Any multi-group pattern shows the multi-group panel that fits the hardware and
                // hides the solo swatch.
                ShowDefaultColorPicker(Visibility.Visible);
                SoloColor.Visibility = Visibility.Hidden;

            }
        }

        /// <summary>
        /// Reads a given slot's colors into the swatches and df for the save paths, like
        /// GetColorFromHID but for that slot's pattern. It uses GetLEDColorForPersonal and leaves
        /// radio buttons and panel visibility alone. Aurora and ColourCycle return without reading.
        /// </summary>
        private void GetcolorForPersonal(int nSlotIndex)
        {
            // The slot's own pattern is used, which may differ from the pattern the page shows.
            int pattern = hidCtrl.GetLEDPatternBySlotIndex((uint)nSlotIndex);
            if (pattern == (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_ColourCycle ||
                pattern == (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Aurora)
            {
                return;
            }

            byte A = 0;
            byte R = 0;
            byte G = 0;
            byte B = 0;

            // The values read here fill hidCtrl's group properties that SaveLightingProfile and
            // SavingPersonalXMl copy next.
            if (hidCtrl.GetLEDColorForPersonal())
            {
                if (pattern == (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static)
                {
                    hidCtrl.GetLEDGroupNum(CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static, ref NumColorGroup);
                }
                if (pattern == (int)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static
                    && NumColorGroup == 1)
                {
                    A = hidCtrl.GroupAlpha;
                    R = hidCtrl.GroupRed;
                    G = hidCtrl.GroupGreen;
                    B = hidCtrl.GroupBlue;
                    // Inside this block the local SoloColor hides the SoloColor panel of the same
                    // name.
                    Color SoloColor = new Color();
                    SoloColor = Color.FromArgb(A, R, G, B);
                    rtlfillSolo.Fill = new SolidColorBrush(SoloColor);
                    df.ChooseColor = (Color)ColorConverter.ConvertFromString(SoloColor.ToString());
                    return;
                }

                // Multi-group case: all eight groups fill both swatch sets, as in GetColorFromHID.
                A = hidCtrl.GroupAlpha;
                R = hidCtrl.GroupRed;
                G = hidCtrl.GroupGreen;
                B = hidCtrl.GroupBlue;
                Color ChooseColor = new Color();
                ChooseColor = Color.FromArgb(A, R, G, B);
                rtlfill.Fill = new SolidColorBrush(ChooseColor);
                rtlfill_8.Fill = rtlfill.Fill;
                df.ChooseColor = (Color)ColorConverter.ConvertFromString(ChooseColor.ToString());

                A = hidCtrl.GroupAlpha1;
                R = hidCtrl.GroupRed1;
                G = hidCtrl.GroupGreen1;
                B = hidCtrl.GroupBlue1;
                Color ChooseColor1 = new Color();
                ChooseColor1 = Color.FromArgb(A, R, G, B);
                rtlfill1.Fill = new SolidColorBrush(ChooseColor1);
                rtlfill1_8.Fill = rtlfill1.Fill;
                df.ChooseColor1 = (Color)ColorConverter.ConvertFromString(ChooseColor1.ToString());

                A = hidCtrl.GroupAlpha2;
                R = hidCtrl.GroupRed2;
                G = hidCtrl.GroupGreen2;
                B = hidCtrl.GroupBlue2;
                Color ChooseColor2 = new Color();
                ChooseColor2 = Color.FromArgb(A, R, G, B);
                rtlfill2.Fill = new SolidColorBrush(ChooseColor2);
                rtlfill2_8.Fill = rtlfill2.Fill;
                df.ChooseColor2 = (Color)ColorConverter.ConvertFromString(ChooseColor2.ToString());

                A = hidCtrl.GroupAlpha3;
                R = hidCtrl.GroupRed3;
                G = hidCtrl.GroupGreen3;
                B = hidCtrl.GroupBlue3;
                Color ChooseColor3 = new Color();
                ChooseColor3 = Color.FromArgb(A, R, G, B);
                rtlfill3.Fill = new SolidColorBrush(ChooseColor3);
                rtlfill3_8.Fill = rtlfill3.Fill;
                df.ChooseColor3 = (Color)ColorConverter.ConvertFromString(ChooseColor3.ToString());

                A = hidCtrl.GroupAlpha4;
                R = hidCtrl.GroupRed4;
                G = hidCtrl.GroupGreen4;
                B = hidCtrl.GroupBlue4;
                Color ChooseColor4 = new Color();
                ChooseColor4 = Color.FromArgb(A, R, G, B);
                rtlfill4.Fill = new SolidColorBrush(ChooseColor4);
                rtlfill4_8.Fill = rtlfill4.Fill;
                df.ChooseColor4 = (Color)ColorConverter.ConvertFromString(ChooseColor4.ToString());

                A = hidCtrl.GroupAlpha5;
                R = hidCtrl.GroupRed5;
                G = hidCtrl.GroupGreen5;
                B = hidCtrl.GroupBlue5;
                Color ChooseColor5 = new Color();
                ChooseColor5 = Color.FromArgb(A, R, G, B);
                rtlfill5.Fill = new SolidColorBrush(ChooseColor5);
                rtlfill5_8.Fill = rtlfill5.Fill;
                df.ChooseColor5 = (Color)ColorConverter.ConvertFromString(ChooseColor5.ToString());

                A = hidCtrl.GroupAlpha6;
                R = hidCtrl.GroupRed6;
                G = hidCtrl.GroupGreen6;
                B = hidCtrl.GroupBlue6;
                Color ChooseColor6 = new Color();
                ChooseColor6 = Color.FromArgb(A, R, G, B);
                rtlfill6.Fill = new SolidColorBrush(ChooseColor6);
                rtlfill6_8.Fill = rtlfill6.Fill;
                df.ChooseColor6 = (Color)ColorConverter.ConvertFromString(ChooseColor6.ToString());

                A = hidCtrl.GroupAlpha7;
                R = hidCtrl.GroupRed7;
                G = hidCtrl.GroupGreen7;
                B = hidCtrl.GroupBlue7;
                Color ChooseColorIndex7 = new Color();
                ChooseColorIndex7 = Color.FromArgb(A, R, G, B);
                rtlfill7_8.Fill = new SolidColorBrush(ChooseColorIndex7);
                df.ChooseColor7 = (Color)ColorConverter.ConvertFromString(ChooseColorIndex7.ToString());

            }
        }

        private void LightingPage_OnMouseDown(object sender, MouseButtonEventArgs e)
        {

        }
    }
}

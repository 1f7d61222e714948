/*
 * Dashboard page that shows a read-only summary of the current audio profile and each supported
 * feature group: sound effects, equalizer, lighting, scout mode, microphone and decoder. It also
 * offers power toggles and click-through links to the full feature pages. The constructor stores
 * the profile managers, the control layer (MalCtrl), the HID controller and the main window,
 * subscribes to profile, hotkey and HID callbacks, then builds every panel once through
 * InitializePage. Later changes arrive through UpdateFeature and the callbacks, and each one
 * re-runs only the matching UpdateProfileInfo or UpdateToggle method. Several of these methods
 * read UI state written by an earlier one, so their call order matters.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
namespace Meltazo
{
    public partial class HybridProfileMenuPage : MeltazoPage
    {

        /// <summary>
        /// App-side profile manager; may be null, in which case its status event is not subscribed
        /// and the profile info grid depends on the firmware manager alone.
        /// </summary>
        MeltazoAppSavedProfile MalAppProfileMgr;
        /// <summary>
        /// Firmware-side profile manager; may be null like the app manager, and when both are null
        /// the profile info grid is collapsed.
        /// </summary>
        MeltazoFWSavedProfile MalFWProfileMgr;
        /// <summary>
        /// Owning window, used for the side bar state, the feature page list, hotkey info,
        /// navigation and the LED on/off setter; most methods use it without a null check.
        /// </summary>
        MainWindow mainWin;
        /// <summary>
        /// Control ID that the power button reads and writes; the default is replaced in the
        /// constructor by the per-hardware ID from ProductInfo.GetMasterOnOffControlID.
        /// </summary>
        MeltazoControlID masterOnOffContrlID = MeltazoControlID.THXMasterOnOff;
        /// <summary>
        /// Set to true while a refresh runs and back to false afterwards, bracketing the profile
        /// events, InitializeControls and UpdateFeature.
        /// </summary>
        bool bUpdateUI;
        /// <summary>
        /// Parameter layer that every Get/Set call for audio features goes through; a false return
        /// from a Get call is treated as "feature not present".
        /// </summary>
        MeltazoControl MalCtrl;
        /// <summary>
        /// Audio library whose HardwareID selects per-device labels, layout rules and the registry
        /// key for the decoder setting.
        /// </summary>
        CTAudioLibrary AudioLibrary;
        /// <summary>
        /// HID controller for lighting; may be null, in which case the lighting callbacks are not
        /// registered.
        /// </summary>
        HIDControl hidCtrl;
        /// <summary>
        /// Gates decoder (Cinematic group) updates in UpdateFeature: those are ignored while true,
        /// and it becomes false on the Loaded event or on ResetPage(true).
        /// </summary>
        bool bFirstLaunch = true;
        /// <summary>
        /// Upper bound of the bass control's range, read once in InitializeFeatureControls; it
        /// stays 1.0 if the range query fails, which selects fractional scaling in
        /// UpdateProfileInfoBass.
        /// </summary>
        double flBassMax = 1.0;

        /// <summary>
        /// Wires dependencies and event handlers, applies hardware-specific labels, then builds the
        /// page. mainWin and AudioLib must be non-null, since AdjustWrapPanel and the HardwareID
        /// checks read them before any null test.
        /// </summary>
        public HybridProfileMenuPage(MeltazoAppSavedProfile AAppProfileMgr, MeltazoFWSavedProfile AFWProfileMgr, CTAudioLibrary AudioLib, MeltazoControl ACtrl, MainWindow mainWinTemp, HIDControl hidCtrlTemp)
        {
            // Must run first so the named XAML elements exist before the label and visibility
            // assignments below touch them.
            InitializeComponent();

            MalAppProfileMgr = AAppProfileMgr;
            if (MalAppProfileMgr != null)
            {
                // Profile switches made in other panels reach this page through this event and
                // refresh the profile header.
                MalAppProfileMgr.MeltazoAppSavedProfileStatusChanged += OnMeltazoAppSavedProfileStatusChanged;
            }

            MalFWProfileMgr = AFWProfileMgr;
            if (MalFWProfileMgr != null)
            {
                MalFWProfileMgr.MeltazoFWSavedProfileStatusChanged += OnMeltazoFWSavedProfileStatusChanged;
            }

            mainWin = mainWinTemp;
            AudioLibrary = AudioLib;
            MalCtrl = ACtrl;
            hidCtrl = hidCtrlTemp;

            // Replaces the field default so both the power toggle read and the power button click
            // target the control this hardware uses.
            masterOnOffContrlID = ProductInfo.GetMasterOnOffControlID(AudioLib.HardwareID);

            // UI specific to the critiria
            if ((AudioLib.HardwareID == "USB_VID_041E_PID_3247") || (AudioLib.HardwareID == "USB_VID_041E_PID_30CA"))
            {
                // For these two hardware IDs the power button gets a different caption resource
                // and the logo grid is collapsed; for all other IDs the XAML defaults stay except
                // in the branch below.
                btnTHXPower.Content = MeltazoUtil.GetResourceString("resStrBlasterXAcousticEngine");
                gridSBXLogo.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (AudioLib.HardwareID == "USB_VID_041E_PID_30E3")
            {
                btnTHXPower.Content = MeltazoUtil.GetResourceString("resStrFtSBXSoundEffects");
                gridSBXLogo.Visibility = System.Windows.Visibility.Visible;
            }

            // One flag decides for all five effect dials whether their numeric value text is
            // shown.
            bool bShowValue = ProductInfo.ShowDashboardDialNumber(AudioLib.HardwareID);
            scssSurround.ShowValueText(bShowValue);
            scssCrystalizer.ShowValueText(bShowValue);
            scssBass.ShowValueText(bShowValue);
            scssSmartVol.ShowValueText(bShowValue);
            scssDialogPlus.ShowValueText(bShowValue);


            // Sets the main wrap panel width from the current side bar state so the first layout
            // already matches it.
            AdjustWrapPanel();

            if (hidCtrl != null)
            {
                // Registers four callbacks so LED power, active slot, pattern and slot-name
                // changes reported by the HID layer refresh the lighting tile.
                hidCtrl.SetCBFnLEDONOFMode(CBLEDONOFMode);
                hidCtrl.SetCBFnLEDActiveSlotMode(CBLEDActiveSlot);
                hidCtrl.SetCBFnLEDActivePatternMode(ActivepatternCtrl);
                hidCtrl.SetCBFnLEDSlotProfileName(CBLEDProfileName);
            }

            // Event handle
            HotKeyMgr.HotKeyStatusChanged += OnHotKeyStatusChanged;

            // Runs after all wiring so the initial refresh sees the final control IDs, labels and
            // callbacks.
            InitializePage();
        }

        /// <summary>
        /// Hotkey changes only affect the scout hotkey text and icon, so only that part is redrawn.
        /// </summary>
        private void OnHotKeyStatusChanged(string AEndpointID)
        {
            Util.PrintDebug("******** Hybrid OnHotKeyStatusChanged");
            UpdateScoutHotkeyInfo();
        }


        /// <summary>
        /// Detaches the static hotkey handler; without this the static HotKeyMgr event would keep
        /// calling into this page after it leaves.
        /// </summary>
        public override void UnloadPage()
        {
            Util.PrintDebug("******** Hybrid Unload Page");
            HotKeyMgr.HotKeyStatusChanged -= OnHotKeyStatusChanged;
        }

        /// <summary>
        /// Main panel width is 630 when the extended side bar is visible and 750 otherwise, leaving
        /// room for the side bar.
        /// </summary>
        public override void AdjustWrapPanel()
        {
            if (mainWin.SideBarExtended.Visibility == Visibility.Visible)
            {
                wrapPanelMain.Width = 630;
            }
            else
            {
                wrapPanelMain.Width = 750;
            }
        }

        /// <summary>
        /// ResetPage(true) clears bFirstLaunch so decoder updates are handled at once;
        /// ResetPage(false) sets it again so they wait for the next Loaded event.
        /// </summary>
        public override void ResetPage(bool AUpdateNow)
        {
            if (AUpdateNow)
            {
                bFirstLaunch = false;
            }
            else
            {
                bFirstLaunch = true;
            }
        }

        public override void ResetDeviceInfo()
        {
            Util.PrintDebug("xxxxx Hybrid: ResetDeviceInfo()");
            // do nothing
        }

        /// <summary>
        /// Refreshes the profile header when the app profile manager reports a change; bUpdateUI
        /// brackets the refresh.
        /// </summary>
        void OnMeltazoAppSavedProfileStatusChanged(MeltazoAppSavedProfileStatusID AID)
        {
            bUpdateUI = true;

            switch (AID)
            {
                case MeltazoAppSavedProfileStatusID.ProfileChanged:
                    // A plain profile change redraws the header only for these two product IDs;
                    // list changes and deletions below redraw it for every product.
                    if ((ProductInfo.GetMeltazoProductID() == MeltazoProductID.BlasterX) || (ProductInfo.GetMeltazoProductID() == MeltazoProductID.Ace2C))
                    {
                        RefreshSingleProfileInfo();
                    }
                    break;
                case MeltazoAppSavedProfileStatusID.ProfileListChanged:
                case MeltazoAppSavedProfileStatusID.ProfileItemDeleted:
                    RefreshSingleProfileInfo();
                    break;
            }

            bUpdateUI = false;
        }

        // Called when Firmware saved profile status has changed in
        // another panel
        void OnMeltazoFWSavedProfileStatusChanged(object Sender, MeltazoFWSavedProfileStatusID AID, bool AUpdateProfileDetailNow)
        {
            bUpdateUI = true;

            switch (AID)
            {
                case MeltazoFWSavedProfileStatusID.ProfileSelectedChanged:
                    RefreshSingleProfileInfo();
                    break;
                case MeltazoFWSavedProfileStatusID.ProfileInfoChanged:
                    RefreshSingleProfileInfo();
                    break;
            }

            bUpdateUI = false;
        }

        /// <summary>
        /// Reports a view named Dashboard through CTGA.SendView; any exception from it is swallowed
        /// so a failed report cannot stop the page from loading.
        /// </summary>
        private void ProfilePg_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                CTGA.SendView("Dashboard");
            }
            catch { }

            // Clearing the flag here lets UpdateFeature handle Cinematic group changes from now
            // on.
            if (bFirstLaunch)
            {
                bFirstLaunch = false;
            }
        }

        /// <summary>
        /// Initial build: controls are filled from current device state, then UpdateControls runs
        /// (it has no body).
        /// </summary>
        private void InitializePage()
        {
            InitializeControls();
            UpdateControls();
        }

        /// <summary>
        /// Profile header first, then all feature tiles; bUpdateUI stays true across both.
        /// </summary>
        private void InitializeControls()
        {
            bUpdateUI = true;
            RefreshSingleProfileInfo();
            InitializeFeatureControls();
            bUpdateUI = false;
        }

        private void UpdateControls()
        {

        }

        private void RefreshSingleProfileInfo()
        {
            UpdateCurrentProfileDisplayName();
        }

        /// <summary>
        /// Fills the profile header for the current profile, or hides it when no profile manager
        /// was supplied.
        /// </summary>
        public override void UpdateCurrentProfileDisplayName()
        {
            // get to the profile currently set
            string pname = mainWin.GetCurrentProfileDisplayName(false);
            // With neither manager there is no profile source, so the header grid is collapsed and
            // nothing is filled.
            if ((MalAppProfileMgr == null) && (MalFWProfileMgr == null))
            {
                gridProfileInfo.Visibility = System.Windows.Visibility.Collapsed;
                return;
            }

            GetProfileCreatorAndComment(pname);
            gridProfileInfo.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Looks up name, description, comment, creator and image for the given profile and writes
        /// them into the header. SupportAddProfile picks which of two comment elements is shown,
        /// and the other one is collapsed.
        /// </summary>
        public void GetProfileCreatorAndComment(string Pname)
        {
            MeltazoUtil.ProfileInfo pInfo = new MeltazoUtil.ProfileInfo();
            MeltazoUtil.GetDetailProfileInfo(AudioLibrary.HardwareID, Pname, ref pInfo);

            lblAudioTitle.Content = pInfo.ProfileName.ToUpper();
            txtDec.Text = pInfo.txtDecWithQuote;

            if (ProductInfo.SupportAddProfile(AudioLibrary.HardwareID))
            {
                lblCommentTitle.Content = pInfo.txtComment;
                lblCommentTitle.Visibility = Visibility.Visible;
                txtCreatorComment.Visibility = Visibility.Collapsed;
            }
            else
            {
                txtCreatorComment.Text = pInfo.txtComment;
                lblCommentTitle.Visibility = Visibility.Collapsed;
                txtCreatorComment.Visibility = Visibility.Visible;
            }
            txtCreatorName.Text = pInfo.txtCreatorName;
            // A non-empty creator profession gets one leading space so it sits apart from the
            // creator name; an empty or null one clears the text.
            if (string.IsNullOrEmpty(pInfo.txtCreatorProf) == true)
            {
                txtCreatorProf.Text = "";
            }
            else
            {
                txtCreatorProf.Text = " " + pInfo.txtCreatorProf;
            }

            ProfileImage.Source = MeltazoUtil.GetResourceImageBrush(pInfo.BigImageSource);
        }

        /// <summary>
        /// Asks the app profile manager to reload its profile; does nothing when that manager is
        /// null.
        /// </summary>
        public void OnProfileChange()
        {
            if (MalAppProfileMgr != null)
            {
                MalAppProfileMgr.ReloadProfile();
            }
        }

        bool StringToBool(String AValue)
        {
            if (AValue.ToLower() == "true")
                return true;
            else
                return false;
        }

        /// <summary>
        /// Builds each feature tile only when the main window's page list supports that feature,
        /// and collapses the whole tile otherwise. Inside a tile, each UpdateProfileInfo call
        /// decides the visibility of its own sub-grid, and the following UpdateToggle call uses
        /// those visibilities to decide whether the tile and its power button are shown.
        /// </summary>
        void InitializeFeatureControls()
        {
            FEATURE_PAGE_LIST SupportPageList = mainWin.GetFeaturePageList();

            if (SupportPageList.PageTHXTruStudioPro == true)
            {
                // initialize bass max,
                double bassDefault, bassMin, bassMax, bassStep;
                uint bassAttribute;
                // Reads the bass range once so UpdateProfileInfoBass knows whether values are
                // fractions or dial numbers; it must run before that method below.
                if(MalCtrl.GetParamInfoRange(MeltazoControlID.THXBassValue, out bassDefault, out bassMin, out bassMax, out bassStep, out bassAttribute) == true)
                {
                    flBassMax = bassMax;
                }

                // Same label element, two captions: hardware using mode sliders shows the
                // immersion title, others the surround title.
                if (ProductInfo.UseModeSliderForSBX(AudioLibrary.HardwareID) == true)
                {
                    lblSurround.Text = MeltazoUtil.GetResourceString("resStrTitleImmersion").ToUpper();
                }
                else
                {
                    lblSurround.Text = MeltazoUtil.GetResourceString("resStrTHXSurround").ToUpper();
                }

                // Power button state goes first, because the mode-based Surround, Dialog Plus and
                // Smart Volume readers below take their enabled state from btnTHXPower.IsChecked.
                UpdateToggleSBXButtonValue();
                UpdateProfileInfoSurround();
                UpdateProfileInfoCrystalizer();
                UpdateProfileInfoBass();
                UpdateProfileInfoDialogPlus();
                UpdateProfileInfoSmartVolume();
                // Runs last so it counts the sub-grids the five readers above have just shown or
                // collapsed.
                AdjustSoundPanelSize();
            }
            else
            {
                gridSoundPanelWrapper.Visibility = Visibility.Collapsed;
            }

            if (SupportPageList.PageEQ == true)
            {
                // Toggle first: UpdateProfileInfoEQ reads btnEQPower.IsEnabled and IsChecked,
                // which this call sets.
                UpdateToggleEQButtonValue();
                UpdateProfileInfoEQ();
            }
            else
            {
                gridEQTopPanel.Visibility = Visibility.Collapsed;
                gridEQButtomPanel.Visibility = Visibility.Collapsed;
            }

            if (SupportPageList.PageLighting == true)
            {
                // Calls the HID controller directly, before the availability check in the toggle
                // method that follows.
                UpdateProfileInfoLighting();
                UpdateToggleLightingButtonValue();
            }
            else
            {
                gridLightingPanel.Visibility = Visibility.Collapsed;
            }

            if (SupportPageList.PageScout == true)
            {
                lblHotkey.Text = lblHotkey.Text.ToUpper();
                // Scout and app-detect visibilities are set here first because
                // UpdateToggleScoutButtonValue derives the panel visibility from them, and
                // UpdateScoutHotkeyInfo reads the button's enabled state set by that toggle.
                UpdateProfileInfoScout();
                lblAppDetect.Text = lblAppDetect.Text.ToUpper();
                UpdateProfileInfoAppDetect();
                UpdateToggleScoutButtonValue();
                UpdateScoutHotkeyInfo();
            }
            else
            {
                gridScoutPanel.Visibility = Visibility.Collapsed;
            }

            // One microphone tile serves both clarity and voice effects pages; the three readers
            // set their sub-grids before the toggle decides whether the tile shows at all.
            if ((SupportPageList.PageClarity == true) || (SupportPageList.PageVoiceFx == true))
            {
                lblNoiseReduction.Text = lblNoiseReduction.Text.ToUpper();
                UpdateProfileInfoNoiseReduction();
                lblAEC.Text = lblAEC.Text.ToUpper();
                UpdateProfileInfoAEC();
                lblVoiceFx.Text = lblVoiceFx.Text.ToUpper();
                UpdateProfileInfoVoiceFx();

                UpdateToggleVoiceButtonValue();
            }
            else
            {
                gridVoicePanel.Visibility = Visibility.Collapsed;
            }

            if (SupportPageList.PageDolby == true)
            {
                // The reader sets gridDecoderPanel visibility, which the toggle then uses to
                // decide whether to touch the power button.
                UpdateProfileInfoDecoder();
                UpdateToggleDecoderButtonValue();
            }
            else
            {
                gridDecoderPanel.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Shows the master power button checked to match the device when the master control is
        /// readable, else hides it (Hidden keeps its layout space). Sliders in mode form
        /// (ModeOrLevel 1) follow the master state; level sliders keep the state set by their own
        /// readers.
        /// </summary>
        private void UpdateToggleSBXButtonValue()
        {
            bool bEnable = false;
            if (MalCtrl.GetParamBool(masterOnOffContrlID, out bEnable) == true)
            {
                btnTHXPower.IsEnabled = true;
                btnTHXPower.IsChecked = bEnable;
                btnTHXPower.Visibility = Visibility.Visible;
            }
            else
            {
                btnTHXPower.IsEnabled = false;
                btnTHXPower.Visibility = Visibility.Hidden;
            }

            // update enable
            if (scssSurround.ModeOrLevel == 1)
            {
                scssSurround.IsEnabled = bEnable;
            }
            if (scssDialogPlus.ModeOrLevel == 1)
            {
                scssDialogPlus.IsEnabled = bEnable;
            }
            if (scssSmartVol.ModeOrLevel == 1)
            {
                scssSmartVol.IsEnabled = bEnable;
            }
        }

        /// <summary>
        /// Chooses the EQ power control and caption from the current equalizer type, reflects its
        /// state on both top and bottom buttons, and picks which panel holds it.
        /// </summary>
        private void UpdateToggleEQButtonValue()
        {
            bool bOn = false;
            bool bExist = false;

            etEQType eqMode = MalCtrl.GetEqualizerType();
            MeltazoControlID ContrlID = 0;
            // Any type other than graphic or custom EQ leaves the ID at 0, so no parameter is read
            // and both EQ panels end up collapsed.
            switch (eqMode)
            {
                case etEQType.eEQType_GraphicEQ:
                    btnEQPower.Content = MeltazoUtil.GetResourceString("resStrFtTitleEQ");
                    ContrlID = MeltazoControlID.EqualizerEnable;
                    break;
                case etEQType.eEQType_CustomEQ:
                    btnEQPower.Content = MeltazoUtil.GetResourceString("resStrFtEqualizerSmall");
                    ContrlID = MeltazoControlID.CustomEQEnable;
                    break;
            }
          
            if (ContrlID != 0)
            {
                if (MalCtrl.GetParamBool(ContrlID, out bOn) == true)
                {
                    bExist = true;
                    btnEQPower.IsChecked = bOn;
                    btnEQPowerBottom.IsChecked = bOn;
                }
            }

            btnEQPower.IsEnabled = bExist;
            btnEQPowerBottom.IsEnabled = bExist;
            if(bExist == true)
            {
                // Hardware that groups EQ with the sound effects panel gets the bottom panel;
                // others get the top one, and never both.
                if (ProductInfo.GroupEQInSBXPanel(AudioLibrary.HardwareID) == false)
                {
                    gridEQButtomPanel.Visibility = Visibility.Collapsed;
                    gridEQTopPanel.Visibility = Visibility.Visible;
                }
                else
                {
                    gridEQButtomPanel.Visibility = Visibility.Visible;
                    gridEQTopPanel.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                gridEQButtomPanel.Visibility = Visibility.Collapsed;
                gridEQTopPanel.Visibility = Visibility.Collapsed;
            }
            
        }

        /// <summary>
        /// Fills the surround dial in one of two forms. If a mode parameter exists, the dial is a
        /// 0..2 mode selector enabled by the master power button. Otherwise an enable flag plus a
        /// 0..1 level is shown as a 0..100 dial, e.g. 0.37 becomes 37. If neither form exists the
        /// sub-grid is collapsed.
        /// </summary>
        private void UpdateProfileInfoSurround()
        {
            bool bExist = false;
            double flAmount = 0;
            uint nMode = 0;
            int nDialNum = 0;

            // on NX, level slider has max/min 100/0, mode has 2/0
            // buildin on/off

            bool bEnable = false;
            if (MalCtrl.GetParamInt(MeltazoControlID.THXSurroundMode, out nMode) == true)
            {
                bExist = true;
                // In mode form there is no per-feature enable, so the master power button's
                // checked state stands in for it.
                bEnable = btnTHXPower.IsChecked == true; // power button checked
                // The range is reassigned only when the current maximum differs, so a repeat
                // refresh in the same form leaves the slider's range alone.
                if (scssSurround.Maximum != 2)
                {
                    scssSurround.Maximum = 2;
                    scssSurround.Minimum = 0;
                    scssSurround.Step = 1;
                }
                scssSurround.Value = (int)nMode;
                scssSurround.ValueText = "";
                scssSurround.Visibility = Visibility.Visible;
                // ModeOrLevel 1 marks mode form, which makes UpdateToggleSBXButtonValue tie this
                // slider's enabled state to master power.
                scssSurround.ModeOrLevel = 1;

                lblSurroundOnOff.Text = MeltazoUtil.GetModeString(MeltazoControlID.THXSurroundMode, bEnable, nMode);
            }
            else if (MalCtrl.GetParamBool(MeltazoControlID.THXSurroundEnable, out bEnable) == true)
            {
                bExist = true;

                if (MalCtrl.GetParamDouble(MeltazoControlID.THXSurroundValue, out flAmount) == true)
                {
                    if (scssSurround.Maximum != 100)
                    {
                        scssSurround.Maximum = 100;
                        scssSurround.Minimum = 0;
                        scssSurround.Step = 1;
                    }
                    // Level is a fraction; e.g. 0.425 times 100 is 42.5, rounded with Math.Round's
                    // default to-even rule to 42.
                    nDialNum = (int)Math.Round(flAmount * 100);
                    scssSurround.Value = nDialNum;
                    scssSurround.ValueText = "" + nDialNum;
                    scssSurround.Visibility = Visibility.Visible;
                    scssSurround.ModeOrLevel = 0;

                    // The label text comes from the enable flag together with the dial number,
                    // produced by GetOffLowMediumHighString.
                    lblSurroundOnOff.Text = MeltazoUtil.GetOffLowMediumHighString(bEnable, nDialNum);
                }
                else
                {
                    // Enable flag exists but no level value: the sub-grid stays visible (bExist is
                    // true) with the slider collapsed and an empty label.
                    scssSurround.Visibility = Visibility.Collapsed;
                    lblSurroundOnOff.Text = "";
                }
            }
            else
            {
                lblSurroundOnOff.Text = "";
            }

            // In both forms the slider is enabled only while the feature (or, in mode form, master
            // power) is on.
            scssSurround.IsEnabled = bEnable;

            gridSBXSurround.Visibility = bExist ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Crystalizer has only the level form: enable flag plus 0..1 value, shown as a 0..100
        /// dial. If the value read fails the dial keeps its previous value and the label is built
        /// from dial number 0.
        /// </summary>
        private void UpdateProfileInfoCrystalizer()
        {
            bool bExist = false;
            double flAmount = 0;
            int nDialNum = 0;

            bool bEnable = false;
            if (MalCtrl.GetParamBool(MeltazoControlID.THXCrystalEnable, out bEnable) == true)
            {
                bExist = true;

                if (MalCtrl.GetParamDouble(MeltazoControlID.THXCrystalValue, out flAmount) == true)
                {
                    if (scssCrystalizer.Maximum != 100)
                    {
                        scssCrystalizer.Maximum = 100;
                        scssCrystalizer.Minimum = 0;
                        scssCrystalizer.Step = 1;
                    }
                    nDialNum = (int)Math.Round(flAmount * 100);
                    scssCrystalizer.Value = nDialNum;
                    scssCrystalizer.ValueText = "" + nDialNum;
                }

                lblCrystalizerOnOff.Text = MeltazoUtil.GetOffLowMediumHighString(bEnable, nDialNum);
            }
            else
            {
                lblCrystalizerOnOff.Text = "";
            }

            scssCrystalizer.IsEnabled = bEnable;

            gridSBXCrystalizer.Visibility = bExist ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Bass works like the crystalizer, except that the value scale depends on flBassMax read
        /// at initialisation.
        /// </summary>
        private void UpdateProfileInfoBass()
        {
            bool bExist = false;
            double flAmount = 0;
            int nDialNum = 0;

            bool bEnable = false;
            if (MalCtrl.GetParamBool(MeltazoControlID.THXBassEnable, out bEnable) == true)
            {
                bExist = true;

                if (MalCtrl.GetParamDouble(MeltazoControlID.THXBassValue, out flAmount) == true)
                {
                    if (scssBass.Maximum != 100)
                    {
                        scssBass.Maximum = 100;
                        scssBass.Minimum = 0;
                        scssBass.Step = 1;
                    }
                    // flBassMax holds the maximum of the bass control's range from the range
                    // query. A maximum of exactly 1.0 means the value is a 0..1 fraction
                    // scaled to a dial number, for example 0.5 gives 50. Any other maximum means
                    // the value is already on the dial scale and is only rounded, for example 37.6
                    // gives 38.
                    if (flBassMax == 1.0)
                    {
                        nDialNum = (int)Math.Round(flAmount * 100);
                    }
                    else
                    {
                        nDialNum = (int)Math.Round(flAmount * 1);
                    }

                    scssBass.Value = nDialNum;
                    scssBass.ValueText = "" + nDialNum;
                }

                lblBassOnOff.Text = MeltazoUtil.GetOffLowMediumHighString(bEnable, nDialNum);

            }
            else
            {
                lblBassOnOff.Text = "";
            }

            scssBass.IsEnabled = bEnable;

            gridSBXBass.Visibility = bExist ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Dialog Plus follows the surround pattern, but its mode form has four positions, 0..3,
        /// instead of three.
        /// </summary>
        private void UpdateProfileInfoDialogPlus()
        {
            bool bExist = false;
            double flAmount = 0;
            uint nMode = 0;
            int nDialNum = 0;

            // on NX, level slider has max/min 100/0, mode has 3/0
            // buildin on/off
            bool bEnable = false;
            if (MalCtrl.GetParamInt(MeltazoControlID.THXDlgPlusMode, out nMode) == true)
            {
                bExist = true;

                bEnable = btnTHXPower.IsChecked == true; // power button checked

                if (scssDialogPlus.Maximum != 3)
                {
                    scssDialogPlus.Maximum = 3;
                    scssDialogPlus.Minimum = 0;
                    scssDialogPlus.Step = 1;
                }

                scssDialogPlus.Value = (int)nMode;
                scssDialogPlus.ValueText = "";
                scssDialogPlus.Visibility = Visibility.Visible;
                scssDialogPlus.ModeOrLevel = 1;

                lblDialogPlusOnOff.Text = MeltazoUtil.GetModeString(MeltazoControlID.THXDlgPlusMode, bEnable, nMode);
            }
            else if (MalCtrl.GetParamBool(MeltazoControlID.THXDlgPlusEnable, out bEnable) == true)
            {
                bExist = true;

                if (MalCtrl.GetParamDouble(MeltazoControlID.THXDlgPlusValue, out flAmount) == true)
                {
                    if (scssDialogPlus.Maximum != 100)
                    {
                        scssDialogPlus.Maximum = 100;
                        scssDialogPlus.Minimum = 0;
                        scssDialogPlus.Step = 1;
                    }
                    nDialNum = (int)Math.Round(flAmount * 100);
                    scssDialogPlus.Value = nDialNum;
                    scssDialogPlus.ValueText = "" + nDialNum;
                    scssDialogPlus.Visibility = Visibility.Visible;
                    scssDialogPlus.ModeOrLevel = 0;
                    // The label is set only when the level value is read; with an enable flag but
                    // no level it keeps its previous text.
                    lblDialogPlusOnOff.Text = MeltazoUtil.GetOffLowMediumHighString(bEnable, nDialNum);
                }
            }
            else
            {
                lblDialogPlusOnOff.Text = "";
            }

            scssDialogPlus.IsEnabled = bEnable;

            gridSBXDialogPlus.Visibility = bExist ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Smart volume follows the surround pattern, with one addition in level form: a separate
        /// mode parameter can override the label.
        /// </summary>
        private void UpdateProfileInfoSmartVolume()
        {
            bool bExist = false;
            double flAmount = 0;
            uint nMode = 0;
            int nDialNum = 0;

            // on NX, level slider has max/min 100/0, mode has 2/0
            // buildin on/off
            bool bEnable = false;
            if (MalCtrl.GetParamInt(MeltazoControlID.THXSmrtVolPlusMode, out nMode) == true)
            {
                bExist = true;

                bEnable = btnTHXPower.IsChecked == true; // power button checked

                if (scssSmartVol.Maximum != 2)
                {
                    scssSmartVol.Maximum = 2;
                    scssSmartVol.Minimum = 0;
                    scssSmartVol.Step = 1;
                }
                scssSmartVol.Value = (int)nMode;
                scssSmartVol.ValueText = "";
                scssSmartVol.Visibility = Visibility.Visible;
                scssSmartVol.ModeOrLevel = 1;

                lblSmartVolOnOff.Text = MeltazoUtil.GetModeString(MeltazoControlID.THXSmrtVolPlusMode, bEnable, nMode);
            }
            else if (MalCtrl.GetParamBool(MeltazoControlID.THXSmrtVolEnable, out bEnable) == true)
            {
                bExist = true;

                if (MalCtrl.GetParamDouble(MeltazoControlID.THXSmrtVolValue, out flAmount) == true)
                {
                    if (scssSmartVol.Maximum != 100)
                    {
                        scssSmartVol.Maximum = 100;
                        scssSmartVol.Minimum = 0;
                        scssSmartVol.Step = 1;
                    }
                    nDialNum = (int)Math.Round(flAmount * 100);
                    scssSmartVol.Value = nDialNum;
                    scssSmartVol.ValueText = "" + nDialNum;
                    scssSmartVol.Visibility = Visibility.Visible;
                    scssSmartVol.ModeOrLevel = 0;
                }
                // When the feature is on, mode 1 and mode 2 show their own named labels and the
                // dial is forced to show 0; any other mode shows the level text. If the mode read
                // fails the label is left unchanged.
                if (bEnable == true)
                {
                    if (MalCtrl.GetParamInt(MeltazoControlID.THXSmrtVolMode, out nMode) == true)
                    {
                        switch (nMode)
                        {
                            case 1:
                                lblSmartVolOnOff.Text = MeltazoUtil.GetResourceString("resStrFtValueLoud");
                                scssSmartVol.Value = 0;
                                scssSmartVol.ValueText = "0";
                                break;
                            case 2:
                                lblSmartVolOnOff.Text = MeltazoUtil.GetResourceString("resStrFtValueNight");
                                scssSmartVol.Value = 0;
                                scssSmartVol.ValueText = "0";
                                break;
                            default:
                                lblSmartVolOnOff.Text = MeltazoUtil.GetOffLowMediumHighString(bEnable, nDialNum);
                                break;
                        }
                    }
                }
                else
                {
                    // Disabled in level form always shows the off string, whatever the dial value
                    // is.
                    lblSmartVolOnOff.Text = MeltazoUtil.GetResourceString("resStrOff");
                }


            }
            else
            {
                lblSmartVolOnOff.Text = "";
            }

            scssSmartVol.IsEnabled = bEnable;

            gridSBXSVM.Visibility = bExist ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Splits the sound effects row among the visible sub-grids. Up to four tiles are 120 wide
        /// each; five share 480, i.e. 96 each. The profile header takes the row's total width only
        /// when it falls in [470, 600): with four or five tiles the total is 480 and the header
        /// becomes 480 wide, while with three (360) the header width is left as it was.
        /// </summary>
        private void AdjustSoundPanelSize()
        {
            int showNumber = 0;

            if (gridSBXSurround.Visibility == Visibility.Visible)
            {
                showNumber++;
            }
            if (gridSBXCrystalizer.Visibility == Visibility.Visible)
            {
                showNumber++;
            }
            if (gridSBXBass.Visibility == Visibility.Visible)
            {
                showNumber++;
            }
            if (gridSBXSVM.Visibility == Visibility.Visible)
            {
                showNumber++;
            }
            if (gridSBXDialogPlus.Visibility == Visibility.Visible)
            {
                showNumber++;
            }

            double itemWidth = 120;
            double totalWidth = 0;
            if (showNumber <= 4)
            {
                itemWidth = 120;
            }
            else
            {
                itemWidth = 480.0 / showNumber;
            }

            if (gridSBXSurround.Visibility == Visibility.Visible)
            {
                gridSBXSurround.Width = itemWidth;
                totalWidth += itemWidth;
            }
            if (gridSBXCrystalizer.Visibility == Visibility.Visible)
            {
                gridSBXCrystalizer.Width = itemWidth;
                totalWidth += itemWidth;
            }
            if (gridSBXBass.Visibility == Visibility.Visible)
            {
                gridSBXBass.Width = itemWidth;
                totalWidth += itemWidth;
            }
            if (gridSBXSVM.Visibility == Visibility.Visible)
            {
                gridSBXSVM.Width = itemWidth;
                totalWidth += itemWidth;
            }
            if (gridSBXDialogPlus.Visibility == Visibility.Visible)
            {
                gridSBXDialogPlus.Width = itemWidth;
                totalWidth += itemWidth;
            }

            if ((totalWidth >= 470) && (totalWidth < 600))
            {
                gridProfileInfo.Width = totalWidth;
            }
        }

        /// <summary>
        /// Writes the EQ preset icon and name into both the top and bottom panels. A preset counts
        /// as shown only when EQ is on and its ID falls in a recognised range; in every other case
        /// both panels show a disabled flat icon and the off string.
        /// </summary>
        private void UpdateProfileInfoEQ()
        {
            bool bOn = false;
            bool bExist = false;

            // A disabled button means the EQ control is missing, so EQ is treated as off whatever
            // its checked state.
            if (btnEQPower.IsEnabled)
            {
                bOn = btnEQPower.IsChecked ?? false;
            }
            else
            {
                bOn = false;
            }

            if (bOn == true)
            {
                etEQType eqMode = MalCtrl.GetEqualizerType();
                if (eqMode == etEQType.eEQType_GraphicEQ)
                {
                    uint presetID = 0;
                    if (MalCtrl.GetActivePreset(MeltazoControlID.EqualizerActivePreset, out presetID) == true)
                    {
                        bExist = true;

                        gridEQLogoTop.Children.Clear();
                        gridEQLogoTop.Children.Add(MeltazoUtil.GetGraphicEQFactoryPresetIcon1((etPresetGraphicEQ)presetID, true));

                        gridEQLogoBottom.Children.Clear();
                        gridEQLogoBottom.Children.Add(MeltazoUtil.GetGraphicEQFactoryPresetIcon1((etPresetGraphicEQ)presetID, true));

                        // Graphic EQ IDs: 0 and anything above 10 show the custom preset name;
                        // 1..10 show the factory preset name for that number.
                        if (presetID == 0)
                        {
                            lblEQOnOffTop.Text = MeltazoUtil.GetCustomPresentName();
                        }
                        else if ((presetID >= 1) && (presetID <= 10))
                        {
                            lblEQOnOffTop.Text = MeltazoUtil.GetEqualizerFactoryPresetName((int)presetID);
                        }
                        else
                        {
                            lblEQOnOffTop.Text = MeltazoUtil.GetCustomPresentName();
                        }
                    }
                }
                else if (eqMode == etEQType.eEQType_CustomEQ)
                {
                    uint presetID = 0;
                    if (MalCtrl.GetActivePreset(MeltazoControlID.CustomEQActiveMultibandPreset, out presetID) == true)
                    {
                        gridEQLogoTop.Children.Clear();
                        gridEQLogoTop.Children.Add(MeltazoUtil.GetGraphicEQFactoryPresetIcon1((etMultibandPresetCustomEQ)presetID, true));

                        gridEQLogoBottom.Children.Clear();
                        gridEQLogoBottom.Children.Add(MeltazoUtil.GetGraphicEQFactoryPresetIcon1((etMultibandPresetCustomEQ)presetID, true));

                        // Custom EQ multiband IDs: 0 and 128..191 show the custom name, and 64..77
                        // show a factory name. An ID of 255 or more switches to the voicing
                        // preset, whose IDs 0..3 have names. Any other ID leaves bExist false, so
                        // the icons just added are replaced by the off state below.
                        if ((presetID == 0) ||
                            ((presetID >= 128) && (presetID <= 191))
                           )
                        {
                            bExist = true;
                            lblEQOnOffTop.Text = MeltazoUtil.GetCustomPresentName();
                        }
                        else if ((presetID >= 64) && (presetID <= 77))
                        {
                            bExist = true;
                            int enum_preset = (int)presetID;
                            lblEQOnOffTop.Text = MeltazoUtil.GetCustomEqualizerFactoryPresetName(enum_preset);
                        }
                        else if (presetID >= 255)
                        {
                            // presetID is reused here and now holds the voicing preset; a voicing
                            // ID above 3 counts as shown but leaves the label text unchanged.
                            if (MalCtrl.GetActivePreset(MeltazoControlID.CustomEQActiveVoicingPreset, out presetID) == true)
                            {
                                bExist = true;
                                if ((presetID >= 0) && (presetID <= 3))
                                {
                                    int enum_preset = (int)presetID;
                                    lblEQOnOffTop.Text = MeltazoUtil.GetCustomVocFactoryPresetName(enum_preset);
                                }
                            }
                        }
                    }
                }
            }

            if (bExist == true) //if EQ preset is enable , display preset logo and text
            {
                lblEQOnOffTop.IsEnabled = true;
            }
            else
            {
                gridEQLogoTop.Children.Clear();
                gridEQLogoTop.Children.Add(MeltazoUtil.GetGraphicEQFactoryPresetIcon1(etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_Flat, false));//default flat when EQ turn off                 
                
                lblEQOnOffTop.IsEnabled = false;
                lblEQOnOffTop.Text = MeltazoUtil.GetResourceString("resStrOff");

                gridEQLogoBottom.Children.Clear();
                gridEQLogoBottom.Children.Add(MeltazoUtil.GetGraphicEQFactoryPresetIcon1(etMultibandPresetCustomEQ.ePresetCustomEQ_Multiband_Flat, false));//default flat when EQ turn off
               
            }

            // Bottom label mirrors the top one so both panels agree whichever is visible.
            lblEQOnOffBottom.IsEnabled = lblEQOnOffTop.IsEnabled;
            lblEQOnOffBottom.Text = lblEQOnOffTop.Text;
        }

        /// <summary>
        /// Shows the lighting tile only when the HID controller reports the feature; then the power
        /// button takes the device's LED on state and the slot and pattern are redrawn.
        /// </summary>
        private void UpdateToggleLightingButtonValue()
        {
            bool bExist = false;

            if (hidCtrl != null)
            {
                if (hidCtrl.IsFeatureAvailable(1, 32768))
                {
                    bExist = true;
                    bool isEnable = hidCtrl.GetCurrentLEDONMode();
                    btnLightingPower.IsChecked = isEnable;
                    UpdateProfileInfoLighting();
                }
            }

            btnLightingPower.IsEnabled = bExist;
            gridLightingPanel.Visibility = bExist ? Visibility.Visible : Visibility.Collapsed;

        }

        /// <summary>
        /// Reads the active slot and pattern from the HID controller and redraws both. It
        /// dereferences hidCtrl without a check, so callers need a non-null controller.
        /// </summary>
        private void UpdateProfileInfoLighting()
        {
            int nPreviousActiveSlot_0base = hidCtrl.GetCurrentLEDActiveSlot();
            UpdateProfileInfoLightingSlot(nPreviousActiveSlot_0base);

            int nPreviousPattern_Index = hidCtrl.GetCurrentActiveLEDPattern();
            UpdateProfileInfoLightingPattern(nPreviousPattern_Index);
        }

        /// <summary>
        /// When lights are on, shows the translated name of the given slot, or an empty label if
        /// the name lookup fails; when off, shows the off string. Reads btnLightingPower, so the
        /// power state must be set before this runs.
        /// </summary>
        private void UpdateProfileInfoLightingSlot(int ASlot)
        {
            string ledprofilename = "";
            bool bOn = false;
            bOn = btnLightingPower.IsChecked ?? false;

            if (bOn)
            {
                string ledStr = "";
                if (hidCtrl.GetCreativeLedSlotProfileName((uint)ASlot, ref ledStr))
                {
                    ledprofilename = MeltazoUtil.GetTranslatedUIString(ledStr);
                }
            }

            lblLightingOnOff.Text = bOn ? ledprofilename : MeltazoUtil.GetResourceString("resStrOff");
        }

        /// <summary>
        /// Maps a pattern index to an on or off image by the power button state. Indexes 1, 3, 4,
        /// 5, 7 and 8 have images; any other index leaves the logo grid empty.
        /// </summary>
        private void UpdateProfileInfoLightingPattern(int APattern)
        {
            if (hidCtrl == null)
            {
                return;
            }

            string patternImgLink = "";
            bool bOn = false;
            bOn = btnLightingPower.IsChecked ?? false;

            switch (APattern)
            {
                case 1:
                    patternImgLink = bOn ? "DashbordPicLightingCycleOn" : "DashbordPicLightingCycleOff";
                    break;
                case 3:
                    //static lighting for maximum group selection
                    uint patternMaxGrp = 7; //default 7
                    // The static pattern uses a different image depending on how many LED groups
                    // it has: 1 group gives the solo image, and any other count, including the
                    // fallback of 7 when the query fails, gives the mood image.
                    if (!hidCtrl.GetLEDGroupNum(CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static, ref patternMaxGrp))
                    {
                        patternMaxGrp = 7;
                    }

                    if (patternMaxGrp == 1)
                    {
                        patternImgLink = bOn ? "DashbordPicLightingSoloOn" : "DashbordPicLightingSoloOff";
                    }
                    else
                    {
                        patternImgLink = bOn ? "DashbordPicLightingMoodOn" : "DashbordPicLightingMoodOff";
                    }
                    break;
                case 4:
                    patternImgLink = bOn ? "DashbordPicLightingWaveOn" : "DashbordPicLightingWaveOff";
                    break;
                case 5:
                    patternImgLink = bOn ? "DashbordPicLightingPulsateOn" : "DashbordPicLightingPulsateOff";
                    break;
                case 7:
                    patternImgLink = bOn ? "DashbordPicLightingMoodOn" : "DashbordPicLightingMoodOff";
                    break;
                case 8:
                    patternImgLink = bOn ? "DashbordPicLightingAuroraOn" : "DashbordPicLightingAuroraOff";
                    break;
            }

            gridLightingLogo.Children.Clear();
            if (patternImgLink != "")
            {
                Image imgPatternLogo = new Image();
                imgPatternLogo.Source = MeltazoUtil.GetResourceImageBrush(patternImgLink);
                imgPatternLogo.Stretch = Stretch.UniformToFill;
                gridLightingLogo.Children.Add(imgPatternLogo);
            }
        }

        /// <summary>
        /// Decides whether the scout sub-grid shows: always for hardware flagged by
        /// AlwaysShowScoutMode, otherwise only when the scout on/off parameter can be read. Its
        /// on/off value is not used here.
        /// </summary>
        private void UpdateProfileInfoScout()
        {
            bool bHotkeyBased = ProductInfo.AlwaysShowScoutMode(AudioLibrary.HardwareID);
            if (bHotkeyBased == true)
            {
                gridScout.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                bool bOn = false;
                bool bExist = false;
                if (MalCtrl.GetParamBool(MeltazoControlID.ScoutModeOnOff, out bOn) == true)
                {
                    bExist = true;
                }

                gridScout.Visibility = bExist ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

            }
        }

        /// <summary>
        /// Both flags stay false, so this always shows the off string and collapses the app
        /// detection sub-grid.
        /// </summary>
        private void UpdateProfileInfoAppDetect()
        {
            // display appDetectDetail
            bool bOn = false;
            bool bExist = false;

            lblAppDetectOnOff.Text = MeltazoUtil.GetResourceString(bOn ? "resStrOn" : "resStrOff");

            gridAppDetect.Visibility = bExist ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Shows the scout tile when either sub-grid is visible, and sets the power button from the
        /// scout parameter (unchecked and disabled when it is missing). The button spans two
        /// columns when app detection is visible, one otherwise.
        /// </summary>
        private void UpdateToggleScoutButtonValue()
        {
            bool bOn = false;
            bool bExist = false;

            bool bDisplayScout = (gridScout.Visibility == Visibility.Visible) || (gridAppDetect.Visibility == Visibility.Visible);
            gridScoutPanel.Visibility = bDisplayScout ? Visibility.Visible : Visibility.Collapsed;

            bExist = false;
            if (MalCtrl.GetParamBool(MeltazoControlID.ScoutModeOnOff, out bOn) == true)
            {
                bExist = true;
            }

            btnScoutPower.IsChecked = bExist ? bOn : false;
            btnScoutPower.IsEnabled = bExist; // feature exist

            if (gridAppDetect.Visibility == Visibility.Visible)
            {
                Grid.SetColumnSpan(btnScoutPower, 2);
            }
            else
            {
                Grid.SetColumnSpan(btnScoutPower, 1);
            }
        }

        // Display Scout mode hotkey info
        private void UpdateScoutHotkeyInfo()
        {
            if (btnScoutPower.IsEnabled)
            {
                lblHotkey.Foreground = MeltazoUtil.GetResourceSolidColorBrush("MainFontBrush");

                bool bHotkeyEnabled = false;
                if (mainWin.GetHotkeyInfoScout() != null)
                {
                    string hotkeySequence = mainWin.GetHotkeyInfoScout().KeySequence;
                    lblScoutOnOff.Text = hotkeySequence;

                    if ((string.IsNullOrEmpty(hotkeySequence) == false) &&
                         mainWin.GetHotkeyInfoScout().IsEnabled
                        )
                    {
                        bHotkeyEnabled = true;
                    }
                }

                Image imgHotkeySetup = new Image();
                imgHotkeySetup.Source = MeltazoUtil.GetResourceImageBrush(bHotkeyEnabled ? "imgHotkeyOn" : "imgHotkeyOff");
                gridGraphicScout.Children.Clear();
                gridGraphicScout.Children.Add(imgHotkeySetup);

            }
            else
            {
                lblHotkey.Foreground = MeltazoUtil.GetResourceSolidColorBrush("MainButtonDisabledTextFontBrush");
                lblScoutOnOff.Text = "";

                Image imgHotkeySetup = new Image();
                imgHotkeySetup.Source = MeltazoUtil.GetResourceImageBrush("imgHotkeyOff");
                gridGraphicScout.Children.Clear();
                gridGraphicScout.Children.Add(imgHotkeySetup);
            }
        }

        /// <summary>
        /// Shows the noise reduction icon and on/off text from the mic noise enable flag; the
        /// sub-grid is collapsed when the flag cannot be read, and the off icon and text are used
        /// then.
        /// </summary>
        private void UpdateProfileInfoNoiseReduction()
        {
            bool bExist = false;
            bool isEnableNR = false;
            if (MalCtrl.GetParamBool(MeltazoControlID.MicNoiseEnable, out isEnableNR) == true)
            {
                bExist = true;
            }
            Image nrLogoDashboard = new Image();
            nrLogoDashboard.Source = MeltazoUtil.GetResourceImageBrush(isEnableNR ? "imgNoiseReductionOn" : "imgNoiseReductionOff");
            gridGraphicNoiseReduction.Children.Clear();
            gridGraphicNoiseReduction.Children.Add(nrLogoDashboard);
            lblNoiseReductionOnOff.Text = MeltazoUtil.GetResourceString(isEnableNR ? "resStrOn" : "resStrOff");

            gridNoiseReduction.Visibility = bExist ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Same pattern as noise reduction, driven by the echo cancellation enable flag.
        /// </summary>
        private void UpdateProfileInfoAEC()
        {
            bool bOn = false;
            bool bExist = false;

            // update On/off state
            if (MalCtrl.GetParamBool(MeltazoControlID.MicEchoEnable, out bOn) == true)
            {
                bExist = true;
            }

            Image AEClogo = new Image();
            AEClogo.Source = MeltazoUtil.GetResourceImageBrush(bOn ? "imgAECOn" : "imgAECOff");
            gridGraphicAEC.Children.Clear();
            gridGraphicAEC.Children.Add(AEClogo);
            lblAECOnOff.Text = MeltazoUtil.GetResourceString(bOn ? "resStrOn" : "resStrOff");
            gridAEC.Visibility = bExist ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Shows the voice effect tile when its enable flag exists. Active preset 0 is treated as
        /// off. The icon is built from nPreset, which keeps its initial 999 when the effect is off
        /// or the preset read fails. When on with a readable non-zero preset, the label is the
        /// preset's short name; if that read fails the label is left unchanged.
        /// </summary>
        private void UpdateProfileInfoVoiceFx()
        {
            bool bOn = false;
            bool bExist = false;
            if (MalCtrl.GetParamBool(MeltazoControlID.MicVoiceFXEnable, out bOn) == true)
            {
                bExist = true;
                uint nPreset = 999;

                if (bOn == true)
                {
                    if (MalCtrl.GetActivePreset(MeltazoControlID.MicVoiceFXActivePreset, out nPreset) == true)
                    {
                        if (nPreset == 0)
                        {
                            bOn = false;
                        }
                        else
                        {
                            lblVoiceFxOnOff.Text = MeltazoUtil.GetVoiceFXFactoryPresetShortName((int)nPreset);
                        }
                    }
                }

                gridGraphicVoiceFx.Children.Clear();
                gridGraphicVoiceFx.Children.Add(MeltazoUtil.GetVoiceFxPresetIcon((etPresetVoiceFX)nPreset, bOn));
                // The off state is drawn at quarter opacity rather than hidden, so the tile keeps
                // its layout.
                gridGraphicVoiceFx.Opacity = bOn ? 1 : 0.25;
            }

            if (bOn == false)
            {
                lblVoiceFxOnOff.Text = MeltazoUtil.GetResourceString(bOn ? "resStrOn" : "resStrOff");
            }

            gridVoiceFx.Visibility = bExist ? Visibility.Visible : Visibility.Collapsed;

        }

        /// <summary>
        /// The microphone tile shows when any of its three sub-grids is visible. Its master button
        /// is shown and synced only if the master parameter exists, and otherwise hidden while
        /// keeping its space. When the tile is collapsed the button is left untouched.
        /// </summary>
        private void UpdateToggleVoiceButtonValue()
        {
            bool bDisplayMicPanel = (gridNoiseReduction.Visibility == Visibility.Visible) ||
                (gridAEC.Visibility == Visibility.Visible) ||
                (gridVoiceFx.Visibility == Visibility.Visible);
            gridVoicePanel.Visibility = bDisplayMicPanel ? Visibility.Visible : Visibility.Collapsed;

            if (bDisplayMicPanel == true)
            {
                bool bMasterVoiceOn = false;
                if (MalCtrl.GetParamBool(MeltazoControlID.MicMasterOnOff, out bMasterVoiceOn) == true)
                {
                    btnVoicePower.IsEnabled = true;
                    btnVoicePower.IsChecked = bMasterVoiceOn;
                    btnVoicePower.Visibility = Visibility.Visible;
                }
                else
                {
                    btnVoicePower.IsEnabled = false;
                    btnVoicePower.Visibility = Visibility.Hidden;
                }
            }
        }
        /// <summary>
        /// Mode 1 of the dynamic range parameter means off; modes 2 and 3 are on. The dial
        /// therefore runs 1..3 instead of starting at 0. The separate decoder power button is
        /// collapsed at the start, and the whole tile is collapsed when the parameter cannot be
        /// read.
        /// </summary>
        private void UpdateProfileInfoDecoder()
        {
            btnDecoderPower.Visibility = Visibility.Collapsed;
            bool bExist = false;
            uint nMode = 0;
            
            bool bEnable = false;
            if (MalCtrl.GetParamInt(MeltazoControlID.CineDecDRCMode, out nMode) == true)
            {
                bExist = true;
                bEnable = (nMode == 1) ? false : true;

                if (scssDolby.Maximum != 3)
                {
                    scssDolby.Maximum = 3;
                    scssDolby.Minimum = 1;
                    scssDolby.Step = 1;
                }
                scssDolby.Value = (int)nMode;
                scssDolby.ValueText = "";
                scssDolby.Visibility = Visibility.Visible;
                scssDolby.ModeOrLevel = 1;

                lblDolbyOnOff.Text = MeltazoUtil.GetModeString(MeltazoControlID.CineDecDRCMode, bEnable, nMode);
            }
            gridDecoderPanel.Visibility = bExist ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Checks the decoder button unless the dial sits at 1, matching the off convention above;
        /// does nothing while the tile is collapsed.
        /// </summary>
        private void UpdateToggleDecoderButtonValue()
        {
            bool bDolbyDigitalEnabled = gridDecoderPanel.Visibility == Visibility.Visible;
            if (bDolbyDigitalEnabled == true)
            {
                btnDecoderPower.IsChecked = scssDolby.Value == 1 ? false : true;
            }
        }

        /// <summary>
        /// Routes a parameter change to the tile methods that show it. Only the listed groups are
        /// handled, and the Cinematic group only once bFirstLaunch is false. Several IDs (simple
        /// surround, mic noise level) are accepted but redraw nothing.
        /// </summary>
        public override void UpdateFeature(MeltazoGroupID AGroupID, MeltazoControlID AID, bool AUpdateNow)
        {
            if ((AGroupID == MeltazoGroupID.Equalizer) ||
                (AGroupID == MeltazoGroupID.THXTruStudioPro) ||
                (AGroupID == MeltazoGroupID.CustomEQ) ||
                (AGroupID == MeltazoGroupID.MicrophoneLineIn) ||
                (AGroupID == MeltazoGroupID.EffectsProfile) ||
                (AGroupID == MeltazoGroupID.ScoutMode) ||
                ((AGroupID == MeltazoGroupID.Cinematic) && (bFirstLaunch==false))
               )
            {
                bUpdateUI = true;

                switch (AID)
                {
                    case MeltazoControlID.THXMasterOnOff:
                        UpdateToggleSBXButtonValue(); // power button
                        break;
                    // surround
                    case MeltazoControlID.THXSurroundEnable:
                    case MeltazoControlID.THXSurroundValue:
                    case MeltazoControlID.THXSurroundMode:
                        UpdateProfileInfoSurround();
                        break;
                    // simple surround
                    case MeltazoControlID.THXSimpleSurroundEnable:
                    case MeltazoControlID.THXSimpleSurroundValue:
                    case MeltazoControlID.THXSurroundActiveType:
                        break;
                    // crystalizer
                    case MeltazoControlID.THXCrystalEnable:
                    case MeltazoControlID.THXCrystalValue:
                        UpdateProfileInfoCrystalizer();
                        break;
                    // bass
                    case MeltazoControlID.THXBassEnable:
                    case MeltazoControlID.THXBassValue:
                    case MeltazoControlID.THXBassFreqValue:
                        UpdateProfileInfoBass();
                        // A bass change can alter its sub-grid's visibility, so the row widths are
                        // recomputed as well.
                        AdjustSoundPanelSize();
                        break;
                    //dialog Plus
                    case MeltazoControlID.THXDlgPlusEnable:
                    case MeltazoControlID.THXDlgPlusValue:
                    case MeltazoControlID.THXDlgPlusMode:
                        UpdateProfileInfoDialogPlus();
                        break;
                    // Smart Volume
                    case MeltazoControlID.THXSmrtVolEnable:
                    case MeltazoControlID.THXSmrtVolValue:
                    case MeltazoControlID.THXSmrtVolMode:
                    case MeltazoControlID.THXSmrtVolPlusMode:
                        UpdateProfileInfoSmartVolume();
                        break;

                    // graphic EQ
                    case MeltazoControlID.EqualizerEnable:
                    case MeltazoControlID.EqualizerActivePreset:
                    case MeltazoControlID.EqualizerEnumPreset:
                    case MeltazoControlID.EqualizerSavePreset:
                    case MeltazoControlID.EqualizerRemovePreset:
                        UpdateToggleEQButtonValue();
                        UpdateProfileInfoEQ();
                        break;

                    // custom EQ
                    case MeltazoControlID.CustomEQEnable:
                    case MeltazoControlID.CustomEQActiveMultibandPreset:
                    case MeltazoControlID.CustomEQEnumMultibandPreset:
                    case MeltazoControlID.CustomEQSaveMultibandPreset:
                    case MeltazoControlID.CustomEQRemoveMultibandPreset:
                    case MeltazoControlID.CustomEQActiveVoicingPreset:
                    case MeltazoControlID.CustomEQEnumVoicingPreset:
                        UpdateToggleEQButtonValue();
                        UpdateProfileInfoEQ();
                        break;
                    // scout mode
                    case MeltazoControlID.ScoutModeOnOff:
                        // Scout redraws are skipped when the page list has no scout page, since
                        // that tile was collapsed at start-up.
                        if (mainWin.GetFeaturePageList().PageScout == true)
                        {
                            UpdateProfileInfoScout();
                            UpdateProfileInfoAppDetect();
                            UpdateToggleScoutButtonValue();
                            UpdateScoutHotkeyInfo();
                        }
                        break;
                    //Dolby
                    case MeltazoControlID.CineDecDRCMode:
                    case MeltazoControlID.CineDecDPLMode:
                    case MeltazoControlID.CineDecDDExMode:
                        {
                            UpdateProfileInfoDecoder();
                            UpdateToggleDecoderButtonValue();
                        }
                        break;

                    // voice slider
                    case MeltazoControlID.MicNoiseLevel:
                        break;
                    // voice fx
                    case MeltazoControlID.MicVoiceFXEnable:
                    case MeltazoControlID.MicVoiceFXActivePreset:
                    case MeltazoControlID.MicVoiceFXEnumPreset:
                    case MeltazoControlID.MicVoiceFXSavePreset:
                    case MeltazoControlID.MicVoiceFXRemovePreset:
                        UpdateProfileInfoVoiceFx();
                        // When the mic master switch is software-driven, a change to any one mic
                        // feature can alter the master state, so the master button is resynced.
                        if (MalCtrl.IsMicMasterOnOffBySW())
                        {
                            UpdateToggleVoiceButtonValue();
                        }
                        break;
                    case MeltazoControlID.MicMasterOnOff:
                        UpdateToggleVoiceButtonValue();
                        break;
                    // voice NR button
                    case MeltazoControlID.MicNoiseEnable:
                        UpdateProfileInfoNoiseReduction();
                        if (MalCtrl.IsMicMasterOnOffBySW())
                        {
                            UpdateToggleVoiceButtonValue();
                        }
                        break;
                    // voice AEC
                    case MeltazoControlID.MicEchoEnable:
                        UpdateProfileInfoAEC();
                        if (MalCtrl.IsMicMasterOnOffBySW())
                        {
                            UpdateToggleVoiceButtonValue();
                        }
                        break;
                }
            }

            bUpdateUI = false;
        }

        private void csldrSurround_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
        }

        private void ckboxTHXSurround_Click(object sender, RoutedEventArgs e)
        {
        }

        private void csldrCrystalizer_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
        }

        private void ckboxTHXCrystallizer_Click(object sender, RoutedEventArgs e)
        {
        }

        private void csldrBass_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
        }

        private void ckboxTHXBass_Click(object sender, RoutedEventArgs e)
        {
        }

        private void csldrSmartVolume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {

        }

        private void ckboxTHXSmartVolume_Click(object sender, RoutedEventArgs e)
        {
        }

        private void csldrDialogPlus_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {

        }

        private void ckboxTHXDialogPlus_Click(object sender, RoutedEventArgs e)
        {

        }

        private void ckboxTHXBass_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void ckboxTHXSurround_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void ckboxTHXCrystallizer_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void ckboxTHXSmartVolume_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void ckboxTHXDialogPlus_Checked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Writes the button's new checked state to whichever master control was chosen in the
        /// constructor; the display updates later through UpdateFeature.
        /// </summary>
        private void btnTHXPower_Click(object sender, RoutedEventArgs e)
        {
            MalCtrl.SetParamBool(masterOnOffContrlID, btnTHXPower.IsChecked == true);
        }

        private void btnEQPower_Click(object sender, RoutedEventArgs e)
        {
            SetEQOn(btnEQPower.IsChecked == true);
        }

        private void btnEQPowerBottom_Click(object sender, RoutedEventArgs e)
        {
            SetEQOn(btnEQPowerBottom.IsChecked == true);
        }

        /// <summary>
        /// Turns the current equalizer type's enable control on or off; for any other EQ type
        /// nothing is written.
        /// </summary>
        private void SetEQOn(bool AOn)
        {
            etEQType eqMode = MalCtrl.GetEqualizerType();
            MeltazoControlID contorlID = 0;
            switch (eqMode)
            {
                case etEQType.eEQType_GraphicEQ:
                    contorlID = MeltazoControlID.EqualizerEnable;
                    break;
                case etEQType.eEQType_CustomEQ:
                    contorlID = MeltazoControlID.CustomEQEnable;
                    break;
            }

            if (contorlID != 0)
            {
                MalCtrl.SetParamBool(contorlID, AOn);
            }
        }

        private void btnSurround_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnCrystalizer_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnBass_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnSmartVol_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnDialogPlus_Click(object sender, RoutedEventArgs e)
        {
        }

        // menu panel click opens feature page
        private void SBXPro_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            mainWin.SelectCommonTab(SubTabGroupIndex.Sound, 2);
            mainWin.ShowBackButton(true);
        }

        private void EQ_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            mainWin.SelectCommonTab(SubTabGroupIndex.Sound, 1);
            mainWin.ShowBackButton(true);
        }

        #region LIGHTING
        /// <summary>
        /// HID callback for LED power: syncs the button, then redraws slot and pattern, which read
        /// that button.
        /// </summary>
        public void CBLEDONOFMode(bool bLEDONOF)
        {
            btnLightingPower.IsChecked = bLEDONOF;
            UpdateProfileInfoLighting();
        }

        /// <summary>
        /// HID callback for slot changes: uses the reported slot for the name but re-reads the
        /// pattern from the controller.
        /// </summary>
        public void CBLEDActiveSlot(int ActiveSlotMode)
        {
            UpdateProfileInfoLightingSlot(ActiveSlotMode);
            int nPreviousPattern_Index = hidCtrl.GetCurrentActiveLEDPattern();
            UpdateProfileInfoLightingPattern(nPreviousPattern_Index);
        }

        /// <summary>
        /// The reported pattern argument is not used; the current pattern is re-read from the HID
        /// controller instead.
        /// </summary>
        public void ActivepatternCtrl(int ActivepatternMode)
        {
            int nPreviousPattern_Index = hidCtrl.GetCurrentActiveLEDPattern();
            UpdateProfileInfoLightingPattern(nPreviousPattern_Index);
        }

        /// <summary>
        /// A renamed slot matters only if it is the active one, so other slots' renames are
        /// ignored.
        /// </summary>
        public void CBLEDProfileName(uint nSlotIndex)
        {
            if (nSlotIndex == (uint)hidCtrl.GetCurrentLEDActiveSlot())
            {
                UpdateProfileInfoLighting();
            }
        }

        /// <summary>
        /// LED power is changed through the main window rather than here; the tile redraws when the
        /// HID callback comes back.
        /// </summary>
        private void btnLightingPower_Click(object sender, RoutedEventArgs e)
        {
            if (this.mainWin != null)
            {
                mainWin.SetLEDOnOFF(btnLightingPower.IsChecked == true);
            }
        }

        private void Lighting_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            mainWin.SelectMenuTab(MainWindow.MB5MenuTabIndex.Lighting);
            mainWin.ShowBackButton(true);
        }
        #endregion

        private void btnScoutPower_Click(object sender, RoutedEventArgs e)
        {
            MalCtrl.SetParamBool(MeltazoControlID.ScoutModeOnOff, btnScoutPower.IsChecked == true);
        }

        private void Scout_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            mainWin.SelectCommonTab(SubTabGroupIndex.Sound, 3);
            mainWin.ShowBackButton(true);
        }

        private void AppDetect_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        private void btnVoicePower_Click(object sender, RoutedEventArgs e)
        {
            MalCtrl.SetParamBool(MeltazoControlID.MicMasterOnOff, btnVoicePower.IsChecked == true);
        }

        private void gridClarity_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            mainWin.SelectCommonTab(SubTabGroupIndex.Voice, 1);
            mainWin.ShowBackButton(true);
        }

        private void VoiceFx_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            mainWin.SelectCommonTab(SubTabGroupIndex.Voice, 2);
            mainWin.ShowBackButton(true);
        }

        /// <summary>
        /// Per-device registry path, so each hardware ID keeps its own saved decoder mode.
        /// </summary>
        private string GetRegistryDolbyKey()
        {
            return "Settings\\" + AudioLibrary.HardwareID;
        }

        /// <summary>
        /// Turning the decoder on restores the last saved mode: a saved 3 is used as is, and a
        /// missing, 1, 0 or above-3 value falls back to 2. Turning it off first saves the dial's
        /// current mode, then writes mode 1.
        /// </summary>
        private void btnDecoderPower_Click(object sender, RoutedEventArgs e)
        {
            if (btnDecoderPower.IsChecked == true)
            {
                UInt32 nMode_=0;
                String key = GetRegistryDolbyKey();

                string bassvalue = MeltazoUtil.GetCurrentUserRegistryKey(key, "DolbyDigital_DynamicRange", "");
                if (!string.IsNullOrEmpty(bassvalue))
                {
                    nMode_ = (uint)System.Convert.ToInt32(bassvalue);
                }

                // Mode 1 means off, so it cannot be restored as an "on" mode; only 2 and 3 pass.
                if (nMode_ <= 1 || nMode_ > 3)
                    nMode_ = 2;
                MalCtrl.SetParamInt(MeltazoControlID.CineDecDRCMode, nMode_);
            }
            else
            {
                String key = GetRegistryDolbyKey();
                // Saved before switching to 1 so the next "on" can restore the mode the user had.
                MeltazoUtil.SetCurrentUserRegistryKey(key, "DolbyDigital_DynamicRange", scssDolby.Value.ToString());
                MalCtrl.SetParamInt(MeltazoControlID.CineDecDRCMode, 1);
            }
            
        }

        private void Decoder_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            mainWin.SelectCommonTab(SubTabGroupIndex.Sound, 4);
            mainWin.ShowBackButton(true);
        }


    }
}

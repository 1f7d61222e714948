/*
 * Hosts one group of sub-tabs (Sound, Voice or Settings), showing that group's tab buttons and
 * navigating an inner frame to the page for the chosen sub-tab. The first SelectGroupOrSubTab call
 * fixes the group, and InitializeGroupControls then sets the title, button captions and visibility
 * and sizes SubPageList by the group's sub-tab enum. Later calls resolve the requested index, and
 * SelectSubTabPageByGroup builds the sub-page lazily into SubPageList, navigates SettingsFrame and
 * checks the matching button. UpdateFeature, AdjustWrapPanel and UnloadPage forward to every
 * sub-page created so far.
 */
using System;


using System.Windows;

using System.Windows.Controls;

using System.Windows.Controls.Primitives;



using System.Windows.Media.Animation;




namespace Meltazo

{
    public partial class CommonTabPage : MeltazoPage

    {

        /// <summary>
        /// Handed to every sub-page built here and asked for the equalizer type, which decides the
        /// EQ tab caption and which EQ page class is built.
        /// </summary>
        MeltazoControl MeltazoCtrl;

        /// <summary>
        /// Supplies the feature page list that decides each button's visibility and the profile
        /// name shown in the header, and is handed to every sub-page.
        /// </summary>
        MainWindow           mainWin;

        /// <summary>
        /// Its HardwareID decides whether the THX tab shows the mode-slider page or the regular SBX
        /// page; it is also passed to every sub-page.
        /// </summary>
        CTAudioLibrary AudioLibrary;

        /// <summary>
        /// Only the Settings Device page receives this, along with FWSavedProfileMgr and hidCtrl.
        /// </summary>
        MeltazoAppSavedProfile AppSavedProfileMgr;

        MeltazoFWSavedProfile  FWSavedProfileMgr;

        HIDControl hidCtrl;



        /// <summary>
        /// Stays MainMenu until the first SelectGroupOrSubTab call; after that nothing here sets it
        /// again, so the page keeps one group for its lifetime, even across UnloadPage.
        /// </summary>
        SubTabGroupIndex CurrentGroupIndex = SubTabGroupIndex.MainMenu;

        /// <summary>
        /// Zero matches the None value of every sub-tab enum and means no sub-page is shown;
        /// UnloadPage resets it so the next selection navigates again.
        /// </summary>
        uint CurrentSubTabIndex = 0;

        /// <summary>
        /// Indexed by the numeric value of the current group's sub-tab enum; slot 0 (None) is never
        /// filled because a 0 index is never shown. It is null until InitializeGroupControls
        /// allocates it, and entries stay null until first visited.
        /// </summary>
        public Page[] SubPageList;

        /// <summary>
        /// The page last handed to SettingsFrame; it is also held in SubPageList, so it is not
        /// rebuilt on return.
        /// </summary>
        Page CurrentTabPage;



        /// <summary>
        /// Only stores the shared services; no group is chosen and SubPageList is not allocated
        /// until SelectGroupOrSubTab is called with a real group.
        /// </summary>
        public CommonTabPage(MeltazoControl malCtrl, MainWindow mainWinTemp, CTAudioLibrary TempAudioLibrary, MeltazoAppSavedProfile AppSavedProfile, MeltazoFWSavedProfile FWSavedProfile, HIDControl hidCtrlTemp)

        {

            InitializeComponent();



            MeltazoCtrl = malCtrl;

            mainWin = mainWinTemp;

            AudioLibrary = TempAudioLibrary;

            AppSavedProfileMgr = AppSavedProfile;

            FWSavedProfileMgr = FWSavedProfile;

            hidCtrl = hidCtrlTemp;



        }



        /// <summary>
        /// Runs once, from the first SelectGroupOrSubTab call, after CurrentGroupIndex has been
        /// set. Only the current group's buttons get captions and visibility, so the other groups'
        /// buttons keep their XAML state, and their panels are collapsed at the end.
        /// </summary>
        private void InitializeGroupControls()

        {

            if (CurrentGroupIndex == SubTabGroupIndex.MainMenu)

            {

                // Do nothing here!

                return;

            }



            switch (CurrentGroupIndex)

            {

                case SubTabGroupIndex.Sound:

                    // Init Sound Group

                    lblTitle.Content = MeltazoUtil.GetResourceString("resStrSound");



                    // check if Sound Blaster X, if so, show TRU Fi UI instead

                    if (ProductInfo.UseModeSliderForSBX(AudioLibrary.HardwareID))

                    {

                        // Same hardware test that GetSettingsPage uses to pick the page class, so
                        // the caption matches the page that will be built.
                        btnSubTabSBXPro.Content = MeltazoUtil.GetResourceString("resStrAcousticEngine").ToUpper();

                    }

                    else

                    {

                        btnSubTabSBXPro.Content = MeltazoUtil.GetResourceString("resStrFtSBXSoundEffects").ToUpper();

                    }



                    // The caption is set whatever the feature list says; only visibility depends
                    // on PageTHXTruStudioPro.
                    btnSubTabSBXPro.Visibility = mainWin.GetFeaturePageList().PageTHXTruStudioPro ? Visibility.Visible : Visibility.Collapsed;



                    // Defaults to None so a null MeltazoCtrl falls into the last branch and hides
                    // the EQ button.
                    etEQType eqType = etEQType.eEQType_None;

                    if (MeltazoCtrl != null)

                    {

                        eqType = MeltazoCtrl.GetEqualizerType();

                    }



                    // Graphic and custom EQ each get their own caption; any other type hides the
                    // button, and GetSettingsPage builds no EQ page for such a type.
                    if (eqType == etEQType.eEQType_GraphicEQ)

                    {

                        btnSubTabEQ.Content = MeltazoUtil.GetResourceString("resStrFtTitleEQ");

                        btnSubTabEQ.Content = btnSubTabEQ.Content.ToString().ToUpper();

                        btnSubTabEQ.Visibility = Visibility.Visible;

                    }

                    else if (eqType == etEQType.eEQType_CustomEQ)

                    {

                        btnSubTabEQ.Content = MeltazoUtil.GetResourceString("resStrFtEqualizer");

                        btnSubTabEQ.Content = btnSubTabEQ.Content.ToString().ToUpper();

                        btnSubTabEQ.Visibility = Visibility.Visible;

                    }

                    else

                    {

                        btnSubTabEQ.Visibility = Visibility.Collapsed;

                    }



                    // Scout and Dolby keep their XAML caption text and are only upper-cased here.
                    btnSubTabScout.Content = btnSubTabScout.Content.ToString().ToUpper();

                    btnSubTabScout.Visibility = mainWin.GetFeaturePageList().PageScout ? Visibility.Visible : Visibility.Collapsed;



                    btnSubTabDolby.Content = btnSubTabDolby.Content.ToString().ToUpper();

                    btnSubTabDolby.Visibility = mainWin.GetFeaturePageList().PageDolby ? Visibility.Visible : Visibility.Collapsed;



                    // Counts enum names including None, so Sound gets Page[5] with indices 0 to 4
                    // equal to the enum values, and index 0 is never used.
                    SubPageList = new Page[Enum.GetNames(typeof(SoundSubTabIndex)).Length];

                    break;

                case SubTabGroupIndex.Voice:

                    // Init Voice Group

                    lblTitle.Content = MeltazoUtil.GetResourceString("resStrVoice");



                    btnSubTabClarity.Content = btnSubTabClarity.Content.ToString().ToUpper();

                    btnSubTabClarity.Visibility = mainWin.GetFeaturePageList().PageClarity ? Visibility.Visible : Visibility.Collapsed;



                    btnSubTabVoiceFx.Content = btnSubTabVoiceFx.Content.ToString().ToUpper();

                    btnSubTabVoiceFx.Visibility = mainWin.GetFeaturePageList().PageVoiceFx ? Visibility.Visible : Visibility.Collapsed;



                    SubPageList = new Page[Enum.GetNames(typeof(VoiceSubTabIndex)).Length];

                    break;

                case SubTabGroupIndex.Settings:

                    // Init Settings Group

                    lblTitle.Content = MeltazoUtil.GetResourceString("resStrSettings");



                    btnSubTabGeneral.Content = btnSubTabGeneral.Content.ToString().ToUpper();

                    btnSubTabGeneral.Visibility = mainWin.GetFeaturePageList().PageGeneral ? Visibility.Visible : Visibility.Collapsed;



                    btnSubTabDevice.Content = btnSubTabDevice.Content.ToString().ToUpper();

                    btnSubTabDevice.Visibility = mainWin.GetFeaturePageList().PageDevice ? Visibility.Visible : Visibility.Collapsed;



                    btnSubTabAccess.Content = btnSubTabAccess.Content.ToString().ToUpper();

                    btnSubTabAccess.Visibility = mainWin.GetFeaturePageList().PageAccess ? Visibility.Visible : Visibility.Collapsed;



                    SubPageList = new Page[Enum.GetNames(typeof(SettingsSubTabIndex)).Length];

                    break;

                default:

                    break;

            }



            // Upper-cases whichever title the switch set; a group with no case keeps its XAML
            // title, only upper-cased.
            lblTitle.Content = lblTitle.Content.ToString().ToUpper();



            // Exactly one button panel is shown, the one for the group fixed above.
            stackpanelTabSound.Visibility = (CurrentGroupIndex == SubTabGroupIndex.Sound) ? Visibility.Visible : Visibility.Collapsed;

            stackpanelTabVoice.Visibility = (CurrentGroupIndex == SubTabGroupIndex.Voice) ? Visibility.Visible : Visibility.Collapsed;

            stackpanelTabSettings.Visibility = (CurrentGroupIndex == SubTabGroupIndex.Settings) ? Visibility.Visible : Visibility.Collapsed;



            // Refreshes the " | profile" suffix next to the newly set title.
            UpdateCurrentProfileDisplayName();

        }



        /// <summary>
        /// Entry point for the owner and for every button handler. MainMenu as the group means keep
        /// the current group, which is only allowed once a group exists. A different real group is
        /// rejected. For example, a first call (Sound, None) sets Sound, initializes the controls,
        /// resolves None to the first visible sound button (EQ = 1 if shown) and shows that page; a
        /// later (Voice, Clarity) call only logs and returns.
        /// </summary>
        public void SelectGroupOrSubTab(SubTabGroupIndex AGroupIndex, uint ASubTabIndex)

        {

            // With no group yet, MainMenu gives nothing to build controls for, so the call stops
            // before touching SubPageList, which is still null.
            if (CurrentGroupIndex == SubTabGroupIndex.MainMenu && AGroupIndex == SubTabGroupIndex.MainMenu)

            {

                Util.PrintDebug("SelectGroupOrSubTab: Error: First call must have proper group index! Return!");

                return;

            }



            // The group is stored before InitializeGroupControls because that method switches on
            // CurrentGroupIndex.
            if (CurrentGroupIndex == SubTabGroupIndex.MainMenu)

            {

                // First call

                Util.PrintDebug("SelectGroupOrSubTab: First call");

                CurrentGroupIndex = AGroupIndex;



                InitializeGroupControls();

            }



            // After a first call this always passes because the group was just set; it only
            // rejects later calls that name another group.
            if (AGroupIndex != SubTabGroupIndex.MainMenu && CurrentGroupIndex != AGroupIndex)

            {

                Util.PrintDebug("SelectGroupOrSubTab: Error: Not the same group! Return!");

                return;

            }



            // Zero means nothing to show, either an index the group does not know or no visible
            // button to fall back on, so the frame keeps its current page.
            uint selectedTabIndex = GetUpdatedTabIndex(ASubTabIndex);



            if (selectedTabIndex != 0)

            {

                SelectSubTabPageByGroup(selectedTabIndex);

            }

        }



        /// <summary>
        /// Passes named sub-tab values through unchanged and turns None into the button already
        /// checked, or else the first visible one. A value outside the group's enum, such as 7 for
        /// Voice, matches no case and returns 0.
        /// </summary>
        private uint GetUpdatedTabIndex(uint ASubTabIndex)

        {

            uint selectedTabIndex = 0;



            if (CurrentGroupIndex == SubTabGroupIndex.MainMenu)

                return selectedTabIndex;



            switch (CurrentGroupIndex)

            {

                case SubTabGroupIndex.Sound:

                    switch ((SoundSubTabIndex)ASubTabIndex)

                    {

                        case SoundSubTabIndex.None:

                            selectedTabIndex = GetLastSelectedSoundTab();

                            break;

                        

                        case SoundSubTabIndex.EQ:

                        case SoundSubTabIndex.THXTruStudioPro:

                        case SoundSubTabIndex.Scout:

                        case SoundSubTabIndex.Dolby:

                            selectedTabIndex = ASubTabIndex;

                            break;

                    }



                    break;

                case SubTabGroupIndex.Voice:

                    switch ((VoiceSubTabIndex)ASubTabIndex)

                    {

                        case VoiceSubTabIndex.None:

                            selectedTabIndex = GetLastSelectedVoiceTab();

                            break;

                        

                        case VoiceSubTabIndex.Clarity:

                        case VoiceSubTabIndex.VoiceFx:

                            selectedTabIndex = ASubTabIndex;

                            break;

                    }

                    break;

                case SubTabGroupIndex.Settings:

                    switch ((SettingsSubTabIndex)ASubTabIndex)

                    {

                        case SettingsSubTabIndex.None:

                            selectedTabIndex = GetLastSelectedSettingsTab();

                            break;

                        

                        case SettingsSubTabIndex.General:

                        case SettingsSubTabIndex.Device:

                        case SettingsSubTabIndex.Access:

                            selectedTabIndex = ASubTabIndex;

                            break;

                    }

                    break;

                default:

                    break;

            }



            return selectedTabIndex;

        }



        /// <summary>
        /// A checked button wins first, then the first visible button in the fixed order EQ, THX,
        /// Scout, Dolby; 0 if all are hidden. For example, with nothing checked, EQ collapsed and
        /// THX visible, the result is 2. IsChecked is a nullable bool, so an indeterminate state
        /// counts as unchecked.
        /// </summary>
        private uint GetLastSelectedSoundTab()

        {

            if (btnSubTabEQ.IsChecked == true)

                return (uint)SoundSubTabIndex.EQ;

            if (btnSubTabSBXPro.IsChecked == true)

                return (uint)SoundSubTabIndex.THXTruStudioPro;

            if (btnSubTabScout.IsChecked == true)

                return (uint)SoundSubTabIndex.Scout;

            if (btnSubTabDolby.IsChecked == true)

                return (uint)SoundSubTabIndex.Dolby;



            if (btnSubTabEQ.Visibility == System.Windows.Visibility.Visible)

                return (uint)SoundSubTabIndex.EQ;

            if (btnSubTabSBXPro.Visibility == System.Windows.Visibility.Visible)

                return (uint)SoundSubTabIndex.THXTruStudioPro;

            if (btnSubTabScout.Visibility == System.Windows.Visibility.Visible)

                return (uint)SoundSubTabIndex.Scout;

            if (btnSubTabDolby.Visibility == System.Windows.Visibility.Visible)

                return (uint)SoundSubTabIndex.Dolby;



            return 0;

        }



        /// <summary>
        /// Same rule for Voice: checked first, then first visible in the order Clarity, VoiceFx,
        /// else 0.
        /// </summary>
        private uint GetLastSelectedVoiceTab()

        {

            if (btnSubTabClarity.IsChecked == true)

                return (uint)VoiceSubTabIndex.Clarity;

            if (btnSubTabVoiceFx.IsChecked == true)

                return (uint)VoiceSubTabIndex.VoiceFx;



            if (btnSubTabClarity.Visibility == System.Windows.Visibility.Visible)

                return (uint)VoiceSubTabIndex.Clarity;

            if (btnSubTabVoiceFx.Visibility == System.Windows.Visibility.Visible)

                return (uint)VoiceSubTabIndex.VoiceFx;



            return 0;

        }



        /// <summary>
        /// Same rule for Settings, in the order General, Device, Access, else 0.
        /// </summary>
        private uint GetLastSelectedSettingsTab()

        {

            if (btnSubTabGeneral.IsChecked == true)

                return (uint)SettingsSubTabIndex.General;

            if (btnSubTabDevice.IsChecked == true)

                return (uint)SettingsSubTabIndex.Device;

            if (btnSubTabAccess.IsChecked == true)

                return (uint)SettingsSubTabIndex.Access;



            if (btnSubTabGeneral.Visibility == System.Windows.Visibility.Visible)

                return (uint)SettingsSubTabIndex.General;

            if (btnSubTabDevice.Visibility == System.Windows.Visibility.Visible)

                return (uint)SettingsSubTabIndex.Device;

            if (btnSubTabAccess.Visibility == System.Windows.Visibility.Visible)

                return (uint)SettingsSubTabIndex.Access;



            return 0;

        }



        private void CommonTabPage_Loaded(object sender, RoutedEventArgs e)

        {

        }



        /// <summary>
        /// Forwards to every sub-page built so far, always with true as the update flag whatever
        /// the caller passed. Pages not yet built get nothing and read current state when they are
        /// first built.
        /// </summary>
        public override void UpdateFeature(MeltazoGroupID AGroupID, MeltazoControlID AID, bool AUpdateNow)

        {

            for (int index = 0; index < SubPageList.Length; ++index)

            {

                if (SubPageList[index] != null)

                {

                    (SubPageList[index] as MeltazoPage).UpdateFeature(AGroupID, AID, true);

                }

            }

        }



        /// <summary>
        /// The early return on an unchanged index keeps the frame from navigating again.
        /// CurrentSubTabIndex is updated before the button is checked, so if checking the button
        /// runs its Checked handler, the nested selection sees the same index and stops here.
        /// </summary>
        private void SelectSubTabPageByGroup(uint ASubTabIndex)

        {

            if (CurrentSubTabIndex == ASubTabIndex)

                return;



            CurrentSubTabIndex = ASubTabIndex;

            Util.PrintDebug("CommonTabPage: SelectSubTabPage, CurrentSubTabIndex = " + CurrentSubTabIndex);



            // Reuses the page cached in SubPageList when there is one, so a sub-page keeps its
            // state when the user switches tabs and comes back.
            CurrentTabPage = GetSettingsPage(ASubTabIndex);

            SettingsFrame.Navigate(CurrentTabPage);



            // Runs after navigation so the button state follows the page actually shown, including
            // selections that came from code rather than a click.
            UpdateTabButtonCheck();

        }



        /// <summary>
        /// Lazily builds and caches the page for an index of the current group. An index at or
        /// beyond the array length returns null before any lookup; an index with no matching case
        /// leaves its slot null and returns it.
        /// </summary>
        private Page GetSettingsPage(uint APageIndex)

        {

            if (APageIndex >= SubPageList.Length)

            {

                Util.PrintDebug("Error! APageIndex >= SubPageList.Length! Return!");

                return null;

            }



            // A cached page is returned as is, so the choices below are made only once per slot
            // until UnloadPage clears it.
            if (SubPageList[APageIndex] != null)

                return SubPageList[APageIndex];



            switch (CurrentGroupIndex)

            {

                case SubTabGroupIndex.Sound:

                    switch ((SoundSubTabIndex)APageIndex)

                    {

                        case SoundSubTabIndex.THXTruStudioPro:



                            // check if Sound Blaster X, if so, show TRU Fi UI instead

                            if (ProductInfo.UseModeSliderForSBX(AudioLibrary.HardwareID))

                            {

                                // The THX slot holds one of two page classes, chosen by the same
                                // hardware test that set the button caption.
                                SubPageList[APageIndex] = new SBXModeMenuPage(MeltazoCtrl, AudioLibrary, mainWin);

                            }

                            else

                            {

                                SubPageList[APageIndex] = new SBXMenuPage(MeltazoCtrl, AudioLibrary, mainWin);

                            }

                            break;



                        case SoundSubTabIndex.EQ:

                            // The equalizer type is read only when the page is first built; once
                            // cached, that page stays in the slot until UnloadPage.
                            etEQType eqType = MeltazoCtrl.GetEqualizerType();

                            if (eqType == etEQType.eEQType_GraphicEQ)

                            {

                                SubPageList[APageIndex] = new GraphicEQMenuPage(MeltazoCtrl, AudioLibrary, mainWin);

                            }

                            else if (eqType == etEQType.eEQType_CustomEQ)

                            {

                                SubPageList[APageIndex] = new EQMenuPage(MeltazoCtrl, AudioLibrary, mainWin);

                            }

                            break;



                        case SoundSubTabIndex.Scout:

                            SubPageList[APageIndex] = new ScoutMenuPage(MeltazoCtrl, AudioLibrary, mainWin);

                            break;



                        case SoundSubTabIndex.Dolby:

                            SubPageList[APageIndex] = new DolbyMenuPage(MeltazoCtrl, AudioLibrary, mainWin);

                            break;

                        default:

                            break;

                    }



                    break;

                case SubTabGroupIndex.Voice:

                    switch ((VoiceSubTabIndex)APageIndex)

                    {

                        case VoiceSubTabIndex.Clarity:

                            SubPageList[APageIndex] = new ClarityMenuPage(MeltazoCtrl, AudioLibrary, mainWin);

                            break;



                        case VoiceSubTabIndex.VoiceFx:

                            SubPageList[APageIndex] = new VoiceFxMenuPage(MeltazoCtrl, AudioLibrary, mainWin);

                            break;

                        default:

                            break;

                    }

                    break;

                case SubTabGroupIndex.Settings:

                    switch ((SettingsSubTabIndex)APageIndex)

                    {

                        case SettingsSubTabIndex.Device:

                            // The only sub-page given the saved-profile managers and the HID
                            // control; the others get just the control, library and main window.
                            SubPageList[APageIndex] = new SettingsDevicePage(MeltazoCtrl, mainWin, AudioLibrary, AppSavedProfileMgr, FWSavedProfileMgr, hidCtrl);

                            break;



                        case SettingsSubTabIndex.General:

                            SubPageList[APageIndex] = new SettingsGeneralPage(MeltazoCtrl, mainWin, AudioLibrary);

                            break;



                        case SettingsSubTabIndex.Access:

                            SubPageList[APageIndex] = new AccessMenuPage(MeltazoCtrl, AudioLibrary, mainWin);

                            break;

                        default:

                            break;

                    }

                    break;

                default:

                    break;

            }



            // Read from the array rather than a local, so the cached and newly built paths return
            // the same slot.
            return SubPageList[APageIndex];

        }



        /// <summary>
        /// Only sets the current sub-tab's button to checked; it never unchecks the others itself.
        /// A zero or unknown index changes nothing.
        /// </summary>
        private void UpdateTabButtonCheck()

        {

            switch (CurrentGroupIndex)

            {

                case SubTabGroupIndex.Sound:

                    switch ((SoundSubTabIndex)CurrentSubTabIndex)

                    {

                        case SoundSubTabIndex.THXTruStudioPro:

                            btnSubTabSBXPro.IsChecked = true;

                            break;



                        case SoundSubTabIndex.EQ:

                            btnSubTabEQ.IsChecked = true;

                            break;



                        case SoundSubTabIndex.Scout:

                            btnSubTabScout.IsChecked = true;

                            break;



                        case SoundSubTabIndex.Dolby:

                            btnSubTabDolby.IsChecked = true;

                            break;

                        default:

                            break;

                    }

                    break;

                case SubTabGroupIndex.Voice:

                    switch ((VoiceSubTabIndex)CurrentSubTabIndex)

                    {

                        case VoiceSubTabIndex.Clarity:

                            btnSubTabClarity.IsChecked = true;

                            break;



                        case VoiceSubTabIndex.VoiceFx:

                            btnSubTabVoiceFx.IsChecked = true;

                            break;

                        default:

                            break;

                    }

                    break;

                case SubTabGroupIndex.Settings:

                    switch ((SettingsSubTabIndex)CurrentSubTabIndex)

                    {

                        case SettingsSubTabIndex.Device:

                            btnSubTabDevice.IsChecked = true;

                            break;



                        case SettingsSubTabIndex.General:

                            btnSubTabGeneral.IsChecked = true;

                            break;



                        case SettingsSubTabIndex.Access:

                            btnSubTabAccess.IsChecked = true;

                            break;

                        default:

                            break;

                    }

                    break;

                default:

                    break;

            }

        }



        public void StopVoiceFxTest()

        {

        }

        private void CommonTabPage_Unloaded(object sender, RoutedEventArgs e)

        {

        }



        /// <summary>
        /// Tells the base page type that this page hosts sub-tabs.
        /// </summary>
        public override bool HasSubTabs()

        {

            return true;

        }



        /// <summary>
        /// Each Checked handler passes its own group and index through SelectGroupOrSubTab, so the
        /// group check and the unchanged-index return apply to clicks as well.
        /// </summary>
        private void btnSubTabSBXPro_Checked(object sender, RoutedEventArgs e)

        {

            SelectGroupOrSubTab(SubTabGroupIndex.Sound, (uint)SoundSubTabIndex.THXTruStudioPro);

        }



        private void btnSubTabEQ_Checked(object sender, RoutedEventArgs e)

        {

            SelectGroupOrSubTab(SubTabGroupIndex.Sound, (uint)SoundSubTabIndex.EQ);

        }



        private void btnSubTabScout_Checked(object sender, RoutedEventArgs e)

        {

            SelectGroupOrSubTab(SubTabGroupIndex.Sound, (uint)SoundSubTabIndex.Scout);

        }



        private void btnSubTabDolby_Checked(object sender, RoutedEventArgs e)

        {

            SelectGroupOrSubTab(SubTabGroupIndex.Sound, (uint)SoundSubTabIndex.Dolby);

        }



        private void btnSubTabVoiceFx_Checked(object sender, RoutedEventArgs e)

        {

            SelectGroupOrSubTab(SubTabGroupIndex.Voice, (uint)VoiceSubTabIndex.VoiceFx);

        }



        private void btnSubTabClarity_Checked(object sender, RoutedEventArgs e)

        {

            SelectGroupOrSubTab(SubTabGroupIndex.Voice, (uint)VoiceSubTabIndex.Clarity);

        }



        private void btnSubTabGeneral_Checked(object sender, RoutedEventArgs e)

        {

            SelectGroupOrSubTab(SubTabGroupIndex.Settings, (uint)SettingsSubTabIndex.General);

        }



        private void btnSubTabDevice_Checked(object sender, RoutedEventArgs e)

        {

            SelectGroupOrSubTab(SubTabGroupIndex.Settings, (uint)SettingsSubTabIndex.Device);

        }



        private void btnSubTabAccess_Checked(object sender, RoutedEventArgs e)

        {

            SelectGroupOrSubTab(SubTabGroupIndex.Settings, (uint)SettingsSubTabIndex.Access);

        }



        /// <summary>
        /// Unloads each built sub-page and clears its slot, so the next visit builds fresh pages
        /// and reads the hardware and equalizer state again. CurrentSubTabIndex goes back to 0 so
        /// even the same tab navigates again; the group and the array size are kept.
        /// </summary>
        public override void UnloadPage()

        {

            Util.PrintDebug("******** CommonTab Unload Page");

            for (int index = 0; index < SubPageList.Length; ++index)

            {

                if (SubPageList[index] != null)

                {

                    (SubPageList[index] as MeltazoPage).UnloadPage();

                    SubPageList[index] = null;

                }

            }

            CurrentSubTabIndex = 0;

        }



        /// <summary>
        /// A null or empty name hides the label; otherwise it shows the name after a " | "
        /// separator, placed next to the title.
        /// </summary>
        public override void UpdateCurrentProfileDisplayName()

        {

            string currentProfileDisplayName = mainWin.GetCurrentProfileDisplayName(true);



            if (String.IsNullOrEmpty(currentProfileDisplayName))

            {

                lblProfileName.Visibility = Visibility.Collapsed;

            }

            else

            {

                lblProfileName.Content = " | " + currentProfileDisplayName;

                lblProfileName.Visibility = Visibility.Visible;

            }

        }



        /// <summary>
        /// Forwards layout adjustment only to sub-pages already built; unbuilt pages are skipped.
        /// </summary>
        public override void AdjustWrapPanel()

        {

            Util.PrintDebug("******** CommonTab AdjustWrapPanel");

            for (int index = 0; index < SubPageList.Length; ++index)

            {

                if (SubPageList[index] != null)

                {

                    (SubPageList[index] as MeltazoPage).AdjustWrapPanel();

                }

            }

        }

    }

    /// <summary>
    /// The group a CommonTabPage shows. MainMenu means "no group yet"; once the group is set it
    /// also means "keep the current group".
    /// </summary>
    public enum SubTabGroupIndex
    {
        MainMenu,
        Sound,
        Voice,
        Settings
    }

    /// <summary>
    /// Values double as the uint sub-tab index and as the SubPageList slot; None (0) asks for the
    /// checked or first visible tab, so EQ is 1 and Dolby is 4.
    /// </summary>
    public enum SoundSubTabIndex
    {
        None,
        EQ,
        THXTruStudioPro,
        Scout,
        Dolby
    }

    /// <summary>
    /// Same scheme for the Voice group: Clarity is 1 and VoiceFx is 2.
    /// </summary>
    public enum VoiceSubTabIndex
    {
        None,
        Clarity,
        VoiceFx
    }

    /// <summary>
    /// Same scheme for the Settings group; the declaration order gives General 1, Device 2, Access
    /// 3.
    /// </summary>
    public enum SettingsSubTabIndex
    {
        None,
        General,
        Device,
        Access
    }
}

/*
 * Builds both profile managers in the constructor and checks them only through their public calls
 * and the engine's state. App profiles are applied with SetProfileIndex and saved or imported into
 * the device's save folder. Device slots are copied, written and selected through the slot
 * manager. Every parameter change the engine raises reaches both managers through the callback
 * joined in the constructor, which is how the modified checks see the changes the tests make.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Meltazo;
using VellaZa;
using Xunit;
using static Meltazo.MeltazoLegacy;

// The profile layer as MainWindow builds it in a hybrid-profile edition for the simulated device:
// MeltazoAppSavedProfile and MeltazoFWSavedProfile over MeltazoControl and CTAudioLibrary, joined
// to the engine's events as HandleMeltazoCallback joins them. Each test starts with no user
// profiles and the device on its neutral slot with default values.
public class ProfileTests : IDisposable
{
    /// <summary>
    /// Folder holding the simulated device's user profiles; it is set once in the static
    /// constructor and emptied before each test.
    /// </summary>
    static readonly string SaveFolder;
    /// <summary>
    /// These are filled by reference in the constructor, which C# allows for readonly fields only
    /// there.
    /// </summary>
    readonly string Play = "", Rec = "", Adapter = "";
    readonly MeltazoControl Ctrl = new MeltazoControl();
    readonly CTAudioLibrary AudLib = new CTAudioLibrary();
    readonly MeltazoAppSavedProfile AppMgr;
    readonly MeltazoFWSavedProfile FWMgr;
    /// <summary>
    /// Status IDs from the slot manager, in the order they were raised; tests clear the list before
    /// the step they check.
    /// </summary>
    readonly List<MeltazoFWSavedProfileStatusID> FWEvents = new List<MeltazoFWSavedProfileStatusID>();

    static ProfileTests()
    {
        // The edition is read from <program>.dat beside the program.
        string dir = AppContext.BaseDirectory, hwid = "USB_VID_041E_PID_3247";
        File.WriteAllText(Path.Combine(dir, Util.GetAppExeNameWithoutExt() + ".dat"), "[Settings]\n6B18CF79-E415-44AF-A908-3641FB1A314E=FF5D627E-8012-4ECF-9F98-E587EC857AAE\n");
        // The assertion stops every test here if the edition can't be read.
        Assert.True(ProductInfo.LoadProductInfo());
        // Off Windows the program's "profile\<hwid>" is one name; link it to the shipped folder.
        if (!OperatingSystem.IsWindows() && !Directory.Exists(Path.Combine(dir, @"profile\" + hwid)))
            Directory.CreateSymbolicLink(Path.Combine(dir, @"profile\" + hwid), Path.Combine(dir, "profile", hwid));
        // The backslashes follow the program's own path form; off Windows they become part of a
        // single name, as with the profile folder above.
        SaveFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), @"Fabrikam\" + ProductInfo.GetAppDataFolderName() + @"\profile\" + hwid);
    }

    /// <summary>
    /// xUnit builds a new instance for every test, so these steps run before each one.
    /// </summary>
    public ProfileTests()
    {
        if (Directory.Exists(SaveFolder))
            Directory.Delete(SaveFolder, true);
        // The assertion requires the playback, recording and adapter IDs to be filled; they then
        // bind the control, set up the library and find the device below.
        Assert.True(MalLgcyLib.GetLastEndpointID(App.AppID, ref Play, ref Rec, ref Adapter));
        Ctrl.BindPlaybackEndpoint(MalLgcyLib.GetMeltazoCLSID(Play), Play);
        Ctrl.BindRecordingEndpoint(MalLgcyLib.GetMeltazoCLSID(Rec), Rec);
        Assert.True(Ctrl.SelectPlaybackEndpoint(Play) && Ctrl.SelectRecordingEndpoint(Rec));
        MeltazoUtil.SetMeltazoControl(Ctrl);
        // Loading slot 0 and restoring defaults happen before any manager is built, so each
        // manager starts from these engine values.
        Ctrl.SetParamInt(MeltazoControlID.ProfileLoad, 0);
        Ctrl.RestoreDefault();
        AudLib.PlaybackEndpointID = Play;
        AudLib.RecordingEndpointID = Rec;
        AudLib.AdapterName = Adapter;
        AudLib.HardwareID = MalLgcyLib.GetHardwareID(Play);

        CTPRODUCTIDINFO info = new CTPRODUCTIDINFO();
        string devId = "";
        CTGetProductIDInfoOfAudioEndpoint(Play, false, ref info, ref devId);
        // The HIDControl is built from the product info of the playback endpoint.
        AppMgr = new MeltazoAppSavedProfile(Ctrl, AudLib, new EncoderManager(), new HIDControl(info, devId));
        FWMgr = new MeltazoFWSavedProfile(AudLib);
        FWMgr.SetAppSavedProfileMgr(AppMgr);
        FWMgr.MeltazoFWSavedProfileStatusChanged += (s, id, now) => FWEvents.Add(id);
        // Only parameter changes with a valid ID are passed on, to the slot manager first and then
        // to the app manager's modified check; other engine events are ignored here.
        Ctrl.MeltazoCallback += (e, id, p, ep) =>
        {
            if (e == _etEventMask.eEvent_ParamChange && id != MeltazoControlID.Invalid)
            {
                FWMgr.UpdateFWSavedProfile(id, p, ep);
                AppMgr.CheckModified(id);
            }
        };
        // The duplicate-check list is set up before LoadLastProfile picks the profile that matches
        // the engine, and the slot list is read last from the playback soundcore object.
        AppMgr.InitializeProfileListTocheckDuplicate(AudLib.HardwareID, Play);
        AppMgr.LoadLastProfile(AudLib.HardwareID, Play);
        FWMgr.InitializeProfileList(Ctrl.GetCurrentPlaybackSoundcoreObject());
    }

    public void Dispose()
    {
        // Runs after each test and releases the endpoints and the library set up in the
        // constructor.
        Ctrl.ClearAllEndpoints();
        AudLib.ShutDown();
    }

    // 1-based, as the list boxes pass it; 0 when not listed.
    int Index(string AName) => AppMgr.GetProfileList().FindIndex(p => p.DisplayName == AName) + 1;

    /// <summary>
    /// True only when the read succeeds and the value is on; a failed read counts as off.
    /// </summary>
    bool On(MeltazoControlID AID) => Ctrl.GetParamBool(AID, out bool on) && on;

    [Fact]
    public void FirstStartListsTheFactoryProfilesAndTakesTheMatchingDefault()
    {
        // On a first start the two factory profiles are listed in this order, both standard, and
        // the engine's defaults match Neutral.
        Assert.Equal(new[] { "Concert", "Neutral" }, AppMgr.GetProfileList().Select(p => p.DisplayName));
        Assert.All(AppMgr.GetProfileList(), p => Assert.Equal(MeltazoAppSavedProfileType.ProfileTypeStandard, p.ProfileType));
        Assert.Equal(Index("Neutral"), AppMgr.GetProfileIndex());

        // Settings no profile holds select none.
        Ctrl.SetParamBool(MeltazoControlID.ScoutModeOnOff, true);
        AppMgr.LoadLastProfile(AudLib.HardwareID, Play);
        Assert.Equal(0, AppMgr.GetProfileIndex());
        // ...unless they are the user's Personal Sound.
        string personal = SaveFolder + @"\PersonalSound.xml";
        Directory.CreateDirectory(SaveFolder);
        // Exporting the current settings into the save folder as PersonalSound.xml makes them a
        // user profile. After LoadLastProfile the registry's Profile value names that path, and it
        // still does after the file is deleted.
        AppMgr.ExportProfile(personal);
        AppMgr.LoadLastProfile(AudLib.HardwareID, Play);
        File.Delete(personal);
        Assert.Equal(personal, MeltazoUtil.GetCurrentUserRegistryKey(AppMgr.GetRegistryProfileKey(), "Profile", ""));
    }

    [Fact]
    public void ApplyingAProfileSetsTheEngineAndAChangeMarksItModified()
    {
        var status = new List<MeltazoAppSavedProfileStatusID>();
        // Collects every status the app manager raises; the list is cleared after the apply, so
        // only the later change is counted.
        AppMgr.MeltazoAppSavedProfileStatusChanged += id => status.Add(id);
        int concert = Index("Concert");
        AppMgr.SetProfileIndex(concert);
        Assert.True(On(MeltazoControlID.THXCrystalEnable) && On(MeltazoControlID.EqualizerEnable));
        // This is an exact float compare: Concert sets band 1 to 3.
        Assert.True(Ctrl.GetParamFloat(MeltazoControlID.EqualizerBand1, out float band) && band == 3);
        Assert.Equal(concert, AppMgr.GetProfileIndex());
        // Applying a profile stores its file name in the Profile value under the manager's
        // registry key.
        Assert.Equal(AppMgr.GetProfileList()[concert - 1].ProfileFileName, MeltazoUtil.GetCurrentUserRegistryKey(AppMgr.GetRegistryProfileKey(), "Profile", ""));

        status.Clear();
        // The change reaches CheckModified through the callback joined in the constructor, so the
        // index drops to 0 and exactly one ProfileChanged is raised.
        Ctrl.SetParamFloat(MeltazoControlID.THXCrystalValue, 0.2f);
        Assert.Equal(0, AppMgr.GetProfileIndex());
        Assert.Equal(new[] { MeltazoAppSavedProfileStatusID.ProfileChanged }, status);
    }

    [Fact]
    public void SavingTheCurrentSettingsWritesAProfileThatTheNextStartTakes()
    {
        // As the add button does on this device: the active slot goes to the scratch slot, which
        // is loaded and saved from.
        AppMgr.GetProfileList();
        // Crystalizer is turned on before the copy, so the saved file can be told apart from the
        // defaults.
        Ctrl.SetParamBool(MeltazoControlID.THXCrystalEnable, true);
        uint scratch = FWMgr.GetScratchSlotProfileIndex(), sub = 0;
        stCopyProfile copy = new stCopyProfile { dwIndexSource = (uint)FWMgr.GetCurrentActiveProfileIndex(), dwIndexDestination = scratch };
        Ctrl.CopyProfile(ref copy);
        FWMgr.SelectFWSavedProfileByProfileIndex(scratch);
        // sub comes back by ref and is compared below with the slot's own sub ID.
        Assert.True(AppMgr.SaveAsProfile(scratch, "Mine", true, ref sub));
        Assert.Equal(Index("Mine"), AppMgr.GetProfileIndex());
        Assert.Contains("<crystalizer enable=\"true\"", File.ReadAllText(AppMgr.GetProfileList()[Index("Mine") - 1].ProfileFileName));
        stProfileInfo slot = new stProfileInfo { ProfileIndex = scratch };
        Ctrl.GetCurrentPlaybackSoundcoreObject().GetProfileInfo(MeltazoControlID.ProfileInfo, ref slot);
        // The scratch slot's IDs after the save must be main 0x7F and sub 62, and the sub ID
        // returned must equal that same 62.
        Assert.Equal((0x7Fu, 62u, 62u), (slot.ProfileMainID, slot.ProfileSubID, sub));

        // A second manager with no encoder and no HID control plays the next start; it lists the
        // user profile first and picks it as index 1.
        var next = new MeltazoAppSavedProfile(Ctrl, AudLib, null, null);
        next.InitializeProfileListTocheckDuplicate(AudLib.HardwareID, Play);
        next.LoadLastProfile(AudLib.HardwareID, Play);
        Assert.Equal("Mine", next.GetProfileList()[0].DisplayName);
        Assert.Equal(1, next.GetProfileIndex());
    }

    [Fact]
    public void DeletingRemovesUserProfilesOnly()
    {
        uint sub = 0;
        AppMgr.GetProfileList();
        AppMgr.SaveAsProfile(FWMgr.GetScratchSlotProfileIndex(), "Mine", true, ref sub);
        string file = AppMgr.GetProfileList()[Index("Mine") - 1].ProfileFileName;
        // Deleting a factory profile leaves it listed, while deleting the user profile removes
        // both its entry and its file.
        AppMgr.DeleteProfileIndex(Index("Neutral"));
        Assert.NotEqual(0, Index("Neutral"));
        AppMgr.DeleteProfileIndex(Index("Mine"));
        Assert.Equal(0, Index("Mine"));
        Assert.False(File.Exists(file));

        // An avatar picked, then cleared by deleting the active profile: saves still run.
        string avatar = Path.Combine(SaveFolder, "mine.png");
        // An empty file is enough for an avatar path.
        File.WriteAllText(avatar, "");
        AppMgr.Avatar = avatar;
        Assert.True(AppMgr.SaveAsProfile(FWMgr.GetScratchSlotProfileIndex(), "Mine", true, ref sub));
        AppMgr.DeleteProfileIndex(Index("Mine"));
        // Deleting the active profile clears Avatar to an empty string, and a later save still
        // succeeds with no avatar set.
        Assert.Equal("", AppMgr.Avatar);
        Assert.True(AppMgr.SaveAsProfile(FWMgr.GetScratchSlotProfileIndex(), "Other", true, ref sub));
    }

    [Fact]
    public void AnExportedProfileImportsUnderItsFileNameAndBadFilesAreNotListed()
    {
        string export = Path.Combine(Path.GetTempPath(), "Night Drive.xml");
        AppMgr.GetProfileList();
        // The profile is exported to a temporary file and imported back, so it is listed under the
        // file's name with the prioritized user type.
        AppMgr.ExportProfile(export);
        AppMgr.ImportProfile(export);
        File.Delete(export);
        Assert.Equal(MeltazoAppSavedProfileType.ProfileTypePrioritizedUserSaved, AppMgr.GetProfileList()[Index("Night Drive") - 1].ProfileType);

        // One file is not well-formed XML and one has no profile name; neither is listed once the
        // list is rebuilt, and factory profiles come before user ones.
        File.WriteAllText(Path.Combine(SaveFolder, "broken.xml"), "<profile><info><profile_name>Broken</profile_name>");
        File.WriteAllText(Path.Combine(SaveFolder, "nameless.xml"), "<profile><info><version>2.0</version></info></profile>");
        AppMgr.InitializeProfileList();
        Assert.Equal(new[] { "Concert", "Neutral", "Night Drive" }, AppMgr.GetProfileList().Select(p => p.DisplayName));
    }

    [Fact]
    public void DeviceSlotsListLoadCopyAndTakeTheNameOfTheProfileWrittenToThem()
    {
        // Slot 0 is the neutral slot, not listed on this device; the last is the scratch slot.
        Assert.Equal(new uint[] { 1, 2, 3, 4 }, FWMgr.GetFWSavedProfileList().Select(s => s.ProfileIndex));
        // The count reports 3 even though four slot indexes are listed.
        Assert.Equal(3, FWMgr.FWSavedProfileCount);

        // As selecting an app profile and installing it to the first slot do on this device.
        uint scratch = FWMgr.GetScratchSlotProfileIndex();
        FWMgr.SelectFWSavedProfileByProfileIndex(scratch);
        // Concert's detail goes to the scratch slot with the speaker genre bit. Scout mode is
        // turned on after that, so the copy to the first listed slot carries it, and Scout mode
        // coming back after RestoreDefault shows that loading the slot applied the copy.
        AppMgr.SaveProfileDetailToFirmwareEx(Index("Concert"), MeltazoAppSavedProfile.SetProfileIfoEx_GenreBitwiseMask_Bit1_Speaker, (int)scratch, true);
        Ctrl.SetParamBool(MeltazoControlID.ScoutModeOnOff, true);
        stCopyProfile copy = new stCopyProfile { dwIndexSource = scratch, dwIndexDestination = FWMgr.GetProfileIndexByEnumIndex(0) };
        Ctrl.CopyProfile(ref copy);
        Assert.Equal("Concert", FWMgr.GetProfileNameByEnumIndex(0));
        Ctrl.RestoreDefault();
        FWEvents.Clear();
        Assert.True(FWMgr.SelectFWSavedProfile(0));
        // Selecting a slot raises load started, selection changed and load completed, in that
        // order.
        Assert.Equal(new[] { MeltazoFWSavedProfileStatusID.ProfileLoadStarted, MeltazoFWSavedProfileStatusID.ProfileSelectedChanged, MeltazoFWSavedProfileStatusID.ProfileLoadCompleted }, FWEvents);
        Assert.Equal(0, FWMgr.GetEnumIndexOfCurrentActiveProfile());
        Assert.True(On(MeltazoControlID.ScoutModeOnOff));

        // The scratch slot's detail still matches Concert; index 9 lies outside the listed slots.
        Assert.Equal("Concert", AppMgr.GetMatchedProfileNameFromFWDetail(scratch));
        // A slot whose detail can't be read matches no profile.
        Assert.Equal("", AppMgr.GetMatchedProfileNameFromFWDetail(9));
    }

    [Fact]
    public void SlotAndValueEventsRefreshWhatTheSlotManagerCaches()
    {
        FWSavedProfileObject slot2 = FWMgr.GetFWSavedProfileList()[1], slot3 = FWMgr.GetFWSavedProfileList()[2];
        FWMgr.InitializeFWSavedProfile(slot2);
        FWMgr.InitializeFWSavedProfile(slot3);
        AppMgr.SaveProfileDetailToFirmware(Index("Concert"), 2, true);
        // A detail write clears HasInitialized on the slot it writes to and leaves the other
        // slot's cache alone.
        Assert.False(slot2.HasInitialized);
        Assert.True(slot3.HasInitialized);
        AppMgr.SaveProfileDetailToFirmware(Index("Neutral"), 3, true);

        FWMgr.SelectFWSavedProfile(1);
        Assert.False(FWMgr.IfCurrentProfileModified());
        // Right after a select the slot is unmodified; a single engine change then raises exactly
        // one MeltazoFeatureChanged and marks the slot modified.
        FWEvents.Clear();
        Ctrl.SetParamBool(MeltazoControlID.THXCrystalEnable, false);
        Assert.Equal(new[] { MeltazoFWSavedProfileStatusID.MeltazoFeatureChanged }, FWEvents);
        Assert.True(FWMgr.IfCurrentProfileModified());
        // A load and a detail write to the active slot report the values they change.
        FWMgr.SelectFWSavedProfile(2);
        Assert.False(FWMgr.IfCurrentProfileModified());
        AppMgr.SaveProfileDetailToFirmware(Index("Concert"), 3, true);
        Assert.False(FWMgr.IfCurrentProfileModified());
    }

    [Fact]
    public void TheEncoderStaysOffOnThisEditionAndOutputMirroringStartsAtTheEncodingFormat()
    {
        EncoderManager encoder = new EncoderManager();
        encoder.InitializeEncoder(Adapter, AudLib.HardwareID);
        // A new encoder manager on this edition reports no encoder for the adapter.
        Assert.Equal(EncoderManager.EncoderState.NoEncoder, encoder.GetCurrentEncoderState());

        CTAUDENDPOINT ep = new CTAUDENDPOINT();
        // The ID of render endpoint 1 is passed to the monitor along with the playback endpoint.
        CSCTEnumAudioEndpoints(CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Render, 1, ref ep);
        uint rate = 0;
        ushort bits = 0;
        Guid format = Guid.Empty;
        // The playback format is set to 44100 Hz and 16 bits first; once the monitor starts it
        // reads 48000 Hz and 24 bits, so starting the monitor changed it.
        CSCTSetWindowsAudioEngineDeviceFormatOfAudioOutputEndpoint(Play, 44100, 16, format);
        XAudioMonitorAOEMgr.InitializeMonitorInfo(AudLib.HardwareID, Play, ep.lpwszID);
        Assert.True(XAudioMonitorAOEMgr.StartGlobalMonitorAudioOutputEndpoint(Ctrl, CTAUDENCODING_Default));
        Assert.True(XAudioMonitorAOEMgr.GetGlobalMonitorAudioOutputEndpointStatus(CTAUDENCODING_Default));
        CSCTGetWindowsAudioEngineDeviceFormatOfAudioOutputEndpoint(Play, ref rate, ref bits, ref format);
        Assert.Equal((48000u, (ushort)24), (rate, bits));
        // Stopping returns true, and the status then reads off.
        Assert.True(XAudioMonitorAOEMgr.StopGlobalMonitorAudioOutputEndpoint(Ctrl));
        Assert.False(XAudioMonitorAOEMgr.GetGlobalMonitorAudioOutputEndpointStatus(CTAUDENCODING_Default));
    }

    [Fact]
    public void AProfileWithALightingPresetTheDeviceCantReadIsTakenAtTheNextStart()
    {
        // A profile carrying a lighting preset, imported on a device with no lighting to compare.
        string glow = Path.Combine(Path.GetTempPath(), "Glow.xml");
        AppMgr.GetProfileList();
        AppMgr.ExportProfile(glow);
        // Turning crystalizer on makes Glow's settings differ from the defaults it was exported
        // from, and a lighting preset is added inside settings.
        File.WriteAllText(glow, File.ReadAllText(glow).Replace("<crystalizer enable=\"false\"", "<crystalizer enable=\"true\"")
            .Replace("<settings>", "<settings><lighting preset_name=\"Rainbow\" />"));
        AppMgr.ImportProfile(glow);
        File.Delete(glow);
        AppMgr.SetProfileIndex(Index("Glow"));
        AppMgr.LoadLastProfile(AudLib.HardwareID, Play);
        // Glow must still be the selected profile after the reload.
        Assert.Equal(Index("Glow"), AppMgr.GetProfileIndex());
    }

    [Fact]
    public void ImportedProfilesAreListedByTheirCategoryIDs()
    {
        // Profiles carrying device category IDs take those categories' names: 2 is Cinema, 3 Gaming.
        string file = Path.Combine(Path.GetTempPath(), "Import.xml");
        AppMgr.GetProfileList();
        AppMgr.ExportProfile(file);
        string text = File.ReadAllText(file);
        foreach (var (main, sub) in new[] { (2, 1), (3, 0) })
        {
            // Each pass rewrites the exported ID and sub ID from 0 to (2, 1) and then to (3, 0),
            // and imports the same file again.
            File.WriteAllText(file, text.Replace("<profile_id>0<", "<profile_id>" + main + "<").Replace("<profile_sub_id>0<", "<profile_sub_id>" + sub + "<"));
            AppMgr.ImportProfile(file);
        }
        File.Delete(file);
        // Straight after import the new profiles lead the list; rebuilding the list puts the
        // factory profiles first.
        Assert.Equal(new[] { "Cinema", "Gaming", "Concert", "Neutral" }, AppMgr.GetProfileList().Select(p => p.DisplayName));
        AppMgr.InitializeProfileList();
        Assert.Equal(new[] { "Concert", "Neutral", "Cinema", "Gaming" }, AppMgr.GetProfileList().Select(p => p.DisplayName));
    }

    [Fact]
    public void TheOlderProfileManagerAppliesOneProfileAfterAnother()
    {
        // MeltazoProfile loads the last profile at start; each profile picked then replaces it.
        var mgr = new MeltazoProfile(Ctrl, AudLib, null);
        mgr.LoadLastProfile(AudLib.HardwareID, Play);
        var list = mgr.GetProfileList();
        int concert = list.FindIndex(p => p.DisplayName == "Concert") + 1, neutral = list.FindIndex(p => p.DisplayName == "Neutral") + 1;
        mgr.SetProfileIndex(concert);
        Assert.Equal(concert, mgr.GetProfileIndex());
        Assert.True(On(MeltazoControlID.THXCrystalEnable) && On(MeltazoControlID.EqualizerEnable));
        mgr.SetProfileIndex(neutral);
        Assert.Equal(neutral, mgr.GetProfileIndex());
        // Picking Neutral turns crystalizer and equalizer back off.
        Assert.False(On(MeltazoControlID.THXCrystalEnable) || On(MeltazoControlID.EqualizerEnable));
    }
}

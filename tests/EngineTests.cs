/*
 * Each test gets a fresh control, bound to the last-used playback and recording endpoints and
 * reset to defaults, with every engine callback appended to Events as an (event, control ID,
 * parameter, endpoint) tuple; Dispose unbinds the endpoints again. Tests drive the control through
 * its setters, presets and permission switch, then check both the values read back and the events
 * that reached the callback, clearing Events first where only one step's events matter.
 * OtherOutput supplies a render endpoint with an empty class ID, used for a failed bind and for
 * switching the default device. The last test exercises CTAudioLibrary on its own: notifications,
 * the volume callback and input monitoring.
 */
using System;
using System.Collections.Generic;
using Meltazo;
using VellaZa;
using Xunit;
using static Meltazo.MeltazoLegacy;

// The sound-engine layer as MainWindow joins it: MeltazoControl over the endpoints the endpoint
// library names, and CTAudioLibrary, on the simulated device.
public class EngineTests : IDisposable
{
    /// <summary>
    /// Start empty and are filled by GetLastEndpointID in the constructor, which takes them by ref.
    /// </summary>
    readonly string Play = "", Rec = "", Adapter = "";
    readonly MeltazoControl Ctrl = new MeltazoControl();
    /// <summary>
    /// The tuple order matches the Assert.Contains checks below, so an event is matched on all four
    /// parts at once.
    /// </summary>
    readonly List<(_etEventMask Event, MeltazoControlID ID, uint Param, string Endpoint)> Events = new List<(_etEventMask, MeltazoControlID, uint, string)>();

    /// <summary>
    /// xUnit builds a new instance per test, so this runs before each one. Binding must succeed
    /// before selecting, and RestoreDefault runs before the handler is attached, so a test starts
    /// from default values with an empty Events list.
    /// </summary>
    public EngineTests()
    {
        Assert.True(MalLgcyLib.GetLastEndpointID(App.AppID, ref Play, ref Rec, ref Adapter));
        Assert.Equal(MalCtrlInitResult.Success, Ctrl.BindPlaybackEndpoint(MalLgcyLib.GetMeltazoCLSID(Play), Play));
        Assert.Equal(MalCtrlInitResult.Success, Ctrl.BindRecordingEndpoint(MalLgcyLib.GetMeltazoCLSID(Rec), Rec));
        Assert.True(Ctrl.SelectPlaybackEndpoint(Play) && Ctrl.SelectRecordingEndpoint(Rec));
        Ctrl.RestoreDefault();
        Ctrl.MeltazoCallback += (e, id, p, ep) => Events.Add((e, id, p, ep));
    }

    /// <summary>
    /// xUnit calls Dispose after each test, so every test's bindings are cleared before the next
    /// instance binds the same endpoints.
    /// </summary>
    public void Dispose() => Ctrl.ClearAllEndpoints();

    /// <summary>
    /// Walks render endpoints by index until the enumeration call returns nonzero, returning the
    /// first one whose class ID lookup gives an empty string, or null if none does.
    /// </summary>
    static string OtherOutput()
    {
        CTAUDENDPOINT ep = new CTAUDENDPOINT();
        for (uint i = 0; CSCTEnumAudioEndpoints(CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Render, i, ref ep) == 0; i++)
            if (MalLgcyLib.GetMeltazoCLSID(ep.lpwszID) == "")
                return ep.lpwszID;
        return null;
    }

    [Fact]
    public void EndpointsBindSelectAndRemove()
    {
        // Constructed only for its side effects; the instance is not kept.
        new HotKeyMgr();
        Assert.Equal(Play, Ctrl.GetCurrentPlaybackEndpointID());
        Assert.Equal(Rec, Ctrl.GetCurrentRecordingEndpointID());
        Assert.Equal("USB_VID_041E_PID_3247", MalLgcyLib.GetHardwareID(Play));
        // After both removals the current playback ID is empty, the removed ID can't be selected
        // again, and a parameter read fails.
        Assert.True(Ctrl.RemovePlaybackEndpoint(Play) && Ctrl.RemoveRecordingEndpoint(Rec));
        Assert.Equal("", Ctrl.GetCurrentPlaybackEndpointID());
        Assert.False(Ctrl.SelectPlaybackEndpoint(Play));
        Assert.False(Ctrl.GetParamBool(MeltazoControlID.THXCrystalEnable, out _));

        // An endpoint with an empty class ID fails to bind with BindHardwareFail, and is then not
        // selectable either.
        string other = OtherOutput();
        Assert.Equal(MalCtrlInitResult.BindHardwareFail, Ctrl.BindPlaybackEndpoint(MalLgcyLib.GetMeltazoCLSID(other), other));
        Assert.False(Ctrl.SelectPlaybackEndpoint(other));
    }

    [Fact]
    public void ContextChangesAndIsReadBack()
    {
        // A second handler refreshes the context on each context-change event, before the mode is
        // read back.
        Ctrl.MeltazoCallback += (e, id, p, ep) => { if (e == _etEventMask.eEvent_ContextChange) Ctrl.RefreshContext(); };
        Assert.Equal(_etContext.eContext_Standard, Ctrl.GetCurrentModeID());
        Assert.Contains(_etContext.eContext_Entertainment, Ctrl.GetModeList());
        // Asking for the mode that is already current returns false; a real change returns true
        // and is read back. The Karaoke request with true as its second argument returns false.
        Assert.False(Ctrl.ChangeContext(_etContext.eContext_Standard, false));
        Assert.True(Ctrl.ChangeContext(_etContext.eContext_Entertainment, false));
        Assert.Equal(_etContext.eContext_Entertainment, Ctrl.GetCurrentModeID());
        Assert.False(Ctrl.ChangeContext(_etContext.eContext_Karaoke, true));
        Assert.True(Ctrl.ChangeContext(_etContext.eContext_Standard, false));
    }

    [Fact]
    public void ValuesSetAndReadBackByType()
    {
        // Each setter is paired with the getter of the parameter's own type; the bool also reads
        // back as the string "true".
        Assert.True(Ctrl.SetParamBool(MeltazoControlID.THXCrystalEnable, true));
        Assert.True(Ctrl.GetParamBool(MeltazoControlID.THXCrystalEnable, out bool on) && on);
        Assert.True(Ctrl.GetParamAsString(MeltazoControlID.THXCrystalEnable, out string text) && text == "true");
        Assert.True(Ctrl.SetParamInt(MeltazoControlID.CineDecDRCMode, 2));
        Assert.True(Ctrl.GetParamInt(MeltazoControlID.CineDecDRCMode, out uint mode) && mode == 2);
        Assert.True(Ctrl.SetParamDouble(MeltazoControlID.MicNoiseLevel, 0.25));
        // The exact float comparison holds because 0.25 is exactly representable, so the double
        // written converts without loss.
        Assert.True(Ctrl.GetParamFloat(MeltazoControlID.MicNoiseLevel, out float level) && level == 0.25f);
        // A read of another type than the parameter's fails.
        Assert.False(Ctrl.GetParamBool(MeltazoControlID.THXCrystalValue, out _));
        Assert.False(Ctrl.GetParamFloat(MeltazoControlID.CineDecDRCMode, out _));
    }

    [Fact]
    public void CapabilitiesAndRangesDecidePages()
    {
        // True for the scout, decoder and mic voice-effect IDs; false for EAXEnvEnable.
        Assert.True(Ctrl.ValidateParamInfo(MeltazoControlID.ScoutModeOnOff));
        Assert.True(Ctrl.ValidateParamInfo(MeltazoControlID.CineDecDRCMode));
        Assert.True(Ctrl.ValidateParamInfo(MeltazoControlID.MicVoiceFXEnable));
        Assert.False(Ctrl.ValidateParamInfo(MeltazoControlID.EAXEnvEnable));
        Assert.True(Ctrl.HasMeltazoControlID(MeltazoControlID.EqualizerActivePreset));
        Assert.Equal(etEQType.eEQType_GraphicEQ, Ctrl.GetEqualizerType());
        Assert.True(Ctrl.ValidateFeature(_etFeature.eFeature_Effects_VIP_AEC));
        // Band 1 runs from -12 to 12; a bool parameter such as THXCrystalEnable has no range, so
        // the call returns false.
        Assert.True(Ctrl.GetParamInfoRange(MeltazoControlID.EqualizerBand1, out _, out double min, out double max, out _, out _));
        Assert.Equal((-12.0, 12.0), (min, max));
        Assert.False(Ctrl.GetParamInfoRange(MeltazoControlID.THXCrystalEnable, out _, out _, out _, out _, out _));
    }

    [Fact]
    public void PresetsListSelectSaveAndRemove()
    {
        // Each GetPresetList call replaces the list's contents, as the later counts of factory + 1
        // and then factory show. Before any save, every listed preset has type 0.
        var list = new List<stEnumPresetData>();
        Assert.True(Ctrl.GetPresetList(MeltazoControlID.EqualizerEnumPreset, list));
        int factory = list.Count;
        Assert.True(factory > 0 && list.TrueForAll(p => p.presetInfo.presetType == 0));

        Assert.True(Ctrl.SetParamFloat(MeltazoControlID.EqualizerBand1, 3.5f));
        // A 40-character name is saved but listed cut to its first 32 characters, and the new
        // preset is appended at index factory, after the existing ones.
        Assert.True(Ctrl.SavePreset(MeltazoControlID.EqualizerSavePreset, new string('x', 40)));
        Ctrl.GetPresetList(MeltazoControlID.EqualizerEnumPreset, list);
        Assert.Equal(factory + 1, list.Count);
        Assert.Equal(new string('x', 32), Util.ConvertToUnicodeString(list[factory].presetInfo.presetName));
        uint mine = list[factory].presetInfo.presetId;

        // Switching to another preset (list[1], so at least two must exist) and back shows the
        // saved preset restores band 1 to 3.5 and is reported active by its ID.
        Ctrl.SetActivePreset(MeltazoControlID.EqualizerActivePreset, list[1].presetInfo.presetId);
        Ctrl.SetActivePreset(MeltazoControlID.EqualizerActivePreset, mine);
        Assert.True(Ctrl.GetParamFloat(MeltazoControlID.EqualizerBand1, out float band) && band == 3.5f);
        Assert.True(Ctrl.GetParamAsString(MeltazoControlID.EqualizerActivePreset, out string active) && active == mine.ToString());

        // A second removal of the same ID fails, and the list returns to its earlier count.
        Assert.True(Ctrl.RemovePreset(MeltazoControlID.EqualizerRemovePreset, (int)mine));
        Assert.False(Ctrl.RemovePreset(MeltazoControlID.EqualizerRemovePreset, (int)mine));
        Ctrl.GetPresetList(MeltazoControlID.EqualizerEnumPreset, list);
        Assert.Equal(factory, list.Count);
    }

    [Fact]
    public void MovingAnEqualizerBandLeavesNoPresetActive()
    {
        // As GraphicEQMenuPage: a preset chosen, then a band slider moved.
        Ctrl.SetActivePreset(MeltazoControlID.EqualizerActivePreset, 2);
        // Cleared after choosing preset 2 so only the band change's events remain: the active
        // preset drops to 0, with a change event carrying 0 on the playback endpoint.
        Events.Clear();
        Ctrl.SetParamDouble(MeltazoControlID.EqualizerBand1, 1.5);
        Assert.True(Ctrl.GetActivePreset(MeltazoControlID.EqualizerActivePreset, out uint preset) && preset == 0);
        Assert.Contains((_etEventMask.eEvent_ParamChange, MeltazoControlID.EqualizerActivePreset, 0u, Play), Events);
    }

    [Fact]
    public void SmartVolumeModeDialReachesHigh()
    {
        // SBXMenuPage takes the dial's range from the engine; the dashboard labels it Off/Low/High.
        Assert.True(Ctrl.GetParamInfoRange(MeltazoControlID.THXSmrtVolPlusMode, out _, out double min, out double max, out _, out _));
        // A range of 0 to 2 gives three positions; the setter must accept 2, the top one.
        Assert.Equal((0.0, 2.0), (min, max));
        Assert.True(Ctrl.SetParamInt(MeltazoControlID.THXSmrtVolPlusMode, 2));
    }

    [Fact]
    public void DolbyDecoderStartsOffAndTakesModesOneToThree()
    {
        // The dashboard reads mode 1 as off; its switch turns the decoder on with mode 2 or 3.
        Assert.True(Ctrl.GetParamInt(MeltazoControlID.CineDecDRCMode, out uint mode) && mode == 1);
        // The starting value 1 comes from RestoreDefault in the constructor; 3 is the highest mode
        // set here.
        Assert.True(Ctrl.SetParamInt(MeltazoControlID.CineDecDRCMode, 3));
    }

    [Fact]
    public void RestoreDefaultsAndControlPermission()
    {
        // Both values are moved off their defaults first, so the restore has something to change
        // and must report each change: THXCrystalEnable on the playback endpoint, MicEchoEnable on
        // the recording one.
        Ctrl.SetParamBool(MeltazoControlID.THXCrystalEnable, true);
        Ctrl.SetParamBool(MeltazoControlID.MicEchoEnable, true);
        Events.Clear();
        Assert.True(Ctrl.RestoreDefault());
        // The pages refresh on the change events of the values the restore changed.
        Assert.Contains((_etEventMask.eEvent_ParamChange, MeltazoControlID.THXCrystalEnable, 0u, Play), Events);
        Assert.Contains((_etEventMask.eEvent_ParamChange, MeltazoControlID.MicEchoEnable, 0u, Rec), Events);
        Assert.True(Ctrl.GetParamBool(MeltazoControlID.THXCrystalEnable, out bool on) && !on);
        Assert.True(Ctrl.GetParamBool(MeltazoControlID.MicEchoEnable, out on) && !on);

        // While control is not permitted, engine events are dropped.
        Assert.False(Ctrl.SetDeviceControlPermissionState(false));
        // Revoking permission returns false and reads back false, and a set made while revoked
        // raises no event. Granting it again returns true, and the next set's event arrives.
        Assert.False(Ctrl.GetDeviceControlPermitted());
        Events.Clear();
        Ctrl.SetParamBool(MeltazoControlID.THXCrystalEnable, true);
        Assert.Empty(Events);
        Assert.True(Ctrl.SetDeviceControlPermissionState(true));
        Assert.True(Ctrl.GetDeviceControlPermitted());
        Ctrl.SetParamBool(MeltazoControlID.THXCrystalEnable, false);
        Assert.NotEmpty(Events);
    }

    [Fact]
    public void EngineEventsReachMeltazoCallbackWithTheirControlID()
    {
        // One setter each on a float, a bool and an int parameter. The first two come back under
        // their own control IDs, while ProfileLoad's completion arrives as ProfileLoadComplete
        // with slot 2 as its parameter.
        Ctrl.SetParamFloat(MeltazoControlID.THXSurroundValue, 0.5f);
        Ctrl.SetParamBool(MeltazoControlID.MicEchoEnable, true);
        Ctrl.SetParamInt(MeltazoControlID.ProfileLoad, 2);
        Assert.Contains((_etEventMask.eEvent_ParamChange, MeltazoControlID.THXSurroundValue, 0u, Play), Events);
        Assert.Contains((_etEventMask.eEvent_ParamChange, MeltazoControlID.MicEchoEnable, 0u, Rec), Events);
        // A profile event carries the slot in the high 16 bits.
        Assert.Contains((_etEventMask.eEvent_ParamChange, MeltazoControlID.ProfileLoadComplete, 2u, Play), Events);
    }

    [Fact]
    public void MicMasterSwitchBySoftwareSavesAndRestoresTheEffects()
    {
        // With the hardware ID from ProductInfo.MalHWIDKratos2, turning the mic master off also
        // turns noise reduction off. Turning the master back on restores noise reduction to on,
        // and leaves echo off as it was.
        Ctrl.InitMicMasterOnOffBySWFlag(ProductInfo.MalHWIDKratos2);
        Ctrl.SetParamBool(MeltazoControlID.MicNoiseEnable, true);
        Assert.True(Ctrl.GetParamBool(MeltazoControlID.MicMasterOnOff, out bool on) && on);
        Assert.True(Ctrl.SetParamBool(MeltazoControlID.MicMasterOnOff, false));
        Assert.True(Ctrl.GetParamBool(MeltazoControlID.MicMasterOnOff, out on) && !on);
        Assert.True(Ctrl.GetParamBool(MeltazoControlID.MicNoiseEnable, out on) && !on);
        Assert.True(Ctrl.SetParamBool(MeltazoControlID.MicMasterOnOff, true));
        Assert.True(Ctrl.GetParamBool(MeltazoControlID.MicNoiseEnable, out on) && on);
        Assert.True(Ctrl.GetParamBool(MeltazoControlID.MicEchoEnable, out on) && !on);

        // Other hardware switches its own master, leaving the effects as they are.
        Ctrl.InitMicMasterOnOffBySWFlag(MalLgcyLib.GetHardwareID(Rec));
        Assert.True(Ctrl.SetParamBool(MeltazoControlID.MicMasterOnOff, false));
        Assert.True(Ctrl.GetParamBool(MeltazoControlID.MicNoiseEnable, out on) && on);
        Ctrl.SetParamBool(MeltazoControlID.MicMasterOnOff, true);
    }

    [Fact]
    public void AudioLibraryReportsDefaultDeviceAndVolumeChangesAndMonitorsTheMic()
    {
        // Volume starts at 1, so a write that is not reported leaves it visibly unchanged.
        var lib = new CTAudioLibrary();
        var notes = new List<(CTREGISTERNOTIFYPROCMSG, CTREGISTERNOTIFYPROC_DATA)>();
        double volume = 1;
        lib.RegisterDeviceNotifyCallback((m, d) => notes.Add((m, d)));
        Assert.True(lib.RegisterPlaybackMasterVolumeCallback((v, m) => volume = v));

        string other = OtherOutput();
        // Making the other output the console default adds a DefaultDeviceChanged note with its ID
        // and the render flow, and the default lookup returns the same ID.
        CSCTSetDefaultAudioEndpoint(other, CTAUDENDPOINTROLE.CTAUDENDPOINTROLE_Console);
        Assert.Contains(notes, n => n.Item1 == CTREGISTERNOTIFYPROCMSG.CTREGISTERNOTIFYPROCMSG_DefaultDeviceChanged
            && n.Item2.lpcwszAudEndpointID == other && n.Item2.dataflowAudEndpoint == CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Render);
        Assert.Equal(other, MalLgcyLib.GetWindowDefaultEndpointID(CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Render, CTAUDENDPOINTROLE.CTAUDENDPOINTROLE_Console));
        bool ok = false;
        // True with ok set, both for the other output and, after the default is put back, for the
        // original playback endpoint.
        Assert.True(lib.UpdateWindowsPlaybackEndptID(other, ref ok) && ok);
        CSCTSetDefaultAudioEndpoint(Play, CTAUDENDPOINTROLE.CTAUDENDPOINTROLE_Console);
        Assert.True(lib.UpdateWindowsPlaybackEndptID(Play, ref ok) && ok);

        // The library's own volume writes are not reported back; another program's are.
        lib.SetWindowsPlaybackVolume(-20);
        Assert.Equal(1, volume);
        // A fresh GUID as the event context marks the write as coming from another source, so the
        // callback reports -30.
        Guid elsewhere = Guid.NewGuid();
        CSCTSetMasterVolume(Play, true, -30, ref elsewhere);
        Assert.Equal(-30, volume);

        // Monitoring starts once, and a second start while it runs fails. Stopping clears the
        // global status, after which monitoring starts again.
        Assert.True(lib.StartMonitorAudioInputEndpoint(Play, Rec, 1f));
        Assert.True(MalLgcyLib.GetGlobalMonitorAudioInputEndpointStatus(Rec, Play, out _));
        Assert.False(lib.StartMonitorAudioInputEndpoint(Play, Rec, 1f));
        lib.StopMonitorAudioInputEndpoint();
        Assert.False(MalLgcyLib.GetGlobalMonitorAudioInputEndpointStatus(Rec, Play, out _));
        Assert.True(lib.StartMonitorAudioInputEndpoint(Play, Rec, 1f));

        // ShutDown stops the running monitor and ends device notifications, so a later default
        // change adds no note; the default is then put back on the playback endpoint.
        lib.ShutDown();
        Assert.False(MalLgcyLib.GetGlobalMonitorAudioInputEndpointStatus(Rec, Play, out _));
        notes.Clear();
        CSCTSetDefaultAudioEndpoint(other, CTAUDENDPOINTROLE.CTAUDENDPOINTROLE_Multimedia);
        Assert.Empty(notes);
        CSCTSetDefaultAudioEndpoint(Play, CTAUDENDPOINTROLE.CTAUDENDPOINTROLE_Multimedia);
    }
}

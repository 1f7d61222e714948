/*
 * Exercises HIDControl and HIDMonitorControl through xunit facts: each test opens a controller for
 * one product ID with Open, writes a setting, then asserts what the device reports back. Several
 * tests read through a second controller opened on the same product ID, or clear the first
 * controller's cached fields before reading, so a passing check shows the value was held by the
 * device rather than by the object that wrote it.
 */
using System.Linq;
using Meltazo;
using Xunit;
using static CTHIDRpALibrary;

// The HID layer as MainWindow builds it (new HIDControl(info, devId)), on the stand-in device
// that HIDControl creates where CTIntrfu.dll can't be loaded. Device state lives for the whole
// run, so each test sets what it reads back.
public class HidTests
{
    const uint Keyboard = 0x3126, Mouse = 0x3127, SlotLed = 0x30CA, Speaker = 0x30E3, Headset = 0x3247;

    /// <summary>
    /// Only the vendor and product IDs are filled in and the device ID string is empty, so the
    /// product ID alone selects the device.
    /// </summary>
    static HIDControl Open(uint pid)
    {
        MeltazoLegacy.CTPRODUCTIDINFO info = new MeltazoLegacy.CTPRODUCTIDINFO();
        info.infoProduct.infoProductUSB.dwVendorID = 0x041E;
        info.infoProduct.infoProductUSB.dwProductID = pid;
        return new HIDControl(info, "");
    }

    [Fact]
    public void OpensKeyboardAndMouseOnly()
    {
        foreach (uint pid in new[] { Keyboard, Mouse })
        {
            HIDControl h = Open(pid);
            Assert.True(h.DeviceOpenSucceeded());
            Assert.False(h.NeedFWUpdate());
            Assert.True(h.HasMacrosFeature());
            Assert.True(h.IsFeatureAvailable(1, 0x8000));
            h.Uninitialize();
            // After Uninitialize the same object reports closed, so a controller is not reused
            // once shut down.
            Assert.False(h.DeviceOpenSucceeded());
        }
        Assert.False(Open(0x1234).DeviceOpenSucceeded());

        HIDMonitorControl mon = new HIDMonitorControl(false, true);
        string fw = "", name = "", sn = "";
        // Firmware version, name and serial come back through ref strings. The version must parse
        // as System.Version, for example "1.2.3".
        Assert.True(mon.GetFirmwareVersionStringEx(0x041E, Mouse, ref fw, ref name, ref sn));
        Assert.True(System.Version.TryParse(fw, out _));
        Assert.NotEqual("", name);
        mon.Uninitialize();
        // Once the monitor is uninitialized, the same query returns false.
        Assert.False(mon.GetFirmwareVersionStringEx(0x041E, Mouse, ref fw, ref name, ref sn));
    }

    [Fact]
    public void HeadsetFirmwareNeedsNoUpdate()
    {
        HIDControl h = Open(Headset);
        Assert.True(h.DeviceOpenSucceeded());
        Assert.False(h.NeedFWUpdate());
    }

    [Fact]
    public void SlotLightingReadsBack()
    {
        HIDControl h = Open(SlotLed);
        h.SetCurrentLEDONMode(false);
        Assert.False(h.GetCurrentLEDONMode());
        h.SetCurrentLEDActiveSlot(3);
        Assert.Equal(3, h.GetCurrentLEDActiveSlot());
        h.SetCurrentActiveLEDPattern(CTLED_Pattern.CTLED_Pattern_Wave);
        // The pattern set while slot 3 is active is stored against slot 3, so reading slot 3 by
        // index returns Wave.
        Assert.Equal((int)CTLED_Pattern.CTLED_Pattern_Wave, h.GetLEDPatternBySlotIndex(3));
        h.SetCurrentLEDActiveSlot(4);
        // Switching to slot 4 makes the current pattern slot 4's own, which shows patterns are
        // kept per slot. This holds only while no test leaves Wave on slot 4.
        Assert.NotEqual((int)CTLED_Pattern.CTLED_Pattern_Wave, h.GetCurrentActiveLEDPattern());

        uint t = 0, flag = 0, dir = 0;
        // Timing and direction are keyed by pattern, so each value round-trips for Wave whichever
        // slot is active.
        h.SetCurrentActiveLEDPatternTiming(CTLED_Pattern.CTLED_Pattern_Wave, 240);
        Assert.True(h.GetCurrentActiveLEDPatternTiming(CTLED_Pattern.CTLED_Pattern_Wave, ref t));
        Assert.Equal(240u, t);
        h.SetCurrentActiveLEDPatternDirection(CTLED_Pattern.CTLED_Pattern_Wave, CTLED_PatternDirectionFlag.CTLED_PatternDirectionFlag_Bouncing, CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft);
        h.GetCurrentActiveLEDPatternDirectionFlag(CTLED_Pattern.CTLED_Pattern_Wave, ref flag, ref dir);
        Assert.Equal((uint)CTLED_PatternDirectionFlag.CTLED_PatternDirectionFlag_Bouncing, flag);
        Assert.Equal((uint)CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft, dir);
    }

    [Fact]
    public void GroupColoursReachTheDeviceAndReadBack()
    {
        HIDControl h = Open(SlotLed);
        h.SetCurrentActiveLEDPattern(CTLED_Pattern.CTLED_Pattern_Static);
        string[] groups = { "Zero", "One", "Two", "Three", "Four", "Five", "Six", "Seven" };
        for (int i = 0; i < 8; i++)
            h.FillClolorByGroup("ColorGroup" + groups[i], 255, (byte)(10 + i), (byte)(20 + i), (byte)(30 + i));
        // No group is named Eight, so this write must not disturb groups Zero to Seven.
        h.FillClolorByGroup("ColorGroupEight", 9, 9, 9, 9);
        Assert.True(h.LEDGrouping_ForAvenger("Krato2", "NormalColorFill"));
        foreach (string g in groups)
            h.FillClolorByGroup("ColorGroup" + g, 0, 0, 0, 0);
        Assert.True(h.GetLEDColor());
        // Traced: group 0 red = 10, group 3 green = 20+3 = 23, group 7 blue = 30+7 = 37, group 7
        // alpha = 255.
        Assert.Equal(new byte[] { 10, 23, 37, 255 }, new[] { h.GroupRed, h.GroupGreen3, h.GroupBlue7, h.GroupAlpha7 });

        // 7 groups on an 8-LED device: one LED each, all within the device.
        Assert.True(h.SetLEDGroupNum(CTLED_Pattern.CTLED_Pattern_Static, 7));
        uint n = 0;
        // Clearing the cached count makes GetLEDGroupNum return the device's value, 7, and not a
        // leftover field.
        h.NumLEDGroup = 0;
        Assert.True(h.GetLEDGroupNum(CTLED_Pattern.CTLED_Pattern_Static, ref n));
        Assert.Equal(7u, n);
    }

    [Fact]
    public void SoloKeepsTheFirstLedsColour()
    {
        HIDControl h = Open(SlotLed);
        h.SetCurrentActiveLEDPattern(CTLED_Pattern.CTLED_Pattern_Static);
        h.FillClolorByGroup("ColorGroupZero", 255, 40, 50, 60);
        Assert.True(h.LEDGrouping_ForAvenger("Krato2", "NormalColorFill"));
        // Solo as LightingMenuPage picks it: one group, sent without colours.
        Assert.True(h.SetLEDGroupNum(CTLED_Pattern.CTLED_Pattern_Static, 1));
        // The pattern is applied again after the group change, as the menu does. The first LED's
        // colour must survive this even though no colours are sent.
        h.SetCurrentActiveLEDPattern(CTLED_Pattern.CTLED_Pattern_Static);
        // A fresh controller has no cached colours, so r reads only what the device kept, in
        // alpha, red, green, blue order.
        HIDControl r = Open(SlotLed);
        Assert.True(r.GetLEDColor());
        Assert.Equal(new byte[] { 255, 40, 50, 60 }, new[] { r.GroupAlpha, r.GroupRed, r.GroupGreen, r.GroupBlue });
    }

    [Fact]
    public void NeutralProfileGoesToTheSlotAsked()
    {
        HIDControl h = Open(SlotLed);
        h.SetCurrentLEDActiveSlot(0);
        h.SetLEDPatternBySlotIndex(CTLED_Pattern.CTLED_Pattern_Wave, 2);
        // Slot 0 stays active, so this checks that the neutral profile (ColourCycle) replaces Wave
        // on slot 2 and not on the active slot.
        h.SetNeutralLightingProfileToSlotID(2);
        Assert.Equal((int)CTLED_Pattern.CTLED_Pattern_ColourCycle, h.GetLEDPatternBySlotIndex(2));
    }

    [Fact]
    public void CopyToAMissingSlotFails()
    {
        // Slot 8 is past the last slot; slot 7 exists, as SlotAndProfileNames reads it
        // successfully.
        Assert.False(Open(SlotLed).CopyLEDProfile(0, 8));
    }

    [Fact]
    public void SlotAndProfileNames()
    {
        HIDControl h = Open(SlotLed);
        int max = 0;
        string s = "";
        Assert.True(h.GetCreativeLedSlotProfileNameMaxLength(ref max));
        Assert.True(h.SetCreativeLedSlotProfileName(2, "Night"));
        Assert.False(h.SetCreativeLedSlotProfileName(2, new string('x', max + 1)));
        Assert.True(h.GetCreativeLedSlotProfileName(2, ref s));
        Assert.Equal("Night", s);
        // A slot that was never named still succeeds and gives an empty name.
        Assert.True(h.GetCreativeLedSlotProfileName(7, ref s));
        Assert.Equal("", s);
        // Audio slot names are kept apart from LED slot names.
        Assert.True(h.SetCreativeAudioSlotProfileName(1, "Personal"));
        Assert.True(h.GetCreativeAudioSlotProfileName(1, ref s));
        Assert.Equal("Personal", s);
    }

    [Fact]
    public void KeyboardAndMouseLighting()
    {
        HIDControl k = Open(Keyboard);
        bool on = false, global = false;
        Assert.True(k.GetIsKeyboardLEDOn(ref on));
        Assert.True(k.SetKeyboardOnOff(false));
        k.GetIsKeyboardLEDOn(ref on);
        Assert.False(on);
        Assert.True(k.LEDGrouping_PatternForKeyboard(true, CTLED_Pattern.CTLED_Pattern_Pulsate, CTLED_PatternDirection.CTLED_PatternDirection_Unknown, CTLED_PatternDirectionFlag.CTLED_PatternDirectionFlag_Looping, 45));
        Assert.True(k.GetIsLEDPatternModeGlobal(ref global));
        Assert.True(global);
        uint main = 0, sub = 0;
        k.SetKeyboardProfileIDs(3, 4);
        // The main and sub profile IDs come back in the order they were set.
        Assert.True(k.GetCurrentKeyboardProfileID(ref main, ref sub));
        Assert.Equal((3u, 4u), (main, sub));

        // On a mouse Pulsate always takes the eight-group layout.
        HIDControl m = Open(Mouse);
        Assert.True(m.LEDGrouping_PatternForKeyboard(true, CTLED_Pattern.CTLED_Pattern_Pulsate, CTLED_PatternDirection.CTLED_PatternDirection_Unknown, CTLED_PatternDirectionFlag.CTLED_PatternDirectionFlag_Looping, 45));
        Assert.True(m.GetIsLEDPatternModeGlobal(ref global));
        Assert.False(global);

        // The speed dial sends the active pattern again with its new timing.
        uint bpm = 0;
        Assert.True(m.SetKeyboadPatternAllKey(false, CTLED_Pattern.CTLED_Pattern_Pulsate, true, CTLED_PatternDirection.CTLED_PatternDirection_Unknown, false, 90, true));
        Assert.True(m.GetGlobalLEDTimeByPatternForKeyboard(true, CTLED_Pattern.CTLED_Pattern_Pulsate, ref bpm));
        Assert.Equal(90u, bpm);
    }

    [Fact]
    public void KeyPatternReadsBackAfterGlobalAndZoneWrites()
    {
        HIDControl k = Open(Keyboard);
        CTLED_Pattern p = CTLED_Pattern.CTLED_Pattern_Unknown;
        uint bpm = 0;
        Assert.True(k.LEDGrouping_PatternForKeyboard(true, CTLED_Pattern.CTLED_Pattern_Pulsate, CTLED_PatternDirection.CTLED_PatternDirection_Unknown, CTLED_PatternDirectionFlag.CTLED_PatternDirectionFlag_Looping, 75));
        // The eight zones give their keys a pattern of their own; LED 101 is in none.
        Assert.True(k.LEDGrouping_PatternForKeyboard(false, CTLED_Pattern.CTLED_Pattern_Blink, CTLED_PatternDirection.CTLED_PatternDirection_Unknown, CTLED_PatternDirectionFlag.CTLED_PatternDirectionFlag_Looping, 60));
        Assert.True(k.GetIndividualLEDPatternTimingForKeyboard((CTKEYBOARD_LEDIndex)100, ref p, ref bpm));
        Assert.Equal((CTLED_Pattern.CTLED_Pattern_Blink, 60u), (p, bpm));
        k.GetIndividualLEDPatternTimingForKeyboard((CTKEYBOARD_LEDIndex)101, ref p, ref bpm);
        // A key outside every zone reports FollowGlobal rather than the resolved global Pulsate.
        Assert.Equal(CTLED_Pattern.CTLED_Pattern_FollowGlobal, p);
    }

    [Fact]
    public void PerformanceValuesReadBack()
    {
        HIDControl m = Open(Mouse), k = Open(Keyboard);
        uint v = 0;
        // Performance values are per device: the DPI preset is written on the mouse, the polling
        // rate on the keyboard. v is reused, so each read overwrites the last.
        Assert.True(m.SetKeyboardMousePerformance(SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetPerformanceParamOfDpiPreset2, 2400));
        Assert.True(m.GetKeyboardMousePerformance(GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetPerformanceParamOfDpiPreset2, ref v));
        Assert.Equal(2400u, v);
        Assert.True(k.SetKeyboardMousePerformance(SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetPerformanceParamOfPollingRate, 500));
        Assert.True(k.GetKeyboardMousePerformance(GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetPerformanceParamOfPollingRate, ref v));
        Assert.Equal(500u, v);
    }

    [Fact]
    public void KeyAssignmentsAndMacroMapsStayOnTheDevice()
    {
        HIDControl k = Open(Keyboard);
        k.SetMacroKeyAssignment(5, CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_KeyboardKey, 0x04, 0x02, 3, 0);
        CTKEYANDBUTTON_FunctionId id = 0;
        // p4 starts at 9 so the assertion proves the read wrote 0 into it.
        uint p1 = 0, p2 = 0, p3 = 0, p4 = 9;
        // The read goes through a new controller, so the assignment must be held by the device.
        Open(Keyboard).GetMacroKeyAssignment(5, ref id, ref p1, ref p2, ref p3, ref p4);
        Assert.Equal(CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_KeyboardKey, id);
        Assert.Equal(new uint[] { 4, 2, 3, 0 }, new[] { p1, p2, p3, p4 });

        // The byte cast wraps, so values run 0 to 255 and repeat: index 256 holds 0.
        byte[] map = Enumerable.Range(0, 2048).Select(i => (byte)i).ToArray();
        k.SetMacroBuffer(7, map);
        Assert.Equal(map, k.GetMacroBuffer(7));
        // An unwritten buffer reads back as 2048 zeros, the same size as the map.
        Assert.Equal(new byte[2048], k.GetMacroBuffer(8));
        k.SetMacroOnOff(true);
        Assert.True(k.GetMacroOnOff());
    }

    [Fact]
    public void AudioPromptAndAutoSleepUntilFactoryReset()
    {
        HIDControl h = Open(Speaker);
        Assert.True(h.IsFeatureAvailable((uint)DEVICECONTROLPARAMCODE.GetSupportedAudioPromptControl, (uint)RP_SETPARAMDATACLASS.DEVICE_CTRL));
        Assert.True(h.IsFeatureAvailable((uint)DEVICECONTROLPARAMCODE.GetConfigData, (uint)RP_SETPARAMDATACLASS.DEVICE_CONFIG_CTRL));
        GETDEVICECONTROLPARAM_GetSupportedAudioPromptControl modes = new GETDEVICECONTROLPARAM_GetSupportedAudioPromptControl();
        Assert.True(h.EnumAudioPrompts(ref modes));
        // Index 2 of the supported prompt array must hold OTHER_ON_DEMAND_PROMPTS_ONLY.
        Assert.Equal((uint)DevAudioPromptCtrl.OTHER_ON_DEMAND_PROMPTS_ONLY, modes.dwAudioPromptControlArray[2]);
        int before = h.GetCurrentAudioPrompt();
        // The prompt is set from a string but read back as an int.
        h.SetCurrentAudioPrompt("2");
        Assert.Equal(2, h.GetCurrentAudioPrompt());
        h.SetCurrentAutoSleepMode(false);
        Assert.False(h.GetCurrentAutoSleepMode());
        h.ResetHIDDevice();
        // The reset restores the prompt value read before any change and turns auto sleep back on.
        Assert.Equal(before, h.GetCurrentAudioPrompt());
        Assert.True(h.GetCurrentAutoSleepMode());
        // Audio prompt control is a speaker feature the keyboard does not report.
        Assert.False(Open(Keyboard).IsFeatureAvailable((uint)DEVICECONTROLPARAMCODE.GetSupportedAudioPromptControl, (uint)RP_SETPARAMDATACLASS.DEVICE_CTRL));
    }
}

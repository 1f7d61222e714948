/*
 * Drives the macro recorder and key assignments through the calls the pages make. Device builds an
 * HIDControl for a product ID, Mgr wraps it in an initialised MacrosMgr, and Save writes a fixed
 * two-step macro to a .mac file. Tests read results back from the recorder, from the file, or from
 * a newly built HIDControl for the same product ID, so each assertion of that last kind checks
 * that a written value outlives the instance that wrote it.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Meltazo;
using Xunit;
using static CTHIDRpALibrary;
using static CTMacroMgr;

// Macros as the macro pages build them: a MacrosMgr over the HIDControl's device, both on the
// stand-ins the program creates where CTIntrfu.dll can't be loaded. Each test keeps its .mac files
// in a folder of its own; device keys are ones no other test uses.
public class MacroTests
{
    /// <summary>
    /// Product IDs passed to Device and Mgr; every macro and key assignment in these tests lives
    /// under one of these two.
    /// </summary>
    const uint Keyboard = 0x3126, Mouse = 0x3127;
    const uint KeyA = (uint)CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_A, KeyQ = (uint)CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_Q;
    const CTMACROMGREVENTACTION KeyDown = CTMACROMGREVENTACTION.CTMACROMGRCFGEVENTACTION_KeyDown, KeyUp = CTMACROMGREVENTACTION.CTMACROMGRCFGEVENTACTION_KeyUp;
    const CTMACROMGRCFGEXECUTIONTYPE HoldLoop = CTMACROMGRCFGEXECUTIONTYPE.CTMACROMGRCFGEXECUTIONTYPE_HoldLoop;
    const CTKEYANDBUTTON_FunctionId Default = CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Default;

    /// <summary>
    /// Only the USB vendor and product IDs are filled in, and the device path is empty. Each call
    /// builds a new HIDControl, which several tests use to read back what another instance wrote.
    /// </summary>
    static HIDControl Device(uint pid)
    {
        MeltazoLegacy.CTPRODUCTIDINFO info = new MeltazoLegacy.CTPRODUCTIDINFO();
        info.infoProduct.infoProductUSB.dwVendorID = 0x041E;
        info.infoProduct.infoProductUSB.dwProductID = pid;
        return new HIDControl(info, "");
    }

    // As the pages' InitMacroRecordings.
    static MacrosMgr Mgr(HIDControl h, uint pid)
    {
        MacrosMgr m = new MacrosMgr(h.HIDCtrl);
        // The assertion stops the test here if initialisation fails, before any recorder call
        // depends on it.
        Assert.True(m.InitializeMacroMgrCtrl(0x041E, pid, ""));
        m.GetCurrentDefaultSettings();
        return m;
    }

    static string Folder()
    {
        // A GUID in its 32-digit "N" form gives every call a folder no other test shares. The
        // folders are left in place afterwards.
        return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "MacroTests-" + Guid.NewGuid().ToString("N"))).FullName;
    }

    // A new two-event macro (A down, A up), named and saved as the recorder does.
    static string Save(MacrosMgr m, string folder, string file, string name)
    {
        // Clearing first makes every saved file hold exactly these two events, whatever the
        // recorder held before, so files written by the same manager differ only in their names.
        m.ClearAllEvents();
        m.InsertStep(0, KeyDown, KeyA, 20);
        m.InsertStep(1, KeyUp, KeyA, 30);
        m.strMacroName = name;
        string path = Path.Combine(folder, file);
        m.ExportToFile(path);
        return path;
    }

    /// <summary>
    /// Reads a key's assignment through ref outputs and returns the function ID with the first two
    /// parameters; the last two are read and dropped.
    /// </summary>
    static (CTKEYANDBUTTON_FunctionId, uint, uint) Assignment(HIDControl h, uint idx)
    {
        CTKEYANDBUTTON_FunctionId id = CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Unknown;
        uint p1 = 0, p2 = 0, p3 = 0, p4 = 0;
        h.GetMacroKeyAssignment(idx, ref id, ref p1, ref p2, ref p3, ref p4);
        return (id, p1, p2);
    }

    [Fact]
    public void RecorderBuildsANamedMacroFromEditCommands()
    {
        MacrosMgr m = Mgr(Device(Keyboard), Keyboard);
        m.ClearAllEvents();
        // Trace of the edits: Q down(10), Q up(20); a button step inserted at 1 gives Q down,
        // button(5), Q up; a step inserted at 0 and then deleted leaves that list; editing step
        // 0's key gives A down(10); EditDelay makes the button's delay 50.
        m.InsertStep(0, KeyDown, KeyQ, 10);
        m.InsertStep(1, KeyUp, KeyQ, 20);
        m.InsertStep(1, CTMACROMGREVENTACTION.CTMACROMGRCFGEVENTACTION_ButtonDown, 0, 5);
        m.InsertStep(0, KeyDown, 99, 1);
        m.DeleteStep(0);
        m.EditStep(0, CTMACROMGREDITTYPE.CTMACROMGREDITTYPE_Key, KeyA);
        Assert.True(m.EditDelay(1, 50));
        // Both fields are set before SetRecordingSettings, and GetMacroDataFromRecorder then
        // reports them as HoldLoop and 4 loops.
        m.eExecutionType = HoldLoop;
        m.dwNumLoops = 4;
        m.SetRecordingSettings();
        m.strMacroName = "Combo";
        m.ExportToFile(Path.Combine(Folder(), "Macro1.mac"));

        CTMACROMGRMACRODATA d = m.GetMacroDataFromRecorder();
        Assert.Equal(("Combo", HoldLoop, (byte)4, 3u), (d.szMacroName, d.eExecutionType, d.nNumLoops, d.dwNumMacroKeys));
        Assert.Equal(new[] { (KeyA, KeyDown, 10u), (0u, CTMACROMGREVENTACTION.CTMACROMGRCFGEVENTACTION_ButtonDown, 50u), (KeyQ, KeyUp, 20u) },
            d.stEventData.Take(3).Select(e => (e.dwEventCode, e.eEventAction, e.dwEventDelayMs)));
        Assert.Equal(CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Mouse, d.stEventData[1].eHookType);

        // Released once initialised: the recorder is gone.
        m.Uninitialize();
        Assert.Throws<NullReferenceException>(() => m.ClearAllEvents());
    }

    [Fact]
    public void FullRecorderRefusesAnInsertedStep()
    {
        MacrosMgr m = Mgr(Device(Keyboard), Keyboard);
        m.ClearAllEvents();
        // Steps alternate key down and key up with delays from 1 to 166, filling the recorder to
        // the count asserted below.
        for (uint i = 0; i < 166; i++)
            m.InsertStep(i, i % 2 == 0 ? KeyDown : KeyUp, KeyA, i + 1);
        CTMACROMGRMACRODATA before = m.GetMacroDataFromRecorder();
        Assert.Equal(166u, before.dwNumMacroKeys);

        // The recorder window's Insert: a new key step above the selected event.
        Assert.False(m.InsertStep(1, KeyDown, uint.MaxValue, 1));
        CTMACROMGRMACRODATA after = m.GetMacroDataFromRecorder();
        Assert.Equal(166u, after.dwNumMacroKeys);
        // Comparing the whole event arrays shows the refused insert left no partial change.
        Assert.Equal(before.stEventData, after.stEventData);
    }

    [Fact]
    public void MacroFileLoadsBackAndAShortFileIsRefused()
    {
        string dir = Folder();
        MacrosMgr m = Mgr(Device(Keyboard), Keyboard);
        // A constant 15 ms delay and six loops are set before the save; after import only the loop
        // count is checked.
        m.SetDelay(CTMACROMGRCFGDELAYTYPE.CTMACROMGRCFGDELAYTYPE_ConstantDelay, 15);
        m.dwNumLoops = 6;
        m.SetRecordingSettings();
        string path = Save(m, dir, "Macro1.mac", "Greeting");
        // This two-step macro exports to 2048 bytes; the truncated copy below keeps 1000 of them.
        Assert.Equal(2048, new FileInfo(path).Length);

        // A second manager does the import, so the name, loops and events must come from the file
        // and not from the manager that wrote it.
        CTMACROMGRMACRODATA d = Mgr(Device(Keyboard), Keyboard).ImportFromFile(path);
        Assert.Equal(("Greeting", (byte)6, 2u), (d.szMacroName, d.nNumLoops, d.dwNumMacroKeys));
        Assert.Equal((KeyA, KeyUp, 30u), (d.stEventData[1].dwEventCode, d.stEventData[1].eEventAction, d.stEventData[1].dwEventDelayMs));

        string shortFile = Path.Combine(dir, "Short.mac");
        File.WriteAllBytes(shortFile, File.ReadAllBytes(path).Take(1000).ToArray());
        Assert.ThrowsAny<ArgumentException>(() => m.ImportFromFile(shortFile));
    }

    [Fact]
    public void FolderListsMacrosByNameThroughRenameAndDelete()
    {
        string dir = Folder();
        MacrosMgr m = Mgr(Device(Mouse), Mouse);
        string first = Save(m, dir, "Macro1.mac", "Intro");
        string second = Save(m, dir, "Macro2.mac", "Outro");
        // Lists the names stored inside each .mac file, not the file names, sorted so the order
        // GetFiles returns doesn't matter.
        Func<string[]> list = () => new DirectoryInfo(dir).GetFiles("*.mac").Select(f => m.GetMacroName(f.FullName)).OrderBy(n => n).ToArray();
        Assert.Equal(new[] { "Intro", "Outro" }, list());

        // Rename as the recorder does: the selected macro is exported again under its new name.
        m.ImportFromFile(first);
        m.strMacroName = "Verse";
        m.ExportToFile(first);
        Assert.Equal(new[] { "Outro", "Verse" }, list());
        // The re-export kept the two events imported from the file.
        Assert.Equal(2u, m.ImportFromFile(first).dwNumMacroKeys);

        File.Delete(second);
        Assert.Equal(new[] { "Verse" }, list());
    }

    [Fact]
    public void MacroFileGoesToAKeyAndAButton()
    {
        // One keyboard key and one mouse button, each on its own product ID, go through the same
        // steps.
        foreach ((uint pid, uint idx) in new[] { (Keyboard, (uint)CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_M1), (Mouse, (uint)CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Forward) })
        {
            HIDControl h = Device(pid);
            MacrosMgr m = Mgr(h, pid);
            string path = Save(m, Folder(), "Macro1.mac", "Burst" + pid);
            m.SetFromFile(idx, path);
            // Read through a new HIDControl, the key now holds the macro function with both
            // parameters zero, and the buffer below equals the file's bytes.
            Assert.Equal((CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Macro, 0u, 0u), Assignment(Device(pid), idx));
            byte[] buf = h.GetMacroBuffer(idx);
            Assert.Equal(File.ReadAllBytes(path), buf);

            // The page then sets the repeat mode and count on the device's copy.
            m.SetExecutionMode(ref buf, HoldLoop);
            m.SetNumLoop(ref buf, 9);
            h.SetMacroBuffer(idx, buf);
            buf = Device(pid).GetMacroBuffer(idx);
            Assert.Equal(("Burst" + pid, HoldLoop, 9u), (m.GetMacroName(buf), m.GetExecutionMode(buf), m.GetNumLoop(buf)));
        }
    }

    [Fact]
    public void KeysAndButtonsTakeFunctionsAndClear()
    {
        HIDControl k = Device(Keyboard), mouse = Device(Mouse);
        uint back = (uint)CTMOUSE_ButtonIndex.CTMOUSE_ButtonIndex_Back;
        // The parameters 1 | 2 combine to 3, the first value asserted below. Assignment returns
        // only the function and the first two parameters, so the uint.MaxValue ones are not
        // checked.
        k.SetMacroKeyAssignment(KeyA, CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_KeyboardKey, 1 | 2, KeyQ, uint.MaxValue, uint.MaxValue);
        mouse.SetMacroKeyAssignment(back, CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_DpiCyclicIncrement, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue);
        Assert.Equal((CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_KeyboardKey, 3u, KeyQ), Assignment(Device(Keyboard), KeyA));
        Assert.Equal(CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_DpiCyclicIncrement, Assignment(Device(Mouse), back).Item1);

        // The keyboard page skips the write when its list already holds an equal row.
        ObservableCollection<KeyAssignment> rows = new ObservableCollection<KeyAssignment> { new KeyAssignment(CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_A, "A", "Ctrl + Shift + Q") };
        // Contains finds a separately built row only if KeyAssignment's Equals compares values;
        // the second check shows that a different shortcut text makes two rows unequal.
        Assert.Contains(new KeyAssignment(CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_A, "A", "Ctrl + Shift + Q"), rows);
        Assert.DoesNotContain(new KeyAssignment(CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_A, "A", "Ctrl + Q"), rows);

        // Setting Default with zero parameters clears the key and the button, as the reads below
        // confirm.
        k.SetMacroKeyAssignment(KeyA, Default, 0, 0, 0, 0);
        mouse.SetMacroKeyAssignment(back, Default, 0, 0, 0, 0);
        Assert.Equal(Default, Assignment(Device(Keyboard), KeyA).Item1);
        Assert.Equal(Default, Assignment(Device(Mouse), back).Item1);
    }

    [Fact]
    public void DeviceMacroTakesANewName()
    {
        uint idx = (uint)CTKEYBOARD_KeyIndex.CTKEYBOARD_KeyIndex_M2;
        HIDControl h = Device(Keyboard);
        MacrosMgr m = Mgr(h, Keyboard);
        string path = Save(m, Folder(), "Macro1.mac", "Draft");
        m.SetFromFile(idx, path);
        byte[] buf = h.GetMacroBuffer(idx);
        // SetMacroName edits the device's copy by ref, and the loop count read back must still
        // equal the one in the file.
        m.SetMacroName(ref buf, "Final");
        h.SetMacroBuffer(idx, buf);
        buf = Device(Keyboard).GetMacroBuffer(idx);
        Assert.Equal(("Final", m.GetNumLoop(File.ReadAllBytes(path))), (m.GetMacroName(buf), m.GetNumLoop(buf)));
    }
}

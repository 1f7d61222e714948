/*
 * Hotkeys are set for two endpoint IDs, listed back, and unbound one endpoint at a time through
 * HotKeyMgr's static members. Describe writes a one-entry update description to a temp file and
 * points CTSWUPD_DESCRIPTION at it. The app and firmware checks then compare that version with the
 * running or given version, and deleting the file makes the check report FailToCheck.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Input;
using CTSwUpd;
using Meltazo;
using Xunit;

// The shell's jobs below the windows: hotkeys through HotKeyMgr on the hotkey stand-in, and the
// update checks of AppUpdateManager and FWUpdateManager on the update client stand-in, whose update
// description CTSWUPD_DESCRIPTION names.
public class ShellTests
{
    const string Play = "shell-test-play", Rec = "shell-test-rec";
    const uint Alt = 1, Ctrl = 2;   // the Win32 hotkey modifier bits

    /// <summary>
    /// Lists the hotkeys of both test endpoints together; selected is passed in as null and its
    /// result is ignored.
    /// </summary>
    static List<HotKeyInfo> Listed()
    {
        List<HotKeyInfo> list = new List<HotKeyInfo>();
        int[] selected = null;
        Assert.True(HotKeyMgr.GetHotKeyList(Play, Rec, list, ref selected));
        return list;
    }

    [Fact]
    public void HotkeysAreSetListedAndUnbound()
    {
        // Constructed only for its side effects, before the static calls.
        new HotKeyMgr();
        string changed = null;
        HotKeyMgr.HotKeyStatusChanged += ep => changed = ep;
        List<HotKeyInfo> keys = new List<HotKeyInfo>
        {
            new HotKeyInfo { EndpointID = Play, TaskID = HotKeyTask.ScoutModeOn, ModifierKey = Ctrl, VirtualKey = (uint)Key.F5, IsEnabled = true },
            new HotKeyInfo { EndpointID = Rec, TaskID = HotKeyTask.Voice, ModifierKey = Alt, VirtualKey = (uint)Key.V, IsEnabled = true },
        };
        // Setting the list for Play fires HotKeyStatusChanged with Play and marks each key
        // registered with S_OK, including the one for Rec.
        Assert.True(HotKeyMgr.SetHotKeyList(Play, keys));
        Assert.Equal(Play, changed);
        Assert.All(keys, k => Assert.Equal((uint)MalConst.S_OK, k.IsRegistered));

        List<HotKeyInfo> listed = Listed();
        HotKeyInfo scout = listed.Find(k => k.TaskID == HotKeyTask.ScoutModeOn);
        Assert.Equal((Play, (uint)Key.F5, Ctrl, true), (scout.EndpointID, scout.VirtualKey, scout.ModifierKey, scout.IsEnabled));
        Assert.Equal(Rec, listed.Find(k => k.TaskID == HotKeyTask.Voice).EndpointID);

        // Unbinding an endpoint removes only its own keys: after Play, only Rec's Voice key
        // remains.
        Assert.True(HotKeyMgr.UnbindAllHotKey(Play));
        Assert.Equal(new[] { HotKeyTask.Voice }, Listed().ConvertAll(k => k.TaskID));
        Assert.True(HotKeyMgr.UnbindAllHotKey(Rec));
        Assert.Empty(Listed());
    }

    static string Describe(string AID, string AVersion)
    {
        string file = Path.Combine(Path.GetTempPath(), "shelltests-update.xml");
        // The size of 2048 written here is what the checks report as the update size.
        File.WriteAllText(file, "<CTSwUpd><update id=\"" + AID + "\" version=\"" + AVersion + "\" size=\"2048\" file=\"Setup.exe\" /></CTSwUpd>");
        Environment.SetEnvironmentVariable("CTSWUPD_DESCRIPTION", file);
        return file;
    }

    [Fact]
    public void AppUpdateIsOfferedOnlyWhenNewerAndAFailedCheckIsReported()
    {
        // The shipped Meltazo.dat, where the program reads it: beside it as <exe name>.dat.
        string dir = AppContext.BaseDirectory;
        // Copied under the exe's own name with overwrite on, so the copy also succeeds when the
        // target already exists.
        File.Copy(Path.Combine(dir, "Meltazo.dat"), Path.Combine(dir, Util.GetAppExeNameWithoutExt() + ".dat"), true);
        Version running = new Version(Util.GetSoftwareInstalledVersion(App.AppID));
        AppUpdateManager.SetSoftwareSubID("");   // as the settings page and MainWindow set it
        string id = "MELTAZO";   // the program's software ID, as the update description names it
        string ver, verEx;
        long size;

        // The running version with its build number raised by one is offered: running 1.2.3, for
        // example, gives 1.2.4 with size 2048.
        Describe(id, new Version(running.Major, running.Minor, running.Build + 1).ToString());
        Assert.Equal(UpdateCheckStatus.UpdateIsAvailable, AppUpdateManager.IsApplicationUpdateAvailable(out ver, out verEx, out size));
        Assert.Equal((new Version(running.Major, running.Minor, running.Build + 1).ToString(), 2048L), (ver, size));

        // The running version itself, to three parts, is not an update.
        Describe(id, running.ToString(3));
        Assert.Equal(UpdateCheckStatus.NoUpdateIsAvailable, AppUpdateManager.IsApplicationUpdateAvailable(out ver, out verEx, out size));

        // The description file is deleted before the check, so the check fails, yet the last-check
        // date is nonzero afterwards.
        File.Delete(Describe(id, "9.9.9"));
        Assert.Equal(UpdateCheckStatus.FailToCheck, AppUpdateManager.IsApplicationUpdateAvailable(out ver, out verEx, out size));
        Assert.NotEqual(0, AppUpdateManager.GetLastCheckApplicationUpdateDate().Ticks);
    }

    [Fact]
    public void FirmwareUpdateIsOfferedOnlyWhenNewer()
    {
        string ver, verEx;
        long size;
        FWUpdateManager.SetFirmwareID(ProductInfo.FWAvenger);
        Describe(ProductInfo.FWAvenger, "1.2.0");
        // Installed 1.0.0 against the described 1.2.0 is an update; an installed 1.2.0 equal to it
        // is not.
        Assert.Equal(UpdateCheckStatus.UpdateIsAvailable, FWUpdateManager.IsFirmwareUpdateAvailable("1.0.0", out ver, out verEx, out size));
        Assert.Equal("1.2.0", ver);
        Assert.Equal(UpdateCheckStatus.NoUpdateIsAvailable, FWUpdateManager.IsFirmwareUpdateAvailable("1.2.0", out ver, out verEx, out size));
    }
}

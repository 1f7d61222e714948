using Meltazo;
using Xunit;

// The hot-plug monitor as MainWindow builds it, on the stand-in device library that
// HIDMonitorControl creates where CTIntrfu.dll can't be loaded.
public class HidMonitorTests
{
    [Fact]
    public void MonitorOpensTheStandInAndTearsItDown()
    {
        HIDMonitorControl mon = new HIDMonitorControl(false, true);
        string fw = "", name = "", sn = "";
        Assert.True(mon.GetFirmwareVersionStringEx(0x041E, 0x3127, ref fw, ref name, ref sn));
        Assert.True(System.Version.TryParse(fw, out _));
        Assert.NotEqual("", name);
        Assert.False(mon.GetFirmwareVersionStringEx(0x041E, 0x1234, ref fw, ref name, ref sn));
        mon.Uninitialize();
        Assert.False(mon.GetFirmwareVersionStringEx(0x041E, 0x3127, ref fw, ref name, ref sn));
    }
}

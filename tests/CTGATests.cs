using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GoogleAnalytics.Core;
using Meltazo;
using Xunit;

// Analytics as the program drives it: MainWindow starts CTGA with the tracker ID its settings
// (CTGA.ini) give, the pages send their usage events and views, and closing the window stops it.
public class CTGATests
{
    static readonly string Ini = Path.Combine(AppContext.BaseDirectory, "CTGA.ini");

    static void Set(string field, object value) =>
        typeof(CTGA).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);

    [Fact]
    public void UsageEventsReachTheTrackerTheSettingsName()
    {
        // Without settings there is no tracker ID, which leaves tracking off.
        Assert.Equal("", CTGA.GetDebugTrackerID());
        File.WriteAllText(Ini, "[Debug]\r\nTrackerID=UA-TEST-1\r\n");
        try
        {
            // StartTracking reads the main window, so it can't load here: the tracker it starts.
            TrackerManager manager = new TrackerManager(new PlatformInfoProvider());
            Tracker tracker = manager.GetTracker(CTGA.GetDebugTrackerID());
            Set("trackerManager", manager);
            Set("theTracker", tracker);

            MeltazoUtil.SetCurrentUserRegistryKey("", "LastUsed", DateTime.Now.AddDays(-3).ToBinary().ToString());
            CTGA.SendApplicationLaunchEvent();
            CTGA.SendEqualizerUsageEvent(3);
            CTGA.SendEqualizerUsageEvent(7);    // no such usage: nothing is sent
            CTGA.SendView(CTGA.strGAViewSound);
            CTGA.StopTracking();
            CTGA.SendEvent(CTGA.strGAUsage, CTGA.strGAUSBConnection, "SB Device", 0);

            Assert.Equal("UA-TEST-1", tracker.TrackingId);
            Assert.Equal(new[] { "Application Launch::3", "Equalizer:Both:0", ":" + CTGA.strGAViewSound + ":0" },
                tracker.Hits.Select(h => h.Action + ":" + (h.Label ?? h.ScreenName) + ":" + h.Value));
        }
        finally
        {
            File.Delete(Ini);
            CTGA.ReleaseTracker();
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Meltazo;
using Xunit;

// The media session as the speaker test and the media player drive it: CTMFSessControl plays a
// file to an endpoint and reports its end.
public class MediaSessionTests
{
    [Fact]
    public void PlaysAFileToTheEnd()
    {
        string file = Path.Combine(Path.GetTempPath(), "meltazo-test-" + Guid.NewGuid() + ".wav");
        using (BinaryWriter w = new BinaryWriter(File.Create(file)))
        {
            // 16-bit mono at 8000 Hz: 16000 bytes a second, 800 bytes of data = 50 ms.
            w.Write("RIFF".ToCharArray()); w.Write(36u + 800u); w.Write("WAVEfmt ".ToCharArray());
            w.Write(16u); w.Write((ushort)1); w.Write((ushort)1); w.Write(8000u); w.Write(16000u); w.Write((ushort)2); w.Write((ushort)16);
            w.Write("data".ToCharArray()); w.Write(800u); w.Write(new byte[800]);
        }
        List<CTMFSESSIONPROCMSG> msgs = new List<CTMFSESSIONPROCMSG>();
        ManualResetEventSlim ended = new ManualResetEventSlim();
        PFNCTMFSESSIONPROC cb = (msg, l, u) => { lock (msgs) msgs.Add(msg); if (msg == CTMFSESSIONPROCMSG.CTMFSESSIONPROCMSG_MESessionEnded) ended.Set(); return 0; };
        CTMFSessControl ctrl = new CTMFSessControl();
        try
        {
            Assert.False(ctrl.CTMFPlayFile(file));
            Assert.True(ctrl.CTMFSessInitialize(IntPtr.Zero, "{0.0.0.00000000}.speakers", cb));
            Assert.True(ctrl.CTMFPlayFile(file));
            Assert.True(ended.Wait(5000));
            ctrl.CTMFSessRelease();
            Assert.Equal(new[] { CTMFSESSIONPROCMSG.CTMFSESSIONPROCMSG_MESessionStarted, CTMFSESSIONPROCMSG.CTMFSESSIONPROCMSG_MESessionEnded, CTMFSESSIONPROCMSG.CTMFSESSIONPROCMSG_MESessionClosed }, msgs);
            Assert.False(ctrl.CTMFHasInitialize());
        }
        finally
        {
            File.Delete(file);
        }
    }
}

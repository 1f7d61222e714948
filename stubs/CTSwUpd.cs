// Stand-in for the software/firmware update client CTSwUpd.CCTSoftwareUpdate (no package registry
// serves it), with the members the update managers call. It reaches no other machine: the update
// description is a local XML file, the one the CTSWUPD_DESCRIPTION environment variable names, else
// CTSwUpd.xml next to the program:
//   <CTSwUpd>
//     <update id="software or firmware ID" version="1.2.0" versionex="1.2.0 (beta)" size="1024" file="Setup.exe" />
//   </CTSwUpd>
// "file" is relative to the description's folder (or absolute); "versionex" and "size" are optional
// (size defaults to the file's length). Download copies that file into the given folder.
using System;
using System.IO;
using System.Threading;
using System.Windows.Threading;
using System.Xml;

namespace CTSwUpd
{
    public enum UpdateCheckStatus
    {
        NoUpdateIsAvailable,
        UpdateIsAvailable,
        FailToCheck
    }

    public class CCTSoftwareUpdate
    {
        public enum DownloadStatus
        {
            Downloading,
            Completed,
            Cancelled,
            Interrupted
        }

        public delegate void DownloadCallback(DownloadStatus AStatus, int AProgressPercent);

        private string updateFile = null;   // the file of the update the last Check found
        private Thread downloadThread = null;
        private volatile bool bCancel = false;

        /// <summary>
        /// Returns 0 when checked (ANewVersion is empty when the description names no newer
        /// version for ASoftwareID), 1 when the description or a version can't be read.
        /// </summary>
        public int Check(string ASoftwareID, string ACurrentVersion, int AFlags, out string ANewVersion, out string ANewVersionEx, out long AFileSize)
        {
            ANewVersion = "";
            ANewVersionEx = "";
            AFileSize = 0;
            updateFile = null;
            try
            {
                string descFile = Environment.GetEnvironmentVariable("CTSWUPD_DESCRIPTION");
                if (string.IsNullOrEmpty(descFile))
                    descFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CTSwUpd.xml");
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(descFile);
                foreach (XmlElement update in doc.GetElementsByTagName("update"))
                {
                    if (update.GetAttribute("id") != ASoftwareID)
                        continue;
                    string newVersion = update.GetAttribute("version");
                    if (CompareVersions(newVersion, ACurrentVersion) <= 0)
                        break;
                    string file = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(descFile)), update.GetAttribute("file"));
                    AFileSize = update.HasAttribute("size") ? long.Parse(update.GetAttribute("size")) : new FileInfo(file).Length;
                    ANewVersionEx = update.GetAttribute("versionex");
                    ANewVersion = newVersion;
                    updateFile = file;
                    break;
                }
                return 0;
            }
            catch (Exception)
            {
                ANewVersion = "";
                ANewVersionEx = "";
                AFileSize = 0;
                return 1;
            }
        }

        // Compares dotted numeric versions part by part; missing parts count as 0.
        private static int CompareVersions(string A, string B)
        {
            string[] a = A.Split('.');
            string[] b = B.Split('.');
            for (int i = 0; i < Math.Max(a.Length, b.Length); i++)
            {
                int result = (i < a.Length ? int.Parse(a[i]) : 0).CompareTo(i < b.Length ? int.Parse(b[i]) : 0);
                if (result != 0)
                    return result;
            }
            return 0;
        }

        /// <summary>
        /// Starts copying ASource (null: the update the last Check found) into AFolder as
        /// ATargetName (null: the source's name) and returns 0; ADownloadedFileName is the name
        /// in AFolder. The callback gets the progress, then Completed, Cancelled or Interrupted,
        /// in order, on the caller's UI thread when it is called from one, else on the copying
        /// thread. Returns 1 when there is nothing to download, the target is the source, or a
        /// download is running.
        /// </summary>
        public int Download(string ASource, string AFolder, string ATargetName, DownloadCallback ACallback, out string ADownloadedFileName)
        {
            string source = ASource ?? updateFile;
            ADownloadedFileName = "";
            if (source == null || (downloadThread != null && downloadThread.IsAlive))
                return 1;
            string name = ATargetName ?? Path.GetFileName(source);
            string target = Path.Combine(AFolder, name);
            if (Path.GetFullPath(target) == Path.GetFullPath(source))
                return 1;   // copying a file onto itself would destroy it

            ADownloadedFileName = name;
            SynchronizationContext uiContext = SynchronizationContext.Current as DispatcherSynchronizationContext;
            Action<DownloadStatus, int> report = (status, percent) =>
            {
                if (uiContext != null)
                    uiContext.Post(state => ACallback(status, percent), null);
                else
                    ACallback(status, percent);
            };

            bCancel = false;
            downloadThread = new Thread(() => CopyFile(source, target, report));
            downloadThread.IsBackground = true;
            downloadThread.Start();
            return 0;
        }

        private void CopyFile(string ASource, string ATarget, Action<DownloadStatus, int> AReport)
        {
            DownloadStatus status = DownloadStatus.Completed;
            try
            {
                using (FileStream input = File.OpenRead(ASource))
                using (FileStream output = File.Create(ATarget))
                {
                    byte[] buffer = new byte[65536];
                    long copied = 0;
                    int lastPercent = -1;
                    int read;
                    while (!bCancel && (read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, read);
                        copied += read;
                        int percent = (int)(copied * 100 / input.Length);
                        if (percent != lastPercent)
                            AReport(DownloadStatus.Downloading, percent);
                        lastPercent = percent;
                    }
                }
                if (bCancel)
                    status = DownloadStatus.Cancelled;
            }
            catch (Exception)
            {
                status = DownloadStatus.Interrupted;
            }

            if (status != DownloadStatus.Completed)
            {
                try { File.Delete(ATarget); } catch (Exception) { }
            }
            AReport(status, status == DownloadStatus.Completed ? 100 : 0);
        }

        /// <summary>
        /// Stops a running download (its callback then gets Cancelled). Returns 0, or 1 when no
        /// download is running.
        /// </summary>
        public int Cancel()
        {
            if (downloadThread == null || !downloadThread.IsAlive)
                return 1;
            bCancel = true;
            return 0;
        }
    }//CCTSoftwareUpdate
}

/*
 * Checks an update service for a newer build, offers it in a modal download dialog, then runs the
 * downloaded file and shuts the application down. Every member is static, so the update
 * controller, the dialog, the downloaded file name and the in-progress flag are shared across the
 * whole process. CheckApplicationUpdate calls IsApplicationUpdateAvailable and then opens the
 * dialog. The dialog's status event drives OnDownloadUpdateStatusChanged, which starts the
 * download, and the controller's progress callback feeds percentages back to the dialog. The
 * last-check time and the latest offered version are kept in current-user registry values whose
 * names SetSoftwareSubID chooses, so it belongs before any check.
 */
using CTSwUpd;

namespace Meltazo
{
    class AppUpdateManager
    {
        #region Implementation

        /// <summary>
        /// Filled through Download's out parameter and combined with DownloadedFilePath to find the
        /// file to run; it is reset to empty before each dialog, so ProceedInstall runs nothing
        /// when no download reported a name.
        /// </summary>
        private static string DownloadedFilename;

        /// <summary>
        /// Example: "abc" gives "LastCheckApplicationUpdate_abc" and "LatestSWVersion_abc", and the
        /// software ID sent to the check gains "_abc"; null or empty restores the unsuffixed names
        /// and clears SoftwareSubID.
        /// </summary>
        public static void SetSoftwareSubID(string strSWSubID)
        {
            SoftwareSubID = "";
            if (!string.IsNullOrEmpty(strSWSubID))
            {
                SoftwareSubID = strSWSubID;
                RegKeyLastCheckAppUpdate = "LastCheckApplicationUpdate_" + SoftwareSubID;
                RegKeyLatestSWVersion = "LatestSWVersion_" + SoftwareSubID;
            }
            else
            {
                RegKeyLastCheckAppUpdate = "LastCheckApplicationUpdate";
                RegKeyLatestSWVersion    = "LatestSWVersion";
            }
        }

        public static void AutoCheckApplicationUpdate()
        {
            if (IsAutoCheckApplicationUpdateNow())
                CheckApplicationUpdate();
        }

        private static bool CheckAndCreateSoftwareUpdateCtrl()
        {
            if (SWUpdateCtrl == null)
                SWUpdateCtrl = new CCTSoftwareUpdate();
            return SWUpdateCtrl != null;
        }

        public static UpdateCheckStatus CheckApplicationUpdate()        
        {
             string newVer, newVerEx;           
            long fileSize;
            // The availability check also stamps the last-check time, so even a failed check
            // restarts the 14-day interval.
            UpdateCheckStatus resultStatus = IsApplicationUpdateAvailable(out newVer, out newVerEx, out fileSize);

            if (resultStatus == UpdateCheckStatus.UpdateIsAvailable)
            {
                if (UpdateDialog != null)
                    UpdateDialog = null;
                if (UpdateDialog == null)
                {
                    // A fresh dialog is built for each offered update and wired to
                    // OnDownloadUpdateStatusChanged, which is how the user's choices reach the
                    // download and install steps.
                    UpdateDialog = new DownloadUpdateDialog();
                    UpdateDialog.Owner = App.Current.MainWindow;
                    UpdateDialog.DownloadUpdateStatusChanged += new DownloadUpdateStatusChangedEvent(OnDownloadUpdateStatusChanged);
                }

                UpdatingInProgress = true;

                // The offered version is stored before the user decides, so GetLatestSWVersion
                // returns it even if the download is later cancelled.
                SetLatestSWVersion(newVer);

                if (string.IsNullOrEmpty(newVerEx))
                    newVerEx = newVer;

                DownloadedFilename = "";

                try
                {
                    // The message gets the display version and the size formatted by
                    // Util.ConvertToFileSizeString; an exception from the dialog is only logged,
                    // and the check's status is still returned.
                    UpdateDialog.ShowDialogWith(string.Format(MeltazoUtil.GetResourceString("resStrMsgNewAppIsAvailable"), newVerEx, Util.ConvertToFileSizeString(fileSize)), App.AppTitle, MeltazoUtil.GetResourceString("resStrDownloadingApplication"));
                }
                catch (System.Exception exc)
                {
                    Util.PrintDebug(exc.ToString());
                }
            }

            return resultStatus;
        }

        /// <summary>
        /// Downloading shows the percentage, Completed forces 100 and marks completion, and
        /// Interrupted tells the user before closing; Cancelled, Interrupted and any other status
        /// close and release the dialog. Callbacks arriving after release find no dialog and change
        /// nothing.
        /// </summary>
        private static void OnDownloadProgressCallback(CCTSoftwareUpdate.DownloadStatus AStatus, int AProgressPercent)
        {   
            Util.PrintDebug("CTSwUpd Callback: " + AStatus.ToString() + " " + AProgressPercent.ToString());

            if (UpdateDialog != null)
            {
                switch (AStatus)
                {
                    case CCTSoftwareUpdate.DownloadStatus.Downloading:
                        UpdateDialog.SetDownloadProgress(AProgressPercent, false);
                        break;
                    case CCTSoftwareUpdate.DownloadStatus.Completed:
                        UpdateDialog.SetDownloadProgress(100, true);
                        break;
                    case CCTSoftwareUpdate.DownloadStatus.Cancelled:
                        CloseAndReleaseUpdateDialog();
                        break;
                    case CCTSoftwareUpdate.DownloadStatus.Interrupted:
                        MeltazoUtil.ShowMessageBox(MeltazoUtil.GetResourceString("resStrMsgFailToDownloadUpdate"), App.AppTitle, System.Windows.MessageBoxButton.OK);
                        CloseAndReleaseUpdateDialog();
                        break;
                    default:
                        CloseAndReleaseUpdateDialog();
                        break;
                }
            }
        }

        /// <summary>
        /// ProceedDownload downloads into the temp folder with OnDownloadProgressCallback as
        /// progress sink; ProceedInstall runs the downloaded file and exits; both cancel choices
        /// clear UpdatingInProgress.
        /// </summary>
        private static void OnDownloadUpdateStatusChanged(DownloadUpdateStatus AStatus)
        {
            switch (AStatus)
            {
                case DownloadUpdateStatus.ProceedDownload:
                    if (SWUpdateCtrl != null)
                    {
                        try
                        {
                            SWUpdateCtrl.Download(null, DownloadedFilePath, null, OnDownloadProgressCallback, out DownloadedFilename);
                        }
                        catch (System.Exception exc)
                        {
                            Util.PrintDebug(exc.Message);
                        }
                    }
                    break;
                case DownloadUpdateStatus.ProceedInstall:
                    CloseAndReleaseUpdateDialog();
                    // With no reported file name the dialog is closed and the application keeps
                    // running.
                    if (DownloadedFilename != "")
                    {
                        string downloadedFilePathAndName = System.IO.Path.Combine(DownloadedFilePath, DownloadedFilename);

                        MeltazoUtil.ProcessStart(downloadedFilePathAndName, "/1: /NotRunOR");
                        App.Current.Shutdown();
                    }
                    break;
                case DownloadUpdateStatus.CancelDownload:
                    UpdatingInProgress = false;
                    if (SWUpdateCtrl != null)
                    {
                        int ret = SWUpdateCtrl.Cancel();
                        if (ret != 0)
                            Util.PrintDebug("SWUpdateCtrl: Cancel failed");
                    }
                    break;
                case DownloadUpdateStatus.CancelUpdate:
                    UpdatingInProgress = false;
                    CloseAndReleaseUpdateDialog();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Nulling after Close makes later progress callbacks no-ops and makes the next offered
        /// update build a new dialog.
        /// </summary>
        private static void CloseAndReleaseUpdateDialog()
        {
            if (UpdateDialog != null)
            {
                UpdateDialog.Close();
                UpdateDialog = null;
            }
        }

        /// <summary>
        /// The value is a DateTime.ToBinary long; the default 0 decodes to DateTime.MinValue, so an
        /// installation never checked is always due. A value FromBinary rejects yields the current
        /// time, which makes the next automatic check wait 14 days.
        /// </summary>
        public static System.DateTime GetLastCheckApplicationUpdateDate()
        {
            long date = MeltazoUtil.GetCurrentUserRegistryKey("", RegKeyLastCheckAppUpdate, 0L);
            try
            {
                return System.DateTime.FromBinary(date);
            }
            catch
            {
                return System.DateTime.Now;
            }
        }

        /// <summary>
        /// Decodes like the parameterless overload but builds the key name for the given sub-ID
        /// locally, leaving the stored key names unchanged.
        /// </summary>
        public static System.DateTime GetLastCheckApplicationUpdateDate(string strSWSubID)
        {
            string strRegKey = "LastCheckApplicationUpdate";
            if (!string.IsNullOrEmpty(strSWSubID))
                strRegKey = "LastCheckApplicationUpdate_" + strSWSubID;

            long date = MeltazoUtil.GetCurrentUserRegistryKey("", strRegKey, 0L);
            try
            {
                return System.DateTime.FromBinary(date);
            }
            catch
            {
                return System.DateTime.Now;
            }
        }

        private static void RenewAutoCheckApplicationUpdateDate()
        {
            MeltazoUtil.SetCurrentUserRegistryKey("", RegKeyLastCheckAppUpdate, System.DateTime.Now.ToBinary());
        }

        /// <summary>
        /// Example: a last check 15 days ago gives TotalDays 15, above 14, so a check is due; 3
        /// days ago is not. A last-check time later than now also counts as due; otherwise it would
        /// hold checks off until 14 days past that future time.
        /// </summary>
        private static bool IsAutoCheckApplicationUpdateNow()
        {
            System.DateTime lastTime = GetLastCheckApplicationUpdateDate();
            if ((System.DateTime.Now - lastTime).TotalDays > 14 || lastTime > System.DateTime.Now)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Outputs are reset first, so callers get empty strings and size 0 on every result but
        /// UpdateIsAvailable. A controller result of 0 with a version means available, 0 without
        /// one means none, and any other result means FailToCheck; an exception or a missing
        /// controller leaves NoUpdateIsAvailable.
        /// </summary>
        public static UpdateCheckStatus IsApplicationUpdateAvailable(out string ANewSwVer, out string ANewSwVerEx, out long ANewSwFileSize)
        {
            RenewAutoCheckApplicationUpdateDate();

            ANewSwVer       = "";
            ANewSwVerEx     = "";
            ANewSwFileSize  = 0;
            UpdateCheckStatus checkStatus = UpdateCheckStatus.NoUpdateIsAvailable;

            if (CheckAndCreateSoftwareUpdateCtrl())
            {
                string swID = ProductInfo.GetSoftwareID();
                if (!string.IsNullOrEmpty(SoftwareSubID))
                    swID = swID + "_" + SoftwareSubID;

                string swCurrentVersion = Util.GetSoftwareInstalledVersion(App.AppID);
                int resultCount = 0;
                try
                {
                    string swNewVersion;
                    string swNewVersionEx;
                    long swNewFileSize;
                    int ret = SWUpdateCtrl.Check(swID, swCurrentVersion, resultCount, out swNewVersion, out swNewVersionEx, out swNewFileSize);
                    if (ret == 0 && !string.IsNullOrEmpty(swNewVersion))
                    {
                        ANewSwVer = swNewVersion;
                        ANewSwVerEx = swNewVersionEx;
                        ANewSwFileSize = swNewFileSize;
                        checkStatus = UpdateCheckStatus.UpdateIsAvailable;
                    }
                    else if (ret == 0 && string.IsNullOrEmpty(swNewVersion))
                    {
                        checkStatus = UpdateCheckStatus.NoUpdateIsAvailable;
                    }
                    else if (ret == 1)
                    {
                        checkStatus = UpdateCheckStatus.FailToCheck;
                    }
                    else
                        checkStatus = UpdateCheckStatus.FailToCheck;
                }
                catch (System.Exception exc)
                {
                    Util.PrintDebug(exc.Message);
                }
            }

            return checkStatus;            
        }
        
        /// <summary>
        /// Returns "0.0.0" whether the value is absent or stored empty.
        /// </summary>
        public static string GetLatestSWVersion()  
        {
            string result = MeltazoUtil.GetCurrentUserRegistryKey("", RegKeyLatestSWVersion, "0.0.0");
            if (string.IsNullOrEmpty(result))
                result = "0.0.0";
            return result;
        }

        public static void SetLatestSWVersion(string strSWVer)
        {
            MeltazoUtil.SetCurrentUserRegistryKey("", RegKeyLatestSWVersion, strSWVer);          
        }
        #endregion

        #region Attributes

        /// <summary>
        /// These defaults equal the names SetSoftwareSubID picks for an empty sub-ID.
        /// </summary>
        private static string RegKeyLastCheckAppUpdate = "LastCheckApplicationUpdate";
        private static string RegKeyLatestSWVersion    = "LatestSWVersion";
        private static CCTSoftwareUpdate SWUpdateCtrl = null;
        private static DownloadUpdateDialog UpdateDialog = null;

        public static string SoftwareSubID = "";
        private static string DownloadedFilePath = System.IO.Path.GetTempPath();
        /// <summary>
        /// Writable from outside; this class sets it when an update is offered and clears it on
        /// CancelDownload and CancelUpdate.
        /// </summary>
        public static bool UpdatingInProgress = false;

        #endregion            
    }
}

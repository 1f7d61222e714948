/*
 * Runs a modal download-and-install prompt through the DownloadUpdateStatus values and reports
 * each request to a subscriber through DownloadUpdateStatusChanged. The first click on btnDownload
 * shows the progress grid and asks for the download. SetDownloadProgress reports progress and, on
 * completion, enables the button again as an install button whose clicks ask for the install.
 * Close and cancel both ask for cancellation, choosing between the download and the whole update
 * by whether btnDownload is enabled.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Meltazo
{
    /// <summary>
    /// The dialog moves through these states in order: Unknown on opening, ProceedDownload once the
    /// download is asked for, DownloadFinished when progress completes, and ProceedInstall once the
    /// install is asked for. StopUpdate sends the two cancel values.
    /// </summary>
    public enum DownloadUpdateStatus
    {
        Unknown,
        ProceedDownload,
        CancelDownload,
        DownloadFinished,
        ProceedInstall,
        CancelUpdate,
    }

    public delegate void DownloadUpdateStatusChangedEvent(DownloadUpdateStatus ACreateStatus);

    /// <summary>
    /// Interaction logic for DownloadUpdateDialog.xaml
    /// </summary>
    public partial class DownloadUpdateDialog : Window
    {
        DownloadUpdateStatus UpdateStatus;
        /// <summary>
        /// A public delegate field rather than an event, so any holder can also replace or invoke
        /// it.
        /// </summary>
        public DownloadUpdateStatusChangedEvent DownloadUpdateStatusChanged;


        public DownloadUpdateDialog()
        {
            InitializeComponent();
        }

        public void ShowDialogWith(string AMessageBoxText, string ACaption, string AProgressTitle)
        {
            // Reset so that each showing starts at the download step.
            UpdateStatus = DownloadUpdateStatus.Unknown;
            btnDownload.Content = MeltazoUtil.GetResourceString("resStrDownload");

            // set main title and message body
            lblMainTitle.Content = ACaption;
            tbMessage.Text = AMessageBoxText;
            lblDonwload.Content = AProgressTitle;
            gridProgress.Visibility = System.Windows.Visibility.Collapsed;

            // Blocks until the window closes, so progress and status changes arrive while this
            // call is still waiting.
            ShowDialog();
        }

        /// <summary>
        /// For example, 42 sets the bar to 42 and the label to "42%". Until completion, the button
        /// stays disabled from the first download click.
        /// </summary>
        public void SetDownloadProgress(int APercentage, bool ACompleted)
        {
            pbProgress.Value = APercentage;
            lblProgress.Content = APercentage.ToString() + "%";

            if (ACompleted)
            {
                // Set directly, so subscribers are not told about DownloadFinished.
                UpdateStatus = DownloadUpdateStatus.DownloadFinished;
                lblDonwload.Content = MeltazoUtil.GetResourceString("resStrDownloadCompleted");
                btnDownload.Content = MeltazoUtil.GetResourceString("resStrInstall");
                btnDownload.IsEnabled = true;
            }
        }

        private void gridTitle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragWindow(sender, e);
        }

        private void DragWindow(object sender, MouseButtonEventArgs e)
        {
            // Drag the window when this occurs
            DragMove();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            StopUpdate();
        }

        private double GetLocalResourceDouble(string ResName)
        {
            double temp = 0;

            try { temp = (double)FindResource(ResName); }
            catch (Exception) { }

            return temp;
        }

        private void NotifyDownloadUpdateStatusChanged(DownloadUpdateStatus AUpdateStatus)
        {
            // Stored before the subscriber is called, so a SetDownloadProgress call made inside
            // the handler is not overwritten afterwards.
            UpdateStatus = AUpdateStatus;

            if (DownloadUpdateStatusChanged != null)
            {
                DownloadUpdateStatusChanged(AUpdateStatus);
            }
        }

        // download buttons
        private void btnDownload_Click(object sender, RoutedEventArgs e)
        {
            // Only the Unknown state and the finished or install states respond; while
            // ProceedDownload is set, a click does nothing.
            if (UpdateStatus == DownloadUpdateStatus.Unknown)
            {
                btnDownload.IsEnabled = false;
                gridProgress.Visibility = System.Windows.Visibility.Visible;
                NotifyDownloadUpdateStatusChanged(DownloadUpdateStatus.ProceedDownload);
            }
            else if (UpdateStatus == DownloadUpdateStatus.DownloadFinished ||
                     UpdateStatus == DownloadUpdateStatus.ProceedInstall)
            {
                 // Sent again on every click after the download has finished.
                 NotifyDownloadUpdateStatusChanged(DownloadUpdateStatus.ProceedInstall);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            StopUpdate();
        }

        private void StopUpdate()
        {
            // An enabled button means no download has started or the download has finished, so the
            // whole update is cancelled; a disabled button means a download is running. Nothing
            // here closes the window.
            if (btnDownload.IsEnabled)
            {
                NotifyDownloadUpdateStatusChanged(DownloadUpdateStatus.CancelUpdate);
            }
            else
            {
                NotifyDownloadUpdateStatusChanged(DownloadUpdateStatus.CancelDownload);
            }
        }
    }
}

/*
 * Manages firmware update checks for one connected device through static state. Callers set the
 * firmware ID, device name and serial number first; the firmware ID is passed to the update
 * service and also suffixes the per-device registry values. A check, either forced or started by
 * AutoCheckFirmwareUpdate once the stored 14-day interval has passed, asks CCTSoftwareUpdate for a
 * newer version, records it in the registry and opens DownloadUpdateDialog. Events from that
 * dialog then start the download, launch the downloaded file and exit the application, or cancel.
 * Download progress flows back into the dialog through OnDownloadProgressCallback.
 */
using System;
using System.Windows;
using Microsoft.Win32;
using System.Diagnostics;
using CTSwUpd;

namespace Meltazo
{
	//=============================================================================
	// FWUpdateManager
	//=============================================================================
	class FWUpdateManager 
	{
		#region Private registry keys 
		/// <summary>
		/// Registry value names. The last-check and latest-version names get the firmware ID
		/// appended by AppendFWInfo; the enable flag is stored unsuffixed and is shared by all
		/// devices.
		/// </summary>
		static private string RegKeyCheckFWUpdate = "CheckFirmwareUpdate";
		static private string RegKeyLastCheckFWUpdate = "LastCheckFirmwareUpdate";
		static private string RegKeyLatestFWVersion = "LatestFWVersion";
		#endregion

		#region Private variables
		/// <summary>
		/// Created on first use by CheckAndCreateSoftwareUpdateCtrl and reused for every later
		/// check, download and cancel.
		/// </summary>
		static private CCTSoftwareUpdate SWUpdateCtrl = null;
		/// <summary>
		/// Null whenever no dialog is shown; progress callbacks that arrive while it is null are
		/// only logged.
		/// </summary>
		static private DownloadUpdateDialog UpdateDialog = null;
		/// <summary>
		/// Downloads are saved in the user's temp directory, and the install step combines this
		/// path with DownloadedFilename.
		/// </summary>
		static private string DownloadedFilePath = System.IO.Path.GetTempPath();
		/// <summary>
		/// Reset to an empty string before each dialog is shown and filled by the Download call;
		/// ProceedInstall does nothing while it is empty.
		/// </summary>
		static private string DownloadedFilename; // filename that downloaded by SWUpdateCtrl
		#endregion

		#region Public variables
		/// <summary>
		/// Set when a check finds an update, even in silent mode, and cleared by install,
		/// cancel-download and cancel-update.
		/// </summary>
		public static bool UpdatingInProgress = false;
		public static UpdateCheckStatus UpdateStatus = UpdateCheckStatus.NoUpdateIsAvailable;
		/// <summary>
		/// Holds the version found by the most recent check that reported an update.
		/// </summary>
		static private string NewFirmwareVersion = "";
		/// <summary>
		/// Serves as the software ID for CCTSoftwareUpdate.Check and as the registry suffix. While
		/// it is empty, the per-device values share unsuffixed names.
		/// </summary>
		static public string FirmwareID = "";
		static public string DeviceName = "";
		static public string SerialNumer = "";
		#endregion


		//-----------------------------------------------------------------------------
		// SetFirmwareID
		//
		// Set current fw identifier
		//
		// Parameters:
		// AFirmwareID		fw id
		//
		//-----------------------------------------------------------------------------
		public static void SetFirmwareID(string aFirmwareID)
		{
			// Changing the ID moves later registry reads and writes to a different set of values,
			// because AppendFWInfo suffixes names with it.
			FWUpdateManager.FirmwareID = aFirmwareID;
		}

		//-----------------------------------------------------------------------------
		// SetDeviceName
		//
		// Set current device name
		//
		// Parameters:
		// ADeviceName		device name
		//
		//-----------------------------------------------------------------------------
		public static void SetDeviceName(string aDeviceName)
		{
			FWUpdateManager.DeviceName = aDeviceName;
		}

		//-----------------------------------------------------------------------------
		// SetSerialNumer
		//
		// Set current device serial number
		//
		// Parameters:
		// ASerialNumber		device serial number
		//
		//-----------------------------------------------------------------------------
		public static void SetSerialNumer(string aSerialNumber)
		{
			FWUpdateManager.SerialNumer = aSerialNumber;
		}

		//-----------------------------------------------------------------------------
		// AutoCheckFirmwareUpdate
		//
		// Auto check fw update
		//
		// Parameters:
		// ACurrentVersion		fw version as string
		//
		//-----------------------------------------------------------------------------
		public static void AutoCheckFirmwareUpdate(string ACurrentVersion)
		{
			// Runs a non-silent check, so the dialog opens when an update is found.
			if (IsAutoCheckFirmwareUpdateNow())
			{
				CheckFirmwareUpdate(ACurrentVersion, false);
			}
		}

		//-----------------------------------------------------------------------------
		// Check and create CCTSoftwareUpdate object
		//
		//-----------------------------------------------------------------------------
		static private bool CheckAndCreateSoftwareUpdateCtrl()
		{
			// The construction always yields an object, so this returns true; a constructor
			// exception propagates to the caller.
			if (SWUpdateCtrl == null)
			{
				SWUpdateCtrl = new CCTSoftwareUpdate();
			}
			return (SWUpdateCtrl != null);
		}


		//-----------------------------------------------------------------------------
		#region Check update and auto check update methods

		//-----------------------------------------------------------------------------
		// CheckFirmwareUpdate
		//
		// Check update
		//
		//-----------------------------------------------------------------------------
		public static UpdateCheckStatus CheckFirmwareUpdate(string ACurrentVersion, bool bSilent)
		{
			// New firmware version
			string newFwVer;
			string newFwVerEx;
			long newFwFileSize;
			// IsFirmwareUpdateAvailable also stores the current time as the last check, so a
			// manual check restarts the 14-day auto-check interval as well.
			UpdateCheckStatus updateCheckStatus = IsFirmwareUpdateAvailable(
				ACurrentVersion, out newFwVer, out newFwVerEx, out newFwFileSize);

			if (updateCheckStatus == UpdateCheckStatus.UpdateIsAvailable)
			{
				// The new version is written to the registry before the user decides anything, so
				// it stays recorded even if the download is cancelled.
				SetLatestFWVersion(newFwVer);
				NewFirmwareVersion = newFwVer;

				UpdatingInProgress = true;
				// Silent mode marks the update in progress and returns without any UI.
				if (bSilent)
				{
					return updateCheckStatus;
				}

				// Any earlier dialog reference is discarded, so the next block always builds a
				// fresh dialog. That dialog is owned by the main window and its status event is
				// wired to OnDownloadUpdateStatusChanged.
				if (UpdateDialog != null)
				{
					UpdateDialog = null;
				}
                
				if (UpdateDialog == null)
				{
					UpdateDialog = new DownloadUpdateDialog();
					UpdateDialog.Owner = Application.Current.MainWindow;

					UpdateDialog.DownloadUpdateStatusChanged += OnDownloadUpdateStatusChanged;
				}

				// Falls back to the plain version when the service gives no extra version text to
				// display.
				if (String.IsNullOrEmpty(newFwVerEx))
				{
					newFwVerEx = newFwVer;
				}

				DownloadedFilename = "";

				try
				{
					// The resource format receives, in order, the device name, the display version
					// and the file size as text. Exceptions are only logged, and the status found
					// is still returned.
					UpdateDialog.ShowDialogWith(
						String.Format(MeltazoUtil.GetResourceString("resStrNewFirmwareIsAvailable"),
									DeviceName,
									newFwVerEx,
									Util.ConvertToFileSizeString(newFwFileSize)),
						App.AppTitle,
						MeltazoUtil.GetResourceString("resStrDownloadingFirmware"));
				}
				catch (System.Exception e)
				{
					Util.PrintDebug(e.ToString());
                }
            }

			return updateCheckStatus;
		}

		//-----------------------------------------------------------------------------
		// OnDownloadProgressCallback
		//
		// Download progress callback function
		//
		//-----------------------------------------------------------------------------
		static private void OnDownloadProgressCallback(CCTSoftwareUpdate.DownloadStatus AStatus, int AProgressPercent)
		{
			// Maps service status to the dialog. Downloading passes the percentage, Completed
			// forces 100 with the finished flag set, Cancelled closes the dialog, and Interrupted
			// shows an error and then closes it. Any other status also closes the dialog.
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
						MeltazoUtil.ShowMessageBox(MeltazoUtil.GetResourceString("resStrMsgFailToDownloadUpdate"), App.AppTitle, 
										MessageBoxButton.OK, MessageBoxResult.None);
						CloseAndReleaseUpdateDialog();
						break;
					default:
						CloseAndReleaseUpdateDialog();
						break;
				}
			}
		}

		//-----------------------------------------------------------------------------
		// OnDownloadUpdateStatusChanged
        //
		// DownloadUpdateDialog event from UI
        //
		//-----------------------------------------------------------------------------
		static private void OnDownloadUpdateStatusChanged(DownloadUpdateStatus AStatus)
		{
			// Handles the dialog's events. ProceedDownload starts the download into the temp path
			// and passes OnDownloadProgressCallback for progress; a thrown exception is logged and
			// the dialog stays as it is.
			switch (AStatus)
			{
				case DownloadUpdateStatus.ProceedDownload:
					if (SWUpdateCtrl != null)
					{
						try
						{
							SWUpdateCtrl.Download(null, DownloadedFilePath, null,
								OnDownloadProgressCallback, out DownloadedFilename);
						}
						catch(System.Exception e)
						{
							Util.PrintDebug(e.Message);
						}
					} 
					break;

				case DownloadUpdateStatus.ProceedInstall:
					// If the user does not confirm that the application will exit, the dialog
					// stays open and the update stays in progress.
					if (MeltazoUtil.ShowMessageBox(
						MeltazoUtil.GetResourceString("resStrAppWillExit"),
						App.AppTitle,
						MessageBoxButton.OKCancel, MessageBoxResult.None) != MessageBoxResult.OK)
					{
						return;
					}
 
					// With no downloaded file name the event is ignored entirely.
					if (DownloadedFilename != "")
					{
						string fname = System.IO.Path.Combine(DownloadedFilePath, DownloadedFilename);

						if (System.IO.File.Exists(fname))
						{
							Process process = null;

							try
							{
                                // Starts the downloaded file and then shuts the application down.
                                // If the file is missing or fails to start, the dialog is closed
                                // and the in-progress flag cleared below.
                                process = Process.Start(fname);
								Application.Current.Shutdown();
							}
							catch(System.Exception e)
							{
								MeltazoUtil.ShowMessageBox(e.Message,
									App.AppTitle,
									MessageBoxButton.OK, MessageBoxResult.None);
							}
							finally
							{}
						}

						CloseAndReleaseUpdateDialog();
						UpdatingInProgress = false;
					}
					break;

				case DownloadUpdateStatus.CancelDownload:
					// The dialog is not closed here; it closes when the service reports the
					// Cancelled status. A nonzero result from Cancel is logged as a failure.
					UpdatingInProgress = false;

					if (SWUpdateCtrl != null && SWUpdateCtrl.Cancel() != 0)
					{
						Util.PrintDebug("SWUpdateCtrl: Cancel failed");
					}
					break;

				case DownloadUpdateStatus.CancelUpdate:
					UpdatingInProgress = false;
					CloseAndReleaseUpdateDialog();
					break;
			}
		}

		//-----------------------------------------------------------------------------
		// CloseAndReleaseUpdateDialog
		//
		// Close current downloadupdate dialog
		//
		//-----------------------------------------------------------------------------
		static private void CloseAndReleaseUpdateDialog()
		{
			// Safe to call repeatedly; after the first call the null check makes it do nothing.
			if (UpdateDialog != null)
			{
				UpdateDialog.Close();
				UpdateDialog = null;
			}
		}


		//-----------------------------------------------------------------------------
		// GetLastCheckFirmwareUpdateDate
		//
		// Get last check fw update date and time
		//
		// Return
		// DateTime		date and time
		//
		//-----------------------------------------------------------------------------
		public static DateTime GetLastCheckFirmwareUpdateDate()
		{
			string keyName = RegKeyLastCheckFWUpdate;
			keyName = AppendFWInfo(keyName);

			// The value is a DateTime.ToBinary long. The default of 0 decodes to
			// DateTime.MinValue, which makes a device that was never checked due at once. A value
			// that fails to decode yields the current time, which makes it not due.
			long lastCheck = MeltazoUtil.GetCurrentUserRegistryKey("", keyName, (long)0);

			try
			{
				return DateTime.FromBinary(lastCheck);
			}
			catch
			{
				return DateTime.Now;
			}
		}

		//-----------------------------------------------------------------------------
		// EnableAutoCheckFirmwareUpdate
		//
		// Enable auto check fw update
		//
		// Parameters:
		// AEnable		if true, enable
		//
		//-----------------------------------------------------------------------------
		public static void EnableAutoCheckFirmwareUpdate(bool AEnable)
		{
			// Stored as the string "1" or "0"; IsAutoCheckFirmwareUpdateNow treats anything except
			// "0" as enabled.
			MeltazoUtil.SetCurrentUserRegistryKey("", RegKeyCheckFWUpdate, (AEnable ? "1" : "0"));
		}

		//-----------------------------------------------------------------------------
		// RenewAutoCheckFirmwareUpdateDate
		//
		// Renew next time to check update
		//
		//-----------------------------------------------------------------------------
		private static void RenewAutoCheckFirmwareUpdateDate()
		{
			string keyName = RegKeyLastCheckFWUpdate;
			keyName = AppendFWInfo(keyName);

			// Stores the current time in ToBinary form under the per-device name.
			MeltazoUtil.SetCurrentUserRegistryKey("", keyName, DateTime.Now.ToBinary());
		}

		//-----------------------------------------------------------------------------
		// IsAutoCheckFirmwareUpdateNow
		//
		// Check whether the time to check fw update is now
		//
		// Return
		// bool		if true, auto check is enabled and the time to check is now
		//
		//-----------------------------------------------------------------------------
		public static bool IsAutoCheckFirmwareUpdateNow()
		{
			DateTime last = GetLastCheckFirmwareUpdateDate();
			// Auto-check is on unless the stored flag is exactly "0", and the flag defaults to "1"
			// when absent. A check is due when more than 14 days have passed: 15 days is due,
			// exactly 14.0 is not. It is also due when the stored time lies in the future.
			return (MeltazoUtil.GetCurrentUserRegistryKey("", RegKeyCheckFWUpdate, "1") != "0") &&
				((DateTime.Now - last).TotalDays > 14 || last > DateTime.Now );
		}


		//-----------------------------------------------------------------------------
		// IsFirmwareUpdateAvailable
		//
		// Return true if firmware update is available
		//
		// Parameters
		// ANewFwVer		new firmware version
		// ANewFwVerEx		extra version string
		// ANewFwFileSize	new fw file size
		//
		// Return
		// bool true if update available
		//
		//-----------------------------------------------------------------------------
		///////////////
		// Test Code
		public static string SwUpd_GetCurrentVersion(string strKey)
		{
			// Reads the first element with the given tag name from CTSwUpd.xml in the application
			// base directory. It returns an empty string when the file is absent or has no such
			// element. The path concatenation assumes BaseDirectory ends with a separator, and
			// setting XmlResolver to null stops external resources from being resolved.
			string sRet = "";
			string sFilename = "CTSwUpd.xml";
			string sPath = AppDomain.CurrentDomain.BaseDirectory;
			sPath += sFilename;

			// Check if file exists
			if (System.IO.File.Exists(sPath))
			{
				Util.PrintDebug("Using CTSwUpd.xml to test software update");

				System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
				doc.XmlResolver = null;
				doc.Load(sPath);

				System.Xml.XmlNodeList nodes = doc.GetElementsByTagName(strKey);
				if (nodes != null && nodes.Count > 0)
				{
					sRet = nodes[0].InnerText;
				}
			}
			return sRet;
		}
		// Test Code END
		///////////////
		public static UpdateCheckStatus IsFirmwareUpdateAvailable(
			string ACurrentVersion,
			out string ANewFwVer,
			out string ANewFwVerEx,
			out long ANewFwFileSize)
		{
			// The last-check time is renewed before anything else, so a failed or throwing check
			// still resets the interval.
			RenewAutoCheckFirmwareUpdateDate();

			// The out values default to empty strings and 0, and they change only when an update
			// is reported.
			ANewFwVer = "";
			ANewFwVerEx = "";
			ANewFwFileSize = 0;

			UpdateCheckStatus updateStatus = UpdateCheckStatus.NoUpdateIsAvailable;

			if (CheckAndCreateSoftwareUpdateCtrl())
			{
				string swId = FirmwareID;
				string curSwVer = ACurrentVersion;


				///////////////
				// Test Code
				string sTestVer = SwUpd_GetCurrentVersion("swver");
				// A version found in CTSwUpd.xml replaces the caller's current version.
				if (!String.IsNullOrEmpty(sTestVer))
				{
					curSwVer = sTestVer;
				}
				// Test Code END
				///////////////

				int iCtrlMsg = curSwVer.IndexOf(" ");
				if (iCtrlMsg > 0)
				{
					curSwVer = curSwVer.Substring(0, iCtrlMsg);
				}
				
				try
				{
					// Validation only: System.Version accepts "1.2.3" but throws for "abc" or a
					// single component such as "1", and both cases become "0.0.0".
					new System.Version(curSwVer);
				}
				catch
				{
					curSwVer = "0.0.0";
				}

				int silent = 0;
				string newSwVer;
				string newSwVerEx;
				long newSwFileSize;
				try
				{
					int ret = SWUpdateCtrl.Check(
						swId,
						curSwVer,
						silent,
						out newSwVer,
						out newSwVerEx,
						out newSwFileSize);

                    // The result maps as follows. A return of 0 with a new version means
                    // available. A return of 0 with both strings empty means no update. A nonzero
                    // return, or 0 with only the extra text set, means the check failed. An
                    // exception is logged and leaves NoUpdateIsAvailable.
                    if (ret == 0 && !String.IsNullOrEmpty(newSwVer))
					{
						ANewFwVer = newSwVer;
						ANewFwVerEx = newSwVerEx;
						ANewFwFileSize = newSwFileSize;
						updateStatus = UpdateCheckStatus.UpdateIsAvailable;
					}
					else if (ret == 0 && String.IsNullOrEmpty(newSwVerEx))
					{
						updateStatus = UpdateCheckStatus.NoUpdateIsAvailable;
					}
					else 
					{
						// Cannot check
						updateStatus = UpdateCheckStatus.FailToCheck;
					} 
				}
				catch (System.Exception e)
				{
					Util.PrintDebug(e.Message);                	
				}

			}

			return updateStatus;
		}

		//-----------------------------------------------------------------------------
		// GetLatestFWVersion
		//
		// Get the latest firmware version
		//
		// Return
		// string		version string. ex) 1.1.2.0
		//
		//-----------------------------------------------------------------------------
		public static string GetLatestFWVersion()
		{
			string keyName = RegKeyLatestFWVersion;
			keyName = AppendFWInfo(keyName);
			// Returns "0.0.0" both when the value is absent and when it is stored empty.
			string strVer = MeltazoUtil.GetCurrentUserRegistryKey("", keyName, "0.0.0");

			if (String.IsNullOrEmpty(strVer))
			{
				strVer = "0.0.0";
			}
			return strVer;
		}

		//-----------------------------------------------------------------------------
		// SetLatestFWVersion
		//
		// Set the latest firmware version
		//
		// Parameters:
		// strFWVer		version string. ex) 1.1.2.0
		//
		//-----------------------------------------------------------------------------
		public static void SetLatestFWVersion(string strFWVer)
		{
			string keyName = RegKeyLatestFWVersion;
			keyName = AppendFWInfo(keyName);
			// CheckFirmwareUpdate writes this value whenever a check reports an update.
			MeltazoUtil.SetCurrentUserRegistryKey("", keyName, strFWVer);
		}

		//-----------------------------------------------------------------------------
		// AppendFWInfo
		//
		// Append fw name string
		//
		// Parameters:
		// AStrInfo		string
		//
		//-----------------------------------------------------------------------------
		static private string AppendFWInfo(string AStrInfo)
		{
			// The firmware ID is appended after an underscore: with ID "ABC", "LatestFWVersion"
			// becomes "LatestFWVersion_ABC". An empty ID leaves the name unchanged.
			string strOut = AStrInfo;
			if ( !String.IsNullOrEmpty(FirmwareID) )
            {
				strOut += "_" + FirmwareID;
			}
			return strOut;
		}

		#endregion

	}
}

/*
 * Drives a WPF page that lists voice-effect presets and lets the user test the microphone by
 * hearing it back. Preset state flows from MalCtrl into the list box through UpdateFeature and the
 * Update methods, and the user's picks flow back as SetActivePreset plus turning the effect on.
 * The bUpdateUI flag marks changes made by the code itself, so selection handlers don't send them
 * back. Mic testing takes one of two paths: if the recording endpoint exposes a hardware mute on
 * its output volume, the test button toggles that mute and a native change callback keeps the
 * button in sync; otherwise AudioLibrary monitors the recording endpoint through a playback
 * endpoint. Native handles opened in InitializeRecordingControls are released by
 * CloseMicMonitoringHandle, which UnloadPage calls.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using System.Windows.Input;
using System.Windows.Markup;


namespace Meltazo
{
	/// <summary>
	/// Interaction logic for VoiceFxMenuPage.xaml
	/// </summary>
	public partial class VoiceFxMenuPage : MeltazoPage, IComponentConnector
	{
		#region "private memebers"
		private MeltazoControl MalCtrl;
		private CTAudioLibrary AudioLibrary;

		/// <summary>
		/// True until the page is initialized. Loaded and ResetPage(false) use it to put off
		/// InitializePage until the page is shown, and UpdateFeature ignores notifications while it
		/// is set.
		/// </summary>
		private bool bFirstLaunch = true;
		/// <summary>
		/// Set while the page itself changes the list or button, so lbVoiceMorph_SelectionChanged
		/// updates item visuals but does not push the change back to MalCtrl.
		/// </summary>
		private bool bUpdateUI = false;
		/// <summary>
		/// An empty string means no recording endpoint. InitializeControls then disables the test
		/// button, and btnMicTest_Click won't start software monitoring.
		/// </summary>
		private string CurrentRecordingEndptID = "";

		private bool bIsInputMonitoring = false;
		private Guid guidHWInputMonitoring = Guid.NewGuid();

		/// <summary>
		/// True only when the product supports hardware mic monitoring and the mute handle opened.
		/// It chooses between the hardware and software branches of the test button.
		/// </summary>
		private bool bHWMicMonitoringSupported = false;
		/// <summary>
		/// Records whether hardware monitoring was on before a mic test muted it, so stopping the
		/// test restores only what was changed.
		/// </summary>
		private bool IsHWInputMonitoringEnable = false;
		private IntPtr HWInputMonitoringMuteHandle = IntPtr.Zero;

		private bool IsSWInputMonitoringEnable = false;
		private string SWInputMonitoringEncoderGuidStr = "";

		/// <summary>
		/// Same role as IsHWInputMonitoringEnable, for the proprietary monitoring control.
		/// </summary>
		private bool IsProprietryInputMonitoringEnable = false;
		private MeltazoControlID ProprietryInputMonitorID = MeltazoControlID.Invalid;

		private IntPtr OutputMuteOfAudioInputEndpointChangeHandle = IntPtr.Zero;

		/// <summary>
		/// Kept in a field so the delegate handed to native code stays reachable for as long as the
		/// registration lasts; a local could be garbage collected while native code still calls it.
		/// </summary>
		private MeltazoLegacy.PFNCTREGISTERCONTROLCHANGEPROC OutputVolumeOfAudioInputEndpointControlChangeCallbackProc;
		#endregion
		public VoiceFxMenuPage(MeltazoControl ACtrl, CTAudioLibrary AudioLib, MainWindow mainWinTemp)
		{
			InitializeComponent();
			MalCtrl = ACtrl;
			AudioLibrary = AudioLib;

		}
		#region "page and feature state methods"
		/// <summary>
		/// Only the first Loaded initializes; later loads keep the existing state unless ResetPage
		/// set bFirstLaunch again.
		/// </summary>
		private void VoiceFxMenuPg_Loaded(object sender, RoutedEventArgs e)
		{
			if (bFirstLaunch == true)
			{
				bFirstLaunch = false;
				InitializePage();
			}
		}
		/// <summary>
		/// Unloading stops a running software test, but the hardware handles stay open until
		/// UnloadPage.
		/// </summary>
		private void VoiceFxMenuPg_Unloaded(object sender, RoutedEventArgs e)
		{
			if (bIsInputMonitoring == true)
			{
				StartStopInputMonitoring(false);
			}
		}
		public override void UnloadPage()
		{
			StopActivities();
			CloseMicMonitoringHandle();
		}
		public override void StopActivities()
		{
			if (bIsInputMonitoring == true)
			{
				StartStopInputMonitoring(false);
			}
		}
		/// <summary>
		/// With AUpdateNow false, the rebuild waits for the next Loaded event through bFirstLaunch.
		/// </summary>
		public override void ResetPage(bool AUpdateNow)
		{
			if (AUpdateNow == true)
			{
				bFirstLaunch = false;
				
				InitializePage();
				
			}
			else
			{
				bFirstLaunch = true;
			}
		}
		/// <summary>
		/// Only microphone and device-feature groups matter. Before the first initialization
		/// nothing is refreshed, because InitializePage reads everything fresh anyway.
		/// </summary>
		public override void UpdateFeature(MeltazoGroupID AGroupID, MeltazoControlID AID, bool AUpdateNow)
		{
			if (AGroupID != MeltazoGroupID.MicrophoneLineIn && AGroupID != MeltazoGroupID.DeviceFeature)
			{
				return;
			}
			if (bFirstLaunch == true)
			{
				Util.PrintDebug("MicLineInPage: Do not need to update");
			return;
		}
		bUpdateUI = true;
		switch (AID)
		{
            case MeltazoControlID.MicVoiceFXEnable:
			case MeltazoControlID.MicVoiceFXActivePreset:
				UpdateVoiceMorphActivePreset();
				break;
            // A change to the set of presets or to the input source rebuilds the list before
            // reselecting, since selection is matched by preset ID against the current items.
            case MeltazoControlID.MicVoiceFXEnumPreset:
            case MeltazoControlID.MicVoiceFXSavePreset:
            case MeltazoControlID.MicVoiceFXRemovePreset:
            case MeltazoControlID.MicVIPSourceSelect:
                InitializeVoiceMorphPresetList();
                UpdateVoiceMorphActivePreset();
                break;
            default:
				break;
		}
		bUpdateUI = false;
	}
	private void InitializePage()
	{
		// Controls are built before they are updated, so UpdateVoiceMorphActivePreset can find the
		// rebuilt items.
		InitializeControls();
		UpdateControls();
	}
	private void InitializeControls()
	{
		bUpdateUI = true;

		InitializeVoiceMorphPresetList();
		InitializeRecordingControls();
		btnMicTest.IsEnabled = CurrentRecordingEndptID != "";

		bUpdateUI = false;
	}
	private void UpdateControls()
	{
		bUpdateUI = true;
		UpdateVoiceMorphActivePreset();
		UpdateRecordingControls();
		bUpdateUI = false;
	}
	#endregion
	private void InitializeRecordingControls()
		{
			// Any earlier callback registration and mute handle are released first, so
			// reinitializing from ResetPage doesn't keep handles for a previous endpoint.
			CloseMicMonitoringHandle();
			CurrentRecordingEndptID = MalCtrl.GetCurrentRecordingEndpointID();

			// A failed open leaves the handle at zero, which turns off the hardware path below.
			if (MeltazoLegacy.CSCTOpenMuteForTheOutputVolumeOfAudioInputEndpoint(CurrentRecordingEndptID, ref HWInputMonitoringMuteHandle) != MeltazoLegacy.CTRESULT.CTRESULT_Success)
			{
				HWInputMonitoringMuteHandle = IntPtr.Zero;
			}
			bHWMicMonitoringSupported = ProductInfo.IsHWMicMonitoring(AudioLibrary.HardwareID) && HWInputMonitoringMuteHandle != IntPtr.Zero;
			if (bHWMicMonitoringSupported == true)
			{
				OutputVolumeOfAudioInputEndpointControlChangeCallbackProc = new MeltazoLegacy.PFNCTREGISTERCONTROLCHANGEPROC(OnOutputVolumeOfAudioInputEndpointControlChangeCallback);
				MeltazoLegacy.CSCTRegisterControlChangeCallback(CurrentRecordingEndptID, MeltazoLegacy.CTPARTSUBTYPE.CTPARTSUBTYPE_OutputMuteOfAudioInputEndpoint, OutputVolumeOfAudioInputEndpointControlChangeCallbackProc, 0, ref OutputMuteOfAudioInputEndpointChangeHandle);
			}
			else
			{
				// Without hardware monitoring the button starts checked. This matches the
				// not-monitoring state that StartStopInputMonitoring also shows as checked.
				UpdateTestButtonStatus(true);
			}
		}

		/// <summary>
		/// Each handle is zeroed only when its native release succeeds, so a failed release leaves
		/// it set and a later call tries again.
		/// </summary>
		private void CloseMicMonitoringHandle()
		{
			if (OutputMuteOfAudioInputEndpointChangeHandle != IntPtr.Zero)
			{
				if (MeltazoLegacy.CSCTUnregisterControlChangeCallback(OutputMuteOfAudioInputEndpointChangeHandle) == MeltazoLegacy.CTRESULT.CTRESULT_Success)
				{
					OutputMuteOfAudioInputEndpointChangeHandle = IntPtr.Zero;
				}
			}
			if (HWInputMonitoringMuteHandle != IntPtr.Zero)
			{
				if (MeltazoLegacy.CSCTCloseMuteForTheOutputVolumeOfAudioInputEndpoint(HWInputMonitoringMuteHandle) == MeltazoLegacy.CTRESULT.CTRESULT_Success)
				{
					HWInputMonitoringMuteHandle = IntPtr.Zero;
				}
			}
		}

		/// <summary>
		/// Native code may call this on a thread other than the UI thread. It only copies the
		/// struct and posts the work to the page's dispatcher, and it reports success back in every
		/// case.
		/// </summary>
		private MeltazoLegacy.CTAUDENDPOINTRESULT OnOutputVolumeOfAudioInputEndpointControlChangeCallback(IntPtr pCTRegisterControlChangeProcData, IntPtr lparamUserData)
		{
			MeltazoLegacy.CTREGISTERCONTROLCHANGEPROC_DATA data = new MeltazoLegacy.CTREGISTERCONTROLCHANGEPROC_DATA();
			data = (MeltazoLegacy.CTREGISTERCONTROLCHANGEPROC_DATA)Marshal.PtrToStructure(pCTRegisterControlChangeProcData, typeof(MeltazoLegacy.CTREGISTERCONTROLCHANGEPROC_DATA));

				if(data.guidEventContext != guidHWInputMonitoring && data.subtypePart == MeltazoLegacy.CTPARTSUBTYPE.CTPARTSUBTYPE_OutputMuteOfAudioInputEndpoint)
			{
				Dispatcher.BeginInvoke(DispatcherPriority.Normal, new OutputVolumeOfAudioInputEndpointControlChangeCallbackFunction(HandleOutputVolumeOfAudioInputEndpointControlChangeCallback), data.subtypePart);
				
			}

			return MeltazoLegacy.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
		}
		/// <summary>
		/// Volume changes are accepted but ignored; a mute change re-reads the mute and sets the
		/// button to match.
		/// </summary>
		private void HandleOutputVolumeOfAudioInputEndpointControlChangeCallback(MeltazoLegacy.CTPARTSUBTYPE APARTSUBTYPE)
		{
			bUpdateUI = true;
			switch (APARTSUBTYPE)
			{
				case MeltazoLegacy.CTPARTSUBTYPE.CTPARTSUBTYPE_OutputVolumeOfAudioInputEndpoint:
					break;
				case MeltazoLegacy.CTPARTSUBTYPE.CTPARTSUBTYPE_OutputMuteOfAudioInputEndpoint:
					UpdateRecordingControls();
					break;
				default:
					break;
			}
			bUpdateUI = false;
		}
		/// <summary>
		/// If reading the mute fails, hardware monitoring is marked unsupported, so the test button
		/// falls back to the software path until the next initialization.
		/// </summary>
		private void UpdateRecordingControls()
		{
			if (bHWMicMonitoringSupported == true)
			{
				if (HWInputMonitoringMuteHandle != IntPtr.Zero)
				{
					bool OutputMuteOfAudioInputEndpoint = false;
					if (MeltazoLegacy.CSCTGetMuteForTheOutputVolumeOfAudioInputEndpoint(HWInputMonitoringMuteHandle, ref OutputMuteOfAudioInputEndpoint) == MeltazoLegacy.CTRESULT.CTRESULT_Success)
					{
						UpdateTestButtonStatus(OutputMuteOfAudioInputEndpoint);
					}
					else
					{
						bHWMicMonitoringSupported = false;
					}
				}
			}
		}
		private void InitializeVoiceMorphPresetList()
		{
			MeltazoUtil.ValidateControl(MeltazoControlID.MicVoiceFXEnable, gridVoiceFxContent);

			// The list is cleared even when enumeration fails, which leaves it empty. Items are
			// added in the order MalCtrl returns the presets.
			lbVoiceMorph.Items.Clear();
			List<stEnumPresetData> PresetList = new List<stEnumPresetData>();
			if (MalCtrl.GetPresetList(MeltazoControlID.MicVoiceFXEnumPreset, PresetList) == true)
			{
				for (int i = 0; i < PresetList.Count; i++)
				{
					lbVoiceMorph.Items.Add(CreateSimpleListboxItem((etPresetVoiceFX)PresetList[i].presetInfo.presetId));
				}
			}
			else
			{
				Util.PrintDebug("Voice FX Enum Preset Not Supported");
			}
		}
		private void UpdateVoiceMorphActivePreset()
		{
			// An index of -1 is a sentinel for "no selection". When the effect is off, the read
			// fails, or no item matches, the list ends up with nothing selected.
			uint ActivePreset;
			int ActiveIndex = -1;
			bool bEnable = false;
			if (MalCtrl.GetParamBool(MeltazoControlID.MicVoiceFXEnable, out bEnable) == true)
			{
				if (bEnable == true)
				{
					if (MalCtrl.GetActivePreset(MeltazoControlID.MicVoiceFXActivePreset, out ActivePreset) == true)
					{ 
					// 0 is not a valid ID
						if (ActivePreset != 0)
						{
							for (int i = 0; i < lbVoiceMorph.Items.Count; i++)
							{
								if ((int)((SimpleItemControl)lbVoiceMorph.Items[i]).UniqueID == ActivePreset)
								{
									// The list index is kept apart from the preset ID. For
									// example, preset ID 7 at list position 2 gives index 2.
									ActiveIndex = i;
								break;
							}
						}
					}
				}
			}
			}
			// A nonzero preset ID that matches no item leaves the index at -1.
			lbVoiceMorph.SelectedIndex = ActiveIndex;
		}
		/// <summary>
		/// UniqueID carries the preset ID that UpdateVoiceMorphActivePreset matches against and
		/// that clicks send to MalCtrl.
		/// </summary>
		private SimpleItemControl CreateSimpleListboxItem(etPresetVoiceFX APresetID)
		{
			SimpleItemControl Item = new SimpleItemControl();
			Item.ItemID = MeltazoUtil.ConvetToItemControlID(APresetID);
			Item.UniqueID = (uint)APresetID;
			Item.HandleMouseDown += new MouseButtonEventHandler(OnVoiceMorphItemMouseDown);
			return Item;
		}
		/// <summary>
		/// Clicking any item, including the one already selected, reapplies its preset and turns
		/// the effect on. SelectionChanged would not fire for a repeat click on the same item.
		/// </summary>
		private void OnVoiceMorphItemMouseDown(object sender, MouseButtonEventArgs e)
		{
			if (sender is SimpleItemControl)
			{
				MalCtrl.SetActivePreset(MeltazoControlID.MicVoiceFXActivePreset, ((SimpleItemControl)sender).UniqueID);
				MalCtrl.SetParamBool(MeltazoControlID.MicVoiceFXEnable, true);
			}
		}
		/// <summary>
		/// IsActive flags follow the selection both ways, even during code-driven updates; only
		/// user changes reach MalCtrl.
		/// </summary>
		private void lbVoiceMorph_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			SetVoiceMorphItemActive(e.RemovedItems, false);
			SetVoiceMorphItemActive(e.AddedItems, true);
			if (bUpdateUI == true)
				return;

			if (lbVoiceMorph.SelectedItem is SimpleItemControl)
			{
				SimpleItemControl Item = (SimpleItemControl)lbVoiceMorph.SelectedItem;
				MalCtrl.SetActivePreset(MeltazoControlID.MicVoiceFXActivePreset, Item.UniqueID);
				MalCtrl.SetParamBool(MeltazoControlID.MicVoiceFXEnable, true);
			}
		}
		private void SetVoiceMorphItemActive(System.Collections.IList AItemList, bool AActive)
		{
			for (int i = 0; i < AItemList.Count; i++)
			{
				if (AItemList[i] is SimpleItemControl)
				{
					((SimpleItemControl)AItemList[i]).IsActive = AActive;
				}
			}
		}
		private void btnMicTest_Click(object sender, RoutedEventArgs e)
		{
			if (bHWMicMonitoringSupported == true)
			{
				// On the hardware path, the button's new checked state is written as the mute, so
				// checked means the monitored mic is muted.
				bool Mute = btnMicTest.IsChecked ?? false;
				Guid EventContext = Guid.NewGuid();
				if (MeltazoLegacy.CSCTSetMuteForTheOutputVolumeOfAudioInputEndpoint(HWInputMonitoringMuteHandle, Mute, ref EventContext) == MeltazoLegacy.CTRESULT.CTRESULT_Success)
				{
					Util.PrintDebug("****** btnMicTest_Click(), use HW monitoring");
				}
			}
			else
			{
				// The software path toggles: a running monitor is stopped, and a new one starts
				// only when a recording endpoint exists.
				if (bIsInputMonitoring == true)
				{
					StartStopInputMonitoring(false);
				}
				else
				{
					if (CurrentRecordingEndptID != "")
					{
						StartStopInputMonitoring(true);
					}
				}
			}
		}
		private void UpdateTestButtonStatus(bool bMute)
		{
			btnMicTest.IsChecked = bMute;
		}
		private void StartStopInputMonitoring(bool AStart)
		{
			if (AStart == true)
			{
				// Dual-endpoint products use the active playback endpoint. If no ID is known, the
				// default multimedia render endpoint is queried, its ID copied, and the endpoint
				// released.
				string pPlaybackEndptID = ProductInfo.SupportDualEndpoint() ? AudioLibrary.ActivePlaybackEndpointID : AudioLibrary.PlaybackEndpointID;

				if (string.IsNullOrEmpty(pPlaybackEndptID))
				{
					//get default render endpoint
					MeltazoLegacy.CTAUDENDPOINT endpoint = new MeltazoLegacy.CTAUDENDPOINT();
					endpoint.dwSize = (uint)Marshal.SizeOf(endpoint);
					if (MeltazoLegacy.CSCTGetDefaultAudioEndpointEx(MeltazoLegacy.CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Render, MeltazoLegacy.CTAUDENDPOINTROLE.CTAUDENDPOINTROLE_Multimedia, 0x04000000u, ref endpoint) == MeltazoLegacy.CTRESULT.CTRESULT_Success)
					{
						pPlaybackEndptID = endpoint.lpwszID;
						MeltazoLegacy.CSCTReleaseAudioEndpoint(ref endpoint);
					}
				}

				// Existing monitoring is silenced before the monitor starts and restored if
				// starting fails, so a failed start leaves the device as it was.
				TurnOffEffectForMicrophoneTest(true);
				// Headset products pass 0.5 as the last argument; all others pass 1.
				if (AudioLibrary.StartMonitorAudioInputEndpoint(pPlaybackEndptID, CurrentRecordingEndptID, ProductInfo.IsHeadsetProduct() ? 0.5f : 1f) == true)
				{
					bIsInputMonitoring = true;
				}
				else
				{
					//failed
					TurnOffEffectForMicrophoneTest(false);
				}
			}
			else
			{
				// The flag is cleared before stopping, so the button update below shows the
				// stopped state even though StopMonitorAudioInputEndpoint returns no result.
				bIsInputMonitoring = false;
				AudioLibrary.StopMonitorAudioInputEndpoint();
				TurnOffEffectForMicrophoneTest(false);
			}

			// The button ends checked when not monitoring and unchecked while a test runs.
			UpdateTestButtonStatus(!bIsInputMonitoring);
		}
		private void TurnOffEffectForMicrophoneTest(bool AMicTestStart)
		{
			TempTurnOffInputMonitoring(AMicTestStart);
		}
		private void TempTurnOffInputMonitoring(bool AMicTestStart)
		{
			TurnOffHardwareInputMonitoring(AMicTestStart);
			TurnOffProprietryInputMonitoring(AMicTestStart);
		}
		/// <summary>
		/// On start, this records whether hardware monitoring was unmuted and mutes it; on stop, it
		/// unmutes only if it was unmuted at start. Example: the mute reads false, so
		/// IsHWInputMonitoringEnable becomes true and the output is muted; the stop call then
		/// clears the flag and sets the mute to false. A missing handle or failed read records
		/// false, so stop changes nothing.
		/// </summary>
		private void TurnOffHardwareInputMonitoring(bool AMicTestStart)
		{
			Guid EventContext = Guid.NewGuid();
			if (AMicTestStart == true)
			{
				if (HWInputMonitoringMuteHandle != IntPtr.Zero)
				{
					Util.PrintDebug("Check hardware input monitoring");
					bool OutputMuteOfAudioInputEndpoint = false;
					if (MeltazoLegacy.CSCTGetMuteForTheOutputVolumeOfAudioInputEndpoint(HWInputMonitoringMuteHandle, ref OutputMuteOfAudioInputEndpoint) == MeltazoLegacy.CTRESULT.CTRESULT_Success)
					{
						IsHWInputMonitoringEnable = !OutputMuteOfAudioInputEndpoint;
						if (IsHWInputMonitoringEnable == true)
						{
							MeltazoLegacy.CSCTSetMuteForTheOutputVolumeOfAudioInputEndpoint(HWInputMonitoringMuteHandle, true, ref EventContext);
						}
					}
					else
					{
						IsHWInputMonitoringEnable = false;
					}
				}
				else
				{
					IsHWInputMonitoringEnable = false;
				}
			}
			else
			{
				if (HWInputMonitoringMuteHandle != IntPtr.Zero && IsHWInputMonitoringEnable == true)
				{
					IsHWInputMonitoringEnable = false;
					MeltazoLegacy.CSCTSetMuteForTheOutputVolumeOfAudioInputEndpoint(HWInputMonitoringMuteHandle, false, ref EventContext);
				}
			}
		}
		/// <summary>
		/// Follows the same pattern for a proprietary control where 1 means on. A read of 1 is
		/// remembered and the control is set to 0. Stopping writes 1 back only if it was remembered
		/// and the control ID is valid. Unsupported endpoints or failed reads record false.
		/// </summary>
		private void TurnOffProprietryInputMonitoring(bool AMicTestStart)
		{
			if (AMicTestStart == true)
			{
				if (MeltazoUtil.CheckIfSoundcoreProprietryInputMonitoringSupported(CurrentRecordingEndptID, ref ProprietryInputMonitorID))
				{
					Util.PrintDebug("Check proprietry input monitoring");
					uint InputMonitoring;
					if (MalCtrl.GetParamInt(ProprietryInputMonitorID, out InputMonitoring))
					{
						IsProprietryInputMonitoringEnable = InputMonitoring == 1;
						if (IsProprietryInputMonitoringEnable == true)
						{
							MalCtrl.SetParamInt(ProprietryInputMonitorID, 0);
						}
					}
					else
					{
						IsProprietryInputMonitoringEnable = false;
					}
				}
				else
				{
					IsProprietryInputMonitoringEnable = false;
				}
			}
			else
			{
				if (IsProprietryInputMonitoringEnable == true)
				{
					IsProprietryInputMonitoringEnable = false;
					if (ProprietryInputMonitorID != MeltazoControlID.Invalid)
					{
						MalCtrl.SetParamInt(ProprietryInputMonitorID, 1);
					}
				}
			}
		}
		/// <summary>
		/// Signature used to post mute-change handling onto the dispatcher from the native
		/// callback.
		/// </summary>
		private delegate void OutputVolumeOfAudioInputEndpointControlChangeCallbackFunction(MeltazoLegacy.CTPARTSUBTYPE APARTSUBTYPE);
	}
}

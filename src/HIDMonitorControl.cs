/*
 * Wraps a native HID COM object that is created through CTIntrfuLibrary.CTCreateInstanceEx, or a
 * CTHIDRpAStandIn instance when CTIntrfu.dll cannot be loaded, and uses it to report device
 * changes and query devices. The constructor optionally builds a native notification delegate,
 * then creates, initializes and registers it. Arrival and removal notifications from native code
 * are copied into a managed struct and queued onto the WPF dispatcher. There they reach the
 * multicast CBDeviceMonitorCtrl with state 1 or 0. IsDeviceAvailable and
 * GetFirmwareVersionStringEx each open the device, read strings, and close it. Uninitialize
 * releases everything, and calling it again does nothing.
 */
using static CTHIDRpALibrary;
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Threading;

namespace Meltazo
{
	public class HIDMonitorControl
	{
		public HIDMonitorControl(bool ADemoMode, bool bCallback)
		{
			this.DemoMode = ADemoMode;
			if (bCallback)
			{
				// The delegate is held in a field because native code keeps only a function
				// pointer to it; without a managed reference it could be collected while still
				// registered.
				CTHIDRpANotifyProc = delegate(CTHIDRPANOTIFYPROCMSG msgCTHIDRpANotifyProc, IntPtr lparamCTHIDRpANotifyProcData, IntPtr lparamUserData)
				{
					Util.PrintDebug("Monitor class: " + msgCTHIDRpANotifyProc);
					switch (msgCTHIDRpANotifyProc)
					{
					case CTHIDRPANOTIFYPROCMSG.CTHIDRPANOTIFYPROCMSG_DeviceArrival:
					{
						Util.PrintDebug("Monitor class: CTHIDRPANOTIFYPROCMSG_DeviceArrival");
						CTHIDDEVICECHANGESTATUS_DeviceInfo ctDevice = default(CTHIDDEVICECHANGESTATUS_DeviceInfo);
						// Copies the native data into a managed struct so that the dispatcher
						// receives a value rather than the raw pointer.
						ctDevice = (CTHIDDEVICECHANGESTATUS_DeviceInfo)Marshal.PtrToStructure(lparamCTHIDRpANotifyProcData, typeof(CTHIDDEVICECHANGESTATUS_DeviceInfo));
						// BeginInvoke only queues the handler on the UI thread and returns at
						// once, so the handler runs later on that thread; Application.Current must
						// exist at this point.
						Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new funcCTHIDRpANotifyDeviveDeviceArrival(HandleDeviceArrivalCallback), ctDevice);
						break;
					}
					case CTHIDRPANOTIFYPROCMSG.CTHIDRPANOTIFYPROCMSG_DeviceRemoveComplete:
					{
						Util.PrintDebug("Monitor class: CTHIDRPANOTIFYPROCMSG_DeviceRemoveComplete");
						CTHIDDEVICECHANGESTATUS_DeviceInfo ctDevice = default(CTHIDDEVICECHANGESTATUS_DeviceInfo);
						ctDevice = (CTHIDDEVICECHANGESTATUS_DeviceInfo)Marshal.PtrToStructure(lparamCTHIDRpANotifyProcData, typeof(CTHIDDEVICECHANGESTATUS_DeviceInfo));
						// Uses the arrival delegate type because both handlers share one
						// signature.
						Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new funcCTHIDRpANotifyDeviveDeviceArrival(HandleDeviceRemovalCallback), ctDevice);
						break;
					}
					}
					// Returns 0 for every message, including ones that no case handles.
					return 0;
				};
			}
			Util.PrintDebug("Create HIDMonitorControl");
			// CreateComObject swallows exceptions, so on failure bHasInitialized stays false and
			// the query methods return false.
			this.CreateComObject("335871C5-0D55-4FF6-9CE9-F5A3479F1D1F", "66DE3850-3DBF-4FD7-956F-3B0E0A5AD56C");
		}

		~HIDMonitorControl()
		{
			Util.PrintDebug("Release HIDMonitorControl");
		}

		public void Uninitialize()
		{
			this.ReleaseComObject();
		}

		private void CreateComObject(string ACLSGUID, string AIGUID)
		{
			Util.PrintDebug("Create COM GUID: " + ACLSGUID.ToString());
			try
			{
				Guid rclsid = new Guid(ACLSGUID);
				Guid riid = new Guid(AIGUID);
				string pszcoderebasepath = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "CTHIDRpA.dll");
				// Where CTIntrfu.dll can't be loaded, the stand-in device library takes its place; it
				// has no native pointer, so Ptr_Interface stays zero.
				this.bStandIn = !NativeLibrary.TryLoad("CTIntrfu.dll", typeof(CTIntrfuLibrary).Assembly, null, out _);
				// Short-circuits: when bStandIn is set, CTCreateInstanceEx is never called.
				// Otherwise only a zero return is accepted, and Ptr_Interface is filled through
				// ref.
				if (this.bStandIn || CTIntrfuLibrary.CTCreateInstanceEx(ref rclsid, IntPtr.Zero, 0U, ref riid, null, null, pszcoderebasepath, null, ref this.Ptr_Interface) == 0U)
				{
					this.HIDCtrl = this.bStandIn ? new CTHIDRpAStandIn() : (ICTHIDRpA)Marshal.GetObjectForIUnknown(this.Ptr_Interface);
					if (this.InitializeHIDCtrl())
					{
						this.bHasInitialized = true;
					}
					else
					{
						this.ReleaseComObject();
					}
				}
			}
			catch (Exception ex)
			{
				Util.PrintDebug("COM initialization fail: " + ex.Message);
			}
		}

		private void ReleaseComObject()
		{
			Util.PrintDebug("HIDMonitorControl Release COM: 335871C5-0D55-4FF6-9CE9-F5A3479F1D1F");
			// This guard makes repeated calls to Uninitialize a no-op.
			if (this.bHasInitialized)
			{
				if (this.Ptr_Interface != IntPtr.Zero || this.bStandIn)
				{
					if (this.HIDCtrl != null)
					{
						// Unregisters the callback before Shutdown, then drops HIDCtrl so it is
						// null after release.
						uint flag = 0U;
						this.HIDCtrl.UnregisterDeviceChangeNotificationCallback(flag);
						this.HIDCtrl.Shutdown(flag);
						this.HIDCtrl = null;
					}
					// Marshal.Release balances the reference returned by CTCreateInstanceEx; the
					// wrapper from GetObjectForIUnknown holds its own reference.
					if (!this.bStandIn) Marshal.Release(this.Ptr_Interface);
					this.Ptr_Interface = IntPtr.Zero;
				}
				if (!this.bStandIn) CTIntrfuLibrary.CTFreeUnusedLibrariesEx();
				if (this.CTHIDRpANotifyProc != null)
				{
					this.CTHIDRpANotifyProc = null;
				}
				this.bHasInitialized = false;
			}
		}

		private bool InitializeHIDCtrl()
		{
			bool res = false;
			uint flag = 0U;
			try
			{
				// Only S_OK counts here; S_FALSE or any other code leaves res false.
				if (this.HIDCtrl.Initialize(65543U, flag) == HRes.S_OK)
				{
					// When the constructor got bCallback false, there is no delegate, and
					// initialization succeeds without registering one.
					if (this.CTHIDRpANotifyProc == null)
					{
						res = true;
					}
					else
					{
						ushort reg_coockie = 0;
						// reg_coockie is received but not kept; unregistering later passes only
						// the flag.
						if (this.HIDCtrl.RegisterDeviceChangeNotificationCallback(this.CTHIDRpANotifyProc, this.lparamUserData, flag, IntPtr.Zero, ref reg_coockie) == HRes.S_OK)
						{
							res = true;
						}
					}
				}
			}
			catch (Exception ex)
			{
				Util.PrintDebug(ex.Message);
			}
			return res;
		}

		public bool IsDeviceAvailable(uint AVenderID, uint AProductID, string ADeviceSerialNumber, ref string AStrDeviceName, ref bool ANeedUpdate)
		{
			bool res = false;
			if (this.bHasInitialized)
			{
				uint flag = 0U;
				int detailErrorCode = 0;
				ushort protocolEntryConfigID = 0;
				ushort protocolNonEntryConfigID = 0;
				try
				{
					// The IDs are cast to ushort, which in an unchecked context keeps the low 16
					// bits: 0x12345 becomes 0x2345.
					uint hr = this.HIDCtrl.Open((ushort)AVenderID, (ushort)AProductID, ADeviceSerialNumber, protocolEntryConfigID, protocolNonEntryConfigID, null, ref detailErrorCode, flag);
					Util.PrintDebug("WPF AAAAA HIDMonitorControl HIDCtrl.Open(" + AProductID.ToString() + "), hr = " + hr.ToString());
					// S_FALSE counts as an open device as well as S_OK.
					res = hr == HRes.S_OK || hr == HRes.S_FALSE;
					if (res)
					{
						Util.PrintDebug("dwDetailErrorCode = " + detailErrorCode.ToString());
						// A detail code of 101 sets ANeedUpdate, and any other value clears it; in
						// the exception path only 101 sets it, and otherwise the caller's value
						// stays.
						if (detailErrorCode == 101)
						{
							ANeedUpdate = true;
						}
						else
						{
							ANeedUpdate = false;
						}
						// Capacity 257 against a declared size of 256 leaves room for a
						// terminator.
						StringBuilder DeviceString = new StringBuilder(257);
						try
						{
							// AStrDeviceName is left unchanged if this call fails or throws.
							if (this.HIDCtrl.GetProductString(DeviceString, 256UL, flag) == HRes.S_OK)
							{
								AStrDeviceName = DeviceString.ToString();
							}
						}
						catch (Exception ex)
						{
							Util.PrintDebug(ex.Message);
						}
						// Close is reached even when reading the product string throws, because
						// that throw is caught inside.
						this.HIDCtrl.Close(flag);
						Util.PrintDebug("WPF AAAAA HIDMonitorControl HIDCtrl.Close()");
					}
				}
				catch (Exception ex)
				{
					Util.PrintDebug("dwDetailErrorCode = " + detailErrorCode.ToString());
					if (detailErrorCode == 101)
					{
						ANeedUpdate = true;
					}
					Util.PrintDebug(ex.Message);
				}
			}
			return res;
		}

		public bool GetFirmwareVersionStringEx(uint AVenderID, uint AProductID, ref string AStrFirmwareVersion, ref string AStrDeviceDisplayName, ref string AStrSerialNumber)
		{
			bool res = false;
			if (this.bHasInitialized)
			{
				uint flag = 0U;
				int detailErrorCode = 0;
				ushort protocolEntryConfigID = 0;
				ushort protocolNonEntryConfigID = 0;
				string SerialNumberString = "";
				try
				{
					// Passes an empty serial number rather than a caller-supplied one.
					uint hr = this.HIDCtrl.Open((ushort)AVenderID, (ushort)AProductID, SerialNumberString, protocolEntryConfigID, protocolNonEntryConfigID, null, ref detailErrorCode, flag);
					Util.PrintDebug("WPF AAAAA HIDMonitorControl HIDCtrl.Open(" + AProductID.ToString() + "), hr = " + hr.ToString());
					if (hr == HRes.S_OK || hr == HRes.S_FALSE)
					{
						CTHIDRpALibrary.GETDEVICECONTROLPARAM_GetFirmwareVersionString firmwareVersionString = default(CTHIDRpALibrary.GETDEVICECONTROLPARAM_GetFirmwareVersionString);
						// The zeroed struct is copied into an unmanaged buffer that native code
						// fills. The buffer is freed after the inner catch, so it is released
						// whether or not GetDeviceControlParam throws.
						IntPtr ptrCmdData = Marshal.AllocHGlobal(Marshal.SizeOf(firmwareVersionString));
						Marshal.StructureToPtr(firmwareVersionString, ptrCmdData, false);
						try
						{
							if (this.HIDCtrl.GetDeviceControlParam(CTHIDRpALibrary.GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetFirmwareVersionString, ptrCmdData, flag) == HRes.S_OK)
							{
								firmwareVersionString = (CTHIDRpALibrary.GETDEVICECONTROLPARAM_GetFirmwareVersionString)Marshal.PtrToStructure(ptrCmdData, typeof(CTHIDRpALibrary.GETDEVICECONTROLPARAM_GetFirmwareVersionString));
								// Converts the fixed char array and cuts at the first NUL:
								// "1.02\0\0" becomes "1.02". A NUL at index 0 fails the > 0 test,
								// so the string keeps its full length.
								AStrFirmwareVersion = new string(firmwareVersionString.szFirmwareVersionString);
								int nullTermIndex = AStrFirmwareVersion.IndexOf('\0');
								if (nullTermIndex > 0)
								{
									AStrFirmwareVersion = AStrFirmwareVersion.Substring(0, nullTermIndex);
								}
								Util.PrintDebug("GetFirmwareVersionString: " + AStrFirmwareVersion);
								// Success depends only on the firmware string; display name and
								// serial number are filled when their own calls return S_OK.
								res = true;
								StringBuilder strDeviceString = new StringBuilder(257);
								try
								{
									if (this.HIDCtrl.GetProductString(strDeviceString, 256UL, flag) == HRes.S_OK)
									{
										AStrDeviceDisplayName = strDeviceString.ToString();
									}
								}
								catch (Exception ex)
								{
									Util.PrintDebug(ex.Message);
								}
								StringBuilder strSerialNumber = new StringBuilder(257);
								try
								{
									if (this.HIDCtrl.GetSerialNumberString(strSerialNumber, 256UL, flag) == HRes.S_OK)
									{
										AStrSerialNumber = strSerialNumber.ToString();
									}
								}
								catch (Exception ex)
								{
									Util.PrintDebug(ex.Message);
								}
							}
						}
						catch (Exception ex)
						{
							Util.PrintDebug(ex.Message);
						}
						Marshal.FreeHGlobal(ptrCmdData);
						this.HIDCtrl.Close(flag);
						Util.PrintDebug("WPF AAAAA HIDMonitorControl HIDCtrl.Close()");
					}
				}
				catch (Exception ex)
				{
					Util.PrintDebug("dwDetailErrorCode = " + detailErrorCode.ToString());
					Util.PrintDebug(ex.Message);
				}
			}
			return res;
		}

		public void SetCBFnDeviceChange(HIDMonitorControl.PFNCBDeviceMonitorCtrl ACBFn)
		{
			// Delegate.Combine allows several handlers, and adding the same handler twice makes it
			// run twice per event.
			this.CBDeviceMonitorCtrl = (HIDMonitorControl.PFNCBDeviceMonitorCtrl)Delegate.Combine(this.CBDeviceMonitorCtrl, ACBFn);
		}

		public void SetCBFnDeviceChange_Unregister(HIDMonitorControl.PFNCBDeviceMonitorCtrl ACBFn)
		{
			// Delegate.Remove drops the last matching entry, and removing a handler that is absent
			// leaves the list unchanged.
			this.CBDeviceMonitorCtrl = (HIDMonitorControl.PFNCBDeviceMonitorCtrl)Delegate.Remove(this.CBDeviceMonitorCtrl, ACBFn);
		}

		private void HandleDeviceArrivalCallback(CTHIDDEVICECHANGESTATUS_DeviceInfo AData)
		{
			Util.PrintDebug("HandleDeviceArrivalCallback: ");
			// 1 marks arrival and 0 marks removal for the handlers.
			int iDeviceState = 1;
			if (this.CBDeviceMonitorCtrl != null)
			{
				this.CBDeviceMonitorCtrl(iDeviceState, AData);
			}
		}

		private void HandleDeviceRemovalCallback(CTHIDDEVICECHANGESTATUS_DeviceInfo AData)
		{
			Util.PrintDebug("HandleDeviceRemovalCallback: ");
			int iDeviceState = 0;
			if (this.CBDeviceMonitorCtrl != null)
			{
				this.CBDeviceMonitorCtrl(iDeviceState, AData);
			}
		}

		public delegate void PFNCBDeviceMonitorCtrl(int iDeviceState, CTHIDDEVICECHANGESTATUS_DeviceInfo AData);

		private delegate void funcCTHIDRpANotifyDeviveDeviceArrival(CTHIDDEVICECHANGESTATUS_DeviceInfo AData);

		private delegate void funcCTHIDRpANotifyDeviveDeviceRemoval(CTHIDDEVICECHANGESTATUS_DeviceInfo AData);

		private const string Guid_CCTHIDRpA = "335871C5-0D55-4FF6-9CE9-F5A3479F1D1F";

		private const string Guid_ICTHIDRpA = "66DE3850-3DBF-4FD7-956F-3B0E0A5AD56C";

		private const string CTHIDRpA_DLL = "CTHIDRpA.dll";

		/// <summary>
		/// Null before initialization succeeds and after release.
		/// </summary>
		public ICTHIDRpA HIDCtrl;

		private bool DemoMode;

		/// <summary>
		/// The raw interface pointer from CTCreateInstanceEx; it stays zero when bStandIn is set.
		/// </summary>
		private IntPtr Ptr_Interface = IntPtr.Zero;

		private bool bHasInitialized;

		private bool bStandIn;

		/// <summary>
		/// Always zero, and passed as the user data at registration.
		/// </summary>
		private IntPtr lparamUserData = IntPtr.Zero;

		private PFNCTHIDRPANOTIFYPROC CTHIDRpANotifyProc;

		private HIDMonitorControl.PFNCBDeviceMonitorCtrl CBDeviceMonitorCtrl;
	}
}

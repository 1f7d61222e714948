/*
 * Wraps one HID device behind the ICTHIDRpA interface. The constructor first tries to load
 * CTIntrfu.dll. If that works, it creates the native component in CTHIDRpA.dll; if not, it uses a
 * CTHIDRpAStandIn object. It then initializes the component, registers the notification delegate
 * and opens the device by vendor ID, product ID and serial number. The feature mask and product ID
 * recorded during Open drive NeedFWUpdate and IsFeatureAvailable. Each LED method marshals a
 * parameter struct into an unmanaged buffer, passes it to GetDeviceControlParam or
 * SetDeviceControlParam, reads any result back and frees the buffer. Uninitialize unregisters,
 * closes and releases the device; the finalizer only logs.
 */
using System;

using System.Windows;
using System.Windows.Threading; 
using System.Windows.Input;
using System.Runtime.InteropServices;
using System.IO;


using static Meltazo.MeltazoLegacy;
using static CTHIDRpALibrary;

namespace Meltazo
{
	public partial class HIDControl
	{
		// {335871C5-0D55-4FF6-9CE9-F5A3479F1D1F}
		const string Guid_CCTHIDRpA = "335871C5-0D55-4FF6-9CE9-F5A3479F1D1F";

		// {66DE3850-3DBF-4FD7-956F-3B0E0A5AD56C}
		const string Guid_ICTHIDRpA = "66DE3850-3DBF-4FD7-956F-3B0E0A5AD56C";
		
		/// <summary>
		/// Resolved against the application base directory in CreateComObject and handed to
		/// CTCreateInstanceEx as the module that provides the class.
		/// </summary>
		const string CTHIDRpA_DLL = "CTHIDRpA.dll";

		/// <summary>
		/// Source of the vendor and product IDs used to open the device and to label the create and
		/// release debug lines.
		/// </summary>
		protected CTPRODUCTIDINFO HWProductInfo;

		/// <summary>
		/// Null until CreateComObject assigns it and set back to null by ReleaseComObject. Every
		/// device method calls through it inside a try block, so a null reference there is logged
		/// rather than thrown to the caller.
		/// </summary>
		public ICTHIDRpA HIDCtrl = null;

		/// <summary>
		/// Raw interface pointer filled by CTCreateInstanceEx. Its reference is given up with
		/// Marshal.Release before the field is reset to zero.
		/// </summary>
		IntPtr Ptr_Interface = IntPtr.Zero; 

		// Set where CTIntrfu.dll can't be loaded: HIDCtrl is then the stand-in device library,
		// which has no native pointer to release.
		bool bStandIn = false;

		/// <summary>
		/// Passed as the user-data argument when the notification callback is registered; nothing
		/// here assigns it, so zero is what gets passed.
		/// </summary>
		IntPtr  lparamUserData = IntPtr.Zero; 
		 	
		
		/// <summary>
		/// Passed unchanged to Open together with the vendor and product IDs.
		/// </summary>
		private string DeviceSerialNumber;
		
		/// <summary>
		/// Stored from the constructor argument, which defaults to false.
		/// </summary>
		bool DemoMode;

		/// <summary>
		/// Set only when InitializeHIDCtrl returns true. ReleaseComObject acts only while it is set
		/// and then clears it, so a second release does nothing.
		/// </summary>
		bool bHasInitialized = false;

		/// <summary>
		/// Assigned in InitializeHIDCtrl only for vendor 0x041E with product 0x3126 (Keyboard) or
		/// 0x3127 (Mouse); for any other device it keeps its previous value. Read by NeedFWUpdate,
		/// HasPerformanceFeature and HasMacrosFeature.
		/// </summary>
		DeviceCategory nDeviceCategory;

		/// <summary>
		/// Recorded only after Open succeeds; NeedFWUpdate compares it with 0x30CA and 0x3247.
		/// </summary>
		uint nProductID;
		
		public const int nNumTotalKeyboardKeys = 127;

		/// <summary>
		/// Held in a field so the delegate handed to native code stays reachable while it is
		/// registered, since the garbage collector does not track references held by unmanaged
		/// code.
		/// </summary>
		PFNCTHIDRPANOTIFYPROC CTHIDRpANotifyProc = null;
		PFNCBAudioPromptCtrl CBAudioPromptCtrl = null;

		PFNCBAutoSleepMode CBAutoSleepMode = null;
		PFNCBOutputTargetCtrl CBOutputTargetCtrl = null;
		PFNLEDONOFMode CBLEDonoff = null;
		PFNLEDActiveSlotMode CBLEDActiveSlot = null;
		PFNLEDActivePatternMode CBLEDActivePattern = null;
		PFNLEDActivePatternModeTiming CBLEDActivePatternTiming = null;
		PFNLEDActiveWavePatternModeDirection CBLEDActivePatternDirection = null;
		PFNLEDSlotProfileName CBLEDSlotProfileName = null;
		PFNLEDSlotColor CBLEDColor = null;
		PFNLEDSlotColorPattern CBLEDColorPattern = null;
		PFNLEDV2ProfileParam LEDV2ProfileParam = null;
		PFNLEDV2SettingsParamChange LEDV2SettingsParamChange = null;
		PFNPerformanceActiveDpiPreset CBPerformanceActiveDpiPreset = null;
        PFNKEYBOARD_PERKEYINFO CBKeyboardPerKeyInfo = null;

		/// <summary>
		/// Replaced by the struct read back through the GetFeatureMask query during
		/// InitializeHIDCtrl; if that query fails, it keeps this initial value. IsFeatureAvailable
		/// reads it.
		/// </summary>
		GETDEVICECONTROLPARAM_GetFeatureMask FeatureMask = new GETDEVICECONTROLPARAM_GetFeatureMask();

		int iRow_MaxNumLedGroup = 8;                //The Max number of LED Group within the product
		int iCol_MaxNumLedPerGroup = 8;             //The Max number of LEDs per LED Group within the product 
		int iCol_MaxNumColourLayer = 2;

		public byte GroupAlpha;  // Solo
		public byte GroupRed;
		public byte GroupGreen;
		public byte GroupBlue;

		public byte GroupAlpha1; // Group 0
		public byte GroupRed1;
		public byte GroupGreen1;
		public byte GroupBlue1;

		public byte GroupAlpha2; // Group 1
		public byte GroupRed2;
		public byte GroupGreen2;
		public byte GroupBlue2;

		public byte GroupAlpha3; // Group 2
		public byte GroupRed3;
		public byte GroupGreen3;
		public byte GroupBlue3;

		public byte GroupAlpha4; // Group 3
		public byte GroupRed4;
		public byte GroupGreen4;
		public byte GroupBlue4;

		public byte GroupAlpha5; // Group 4
		public byte GroupRed5;
		public byte GroupGreen5;
		public byte GroupBlue5;

		public byte GroupAlpha6; // Group 5
		public byte GroupRed6;
		public byte GroupGreen6;
		public byte GroupBlue6;
		
		public byte GroupAlpha7; // Group 6
		public byte GroupRed7;
		public byte GroupGreen7;
		public byte GroupBlue7;
		
		public uint NumLEDGroup = 0;
		IntPtr pArray_LedGrouping = IntPtr.Zero;
		IntPtr pArray_LedColourLayer = IntPtr.Zero;

		public byte KBSoloAlpha0 = 255; // 0xFF  Solo
		public byte KBSoloRed0 = 255;   // 0xFF
		public byte KBSoloGreen0 = 0;   // 0x00
		public byte KBSoloBlue0 = 255;  // 0xFF

		public byte KBGroup0Alpha0 = 255; // 0xFF
		public byte KBGroup0Red0 = 255;   // 0xFF
		public byte KBGroup0Green0 = 0;   // 0x00
		public byte KBGroup0Blue0 = 0;    // 0x00

		public byte KBGroup0Alpha1 = 255; // 0xFF Group 0
		public byte KBGroup0Red1 = 255;   // 0xFF
		public byte KBGroup0Green1 = 127; // 0x7F
		public byte KBGroup0Blue1 = 0;    // 0x00

		public byte KBGroup0Alpha2 = 255; // 0xFF Group 1
		public byte KBGroup0Red2 = 255;   // 0xFF
		public byte KBGroup0Green2 = 255; // 0xFF
		public byte KBGroup0Blue2 = 0;    // 0x00

		public byte KBGroup0Alpha3 = 255; // 0xFF Group 2
		public byte KBGroup0Red3 = 0;     // 0x00
		public byte KBGroup0Green3 = 255; // 0xFF
		public byte KBGroup0Blue3 = 0;    // 0x00

		public byte KBGroup0Alpha4 = 255; // 0xFF Group 3
		public byte KBGroup0Red4 = 0;     // 0x00
		public byte KBGroup0Green4 = 0;   // 0x00
		public byte KBGroup0Blue4 = 255;  // 0xFF

		public byte KBGroup0Alpha5 = 255; // 0xFF Group 4
		public byte KBGroup0Red5 = 75;    // 0x4B
		public byte KBGroup0Green5 = 0;   // 0x00
		public byte KBGroup0Blue5 = 130;  // 0x82

		public byte KBGroup0Alpha6 = 255; // 0xFF Group 5
		public byte KBGroup0Red6 = 148;   // 0x94
		public byte KBGroup0Green6 = 0;   // 0x00
		public byte KBGroup0Blue6 = 211;  // 0xD3
		
		public byte KBGroup0Alpha7 = 255; // 0xFF Group 6
		public byte KBGroup0Red7 = 0;     // 0x00
		public byte KBGroup0Green7 = 255; // 0xFF
		public byte KBGroup0Blue7 = 255;  // 0xFF
		
		      
        uint dwFlagForApplySettings = 1;
		
		int iRow_MaxNumLedGroupKB = 110;                //The Max number of LED Group within the product
		int iCol_MaxNumLedPerGroupKB = 110;             //The Max number of LEDs per LED Group within the product 
		int iCol_MaxNumColourLayerKB = 11;		
		IntPtr pArray_LedGroupingKB = IntPtr.Zero;
		IntPtr pArray_LedColourLayerKB = IntPtr.Zero;
		
		public uint activeKBTimingBPM;
		public bool bGlobalPatternMode;
		public CTLED_Pattern activeKBPattern = CTLED_Pattern.CTLED_Pattern_Unknown;
		public CTLED_PatternDirection activeKBPatternDirection = CTLED_PatternDirection.CTLED_PatternDirection_Unknown;
		public CTLED_PatternDirectionFlag activeKBDirectionFlag = CTLED_PatternDirectionFlag.CTLED_PatternDirectionFlag_Unknown;

		public bool bKeyboardOnOffAvailable = false;

        const int OffsetToGetColour = 76;
        const int OffsetToSetColour = 76;

		uint nProfileMainID = 0xFFFFFFFF;
        uint nProfileSubID = 0xFFFFFFFF;
        bool bSetProfileID = false;
        /// <summary>
        /// Order matters: the notification delegate must exist before CreateComObject runs, because
        /// InitializeHIDCtrl registers it. A failure to create or open the device is not thrown; it
        /// shows only as DeviceOpenSucceeded returning false.
        /// </summary>
        public HIDControl(CTPRODUCTIDINFO AProductInfo, string ADeviceSerialNumber, bool ADemoMode = false)
		{ 
			HWProductInfo = AProductInfo;
			
			DeviceSerialNumber = ADeviceSerialNumber;

			DemoMode = ADemoMode;

			CTHIDRpANotifyProc = new PFNCTHIDRPANOTIFYPROC(OnCTHIDRpANotify);

			Util.PrintDebug("Create HIDControl: " + Util.GetDeviceID(HWProductInfo.infoProduct.infoProductUSB.dwVendorID, HWProductInfo.infoProduct.infoProductUSB.dwProductID));

			CreateComObject(Guid_CCTHIDRpA, Guid_ICTHIDRpA);
		}

        /// <summary>
        /// Reset at the start of every InitializeHIDCtrl call and set when Open reports a detail
        /// code of 101 through its hDevice argument.
        /// </summary>
        bool bNeedFWUpdate = false;
        public bool NeedFWUpdate()
        {
			// Keyboards, mice and product 0x30CA rely only on the flag set during Open. Product
			// 0x3247 needs an update when mask 0x2 of feature group 2 is missing. Every other device
			// reports no update.
			if (nDeviceCategory == DeviceCategory.Keyboard || nDeviceCategory == DeviceCategory.Mouse || nProductID == 0x30CA)
			{
				return bNeedFWUpdate;
			}
			else if (nProductID == 0x3247 && !IsFeatureAvailable(2, 2))
            {
                return true;
            }

            return false;           
        }

		public bool HasPerformanceFeature()
		{
			// True only for the two categories that InitializeHIDCtrl assigns from vendor 0x041E,
			// products 0x3126 and 0x3127.
			if (nDeviceCategory == DeviceCategory.Keyboard || nDeviceCategory == DeviceCategory.Mouse)
				return true;
			else
				return false;
		}

		public bool HasMacrosFeature()
		{
			// Uses the same category test as HasPerformanceFeature, so both give the same answer
			// for any device.
			if (nDeviceCategory == DeviceCategory.Keyboard || nDeviceCategory == DeviceCategory.Mouse)
				return true;
			else
				return false;
		}		

		/// <summary>
		/// Only writes a debug line; it does not release the native object, so Uninitialize has to
		/// be called explicitly.
		/// </summary>
		~HIDControl()
		{
			Util.PrintDebug("Release HIDControl: " + Util.GetDeviceID(HWProductInfo.infoProduct.infoProductUSB.dwVendorID, HWProductInfo.infoProduct.infoProductUSB.dwProductID));
		}

		public void Uninitialize()
		{
			// Unregisters the callback, closes and shuts down the device, then releases the native
			// object; it does nothing unless the device was opened successfully.
			ReleaseComObject();
		}

		/// <summary>
		/// Both strings must be GUID text. A malformed one makes the Guid constructor throw, which
		/// the catch logs, leaving the object uninitialized.
		/// </summary>
		void CreateComObject(String ACLSGUID, String AIGUID)
		{
			Util.PrintDebug("Create COM GUID: " + ACLSGUID.ToString());
			try
			{
				Guid CLSGUID = new Guid(ACLSGUID);
				Guid IGUID = new Guid(AIGUID);

				// Create class instance
				
				String dllPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CTHIDRpA_DLL);
				
				// The loaded handle is discarded; only success or failure is kept. That result
				// decides both how HIDCtrl is created and whether the native release calls are
				// made later.
				bStandIn = !NativeLibrary.TryLoad("CTIntrfu.dll", typeof(CTIntrfuLibrary).Assembly, null, out _);
				// Short-circuit: when the library failed to load, CTCreateInstanceEx is never
				// called. Otherwise only S_OK continues, and any other HRESULT leaves HIDCtrl null
				// and bHasInitialized false.
				if (bStandIn || CTIntrfuLibrary.CTCreateInstanceEx(ref CLSGUID, IntPtr.Zero,
					0,
					ref IGUID, null, null, dllPath, null,
					ref Ptr_Interface) == HRes.S_OK)
				{
					// Marshal.GetObjectForIUnknown wraps the raw pointer in a runtime-callable
					// wrapper. The cast to ICTHIDRpA throws InvalidCastException if the object
					// does not implement that interface, and the outer catch logs it.
					HIDCtrl = bStandIn ? new CTHIDRpAStandIn() : (ICTHIDRpA)Marshal.GetObjectForIUnknown(Ptr_Interface);

					// Initialize
					if (InitializeHIDCtrl(HWProductInfo.infoProduct.infoProductUSB.dwVendorID, HWProductInfo.infoProduct.infoProductUSB.dwProductID, DeviceSerialNumber))
					{
						bHasInitialized = true;
					}
					else
					{
						ReleaseComObject();
						if (!bStandIn) Marshal.Release(Ptr_Interface);
						Ptr_Interface = IntPtr.Zero;
						// Called only after the interface pointer's reference has been dropped.
						if (!bStandIn) CTIntrfuLibrary.CTFreeUnusedLibrariesEx();
					}
				}
			}
			catch (Exception e)
			{
				// Any exception during creation or initialization ends up here and is not
				// rethrown.
				Util.PrintDebug("COM initialization fail: " + e.Message);
			}
		}

		void ReleaseComObject()
		{
			Util.PrintDebug("HIDControl Release COM: " + Guid_CCTHIDRpA.ToString());
			if (bHasInitialized)
			{

				// The managed object has no pointer, so the library flag alone lets this branch
				// run.
				if (Ptr_Interface != IntPtr.Zero || bStandIn)
				{

					if (HIDCtrl != null)
					{
						// Zero flags are passed to each of the three teardown calls.
						UInt32 Flags = 0;
						// The callback is unregistered before Close and Shutdown, which reverses
						// the order in which InitializeHIDCtrl registered it and opened the
						// device.
						HIDCtrl.UnregisterNotificationCallback(Flags);
						HIDCtrl.Close(Flags);
						Util.PrintDebug("WPF AAAAA HIDControl HIDCtrl.Close()"); 

						HIDCtrl.Shutdown(Flags);

						
						// Dropping the field lets the wrapper be collected; the pointer's own
						// reference is released separately just below.
						HIDCtrl = null;
					}
					if (!bStandIn) Marshal.Release(Ptr_Interface);
					Ptr_Interface = IntPtr.Zero;
				}
				
				// Runs only after the interface pointer has been released above.
				if (!bStandIn) CTIntrfuLibrary.CTFreeUnusedLibrariesEx();

				if (CTHIDRpANotifyProc != null)
				{
					// The delegate can be dropped only now, after UnregisterNotificationCallback
					// has run.
					CTHIDRpANotifyProc = null;
				}
				bHasInitialized = false;
			}
		}

		/// <summary>
		/// Runs Initialize, RegisterNotificationCallback and Open in that order, each only if the
		/// previous one returned S_OK. Returns true when Open gives S_OK or S_FALSE; any exception
		/// is logged and yields false.
		/// </summary>
		bool InitializeHIDCtrl(uint AVenderID, uint AProductID, string ADeviceSerialNumber)
		{
            // Cleared first so an update flag from a previous run cannot carry over into this one.
            bNeedFWUpdate = false;
			bool ret = false;
			
			uint Flags = 0;
					
			// Passed by reference to Open and read back afterwards as a detail code.
			int hDevice = 0;
			ushort usDevice_BCD = 0x0000;
			ushort usHID_MinorVersion_BCD = 0x0000;
						
			// The category is assigned before any device call, so it is set even when Open later
			// fails.
			if (AVenderID == 0x041E)
			{
				if (AProductID == 0x3126)//12582
				{
					nDeviceCategory = DeviceCategory.Keyboard;
				}
				else if (AProductID == 0x3127)//12583
				{
					nDeviceCategory = DeviceCategory.Mouse;
				}			
			}
			
			try
			{
				if (HIDCtrl.Initialize(0x10007,
					Flags) == HRes.S_OK) 

				{
					ushort lpwNotifyId = 0x0000;
					
					if (HIDCtrl.RegisterNotificationCallback(CTHIDRpANotifyProc, lparamUserData, Flags, IntPtr.Zero, ref lpwNotifyId) == HRes.S_OK)
					{
						// The IDs are cast to ushort, so only their low 16 bits are sent; 0x041E
						// and 0x3126 pass through unchanged.
						uint hr = HIDCtrl.Open((ushort)AVenderID, (ushort)AProductID, ADeviceSerialNumber, usHID_MinorVersion_BCD, usDevice_BCD, null, ref hDevice, Flags);
						
						Util.PrintDebug("WPF AAAAA HIDControl HIDCtrl.Open(" + AProductID.ToString() + "), hr = " + hr.ToString() );
						
						// S_FALSE counts as success, the same as S_OK.
						ret = (HRes.S_OK == hr || HRes.S_FALSE == hr);			
						
						if (ret == true)
						{
							nProductID = AProductID;

							Util.PrintDebug("dwDetailErrorCode = " + hDevice.ToString());

							// Detail code 101 marks the device as needing a firmware update;
							// NeedFWUpdate reports it for keyboards, mice and product 0x30CA.
							if (hDevice == 101)
							{
								bNeedFWUpdate = true;
							}							
							
							// Unmanaged buffer sized to the feature-mask struct. It is freed below
							// whether the query succeeds, fails or throws, because the inner catch
							// swallows exceptions.
							IntPtr LpFeatureMask = Marshal.AllocHGlobal(Marshal.SizeOf(FeatureMask));

							try
							{
								// A failed query leaves FeatureMask unchanged and does not affect
								// the return value of Open.
								if (HIDCtrl.GetDeviceControlParam(GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetFeatureMask, LpFeatureMask, Flags) == HRes.S_OK)
								{
									FeatureMask = (GETDEVICECONTROLPARAM_GetFeatureMask)Marshal.PtrToStructure(LpFeatureMask, typeof(GETDEVICECONTROLPARAM_GetFeatureMask));
								}
							}
							catch(Exception ex)
							{
								Util.PrintDebug(ex.Message);
							}

							Marshal.FreeHGlobal(LpFeatureMask);
							
						}
						
					}
				}
			}
			catch (Exception e)
			{
				Util.PrintDebug(e.Message);
			}
			return ret;
		}

		public bool DeviceOpenSucceeded()
		{
			// True only between a successful InitializeHIDCtrl and the next ReleaseComObject.
			return bHasInitialized;
		}

        /// <summary>
        /// Picks the supported-feature mask for groups 0 to 15 and returns true only when every bit
        /// of AFeatureMask is set in it. Example: a group mask of 0x6 with request 0x2 gives 0x6
        /// &amp; 0x2 = 0x2, so true; request 0x3 gives 0x2, so false. A group above 15 leaves the
        /// mask at 0, so only a request of 0 succeeds, and a request of 0 succeeds for any group.
        /// </summary>
        public bool IsFeatureAvailable(uint AGroupNum, uint AFeatureMask)
        {
            uint fModuleMask = 0;

            switch (AGroupNum)
            {
                case 0:
                    fModuleMask = FeatureMask.maskFeature0.dwSupportedFeatureBitwiseMask;
                    break;
                case 1:
                    fModuleMask = FeatureMask.maskFeature1.dwSupportedFeatureBitwiseMask;
                    break;
                case 2:
                    fModuleMask = FeatureMask.maskFeature2.dwSupportedFeatureBitwiseMask;
                    break;
                case 3:
                    fModuleMask = FeatureMask.maskFeature3.dwSupportedFeatureBitwiseMask;
                    break;
                case 4:
                    fModuleMask = FeatureMask.maskFeature4.dwSupportedFeatureBitwiseMask;
                    break;
                case 5:
                    fModuleMask = FeatureMask.maskFeature5.dwSupportedFeatureBitwiseMask;
                    break;
                case 6:
                    fModuleMask = FeatureMask.maskFeature6.dwSupportedFeatureBitwiseMask;
                    break;
                case 7:
                    fModuleMask = FeatureMask.maskFeature7.dwSupportedFeatureBitwiseMask;
                    break;
				case 8:
					fModuleMask = FeatureMask.maskFeature8.dwSupportedFeatureBitwiseMask;
					break;
				case 9:
					fModuleMask = FeatureMask.maskFeature9.dwSupportedFeatureBitwiseMask;
					break;
				case 10:
					fModuleMask = FeatureMask.maskFeature10.dwSupportedFeatureBitwiseMask;
					break;
				case 11:
					fModuleMask = FeatureMask.maskFeature11.dwSupportedFeatureBitwiseMask;
					break;
				case 12:
					fModuleMask = FeatureMask.maskFeature12.dwSupportedFeatureBitwiseMask;
					break;
				case 13:
					fModuleMask = FeatureMask.maskFeature13.dwSupportedFeatureBitwiseMask;
					break;
				case 14:
					fModuleMask = FeatureMask.maskFeature14.dwSupportedFeatureBitwiseMask;
					break;
				case 15:
					fModuleMask = FeatureMask.maskFeature15.dwSupportedFeatureBitwiseMask;
					break;


			}
				
            if ((fModuleMask & AFeatureMask) == AFeatureMask)
                return true;

            return false;
        }		
		
		/// <summary>
		/// Nothing is written to the buffer before the call. On S_OK the caller's struct is
		/// replaced from the buffer; on any other status only its count is set to 0. Returns true
		/// when the count is non-zero. After an exception the struct is unchanged, so the result
		/// then follows the incoming count.
		/// </summary>
		public bool EnumActiveLEDPattern(
            ref GETDEVICECONTROLPARAM_GetSupportedCreativeLedPattern GetSupportedLEDPatternCtrl)
		{

            IntPtr pArray_CreativeLedPatterns = Marshal.AllocHGlobal(Marshal.SizeOf(GetSupportedLEDPatternCtrl));

            uint AdwParam = 0;/*If there are multiple devices need to be controlled, please distinguish by Flag Mask parameters.*/
			try
			{
				if (HIDCtrl.GetDeviceControlParam(GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetSupportedCreativeLedPattern,
													 pArray_CreativeLedPatterns, AdwParam) == HRes.S_OK)
				{
					GetSupportedLEDPatternCtrl = (GETDEVICECONTROLPARAM_GetSupportedCreativeLedPattern)Marshal.PtrToStructure(
						pArray_CreativeLedPatterns, typeof(GETDEVICECONTROLPARAM_GetSupportedCreativeLedPattern));
				}
				else
				{
					GetSupportedLEDPatternCtrl.dwTotalNumberOfLedPattern = 0;
				}
				
			}
			catch (Exception e)
			{
				Util.PrintDebug(e.Message);
			}
			
			// Runs after the catch, so the buffer is released on every path.
			Marshal.FreeHGlobal(pArray_CreativeLedPatterns);

            return (GetSupportedLEDPatternCtrl.dwTotalNumberOfLedPattern != 0)?true:false;
        }

        /// <summary>
        /// Reads the active slot and returns the pattern stored for that slot.
        /// </summary>
        public int GetCurrentActiveLEDPattern()
        {
			uint nIndexSlotProfile = (uint)GetCurrentLEDActiveSlot();

			return GetLEDPatternBySlotIndex(nIndexSlotProfile);

        }

        /// <summary>
        /// Sends the slot index in the buffer and reads the struct back on S_OK. Returns 0 if the
        /// call throws. On a non-S_OK status it returns the pattern value the new struct was
        /// created with. The pattern enum is returned as its integer value.
        /// </summary>
        public int GetLEDPatternBySlotIndex(uint ASlotIndex)
        {
            GETDEVICECONTROLPARAM_GetCreativeLedPattern GETDEVICECONTROLPARAM_GetCreativeLedPatternctrl;

            GETDEVICECONTROLPARAM_GetCreativeLedPatternctrl = new GETDEVICECONTROLPARAM_GetCreativeLedPattern();          

            GETDEVICECONTROLPARAM_GetCreativeLedPatternctrl.dwIndexSlotProfile = ASlotIndex;         
            
            IntPtr pArray_RGBColourCreativeLedPattern = Marshal.AllocHGlobal(Marshal.SizeOf(GETDEVICECONTROLPARAM_GetCreativeLedPatternctrl));
            
            Marshal.StructureToPtr(GETDEVICECONTROLPARAM_GetCreativeLedPatternctrl,
                pArray_RGBColourCreativeLedPattern, false);

			uint AdwParam = 0;/*If there are multiple devices need to be controlled, please distinguish by Flag Mask parameters.*/
			try
            {
                if (HIDCtrl.GetDeviceControlParam(GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetCreativeLedPattern,
                                                     pArray_RGBColourCreativeLedPattern, AdwParam) == HRes.S_OK)
                {
                    GETDEVICECONTROLPARAM_GetCreativeLedPatternctrl = (GETDEVICECONTROLPARAM_GetCreativeLedPattern)Marshal.PtrToStructure(
                        pArray_RGBColourCreativeLedPattern, typeof(GETDEVICECONTROLPARAM_GetCreativeLedPattern));
                }
            }
            catch (Exception e)
            {
                Util.PrintDebug(e.Message);

                return 0;
            }
            finally
            {
                // The finally block frees the buffer also on the early return from the catch.
                Marshal.FreeHGlobal(pArray_RGBColourCreativeLedPattern);
            }

            Util.PrintDebug("GetLEDPatternBySlotIndex, SlotIndex = " + ASlotIndex + ", Pattern = " + GETDEVICECONTROLPARAM_GetCreativeLedPatternctrl.patternLed_);
            return Convert.ToInt32(GETDEVICECONTROLPARAM_GetCreativeLedPatternctrl.patternLed_);
        }      

        /// <summary>
        /// Writes the pattern into whichever slot is active at the time of the call.
        /// </summary>
        public void SetCurrentActiveLEDPattern(CTLED_Pattern AName)
        {
            uint nIndexSlotProfile = (uint)GetCurrentLEDActiveSlot();
           
            SetLEDPatternBySlotIndex(AName, nIndexSlotProfile);
        }

		/// <summary>
		/// Builds the request with the slot and pattern, copies it into unmanaged memory and sends
		/// it. Exceptions are logged and swallowed, and nothing is returned.
		/// </summary>
		public void SetLEDPatternBySlotIndex(CTLED_Pattern AName, uint ASlotIndex)
		{
            SETDEVICECONTROLPARAM_SetCreativeLedPattern SETDEVICECONTROLPARAM_SetCreativeLedPatternctrl;

            SETDEVICECONTROLPARAM_SetCreativeLedPatternctrl = new SETDEVICECONTROLPARAM_SetCreativeLedPattern();
            
            SETDEVICECONTROLPARAM_SetCreativeLedPatternctrl.dwIndexSlotProfile = ASlotIndex;

            SETDEVICECONTROLPARAM_SetCreativeLedPatternctrl.patternLed_ = AName;

            IntPtr pArray_RGBColourCreativeLedPattern = Marshal.AllocHGlobal(Marshal.SizeOf(SETDEVICECONTROLPARAM_SetCreativeLedPatternctrl));
           
            Marshal.StructureToPtr(SETDEVICECONTROLPARAM_SetCreativeLedPatternctrl,
                pArray_RGBColourCreativeLedPattern, false);

			uint ADwParam = 0;/*If there are multiple devices need to be controlled, please distinguish by Flag Mask parameters.*/

			try
			{
			    uint hr = HIDCtrl.SetDeviceControlParam(SETDEVICECONTROL_Msg.SETDEVICECONTROL_Msg_SetCreativeLedPattern,
                                                     pArray_RGBColourCreativeLedPattern, ADwParam);
            }
			catch (Exception e)
			{
				Util.PrintDebug(e.Message);
			}
			// Runs after the catch, so the buffer is freed whether or not the call threw.
			Marshal.FreeHGlobal(pArray_RGBColourCreativeLedPattern);
        }

		/// <summary>
		/// Requests the timing range for one pattern. Returns false only when an exception occurs.
		/// A non-S_OK status still returns true, with min, max and step taken from the zeros set
		/// below.
		/// </summary>
		public bool GetCurrentActiveLEDPatternMaxMinStep(CTLED_Pattern AName, ref uint min, ref uint max, ref uint step)
		{
         				
            GETDEVICECONTROLPARAM_GetSupportedCreativeLedPatternTiming GetLedTimingCtrl;
            GetLedTimingCtrl = new GETDEVICECONTROLPARAM_GetSupportedCreativeLedPatternTiming();
            GetLedTimingCtrl.patternLed = AName;
            // Zeroed so the outputs are defined when the device call does not succeed.
            GetLedTimingCtrl.rangeTiming.dwMin = 0;
            GetLedTimingCtrl.rangeTiming.dwMax = 0;
            GetLedTimingCtrl.rangeTiming.dwStep = 0;

            IntPtr pArray_ActiveCreativeLedPatternslTiming = Marshal.AllocHGlobal(Marshal.SizeOf(GetLedTimingCtrl));

            Marshal.StructureToPtr(GetLedTimingCtrl,
                pArray_ActiveCreativeLedPatternslTiming, false);
            uint AdwParam = 0;/*If there are multiple devices need to be controlled, please distinguish by Flag Mask parameters.*/
            try
            {
                if (HIDCtrl.GetDeviceControlParam(GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetSupportedCreativeLedPatternTiming,
                                                     pArray_ActiveCreativeLedPatternslTiming, AdwParam) == HRes.S_OK)
                {
                    GetLedTimingCtrl = (GETDEVICECONTROLPARAM_GetSupportedCreativeLedPatternTiming)Marshal.PtrToStructure(
                        pArray_ActiveCreativeLedPatternslTiming, typeof(GETDEVICECONTROLPARAM_GetSupportedCreativeLedPatternTiming));
                }

                min = GetLedTimingCtrl.rangeTiming.dwMin;
                max = GetLedTimingCtrl.rangeTiming.dwMax;
                step = GetLedTimingCtrl.rangeTiming.dwStep;
                return true;
            }
            catch (Exception e)
            {
                Util.PrintDebug(e.Message);
                return false;
            }
            finally
            {
                Marshal.FreeHGlobal(pArray_ActiveCreativeLedPatternslTiming);
            }
			
         
        }    

		/// <summary>
		/// Reads the period for pattern AName on target 0. Returns true for any call that does not
		/// throw. On a non-S_OK status, Timing gets the value the request struct was created with.
		/// </summary>
		public bool GetCurrentActiveLEDPatternTiming(CTLED_Pattern AName, ref uint Timing)
		{

            CTHIDDEVICECONTROL_CreativeLedPatternTiming GETDEVICECONTROLPARAM_GetCreativeLedPatternTimingctrl;
            GETDEVICECONTROLPARAM_GetCreativeLedPatternTimingctrl = new CTHIDDEVICECONTROL_CreativeLedPatternTiming();
            GETDEVICECONTROLPARAM_GetCreativeLedPatternTimingctrl.dwTarget = 0;
			GETDEVICECONTROLPARAM_GetCreativeLedPatternTimingctrl.patternLed_ = AName;


            IntPtr pArray_ActiveCreativeLedPatternslTiming = Marshal.AllocHGlobal(Marshal.SizeOf(GETDEVICECONTROLPARAM_GetCreativeLedPatternTimingctrl));

            Marshal.StructureToPtr(GETDEVICECONTROLPARAM_GetCreativeLedPatternTimingctrl,
                pArray_ActiveCreativeLedPatternslTiming, false);
            uint AdwParam = 0;/*If there are multiple devices need to be controlled, please distinguish by Flag Mask parameters.*/

            try
            {
                if (HIDCtrl.GetDeviceControlParam(GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetCreativeLedPatternTiming,
                                                     pArray_ActiveCreativeLedPatternslTiming, AdwParam) == HRes.S_OK)
                {
                    GETDEVICECONTROLPARAM_GetCreativeLedPatternTimingctrl = (CTHIDDEVICECONTROL_CreativeLedPatternTiming)Marshal.PtrToStructure(
                        pArray_ActiveCreativeLedPatternslTiming, typeof(CTHIDDEVICECONTROL_CreativeLedPatternTiming));
                }

                Timing = GETDEVICECONTROLPARAM_GetCreativeLedPatternTimingctrl.dwPeriodicTimeInMilliseconds;
				return true;
            }
            catch (Exception e)
            {
                Util.PrintDebug(e.Message);
                return false;
            }
            finally
            {
                Marshal.FreeHGlobal(pArray_ActiveCreativeLedPatternslTiming);
            }          
		}

		/// <summary>
		/// Sends the pattern and its period, stored in dwPeriodicTimeInMilliseconds, for target 0.
		/// The result is true whenever SetDeviceControlParam returns without throwing, whatever
		/// status it gives.
		/// </summary>
		public bool SetCurrentActiveLEDPatternTiming(CTLED_Pattern AName, uint Timing)
		{
            CTHIDDEVICECONTROL_CreativeLedPatternTiming SETDEVICECONTROLPARAM_GetCreativeLedPatternTimingctrl;
            SETDEVICECONTROLPARAM_GetCreativeLedPatternTimingctrl = new CTHIDDEVICECONTROL_CreativeLedPatternTiming();
            SETDEVICECONTROLPARAM_GetCreativeLedPatternTimingctrl.dwTarget = 0;
			SETDEVICECONTROLPARAM_GetCreativeLedPatternTimingctrl.patternLed_ = AName;
            SETDEVICECONTROLPARAM_GetCreativeLedPatternTimingctrl.dwPeriodicTimeInMilliseconds = Timing;

            IntPtr pArray_ActiveCreativeLedPatternslTiming = Marshal.AllocHGlobal(Marshal.SizeOf(SETDEVICECONTROLPARAM_GetCreativeLedPatternTimingctrl));

            Marshal.StructureToPtr(SETDEVICECONTROLPARAM_GetCreativeLedPatternTimingctrl,
                pArray_ActiveCreativeLedPatternslTiming, false);
            uint ADwParam = 0;/*If there are multiple devices need to be controlled, please distinguish by Flag Mask parameters.*/

            try
            {
                uint hr = HIDCtrl.SetDeviceControlParam(SETDEVICECONTROL_Msg.SETDEVICECONTROL_Msg_SetCreativeLedPatternTiming,
                                                     pArray_ActiveCreativeLedPatternslTiming, ADwParam);
				return true;
            }
            catch (Exception e)
            {
                Util.PrintDebug(e.Message);
                return false;
            }
            finally
            {
                Marshal.FreeHGlobal(pArray_ActiveCreativeLedPatternslTiming);
            }      			

		}

		/// <summary>
		/// Reads the direction flag and direction for pattern AName on target 0 and converts both
		/// with Convert.ToUInt32. Returns true for any call that does not throw. On a non-S_OK
		/// status the outputs come from the struct as built here. A conversion overflow is caught
		/// like any other exception and returns false.
		/// </summary>
		public bool GetCurrentActiveLEDPatternDirectionFlag(CTLED_Pattern AName, ref uint DirectionFlag, ref uint Direction)
		{
            CTHIDDEVICECONTROL_CreativeLedPatternDirection GETDEVICECONTROLPARAM_GetCreativeLedPatternDirectionctrl;
            GETDEVICECONTROLPARAM_GetCreativeLedPatternDirectionctrl = new CTHIDDEVICECONTROL_CreativeLedPatternDirection();
            GETDEVICECONTROLPARAM_GetCreativeLedPatternDirectionctrl.dwTarget = 0;
			GETDEVICECONTROLPARAM_GetCreativeLedPatternDirectionctrl.patternLed_ = AName;

            IntPtr pArray_ActiveCreativeLedPatternsDirection = Marshal.AllocHGlobal(Marshal.SizeOf(GETDEVICECONTROLPARAM_GetCreativeLedPatternDirectionctrl));  

            Marshal.StructureToPtr(GETDEVICECONTROLPARAM_GetCreativeLedPatternDirectionctrl,
                pArray_ActiveCreativeLedPatternsDirection, false);
            uint AdwParam = 0;/*If there are multiple devices need to be controlled, please distinguish by Flag Mask parameters.*/

            try
            {
                if (HIDCtrl.GetDeviceControlParam(GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetCreativeLedPatternDirection,
                                                     pArray_ActiveCreativeLedPatternsDirection, AdwParam) == HRes.S_OK)
                {
                    GETDEVICECONTROLPARAM_GetCreativeLedPatternDirectionctrl = (CTHIDDEVICECONTROL_CreativeLedPatternDirection)Marshal.PtrToStructure(
                        pArray_ActiveCreativeLedPatternsDirection, typeof(CTHIDDEVICECONTROL_CreativeLedPatternDirection));
                }

                DirectionFlag = Convert.ToUInt32(GETDEVICECONTROLPARAM_GetCreativeLedPatternDirectionctrl.flagLedPatternDirection);
                Direction = Convert.ToUInt32(GETDEVICECONTROLPARAM_GetCreativeLedPatternDirectionctrl.directionLed);
                return true;
            }
            catch (Exception e)
            {
                Util.PrintDebug(e.Message);
                return false;
            }
            finally
            {
                Marshal.FreeHGlobal(pArray_ActiveCreativeLedPatternsDirection);
            }

		}

		/// <summary>
		/// Sends the pattern, direction flag and direction for target 0. Returns true whenever
		/// SetDeviceControlParam does not throw, whatever status it gives.
		/// </summary>
		public bool SetCurrentActiveLEDPatternDirection(CTLED_Pattern AName, CTLED_PatternDirectionFlag DirectionFlag, CTLED_PatternDirection Direction)
		{
           
            CTHIDDEVICECONTROL_CreativeLedPatternDirection SETDEVICECONTROLPARAM_SetCreativeLedPatternDirectionctrl;
            SETDEVICECONTROLPARAM_SetCreativeLedPatternDirectionctrl = new CTHIDDEVICECONTROL_CreativeLedPatternDirection();
            SETDEVICECONTROLPARAM_SetCreativeLedPatternDirectionctrl.dwTarget = 0;
			SETDEVICECONTROLPARAM_SetCreativeLedPatternDirectionctrl.patternLed_ = AName;
            SETDEVICECONTROLPARAM_SetCreativeLedPatternDirectionctrl.flagLedPatternDirection = DirectionFlag;
            SETDEVICECONTROLPARAM_SetCreativeLedPatternDirectionctrl.directionLed = Direction;

            IntPtr pArray_ActiveCreativeLedPatternsDirection = Marshal.AllocHGlobal(Marshal.SizeOf(SETDEVICECONTROLPARAM_SetCreativeLedPatternDirectionctrl));
           
            Marshal.StructureToPtr(SETDEVICECONTROLPARAM_SetCreativeLedPatternDirectionctrl,
                pArray_ActiveCreativeLedPatternsDirection, false);
            uint ADwParam = 0;/*If there are multiple devices need to be controlled, please distinguish by Flag Mask parameters.*/

            try
            {
                uint hr = HIDCtrl.SetDeviceControlParam(SETDEVICECONTROL_Msg.SETDEVICECONTROL_Msg_SetCreativeLedPatternDirection,
                                                     pArray_ActiveCreativeLedPatternsDirection, ADwParam);
				return true;
            }
            catch (Exception e)
            {
                Util.PrintDebug(e.Message);
                return false;
            }
            finally
            {
                Marshal.FreeHGlobal(pArray_ActiveCreativeLedPatternsDirection);
            }
		}

        // Fill in grouping colours
        public void Rainbow()
        {
            // Loads a fixed palette into the solo and seven group colours, all with alpha 255. In
            // order they are (255,0,0), (255,127,0), (255,255,0), (0,255,0), (0,0,255),
            // (75,0,130), (148,0,211) and (255,255,255).
            GroupAlpha = (byte)255;
            GroupRed = (byte)255;
            GroupGreen = (byte)0;
            GroupBlue = (byte)0;

            GroupAlpha1 = (byte)255;
            GroupRed1 = (byte)255;
            GroupGreen1 = (byte)127;
            GroupBlue1 = (byte)0;

            GroupAlpha2 = (byte)255;
            GroupRed2 = (byte)255;
            GroupGreen2 = (byte)255;
            GroupBlue2 = (byte)0;

            GroupAlpha3 = (byte)255;
            GroupRed3 = (byte)0;
            GroupGreen3 = (byte)255;
            GroupBlue3 = (byte)0;

            GroupAlpha4 = (byte)255;
            GroupRed4 = (byte)0;
            GroupGreen4 = (byte)0;
            GroupBlue4 = (byte)255;

            GroupAlpha5 = (byte)255;
            GroupRed5 = (byte)75;
            GroupGreen5 = (byte)0;
            GroupBlue5 = (byte)130;

            GroupAlpha6 = (byte)255;
            GroupRed6 = (byte)148;
            GroupGreen6 = (byte)0;
            GroupBlue6 = (byte)211;
            
            GroupAlpha7 = (byte)255;
            GroupRed7 = (byte)255;
            GroupGreen7 = (byte)255;
            GroupBlue7 = (byte)255;
		}

        
        /// <summary>
        /// Copies one ARGB colour into the field set chosen by ColorMode. "ColorGroupZero" writes
        /// the fields without a digit, and "ColorGroupOne" to "ColorGroupSeven" write the fields
        /// ending in 1 to 7. Matching is exact and case-sensitive; any other string, including
        /// null, changes nothing. Example: ("ColorGroupTwo", 255, 0, 128, 0) sets GroupAlpha2 to
        /// 255, GroupRed2 to 0, GroupGreen2 to 128 and GroupBlue2 to 0.
        /// </summary>
        public void FillClolorByGroup(
            string ColorMode,
            byte GAlpha, byte GRed, byte GGreen, byte GBlue)
        {
            switch (ColorMode)
            {
                case ("ColorGroupZero"):
                    GroupAlpha = GAlpha;
                    GroupRed = GRed;
                    GroupGreen = GGreen;
                    GroupBlue = GBlue;
                    break;
                case ("ColorGroupOne"):
                    GroupAlpha1 = GAlpha;
                    GroupRed1 = GRed;
                    GroupGreen1 = GGreen;
                    GroupBlue1 = GBlue;
                    break;
                case ("ColorGroupTwo"):
                    GroupAlpha2 = GAlpha;
                    GroupRed2 = GRed;
                    GroupGreen2 = GGreen;
                    GroupBlue2 = GBlue;
                    break;
                case ("ColorGroupThree"):
                    GroupAlpha3 = GAlpha;
                    GroupRed3 = GRed;
                    GroupGreen3 = GGreen;
                    GroupBlue3 = GBlue;
                    break;
                case ("ColorGroupFour"):
                    GroupAlpha4 = GAlpha;
                    GroupRed4 = GRed;
                    GroupGreen4 = GGreen;
                    GroupBlue4 = GBlue;
                    break;

                case ("ColorGroupFive"):
                    GroupAlpha5 = GAlpha;
                    GroupRed5 = GRed;
                    GroupGreen5 = GGreen;
                    GroupBlue5 = GBlue;
                    break;

                case ("ColorGroupSix"):
                    GroupAlpha6 = GAlpha;
                    GroupRed6 = GRed;
                    GroupGreen6 = GGreen;
                    GroupBlue6 = GBlue;
                    break;

                case ("ColorGroupSeven"):
                    GroupAlpha7 = GAlpha;
                    GroupRed7 = GRed;
                    GroupGreen7 = GGreen;
                    GroupBlue7 = GBlue;
                    break;
            }
        } // Fill in grouping colours by design
		
	}// HIDControl


}// namespace Meltazo

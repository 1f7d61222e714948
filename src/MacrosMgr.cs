/*
 * Wraps a COM macro manager (MacroMgrCtrl) for recording keyboard and mouse events and editing
 * recorded macros, and uses a separate HID controller (HIDCtrl) to write macros and key
 * assignments to a device. The expected order is: the constructor creates the COM object,
 * InitializeMacroMgrCtrl opens it and registers the notification callback, recording and editing
 * calls follow, and Uninitialize tears everything down. Most operations copy a marshalled
 * structure into unmanaged memory, run one ExecuteCommand or
 * GetGeneralControlParam/SetGeneralControlParam call on it, read the structure back and free the
 * memory. Notifications from the manager arrive on the native thread; they are copied into managed
 * structures and sent to subscribed delegates on the WPF UI thread.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using static CTMacroMgr;
using static CTHIDRpALibrary;


namespace Meltazo
{
    /// <summary>
    /// Class encapsulates all HM Macro Recorder functionality from CTMacroMgr
    /// </summary>
    
    public class MacrosMgr
    {
        /// <summary>
        /// Public constant exposed to callers; no code in this class reads it.
        /// </summary>
        public const int nNumTotalKeyboardKeys  = 127;

         // COM collateral
        const string Guid_CCTMacroMgr = "665eebe1-f3fc-4278-a740-a93e8b3e3be5";
        const string Guid_ICTMacroMgr = "667cc034-b6a4-4bf5-9b0b-ab5f27737d02";

         const string CTMacroMgr_DLL   = "CTMacroMgr.dll";

        /// <summary>
        /// Set once in the constructor, to either the runtime callable wrapper or a
        /// CTMacroMgrStandIn instance. It stays null if COM creation threw, and is nulled again in
        /// ReleaseComObject.
        /// </summary>
        private ICTMacroMgr MacroMgrCtrl;
        /// <summary>
        /// True only after Initialize, RegisterNotificationCallback and Open all succeeded. It
        /// gates every teardown step in ReleaseComObject.
        /// </summary>
        private bool bHasInitialized;
        /// <summary>
        /// Chooses between the real COM object and CTMacroMgrStandIn. When it is true,
        /// ReleaseComObject skips Marshal.Release and CTFreeUnusedLibrariesEx.
        /// </summary>
        private bool bStandIn;
        /// <summary>
        /// Held in a field so the delegate passed to RegisterNotificationCallback stays reachable
        /// for as long as native code can call it.
        /// </summary>
        private PFNCTMACROMGRNOTIFYPROC CTMacroMgrNotifyProc;
 
        /// <summary>
        /// Set by StartRecording and cleared by StopRecording. OnCTMacroMgrNotify reads it to
        /// decide whether a BufferFull notification should end the recording.
        /// </summary>
        public  bool fRecording;
        /// <summary>
        /// Supplied by the constructor. All key-assignment and key-map writes go through it, while
        /// recorder commands go through MacroMgrCtrl.
        /// </summary>
        public ICTHIDRpA HIDCtrl = null;
        
        #region Recording Setters/Getters

        /// <summary>
        /// The staged recording settings below are filled from the manager by
        /// GetCurrentDefaultSettings and pushed back by SetRecordingSettings.
        /// </summary>
        public CTMACROMGRCFGEXECUTIONTYPE eExecutionType { get; set; }
        public CTMACROMGRCFGDELAYTYPE eDelayType { get; set; }
        public uint dwConstantDelayInMs { get; set; }
        public uint dwNumLoops { get; set; }
        /// <summary>
        /// Read from the manager by GetCurrentDefaultSettings but never written back by
        /// SetRecordingSettings.
        /// </summary>
        public uint dwMaxNumMacro { get; set; }
        /// <summary>
        /// Copied into szMacroName by ExportToFile before it fetches the raw data.
        /// </summary>
        public string strMacroName { get; set; }

        #endregion

        #region Delegate/Callback Definitions

        /// <summary>
        /// Called on the UI thread once for each recorded keyboard or mouse event. uintKeyIdx
        /// carries the event's dwEventCode and dPreviousDelay carries dwEventPreviousDelayMs.
        /// </summary>
        public delegate void PFNCBMacroHookEvent(uint dwIndex, CTMACROMGRHOOKTYPE eHookType,  uint uintKeyIdx, double dPreviousDelay, CTMACROMGREVENTACTION eEventAction);
        PFNCBMacroHookEvent CBMacroHookEvent;

        /// <summary>
        /// Called on the UI thread for a BufferFull during recording and for a mouse hook reaching
        /// Stop.
        /// </summary>
        public delegate void PFNCBMacroStatusEvent(CTMACROMGRHOOKTYPE eDevice, CTMACROMGRHOOKSTATE eState);
        PFNCBMacroStatusEvent CBMacroStatusEvent;

        /// <summary>
        /// Multicast registration: adding the same handler twice makes it run twice per event, and
        /// each UnSet call removes one occurrence.
        /// </summary>
        public void SetCBFnMacroHookEvent(PFNCBMacroHookEvent ACBFn)
        {
            CBMacroHookEvent += ACBFn;
        }

        public void UnSetCBFnMacroHookEvent(PFNCBMacroHookEvent ACBFn)
        {
            CBMacroHookEvent -= ACBFn;
        }

        public void SetCBFnMacroStatusEvent(PFNCBMacroStatusEvent ACBFn)
        {
            CBMacroStatusEvent += ACBFn;
        }

        public void UnSetCBFnMacroStatusEvent(PFNCBMacroStatusEvent ACBFn)
        {
            CBMacroStatusEvent -= ACBFn;
        }


        /// <summary>
        /// Raw interface pointer filled by CTCreateInstanceEx. It is released with Marshal.Release
        /// only when bStandIn is false.
        /// </summary>
        IntPtr Ptr_InterfaceForCTMacroMgr = IntPtr.Zero;
        /// <summary>
        /// Always zero. It is passed as the user data to RegisterNotificationCallback and comes
        /// back as the third argument of OnCTMacroMgrNotify, which ignores it.
        /// </summary>
        IntPtr lparamUserData = System.IntPtr.Zero;


        #endregion


        #region MacrosMgr Init



        /// <summary>
        /// The notify delegate is created before the COM object so it exists when
        /// InitializeMacroMgrCtrl registers it. Opening the device is left to
        /// InitializeMacroMgrCtrl.
        /// </summary>
        public MacrosMgr(ICTHIDRpA hidCtrl)
        {
            CTMacroMgrNotifyProc = new PFNCTMACROMGRNOTIFYPROC(OnCTMacroMgrNotify);
            HIDCtrl    = hidCtrl;
            Util.PrintDebug("Create MacrosMgr");
            CreateCTMacroMgrComObject(Guid_CCTMacroMgr, Guid_ICTMacroMgr);
        }


        /// <summary>
        /// Only logs; COM teardown happens solely through Uninitialize, so callers must call it
        /// explicitly.
        /// </summary>
        ~MacrosMgr()
        {
            Util.PrintDebug("Release MacrosMgr");
        }

        /// <summary>
        /// Creates the COM object from the given class and interface GUID strings. Any exception is
        /// logged and swallowed, which leaves MacroMgrCtrl null.
        /// </summary>
        private void CreateCTMacroMgrComObject(string ACLSGUID, string AIGUID)
        {
            Util.PrintDebug("Create COM GUID: " + ACLSGUID.ToString());
            try
            {
                // The Guid constructor throws FormatException for a malformed string, which lands
                // in the catch below.
                Guid CLS_GUID = new Guid(ACLSGUID);
                Guid IGUID = new Guid(AIGUID);

                // The DLL is located beside the application's base directory rather than through
                // the search path, and its full path is handed to CTCreateInstanceEx.
                String strPath = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, CTMacroMgr_DLL);

                // Where CTIntrfu.dll can't be loaded, or the recorder can't be created through it,
                // the stand-in recorder is used, so the pages never hold a null recorder.
                bStandIn = !NativeLibrary.TryLoad("CTIntrfu.dll", typeof(CTIntrfuLibrary).Assembly, null, out _);
                // Short-circuit order matters: CTCreateInstanceEx is called only when TryLoad
                // succeeded. Any HRESULT other than S_OK, including S_FALSE, switches to the
                // CTMacroMgrStandIn path.
                if (!bStandIn && CTIntrfuLibrary.CTCreateInstanceEx
                     (ref CLS_GUID, IntPtr.Zero, 0, ref IGUID,
                       null, null,  strPath, null, ref Ptr_InterfaceForCTMacroMgr) != HRes.S_OK)
                {
                    Util.PrintDebug("CTCreateInstanceEx fail");
                    bStandIn = true;

                }

                // Wraps the raw interface pointer in a runtime callable wrapper. The pointer is
                // still held in Ptr_InterfaceForCTMacroMgr and is released separately in
                // ReleaseComObject.
                MacroMgrCtrl = bStandIn ? new CTMacroMgrStandIn() : (ICTMacroMgr)Marshal.GetObjectForIUnknown(Ptr_InterfaceForCTMacroMgr);
            }
            catch (Exception Ex)
            {
                Util.PrintDebug("COM initialization fail: " + Ex.Message);
                return;

            }
        }

        // Handle Exit gently
        private void ReleaseComObject()
        {
            // Safe to call repeatedly: after the first successful run bHasInitialized is false and
            // the whole body is skipped.
            Util.PrintDebug("Release COM: " + Guid_CCTMacroMgr);
            // Teardown happens only after InitializeMacroMgrCtrl succeeded. Callbacks are
            // unregistered before Close and Shutdown, so no notification arrives during shutdown.
            if (bHasInitialized == true)
            {
                // With CTMacroMgrStandIn there is no raw pointer, so bStandIn keeps the shutdown
                // calls reachable in that case.
                if (Ptr_InterfaceForCTMacroMgr != IntPtr.Zero || bStandIn)
                {
                    if (MacroMgrCtrl != null)
                    {
                        // Device index 0 matches the index used in InitializeMacroMgrCtrl.
                        uint nDevIdx = 0;

                        MacroMgrCtrl.UnregisterNotificationCallback(nDevIdx);
                        MacroMgrCtrl.Close(nDevIdx);
                        Util.PrintDebug("MacroMgrCtrl.Close()");
                        MacroMgrCtrl.Shutdown(nDevIdx);
                        MacroMgrCtrl = null;
                 
                    }

                    // Releases the reference obtained from CTCreateInstanceEx. It is skipped for
                    // CTMacroMgrStandIn, since that path never filled the pointer.
                    if (!bStandIn) Marshal.Release(Ptr_InterfaceForCTMacroMgr);
                    Ptr_InterfaceForCTMacroMgr = IntPtr.Zero;
                }
                // Called only when CTIntrfu.dll was loaded; with bStandIn true the library may
                // never have been loaded.
                if (!bStandIn) CTIntrfuLibrary.CTFreeUnusedLibrariesEx();
                // Dropped only after UnregisterNotificationCallback above, so the delegate is not
                // collected while still registered.
                if (CTMacroMgrNotifyProc != null)
                {
                    CTMacroMgrNotifyProc = null;
                }
                bHasInitialized = false;
            }
        }

        public void Uninitialize()
        {
            ReleaseComObject();
        }

        /// <summary>
        /// Runs Initialize, RegisterNotificationCallback and Open in that order, and each later
        /// step runs only if the previous one returned S_OK. It returns true when Open gives S_OK
        /// or S_FALSE, and false on any earlier failure or exception.
        /// </summary>
        public bool InitializeMacroMgrCtrl(uint AVenderID, uint AProductID, string ADeviceSerialNumber)
        {
            bool result = false;
            // Index 0 is used for every call on MacroMgrCtrl in this class.
            uint nDevIdx = 0; // Reserved device index

            try
            {
                // Throws NullReferenceException, which is caught below, if COM creation threw in
                // the constructor.
                if (MacroMgrCtrl.Initialize(1, nDevIdx) == HRes.S_OK)
                {
                    if (MacroMgrCtrl.RegisterNotificationCallback(CTMacroMgrNotifyProc, lparamUserData, nDevIdx) == HRes.S_OK)
                    {
                        // The IDs are truncated to 16 bits by the casts; for example, a vendor ID
                        // of 0x10041 is passed as 0x0041.
                        uint uintRet = MacroMgrCtrl.Open((UInt16)AVenderID, (UInt16)AProductID, null, nDevIdx);
                        Util.PrintDebug("MacroMgrCtrl.Open(" + AProductID.ToString() + "), hr = " + uintRet.ToString());
                        // S_FALSE counts as success here, so both S_OK and S_FALSE set
                        // bHasInitialized.
                        result = (uintRet == HRes.S_OK) || (uintRet == HRes.S_FALSE);
                        bHasInitialized = result;
                    }
                }



            }
            catch (Exception Ex)
            {
                // Exceptions are logged and reported only through the false return value.
                Util.PrintDebug(Ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Reads the manager's current macro configuration and copies five of its fields into the
        /// staged properties. strMacroName is left unchanged.
        /// </summary>
        public void GetCurrentDefaultSettings()
        {
            
            
            CTMacroMgr.CTMACROMGRMACROCONFIGURATION config = new CTMacroMgr.CTMACROMGRMACROCONFIGURATION();
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(config));
            // fDeleteOld is false because the freshly allocated block holds no earlier structure
            // to free.
            Marshal.StructureToPtr(config, p, false);
            MacroMgrCtrl.ExecuteCommand(CTMACROMGRCMD.CTMACROMGRCMD_GetMacroCfg, p, 0);
            // The manager writes the configuration into the same block, so it is read back from p
            // after the command.
            config = (CTMACROMGRMACROCONFIGURATION)Marshal.PtrToStructure(p, typeof(CTMACROMGRMACROCONFIGURATION));
            Marshal.FreeHGlobal(p);

            eExecutionType          =   config.eExecutionType;
            eDelayType              =   config.eDelayType;
            dwConstantDelayInMs     =   config.dwConstantDelayInMs;
            dwNumLoops              =   config.dwNumLoops;
            dwMaxNumMacro           =   config.dwMaxNumMacro;

        }

        /// <summary>
        /// Read-modify-write: it fetches the whole configuration first so that fields not staged
        /// here, such as dwMaxNumMacro, go back to the manager unchanged.
        /// </summary>
        public void SetRecordingSettings()
        {
            CTMacroMgr.CTMACROMGRMACROCONFIGURATION config = new CTMacroMgr.CTMACROMGRMACROCONFIGURATION();
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(config));
            Marshal.StructureToPtr(config, p, false);
            MacroMgrCtrl.ExecuteCommand(CTMACROMGRCMD.CTMACROMGRCMD_GetMacroCfg, p, 0);
            config = (CTMACROMGRMACROCONFIGURATION)Marshal.PtrToStructure(p, typeof(CTMACROMGRMACROCONFIGURATION));


            // Only these four staged values overwrite what the manager reported.
            config.eExecutionType           = eExecutionType;       
            config.dwNumLoops               = dwNumLoops;
            config.eDelayType               = eDelayType;        
            config.dwConstantDelayInMs      = dwConstantDelayInMs; 
 
            // The same unmanaged block is reused for the Set command after the Get.
            Marshal.StructureToPtr(config, p, false);
            MacroMgrCtrl.ExecuteCommand(CTMACROMGRCMD.CTMACROMGRCMD_SetMacroCfg, p, 0);
            Marshal.FreeHGlobal(p);
        }


        /// <summary>
        /// Updates the staged properties as well as the manager, so a later SetRecordingSettings
        /// writes the same delay type.
        /// </summary>
        public void SetDelay(CTMacroMgr.CTMACROMGRCFGDELAYTYPE aDelayType, uint aConstantDelay)
        {
            // dwConstantDelayInMs is stored on the object even when the mode is not ConstantDelay;
            // SetRecordingSettings will then write it to the manager unconditionally.
            eDelayType          = aDelayType;   
            dwConstantDelayInMs = aConstantDelay; 

            CTMacroMgr.CTMACROMGRMACROCONFIGURATION config = new CTMacroMgr.CTMACROMGRMACROCONFIGURATION();
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(config));
            Marshal.StructureToPtr(config, p, false);
            MacroMgrCtrl.ExecuteCommand(CTMACROMGRCMD.CTMACROMGRCMD_GetMacroCfg, p, 0);
            config = (CTMACROMGRMACROCONFIGURATION)Marshal.PtrToStructure(p, typeof(CTMACROMGRMACROCONFIGURATION));


            config.eDelayType = eDelayType;
            // The constant delay is written only in ConstantDelay mode. In other modes the device
            // keeps its previous constant value.
            if (eDelayType == CTMacroMgr.CTMACROMGRCFGDELAYTYPE.CTMACROMGRCFGDELAYTYPE_ConstantDelay)
                config.dwConstantDelayInMs = dwConstantDelayInMs;

            Marshal.StructureToPtr(config, p, false);
            MacroMgrCtrl.ExecuteCommand(CTMACROMGRCMD.CTMACROMGRCMD_SetMacroCfg, p, 0);
            Marshal.FreeHGlobal(p);
        }

   
        /// <summary>
        /// Runs on the manager's thread, not the UI thread. Each event structure is copied out of
        /// the native pointer before BeginInvoke, so the queued handler never reads native memory
        /// after this method returns. Other message types are ignored, and the method always
        /// returns 0.
        /// </summary>
        int OnCTMacroMgrNotify(CTMACROMGRNOTIFYPROCMSG msgCTMacroMgrNotifyProc, IntPtr lparamCTMacroMgrNotifyProcData, IntPtr lparamUserData)
        {
            Util.PrintDebug("Opened class: " + msgCTMacroMgrNotifyProc.ToString());
            switch (msgCTMacroMgrNotifyProc)
            {
                case CTMACROMGRNOTIFYPROCMSG.CTMACROMGRNOTIFYPROCMSG_HookEventKeyboard:
                case CTMACROMGRNOTIFYPROCMSG.CTMACROMGRNOTIFYPROCMSG_HookEventMouse:
                    CTMacroMgr.CTMACROMGRMACRORECEVENTDATA data = new CTMacroMgr.CTMACROMGRMACRORECEVENTDATA();
                    // PtrToStructure makes a managed copy, and that copy is what BeginInvoke
                    // passes to HandleMacroRecHookEventNotifyCallback.
                    data = (CTMACROMGRMACRORECEVENTDATA)Marshal.PtrToStructure(lparamCTMacroMgrNotifyProcData, typeof(CTMacroMgr.CTMACROMGRMACRORECEVENTDATA));

                    // Notify the client on the UI thread, passing along the event data
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new funcCTMacroMgrNotifyMacroRecHookEvent(HandleMacroRecHookEventNotifyCallback), data);

                    break;


                case CTMacroMgr.CTMACROMGRNOTIFYPROCMSG.CTMACROMGRNOTIFYPROCMSG_HookStatusChange:
                    CTMacroMgr.CTMACROMGRHOOKSTATUS status = new CTMacroMgr.CTMACROMGRHOOKSTATUS();
                    status = (CTMACROMGRHOOKSTATUS)Marshal.PtrToStructure(lparamCTMacroMgrNotifyProcData, typeof(CTMACROMGRHOOKSTATUS));

                    // The BufferFull check requires fRecording, so a full buffer reported outside
                    // a recording is not forwarded by this branch. StopRecording turns both hooks
                    // off from this native thread before the UI is told.
                    if ((status.eState == CTMacroMgr.CTMACROMGRHOOKSTATE.CTMACROMGRHOOKSTATE_BufferFull) && fRecording)
                    {
                        StopRecording();
                        fRecording = false;
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new funcCTMacroMgrNotifyMacroRecStatusEvent(HandleMacroRecStatusEventNotifyCallback), status);
                    }

                    // A mouse hook switching to Stop is forwarded to the client whether or not
                    // a recording is running.
                    if ((status.eDevice == CTMacroMgr.CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Mouse) && (status.eState == CTMACROMGRHOOKSTATE.CTMACROMGRHOOKSTATE_Stop))
                    {
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new funcCTMacroMgrNotifyMacroRecStatusEvent(HandleMacroRecStatusEventNotifyCallback), status);
                    }
                    break;

            }
            return 0;
        }


        /// <summary>
        /// Typed delegates that give Dispatcher.BeginInvoke a concrete signature for the structure
        /// argument.
        /// </summary>
        private delegate void funcCTMacroMgrNotifyMacroRecHookEvent(CTMacroMgr.CTMACROMGRMACRORECEVENTDATA AData);
        private delegate void funcCTMacroMgrNotifyMacroRecStatusEvent(CTMacroMgr.CTMACROMGRHOOKSTATUS AData);

        /// <summary>
        /// Runs on the UI thread; if no handler is subscribed the event is dropped.
        /// </summary>
        private void HandleMacroRecHookEventNotifyCallback(CTMacroMgr.CTMACROMGRMACRORECEVENTDATA AData)
        {
            if (CBMacroHookEvent != null)
            {
                CBMacroHookEvent(AData.dwIndex, AData.eHookType, AData.dwEventCode, AData.dwEventPreviousDelayMs, AData.eEventAction);
            }
        }

        private void HandleMacroRecStatusEventNotifyCallback(CTMacroMgr.CTMACROMGRHOOKSTATUS AData)
        {
            if (CBMacroStatusEvent != null)
            {
                CBMacroStatusEvent(AData.eDevice, AData.eState);
            }
        }

        #endregion

        #region Macro HID Ctrl related functions

        /// <summary>
        /// Leaves every ref argument unchanged when the call returns anything but S_OK or throws,
        /// so callers should preset them to meaningful defaults.
        /// </summary>
        public void GetMacroKeyAssignment(uint uintAKey, ref CTKEYANDBUTTON_FunctionId idFunction, ref uint dwParam1, ref uint dwParam2, ref uint dwParam3, ref uint dwParam4)
        {
            uint nParamRservedDevIdx = 0;


            GETGENERALCONTROLPARAM_GetMacroKeyAssignment pGetMacroKeyAssignment = new GETGENERALCONTROLPARAM_GetMacroKeyAssignment();

            // On GET, fetch from cache 
            pGetMacroKeyAssignment.fGetFromCacheIfAvailableInsteadOfFromDevice = true;

            // Key Idx
            // Use this key index directly instead of key collection index and macro index
            // Requires HIDHuskyAPI.dll and CTR4HIDDSA4HMAcc.dll 1.0.36 or higher
            pGetMacroKeyAssignment.dwMacroIndex = uintAKey;

            // The request structure is marshalled in and the answer is read from the same block
            // once the call succeeds.
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(pGetMacroKeyAssignment));
            Marshal.StructureToPtr(pGetMacroKeyAssignment, p, false);
            try
            {
                // The answer may come from the controller's cache instead of the device, because
                // the flag above is set.
                if (HIDCtrl.GetGeneralControlParam(CTHIDRpALibrary.GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetMacroKeyAssignment,
                    p, nParamRservedDevIdx) == HRes.S_OK)
                {
                    pGetMacroKeyAssignment = (GETGENERALCONTROLPARAM_GetMacroKeyAssignment)Marshal.PtrToStructure(p, typeof(GETGENERALCONTROLPARAM_GetMacroKeyAssignment));
                    idFunction = pGetMacroKeyAssignment.idFunction;
                    dwParam1 = pGetMacroKeyAssignment.dwParam1;
                    dwParam2 = pGetMacroKeyAssignment.dwParam2;
                    dwParam3 = pGetMacroKeyAssignment.dwParam3;
                    dwParam4 = pGetMacroKeyAssignment.dwParam4;
                }
            }
            catch (Exception Ex)
            {
                // Exceptions from the HID call are logged and not rethrown.
                Util.PrintDebug(Ex.Message);
            }
        }


        // There are 5 keys in CTRL, ALT, SHIFT, WIN and VK
        // id and param: the valid values are refer to "CT Universal Command Specification v3.3.xlsx"
        // fApplySettings: must be "true"
        // idFunction: It is a general function for macro, media, application, system, mouse (buttons and wheel)
        //             id shall be the one defined at "CT Universal Command Specification v3.3.xlsx (Tab: "UXD Media & Application Keys", Cell: "B5:C14")
        //             and be as live as it can (sorted value).
        // dwMacrosIndex: It is MKey index and sequenced(0,1,2,3,4...).
        //                Formula to convert from "Key Collection Index" to "MKey Index" ( (KeyColIdx-5)/4 ).
        //                [Example: M7,M11,M15,M19.....]=[Key Collection Index: 7,11,15,19...]
        //                          "Key Collection Index" is the index of key at "CT Universal Command Specification v3.3.xlsx (Tab: "UXD Media & Application Keys", Cell: "D3:F123").
        //                          It starts from 0 to 122. We only use MKeys from 7 to 122.
        // dwParam1,dwParam2,dwParam3,dwParam4: Valide values are defined at Cell B21 to G122.
        public void SetMacroKeyAssignment(uint uintAKey, CTKEYANDBUTTON_FunctionId idFunction, uint dwParam1, uint dwParam2, uint dwParam3, uint dwParam4)
        {
            // Device index 0, as in GetMacroKeyAssignment.
            uint nParamRservedDevIdx = 0;


            SETGENERALCONTROLPARAM_SetMacroKeyAssignment pSetMacroKeyAssignment = new SETGENERALCONTROLPARAM_SetMacroKeyAssignment();

            // The flag is set so the controller applies the assignment on this call.
            pSetMacroKeyAssignment.fApplySettings = true;

            // Key Idx
            // Use this key index directly instead of key collection index and macro index
            // Requires HIDHuskyAPI.dll and CTR4HIDDSA4HMAcc.dll 1.0.36 or higher

            pSetMacroKeyAssignment.dwMacroIndex = uintAKey;
            pSetMacroKeyAssignment.idFunction = idFunction;


            pSetMacroKeyAssignment.dwParam1 = dwParam1;
            pSetMacroKeyAssignment.dwParam2 = dwParam2;
            pSetMacroKeyAssignment.dwParam3 = dwParam3;
            pSetMacroKeyAssignment.dwParam4 = dwParam4;

            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(pSetMacroKeyAssignment));
            Marshal.StructureToPtr(pSetMacroKeyAssignment, p, false);
            try
            {
                // The returned HRESULT is not checked; only exceptions are caught and logged.
                HIDCtrl.SetGeneralControlParam(CTHIDRpALibrary.SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetMacroKeyAssignment,
                    p, nParamRservedDevIdx);
            }
            catch (Exception Ex)
            {
                Util.PrintDebug(Ex.Message);
            }
        }
        #endregion




        #region Recorder (Keyboard/buttons etc.)

        /// <summary>
        /// Order matters: the flag is set and the staged settings are pushed before either hook is
        /// enabled, so the recording uses the UI's settings and a BufferFull arriving right away
        /// finds fRecording true.
        /// </summary>
        public void StartRecording(bool bKeyboard, bool bMouseBtn, bool bMousePos)
        {
            fRecording = true;
            SetRecordingSettings();     // stuff all the recording settings as set in UI
            CTMacroMgr.CTMACROMGRCMDPARAM MacroRecPara = new CTMacroMgr.CTMACROMGRCMDPARAM();
            // dwData1 selects the hook and dwData2 is its on/off state, where Convert.ToUInt32
            // maps true to 1 and false to 0. A false bKeyboard therefore turns the keyboard hook
            // off instead of leaving it as it was.
            MacroRecPara.dwData1 = Convert.ToUInt32(CTMacroMgr.CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Keyboard);
            MacroRecPara.dwData2 = Convert.ToUInt32(bKeyboard);
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(MacroRecPara));
            Marshal.StructureToPtr(MacroRecPara, p, false);
            MacroMgrCtrl.ExecuteCommand(CTMacroMgr.CTMACROMGRCMD.CTMACROMGRCMD_SetHookState, p, 0);
            MacroRecPara = (CTMacroMgr.CTMACROMGRCMDPARAM)Marshal.PtrToStructure(p, typeof(CTMacroMgr.CTMACROMGRCMDPARAM));
            Marshal.FreeHGlobal(p);

            // A single mouse hook covers buttons and position. For example, bMouseBtn false with
            // bMousePos true still sends 1.
            MacroRecPara.dwData1 = Convert.ToUInt32(CTMacroMgr.CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Mouse);
            MacroRecPara.dwData2 = Convert.ToUInt32(bMouseBtn || bMousePos);
            p = Marshal.AllocHGlobal(Marshal.SizeOf(MacroRecPara));
            Marshal.StructureToPtr(MacroRecPara, p, false);
            MacroMgrCtrl.ExecuteCommand(CTMacroMgr.CTMACROMGRCMD.CTMACROMGRCMD_SetHookState, p, 0);
            MacroRecPara = (CTMacroMgr.CTMACROMGRCMDPARAM)Marshal.PtrToStructure(p, typeof(CTMacroMgr.CTMACROMGRCMDPARAM));
            Marshal.FreeHGlobal(p);
        }


        /// <summary>
        /// Turns off the keyboard hook and then the mouse hook. Besides direct calls,
        /// OnCTMacroMgrNotify calls it from the manager's thread on BufferFull.
        /// </summary>
        public void StopRecording()
        {

            CTMacroMgr.CTMACROMGRCMDPARAM MacroRecPara = new CTMacroMgr.CTMACROMGRCMDPARAM();
            MacroRecPara.dwData1 = Convert.ToUInt32(CTMacroMgr.CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Keyboard);
            MacroRecPara.dwData2 = 0; // OFF
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(MacroRecPara));
            Marshal.StructureToPtr(MacroRecPara, p, false);
            MacroMgrCtrl.ExecuteCommand(CTMacroMgr.CTMACROMGRCMD.CTMACROMGRCMD_SetHookState, p, 0);
            MacroRecPara = (CTMacroMgr.CTMACROMGRCMDPARAM)Marshal.PtrToStructure(p, typeof(CTMacroMgr.CTMACROMGRCMDPARAM));
            Marshal.FreeHGlobal(p);

            MacroRecPara.dwData1 = Convert.ToUInt32(CTMacroMgr.CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Mouse);
            MacroRecPara.dwData2 = 0;
            p = Marshal.AllocHGlobal(Marshal.SizeOf(MacroRecPara));
            Marshal.StructureToPtr(MacroRecPara, p, false);
            MacroMgrCtrl.ExecuteCommand(CTMacroMgr.CTMACROMGRCMD.CTMACROMGRCMD_SetHookState, p, 0);
            MacroRecPara = (CTMacroMgr.CTMACROMGRCMDPARAM)Marshal.PtrToStructure(p, typeof(CTMacroMgr.CTMACROMGRCMDPARAM));
            Marshal.FreeHGlobal(p);

            // Cleared only after both hook commands returned. An exception from ExecuteCommand
            // leaves it true.
            fRecording = false;
        }
        /// <summary>
        /// Toggles only the keyboard hook and does not touch fRecording or the recording settings.
        /// </summary>
        public void SetKeyboardHook(bool aState)
        {
            CTMacroMgr.CTMACROMGRCMDPARAM MacroRecPara = new CTMacroMgr.CTMACROMGRCMDPARAM();
            MacroRecPara.dwData1 = Convert.ToUInt32(CTMacroMgr.CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Keyboard);
            MacroRecPara.dwData2 = Convert.ToUInt32(aState);
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(MacroRecPara));
            Marshal.StructureToPtr(MacroRecPara, p, false);
            MacroMgrCtrl.ExecuteCommand(CTMacroMgr.CTMACROMGRCMD.CTMACROMGRCMD_SetHookState, p, 0);
            MacroRecPara = (CTMacroMgr.CTMACROMGRCMDPARAM)Marshal.PtrToStructure(p, typeof(CTMacroMgr.CTMACROMGRCMDPARAM));
            Marshal.FreeHGlobal(p);
        }

        /// <summary>
        /// Toggles only the mouse hook and does not touch fRecording or the recording settings.
        /// </summary>
        public void SetMouseHook(bool aState)
        {
            CTMacroMgr.CTMACROMGRCMDPARAM MacroRecPara = new CTMacroMgr.CTMACROMGRCMDPARAM();
            MacroRecPara.dwData1 = Convert.ToUInt32(CTMacroMgr.CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Mouse);
            MacroRecPara.dwData2 = Convert.ToUInt32(aState);
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(MacroRecPara));
            Marshal.StructureToPtr(MacroRecPara, p, false);
            MacroMgrCtrl.ExecuteCommand(CTMacroMgr.CTMACROMGRCMD.CTMACROMGRCMD_SetHookState, p, 0);
            MacroRecPara = (CTMacroMgr.CTMACROMGRCMDPARAM)Marshal.PtrToStructure(p, typeof(CTMacroMgr.CTMACROMGRCMDPARAM));
            Marshal.FreeHGlobal(p);
        }


        // Retrieves recording from recorder
        public void SaveRecordingToFile(string filename)
        {
            // Fetches the recorder's parsed macro data into a local copy; filename is not read by
            // the code shown here.
            CTMacroMgr.CTMACROMGRMACRODATA macroData = new CTMacroMgr.CTMACROMGRMACRODATA();
            IntPtr p = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(macroData));
            System.Runtime.InteropServices.Marshal.StructureToPtr(macroData, p, false);
            MacroMgrCtrl.ExecuteCommand(CTMACROMGRCMD.CTMACROMGRCMD_GetMacroDataFromRecorder, p, 0);
            macroData = (CTMACROMGRMACRODATA)Marshal.PtrToStructure(p, typeof(CTMACROMGRMACRODATA));
            Marshal.FreeHGlobal(p);
        }


        // Retrieves recording from recorder and saves to Device
        public void SendRecordingToDevice(uint macroIndex, string strMacroName)
        {
            // Three steps in order: read the recorder's raw macro bytes, write them as the key map
            // at macroIndex, then assign that key to the Macro function.
            CTMacroMgr.CTMACROMGRMACRORAWDATA macroRawData = new CTMacroMgr.CTMACROMGRMACRORAWDATA();
            IntPtr p = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(macroRawData));
            System.Runtime.InteropServices.Marshal.StructureToPtr(macroRawData, p, false);
            MacroMgrCtrl.ExecuteCommand(CTMacroMgr.CTMACROMGRCMD.CTMACROMGRCMD_GetMacroRawDataFromRecorder, p, 0);
            macroRawData = (CTMacroMgr.CTMACROMGRMACRORAWDATA)Marshal.PtrToStructure(p, typeof(CTMacroMgr.CTMACROMGRMACRORAWDATA));
            Marshal.FreeHGlobal(p);



            CTHIDRpALibrary.CTHIDGENERALCONTROL_MacroKeyMap tempMacroKeyMap = new CTHIDRpALibrary.CTHIDGENERALCONTROL_MacroKeyMap();

            // The same index addresses both the key map and the key assignment below.
            tempMacroKeyMap.dwMacroIndex = macroIndex;

            // Raw MacroData goes into this generic param accepted by SetGeneralControlParam
            tempMacroKeyMap.bDataArray = macroRawData.buffer.ToArray();

            p = System.Runtime.InteropServices.Marshal.AllocHGlobal(Marshal.SizeOf(tempMacroKeyMap));
            System.Runtime.InteropServices.Marshal.StructureToPtr(tempMacroKeyMap, p, false);
            // The HRESULT is ignored, and the assignment step below runs regardless.
            HIDCtrl.SetGeneralControlParam(CTHIDRpALibrary.SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetMacroKeyMap, p, 0);
            tempMacroKeyMap = (CTHIDRpALibrary.CTHIDGENERALCONTROL_MacroKeyMap)Marshal.PtrToStructure(p, typeof(CTHIDRpALibrary.CTHIDGENERALCONTROL_MacroKeyMap));
            Marshal.FreeHGlobal(p);




            // Without this step the key holds the macro data but is not switched to run it.
            CTHIDRpALibrary.SETGENERALCONTROLPARAM_SetMacroKeyAssignment pSetMacroKeyAssignment = new CTHIDRpALibrary.SETGENERALCONTROLPARAM_SetMacroKeyAssignment();

            pSetMacroKeyAssignment.fApplySettings = true;

            // Key Idx
            pSetMacroKeyAssignment.dwMacroIndex = macroIndex;

            // Set the button to Macro 
            pSetMacroKeyAssignment.idFunction = CTHIDRpALibrary.CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Macro;
            pSetMacroKeyAssignment.dwParam1 = 0; // Unused for Macro function 
            pSetMacroKeyAssignment.dwParam2 = 0;
            pSetMacroKeyAssignment.dwParam3 = 0;
            pSetMacroKeyAssignment.dwParam4 = 0;

            p = Marshal.AllocHGlobal(Marshal.SizeOf(pSetMacroKeyAssignment));
            Marshal.StructureToPtr(pSetMacroKeyAssignment, p, false);
            HIDCtrl.SetGeneralControlParam(CTHIDRpALibrary.SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetMacroKeyAssignment, p, 0);
            pSetMacroKeyAssignment = (CTHIDRpALibrary.SETGENERALCONTROLPARAM_SetMacroKeyAssignment)Marshal.PtrToStructure(p, typeof(CTHIDRpALibrary.SETGENERALCONTROLPARAM_SetMacroKeyAssignment));
            Marshal.FreeHGlobal(p);
        }

        /// <summary>
        /// Unlike SaveRecordingToFile, it returns the parsed data it reads from the recorder.
        /// </summary>
        public CTMacroMgr.CTMACROMGRMACRODATA GetMacroDataFromRecorder()
        {
            CTMacroMgr.CTMACROMGRMACRODATA macroData = new CTMacroMgr.CTMACROMGRMACRODATA();
            IntPtr p = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(macroData));
            System.Runtime.InteropServices.Marshal.StructureToPtr(macroData, p, false);
            MacroMgrCtrl.ExecuteCommand(CTMACROMGRCMD.CTMACROMGRCMD_GetMacroDataFromRecorder, p, 0);
            macroData = (CTMACROMGRMACRODATA)Marshal.PtrToStructure(p, typeof(CTMacroMgr.CTMACROMGRMACRODATA));
            Marshal.FreeHGlobal(p);
            return macroData;
        }

        // Imports a macro from stream file into the recorder
        public CTMacroMgr.CTMACROMGRMACRODATA ImportFromFile(string strFilepath)
        {
            // FileMode.Open throws if the file does not exist.
            using (System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(System.IO.File.Open(strFilepath,System.IO.FileMode.Open)))
            {
                // Reads at most 2048 bytes. A 3000-byte file contributes only its first 2048
                // bytes, and a shorter file gives a shorter array.
                byte[] readBytes = binaryReader.ReadBytes(2048);
                CTMacroMgr.CTMACROMGRMACRORAWDATA macroRawData = new CTMacroMgr.CTMACROMGRMACRORAWDATA();
                macroRawData.buffer = readBytes.ToArray();
                IntPtr p = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(macroRawData));
                System.Runtime.InteropServices.Marshal.StructureToPtr(macroRawData, p, false);
                // Loads the file bytes into the recorder, replacing what it held, before the
                // parsed form is read back below.
                MacroMgrCtrl.ExecuteCommand(CTMacroMgr.CTMACROMGRCMD.CTMACROMGRCMD_SetMacroRawDataToRecorder, p, 0);
                macroRawData = (CTMacroMgr.CTMACROMGRMACRORAWDATA)Marshal.PtrToStructure(p, typeof(CTMacroMgr.CTMACROMGRMACRORAWDATA));
                System.Runtime.InteropServices.Marshal.FreeHGlobal(p);
            }

            // Runs after the file is closed and returns the recorder's parsed view of the bytes
            // just loaded.
            CTMacroMgr.CTMACROMGRMACRODATA macroData2 = new CTMacroMgr.CTMACROMGRMACRODATA();
            IntPtr p2 = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(macroData2));
            System.Runtime.InteropServices.Marshal.StructureToPtr(macroData2, p2, false);
            MacroMgrCtrl.ExecuteCommand(CTMacroMgr.CTMACROMGRCMD.CTMACROMGRCMD_GetMacroDataFromRecorder, p2, 0);
            macroData2 = (CTMacroMgr.CTMACROMGRMACRODATA)Marshal.PtrToStructure(p2, typeof(CTMacroMgr.CTMACROMGRMACRODATA));
            Marshal.FreeHGlobal(p2);
 
            return macroData2;

        }

        // Exports a recording to stream file
        public void ExportToFile(string strFilename)
        {
            // szMacroName is filled from strMacroName before the raw data is requested from the
            // recorder.
            CTMacroMgr.CTMACROMGRMACRORAWDATA macroRawData = new CTMacroMgr.CTMACROMGRMACRORAWDATA();
            macroRawData.szMacroName = strMacroName;
            IntPtr p = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(macroRawData));
            System.Runtime.InteropServices.Marshal.StructureToPtr(macroRawData, p, false);
            MacroMgrCtrl.ExecuteCommand(CTMacroMgr.CTMACROMGRCMD.CTMACROMGRCMD_GetMacroRawDataFromRecorder, p, 0);
            macroRawData = (CTMacroMgr.CTMACROMGRMACRORAWDATA)Marshal.PtrToStructure(p, typeof(CTMacroMgr.CTMACROMGRMACRORAWDATA));
            Marshal.FreeHGlobal(p);
             
            // The stream is opened with FileMode.OpenOrCreate, so a missing file is created.
            using (System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(System.IO.File.Open(strFilename, System.IO.FileMode.OpenOrCreate)))
            {
                    // Writes the raw buffer exactly as the recorder returned it, without a length
                    // prefix, which matches the raw ReadBytes used when importing.
                    binaryWriter.Write(macroRawData.buffer);
            }
        }

        // Copy from file and update RPC
        public void SetFromFile(uint idx, string strFilepath)
        {
            // Combines ImportFromFile's load with SendRecordingToDevice's two device writes, all
            // while the file is open.
            using (System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(System.IO.File.Open(strFilepath, System.IO.FileMode.Open)))
            {
                // Same 2048-byte read limit as ImportFromFile.
                byte[] readBytes = binaryReader.ReadBytes(2048);
                CTMacroMgr.CTMACROMGRMACRORAWDATA macroRawData = new CTMacroMgr.CTMACROMGRMACRORAWDATA();
                macroRawData.buffer = readBytes.ToArray();
                IntPtr p = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(macroRawData));
                System.Runtime.InteropServices.Marshal.StructureToPtr(macroRawData, p, false);
                // The device receives the buffer the recorder returns after this load, not the
                // file bytes directly.
                MacroMgrCtrl.ExecuteCommand(CTMacroMgr.CTMACROMGRCMD.CTMACROMGRCMD_SetMacroRawDataToRecorder, p, 0);
                macroRawData = (CTMacroMgr.CTMACROMGRMACRORAWDATA)Marshal.PtrToStructure(p, typeof(CTMacroMgr.CTMACROMGRMACRORAWDATA));
                System.Runtime.InteropServices.Marshal.FreeHGlobal(p);



                // Writes the raw bytes as the key map at idx.
                CTHIDRpALibrary.CTHIDGENERALCONTROL_MacroKeyMap tempMacroKeyMap = new CTHIDRpALibrary.CTHIDGENERALCONTROL_MacroKeyMap();

                tempMacroKeyMap.dwMacroIndex = idx;

                // Raw MacroData goes into this generic param accepted by SetGeneralControlParam
                tempMacroKeyMap.bDataArray = macroRawData.buffer.ToArray();

                p = System.Runtime.InteropServices.Marshal.AllocHGlobal(Marshal.SizeOf(tempMacroKeyMap));
                System.Runtime.InteropServices.Marshal.StructureToPtr(tempMacroKeyMap, p, false);
                HIDCtrl.SetGeneralControlParam(CTHIDRpALibrary.SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetMacroKeyMap, p, 0);
                tempMacroKeyMap = (CTHIDRpALibrary.CTHIDGENERALCONTROL_MacroKeyMap)Marshal.PtrToStructure(p, typeof(CTHIDRpALibrary.CTHIDGENERALCONTROL_MacroKeyMap));
                Marshal.FreeHGlobal(p);




                // Assigns key idx to the Macro function so the stored map runs.
                CTHIDRpALibrary.SETGENERALCONTROLPARAM_SetMacroKeyAssignment pSetMacroKeyAssignment = new CTHIDRpALibrary.SETGENERALCONTROLPARAM_SetMacroKeyAssignment();

                pSetMacroKeyAssignment.fApplySettings = true;

                // Key Idx
                pSetMacroKeyAssignment.dwMacroIndex = idx;

                // Set the button to Macro 
                pSetMacroKeyAssignment.idFunction = CTHIDRpALibrary.CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Macro;
                pSetMacroKeyAssignment.dwParam1 = 0; // Unused for Macro function 
                pSetMacroKeyAssignment.dwParam2 = 0;
                pSetMacroKeyAssignment.dwParam3 = 0;
                pSetMacroKeyAssignment.dwParam4 = 0;

                p = Marshal.AllocHGlobal(Marshal.SizeOf(pSetMacroKeyAssignment));
                Marshal.StructureToPtr(pSetMacroKeyAssignment, p, false);
                HIDCtrl.SetGeneralControlParam(CTHIDRpALibrary.SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetMacroKeyAssignment, p, 0);
                pSetMacroKeyAssignment = (CTHIDRpALibrary.SETGENERALCONTROLPARAM_SetMacroKeyAssignment)Marshal.PtrToStructure(p, typeof(CTHIDRpALibrary.SETGENERALCONTROLPARAM_SetMacroKeyAssignment));
                Marshal.FreeHGlobal(p);
            }
        }

        /// <summary>
        /// Parses up to the first 2048 bytes of the file with the manager and returns the name it
        /// reports.
        /// </summary>
        public string GetMacroName(string strFilepath)
        {
            using (System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(System.IO.File.Open(strFilepath, System.IO.FileMode.Open)))
            {
                byte[] readBytes = binaryReader.ReadBytes(2048);
                CTMacroMgr.CTMACROMGRMACRORAWDATA macroRawData = new CTMacroMgr.CTMACROMGRMACRORAWDATA();
                macroRawData.buffer = readBytes.ToArray();
                IntPtr p = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(macroRawData));
                System.Runtime.InteropServices.Marshal.StructureToPtr(macroRawData, p, false);
                MacroMgrCtrl.ExecuteCommand(CTMacroMgr.CTMACROMGRCMD.CTMACROMGRCMD_GetMacroNameFromRawData, p, 0);
                macroRawData = (CTMacroMgr.CTMACROMGRMACRORAWDATA)Marshal.PtrToStructure(p, typeof(CTMacroMgr.CTMACROMGRMACRORAWDATA));
                System.Runtime.InteropServices.Marshal.FreeHGlobal(p);
                return macroRawData.szMacroName;
            }
        }

        /// <summary>
        /// Same as the file overload but takes the bytes directly. ToArray throws
        /// ArgumentNullException for a null macroBuffer.
        /// </summary>
        public string GetMacroName(byte [] macroBuffer)
        {
            
            CTMacroMgr.CTMACROMGRMACRORAWDATA macroRawData = new CTMacroMgr.CTMACROMGRMACRORAWDATA();
            macroRawData.buffer = macroBuffer.ToArray();
            IntPtr p = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(macroRawData));
            System.Runtime.InteropServices.Marshal.StructureToPtr(macroRawData, p, false);
            MacroMgrCtrl.ExecuteCommand(CTMacroMgr.CTMACROMGRCMD.CTMACROMGRCMD_GetMacroNameFromRawData, p, 0);
            macroRawData = (CTMacroMgr.CTMACROMGRMACRORAWDATA)Marshal.PtrToStructure(p, typeof(CTMacroMgr.CTMACROMGRMACRORAWDATA));
            System.Runtime.InteropServices.Marshal.FreeHGlobal(p);
            return macroRawData.szMacroName;
        }

        /// <summary>
        /// The caller's array is replaced by the buffer the manager returns, as in SetExecutionMode.
        /// </summary>
        public void SetMacroName(ref byte[] macroBuffer, string strNewName)
        {

            // The buffer and the new name go in together, and the manager returns the rewritten
            // buffer in the same structure.
            CTMacroMgr.CTMACROMGRMACRORAWDATA macroRawData = new CTMacroMgr.CTMACROMGRMACRORAWDATA();
            macroRawData.buffer = macroBuffer.ToArray();
            macroRawData.szMacroName = strNewName;
            IntPtr p = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(macroRawData));
            System.Runtime.InteropServices.Marshal.StructureToPtr(macroRawData, p, false);
            MacroMgrCtrl.ExecuteCommand(CTMacroMgr.CTMACROMGRCMD.CTMACROMGRCMD_SetMacroNameToRawData, p, 0);
            macroRawData = (CTMacroMgr.CTMACROMGRMACRORAWDATA)Marshal.PtrToStructure(p, typeof(CTMacroMgr.CTMACROMGRMACRORAWDATA));
            System.Runtime.InteropServices.Marshal.FreeHGlobal(p);
            // The caller's variable now points at the array from the returned structure, not at
            // the array it passed in.
            macroBuffer = macroRawData.buffer;
        }

        // Recorder could hold a previous macro.  Need to set name before saving
        public void SetRecorderMacroName(string aName)
        {
            // One unmanaged block is used for the read and the write-back, so every field except
            // the name goes back as the recorder returned it.
            CTMacroMgr.CTMACROMGRMACRORAWDATA macroRawData = new CTMacroMgr.CTMACROMGRMACRORAWDATA();
            IntPtr p = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(macroRawData));
            // Get from Recorder
            System.Runtime.InteropServices.Marshal.StructureToPtr(macroRawData, p, false);
            MacroMgrCtrl.ExecuteCommand(CTMacroMgr.CTMACROMGRCMD.CTMACROMGRCMD_GetMacroRawDataFromRecorder, p, 0);
            macroRawData = (CTMacroMgr.CTMACROMGRMACRORAWDATA)Marshal.PtrToStructure(p, typeof(CTMacroMgr.CTMACROMGRMACRORAWDATA));
            // Set name
            macroRawData.szMacroName = aName;
            // Set back to recorder
            System.Runtime.InteropServices.Marshal.StructureToPtr(macroRawData, p, false);
            // The block is not read back, since nothing further is needed from this call.
            MacroMgrCtrl.ExecuteCommand(CTMacroMgr.CTMACROMGRCMD.CTMACROMGRCMD_SetMacroRawDataToRecorder, p, 0);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(p);
            }

        /// <summary>
        /// Returns the execution type the manager reads from the given raw bytes; the input array
        /// is not modified here.
        /// </summary>
        public CTMacroMgr.CTMACROMGRCFGEXECUTIONTYPE GetExecutionMode(byte[] macroBuffer)
        {
            CTMacroMgr.CTMACROMGRMACRORAWDATA macroRawData = new CTMacroMgr.CTMACROMGRMACRORAWDATA();
            macroRawData.buffer = macroBuffer.ToArray();
            IntPtr p = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(macroRawData));
            System.Runtime.InteropServices.Marshal.StructureToPtr(macroRawData, p, false);
            MacroMgrCtrl.ExecuteCommand(CTMacroMgr.CTMACROMGRCMD.CTMACROMGRCMD_GetMacroExecutionMethodFromRawData, p, 0);
            macroRawData = (CTMacroMgr.CTMACROMGRMACRORAWDATA)Marshal.PtrToStructure(p, typeof(CTMacroMgr.CTMACROMGRMACRORAWDATA));
            System.Runtime.InteropServices.Marshal.FreeHGlobal(p);
            return macroRawData.eExecutionType;
        }

        /// <summary>
        /// The new type goes in the structure with a copy of the bytes, and the rewritten buffer
        /// comes back through the ref argument.
        /// </summary>
        public void SetExecutionMode(ref byte[] macroBuffer, CTMacroMgr.CTMACROMGRCFGEXECUTIONTYPE eType)
        {
            CTMacroMgr.CTMACROMGRMACRORAWDATA macroRawData = new CTMacroMgr.CTMACROMGRMACRORAWDATA();
            macroRawData.buffer = macroBuffer.ToArray();
            macroRawData.eExecutionType = eType;
            IntPtr p = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(macroRawData));
            System.Runtime.InteropServices.Marshal.StructureToPtr(macroRawData, p, false);
            MacroMgrCtrl.ExecuteCommand(CTMacroMgr.CTMACROMGRCMD.CTMACROMGRCMD_SetMacroExecutionMethodToRawData, p, 0);
            macroRawData = (CTMacroMgr.CTMACROMGRMACRORAWDATA)Marshal.PtrToStructure(p, typeof(CTMacroMgr.CTMACROMGRMACRORAWDATA));
            System.Runtime.InteropServices.Marshal.FreeHGlobal(p);

            // Return the buffer updated by ExecuteCommand
            macroBuffer = macroRawData.buffer;
        }

        /// <summary>
        /// Returns the loop count the manager reads from the given raw bytes.
        /// </summary>
        public uint GetNumLoop(byte[] macroBuffer)
        {
            CTMacroMgr.CTMACROMGRMACRORAWDATA macroRawData = new CTMacroMgr.CTMACROMGRMACRORAWDATA();
            macroRawData.buffer = macroBuffer.ToArray();
            IntPtr p = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(macroRawData));
            System.Runtime.InteropServices.Marshal.StructureToPtr(macroRawData, p, false);
            MacroMgrCtrl.ExecuteCommand(CTMacroMgr.CTMACROMGRCMD.CTMACROMGRCMD_GetMacroNumOfLoopFromRawData, p, 0);
            macroRawData = (CTMacroMgr.CTMACROMGRMACRORAWDATA)Marshal.PtrToStructure(p, typeof(CTMacroMgr.CTMACROMGRMACRORAWDATA));
            System.Runtime.InteropServices.Marshal.FreeHGlobal(p);
            return macroRawData.dwNumLoops;
        }

        /// <summary>
        /// Same round trip as SetExecutionMode, with dwNumLoops as the value being written.
        /// </summary>
        public void SetNumLoop(ref byte[] macroBuffer, uint uiRep)
        {
            CTMacroMgr.CTMACROMGRMACRORAWDATA macroRawData = new CTMacroMgr.CTMACROMGRMACRORAWDATA();
            // Unlike the other raw-data methods, the caller's array is assigned directly without
            // ToArray.
            macroRawData.buffer = macroBuffer;
            macroRawData.dwNumLoops = uiRep;
            IntPtr p = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(macroRawData));
            System.Runtime.InteropServices.Marshal.StructureToPtr(macroRawData, p, false);
            MacroMgrCtrl.ExecuteCommand(CTMacroMgr.CTMACROMGRCMD.CTMACROMGRCMD_SetMacroNumOfLoopToRawData, p, 0);
            macroRawData = (CTMacroMgr.CTMACROMGRMACRORAWDATA)Marshal.PtrToStructure(p, typeof(CTMacroMgr.CTMACROMGRMACRORAWDATA));
            System.Runtime.InteropServices.Marshal.FreeHGlobal(p);

            // Return the buffer updated by ExecuteCommand
            macroBuffer = macroRawData.buffer;
        }
        #endregion

        #region MacroMgr interaction with user defined steps

        /// <summary>
        /// The command takes no parameter block, so a null pointer is passed.
        /// </summary>
        public void ClearAllEvents()
        {
            IntPtr p = System.IntPtr.Zero;
            MacroMgrCtrl.ExecuteCommand(CTMacroMgr.CTMACROMGRCMD.CTMACROMGRCMD_MacroDataDeleteAll, p, 0);

        }

        /// <summary>
        /// Removes the event at eventIdx. Only dwData1 carries a value; dwData2 stays at its
        /// default of zero.
        /// </summary>
        public void DeleteStep(uint eventIdx)
        {
            // pass in CTMacroMgrCmdParam with only dwdata1
            CTMacroMgr.CTMACROMGRCMDPARAM cmdParam = new CTMacroMgr.CTMACROMGRCMDPARAM();


            cmdParam.dwData1 = eventIdx;

            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(cmdParam));
            Marshal.StructureToPtr(cmdParam, p, false);
            MacroMgrCtrl.ExecuteCommand(CTMacroMgr.CTMACROMGRCMD.CTMACROMGRCMD_MacroDataDelete, p, 0);
            Marshal.FreeHGlobal(p);
        }


        /// <summary>
        /// Changes the event at eventIdx according to editType, passing eventID as the new event
        /// code. dwDelayInMs stays zero; delay edits use EditDelay.
        /// </summary>
        public void EditStep(uint eventIdx, CTMacroMgr.CTMACROMGREDITTYPE editType, uint eventID)
        {
            CTMacroMgr.CTMACROMGREDITPARAM param = new CTMacroMgr.CTMACROMGREDITPARAM();



            param.dwIndex = eventIdx;
            param.eEditType = editType;
            param.dwEventCode = eventID;

            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(param));
            Marshal.StructureToPtr(param, p, false);
            MacroMgrCtrl.ExecuteCommand(CTMacroMgr.CTMACROMGRCMD.CTMACROMGRCMD_MacroDataEdit, p, 0);
            // Unlike EditDelay, an exception from ExecuteCommand propagates to the caller.
            Marshal.FreeHGlobal(p);
        }

        /// <summary>
        /// Returns false when ExecuteCommand throws, as it does for an error HRESULT (ICTMacroMgr
        /// is declared without PreserveSig). The buffer is freed on both paths.
        /// </summary>
        public bool EditDelay(uint eventIdx, uint dwDelayInMs)
        {


            CTMacroMgr.CTMACROMGREDITPARAM param = new CTMacroMgr.CTMACROMGREDITPARAM();


            // The edit type is fixed to Delay, so only dwIndex and dwDelayInMs carry values.
            param.eEditType = CTMacroMgr.CTMACROMGREDITTYPE.CTMACROMGREDITTYPE_Delay;
            param.dwIndex = eventIdx;
            param.dwDelayInMs = dwDelayInMs;

            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(param));
            Marshal.StructureToPtr(param, p, false);
            try
            {
                MacroMgrCtrl.ExecuteCommand(CTMacroMgr.CTMACROMGRCMD.CTMACROMGRCMD_MacroDataEdit, p, 0);
            }
            catch
            {
                Marshal.FreeHGlobal(p);
                return false;
            }
            Marshal.FreeHGlobal(p);
            return true;
        }
        #endregion


        #region Insert a new step in-between

        /// <summary>
        /// Inserts an event at dwIdx with the given action and code. dwDuration goes into
        /// dwDelayInMs, so InsertStep(3, act, code) inserts at index 3 with a 1 ms delay. Returns
        /// false if ExecuteCommand throws.
        /// </summary>
        public bool InsertStep(uint dwIdx, CTMACROMGREVENTACTION eventAct, uint eventcode, uint dwDuration = 1)
        {


            CTMacroMgr.CTMACROMGRINSERTPARAM param = new CTMacroMgr.CTMACROMGRINSERTPARAM();

            param.dwIndex = dwIdx;
            param.eEventAction = eventAct;
            param.dwEventCode = eventcode;
            param.dwDelayInMs = dwDuration;

            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(param));
            Marshal.StructureToPtr(param, p, false);
            try
            {
                MacroMgrCtrl.ExecuteCommand(CTMacroMgr.CTMACROMGRCMD.CTMACROMGRCMD_MacroDataInsert, p, 0);
            }
            catch
            {
                Marshal.FreeHGlobal(p);
                return false;
            }
            Marshal.FreeHGlobal(p);
            return true;

        }


        #endregion
    }
}

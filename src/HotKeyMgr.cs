/*
 * Connects a native hotkey detection library to per-endpoint sound control objects and to the
 * hotkey setup UI. The constructor registers an instance callback with the native library. On a
 * hotkey press, that callback copies the native record into a managed struct, finds or creates a
 * SoundCoreObject for the endpoint in a static shared list, and flips one boolean control. Static
 * methods read, write and unbind hotkey tables by copying native struct arrays to and from managed
 * HotKeyInfo objects, then raise two static events after a successful write or unbind. The static
 * methods return false until a constructor has set the shared initialized flag. HotKeyInfo builds
 * display text for the setup window.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;

namespace Meltazo
{
    // HotKeyMgr
    public class HotKeyMgr
    {
        /// <summary>
        /// Shared by all instances and by the static RemoveSoundcoreObject. It stays null until the
        /// first constructor runs, so that constructor must run before any removal or lookup.
        /// </summary>
        private static List<SoundCoreObject> SndCoreCtrlList = null;

        private HKDetectLibrary.CTHotkeyCallback CTHotkeyCallbacProc;

        // static event
        public static event HotKeyStatusChangedPrioritizedEventHandle HotKeyStatusChangedPrioritized;

        /// <summary>
        /// Raised only after HotKeyStatusChangedPrioritized, so its handlers see each change
        /// second.
        /// </summary>
        public static event HotKeyStatusChangedEventHandle HotKeyStatusChanged;

        // ctor
        public HotKeyMgr()
        {
            // keep endpoints for callback
            if (SndCoreCtrlList == null)
            {
                SndCoreCtrlList = new List<SoundCoreObject>();
            }

            // stores the HotkeyCallback method delegate. This makes sure the delegate will be valid as long as CTHotkey is being used
            CTHotkeyCallbacProc = CTHotkeyCallbackFunc;

            // initialize CTHotkey
            CTHotKeyInitialized = InitializeCTHotkey();
        }

        /// <summary>
        /// Releases every cached sound object before emptying the shared list. It shuts the native
        /// library down only when initialization had succeeded.
        /// </summary>
        public void Uninitialize()
        {
            for (int i = 0; i < SndCoreCtrlList.Count; i++)
                SndCoreCtrlList[i].Uninitialize();

            // clear the list
            SndCoreCtrlList.Clear();

            // Uninitialize CTHotkey
            if (CTHotKeyInitialized)
                UninitializeCTHotkey();
        }

        /// <summary>
        /// The literal "RemoveAll" empties the whole cache. Any other ID removes only the first
        /// entry whose endpoint matches, ignoring case.
        /// </summary>
        public static void RemoveSoundcoreObject(string AEndpointID)
        {
           if (AEndpointID == "RemoveAll")
            {
                for (int i = 0; i < SndCoreCtrlList.Count; i++)
                {
                    SndCoreCtrlList[i].Uninitialize();
                    SndCoreCtrlList.Remove(SndCoreCtrlList[i]);
                    // Removal shifts later entries left, so stepping i back makes the loop revisit
                    // the same slot. With three entries, i returns to 0 on each pass until Count
                    // reaches 0.
                    i--;
                }
                Util.PrintDebug("RemoveSoundcoreObject - RemoveAll");
            }
            else
            {
                for (int i = 0; i < SndCoreCtrlList.Count; i++)
                {
                    // Both sides are lowercased here, while GetSoundCoreObject compares IDs
                    // exactly.
                    if (SndCoreCtrlList[i].GetEndpointID.ToLower() == AEndpointID.ToLower())
                    {
                        SndCoreCtrlList[i].Uninitialize();
                        SndCoreCtrlList.Remove(SndCoreCtrlList[i]);
                        Util.PrintDebug("RemoveSoundcoreObject");
                        break;
                    }
                }
            }
        }

        // hotkey callback
        // called by CTHotkeyCallbackFunc
        public void ReceiveCallback(int eEvent, string AEndpointID, HotKeyTask ATaskID)
        {
            // eEvent is the raw native event code, so it is compared against the library's enum
            // cast to int.
            switch (eEvent)
            {
                case (int)HKDetectLibrary.CTHKCallbackEvent.CTHK_CALLBACKEVENT_HOTKEY:
                    string CLSID = MalLgcyLib.GetMeltazoCLSID(AEndpointID);
                    SoundCoreObject soundCoreObject = GetSoundCoreObject(CLSID, AEndpointID);
                    // If no sound object can be created for the endpoint, the hotkey press is
                    // dropped.
                    if (soundCoreObject == null)
                        break;
                    switch (ATaskID)
                    {
                        case HotKeyTask.ScoutModeOn:
                            {
                                bool scoutMode;
                                // Reading the current value and writing its negation turns each
                                // press into a toggle.
                                soundCoreObject.GetParamBool(MeltazoControlID.ScoutModeOnOff, out scoutMode);
                                soundCoreObject.SetParamBool(MeltazoControlID.ScoutModeOnOff, !scoutMode);
                            }
                            break;
                        case HotKeyTask.SBX:
                            {
                                string pid = MalLgcyLib.GetHardwareID(AEndpointID);
                                // The master switch control differs by hardware, so it is chosen
                                // from the endpoint's hardware ID.
                                MeltazoControlID masterOnOffContrlID = ProductInfo.GetMasterOnOffControlID(pid);
                                Util.PrintDebug("xxxxx Hotkey, masterOnOffContrlID = " + masterOnOffContrlID.ToString());

                                bool masterSwitch;
                                soundCoreObject.GetParamBool(masterOnOffContrlID, out masterSwitch);
                                soundCoreObject.SetParamBool(masterOnOffContrlID, !masterSwitch);
                            }
                            break;
                        case HotKeyTask.Voice:
                            {
                                bool masterSwitch;
                                soundCoreObject.GetParamBool(MeltazoControlID.MicMasterOnOff, out masterSwitch);
                                soundCoreObject.SetParamBool(MeltazoControlID.MicMasterOnOff, !masterSwitch);
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                case (int)HKDetectLibrary.CTHKCallbackEvent.CTHK_CALLBACKEVENT_ENDPOINT_UNBINDED:
                    // When the native side drops an endpoint, its cached sound object is released
                    // and removed.
                    RemoveSoundcoreObject(AEndpointID);
                    break;
                case (int)HKDetectLibrary.CTHKCallbackEvent.CTHK_CALLBACKEVENT_ENDPOINT_BINDED:
                    Util.PrintDebug("CTHK_CALLBACKEVENT_ENDPOINT_BINDED");
                    // A binding change only asks the main window to refresh. Nothing happens if
                    // there is no main window or it is another window type.
                    MainWindow mainWindow = System.Windows.Application.Current.MainWindow as MainWindow;
                    if (mainWindow != null)
                        mainWindow.RefreshHotkeyInfoRequestedByDll();
                    break;
                default:
                    break;

            }
        }

        /// <summary>
        /// The native library calls this through the stored delegate. ACTHotkey points at one
        /// CTHOTKEY struct, which is copied into managed memory before dispatch. lpClientData is
        /// not read, and the result is S_OK whatever the event.
        /// </summary>
        private int CTHotkeyCallbackFunc(int eEvent, IntPtr ACTHotkey, int lpClientData)
        {
            HKDetectLibrary.CTHOTKEY cTHotkey = new HKDetectLibrary.CTHOTKEY();
            cTHotkey = (HKDetectLibrary.CTHOTKEY)Marshal.PtrToStructure(ACTHotkey, typeof(HKDetectLibrary.CTHOTKEY));

            ReceiveCallback(eEvent, cTHotkey.szEPID, (HotKeyTask)cTHotkey.nTaskID);

            return MalConst.S_OK;
        }

        /// <summary>
        /// Finds the cached object by exact endpoint ID. ACLSID is used only when a new object has
        /// to be built. A new object is cached only if it initialized. Otherwise null is returned
        /// and nothing is stored, so a later press tries again.
        /// </summary>
        private SoundCoreObject GetSoundCoreObject(string ACLSID, string AEndpointID)
        {
            for (int i = 0; i < SndCoreCtrlList.Count; i++)
            {
                if (SndCoreCtrlList[i].GetEndpointID == AEndpointID)
                    return SndCoreCtrlList[i];
            }

            SoundCoreObject aObj = new SoundCoreObject(ACLSID, AEndpointID);
            if (aObj.IsInitialized)
            {
                SndCoreCtrlList.Add(aObj);
                return aObj;
            }

            return null;
        }

        // call by SetupHotkeyWindow
        public static bool GetHotKeyList(string APlayEndpointID, string ARecEndpointID, List<HotKeyInfo> AHKInfoList, ref int[] SelectedIndex)
        {
            // Cleared first, so the caller gets an empty list on every failure path.
            AHKInfoList.Clear();
            bool bGetHotkeyList = false;

            // CTHotkey is under Initialization.
            if (!CTHotKeyInitialized)
                return bGetHotkeyList;

            HKDetectLibrary.CTHOTKEYCOLLECTION HotkeyCollection = new HKDetectLibrary.CTHOTKEYCOLLECTION();

            try
            {
                bool HotKeyRetrieved = HKDetectLibrary.CTGetHotkey(null, ref HotkeyCollection) == MalConst.S_OK;
                if (HotKeyRetrieved)
                {
                    IntPtr EPOfficialHotkeyList = HotkeyCollection.pCTHotkeyArray;

                    HKDetectLibrary.CTHOTKEY[] HotkeyArray = new HKDetectLibrary.CTHOTKEY[HotkeyCollection.dwCount];
                    // Native entries are contiguous, so the pointer moves forward by one struct
                    // size per step. With three entries, reads happen at offsets 0, size and
                    // 2×size.
                    for (int i = 0; i < HotkeyCollection.dwCount; i++)
                    {
                        HotkeyArray[i] = new HKDetectLibrary.CTHOTKEY();
                        HotkeyArray[i] = (HKDetectLibrary.CTHOTKEY)Marshal.PtrToStructure(EPOfficialHotkeyList, typeof(HKDetectLibrary.CTHOTKEY));

                        EPOfficialHotkeyList = (IntPtr)((long)EPOfficialHotkeyList + Marshal.SizeOf(HotkeyArray[i]));
                    }
                    // The native collection is released once every entry has been copied into
                    // managed structs, before any filtering.
                    HKDetectLibrary.CTReleaseHKInfo(ref HotkeyCollection);


                    // Replaces the caller's array with zeros sized to every native entry, not to
                    // the filtered count.
                    SelectedIndex = new int[HotkeyArray.Length];

                    for (int i = 0; i < HotkeyArray.Length; i++)
                    {
                        var HKInfoTargetEndpointID = HotkeyArray[i].szEPID;

                        // Keeps only hotkeys bound to the given playback or recording endpoint.
                        if (HKInfoTargetEndpointID != APlayEndpointID && HKInfoTargetEndpointID != ARecEndpointID)
                            continue;

                        HotKeyInfo info = new HotKeyInfo();
                        info.TaskID = (HotKeyTask)HotkeyArray[i].nTaskID;
                        info.ModifierKey = HotkeyArray[i].nModifiers;
                        // Native virtual-key codes are turned into WPF Key values and kept as
                        // uint. SetHotKeyList does the reverse.
                        info.VirtualKey = (uint)KeyInterop.KeyFromVirtualKey((int)HotkeyArray[i].nVirtKey);
                        // Counts as enabled only when the native flag is exactly 1.
                        info.IsEnabled = HotkeyArray[i].nEnableKey == 1;
                        info.IsRegistered = HotkeyArray[i].nRegisterResult;
                        info.EndpointID = HotkeyArray[i].szEPID;

                        AHKInfoList.Add(info);
                    }

                    bGetHotkeyList = true;
                }
                else
                    bGetHotkeyList = false;
            }
            catch
            {
            }

            // An exception leaves this false, because true is set only after every step has
            // finished.
            return bGetHotkeyList;
        }

        // call by SetupHotkeyWindow
        public static bool SetHotKeyList(string AEndpointID, List<HotKeyInfo> AHKInfoList)
        {
            bool bGetHotkeyList = false;

            // CTHotkey is under Initialization.
            if (!CTHotKeyInitialized)
                return bGetHotkeyList;

            HKDetectLibrary.CTHOTKEYCOLLECTION HotkeyCollection = new HKDetectLibrary.CTHOTKEYCOLLECTION();
            // The count sent to the native side always equals the input list size, including zero.
            HotkeyCollection.dwCount = (uint)AHKInfoList.Count;

            // TEMP SOLUTION
            if (AEndpointID.Length > 260)
                AEndpointID = AEndpointID.Substring(0, 260);

            HKDetectLibrary.CTHOTKEY[] HotkeyArray = new HKDetectLibrary.CTHOTKEY[AHKInfoList.Count];

            for (int i = 0; i < AHKInfoList.Count; i++)
            {
                HotkeyArray[i] = new HKDetectLibrary.CTHOTKEY();
                HotkeyArray[i].nTaskID = (uint)AHKInfoList[i].TaskID;
                HotkeyArray[i].nModifiers = AHKInfoList[i].ModifierKey;
                HotkeyArray[i].nVirtKey = (uint)KeyInterop.VirtualKeyFromKey((Key)AHKInfoList[i].VirtualKey);
                HotkeyArray[i].nEnableKey = (uint)(AHKInfoList[i].IsEnabled ? 1 : 0);
                HotkeyArray[i].szEPID = AHKInfoList[i].EndpointID;
            }

            if (HotkeyArray.Length > 0)
            {
                // One unmanaged block holds all structs back to back. It is freed below whether
                // the native call succeeds, fails or throws.
                HotkeyCollection.pCTHotkeyArray = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(HKDetectLibrary.CTHOTKEY)) * HotkeyArray.Length);
                IntPtr hotKeyToPbyte = HotkeyCollection.pCTHotkeyArray;

                // CTHotkey won't update HotkeyCollection
                for (int i = 0; i < HotkeyArray.Length; i++)
                {
                    // False is passed because the block is freshly allocated and holds no earlier
                    // structure to clean up.
                    Marshal.StructureToPtr(HotkeyArray[i], hotKeyToPbyte, false);
                    hotKeyToPbyte = (IntPtr)((long)hotKeyToPbyte + Marshal.SizeOf(HotkeyArray[i]));
                }
            }
            else
                HotkeyCollection.pCTHotkeyArray = IntPtr.Zero;


            try
            {
                bool HotKeyRetrieved = HKDetectLibrary.CTSetHotkey(ref HotkeyCollection) == MalConst.S_OK;
                if (HotKeyRetrieved)
                {
                    // Results are read back from the same buffer only when the returned count
                    // still matches what was sent.
                    if (HotkeyCollection.dwCount == HotkeyArray.Length)
                    {
                        IntPtr EPOfficialHotkeyList = HotkeyCollection.pCTHotkeyArray;

                        for (int i = 0; i < HotkeyCollection.dwCount; i++)
                        {
                            HotkeyArray[i] = (HKDetectLibrary.CTHOTKEY)Marshal.PtrToStructure(EPOfficialHotkeyList, typeof(HKDetectLibrary.CTHOTKEY));
                            EPOfficialHotkeyList = (IntPtr)((long)EPOfficialHotkeyList + Marshal.SizeOf(HotkeyArray[i]));
                        }

                        // keep unused hotkey information
                        for (int i = 0; i < HotkeyArray.Length; i++)
                        {
                            // Updates the caller's objects in place. This includes IsRegistered,
                            // which is filled only by the native side.
                            AHKInfoList[i].TaskID = (HotKeyTask)HotkeyArray[i].nTaskID;
                            AHKInfoList[i].ModifierKey = HotkeyArray[i].nModifiers;
                            AHKInfoList[i].VirtualKey = (uint)KeyInterop.KeyFromVirtualKey((int)HotkeyArray[i].nVirtKey);
                            AHKInfoList[i].IsEnabled = HotkeyArray[i].nEnableKey == 1;
                            AHKInfoList[i].IsRegistered = HotkeyArray[i].nRegisterResult;
                            AHKInfoList[i].EndpointID = HotkeyArray[i].szEPID;
                        }
                    }

                    bGetHotkeyList = true;
                }
                else
                    bGetHotkeyList = false;
            }
            catch
            {
            }

            // Reached even after an exception, because the catch above swallows it.
            if (HotkeyCollection.pCTHotkeyArray != IntPtr.Zero)
                Marshal.FreeHGlobal(HotkeyCollection.pCTHotkeyArray);

            // Listeners are notified only after a successful native update.
            if (bGetHotkeyList)
                CallHotKeyStatusChanged(AEndpointID);

            return bGetHotkeyList;
        }

        // call by SetupHotkeyWindow
        public static bool UnbindAllHotKey(string AEndpointID)
        {
            if (!CTHotKeyInitialized)
                return false;

            try
            {
                // S_FALSE is accepted as well as S_OK, and both raise the status events.
                int val = HKDetectLibrary.CTUnbindHotkey(AEndpointID, 0);
                if (val == MalConst.S_OK || val == MalConst.S_FALSE)
                {
                    CallHotKeyStatusChanged(AEndpointID);
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        // call by HotKeyMgr.SetHotKeyList & HotKeyMgr.UnbindAllHotKey
        private static void CallHotKeyStatusChanged(string AEndpointID)
        {
            // Prioritized handlers always run before ordinary ones for the same endpoint.
            if (HotKeyStatusChangedPrioritized != null)
                HotKeyStatusChangedPrioritized(AEndpointID);


            if (HotKeyStatusChanged != null)
                HotKeyStatusChanged(AEndpointID);

        }

        // ### ###
        // property for CTHotkey

        private static bool CTHotKeyInitialized = false;
        /// <summary>
        /// Passes the delegate field rather than the method, so the native side holds the same
        /// delegate this instance keeps alive. Any exception yields false.
        /// </summary>
        private bool InitializeCTHotkey()
        {
            try
            {
                return HKDetectLibrary.CTInitHotkey(ProductInfo.GetSupportedSoftwareFlag(), CTHotkeyCallbacProc, 0) == MalConst.S_OK;
            }
            catch
            {

            }
            return false;
        }
        /// <summary>
        /// Returns false both on a non-S_OK result and on any exception.
        /// </summary>
        public bool UninitializeCTHotkey()
        {
            try
            {
                return HKDetectLibrary.CTUninitHotkey() == MalConst.S_OK;
            }
            catch
            {

            }
            return false;
        }
    }

    // HotKeyInfo
    public class HotKeyInfo
    {
        /// <summary>
        /// Static, so every HotKeyInfo exposes the same list through ProfileList.
        /// </summary>
        public static List<MeltazoAppSavedProfileInfo> PList;
        public static int PIndex1 = -1, PIndex2 = -1, PIndex3 = -1;

        public uint ModifierProfileIndex { get; set; }
        public HotKeyTask TaskID { get; set; }
        public uint ModifierKey { get; set; }
        public uint VirtualKey { get; set; }
        public bool IsEnabled { get; set; }
        public uint IsRegistered { get; set; }
        public string EndpointID { get; set; }

        public string TaskName
        {
            get
            {
                switch (TaskID)
                {
                    case HotKeyTask.ScoutModeOn: return MeltazoUtil.GetResourceString("resStrFtScoutMode");

                    case HotKeyTask.SBX:
                        {
                            // The SBX task's label depends on the current product ID: two products
                            // get the acoustic engine string, and the rest get the Pro Studio
                            // string.
                            if (ProductInfo.GetMeltazoProductID() == MeltazoProductID.HunterUSB ||
                                ProductInfo.GetMeltazoProductID() == MeltazoProductID.BlasterX)
                                return MeltazoUtil.GetResourceString("resStrAcousticEngine");
                            else
                                return MeltazoUtil.GetResourceString("resStrFtSBXProStudio");
                        }

                    case HotKeyTask.Voice: return MeltazoUtil.GetResourceString("resStrProfileVoice");

                    default:
                        return "";

                }
            }
        }

        public string KeySequence
        {
            get
            {
                string target = String.Empty;

                // Modifier bits map 2 to Ctrl, 4 to Shift and 1 to Alt, always written in that
                // order. For example, ModifierKey 6 with VirtualKey holding Key.A gives Ctrl +
                // Shift + A, using the localized key names.
                if ((ModifierKey & 2u) != 0) target += MeltazoUtil.GetResourceString("resStrKeyCtrl") + " + ";
                if ((ModifierKey & 4u) != 0) target += MeltazoUtil.GetResourceString("resStrKeyShift") + " + ";
                if ((ModifierKey & 1u) != 0) target += MeltazoUtil.GetResourceString("resStrKeyAlt") + " + ";
                // With no key set, the text ends in the trailing " + " of the last modifier, or is
                // empty if there are no modifiers.
                if (VirtualKey == 0) return target;

                // VirtualKey holds a WPF Key value, so the enum name is appended as the key label.
                target += (Key)((int)VirtualKey);
                return target;
            }
        }

        /// <summary>
        /// Always reads -1, and assignments are ignored.
        /// </summary>
        public int SelectedProfileIndex
        {
            get { return -1; }
            set { }
        }

        public Visibility HasProfile
        {
            // Always Collapsed, so profile UI bound to this stays hidden.
            get { return Visibility.Collapsed; }
        }

        public List<MeltazoAppSavedProfileInfo> ProfileList
        {
            get { return PList; }
        }
    }
}

/*
 * Declares the P/Invoke surface of HKDetect.dll, a native hotkey library. Callers initialise it
 * with a callback, get or set hotkeys for an endpoint through a CTHOTKEYCOLLECTION, unbind and
 * uninitialise. CTReleaseHKInfo takes the same collection by reference that CTGetHotkey fills.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Meltazo
{
    class HKDetectLibrary
    {
        /// <summary>
        /// Every import uses CharSet.Unicode, so strings cross as UTF-16.
        /// </summary>
        const String DLL_HKDETECT = "HKDetect.dll";

        public const int MAX_EPID_LEN = 260;
        /// <summary>
        /// These codes arrive as eEvent in CTHotkeyCallback.
        /// </summary>
        public const int CTHK_CALLBACKEVENT_HKPRESSED = 1;
        public const int CTHK_CALLBACKEVENT_ENDPOINT_CLEARED = 2;
        public const int CTHK_CALLBACKEVENT_ENDPOINT_BINDED = 3;

        /// <summary>
        /// The same callback events as the constants above, as HotKeyMgr names them.
        /// </summary>
        public enum CTHKCallbackEvent
        {
            CTHK_CALLBACKEVENT_HOTKEY = HKDetectLibrary.CTHK_CALLBACKEVENT_HKPRESSED,
            CTHK_CALLBACKEVENT_ENDPOINT_UNBINDED = HKDetectLibrary.CTHK_CALLBACKEVENT_ENDPOINT_CLEARED,
            CTHK_CALLBACKEVENT_ENDPOINT_BINDED = HKDetectLibrary.CTHK_CALLBACKEVENT_ENDPOINT_BINDED
        }
        
        /// <summary>
        /// Sequential layout with szEPID marshalled as a pointer to a wide string. Field order and
        /// widths must match the native struct.
        /// </summary>
        [StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct CTHOTKEY
        {
            public UInt32 nTaskID;
            public UInt32 nRunTimeUniqueTaskID;
            public UInt32 nModifiers;
            public UInt32 nVirtKey;
            public UInt32 nEnableKey;
            public UInt32 nRegisterResult;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string szEPID;
        };

        [StructLayout(LayoutKind.Sequential)]
        public struct CTHOTKEYCOLLECTION
        {
            /// <summary>
            /// pCTHotkeyArray points to dwCount CTHOTKEY entries in native memory.
            /// </summary>
            public uint dwCount;
            public IntPtr pCTHotkeyArray;
        };

        // Callback function, APP needs to register a callback function to
        // receive notifications from this tool.
        public delegate int CTHotkeyCallback(int eEvent, IntPtr pCTHotkey, int lpClientData);

        /// <summary>
        /// The delegate passed here must stay referenced by the caller for as long as native code
        /// may call it.
        /// </summary>
        [DllImport(DLL_HKDETECT, CharSet = CharSet.Unicode)]
        public static extern Int32 CTInitHotkey(UInt64 ddwAppFlag, CTHotkeyCallback lpfnHKCallback, Int32 lpClientData);

        [DllImport(DLL_HKDETECT, CharSet = CharSet.Unicode)]
        public static extern Int32 CTGetHotkey([MarshalAs(UnmanagedType.LPWStr)] string lpwszEndpointId, ref CTHOTKEYCOLLECTION pCTHotkeyCollection);

        [DllImport(DLL_HKDETECT, CharSet = CharSet.Unicode)]
        public static extern Int32 CTReleaseHKInfo(ref CTHOTKEYCOLLECTION pCTHotkeyCollection);

        [DllImport(DLL_HKDETECT, CharSet = CharSet.Unicode)]
        public static extern Int32 CTSetHotkey(ref CTHOTKEYCOLLECTION pCTHotkeyCollection);

        [DllImport(DLL_HKDETECT, CharSet = CharSet.Unicode)]
        public static extern Int32 CTUnbindHotkey([MarshalAs(UnmanagedType.LPWStr)] string lpwszEndpointId, UInt32 nTaskID);

        [DllImport(DLL_HKDETECT, CharSet = CharSet.Unicode)]
        public static extern Int32 CTUninitHotkey();
    }
}

/*
 * Declares the managed side of a native Bluetooth library in CTBT.dll: structs laid out to match
 * native memory, two callback delegate types, and static extern entry points bound with P/Invoke.
 * Imports use the Cdecl calling convention, while the callbacks native code invokes are StdCall.
 * Results come back as Int32 status values, through ref parameters, through caller-supplied
 * StringBuilder buffers, or as raw IntPtr blocks that managed code reads with Marshal methods.
 * Calls that take callbacks report through a message enum, an untyped data pointer and a
 * caller-chosen user-data value.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

/// Required assembly reference - System.Windows.Forms.
/// Required file - CTBT.dll.

public class CTBTLibrary
{
    /// <summary>
    /// Wraps one 64-bit unsigned value; with the default sequential layout of C# structs it
    /// marshals as exactly 8 bytes, so passing it by value hands native code that integer.
    /// </summary>
    public struct CTBLUETOOTHADDRESS
    {
        public ulong ullLong;
    }

    /// <summary>
    /// The attribute makes the marshaller build a StdCall thunk, unlike the Cdecl imports. A
    /// delegate instance passed to native code must stay reachable from managed code, for instance
    /// held in a field, for as long as native code may invoke it, because the garbage collector
    /// cannot see the native reference and the thunk is invalid once the delegate is collected.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate int PFNCTWINSOCKNOTIFYPROC(
        CTWINSOCKNOTIFYPROCMSG msgCTWinsockNotifyProc,
        IntPtr lparamCTWinsockNotifyProcData,
        int lparamUserData);

    /// <summary>
    /// Backed by uint to match a 32-bit unsigned argument. Values 0 through 11 are contiguous;
    /// Unknown is unchecked((uint)(-1)), which is 0xFFFFFFFF or 4294967295, the top of the range,
    /// so it cannot collide with any numbered message.
    /// </summary>
    public enum CTWINSOCKNOTIFYPROCMSG : uint
    {
        // Winsock I/O connection data transfer messages
        CTWINSOCKNOTIFYPROCMSG_ReceiveData              = 0,
        CTWINSOCKNOTIFYPROCMSG_SendData                 = 1,

        // Client/Server messages
        CTWINSOCKNOTIFYPROCMSG_ConnectedToClient        = 2,
        CTWINSOCKNOTIFYPROCMSG_ConnectedToServer        = 3,
        CTWINSOCKNOTIFYPROCMSG_Disconnected             = 4,
        CTWINSOCKNOTIFYPROCMSG_CannotFindRequiredBluetoothService
                                                        = 5,

        // Discovery messages
        CTWINSOCKNOTIFYPROCMSG_GetBluetoothDevices      = 6,
        CTWINSOCKNOTIFYPROCMSG_GetSupportedBluetoothServices
                                                        = 7,

        // Pair/Connect messages
        CTWINSOCKNOTIFYPROCMSG_BluetoothDevicePaired    = 8,
        CTWINSOCKNOTIFYPROCMSG_BluetoothDeviceConnected = 9,

        // Disconnect/Unpair messages
        CTWINSOCKNOTIFYPROCMSG_BluetoothDeviceDisconnected
                                                        = 10,
        CTWINSOCKNOTIFYPROCMSG_BluetoothDeviceUnpaired  = 11,

        // Unknown
        CTWINSOCKNOTIFYPROCMSG_Unknown                  = unchecked((uint)(-1)),
    }

    /// <summary>
    /// Without a StructLayout attribute a C# struct still defaults to sequential layout, so reading
    /// this from a callback's data pointer with Marshal.PtrToStructure yields just the 8-byte
    /// address.
    /// </summary>
    public struct CTWINSOCKNOTIFYPROCDATA_CLIENTSERVERCONNECTIONSTATUS
    {
        public CTBLUETOOTHADDRESS addressCTBluetooth;
    }

    /// <summary>
    /// Pointer plus length pair. Marshal.Copy takes an int length, so ulBufLen has to be cast; a
    /// value above int.MaxValue (2147483647) does not fit that cast.
    /// </summary>
    public struct CTWINSOCKNOTIFYPROCDATA_RECEIVEDATA
    {
        /// <summary>
        /// IntPtr is 4 or 8 bytes depending on process bitness, which moves the offset of ulBufLen
        /// and the struct's total size, so reading it through Marshal.PtrToStructure avoids
        /// hard-coded offsets.
        /// </summary>
        public IntPtr pvBufData;

        public uint ulBufLen;
    }

    public struct CTWINSOCKNOTIFYPROCDATA_SENDDATA
    {
        public IntPtr pvBufData;

        public uint ulBufLen;
    }

    /// <summary>
    /// Sequential layout puts the 8-byte address at offset 0 and hr at offset 8; padding to the
    /// ulong's 8-byte alignment makes the whole struct 16 bytes.
    /// </summary>
    public struct CTWINSOCKNOTIFYPROCDATA_PAIRCONNECTSTATUS
    {
        public CTBLUETOOTHADDRESS addressCTBluetooth;

        public int hr;
    }

    /// <summary>
    /// Serves as the SizeConst of szName, so the name reserves 248 characters inline; ByValTStr
    /// keeps one slot for the terminating null, so a longer managed string is cut to 247
    /// characters.
    /// </summary>
    public const int CTBLUETOOTH_MAX_NAME_SIZE = 248;

    public const int CTBLUETOOTH_MAX_ADDRESS_SIZE = 18;
    
    /// <summary>
    /// CharSet.Auto resolves to Unicode on Windows NT-family systems, so szName occupies 248 UTF-16
    /// characters, 496 bytes, inline within the struct rather than as a pointer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet= CharSet.Auto)]
    public struct CTBLUETOOTHDEVICEINFO
    {
        /// <summary>
        /// Marshal.SizeOf(typeof(CTBLUETOOTHDEVICEINFO)) gives the marshalled size of this layout,
        /// inline name buffer included, which differs from the managed size.
        /// </summary>
        public uint dwSize;

        /// <summary>
        /// Pointer-sized, the same type as the hCTBluetoothDevice argument of the service query
        /// imports.
        /// </summary>
        public IntPtr hCTBluetoothDevice;

        /// <summary>
        /// Declared Int32 rather than IntPtr, so these two stay 4 bytes each in both 32-bit and
        /// 64-bit processes.
        /// </summary>
        public Int32 lparamReserved1;

        public Int32 lparamReserved2;

        public CTBLUETOOTHADDRESS address;
                
        public uint ulClassofDevice;

        /// <summary>
        /// Each bool field here marshals by default as a 4-byte Win32 BOOL, not a 1-byte bool, so
        /// zero reads as false and any nonzero value as true.
        /// </summary>
        public bool fConnected;

        public bool fRemembered;

        public bool fAuthenticated;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CTBLUETOOTH_MAX_NAME_SIZE)]
        public string szName;
        
        /// <summary>
        /// SizeConst of 1 reserves a single character slot inline, which ByValTStr fills with the
        /// terminating null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string szCustomFriendlyName;
    }
    
    /// <summary>
    /// Describes a native array of dwCount elements starting at pctbtdiArray; stepping through it
    /// with dwSizePerArrayElement as the stride, element i starts at pctbtdiArray plus i times that
    /// size, e.g. a stride of 520 puts element 2 at byte 1040.
    /// </summary>
    public struct CTBLUETOOTHDEVICEINFOCOLLECTION
    {
        public uint dwReserved;

        public uint dwCount;

        public uint dwSizePerArrayElement;

        /// <summary>
        /// Points into native memory; the IntPtr overloads of the device-info imports accept an
        /// element address from here without first copying it into a managed struct.
        /// </summary>
        public IntPtr pctbtdiArray;
    }

    /// <summary>
    /// Writes a second error code into piWSAErr through the ref argument, apart from the Int32
    /// return value; C# requires the variable to be assigned before it is passed by ref.
    /// </summary>
    [DllImport("CTBT.dll", CharSet= CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, EntryPoint="CTBTStartupWinsock")]
    public static extern Int32 CTBTStartupWinsock(ref Int32 piWSAErr);

    /// <summary>
    /// The registration handle comes back through phCTBTAuthReg and has the IntPtr type
    /// CTBTUnregisterBluetoothAuthentication takes; the delegate must stay alive while the
    /// registration can still call it.
    /// </summary>
    [DllImport("CTBT.dll", CharSet= CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, EntryPoint="CTBTRegisterBluetoothAuthentication")]
    public static extern Int32 CTBTRegisterBluetoothAuthentication(
        CTBLUETOOTHADDRESS addressCTBluetooth,
        IntPtr hwndOwner,
        PFNCTBLUETOOTHAUTHENTICATIONNOTIFYPROC pfnCTBluetoothAuthenticationNotifyProc,
        Int32 lparamUserData,
        ref IntPtr phCTBTAuthReg);

    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTUnregisterBluetoothAuthentication")]
    public static extern Int32 CTBTUnregisterBluetoothAuthentication(IntPtr hCTBTAuthReg);

    /// <summary>
    /// Takes two callbacks, each paired with its own Int32 user-data value of the same type as the
    /// delegates' lparamUserData parameter; both delegates must stay referenced while the
    /// asynchronous call can report. The bool marshals as a 4-byte BOOL.
    /// </summary>
    [DllImport("CTBT.dll", CharSet= CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, EntryPoint="CTBTGetBluetoothDevicesAsync")]
    public static extern Int32 CTBTGetBluetoothDevicesAsync(
        IntPtr hwndOwner,
        PFNCTBLUETOOTHAUTHENTICATIONNOTIFYPROC pfnCTBluetoothAuthenticationNotifyProc,
        Int32 lparamUserDataForCTBluetoothAuthenticationNotifyProc,
        bool fIssueInquiry,
        uint dwTimeoutInMilliseconds,
        PFNCTWINSOCKNOTIFYPROC pfnCTWinsockNotifyProc,
        Int32 lparamUserDataForCTWinsockNotifyProc);

    /// <summary>
    /// The ref collection is copied in and back out, so dwCount and pctbtdiArray are readable after
    /// the call returns, while the elements themselves stay in native memory behind the pointer.
    /// </summary>
    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTGetBluetoothDevices")]
    public static extern Int32 CTBTGetBluetoothDevices(
        IntPtr hwndOwner,
        PFNCTBLUETOOTHAUTHENTICATIONNOTIFYPROC pfnCTBluetoothAuthenticationNotifyProc,
        Int32 lparamUserData,
        bool fIssueInquiry,
        ref CTBLUETOOTHDEVICEINFOCOLLECTION pctbtdiCollection);

    /// <summary>
    /// Both overloads bind the same entry point: the ref form marshals a managed copy of the struct
    /// in and back, while the IntPtr form passes an address unchanged, such as an element inside
    /// pctbtdiArray.
    /// </summary>
    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTReleaseBluetoothDeviceInfo")]
    public static extern Int32 CTBTReleaseBluetoothDeviceInfo(ref CTBLUETOOTHDEVICEINFO pctbtdi);

    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTReleaseBluetoothDeviceInfo")]
    public static extern Int32 CTBTReleaseBluetoothDeviceInfo(IntPtr pctbtdi);

    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTReleaseBluetoothDeviceInfoCollection")]
    public static extern Int32 CTBTReleaseBluetoothDeviceInfoCollection(ref CTBLUETOOTHDEVICEINFOCOLLECTION pctbtdiCollection);

    /// <summary>
    /// With the ref form any updated fields are copied back into the caller's struct; with the
    /// IntPtr form the change lands in the memory the pointer addresses and must be re-read with
    /// Marshal.PtrToStructure.
    /// </summary>
    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTGetUpdatedBluetoothDeviceInfo")]
    public static extern Int32 CTBTGetUpdatedBluetoothDeviceInfo(ref CTBLUETOOTHDEVICEINFO pctbtdi);

    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTGetUpdatedBluetoothDeviceInfo")]
    public static extern Int32 CTBTGetUpdatedBluetoothDeviceInfo(IntPtr pctbtdi);

    /// <summary>
    /// lpszNewName goes out as a null-terminated UTF-16 string that the marshaller allocates for
    /// the duration of the call.
    /// </summary>
    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTUpdateBluetoothDeviceRecord")]
    public static extern Int32 CTBTUpdateBluetoothDeviceRecord(
        ref CTBLUETOOTHDEVICEINFO pctbtdi,
        [MarshalAs(UnmanagedType.LPWStr)] string lpszNewName);

    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTUpdateBluetoothDeviceRecord")]
    public static extern Int32 CTBTUpdateBluetoothDeviceRecord(
        IntPtr pctbtdi,
        [MarshalAs(UnmanagedType.LPWStr)] string lpszNewName);

    /// <summary>
    /// A StringBuilder is passed as writable UTF-16 memory sized from its Capacity and copied back
    /// after the call; no length is passed here, so the caller must give it enough capacity for
    /// whatever native code writes.
    /// </summary>
    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTQueryBluetoothDeviceDefaultName")]
    public static extern Int32 CTBTQueryBluetoothDeviceDefaultName(
        ref CTBLUETOOTHDEVICEINFO pctbtdi,
        [MarshalAs(UnmanagedType.LPWStr)] StringBuilder lpszDefaultName);

    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTQueryBluetoothDeviceDefaultName")]
    public static extern Int32 CTBTQueryBluetoothDeviceDefaultName(
        IntPtr pctbtdi,
        [MarshalAs(UnmanagedType.LPWStr)] StringBuilder lpszDefaultName);

    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTGetSupportedBluetoothServicesViaBrowseAsync")]
    public static extern Int32 CTBTGetSupportedBluetoothServicesViaBrowseAsync(
        IntPtr hCTBluetoothDevice,
        PFNCTWINSOCKNOTIFYPROC pfnCTWinsockNotifyProc,
        Int32 lparamUserDataForCTWinsockNotifyProc);

    /// <summary>
    /// The pointer written through ppSupportedServicesArray refers to native memory;
    /// CTBTReleaseCTBluetoothServiceArray takes an IntPtr of that kind.
    /// </summary>
    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTGetSupportedBluetoothServicesViaBrowse")]
    public static extern Int32 CTBTGetSupportedBluetoothServicesViaBrowse(
        IntPtr hCTBluetoothDevice,
        ref IntPtr ppSupportedServicesArray);

    /// <summary>
    /// The Guid array is a raw pointer, so the caller lays out the 16-byte Guid values in unmanaged
    /// memory itself, for instance with Marshal.AllocHGlobal and Marshal.StructureToPtr per
    /// element.
    /// </summary>
    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTGetSupportedBluetoothServicesViaLookupAsync")]
    public static extern Int32 CTBTGetSupportedBluetoothServicesViaLookupAsync(
        IntPtr hCTBluetoothDevice,
        IntPtr pguidServicesToBeLookedUpArray,
        PFNCTWINSOCKNOTIFYPROC pfnCTWinsockNotifyProc,
        Int32 lparamUserDataForCTWinsockNotifyProc);

    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTGetSupportedBluetoothServicesViaLookup")]
    public static extern Int32 CTBTGetSupportedBluetoothServicesViaLookup(
        IntPtr hCTBluetoothDevice,
        IntPtr pguidServicesToBeLookedUpArray,
        ref IntPtr ppSupportedServicesArray);

    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTReleaseCTBluetoothServiceArray")]
    public static extern Int32 CTBTReleaseCTBluetoothServiceArray(IntPtr pServicesArray);

    /// <summary>
    /// The array pointer comes back through the ref argument in native memory;
    /// CTBTReleaseGuidBluetoothServices takes an IntPtr of the same kind.
    /// </summary>
    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTGetInstalledBluetoothServices")]
    public static extern Int32 CTBTGetInstalledBluetoothServices(
        IntPtr hCTBluetoothDevice,
        ref IntPtr ppguidInstalledServicesArray);

    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTReleaseGuidBluetoothServices")]
    public static extern Int32 CTBTReleaseGuidBluetoothServices(IntPtr pguidServicesArray);

    /// <summary>
    /// CharSet.Unicode makes wszPin 17 UTF-16 characters, 34 bytes, inline; ByValTStr keeps one
    /// slot for the null, so at most 16 characters survive marshalling. The nested device info is
    /// inline, so the PIN begins after its full marshalled size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct CTBLUETOOTHAUTHENTICATIONNOTIFYPROCDATA_Legacy
    {
        public CTBLUETOOTHDEVICEINFO ctbidi;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
        public string wszPin;
    }

    /// <summary>
    /// A callback gets this only as an IntPtr, so any change a handler makes to iRes reaches native
    /// memory only if written back with Marshal.StructureToPtr or Marshal.WriteInt32 at the field's
    /// offset.
    /// </summary>
    public struct CTBLUETOOTHAUTHENTICATIONNOTIFYPROCDATA_NumericComparison
    {
        public CTBLUETOOTHDEVICEINFO ctbidi;

        public uint ulNumericValue;

        public Int32 iRes;
    }

    /// <summary>
    /// Same uint backing and 0xFFFFFFFF Unknown value as CTWINSOCKNOTIFYPROCMSG; Legacy and
    /// NumericComparison are the only numbered messages.
    /// </summary>
    public enum CTBLUETOOTHAUTHENTICATIONNOTIFYPROCMSG : uint
    {
        CTBLUETOOTHAUTHENTICATIONNOTIFYPROCMSG_Legacy = 0,
        CTBLUETOOTHAUTHENTICATIONNOTIFYPROCMSG_NumericComparison = 1,
        CTBLUETOOTHAUTHENTICATIONNOTIFYPROCMSG_Unknown = unchecked((uint)(-1)),
    }

    /// <summary>
    /// Unlike the winsock callback this one returns an Int32 to its native caller; the StdCall
    /// thunk and delegate lifetime rules are the same.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate Int32 PFNCTBLUETOOTHAUTHENTICATIONNOTIFYPROC(
        CTBLUETOOTHAUTHENTICATIONNOTIFYPROCMSG msgCTBluetoothAuthenticationNotifyProc,
        IntPtr lparamCTBluetoothAuthenticationNotifyProcData,
        Int32 lparamUserData);

    /// <summary>
    /// Carries both callback kinds, each with its own Int32 user data; the address goes by value as
    /// its 8-byte struct, and both delegates must outlive the asynchronous operation.
    /// </summary>
    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTPairBluetoothDeviceAsync")]
    public static extern Int32 CTBTPairBluetoothDeviceAsync(
        CTBLUETOOTHADDRESS addressCTBluetooth,
        IntPtr hwndOwner,
        bool fRequireAuthentication,
        uint dwMITMProtection,
        PFNCTBLUETOOTHAUTHENTICATIONNOTIFYPROC pfnCTBluetoothAuthenticationNotifyProc,
        Int32 lparamUserDataForCTBluetoothAuthenticationNotifyProc,
        bool fProceedToConnectAfterPair,
        IntPtr pguidServicesToBeInstalledArray,
        PFNCTWINSOCKNOTIFYPROC pfnCTWinsockNotifyProc,
        Int32 lparamUserDataForCTWinsockNotifyProc);

    /// <summary>
    /// The synchronous form drops the winsock callback and its user data but keeps the
    /// authentication delegate, which must stay alive for the whole call.
    /// </summary>
    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTPairBluetoothDevice")]
    public static extern Int32 CTBTPairBluetoothDevice(
        CTBLUETOOTHADDRESS addressCTBluetooth,
        IntPtr hwndOwner,
        bool fRequireAuthentication,
        uint dwMITMProtection,
        PFNCTBLUETOOTHAUTHENTICATIONNOTIFYPROC pfnCTBluetoothAuthenticationNotifyProc,
        Int32 lparamUserDataForCTBluetoothAuthenticationNotifyProc,
        bool fProceedToConnectAfterPair,
        IntPtr pguidServicesToBeInstalledArray);

    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTConnectBluetoothDeviceAsync")]
    public static extern Int32 CTBTConnectBluetoothDeviceAsync(
        CTBLUETOOTHADDRESS addressCTBluetooth,
        IntPtr pguidServicesToBeInstalledArray,
        PFNCTWINSOCKNOTIFYPROC pfnCTWinsockNotifyProc,
        Int32 lparamUserDataForCTWinsockNotifyProc);

    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTConnectBluetoothDevice")]
    public static extern Int32 CTBTConnectBluetoothDevice(
        CTBLUETOOTHADDRESS addressCTBluetooth,
        IntPtr pguidServicesToBeInstalledArray);

    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTDisconnectBluetoothDeviceAsync")]
    public static extern Int32 CTBTDisconnectBluetoothDeviceAsync(
        CTBLUETOOTHADDRESS addressCTBluetooth,
        IntPtr pguidServicesToBeUninstalledArray,
        PFNCTWINSOCKNOTIFYPROC pfnCTWinsockNotifyProc,
        Int32 lparamUserDataForCTWinsockNotifyProc);

    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTDisconnectBluetoothDevice")]
    public static extern Int32 CTBTDisconnectBluetoothDevice(
        CTBLUETOOTHADDRESS addressCTBluetooth,
        IntPtr pguidServicesToBeUninstalledArray);

    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTUnpairBluetoothDeviceAsync")]
    public static extern Int32 CTBTUnpairBluetoothDeviceAsync(
        CTBLUETOOTHADDRESS addressCTBluetooth,
        PFNCTWINSOCKNOTIFYPROC pfnCTWinsockNotifyProc,
        Int32 lparamUserDataForCTWinsockNotifyProc);

    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTUnpairBluetoothDevice")]
    public static extern Int32 CTBTUnpairBluetoothDevice(CTBLUETOOTHADDRESS addressCTBluetooth);

    /// <summary>
    /// The service class Guid goes by value as a 16-byte struct; the handle comes back through
    /// phCTBluetoothRFComm and has the IntPtr type the send and close imports take.
    /// </summary>
    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTOpenBluetoothRFCommClient")]
    public static extern Int32 CTBTOpenBluetoothRFCommClient(
        bool fSynchronousOperation,
        CTBLUETOOTHADDRESS addressCTBluetooth,
        Guid guidServiceClassId,
        IntPtr hwndOwner,
        bool fRequireAuthentication,
        uint dwMITMProtection,
        PFNCTBLUETOOTHAUTHENTICATIONNOTIFYPROC pfnCTBluetoothAuthenticationNotifyProc,
        Int32 lparamUserDataForCTBluetoothAuthenticationNotifyProc,
        PFNCTWINSOCKNOTIFYPROC pfnCTWinsockNotifyProc,
        IntPtr lparamUserDataForCTWinsockNotifyProc,
        ref IntPtr phCTBluetoothRFComm);

    /// <summary>
    /// The two names are marshalled as null-terminated UTF-16 strings for the call only; the server
    /// handle comes back through phCTBluetoothRFComm like the client's.
    /// </summary>
    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTOpenBluetoothRFCommServer")]
    public static extern Int32 CTBTOpenBluetoothRFCommServer(
        bool fSynchronousOperation,
        Guid guidServiceClassId,
        [MarshalAs(UnmanagedType.LPWStr)] string lpszServiceInstanceName,
        [MarshalAs(UnmanagedType.LPWStr)] string lpszServiceComment,
        IntPtr hwndOwner,
        bool fRequireAuthentication,
        uint dwMITMProtection,
        PFNCTBLUETOOTHAUTHENTICATIONNOTIFYPROC pfnCTBluetoothAuthenticationNotifyProc,
        Int32 lparamUserDataForCTBluetoothAuthenticationNotifyProc,
        PFNCTWINSOCKNOTIFYPROC pfnCTWinsockNotifyProc,
        IntPtr lparamUserDataForCTWinsockNotifyProc,
        ref IntPtr phCTBluetoothRFComm);

    /// <summary>
    /// pBufDataToSend must remain a valid address for the call, so a managed byte array has to be
    /// pinned (fixed, or GCHandle.Alloc with Pinned) or copied to unmanaged memory first.
    /// </summary>
    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTSendDataViaBluetoothRFComm")]
    public static extern Int32 CTBTSendDataViaBluetoothRFComm(
        IntPtr hCTBluetoothRFComm,
        IntPtr pBufDataToSend,
        uint ulBufLenToSend);

    /// <summary>
    /// The three string senders all receive the text as LPWStr, so the marshaller always hands over
    /// UTF-16; they differ only in entry point and, for these two, the flag for the terminating
    /// null.
    /// </summary>
    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTSendUnicodeStringDataAsUnicodeStringDataViaBluetoothRFComm")]
    public static extern Int32 CTBTSendUnicodeStringDataAsUnicodeStringDataViaBluetoothRFComm(
        IntPtr hCTBluetoothRFComm,
        [MarshalAs(UnmanagedType.LPWStr)] string lpwszBufDataToSend,
        bool fAlsoSendTheTerminatingNull);

    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTSendUnicodeStringDataAsAnsiStringDataViaBluetoothRFComm")]
    public static extern Int32 CTBTSendUnicodeStringDataAsAnsiStringDataViaBluetoothRFComm(
        IntPtr hCTBluetoothRFComm,
        [MarshalAs(UnmanagedType.LPWStr)] string lpwszBufDataToSend,
        bool fAlsoSendTheTerminatingNull);

    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTSendUnicodeStringDataAsBinaryDataViaBluetoothRFComm")]
    public static extern Int32 CTBTSendUnicodeStringDataAsBinaryDataViaBluetoothRFComm(
        IntPtr hCTBluetoothRFComm,
        [MarshalAs(UnmanagedType.LPWStr)] string lpwszBufDataToSend);

    /// <summary>
    /// Takes the same handle type the RFComm open imports return through phCTBluetoothRFComm.
    /// </summary>
    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTCloseBluetoothRFComm")]
    public static extern Int32 CTBTCloseBluetoothRFComm(IntPtr hCTBluetoothRFComm);

    /// <summary>
    /// Mirrors CTBTStartupWinsock, writing its second error code through the ref argument.
    /// </summary>
    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTCleanupWinsock")]
    public static extern Int32 CTBTCleanupWinsock(ref Int32 piWSAErr);
    
    // Conversion routines
    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTConvertBinaryToStringW")]
    public static extern Int32 CTBTConvertBinaryToStringW(
        IntPtr lpbyArray,
        uint dwSize,
        Boolean fDelimiterNeeded,
        [MarshalAs(UnmanagedType.LPWStr)] StringBuilder lpwsz);

    /// <summary>
    /// The address goes by pointer through ref, and the text is written into the StringBuilder with
    /// no length argument, so its capacity must cover the whole output.
    /// </summary>
    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTConvertBluetoothAddressToString")]
    public static extern Int32 CTBTConvertBluetoothAddressToString(
        ref CTBLUETOOTHADDRESS pCTBluetoothAddress,
        [MarshalAs(UnmanagedType.LPWStr)] StringBuilder lpszCTBluetoothAddress);

    // Standard Bluetooth services
    public struct CTBLUETOOTHSERVICE
    {
        /// <summary>
        /// The Guid fields are pointers, not inline Guid values, so reading one takes
        /// Marshal.PtrToStructure on the pointer, and an IntPtr.Zero pointer cannot be dereferenced
        /// that way.
        /// </summary>
        public IntPtr pguidService;

        /// <summary>
        /// LPTStr is UTF-16 on Windows; reading the struct copies the pointed-to text into a
        /// managed string, and marshalling it out allocates a native copy.
        /// </summary>
        [MarshalAs(UnmanagedType.LPTStr)]
        public string lpszServiceName;

        public IntPtr pguidParentService;
    }

    /// <summary>
    /// Both arguments are ref, so each struct, string field included, is converted to native form
    /// for the call and copied back afterwards.
    /// </summary>
    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTCopyCTBluetoothService")]
    public static extern Int32 CTBTCopyCTBluetoothService(
        ref CTBLUETOOTHSERVICE pCTBluetoothServiceSrc,
        ref CTBLUETOOTHSERVICE pCTBluetoothServiceDest);

    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTReleaseCTBluetoothService")]
    public static extern Int32 CTBTReleaseCTBluetoothService(ref CTBLUETOOTHSERVICE pCTBluetoothService);

    /// <summary>
    /// Unlike the other buffer imports this one passes dwBufSize; keeping it equal to the
    /// StringBuilder's Capacity, e.g. new StringBuilder(256) with dwBufSize 256, keeps the size
    /// native code is told in step with the buffer supplied.
    /// </summary>
    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTGetServiceNameFromServiceGuid")]
    public static extern Int32 CTBTGetServiceNameFromServiceGuid(
        Guid guidService,
        uint dwBufSize,
        [MarshalAs(UnmanagedType.LPWStr)] StringBuilder lpszServiceNameBuf);

    /// <summary>
    /// Takes one Int32 mode and returns an Int32 status like the other imports.
    /// </summary>
    [DllImport("CTBT.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CTBTConfigureDebugMode")]
    public static extern Int32 CTBTConfigureDebugMode(Int32 iDebugMode);
}

/*
 * Declares the managed side of a native COM device-control interface, ICTHIDRpA, together with the
 * constants, enums and fixed-layout structs that cross it. There are no method bodies, so all
 * behaviour lives in the native object and the interop marshaler. Each method returns a raw uint
 * status and moves data through ref scalars, StringBuilders or IntPtr parameters that point at
 * unmanaged copies of the structs declared here. The generic device-control and general-control
 * get and set methods each pair a message enum with one IntPtr, and the message decides which
 * struct that pointer must hold. Notifications arrive through the PFNCTHIDRPANOTIFYPROC delegate,
 * tagged with a CTHIDRPANOTIFYPROCMSG value.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Reflection.Emit;

/// <summary>
/// Holds only nested types and const fields, so callers never need an instance; refer to members
/// through the class name, as in CTHIDRpALibrary.ICTHIDRpA or
/// CTHIDRpALibrary.DEFINITION_Flag_SetSingleAndApply. C# compiles every const into the calling
/// assembly at build time, so a changed value here reaches callers only after they are rebuilt.
/// </summary>
public class CTHIDRpALibrary 
{
    #region Imports

    #region General
    /// <summary>
    /// The runtime binds these methods by vtable slot, not by name. The first declaration takes the
    /// slot after IUnknown's QueryInterface, AddRef and Release, and each later one takes the next
    /// slot in order. Inserting, removing or reordering a declaration therefore sends every
    /// following call to a different native function, so new entries belong only at the end. The
    /// Guid must be the IID the native object answers to, or casting a COM object to this interface
    /// throws InvalidCastException.
    /// </summary>
    [ComImport]
    [Guid("66DE3850-3DBF-4FD7-956F-3B0E0A5AD56C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICTHIDRpA
    {
        /// <summary>
        /// PreserveSig hands back the native uint unchanged instead of turning a failure HRESULT
        /// into an exception, and every method in this interface carries it, so each caller has to
        /// test the result itself. The doc comments here treat ERROR_SUCCESS, which is 0, as the
        /// pass value. By its name, DEFINITION_CTHIDRpA_Interface_Version is the constant for
        /// dwInterfaceVersion, and dwFlag takes DEFINITION_CTHIDRpFlag_xxx bits ORed together, or 0
        /// for none.
        /// </summary>
        [PreserveSig]
        uint Initialize([In, MarshalAs(UnmanagedType.U4)] uint dwInterfaceVersion, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Both strings are marshaled as BSTRs that the marshaler allocates for the call and frees
        /// afterwards; a null string arrives as a null BSTR. Vendor, product, usage page and usage
        /// ID each travel as 16-bit ushort values. pdwDetailErrorCode is read and written, so set
        /// it first, for example to 0, and inspect it after the call alongside the return value. It
        /// is an int while the CTERROR_xxx constants are uint, so a comparison needs a cast, as in
        /// (uint)detail == CTERROR_BluetoothNotConnected.
        /// </summary>
        [PreserveSig]
        uint Open([In, MarshalAs(UnmanagedType.U2)] ushort usVendorID, [In, MarshalAs(UnmanagedType.U2)] ushort usProductID, [In, MarshalAs(UnmanagedType.BStr)] string lpcwszSerialNumber, [In, MarshalAs(UnmanagedType.U2)] ushort usUsagePage, [In, MarshalAs(UnmanagedType.U2)] ushort usUsageID, [In, MarshalAs(UnmanagedType.BStr)] string lpcszDeviceInstance, [In, Out, MarshalAs(UnmanagedType.I4)] ref int pdwDetailErrorCode, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// The marshaler hands the native side a wide-character buffer sized from the
        /// StringBuilder's Capacity, then copies the text back up to the first null. Create the
        /// builder with room first, for example new StringBuilder(256), and pass a ulBufLength that
        /// does not claim more room than the builder gives. ulBufLength is a ulong, so it goes
        /// across as 64 bits in 32-bit and 64-bit processes alike.
        /// </summary>
        [PreserveSig]
        uint GetProductString([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder lpwszProductStringBuf, [In, MarshalAs(UnmanagedType.U8)] ulong ulBufLength, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Eight status bytes come back, one per ref argument in order A to H; each is in/out, so
        /// start them at 0. Test each byte against the DEFINITION_GetSupportedCommands constants of
        /// the same letter. For example, a MaskA of 0x0C has bits 0x04 and 0x08 set, the
        /// GetBatteryStatus and GetFirmwareVersion entries, while (0x0C &amp; 0x01) == 0 rules out
        /// SetLedOnOff. Bit constants are declared only for masks A to E, so F to H can be read but
        /// not named here.
        /// </summary>
        [PreserveSig]
        uint GetSupportedCommands([In, Out] ref byte pbDataSupportedCommands_BitwiseMaskA, [In, Out] ref byte pbDataSupportedCommands_BitwiseMaskB, [In, Out] ref byte pbDataSupportedCommands_BitwiseMaskC, [In, Out] ref byte pbDataSupportedCommands_BitwiseMaskD, [In, Out] ref byte pbDataSupportedCommands_BitwiseMaskE, [In, Out] ref byte pbDataSupportedCommands_BitwiseMaskF, [In, Out] ref byte pbDataSupportedCommands_BitwiseMaskG, [In, Out] ref byte pbDataSupportedCommands_BitwiseMaskH, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// bDataFirmwareID picks which firmware to ask about, using the
        /// DEFINITION_GetFirmwareVersion_DataFirmwareID_xxx values 0x01 or 0x02. The version comes
        /// back split over three refs: a major byte, a minor byte and a 16-bit build number.
        /// Results of 2, 5 and 310 would be joined by the caller into 2.5.310. Both bytes therefore
        /// top out at 255 and the build at 65535.
        /// </summary>
        [PreserveSig]
        uint GetFirmwareVersion([In, MarshalAs(UnmanagedType.U1)] byte bDataFirmwareID, [In, Out] ref byte pbDataFirmwareVersionMajor, [In, Out] ref byte pbDataFirmwareVersionMinor, [In, Out] ref ushort pusDataFirmwareVersionBuild, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// The returned byte is 0 for unknown, 1 for off and 2 for on, per the
        /// DEFINITION_GetLedOnOffStatus_xxx constants. Testing it as a boolean would report an off
        /// LED (1) as lit, so compare it with the named constants instead.
        /// </summary>
        [PreserveSig]
        uint GetLedOnOffStatus([In, Out] ref byte pbDataLedOnOffStatus, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// 0 asks for the default state, 1 for off and 2 for on. A value made by converting a bool
        /// (false 0, true 1) would therefore request default or off and never on. Support for this
        /// call shows in GetSupportedCommands MaskA bit 0x01.
        /// </summary>
        [PreserveSig]
        uint SetLedOnOff([In, MarshalAs(UnmanagedType.U1)] byte bDataLedOnOff, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Five values come back at once: percentage, charging status and low-battery status as
        /// bytes, then millivolts and a raw reading as uints. Each has its own unknown marker among
        /// the DEFINITION_GetBatteryStatus_xxx constants: 0xFF (255) for the percentage, 0 for both
        /// status bytes and 0xFFFFFFFF for both uints. Check for these before displaying or doing
        /// arithmetic, or an unknown level shows as 255%.
        /// </summary>
        [PreserveSig]
        uint GetBatteryStatus([In, Out] ref byte pbDataBatteryLevelInPercentage, [In, Out] ref byte pbDataBatteryChargingStatus, [In, Out] ref byte pbDataLowBatteryStatus, [In, Out] ref uint pdwDataBatteryLevelInMillivolt, [In, Out] ref uint pdwDataBatteryLevelInRawValue, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// bDataModuleID names the module (DEFINITION_GetModuleMode_DataModuleID_xxx, where only
        /// 0x01 is declared). The mode byte comes back as 0 for unknown or as one of the two
        /// declared mode values, 1 or 2. The byte is in/out, so initialise it before the call.
        /// </summary>
        [PreserveSig]
        uint GetModuleMode([In, MarshalAs(UnmanagedType.U1)] byte bDataModuleID, [In, Out] ref byte pbDataModuleMode, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Takes the same module ID and the same 1 and 2 mode values as GetModuleMode. Unlike
        /// SetLedOnOff and SetAECOnOff, no 0 default value is declared for this call. Support shows
        /// in GetSupportedCommands MaskA bit 0x10, and reading the mode back shows in bit 0x20.
        /// </summary>
        [PreserveSig]
        uint SetModuleMode([In, MarshalAs(UnmanagedType.U1)] byte bDataModuleID, [In, MarshalAs(UnmanagedType.U1)] byte bDataModuleMode, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// The delegate is turned into a native stdcall function pointer for this call, but the
        /// runtime does not track that the native side kept it. Hold the delegate instance in a
        /// field for as long as it stays registered, or the garbage collector can reclaim it and a
        /// later notification jumps into freed memory. ppvInterruptTransferInputReportBuf is an
        /// IntPtr passed by value, so its [In, Out] changes nothing on the managed side: any data
        /// lands in memory the caller supplies, and the ushort ref carries a byte length both ways.
        /// </summary>
        [PreserveSig]
        uint RegisterNotificationCallback([In, MarshalAs(UnmanagedType.FunctionPtr)] PFNCTHIDRPANOTIFYPROC pfnCTHIDRpANotifyProc, [In, MarshalAs(UnmanagedType.SysInt)] IntPtr lparamUserData, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag, [In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr ppvInterruptTransferInputReportBuf, [In, Out, MarshalAs(UnmanagedType.U2)] ref ushort pusInterruptTransferInputReportByteLength);
        /// <summary>
        /// Pairs with RegisterNotificationCallback. The delegate kept alive for that registration
        /// can be dropped only after this call has returned success, since until then the native
        /// side may still hold its function pointer.
        /// </summary>
        [PreserveSig]
        uint UnregisterNotificationCallback([In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// No handle is passed, so it acts on whatever device this COM object opened through Open.
        /// The object therefore holds at most that one open device at a time, and opening a second
        /// one needs a second object.
        /// </summary>
        [PreserveSig]
        uint Close([In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Like Close, it takes only a flag word and works on the state held inside this COM
        /// object. Initialize is the call whose name it mirrors.
        /// </summary>
        [PreserveSig]
        uint Shutdown([In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Same byte encoding as the LED status: 0 unknown, 1 off, 2 on, per
        /// DEFINITION_GetAECOnOffStatus_xxx. Support shows in GetSupportedCommands MaskA bit 0x80.
        /// </summary>
        [PreserveSig]
        uint GetAECOnOffStatus([In, Out] ref byte pbDataAECOnOffStatus, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// 0 default, 1 off and 2 on, matching SetLedOnOff; support shows in GetSupportedCommands
        /// MaskA bit 0x40.
        /// </summary>
        [PreserveSig]
        uint SetAECOnOff([In, MarshalAs(UnmanagedType.U1)] byte bDataAECOnOff, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// A single in/out byte, with support shown in GetSupportedCommands MaskB bit 0x10. No
        /// range constants are declared for it here, unlike the float decibel values in
        /// GETDEVICECONTROLPARAM_GetMicBoostValue and GetMicBoostRange.
        /// </summary>
        [PreserveSig]
        uint GetMicBoostLevel([In, Out] ref byte pbDataMicBoostLevel, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Writes the same byte that GetMicBoostLevel reads; support shows in MaskB bit 0x08.
        /// </summary>
        [PreserveSig]
        uint SetMicBoostLevel([In, MarshalAs(UnmanagedType.U1)] byte bDataMicBoostLevel, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// pvReportBuf is raw unmanaged memory. Either allocate it with Marshal.AllocHGlobal, copy
        /// the bytes in with Marshal.Copy and free it afterwards, or pin a byte[] with
        /// GCHandle.Alloc(bytes, GCHandleType.Pinned) for the length of the call and free the
        /// handle after. ulBufSize is a ulong, so pass (ulong)bytes.Length.
        /// </summary>
        [PreserveSig]
        uint SetOutputReport([In, MarshalAs(UnmanagedType.SysInt)] IntPtr pvReportBuf, [In, MarshalAs(UnmanagedType.U8)] ulong ulBufSize, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Same buffer rules as SetOutputReport, but here the native side writes into the memory.
        /// Copy the bytes out with Marshal.Copy after a successful return and before freeing or
        /// unpinning the block. Pass the block's own byte count as ulBufSize.
        /// </summary>
        [PreserveSig]
        uint GetInputReport([In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr pvReportBuf, [In, MarshalAs(UnmanagedType.U8)] ulong ulBufSize, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Same StringBuilder rules as GetProductString: set a Capacity before the call and keep
        /// ulBufLength within it. ToString() then gives the text up to the first null the native
        /// side wrote.
        /// </summary>
        [PreserveSig]
        uint GetSerialNumberString([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder lpwszSerialNumberStringBuf, [In, MarshalAs(UnmanagedType.U8)] ulong ulBufLength, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Takes two separate buffers: the output bytes go in through pvSetOutputReportBuf, and
        /// pvGetInputReportBuf is filled. Each follows the IntPtr rules of SetOutputReport and
        /// GetInputReport. For example, a 64-byte command with a 64-byte reply needs two 64-byte
        /// blocks and passes 64UL for both sizes. The timeout, the retry count and the interval
        /// between retries are all uint values in milliseconds or counts, as their names state.
        /// </summary>
        [PreserveSig]
        uint SetOutputReportThenGetInterruptTransferInputReport([In, MarshalAs(UnmanagedType.SysInt)] IntPtr pvSetOutputReportBuf, [In, MarshalAs(UnmanagedType.U8)] ulong ulSetOutputReportBufSize, [In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr pvGetInputReportBuf, [In, MarshalAs(UnmanagedType.U8)] ulong ulGetInputReportBufSize, [In, MarshalAs(UnmanagedType.U4)] uint dwTimeOutToWaitForInterruptInMilliseconds, [In, MarshalAs(UnmanagedType.U4)] uint dwMaxNumRetriesForSetOutputReport, [In, MarshalAs(UnmanagedType.U4)] uint dwIntervalInMillisecondsBetweenRetriesForSetOutputReport, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// The byte is 0 unknown, 1 headphone or 2 microphone, per
        /// DEFINITION_GetHeadphoneMicrophoneJackState_xxx, and support shows in MaskB bit 0x04. It
        /// reads the default mode, whereas GetHeadphoneMicrophoneJackState reads the current one.
        /// </summary>
        [PreserveSig]
        uint GetHeadphoneMicrophoneJackDefaultState([In, Out] ref byte pbDataHeadphoneMicrophoneJackState, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Same encoding as the default-state call; support shows in MaskB bit 0x02.
        /// </summary>
        [PreserveSig]
        uint GetHeadphoneMicrophoneJackState([In, Out] ref byte pbDataHeadphoneMicrophoneJackState, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// 0 restores default, 1 selects headphone and 2 selects microphone, per
        /// DEFINITION_SetHeadphoneMicrophoneJackState_xxx; support shows in MaskB bit 0x01.
        /// </summary>
        [PreserveSig]
        uint SetHeadphoneMicrophoneJackState([In, MarshalAs(UnmanagedType.U1)] byte bDataHeadphoneMicrophoneJackState, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// lppcszDebugFriendlyName comes back pointing at the library's own constant string: read
        /// it with Marshal.PtrToStringUni and never free it.
        /// </summary>
        [PreserveSig]
        uint GetDebugInfoOfVT1728MELTAZOSCPQUERY_ParamType([In, MarshalAs(UnmanagedType.U4)] VT1728MELTAZOSCPQUERY_ParamType paramType, [In, Out, MarshalAs(UnmanagedType.SysInt)] ref IntPtr lppcszDebugFriendlyName, [In, Out, MarshalAs(UnmanagedType.U1)] ref byte pbCmd, [In, Out, MarshalAs(UnmanagedType.U1)] ref byte pbSubCmd, [In, Out, MarshalAs(UnmanagedType.U1)] ref byte pbModuleID, [In, Out, MarshalAs(UnmanagedType.U1)] ref byte pbCmdID, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Set paramType and paramSrcID before the call. flValue and bControlBitwiseMask come back
        /// filled. Test bControlBitwiseMask with
        /// DEFINITION_GetVT1728MeltazoSCPQueryParam_ControlBitwiseMask_xxx.
        /// </summary>
        [PreserveSig]
        uint GetVT1728MeltazoSCPQueryParam([In, Out] ref VT1728MELTAZOSCPQUERYPARAM pParam, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Set paramType before the call; flMin, flMax and flStep come back as floats. With 0, 100
        /// and 1, for example, there are 101 settable values. A caller can snap a value v to that
        /// grid with min + Math.Round((v - min) / step) * step, guarding against step == 0. The
        /// range struct has no source ID field, so one request cannot ask for a per-source range.
        /// </summary>
        [PreserveSig]
        uint GetVT1728MeltazoSCPQueryRange([In, Out] ref VT1728MELTAZOSCPQUERYRANGE pParam, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// msgGetDeviceControl decides which struct lparam points at; the comment on each
        /// GETDEVICECONTROL_Msg member gives its name. Usual steps: allocate Marshal.SizeOf of that
        /// struct with Marshal.AllocHGlobal, write any request fields such as an index with
        /// Marshal.StructureToPtr, make the call, read back with Marshal.PtrToStructure, and free
        /// the block in a finally. The block must be at least as large as the struct the message
        /// names.
        /// </summary>
        [PreserveSig]
        uint GetDeviceControlParam([In, MarshalAs(UnmanagedType.U4)] GETDEVICECONTROL_Msg msgGetDeviceControl, [In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr lparam, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// ppwszDevicePath is a ref string marshaled as LPWStr. The marshaler passes a pointer to a
        /// pointer, turns the pointer that comes back into a managed string and frees that native
        /// string with CoTaskMemFree, so it must come from the COM task allocator. The three ushort
        /// refs return vendor ID, product ID and version number; set them, and the string, to
        /// initial values (the string may be null) before the call.
        /// </summary>
        [PreserveSig]
        uint GetProductAttributes([In, MarshalAs(UnmanagedType.U8)] ulong ulDeviceIndex, [In, Out, MarshalAs(UnmanagedType.LPWStr)] ref string ppwszDevicePath, [In, Out, MarshalAs(UnmanagedType.U2)] ref ushort pusVendorID, [In, Out, MarshalAs(UnmanagedType.U2)] ref ushort pusProductID, [In, Out, MarshalAs(UnmanagedType.U2)] ref ushort pusVersionNumber, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// The struct is 12 bytes: paramType, paramSrcID and flValue at offsets 0, 4 and 8. Those
        /// are the same offsets and types as the first three fields of VT1728MELTAZOSCPQUERYPARAM,
        /// so a value read with GetVT1728MeltazoSCPQueryParam can be copied field by field into
        /// this struct to be written back.
        /// </summary>
        [PreserveSig]
        uint SetVT1728I2CPassthroughSCPCommandParam([In] ref VT1728I2CPASSTHROUGHSCPCOMMANDPARAM pParam, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Same message-to-struct pattern as GetDeviceControlParam, except lparam only carries
        /// input. Marshal the filled struct with Marshal.StructureToPtr, make the call, then free
        /// the block. Structs with ByValArray fields, such as SETDEVICECONTROLPARAM_SetLocalStore,
        /// need their arrays allocated at the declared length first, or StructureToPtr cannot
        /// marshal them.
        /// </summary>
        [PreserveSig]
        uint SetDeviceControlParam([In, MarshalAs(UnmanagedType.U4)] SETDEVICECONTROL_Msg msgSetDeviceControl, [In, MarshalAs(UnmanagedType.SysInt)] IntPtr lparam, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Takes only a flag word, so the return value is the only result; it acts on the device
        /// this object has open.
        /// </summary>
        [PreserveSig]
        uint StartBatteryCharging([In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Counterpart to StartBatteryCharging, with the same flag-only signature.
        /// </summary>
        [PreserveSig]
        uint StopBatteryCharging([In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Support can be checked first through GetSupportedCommands MaskB bit 0x20,
        /// DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskB_ResetMicrocontroller.
        /// </summary>
        [PreserveSig]
        uint ResetMicrocontroller([In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// pvDescriptorData points at caller-owned unmanaged memory holding the descriptor bytes.
        /// bDescriptorLength and bDescriptorType are single bytes, so the length value cannot go
        /// above 255.
        /// </summary>
        [PreserveSig]
        uint SetUSBStringDescriptor([In, MarshalAs(UnmanagedType.U1)] byte bUsageID, [In, MarshalAs(UnmanagedType.U1)] byte bDescriptorLength, [In, MarshalAs(UnmanagedType.U1)] byte bDescriptorType, [In, MarshalAs(UnmanagedType.SysInt)] IntPtr pvDescriptorData, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// VT1728MELTAZOSCPQUERYPARAMCOLLECTION is only two uints, dwReserved then dwCount, 8 bytes
        /// in all. That header is what this declaration passes by reference, and dwCount is its
        /// only count field.
        /// </summary>
        [PreserveSig]
        uint GetVT1728MeltazoSCPQueryParamMultiple([In, Out] ref VT1728MELTAZOSCPQUERYPARAMCOLLECTION pParam, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Uses the same 8-byte header layout as the query collection,
        /// VT1728I2CPASSTHROUGHSCPCOMMANDPARAMCOLLECTION, passed with [In] by reference.
        /// </summary>
        [PreserveSig]
        uint SetVT1728I2CPassthroughSCPCommandParamMultiple([In] ref VT1728I2CPASSTHROUGHSCPCOMMANDPARAMCOLLECTION pParam, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Same lparam pattern as GetDeviceControlParam, keyed by GETGENERALCONTROL_Msg. The
        /// general-control structs declared here include CTHIDGENERALCONTROL_GetData (a BOOL cache
        /// flag then dwData1, 8 bytes), GETGENERALCONTROLPARAM_GetMacroKeyAssignment,
        /// GETGENERALCONTROLPARAM_GetLedV2Settings and CTHIDGENERALCONTROL_MacroKeyMap.
        /// </summary>
        [PreserveSig]
        uint GetGeneralControlParam([In, MarshalAs(UnmanagedType.U4)] GETGENERALCONTROL_Msg msgGetGeneralControl, [In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr lparam, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Input-only lparam keyed by SETGENERALCONTROL_Msg. The set-side general structs start
        /// with dwFlagForApplySettings, which takes the DEFINITION_Flag_xxx values 1, 2 or 3 to
        /// choose between applying at once and caching several settings before applying them
        /// together.
        /// </summary>
        [PreserveSig]
        uint SetGeneralControlParam([In, MarshalAs(UnmanagedType.U4)] SETGENERALCONTROL_Msg msgSetGeneralControl, [In, MarshalAs(UnmanagedType.SysInt)] IntPtr lparam, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Same StringBuilder capacity rules as GetProductString.
        /// </summary>
        [PreserveSig]
        uint GetManufacturerString([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder lpwszManufacturerStringBuf, [In, MarshalAs(UnmanagedType.U8)] ulong ulBufLength, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// ulStringIndex is a 64-bit index choosing the string; the buffer rules are those of
        /// GetProductString, and each index needs its own call.
        /// </summary>
        [PreserveSig]
        uint GetIndexedString([In, MarshalAs(UnmanagedType.U8)] ulong ulStringIndex, [Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder lpwszIndexedStringBuf, [In, MarshalAs(UnmanagedType.U8)] ulong ulBufLength, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Same unmanaged-buffer rules as SetOutputReport: pass a pinned or HGlobal block and its
        /// byte count as ulong.
        /// </summary>
        [PreserveSig]
        uint SetFeature([In, MarshalAs(UnmanagedType.SysInt)] IntPtr pvReportBuf, [In, MarshalAs(UnmanagedType.U8)] ulong ulBufSize, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Same rules as GetInputReport, with one addition: the block is both read and written, so
        /// any bytes a request needs must be in place before the call, and the reply is copied out
        /// after it.
        /// </summary>
        [PreserveSig]
        uint GetFeature([In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr pvReportBuf, [In, MarshalAs(UnmanagedType.U8)] ulong ulBufSize, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Sets up the non-V2 grouping structure on the block lparam points at. dwTarget is 0 or 1
        /// (DEFINITION_CreativeLEDTarget_LedPattern or LedSlotProfile), and dwIndexSlotProfile and
        /// patternLedGlobal matter for those two targets respectively. dwNumLedGroups is the count
        /// the later Fillup calls index into, 0 to dwNumLedGroups - 1. The uint and enum parameters
        /// without MarshalAs still go across as 4-byte values.
        /// </summary>
        [PreserveSig]
        uint AllocateLedGroupingPatternAndColour([In, MarshalAs(UnmanagedType.SysInt)] IntPtr lparam, uint dwTarget, uint dwIndexSlotProfile, CTLED_Pattern patternLedGlobal, uint dwNumLedGroups, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Fills one group entry; dwLedGroupIndex stays below the count given to Allocate.
        /// pdwLedIDArray points at dwNumLedInGroup uint LED IDs and pColourLayerArray at
        /// dwNumColourLayer CTColour entries, both in caller-owned unmanaged memory. A CTColour is
        /// 4 bytes (red, green, blue, alpha), so three layers take a 12-byte block and five LEDs a
        /// 20-byte one.
        /// </summary>
        [PreserveSig]
        uint FillupLedGroupingPatternAndColour([In, MarshalAs(UnmanagedType.SysInt)] IntPtr lparam, uint dwLedGroupIndex, uint dwNumLedInGroup, IntPtr pdwLedIDArray, CTLED_Pattern patternLedGlobal, uint dwNumColourLayer, IntPtr pColourLayerArray, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Releases what AllocateLedGroupingPatternAndColour set up on the same lparam. Pair each
        /// successful Allocate with one Deallocate after the structure's last use, on error paths
        /// too.
        /// </summary>
        [PreserveSig]
        uint DeallocateLedGroupingPatternAndColour([In, MarshalAs(UnmanagedType.SysInt)] IntPtr lparam, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);

        /// <summary>
        ///   <para>dwTarget: 0 - CTLED_PATTERN, 1 - CTLED_SLOT_PROFILE</para>
        ///   <para>dwIndexSlotProfile: Required if target is CTLED_SLOT_PROFILE.</para>
        ///   <para>patternLedGlobal: Required if target is CTLED_PATTERN. Global Pattern referenced for colour initialisation.</para>
        /// </summary>
        [PreserveSig]
        uint InitialiseLedColourStructure([In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr lparam, uint dwTarget, uint dwIndexSlotProfile, CTLED_Pattern patternLedGlobal, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Reads the group count back out of the structure lparam points at, through a ref uint
        /// that the marshaler copies back. That count bounds dwLedGroupIndex in the three Retrieve
        /// calls that follow.
        /// </summary>
        [PreserveSig]
        uint RetrieveNumLedGroupsFromColourStructure([In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr lparam, [In, Out, MarshalAs(UnmanagedType.U4)] ref uint dwNumLedGroups, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Unlike the V2 form, the result goes through an IntPtr passed by value. Pass the address
        /// of a 4-byte block, for example Marshal.AllocHGlobal(4), then read it with
        /// Marshal.ReadInt32 and cast to uint before freeing the block.
        /// </summary>
        [PreserveSig]
        uint RetrieveNumLedInGroupFromColourStructure([In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr lparam, [In, MarshalAs(UnmanagedType.U4)] uint dwLedGroupIndex, [In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr dwNumLedGroups, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// dwLedGroupIndex is declared as a pointer-sized IntPtr passed by value and dwLedIndex as
        /// a uint. dwLedID needs the address of a 4-byte caller block that receives the ID, read
        /// back as in RetrieveNumLedInGroupFromColourStructure.
        /// </summary>
        [PreserveSig]
        uint RetrieveNumLedGroupingFromColourStructure([In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr lparam, [In, MarshalAs(UnmanagedType.SysInt)] IntPtr dwLedGroupIndex, [In, MarshalAs(UnmanagedType.U4)] uint dwLedIndex, [In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr dwLedID, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// The count arrives through caller memory as in the calls above. It sizes the buffer
        /// handed to RetrieveLedColourFromColourStructure and bounds dwColourLayerIndex: with 3
        /// layers, the valid indexes are 0, 1 and 2.
        /// </summary>
        [PreserveSig]
        uint RetrieveNumLedColourLayersFromColourStructure([In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr lparam, [In, MarshalAs(UnmanagedType.U4)] uint dwLedGroupIndex, [In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr dwNumColourLayers, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// ColourLayers must point at caller memory with room for at least one CTColour, 4 bytes;
        /// read it with Marshal.PtrToStructure&lt;CTColour&gt;. dwColourLayerIndex stays below the
        /// count from RetrieveNumLedColourLayersFromColourStructure.
        /// </summary>
        [PreserveSig]
        uint RetrieveLedColourFromColourStructure([In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr lparam, [In, MarshalAs(UnmanagedType.U4)] uint dwLedGroupIndex, [In, MarshalAs(UnmanagedType.U4)] uint dwColourLayerIndex, [In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr ColourLayers, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Counterpart to InitialiseLedColourStructure on the same lparam; call it once reading is
        /// finished.
        /// </summary>
        [PreserveSig]
        uint ReleaseLedColourStructure([In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr lparam, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);

        /// <summary>
        /// Create dynamic object memory for LED v2 grouping pattern and colour that consists of predefined elements.
        /// </summary>
        /// <param name="lparam">CTHIDGENERALCONTROL_PATTERN_AND_COLOUR or other structure start pointer.</param>
        /// <param name="dwNumLedGroups">Number of LED groups.</param>
        /// <param name="dwFlag">Reserved.</param>
        /// <returns>ERROR_SUCCESS on PASS.</returns>
        [PreserveSig]
        uint AllocateLedV2GroupingPatternAndColour([In, MarshalAs(UnmanagedType.SysInt)] IntPtr lparam, uint dwNumLedGroups, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);

        /// <summary>
        /// Fillup the grouping and pattern and colour structure element content.
        /// 
        /// If pdwLedIDArray is NULL, it is treated as a single wildcard group.
        /// Wildcard group must be the only group on the array.
        /// Wildcard and actual groups are colour-exclusively controlled.
        /// Wildcard group is member of action slot; actual group is member of static slot.
        /// </summary>
        /// <param name="lparam">CTHIDGENERALCONTROL_PATTERN_AND_COLOUR or other structure start pointer.</param>
        /// <param name="dwLedGroupIndex">Array location to be filled.</param>
        /// <param name="dwNumLedInGroup">Number of LEDs in LED group array.</param>
        /// <param name="pdwLedIDArray">Pointer to LED group array array location to be filled. CTLED_Group: DWORD dwNumLedsInGroup, DWORD dwLedIDArray[].</param>
        /// <param name="patternLedGlobal">Globally shared Pattern ID.</param>
        /// <param name="dwNumColourLayer">Number of colour array to be filled. Array size to be allocated: DWORD dwNumColourLayers, CTColour pColourLayerArray[]. Select any respective CTLED_Pattern.CT_LED_PARAM_COLOUR_FLAG_xxx at CTLED_PARAMETER.dwFlag when doing AddLedProfileColourLayer().</param>
        /// <param name="pColourLayerArray">Pointer to colour array location to be filled.</param>
        /// <param name="dwFlag">Reserved.</param>
        /// <returns>ERROR_SUCCESS on PASS.</returns>
        [PreserveSig]
        uint FillupLedV2GroupingPatternAndColour([In, MarshalAs(UnmanagedType.SysInt)] IntPtr lparam, uint dwLedGroupIndex, uint dwNumLedInGroup, IntPtr pdwLedIDArray, CTLED_Pattern patternLedGlobal, uint dwNumColourLayer, IntPtr pColourLayerArray, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);

        /// <summary>
        /// Counterpart to AllocateLedV2GroupingPatternAndColour on the same lparam. Pair the V2
        /// allocate with this V2 release, not with the non-V2
        /// DeallocateLedGroupingPatternAndColour.
        /// </summary>
        [PreserveSig]
        uint DeallocateLedV2GroupingPatternAndColour([In, MarshalAs(UnmanagedType.SysInt)] IntPtr lparam, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);

        /// <summary>
        /// Initialise the grouping and pattern and colour structure.
        /// </summary>
        /// <param name="lparam">CTHIDGENERALCONTROL_PATTERN_AND_COLOUR or other structure start pointer.</param>
        /// <param name="dwFlag">Flags.</param>
        /// <returns>ERROR_SUCCESS on PASS.</returns>
        [PreserveSig]
        uint InitialiseLedV2ColourStructure([In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr lparam, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// The pattern comes back through a ref CTLED_Pattern that the marshaler treats as a 4-byte
        /// uint. Compare it with CTLED_Pattern_FollowGlobal (0xFFFFFFFE) and CTLED_Pattern_Unknown
        /// (0xFFFFFFFF) before treating it as one of the concrete patterns.
        /// </summary>
        [PreserveSig]
        uint RetrieveLedV2PatternOfGroupFromColourStructure([In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr lparam, [In, MarshalAs(UnmanagedType.U4)] uint dwLedGroupIndex, [In, Out] ref CTLED_Pattern pLedPattern, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// The V2 retrieve calls use ref uint outputs, so unlike the non-V2 IntPtr ones they need
        /// no separate unmanaged block. The count bounds dwLedGroupIndex for the V2 calls below.
        /// </summary>
        [PreserveSig]
        uint RetrieveNumLedV2GroupsFromColourStructure([In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr lparam, [In, Out, MarshalAs(UnmanagedType.U4)] ref uint dwNumLedGroups, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Gives the number of LEDs in one group, which bounds dwLedIndex in
        /// RetrieveLedV2IDFromColourStructure. A group of 4 LEDs has positions 0 to 3.
        /// </summary>
        [PreserveSig]
        uint RetrieveNumLedV2InGroupFromColourStructure([In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr lparam, [In, MarshalAs(UnmanagedType.U4)] uint dwLedGroupIndex, [In, Out] ref uint dwNumLedGroups, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Returns, through a ref uint, the ID stored at position dwLedIndex of group
        /// dwLedGroupIndex. Listing group g takes one call for each i from 0 to the count from
        /// RetrieveNumLedV2InGroupFromColourStructure minus one.
        /// </summary>
        [PreserveSig]
        uint RetrieveLedV2IDFromColourStructure([In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr lparam, [In, MarshalAs(UnmanagedType.U4)] uint dwLedGroupIndex, [In, MarshalAs(UnmanagedType.U4)] uint dwLedIndex, [In, Out] ref uint dwLedID, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// The layer count arrives through a ref uint and bounds dwColourLayerIndex in
        /// RetrieveLedV2ColourFromColourStructure.
        /// </summary>
        [PreserveSig]
        uint RetrieveNumLedV2ColourLayersFromColourStructure([In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr lparam, [In, MarshalAs(UnmanagedType.U4)] uint dwLedGroupIndex, [In, Out] ref uint dwNumColourLayers, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Unlike the other V2 retrieve calls, the output is still an IntPtr. Pass a caller block
        /// of at least one CTColour (4 bytes) and read it back with
        /// Marshal.PtrToStructure&lt;CTColour&gt;.
        /// </summary>
        [PreserveSig]
        uint RetrieveLedV2ColourFromColourStructure([In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr lparam, [In, MarshalAs(UnmanagedType.U4)] uint dwLedGroupIndex, [In, MarshalAs(UnmanagedType.U4)] uint dwColourLayerIndex, [In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr ColourLayers, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Counterpart to InitialiseLedV2ColourStructure on the same lparam.
        /// </summary>
        [PreserveSig]
        uint ReleaseLedV2ColourStructure([In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr lparam, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
        /// <summary>
        /// Same signature and delegate rules as RegisterNotificationCallback. If both registrations
        /// are active, keep each delegate alive on its own, since each registration hands over its
        /// own function pointer.
        /// </summary>
        [PreserveSig]
        uint RegisterDeviceChangeNotificationCallback([In, MarshalAs(UnmanagedType.FunctionPtr)] PFNCTHIDRPANOTIFYPROC pfnCTHIDRpANotifyProc, [In, MarshalAs(UnmanagedType.SysInt)] IntPtr lparamUserData, [In, MarshalAs(UnmanagedType.U4)] uint dwFlag, [In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr ppvInterruptTransferInputReportBuf, [In, Out, MarshalAs(UnmanagedType.U2)] ref ushort pusInterruptTransferInputReportByteLength);
        /// <summary>
        /// Counterpart to RegisterDeviceChangeNotificationCallback; only after it succeeds may the
        /// delegate kept for that registration be released.
        /// </summary>
        [PreserveSig]
        uint UnregisterDeviceChangeNotificationCallback([In, MarshalAs(UnmanagedType.U4)] uint dwFlag);
    }

    /// <summary>
    /// A plain decimal uint; by its name it is the value for Initialize's dwInterfaceVersion
    /// argument.
    /// </summary>
    public const uint DEFINITION_CTHIDRpA_Interface_Version = 65543;
    /// <summary>
    /// The four debug flags take the top four bits of a 32-bit flag word, 0x80000000 down to
    /// 0x10000000. The low bits stay free for flags such as
    /// DEFINITION_CTHIDRpFlag_ShowDebugStringForPolling. Combine them with |.
    /// </summary>
    public const uint DEFINITION_CTHIDRpFlag_ShowDebugMessageBoxForFailure = 0x80000000;
    public const uint DEFINITION_CTHIDRpFlag_ShowDebugMessageBoxForSuccess = 0x40000000;
    /// <summary>
    /// 0x80000000 | 0x40000000 gives 0xC0000000, both message-box cases.
    /// </summary>
    public const uint DEFINITION_CTHIDRpFlag_ShowDebugMessageBox = (DEFINITION_CTHIDRpFlag_ShowDebugMessageBoxForFailure | DEFINITION_CTHIDRpFlag_ShowDebugMessageBoxForSuccess);
    public const uint DEFINITION_CTHIDRpFlag_ShowDebugStringForFailure = 0x20000000;
    public const uint DEFINITION_CTHIDRpFlag_ShowDebugStringForSuccess = 0x10000000;
    /// <summary>
    /// 0x20000000 | 0x10000000 gives 0x30000000, both debug-string cases.
    /// </summary>
    public const uint DEFINITION_CTHIDRpFlag_ShowDebugString = (DEFINITION_CTHIDRpFlag_ShowDebugStringForFailure | DEFINITION_CTHIDRpFlag_ShowDebugStringForSuccess);
    /// <summary>
    /// All four top bits: 0xC0000000 | 0x30000000 = 0xF0000000. It does not include the polling
    /// flag, since 0xF0000000 &amp; 0x00000008 == 0, so that flag has to be ORed in separately.
    /// </summary>
    public const uint DEFINITION_CTHIDRpFlag_ShowDebug = (DEFINITION_CTHIDRpFlag_ShowDebugMessageBox | DEFINITION_CTHIDRpFlag_ShowDebugString);
    /// <summary>
    /// Sits in the low bits at 0x8, apart from the other debug flags.
    /// </summary>
    public const uint DEFINITION_CTHIDRpFlag_ShowDebugStringForPolling = 0x00000008;

    // For pbDataSupportedCommands_BitwiseMaskA.
    public const byte DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskA_SetLedOnOff = 0x01;
    /// <summary>
    /// Each MaskA bit stands for one command, so the byte can report all eight at once. 0xFF would
    /// mean every command listed in this block.
    /// </summary>
    public const byte DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskA_GetLedOnOffStatus = 0x02;
    public const byte DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskA_GetBatteryStatus = 0x04;
    public const byte DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskA_GetFirmwareVersion = 0x08;
    public const byte DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskA_SetModuleMode = 0x10;
    public const byte DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskA_GetModuleMode = 0x20;
    public const byte DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskA_SetAECOnOff = 0x40;
    public const byte DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskA_GetAECOnOffStatus = 0x80;
    // For pbDataSupportedCommands_BitwiseMaskB.
    public const byte DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskB_SetHeadphoneMicrophoneJackState = 0x01;
    /// <summary>
    /// MaskB declares bits 0x01 to 0x20 only; 0x40 and 0x80 have no constant.
    /// </summary>
    public const byte DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskB_GetHeadphoneMicrophoneJackState = 0x02;
    public const byte DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskB_GetHeadphoneMicrophoneJackDefaultState = 0x04;
    public const byte DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskB_SetMicrophoneBoostLevel = 0x08;
    public const byte DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskB_GetMicrophoneBoostLevel = 0x10;
    public const byte DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskB_ResetMicrocontroller = 0x20;
    // For pbDataSupportedCommands_BitwiseMaskC.
    public const byte DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskC_SetLedIntensity = 0x01;
    /// <summary>
    /// MaskC, like MaskB, names bits 0x01 to 0x20: three set/get/default triples, one for intensity
    /// and one for pulsation.
    /// </summary>
    public const byte DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskC_GetLedIntensity = 0x02;
    public const byte DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskC_GetDefaultLedIntensity = 0x04;
    public const byte DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskC_SetLedPulsation = 0x08;
    public const byte DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskC_GetLedPulsation = 0x10;
    public const byte DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskC_GetDefaultLedPulsation = 0x20;
    // For pbDataSupportedCommands_BitwiseMaskD.
    public const byte DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskD_SetLedCountdownTimer = 0x01;
    /// <summary>
    /// MaskD repeats MaskC's triple pattern for the countdown timer and LED mode, again in bits
    /// 0x01 to 0x20.
    /// </summary>
    public const byte DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskD_GetLedCountdownTimer = 0x02;
    public const byte DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskD_GetDefaultLedCountdownTimer = 0x04;
    public const byte DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskD_SetLedMode = 0x08;
    public const byte DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskD_GetLedMode = 0x10;
    public const byte DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskD_GetDefaultLedMode = 0x20;
    // For pbDataSupportedCommands_BitwiseMaskE.
    public const byte DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskE_SetXPlusMode = 0x01;
    /// <summary>
    /// MaskE names bits 0x01 to 0x08 only.
    /// </summary>
    public const byte DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskE_GetXPlusMode = 0x02;
    public const byte DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskE_GetDefaultXPlusMode = 0x04;
    public const byte DEFINITION_GetSupportedCommands_DataSupportedCommands_BitwiseMaskE_GetXPlusConfigurationString = 0x08;

    // For SetLedOnOff().
    public const byte DEFINITION_SetLedOnOff_DataLedOnOff_Default = 0x00;
    /// <summary>
    /// Off is 1, not 0, and On is 2; 0 means default, so these values cannot be built from a bool.
    /// </summary>
    public const byte DEFINITION_SetLedOnOff_DataLedOnOff_Off = 0x01;
    public const byte DEFINITION_SetLedOnOff_DataLedOnOff_On = 0x02;

    // For GetLedOnOffStatus().
    public const byte DEFINITION_GetLedOnOffStatus_DataLedOnOffStatus_Unknown = 0x00;
    /// <summary>
    /// Same 0/1/2 scheme as the setter above, with 0 read as unknown instead of default.
    /// </summary>
    public const byte DEFINITION_GetLedOnOffStatus_DataLedOnOffStatus_Off = 0x01;
    public const byte DEFINITION_GetLedOnOffStatus_DataLedOnOffStatus_On = 0x02;

    // For GetBatteryStatus().
    public const byte DEFINITION_GetBatteryStatus_DataBatteryLevelInPercentage_Unknown = 0xFF;
    /// <summary>
    /// The charging and low-battery bytes both use 0 for unknown, 1 for the negative state and 2
    /// for the positive one. The percentage's unknown marker is 0xFF instead, since 0 is a real
    /// percentage.
    /// </summary>
    public const byte DEFINITION_GetBatteryStatus_DataBatteryChargingStatus_Unknown = 0x00;
    public const byte DEFINITION_GetBatteryStatus_DataBatteryChargingStatus_NotCharging = 0x01;
    public const byte DEFINITION_GetBatteryStatus_DataBatteryChargingStatus_Charging = 0x02;
    public const byte DEFINITION_GetBatteryStatus_DataLowBatteryStatus_Unknown = 0x00;
    public const byte DEFINITION_GetBatteryStatus_DataLowBatteryStatus_NotLowBattery = 0x01;
    public const byte DEFINITION_GetBatteryStatus_DataLowBatteryStatus_LowBattery = 0x02;
    /// <summary>
    /// Both uint readings use 0xFFFFFFFF, the largest uint, as unknown, so test for it before any
    /// arithmetic on millivolts or raw values.
    /// </summary>
    public const uint DEFINITION_GetBatteryStatus_DataBatteryLevelInMillivolt_Unknown = 0xFFFFFFFF;
    public const uint DEFINITION_GetBatteryStatus_DataBatteryLevelInRawValue_Unknown = 0xFFFFFFFF;

    // For GetFirmwareVersion().
    public const byte DEFINITION_GetFirmwareVersion_DataFirmwareID_Conexant = 0x01;
    /// <summary>
    /// Firmware IDs start at 1; no 0 value is declared.
    /// </summary>
    public const byte DEFINITION_GetFirmwareVersion_DataFirmwareID_CSR = 0x02;

    // For SetModuleMode().
    public const byte DEFINITION_SetModuleMode_DataModuleID_CSRBC05 = 0x01;
    /// <summary>
    /// The set-side module mode values start at 1; 0 appears only among the get-side constants, as
    /// unknown.
    /// </summary>
    public const byte DEFINITION_SetModuleMode_DataModuleMode_CSRBC05Normal = 0x01;
    public const byte DEFINITION_SetModuleMode_DataModuleMode_CSRBC05DFU = 0x02;

    // For GetModuleMode().
    public const byte DEFINITION_GetModuleMode_DataModuleID_CSRBC05 = 0x01;
    /// <summary>
    /// 0 here means the mode could not be read; 1 and 2 match the SetModuleMode values.
    /// </summary>
    public const byte DEFINITION_GetModuleMode_DataModuleMode_CSRBC05Unknown = 0x00;
    public const byte DEFINITION_GetModuleMode_DataModuleMode_CSRBC05Normal = 0x01;
    public const byte DEFINITION_GetModuleMode_DataModuleMode_CSRBC05DFU = 0x02;

    // For SetAECOnOff().
    public const byte DEFINITION_SetAECOnOff_DataAECOnOff_Default = 0x00;
    /// <summary>
    /// Same 0 default, 1 off, 2 on layout as SetLedOnOff.
    /// </summary>
    public const byte DEFINITION_SetAECOnOff_DataAECOnOff_Off = 0x01;
    public const byte DEFINITION_SetAECOnOff_DataAECOnOff_On = 0x02;

    // For GetAECOnOffStatus().
    public const byte DEFINITION_GetAECOnOffStatus_DataAECOnOffStatus_Unknown = 0x00;
    /// <summary>
    /// Same 0 unknown, 1 off, 2 on layout as GetLedOnOffStatus.
    /// </summary>
    public const byte DEFINITION_GetAECOnOffStatus_DataAECOnOffStatus_Off = 0x01;
    public const byte DEFINITION_GetAECOnOffStatus_DataAECOnOffStatus_On = 0x02;

    // For SetHeadphoneMicrophoneJackState().
    public const byte DEFINITION_SetHeadphoneMicrophoneJackState_Default = 0x00;
    /// <summary>
    /// 0 default, 1 headphone, 2 microphone; the get-side constants use the same 1 and 2 values.
    /// </summary>
    public const byte DEFINITION_SetHeadphoneMicrophoneJackState_Headphone = 0x01;
    public const byte DEFINITION_SetHeadphoneMicrophoneJackState_Microphone = 0x02;
    // For GetHeadphoneMicrophoneJackState().
    public const byte DEFINITION_GetHeadphoneMicrophoneJackState_Unknown = 0x00;
    /// <summary>
    /// 0 unknown, 1 headphone, 2 microphone, matching the set-side numbers.
    /// </summary>
    public const byte DEFINITION_GetHeadphoneMicrophoneJackState_Headphone = 0x01;
    public const byte DEFINITION_GetHeadphoneMicrophoneJackState_Microphone = 0x02;

    #endregion

    #region SCP Stuff

    /// <summary>
    /// Marshaled as a stdcall function pointer, so native code calls it with that convention and
    /// receives the int it returns. lparamCTHIDRpANotifyProcData is only an IntPtr, so the handler
    /// must pick the struct to read with Marshal.PtrToStructure from the message. It should copy
    /// out what it needs before returning rather than keep the pointer. Exceptions should be caught
    /// inside the handler instead of being left to escape into the native caller.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate int PFNCTHIDRPANOTIFYPROC(CTHIDRPANOTIFYPROCMSG msgCTHIDRpANotifyProc, IntPtr lparamCTHIDRpANotifyProcData, IntPtr lparamUserData);

    /// <summary>
    /// Values fall into separate ranges: 0x00 to 0x36, then 0x1000, 0x1001, 0x3000 and 0x4000, then
    /// 0xFFFFFFFE and 0xFFFFFFFF. A handler can test the first range with msg &lt;=
    /// CTHIDRPANOTIFYPROCMSG_GeneralControlStatus_SetPerformanceActiveDpiPreset. Many members in it
    /// share their suffix with a CTHIDVT1728MELTAZODEVICECONTROLSTATUS_xxx or
    /// CTHIDDEVICECONTROLSTATUS_xxx struct declared below.
    /// </summary>
    public enum CTHIDRPANOTIFYPROCMSG : uint
    {
        // First set of messages are from individual commands.
        CTHIDRPANOTIFYPROCMSG_BatteryStatus = 0x00000000,
        /// <summary>
        /// Values in the first range are consecutive from 0x00 to 0x36, 55 members with no gaps.
        /// </summary>
        CTHIDRPANOTIFYPROCMSG_LedOnOffStatus = 0x00000001,
        CTHIDRPANOTIFYPROCMSG_HeadphoneMicrophoneJackStatus = 0x00000002,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoSCPQueryParamStatus = 0x00000003,
        /// <summary>
        /// From here to 0x1E the members sit between the MSG_ prefix and the struct names: for
        /// example SetButtonState here and the CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetButtonState
        /// struct share one suffix.
        /// </summary>
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetButtonState = 0x00000004,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetStereoDirectMode = 0x00000005,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetHeadphoneHighGainMode = 0x00000006,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_RestoreDefault = 0x00000007,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetMicBoostValue = 0x00000008,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_Set96kHzSPDIFInPassthroughMode = 0x00000009,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetSpeakersConfig = 0x0000000A,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_GetSpeakersConfigAvailable = 0x0000000B,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetLocalStore = 0x0000000C,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetSPDIFOutDirectMode = 0x0000000D,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetJackState = 0x0000000E,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_RestoreProfile = 0x0000000F,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetActiveProfile = 0x00000010,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetAudioPromptControl = 0x00000011,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetVoiceFXPresetID = 0x00000012,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetPowerAdapterWattageMode = 0x00000013,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetFeatureMask = 0x00000014,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetVoiceFXPreviewState = 0x00000015,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetDeviceDisplayTime = 0x00000016,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetActiveSpeakersModel = 0x00000017,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetActiveSpeakersPreset = 0x00000018,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceRelayControlStatus_SetDeviceMode = 0x00000019,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceRelayControlStatus_SetDeviceConnectionState = 0x0000001A,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceRelayControlStatus_SetDeviceReverbEffectStrength = 0x0000001B,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetProfileInfo = 0x0000001C,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_InstallAddon = 0x0000001D,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetSpeakersHRTFMode = 0x0000001E,
        /// <summary>
        /// 0x1F to 0x23 switch to the GeneralControlStatus naming, then 0x24 returns to the VT1728
        /// device-control names.
        /// </summary>
        CTHIDRPANOTIFYPROCMSG_GeneralControlStatus_SetLedIntensity = 0x0000001F,
        CTHIDRPANOTIFYPROCMSG_GeneralControlStatus_SetLedPulsation = 0x00000020,
        CTHIDRPANOTIFYPROCMSG_GeneralControlStatus_SetLedCountdownTimer = 0x00000021,
        CTHIDRPANOTIFYPROCMSG_GeneralControlStatus_SetLedMode = 0x00000022,
        CTHIDRPANOTIFYPROCMSG_GeneralControlStatus_SetXPlusMode = 0x00000023,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetActiveSpeakersOutputTarget = 0x00000024,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetAutoSleepMode = 0x00000025,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetCustomEQControl = 0x00000026,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetCustomEQControlState = 0x00000027,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_ResetCustomEQControl = 0x00000028,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetCustomEQControlPresetID = 0x00000029,
        /// <summary>
        /// 0x2A to 0x2F cover the Creative LED settings; SetCreativeLedState and
        /// SetCreativeLedColour have matching CTHIDDEVICECONTROLSTATUS_xxx structs.
        /// </summary>
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetCreativeLedState = 0x0000002A,
        CTHIDRPANOTIFYPROCMSG_DeviceControlStatus_SetCreativeLedActiveSlot = 0x0000002B,
        CTHIDRPANOTIFYPROCMSG_DeviceControlStatus_SetCreativeLedPattern = 0x0000002C,
        CTHIDRPANOTIFYPROCMSG_DeviceControlStatus_SetCreativeLedPatternTiming = 0x0000002D,
        CTHIDRPANOTIFYPROCMSG_DeviceControlStatus_SetCreativeLedPatternDirection = 0x0000002E,
        CTHIDRPANOTIFYPROCMSG_DeviceControlStatus_SetCreativeLedColour = 0x0000002F,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_CopyProfile = 0x00000030,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SwapProfile = 0x00000031,
        CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetProfileName = 0x00000032,
        CTHIDRPANOTIFYPROCMSG_DeviceControlStatus_SetCreativeLedSlotProfileName = 0x00000033,
        /// <summary>
        /// The last first-range members, 0x34 to 0x36, are general-control statuses for LED v2
        /// settings and the DPI preset.
        /// </summary>
        CTHIDRPANOTIFYPROCMSG_GeneralControlStatus_SetLedV2ProfileParameters = 0x00000034,
        CTHIDRPANOTIFYPROCMSG_GeneralControlStatus_SetLedV2SettingParameters = 0x00000035,
        CTHIDRPANOTIFYPROCMSG_GeneralControlStatus_SetPerformanceActiveDpiPreset = 0x00000036,

        // Second set of messages are returned as a result of RegisterNotificationCallback().
        CTHIDRPANOTIFYPROCMSG_NeedToCloseAndOpenAgain = 0x00001000,
        /// <summary>
        /// 0x1001 follows 0x1000 directly; together they open the second set.
        /// </summary>
        CTHIDRPANOTIFYPROCMSG_DeviceInUseByOthers = 0x00001001,
        /// <summary>
        /// Removal and arrival sit at 0x3000 and 0x4000, apart from 0x1000 and 0x1001, so a range
        /// test on the first set never picks them up.
        /// </summary>
        CTHIDRPANOTIFYPROCMSG_DeviceRemoveComplete = 0x00003000,
        CTHIDRPANOTIFYPROCMSG_DeviceArrival = 0x00004000,

        // Third type of message sent when pbDataInputReportBuf is not NULL to provide unsolicited in-band input report in GetInputReport(), SetOutputReportThenGetInterruptTransferInputReport().
        CTHIDRPANOTIFYPROCMSG_ReceiveInputReportDataViaInterruptTransfer = 0xFFFFFFFE,

        // Fourth set of messages.
        CTHIDRPANOTIFYPROCMSG_Unknown = 0xFFFFFFFF
    };

    #region Definition of VT1728MELTAZOSCPQUERY_ParamType

    /// <summary>
    /// Values run consecutively from 0 (AECEnable) to 155 (Treble), with 156 as the end marker. A
    /// loop such as for (uint t = 0; t &lt; 156; t++) visits each parameter type once, and Unknown
    /// (0xFFFFFFFF) lies outside it. The enum goes to the native side as a 4-byte number, so
    /// renumbering any member changes which parameter a request names.
    /// </summary>
    public enum VT1728MELTAZOSCPQUERY_ParamType : uint
    {
        /// <summary>
        /// The AEC block is 0 to 3, an enable followed by three delay settings.
        /// </summary>
        VT1728MELTAZOSCPQUERY_ParamType_AECEnable = 0,
        VT1728MELTAZOSCPQUERY_ParamType_AECReferenceDelay = 1,
        VT1728MELTAZOSCPQUERY_ParamType_AECSystemReferenceDelay = 2,
        VT1728MELTAZOSCPQUERY_ParamType_AECAutoReferenceDelayEnable = 3,
        /// <summary>
        /// Noise reduction takes 4 and 5 and voice focus 6 to 9, each an enable followed by its
        /// settings.
        /// </summary>
        VT1728MELTAZOSCPQUERY_ParamType_NoiseReductionEnable = 4,
        VT1728MELTAZOSCPQUERY_ParamType_NoiseReductionStrength = 5,
        VT1728MELTAZOSCPQUERY_ParamType_VoiceFocusEnable = 6,
        VT1728MELTAZOSCPQUERY_ParamType_VoiceFocusMicDistance = 7,
        VT1728MELTAZOSCPQUERY_ParamType_VoiceFocusWedgeAngle = 8,
        VT1728MELTAZOSCPQUERY_ParamType_VoiceFocusSourceAngle = 9,
        /// <summary>
        /// The VoiceFX block runs from 10 (enable) to 18, three formant frequencies then four
        /// modulation and depth values.
        /// </summary>
        VT1728MELTAZOSCPQUERY_ParamType_VoiceFXEnable = 10,
        VT1728MELTAZOSCPQUERY_ParamType_VoiceFXFormant1Freq = 11,
        VT1728MELTAZOSCPQUERY_ParamType_VoiceFXFormant2Freq = 12,
        VT1728MELTAZOSCPQUERY_ParamType_VoiceFXFormant3Freq = 13,
        VT1728MELTAZOSCPQUERY_ParamType_VoiceFXPitchModulation = 14,
        VT1728MELTAZOSCPQUERY_ParamType_VoiceFXEnvelopeModulation = 15,
        VT1728MELTAZOSCPQUERY_ParamType_VoiceFXPitchVariability = 16,
        VT1728MELTAZOSCPQUERY_ParamType_VoiceFXQuiverDepth = 17,
        VT1728MELTAZOSCPQUERY_ParamType_VoiceFXContourDepth = 18,
        /// <summary>
        /// MicEQEnable at 19 heads the mic equalizer block that the next three groups of eight
        /// fill.
        /// </summary>
        VT1728MELTAZOSCPQUERY_ParamType_MicEQEnable = 19,
        /// <summary>
        /// The mic equalizer uses three blocks of eight consecutive values, so band b's gain,
        /// centre frequency and bandwidth are 20 + b, 28 + b and 36 + b. Band 3, for example, is
        /// 23, 31 and 39.
        /// </summary>
        VT1728MELTAZOSCPQUERY_ParamType_MicEQGain0 = 20,
        VT1728MELTAZOSCPQUERY_ParamType_MicEQGain1 = 21,
        VT1728MELTAZOSCPQUERY_ParamType_MicEQGain2 = 22,
        VT1728MELTAZOSCPQUERY_ParamType_MicEQGain3 = 23,
        VT1728MELTAZOSCPQUERY_ParamType_MicEQGain4 = 24,
        VT1728MELTAZOSCPQUERY_ParamType_MicEQGain5 = 25,
        VT1728MELTAZOSCPQUERY_ParamType_MicEQGain6 = 26,
        VT1728MELTAZOSCPQUERY_ParamType_MicEQGain7 = 27,
        VT1728MELTAZOSCPQUERY_ParamType_MicEQCenterFreq0 = 28,
        VT1728MELTAZOSCPQUERY_ParamType_MicEQCenterFreq1 = 29,
        VT1728MELTAZOSCPQUERY_ParamType_MicEQCenterFreq2 = 30,
        VT1728MELTAZOSCPQUERY_ParamType_MicEQCenterFreq3 = 31,
        VT1728MELTAZOSCPQUERY_ParamType_MicEQCenterFreq4 = 32,
        VT1728MELTAZOSCPQUERY_ParamType_MicEQCenterFreq5 = 33,
        VT1728MELTAZOSCPQUERY_ParamType_MicEQCenterFreq6 = 34,
        VT1728MELTAZOSCPQUERY_ParamType_MicEQCenterFreq7 = 35,
        VT1728MELTAZOSCPQUERY_ParamType_MicEQBandwidth0 = 36,
        VT1728MELTAZOSCPQUERY_ParamType_MicEQBandwidth1 = 37,
        VT1728MELTAZOSCPQUERY_ParamType_MicEQBandwidth2 = 38,
        VT1728MELTAZOSCPQUERY_ParamType_MicEQBandwidth3 = 39,
        VT1728MELTAZOSCPQUERY_ParamType_MicEQBandwidth4 = 40,
        VT1728MELTAZOSCPQUERY_ParamType_MicEQBandwidth5 = 41,
        VT1728MELTAZOSCPQUERY_ParamType_MicEQBandwidth6 = 42,
        VT1728MELTAZOSCPQUERY_ParamType_MicEQBandwidth7 = 43,
        /// <summary>
        /// Mic smart-volume takes 44 and 45, and the mic reverb enable and preset 46 and 47.
        /// </summary>
        VT1728MELTAZOSCPQUERY_ParamType_MicSVMEnable = 44,
        VT1728MELTAZOSCPQUERY_ParamType_MicSVMStrength = 45,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbEnable = 46,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbPreset = 47,
        /// <summary>
        /// Per-mic reverb settings come in pairs, Mic1 then Mic2, at 48/49, 50/51 and 52/53. These
        /// pair with VT1728MELTAZOSCPQUERY_SourceID, where Mic1 is 0 and Mic2 is 1.
        /// </summary>
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbLevelMic1 = 48,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbLevelMic2 = 49,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbPanMic1 = 50,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbPanMic2 = 51,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbEffectSendMic1 = 52,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbEffectSendMic2 = 53,
        /// <summary>
        /// 54 and 55 select between dual-mic end-firing and a mono mic.
        /// </summary>
        VT1728MELTAZOSCPQUERY_ParamType_DualMicEndFiringEnable = 54,
        VT1728MELTAZOSCPQUERY_ParamType_MonoMicSelect = 55,
        /// <summary>
        /// The detailed reverb parameters run without gaps from 56 to 86.
        /// </summary>
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbRoomLevel = 56,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbRoomHF = 57,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbRoomLF = 58,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbDecayTime = 59,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbHFDecayRatio = 60,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbLFDecayRatio = 61,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbReflectLevel = 62,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbReflectDelay = 63,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbReverbLevel = 64,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbReverbDelay = 65,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbSize = 66,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbDiffusion = 67,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbAirAbsorptionHF = 68,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbDecayTimeScale = 69,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbDecayHFLimit = 70,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbReflectLevelScale = 71,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbReflectDelayScale = 72,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbReverbScale = 73,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbReverbDelayScale = 74,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbHFCutoff = 75,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbLFCutoff = 76,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbDetuneRate = 77,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbDetuneDepth = 78,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbEchoDepth = 79,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbEchoRate = 80,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbDetuneRateScale = 81,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbEchoRateScale = 82,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbReflectPanAzimuth = 83,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbReflectPanDiverge = 84,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbReverbPanAzimuth = 85,
        VT1728MELTAZOSCPQUERY_ParamType_MicReverbReverbPanDivert = 86,
        /// <summary>
        /// Playback processing starts at 87, each enable followed by its strength, level or mode.
        /// </summary>
        VT1728MELTAZOSCPQUERY_ParamType_CMSS3DEnable = 87,
        VT1728MELTAZOSCPQUERY_ParamType_CMSS3DImmersion = 88,
        VT1728MELTAZOSCPQUERY_ParamType_DialogPlusEnable = 89,
        VT1728MELTAZOSCPQUERY_ParamType_DialogPlusStrength = 90,
        VT1728MELTAZOSCPQUERY_ParamType_SVMEnable = 91,
        VT1728MELTAZOSCPQUERY_ParamType_SVMStrength = 92,
        VT1728MELTAZOSCPQUERY_ParamType_SVMMode = 93,
        VT1728MELTAZOSCPQUERY_ParamType_CrystalizerEnable = 94,
        VT1728MELTAZOSCPQUERY_ParamType_CrystalizerLevel = 95,
        /// <summary>
        /// GraphicEQEnable is 96 and the preamp gain 97; the ten bands follow.
        /// </summary>
        VT1728MELTAZOSCPQUERY_ParamType_GraphicEQEnable = 96,
        VT1728MELTAZOSCPQUERY_ParamType_GraphicEQPreampGain = 97,
        /// <summary>
        /// Graphic equalizer band b (0 to 9) is 98 + b, so band 9 is 107.
        /// </summary>
        VT1728MELTAZOSCPQUERY_ParamType_GraphicEQBand0Gain = 98,
        VT1728MELTAZOSCPQUERY_ParamType_GraphicEQBand1Gain = 99,
        VT1728MELTAZOSCPQUERY_ParamType_GraphicEQBand2Gain = 100,
        VT1728MELTAZOSCPQUERY_ParamType_GraphicEQBand3Gain = 101,
        VT1728MELTAZOSCPQUERY_ParamType_GraphicEQBand4Gain = 102,
        VT1728MELTAZOSCPQUERY_ParamType_GraphicEQBand5Gain = 103,
        VT1728MELTAZOSCPQUERY_ParamType_GraphicEQBand6Gain = 104,
        VT1728MELTAZOSCPQUERY_ParamType_GraphicEQBand7Gain = 105,
        VT1728MELTAZOSCPQUERY_ParamType_GraphicEQBand8Gain = 106,
        VT1728MELTAZOSCPQUERY_ParamType_GraphicEQBand9Gain = 107,
        /// <summary>
        /// Bass management and bass-boost settings occupy 108 to 117, including four speaker-size
        /// pairs at 113 to 116.
        /// </summary>
        VT1728MELTAZOSCPQUERY_ParamType_BassManagementEnable = 108,
        VT1728MELTAZOSCPQUERY_ParamType_BassManagementCrossoverFrequency = 109,
        VT1728MELTAZOSCPQUERY_ParamType_XBassCrossoverFrequency = 110,
        VT1728MELTAZOSCPQUERY_ParamType_XBassEnable = 111,
        VT1728MELTAZOSCPQUERY_ParamType_XBassStrength = 112,
        VT1728MELTAZOSCPQUERY_ParamType_BassManagementSpeakerSizeFrontLeftAndFrontRight = 113,
        VT1728MELTAZOSCPQUERY_ParamType_BassManagementSpeakerSizeFrontCenterAndLFE = 114,
        VT1728MELTAZOSCPQUERY_ParamType_BassManagementSpeakerSizeRearLeftAndRearRight = 115,
        VT1728MELTAZOSCPQUERY_ParamType_BassManagementSpeakerSizeSideLeftAndSideRight = 116,
        VT1728MELTAZOSCPQUERY_ParamType_SubWooferBoost = 117,
        /// <summary>
        /// 118 and 119 are the speaker-EQ and calibrator-centre-EQ enables that head the calibrator
        /// block.
        /// </summary>
        VT1728MELTAZOSCPQUERY_ParamType_SpeakerEQEnable = 118,
        VT1728MELTAZOSCPQUERY_ParamType_CalibratorCenterEQEnable = 119,
        /// <summary>
        /// Level, inverse and delay each cover the same eight channels in the same order: Left,
        /// Right, Center, Subwoofer, RearLeft, RearRight, SideLeft, SideRight. Channel c (0 to 7)
        /// is therefore 120 + c, 128 + c and 136 + c, and Center, c = 2, has its delay at 138.
        /// </summary>
        VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelLevelLeft = 120,
        VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelLevelRight = 121,
        VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelLevelCenter = 122,
        VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelLevelSubwoofer = 123,
        VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelLevelRearLeft = 124,
        VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelLevelRearRight = 125,
        VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelLevelSideLeft = 126,
        VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelLevelSideRight = 127,
        VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelInverseLeft = 128,
        VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelInverseRight = 129,
        VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelInverseCenter = 130,
        VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelInverseSubwoofer = 131,
        VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelInverseRearLeft = 132,
        VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelInverseRearRight = 133,
        VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelInverseSideLeft = 134,
        VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelInverseSideRight = 135,
        VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelDelayLeft = 136,
        VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelDelayRight = 137,
        VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelDelayCenter = 138,
        VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelDelaySubwoofer = 139,
        VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelDelayRearLeft = 140,
        VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelDelayRearRight = 141,
        VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelDelaySideLeft = 142,
        VT1728MELTAZOSCPQUERY_ParamType_CalibratorChannelDelaySideRight = 143,
        /// <summary>
        /// Global playback controls follow the calibrator block: master volume 144, mute 145 and
        /// then configuration values up to 155.
        /// </summary>
        VT1728MELTAZOSCPQUERY_ParamType_MasterVolume = 144,
        VT1728MELTAZOSCPQUERY_ParamType_MasterMute = 145,
        VT1728MELTAZOSCPQUERY_ParamType_SpeakerEQBypassGain = 146,
        VT1728MELTAZOSCPQUERY_ParamType_CalibratorHeadroom = 147,
        VT1728MELTAZOSCPQUERY_ParamType_SpeakerConfiguration = 148,
        VT1728MELTAZOSCPQUERY_ParamType_LineNoiseReductionEnable = 149,
        VT1728MELTAZOSCPQUERY_ParamType_DolbyDigitalDecoderDynamicRange = 150,
        VT1728MELTAZOSCPQUERY_ParamType_OptionalSpeakerConfig = 151,
        VT1728MELTAZOSCPQUERY_ParamType_SVMPlusMode = 152,
        VT1728MELTAZOSCPQUERY_ParamType_CMSS3DMode = 153,
        VT1728MELTAZOSCPQUERY_ParamType_Bass = 154,
        VT1728MELTAZOSCPQUERY_ParamType_Treble = 155,
        /// <summary>
        /// Not a parameter: it equals the number of parameter types, 156, and bounds loops over
        /// them.
        /// </summary>
        VT1728MELTAZOSCPQUERY_ParamType_ReservedAsMarkerForEndOfParamType = 156,
        /// <summary>
        /// Outside the 0 to 156 range, so it can serve as an unset value that no real parameter
        /// uses.
        /// </summary>
        VT1728MELTAZOSCPQUERY_ParamType_Unknown = 0xFFFFFFFF
    };

    /// <summary>
    /// NotApplicable, Playback and Mic1 all equal 0, so the native side cannot tell them apart.
    /// Enum.ToString on 0 may print any of the three names, and a switch can list only one of them
    /// as a case. Mic2 is 1, matching the Mic1/Mic2 pairs in the parameter types.
    /// </summary>
    public enum VT1728MELTAZOSCPQUERY_SourceID : uint
    {
        VT1728MELTAZOSCPQUERY_SourceID_NotApplicable = 0x00000000,
        VT1728MELTAZOSCPQUERY_SourceID_Playback = 0x00000000,
        VT1728MELTAZOSCPQUERY_SourceID_Mic1 = 0x00000000,
        VT1728MELTAZOSCPQUERY_SourceID_Mic2 = 0x00000001,
        VT1728MELTAZOSCPQUERY_SourceID_Unknown = 0xFFFFFFFF
    };

    #endregion

    #region Definition of VT1728_SCP Device Control

    /// <summary>
    /// 12 bytes in all: paramType at 0, paramSrcID at 4 and flValue at 8. The enum fields cross as
    /// 4-byte unsigned values and the float as a 4-byte single.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct VT1728I2CPASSTHROUGHSCPCOMMANDPARAM
    {
        [MarshalAs(UnmanagedType.U4)]
        public VT1728MELTAZOSCPQUERY_ParamType paramType;

        [MarshalAs(UnmanagedType.U4)]
        public VT1728MELTAZOSCPQUERY_SourceID paramSrcID;

        [MarshalAs(UnmanagedType.R4)]
        public float flValue;
    };

    #region Definition of VT1728MELTAZODEVICECONTROLSTATUS

    /// <summary>
    /// On and Press share 0x01, so a state byte of 1 alone cannot tell them apart. DoublePress is
    /// 0x02.
    /// </summary>
    public const byte DEFINITION_ButtonState_Off = 0x00;
    public const byte DEFINITION_ButtonState_On = 0x01;
    public const byte DEFINITION_ButtonState_Press = 0x01;
    public const byte DEFINITION_ButtonState_DoublePress = 0x02;

    /// <summary>
    /// Jack presence is a plain 0/1 byte.
    /// </summary>
    public const byte DEFINITION_JackState_NotPresent = 0x00;
    public const byte DEFINITION_JackState_Present = 0x01;

    /// <summary>
    /// The mode bytes from here to AutoSleepMode all use 0 for off and 1 for on, unlike the 0/1/2
    /// scheme of the older set calls near the top of the file.
    /// </summary>
    public const byte DEFINITION_StereoDirectMode_Off = 0x00;
    public const byte DEFINITION_StereoDirectMode_On = 0x01;

    public const byte DEFINITION_HeadphoneHighGainMode_Off = 0x00;
    public const byte DEFINITION_HeadphoneHighGainMode_On = 0x01;

    public const byte DEFINITION_PowerAdapterWattageMode_Normal = 0x00;
    public const byte DEFINITION_PowerAdapterWattageMode_High = 0x01;

    public const byte DEFINITION_SpeakersHRTFMode_Off = 0x00;
    public const byte DEFINITION_SpeakersHRTFMode_On = 0x01;

    public const byte DEFINITION_AutoSleepMode_Off = 0x00;
    public const byte DEFINITION_AutoSleepMode_On = 0x01;

    /// <summary>
    /// Bits, so targets combine: LineOut plus Headphone is 0x1 | 0x4 = 0x5. Test one with (mask
    /// &amp; DEFINITION_SpeakersOutputTargetBitwiseMask_Headphone) != 0.
    /// </summary>
    public const uint DEFINITION_SpeakersOutputTargetBitwiseMask_LineOut = 0x00000001;
    public const uint DEFINITION_SpeakersOutputTargetBitwiseMask_PowerAmplifierOut = 0x00000002;
    public const uint DEFINITION_SpeakersOutputTargetBitwiseMask_Headphone = 0x00000004;

    /// <summary>
    /// Release is 0 and Request 1, carried in the bType byte of the SetControlPermission structs.
    /// </summary>
    public const byte DEFINITION_ControlPermission_Release = 0x00;
    public const byte DEFINITION_ControlPermission_Request = 0x01;

    /// <summary>
    /// Another 0/1 byte state, carried in bState of the 96kHz passthrough structs.
    /// </summary>
    public const byte DEFINITION_96kHzSPDIFInPassthroughMode_Off = 0x00;
    public const byte DEFINITION_96kHzSPDIFInPassthroughMode_On = 0x01;
    /// <summary>
    /// Bits 0x1, 0x2 and 0x4, so an availability mask of 0x7 lists all three.
    /// LastNonHeadphoneConfiguration sits alone in the top bit, 0x80000000, well clear of them.
    /// </summary>
    public const uint DEFINITION_SpeakersConfiguration_Headphone = 0x00000001;
    public const uint DEFINITION_SpeakersConfiguration_2Dot0 = 0x00000002;
    public const uint DEFINITION_SpeakersConfiguration_5Dot1 = 0x00000004;
    public const uint DEFINITION_SpeakersConfiguration_LastNonHeadphoneConfiguration = 0x80000000;

    /// <summary>
    /// Codes held as floats, not bits: 0 to 12 go up in steps of one, then 15 and 16, with 13 and
    /// 14 not declared. Whole numbers of this size are exact in a float, so == against these
    /// constants is reliable for values built from them.
    /// </summary>
    public const float DEFINITION_OptionalSpeakersConfiguration_Headphone = 0.0f;
    public const float DEFINITION_OptionalSpeakersConfiguration_2Dot0 = 1.0f;
    public const float DEFINITION_OptionalSpeakersConfiguration_2Dot1 = 2.0f;
    public const float DEFINITION_OptionalSpeakersConfiguration_3Dot0 = 3.0f;
    public const float DEFINITION_OptionalSpeakersConfiguration_3Dot1 = 4.0f;
    public const float DEFINITION_OptionalSpeakersConfiguration_4Dot0 = 5.0f;
    public const float DEFINITION_OptionalSpeakersConfiguration_4Dot1 = 6.0f;
    public const float DEFINITION_OptionalSpeakersConfiguration_5Dot0 = 7.0f;
    public const float DEFINITION_OptionalSpeakersConfiguration_5Dot1 = 8.0f;
    public const float DEFINITION_OptionalSpeakersConfiguration_6Dot0 = 9.0f;
    public const float DEFINITION_OptionalSpeakersConfiguration_6Dot1 = 10.0f;
    public const float DEFINITION_OptionalSpeakersConfiguration_7Dot0 = 11.0f;
    public const float DEFINITION_OptionalSpeakersConfiguration_7Dot1 = 12.0f;
    public const float DEFINITION_OptionalSpeakersConfiguration_MonoCenter = 15.0f;
    public const float DEFINITION_OptionalSpeakersConfiguration_MonoRight = 16.0f;
    /// <summary>
    /// An ID for the bDataID field of the local-store structs; 0x02 is the only one declared.
    /// </summary>
    public const byte DEFINITION_LocalStoreDataID_LongestSpeakerDistance = 0x02;

    /// <summary>
    /// 0/1 byte, carried in bState of the SPDIF direct-mode structs.
    /// </summary>
    public const byte DEFINITION_SPDIFOutDirectMode_Off = 0x00;
    public const byte DEFINITION_SPDIFOutDirectMode_On = 0x01;

    /// <summary>
    /// 0 turns prompts off; 1 and 2 are the two on-modes. DevAudioPromptCtrl mirrors these three
    /// values.
    /// </summary>
    public const byte DEFINITION_AudioPromptControl_Off = 0x00;
    public const byte DEFINITION_AudioPromptControl_On_ToneAndVoice = 0x01;
    public const byte DEFINITION_AudioPromptControl_On_ToneOnly = 0x02;

    /// <summary>
    /// A uint enum built from the byte constants above, so its members hold 0, 1 and 2. The bState
    /// fields are bytes, so a cast such as (byte)DevAudioPromptCtrl.ENABLE_ALL_AUDIO_PROMPS is
    /// needed to store a member there.
    /// </summary>
    public enum DevAudioPromptCtrl : uint
    {
        /// <summary>
        /// Same value as DEFINITION_AudioPromptControl_Off, 0.
        /// </summary>
        DISABLE_ALL_AUDIO_PROMPS = DEFINITION_AudioPromptControl_Off,
        ENABLE_ALL_AUDIO_PROMPS = DEFINITION_AudioPromptControl_On_ToneAndVoice,
        OTHER_ON_DEMAND_PROMPTS_ONLY = DEFINITION_AudioPromptControl_On_ToneOnly
    };

    /// <summary>
    /// Feature group (DEVICECONTROLPARAMCODE) and mask (RP_SETPARAMDATACLASS) pairs passed to
    /// HIDControl.IsFeatureAvailable: audio prompts are group 4 bit 0x1, auto-sleep group 1 bit
    /// 0x80000000.
    /// </summary>
    public enum DEVICECONTROLPARAMCODE : uint
    {
        GetConfigData = 1,
        GetSupportedAudioPromptControl = 4
    };

    /// <summary>
    /// The members are copies of two feature-mask bits. DEVICE_CTRL is 0x00000001, from
    /// FeatureBitwiseMask4, and DEVICE_CONFIG_CTRL is 0x80000000, from FeatureBitwiseMask1. Each
    /// only means something when tested against the mask of its own group, since 0x1 names a
    /// different feature in every group.
    /// </summary>
    public enum RP_SETPARAMDATACLASS : uint
    {
        /// <summary>
        /// Equals 0x00000001, the AudioPromptControl bit of mask group 4.
        /// </summary>
        DEVICE_CTRL = DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask4_AudioPromptControl,
        /// <summary>
        /// Equals 0x80000000, the AutoSleepMode bit of mask group 1.
        /// </summary>
        DEVICE_CONFIG_CTRL = DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_AutoSleepMode
    };

#pragma warning disable 169
    /// <summary>
    /// The TypeBitwiseMask values (0x01, 0x02) are bits, one per type, while the TypeID values
    /// (0x00, 0x01) are indexes. Type ID n lines up with mask bit 1 &lt;&lt; n, so Megaphone is ID
    /// 1 and bit 0x02.
    /// </summary>
    public const byte DEFINITION_VoiceFXPresetFeatureBitwiseMask_PreviewEnable = 0x01;
    public const byte DEFINITION_VoiceFXPresetTypeBitwiseMask_Recording = 0x01;
    public const byte DEFINITION_VoiceFXPresetTypeBitwiseMask_Megaphone = 0x02;
    public const byte DEFINITION_VoiceFXPresetTypeID_Recording = 0x00;
    public const byte DEFINITION_VoiceFXPresetTypeID_Megaphone = 0x01;
    /// <summary>
    /// Preview state is a 0/1 byte, used with a bTypeID in the preview-state structs.
    /// </summary>
    public const byte DEFINITION_VoiceFXPreviewState_Off = 0x00;
    public const byte DEFINITION_VoiceFXPreviewState_On = 0x01;
#pragma warning restore 169

    /// <summary>
    /// Bits for the two masks of GETDEVICECONTROLPARAM_GetBatteryStatus; a status of 0x03 reports
    /// low battery and charging together.
    /// </summary>
    public const byte DEFINITION_BatteryStatusBitwiseMask_LowBattery = 0x01;
    public const byte DEFINITION_BatteryStatusBitwiseMask_Charging = 0x02;

    /// <summary>
    /// 0/1 values, although the CustomEQ state structs hold them in a uint, dwState.
    /// </summary>
    public const byte DEFINITION_CustomEQControlState_Off = 0x00;
    public const byte DEFINITION_CustomEQControlState_On = 0x01;

    /// <summary>
    /// The values for every dwTarget field in the Creative LED structs: 0 pattern, 1 slot profile.
    /// dwIndexSlotProfile only matters for 1.
    /// </summary>
    public const uint DEFINITION_CreativeLEDTarget_LedPattern = 0x00000000;
    public const uint DEFINITION_CreativeLEDTarget_LedSlotProfile = 0x00000001;

    /// <summary>
    /// 0/1 values for the uint dwState of the Creative LED state structs.
    /// </summary>
    public const byte DEFINITION_CreativeLEDState_Off = 0x00;
    public const byte DEFINITION_CreativeLEDState_On = 0x01;

    /// <summary>
    /// 0 to 3 rank off to high; 0xFF asks for the default rather than a level. A level taken from
    /// user input therefore needs limiting to 0 to 3, or passing as 0xFF.
    /// </summary>
    public const byte DEFINITION_CTHIDGENERALCONTROL_State_LEDIntensity_Off = 0x00;
    public const byte DEFINITION_CTHIDGENERALCONTROL_State_LEDIntensity_Low = 0x01;
    public const byte DEFINITION_CTHIDGENERALCONTROL_State_LEDIntensity_Medium = 0x02;
    public const byte DEFINITION_CTHIDGENERALCONTROL_State_LEDIntensity_High = 0x03;
    public const byte DEFINITION_CTHIDGENERALCONTROL_State_LEDIntensity_Default = 0xFF;

    /// <summary>
    /// Same 0 to 3 plus 0xFF layout as the intensity constants.
    /// </summary>
    public const byte DEFINITION_CTHIDGENERALCONTROL_State_LEDPulsation_Off = 0x00;
    public const byte DEFINITION_CTHIDGENERALCONTROL_State_LEDPulsation_Low = 0x01;
    public const byte DEFINITION_CTHIDGENERALCONTROL_State_LEDPulsation_Medium = 0x02;
    public const byte DEFINITION_CTHIDGENERALCONTROL_State_LEDPulsation_High = 0x03;
    public const byte DEFINITION_CTHIDGENERALCONTROL_State_LEDPulsation_Default = 0xFF;

    /// <summary>
    /// Mode starts at 1; no 0 is declared, so a zeroed byte is not a valid mode.
    /// </summary>
    public const byte DEFINITION_CTHIDGENERALCONTROL_State_LEDMode_Auto = 0x01;
    public const byte DEFINITION_CTHIDGENERALCONTROL_State_LEDMode_Manual = 0x02;
    public const byte DEFINITION_CTHIDGENERALCONTROL_State_LEDMode_Default = 0xFF;

    /// <summary>
    /// 0/1 with 0xFF as default, the same default marker as the other general-control states.
    /// </summary>
    public const byte DEFINITION_CTHIDGENERALCONTROL_State_XPlusMode_Off = 0x00;
    public const byte DEFINITION_CTHIDGENERALCONTROL_State_XPlusMode_On = 0x01;
    public const byte DEFINITION_CTHIDGENERALCONTROL_State_XPlusMode_Default = 0xFF;

    /// <summary>
    /// Preset numbers 0, 1 and 4 to 9; 2 and 3 are not declared. 0xFF again means default.
    /// </summary>
    public const byte DEFINITION_CTHIDGENERALCONTROL_State_LEDV2Preset_AllOff = 0x00;
    public const byte DEFINITION_CTHIDGENERALCONTROL_State_LEDV2Preset_AllOn = 0x01;
    public const byte DEFINITION_CTHIDGENERALCONTROL_State_LEDV2Preset_RainbowWaveUp = 0x04;
    public const byte DEFINITION_CTHIDGENERALCONTROL_State_LEDV2Preset_RainbowWaveDown = 0x05;
    public const byte DEFINITION_CTHIDGENERALCONTROL_State_LEDV2Preset_RainbowWaveRight = 0x06;
    public const byte DEFINITION_CTHIDGENERALCONTROL_State_LEDV2Preset_RainbowWaveLeft = 0x07;
    public const byte DEFINITION_CTHIDGENERALCONTROL_State_LEDV2Preset_RainbowSpiralClockwise = 0x08;
    public const byte DEFINITION_CTHIDGENERALCONTROL_State_LEDV2Preset_RainbowSpiralAnticlockwise = 0x09;
    public const byte DEFINITION_CTHIDGENERALCONTROL_State_LEDV2Preset_Default = 0xFF;

    /// <summary>
    /// 0/1 master switch for LED v2, carried in the uint dwMasterLedState fields.
    /// </summary>
    public const byte DEFINITION_CTHIDGENERALCONTROL_State_LEDV2Master_Off = 0x00;
    public const byte DEFINITION_CTHIDGENERALCONTROL_State_LEDV2Master_On = 0x01;
    
    /// <summary>
    /// The 2 and 3 values are the numbers in their own names; 0 disables.
    /// </summary>
    public const byte DEFINITION_CTHIDGENERALCONTROL_PerformanceLiftOffDistance_Disabled = 0x00;
    public const byte DEFINITION_CTHIDGENERALCONTROL_PerformanceLiftOffDistance_2mm = 0x02;
    public const byte DEFINITION_CTHIDGENERALCONTROL_PerformanceLiftOffDistance_3mm = 0x03;

    /// <summary>
    /// Disabled is 0 and the only on-value is 0x80, the top bit of the byte.
    /// </summary>
    public const byte DEFINITION_CTHIDGENERALCONTROL_PerformanceAngleSnapping_Disabled = 0x00;
    public const byte DEFINITION_CTHIDGENERALCONTROL_PerformanceAngleSnapping_5Degree = 0x80;

    /// <summary>
    /// 0/1 state for the custom key and button function setting.
    /// </summary>
    public const byte DEFINITION_CTHIDGENERALCONTROL_State_CustomFunctionKeyAndButton_Disabled = 0x00;
    public const byte DEFINITION_CTHIDGENERALCONTROL_State_CustomFunctionKeyAndButton_Enabled = 0x01;

    /// <summary>
    /// These go in dwFlagForApplySettings. SetMultipleAndApply equals SetSingleAndApply |
    /// SetMultipleButDoNotApply (1 | 2 = 3). To batch three settings, send the first two with 2 and
    /// the last with 3, which the struct comments describe as applying the cached two together with
    /// the third.
    /// </summary>
    public const uint DEFINITION_Flag_SetSingleAndApply = 0x00000001;
    public const uint DEFINITION_Flag_SetMultipleButDoNotApply = 0x00000002;
    public const uint DEFINITION_Flag_SetMultipleAndApply = 0x00000003;
    
    /// <summary>
    /// Bits in bControlBitwiseMask: 0x01 blocks setting, 0x02 blocks getting and 0x04 marks
    /// display-only. Test each with &amp;; a mask of 0x03 has both blocking bits set.
    /// </summary>
    public const byte DEFINITION_GetVT1728MeltazoSCPQueryParam_ControlBitwiseMask_NotAllowedToSet = 0x01;
    public const byte DEFINITION_GetVT1728MeltazoSCPQueryParam_ControlBitwiseMask_NotAllowedToGet = 0x02;
    public const byte DEFINITION_GetVT1728MeltazoSCPQueryParam_ControlBitwiseMask_ForDisplayOnly = 0x04; // Means NotAllowedToSet + NotAllowedToGet.

    /// <summary>
    /// 2 bytes, bType then bIndex. This and the structs down to SetVoiceFXPreviewState share their
    /// suffix with CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_xxx members.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDVT1728MELTAZODEVICECONTROLSTATUS_RestoreProfile
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bType;

        [MarshalAs(UnmanagedType.U1)]
        public byte bIndex;
    };

    /// <summary>
    /// A single byte, so Marshal.SizeOf gives 1.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDVT1728MELTAZODEVICECONTROLSTATUS_Set96kHzSPDIFInPassthroughMode
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bState;
    };

    /// <summary>
    /// Same 2-byte layout as the RestoreProfile status struct above.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetActiveProfile
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bType;

        [MarshalAs(UnmanagedType.U1)]
        public byte bIndex;
    };

    /// <summary>
    /// One uint, 4 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetActiveSpeakersModel
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwSpeakersModelID;
    };

    /// <summary>
    /// One uint carrying the same bits as DEFINITION_SpeakersOutputTargetBitwiseMask_xxx.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetActiveSpeakersOutputTarget
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwSpeakersOutputTargetBitwiseMask; // Please refer to DEFINITION_SpeakersOutputTargetBitwiseMask_xxx.
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetActiveSpeakersPreset
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwSpeakersPresetID;
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetAudioPromptControl
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bState;
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetAutoSleepMode
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bState;
    };

    /// <summary>
    /// 2 bytes: the button ID then its state, with the state values among
    /// DEFINITION_ButtonState_xxx.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetButtonState
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bButtonID;

        [MarshalAs(UnmanagedType.U1)]
        public byte bButtonState;
    };

    /// <summary>
    /// One byte, using DEFINITION_ControlPermission_Release or _Request.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetControlPermission
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bType;
    };

    /// <summary>
    /// The state is a 4-byte uint here, although the values are the 0/1
    /// DEFINITION_CreativeLEDState_xxx constants.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetCreativeLedState
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwState;
    };

    /// <summary>
    /// 24 bytes: three uints at 0, 4 and 8, a 4-byte BOOL at 12, the float at 16 and dwPresetID at
    /// 20. Because of the BOOL the struct is not blittable, so use Marshal.SizeOf rather than
    /// sizeof for its native size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetCustomEQControl
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwType;

        [MarshalAs(UnmanagedType.U4)]
        public uint dwSubType;

        [MarshalAs(UnmanagedType.U4)]
        public uint dwBandIndex;

        [MarshalAs(UnmanagedType.Bool)]
        public bool fUndefined;

        [MarshalAs(UnmanagedType.R4)]
        public float flLevelDB;

        [MarshalAs(UnmanagedType.U4)]
        public uint dwPresetID;
    };

    /// <summary>
    /// 8 bytes: dwType then dwPreset.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetCustomEQControlPresetID
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwType;

        [MarshalAs(UnmanagedType.U4)]
        public uint dwPreset;
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetCustomEQControlState
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwState;
    };

    /// <summary>
    /// One 8-byte signed value, so the struct is 8 bytes with nothing before it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetDeviceDisplayTime
    {
        [MarshalAs(UnmanagedType.I8)]
        public long llTime;
    };

    /// <summary>
    /// 12 bytes: bFeatureMaskID at 0, then 3 padding bytes, then the 8-byte SETFEATUREMASK at 4,
    /// aligned to its uint fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetFeatureMask
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bFeatureMaskID;

        [MarshalAs(UnmanagedType.Struct)]
        public SETFEATUREMASK maskFeature;
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetHeadphoneHighGainMode
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bState;
    };

    /// <summary>
    /// 2 bytes: jack ID then jack state.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetJackState
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bJackID;

        [MarshalAs(UnmanagedType.U1)]
        public byte bJackState;
    };

    /// <summary>
    /// 264 bytes: bDataID at 0, 3 padding bytes, the 4-byte BOOL at 4, then 255 data bytes from 8,
    /// rounded up to a multiple of 4. bDataArray must have exactly 255 elements when the struct is
    /// marshaled to native memory.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetLocalStore
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bDataID;

        [MarshalAs(UnmanagedType.Bool)]
        public bool fDataArrayContainsData;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
        public byte[] bDataArray;
    };

    /// <summary>
    /// 8 bytes: the ushort mic mask at 0, 2 padding bytes and the float at 4. The mask uses
    /// DEFINITION_MicBitwiseMask_xxx, so 0x3 names both mics.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetMicBoostValue
    {
        [MarshalAs(UnmanagedType.U2)]
        public ushort wMicBitwiseMask;

        [MarshalAs(UnmanagedType.R4)]
        public float flValue;
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetPowerAdapterWattageMode
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bState;
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetSPDIFOutDirectMode
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bState;
    };

    /// <summary>
    /// One uint holding a DEFINITION_SpeakersConfiguration_xxx value.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetSpeakersConfig
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwSpeakersConfig;
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetSpeakersHRTFMode
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bState;
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetStereoDirectMode
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bState;
    };

    /// <summary>
    /// 4 bytes: bTypeID at 0, bGroupID at 1 and the ushort wPresetID at 2. The field order differs
    /// from the SETDEVICECONTROLPARAM_SetVoiceFXPresetID request struct, so values are copied by
    /// name, not by raw bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetVoiceFXPresetID
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bTypeID;

        [MarshalAs(UnmanagedType.U1)]
        public byte bGroupID;

        [MarshalAs(UnmanagedType.U2)]
        public ushort wPresetID;
    };

    /// <summary>
    /// 2 bytes: type ID then state.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetVoiceFXPreviewState
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bTypeID;

        [MarshalAs(UnmanagedType.U1)]
        public byte bState;
    };

    #endregion

    #region Definition of VT1728MELTAZODEVICECONTROL

    /// <summary>
    /// Bit n - 1 of this mask lines up with button ID n among the
    /// SETDEVICECONTROLPARAM_SetButton_ButtonID constants, so mask = 1u &lt;&lt; (id - 1). For
    /// example MicMute is mask 0x10 and ID 0x05, and Vxx is mask 0x80000 (bit 19) and ID 0x14 (20).
    /// </summary>
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetButton_ButtonBitwiseMask_XFi = 0x00000001;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetButton_ButtonBitwiseMask_Scout = 0x00000002;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetButton_ButtonBitwiseMask_DialogPlus = 0x00000004;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetButton_ButtonBitwiseMask_VoiceFocus = 0x00000008;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetButton_ButtonBitwiseMask_MicMute = 0x00000010;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetButton_ButtonBitwiseMask_BluetoothConnect = 0x00000020;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetButton_ButtonBitwiseMask_BluetoothCallPickup = 0x00000040;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetButton_ButtonBitwiseMask_MasterMute = 0x00000080;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetButton_ButtonBitwiseMask_NoiseReduction = 0x00000100;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetButton_ButtonBitwiseMask_MP3PlayPause = 0x00000200;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetButton_ButtonBitwiseMask_MP3PreviousTrack = 0x00000400;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetButton_ButtonBitwiseMask_MP3NextTrack = 0x00000800;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetButton_ButtonBitwiseMask_MP3PreviousFolder = 0x00001000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetButton_ButtonBitwiseMask_MP3NextFolder = 0x00002000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetButton_ButtonBitwiseMask_MP3VoicePlaybackStartStop = 0x00004000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetButton_ButtonBitwiseMask_MP3VoiceRecordStartStop = 0x00008000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetButton_ButtonBitwiseMask_CrystalVoice = 0x00010000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetButton_ButtonBitwiseMask_Megaphone = 0x00020000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetButton_ButtonBitwiseMask_Roar = 0x00040000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetButton_ButtonBitwiseMask_Vxx = 0x00080000;

    /// <summary>
    /// IDs run 0x01 to 0x14 without gaps, one per mask bit above.
    /// </summary>
    public const byte DEFINITION_SETDEVICECONTROLPARAM_SetButton_ButtonID_XFi = 0x01;
    public const byte DEFINITION_SETDEVICECONTROLPARAM_SetButton_ButtonID_Scout = 0x02;
    public const byte DEFINITION_SETDEVICECONTROLPARAM_SetButton_ButtonID_DialogPlus = 0x03;
    public const byte DEFINITION_SETDEVICECONTROLPARAM_SetButton_ButtonID_VoiceFocus = 0x04;
    public const byte DEFINITION_SETDEVICECONTROLPARAM_SetButton_ButtonID_MicMute = 0x05;
    public const byte DEFINITION_SETDEVICECONTROLPARAM_SetButton_ButtonID_BluetoothConnect = 0x06;
    public const byte DEFINITION_SETDEVICECONTROLPARAM_SetButton_ButtonID_BluetoothCallPickup = 0x07;
    public const byte DEFINITION_SETDEVICECONTROLPARAM_SetButton_ButtonID_MasterMute = 0x08;
    public const byte DEFINITION_SETDEVICECONTROLPARAM_SetButton_ButtonID_NoiseReduction = 0x09;
    public const byte DEFINITION_SETDEVICECONTROLPARAM_SetButton_ButtonID_MP3PlayPause = 0x0A;
    public const byte DEFINITION_SETDEVICECONTROLPARAM_SetButton_ButtonID_MP3PreviousTrack = 0x0B;
    public const byte DEFINITION_SETDEVICECONTROLPARAM_SetButton_ButtonID_MP3NextTrack = 0x0C;
    public const byte DEFINITION_SETDEVICECONTROLPARAM_SetButton_ButtonID_MP3PreviousFolder = 0x0D;
    public const byte DEFINITION_SETDEVICECONTROLPARAM_SetButton_ButtonID_MP3NextFolder = 0x0E;
    public const byte DEFINITION_SETDEVICECONTROLPARAM_SetButton_ButtonID_MP3VoicePlaybackStartStop = 0x0F;
    public const byte DEFINITION_SETDEVICECONTROLPARAM_SetButton_ButtonID_MP3VoiceRecordStartStop = 0x10;
    public const byte DEFINITION_SETDEVICECONTROLPARAM_SetButton_ButtonID_CrystalVoice = 0x11;
    public const byte DEFINITION_SETDEVICECONTROLPARAM_SetButton_ButtonID_Megaphone = 0x12;
    public const byte DEFINITION_SETDEVICECONTROLPARAM_SetButton_ButtonID_Roar = 0x13;
    public const byte DEFINITION_SETDEVICECONTROLPARAM_SetButton_ButtonID_Vxx = 0x14;

    /// <summary>
    /// Jack masks are bits 0x1 and 0x2.
    /// </summary>
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetJack_JackBitwiseMask_Headphone = 0x00000001;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetJack_JackBitwiseMask_AuxMic = 0x00000002;

    /// <summary>
    /// The IDs 1 and 2 agree with both the plain mask values and the button formula 1 &lt;&lt; (id
    /// - 1): 1 &lt;&lt; 0 = 1 and 1 &lt;&lt; 1 = 2.
    /// </summary>
    public const uint DEFINITION_SETDEVICECONTROLPARAM_SetJack_JackID_Headphone = 0x00000001;
    public const uint DEFINITION_SETDEVICECONTROLPARAM_SetJack_JackID_AuxMic = 0x00000002;

    /// <summary>
    /// The only factory-reset flag declared, carried in SETDEVICECONTROLPARAM_FactoryReset.dwFlag.
    /// </summary>
    public const uint DEFINITION_FactoryReset_General = 0x00000001;

    /// <summary>
    /// Bits, so both microphones together are 0x0003; the mic structs hold them in a 16-bit field.
    /// </summary>
    public const ushort DEFINITION_MicBitwiseMask_MicInternal = 0x0001;
    public const ushort DEFINITION_MicBitwiseMask_MicJack = 0x0002;
    /// <summary>
    /// Values for dwParam1 of the macro key structs when idFunction is
    /// CTKEYANDBUTTON_FunctionId_Wheel.
    /// </summary>
    public const uint DEFINITION_Wheel_ParamWheelUp = 0x00000000;
    public const uint DEFINITION_Wheel_ParamWheelDown = 0x00000001;
    /// <summary>
    /// Bit n of this mask matches CTMOUSE_ButtonIndex value n for the first five buttons, Left 0 to
    /// Forward 4, so mask = 1u &lt;&lt; index. Back, index 3, is 0x08.
    /// </summary>
    public const uint DEFINITION_MouseStandardButton_BitwiseMaskLeft = 0x00000001;
    public const uint DEFINITION_MouseStandardButton_BitwiseMaskRight = 0x00000002;
    public const uint DEFINITION_MouseStandardButton_BitwiseMaskMiddle = 0x00000004;
    public const uint DEFINITION_MouseStandardButton_BitwiseMaskBack = 0x00000008;
    public const uint DEFINITION_MouseStandardButton_BitwiseMaskForward = 0x00000010;
    /// <summary>
    /// The bit order is that of the USB HID keyboard modifier byte, with left Ctrl, Shift, Alt and
    /// GUI in bits 0 to 3 and the right-hand keys in bits 4 to 7. A HID modifier byte can therefore
    /// be used directly: left Ctrl plus left Shift is 0x03.
    /// </summary>
    public const uint DEFINITION_KeyboardModifierKey_BitwiseMaskLeftCtrl = 0x00000001;
    public const uint DEFINITION_KeyboardModifierKey_BitwiseMaskLeftShift = 0x00000002;
    public const uint DEFINITION_KeyboardModifierKey_BitwiseMaskLeftAlt = 0x00000004;
    public const uint DEFINITION_KeyboardModifierKey_BitwiseMaskLeftWindows = 0x00000008;
    public const uint DEFINITION_KeyboardModifierKey_BitwiseMaskRightCtrl = 0x00000010;
    public const uint DEFINITION_KeyboardModifierKey_BitwiseMaskRightShift = 0x00000020;
    public const uint DEFINITION_KeyboardModifierKey_BitwiseMaskRightAlt = 0x00000040;
    public const uint DEFINITION_KeyboardModifierKey_BitwiseMaskRightWindows = 0x00000080;

    /// <summary>
    /// Bits tested against maskFeature0 of GETDEVICECONTROLPARAM_GetFeatureMask.
    /// </summary>
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask0_FirmwareUpgrade = 0x00000001;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask0_SpeedSwitching = 0x00000002;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask0_SerialNumberProgramming = 0x00000004;

    /// <summary>
    /// Bits tested against maskFeature1, which uses all 32 bits from 0x00000001 to 0x80000000.
    /// </summary>
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_SCPPassthrough = 0x00000001;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_MasterVolumeHigh = 0x00000002;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_USBOverdrive = 0x00000004;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_CommitSettings = 0x00000008;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_MeltazoMicrophoneBoost = 0x00000010;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_BluetoothControl = 0x00000020;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_HostBasedFixedFormatSCPButtonProfileConfiguration = 0x00000040;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_BluetoothAutoConnect = 0x00000080;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_DeviceBasedUserProfile = 0x00000100;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_HostBasedUserProfile = 0x00000200;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_ControlPermission = 0x00000400;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_SoftButtonControl = 0x00000800;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_JackControl = 0x00001000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_BatteryControl = 0x00002000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_ANC = 0x00004000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_LEDControl = 0x00008000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_MeltazoParameterCustomization = 0x00010000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_SirenControl = 0x00020000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_ComboWUHCustomization = 0x00040000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_DirectMonitorCustomization = 0x00080000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_MicTypeConfiguration = 0x00100000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_MicReverbPresetID = 0x00200000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_StereoDirectMode = 0x00400000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_HeadphoneHighGainMode = 0x00800000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_RestoreDefault = 0x01000000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_DataStore = 0x02000000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_96kHzSPDIFInPassthroughMode = 0x04000000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_SpeakersConfiguration = 0x08000000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_SPDIFOutDirectMode = 0x10000000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_PowerAdapterWattageMode = 0x20000000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_SpeakersHRTFMode = 0x40000000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_AutoSleepMode = 0x80000000;

    /// <summary>
    /// Bits tested against maskFeature2, running from 0x00000001 to 0x10000000.
    /// </summary>
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask2_THXTruStudioProSurround3D = 0x00000001;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask2_THXTruStudioProCrystalizer = 0x00000002;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask2_THXTruStudioProBass = 0x00000004;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask2_THXTruStudioProSmartVolume = 0x00000008;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask2_THXTruStudioProDialogPlus = 0x00000010;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask2_THXPlaybackGraphicEqualizer = 0x00000020;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask2_VoiceReverb = 0x00000040;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask2_KeyChangePitchShifter = 0x00000080;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask2_MicSmartVolume = 0x00000100;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask2_MicEqualizer = 0x00000200;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask2_NoiseReduction = 0x00000400;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask2_VoiceFocusMicBeamPlus = 0x00000800;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask2_VoiceFX = 0x00001000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask2_AcousticEchoCancelation = 0x00002000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask2_SpeakerEnhancementSpeakerEQ = 0x00004000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask2_SpeakerCalibration = 0x00008000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask2_BassManagement = 0x00010000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask2_DolbyDigitalLiveEnocding = 0x00020000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask2_DTSConnectEncoding = 0x00040000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask2_DolbyTrueHDDecoding = 0x00080000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask2_DolbyDigitalDecoding = 0x00100000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask2_DTSDecoding = 0x00200000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask2_DualMicEndFiring = 0x00400000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask2_LineNoiseReduction = 0x00800000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask2_OptionalSpeakersConfiguration = 0x01000000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask2_THXTruStudioProSmartVolumePlus = 0x02000000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask2_SurroundV2 = 0x04000000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask2_THXTruStudioProDialogPlusMode = 0x08000000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask2_DolbyDigitalDynamicRangeCompressionControl = 0x10000000;

    /// <summary>
    /// Mask3 repeats Mask2's names and bit values one for one. A bit must therefore be tested
    /// against the group it came from; the constant's value alone does not say which group.
    /// </summary>
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask3_THXTruStudioProSurround3D = 0x00000001;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask3_THXTruStudioProCrystalizer = 0x00000002;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask3_THXTruStudioProBass = 0x00000004;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask3_THXTruStudioProSmartVolume = 0x00000008;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask3_THXTruStudioProDialogPlus = 0x00000010;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask3_THXPlaybackGraphicEqualizer = 0x00000020;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask3_VoiceReverb = 0x00000040;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask3_KeyChangePitchShifter = 0x00000080;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask3_MicSmartVolume = 0x00000100;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask3_MicEqualizer = 0x00000200;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask3_NoiseReduction = 0x00000400;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask3_VoiceFocusMicBeamPlus = 0x00000800;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask3_VoiceFX = 0x00001000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask3_AcousticEchoCancelation = 0x00002000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask3_SpeakerEnhancementSpeakerEQ = 0x00004000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask3_SpeakerCalibration = 0x00008000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask3_BassManagement = 0x00010000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask3_DolbyDigitalLiveEnocding = 0x00020000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask3_DTSConnectEncoding = 0x00040000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask3_DolbyTrueHDDecoding = 0x00080000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask3_DolbyDigitalDecoding = 0x00100000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask3_DTSDecoding = 0x00200000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask3_DualMicEndFiring = 0x00400000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask3_LineNoiseReduction = 0x00800000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask3_OptionalSpeakersConfiguration = 0x01000000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask3_THXTruStudioProSmartVolumePlus = 0x02000000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask3_SurroundV2 = 0x04000000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask3_THXTruStudioProDialogPlusMode = 0x08000000;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask3_DolbyDigitalDynamicRangeCompressionControl = 0x10000000;

    /// <summary>
    /// Group 4 bits, 0x01 to 0x10; AudioPromptControl here is the bit that
    /// RP_SETPARAMDATACLASS.DEVICE_CTRL copies.
    /// </summary>
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask4_AudioPromptControl = 0x00000001;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask4_DeviceDisplayTime = 0x00000002;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask4_VoiceFXPresetID = 0x00000004;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask4_FirmwareVersionString = 0x00000008;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask4_FirmwareConfigurationString = 0x00000010;

    /// <summary>
    /// Group 5 bits, 0x01 to 0x10.
    /// </summary>
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask5_SpeakersModelSelectionControl = 0x00000001;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask5_SpeakersPresetSelectionControl = 0x00000002;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask5_WhiteNoiseControl = 0x00000004;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask5_SpeakersOutputTargetSelectionControl = 0x00000008;
    public const uint DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask5_CustomEQControl = 0x00000010;

    /// <summary>
    /// Error codes as uint: 1 to 6, then 0x65 (101). Comparing them with Open's int
    /// pdwDetailErrorCode needs a cast.
    /// </summary>
    public const uint CTERROR_UnknownError  = 0x00000001;
    public const uint CTERROR_BluetoothNotConnected   = 0x00000002; //!< CTHIDRpA connection to CTBTNATIVEAPILIBRARY.DLL may not be established, so please wait and re-try after 5s.
    public const uint CTERROR_BluetoothRFCommNotSupported = 0x00000003;
    public const uint CTERROR_BluetoothRFCommOpenFailed = 0x00000004;
    public const uint CTERROR_BluetoothRFCommInUse  = 0x00000005;
    public const uint CTERROR_ConnectedBluetoothDeviceIsNotSupported = 0x00000006;
    public const uint CTERROR_NewerVersionOfFirmwareIsNeeded = 0x00000065;  //!< Need firmware upgrade to get this function working properly.

    /// <summary>
    /// Values run from 0x00 to 0x49 without gaps, plus Unknown at 0xFFFFFFFF; each member's comment
    /// names the struct lparam points to. The native side dispatches on these numbers, so a member
    /// cannot be renumbered or inserted in the middle.
    /// </summary>
    public enum GETDEVICECONTROL_Msg : uint
    {
        GETDEVICECONTROL_Msg_GetButtonAvailable = 0x00000000, //!< DEFINITION_GetButton.
        GETDEVICECONTROL_Msg_GetButtonState = 0x00000001, //!< DEFINITION_GetButton.
        GETDEVICECONTROL_Msg_GetNumFeatureMask = 0x00000002, //!< DEFINITION_GetNumFeatureMask.
        GETDEVICECONTROL_Msg_GetFeatureMask = 0x00000003, //!< DEFINITION_GetFeatureMask.
        GETDEVICECONTROL_Msg_GetNumI2CAddressOverride = 0x00000004, //!< DEFINITION_GetNumI2CAddressOverride.
        GETDEVICECONTROL_Msg_GetI2CAddressOverride = 0x00000005, //!< DEFINITION_GetI2CAddressOverride.
        GETDEVICECONTROL_Msg_GetNumProfile = 0x00000006, //!< DEFINITION_GetNumProfile.
        GETDEVICECONTROL_Msg_GetProfileInfo = 0x00000007, //!< DEFINITION_GetProfileInfo.
        GETDEVICECONTROL_Msg_GetI2CMasterStatus = 0x00000008, //!< DEFINITION_GetI2CMasterStatus.
        GETDEVICECONTROL_Msg_GetMeltazoParameterCustomization = 0x00000009, //!< DEFINITION_GetMeltazoParameterCustomization.
        GETDEVICECONTROL_Msg_GetStereoDirectMode = 0x0000000A, //!< DEFINITION_GetStereoDirectMode.
        GETDEVICECONTROL_Msg_GetHeadphoneHighGainMode = 0x0000000B, //!< DEFINITION_GetHeadphoneHighGainMode.
        GETDEVICECONTROL_Msg_GetMicBoostAssociatedMic = 0x0000000C, //!< DEFINITION_GetMicBoostAssociatedMic.
        GETDEVICECONTROL_Msg_GetMicBoostRange = 0x0000000D, //!< GETDEVICECONTROLPARAM_GetMicBoostRange.
        GETDEVICECONTROL_Msg_GetMicBoostValue = 0x0000000E, //!< GETDEVICECONTROLPARAM_GetMicBoostValue.
        GETDEVICECONTROL_Msg_Get96kHzSPDIFInPassthroughMode = 0x0000000F, //!< GETDEVICECONTROLPARAM_Get96kHzSPDIFInPassthroughMode.
        GETDEVICECONTROL_Msg_GetSpeakersConfigAvailable = 0x00000010, //!< GETDEVICECONTROLPARAM_GetSpeakersConfigAvailable.
        GETDEVICECONTROL_Msg_GetSpeakersConfig = 0x00000011, //!< GETDEVICECONTROLPARAM_GetSpeakersConfig.
        GETDEVICECONTROL_Msg_GetLocalStoreAvailable = 0x00000012, //!< GETDEVICECONTROLPARAM_GetLocalStoreAvailable.
        GETDEVICECONTROL_Msg_GetLocalStore = 0x00000013, //!< GETDEVICECONTROLPARAM_GetLocalStore.
        GETDEVICECONTROL_Msg_GetSPDIFOutDirectMode = 0x00000014, //!< GETDEVICECONTROLPARAM_SPDIFOutDirectMode.
        GETDEVICECONTROL_Msg_GetBatteryLevel = 0x00000015, //!< DEFINITION_GetBatteryLevel.
        GETDEVICECONTROL_Msg_GetBatteryStatus = 0x00000016, //!< DEFINITION_GetBatteryStatus.
        GETDEVICECONTROL_Msg_GetJackAvailable = 0x00000017, //!< DEFINITION_GetJack.
        GETDEVICECONTROL_Msg_GetJackState = 0x00000018, //!< DEFINITION_GetJack.
        GETDEVICECONTROL_Msg_GetActiveProfile = 0x00000019, //!< DEFINITION_GetProfile.
        GETDEVICECONTROL_Msg_GetDefaultProfile = 0x0000001A, //!< DEFINITION_GetProfile.
        GETDEVICECONTROL_Msg_GetAudioPromptControl = 0x0000001B, //!< DEFINITION_GetAudioPromptControl.
        GETDEVICECONTROL_Msg_GetSupportedVoiceFXType = 0x0000001C, //!< DEFINITION_GetSupportedVoiceFXType.
        GETDEVICECONTROL_Msg_GetVoiceFXPresetID = 0x0000001D, //!< GETDEVICECONTROLPARAM_GetVoiceFXPresetID.
        GETDEVICECONTROL_Msg_GetNumMCU = 0x0000001E, //!< DEFINITION_GetNumMCU.
        GETDEVICECONTROL_Msg_GetMCUType = 0x0000001F, //!< DEFINITION_GetMCUType.
        GETDEVICECONTROL_Msg_GetMCUVersion = 0x00000020, //!< DEFINITION_GetMCUVersion.
        GETDEVICECONTROL_Msg_GetPowerAdapterWattageMode = 0x00000021, //!< DEFINITION_GetPowerAdapterWattageMode.
        GETDEVICECONTROL_Msg_GetDeviceDisplayTime = 0x00000022, //!< GETDEVICECONTROLPARAM_GetDeviceDisplayTime.
        GETDEVICECONTROL_Msg_GetFirmwareVersionString = 0x00000023, //!< GETDEVICECONTROLPARAM_GetFirmwareVersionString.
        GETDEVICECONTROL_Msg_GetVoiceFXPreviewState = 0x00000024, //!< GETDEVICECONTROLPARAM_GetVoiceFXPreviewState.
        GETDEVICECONTROL_Msg_GetFirmwareConfigurationString = 0x00000025, //!< GETDEVICECONTROLPARAM_GetFirmwareConfigurationString.
        GETDEVICECONTROL_Msg_GetSupportedSpeakersModelID = 0x00000026, //!< GETDEVICECONTROLPARAM_GetSupportedSpeakersModelID.
        GETDEVICECONTROL_Msg_GetSupportedSpeakersModelInfo = 0x00000027, //!< GETDEVICECONTROLPARAM_GetSupportedSpeakersModelInfo.
        GETDEVICECONTROL_Msg_GetActiveSpeakersModel = 0x00000028, //!< GETDEVICECONTROLPARAM_GetActiveSpeakersModel.
        GETDEVICECONTROL_Msg_GetSupportedSpeakersPresetID = 0x00000029, //!< GETDEVICECONTROLPARAM_GetSupportedSpeakersPresetID.
        GETDEVICECONTROL_Msg_GetActiveSpeakersPreset = 0x0000002A, //!< GETDEVICECONTROLPARAM_GetActiveSpeakersPreset.
        /// <summary>
        /// 0x2B to 0x2E use the GETDEVICECTSPPCONTROL prefix and 0x2F to 0x32
        /// GETDEVICERELAYCONTROL, but they share the one numbering and go through the same
        /// GetDeviceControlParam call.
        /// </summary>
        GETDEVICECTSPPCONTROL_Msg_GetBluetoothConnectionState = 0x0000002B, //!< GETDEVICECTSPPCONTROLPARAM_GetBluetoothConnectionState.
        GETDEVICECTSPPCONTROL_Msg_QueryRFCOMMChannelState = 0x0000002C, //!< GETDEVICECTSPPCONTROLPARAM_QueryRFCOMMChannelState.
        GETDEVICECTSPPCONTROL_Msg_GetBluetoothDeviceInfo = 0x0000002D, //!< GETDEVICECTSPPCONTROLPARAM_GetBluetoothDeviceInfo.
        GETDEVICECTSPPCONTROL_Msg_GetBluetoothDeviceCommunicationPayloadSize = 0x0000002E, //!< GETDEVICECTSPPCONTROLPARAM_GetBluetoothDeviceCommunicationPayloadSize.
        GETDEVICERELAYCONTROL_Msg_GetDeviceMode = 0x0000002F, //!< GETDEVICERELAYCONTROLPARAM_GetDeviceMode.
        GETDEVICERELAYCONTROL_Msg_GetDeviceConnectionState = 0x00000030, //!< GETDEVICERELAYCONTROLPARAM_GetDeviceConnectionState.
        GETDEVICERELAYCONTROL_Msg_GetDeviceSupportedFeatures = 0x00000031, //!< GETDEVICERELAYCONTROLPARAM_GetDeviceSupportedFeatures.
        GETDEVICERELAYCONTROL_Msg_GetDeviceReverbEffectStrength = 0x00000032, //!< GETDEVICERELAYCONTROLPARAM_GetDeviceReverbEffectStrength.
        GETDEVICECONTROL_Msg_GetProfileData = 0x00000033, //!< CTHIDVT1728MELTAZODEVICECONTROLPARAM_GetProfileData.
        GETDEVICECONTROL_Msg_GetSpeakersHRTFMode = 0x00000034, //!< GETDEVICECONTROLPARAM_GetSpeakersHRTFMode.
        GETDEVICECONTROL_Msg_GetSupportedSpeakersOutputTargetBitwiseMask = 0x00000035, //!< GETDEVICECONTROLPARAM_GetSupportedSpeakersOutputTargetBitwiseMask.
        GETDEVICECONTROL_Msg_GetActiveSpeakersOutputTarget = 0x00000036, //!< GETDEVICECONTROLPARAM_GetActiveSpeakersOutputTarget.
        GETDEVICECONTROL_Msg_GetAutoSleepMode = 0x00000037, //!< GETDEVICECONTROLPARAM_GetAutoSleepMode.
        GETDEVICECONTROL_Msg_GetCustomEQControl = 0x00000038, //!< GETDEVICECONTROLPARAM_GetCustomEQControl.
        GETDEVICECONTROL_Msg_GetCustomEQControlInfo = 0x00000039, //!< GETDEVICECONTROLPARAM_GetCustomEQControlInfo.
        GETDEVICECONTROL_Msg_GetCustomEQControlState = 0x0000003A, //!< GETDEVICECONTROLPARAM_GetCustomEQControlState.
        GETDEVICECONTROL_Msg_GetCustomEQControlPresetID = 0x0000003B, //!< GETDEVICECONTROLPARAM_GetCustomEQControlPresetID.
        GETDEVICECONTROL_Msg_GetCreativeLedState = 0x0000003C, //!< GETDEVICECONTROLPARAM_GetCreativeLedState.
        GETDEVICECONTROL_Msg_GetCreativeLedActiveSlot = 0x0000003D, //!< GETDEVICECONTROLPARAM_GetCreativeLedActiveSlot.
        GETDEVICECONTROL_Msg_GetSupportedAudioPromptControl = 0x0000003E, //!< GETDEVICECONTROLPARAM_GetSupportedAudioPromptControl.
        GETDEVICECONTROL_Msg_GetCreativeLedPattern = 0x0000003F, //!< GETDEVICECONTROLPARAM_GetCreativeLedPattern.
        GETDEVICECONTROL_Msg_GetSupportedCreativeLedPattern= 0x00000040, //!< GETDEVICECONTROLPARAM_GetSupportedCreativeLedPattern.
        GETDEVICECONTROL_Msg_GetCreativeLedPatternTiming = 0x00000041, //!< GETDEVICECONTROLPARAM_GetCreativeLedPatternTiming.
        GETDEVICECONTROL_Msg_GetSupportedCreativeLedPatternTiming= 0x00000042, //!< GETDEVICECONTROLPARAM_GetSupportedCreativeLedPatternTiming.
        GETDEVICECONTROL_Msg_GetCreativeLedPatternDirection= 0x00000043, //!< GETDEVICECONTROLPARAM_GetCreativeLedPatternDirection.
        GETDEVICECONTROL_Msg_GetNumCreativeLedSlot = 0x00000044, //!< GETDEVICECONTROLPARAM_GetNumCreativeLedSlot.
        GETDEVICECONTROL_Msg_GetCreativeLedInfo = 0x00000045, //!< GETDEVICECONTROLPARAM_GetCreativeLedInfo.
        GETDEVICECONTROL_Msg_GetCreativeLedColour = 0x00000046, //!< GETDEVICECONTROLPARAM_GetCreativeLedColour.
        GETDEVICECONTROL_Msg_GetCreativeLedSlotProfileNameSupportedInfo = 0x00000047, //!< GETDEVICECONTROLPARAM_GetCreativeLedSlotProfileNameSupportedInfo.
        GETDEVICECONTROL_Msg_GetCreativeLedSlotProfileName = 0x00000048, //!< GETDEVICECONTROLPARAM_GetCreativeLedSlotProfileName.
        GETDEVICECONTROL_Msg_GetProfileName = 0x00000049, //!< GETDEVICECONTROLPARAM_GetProfileName.

        GETDEVICECONTROL_Msg_Unknown = 0xFFFFFFFF
    };

    /// <summary>
    /// Values run from 0x00 to 0x32 without gaps, plus Unknown, and are passed to
    /// SetDeviceControlParam.
    /// </summary>
    public enum SETDEVICECONTROL_Msg : uint
    {
        SETDEVICECONTROL_Msg_SetButtonState = 0x00000000,
        SETDEVICECONTROL_Msg_SetStereoDirectMode = 0x00000001,
        SETDEVICECONTROL_Msg_SetHeadphoneHighGainMode = 0x00000002,
        SETDEVICECONTROL_Msg_RestoreDefault = 0x00000003,
        SETDEVICECONTROL_Msg_SetControlPermission = 0x00000004,
        SETDEVICECONTROL_Msg_SetMicBoostValue = 0x00000005,
        SETDEVICECONTROL_Msg_Set96kHzSPDIFInPassthroughMode = 0x00000006,
        SETDEVICECONTROL_Msg_SetSpeakersConfig = 0x00000007,
        SETDEVICECONTROL_Msg_SetLocalStore = 0x00000008,
        SETDEVICECONTROL_Msg_SetSPDIFOutDirectMode = 0x00000009,
        SETDEVICECONTROL_Msg_SetActiveProfile = 0x0000000A,
        SETDEVICECONTROL_Msg_SetDriverPresentMode = 0x0000000B,
        SETDEVICECONTROL_Msg_SetJackState = 0x0000000C,
        SETDEVICECONTROL_Msg_RestoreProfile = 0x0000000D,
        SETDEVICECONTROL_Msg_SetDeviceDisplayTime = 0x0000000E,
        SETDEVICECONTROL_Msg_SetAudioPromptControl = 0x0000000F,
        SETDEVICECONTROL_Msg_SetVoiceFXPresetID = 0x00000010,
        SETDEVICECONTROL_Msg_SetPowerAdapterWattageMode = 0x00000011,
        SETDEVICECONTROL_Msg_SetVoiceFXPreviewState = 0x00000012,
        SETDEVICECONTROL_Msg_SetActiveSpeakersModel = 0x00000013,
        SETDEVICECONTROL_Msg_SetActiveSpeakersPreset = 0x00000014,
        /// <summary>
        /// The CTSPP, RELAY and ADDON prefixes from 0x15 to 0x1B are still members of this one enum
        /// and go through SetDeviceControlParam.
        /// </summary>
        SETDEVICECTSPPCONTROL_Msg_OpenRFCOMMChannel = 0x00000015,
        SETDEVICECTSPPCONTROL_Msg_CloseRFCOMMChannel = 0x00000016,
        SETDEVICECTSPPCONTROL_Msg_SetWhiteNoise = 0x00000017,
        SETDEVICERELAYCONTROL_Msg_SetDeviceMode = 0x00000018,
        SETDEVICERELAYCONTROL_Msg_SetDeviceReverbEffectStrength = 0x00000019,
        SETDEVICEADDONCONTROL_Msg_InstallAddon = 0x0000001A,
        SETDEVICEADDONCONTROL_Msg_UninstallAddon = 0x0000001B,
        SETDEVICECONTROL_Msg_SetProfileData = 0x0000001C,
        SETDEVICECONTROL_Msg_SetProfileInfo = 0x0000001D,
        SETDEVICECONTROL_Msg_SetSpeakersHRTFMode = 0x0000001E,
        SETDEVICECONTROL_Msg_SetActiveSpeakersOutputTarget = 0x0000001F,
        SETDEVICECONTROL_Msg_SetAutoSleepMode = 0x00000020,
        SETDEVICECONTROL_Msg_SetCustomEQControl = 0x00000021,
        SETDEVICECONTROL_Msg_SetCustomEQControlState = 0x00000022,
        SETDEVICECONTROL_Msg_ResetCustomEQControl = 0x00000023,
        SETDEVICECONTROL_Msg_SetCustomEQControlPresetID = 0x00000024,
        SETDEVICECONTROL_Msg_SetCreativeLedState = 0x00000025,
        SETDEVICECONTROL_Msg_SetCreativeLedActiveSlot = 0x00000026,
        SETDEVICECONTROL_Msg_FactoryReset = 0x00000027,
        SETDEVICECONTROL_Msg_SetCreativeLedPattern = 0x00000028,
        SETDEVICECONTROL_Msg_SetCreativeLedPatternTiming = 0x00000029,
        SETDEVICECONTROL_Msg_SetCreativeLedPatternDirection = 0x0000002A,
        SETDEVICECONTROL_Msg_SetCreativeLedColour = 0x0000002B,
        SETDEVICECONTROL_Msg_SetCreativeLedSlotProfileName = 0x0000002C,
        SETDEVICECONTROL_Msg_RestoreCreativeLedSlotProfile = 0x0000002D,
        SETDEVICECONTROL_Msg_CopyCreativeLedSlotProfile = 0x0000002E,
        SETDEVICECONTROL_Msg_SwapCreativeLedSlotProfile = 0x0000002F,
        SETDEVICECONTROL_Msg_CopyProfile = 0x00000030,
        SETDEVICECONTROL_Msg_SwapProfile = 0x00000031,
        SETDEVICECONTROL_Msg_SetProfileName = 0x00000032,

        SETDEVICECONTROL_Msg_Unknown = 0xFFFFFFFF
    };

    /// <summary>
    /// The numbering skips 0x11: GetLedV2FeatureMap is 0x10 and GetLedV2Settings 0x12. Any table
    /// indexed by these values needs a slot it never fills.
    /// </summary>
    public enum GETGENERALCONTROL_Msg : uint
    {
        GETGENERALCONTROL_Msg_GetLedIntensity = 0x00000000,
        GETGENERALCONTROL_Msg_GetLedIntensity_Default = 0x00000001,
        GETGENERALCONTROL_Msg_GetLedPulsation = 0x00000002,
        GETGENERALCONTROL_Msg_GetLedPulsation_Default = 0x00000003,
        GETGENERALCONTROL_Msg_GetLedCountdownTimer = 0x00000004,
        GETGENERALCONTROL_Msg_GetLedCountdownTimer_Default = 0x00000005,
        GETGENERALCONTROL_Msg_GetLedMode = 0x00000006,
        GETGENERALCONTROL_Msg_GetLedMode_Default = 0x00000007,
        GETGENERALCONTROL_Msg_GetFirmwareVersion = 0x00000008,
        GETGENERALCONTROL_Msg_GetXPlusMode = 0x00000009,
        GETGENERALCONTROL_Msg_GetXPlusMode_Default = 0x0000000A,
        GETGENERALCONTROL_Msg_GetXPlusConfigurationString = 0x0000000B,
        GETGENERALCONTROL_Msg_GetLedV2Preset = 0x0000000C,
        GETGENERALCONTROL_Msg_GetLedV2CycleSpeed = 0x0000000D,
        GETGENERALCONTROL_Msg_GetLedV2Brightness = 0x0000000E,
        GETGENERALCONTROL_Msg_GetLedV2FirmwareVersion = 0x0000000F,
        GETGENERALCONTROL_Msg_GetLedV2FeatureMap = 0x00000010,
        /// <summary>
        /// 0x12 follows 0x10 directly; 0x11 has no member.
        /// </summary>
        GETGENERALCONTROL_Msg_GetLedV2Settings = 0x00000012,
        GETGENERALCONTROL_Msg_GetLedV2CustomDataMap = 0x00000013,
        GETGENERALCONTROL_Msg_GetPerformanceActiveDpiPreset = 0x00000014,
        GETGENERALCONTROL_Msg_GetPerformanceParamOfDpiPreset1 = 0x00000015,
        GETGENERALCONTROL_Msg_GetPerformanceParamOfDpiPreset2 = 0x00000016,
        GETGENERALCONTROL_Msg_GetPerformanceParamOfDpiPreset3 = 0x00000017,
        GETGENERALCONTROL_Msg_GetPerformanceParamXOfDpiPreset1 = 0x00000018,
        GETGENERALCONTROL_Msg_GetPerformanceParamYOfDpiPreset1 = 0x00000019,
        GETGENERALCONTROL_Msg_GetPerformanceParamXOfDpiPreset2 = 0x0000001A,
        GETGENERALCONTROL_Msg_GetPerformanceParamYOfDpiPreset2 = 0x0000001B,
        GETGENERALCONTROL_Msg_GetPerformanceParamXOfDpiPreset3 = 0x0000001C,
        GETGENERALCONTROL_Msg_GetPerformanceParamYOfDpiPreset3 = 0x0000001D,
        GETGENERALCONTROL_Msg_GetPerformanceParamOfAcceleration = 0x0000001E,
        GETGENERALCONTROL_Msg_GetPerformanceParamOfDeceleration = 0x0000001F,
        GETGENERALCONTROL_Msg_GetPerformanceParamOfPollingRate = 0x00000020,
        GETGENERALCONTROL_Msg_GetPerformanceParamOfLiftOffDistance = 0x00000021,
        GETGENERALCONTROL_Msg_GetPerformanceParamOfAngleSnapping = 0x00000022,
        GETGENERALCONTROL_Msg_GetPerformanceParamOfDpiSniper = 0x00000023,
        GETGENERALCONTROL_Msg_GetPerformanceParamXOfDpiSniper = 0x00000024,
        GETGENERALCONTROL_Msg_GetPerformanceParamYOfDpiSniper = 0x00000025,
        GETGENERALCONTROL_Msg_GetMacroKeyAssignment = 0x00000026,
        GETGENERALCONTROL_Msg_GetMacroKeyMap = 0x00000027,
        GETGENERALCONTROL_Msg_GetCustomFunctionStateOfKeyAndButton = 0x00000028,

        GETGENERALCONTROL_Msg_Unknown = 0xFFFFFFFF
    };

    /// <summary>
    /// The numbering skips 0x0B: SetLedV2FeatureMap is 0x0A and SetLedV2Settings 0x0C.
    /// </summary>
    public enum SETGENERALCONTROL_Msg : uint
    {
        SETGENERALCONTROL_Msg_SetLedIntensity = 0x00000000,
        SETGENERALCONTROL_Msg_SetLedPulsation = 0x00000001,
        SETGENERALCONTROL_Msg_SetLedCountdownTimer = 0x00000002,
        SETGENERALCONTROL_Msg_SetLedMode = 0x00000003,
        SETGENERALCONTROL_Msg_SetXPlusMode = 0x00000004,
        SETGENERALCONTROL_Msg_ApplyLedV2Settings = 0x00000005,
        SETGENERALCONTROL_Msg_SetLedV2Preset = 0x00000006,
        SETGENERALCONTROL_Msg_SetLedV2CycleSpeed = 0x00000007,
        SETGENERALCONTROL_Msg_SetLedV2Brightness = 0x00000008,
        SETGENERALCONTROL_Msg_ResetLedV2Settings = 0x00000009,
        SETGENERALCONTROL_Msg_SetLedV2FeatureMap = 0x0000000A,
        /// <summary>
        /// 0x0C follows 0x0A directly; 0x0B has no member.
        /// </summary>
        SETGENERALCONTROL_Msg_SetLedV2Settings = 0x0000000C,
        SETGENERALCONTROL_Msg_SetLedV2CustomDataMap = 0x0000000D,
        SETGENERALCONTROL_Msg_SetPerformanceActiveDpiPreset = 0x0000000E,
        SETGENERALCONTROL_Msg_SetPerformanceParamOfDpiPreset1 = 0x0000000F,
        SETGENERALCONTROL_Msg_SetPerformanceParamOfDpiPreset2 = 0x00000010,
        SETGENERALCONTROL_Msg_SetPerformanceParamOfDpiPreset3 = 0x00000011,
        SETGENERALCONTROL_Msg_SetPerformanceParamXOfDpiPreset1 = 0x00000012,
        SETGENERALCONTROL_Msg_SetPerformanceParamYOfDpiPreset1 = 0x00000013,
        SETGENERALCONTROL_Msg_SetPerformanceParamXOfDpiPreset2 = 0x00000014,
        SETGENERALCONTROL_Msg_SetPerformanceParamYOfDpiPreset2 = 0x00000015,
        SETGENERALCONTROL_Msg_SetPerformanceParamXOfDpiPreset3 = 0x00000016,
        SETGENERALCONTROL_Msg_SetPerformanceParamYOfDpiPreset3 = 0x00000017,
        SETGENERALCONTROL_Msg_SetPerformanceParamOfAcceleration = 0x00000018,
        SETGENERALCONTROL_Msg_SetPerformanceParamOfDeceleration = 0x00000019,
        SETGENERALCONTROL_Msg_SetPerformanceParamOfPollingRate = 0x0000001A,
        SETGENERALCONTROL_Msg_SetPerformanceParamOfLiftOffDistance = 0x0000001B,
        SETGENERALCONTROL_Msg_SetPerformanceParamOfAngleSnapping = 0x0000001C,
        SETGENERALCONTROL_Msg_SetPerformanceParamOfDpiSniper = 0x0000001D,
        SETGENERALCONTROL_Msg_SetPerformanceParamXOfDpiSniper = 0x0000001E,
        SETGENERALCONTROL_Msg_SetPerformanceParamYOfDpiSniper = 0x0000001F,
        SETGENERALCONTROL_Msg_SetMacroKeyAssignment = 0x00000020,
        SETGENERALCONTROL_Msg_SetMacroKeyMap = 0x00000021,
        SETGENERALCONTROL_Msg_SetCustomFunctionStateOfKeyAndButton = 0x00000022,

        SETGENERALCONTROL_Msg_Unknown = 0xFFFFFFFF
    };

    /// <summary>
    /// IDs for idFunction in the macro key structs. The numbering skips 4, 5, 7, 8 and 0x11 to
    /// 0x1F; Disabled is 0xFF, and Default and Unknown are the top two uint values.
    /// </summary>
    public enum CTKEYANDBUTTON_FunctionId : uint
    {
        CTKEYANDBUTTON_FunctionId_Wheel = 0x00000000,
        CTKEYANDBUTTON_FunctionId_MouseStandardButton = 0x00000001,
        CTKEYANDBUTTON_FunctionId_KeyboardKey = 0x00000002,
        CTKEYANDBUTTON_FunctionId_ConsumerDevice = 0x00000003,
        CTKEYANDBUTTON_FunctionId_Macro = 0x00000006,
        CTKEYANDBUTTON_FunctionId_DpiIncrement = 0x00000009,
        CTKEYANDBUTTON_FunctionId_DpiDecrement = 0x0000000A,
        CTKEYANDBUTTON_FunctionId_DpiCyclicIncrement = 0x0000000B,
        CTKEYANDBUTTON_FunctionId_DpiCyclicDecrement = 0x0000000C,
        CTKEYANDBUTTON_FunctionId_ProfileCyclicIncrement = 0x0000000D,
        CTKEYANDBUTTON_FunctionId_ProfileCyclicDecrement = 0x0000000E,
        CTKEYANDBUTTON_FunctionId_AppLauncher = 0x0000000F,
        CTKEYANDBUTTON_FunctionId_Sniper = 0x00000010,
        CTKEYANDBUTTON_FunctionId_LedOnOff = 0x00000020,
        CTKEYANDBUTTON_FunctionId_WindowsKeyLockUnlock = 0x00000021,
        CTKEYANDBUTTON_FunctionId_Fn = 0x00000022,
        CTKEYANDBUTTON_FunctionId_LockUnlock = 0x00000023,
        CTKEYANDBUTTON_FunctionId_Disabled = 0x000000FF,
        CTKEYANDBUTTON_FunctionId_Default = 0xFFFFFFFE,
        CTKEYANDBUTTON_FunctionId_Unknown = 0xFFFFFFFF
    };

    /// <summary>
    /// 28 bytes: a 4-byte BOOL, then six uints. Each function kind has its own parameter field
    /// rather than sharing one, so read idFunction first and then only the field its comment ties
    /// to that kind.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct GETGENERALCONTROLPARAM_GetMacroKeyAssignment
    {
        /// <summary>
        /// Marshaled as a 4-byte BOOL, like every Bool-marked field here, so the native layout
        /// keeps 4 bytes for it though a C# bool is one.
        /// </summary>
        [MarshalAs(UnmanagedType.Bool)]
        public bool fGetFromCacheIfAvailableInsteadOfFromDevice; // False - Fetch from device. True - Fetched from cache in host software.

        [MarshalAs(UnmanagedType.U4)]
        public uint dwMacroIndex; // It is index of macro assigned in macro key slot. Entry 0 is the first macro.

        [MarshalAs(UnmanagedType.U4)]
        public CTKEYANDBUTTON_FunctionId idFunction;

        // Buffer depending on CTKEYANDBUTTON_FunctionId.

        // CTKEYANDBUTTON_FunctionId_Wheel:
        [MarshalAs(UnmanagedType.U4)]
        public uint dwParam1; // DEFINITION_Wheel_ParamWheelUp or DEFINITION_Wheel_ParamWheelDown.

        // CTKEYANDBUTTON_FunctionId_MouseStandardButton:
        [MarshalAs(UnmanagedType.U4)]
        public uint dwParam2; // DEFINITION_MouseStandardButton_BitwiseMaskLeft, DEFINITION_MouseStandardButton_BitwiseMaskRight, DEFINITION_MouseStandardButton_BitwiseMaskMiddle, DEFINITION_MouseStandardButton_BitwiseMaskBack, DEFINITION_MouseStandardButton_BitwiseMaskForward.

        // CTKEYANDBUTTON_FunctionId_KeyboardKey:
        [MarshalAs(UnmanagedType.U4)]
        public uint dwParam3; // dwUSBHIDUsageOfModifierKeys: DEFINITION_KeyboardModifierKey_BitwiseMaskLeftCtrl, DEFINITION_KeyboardModifierKey_BitwiseMaskLeftShift, DEFINITION_KeyboardModifierKey_BitwiseMaskLeftAlt, DEFINITION_KeyboardModifierKey_BitwiseMaskLeftWindows, DEFINITION_KeyboardModifierKey_BitwiseMaskRightCtrl, DEFINITION_KeyboardModifierKey_BitwiseMaskRightShift, DEFINITION_KeyboardModifierKey_BitwiseMaskRightAlt, DEFINITION_KeyboardModifierKey_BitwiseMaskRightWindows.

        // CTKEYANDBUTTON_FunctionId_Macro:
        [MarshalAs(UnmanagedType.U4)]
        public uint dwParam4; // dwMacroIndex (0 based).
    };

    /// <summary>
    /// Same 28-byte size as the get-side struct, but the field meanings differ. Here dwParam2 holds
    /// modifier keys where the get struct puts them in dwParam3, and no field is set aside for
    /// mouse buttons. Values must be moved between the two by meaning, not by field name.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct SETGENERALCONTROLPARAM_SetMacroKeyAssignment
    {
        [MarshalAs(UnmanagedType.Bool)]
        public bool fApplySettings;  // False - Do not send to device, host software will cache result but still send GETGENERALCONTROL_Msg_GetMacroKeyAssignment will return assigned value; True - Send to device.

        [MarshalAs(UnmanagedType.U4)]
        public uint dwMacroIndex; // It is index of macro assigned in macro key slot. Entry 0 is the first macro.

        [MarshalAs(UnmanagedType.U4)]
        public CTKEYANDBUTTON_FunctionId idFunction;

        // Buffer depending on CTKEYANDBUTTON_FunctionId.

        // CTKEYANDBUTTON_FunctionId_Wheel:
        [MarshalAs(UnmanagedType.U4)]
        public uint dwParam1; // DEFINITION_Wheel_ParamWheelUp or DEFINITION_Wheel_ParamWheelDown.

        // CTKEYANDBUTTON_FunctionId_KeyboardKey:
        [MarshalAs(UnmanagedType.U4)]
        public uint dwParam2; // dwUSBHIDUsageOfModifierKeys: DEFINITION_KeyboardModifierKey_BitwiseMaskLeftCtrl, DEFINITION_KeyboardModifierKey_BitwiseMaskLeftShift, DEFINITION_KeyboardModifierKey_BitwiseMaskLeftAlt, DEFINITION_KeyboardModifierKey_BitwiseMaskLeftWindows, DEFINITION_KeyboardModifierKey_BitwiseMaskRightCtrl, DEFINITION_KeyboardModifierKey_BitwiseMaskRightShift, DEFINITION_KeyboardModifierKey_BitwiseMaskRightAlt, DEFINITION_KeyboardModifierKey_BitwiseMaskRightWindows.
        /// <summary>
        /// Only the keyboard-key function uses this field here.
        /// </summary>
        [MarshalAs(UnmanagedType.U4)]
        public uint dwParam3; // For dwNumRepeatApplicableForThisKey.

        // CTKEYANDBUTTON_FunctionId_Macro:
        [MarshalAs(UnmanagedType.U4)]
        public uint dwParam4; // dwMacroIndex (0 based).
    };

    /// <summary>
    /// 100 bytes: nineteen 4-byte fields (BOOLs, uints and enums) from offset 0 to 75, then the
    /// 24-byte CTColourLayerForMutlipleLedGroups at 76. Each fIgnoreXxx flag stands just before the
    /// value it governs.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct GETGENERALCONTROLPARAM_GetLedV2Settings
	{
		[MarshalAs(UnmanagedType.Bool)]
		public bool fGetFromCacheIfAvailableInsteadOfFromDevice; // False - Fetch from device. True - Fetched from cache in host software.

		[MarshalAs(UnmanagedType.Bool)]
		public bool fIgnoreProfileID; // False - Apply immediately to current profile. True - Apply to profile specified on fields dwProfileIDMain and dwProfileIDSub.

		[MarshalAs(UnmanagedType.U4)]
		public uint dwProfileIDMain;

		[MarshalAs(UnmanagedType.U4)]
		public uint dwProfileIDSub;

		[MarshalAs(UnmanagedType.Bool)]
		public bool fIgnoreMasterLedState; // False - Sent to device but still indicated as ignore. True - Not sent.

		[MarshalAs(UnmanagedType.U4)]
		public uint dwMasterLedState;

		/// <summary>
		/// activeGlobalLedPattern and patternLed are both CTLED_Pattern values at different
		/// offsets, 24 and 40.
		/// </summary>
		[MarshalAs(UnmanagedType.U4)]
		public CTLED_Pattern activeGlobalLedPattern;

		[MarshalAs(UnmanagedType.Bool)]
		public bool fGlobalPatternMode;

		[MarshalAs(UnmanagedType.Bool)]
		public bool fGlobal;
		
		[MarshalAs(UnmanagedType.Bool)]
		public bool fIgnorePattern; // False - Sent to device. True - Not sent.

		[MarshalAs(UnmanagedType.U4)]
		public CTLED_Pattern patternLed;
		
		[MarshalAs(UnmanagedType.Bool)]
		public bool fIgnorePatternDirection; // False - Sent to device but still indicated as ignore. True - Not sent.

		[MarshalAs(UnmanagedType.U4)]
		public CTLED_PatternDirection directionLed;

		[MarshalAs(UnmanagedType.Bool)]
		public bool fIgnorePatternDirectionFlag;

		[MarshalAs(UnmanagedType.U4)]
		public CTLED_PatternDirectionFlag flagLedPatternDirection;

		[MarshalAs(UnmanagedType.Bool)]
		public bool fIgnorePeriodicTime; // False - Sent to device but still indicated as ignore. True - Not sent.

		[MarshalAs(UnmanagedType.U4)]
		public uint dwPeriodicTimeInMilliseconds;

		[MarshalAs(UnmanagedType.U4)]
		public uint dwPeriodicTimeInCyclesPerMinute;

		[MarshalAs(UnmanagedType.Bool)]
		public bool fIgnoreColour; // False - Sent to device but still indicated as ignore. True - Not sent.

		/// <summary>
		/// The embedded 24-byte colour struct carries one LED group inline.
		/// </summary>
		[MarshalAs(UnmanagedType.Struct)]
		public CTColourLayerForMutlipleLedGroups colourLed;
    }

    /// <summary>
    /// Also 100 bytes, but in a different order from the get-side struct: offset 16 is fPersistent
    /// here and fIgnoreMasterLedState there. A byte copy between the two would mix fields, so copy
    /// field by field.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct SETGENERALCONTROLPARAM_SetLedV2Settings
    {
        /// <summary>
        /// 1, 2 or 3, the DEFINITION_Flag_xxx values.
        /// </summary>
        [MarshalAs(UnmanagedType.U4)]
        public uint dwFlagForApplySettings; // DEFINITION_Flag_SetSingleAndApply = Set single and apply setting to device instantly; DEFINITION_Flag_SetMultipleButDoNotApply = Set multiple and cache them in host software but do not apply yet until next DEFINITION_Flag_SetSingleAndApply or DEFINITION_Flag_SetMultipleAndApply; DEFINITION_Flag_SetMultipleAndApply = Set multiple and cached settings by previous ones with DEFINITION_Flag_SetMultipleButDoNotApply and current setting all at once.

        [MarshalAs(UnmanagedType.Bool)]
        public bool fIgnoreProfileID; // False - Apply immediately to current profile. True - Apply to profile specified on fields dwProfileIDMain and dwProfileIDSub.

        [MarshalAs(UnmanagedType.U4)]
        public uint dwProfileIDMain;

        [MarshalAs(UnmanagedType.U4)]
        public uint dwProfileIDSub;

        [MarshalAs(UnmanagedType.Bool)]
        public bool fPersistent;

        [MarshalAs(UnmanagedType.Bool)]
        public bool fIgnoreMasterLedState; // False - Sent to device. True - Not sent.

        [MarshalAs(UnmanagedType.U4)]
        public uint dwMasterLedState;

        [MarshalAs(UnmanagedType.Bool)]
        public bool fGlobalPatternMode;

        /// <summary>
        /// dwLedIndex has no counterpart in the get-side struct, which instead has
        /// activeGlobalLedPattern and fGlobal.
        /// </summary>
        [MarshalAs(UnmanagedType.U4)]
        public uint dwLedIndex;

        [MarshalAs(UnmanagedType.Bool)]
        public bool fIgnorePattern; // False - Sent to device but still indicated as ignore. True - Not sent.

        [MarshalAs(UnmanagedType.U4)]
        public CTLED_Pattern patternLed;

        [MarshalAs(UnmanagedType.Bool)]
        public bool fIgnorePatternDirection; // False - Sent to device. True - Not sent.

        [MarshalAs(UnmanagedType.U4)]
        public CTLED_PatternDirection directionLed;

        [MarshalAs(UnmanagedType.Bool)]
        public bool fIgnorePatternDirectionFlag;

        [MarshalAs(UnmanagedType.U4)]
        public CTLED_PatternDirectionFlag flagLedPatternDirection;

        [MarshalAs(UnmanagedType.Bool)]
        public bool fIgnorePeriodicTime;

        [MarshalAs(UnmanagedType.U4)]
        public uint dwPeriodicTimeInMilliseconds;

		[MarshalAs(UnmanagedType.U4)]
		public uint dwPeriodicTimeInCyclesPerMinute;

		[MarshalAs(UnmanagedType.Bool)]
		public bool fIgnoreColour;

		[MarshalAs(UnmanagedType.Struct)]
		public CTColourLayerForMutlipleLedGroups colourLed;
    }

    /// <summary>
    /// One uint whose bits are the DEFINITION_GETDEVICECONTROLPARAM_GetButton_ButtonBitwiseMask_xxx
    /// constants.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetButton
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwButtonBitwiseMask;
    };

    /// <summary>
    /// 8 bytes: two bit masks over the same bit positions. By their names, a feature is usable when
    /// (supported &amp; bit) != 0 and (unavailable &amp; bit) == 0.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETFEATUREMASK
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwSupportedFeatureBitwiseMask;

        [MarshalAs(UnmanagedType.U4)]
        public uint dwCurrentlyUnavailableFeatureBitwiseMask;
    };

    /// <summary>
    /// Same 8-byte layout as GETFEATUREMASK, so the two can be copied field for field.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SETFEATUREMASK
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwSetFeatureBitwiseMask;

        [MarshalAs(UnmanagedType.U4)]
        public uint dwCurrentlyUnavailableFeatureBitwiseMask;
    };

    /// <summary>
    /// 128 bytes: sixteen GETFEATUREMASK entries of 8 bytes. maskFeatureN is tested with the
    /// FeatureBitwiseMaskN constants; those are declared for groups 0 to 5 only.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetFeatureMask
    {
        [MarshalAs(UnmanagedType.Struct)]
        public GETFEATUREMASK maskFeature0;

        [MarshalAs(UnmanagedType.Struct)]
        public GETFEATUREMASK maskFeature1;

        [MarshalAs(UnmanagedType.Struct)]
        public GETFEATUREMASK maskFeature2;

        [MarshalAs(UnmanagedType.Struct)]
        public GETFEATUREMASK maskFeature3;

        [MarshalAs(UnmanagedType.Struct)]
        public GETFEATUREMASK maskFeature4;

        [MarshalAs(UnmanagedType.Struct)]
        public GETFEATUREMASK maskFeature5;

        [MarshalAs(UnmanagedType.Struct)]
        public GETFEATUREMASK maskFeature6;

        [MarshalAs(UnmanagedType.Struct)]
        public GETFEATUREMASK maskFeature7;

        [MarshalAs(UnmanagedType.Struct)]
        public GETFEATUREMASK maskFeature8;

        [MarshalAs(UnmanagedType.Struct)]
        public GETFEATUREMASK maskFeature9;

        [MarshalAs(UnmanagedType.Struct)]
        public GETFEATUREMASK maskFeature10;

        [MarshalAs(UnmanagedType.Struct)]
        public GETFEATUREMASK maskFeature11;

        [MarshalAs(UnmanagedType.Struct)]
        public GETFEATUREMASK maskFeature12;

        [MarshalAs(UnmanagedType.Struct)]
        public GETFEATUREMASK maskFeature13;

        [MarshalAs(UnmanagedType.Struct)]
        public GETFEATUREMASK maskFeature14;

        [MarshalAs(UnmanagedType.Struct)]
        public GETFEATUREMASK maskFeature15;
    };

    /// <summary>
    /// 512 bytes: 256 chars, each 2 bytes because of CharSet.Unicode. To get a string, take int n =
    /// Array.IndexOf(a, '\0') and then new string(a, 0, n &lt; 0 ? a.Length : n).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct GETDEVICECONTROLPARAM_GetFirmwareVersionString
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public char[] szFirmwareVersionString;
    };

    /// <summary>
    /// 514 bytes: bID at 0, one padding byte, then 256 two-byte chars from offset 2. bID is a byte,
    /// so FIRMWARECONFIGURATIONID values need a cast to fit.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct GETDEVICECONTROLPARAM_GetFirmwareConfigurationString
    {
        [MarshalAs(UnmanagedType.U1)] // FIRMWARECONFIGURATIONID
        public byte bID;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public char[] szFirmwareConfigurationString;
    };

    /// <summary>
    /// 257 bytes with no padding, since every field is a byte. bTotalNumberOfBytesOfData counts the
    /// meaningful bytes, at most 255. bDataArray must have exactly 255 elements before marshaling,
    /// so a 10-byte payload goes in a new byte[255] with the count set to 10.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct SETDEVICECONTROLPARAM_SetLocalStore
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bDataID;

        [MarshalAs(UnmanagedType.U1)]
        public byte bTotalNumberOfBytesOfData;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
		public byte[] bDataArray;
    };

    /// <summary>
    /// Same 257-byte layout as the set-side struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetLocalStore
    {
        [MarshalAs(UnmanagedType.U1)]
		public byte bDataID;

		[MarshalAs(UnmanagedType.U1)]
		public byte bTotalNumberOfBytesOfData;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
		public byte[] bDataArray;
	};

    /// <summary>
    /// 256 bytes: a count byte then 255 ID bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetLocalStoreAvailable
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bTotalNumberOfDataID;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
        public byte[] bDataIDArray;
    };

    /// <summary>
    /// 8 bytes: the 4-byte profile type, the index byte and 3 padding bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct SETDEVICECONTROLPARAM_RestoreProfile
    {
        [MarshalAs(UnmanagedType.U4)]
        public PROFILETYPEID paramProfileTypeID; // Please refer to PROFILETYPEID_xxx constants.

        [MarshalAs(UnmanagedType.U1)]
        public byte bIndex; // 0 based index.
    };

    /// <summary>
    /// 16 bytes: two 8-byte signed millisecond values.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetDeviceDisplayTime
    {
        [MarshalAs(UnmanagedType.I8)]
        public long dwTime;	// Sincee 1st Jan 1970, measured in millisecond. For example, 19 Apr 2013, 18:29:50.656 equals to 1366366190656 ms.

		[MarshalAs(UnmanagedType.I8)]
		public long llDeltaTimeFromControllerTime; // Expressed in millisecond.
    };

    /// <summary>
    /// 16 bytes: the 4-byte BOOL at 0, 4 padding bytes, then the long at 8. A millisecond value of
    /// this kind comes from DateTimeOffset.ToUnixTimeMilliseconds().
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SETDEVICECONTROLPARAM_SetDeviceDisplayTime
    {
        [MarshalAs(UnmanagedType.Bool)]
        public bool fSetToCurrentDisplayTimeOfTheController; // false - dwTime will be used; true - dwTime is ignored, controller RTC is set to the software display time in PC.

        [MarshalAs(UnmanagedType.I8)]
        public long llTime;  // Sincee 1st Jan 1970, measured in millisecond. For example, 19 Apr 2013, 18:29:50.656 equals to 1366366190656 ms.
    };

    /// <summary>
    /// Same 8-byte layout as SETDEVICECONTROLPARAM_RestoreProfile.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct SETDEVICECONTROLPARAM_SetActiveProfile
    {
        [MarshalAs(UnmanagedType.U4)]
        public PROFILETYPEID paramProfileTypeID; // Please refer to PROFILETYPEID_xxx constants.

        [MarshalAs(UnmanagedType.U1)]
        public byte bIndex; // 0 based index.
    };

    /// <summary>
    /// The 0/1 state held in a uint.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct SETDEVICECONTROLPARAM_SetCreativeLedState
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwState; // DEFINITION_CreativeLEDState_xxx
	};

    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetCreativeLedState
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwState; // DEFINITION_CreativeLEDState_xxx
    };

	/// <summary>
	/// One uint, the LED count.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetCreativeLedInfo
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwTotalNumLeds;
    }

    /// <summary>
    /// 36 bytes: dwTarget at 0, dwIndexSlotProfile at 4, patternLed_ at 8 and the 24-byte colour
    /// struct at 12.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetCreativeLedColour
    {
		[MarshalAs(UnmanagedType.U4)]
        public uint dwTarget; // DEFINITION_CreativeLEDTarget_xxx

		[MarshalAs(UnmanagedType.U4)]
		public uint dwIndexSlotProfile; // Used only if dwTarget is DEFINITION_CreativeLEDTarget_LedSlotProfile; otherwise ignored.

		[MarshalAs(UnmanagedType.U4)]
		public CTLED_Pattern patternLed_;

		// The structure format of colour filled onto colourLed ptr must be compliant to the format as retrieved in the GetCreativeLedActiveSlotPatternColour() for CTCreativeSlotDeviceId.
		[MarshalAs(UnmanagedType.Struct)]
		public CTColourLayerForMutlipleLedGroups colourLed;
    };

    /// <summary>
    /// Same 36-byte layout as the get-side colour struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
	public struct SETDEVICECONTROLPARAM_SetCreativeLedColour
    {
		[MarshalAs(UnmanagedType.U4)]
		public uint dwTarget; // DEFINITION_CreativeLEDTarget_xxx

		[MarshalAs(UnmanagedType.U4)]
		public uint dwIndexSlotProfile; // Used only if dwTarget is DEFINITION_CreativeLEDTarget_LedSlotProfile; otherwise ignored.

		[MarshalAs(UnmanagedType.U4)]
        public CTLED_Pattern patternLed_;

		// The structure format of colour filled onto colourLed ptr must be compliant to the format as retrieved in the GetCreativeLedActiveSlotPatternColour() for CTCreativeSlotDeviceId.
		[MarshalAs(UnmanagedType.Struct)]
		public CTColourLayerForMutlipleLedGroups colourLed;
	};

    /// <summary>
    /// 8 bytes: the slot index then the pattern.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetCreativeLedPattern
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwIndexSlotProfile; // Used only if dwTarget is DEFINITION_CreativeLEDTarget_LedSlotProfile; otherwise ignored.

        [MarshalAs(UnmanagedType.U4)]
        public CTLED_Pattern patternLed_;
    }

    /// <summary>
    /// Same 8-byte layout as the get-side pattern struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SETDEVICECONTROLPARAM_SetCreativeLedPattern
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwIndexSlotProfile;

        [MarshalAs(UnmanagedType.U4)]
        public CTLED_Pattern patternLed_;
    }

    /// <summary>
    /// 12 bytes: the type at 0, bIndex at 4, 3 padding bytes, then the 4-byte BOOL fDirty at 8.
    /// Marshal.SizeOf gives 12; sizeof would not count the padding and the 4-byte BOOL this way.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetActiveProfile
    {
        [MarshalAs(UnmanagedType.U4)]
        public PROFILETYPEID paramProfileTypeID; // Please refer to PROFILETYPEID_xxx constants.

        [MarshalAs(UnmanagedType.U1)]
        public byte bIndex; // 0 based index.

        [MarshalAs(UnmanagedType.Bool)]
        public bool fDirty;
    };

    /// <summary>
    /// 8 bytes, like the active-profile struct without fDirty.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetDefaultProfile
    {
        [MarshalAs(UnmanagedType.U4)]
        public PROFILETYPEID paramProfileTypeID; // Please refer to PROFILETYPEID_xxx constants.

        [MarshalAs(UnmanagedType.U1)]
        public byte bIndex; // 0 based index.
    };

    /// <summary>
    /// 2 bytes. bButtonID takes the SETDEVICECONTROLPARAM_SetButton_ButtonID_xxx values, not the
    /// bit masks used by the get side.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SETDEVICECONTROLPARAM_SetButton
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bButtonID;
        
        [MarshalAs(UnmanagedType.U1)]
        public byte bButtonState; // Please refer to DEFINITION_ButtonState_xxx.
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct SETDEVICECONTROLPARAM_SetStereoDirectMode
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bState;
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetStereoDirectMode
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bState;
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct SETDEVICECONTROLPARAM_SetHeadphoneHighGainMode
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bState;
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetHeadphoneHighGainMode
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bState;
    };

    /// <summary>
    /// One 4-byte BOOL.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetI2CMasterStatus
    {
        [MarshalAs(UnmanagedType.Bool)]
        public bool fDeviceReady;
    };

    /// <summary>
    /// One byte: DEFINITION_ControlPermission_Release or _Request.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SETDEVICECONTROLPARAM_SetControlPermission
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bType;
    };

    /// <summary>
    /// One uint, shared in layout with the set-side active-slot struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetCreativeLedActiveSlot
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwState;
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct SETDEVICECONTROLPARAM_SetCreativeLedActiveSlot
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwState;
    };    
    
    /// <summary>
    /// One uint, 4 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDGENERALCONTROL_Data
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwData1;
    } ;

    /// <summary>
    /// 8 bytes: the 4-byte BOOL then dwData1.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDGENERALCONTROL_GetData
    {
        [MarshalAs(UnmanagedType.Bool)]
        public bool fGetFromCacheIfAvailableInsteadOfFromDevice; // False - Fetch from device. True - Fetched from cache in host software.

        [MarshalAs(UnmanagedType.U4)]
        public uint dwData1;
    };
    
    /// <summary>
    /// 16 bytes: the flag uint, two 4-byte BOOLs, then dwData1.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDGENERALCONTROL_SetData
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwFlagForApplySettings; // DEFINITION_Flag_SetSingleAndApply = Set single and apply setting to device instantly; DEFINITION_Flag_SetMultipleButDoNotApply = Set multiple and cache them in host software but do not apply yet until next DEFINITION_Flag_SetSingleAndApply or DEFINITION_Flag_SetMultipleAndApply; DEFINITION_Flag_SetMultipleAndApply = Set multiple and cached settings by previous ones with DEFINITION_Flag_SetMultipleButDoNotApply and current setting all at once.

        [MarshalAs(UnmanagedType.Bool)]
        public bool fPersistent; // This settings will be retained after controller reset.

        [MarshalAs(UnmanagedType.Bool)]
        public bool fSkipIfSameValue; // False - Always send even if same value (on assumption that there is re-assignment effect like for CTKEY). True - Skip sending if same value (on assumption that cheaper to skip the send if not needed).

        [MarshalAs(UnmanagedType.U4)]
        public uint dwData1; // e.g. MasterVolume.
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDGENERALCONTROL_String
    {
        public char[] wszStringBuf1;
    };

    /// <summary>
    /// Same one-uint layout as GETDEVICECONTROLPARAM_GetSpeakersConfigAvailable.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct tagCTHIDVT1728MELTAZODEVICECONTROLSTATUS_GetSpeakersConfigAvailable
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwSpeakersConfigBitwiseMask;
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct SETDEVICECONTROLPARAM_Set96kHzSPDIFInPassthroughMode
    {
        /// <summary>
        /// One byte, 0 or 1.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public byte bState; // DEFINITION_96kHzSPDIFInPassthroughMode_On - Allowed to set to 96kHz SPDIF OUT. DEFINITION_96kHzSPDIFInPassthroughMode_Off - Not allowed to set to 96kHz SPDIF OUT.
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_Get96kHzSPDIFInPassthroughMode
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bState;
    };

    /// <summary>
    /// 12 bytes: the 4-byte type, five bytes from offset 4 to 8, then 3 padding bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct GETDEVICECONTROLPARAM_GetProfileInfo
    {
        [MarshalAs(UnmanagedType.U4)]
        public PROFILETYPEID paramProfileTypeID; // Please refer to PROFILETYPEID_xxx constants.

        [MarshalAs(UnmanagedType.U1)]
        public byte bIndex; // 0 based index.

        [MarshalAs(UnmanagedType.U1)]
        public byte bDefaultCustom1Category7;

        [MarshalAs(UnmanagedType.U1)]
        public byte bCustomization1Subcategory7;

        [MarshalAs(UnmanagedType.U1)]
        public byte bNumSCPCommand;

        [MarshalAs(UnmanagedType.U1)]
        public byte bAutosave1Reserved7; // Reserved.
    };

    /// <summary>
    /// 8 bytes: the type, the count byte and padding. The count bounds the 0-based bIndex used by
    /// the other profile structs: 3 profiles mean indexes 0 to 2.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetNumProfile
    {
        [MarshalAs(UnmanagedType.U4)]
        public PROFILETYPEID paramProfileTypeID; // Please refer to PROFILETYPEID_xxx constants.

        [MarshalAs(UnmanagedType.U1)]
        public byte bNum;
    };

    /// <summary>
    /// Holds the same bits as DEFINITION_SpeakersOutputTargetBitwiseMask_xxx.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetActiveSpeakersOutputTarget
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwSpeakersOutputTargetBitwiseMask; // Please refer to DEFINITION_SpeakersOutputTargetBitwiseMask_xxx.
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct SETDEVICECONTROLPARAM_SetActiveSpeakersOutputTarget
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwSpeakersOutputTargetBitwiseMask; // Please refer to DEFINITION_SpeakersOutputTargetBitwiseMask_xxx.
    };

    /// <summary>
    /// One byte holding a DEFINITION_AudioPromptControl_xxx value.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetAudioPromptControl
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bState;
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct SETDEVICECONTROLPARAM_SetAudioPromptControl
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bState;
    };

    /// <summary>
    /// One byte, 0 or 1.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetAutoSleepMode
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bState;
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct SETDEVICECONTROLPARAM_SetAutoSleepMode
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bState;
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct SETDEVICECONTROLPARAM_SetSPDIFOutDirectMode
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bState;
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetSPDIFOutDirectMode
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bState;
    };

    /// <summary>
    /// One uint holding a DEFINITION_SpeakersConfiguration_xxx value.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SETDEVICECONTROLPARAM_SetSpeakersConfig
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwSpeakersConfig; // Please refer to DEFINITION_SpeakersConfiguration_xxx.
    };

    /// <summary>
    /// One ushort holding DEFINITION_MicBitwiseMask_xxx bits.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetMicBoostAssociatedMic
    {
        [MarshalAs(UnmanagedType.U2)]
        public ushort wMicBitwiseMask; // GetMicBoostAssociatedMic.
    };

    /// <summary>
    /// 16 bytes: the ushort at 0, 2 padding bytes, then three floats at 4, 8 and 12. With min 0,
    /// max 12 and step 3, the settable gains are 0, 3, 6, 9 and 12 dB, that is (max - min) / step +
    /// 1 = 5 values.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetMicBoostRange
    {
        [MarshalAs(UnmanagedType.U2)]
        public ushort wMicBitwiseMask; // Microphone bit to apply; DEFINITION_MicBitwiseMask_MicInternal or DEFINITION_MicBitwiseMask_MicJack.

        [MarshalAs(UnmanagedType.R4)]
        public float flValueMax; // Value of microphone gain in decibels.

        [MarshalAs(UnmanagedType.R4)]
        public float flValueMin; // Value of microphone gain in decibels.

        [MarshalAs(UnmanagedType.R4)]
        public float flValueStep; // Value of microphone gain in decibels.
    };

    /// <summary>
    /// 8 bytes: the mask, 2 padding bytes and the float.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetMicBoostValue
    {
        [MarshalAs(UnmanagedType.U2)]
        public ushort wMicBitwiseMask; // Microphone bit to apply; DEFINITION_MicBitwiseMask_MicInternal or DEFINITION_MicBitwiseMask_MicJack.

        [MarshalAs(UnmanagedType.R4)]
        public float flValue; // Value of microphone gain in decibels.
    };

    /// <summary>
    /// Same 8-byte layout as the get-side boost value.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SETDEVICECONTROLPARAM_SetMicBoostValue
    {
        [MarshalAs(UnmanagedType.U2)]
        public ushort wMicBitwiseMask; // Microphone bit to apply; DEFINITION_MicBitwiseMask_MicInternal or DEFINITION_MicBitwiseMask_MicJack.

        [MarshalAs(UnmanagedType.R4)]
        public float flValue; // Value of microphone gain in decibels.
    };

    /// <summary>
    /// One uint with the DEFINITION_GETDEVICECONTROLPARAM_GetJack_JackBitwiseMask_xxx bits.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetJack
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwJackBitwiseMask;
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetSpeakersConfigAvailable
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwSpeakersConfigBitwiseMask;
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetSpeakersConfig
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwSpeakersConfig;
    };

    /// <summary>
    /// 4 bytes, each field a percent where 255 means unknown; check bLevel != 255 before showing
    /// it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetBatteryLevel
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bMin; // In percent, unknown if 255.

        [MarshalAs(UnmanagedType.U1)]
        public byte bMax; // In percent, unknown if 255.

        [MarshalAs(UnmanagedType.U1)]
        public byte bStep; // In percent, unknown if 255.
        
        [MarshalAs(UnmanagedType.U1)]
        public byte bLevel; // In percent, 0-100, unknown if 255.
    };

    /// <summary>
    /// 8 bytes, two masks over the DEFINITION_BatteryStatusBitwiseMask_xxx bits. Check a bit in the
    /// supported mask before reading it from the status mask; otherwise a clear bit could mean
    /// unsupported rather than false.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetBatteryStatus
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwSupportedBatteryStatusBitwiseMask;

        [MarshalAs(UnmanagedType.U4)]
        public uint dwBatteryStatusBitwiseMask;
    };

    /// <summary>
    /// 12 bytes: three status bytes at 0 to 2, one padding byte, then the two uints at 4 and 8. The
    /// fields hold the same five values, with the same unknown markers, as the outputs of
    /// GetBatteryStatus.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDBATTERYSTATUS
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bDataBatteryLevelInPercentage;

        [MarshalAs(UnmanagedType.U1)]
        public byte bDataBatteryChargingStatus;

        [MarshalAs(UnmanagedType.U1)]
        public byte bDataLowBatteryStatus;

        [MarshalAs(UnmanagedType.U4)]
        public uint dwDataBatteryLevelInMillivolt;

        [MarshalAs(UnmanagedType.U4)]
        public uint dwDataBatteryLevelInRawValue;
    };

    /// <summary>
    /// One byte using the 0/1/2 status scheme of GetLedOnOffStatus.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDLEDONOFFSTATUS
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bDataLedOnOffStatus; // CTHIDRpA_LedOnOffStatus_xxx
    };

    /// <summary>
    /// One byte using the 0/1/2 jack scheme of GetHeadphoneMicrophoneJackState.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDHEADPHONEMICROPHONEJACKSTATUS
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bHeadphoneMicrophoneJackStatus; // CTHIDRpA_HeadphoneMicrophoneJackStatus_xxx
    };

    /// <summary>
    /// 16 bytes: three 4-byte fields, then bControlBitwiseMask at 12 and 3 padding bytes. The mask
    /// is tested with the DEFINITION_GetVT1728MeltazoSCPQueryParam_ControlBitwiseMask_xxx bits.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct VT1728MELTAZOSCPQUERYPARAM
    {
        [MarshalAs(UnmanagedType.U4)]
        public VT1728MELTAZOSCPQUERY_ParamType paramType;

        [MarshalAs(UnmanagedType.U4)]
        public VT1728MELTAZOSCPQUERY_SourceID paramSrcID;

        [MarshalAs(UnmanagedType.R4)]
        public float flValue;

        [MarshalAs(UnmanagedType.U1)]
        public byte bControlBitwiseMask;
    };

    /// <summary>
    /// Same 16-byte layout as VT1728MELTAZOSCPQUERYPARAM.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDVT1728MELTAZOSCPQUERYPARAMSTATUS
    {
        [MarshalAs(UnmanagedType.U4)]
        public VT1728MELTAZOSCPQUERY_ParamType paramType;

        [MarshalAs(UnmanagedType.U4)]
        public VT1728MELTAZOSCPQUERY_SourceID paramSrcID;

        [MarshalAs(UnmanagedType.R4)]
        public float flValue;

        [MarshalAs(UnmanagedType.U1)]
        public byte bControlBitwiseMask;
    };

    /// <summary>
    /// 8 bytes, dwReserved then dwCount, as passed to GetVT1728MeltazoSCPQueryParamMultiple.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct VT1728MELTAZOSCPQUERYPARAMCOLLECTION
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwReserved;

        [MarshalAs(UnmanagedType.U4)]
        public uint dwCount;
    }

    /// <summary>
    /// 16 bytes: the parameter type, then min, max and step as floats.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct VT1728MELTAZOSCPQUERYRANGE
    {
        [MarshalAs(UnmanagedType.U4)]
        public VT1728MELTAZOSCPQUERY_ParamType paramType;

        [MarshalAs(UnmanagedType.R4)]
        public float flMin;

        [MarshalAs(UnmanagedType.R4)]
        public float flMax;

        [MarshalAs(UnmanagedType.R4)]
        public float flStep;
    };

    
    #endregion

    #region Integrated and more sophisticated LED Colour and Pattern

    /// <summary>
    /// 4 bytes, red at offset 0 through alpha at 3. Read as a little-endian uint the bytes give
    /// 0xAABBGGRR, so opaque pure red is 0xFF0000FF.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct CTColour
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bRed;

        [MarshalAs(UnmanagedType.U1)]
        public byte bGreen;

        [MarshalAs(UnmanagedType.U1)]
        public byte bBlue;

        [MarshalAs(UnmanagedType.U1)]
        public byte bAlpha; // The higher the alpha, the more opaque the colour is.
    };

    /// <summary>
    /// 8 bytes: the count, then one inline CTColour. That matches the head of the
    /// count-then-colours block described for pColourLayerArray: further colours follow in
    /// unmanaged memory, not in this struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct CTColourLayer
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwNumColourLayers;

        [MarshalAs(UnmanagedType.Struct)]
        private CTColour pColourLayerArray;
    };

    /// <summary>
    /// 20 bytes: the 8-byte CTLedGroup at 0, the pattern at 8 and the 8-byte CTColourLayer at 12.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct CTColourLayerForLedGroup
    {
        [MarshalAs(UnmanagedType.Struct)]
        public CTLedGroup groupLed; // Member of the group can be colourised. For CTLED_Pattern.CTLED_Pattern_FollowGlobal provide a NULL pointer.

        [MarshalAs(UnmanagedType.U4)]
        private CTLED_Pattern patternLed;

        [MarshalAs(UnmanagedType.Struct)]
        public CTColourLayer layerColour; // Property data of LED number [1 to LEDs number] in ggloup pglgbLEDs.
    };

    /// <summary>
    /// 24 bytes: dwNumLedGroups at 0, then one 20-byte group entry inline at 4.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct CTColourLayerForMutlipleLedGroups
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwNumLedGroups; // 0 if to set global colour! Array size to be allocated: DWORD dwNumLedGroups, CTColourLayerForLedGroup pColourLayerForLedGroupArray[]; but allocate at least 1 element as return value is ERROR_INSUFFICIENT_BUFFER if supply NULL pColourLayerForLedGroupArray. For CTLED_Pattern.CTLED_Pattern_FollowGlobal provide a NULL pointer.

        [MarshalAs(UnmanagedType.Struct)]
		public CTColourLayerForLedGroup pColourLayerForLedGroupArray;
    };

	/// <summary>
	/// 8 bytes: the count, then one uint LED ID inline.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct CTLedGroup
    {
        [MarshalAs(UnmanagedType.U4)]
		public uint dwNumLedsInGroup;

		[MarshalAs(UnmanagedType.U4)]
		public uint dwLedIDArray; // Array of dwNumLedsInGroup bytes of LED IDs, according to retrieved CT_LEDGrouping from ListAllLedsInfo(). For CTLED_Pattern.CTLED_Pattern_FollowGlobal provide a NULL pointer.
    };

    /// <summary>
    /// Patterns 1 to 8 and a second block from 0x3E8 (1000) to 0x3ED (1005). FollowGlobal and
    /// Unknown take the top two uint values, so neither can collide with a real pattern.
    /// </summary>
    public enum CTLED_Pattern : uint
    {
        CTLED_Pattern_ColourCycle = 0x00000001, // Through HSV (Hue-Saturation-Value) or HSB (Hue-Saturation-Brightness) cylinder from hue of 0 to hue of 240 at most-saturated and most-bright point. Black-and-White may be through saturation of 0.
        CTLED_Pattern_SpectrumAnalyzer = 0x00000002,
        CTLED_Pattern_Static = 0x00000003,
        CTLED_Pattern_Wave = 0x00000004,
        CTLED_Pattern_Pulsate = 0x00000005,
        CTLED_Pattern_Blink = 0x00000006,
        CTLED_Pattern_Morph = 0x00000007,
        CTLED_Pattern_Aurora = 0x00000008,
        CTLED_Pattern_Cosmic = 0x000003E8,
        CTLED_Pattern_WaveCycleBounce = 0x000003E9,
        CTLED_Pattern_Impact = 0x000003EA,
        CTLED_Pattern_GradientRightToLeft = 0x000003EB,
        CTLED_Pattern_GradientOutward = 0x000003EC,
        CTLED_Pattern_DualGradientRightToLeft = 0x000003ED,

        CTLED_Pattern_FollowGlobal = 0xFFFFFFFE,
        CTLED_Pattern_Unknown = 0xFFFFFFFF
    };

    /// <summary>
    /// Directions 1 to 6; no 0 is declared, so a zeroed field is not a valid direction.
    /// </summary>
    public enum CTLED_PatternDirection : uint
    {
        CTLED_PatternDirection_LeftToRight = 0x00000001, // CTLED_Pattern.CTLED_Pattern_Wave = left to right. CTLED_Pattern.CTLED_Pattern_WaveCycleBounce = bounce.
        CTLED_PatternDirection_RightToLeft = 0x00000002,
        CTLED_PatternDirection_TopToBottom = 0x00000003,
        CTLED_PatternDirection_BottomToTop = 0x00000004,
        CTLED_PatternDirection_Clockwise = 0x00000005,
        CTLED_PatternDirection_Anticlockwise = 0x00000006,

        CTLED_PatternDirection_Unknown = 0xFFFFFFFF
    };

    /// <summary>
    /// Looping and None are both 0, so Enum.ToString on 0 may print either name and a switch can
    /// list only one of them. Bouncing is 1.
    /// </summary>
    public enum CTLED_PatternDirectionFlag : uint
    {
        CTLED_PatternDirectionFlag_Looping = 0x00000000,
        CTLED_PatternDirectionFlag_None = CTLED_PatternDirectionFlag_Looping,
        CTLED_PatternDirectionFlag_Bouncing = 0x00000001,

        CTLED_PatternDirectionFlag_Unknown = 0xFFFFFFFF
    };

    /// <summary>
    /// Column index of a colour layer in a group's colour row: animated patterns use all seven,
    /// Static only the first.
    /// </summary>
    public enum CTLED_PatternColour : uint
    {
        /// <summary>
        /// Start is 0 and the numbered colours 1 to 6, so the seven values index positions 0 to 6.
        /// </summary>
        CTLED_PatternColour_Start = 0,
        CTLED_PatternColour_1 = 1,
        CTLED_PatternColour_2 = 2,
        CTLED_PatternColour_3 = 3,
        CTLED_PatternColour_4 = 4,
        CTLED_PatternColour_5 = 5,
        CTLED_PatternColour_6 = 6
    };

    /// <summary>
    /// Main and sub IDs of a lighting preset stored in a slot: user presets take main ID 127, and
    /// None is the sub ID given when no free one is left.
    /// </summary>
    public enum CTLED_SlotPresetID : uint
    {
        /// <summary>
        /// None is 0 and Custom 127, as the type's comment describes.
        /// </summary>
        LED_SlotPresetID_None = 0,
        LED_SlotPresetID_Custom = 127
    };

    /// <summary>
    /// Feature group and mask of the lighting settings, as passed to HIDControl.IsFeatureAvailable:
    /// group 1, FeatureBitwiseMask1_LEDControl.
    /// </summary>
    public enum CTLED_AvailableFeatCmd_SetFeatMask : uint
    {
        /// <summary>
        /// Group number 1, used together with the CTLED_AvailableFeatCmd_SetFeatCmd bit below.
        /// </summary>
        CTLED_AVAIL_FEAT_SETTING_ALL = 1
    };

    public enum CTLED_AvailableFeatCmd_SetFeatCmd : uint
    {
        /// <summary>
        /// Equals 0x00008000, the LEDControl bit of mask group 1.
        /// </summary>
        CTLED_USER_NOTI_LOCALIZED_STRING_AVAIL = DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_LEDControl
    };

    /// <summary>
    /// 12 bytes. The number of values from min to max in steps is (max - min) / step + 1, so min
    /// 400, max 1600, step 400 gives 4 values: 400, 800, 1200 and 1600. Guard step == 0 before
    /// dividing.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct CTDATARANGE_Dword
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwMin;

        [MarshalAs(UnmanagedType.U4)]
        public uint dwMax;

        [MarshalAs(UnmanagedType.U4)]
        public uint dwStep;
    };

    /// <summary>
    /// 16 bytes: the pattern, then its 12-byte timing range.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetSupportedCreativeLedPatternTiming
    {
        [MarshalAs(UnmanagedType.U4)]
        public CTLED_Pattern patternLed;

        [MarshalAs(UnmanagedType.Struct)]
        public CTDATARANGE_Dword rangeTiming;
    };

    /// <summary>
    /// 16 bytes: target, slot index, pattern, then the period in milliseconds.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDDEVICECONTROL_CreativeLedPatternTiming
    {
		[MarshalAs(UnmanagedType.U4)]
		public uint dwTarget; // DEFINITION_CreativeLEDTarget_xxx

		[MarshalAs(UnmanagedType.U4)]
		public uint dwIndexSlotProfile; // Used only if dwTarget is DEFINITION_CreativeLEDTarget_LedSlotProfile; otherwise ignored.

		[MarshalAs(UnmanagedType.U4)]
        public CTLED_Pattern patternLed_;

        [MarshalAs(UnmanagedType.U4)]
        public uint dwPeriodicTimeInMilliseconds;
    };

    /// <summary>
    /// 520 bytes: dwIndex at 0, then 257 two-byte chars from 4, rounded up to a multiple of 4. One
    /// element stays free for the null, so a name holds at most 256 characters; check it against
    /// dwMaxLen as well.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct CTHIDDEVICECONTROL_CreativeLedSlotProfileName
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwIndex;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 257)]
        public char[] szName;
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDDEVICECONTROL_CreativeLedSlotProfileNameSupportedInfo
    {
        /// <summary>
        /// Excludes the null, so a buffer for the name needs dwMaxLen + 1 chars.
        /// </summary>
        [MarshalAs(UnmanagedType.U4)]
        public uint dwMaxLen; // Does not include null-terminator.
    }

    /// <summary>
    /// 520 bytes: the 4-byte type at 0, the index byte at 4, one padding byte, then 257 two-byte
    /// chars from 6. ByValTStr copies at most 256 characters plus a terminating null, so a longer
    /// string is cut short rather than rejected. The field named dwIndex is one byte wide.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct CTHIDDEVICECONTROL_ProfileName
    {
        [MarshalAs(UnmanagedType.U4)]
        public PROFILETYPEID paramProfileTypeID; // Please refer to PROFILETYPEID_xxx constants.

        [MarshalAs(UnmanagedType.U1)]
        public byte dwIndex; // 0 based index.

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
        public string szName;
    }

    /// <summary>
    /// 20 bytes: target, slot index, pattern, direction and direction flag, each 4 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDDEVICECONTROL_CreativeLedPatternDirection
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwTarget; // DEFINITION_CreativeLEDTarget_xxx

		[MarshalAs(UnmanagedType.U4)]
		public uint dwIndexSlotProfile; // Used only if dwTarget is DEFINITION_CreativeLEDTarget_LedSlotProfile; otherwise ignored.

		[MarshalAs(UnmanagedType.U4)]
        public CTLED_Pattern patternLed_;

        [MarshalAs(UnmanagedType.U4)]
        public CTLED_PatternDirection directionLed;

        [MarshalAs(UnmanagedType.U4)]
        public CTLED_PatternDirectionFlag flagLedPatternDirection; // Looping or bounce; required for CTLED_Pattern.CTLED_Pattern_Wave, CTLED_Pattern.CTLED_Pattern_WaveCycleBounce, CTLED_Pattern.CTLED_Pattern_Morph; or simply set CTLED_PatternDirectionFlag_Looping.
    };
    
    /// <summary>
    /// One uint, laid out like SETDEVICECONTROLPARAM_SetCreativeLedState.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDDEVICECONTROLSTATUS_SetCreativeLedState
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwState;
    };

    /// <summary>
    /// Same 36-byte layout as SETDEVICECONTROLPARAM_SetCreativeLedColour.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDDEVICECONTROLSTATUS_SetCreativeLedColour
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwTarget; // DEFINITION_CreativeLEDTarget_xxx

        [MarshalAs(UnmanagedType.U4)]
        public uint dwIndexSlotProfile; // Used only if dwTarget is DEFINITION_CreativeLEDTarget_LedSlotProfile; otherwise ignored.

        [MarshalAs(UnmanagedType.U4)]
        public CTLED_Pattern patternLed;

        [MarshalAs(UnmanagedType.Struct)]
        public CTColourLayerForMutlipleLedGroups colourLed;
    };

    /// <summary>
    /// 2052 bytes: two ushorts, then 1024 two-byte chars from offset 4. Trim szDeviceInstance at
    /// the first null, as with the firmware string.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct CTHIDDEVICECHANGESTATUS_DeviceInfo
    {
        [MarshalAs(UnmanagedType.U2)]
        public ushort usVendorID;

        [MarshalAs(UnmanagedType.U2)]
        public ushort usProductID;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
        public char[] szDeviceInstance;
    };

    /// <summary>
    /// 8 bytes: two slot indexes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct CTHIDDEVICECONTROL_CreativeLedSlotProfileSwap
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwIndexA;

        [MarshalAs(UnmanagedType.U4)]
        public uint dwIndexB;
    }
    
    /// <summary>
    /// 8 bytes, destination first and source second; a positional initialiser written in the
    /// opposite order copies the wrong way.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct CTHIDDEVICECONTROL_CreativeLedSlotProfileCopy
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwIndexDestination;

        [MarshalAs(UnmanagedType.U4)]
        public uint dwIndexSource;
    }

    /// <summary>
    /// 4100 bytes: a count, then 1024 patterns of 4 bytes. By the names, only the first
    /// dwTotalNumberOfLedPattern entries hold patterns.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetSupportedCreativeLedPattern
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwTotalNumberOfLedPattern;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
        public CTLED_Pattern[] patternLedPatternArray; // Supported CTLED_Pattern
    };

    /// <summary>
    /// 1028 bytes: a count, then 256 uints.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetSupportedAudioPromptControl
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwTotalNumberOfAudioPromptControl;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public uint[] dwAudioPromptControlArray;
    };
    #endregion

    #region Key and Button Stuff

    /// <summary>
    /// Indexes run from 0 to 126 plus NotApplicable. The Reserved members keep slots 27, 57, 61,
    /// 72, 78, 79, 81 to 83, 88 to 93, 101 and 110 unassigned to keys. A key's index and its LED
    /// index in CTKEYBOARD_LEDIndex carry the same number under the same name.
    /// </summary>
    public enum CTKEYBOARD_KeyIndex : uint
    {
        CTKEYBOARD_KeyIndex_Esc = 0,
        CTKEYBOARD_KeyIndex_F1 = 1,
        CTKEYBOARD_KeyIndex_F2 = 2,
        CTKEYBOARD_KeyIndex_F3 = 3,
        CTKEYBOARD_KeyIndex_F4 = 4,
        CTKEYBOARD_KeyIndex_F5 = 5,
        CTKEYBOARD_KeyIndex_F6 = 6,
        CTKEYBOARD_KeyIndex_F7 = 7,
        CTKEYBOARD_KeyIndex_F8 = 8,
        CTKEYBOARD_KeyIndex_F9 = 9,
        CTKEYBOARD_KeyIndex_F10 = 10,
        CTKEYBOARD_KeyIndex_F11 = 11,
        CTKEYBOARD_KeyIndex_F12 = 12,
        CTKEYBOARD_KeyIndex_M1 = 13,
        CTKEYBOARD_KeyIndex_BackQuote = 14,
        CTKEYBOARD_KeyIndex_1 = 15,
        CTKEYBOARD_KeyIndex_2 = 16,
        CTKEYBOARD_KeyIndex_3 = 17,
        CTKEYBOARD_KeyIndex_4 = 18,
        CTKEYBOARD_KeyIndex_5 = 19,
        CTKEYBOARD_KeyIndex_6 = 20,
        CTKEYBOARD_KeyIndex_7 = 21,
        CTKEYBOARD_KeyIndex_8 = 22,
        CTKEYBOARD_KeyIndex_9 = 23,
        CTKEYBOARD_KeyIndex_0 = 24,
        CTKEYBOARD_KeyIndex_Minus = 25,
        CTKEYBOARD_KeyIndex_Equal = 26,
        CTKEYBOARD_KeyIndex_Reserved27 = 27,
        CTKEYBOARD_KeyIndex_Backspace = 28,
        CTKEYBOARD_KeyIndex_M2 = 29,
        CTKEYBOARD_KeyIndex_Tab = 30,
        CTKEYBOARD_KeyIndex_Q = 31,
        CTKEYBOARD_KeyIndex_W = 32,
        CTKEYBOARD_KeyIndex_E = 33,
        CTKEYBOARD_KeyIndex_R = 34,
        CTKEYBOARD_KeyIndex_T = 35,
        CTKEYBOARD_KeyIndex_Y = 36,
        CTKEYBOARD_KeyIndex_U = 37,
        CTKEYBOARD_KeyIndex_I = 38,
        CTKEYBOARD_KeyIndex_O = 39,
        CTKEYBOARD_KeyIndex_P = 40,
        CTKEYBOARD_KeyIndex_OpenBracket = 41,
        CTKEYBOARD_KeyIndex_ClosedBracket = 42,
        CTKEYBOARD_KeyIndex_BackSlash = 43,
        CTKEYBOARD_KeyIndex_M3 = 44,
        CTKEYBOARD_KeyIndex_CapsLock = 45,
        CTKEYBOARD_KeyIndex_A = 46,
        CTKEYBOARD_KeyIndex_S = 47,
        CTKEYBOARD_KeyIndex_D = 48,
        CTKEYBOARD_KeyIndex_F = 49,
        CTKEYBOARD_KeyIndex_G = 50,
        CTKEYBOARD_KeyIndex_H = 51,
        CTKEYBOARD_KeyIndex_J = 52,
        CTKEYBOARD_KeyIndex_K = 53,
        CTKEYBOARD_KeyIndex_L = 54,
        CTKEYBOARD_KeyIndex_Semicolon = 55,
        CTKEYBOARD_KeyIndex_Apostrophe = 56,
        CTKEYBOARD_KeyIndex_Reserved57 = 57,
        CTKEYBOARD_KeyIndex_Enter = 58,
        CTKEYBOARD_KeyIndex_M4 = 59,
        CTKEYBOARD_KeyIndex_LeftShift = 60,
        CTKEYBOARD_KeyIndex_Reserved61 = 61,
        CTKEYBOARD_KeyIndex_Z = 62,
        CTKEYBOARD_KeyIndex_X = 63,
        CTKEYBOARD_KeyIndex_C = 64,
        CTKEYBOARD_KeyIndex_V = 65,
        CTKEYBOARD_KeyIndex_B = 66,
        CTKEYBOARD_KeyIndex_N = 67,
        CTKEYBOARD_KeyIndex_M = 68,
        CTKEYBOARD_KeyIndex_Comma = 69,
        CTKEYBOARD_KeyIndex_Fullstop = 70,
        CTKEYBOARD_KeyIndex_ForwardSlash = 71,
        CTKEYBOARD_KeyIndex_Reserved72 = 72,
        CTKEYBOARD_KeyIndex_RightShift = 73,
        CTKEYBOARD_KeyIndex_M5 = 74,
        CTKEYBOARD_KeyIndex_LeftCtrl = 75,
        CTKEYBOARD_KeyIndex_LeftWindows = 76,
        CTKEYBOARD_KeyIndex_LeftAlt = 77,
        CTKEYBOARD_KeyIndex_Reserved78 = 78,
        CTKEYBOARD_KeyIndex_Reserved79 = 79,
        CTKEYBOARD_KeyIndex_Space = 80,
        CTKEYBOARD_KeyIndex_Reserved81 = 81,
        CTKEYBOARD_KeyIndex_Reserved82 = 82,
        CTKEYBOARD_KeyIndex_Reserved83 = 83,
        CTKEYBOARD_KeyIndex_RightAlt = 84,
        CTKEYBOARD_KeyIndex_Fn = 85,
        CTKEYBOARD_KeyIndex_Menu = 86,
        CTKEYBOARD_KeyIndex_RightCtrl = 87,
        CTKEYBOARD_KeyIndex_Reserved88 = 88,
        CTKEYBOARD_KeyIndex_Reserved89 = 89,
        CTKEYBOARD_KeyIndex_Reserved90 = 90,
        CTKEYBOARD_KeyIndex_Reserved91 = 91,
        CTKEYBOARD_KeyIndex_Reserved92 = 92,
        CTKEYBOARD_KeyIndex_Reserved93 = 93,
        CTKEYBOARD_KeyIndex_PadMinus = 94,
        CTKEYBOARD_KeyIndex_PadAsterisk = 95,
        CTKEYBOARD_KeyIndex_PadForwardSlash = 96,
        CTKEYBOARD_KeyIndex_PadNumLock = 97,
        CTKEYBOARD_KeyIndex_PageUp = 98,
        CTKEYBOARD_KeyIndex_Home = 99,
        CTKEYBOARD_KeyIndex_Insert = 100,
        CTKEYBOARD_KeyIndex_Reserved101 = 101,
        CTKEYBOARD_KeyIndex_PadPlus = 102,
        CTKEYBOARD_KeyIndex_Pad9 = 103,
        CTKEYBOARD_KeyIndex_Pad8 = 104,
        CTKEYBOARD_KeyIndex_Pad7 = 105,
        CTKEYBOARD_KeyIndex_PageDown = 106,
        CTKEYBOARD_KeyIndex_End = 107,
        CTKEYBOARD_KeyIndex_Delete = 108,
        CTKEYBOARD_KeyIndex_PrintScreen = 109,
        CTKEYBOARD_KeyIndex_Reserved110 = 110,
        CTKEYBOARD_KeyIndex_Pad6 = 111,
        CTKEYBOARD_KeyIndex_Pad5 = 112,
        CTKEYBOARD_KeyIndex_Pad4 = 113,
        CTKEYBOARD_KeyIndex_Pad1 = 114,
        CTKEYBOARD_KeyIndex_UpArrow = 115,
        CTKEYBOARD_KeyIndex_LeftArrow = 116,
        CTKEYBOARD_KeyIndex_ScrollLock = 117,
        CTKEYBOARD_KeyIndex_PadEnter = 118,
        CTKEYBOARD_KeyIndex_Pad3 = 119,
        CTKEYBOARD_KeyIndex_Pad2 = 120,
        CTKEYBOARD_KeyIndex_PadFullstop = 121,
        CTKEYBOARD_KeyIndex_Pad0 = 122,
        CTKEYBOARD_KeyIndex_RightArrow = 123,
        CTKEYBOARD_KeyIndex_DownArrow = 124,
        CTKEYBOARD_KeyIndex_Pause = 125,
        CTKEYBOARD_KeyIndex_Logo = 126,
        CTKEYBOARD_KeyIndex_NotApplicable = 0xFFFFFFFF,
    };

    /// <summary>
    /// Same numbers as CTKEYBOARD_KeyIndex for each matching name, so
    /// (CTKEYBOARD_LEDIndex)(uint)key gives a key's LED. Slot 110 is named Reserved here and
    /// Reserved110 there.
    /// </summary>
    public enum CTKEYBOARD_LEDIndex : uint
    {
        CTKEYBOARD_LEDIndex_Esc = 0,
        CTKEYBOARD_LEDIndex_F1 = 1,
        CTKEYBOARD_LEDIndex_F2 = 2,
        CTKEYBOARD_LEDIndex_F3 = 3,
        CTKEYBOARD_LEDIndex_F4 = 4,
        CTKEYBOARD_LEDIndex_F5 = 5,
        CTKEYBOARD_LEDIndex_F6 = 6,
        CTKEYBOARD_LEDIndex_F7 = 7,
        CTKEYBOARD_LEDIndex_F8 = 8,
        CTKEYBOARD_LEDIndex_F9 = 9,
        CTKEYBOARD_LEDIndex_F10 = 10,
        CTKEYBOARD_LEDIndex_F11 = 11,
        CTKEYBOARD_LEDIndex_F12 = 12,
        CTKEYBOARD_LEDIndex_M1 = 13,
        CTKEYBOARD_LEDIndex_BackQuote = 14,
        CTKEYBOARD_LEDIndex_1 = 15,
        CTKEYBOARD_LEDIndex_2 = 16,
        CTKEYBOARD_LEDIndex_3 = 17,
        CTKEYBOARD_LEDIndex_4 = 18,
        CTKEYBOARD_LEDIndex_5 = 19,
        CTKEYBOARD_LEDIndex_6 = 20,
        CTKEYBOARD_LEDIndex_7 = 21,
        CTKEYBOARD_LEDIndex_8 = 22,
        CTKEYBOARD_LEDIndex_9 = 23,
        CTKEYBOARD_LEDIndex_0 = 24,
        CTKEYBOARD_LEDIndex_Minus = 25,
        CTKEYBOARD_LEDIndex_Equal = 26,
        CTKEYBOARD_LEDIndex_Reserved27 = 27,
        CTKEYBOARD_LEDIndex_Backspace = 28,
        CTKEYBOARD_LEDIndex_M2 = 29,
        CTKEYBOARD_LEDIndex_Tab = 30,
        CTKEYBOARD_LEDIndex_Q = 31,
        CTKEYBOARD_LEDIndex_W = 32,
        CTKEYBOARD_LEDIndex_E = 33,
        CTKEYBOARD_LEDIndex_R = 34,
        CTKEYBOARD_LEDIndex_T = 35,
        CTKEYBOARD_LEDIndex_Y = 36,
        CTKEYBOARD_LEDIndex_U = 37,
        CTKEYBOARD_LEDIndex_I = 38,
        CTKEYBOARD_LEDIndex_O = 39,
        CTKEYBOARD_LEDIndex_P = 40,
        CTKEYBOARD_LEDIndex_OpenBracket = 41,
        CTKEYBOARD_LEDIndex_ClosedBracket = 42,
        CTKEYBOARD_LEDIndex_BackSlash = 43,
        CTKEYBOARD_LEDIndex_M3 = 44,
        CTKEYBOARD_LEDIndex_CapsLock = 45,
        CTKEYBOARD_LEDIndex_A = 46,
        CTKEYBOARD_LEDIndex_S = 47,
        CTKEYBOARD_LEDIndex_D = 48,
        CTKEYBOARD_LEDIndex_F = 49,
        CTKEYBOARD_LEDIndex_G = 50,
        CTKEYBOARD_LEDIndex_H = 51,
        CTKEYBOARD_LEDIndex_J = 52,
        CTKEYBOARD_LEDIndex_K = 53,
        CTKEYBOARD_LEDIndex_L = 54,
        CTKEYBOARD_LEDIndex_Semicolon = 55,
        CTKEYBOARD_LEDIndex_Apostrophe = 56,
        CTKEYBOARD_LEDIndex_Reserved57 = 57,
        CTKEYBOARD_LEDIndex_Enter = 58,
        CTKEYBOARD_LEDIndex_M4 = 59,
        CTKEYBOARD_LEDIndex_LeftShift = 60,
        CTKEYBOARD_LEDIndex_Reserved61 = 61,
        CTKEYBOARD_LEDIndex_Z = 62,
        CTKEYBOARD_LEDIndex_X = 63,
        CTKEYBOARD_LEDIndex_C = 64,
        CTKEYBOARD_LEDIndex_V = 65,
        CTKEYBOARD_LEDIndex_B = 66,
        CTKEYBOARD_LEDIndex_N = 67,
        CTKEYBOARD_LEDIndex_M = 68,
        CTKEYBOARD_LEDIndex_Comma = 69,
        CTKEYBOARD_LEDIndex_Fullstop = 70,
        CTKEYBOARD_LEDIndex_ForwardSlash = 71,
        CTKEYBOARD_LEDIndex_Reserved72 = 72,
        CTKEYBOARD_LEDIndex_RightShift = 73,
        CTKEYBOARD_LEDIndex_M5 = 74,
        CTKEYBOARD_LEDIndex_LeftCtrl = 75,
        CTKEYBOARD_LEDIndex_LeftWindows = 76,
        CTKEYBOARD_LEDIndex_LeftAlt = 77,
        CTKEYBOARD_LEDIndex_Reserved78 = 78,
        CTKEYBOARD_LEDIndex_Reserved79 = 79,
        CTKEYBOARD_LEDIndex_Space =  80,
        CTKEYBOARD_LEDIndex_Reserved81 = 81,
        CTKEYBOARD_LEDIndex_Reserved82 = 82,
        CTKEYBOARD_LEDIndex_Reserved83 = 83,
        CTKEYBOARD_LEDIndex_RightAlt = 84,
        CTKEYBOARD_LEDIndex_Fn = 85,
        CTKEYBOARD_LEDIndex_Menu = 86,
        CTKEYBOARD_LEDIndex_RightCtrl = 87,
        CTKEYBOARD_LEDIndex_Reserved88 = 88,
        CTKEYBOARD_LEDIndex_Reserved89 = 89,
        CTKEYBOARD_LEDIndex_Reserved90 = 90,
        CTKEYBOARD_LEDIndex_Reserved91 = 91,
        CTKEYBOARD_LEDIndex_Reserved92 = 92,
        CTKEYBOARD_LEDIndex_Reserved93 = 93,
        CTKEYBOARD_LEDIndex_PadMinus = 94,
        CTKEYBOARD_LEDIndex_PadAsterisk = 95,
        CTKEYBOARD_LEDIndex_PadForwardSlash = 96,
        CTKEYBOARD_LEDIndex_PadNumLock = 97,
        CTKEYBOARD_LEDIndex_PageUp = 98,
        CTKEYBOARD_LEDIndex_Home = 99,
        CTKEYBOARD_LEDIndex_Insert = 100,
        CTKEYBOARD_LEDIndex_Reserved101 = 101,
        CTKEYBOARD_LEDIndex_PadPlus = 102,
        CTKEYBOARD_LEDIndex_Pad9 = 103,
        CTKEYBOARD_LEDIndex_Pad8 = 104,
        CTKEYBOARD_LEDIndex_Pad7 = 105,
        CTKEYBOARD_LEDIndex_PageDown = 106,
        CTKEYBOARD_LEDIndex_End = 107,
        CTKEYBOARD_LEDIndex_Delete = 108,
        CTKEYBOARD_LEDIndex_PrintScreen = 109,
        CTKEYBOARD_LEDIndex_Reserved = 110,
        CTKEYBOARD_LEDIndex_Pad6 = 111,
        CTKEYBOARD_LEDIndex_Pad5 = 112,
        CTKEYBOARD_LEDIndex_Pad4 = 113,
        CTKEYBOARD_LEDIndex_Pad1 = 114,
        CTKEYBOARD_LEDIndex_UpArrow = 115,
        CTKEYBOARD_LEDIndex_LeftArrow = 116,
        CTKEYBOARD_LEDIndex_ScrollLock = 117,
        CTKEYBOARD_LEDIndex_PadEnter = 118,
        CTKEYBOARD_LEDIndex_Pad3 = 119,
        CTKEYBOARD_LEDIndex_Pad2 = 120,
        CTKEYBOARD_LEDIndex_PadFullstop = 121,
        CTKEYBOARD_LEDIndex_Pad0 = 122,
        CTKEYBOARD_LEDIndex_RightArrow = 123,
        CTKEYBOARD_LEDIndex_DownArrow = 124,
        CTKEYBOARD_LEDIndex_Pause = 125,
        CTKEYBOARD_LEDIndex_Logo = 126,
        CTKEYBOARD_LEDIndex_NotApplicable = 0xFFFFFFFF,
    };

    /// <summary>
    /// Indexes 0 to 8; the first five, Left to Forward, match the bit positions of the
    /// DEFINITION_MouseStandardButton_BitwiseMaskXxx constants.
    /// </summary>
    public enum CTMOUSE_ButtonIndex : uint
    {
        CTMOUSE_ButtonIndex_Left = 0,
        CTMOUSE_ButtonIndex_Right = 1,
        CTMOUSE_ButtonIndex_Middle = 2,
        CTMOUSE_ButtonIndex_Back = 3,
        CTMOUSE_ButtonIndex_Forward = 4,
        CTMOUSE_ButtonIndex_Dpi = 5,
        CTMOUSE_ButtonIndex_Sniper = 6,
        CTMOUSE_ButtonIndex_WheelDown = 7,
        CTMOUSE_ButtonIndex_WheelUp = 8,
        CTMOUSE_ButtonIndex_NotApplicable = 0xFFFFFFFF,        
    };

    /// <summary>
    /// Numbered LEDs run 0 to 10.
    /// </summary>
    public enum CTMOUSE_LEDIndex : uint
    {
        CTMOUSE_LEDIndex_0 = 0,
        CTMOUSE_LEDIndex_1 = 1,
        CTMOUSE_LEDIndex_2 = 2,
        CTMOUSE_LEDIndex_3 = 3,
        CTMOUSE_LEDIndex_4 = 4,
        CTMOUSE_LEDIndex_5 = 5,
        CTMOUSE_LEDIndex_6 = 6,
        CTMOUSE_LEDIndex_7 = 7,
        CTMOUSE_LEDIndex_8 = 8,
        CTMOUSE_LEDIndex_9 = 9,
        CTMOUSE_LEDIndex_10 = 10,
        /// <summary>
        /// Logo and Wheel have the top bit set, 0x80000001 and 0x80000002, which keeps them apart
        /// from the numbered LEDs 0 to 10.
        /// </summary>
        CTMOUSE_LEDIndex_Logo = 0x80000001,
        CTMOUSE_LEDIndex_Wheel = 0x80000002,
        CTMOUSE_LEDIndex_NotApplicable = 0xFFFFFFFF,
    };

    #endregion

    /// <summary>
    /// 8 bytes, dwReserved then dwCount, the same layout as the query collection.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct VT1728I2CPASSTHROUGHSCPCOMMANDPARAMCOLLECTION
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwReserved;

        [MarshalAs(UnmanagedType.U4)]
        public uint dwCount;
    };

    /// <summary>
    /// Type IDs 0 to 38, with 20 to 31 named Reserved, and Unknown at 0xFF. Every value fits in a
    /// byte, so a GETDEVICECONTROLPARAM_GetMCUType.bType byte converts with (MCUTYPEID)bType.
    /// </summary>
    public enum MCUTYPEID : uint
    {
        MCUTYPEID_Undefined = 0,
        MCUTYPEID_Gilroy = 1,
        MCUTYPEID_NXP_PNX0103 = 2,
        MCUTYPEID_P89LPC930 = 3,
        MCUTYPEID_P89LPC931 = 4,
        MCUTYPEID_P89LPC936 = 5,
        MCUTYPEID_VIA_VT1728 = 6,
        MCUTYPEID_LPC1111_102 = 7,
        MCUTYPEID_Meltazo = 8,
        MCUTYPEID_Avnera_AV7300 = 9,
        MCUTYPEID_Meltazo_Profile = 10,
        MCUTYPEID_LPC1113_302 = 11,
        MCUTYPEID_LPC1114_302 = 12,
        MCUTYPEID_CSR_BC05 = 13,
        MCUTYPEID_LPC1347 = 14,
        MCUTYPEID_STS_DWAM83 = 15,
        MCUTYPEID_TAS3308 = 16,
        MCUTYPEID_Conexant_CX20774 = 17,
        MCUTYPEID_Conexant_CX20562 = 18,
        MCUTYPEID_CSR_BC08 = 19,
        MCUTYPEID_Reserved_20 = 20,
        MCUTYPEID_Reserved_21 = 21,
        MCUTYPEID_Reserved_22 = 22,
        MCUTYPEID_Reserved_23 = 23,
        MCUTYPEID_Reserved_24 = 24,
        MCUTYPEID_Reserved_25 = 25,
        MCUTYPEID_Reserved_26 = 26,
        MCUTYPEID_Reserved_27 = 27,
        MCUTYPEID_Reserved_28 = 28,
        MCUTYPEID_Reserved_29 = 29,
        MCUTYPEID_Reserved_30 = 30,
        MCUTYPEID_Reserved_31 = 31,
        MCUTYPEID_PIC32MX250 = 32,
        MCUTYPEID_PIC32MX450 = 33,
        MCUTYPEID_LPC1830 = 34,
        MCUTYPEID_LPC1830_Recovery = 35,
        MCUTYPEID_LPC1830_HardwareConfig = 36,
        MCUTYPEID_BQ27510_Battery = 37,
        MCUTYPEID_STM32F030_Wombat = 38,

        /// <summary>
        /// 0xFF is the largest byte value, the one unknown marker that still fits the bType byte.
        /// </summary>
        MCUTYPE_Unknown = 0xFF
    } ;

    /// <summary>
    /// The count bounds the 0-based bIndex of the MCU type and version structs: bNum 2 means
    /// indexes 0 and 1.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetNumMCU
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bNum;
    } ;

    /// <summary>
    /// 2 bytes: an index in, then a type byte that converts to MCUTYPEID.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetMCUType
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bIndex; // 0 based index.

        [MarshalAs(UnmanagedType.U1)]
        public byte bType; // Please refer to MCUTYPEID.
    };

    /// <summary>
    /// 5 bytes: the index, then four version bytes, each 0 to 255.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetMCUVersion
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bIndex; // 0 based index.

        [MarshalAs(UnmanagedType.U1)]
        public byte bMajorVersion;

        [MarshalAs(UnmanagedType.U1)]
        public byte bMinorVersion;

        [MarshalAs(UnmanagedType.U1)]
        public byte bMajorBuildVersion;

        [MarshalAs(UnmanagedType.U1)]
        public byte bMinorBuildVersion;
    } ;

    /// <summary>
    /// One byte, 0 normal or 1 high.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetPowerAdapterWattageMode
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bState; // Please refer to DEFINITION_PowerAdapterWattageMode_xxx constants.
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct SETDEVICECONTROLPARAM_SetPowerAdapterWattageMode
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bState; // Please refer to DEFINITION_PowerAdapterWattageMode_xxx constants.
    };
    
    /// <summary>
    /// An int-based enum whose values fit in a byte, so store it in
    /// GETDEVICECONTROLPARAM_GetFirmwareConfigurationString.bID with (byte), and convert back with
    /// (FIRMWARECONFIGURATIONID)bID.
    /// </summary>
    public enum FIRMWARECONFIGURATIONID
    {
        FIRMWARECONFIGURATIONIDD_Undefined = 0x00, // Just a non-used ID.
        FIRMWARECONFIGURATIONID_DFIStringOfBatteryProfileOfFuelGaugeFirmware = 0x01, // length 0-128 bytes; e.g. DecimalHHDDHDDHHDDDDDDDDDDDDDDDDDHHHHHHHHHHHHHHHHDDDDDDD - Fuelgauge firmware version (1 byte: xx > 0x10 -> preproduction, xx & 0x1 -> non-XVCO configuration), Battery manufacturer (2 bytes), Battery Manufacturing year (2 bytes), Battery manufacturing week (2 bytes), Battery Manufacturing day (1 byte), Battery manufacturing serial number (7 bytes).

        /// <summary>
        /// Unknown is 0xFF, the largest value bID can hold.
        /// </summary>
        FIRMWARECONFIGURATIONID_Unknown = 0xFF // Unknown.
    };
    
    /// <summary>
    /// One uint, DEFINITION_FactoryReset_General being the only flag declared.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct SETDEVICECONTROLPARAM_FactoryReset
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwFlag; // DEFINITION_FactoryReset_XXX.
    };

    #region MACRO Stuff

    /// <summary>
    /// 2052 bytes: a uint index, then 2048 data bytes. bDataArray must be given exactly 2048
    /// elements before marshaling.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTHIDGENERALCONTROL_MacroKeyMap
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwMacroIndex; // It is index of macro assigned in macro key slot. Entry 0 is the first macro.

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)]
        public byte[] bDataArray;
    };

    #endregion

    #region Voice FX Stuff

    /// <summary>
    /// One byte with the DEFINITION_VoiceFXPresetTypeBitwiseMask_xxx bits; 0x03 reports both types.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetSupportedVoiceFXType
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bTypeBitwiseMask; // Please refer to DEFINITION_VoiceFXPresetTypeBitwiseMask_xxx constants.
    };

    /// <summary>
    /// 6 bytes: three bytes at 0 to 2, one padding byte, then the ushort preset at 4.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetVoiceFXPresetID
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bTypeID; // Please refer to DEFINITION_VoiceFXPresetTypeID_xxx constants.

        [MarshalAs(UnmanagedType.U1)]
        public byte bFeatureBitwiseMask; // Please refer to DEFINITION_VoiceFXPresetFeatureBitwiseMask_xxx constants.

        [MarshalAs(UnmanagedType.U1)]
        public byte bGroupID;

        [MarshalAs(UnmanagedType.U2)]
        public ushort wPresetID;
    };

    /// <summary>
    /// Also 6 bytes, but bFeatureBitwiseMask and bTypeID swap places compared with the get-side
    /// struct, so copy them by name.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SETDEVICECONTROLPARAM_SetVoiceFXPresetID
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bFeatureBitwiseMask; // Please refer to DEFINITION_VoiceFXPresetFeatureBitwiseMask_xxx constants.

        [MarshalAs(UnmanagedType.U1)]
        public byte bTypeID; // Please refer to DEFINITION_VoiceFXPresetTypeID_xxx constants.

        [MarshalAs(UnmanagedType.U1)]
        public byte bGroupID;

        [MarshalAs(UnmanagedType.U2)]
        public ushort wPresetID;
    };

    /// <summary>
    /// 2 bytes: the type ID, then the 0/1 preview state.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GETDEVICECONTROLPARAM_GetVoiceFXPreviewState
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bTypeID; // Please refer to DEFINITION_VoiceFXPresetTypeID_xxx constants.

        [MarshalAs(UnmanagedType.U1)]
        public byte bState;
    };

    /// <summary>
    /// Same 2-byte layout as the get-side preview struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SETDEVICECONTROLPARAM_SetVoiceFXPreviewState
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte bTypeID; // Please refer to DEFINITION_VoiceFXPresetTypeID_xxx constants.

        [MarshalAs(UnmanagedType.U1)]
        public byte bState;
    };

    #endregion

    #region Profile Stuff

    /// <summary>
    /// Playback 0, Record 1 and Device 4; 2 and 3 are not declared.
    /// </summary>
    public enum PROFILETYPEID : uint
    {
		PROFILETYPEID_Playback = 0x00000000,
		PROFILETYPEID_Record = 0x00000001,
		PROFILETYPEID_Device = 0x00000004,

		PROFILETYPEID_Unknown = 0xFFFFFFFF
    };

    /// <summary>
    /// Playback categories are 1 to 3 and record categories 0x41 to 0x42 after 0x40.
    /// Device_Undefined shares 0 with Playback_Undefined, so the profile type is needed to tell
    /// them apart.
    /// </summary>
    public enum PROFILECATEGORYID : uint
    {
		PROFILECATEGORYID_Playback_Undefined = 0x00000000,
		PROFILECATEGORYID_Playback_Movie = 0x00000001,
		PROFILECATEGORYID_Playback_Music = 0x00000002,
		PROFILECATEGORYID_Playback_Gaming = 0x00000003,
		PROFILECATEGORYID_Record_Undefined = 0x00000040,
		PROFILECATEGORYID_Record_Communication = 0x00000041,
		PROFILECATEGORYID_Record_Karaoke = 0x00000042,
		PROFILECATEGORYID_Device_Undefined = 0x00000000,
		PROFILECATEGORYID_Ability_Neutral = 0x0000000B,
		PROFILECATEGORYID_Ability_Personal = 0x0000007D,

		PROFILECATEGORYID_Unknown = 0xFFFFFFFF
    }

    /// <summary>
    /// The same numbers repeat across categories: 1 is DynamicBoost, WarmSound, PositionalAudio,
    /// VoiceChat or Sing, depending on the category. A subcategory value is only read together with
    /// its PROFILECATEGORYID, and Enum.ToString alone may print the wrong name.
    /// </summary>
    public enum PROFILESUBCATEGORYID : uint
    {
		PROFILESUBCATEGORYID_Playback_Movie_Undefined = 0x00000000,
		PROFILESUBCATEGORYID_Playback_Movie_DynamicBoost = 0x00000001,
		PROFILESUBCATEGORYID_Playback_Movie_NightMode = 0x00000002,
		PROFILESUBCATEGORYID_Playback_Movie_LoudMode = 0x00000003,
		PROFILESUBCATEGORYID_Playback_Movie_ClearDialog = 0x00000004,

		PROFILESUBCATEGORYID_Playback_Music_Undefined = 0x00000000,
		PROFILESUBCATEGORYID_Playback_Music_WarmSound = 0x00000001,
		PROFILESUBCATEGORYID_Playback_Music_VocalPurity = 0x00000002,
		PROFILESUBCATEGORYID_Playback_Music_SBXDefault = 0x00000003,
		PROFILESUBCATEGORYID_Playback_Music_SmartVolume = 0x00000004,

		PROFILESUBCATEGORYID_Playback_Gaming_Undefined = 0x00000000,
		PROFILESUBCATEGORYID_Playback_Gaming_PositionalAudio = 0x00000001,
		PROFILESUBCATEGORYID_Playback_Gaming_CinematicAction = 0x00000002,
		PROFILESUBCATEGORYID_Playback_Gaming_StadiumSurround = 0x00000003,
		PROFILESUBCATEGORYID_Playback_Gaming_ClearCommunication = 0x00000004,

		PROFILESUBCATEGORYID_Record_Communication_Undefined = 0x00000000,
		PROFILESUBCATEGORYID_Record_Communication_VoiceChat = 0x00000001,
		PROFILESUBCATEGORYID_Record_Communication_VoiceFocus = 0x00000002,
		PROFILESUBCATEGORYID_Record_Communication_VoiceRecognition = 0x00000003,
		PROFILESUBCATEGORYID_Record_Communication_VoiceFX = 0x00000004,

		PROFILESUBCATEGORYID_Record_Karaoke_Undefined = 0x00000000,
		PROFILESUBCATEGORYID_Record_Karaoke_Sing = 0x00000001,
		PROFILESUBCATEGORYID_Record_Karaoke_Chat = 0x00000002,
		PROFILESUBCATEGORYID_Record_Karaoke_Broadcast = 0x00000003,
		PROFILESUBCATEGORYID_Record_Karaoke_Recording = 0x00000004,

		PROFILESUBCATEGORYID_Unknown = 0xFFFFFFFF
    }

    #endregion

    #endregion

    #endregion

    #endregion
}

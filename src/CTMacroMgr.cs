/*
 * Declares the managed side of a native macro-manager COM interface: the interface itself, its
 * notification callback signature, and the enums and structs passed through its untyped pointer
 * arguments. A caller passes DEFINITION_CTMacroMgr_Interface_Version to Initialize, then calls
 * Open and RegisterNotificationCallback, issues ExecuteCommand calls, and ends with
 * UnregisterNotificationCallback, Close and Shutdown. ExecuteCommand takes a CTMACROMGRCMD plus an
 * IntPtr, so the caller marshals the struct that matches the command into unmanaged memory. Native
 * results and notifications arrive through the delegate as a message code plus a pointer that the
 * caller converts back into one of these structs.
 */
using System;
using System.Runtime.InteropServices;

public class CTMacroMgr
{
	/// <summary>
	/// The interface version a caller passes as dwInterfaceVersion to ICTMacroMgr.Initialize.
	/// </summary>
	public const uint DEFINITION_CTMacroMgr_Interface_Version = 1U;

	/// <summary>
	/// StdCall must match the convention the native side uses to call back, or the stack is
	/// unbalanced on return; a caller must keep the delegate referenced for as long as it is
	/// registered, or it can be collected while native code still holds the pointer.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	public delegate int PFNCTMACROMGRNOTIFYPROC(CTMacroMgr.CTMACROMGRNOTIFYPROCMSG msgCTMacroMgrNotifyProc, IntPtr lparamCTMacroMgrNotifyProcData, IntPtr lparamUserData);

	public enum CTMACROMGRCFGDELAYTYPE : uint
	{
		CTMACROMGRCFGDELAYTYPE_ConstantDelay,
		CTMACROMGRCFGDELAYTYPE_VariableDelay,
		/// <summary>
		/// Every enum here uses uint.MaxValue as its Unknown sentinel, so Unknown stays fixed when
		/// values are added before it.
		/// </summary>
		CTMACROMGRCFGDELAYTYPE_Unknown = uint.MaxValue
	}

	public enum CTMACROMGRCFGEXECUTIONTYPE : uint
	{
		CTMACROMGRCFGEXECUTIONTYPE_Loop,
		CTMACROMGRCFGEXECUTIONTYPE_OneShotButtonReleased,
		/// <summary>
		/// The Reserved members hold their positions so OneShotButtonPressed stays 5 and HoldLoop
		/// stays 7; removing one would shift the values sent to native code.
		/// </summary>
		CTMACROMGRCFGEXECUTIONTYPE_Reserved2,
		CTMACROMGRCFGEXECUTIONTYPE_Reserved3,
		CTMACROMGRCFGEXECUTIONTYPE_Reserved4,
		CTMACROMGRCFGEXECUTIONTYPE_OneShotButtonPressed,
		CTMACROMGRCFGEXECUTIONTYPE_Reserved6,
		CTMACROMGRCFGEXECUTIONTYPE_HoldLoop,
		CTMACROMGRCFGEXECUTIONTYPE_Unknown = uint.MaxValue
	}

	/// <summary>
	/// Values are implicit and positional, from GetHookState = 0 to MacroDataInsert = 19, so
	/// inserting a member renumbers every command after it.
	/// </summary>
	public enum CTMACROMGRCMD : uint
	{
		CTMACROMGRCMD_GetHookState,
		CTMACROMGRCMD_SetHookState,
		CTMACROMGRCMD_GetMacroCfg,
		CTMACROMGRCMD_SetMacroCfg,
		CTMACROMGRCMD_GetMacroDataFromRecorder,
		CTMACROMGRCMD_GetMacroRawDataFromRecorder,
		CTMACROMGRCMD_SetMacroRawDataToRecorder,
		CTMACROMGRCMD_GetMacroNameFromRawData,
		CTMACROMGRCMD_SetMacroNameToRawData,
		CTMACROMGRCMD_GetMacroExecutionMethodFromRawData,
		CTMACROMGRCMD_SetMacroExecutionMethodToRawData,
		CTMACROMGRCMD_GetMacroNumOfLoopFromRawData,
		CTMACROMGRCMD_SetMacroNumOfLoopToRawData,
		CTMACROMGRCMD_MacroDataDelete,
		CTMACROMGRCMD_MacroDataDeleteAll,
		CTMACROMGRCMD_MacroDataMove,
		CTMACROMGRCMD_MacroDataMoveUp,
		CTMACROMGRCMD_MacroDataMoveDown,
		CTMACROMGRCMD_MacroDataEdit,
		CTMACROMGRCMD_MacroDataInsert,
		CTMACROMGRCMD_Unknown = uint.MaxValue
	}

	public struct CTMACROMGRCMDPARAM
	{
		public uint dwData1;
		public uint dwData2;
	}

	public struct CTMACROMGREDITPARAM
	{
		public CTMacroMgr.CTMACROMGREDITTYPE eEditType;
		public uint dwIndex;
		public uint dwEventCode;
		public uint dwDelayInMs;
	}

	public enum CTMACROMGREDITTYPE : uint
	{
		CTMACROMGREDITTYPE_Key,
		CTMACROMGREDITTYPE_Mouse,
		CTMACROMGREDITTYPE_Delay,
		CTMACROMGREDITTYPE_KeyWithDelay,
		CTMACROMGREDITTYPE_MouseWithDelay,
		CTMACROMGREDITTYPE_Unknown = uint.MaxValue
	}

	public enum CTMACROMGREVENTACTION : uint
	{
		CTMACROMGRCFGEVENTACTION_KeyDown,
		CTMACROMGRCFGEVENTACTION_KeyUp,
		CTMACROMGRCFGEVENTACTION_ButtonDown,
		CTMACROMGRCFGEVENTACTION_ButtonUp,
		CTMACROMGRCFGEVENTACTION_WheelDown,
		CTMACROMGRCFGEVENTACTION_WheelUp,
		CTMACROMGRCFGEVENTACTION_Unknown = uint.MaxValue
	}

	public struct CTMACROMGREXECUTECMDSTATUS
	{
		public CTMacroMgr.CTMACROMGRCMD eCmd;
		/// <summary>
		/// A raw HRESULT held as uint, so failure codes with the high bit set, such as 0x80004005,
		/// read as values above int.MaxValue.
		/// </summary>
		public uint hr;
	}

	public enum CTMACROMGRHOOKSTATE : uint
	{
		CTMACROMGRHOOKSTATE_Stop,
		CTMACROMGRHOOKSTATE_Start,
		CTMACROMGRHOOKSTATE_BufferFull,
		CTMACROMGRHOOKSTATE_Fail,
		CTMACROMGRHOOKSTATE_Unknown = uint.MaxValue
	}

	public struct CTMACROMGRHOOKSTATUS
	{
		public CTMacroMgr.CTMACROMGRHOOKTYPE eDevice;
		public CTMacroMgr.CTMACROMGRHOOKSTATE eState;
	}

	public enum CTMACROMGRHOOKTYPE : uint
	{
		CTMACROMGRHOOKTYPE_Keyboard,
		CTMACROMGRHOOKTYPE_Mouse,
		CTMACROMGRHOOKTYPE_Unknown = uint.MaxValue
	}

	public struct CTMACROMGRINSERTPARAM
	{
		public uint dwIndex;
		public uint dwEventCode;
		public uint dwDelayInMs;
		public CTMacroMgr.CTMACROMGREVENTACTION eEventAction;
	}

	public struct CTMACROMGRMACROCONFIGURATION
	{
		public CTMacroMgr.CTMACROMGRCFGEXECUTIONTYPE eExecutionType;
		public CTMacroMgr.CTMACROMGRCFGDELAYTYPE eDelayType;
		public uint dwConstantDelayInMs;
		public uint dwNumLoops;
		public uint dwMaxNumMacro;
	}

	/// <summary>
	/// Field order and sizes define the native layout: the name is a fixed 20-UTF-16-character slot
	/// including its terminator, so at most 19 characters survive. The event array must hold
	/// exactly 4096 entries when marshaled, because a ByValArray of another length fails.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct CTMACROMGRMACRODATA
	{
		public CTMacroMgr.CTMACROMGRCFGEXECUTIONTYPE eExecutionType;
		/// <summary>
		/// A byte, so the loop count here ranges 0 to 255, unlike the uint dwNumLoops in
		/// CTMACROMGRMACRORAWDATA.
		/// </summary>
		public byte nNumLoops;
		public byte nMacroNameLength;
		public uint dwNumMacroKeys;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
		public string szMacroName;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4096)]
		public CTMacroMgr.EventData[] stEventData;
	}

	/// <summary>
	/// The field order here differs from CTMACROMGRMACRODATA: name, a 2048-byte buffer, loops, then
	/// execution type. Reordering either struct breaks its layout.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct CTMACROMGRMACRORAWDATA
	{
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
		public string szMacroName;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)]
		public byte[] buffer;
		public uint dwNumLoops;
		public CTMacroMgr.CTMACROMGRCFGEXECUTIONTYPE eExecutionType;
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct CTMACROMGRMACRORECEVENTDATA
	{
		public CTMacroMgr.CTMACROMGRHOOKTYPE eHookType;
		public uint dwIndex;
		public uint dwEventCode;
		public uint dwEventCurrentDelayMs;
		public uint dwEventPreviousDelayMs;
		public CTMacroMgr.CTMACROMGREVENTACTION eEventAction;
	}

	public enum CTMACROMGRNOTIFYPROCMSG : uint
	{
		CTMACROMGRNOTIFYPROCMSG_ExecuteCmdStatus,
		CTMACROMGRNOTIFYPROCMSG_HookStatusChange,
		CTMACROMGRNOTIFYPROCMSG_HookEventKeyboard,
		CTMACROMGRNOTIFYPROCMSG_HookEventMouse,
		CTMACROMGRNOTIFYPROCMSG_Unknown = uint.MaxValue
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct EventData
	{
		public CTMacroMgr.CTMACROMGRHOOKTYPE eHookType;
		public uint dwEventCode;
		public CTMacroMgr.CTMACROMGREVENTACTION eEventAction;
		public uint dwEventDelayMs;
	}

	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("667cc034-b6a4-4bf5-9b0b-ab5f27737d02")]
	public interface ICTMacroMgr
	{
		uint Initialize([In] uint dwInterfaceVersion, [In] uint dwFlag);

		uint Open([In] ushort usVendorID, [In] ushort usProductID, [In] [MarshalAs(UnmanagedType.BStr)] string lpcwszSerialNumber, [In] uint dwFlag);

		uint RegisterNotificationCallback([In] [MarshalAs(UnmanagedType.FunctionPtr)] CTMacroMgr.PFNCTMACROMGRNOTIFYPROC pfnCTMacroMgrNotifyProc, [In] IntPtr lparamUserData, [In] uint dwFlag);

		/// <summary>
		/// lparamUserData points to the command-specific struct, and native code may write results
		/// back through it.
		/// </summary>
		uint ExecuteCommand([In] CTMacroMgr.CTMACROMGRCMD cmd, [Out] [In] IntPtr lparamUserData, [In] uint dwFlag);

		uint UnregisterNotificationCallback([In] uint dwFlag);

		uint Close([In] uint dwFlag);

		uint Shutdown([In] uint dwFlag);
	}

	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("66DE3850-3DBF-4FD7-956F-3B0E0A5AD56C")]
	private interface ICTXXXMgr
	{
		void DoSomething();
	}
}

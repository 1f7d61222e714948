using System;
using System.Runtime.InteropServices;

public class CTIntrfuLibrary
{
	[DllImport("CTIntrfu.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
	public static extern CTINTRFCRESULT CTCreateInstanceEx(
		[In] ref Guid rclsid,
		[In] IntPtr lpUnknownOuter, 
		[In] uint dwClsContext, 
		[In] ref Guid riid,
		[In, MarshalAs(UnmanagedType.LPWStr)] string lpcszCategoryExt,	
		[In, MarshalAs(UnmanagedType.LPWStr)] string lpcszCategoryFileDir,
		[In, MarshalAs(UnmanagedType.LPWStr)] string lpcszLibFile,
		[In, MarshalAs(UnmanagedType.LPWStr)] string lpcszSideBySideDirPath,
		ref IntPtr ppv);

	[DllImport("CTIntrfu.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern void CTFreeUnusedLibrariesEx();

	public enum CTINTRFCRESULT : uint
	{
		CTINTRFCRESULT_Success					= 0x00000000,
		CTINTRFCRESULT_CannotLoadLibrary		= 0x00000001,
		CTINTRFCRESULT_UnrecognizedLibrary		= 0x00000002,
		CTINTRFCRESULT_CannotCreateComponent	= 0x00000003,
		CTINTRFCRESULT_CannotCreateInterface	= 0x00000004,
		CTINTRFCRESULT_ComponentNotRegistered	= 0x00000005,
		CTINTRFCRESULT_InvalidCLSID				= 0x00000006,
		CTINTRFCRESULT_InvalidCLSIDString		= 0x00000007,
		CTINTRFCRESULT_InvalidObjectID			= 0x00000008,
		CTINTRFCRESULT_InvalidObjectIDString	= 0x00000009,
		CTINTRFCRESULT_BufferTooSmall			= 0x0000000A,
		CTINTRFCRESULT_OperationFailed			= 0x0000000B,
		CTINTRFCRESULT_BadParam					= 0x0000000C,
		CTINTRFCRESULT_CannotPerformRegistryOperations = 0x0000000D,
		CTINTRFCRESULT_AccessDenied				= 0x0000000E,
		CTINTRFCRESULT_CannotPerformIniFileOperations = 0x0000000F,
		CTINTRFCRESULT_NotLicensed				= 0x00000010,
		CTINTRFCRESULT_UnknownError				= 0xFFFFFFFF,
	}
}

/*
 * Declares the native entry points of CTIntrfu.dll and a managed wrapper around a media-session
 * COM interface. CTMFSessControl owns one session object. CTMFSessInitialize creates it, casts it
 * to ICTMFSession, and registers a callback and a window handle. After that, every playback,
 * volume and video method forwards one interface call and turns its HRESULT into a bool. All
 * forwarding methods need a successful initialization, and CTMFSessRelease shuts the session down
 * and releases the object so it can be initialized again.
 */
using System;
using System.Runtime.InteropServices;

public class CTIntrfuLibrary
{
	/// <summary>
	/// Uses the Cdecl calling convention with Unicode strings. On success the native side writes
	/// the created interface pointer into ppv, and the caller then owns it.
	/// </summary>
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

	/// <summary>
	/// Native cleanup entry point with the same calling convention; it takes no arguments and
	/// reports no result.
	/// </summary>
	[DllImport("CTIntrfu.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern void CTFreeUnusedLibrariesEx();

	/// <summary>
	/// Result codes returned by CTCreateInstanceEx: zero is success, failures run from 1 to 0x10,
	/// and all bits set marks an unknown error.
	/// </summary>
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

namespace Meltazo
{
	//=============================================================================
	// CTMFSessLibrary
	//=============================================================================
	partial class CTMFSessLibrary
	{
		/// <summary>
		/// Has the same names and values as CTIntrfuLibrary.CTINTRFCRESULT but is a distinct type,
		/// so converting between the two needs an explicit cast through uint.
		/// </summary>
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

		//-----------------------------------------------------------------------------
		// ICTMFSession Interface
		//-----------------------------------------------------------------------------
		[ComImport, Guid("EE391CA9-5FF4-4f24-8C95-4A189F038F57"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface ICTMFSession
		{
			/// <summary>
			/// This is an IUnknown-based ComImport interface, so the method order below must match
			/// the native vtable; reordering or inserting members would call the wrong native
			/// function. PreserveSig makes each method return the raw HRESULT instead of throwing,
			/// which is why callers compare the result against MalConst.S_OK.
			/// </summary>
			[PreserveSig]
			int Initialize(						
				[In] IntPtr hInstance,
				[In, MarshalAs(UnmanagedType.FunctionPtr)] PFNCTMFSESSIONPROC pfnCTMFSessionProc,
				[In] int lparamUserData,
				[In] IntPtr hwndVideo);

			[PreserveSig]
			int SetAudioRenderer(
				[In, MarshalAs(UnmanagedType.BStr)] string lpcwszAudioOutputEndpointID);	

			/// <summary>
			/// The state structure is passed by reference in both directions, so the native side
			/// can overwrite the caller's value.
			/// </summary>
			[PreserveSig]
			int GetState(
				[In, Out] ref CTMFPLAYERSTATE pCTMFPlayerState);

			[PreserveSig]
			int OpenURL(			
				[In, MarshalAs(UnmanagedType.BStr)] string lpcszURL);

			[PreserveSig]
			int Play();

			[PreserveSig]
			int Pause();

			[PreserveSig]
			int Stop();

			[PreserveSig]
			int Shutdown();

			[PreserveSig]
			int GetMute(ref bool pfMute);

			[PreserveSig]
			int SetMute(bool fMute);

			[PreserveSig]
			int GetMasterVolume(ref float pflLevel);

			[PreserveSig]
			int SetMasterVolume(
				float flLevel);

			[PreserveSig]
			int GetAudioStreamVolume(ref float pflLevel);

			[PreserveSig]
			int SetAudioStreamVolume(
				float flLevel);

			[PreserveSig]
			int RepaintVideo();

			/// <summary>
			/// Width and height are 16-bit, which limits sizes to the range 0 to 65535.
			/// </summary>
			[PreserveSig]
			int ResizeVideo(
				UInt16 wWidth,
				UInt16 wHeight);

			[PreserveSig]
			int HasVideo(ref bool pfHasVideo);
		}
	}

	//=============================================================================
	// CTMFSessControl
	//=============================================================================
	class CTMFSessControl
	{
		/// <summary>
		/// Session object created by CTMFSessInitialize. Non-null means a session exists, even if
		/// its Initialize call failed.
		/// </summary>
		CTMFSessLibrary.CTMFSessMgr mfSMgr;
		/// <summary>
		/// The same object viewed through ICTMFSession. It is not cleared on release, so the
		/// forwarding methods guard on mfsHasInitialize instead.
		/// </summary>
		CTMFSessLibrary.ICTMFSession mfSCtrl;
		/// <summary>
		/// True only from a successful Initialize until CTMFSessRelease; every forwarding method
		/// returns false while it is false.
		/// </summary>
		bool mfsHasInitialize = false;
		/// <summary>
		/// Holding the delegate in a field keeps it from being garbage-collected while native code
		/// can still call it through the marshaled function pointer.
		/// </summary>
		PFNCTMFSESSIONPROC mfSProc;

		public CTMFSessControl()
		{
		}

		public bool CTMFSessInitialize(IntPtr AHandle, string AEndpointID,
			PFNCTMFSESSIONPROC APFNCTMFSESSIONPROC)
		{
			// A second call before CTMFSessRelease is refused with false, and the existing session
			// is kept.
			if (mfSMgr != null)
				return false;

			try
			{
				// Create CTMFSession object and get ICTMFSession interface
				mfSMgr = new CTMFSessLibrary.CTMFSessMgr();
				// The cast is a COM interface query. If the object lacks ICTMFSession it throws,
				// the catch below returns false, and mfSMgr stays assigned, so later calls are
				// refused until CTMFSessRelease.
				mfSCtrl = ((CTMFSessLibrary.ICTMFSession)mfSMgr);

				mfSProc = APFNCTMFSESSIONPROC;
				// The same handle is passed as both the instance handle and the video window, with
				// zero as user data.
				if (mfSCtrl.Initialize(AHandle, mfSProc, 0, AHandle) == MalConst.S_OK)
				{
					mfsHasInitialize = true;
				}
				else 
				{
					mfsHasInitialize = false;
				}
		
				// The audio endpoint is applied whatever Initialize returned, and its HRESULT is
				// ignored; the return value reflects Initialize alone.
				mfSCtrl.SetAudioRenderer(AEndpointID);
				return mfsHasInitialize;
			}
			catch (System.Exception ex)
			{
				Util.PrintDebug("CTMFSess unexpected COM exception: " + ex.Message);
			}
			return false;
		}

		public void CTMFSessRelease()
		{
			if (mfSMgr != null)
			{
				if (mfsHasInitialize)
				{
					// Shutdown is sent only to a session that initialized. A failing shutdown is
					// logged and the release continues.
					if (mfSCtrl.Shutdown() != MalConst.S_OK)
					{
						Util.PrintDebug("CTMFSess shut down fail");
					}
					mfsHasInitialize = false;
				}

				// The runtime callable wrapper is released only when the object is a COM object.
				// Clearing mfSMgr then allows CTMFSessInitialize to run again.
				if (Marshal.IsComObject(mfSMgr))
					Marshal.ReleaseComObject(mfSMgr);
				mfSMgr = null;
			}
		}

		public bool CTMFHasInitialize()
		{
			return mfsHasInitialize;
		}

		public bool CTMFSetEndpointID(string AEndpointID)
		{
			// Every forwarding method follows the same pattern. It returns false when not
			// initialized and true only for S_OK. When the call throws, the empty catch falls
			// through to the final return false.
			if (mfsHasInitialize)
				try
				{
					return (mfSCtrl.SetAudioRenderer(AEndpointID) == MalConst.S_OK);
				}
				catch
				{
				}
			else 
				return false;

			return false;
		}

		public bool CTMFPlayFile(string AFilename)
		{
			if (mfsHasInitialize)
				try
				{
					return (mfSCtrl.OpenURL(AFilename) == MalConst.S_OK);
				}
				catch
				{
				}
			else 
				return false;

			return false;
		}

		public bool CTMFPause()
		{
			if (mfsHasInitialize)
				try
				{
					return (mfSCtrl.Pause() == MalConst.S_OK);
				}
				catch
				{
				}
			else 
				return false;

			return false;
		}

		public bool CTMFResume()
		{
			if (mfsHasInitialize)
				try
				{
					return (mfSCtrl.Play() == MalConst.S_OK);
				}
				catch
				{
				}
			else 
				return false;

			return false;
		}

		public bool CTMFStop()
		{
			if (mfsHasInitialize)
				try
				{
					return (mfSCtrl.Stop() == MalConst.S_OK);
				}
				catch
				{
				}
			else 
				return false;

			return false;
		}

		public bool CTMFGetState(ref CTMFPLAYERSTATE ACTMFPlayerState)
		{
			if (mfsHasInitialize)
				try
				{	
					return (mfSCtrl.GetState(ref ACTMFPlayerState) == MalConst.S_OK);
				}
				catch
				{
				}
			else 
				return false;

			return false;
		}

		public bool CTMFGetMute(ref bool pfMute)
		{
			if (mfsHasInitialize)
				try
				{	
					return (mfSCtrl.GetMute(ref pfMute) == MalConst.S_OK);
				}
				catch
				{
				}
			else 
				return false;

			return false;
		}

		public bool CTMFSetMute(bool fMute)
		{
			if (mfsHasInitialize)
				try
				{	
					return (mfSCtrl.SetMute(fMute) == MalConst.S_OK);
				}
				catch
				{
				}
			else 
				return false;

			return false;
		}

		public bool CTMFGetMasterVolume(ref float pflLevel)
		{
			if (mfsHasInitialize)
				try
				{	
					return (mfSCtrl.GetMasterVolume(ref pflLevel) == MalConst.S_OK);
				}
				catch
				{
				}
			else 
				return false;

			return false;
		}

		public bool CTMFSetMasterVolume(float flLevel)
		{
			if (mfsHasInitialize)
				try
				{	
					return (mfSCtrl.SetMasterVolume(flLevel) == MalConst.S_OK);
				}
				catch
				{
				}
			else 
				return false;

			return false;
		}

		public bool CTMFGetAudioStreamVolume(ref float pflLevel)
		{
			if (mfsHasInitialize)
				try
				{	
					return (mfSCtrl.GetAudioStreamVolume(ref pflLevel) == MalConst.S_OK);
				}
				catch
				{
				}
			else 
				return false;

			return false;
		}

		public bool CTMFSetAudioStreamVolume(float flLevel)
		{
			if (mfsHasInitialize)
				try
				{	
					return (mfSCtrl.SetAudioStreamVolume(flLevel) == MalConst.S_OK);
				}
				catch
				{
				}
			else 
				return false;

			return false;
		}

		public bool CTMFRepaintVideo()
		{
			if (mfsHasInitialize)
				try
				{	
					return (mfSCtrl.RepaintVideo() == MalConst.S_OK);
				}
				catch
				{
				}
			else 
				return false;

			return false;
		}

		public bool CTMFResizeVideo(int AWidth, int AHeight)
		{
			if (mfsHasInitialize)
				try
				{
					// The casts are unchecked, so out-of-range sizes wrap: 70000 becomes 4464 and
					// -1 becomes 65535.
					return (mfSCtrl.ResizeVideo((ushort)AWidth, (ushort)AHeight) == MalConst.S_OK);
				}
				catch
				{
				}
			else 
				return false;

			return false;
		}

		public bool CTMFHasVideo()
		{
			// False is returned both for a session without video and for any failure, so this
			// method cannot tell the two apart.
			bool fHasVideo = false;

			if (mfsHasInitialize)
				try
				{
					if (mfSCtrl.HasVideo(ref fHasVideo) == MalConst.S_OK)
						return fHasVideo;
				}
				catch
				{
				}

			return false;
		}

	}
}

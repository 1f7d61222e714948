// Stand-in for the media-session COM object (CTMFSessMgr behind ICTMFSession) that plays a sound
// file to an audio endpoint for the speaker test and the media player. Its CLSID is not part of
// this repository, so the program creates this managed class. It doesn't render sound: a WAV
// file "plays" for the length its header gives, then the session reports its end. Like an
// apartment COM object it calls back on the thread that created it (that thread's dispatcher).
using System;
using System.IO;
using System.Threading;
using System.Windows.Threading;

namespace Meltazo
{
	partial class CTMFSessLibrary
	{
		/// <summary>
		/// Tracks playback with a timer only. Initialize moves the session to Ready. OpenURL and
		/// Play start a one-shot timer for the remaining time, and Pause subtracts the time already
		/// played. Stop, or the timer running out, resets the remaining time to the file's full
		/// length. Mute and the volume levels are only stored and read back, the video calls do
		/// nothing, and HasVideo reports false. Shutdown clears the callback after sending its
		/// closed notice.
		/// </summary>
		public class CTMFSessMgr : ICTMFSession
		{
			PFNCTMFSESSIONPROC Callback;
			int UserData;
			string EndpointID = "";
			string URL = "";
			CTMFPLAYERSTATE State = CTMFPLAYERSTATE.CTMFPLAYERSTATE_Closed;
			bool Mute = false;
			float MasterVolume = 1.0f;
			float StreamVolume = 1.0f;
			Timer EndTimer;
			DateTime StartedAt;
			TimeSpan Remaining;
			readonly object Lock = new object();
			readonly SynchronizationContext CreatorContext = SynchronizationContext.Current as DispatcherSynchronizationContext;

			const int S_OK = 0;
			const int E_FAIL = unchecked((int)0x80004005);

			public int Initialize(IntPtr hInstance, PFNCTMFSESSIONPROC pfnCTMFSessionProc, int lparamUserData, IntPtr hwndVideo)
			{
				Callback = pfnCTMFSessionProc;
				UserData = lparamUserData;
				State = CTMFPLAYERSTATE.CTMFPLAYERSTATE_Ready;
				return S_OK;
			}

			public int SetAudioRenderer(string lpcwszAudioOutputEndpointID)
			{
				EndpointID = lpcwszAudioOutputEndpointID ?? "";
				return S_OK;
			}

			public int GetState(ref CTMFPLAYERSTATE pCTMFPlayerState)
			{
				pCTMFPlayerState = State;
				return S_OK;
			}

			/// <summary>
			/// Opening a file starts it; it ends after the duration its WAV header gives.
			/// </summary>
			public int OpenURL(string lpcszURL)
			{
				TimeSpan duration;
				if (Callback == null || !TryGetDuration(lpcszURL, out duration))
					return E_FAIL;
				lock (Lock)
				{
					StopTimer();
					URL = lpcszURL;
					Remaining = duration;
				}
				return Start();
			}

			public int Play()
			{
				if (State != CTMFPLAYERSTATE.CTMFPLAYERSTATE_Paused && State != CTMFPLAYERSTATE.CTMFPLAYERSTATE_Stopped)
					return E_FAIL;
				return Start();
			}

			public int Pause()
			{
				lock (Lock)
				{
					if (State != CTMFPLAYERSTATE.CTMFPLAYERSTATE_Started)
						return E_FAIL;
					StopTimer();
					Remaining -= DateTime.UtcNow - StartedAt;
					State = CTMFPLAYERSTATE.CTMFPLAYERSTATE_Paused;
				}
				Notify(CTMFSESSIONPROCMSG.CTMFSESSIONPROCMSG_MESessionPaused);
				return S_OK;
			}

			public int Stop()
			{
				lock (Lock)
				{
					if (State != CTMFPLAYERSTATE.CTMFPLAYERSTATE_Started && State != CTMFPLAYERSTATE.CTMFPLAYERSTATE_Paused)
						return E_FAIL;
					StopTimer();
					Remaining = GetDurationOrZero(URL);
					State = CTMFPLAYERSTATE.CTMFPLAYERSTATE_Stopped;
				}
				Notify(CTMFSESSIONPROCMSG.CTMFSESSIONPROCMSG_MESessionStopped);
				return S_OK;
			}

			public int Shutdown()
			{
				lock (Lock)
				{
					StopTimer();
					State = CTMFPLAYERSTATE.CTMFPLAYERSTATE_Closed;
				}
				Notify(CTMFSESSIONPROCMSG.CTMFSESSIONPROCMSG_MESessionClosed);
				Callback = null;
				return S_OK;
			}

			public int GetMute(ref bool pfMute) { pfMute = Mute; return S_OK; }
			public int SetMute(bool fMute) { Mute = fMute; return S_OK; }
			public int GetMasterVolume(ref float pflLevel) { pflLevel = MasterVolume; return S_OK; }
			public int SetMasterVolume(float flLevel) { return SetLevel(flLevel, ref MasterVolume); }
			public int GetAudioStreamVolume(ref float pflLevel) { pflLevel = StreamVolume; return S_OK; }
			public int SetAudioStreamVolume(float flLevel) { return SetLevel(flLevel, ref StreamVolume); }
			public int RepaintVideo() { return S_OK; }
			public int ResizeVideo(UInt16 wWidth, UInt16 wHeight) { return S_OK; }
			public int HasVideo(ref bool pfHasVideo) { pfHasVideo = false; return S_OK; }

			int SetLevel(float flLevel, ref float flTarget)
			{
				if (flLevel < 0.0f || flLevel > 1.0f)
					return E_FAIL;
				flTarget = flLevel;
				return S_OK;
			}

			int Start()
			{
				lock (Lock)
				{
					State = CTMFPLAYERSTATE.CTMFPLAYERSTATE_Started;
					StartedAt = DateTime.UtcNow;
					EndTimer = new Timer(OnEnded, null, Remaining, Timeout.InfiniteTimeSpan);
				}
				Notify(CTMFSESSIONPROCMSG.CTMFSESSIONPROCMSG_MESessionStarted);
				return S_OK;
			}

			void OnEnded(object AState)
			{
				lock (Lock)
				{
					if (State != CTMFPLAYERSTATE.CTMFPLAYERSTATE_Started)
						return;
					StopTimer();
					Remaining = GetDurationOrZero(URL);
					State = CTMFPLAYERSTATE.CTMFPLAYERSTATE_Stopped;
				}
				Notify(CTMFSESSIONPROCMSG.CTMFSESSIONPROCMSG_MESessionEnded);
			}

			void StopTimer()
			{
				if (EndTimer != null)
				{
					EndTimer.Dispose();
					EndTimer = null;
				}
			}

			void Notify(CTMFSESSIONPROCMSG AMsg)
			{
				PFNCTMFSESSIONPROC cb = Callback;
				if (cb != null && CreatorContext != null)
					CreatorContext.Post(state => cb(AMsg, 0, UserData), null);
				else if (cb != null)
					cb(AMsg, 0, UserData);
			}

			static TimeSpan GetDurationOrZero(string AFile)
			{
				TimeSpan duration;
				return TryGetDuration(AFile, out duration) ? duration : TimeSpan.Zero;
			}

			/// <summary>
			/// Reads a RIFF/WAVE file's byte rate ("fmt " chunk) and data size ("data" chunk).
			/// </summary>
			static bool TryGetDuration(string AFile, out TimeSpan ADuration)
			{
				ADuration = TimeSpan.Zero;
				try
				{
					using (BinaryReader reader = new BinaryReader(File.OpenRead(AFile)))
					{
						if (new string(reader.ReadChars(4)) != "RIFF")
							return false;
						reader.ReadUInt32();
						if (new string(reader.ReadChars(4)) != "WAVE")
							return false;
						uint byteRate = 0;
						while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
						{
							string id = new string(reader.ReadChars(4));
							uint size = reader.ReadUInt32();
							if (id == "fmt ")
							{
								reader.ReadBytes(8);
								byteRate = reader.ReadUInt32();
								reader.BaseStream.Seek(size - 12 + (size & 1), SeekOrigin.Current);
							}
							else if (id == "data")
							{
								if (byteRate == 0)
									return false;
								ADuration = TimeSpan.FromSeconds((double)size / byteRate);
								return true;
							}
							else
								reader.BaseStream.Seek(size + (size & 1), SeekOrigin.Current);
						}
					}
				}
				catch (Exception)
				{
				}
				return false;
			}
		}//CTMFSessMgr
	}
}

// Stand-in for the macro recorder library CTMacroMgr.dll (ICTMacroMgr), which the program creates
// through CTIntrfu.dll's CTCreateInstanceEx; neither DLL is part of this repository. MacrosMgr
// creates this managed ICTMacroMgr where the recorder can't be had. It keeps one recorder (the event
// list, its name and the macro configuration) and carries out the recorder commands on it. A macro
// packs into the 2048-byte raw buffer (the .mac file and the device's macro key map) in this
// stand-in's own layout:
//   0   name, 20 UTF-16 characters, zero-padded
//   40  number of loops (uint)
//   44  execution method (uint, CTMACROMGRCFGEXECUTIONTYPE)
//   48  number of events (uint)
//   52  the events, 12 bytes each: event code (uint), delay after the event in ms (uint),
//       hook type (ushort), event action (ushort)
// Turning a hook on or off reports the hook's new state (Start or Stop) to the registered callback.
// Capturing live keyboard and mouse input is the host's work, so no hook events are raised.
// ICTMacroMgr is declared without PreserveSig, so a failing HRESULT of the real recorder reaches the
// program as a COMException; a call that fails here throws the COMException for E_FAIL likewise.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using static CTMacroMgr;

namespace Meltazo
{
    public class CTMacroMgrStandIn : ICTMacroMgr
    {
        const uint S_OK = HRes.S_OK;
        const uint E_FAIL = HRes.E_FAIL;
        const int RawSize = 2048, NameChars = 20, Header = 52, EventSize = 12;
        const uint MaxEvents = (RawSize - Header) / EventSize;

        bool bInitialized = false;
        bool bOpen = false;
        PFNCTMACROMGRNOTIFYPROC cbNotify = null;
        IntPtr lparamUser = IntPtr.Zero;
        string name = "";
        List<EventData> events = new List<EventData>();
        CTMACROMGRMACROCONFIGURATION cfg = new CTMACROMGRMACROCONFIGURATION
        {
            eExecutionType = CTMACROMGRCFGEXECUTIONTYPE.CTMACROMGRCFGEXECUTIONTYPE_Loop,
            eDelayType = CTMACROMGRCFGDELAYTYPE.CTMACROMGRCFGDELAYTYPE_VariableDelay,
            dwConstantDelayInMs = 1,
            dwNumLoops = 0,
            dwMaxNumMacro = MaxEvents
        };

        public uint Initialize(uint dwInterfaceVersion, uint dwFlag)
        {
            bInitialized = dwInterfaceVersion == DEFINITION_CTMacroMgr_Interface_Version;
            return bInitialized ? S_OK : throw Fail();
        }

        public uint Open(ushort usVendorID, ushort usProductID, string lpcwszSerialNumber, uint dwFlag)
        {
            bOpen = bInitialized;
            return bOpen ? S_OK : throw Fail();
        }

        public uint RegisterNotificationCallback(PFNCTMACROMGRNOTIFYPROC pfnCTMacroMgrNotifyProc, IntPtr lparamUserData, uint dwFlag)
        {
            cbNotify = pfnCTMacroMgrNotifyProc;
            lparamUser = lparamUserData;
            return S_OK;
        }

        public uint UnregisterNotificationCallback(uint dwFlag)
        {
            cbNotify = null;
            return S_OK;
        }

        public uint Close(uint dwFlag)
        {
            bOpen = false;
            return S_OK;
        }

        public uint Shutdown(uint dwFlag)
        {
            bInitialized = false;
            return S_OK;
        }

        public uint ExecuteCommand(CTMACROMGRCMD cmd, IntPtr lparam, uint dwFlag)
        {
            if (!bOpen || (lparam == IntPtr.Zero && cmd != CTMACROMGRCMD.CTMACROMGRCMD_MacroDataDeleteAll))
                throw Fail();
            switch (cmd)
            {
                case CTMACROMGRCMD.CTMACROMGRCMD_SetHookState:
                    {
                        CTMACROMGRCMDPARAM h = Marshal.PtrToStructure<CTMACROMGRCMDPARAM>(lparam);
                        Notify(new CTMACROMGRHOOKSTATUS { eDevice = (CTMACROMGRHOOKTYPE)h.dwData1, eState = h.dwData2 != 0 ? CTMACROMGRHOOKSTATE.CTMACROMGRHOOKSTATE_Start : CTMACROMGRHOOKSTATE.CTMACROMGRHOOKSTATE_Stop });
                        break;
                    }
                case CTMACROMGRCMD.CTMACROMGRCMD_GetMacroCfg:
                    Marshal.StructureToPtr(cfg, lparam, false);
                    break;
                case CTMACROMGRCMD.CTMACROMGRCMD_SetMacroCfg:
                    cfg = Marshal.PtrToStructure<CTMACROMGRMACROCONFIGURATION>(lparam);
                    break;
                case CTMACROMGRCMD.CTMACROMGRCMD_GetMacroDataFromRecorder:
                    {
                        CTMACROMGRMACRODATA d = new CTMACROMGRMACRODATA
                        {
                            eExecutionType = cfg.eExecutionType,
                            nNumLoops = (byte)cfg.dwNumLoops,
                            nMacroNameLength = (byte)name.Length,
                            dwNumMacroKeys = (uint)events.Count,
                            szMacroName = name,
                            stEventData = new EventData[4096]
                        };
                        events.CopyTo(d.stEventData);
                        Marshal.StructureToPtr(d, lparam, false);
                        break;
                    }
                case CTMACROMGRCMD.CTMACROMGRCMD_GetMacroRawDataFromRecorder:
                    {
                        // Packs the recorder under the name the caller puts in the struct.
                        CTMACROMGRMACRORAWDATA r = Marshal.PtrToStructure<CTMACROMGRMACRORAWDATA>(lparam);
                        name = r.szMacroName ?? "";
                        r.buffer = new byte[RawSize];
                        SetName(r.buffer, name);
                        SetU(r.buffer, 40, r.dwNumLoops = cfg.dwNumLoops);
                        SetU(r.buffer, 44, (uint)(r.eExecutionType = cfg.eExecutionType));
                        SetU(r.buffer, 48, (uint)events.Count);
                        for (int i = 0; i < events.Count; i++)
                        {
                            int o = Header + i * EventSize;
                            SetU(r.buffer, o, events[i].dwEventCode);
                            SetU(r.buffer, o + 4, events[i].dwEventDelayMs);
                            BitConverter.GetBytes((ushort)events[i].eHookType).CopyTo(r.buffer, o + 8);
                            BitConverter.GetBytes((ushort)events[i].eEventAction).CopyTo(r.buffer, o + 10);
                        }
                        Marshal.StructureToPtr(r, lparam, false);
                        break;
                    }
                case CTMACROMGRCMD.CTMACROMGRCMD_SetMacroRawDataToRecorder:
                    {
                        byte[] b = Marshal.PtrToStructure<CTMACROMGRMACRORAWDATA>(lparam).buffer;
                        uint n = U(b, 48);
                        if (n > MaxEvents)
                            throw Fail();
                        name = Name(b);
                        cfg.dwNumLoops = U(b, 40);
                        cfg.eExecutionType = (CTMACROMGRCFGEXECUTIONTYPE)U(b, 44);
                        events = new List<EventData>();
                        for (int o = Header; o < Header + n * EventSize; o += EventSize)
                            events.Add(new EventData
                            {
                                dwEventCode = U(b, o),
                                dwEventDelayMs = U(b, o + 4),
                                eHookType = (CTMACROMGRHOOKTYPE)BitConverter.ToUInt16(b, o + 8),
                                eEventAction = (CTMACROMGREVENTACTION)BitConverter.ToUInt16(b, o + 10)
                            });
                        break;
                    }
                case CTMACROMGRCMD.CTMACROMGRCMD_GetMacroNameFromRawData:
                case CTMACROMGRCMD.CTMACROMGRCMD_SetMacroNameToRawData:
                case CTMACROMGRCMD.CTMACROMGRCMD_GetMacroExecutionMethodFromRawData:
                case CTMACROMGRCMD.CTMACROMGRCMD_SetMacroExecutionMethodToRawData:
                case CTMACROMGRCMD.CTMACROMGRCMD_GetMacroNumOfLoopFromRawData:
                case CTMACROMGRCMD.CTMACROMGRCMD_SetMacroNumOfLoopToRawData:
                    {
                        // One field read out of the buffer into the struct, or written into it.
                        CTMACROMGRMACRORAWDATA r = Marshal.PtrToStructure<CTMACROMGRMACRORAWDATA>(lparam);
                        if (cmd == CTMACROMGRCMD.CTMACROMGRCMD_GetMacroNameFromRawData) r.szMacroName = Name(r.buffer);
                        if (cmd == CTMACROMGRCMD.CTMACROMGRCMD_SetMacroNameToRawData) SetName(r.buffer, r.szMacroName ?? "");
                        if (cmd == CTMACROMGRCMD.CTMACROMGRCMD_GetMacroExecutionMethodFromRawData) r.eExecutionType = (CTMACROMGRCFGEXECUTIONTYPE)U(r.buffer, 44);
                        if (cmd == CTMACROMGRCMD.CTMACROMGRCMD_SetMacroExecutionMethodToRawData) SetU(r.buffer, 44, (uint)r.eExecutionType);
                        if (cmd == CTMACROMGRCMD.CTMACROMGRCMD_GetMacroNumOfLoopFromRawData) r.dwNumLoops = U(r.buffer, 40);
                        if (cmd == CTMACROMGRCMD.CTMACROMGRCMD_SetMacroNumOfLoopToRawData) SetU(r.buffer, 40, r.dwNumLoops);
                        Marshal.StructureToPtr(r, lparam, false);
                        break;
                    }
                case CTMACROMGRCMD.CTMACROMGRCMD_MacroDataDelete:
                    {
                        uint i = Marshal.PtrToStructure<CTMACROMGRCMDPARAM>(lparam).dwData1;
                        if (i >= events.Count)
                            throw Fail();
                        events.RemoveAt((int)i);
                        break;
                    }
                case CTMACROMGRCMD.CTMACROMGRCMD_MacroDataDeleteAll:
                    events.Clear();
                    break;
                case CTMACROMGRCMD.CTMACROMGRCMD_MacroDataEdit:
                    {
                        // Key and Mouse set the event code, Delay the delay, the *WithDelay types both.
                        CTMACROMGREDITPARAM e = Marshal.PtrToStructure<CTMACROMGREDITPARAM>(lparam);
                        if (e.dwIndex >= events.Count || e.eEditType > CTMACROMGREDITTYPE.CTMACROMGREDITTYPE_MouseWithDelay)
                            throw Fail();
                        EventData ev = events[(int)e.dwIndex];
                        if (e.eEditType != CTMACROMGREDITTYPE.CTMACROMGREDITTYPE_Delay)
                            ev.dwEventCode = e.dwEventCode;
                        if (e.eEditType >= CTMACROMGREDITTYPE.CTMACROMGREDITTYPE_Delay)
                            ev.dwEventDelayMs = e.dwDelayInMs;
                        events[(int)e.dwIndex] = ev;
                        break;
                    }
                case CTMACROMGRCMD.CTMACROMGRCMD_MacroDataInsert:
                    {
                        CTMACROMGRINSERTPARAM ins = Marshal.PtrToStructure<CTMACROMGRINSERTPARAM>(lparam);
                        if (ins.dwIndex > events.Count || events.Count >= MaxEvents || ins.eEventAction > CTMACROMGREVENTACTION.CTMACROMGRCFGEVENTACTION_WheelUp)
                            throw Fail();
                        events.Insert((int)ins.dwIndex, new EventData
                        {
                            eHookType = ins.eEventAction <= CTMACROMGREVENTACTION.CTMACROMGRCFGEVENTACTION_KeyUp ? CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Keyboard : CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Mouse,
                            dwEventCode = ins.dwEventCode,
                            eEventAction = ins.eEventAction,
                            dwEventDelayMs = ins.dwDelayInMs
                        });
                        break;
                    }
                default:
                    throw Fail();
            }
            return S_OK;
        }

        static COMException Fail() { return new COMException(null, unchecked((int)E_FAIL)); }

        void Notify(CTMACROMGRHOOKSTATUS AStatus)
        {
            if (cbNotify == null)
                return;
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(AStatus));
            Marshal.StructureToPtr(AStatus, p, false);
            try
            {
                cbNotify(CTMACROMGRNOTIFYPROCMSG.CTMACROMGRNOTIFYPROCMSG_HookStatusChange, p, lparamUser);
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }

        static uint U(byte[] b, int offset) { return BitConverter.ToUInt32(b, offset); }
        static void SetU(byte[] b, int offset, uint v) { BitConverter.GetBytes(v).CopyTo(b, offset); }

        static string Name(byte[] b)
        {
            return Encoding.Unicode.GetString(b, 0, NameChars * 2).Split('\0')[0];
        }

        // Keeps the name to what the struct's 20-character field (with its terminator) can carry.
        static void SetName(byte[] b, string AName)
        {
            Array.Clear(b, 0, NameChars * 2);
            Encoding.Unicode.GetBytes(AName, 0, Math.Min(AName.Length, NameChars - 1), b, 0);
        }
    }
}

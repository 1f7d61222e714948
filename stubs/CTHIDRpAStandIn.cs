// Stand-in for the HID device library CTHIDRpA.dll, which the program reaches through
// CTIntrfu.dll's CTCreateInstanceEx; neither DLL is part of this repository. HIDControl and
// HIDMonitorControl create this managed ICTHIDRpA where CTIntrfu.dll can't be loaded. It simulates
// the keyboard (041E:3126) and mouse (041E:3127) that MainWindow looks for and the three audio
// devices it opens directly (041E:30E3, 30CA, 3247). Each device keeps its state for the life of
// the process, starting from its model's defaults, so what the program sets reads back. LED colour
// builders and readers are kept per caller buffer. Every call the program doesn't make answers
// E_FAIL.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using static CTHIDRpALibrary;

namespace Meltazo
{
    public class CTHIDRpAStandIn : ICTHIDRpA
    {
        const uint S_OK = HRes.S_OK;
        const uint E_FAIL = HRes.E_FAIL;
        const uint NumSlots = 8;
        const uint MaxSlotNameLen = 16;

        class Group
        {
            public CTLED_Pattern Pattern;
            public uint[] Leds;             // empty for the wildcard group (the whole device)
            public CTColour[] Layers;
        }

        class Slot
        {
            public CTLED_Pattern Pattern = CTLED_Pattern.CTLED_Pattern_ColourCycle;
            public string Name = "";
            public Dictionary<CTLED_Pattern, Group[]> Colours = new Dictionary<CTLED_Pattern, Group[]>();
        }

        // Timing and direction of one pattern.
        class Motion
        {
            public uint Ms = 1000;
            public uint Cpm = 30;
            public CTLED_PatternDirection Dir = CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight;
            public CTLED_PatternDirectionFlag Flag = CTLED_PatternDirectionFlag.CTLED_PatternDirectionFlag_Looping;
        }

        // A colour builder (Allocate/Fillup) or reader (Initialise/Get), keyed by the caller's buffer.
        class Colours
        {
            public uint Target;
            public uint Slot;
            public CTLED_Pattern Pattern;
            public Group[] Groups;
        }

        class Device
        {
            public string Product;
            public uint NumLeds;
            public bool KeyboardOrMouse;
            public bool SlotLed;
            public uint[] Features = new uint[16];
            // Slot LED model (audio devices)
            public uint LedState = 1;
            public uint ActiveSlot = 0;
            public Slot[] Slots;
            public Dictionary<CTLED_Pattern, Motion> Motions = new Dictionary<CTLED_Pattern, Motion>();
            // LED V2 model (keyboard and mouse)
            public uint Master = 1;
            public uint ProfileMain = 0;
            public uint ProfileSub = 0;
            public bool GlobalMode = true;
            public CTLED_Pattern Active = CTLED_Pattern.CTLED_Pattern_ColourCycle;
            public Group[] V2Groups;
            public SortedDictionary<uint, Group> Keys = new SortedDictionary<uint, Group>();
            public uint[] KeyLeds = new uint[0];    // the LEDs of the per-key view, in order
            // Performance values in GETGENERALCONTROL_Msg order from GetPerformanceActiveDpiPreset.
            public uint[] Perf = { 0, 800, 1600, 3200, 800, 800, 1600, 1600, 3200, 3200, 0, 0, 1000, 2, 0, 400, 400, 400 };
            public Dictionary<uint, uint[]> Assignments = new Dictionary<uint, uint[]>();
            public Dictionary<uint, byte[]> KeyMaps = new Dictionary<uint, byte[]>();
            public uint CustomFunction = 0;
            public byte AudioPrompt = DEFINITION_AudioPromptControl_On_ToneAndVoice;
            public byte AutoSleep = 1;
            public Dictionary<uint, string> ProfileNames = new Dictionary<uint, string>();

            public Motion MotionOf(CTLED_Pattern APattern)
            {
                Motion m;
                if (!Motions.TryGetValue(APattern, out m))
                    Motions[APattern] = m = new Motion();
                return m;
            }
        }

        static readonly Dictionary<ushort, Device> Devices = new Dictionary<ushort, Device>();

        static Device NewDevice(ushort AProductID)
        {
            Device d = new Device();
            switch (AProductID)
            {
                case 0x3126: d.Product = "Meltazo Keyboard"; d.KeyboardOrMouse = true;
                    d.KeyLeds = Enumerable.Range(0, 127).Select(i => (uint)i).ToArray(); break;
                // The mouse's LEDs as its colour groups map them: 0-10, then the logo.
                case 0x3127: d.Product = "Meltazo Mouse"; d.KeyboardOrMouse = true;
                    d.KeyLeds = Enumerable.Range(0, 11).Select(i => (uint)i).Concat(new uint[] { 0x80000001 }).ToArray(); break;
                case 0x30E3: d.Product = "Meltazo Speaker"; break;
                case 0x30CA: d.Product = "Meltazo Speaker LED"; d.SlotLed = true; d.NumLeds = 8; break;
                case 0x3247: d.Product = "Meltazo Headset LED"; d.SlotLed = true; d.NumLeds = 49;
                    d.Features[2] = 0x00000002; break;     // firmware that needs no update (NeedFWUpdate asks group 2 for 0x2)
                default: return null;
            }
            if (!d.KeyboardOrMouse)
            {
                d.Features[1] |= DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_AutoSleepMode;
                d.Features[4] |= DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask4_AudioPromptControl;
            }
            if (d.KeyboardOrMouse || d.SlotLed)
                d.Features[1] |= DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_LEDControl;
            d.Slots = Enumerable.Range(0, (int)NumSlots).Select(i => new Slot()).ToArray();
            d.V2Groups = DefaultGroups(0);
            return d;
        }

        // One group of every LED (the wildcard group when there are none) in opaque white.
        static Group[] DefaultGroups(uint ANumLeds)
        {
            CTColour white = new CTColour { bRed = 255, bGreen = 255, bBlue = 255, bAlpha = 255 };
            return new[] { new Group { Pattern = CTLED_Pattern.CTLED_Pattern_Unknown, Leds = Enumerable.Range(0, (int)ANumLeds).Select(i => (uint)i).ToArray(), Layers = new[] { white } } };
        }

        bool bInitialized = false;
        ushort usOpenProductID = 0;
        PFNCTHIDRPANOTIFYPROC cbNotify = null;
        PFNCTHIDRPANOTIFYPROC cbDeviceChange = null;
        readonly Dictionary<IntPtr, Colours> builders = new Dictionary<IntPtr, Colours>();
        readonly Dictionary<IntPtr, Colours> readers = new Dictionary<IntPtr, Colours>();
        readonly List<Action> pendingV2 = new List<Action>();

        Device Dev
        {
            get { return usOpenProductID != 0 ? Devices[usOpenProductID] : null; }
        }

        static uint ReadU(IntPtr p, int offset = 0) { return (uint)Marshal.ReadInt32(p, offset); }
        static void WriteU(IntPtr p, uint v, int offset = 0) { Marshal.WriteInt32(p, offset, (int)v); }

        static char[] Chars(string s, int n)
        {
            char[] a = new char[n];
            s.CopyTo(0, a, 0, Math.Min(s.Length, n - 1));
            return a;
        }

        static Group ReadGroup(uint ANumLeds, IntPtr pLeds, CTLED_Pattern APattern, uint ANumLayers, IntPtr pLayers)
        {
            Group g = new Group { Pattern = APattern, Leds = new uint[pLeds == IntPtr.Zero ? 0 : ANumLeds], Layers = new CTColour[ANumLayers] };
            for (int i = 0; i < g.Leds.Length; i++)
                g.Leds[i] = ReadU(pLeds, 4 * i);
            for (int k = 0; k < ANumLayers; k++)
                g.Layers[k] = Marshal.PtrToStructure<CTColour>(pLayers + 4 * k);
            return g;
        }

        #region Session
        public uint Initialize(uint dwInterfaceVersion, uint dwFlag)
        {
            bInitialized = (dwInterfaceVersion == DEFINITION_CTHIDRpA_Interface_Version);
            return bInitialized ? S_OK : E_FAIL;
        }

        public uint Open(ushort usVendorID, ushort usProductID, string lpcwszSerialNumber, ushort usUsagePage, ushort usUsageID, string lpcszDeviceInstance, ref int pdwDetailErrorCode, uint dwFlag)
        {
            // Each model is simulated once, so the serial number selects nothing.
            if (!bInitialized || usVendorID != 0x041E)
                return E_FAIL;
            if (!Devices.ContainsKey(usProductID))
            {
                Device d = NewDevice(usProductID);
                if (d == null)
                    return E_FAIL;
                Devices[usProductID] = d;
            }
            usOpenProductID = usProductID;
            pdwDetailErrorCode = 0;
            return S_OK;
        }

        public uint Close(uint dwFlag)
        {
            usOpenProductID = 0;
            return S_OK;
        }

        public uint Shutdown(uint dwFlag)
        {
            usOpenProductID = 0;
            bInitialized = false;
            return S_OK;
        }

        public uint GetProductString(StringBuilder lpwszProductStringBuf, ulong ulBufLength, uint dwFlag)
        {
            Device d = Dev;
            if (d == null)
                return E_FAIL;
            lpwszProductStringBuf.Clear().Append(d.Product, 0, (int)Math.Min((ulong)d.Product.Length, ulBufLength - 1));
            return S_OK;
        }

        public uint GetSerialNumberString(StringBuilder lpwszSerialNumberStringBuf, ulong ulBufLength, uint dwFlag)
        {
            if (Dev == null)
                return E_FAIL;
            lpwszSerialNumberStringBuf.Clear().Append("SN" + usOpenProductID.ToString("X4") + "0001");
            return S_OK;
        }

        public uint RegisterNotificationCallback(PFNCTHIDRPANOTIFYPROC pfnCTHIDRpANotifyProc, IntPtr lparamUserData, uint dwFlag, IntPtr ppvInterruptTransferInputReportBuf, ref ushort pusInterruptTransferInputReportByteLength)
        {
            cbNotify = pfnCTHIDRpANotifyProc;
            return bInitialized ? S_OK : E_FAIL;
        }

        public uint UnregisterNotificationCallback(uint dwFlag)
        {
            cbNotify = null;
            return S_OK;
        }

        public uint RegisterDeviceChangeNotificationCallback(PFNCTHIDRPANOTIFYPROC pfnCTHIDRpANotifyProc, IntPtr lparamUserData, uint dwFlag, IntPtr ppvInterruptTransferInputReportBuf, ref ushort pusInterruptTransferInputReportByteLength)
        {
            // The simulated devices are never plugged in or out, so no change is reported.
            cbDeviceChange = pfnCTHIDRpANotifyProc;
            return bInitialized ? S_OK : E_FAIL;
        }

        public uint UnregisterDeviceChangeNotificationCallback(uint dwFlag)
        {
            cbDeviceChange = null;
            return S_OK;
        }
        #endregion

        #region Device control
        public uint GetDeviceControlParam(GETDEVICECONTROL_Msg msgGetDeviceControl, IntPtr lparam, uint dwFlag)
        {
            Device d = Dev;
            uint msg = (uint)msgGetDeviceControl;
            if (d == null || lparam == IntPtr.Zero || (msg >= 0x3C && msg <= 0x48 && msg != 0x3E && !d.SlotLed))
                return E_FAIL;
            switch (msgGetDeviceControl)
            {
                case GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetFeatureMask:
                    for (int i = 0; i < 16; i++)
                    {
                        WriteU(lparam, d.Features[i], 8 * i);
                        WriteU(lparam, 0, 8 * i + 4);
                    }
                    break;
                case GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetFirmwareVersionString:
                    Marshal.StructureToPtr(new GETDEVICECONTROLPARAM_GetFirmwareVersionString { szFirmwareVersionString = Chars("1.0.0", 256) }, lparam, false);
                    break;
                case GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetSupportedAudioPromptControl:
                case GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetAudioPromptControl:
                    if ((d.Features[4] & DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask4_AudioPromptControl) == 0)
                        return E_FAIL;
                    if (msgGetDeviceControl == GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetAudioPromptControl)
                        Marshal.WriteByte(lparam, d.AudioPrompt);
                    else
                        Marshal.StructureToPtr(new GETDEVICECONTROLPARAM_GetSupportedAudioPromptControl { dwTotalNumberOfAudioPromptControl = 3, dwAudioPromptControlArray = new uint[] { 0, 1, 2 }.Concat(new uint[253]).ToArray() }, lparam, false);
                    break;
                case GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetAutoSleepMode:
                    if ((d.Features[1] & DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_AutoSleepMode) == 0)
                        return E_FAIL;
                    Marshal.WriteByte(lparam, d.AutoSleep);
                    break;
                case GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetCreativeLedState:
                    WriteU(lparam, d.LedState);
                    break;
                case GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetCreativeLedActiveSlot:
                    WriteU(lparam, d.ActiveSlot);
                    break;
                case GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetCreativeLedPattern:
                    if (ReadU(lparam) >= NumSlots)
                        return E_FAIL;
                    WriteU(lparam, (uint)d.Slots[ReadU(lparam)].Pattern, 4);
                    break;
                case GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetSupportedCreativeLedPatternTiming:
                    Marshal.StructureToPtr(new CTDATARANGE_Dword { dwMin = 20, dwMax = 5000, dwStep = 20 }, lparam + 4, false);
                    break;
                case GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetCreativeLedPatternTiming:
                    {
                        CTHIDDEVICECONTROL_CreativeLedPatternTiming t = Marshal.PtrToStructure<CTHIDDEVICECONTROL_CreativeLedPatternTiming>(lparam);
                        t.dwPeriodicTimeInMilliseconds = d.MotionOf(t.patternLed_).Ms;
                        Marshal.StructureToPtr(t, lparam, false);
                        break;
                    }
                case GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetCreativeLedPatternDirection:
                    {
                        CTHIDDEVICECONTROL_CreativeLedPatternDirection t = Marshal.PtrToStructure<CTHIDDEVICECONTROL_CreativeLedPatternDirection>(lparam);
                        t.directionLed = d.MotionOf(t.patternLed_).Dir;
                        t.flagLedPatternDirection = d.MotionOf(t.patternLed_).Flag;
                        Marshal.StructureToPtr(t, lparam, false);
                        break;
                    }
                case GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetCreativeLedInfo:
                    WriteU(lparam, d.NumLeds);
                    break;
                case GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetCreativeLedColour:
                    {
                        Colours r;
                        if (!readers.TryGetValue(lparam, out r) || (r.Target == 1 && r.Slot >= NumSlots))
                            return E_FAIL;
                        Slot sl = d.Slots[r.Target == 1 ? r.Slot : d.ActiveSlot];
                        Group[] groups;
                        r.Groups = sl.Colours.TryGetValue(r.Target == 1 ? sl.Pattern : r.Pattern, out groups) ? groups : DefaultGroups(d.NumLeds);
                        break;
                    }
                case GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetCreativeLedSlotProfileNameSupportedInfo:
                    WriteU(lparam, MaxSlotNameLen);
                    break;
                case GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetCreativeLedSlotProfileName:
                    if (ReadU(lparam) >= NumSlots)
                        return E_FAIL;
                    Marshal.StructureToPtr(new CTHIDDEVICECONTROL_CreativeLedSlotProfileName { dwIndex = ReadU(lparam), szName = Chars(d.Slots[ReadU(lparam)].Name, 257) }, lparam, false);
                    break;
                case GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetProfileName:
                    {
                        CTHIDDEVICECONTROL_ProfileName n = Marshal.PtrToStructure<CTHIDDEVICECONTROL_ProfileName>(lparam);
                        string name;
                        n.szName = d.ProfileNames.TryGetValue(((uint)n.paramProfileTypeID << 8) | n.dwIndex, out name) ? name : "";
                        Marshal.StructureToPtr(n, lparam, false);
                        break;
                    }
                default:
                    return E_FAIL;
            }
            return S_OK;
        }

        public uint SetDeviceControlParam(SETDEVICECONTROL_Msg msgSetDeviceControl, IntPtr lparam, uint dwFlag)
        {
            Device d = Dev;
            uint msg = (uint)msgSetDeviceControl;
            if (d == null || lparam == IntPtr.Zero || (msg >= 0x25 && msg <= 0x2F && msg != 0x27 && !d.SlotLed))
                return E_FAIL;
            switch (msgSetDeviceControl)
            {
                case SETDEVICECONTROL_Msg.SETDEVICECONTROL_Msg_SetAudioPromptControl:
                    if ((d.Features[4] & DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask4_AudioPromptControl) == 0 || Marshal.ReadByte(lparam) > DEFINITION_AudioPromptControl_On_ToneOnly)
                        return E_FAIL;
                    d.AudioPrompt = Marshal.ReadByte(lparam);
                    break;
                case SETDEVICECONTROL_Msg.SETDEVICECONTROL_Msg_SetAutoSleepMode:
                    if ((d.Features[1] & DEFINITION_GETDEVICECONTROLPARAM_GetFeatureMask_FeatureBitwiseMask1_AutoSleepMode) == 0)
                        return E_FAIL;
                    d.AutoSleep = Marshal.ReadByte(lparam);
                    break;
                case SETDEVICECONTROL_Msg.SETDEVICECONTROL_Msg_FactoryReset:
                    Devices[usOpenProductID] = NewDevice(usOpenProductID);
                    break;
                case SETDEVICECONTROL_Msg.SETDEVICECONTROL_Msg_SetCreativeLedState:
                    d.LedState = ReadU(lparam);
                    break;
                case SETDEVICECONTROL_Msg.SETDEVICECONTROL_Msg_SetCreativeLedActiveSlot:
                    if (ReadU(lparam) >= NumSlots)
                        return E_FAIL;
                    d.ActiveSlot = ReadU(lparam);
                    break;
                case SETDEVICECONTROL_Msg.SETDEVICECONTROL_Msg_SetCreativeLedPattern:
                    if (ReadU(lparam) >= NumSlots)
                        return E_FAIL;
                    d.Slots[ReadU(lparam)].Pattern = (CTLED_Pattern)ReadU(lparam, 4);
                    break;
                case SETDEVICECONTROL_Msg.SETDEVICECONTROL_Msg_SetCreativeLedPatternTiming:
                    {
                        CTHIDDEVICECONTROL_CreativeLedPatternTiming t = Marshal.PtrToStructure<CTHIDDEVICECONTROL_CreativeLedPatternTiming>(lparam);
                        d.MotionOf(t.patternLed_).Ms = t.dwPeriodicTimeInMilliseconds;
                        break;
                    }
                case SETDEVICECONTROL_Msg.SETDEVICECONTROL_Msg_SetCreativeLedPatternDirection:
                    {
                        CTHIDDEVICECONTROL_CreativeLedPatternDirection t = Marshal.PtrToStructure<CTHIDDEVICECONTROL_CreativeLedPatternDirection>(lparam);
                        d.MotionOf(t.patternLed_).Dir = t.directionLed;
                        d.MotionOf(t.patternLed_).Flag = t.flagLedPatternDirection;
                        break;
                    }
                case SETDEVICECONTROL_Msg.SETDEVICECONTROL_Msg_SetCreativeLedColour:
                    {
                        Colours b;
                        if (!builders.TryGetValue(lparam, out b) || b.Groups.Contains(null) || (b.Target == 1 && b.Slot >= NumSlots))
                            return E_FAIL;
                        // Pattern target: the colours of that pattern in the active slot.
                        Slot sl = d.Slots[b.Target == 1 ? b.Slot : d.ActiveSlot];
                        CTLED_Pattern p = b.Target == 1 ? sl.Pattern : b.Pattern;
                        Group[] old;
                        if (!sl.Colours.TryGetValue(p, out old))
                            old = DefaultGroups(d.NumLeds);
                        // Groups sent without colours (a regroup) keep the colour their first LED had.
                        foreach (Group g in b.Groups.Where(g => g.Layers.Length == 0 && g.Leds.Length > 0))
                            g.Layers = old.FirstOrDefault(o => o.Leds.Length == 0 || o.Leds.Contains(g.Leds[0]))?.Layers ?? g.Layers;
                        sl.Colours[p] = b.Groups;
                        break;
                    }
                case SETDEVICECONTROL_Msg.SETDEVICECONTROL_Msg_SetCreativeLedSlotProfileName:
                    {
                        CTHIDDEVICECONTROL_CreativeLedSlotProfileName n = Marshal.PtrToStructure<CTHIDDEVICECONTROL_CreativeLedSlotProfileName>(lparam);
                        string name = new string(n.szName).Split('\0')[0];
                        if (n.dwIndex >= NumSlots || name.Length > MaxSlotNameLen)
                            return E_FAIL;
                        d.Slots[n.dwIndex].Name = name;
                        break;
                    }
                case SETDEVICECONTROL_Msg.SETDEVICECONTROL_Msg_CopyCreativeLedSlotProfile:
                    {
                        CTHIDDEVICECONTROL_CreativeLedSlotProfileCopy c = Marshal.PtrToStructure<CTHIDDEVICECONTROL_CreativeLedSlotProfileCopy>(lparam);
                        if (c.dwIndexSource >= NumSlots || c.dwIndexDestination >= NumSlots)
                            return E_FAIL;
                        Slot src = d.Slots[c.dwIndexSource];
                        d.Slots[c.dwIndexDestination] = new Slot { Pattern = src.Pattern, Name = src.Name, Colours = new Dictionary<CTLED_Pattern, Group[]>(src.Colours) };
                        break;
                    }
                case SETDEVICECONTROL_Msg.SETDEVICECONTROL_Msg_SetProfileName:
                    {
                        CTHIDDEVICECONTROL_ProfileName n = Marshal.PtrToStructure<CTHIDDEVICECONTROL_ProfileName>(lparam);
                        d.ProfileNames[((uint)n.paramProfileTypeID << 8) | n.dwIndex] = n.szName;
                        break;
                    }
                default:
                    return E_FAIL;
            }
            return S_OK;
        }
        #endregion

        #region General control (keyboard and mouse)
        public uint GetGeneralControlParam(GETGENERALCONTROL_Msg msgGetGeneralControl, IntPtr lparam, uint dwFlag)
        {
            Device d = Dev;
            uint msg = (uint)msgGetGeneralControl;
            if (d == null || lparam == IntPtr.Zero || !d.KeyboardOrMouse)
                return E_FAIL;
            if (msg >= 0x14 && msg <= 0x25)
            {
                WriteU(lparam, d.Perf[msg - 0x14], 4);
                return S_OK;
            }
            switch (msgGetGeneralControl)
            {
                case GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetLedV2Settings:
                    {
                        GETGENERALCONTROLPARAM_GetLedV2Settings g = Marshal.PtrToStructure<GETGENERALCONTROLPARAM_GetLedV2Settings>(lparam);
                        g.activeGlobalLedPattern = d.Active;
                        g.fGlobalPatternMode = d.GlobalMode;
                        if (!g.fIgnoreProfileID)
                        {
                            g.dwProfileIDMain = d.ProfileMain;
                            g.dwProfileIDSub = d.ProfileSub;
                        }
                        if (!g.fIgnoreMasterLedState)
                            g.dwMasterLedState = d.Master;
                        Motion m = d.MotionOf(g.fIgnorePattern ? d.Active : g.patternLed);
                        if (!g.fIgnorePatternDirection)
                            g.directionLed = m.Dir;
                        if (!g.fIgnorePatternDirectionFlag)
                            g.flagLedPatternDirection = m.Flag;
                        if (!g.fIgnorePeriodicTime)
                        {
                            g.dwPeriodicTimeInMilliseconds = m.Ms;
                            g.dwPeriodicTimeInCyclesPerMinute = m.Cpm;
                        }
                        Colours r;
                        // The global layout as last written, or one group per LED in the model's
                        // order: its own setting, or FollowGlobal when it has none.
                        if (!g.fIgnoreColour && readers.TryGetValue(lparam + 76, out r))
                            r.Groups = g.fGlobal ? d.V2Groups : d.KeyLeds.Select(id => d.Keys.ContainsKey(id) ? d.Keys[id]
                                : new Group { Pattern = CTLED_Pattern.CTLED_Pattern_FollowGlobal, Leds = new[] { id }, Layers = new CTColour[0] }).ToArray();
                        Marshal.StructureToPtr(g, lparam, false);
                        break;
                    }
                case GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetMacroKeyAssignment:
                    {
                        GETGENERALCONTROLPARAM_GetMacroKeyAssignment a = Marshal.PtrToStructure<GETGENERALCONTROLPARAM_GetMacroKeyAssignment>(lparam);
                        uint[] v;
                        if (!d.Assignments.TryGetValue(a.dwMacroIndex, out v))
                            v = new uint[] { (uint)CTKEYANDBUTTON_FunctionId.CTKEYANDBUTTON_FunctionId_Default, 0, 0, 0, 0 };
                        // Kept and given back by position; the Get and Set structs name the middle
                        // parameters differently.
                        a.idFunction = (CTKEYANDBUTTON_FunctionId)v[0];
                        a.dwParam1 = v[1];
                        a.dwParam2 = v[2];
                        a.dwParam3 = v[3];
                        a.dwParam4 = v[4];
                        Marshal.StructureToPtr(a, lparam, false);
                        break;
                    }
                case GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetMacroKeyMap:
                    {
                        byte[] map;
                        Marshal.Copy(d.KeyMaps.TryGetValue(ReadU(lparam), out map) ? map : new byte[2048], 0, lparam + 4, 2048);
                        break;
                    }
                case GETGENERALCONTROL_Msg.GETGENERALCONTROL_Msg_GetCustomFunctionStateOfKeyAndButton:
                    WriteU(lparam, d.CustomFunction);
                    break;
                default:
                    return E_FAIL;
            }
            return S_OK;
        }

        public uint SetGeneralControlParam(SETGENERALCONTROL_Msg msgSetGeneralControl, IntPtr lparam, uint dwFlag)
        {
            Device d = Dev;
            uint msg = (uint)msgSetGeneralControl;
            if (d == null || lparam == IntPtr.Zero || !d.KeyboardOrMouse)
                return E_FAIL;
            if (msg >= 0x0E && msg <= 0x1F)
            {
                d.Perf[msg - 0x0E] = Marshal.PtrToStructure<CTHIDGENERALCONTROL_SetData>(lparam).dwData1;
                return S_OK;
            }
            switch (msgSetGeneralControl)
            {
                case SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetLedV2Settings:
                    {
                        SETGENERALCONTROLPARAM_SetLedV2Settings s = Marshal.PtrToStructure<SETGENERALCONTROLPARAM_SetLedV2Settings>(lparam);
                        Colours b = null;
                        if (!s.fIgnoreColour && builders.TryGetValue(lparam + 76, out b) && b.Groups.Contains(null))
                            return E_FAIL;
                        Group[] groups = s.fIgnoreColour || b == null ? null : b.Groups;
                        // Flag 2 caches the settings; 1 and 3 apply what was cached, then these.
                        pendingV2.Add(() => ApplyV2(d, s, groups));
                        if (s.dwFlagForApplySettings != 2)
                        {
                            pendingV2.ForEach(a => a());
                            pendingV2.Clear();
                        }
                        break;
                    }
                case SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetMacroKeyAssignment:
                    {
                        SETGENERALCONTROLPARAM_SetMacroKeyAssignment a = Marshal.PtrToStructure<SETGENERALCONTROLPARAM_SetMacroKeyAssignment>(lparam);
                        d.Assignments[a.dwMacroIndex] = new uint[] { (uint)a.idFunction, a.dwParam1, a.dwParam2, a.dwParam3, a.dwParam4 };
                        break;
                    }
                case SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetMacroKeyMap:
                    {
                        byte[] map = new byte[2048];
                        Marshal.Copy(lparam + 4, map, 0, 2048);
                        d.KeyMaps[ReadU(lparam)] = map;
                        break;
                    }
                case SETGENERALCONTROL_Msg.SETGENERALCONTROL_Msg_SetCustomFunctionStateOfKeyAndButton:
                    d.CustomFunction = ReadU(lparam);
                    break;
                default:
                    return E_FAIL;
            }
            return S_OK;
        }

        static void ApplyV2(Device d, SETGENERALCONTROLPARAM_SetLedV2Settings s, Group[] groups)
        {
            if (!s.fIgnoreProfileID)
            {
                d.ProfileMain = s.dwProfileIDMain;
                d.ProfileSub = s.dwProfileIDSub;
            }
            if (!s.fIgnoreMasterLedState)
                d.Master = s.dwMasterLedState;
            d.GlobalMode = s.fGlobalPatternMode;
            if (!s.fIgnorePattern)
                d.Active = s.patternLed;
            // Timing and direction belong to the pattern named, or else to the groups' own pattern.
            Motion m = d.MotionOf(s.patternLed != CTLED_Pattern.CTLED_Pattern_Unknown || groups == null || groups.Length == 0 ? s.patternLed : groups[0].Pattern);
            if (!s.fIgnorePatternDirection)
                m.Dir = s.directionLed;
            if (!s.fIgnorePatternDirectionFlag)
                m.Flag = s.flagLedPatternDirection;
            if (!s.fIgnorePeriodicTime)
            {
                m.Ms = s.dwPeriodicTimeInMilliseconds;
                m.Cpm = s.dwPeriodicTimeInCyclesPerMinute;
            }
            if (groups == null)
                return;
            d.V2Groups = groups;
            foreach (Group g in groups)
            {
                if (g.Leds.Length == 0)
                    d.Keys.Clear();
                foreach (uint id in g.Leds)
                    d.Keys[id] = new Group { Pattern = g.Pattern, Leds = new[] { id }, Layers = g.Layers };
            }
        }
        #endregion

        #region LED colour builders and readers
        public uint AllocateLedGroupingPatternAndColour(IntPtr lparam, uint dwTarget, uint dwIndexSlotProfile, CTLED_Pattern patternLedGlobal, uint dwNumLedGroups, uint dwFlag)
        {
            if (Dev == null || !Dev.SlotLed)
                return E_FAIL;
            builders[lparam] = new Colours { Target = dwTarget, Slot = dwIndexSlotProfile, Pattern = patternLedGlobal, Groups = new Group[dwNumLedGroups] };
            return S_OK;
        }

        public uint FillupLedGroupingPatternAndColour(IntPtr lparam, uint dwLedGroupIndex, uint dwNumLedInGroup, IntPtr pdwLedIDArray, CTLED_Pattern patternLedGlobal, uint dwNumColourLayer, IntPtr pColourLayerArray, uint dwFlag)
        {
            Colours b;
            if (!builders.TryGetValue(lparam, out b) || dwLedGroupIndex >= b.Groups.Length)
                return E_FAIL;
            Group g = ReadGroup(dwNumLedInGroup, pdwLedIDArray, patternLedGlobal, dwNumColourLayer, pColourLayerArray);
            // The slot devices number their LEDs from 0.
            if (g.Leds.Any(id => id >= Dev.NumLeds))
                return E_FAIL;
            b.Groups[dwLedGroupIndex] = g;
            return S_OK;
        }

        public uint DeallocateLedGroupingPatternAndColour(IntPtr lparam, uint dwFlag)
        {
            return builders.Remove(lparam) ? S_OK : E_FAIL;
        }

        public uint InitialiseLedColourStructure(IntPtr lparam, uint dwTarget, uint dwIndexSlotProfile, CTLED_Pattern patternLedGlobal, uint dwFlag)
        {
            readers[lparam] = new Colours { Target = dwTarget, Slot = dwIndexSlotProfile, Pattern = patternLedGlobal };
            return S_OK;
        }

        Group ReadGroupAt(IntPtr lparam, uint dwLedGroupIndex)
        {
            Colours r;
            return readers.TryGetValue(lparam, out r) && r.Groups != null && dwLedGroupIndex < r.Groups.Length ? r.Groups[dwLedGroupIndex] : null;
        }

        uint RetrieveNumGroups(IntPtr lparam, ref uint dwNumLedGroups)
        {
            Colours r;
            if (!readers.TryGetValue(lparam, out r) || r.Groups == null)
                return E_FAIL;
            dwNumLedGroups = (uint)r.Groups.Length;
            return S_OK;
        }

        uint RetrieveColour(IntPtr lparam, uint dwLedGroupIndex, uint dwColourLayerIndex, IntPtr ColourLayers)
        {
            Group g = ReadGroupAt(lparam, dwLedGroupIndex);
            if (g == null || dwColourLayerIndex >= g.Layers.Length || ColourLayers == IntPtr.Zero)
                return E_FAIL;
            Marshal.StructureToPtr(g.Layers[dwColourLayerIndex], ColourLayers, false);
            return S_OK;
        }

        public uint RetrieveNumLedGroupsFromColourStructure(IntPtr lparam, ref uint dwNumLedGroups, uint dwFlag)
        {
            return RetrieveNumGroups(lparam, ref dwNumLedGroups);
        }

        public uint RetrieveLedColourFromColourStructure(IntPtr lparam, uint dwLedGroupIndex, uint dwColourLayerIndex, IntPtr ColourLayers, uint dwFlag)
        {
            return RetrieveColour(lparam, dwLedGroupIndex, dwColourLayerIndex, ColourLayers);
        }

        public uint AllocateLedV2GroupingPatternAndColour(IntPtr lparam, uint dwNumLedGroups, uint dwFlag)
        {
            if (Dev == null || !Dev.KeyboardOrMouse)
                return E_FAIL;
            builders[lparam] = new Colours { Groups = new Group[dwNumLedGroups] };
            return S_OK;
        }

        public uint FillupLedV2GroupingPatternAndColour(IntPtr lparam, uint dwLedGroupIndex, uint dwNumLedInGroup, IntPtr pdwLedIDArray, CTLED_Pattern patternLedGlobal, uint dwNumColourLayer, IntPtr pColourLayerArray, uint dwFlag)
        {
            Colours b;
            if (!builders.TryGetValue(lparam, out b) || dwLedGroupIndex >= b.Groups.Length)
                return E_FAIL;
            b.Groups[dwLedGroupIndex] = ReadGroup(dwNumLedInGroup, pdwLedIDArray, patternLedGlobal, dwNumColourLayer, pColourLayerArray);
            return S_OK;
        }

        public uint DeallocateLedV2GroupingPatternAndColour(IntPtr lparam, uint dwFlag)
        {
            return builders.Remove(lparam) ? S_OK : E_FAIL;
        }

        public uint InitialiseLedV2ColourStructure(IntPtr lparam, uint dwFlag)
        {
            readers[lparam] = new Colours();
            return S_OK;
        }

        public uint RetrieveLedV2PatternOfGroupFromColourStructure(IntPtr lparam, uint dwLedGroupIndex, ref CTLED_Pattern pLedPattern, uint dwFlag)
        {
            Group g = ReadGroupAt(lparam, dwLedGroupIndex);
            if (g == null)
                return E_FAIL;
            pLedPattern = g.Pattern;
            return S_OK;
        }

        public uint RetrieveNumLedV2GroupsFromColourStructure(IntPtr lparam, ref uint dwNumLedGroups, uint dwFlag)
        {
            return RetrieveNumGroups(lparam, ref dwNumLedGroups);
        }

        public uint RetrieveNumLedV2InGroupFromColourStructure(IntPtr lparam, uint dwLedGroupIndex, ref uint dwNumLedGroups, uint dwFlag)
        {
            Group g = ReadGroupAt(lparam, dwLedGroupIndex);
            if (g == null)
                return E_FAIL;
            dwNumLedGroups = (uint)g.Leds.Length;
            return S_OK;
        }

        public uint RetrieveLedV2IDFromColourStructure(IntPtr lparam, uint dwLedGroupIndex, uint dwLedIndex, ref uint dwLedID, uint dwFlag)
        {
            Group g = ReadGroupAt(lparam, dwLedGroupIndex);
            if (g == null || dwLedIndex >= g.Leds.Length)
                return E_FAIL;
            dwLedID = g.Leds[dwLedIndex];
            return S_OK;
        }

        public uint RetrieveNumLedV2ColourLayersFromColourStructure(IntPtr lparam, uint dwLedGroupIndex, ref uint dwNumColourLayers, uint dwFlag)
        {
            Group g = ReadGroupAt(lparam, dwLedGroupIndex);
            if (g == null)
                return E_FAIL;
            dwNumColourLayers = (uint)g.Layers.Length;
            return S_OK;
        }

        public uint RetrieveLedV2ColourFromColourStructure(IntPtr lparam, uint dwLedGroupIndex, uint dwColourLayerIndex, IntPtr ColourLayers, uint dwFlag)
        {
            return RetrieveColour(lparam, dwLedGroupIndex, dwColourLayerIndex, ColourLayers);
        }

        public uint ReleaseLedV2ColourStructure(IntPtr lparam, uint dwFlag)
        {
            return readers.Remove(lparam) ? S_OK : E_FAIL;
        }
        #endregion

        #region Not called by the program
        public uint GetSupportedCommands(ref byte pbDataSupportedCommands_BitwiseMaskA, ref byte pbDataSupportedCommands_BitwiseMaskB, ref byte pbDataSupportedCommands_BitwiseMaskC, ref byte pbDataSupportedCommands_BitwiseMaskD, ref byte pbDataSupportedCommands_BitwiseMaskE, ref byte pbDataSupportedCommands_BitwiseMaskF, ref byte pbDataSupportedCommands_BitwiseMaskG, ref byte pbDataSupportedCommands_BitwiseMaskH, uint dwFlag) { return E_FAIL; }
        public uint GetFirmwareVersion(byte bDataFirmwareID, ref byte pbDataFirmwareVersionMajor, ref byte pbDataFirmwareVersionMinor, ref ushort pusDataFirmwareVersionBuild, uint dwFlag) { return E_FAIL; }
        public uint GetLedOnOffStatus(ref byte pbDataLedOnOffStatus, uint dwFlag) { return E_FAIL; }
        public uint SetLedOnOff(byte bDataLedOnOff, uint dwFlag) { return E_FAIL; }
        public uint GetBatteryStatus(ref byte pbDataBatteryLevelInPercentage, ref byte pbDataBatteryChargingStatus, ref byte pbDataLowBatteryStatus, ref uint pdwDataBatteryLevelInMillivolt, ref uint pdwDataBatteryLevelInRawValue, uint dwFlag) { return E_FAIL; }
        public uint GetModuleMode(byte bDataModuleID, ref byte pbDataModuleMode, uint dwFlag) { return E_FAIL; }
        public uint SetModuleMode(byte bDataModuleID, byte bDataModuleMode, uint dwFlag) { return E_FAIL; }
        public uint GetAECOnOffStatus(ref byte pbDataAECOnOffStatus, uint dwFlag) { return E_FAIL; }
        public uint SetAECOnOff(byte bDataAECOnOff, uint dwFlag) { return E_FAIL; }
        public uint GetMicBoostLevel(ref byte pbDataMicBoostLevel, uint dwFlag) { return E_FAIL; }
        public uint SetMicBoostLevel(byte bDataMicBoostLevel, uint dwFlag) { return E_FAIL; }
        public uint SetOutputReport(IntPtr pvReportBuf, ulong ulBufSize, uint dwFlag) { return E_FAIL; }
        public uint GetInputReport(IntPtr pvReportBuf, ulong ulBufSize, uint dwFlag) { return E_FAIL; }
        public uint SetOutputReportThenGetInterruptTransferInputReport(IntPtr pvSetOutputReportBuf, ulong ulSetOutputReportBufSize, IntPtr pvGetInputReportBuf, ulong ulGetInputReportBufSize, uint dwTimeOutToWaitForInterruptInMilliseconds, uint dwMaxNumRetriesForSetOutputReport, uint dwIntervalInMillisecondsBetweenRetriesForSetOutputReport, uint dwFlag) { return E_FAIL; }
        public uint GetHeadphoneMicrophoneJackDefaultState(ref byte pbDataHeadphoneMicrophoneJackState, uint dwFlag) { return E_FAIL; }
        public uint GetHeadphoneMicrophoneJackState(ref byte pbDataHeadphoneMicrophoneJackState, uint dwFlag) { return E_FAIL; }
        public uint SetHeadphoneMicrophoneJackState(byte bDataHeadphoneMicrophoneJackState, uint dwFlag) { return E_FAIL; }
        public uint GetDebugInfoOfVT1728MELTAZOSCPQUERY_ParamType(VT1728MELTAZOSCPQUERY_ParamType paramType, ref IntPtr lppcszDebugFriendlyName, ref byte pbCmd, ref byte pbSubCmd, ref byte pbModuleID, ref byte pbCmdID, uint dwFlag) { return E_FAIL; }
        public uint GetVT1728MeltazoSCPQueryParam(ref VT1728MELTAZOSCPQUERYPARAM pParam, uint dwFlag) { return E_FAIL; }
        public uint GetVT1728MeltazoSCPQueryRange(ref VT1728MELTAZOSCPQUERYRANGE pParam, uint dwFlag) { return E_FAIL; }
        public uint GetProductAttributes(ulong ulDeviceIndex, ref string ppwszDevicePath, ref ushort pusVendorID, ref ushort pusProductID, ref ushort pusVersionNumber, uint dwFlag) { return E_FAIL; }
        public uint SetVT1728I2CPassthroughSCPCommandParam(ref VT1728I2CPASSTHROUGHSCPCOMMANDPARAM pParam, uint dwFlag) { return E_FAIL; }
        public uint StartBatteryCharging(uint dwFlag) { return E_FAIL; }
        public uint StopBatteryCharging(uint dwFlag) { return E_FAIL; }
        public uint ResetMicrocontroller(uint dwFlag) { return E_FAIL; }
        public uint SetUSBStringDescriptor(byte bUsageID, byte bDescriptorLength, byte bDescriptorType, IntPtr pvDescriptorData, uint dwFlag) { return E_FAIL; }
        public uint GetVT1728MeltazoSCPQueryParamMultiple(ref VT1728MELTAZOSCPQUERYPARAMCOLLECTION pParam, uint dwFlag) { return E_FAIL; }
        public uint SetVT1728I2CPassthroughSCPCommandParamMultiple(ref VT1728I2CPASSTHROUGHSCPCOMMANDPARAMCOLLECTION pParam, uint dwFlag) { return E_FAIL; }
        public uint GetManufacturerString(StringBuilder lpwszManufacturerStringBuf, ulong ulBufLength, uint dwFlag) { return E_FAIL; }
        public uint GetIndexedString(ulong ulStringIndex, StringBuilder lpwszIndexedStringBuf, ulong ulBufLength, uint dwFlag) { return E_FAIL; }
        public uint SetFeature(IntPtr pvReportBuf, ulong ulBufSize, uint dwFlag) { return E_FAIL; }
        public uint GetFeature(IntPtr pvReportBuf, ulong ulBufSize, uint dwFlag) { return E_FAIL; }
        public uint RetrieveNumLedInGroupFromColourStructure(IntPtr lparam, uint dwLedGroupIndex, IntPtr dwNumLedGroups, uint dwFlag) { return E_FAIL; }
        public uint RetrieveNumLedGroupingFromColourStructure(IntPtr lparam, IntPtr dwLedGroupIndex, uint dwLedIndex, IntPtr dwLedID, uint dwFlag) { return E_FAIL; }
        public uint RetrieveNumLedColourLayersFromColourStructure(IntPtr lparam, uint dwLedGroupIndex, IntPtr dwNumColourLayers, uint dwFlag) { return E_FAIL; }
        public uint ReleaseLedColourStructure(IntPtr lparam, uint dwFlag) { return E_FAIL; }
        #endregion
    }//CTHIDRpAStandIn
}

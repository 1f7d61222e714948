// Stand-in for the sound engine (the VellaZa COM object behind ISoundCore and IEventNotify), which
// is not part of this repository. SoundCoreObject creates it for the stand-in's CLSID where COM
// can't create the engine. One engine state per endpoint of the simulated device keeps the
// contexts, features, parameter values, presets and firmware profile slots; every engine object
// bound to that endpoint shares it and hears its events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Meltazo;
using VellaZa;

namespace VellaZaAPI
{
    public static class SoundCoreFactory
    {
        /// <summary>
        /// The CLSID the simulated device's endpoints name for their engine.
        /// </summary>
        public static readonly Guid CLSID = new Guid("4d9b5b11-70cb-4796-9f38-4e7bb49d067a");

        public static object TryCreate(Guid AClsid)
        {
            return AClsid == CLSID ? new SoundCore() : null;
        }
    }

    internal class SoundCore : ISoundCore, IEventNotify
    {
        private class Param
        {
            public _etFeature Feature;
            public int Id;
            public _etParamType Type;
            public _utParamValue Def, Min, Max, Step, Value;
        }

        private class Preset
        {
            public uint Id;
            public byte Type;   // 0 = factory
            public string Name;
            public Dictionary<int, float> Values = new Dictionary<int, float>();
        }

        private class Slot
        {
            public stProfileInfo Info;
            public string Name = "";
            public uint AvatarID;
            public Dictionary<Param, _utParamValue> Values = new Dictionary<Param, _utParamValue>();
        }

        private class EndpointState
        {
            public List<_etContext> Contexts = new List<_etContext>();
            public _etContext Context = _etContext.eContext_Standard;
            public List<_etFeature> Features = new List<_etFeature>();
            public List<Param> Params = new List<Param>();
            // Presets per feature and bank (bank 1: parameters 0x1xx, bank 2: 0x2xx).
            public Dictionary<(_etFeature, int), List<Preset>> Presets = new Dictionary<(_etFeature, int), List<Preset>>();
            public Dictionary<(_etFeature, int), uint> ActivePreset = new Dictionary<(_etFeature, int), uint>();
            public List<Slot> Slots = new List<Slot>();
            public uint ActiveSlot;
            public bool SlotDirty;
            public List<SoundCore> Engines = new List<SoundCore>();
        }

        /// <summary>
        /// The effects a firmware profile slot keeps: the engine parameter, the firmware's effect
        /// (group CMSS3D) and its command number.
        /// </summary>
        private static readonly (_etFeature Feature, int Id, etCMSS3DEffect Effect, etMiscellaneousSingleCommandParamType Command)[] SlotEffects = new[]
        {
            (_etFeature.eFeature_Effects_CMSS3D, 0, etCMSS3DEffect.eCMSS3DEffect_Speaker_ON_OFF, etMiscellaneousSingleCommandParamType.ParamType_CMSS3DEnable),
            (_etFeature.eFeature_Effects_CMSS3D, 1, etCMSS3DEffect.eCMSS3DEffect_Speakers_Level, etMiscellaneousSingleCommandParamType.ParamType_CMSS3DImmersion),
            (_etFeature.eFeature_Effects_CMSS3D, 2, etCMSS3DEffect.eCMSS3DEffect_Surround_Mode, etMiscellaneousSingleCommandParamType.ParamType_CMSS3DMode),
            (_etFeature.eFeature_Effects_Crystalizer, 0, etCMSS3DEffect.eCMSS3DEffect_Crystalizer_ON_OFF, etMiscellaneousSingleCommandParamType.ParamType_CrystalizerEnable),
            (_etFeature.eFeature_Effects_Crystalizer, 1, etCMSS3DEffect.eCMSS3DEffect_Crystalizer_Level, etMiscellaneousSingleCommandParamType.ParamType_CrystalizerLevel),
            (_etFeature.eFeature_Effects_XBass, 0, etCMSS3DEffect.eCMSS3DEffect_BASS_ON_OFF, etMiscellaneousSingleCommandParamType.ParamType_XBassEnable),
            (_etFeature.eFeature_Effects_XBass, 1, etCMSS3DEffect.eCMSS3DEffect_BASS_Level, etMiscellaneousSingleCommandParamType.ParamType_XBassStrength),
            (_etFeature.eFeature_Effects_XBass, 2, etCMSS3DEffect.eCMSS3DEffect_BASS_Frequency, etMiscellaneousSingleCommandParamType.ParamType_XBassCrossoverFrequency),
            (_etFeature.eFeature_Effects_DialogPlus, 0, etCMSS3DEffect.eCMSS3DEffect_DPlus_ON_OFF, etMiscellaneousSingleCommandParamType.ParamType_DialogPlusEnable),
            (_etFeature.eFeature_Effects_DialogPlus, 1, etCMSS3DEffect.eCMSS3DEffect_DPlus_Level, etMiscellaneousSingleCommandParamType.ParamType_DialogPlusStrength),
            (_etFeature.eFeature_Effects_DialogPlus, 2, etCMSS3DEffect.eCMSS3DEffect_DigitalPlus_Mode, etMiscellaneousSingleCommandParamType.ParamType_DialogPlusMode),
            (_etFeature.eFeature_Effects_SmartVolume, 0, etCMSS3DEffect.eCMSS3DEffect_SmartVolume_ON_OFF, etMiscellaneousSingleCommandParamType.ParamType_SVMEnable),
            (_etFeature.eFeature_Effects_SmartVolume, 1, etCMSS3DEffect.eCMSS3DEffect_SmartVolume_Level, etMiscellaneousSingleCommandParamType.ParamType_SVMStrength),
            (_etFeature.eFeature_Effects_SmartVolume, 2, etCMSS3DEffect.eCMSS3DEffect_SmartVolume_Mode, etMiscellaneousSingleCommandParamType.ParamType_SVMMode),
            (_etFeature.eFeature_Effects_GraphicEQ, 0, etCMSS3DEffect.eCMSS3DEffect_Equalizer_ON_OFF, etMiscellaneousSingleCommandParamType.ParamType_GraphicEQEnable),
            (_etFeature.eFeature_Effects_GraphicEQ, 1, etCMSS3DEffect.eCMSS3DEffect_Equalizer_Gain, etMiscellaneousSingleCommandParamType.ParamType_GraphicEQPreampGain)
        }.Concat(Enumerable.Range(0, 10).Select(b => (_etFeature.eFeature_Effects_GraphicEQ, 2 + b, etCMSS3DEffect.eCMSS3DEffect_Equalizer_Band_1 + (uint)b,
            etMiscellaneousSingleCommandParamType.ParamType_GraphicEQBand0Gain + (uint)b))).ToArray();

        private const int E_FAIL = unchecked((int)0x80004005);
        private const int PresetEnum = 0x00, PresetActive = 0x02, PresetSave = 0x03, PresetRemove = 0x04;
        private static readonly Dictionary<string, EndpointState> States = new Dictionary<string, EndpointState>();

        private EndpointState State;
        private ICallback Callback;

        #region ISoundCore
        public void BindHardware(ref _stHardwareInfo hardwareInfo)
        {
            string endpointID = new string(hardwareInfo.info.endpointId.TakeWhile(c => c != 0).Select(c => (char)c).ToArray());
            MeltazoLegacy.CTAUDENDPOINTINFO info = new MeltazoLegacy.CTAUDENDPOINTINFO();
            if (MeltazoLegacy.CSCTGetAudioEndpointInfo(endpointID, ref info) != MeltazoLegacy.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success
                || info.guidSoundCoreCLSID != SoundCoreFactory.CLSID)
                throw new COMException("No engine for this endpoint", E_FAIL);

            lock (States)
            {
                if (!States.TryGetValue(endpointID, out State))
                {
                    State = NewState(info.dataflowAudEndpoint == MeltazoLegacy.CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Render);
                    States[endpointID] = State;
                }
            }
        }

        public void EnumContexts(uint index, out _stContextInfo contextInfo)
        {
            if (index >= Bound.Contexts.Count)
                throw new COMException("No more contexts", E_FAIL);
            GetContextInfo(State.Contexts[(int)index], out contextInfo);
        }

        public void GetContext(out _etContext context)
        {
            context = Bound.Context;
        }

        /// <summary>
        /// LastState switches to the context; AllDefault also resets every parameter and the
        /// active presets to the device's defaults, reporting each one it changes.
        /// </summary>
        public void SetContext(_etContext context, _etRestoreState restoreState)
        {
            if (!Bound.Contexts.Contains(context))
                throw new COMException("Unknown context", E_FAIL);
            if (restoreState == _etRestoreState.eRestoreState_AllDefault)
            {
                foreach (Param p in State.Params)
                    Change(p, p.Def);
                foreach (var key in State.ActivePreset.Keys.ToList())
                    ChangePreset(key, 0);
            }
            State.Context = context;
            Raise(_etEventMask.eEvent_ContextChange, _etFeature.eFeature_Invalid, 0);
        }

        public void GetContextInfo(_etContext context, out _stContextInfo contextInfo)
        {
            if (!Bound.Contexts.Contains(context))
                throw new COMException("Unknown context", E_FAIL);
            contextInfo = new _stContextInfo { contextId = context, szDescription = Text(context.ToString(), 64) };
        }

        public void EnumFeatures(_etContext context, uint index, out _stFeatureInfo featureInfo)
        {
            if (!Bound.Contexts.Contains(context) || index >= State.Features.Count)
                throw new COMException("No more features", E_FAIL);
            _etFeature feature = State.Features[(int)index];
            featureInfo = new _stFeatureInfo { featureId = feature, szDescription = Text(feature.ToString(), 64) };
        }

        public void EnumParams(_etContext context, uint index, _etFeature feature, out _stParamInfo paramInfo)
        {
            List<Param> list = Bound.Params.Where(p => p.Feature == feature).ToList();
            if (index >= list.Count)
                throw new COMException("No more parameters", E_FAIL);
            paramInfo = Info(list[(int)index]);
        }

        public void GetParamInfo(_stParam param, out _stParamInfo paramInfo)
        {
            paramInfo = Info(Find(param));
        }

        public void GetParamValue(_stParam param, out _stParamValue paramValue)
        {
            Param p = Find(param);
            paramValue = new _stParamValue { paramType = p.Type, paramVal = p.Value };
        }

        /// <summary>
        /// The value must have the parameter's type and lie in its range. Moving a level that the
        /// feature's presets set leaves no preset active (0).
        /// </summary>
        public void SetParamValue(_stParam param, _stParamValue paramValue)
        {
            Param p = Find(param);
            if (paramValue.paramType != p.Type)
                throw new COMException("Type mismatch", E_FAIL);
            if ((p.Type == _etParamType.eParamType_Float && (paramValue.paramVal.floatVal < p.Min.floatVal || paramValue.paramVal.floatVal > p.Max.floatVal))
                || (p.Type == _etParamType.eParamType_Dword && (paramValue.paramVal.dwordVal < p.Min.dwordVal || paramValue.paramVal.dwordVal > p.Max.dwordVal)))
                throw new COMException("Out of range", E_FAIL);

            if (p.Feature == _etFeature.eFeature_EffectsProfile)
            {
                SetProfileCommand(p, paramValue.paramVal.dwordVal);
                return;
            }
            bool moved = p.Value.dwordVal != paramValue.paramVal.dwordVal;
            p.Value = paramValue.paramVal;
            State.SlotDirty = true;
            Raise(_etEventMask.eEvent_ParamChange, p.Feature, (uint)p.Id);
            if (moved && State.Presets.TryGetValue((p.Feature, 1), out List<Preset> presets) && presets[0].Values.ContainsKey(p.Id))
                ChangePreset((p.Feature, 1), 0);
        }

        public void GetParamValueEx_unsafe(_stParam param, ref _PARAM_DATA paramData)
        {
            Param p = Find(param);
            IntPtr buffer = paramData.paramData;
            if (p.Feature == _etFeature.eFeature_EffectsProfile)
            {
                GetProfileData(p, buffer);
                return;
            }
            List<Preset> presets = Presets(p);
            switch (p.Id & 0xFF)
            {
                case PresetEnum:
                    stEnumPresetData request = Marshal.PtrToStructure<stEnumPresetData>(buffer);
                    if (request.index >= presets.Count)
                        throw new COMException("No more presets", E_FAIL);
                    Preset preset = presets[(int)request.index];
                    request.presetInfo = new stPresetInfo { presetId = preset.Id, presetType = preset.Type, presetName = Name(preset.Name) };
                    Marshal.StructureToPtr(request, buffer, false);
                    break;
                case PresetActive:
                    Marshal.StructureToPtr(new stPresetData { presetId = State.ActivePreset[Bank(p)] }, buffer, false);
                    break;
                default:
                    throw new COMException("Not readable", E_FAIL);
            }
        }

        public void SetParamValueEx_unsafe(_stParam param, ref _PARAM_DATA paramData)
        {
            Param p = Find(param);
            IntPtr buffer = paramData.paramData;
            if (p.Feature == _etFeature.eFeature_EffectsProfile)
            {
                SetProfileData(p, buffer);
                return;
            }
            List<Preset> presets = Presets(p);
            switch (p.Id & 0xFF)
            {
                case PresetActive:
                    uint id = Marshal.PtrToStructure<stPresetData>(buffer).presetId;
                    Preset preset = presets.FirstOrDefault(x => x.Id == id);
                    if (preset == null && id != 0)
                        throw new COMException("Unknown preset", E_FAIL);
                    if (preset != null)
                        foreach (var v in preset.Values)
                            State.Params.First(x => x.Feature == p.Feature && x.Id == v.Key).Value.floatVal = v.Value;
                    State.ActivePreset[Bank(p)] = id;
                    break;
                case PresetSave:
                    // A user preset takes the feature's current level values and becomes active.
                    byte[] name = Marshal.PtrToStructure<stSavePresetData>(buffer).presetName;
                    Preset saved = new Preset { Id = Math.Max(100, presets.Max(x => x.Id) + 1), Type = 1, Name = Encoding.Unicode.GetString(name).TrimEnd('\0') };
                    foreach (Param x in State.Params.Where(x => x.Feature == p.Feature && x.Type == _etParamType.eParamType_Float))
                        saved.Values[x.Id] = x.Value.floatVal;
                    presets.Add(saved);
                    State.ActivePreset[Bank(p)] = saved.Id;
                    break;
                case PresetRemove:
                    uint removeID = Marshal.PtrToStructure<stPresetData>(buffer).presetId;
                    if (presets.RemoveAll(x => x.Id == removeID && x.Type != 0) == 0)
                        throw new COMException("No such user preset", E_FAIL);
                    if (State.ActivePreset[Bank(p)] == removeID)
                        State.ActivePreset[Bank(p)] = 0;
                    break;
                default:
                    throw new COMException("Not writable", E_FAIL);
            }
            Raise(_etEventMask.eEvent_ParamChange, p.Feature, (uint)p.Id);
        }
        #endregion

        #region IEventNotify
        public void RegisterEventCallback(uint eventMask, ICallback callback)
        {
            Callback = callback;
            lock (Bound.Engines)
                State.Engines.Add(this);
        }

        public void UnregisterEventCallback()
        {
            Callback = null;
            if (State != null)
                lock (State.Engines)
                    State.Engines.Remove(this);
        }
        #endregion

        #region Firmware profile slots
        private void GetProfileData(Param p, IntPtr buffer)
        {
            switch ((_etParamEffectsProfile)p.Id)
            {
                case _etParamEffectsProfile.eParamEffectsProfile_ProfileInfo:
                    stProfileInfo info = Marshal.PtrToStructure<stProfileInfo>(buffer);
                    Marshal.StructureToPtr(GetSlot(info.ProfileIndex).Info, buffer, false);
                    break;
                case _etParamEffectsProfile.eParamEffectsProfile_ProfileName:
                    stProfileName name = Marshal.PtrToStructure<stProfileName>(buffer);
                    name.szName = GetSlot(name.dwIndex).Name.PadRight(MeltazoControl.MaxGeneralProfileChars + 1, '\0').ToCharArray();
                    Marshal.StructureToPtr(name, buffer, false);
                    break;
                case _etParamEffectsProfile.eParamEffectsProfile_AvatarID:
                    stProfileAvatarID avatar = Marshal.PtrToStructure<stProfileAvatarID>(buffer);
                    avatar.AvatarID = GetSlot(avatar.index).AvatarID;
                    Marshal.StructureToPtr(avatar, buffer, false);
                    break;
                case _etParamEffectsProfile.eParamEffectsProfile_ActiveProfile:
                    Marshal.StructureToPtr(new stActiveProfile { ProfileIndex = State.ActiveSlot, IsDirty = State.SlotDirty }, buffer, false);
                    break;
                case _etParamEffectsProfile.eParamEffectsProfile_EffectsDetail:
                case _etParamEffectsProfile.eParamEffectsProfile_EffectsDetailEx:
                    // Both requests start with the slot index, the count and the array pointer; the
                    // caller frees the array with CoTaskMemFree.
                    stProfileEffectsDetail detail = Marshal.PtrToStructure<stProfileEffectsDetail>(buffer);
                    GetSlot(detail.ProfileIndex);
                    int size = Marshal.SizeOf<stEffectsParamDetail>();
                    detail.NumEffectsParam = (uint)SlotEffects.Length;
                    detail.EffectsParamDetail = Marshal.AllocCoTaskMem(size * SlotEffects.Length);
                    for (int i = 0; i < SlotEffects.Length; i++)
                    {
                        Param x = Find(SlotEffects[i].Feature, SlotEffects[i].Id);
                        stEffectsParamDetail effect = new stEffectsParamDetail { ProfileEffectID = (uint)etEffectGroupID.eEffectGroupID_CMSS3D, ProfileEffectParamID = (uint)SlotEffects[i].Effect,
                            ParamType = x.Type == _etParamType.eParamType_Float ? EFieldValueType.SB_EFFECT_PARAM_FLOAT : EFieldValueType.SB_EFFECT_PARAM_INT,
                            ParamValue = BitConverter.GetBytes(SlotValue(detail.ProfileIndex, x).dwordVal) };
                        Marshal.StructureToPtr(effect, detail.EffectsParamDetail + i * size, false);
                    }
                    Marshal.StructureToPtr(detail, buffer, false);
                    break;
                default:
                    throw new COMException("Not readable", E_FAIL);
            }
        }

        private void SetProfileData(Param p, IntPtr buffer)
        {
            switch ((_etParamEffectsProfile)p.Id)
            {
                case _etParamEffectsProfile.eParamEffectsProfile_ProfileInfo:
                    stProfileInfo info = Marshal.PtrToStructure<stProfileInfo>(buffer);
                    GetSlot(info.ProfileIndex).Info = info;
                    break;
                case _etParamEffectsProfile.eParamEffectsProfile_ProfileName:
                    stProfileName name = Marshal.PtrToStructure<stProfileName>(buffer);
                    GetSlot(name.dwIndex).Name = new string(name.szName.TakeWhile(c => c != '\0').ToArray());
                    break;
                case _etParamEffectsProfile.eParamEffectsProfile_CopyProfile:
                    stCopyProfile copy = Marshal.PtrToStructure<stCopyProfile>(buffer);
                    Slot source = GetSlot(copy.dwIndexSource), destination = GetSlot(copy.dwIndexDestination);
                    destination.Info = source.Info;
                    destination.Info.ProfileIndex = copy.dwIndexDestination;
                    destination.Name = source.Name;
                    destination.AvatarID = source.AvatarID;
                    destination.Values = State.Params.Where(x => x.Feature != _etFeature.eFeature_EffectsProfile).ToDictionary(x => x, x => SlotValue(copy.dwIndexSource, x));
                    break;
                case _etParamEffectsProfile.eParamEffectsProfile_EffectsDetail:
                case _etParamEffectsProfile.eParamEffectsProfile_EffectsDetailEx:
                    // The slot takes the commands for the effects it keeps; the active slot's also
                    // take effect at once and are reported.
                    stVT1728I2CPassthroughProfileDetails commands = Marshal.PtrToStructure<stVT1728I2CPassthroughProfileDetails>(buffer);
                    Slot target = GetSlot(commands.dwIndex);
                    for (int i = 0; i < commands.dwCount; i++)
                    {
                        stMiscellaneousSingleCommand command = Marshal.PtrToStructure<stMiscellaneousSingleCommand>(commands.ptMiscellaneousSingleCommandArray + i * Marshal.SizeOf<stMiscellaneousSingleCommand>());
                        int row = Array.FindIndex(SlotEffects, e => (uint)e.Command == command.paramType);
                        if (row < 0)
                            continue;
                        Param x = Find(SlotEffects[row].Feature, SlotEffects[row].Id);
                        _utParamValue v = new _utParamValue();
                        if (x.Type == _etParamType.eParamType_Float)
                            v.floatVal = command.flValue;
                        else
                            v.dwordVal = (uint)command.flValue;
                        target.Values[x] = v;
                        if (commands.dwIndex == State.ActiveSlot)
                            Change(x, v);
                    }
                    break;
                default:
                    throw new COMException("Not writable", E_FAIL);
            }
            Raise(_etEventMask.eEvent_ParamChange, p.Feature, (GetSlotIndex(p, buffer) << 16) | (uint)p.Id);
        }

        /// <summary>
        /// ProfileLoad applies a slot, reporting each value it changes, then ActiveProfile and
        /// ProfileLoadComplete with the slot in the high 16 bits; ProfileSave keeps the current
        /// values in a slot; RestoreProfile gives a slot back its factory values.
        /// </summary>
        private void SetProfileCommand(Param p, uint slotIndex)
        {
            Slot slot = GetSlot(slotIndex);
            switch ((_etParamEffectsProfile)p.Id)
            {
                case _etParamEffectsProfile.eParamEffectsProfile_ProfileLoad:
                    foreach (Param x in State.Params.Where(x => x.Feature != _etFeature.eFeature_EffectsProfile))
                        Change(x, slot.Values.TryGetValue(x, out _utParamValue v) ? v : x.Def);
                    State.ActiveSlot = slotIndex;
                    State.SlotDirty = false;
                    Raise(_etEventMask.eEvent_ParamChange, p.Feature, (slotIndex << 16) | (uint)_etParamEffectsProfile.eParamEffectsProfile_ActiveProfile);
                    Raise(_etEventMask.eEvent_ParamChange, p.Feature, (slotIndex << 16) | (uint)_etParamEffectsProfile.eParamEffectsProfile_ProfileLoadComplete);
                    return;
                case _etParamEffectsProfile.eParamEffectsProfile_ProfileSave:
                    slot.Values = State.Params.Where(x => x.Feature != _etFeature.eFeature_EffectsProfile).ToDictionary(x => x, x => x.Value);
                    State.SlotDirty = false;
                    break;
                case _etParamEffectsProfile.eParamEffectsProfile_RestoreProfile:
                    slot.Values.Clear();
                    break;
                default:
                    throw new COMException("Not writable", E_FAIL);
            }
            Raise(_etEventMask.eEvent_ParamChange, p.Feature, (slotIndex << 16) | (uint)p.Id);
        }

        /// <summary>
        /// What a slot holds of a parameter: the running value for the active slot, else its own
        /// or the device default.
        /// </summary>
        private _utParamValue SlotValue(uint AIndex, Param p)
        {
            if (AIndex == State.ActiveSlot)
                return p.Value;
            return GetSlot(AIndex).Values.TryGetValue(p, out _utParamValue v) ? v : p.Def;
        }

        private Slot GetSlot(uint AIndex)
        {
            if (AIndex >= State.Slots.Count)
                throw new COMException("No such slot", E_FAIL);
            return State.Slots[(int)AIndex];
        }

        private static uint GetSlotIndex(Param p, IntPtr buffer)
        {
            // Every slot request starts with the slot index; a copy reports its destination.
            return (_etParamEffectsProfile)p.Id == _etParamEffectsProfile.eParamEffectsProfile_CopyProfile
                ? Marshal.PtrToStructure<stCopyProfile>(buffer).dwIndexDestination : (uint)Marshal.ReadInt32(buffer);
        }
        #endregion

        #region Device
        private EndpointState Bound
        {
            get
            {
                if (State == null)
                    throw new COMException("Not bound", E_FAIL);
                return State;
            }
        }

        private Param Find(_stParam AParam)
        {
            return Find(AParam.featureId, (int)AParam.paramId.paramIdInvalid);
        }

        private Param Find(_etFeature AFeature, int AId)
        {
            Param p = Bound.Params.FirstOrDefault(x => x.Feature == AFeature && x.Id == AId);
            if (p == null)
                throw new COMException("Unknown parameter", E_FAIL);
            return p;
        }

        private static (_etFeature, int) Bank(Param p)
        {
            return (p.Feature, p.Id >> 8);
        }

        private List<Preset> Presets(Param p)
        {
            if (!State.Presets.TryGetValue(Bank(p), out List<Preset> list))
                throw new COMException("No presets", E_FAIL);
            return list;
        }

        private static _stParamInfo Info(Param p)
        {
            _stParamInfo info = new _stParamInfo { paramType = p.Type, defaultVal = Value(p, p.Def), minVal = Value(p, p.Min), maxVal = Value(p, p.Max), stepSize = Value(p, p.Step), szDescription = Text(p.Feature + " " + p.Id, 64) };
            info.paramId.featureId = p.Feature;
            info.paramId.paramId.paramIdInvalid = (_etParam)p.Id;
            return info;
        }

        private static _stParamValue Value(Param p, _utParamValue v)
        {
            return new _stParamValue { paramType = p.Type, paramVal = v };
        }

        private void Raise(_etEventMask AEvent, _etFeature AFeature, uint AParamID)
        {
            _stEventInfo info = new _stEventInfo { @event = AEvent };
            info.eventData.callbackParam.featureId = AFeature;
            info.eventData.callbackParam.paramId = AParamID;
            SoundCore[] engines;
            lock (State.Engines)
                engines = State.Engines.ToArray();
            foreach (SoundCore engine in engines)
                engine.Callback?.EventCallback(info);
        }

        /// <summary>
        /// A value the engine sets itself (a slot load or detail write, a restore), reported when
        /// it changes.
        /// </summary>
        private void Change(Param p, _utParamValue AValue)
        {
            if (p.Value.dwordVal == AValue.dwordVal)
                return;
            p.Value = AValue;
            Raise(_etEventMask.eEvent_ParamChange, p.Feature, (uint)p.Id);
        }

        /// <summary>
        /// The same for a preset bank's active preset.
        /// </summary>
        private void ChangePreset((_etFeature Feature, int Bank) AKey, uint APresetID)
        {
            if (State.ActivePreset[AKey] == APresetID)
                return;
            State.ActivePreset[AKey] = APresetID;
            Raise(_etEventMask.eEvent_ParamChange, AKey.Feature, (uint)(AKey.Bank << 8 | PresetActive));
        }

        private static ushort[] Text(string AText, int ALength)
        {
            ushort[] text = new ushort[ALength];
            for (int i = 0; i < AText.Length && i < ALength - 1; i++)
                text[i] = AText[i];
            return text;
        }

        private static byte[] Name(string AName)
        {
            byte[] name = new byte[64];
            Encoding.Unicode.GetBytes(AName, 0, Math.Min(AName.Length, 32), name, 0);
            return name;
        }

        private static void Add(EndpointState AState, _etFeature AFeature, int AId, _etParamType AType, float ADef, float AMin = 0, float AMax = 1, float AStep = 1)
        {
            Param p = new Param { Feature = AFeature, Id = AId, Type = AType };
            if (AType == _etParamType.eParamType_Float)
            {
                p.Def.floatVal = ADef; p.Min.floatVal = AMin; p.Max.floatVal = AMax; p.Step.floatVal = AStep;
            }
            else
            {
                p.Def.dwordVal = (uint)ADef; p.Min.dwordVal = (uint)AMin; p.Max.dwordVal = (uint)AMax; p.Step.dwordVal = (uint)AStep;
            }
            p.Value = p.Def;
            AState.Params.Add(p);
            if (!AState.Features.Contains(AFeature))
                AState.Features.Add(AFeature);
        }

        private static void AddPresets(EndpointState AState, _etFeature AFeature, int AFirstLevel, float[][] AFactory)
        {
            foreach (int id in new[] { 0x100, 0x102, 0x103, 0x104 })
                Add(AState, AFeature, id, _etParamType.eParamType_Dword, 0, 0, uint.MaxValue);
            List<Preset> presets = new List<Preset>();
            for (int i = 0; i < AFactory.Length; i++)
            {
                Preset preset = new Preset { Id = (uint)i + 1, Type = 0, Name = "" };
                for (int b = 0; b < AFactory[i].Length; b++)
                    preset.Values[AFirstLevel + b] = AFactory[i][b];
                presets.Add(preset);
            }
            AState.Presets[(AFeature, 1)] = presets;
            AState.ActivePreset[(AFeature, 1)] = 0;
        }

        /// <summary>
        /// The simulated device: effects, equalizer, Dolby decoder, firmware profile slots and
        /// control permission on the playback endpoint; voice effects on the recording endpoint.
        /// </summary>
        private static EndpointState NewState(bool APlayback)
        {
            const _etParamType B = _etParamType.eParamType_Bool, D = _etParamType.eParamType_Dword, F = _etParamType.eParamType_Float;
            EndpointState s = new EndpointState();
            s.Contexts.Add(_etContext.eContext_Standard);
            if (APlayback)
            {
                s.Contexts.Add(_etContext.eContext_Entertainment);
                _etFeature master = _etFeature.eFeature_EfxMasterControl;
                Add(s, master, 2, B, 1);    // THX master
                Add(s, master, 6, B, 0);    // Scout mode
                Add(s, master, 7, B, 1);    // SBX master
                _etFeature surround = _etFeature.eFeature_Effects_CMSS3D;
                Add(s, surround, 0, B, 0); Add(s, surround, 1, F, 0.67f, 0, 1, 0.01f); Add(s, surround, 2, D, 0, 0, 2);
                Add(s, _etFeature.eFeature_Effects_Crystalizer, 0, B, 0); Add(s, _etFeature.eFeature_Effects_Crystalizer, 1, F, 0.5f, 0, 1, 0.01f);
                Add(s, _etFeature.eFeature_Effects_XBass, 0, B, 0); Add(s, _etFeature.eFeature_Effects_XBass, 1, F, 0.5f, 0, 1, 0.01f); Add(s, _etFeature.eFeature_Effects_XBass, 2, F, 80, 50, 200, 10);
                _etFeature dialog = _etFeature.eFeature_Effects_DialogPlus;
                Add(s, dialog, 0, B, 0); Add(s, dialog, 1, F, 0.5f, 0, 1, 0.01f); Add(s, dialog, 2, D, 1, 0, 3);
                _etFeature volume = _etFeature.eFeature_Effects_SmartVolume;
                Add(s, volume, 0, B, 0); Add(s, volume, 1, F, 0.5f, 0, 1, 0.01f); Add(s, volume, 2, D, 0, 0, 2); Add(s, volume, 3, D, 0, 0, 2);
                _etFeature eq = _etFeature.eFeature_Effects_GraphicEQ;
                Add(s, eq, 0, B, 0);
                for (int band = 1; band <= 11; band++)
                    Add(s, eq, band, F, 0, -12, 12, 0.5f);  // preamp and ten bands
                AddPresets(s, eq, 2, new[] {
                    new float[] { 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 },
                    new float[] { 6, 5, 4, 2, 0, 0, 0, 0, 0, 0 },
                    new float[] { 0, 0, 0, 0, 0, 0, 2, 4, 5, 6 },
                    new float[] { 4, 3, 0, -2, -3, -2, 0, 3, 4, 5 },
                    new float[] { -2, -1, 0, 2, 4, 4, 2, 0, -1, -2 },
                    new float[] { 5, 4, 2, 0, -1, 0, 2, 3, 4, 4 },
                    new float[] { 3, 2, 1, 0, 0, 0, 1, 2, 3, 3 },
                    new float[] { -3, -2, 0, 3, 5, 5, 3, 0, -2, -3 },
                    new float[] { 8, 7, 5, 2, 0, 0, 0, 0, 0, 0 },
                    new float[] { 2, 2, 1, 0, -1, -1, 0, 1, 2, 2 } });
                Add(s, _etFeature.eFeature_Decoder_DolbyDigital, 0, D, 1, 1, 3);   // 1 = off
                _etFeature profile = _etFeature.eFeature_EffectsProfile;
                Add(s, profile, 0, D, 5, 5, 5);     // number of slots
                foreach (int id in new[] { 1, 2, 3, 4, 5, 7, 8, 9, 10, 12, 13 })
                    Add(s, profile, id, D, 0, 0, 4);
                for (uint i = 0; i < 5; i++)
                    s.Slots.Add(new Slot { Info = new stProfileInfo { ProfileIndex = i, IsDefault = true, IsCustomizable = true } });
                Add(s, _etFeature.eFeature_DeviceControlPermission, 0, B, 1);
            }
            else
            {
                Add(s, _etFeature.eFeature_EfxMasterControl, 5, B, 1);     // voice master
                _etFeature voice = _etFeature.eFeature_Effects_VIP_VoiceFX;
                Add(s, voice, 0, B, 0);
                for (int id = 1; id <= 8; id++)
                    Add(s, voice, id, F, 0.5f, 0, 1, 0.01f);
                AddPresets(s, voice, 1, new[] {
                    new float[] { 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f },
                    new float[] { 0.2f, 0.3f, 0.4f, 0.1f, 0.6f, 0.2f, 0, 0 },
                    new float[] { 0.8f, 0.7f, 0.6f, 0.9f, 0.4f, 0.2f, 0, 0 },
                    new float[] { 0.5f, 0.5f, 0.5f, 0.3f, 0.5f, 0.8f, 0.6f, 0.4f } });
                Add(s, _etFeature.eFeature_Effects_VIP_NoiseReduction, 0, B, 0); Add(s, _etFeature.eFeature_Effects_VIP_NoiseReduction, 2, F, 0.5f, 0, 1, 0.01f);
                Add(s, _etFeature.eFeature_Effects_VIP_AEC, 0, B, 0);
                Add(s, _etFeature.eFeature_Effects_VIP_MicArray, 0, B, 0); Add(s, _etFeature.eFeature_Effects_VIP_MicArray, 2, F, 30, 0, 90, 1);
            }
            return s;
        }
        #endregion
    }
}

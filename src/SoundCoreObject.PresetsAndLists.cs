/*
 * Reads and writes presets, speaker configurations, speaker EQ, input sources, multiplex routes
 * and associated devices, each addressed by a control ID. Most calls build a parameter with
 * NewParamID and copy a request record into unmanaged memory from Marshal.AllocHGlobal. They pass
 * that buffer to GetParamValueEx or SetParamValueEx, read the same buffer back on success, and
 * free it before returning. The list methods enumerate by writing an increasing index into the
 * request and stop at the first failed read. Nearly every method checks bIsInitialized first; the
 * multiplex-output path checks it only when it refreshes its cache in the shared
 * EnumMultiOutputsList field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using VellaZa;
namespace Meltazo
{
    public partial class SoundCoreObject
    {
        /// <summary>
        /// Sets a float parameter through SetParamValue with a typed value instead of an unmanaged
        /// buffer, and returns false without calling it when not initialized.
        /// </summary>
        public bool SetParamFloat(MeltazoControlID AID, float AValue)
        {
            if (!bIsInitialized)
            {
                return false;
            }
            _stParam Param = NewParamID(AID);
            _stParamValue Value = new _stParamValue();

            // paramType marks floatVal as the member of the paramVal union that holds the value,
            // so the tag and the member written must match.
            Value.paramType = _etParamType.eParamType_Float;
            Value.paramVal.floatVal = AValue;

            Util.PrintDebug("Set Param " + AID.ToString() + " " + AValue);
            return SetParamValue(Param, Value);
        }

        /// <summary>
        /// Gives the active preset index as decimal text, so index 3 gives "3". On failure the text
        /// is "0" and the result is false, so callers must check the return value: a real preset 0
        /// also gives "0". Before initialization the result follows MeltazoUtil.IsInternalTest()
        /// while the text is still "0".
        /// </summary>
        public bool GetActivePresetAsString(MeltazoControlID AID, out string AStrValue)
        {
            uint r;
            if (GetActivePreset(AID, out r))
            {
                AStrValue = r.ToString();
                return true;
            }
            else
            {
                AStrValue = "0";
                return false;
            }
        }
        /// <summary>
        /// Reads the active preset ID for AID into AIndex, which stays 0 on every failure path.
        /// </summary>
        public bool GetActivePreset(MeltazoControlID AID, out uint AIndex)
        {
            AIndex = 0;
            // Before initialization, the result depends on MeltazoUtil.IsInternalTest() and AIndex
            // stays 0.
            if (!bIsInitialized)
            {
                return MeltazoUtil.IsInternalTest();
            }
            bool ret = false;
            _stParam Param = NewParamID(AID);
            stPresetData stData = new stPresetData();
            _PARAM_DATA ParamData = new _PARAM_DATA();

            // The buffer is sized to one stPresetData and handed to GetParamValueEx with no
            // request written into it; only presetId is taken from it on success.
            ParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(stData));
            ParamData.paramSize = (uint)Marshal.SizeOf(stData);
            if (GetParamValueEx(Param, ref ParamData))
            {
                // PtrToStructure makes a managed copy, so AIndex keeps its value after the buffer
                // is freed below.
                stData = (stPresetData)Marshal.PtrToStructure(ParamData.paramData, typeof(stPresetData));
                AIndex = stData.presetId;
                Util.PrintDebug("Get Active Preset " + AID.ToString() + ": "
                    + AIndex.ToString());
                ret = true;
            }
            else
            {
                Util.PrintDebug("Active Preset Error: " + AID.ToString());
            }

            // Freed on success and on failure alike, so each call releases the one allocation it
            // made.
            Marshal.FreeHGlobal(ParamData.paramData);
            return ret;
        }

        /// <summary>
        /// Reads the speaker enhancement preset index for one speaker configuration. The request
        /// carries ASpeakerConfig and index 0, and on success AIndex takes the index returned in
        /// the same buffer.
        /// </summary>
        public bool GetParamSpkEnhancementPreset(MeltazoControlID AID, uint ASpeakerConfig, out uint AIndex)
        {
            AIndex = 0;
            if (!bIsInitialized)
            {
                return MeltazoUtil.IsInternalTest();
            }
            bool ret = false;
            _stParam Param = NewParamID(AID);
            _stSpeakerEnhancementPreset stData = new _stSpeakerEnhancementPreset();
            _PARAM_DATA ParamData = new _PARAM_DATA();

            // AIndex was just set to 0, so the request always goes out with index 0.
            stData.index = AIndex;
            stData.speakerConfig = ASpeakerConfig;

            ParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(stData));
            ParamData.paramSize = (uint)Marshal.SizeOf(stData);
            // fDeleteOld is false because fresh AllocHGlobal memory holds no earlier structure to
            // release.
            Marshal.StructureToPtr(stData, ParamData.paramData, false);
            if (GetParamValueEx(Param, ref ParamData))
            {
                stData = (_stSpeakerEnhancementPreset)Marshal.PtrToStructure(ParamData.paramData, typeof(_stSpeakerEnhancementPreset));
                AIndex = stData.index;
                Util.PrintDebug("Get Active Preset " + AID.ToString() + ": "
                   + AIndex.ToString());
                ret = true;
            }
            else
            {
                Util.PrintDebug("Active Preset Error: " + AID.ToString());
            }

            Marshal.FreeHGlobal(ParamData.paramData);
            return ret;
        }

        /// <summary>
        /// Makes preset AIndex active for AID by sending a stPresetData with only presetId set
        /// through SetParamValueEx. Returns false before initialization.
        /// </summary>
        public bool SetActivePreset(MeltazoControlID AID, uint AIndex)
        {

            if (!bIsInitialized)
            {
                return false;
            }
            _stParam Param = NewParamID(AID);
            stPresetData stData = new stPresetData();
            _PARAM_DATA ParamData = new _PARAM_DATA();

            stData.presetId = AIndex;
            ParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(stData));
            Marshal.StructureToPtr(stData, ParamData.paramData, false);
            ParamData.paramSize = (uint)Marshal.SizeOf(stData);

            Util.PrintDebug("Set Param Ex" + AID.ToString() + " " + AIndex);
            bool ret = SetParamValueEx(Param, ref ParamData);
            // The result is kept in ret so the buffer can be freed before it is returned.
            Marshal.FreeHGlobal(ParamData.paramData);
            return ret;
        }

        /// <summary>
        /// Works like SetActivePreset, but the record also carries ASpeakerConfig, so the index is
        /// set within that speaker configuration.
        /// </summary>
        public bool SetParamSpkEnhancementPreset(MeltazoControlID AID, uint AIndex, uint ASpeakerConfig)
        {

            if (!bIsInitialized)
            {
                return false;
            }
            _stParam Param = NewParamID(AID);
            _stSpeakerEnhancementPreset stData = new _stSpeakerEnhancementPreset();
            _PARAM_DATA ParamData = new _PARAM_DATA();

            stData.index = AIndex;
            stData.speakerConfig = ASpeakerConfig;
            ParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(stData));
            Marshal.StructureToPtr(stData, ParamData.paramData, false);
            ParamData.paramSize = (uint)Marshal.SizeOf(stData);

            Util.PrintDebug("Set Param Ex" + AID.ToString() + " " + AIndex);
            bool ret = SetParamValueEx(Param, ref ParamData);
            Marshal.FreeHGlobal(ParamData.paramData);
            return ret;
        }

        /// <summary>
        /// Fills APresetList with every preset the layer returns for AID. It asks for index 0, 1, 2
        /// and so on until a read fails.
        /// </summary>
        public bool GetPresetList(MeltazoControlID AID, List<stEnumPresetData> APresetList)
        {
            // Cleared before the initialization check, so the caller's list is empty on every
            // failure path.
            APresetList.Clear();
            if (!bIsInitialized)
            {
                return false;
            }
            _stParam Param = NewParamID(AID);
            stEnumPresetData stData = new stEnumPresetData();
            _PARAM_DATA ParamData = new _PARAM_DATA();

            stData.index = 0;
            ParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(stData));
            ParamData.paramSize = (uint)Marshal.SizeOf(stData);
            uint iIndex = 0;
            while (true)
            {
                // The request is rewritten on each pass because GetParamValueEx answers in the
                // same buffer. stData holds the request separately, so the index advanced below
                // comes from the local copy, not from the reply.
                Marshal.StructureToPtr(stData, ParamData.paramData, false);
                if (GetParamValueEx(Param, ref ParamData))
                {
                    stEnumPresetData PresetData = new stEnumPresetData();
                    PresetData = (stEnumPresetData)Marshal.PtrToStructure(ParamData.paramData, typeof(stEnumPresetData));
                    Util.PrintDebug(Util.ConvertToUnicodeString(PresetData.presetInfo.presetName));
                    APresetList.Add(PresetData);
                }
                else
                {
                    // The first failed read ends the list. With three presets, the reads for 0, 1
                    // and 2 succeed, the read for 3 fails, and three entries are added.
                    break;
                }
                stData.index++;
                iIndex++;
            }
            Marshal.FreeHGlobal(ParamData.paramData);

            // Returns true even when no preset was read, so true with an empty list means the
            // enumeration found none.
            return true;
        }

        /// <summary>
        /// Saves a preset under AName by sending a stSavePresetData through SetParamValueEx.
        /// </summary>
        public bool SavePreset(MeltazoControlID AID, string AName)
        {
            if (!bIsInitialized)
            {
                return false;
            }
            bool bSucc = false;
            _stParam Param = NewParamID(AID);
            stSavePresetData stData = new stSavePresetData();
            _PARAM_DATA ParamData = new _PARAM_DATA();

            // The array holds MaxPresetChars * 2 bytes because Encoding.Unicode writes two bytes
            // per UTF-16 char. Bytes past the name stay zero.
            stData.presetName = new byte[MeltazoControl.MaxPresetChars * 2];

            // Longer names are cut to MaxPresetChars chars so the encoded bytes fit the array. A
            // null AName throws here when Length is read.
            if (AName.Length > MeltazoControl.MaxPresetChars)
            {
                AName = AName.Substring(0, MeltazoControl.MaxPresetChars);
            }
            // For example, "Rock" fills the first 8 bytes and the rest of the array stays zero.
            Encoding.Unicode.GetBytes(AName, 0, AName.Length, stData.presetName, 0);
            ParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(stData));
            Marshal.StructureToPtr(stData, ParamData.paramData, false);
            ParamData.paramSize = (uint)Marshal.SizeOf(stData);

            Util.PrintDebug("Save Preset " + AID.ToString() + " " + AName);
            bSucc = SetParamValueEx(Param, ref ParamData);

            Marshal.FreeHGlobal(ParamData.paramData);
            return bSucc;
        }
        /// <summary>
        /// Removes the preset whose ID is APresetID by sending it as presetId through
        /// SetParamValueEx.
        /// </summary>
        public bool RemovePreset(MeltazoControlID AID, int APresetID)
        {
            if (!bIsInitialized)
            {
                return false;
            }
            bool bSucc = false;
            _stParam Param = NewParamID(AID);
            stPresetData stData = new stPresetData();
            _PARAM_DATA ParamData = new _PARAM_DATA();

            // In the default unchecked context the cast keeps the bits, so -1 is sent as
            // 4294967295.
            stData.presetId = (uint)APresetID;

            ParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(stData));
            Marshal.StructureToPtr(stData, ParamData.paramData, false);
            ParamData.paramSize = (uint)Marshal.SizeOf(stData);

            Util.PrintDebug("Remove Preset " + AID.ToString() + " " + APresetID);
            bSucc = SetParamValueEx(Param, ref ParamData);

            Marshal.FreeHGlobal(ParamData.paramData);
            return bSucc;
        }

        /// <summary>
        /// Enumerates speaker configurations for AID into ASpkConfigList, using the same
        /// index-until-failure loop as GetPresetList and logging each speakerMask in hex.
        /// </summary>
        public bool GetSpkConfigList(MeltazoControlID AID, List<_stEnumSpeakerConfigData> ASpkConfigList)
        {
            ASpkConfigList.Clear();
            if (!bIsInitialized)
            {
                return false;
            }
            _stParam Param = NewParamID(AID);
            _stEnumSpeakerConfigData stData = new _stEnumSpeakerConfigData();
            _PARAM_DATA ParamData = new _PARAM_DATA();

            stData.index = 0;

            ParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(stData));
            ParamData.paramSize = (uint)Marshal.SizeOf(stData);
            uint iIndex = 0;
            while (true)
            {
                Marshal.StructureToPtr(stData, ParamData.paramData, false);
                if (GetParamValueEx(Param, ref ParamData))
                {
                    _stEnumSpeakerConfigData SpkConfigData = new _stEnumSpeakerConfigData();
                    SpkConfigData = (_stEnumSpeakerConfigData)Marshal.PtrToStructure(ParamData.paramData, typeof(_stEnumSpeakerConfigData));
                    Util.PrintDebug("Speaker Config " + iIndex + ": " + "0x" + SpkConfigData.speakerMask.ToString("X"));
                    ASpkConfigList.Add(SpkConfigData);
                }
                else
                {
                    break;
                }
                stData.index++;
                iIndex++;
            }
            Marshal.FreeHGlobal(ParamData.paramData);
            // True even when the list is empty; only the uninitialized case returns false.
            return true;
        }

        /// <summary>
        /// Enumerates speaker enhancement presets for one speaker configuration. The index lives in
        /// the nested SEPreset record next to ASpeakerConfig, which is the same in every request.
        /// </summary>
        public bool GetSpkEnhancementList(MeltazoControlID AID, List<_stEnumSpeakerEnhancementPreset> ASpkConfigList, uint ASpeakerConfig)
        {
            ASpkConfigList.Clear();
            if (!bIsInitialized)
            {
                return false;
            }
            _stParam Param = NewParamID(AID);
            _stEnumSpeakerEnhancementPreset stData = new _stEnumSpeakerEnhancementPreset();
            _PARAM_DATA ParamData = new _PARAM_DATA();

            stData.SEPreset.index = 0;
            stData.SEPreset.speakerConfig = ASpeakerConfig;

            ParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(stData));
            ParamData.paramSize = (uint)Marshal.SizeOf(stData);
            uint iIndex = 0;
            while (true)
            {
                // The whole record, including SEPreset.speakerConfig, is rewritten from stData
                // each pass, so a reply that changes speakerConfig does not carry into the next
                // request.
                Marshal.StructureToPtr(stData, ParamData.paramData, false);
                if (GetParamValueEx(Param, ref ParamData))
                {
                    _stEnumSpeakerEnhancementPreset SpkConfigData = new _stEnumSpeakerEnhancementPreset();
                    SpkConfigData = (_stEnumSpeakerEnhancementPreset)Marshal.PtrToStructure(ParamData.paramData, typeof(_stEnumSpeakerEnhancementPreset));
                    // The value logged here is the returned speakerConfig, not a preset ID.
                    Util.PrintDebug("Speaker Config " + iIndex + ": " + "0x" + SpkConfigData.SEPreset.speakerConfig.ToString("X"));
                    ASpkConfigList.Add(SpkConfigData);
                }
                else
                {
                    break;
                }
                stData.SEPreset.index++;
                iIndex++;
            }
            Marshal.FreeHGlobal(ParamData.paramData);
            return true;
        }

        /// <summary>
        /// Enumerates speaker output targets into ASpkOutputTargerList with the index-until-failure
        /// loop. Once initialized it returns true whatever the count.
        /// </summary>
        public bool GetSpkOutputTargerList(MeltazoControlID AID, List<stEnumSpeakersOutputTarget> ASpkOutputTargerList)
        {
            ASpkOutputTargerList.Clear();
            if (!bIsInitialized)
            {
                return false;
            }
            _stParam Param = NewParamID(AID);
            stEnumSpeakersOutputTarget stData = new stEnumSpeakersOutputTarget();
            _PARAM_DATA ParamData = new _PARAM_DATA();

            stData.index = 0;

            ParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(stData));
            ParamData.paramSize = (uint)Marshal.SizeOf(stData);
            uint iIndex = 0;
            while (true)
            {
                Marshal.StructureToPtr(stData, ParamData.paramData, false);
                if (GetParamValueEx(Param, ref ParamData))
                {
                    stEnumSpeakersOutputTarget SpkConfigData = new stEnumSpeakersOutputTarget();
                    SpkConfigData = (stEnumSpeakersOutputTarget)Marshal.PtrToStructure(ParamData.paramData, typeof(stEnumSpeakersOutputTarget));
                    Util.PrintDebug("Speaker Output Targer " + iIndex + ": " + SpkConfigData.speakerOutputTarget.ToString("X"));
                    ASpkOutputTargerList.Add(SpkConfigData);
                }
                else
                {
                    break;
                }
                stData.index++;
                iIndex++;
            }
            Marshal.FreeHGlobal(ParamData.paramData);
            return true;
        }

        /// <summary>
        /// Enumerates speaker EQ entries for ASpeakerConfig into ASpeakerEQList. Unlike
        /// GetSpkEnhancementList, it returns true only when at least one entry was read.
        /// </summary>
        public bool GetSpeakerEQList(MeltazoControlID AID, uint ASpeakerConfig, List<_stEnumSpeakerEnhancementPresetV2> ASpeakerEQList)
        {
            ASpeakerEQList.Clear();
            if (!bIsInitialized)
            {
                return false;
            }
            _stParam Param = NewParamID(AID);
            _stEnumSpeakerEnhancementPresetV2 stData = new _stEnumSpeakerEnhancementPresetV2();
            // SEPreset gets a fresh record before its index and speakerConfig are set below.
            stData.SEPreset = new _stSpeakerEnhancementPreset();
            _PARAM_DATA ParamData = new _PARAM_DATA();

            stData.SEPreset.index = 0;
            stData.SEPreset.speakerConfig = ASpeakerConfig;

            ParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(stData));
            ParamData.paramSize = (uint)Marshal.SizeOf(stData);
            uint iIndex = 0;
            while (true)
            {
                Marshal.StructureToPtr(stData, ParamData.paramData, false);
                if (GetParamValueEx(Param, ref ParamData))
                {
                    _stEnumSpeakerEnhancementPresetV2 SpkConfigData = new _stEnumSpeakerEnhancementPresetV2();
                    SpkConfigData = (_stEnumSpeakerEnhancementPresetV2)Marshal.PtrToStructure(ParamData.paramData, typeof(_stEnumSpeakerEnhancementPresetV2));
                    Util.PrintDebug("Speaker EQ "+iIndex+": "+SpkConfigData.presetId+" / "+Util.ConvertToString(SpkConfigData.displayName)+" / "+Util.ConvertToString(SpkConfigData.imageFile));
                    ASpeakerEQList.Add(SpkConfigData);
                }
                else
                {
                    break;
                }
                stData.SEPreset.index ++;
                iIndex++;
            }
            Marshal.FreeHGlobal(ParamData.paramData);
            Util.PrintDebug("Speaker EQ Total: " + ASpeakerEQList.Count);
            // If the very first read fails, the list is empty and the result is false, the same as
            // when not initialized.
            return ASpeakerEQList.Count>0;
        }
        /// <summary>
        /// Reads the current speaker EQ index for ASpeakerConfig. The request carries only
        /// speakerConfig, with index left at its default.
        /// </summary>
        public bool GetCurrentSpeakerEQ(MeltazoControlID AID, uint ASpeakerConfig, ref uint ASpeakerEQIndex)
        {
            if (!bIsInitialized)
            {
                return false;
            }
            _stParam Param = NewParamID(AID);
            _stSpeakerEnhancementPreset stData = new _stSpeakerEnhancementPreset();
            stData.speakerConfig = ASpeakerConfig;
            _PARAM_DATA ParamData = new _PARAM_DATA();

            ParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(stData));
            ParamData.paramSize = (uint)Marshal.SizeOf(stData);
            bool bRet = false;
            Marshal.StructureToPtr(stData, ParamData.paramData, false);
            if (GetParamValueEx(Param, ref ParamData))
            {
                _stSpeakerEnhancementPreset SpkConfigData = new _stSpeakerEnhancementPreset();
                SpkConfigData = (_stSpeakerEnhancementPreset)Marshal.PtrToStructure(ParamData.paramData, typeof(_stSpeakerEnhancementPreset));
                // ASpeakerEQIndex is a ref argument written only here, so on failure or before
                // initialization the caller's value is left unchanged.
                ASpeakerEQIndex = SpkConfigData.index;
                Util.PrintDebug("Current Speaker EQ Index: " + SpkConfigData.index);
                bRet = true;
            }
            else
            {
                Util.PrintDebug("Fail to get current Speaker EQ Index");
            }
            Marshal.FreeHGlobal(ParamData.paramData);
            return bRet;
        }

        /// <summary>
        /// Sets the speaker EQ for ASpeakerConfig to ASpeakerEQIndex, sending the pair in one
        /// _stSpeakerEnhancementPreset through SetParamValueEx.
        /// </summary>
        public bool SetCurrentSpeakerEQ(MeltazoControlID AID, uint ASpeakerConfig, uint ASpeakerEQIndex)
        {
            if (!bIsInitialized)
            {
                return false;
            }
            _stParam Param = NewParamID(AID);
            _stSpeakerEnhancementPreset stData = new _stSpeakerEnhancementPreset();
            stData.speakerConfig = ASpeakerConfig;
            stData.index = ASpeakerEQIndex;
            _PARAM_DATA ParamData = new _PARAM_DATA();

            ParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(stData));
            ParamData.paramSize = (uint)Marshal.SizeOf(stData);
            Marshal.StructureToPtr(stData, ParamData.paramData, false);
            Util.PrintDebug("Set Current Speaker EQ: " + stData.index + " / " + stData.speakerConfig);
            bool bRet = SetParamValueEx(Param, ref ParamData);
            Marshal.FreeHGlobal(ParamData.paramData);
            return bRet;
        }

        /// <summary>
        /// Enumerates VIP input sources into AVIPSourceList and returns true only when at least one
        /// was read.
        /// </summary>
        public bool GetVIPSourceList(MeltazoControlID AID, List<stVIPInputSourceInfo> AVIPSourceList)
        {
            AVIPSourceList.Clear();
            if (!bIsInitialized)
            {
                return false;
            }
            _stParam Param = NewParamID(AID);
            stVIPInputSourceInfo stData = new stVIPInputSourceInfo();
            _PARAM_DATA ParamData = new _PARAM_DATA();

            stData.index = 0;

            ParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(stData));
            ParamData.paramSize = (uint)Marshal.SizeOf(stData);
            Util.PrintDebug("Enum VIP Input Source");
            uint iIndex = 0;
            while (true)
            {
                Marshal.StructureToPtr(stData, ParamData.paramData, false);
                if (GetParamValueEx(Param, ref ParamData))
                {
                    stVIPInputSourceInfo stSourceInfo = new stVIPInputSourceInfo();
                    stSourceInfo = (stVIPInputSourceInfo)Marshal.PtrToStructure(ParamData.paramData, typeof(stVIPInputSourceInfo));
                    // deviceId is turned into a string only for this log line.
                    Util.PrintDebug("VIP Input Source " + iIndex + ": " + new string(stSourceInfo.deviceId));
                    AVIPSourceList.Add(stSourceInfo);
                }
                else
                {
                    break;
                }
                stData.index++;
                iIndex++;
            }
            Marshal.FreeHGlobal(ParamData.paramData);
            return AVIPSourceList.Count>0;
        }

        /// <summary>
        /// Enumerates jack device configurations into ADeviceConfigList. Once initialized it
        /// returns true even if none were read.
        /// </summary>
        public bool GetJackDeviceConfigList(MeltazoControlID AID, List<stEnumDeviceConfigurationData> ADeviceConfigList)
        {
            ADeviceConfigList.Clear();
            if (!bIsInitialized)
            {
                return false;
            }
            _stParam Param = NewParamID(AID);
            stEnumDeviceConfigurationData stData = new stEnumDeviceConfigurationData();
            _PARAM_DATA ParamData = new _PARAM_DATA();

            stData.index = 0;

            ParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(stData));
            ParamData.paramSize = (uint)Marshal.SizeOf(stData);
            uint iIndex = 0;
            while (true)
            {
                Marshal.StructureToPtr(stData, ParamData.paramData, false);
                if (GetParamValueEx(Param, ref ParamData))
                {
                    stEnumDeviceConfigurationData stDeviceConfigData = new stEnumDeviceConfigurationData();
                    stDeviceConfigData = (stEnumDeviceConfigurationData)Marshal.PtrToStructure(ParamData.paramData, typeof(stEnumDeviceConfigurationData));
                    Util.PrintDebug("Jack Device Config: " + "0x" + stDeviceConfigData.jackUsageConfig.ToString("X"));
                    ADeviceConfigList.Add(stDeviceConfigData);
                }
                else
                {
                    break;
                }
                stData.index++;
                iIndex++;
            }
            Marshal.FreeHGlobal(ParamData.paramData);
            return true;
        }

        /// <summary>
        /// Returns the multiplex outputs for AID from the EnumMultiOutputsList cache. It refreshes
        /// the cache first when AForceUpdateCache is true or no cache exists yet.
        /// </summary>
        public bool GetMultiplexOutputsList(MeltazoControlID AID, List<_stEnumMultiplexOutputsItemsData> AMultiOutputsList, bool AForceUpdateCache)
        {
            AMultiOutputsList.Clear();
            if (InitializeMultiplexOutputsList(AID, AForceUpdateCache))
            {
                // The cache's entries are added to the caller's list, so a later refresh, which
                // clears the cache, does not empty this list.
                AMultiOutputsList.AddRange(EnumMultiOutputsList);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Checks whether AMultiplexOutputs is among the listed outputs by comparing its uint value
        /// with each dwItem. It forces a refresh first, so it never answers from a list left by an
        /// earlier call.
        /// </summary>
        public bool HasMultiplexOutputs(MeltazoControlID AID, etMultiplexOutputs AMultiplexOutputs)
        {
            if (InitializeMultiplexOutputsList(AID, true))
            {
                for (int i = 0; i < EnumMultiOutputsList.Count; i++)
                {
                    if (EnumMultiOutputsList[i].dwItem == (uint)AMultiplexOutputs)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Creates the cache on first use and refreshes it when asked. It returns false only when a
        /// refresh was attempted and failed.
        /// </summary>
        bool InitializeMultiplexOutputsList(MeltazoControlID AID, bool AForceUpdateCache)
        {
            if (EnumMultiOutputsList == null)
            {
                EnumMultiOutputsList = new List<_stEnumMultiplexOutputsItemsData>();
                // A new list has never been filled, so the first call refreshes whatever the
                // argument says.
                AForceUpdateCache = true;
            }
            if (AForceUpdateCache)
            {
                // The private overload clears the cache before its initialization check, so a
                // failed refresh leaves the cache empty. A later call without a forced refresh
                // then returns true with no entries.
                if (!GetMultiplexOutputsList(AID, EnumMultiOutputsList))
                    return false;
            }
            return true;
        }
        
        /// <summary>
        /// Enumerates multiplex outputs straight from the layer into AMultiOutputsList;
        /// InitializeMultiplexOutputsList passes the cache list in here.
        /// </summary>
        private bool GetMultiplexOutputsList(MeltazoControlID AID, List<_stEnumMultiplexOutputsItemsData> AMultiOutputsList)
        {
            AMultiOutputsList.Clear();
            if (!bIsInitialized)
            {
                return false;
            }
            _stParam Param = NewParamID(AID);
            _stEnumMultiplexOutputsItemsData stData = new _stEnumMultiplexOutputsItemsData();
            _PARAM_DATA ParamData = new _PARAM_DATA();

            stData.index = 0;

            ParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(stData));
            ParamData.paramSize = (uint)Marshal.SizeOf(stData);
            uint iIndex = 0;
            while (true)
            {
                Marshal.StructureToPtr(stData, ParamData.paramData, false);
                if (GetParamValueEx(Param, ref ParamData))
                {
                    _stEnumMultiplexOutputsItemsData MultiOutputsData = new _stEnumMultiplexOutputsItemsData();
                    MultiOutputsData = (_stEnumMultiplexOutputsItemsData)Marshal.PtrToStructure(ParamData.paramData, typeof(_stEnumMultiplexOutputsItemsData));
                    Util.PrintDebug("Enum Multiplex Outputs " + iIndex + ": " + MultiOutputsData.dwItem);
                    AMultiOutputsList.Add(MultiOutputsData);
                }
                else
                {
                    break;
                }
                stData.index++;
                iIndex++;
            }
            Marshal.FreeHGlobal(ParamData.paramData);
            return true;
        }

        /// <summary>
        /// Enumerates multiplex inputs into AMultiInputsList with the index-until-failure loop.
        /// Once initialized it returns true whatever the count.
        /// </summary>
        public bool GetMultiplexInputsList(MeltazoControlID AID, List<_stEnumMultiplexInputItemsData> AMultiInputsList)
        {
            AMultiInputsList.Clear();
            if (!bIsInitialized)
            {
                return false;
            }
            _stParam Param = NewParamID(AID);
            _stEnumMultiplexInputItemsData stData = new _stEnumMultiplexInputItemsData();
            _PARAM_DATA ParamData = new _PARAM_DATA();

            stData.index = 0;

            ParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(stData));
            ParamData.paramSize = (uint)Marshal.SizeOf(stData);
            uint iIndex = 0;
            while (true)
            {
                Marshal.StructureToPtr(stData, ParamData.paramData, false);
                if (GetParamValueEx(Param, ref ParamData))
                {
                    _stEnumMultiplexInputItemsData MultiInputsData = new _stEnumMultiplexInputItemsData();
                    MultiInputsData = (_stEnumMultiplexInputItemsData)Marshal.PtrToStructure(ParamData.paramData, typeof(_stEnumMultiplexInputItemsData));
                    Util.PrintDebug("Enum Multiplex Inputs " + iIndex + ": " + MultiInputsData.dwItem);
                    AMultiInputsList.Add(MultiInputsData);
                }
                else
                {
                    break;
                }
                stData.index++;
                iIndex++;
            }
            Marshal.FreeHGlobal(ParamData.paramData);
            return true;
        }

        /// <summary>
        /// Enumerates direct monitor input sources into ADirectMonitorList and logs each entry's
        /// source, DeviceName and deviceId. Once initialized it returns true even for an empty
        /// list.
        /// </summary>
        public bool GetDirectMonitorInputSourceList(MeltazoControlID AID, List<_stDirectMonitorInputSourceInfo> ADirectMonitorList)
        {
            ADirectMonitorList.Clear();
            if (!bIsInitialized)
            {
                return false;
            }
            _stParam Param = NewParamID(AID);
            _stDirectMonitorInputSourceInfo stData = new _stDirectMonitorInputSourceInfo();
            _PARAM_DATA ParamData = new _PARAM_DATA();

            stData.index = 0;

            ParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(stData));
            ParamData.paramSize = (uint)Marshal.SizeOf(stData);
            uint iIndex = 0;
            while (true)
            {
                Marshal.StructureToPtr(stData, ParamData.paramData, false);
                if (GetParamValueEx(Param, ref ParamData))
                {
                    _stDirectMonitorInputSourceInfo DirectMonitorData = new _stDirectMonitorInputSourceInfo();
                    DirectMonitorData = (_stDirectMonitorInputSourceInfo)Marshal.PtrToStructure(ParamData.paramData, typeof(_stDirectMonitorInputSourceInfo));
                    Util.PrintDebug("Enum Direct Monitor Input Source "+iIndex+": "+DirectMonitorData.source+" / "+Util.ConvertToString(DirectMonitorData.DeviceName)+" / "+Util.ConvertToString(DirectMonitorData.deviceId));
                    ADirectMonitorList.Add(DirectMonitorData);
                }
                else
                {
                    break;
                }
                stData.index++;
                iIndex++;
            }
            Marshal.FreeHGlobal(ParamData.paramData);
            return true;
        }

        /// <summary>
        /// Enumerates associated devices into AAssociatedDeviceList and returns true only when at
        /// least one was read.
        /// </summary>
        public bool GetAssociatedDeviceList(MeltazoControlID AID, List<_stAssociatedDeviceInfo> AAssociatedDeviceList)
        {
            AAssociatedDeviceList.Clear();
            if (!bIsInitialized)
            {
                return false;
            }
            _stParam Param = NewParamID(AID);
            _stAssociatedDeviceInfo stData = new _stAssociatedDeviceInfo();
            _PARAM_DATA ParamData = new _PARAM_DATA();

            stData.index = 0;

            ParamData.paramData = Marshal.AllocHGlobal(Marshal.SizeOf(stData));
            ParamData.paramSize = (uint)Marshal.SizeOf(stData);
            uint iIndex = 0;
            while (true)
            {
                Marshal.StructureToPtr(stData, ParamData.paramData, false);
                if (GetParamValueEx(Param, ref ParamData))
                {
                    _stAssociatedDeviceInfo stDataInfo = new _stAssociatedDeviceInfo();
                    stDataInfo = (_stAssociatedDeviceInfo)Marshal.PtrToStructure(ParamData.paramData, typeof(_stAssociatedDeviceInfo));
                    Util.PrintDebug("Enum Associated Device Info " + iIndex + ": " + Util.ConvertToString(stDataInfo.DeviceName) + " / " + Util.ConvertToString(stDataInfo.deviceId));
                    AAssociatedDeviceList.Add(stDataInfo);
                }
                else
                {
                    break;
                }
                stData.index++;
                iIndex++;
            }
            Marshal.FreeHGlobal(ParamData.paramData);
            return AAssociatedDeviceList.Count>0;
        }
    }
}

/*
 * Wraps one audio engine COM object bound to a single endpoint. The constructor creates the object
 * from a CLSID string, binds it to the endpoint ID, lists its contexts, loads the feature IDs of
 * the current context and registers for engine events. Parameter metadata is cached lazily in two
 * levels: feature ID maps to a table, and that table maps union parameter ID to _stParamInfo,
 * which LoadFeatureInfo fills on the first query. The public Get/Set methods turn a
 * MeltazoControlID into an engine parameter and move typed bool, DWORD or float values, returning
 * false instead of throwing. When the engine is not initialized, most reads return
 * MeltazoUtil.IsInternalTest() instead. Engine events pass from EventMonitor through
 * HandleEventCallback to evtSoundCoreCallbackHandler, and Uninitialize unregisters them and
 * releases the COM object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Threading;
using System.Runtime.InteropServices;

namespace Meltazo
{
    public partial class SoundCoreObject
    {
        /// <summary>
        /// P/Invoke to the COM task allocator's free routine, for memory a COM callee allocated
        /// with that allocator and handed to the caller.
        /// </summary>
        [DllImport("ole32.dll")]
        public static extern void CoTaskMemFree(IntPtr ptr);
        
        /// <summary>
        /// Size in UTF-16 units of the endpoint ID buffer that InitializeSoundCore passes to
        /// BindHardware, so an endpoint ID longer than 260 characters cannot be copied in.
        /// </summary>
        private const int MAX_PATH = 260;

        /// <summary>
        /// The raw engine object as created by Activator or the factory; it is cast both to
        /// ISoundCore (scCtrl) and to IEventNotify (scIEventNotify), so all three refer to one
        /// instance.
        /// </summary>
        private object scMgr;
        private VellaZa.ISoundCore scCtrl;
        /// <summary>
        /// Receives engine events once registered and raises them through evtCallbackHandler; it
        /// stays null when initialization fails before registration.
        /// </summary>
        private EventMonitor scEventMonitor;
        /// <summary>
        /// Non-null only after RegisterEventCallback succeeded; ReleaseComObject uses that to
        /// decide whether to unregister.
        /// </summary>
        private VellaZa.IEventNotify scIEventNotify;

        /// <summary>
        /// Delegate bound to HandleEventCallback in the constructor, kept in a field so the same
        /// instance is attached to EventMonitor.
        /// </summary>
        private EventCallbackHandler evtCallbackHandler;
        /// <summary>
        /// Set by the owner to receive events for this endpoint; HandleEventCallback calls it with
        /// EndpointID and the event data.
        /// </summary>
        public  SoundCoreCallbackHandler evtSoundCoreCallbackHandler;

        private string EndpointID;
        /// <summary>
        /// Context IDs in the order EnumContexts returned them; SetContext refuses any context not
        /// found here.
        /// </summary>
        private List<VellaZa._etContext> mModeIDList = new List<VellaZa._etContext>();
        private VellaZa._etContext CurrentContext;
        /// <summary>
        /// Feature ID to cached parameter table. A value is null until LoadFeatureInfo enumerates
        /// that feature's parameters, and it goes back to null through RemoveFeatureInfo;
        /// LoadFeatureSet clears the whole table on each context load.
        /// </summary>
        private Hashtable mFeatureInfoList = new Hashtable();

        /// <summary>
        /// Gate for HandleEventCallback: while false, engine events are dropped instead of
        /// forwarded.
        /// </summary>
        private bool bDeviceControlPermitted = true;

        /// <summary>
        /// True only when an internal test run was detected after missing IDs or a failed COM
        /// setup; LoadFeatureSet and ValidateFeature then report success without an engine.
        /// </summary>
        private bool bInternalTest;
        /// <summary>
        /// Set only after BindHardware, context enumeration and GetContext all succeed; nearly
        /// every engine call below is skipped while it is false.
        /// </summary>
        private bool bIsInitialized;
        private bool bGetContextSuccess;
        private bool bBindHardwareSuccess;
        /// <summary>
        /// Sticky: LoadFeatureSet sets it from the first GraphicEQ or CustomEQ feature it sees and
        /// never resets it, so later context loads cannot change it.
        /// </summary>
        private etEQType dwEQType;
        private List<VellaZa._stEnumMultiplexOutputsItemsData> EnumMultiOutputsList;

        /// <summary>
        /// Either ID being empty skips COM entirely, which leaves bIsInitialized false for the
        /// object's lifetime. A null ID is not equal to "" and so takes the COM path.
        /// </summary>
        public SoundCoreObject(String ACLSID, String AEndpointID)
        {
            dwEQType = etEQType.eEQType_None;
            evtCallbackHandler = new EventCallbackHandler(HandleEventCallback);
            EndpointID = AEndpointID;

            if ((AEndpointID != "") && (ACLSID != ""))
            {
                CreateComObject(ACLSID);
            }
            else
            {
                // Without an engine, an internal test run still gets a usable CurrentContext;
                // outside a test run the object is left inert and only a debug line is written.
                if (MeltazoUtil.IsInternalTest())
                {
                    bInternalTest = true;
                    CurrentContext = VellaZa._etContext.eContext_Standard;
                }
                else
                {
                    Util.PrintDebug("Empty Endpoint ID or ClSID");
                }
            }
        }
        public string GetEndpointID
        {
            get { return EndpointID; }
        }

        public bool IsInitialized
        {
            get { return bIsInitialized; }
        }

        public bool GetContextSuccess
        {
            get { return bGetContextSuccess; }
        }

        public bool BindHardwareSuccess
        {
            get { return bBindHardwareSuccess; }
        }

        public bool DeviceControlPermitted
        {
            get { return bDeviceControlPermitted; }
            set { bDeviceControlPermitted = value; }
        }

        public VellaZa._etContext CurrentContextID
        {
            get { return CurrentContext; }
        }

        public void Uninitialize()
        {
            // Unregisters the event callback first and then drops the COM reference; the object is
            // not re-created, so no engine call succeeds after this.
            ReleaseComObject();
        }

        bool HasContext(VellaZa._etContext AContext)
        {
            return mModeIDList.Contains(AContext);
        }

        public List<VellaZa._etContext> GetContextList()
        {
            // Returns the live list rather than a copy, so a caller that changes it also changes
            // what HasContext and SetContext accept.
            return mModeIDList;
        }

        /// <summary>
        /// Only contexts found during initialization are sent to the engine. CurrentContext and the
        /// feature cache are not updated here; RefreshContext re-reads both from the engine.
        /// </summary>
        public bool SetContext(VellaZa._etContext AContext, VellaZa._etRestoreState ARestoreState)
        {
            if (bIsInitialized && HasContext(AContext))
            {
                try
                {
                    scCtrl.SetContext(AContext, ARestoreState);
                    return true;
                }
                catch (Exception ex)
                {
                    Util.PrintDebug("Fail to set context: " + ex.GetType());
                }
            }
            return false;
        }

        public bool HasFeatureID(VellaZa._etFeature AFeatureID)
        {
            return mFeatureInfoList.ContainsKey(AFeatureID);
        }

        /// <summary>
        /// Resets the entry to null instead of removing the key, so HasFeatureID stays true and the
        /// next LoadFeatureInfo re-enumerates that feature's parameters from the engine.
        /// </summary>
        public void RemoveFeatureInfo(VellaZa._etFeature AFeatureID)
        {
            if (mFeatureInfoList.ContainsKey(AFeatureID))
            {
                mFeatureInfoList[AFeatureID] = null;
            }
        }

        /// <summary>
        /// Any failure while parsing the GUID, looking up the type, creating the object or casting
        /// it lands in the outer catch. InitializeSoundCore catches its own errors, so a failed
        /// bind leaves the object constructed but not initialized instead of throwing.
        /// </summary>
        private void CreateComObject(String AGUID)
        {
            Util.PrintDebug("Create COM GUID: " + AGUID);
            try
            {
                GuidConverter gc = new GuidConverter();
                // GuidConverter accepts the usual GUID string forms, such as with or without
                // braces, and throws on malformed text, which goes to the outer catch.
                Guid guid = (Guid)gc.ConvertFromString(AGUID); 
                Type type = Type.GetTypeFromCLSID(guid);
                try
                {
                    scMgr = Activator.CreateInstance(type);
                }
                catch (Exception)
                {
                    // Where COM can't create the engine (not registered, or no COM here), the
                    // engine stand-in serves its own CLSID.
                    scMgr = VellaZaAPI.SoundCoreFactory.TryCreate(guid);
                    // The bare throw rethrows the original Activator exception, keeping its type
                    // and stack for the outer catch.
                    if (scMgr == null)
                        throw;
                }
                // Throws InvalidCastException if the created object does not implement ISoundCore;
                // the outer catch then takes the internal-test or error path.
                scCtrl = (VellaZa.ISoundCore)scMgr;

                InitializeSoundCore();
            }
            catch (Exception ex)
            {
                // The internal-test flag is only looked up on failure, so a successfully created
                // engine leaves bInternalTest false.
                bInternalTest = MeltazoUtil.IsInternalTest();
                if (bInternalTest)
                {
                    Util.PrintDebug("COM initialization fail: " + ex.GetType());
                    CurrentContext = VellaZa._etContext.eContext_Standard;
                }
                else
                {
                    // Outside an internal test run, construction fails with a localized message,
                    // and the caught exception's details are not carried into it.
                    throw new Exception(MeltazoUtil.GetResourceString("resStrErrMissingComp"));
                }
            }
        }

        /// <summary>
        /// Does nothing when no object was ever created, and Marshal.ReleaseComObject is applied
        /// only to a real runtime-callable wrapper, not to a managed object.
        /// </summary>
        private void ReleaseComObject()
        {
            if ( scMgr != null )
            {
                if (scIEventNotify != null)
                {
                    scIEventNotify.UnregisterEventCallback();
                }
                if (Marshal.IsComObject(scMgr))
                    Marshal.ReleaseComObject(scMgr);
            }
        }

        /// <summary>
        /// Order matters: bind the endpoint, list contexts, read the current context, mark
        /// initialized, load features, then register events. An exception in the first four steps
        /// leaves bIsInitialized false, while a failed event registration is tolerated.
        /// </summary>
        private void InitializeSoundCore()
        {
            VellaZa._stHardwareInfo hwInfo = new VellaZa._stHardwareInfo();

            try
            {
                Util.PrintDebug("Bind Hardware ID: " + EndpointID);

                hwInfo.infoType = VellaZa._etHardwareInfoType.eHardwareInfoType_EndpointId;
                hwInfo.info = new VellaZa._utInfo();
                hwInfo.info.endpointId = new ushort[MAX_PATH];

                // The endpoint string is copied as raw UTF-16 into the zero-filled ushort buffer.
                // For example, "abc" fills 6 bytes (3 elements) and the remaining 257 stay 0,
                // which terminates the string. More than 260 characters makes BlockCopy throw, and
                // the outer catch ends initialization.
                char[] info = EndpointID.ToCharArray();
                System.Buffer.BlockCopy(info, 0, hwInfo.info.endpointId, 0, System.Buffer.ByteLength(info));
                scCtrl.BindHardware(ref hwInfo);
                bBindHardwareSuccess = true;

                // Cleared so a repeated initialization does not duplicate context IDs.
                mModeIDList.Clear();

                UInt32 contextIndex = 0;
                // No count is asked for; the loop ends at the first COMException, which the engine
                // raises for an index past the last context. Any other exception type escapes to
                // the outer catch.
                for(;; contextIndex++)
                {
                    try
                    {
                        VellaZa._stContextInfo outContext;
                        scCtrl.EnumContexts(contextIndex, out outContext);
                        String s = Util.ConvertToString(outContext.szDescription);
                        mModeIDList.Add(outContext.contextId);
                        Util.PrintDebug( outContext.contextId.ToString() + ": " + s );
                    }
                    catch (System.Runtime.InteropServices.COMException)
                    {
                        break;
                    }
                }

                // bIsInitialized must be true before LoadFeatureSet runs, because LoadFeatureSet
                // clears the cache and returns false when it is not set.
                scCtrl.GetContext(out CurrentContext);
                bGetContextSuccess = true;
                bIsInitialized = true;

                // ASetContext is false, so the engine's context is not switched and the early
                // return for an unchanged context is skipped; features are always loaded here.
                LoadFeatureSet(CurrentContext, false);

                try {
                    scEventMonitor = new EventMonitor();
                    scEventMonitor.CallbackHandler += evtCallbackHandler;
                    scIEventNotify = (VellaZa.IEventNotify)scMgr;
                    // The engine gets the same object through its IEventNotify interface, with
                    // 0xFF as the first argument and the monitor as the sink.
                    scIEventNotify.RegisterEventCallback(0xFF, scEventMonitor);
                }
                catch {
                    // Registration failure is not fatal; a null notify interface makes
                    // ReleaseComObject skip unregistering.
                    scIEventNotify = null;
                }
            }
            catch (Exception ex)
            {
                Util.PrintDebug("COM initialization fail: " + ex.GetType());
            }
        }

        /// <summary>
        /// Re-reads the engine's active context and rebuilds the feature cache, dropping all cached
        /// parameter tables. Any exception, including a call made before initialization when scCtrl
        /// is null, yields false.
        /// </summary>
        public bool RefreshContext()
        {
            try {
                scCtrl.GetContext(out CurrentContext);
                
                LoadFeatureSet(CurrentContext, false);

                return true;
            }
            catch (Exception ex)
            {
                Util.PrintDebug("Callback get context fail: " + ex.GetType());
            }
            return false;
        }

        public etEQType GetEqualizerType()
        {
            return dwEQType;
        }

        /// <summary>
        /// With ASetContext true, the engine is first switched to AContext with its last state
        /// restored, and asking for the context already current returns false without touching the
        /// cache. With false, it only reloads the feature list for AContext.
        /// </summary>
        private bool LoadFeatureSet(VellaZa._etContext AContext, bool ASetContext)
        {
            if (ASetContext && AContext == CurrentContext)
                return false;

            // The cache is emptied before the initialization check, so even a failed or test-only
            // call leaves no stale features from an earlier context.
            mFeatureInfoList.Clear();
            if (!bIsInitialized)
            {
                if (bInternalTest)
                {
                    // In a test run with no engine, the context change is only recorded and no
                    // features are loaded.
                    CurrentContext = AContext;
                    return true;
                }
                else
                    return false;
            }

            try
            {
                if (ASetContext)
                {
                    scCtrl.SetContext(AContext, VellaZa._etRestoreState.eRestoreState_LastState);
                }

                VellaZa._stContextInfo outContext;
                // Reads the context description for the debug log and also acts as a check: an
                // unknown context throws COMException before CurrentContext is updated.
                scCtrl.GetContextInfo(AContext, out outContext);
                String contextStr = Util.ConvertToString(outContext.szDescription);
                Util.PrintDebug(contextStr);
                CurrentContext = AContext;

                UInt32 FeatureIndex = 0;
                for (; ; FeatureIndex++)
                {
                    try
                    {
                        VellaZa._stFeatureInfo outFeature;
                        // Enumeration ends at the first COMException; the index reached is then
                        // the feature count. For example, three features leave FeatureIndex at 3
                        // when index 3 fails.
                        scCtrl.EnumFeatures(AContext, FeatureIndex, out outFeature);

                        if (dwEQType == etEQType.eEQType_None) {
                            if (outFeature.featureId == VellaZa._etFeature.eFeature_Effects_GraphicEQ) {
                                dwEQType = etEQType.eEQType_GraphicEQ;
                            } else if (outFeature.featureId == VellaZa._etFeature.eFeature_Effects_CustomEQ) {
                                dwEQType = etEQType.eEQType_CustomEQ;
                            }
                        }

                        // Every feature starts with a null value, meaning its parameters are not
                        // loaded yet. A repeated feature ID makes Hashtable.Add throw
                        // ArgumentException, which the COMException catches here do not take, so
                        // it reaches the caller.
                        mFeatureInfoList.Add(outFeature.featureId, null);

                        String feature = Util.ConvertToString(outFeature.szDescription);
                        Util.PrintDebug(feature);
                    }
                    catch (System.Runtime.InteropServices.COMException)
                    {                        
                        Util.PrintDebug("Total features: " + FeatureIndex);
                        break;
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                Util.PrintDebug("COM initialization fail: " + ex.GetType());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the cached parameter table for a known feature, enumerating it from the engine
        /// on first use. It returns null for a feature not in the current context, and also for a
        /// known feature while uninitialized, since its value stays null.
        /// </summary>
        private Hashtable LoadFeatureInfo(VellaZa._etFeature AFeatureID)
        {
            if (mFeatureInfoList.ContainsKey(AFeatureID))
            {
                if (mFeatureInfoList[AFeatureID] == null && bIsInitialized)
                {
                    Hashtable paramList = new Hashtable();
                    UInt32 ParamIndex;
                    VellaZa._stParamInfo outParam;
                    for (ParamIndex = 0;; ParamIndex++)
                    {
                        outParam = new VellaZa._stParamInfo();
                        try
                        {
                            // Parameters are listed per feature with eContext_Invalid instead of
                            // CurrentContext, and the loop ends at the first COMException, whose
                            // index is the parameter count.
                            scCtrl.EnumParams(VellaZa._etContext.eContext_Invalid, ParamIndex, AFeatureID, out outParam);

                            String param = Util.ConvertToString(outParam.szDescription);
                            Util.PrintDebug(param);
                        }
                        catch (System.Runtime.InteropServices.COMException)
                        {
                            Util.PrintDebug(ParamIndex.ToString());
                            break;
                        }

                        // Each parameter is keyed by GetUnionParamID, the same int that lookups
                        // compute from a _stParam, so lookup keys and enumeration keys must come
                        // from that one method.
                        paramList.Add(GetUnionParamID(outParam.paramId), outParam);
                    }
                    // Stores the table even when no parameters were found; ValidateFeature then
                    // reports the feature as unusable because Count is 0.
                    mFeatureInfoList[AFeatureID] = paramList;
                }
                return (Hashtable)mFeatureInfoList[AFeatureID];
            }
            return null;
        }

        private void HandleEventCallback(VellaZa._stEventInfo AEventInfo)
        {
            // Events are dropped while DeviceControlPermitted is false. The endpoint ID is passed
            // along so one handler can serve several SoundCoreObject instances.
            if (!bDeviceControlPermitted)
                return;

            if ( evtSoundCoreCallbackHandler != null )
                evtSoundCoreCallbackHandler(EndpointID , AEventInfo);
        }

        //
        // Method APIs
        //
        public bool RestoreDefault()
        {
            if (!bIsInitialized)
                return false;

            try {
                // Re-applies the current context with the all-default restore state, which the
                // engine uses to reset that context's settings.
                scCtrl.SetContext(CurrentContext, VellaZa._etRestoreState.eRestoreState_AllDefault);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Checks only the cached metadata, enumerating the feature's parameters once; no engine
        /// value is read. It is false when the feature is absent or the parameter was not
        /// enumerated.
        /// </summary>
        public bool HasMeltazoControlID(MeltazoControlID AID) 
        {
            bool bRet = false;
            VellaZa._stParam param = NewParamID(AID);            
            Hashtable featureInfo = LoadFeatureInfo(param.featureId);
            if (featureInfo != null)
            {
                int unionID = GetUnionParamID(param);
                if (featureInfo.ContainsKey(unionID))
                {
                    bRet = true;
                }
            }
            return bRet;
        }
        /// <summary>
        /// Without an engine this reports internal-test status instead of refreshing anything.
        /// </summary>
        public bool UpdateParamInfo(MeltazoControlID AID) {
            if (!bIsInitialized)
                return MeltazoUtil.IsInternalTest();

            VellaZa._stParam param = NewParamID(AID);
            return UpdateParamInfo(param);
        }

        /// <summary>
        /// Refreshes one cached _stParamInfo from the engine, for example after its range or
        /// attributes changed. Parameters that were never enumerated are not added, and engine
        /// errors are swallowed and yield false.
        /// </summary>
        private bool UpdateParamInfo(VellaZa._stParam AParamID)
        {
            bool bRet = false;
            Hashtable featureInfo = LoadFeatureInfo(AParamID.featureId);
            if (featureInfo != null)
            {
                int unionID = GetUnionParamID(AParamID);
                if (featureInfo.ContainsKey(unionID))
                {
                    try
                    {
                        VellaZa._stParamInfo pinfo;
                        scCtrl.GetParamInfo(AParamID, out pinfo);
                        featureInfo[unionID] = pinfo;
                        bRet = true;
                    }
                    catch { }
                }
            }
            return bRet;
        }

        /// <summary>
        /// Reads from the cache only; no engine call is made after the first enumeration of the
        /// feature, so values may be stale until UpdateParamInfo runs.
        /// </summary>
        private bool GetParamInfo(VellaZa._stParam AParamID, ref VellaZa._stParamInfo AParamInfo)
        {
            bool bRet = false;
            Hashtable featureInfo = LoadFeatureInfo(AParamID.featureId);
            if (featureInfo != null)
            {
                int unionID = GetUnionParamID(AParamID);
                if (featureInfo.ContainsKey(unionID))
                {
                    try
                    {                       
                        AParamInfo = (VellaZa._stParamInfo)featureInfo[unionID];
                        bRet = true;
                    }
                    catch { }
                }
            }
            return bRet;
        }

        /// <summary>
        /// Shared by all typed getters: it is the only place their engine read happens, and it
        /// turns exceptions into false with a debug line.
        /// </summary>
        private bool GetParamValue(VellaZa._stParam AParamID, ref VellaZa._stParamValue AParamValue)
        {
            if (!bIsInitialized)
                return false;

            try
            {
                scCtrl.GetParamValue(AParamID, out AParamValue);
                return true;
            }
            catch (Exception ex)
            {
                Util.PrintDebug("Fail to get param value: " + ex.GetType());
            }
            return false;
        }

        private bool SetParamValue(VellaZa._stParam AParamID, VellaZa._stParamValue AParamValue)
        {
            if (!bIsInitialized)
                return false;

            try
            {
                scCtrl.SetParamValue(AParamID, AParamValue);
                return true;
            }
            catch (Exception ex)
            {
                Util.PrintDebug("Fail to set param value: " + ex.GetType());
            }
            return false;
        }

        /// <summary>
        /// The extended get and set pass _PARAM_DATA by ref straight to the engine's unsafe entry
        /// points; errors are swallowed without logging, unlike GetParamValue and SetParamValue.
        /// </summary>
        private bool GetParamValueEx(VellaZa._stParam AParamID, ref VellaZa._PARAM_DATA ParamData)
        {
            if (!bIsInitialized)
                return false;

            try
            {
                scCtrl.GetParamValueEx_unsafe(AParamID, ref ParamData);
                return true;
            }
            catch { }
            return false;
        }

        private bool SetParamValueEx(VellaZa._stParam AParamID, ref VellaZa._PARAM_DATA ParamData)
        {
            if (!bIsInitialized)
                return false;

            try
            {
                scCtrl.SetParamValueEx_unsafe(AParamID, ref ParamData);
                return true;
            }
            catch { }
            return false;
        }

        /// <summary>
        /// paramId holds one member per feature, and the feature ID picks which member to read as
        /// an int. The resulting int is only unique within one feature's table, which matches how
        /// LoadFeatureInfo keys its tables. An unlisted feature maps to paramIdInvalid.
        /// </summary>
        private int GetUnionParamID(VellaZa._stParam AParam)
        {
            switch (AParam.featureId)
            {
                case VellaZa._etFeature.eFeature_System_MeltazoDeviceControl:
                    return (int)AParam.paramId.paramIdMeltazoDeviceControl;
                case VellaZa._etFeature.eFeature_System_ProcessingControl:
                    return (int)AParam.paramId.paramIdProcessingControl;
                case VellaZa._etFeature.eFeature_System_HWProfileControl:
                    return (int)AParam.paramId.paramIdHWProfileControl;
                case VellaZa._etFeature.eFeature_Effects_CMSS3D:
                    return (int)AParam.paramId.paramIdCMSS3D;
                case VellaZa._etFeature.eFeature_Effects_DialogPlus:
                    return (int)AParam.paramId.paramIdDialogPlus;
                case VellaZa._etFeature.eFeature_Effects_SmartVolume:
                    return (int)AParam.paramId.paramIdSmartVolume;
                case VellaZa._etFeature.eFeature_Effects_Crystalizer:
                    return (int)AParam.paramId.paramIdCrystalizer;
                case VellaZa._etFeature.eFeature_Effects_GraphicEQ:
                    return (int)AParam.paramId.paramIdGraphicEQ;
                case VellaZa._etFeature.eFeature_Effects_CustomEQ:
                    return (int)AParam.paramId.paramIdCustomEQ;
                case VellaZa._etFeature.eFeature_Effects_XBass:
                    return (int)AParam.paramId.paramIdXBass;
                case VellaZa._etFeature.eFeature_Effects_BassManagement:
                    return (int)AParam.paramId.paramIdBassManagement;
                case VellaZa._etFeature.eFeature_Effects_SpeakerEnhancement:
                    return (int)AParam.paramId.paramIdSpeakerEnhancement;
                case VellaZa._etFeature.eFeature_Effects_SpeakerCalibrator:
                    return (int)AParam.paramId.paramIdSpeakerCalibrator;
                case VellaZa._etFeature.eFeature_Effects_SimpleSurround:
                    return (int)AParam.paramId.paramIdSimpleSurround;
                case VellaZa._etFeature.eFeature_Effects_EAXEnvironment:
                    return (int)AParam.paramId.paramIdEAXEnvironment;
                case VellaZa._etFeature.eFeature_Effects_EAX3:
                    return (int)AParam.paramId.paramIdEAX3;
                case VellaZa._etFeature.eFeature_Effects_VIP_VoiceFX:
                    return (int)AParam.paramId.paramIdVIP_VoiceFX;
                case VellaZa._etFeature.eFeature_Effects_VIP_Silencer:
                    return (int)AParam.paramId.paramIdVIP_Silencer;
                case VellaZa._etFeature.eFeature_Effects_VIP_NoiseReduction:
                    return (int)AParam.paramId.paramIdVIP_NoiseReduction;
                case VellaZa._etFeature.eFeature_Effects_VIP_AEC:
                    return (int)AParam.paramId.paramIdVIP_AEC;
                case VellaZa._etFeature.eFeature_Effects_VIP_MicSmartVolume:
                    return (int)AParam.paramId.paramIdVIP_MicSmartVolume;
                case VellaZa._etFeature.eFeature_Effects_VIP_MicArray:
                    return (int) AParam.paramId.paramIdVIP_MicArray;
                case VellaZa._etFeature.eFeature_Effects_VIP_MicEQ:
                    return (int)AParam.paramId.paramIdVIP_MicEQ;
                case VellaZa._etFeature.eFeature_Effects_Reverb:
                    return (int)AParam.paramId.paramIdReverb;
                case VellaZa._etFeature.eFeature_Effects_PitchShift:
                    return (int)AParam.paramId.paramIdPitchShift;
                case VellaZa._etFeature.eFeature_Decoder_DolbyDigital:
                    return (int)AParam.paramId.paramIdDolbyDigital;
                case VellaZa._etFeature.eFeature_Decoder_DTS:
                    return (int)AParam.paramId.paramIdDTS;
                case VellaZa._etFeature.eFeature_Decoder_DolbyTrueHD:
                    return (int)AParam.paramId.paramIdDolbyTrueHD;
                case VellaZa._etFeature.eFeature_Encoder_DDLive:
                    return (int)AParam.paramId.paramIdDDLive;
                case VellaZa._etFeature.eFeature_Encoder_DTSInteractive:
                    return (int)AParam.paramId.paramIdDTSInteractive;
                case VellaZa._etFeature.eFeature_SurroundType:
                    return (int)AParam.paramId.paramIdSurroundType;
                case VellaZa._etFeature.eFeature_EfxMasterControl:
                    return (int)AParam.paramId.paramIdEfxMasterControl;
                case VellaZa._etFeature.eFeature_USBPowerOverdrive:
                    return (int)AParam.paramId.paramIdUSBPowerOverdrive;
                case VellaZa._etFeature.eFeature_BluetoothAutoConnect:
                    return (int)AParam.paramId.paramIdBluetoothAutoConnect;
                case VellaZa._etFeature.eFeature_DeviceControlPermission:
                    return (int)AParam.paramId.paramIdDeviceControlPermission;
                case VellaZa._etFeature.eFeature_LEDControl:
                    return (int)AParam.paramId.paramIdLEDControl;
                case VellaZa._etFeature.eFeature_SirenControl:
                    return (int)AParam.paramId.paramIdSirenControl;
                case VellaZa._etFeature.eFeature_Miscellaneous:
                    return (int)AParam.paramId.paramIdMiscellaneous;
            }
            return (int)AParam.paramId.paramIdInvalid;
        }
        /// <summary>
        /// A feature counts as valid only if it is in the current context and enumerated at least
        /// one parameter. When no table is available, the internal-test flag decides.
        /// </summary>
        public bool ValidateFeature(VellaZa._etFeature AFeatureID)
        {
            Hashtable featureInfo = LoadFeatureInfo(AFeatureID);
            if (featureInfo != null)
            {
                return featureInfo.Count > 0;
            }
            else
            {
                return bInternalTest;
            }
        }
        
        /// <summary>
        /// Checks cached metadata only. The out value of GetParamInfo is discarded, so this answers
        /// whether the control exists in the current context.
        /// </summary>
        public bool ValidateParamInfo(MeltazoControlID AID)
        {
            if (!bIsInitialized)
                return MeltazoUtil.IsInternalTest();

            VellaZa._stParam param = NewParamID(AID);
            VellaZa._stParamInfo AParamInfo = new VellaZa._stParamInfo();
            
            return GetParamInfo(param, ref AParamInfo);
        }

        /// <summary>
        /// Like the single-argument form but also hands back the parameter's attribute bits;
        /// AParamAttribute is left unchanged when the lookup fails.
        /// </summary>
        public bool ValidateParamInfo(MeltazoControlID AID, ref UInt32 AParamAttribute)
        {
            if (!bIsInitialized)
                return MeltazoUtil.IsInternalTest();

            VellaZa._stParam param = NewParamID(AID);
            VellaZa._stParamInfo outInfo = new VellaZa._stParamInfo();
            if (GetParamInfo(param, ref outInfo))
            {
                AParamAttribute = outInfo.paramAttrib;
                return true;
            }
            return false;
        }

        public Hashtable GetFeatureInfo(VellaZa._etFeature AFeatureID)
        {
            return LoadFeatureInfo(AFeatureID);
        }
        /// <summary>
        /// All outputs are zeroed first so every return path leaves them defined. Float and DWORD
        /// ranges are both widened to double; any other parameter type yields false with zeros.
        /// </summary>
        public bool GetParamInfoRange(MeltazoControlID AID, out double ADefValue, out double AMinValue, out double AMaxValue, out double AStepSize, out UInt32 AParamAttribute)
        {
            ADefValue = 0;
            AMinValue = 0;
            AMaxValue = 0;
            AStepSize = 0;
            AParamAttribute = 0;
            if (!bIsInitialized)
            {
                // Test runs get a fixed 0 to 1 range with default 0.5 and step 0.01, so sliders
                // can work without an engine.
                if ( MeltazoUtil.IsInternalTest() )
                {
                    ADefValue = 0.5;
                    AMinValue = 0;
                    AMaxValue = 1;
                    AStepSize = 0.01;
                    AParamAttribute = 0;
                    return true;
                }
                return false;
            }

            VellaZa._stParam param = NewParamID(AID);
            VellaZa._stParamInfo outInfo = new VellaZa._stParamInfo();
            if (GetParamInfo(param, ref outInfo))
            {
                if (outInfo.paramType == VellaZa._etParamType.eParamType_Float)
                {
                    ADefValue = outInfo.defaultVal.paramVal.floatVal;
                    AMinValue = outInfo.minVal.paramVal.floatVal;
                    AMaxValue = outInfo.maxVal.paramVal.floatVal;
                    AStepSize = outInfo.stepSize.paramVal.floatVal;
                    AParamAttribute = outInfo.paramAttrib;
                    Util.PrintDebug("Get Param info " + AID.ToString() 
                        + ": Default " + outInfo.defaultVal.paramVal.floatVal
                        + " / Min " + outInfo.minVal.paramVal.floatVal
                        + " / Max " + outInfo.maxVal.paramVal.floatVal
                        + " / Step " + outInfo.stepSize.paramVal.floatVal
                        + " / Attribute " + outInfo.paramAttrib);
                    return true;
                }
                else if (outInfo.paramType == VellaZa._etParamType.eParamType_Dword)
                {
                    // DWORD limits are converted to double without loss, since every UInt32 fits
                    // exactly in a double.
                    ADefValue = outInfo.defaultVal.paramVal.dwordVal;
                    AMinValue = outInfo.minVal.paramVal.dwordVal;
                    AMaxValue = outInfo.maxVal.paramVal.dwordVal;
                    AStepSize = outInfo.stepSize.paramVal.dwordVal;
                    AParamAttribute = outInfo.paramAttrib;
                    Util.PrintDebug("Get Param info " + AID.ToString()
                        + ": Default " + outInfo.defaultVal.paramVal.dwordVal
                        + " / Min " + outInfo.minVal.paramVal.dwordVal
                        + " / Max " + outInfo.maxVal.paramVal.dwordVal
                        + " / Step " + outInfo.stepSize.paramVal.dwordVal
                        + " / Attribute " + outInfo.paramAttrib);
                    return true;
                }
                else
                {
                    Util.PrintDebug("Type mis-match: " + AID.ToString());
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike GetParamAsString, a bool is rendered by its raw numeric value's ToString, and
        /// floats use the invariant culture, so the text does not depend on locale.
        /// </summary>
        public bool GetParamAsHWProfileString(MeltazoControlID AID, out string AStrValue)
        {
            AStrValue = "";
            if (!bIsInitialized)
                return MeltazoUtil.IsInternalTest();

            VellaZa._stParam param = NewParamID(AID);
            VellaZa._stParamValue outValue = new VellaZa._stParamValue();
            if (GetParamValue(param, ref outValue))
            {
                switch (outValue.paramType)
                {
                    case VellaZa._etParamType.eParamType_Bool:
                        AStrValue = outValue.paramVal.boolVal.ToString();
                        break;
                    case VellaZa._etParamType.eParamType_Dword:
                        AStrValue = outValue.paramVal.dwordVal.ToString();
                        break;
                    case VellaZa._etParamType.eParamType_Float:
                        AStrValue = outValue.paramVal.floatVal.ToString(CultureInfo.InvariantCulture);
                        break;
                }

                Util.PrintDebug("Get Param Value as string: " + AStrValue);
                // A parameter type outside bool, DWORD and float leaves the string empty and so
                // returns false even though the read succeeded.
                return AStrValue != "";
            }

            Util.PrintDebug("Fail to get Param Value as string: " + AID.ToString());
            return false;
        }

        /// <summary>
        /// Only float parameters are supported, and the range comes from the cached metadata. For
        /// example, value 25 with min 0 and max 100 gives 25 / 100 = 0.25, written as "0.25" in the
        /// invariant culture.
        /// </summary>
        public bool GetParamAsPercentageString(MeltazoControlID AID, out string AStrValue)
        {
            AStrValue = "";
            if (!bIsInitialized)
                return MeltazoUtil.IsInternalTest();

            VellaZa._stParam param = NewParamID(AID);
            VellaZa._stParamValue outValue = new VellaZa._stParamValue();
            if (GetParamValue(param, ref outValue))
            {
                if (outValue.paramType == VellaZa._etParamType.eParamType_Float)
                {
                    double defValue;
                    double minValue;
                    double maxValue;
                    double stepSize;
                    UInt32 paramAttrib;
                    // A failed range lookup falls through to the final failure log and returns
                    // false.
                    if (GetParamInfoRange(AID, out defValue, out minValue, out maxValue, out stepSize, out paramAttrib))
                    {
                        float value = outValue.paramVal.floatVal / (float)(maxValue - minValue);
                        AStrValue = value.ToString(CultureInfo.InvariantCulture);
                        Util.PrintDebug("Get Param Percentage " + AID.ToString() + " " + AStrValue);
                        return true;
                    }
                }
                else
                {
                    Util.PrintDebug("Type mis-match: " + AID.ToString());
                }
            }

            Util.PrintDebug("Fail to get Param Value as percentage string: " + AID.ToString());
            return false;
        }

        public bool GetParamAsString(MeltazoControlID AID, out string AStrValue)
        {
            AStrValue = "";
            if (!bIsInitialized)
                return MeltazoUtil.IsInternalTest();

            VellaZa._stParam param = NewParamID(AID);
            VellaZa._stParamValue outValue = new VellaZa._stParamValue();
            if (GetParamValue(param, ref outValue))
            {
                switch(outValue.paramType)
                {
                    case VellaZa._etParamType.eParamType_Bool:
                        // Only 1 counts as true; every other value, including other non-zero ones,
                        // maps to the false string.
                        AStrValue = outValue.paramVal.boolVal == 1 ? MalString.StringTrue : MalString.StringFalse;
                        break;
                    case VellaZa._etParamType.eParamType_Dword:
                        AStrValue = outValue.paramVal.dwordVal.ToString();
                        break;
                    case VellaZa._etParamType.eParamType_Float:
                        AStrValue = outValue.paramVal.floatVal.ToString(CultureInfo.InvariantCulture);
                        break;
                }

                Util.PrintDebug("Get Param Value as string: " + AStrValue);
                return AStrValue != "";
            }

            Util.PrintDebug("Fail to get Param Value as string: " + AID.ToString());
            return false;
        }

        /// <summary>
        /// Succeeds only when the engine reports a bool-typed value, and reading a DWORD or float
        /// parameter here is logged as a type mismatch. AEnable is false on every failure path.
        /// </summary>
        public bool GetParamBool(MeltazoControlID AID, out bool AEnable)
        {
            AEnable = false;
            if (!bIsInitialized)
                return MeltazoUtil.IsInternalTest();

            VellaZa._stParam param = NewParamID(AID);
            VellaZa._stParamValue outValue = new VellaZa._stParamValue();
            if (GetParamValue(param, ref outValue))
            {
                if (outValue.paramType == VellaZa._etParamType.eParamType_Bool)
                {
                    AEnable = outValue.paramVal.boolVal == 1;
                    Util.PrintDebug("Get Param Bool " + AID.ToString() + " " + AEnable);
                    return true;
                }
                else
                {
                    Util.PrintDebug("Type mis-match: " + AID.ToString());
                    return false;
                }
            }

            Util.PrintDebug("Fail to get Param Value as bool: " + AID.ToString());
            return false;
        }
        /// <summary>
        /// Unlike the getters, setters return false without an engine even in an internal test run.
        /// The bool is sent as 1 or 0.
        /// </summary>
        public bool SetParamBool(MeltazoControlID AID, bool AEnable)
        {
            if (!bIsInitialized)
                return false;

            VellaZa._stParam param = NewParamID(AID);
            VellaZa._stParamValue inValue = new VellaZa._stParamValue();
            inValue.paramType = VellaZa._etParamType.eParamType_Bool;
            inValue.paramVal.boolVal = AEnable ? 1 : 0;

            Util.PrintDebug("Set Param " + AID.ToString() + " " + AEnable);
            return SetParamValue(param, inValue);
        }

        //
        // DWORD Param: Get & Set
        //
        public bool GetParamInt(MeltazoControlID AID, out UInt32 AValue)
        {
            AValue = 0;
            if (!bIsInitialized)
                return MeltazoUtil.IsInternalTest();

            VellaZa._stParam param = NewParamID(AID);
            VellaZa._stParamValue outValue = new VellaZa._stParamValue();
            if (GetParamValue(param, ref outValue))
            {
                if (outValue.paramType == VellaZa._etParamType.eParamType_Dword)
                {
                    AValue = outValue.paramVal.dwordVal;
                    Util.PrintDebug("Get Param Value as integer: 0x" + AValue.ToString("X"));
                    return true;
                }
                else
                {
                    Util.PrintDebug("Type mis-match: " + AID.ToString());
                    return false;
                }
            }

            Util.PrintDebug("Fail to get Param Value as integer: " + AID.ToString());
            return false;
        }

        /// <summary>
        /// Sends the value tagged as DWORD; the engine decides whether that type matches the
        /// parameter, and a rejection comes back as false through SetParamValue.
        /// </summary>
        public bool SetParamInt(MeltazoControlID AID, UInt32 AValue)
        {
            if (!bIsInitialized)
                return false;

            VellaZa._stParam param = NewParamID(AID);
            VellaZa._stParamValue inValue = new VellaZa._stParamValue();
            inValue.paramType = VellaZa._etParamType.eParamType_Dword;
            inValue.paramVal.dwordVal = AValue;

            Util.PrintDebug("Set Param " + AID.ToString() + " " + AValue);
            return SetParamValue(param, inValue);
        }

        //
        // Float Param: Get
        //
        public bool GetParamFloat(MeltazoControlID AID, out float AValue)
        {
            AValue = 0;
            if (!bIsInitialized)
                return MeltazoUtil.IsInternalTest();

            VellaZa._stParam param = NewParamID(AID);
            VellaZa._stParamValue outValue = new VellaZa._stParamValue();
            if (GetParamValue(param, ref outValue))
            {
                if (outValue.paramType == VellaZa._etParamType.eParamType_Float)
                {
                    AValue = outValue.paramVal.floatVal;
                    Util.PrintDebug("Get Param Value as float: " + AValue);
                    return true;
                }
                else
                {
                    Util.PrintDebug("Type mis-match: " + AID.ToString());
                    return false;
                }
            }

            Util.PrintDebug("Fail to get Param Value as float: " + AID.ToString());
            return false;
        }
    }
}

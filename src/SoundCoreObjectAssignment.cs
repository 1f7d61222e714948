/*
 * Turns a MeltazoControlID into the feature and parameter pair stored in a _stParam, with one
 * method per group of controls: advanced device settings, EAX reverb, scout mode, effects
 * profiles, device control permission, Xena2 control, battery, and ANC. Each method takes the
 * struct by ref and runs one switch that writes featureId plus the paramId member belonging to
 * that feature, returning nothing. An ID a method does not list drops to its default case, which
 * writes eFeature_Invalid and eParamInvalid and prints a debug line naming the ID. The caller
 * therefore has to pick the method that lists the ID and check featureId afterwards. The methods
 * touch no class fields, so they can be called in any order. The USE_TRY symbol defined here is
 * visible only inside this source file, because C# preprocessor definitions are per file.
 */
#define USE_TRY

using System.Windows.Threading;
using System.Windows;
using System.Windows.Media.Animation;
using VellaZa;
using System.Windows.Interop;
using System.Xml.Serialization;
using System.Windows.Controls;

namespace Meltazo {
    public partial class SoundCoreObject {

        /// <summary>
        /// Assign ParamID
        /// </summary>
        private void AssignParamIDAdvance(ref _stParam AParamID, MeltazoControlID AID) {
            // Handles the advanced settings, which span seven features: Meltazo device control,
            // USB power overdrive, Bluetooth auto-connect, hardware profile control, LED control,
            // siren control and miscellaneous. Each case writes featureId first and then the
            // paramId member named for that same feature. For example, AdvLEDIntensity sets
            // featureId to eFeature_LEDControl and paramIdLEDControl to eParamLEDIntensity, and no
            // other paramId member is written.
            switch (AID) {
                // Both S/PDIF cases use the Meltazo device control feature and differ only in the
                // parameter written to paramIdMeltazoDeviceControl.
                case MeltazoControlID.AdvBitMatch:
                    AParamID.featureId = _etFeature.eFeature_System_MeltazoDeviceControl;
                    AParamID.paramId.paramIdMeltazoDeviceControl = _etParamMeltazoDeviceControl.eParamMeltazoDeviceControl_SPDIFIn_BitMatchedRecord;
                    break;
                case MeltazoControlID.AdvSpdifOutSource:
                    AParamID.featureId = _etFeature.eFeature_System_MeltazoDeviceControl;
                    AParamID.paramId.paramIdMeltazoDeviceControl = _etParamMeltazoDeviceControl.eParamMeltazoDeviceControl_SpdifOutSourceSelect;
                    break;
                // USB power overdrive and Bluetooth auto-connect are separate features, each with
                // a single enable parameter, so both cases fill a different paramId member.
                case MeltazoControlID.AdvUSBPowerOverdrive:
                    AParamID.featureId = _etFeature.eFeature_USBPowerOverdrive;
                    AParamID.paramId.paramIdUSBPowerOverdrive = _etParamUSBPowerOverdrive.eParamUSBPowerOverdrive_Enable;
                    break;
                case MeltazoControlID.AdvBluetoothAutoConnect:
                    AParamID.featureId = _etFeature.eFeature_BluetoothAutoConnect;
                    AParamID.paramId.paramIdBluetoothAutoConnect = _etParamBluetoothAutoConnect.eParamBluetoothAutoConnect_Enable;
                    break;
                // These five THX hardware profile IDs all share eFeature_System_HWProfileControl
                // and differ only in the value written to paramIdHWProfileControl. The save ID and
                // the save-valid ID get separate parameters, eParamHWProfileTHX and
                // eParamHWProfileTHX_Valid, so they cannot be swapped.
                case MeltazoControlID.AdvNumHWProfileTHX:
                    AParamID.featureId = _etFeature.eFeature_System_HWProfileControl;
                    AParamID.paramId.paramIdHWProfileControl = _etParamHWProfileControl.eParamNumHWProfileTHX;
                    break;
                case MeltazoControlID.AdvSaveHWProfileTHX:
                    AParamID.featureId = _etFeature.eFeature_System_HWProfileControl;
                    AParamID.paramId.paramIdHWProfileControl = _etParamHWProfileControl.eParamHWProfileTHX;
                    break;
                case MeltazoControlID.AdvSaveHWProfileTHXValid:
                    AParamID.featureId = _etFeature.eFeature_System_HWProfileControl;
                    AParamID.paramId.paramIdHWProfileControl = _etParamHWProfileControl.eParamHWProfileTHX_Valid;
                    break;
                case MeltazoControlID.AdvLoadHWProfileTHX:
                    AParamID.featureId = _etFeature.eFeature_System_HWProfileControl;
                    AParamID.paramId.paramIdHWProfileControl = _etParamHWProfileControl.eParamLoadHWProfileTHX;
                    break;
                case MeltazoControlID.AdvQueryHWProfileTHX:
                    AParamID.featureId = _etFeature.eFeature_System_HWProfileControl;
                    AParamID.paramId.paramIdHWProfileControl = _etParamHWProfileControl.eParamQueryHWProfileTHX;
                    break;
                // The four LED IDs share eFeature_LEDControl. Only the on/off parameter has the
                // eParamLEDControl_ prefix, but all four are written to the same paramIdLEDControl
                // member.
                case MeltazoControlID.AdvLEDOnOff:
                    AParamID.featureId = _etFeature.eFeature_LEDControl;
                    AParamID.paramId.paramIdLEDControl = _etParamLEDControl.eParamLEDControl_OnOff;
                    break;

                case MeltazoControlID.AdvLEDMode:
                    AParamID.featureId = _etFeature.eFeature_LEDControl;
                    AParamID.paramId.paramIdLEDControl = _etParamLEDControl.eParamLEDMode;
                    break;
                case MeltazoControlID.AdvLEDIntensity:
                    AParamID.featureId = _etFeature.eFeature_LEDControl;
                    AParamID.paramId.paramIdLEDControl = _etParamLEDControl.eParamLEDIntensity;
                    break;
                case MeltazoControlID.AdvLEDPulsation:
                    AParamID.featureId = _etFeature.eFeature_LEDControl;
                    AParamID.paramId.paramIdLEDControl = _etParamLEDControl.eParamLEDPulsation;
                    break;
                // The siren enable is its own feature with a single parameter and is listed only
                // in this method.
                case MeltazoControlID.AdvSirenCtrlEnable:
                    AParamID.featureId = _etFeature.eFeature_SirenControl;
                    AParamID.paramId.paramIdSirenControl = _etParamSirenControl.eParamSirenControl_Enable;
                    break;
                // Bluetooth device info comes from the Meltazo device control feature, not from
                // the Bluetooth auto-connect feature used a few cases above.
                case MeltazoControlID.AdvBluetoothDeviceInfo:
                    AParamID.featureId = _etFeature.eFeature_System_MeltazoDeviceControl;
                    AParamID.paramId.paramIdMeltazoDeviceControl = _etParamMeltazoDeviceControl.eParamMeltazoDeviceControl_BlueToothDeviceInfo ;
                    break;
                // The four miscellaneous IDs share eFeature_Miscellaneous. Single-command and
                // multiple-commands map to different parameters, so each request stays on its own
                // parameter.
                case MeltazoControlID.AdvMiscellaneousSingleCommand:
                    AParamID.featureId = _etFeature.eFeature_Miscellaneous;
                    AParamID.paramId.paramIdMiscellaneous = _etParamMiscellaneous.eParamMiscellaneous_SingleCommand;
                    break;
                case MeltazoControlID.AdvMiscellaneousMultipleCommands:
                    AParamID.featureId = _etFeature.eFeature_Miscellaneous;
                    AParamID.paramId.paramIdMiscellaneous = _etParamMiscellaneous.eParamMiscellaneous_MultipleCommands;
                    break;
                case MeltazoControlID.AdvMiscellaneousXPlusModeEnable:
                    AParamID.featureId = _etFeature.eFeature_Miscellaneous;
                    AParamID.paramId.paramIdMiscellaneous = _etParamMiscellaneous.eParamMiscellaneous_XPlusModeEnable ;
                    break;
                case MeltazoControlID.AdvMiscellaneousAPOEnable:
                    AParamID.featureId = _etFeature.eFeature_Miscellaneous;
                    AParamID.paramId.paramIdMiscellaneous = _etParamMiscellaneous.eParamMiscellaneous_APOEnable;
                    break;
                // The extended firmware version string also uses the Meltazo device control
                // feature, so it shares that feature with the S/PDIF and auto-sleep settings.
                case MeltazoControlID.AdvFirmwareVersionStringEx:
                    AParamID.featureId = _etFeature.eFeature_System_MeltazoDeviceControl;
                    AParamID.paramId.paramIdMeltazoDeviceControl = _etParamMeltazoDeviceControl.eParamMeltazoDeviceControl_FirmwareVersionStringEx;
                    break;

                // Auto-sleep is the last of the five advanced IDs mapped to the Meltazo device
                // control feature.
                case MeltazoControlID.AdvAutoSleepMode:
                    AParamID.featureId = _etFeature.eFeature_System_MeltazoDeviceControl;
                    AParamID.paramId.paramIdMeltazoDeviceControl = _etParamMeltazoDeviceControl.eParamMeltazoDeviceControl_AutoSleepMode;
                    break;
                // Any ID not listed above lands here, including IDs listed by the other methods in
                // this file. For example, ProfileNum passed to this method yields eFeature_Invalid
                // and eParamInvalid and prints "Meltazo Control ID Not Found - ProfileNum".
                default:
                    // The invalid pair is written to paramIdInvalid rather than to a
                    // feature-specific member, so a caller should test featureId before reading
                    // any paramId member.
                    AParamID.featureId = _etFeature.eFeature_Invalid;
                    AParamID.paramId.paramIdInvalid = _etParam.eParamInvalid;
                    Util.PrintDebug("Meltazo Control ID Not Found - " + AID.ToString());
                    break;
            }
        }


        /// <summary>
        /// Assign ParamID
        /// </summary>
        private void AssignParamIDEAXReverb(ref _stParam AParamID, MeltazoControlID AID) {
            // Covers two reverb features. The environment enable and level go to
            // eFeature_Effects_EAXEnvironment, and the active and enumerated presets go to
            // eFeature_Effects_EAX3, each through its own paramId member.
            switch (AID) {
                case MeltazoControlID.EAXEnvEnable:
                    AParamID.featureId = _etFeature.eFeature_Effects_EAXEnvironment;
                    AParamID.paramId.paramIdEAXEnvironment = _etParamEAXEnvironment.eParamEAXEnvironment_Enable;
                    break;
                case MeltazoControlID.EAXEnvValue:
                    AParamID.featureId = _etFeature.eFeature_Effects_EAXEnvironment;
                    AParamID.paramId.paramIdEAXEnvironment = _etParamEAXEnvironment.eParamEAXEnvironment_Level;
                    break;
                // The EAX3 cases write paramIdEAX3, not paramIdEAXEnvironment, even though all
                // four IDs belong to the reverb group.
                case MeltazoControlID.EAX3ActivePreset:
                    AParamID.featureId = _etFeature.eFeature_Effects_EAX3;
                    AParamID.paramId.paramIdEAX3 = _etParamEAX3.eParamEAX3_ActivePreset;
                    break;
                case MeltazoControlID.EAX3EnumPreset:
                    AParamID.featureId = _etFeature.eFeature_Effects_EAX3;
                    AParamID.paramId.paramIdEAX3 = _etParamEAX3.eParamEAX3_EnumPreset;
                    break;
                default:
                    AParamID.featureId = _etFeature.eFeature_Invalid;
                    AParamID.paramId.paramIdInvalid = _etParam.eParamInvalid;
                    Util.PrintDebug("Meltazo Control ID Not Found - " + AID.ToString());
                    break;
            }
        }

        /// <summary>
        /// assign param ID for scout mode
        /// </summary>
        private void AssignParamIDScoutMode(ref _stParam AParamID, MeltazoControlID AID) {
            // The only listed ID is ScoutModeOnOff, mapped to eFeature_EfxMasterControl. That is
            // the same feature SBXMasterOnOff uses in AssignParamIDHWProfile, and the two differ
            // only in the parameter written to paramIdEfxMasterControl.
            switch (AID) {
                case MeltazoControlID.ScoutModeOnOff:
                    AParamID.featureId = _etFeature.eFeature_EfxMasterControl;
                    AParamID.paramId.paramIdEfxMasterControl = _etParamEfxMasterControl.eParamEfxMasterControl_SCOUTModeMasterOnOff;
                    break;
                // Every ID other than ScoutModeOnOff ends here with the invalid pair and a debug
                // message.
                default:
                    AParamID.featureId = _etFeature.eFeature_Invalid;
                    AParamID.paramId.paramIdInvalid = _etParam.eParamInvalid;
                    Util.PrintDebug("Meltazo Control ID Not Found - " + AID.ToString());
                    break;
            }
        }

        /// <summary>
        /// Assign ParamID
        /// </summary>
        private void AssignParamIDHWProfile(ref _stParam AParamID, MeltazoControlID AID) {
            // Despite its name, this method maps the SBX master switch and the effects profile
            // IDs, not the THX hardware profile IDs. Those are listed in AssignParamIDAdvance, so
            // AdvSaveHWProfileTHX passed here falls to the default case.
            switch (AID) {
                case MeltazoControlID.SBXMasterOnOff:
                    AParamID.featureId = _etFeature.eFeature_EfxMasterControl;
                    AParamID.paramId.paramIdEfxMasterControl = _etParamEfxMasterControl.eParamEfxMasterControl_SBXMasterOnOff;
                    break;


                #region Profile
                // All thirteen profile cases use eFeature_EffectsProfile and write
                // paramIdEffectsProfile. Some parameter names differ from the ID names:
                // ProfileActive maps to eParamEffectsProfile_ActiveProfile, ProfileDetail to
                // eParamEffectsProfile_EffectsDetail, and ProfileRestore to
                // eParamEffectsProfile_RestoreProfile.
                case MeltazoControlID.ProfileNum:
                    AParamID.featureId = _etFeature.eFeature_EffectsProfile;
                    AParamID.paramId.paramIdEffectsProfile = _etParamEffectsProfile.eParamEffectsProfile_NumProfile;
                    break;
                case MeltazoControlID.ProfileInfo:
                    AParamID.featureId = _etFeature.eFeature_EffectsProfile;
                    AParamID.paramId.paramIdEffectsProfile = _etParamEffectsProfile.eParamEffectsProfile_ProfileInfo;
                    break;
                case MeltazoControlID.ProfileSave:
                    AParamID.featureId = _etFeature.eFeature_EffectsProfile;
                    AParamID.paramId.paramIdEffectsProfile = _etParamEffectsProfile.eParamEffectsProfile_ProfileSave;
                    break;
                case MeltazoControlID.ProfileLoad:
                    AParamID.featureId = _etFeature.eFeature_EffectsProfile;
                    AParamID.paramId.paramIdEffectsProfile = _etParamEffectsProfile.eParamEffectsProfile_ProfileLoad;
                    break;
                case MeltazoControlID.ProfileActive:
                    AParamID.featureId = _etFeature.eFeature_EffectsProfile;
                    AParamID.paramId.paramIdEffectsProfile = _etParamEffectsProfile.eParamEffectsProfile_ActiveProfile;
                    break;
                case MeltazoControlID.ProfileDetail:
                    AParamID.featureId = _etFeature.eFeature_EffectsProfile;
                    AParamID.paramId.paramIdEffectsProfile = _etParamEffectsProfile.eParamEffectsProfile_EffectsDetail;
                    break;
                case MeltazoControlID.ProfileAvatarID:
                    AParamID.featureId = _etFeature.eFeature_EffectsProfile;
                    AParamID.paramId.paramIdEffectsProfile = _etParamEffectsProfile.eParamEffectsProfile_AvatarID;
                    break;
                case MeltazoControlID.ProfileRestore:
                    AParamID.featureId = _etFeature.eFeature_EffectsProfile;
                    AParamID.paramId.paramIdEffectsProfile = _etParamEffectsProfile.eParamEffectsProfile_RestoreProfile;
                    break;
                case MeltazoControlID.ProfileLoadComplete:
                    AParamID.featureId = _etFeature.eFeature_EffectsProfile;
                    AParamID.paramId.paramIdEffectsProfile = _etParamEffectsProfile.eParamEffectsProfile_ProfileLoadComplete;
                    break;
                case MeltazoControlID.ProfileCopy:
                    AParamID.featureId = _etFeature.eFeature_EffectsProfile;
                    AParamID.paramId.paramIdEffectsProfile = _etParamEffectsProfile.eParamEffectsProfile_CopyProfile;
                    break;
                case MeltazoControlID.ProfileSwap:
                    AParamID.featureId = _etFeature.eFeature_EffectsProfile;
                    AParamID.paramId.paramIdEffectsProfile = _etParamEffectsProfile.eParamEffectsProfile_SwapProfile;
                    break;
                case MeltazoControlID.ProfileName:
                    AParamID.featureId = _etFeature.eFeature_EffectsProfile;
                    AParamID.paramId.paramIdEffectsProfile = _etParamEffectsProfile.eParamEffectsProfile_ProfileName;
                    break;
                // ProfileDetailEx maps to its own parameter, EffectsDetailEx, rather than reusing
                // the one for ProfileDetail.
                case MeltazoControlID.ProfileDetailEx:
                    AParamID.featureId = _etFeature.eFeature_EffectsProfile;
                    AParamID.paramId.paramIdEffectsProfile = _etParamEffectsProfile.eParamEffectsProfile_EffectsDetailEx;
                    break;
                #endregion

                // The SBX and profile IDs are the only ones this switch accepts. Anything else
                // gets the invalid pair and a debug line.
                default:
                    AParamID.featureId = _etFeature.eFeature_Invalid;
                    AParamID.paramId.paramIdInvalid = _etParam.eParamInvalid;
                    Util.PrintDebug("Meltazo Control ID Not Found - " + AID.ToString());
                    break;
            }
        }

        /// <summary>
        /// Assign ParamID
        /// </summary>
        private void AssignParamIDDeviceControlPermission(ref _stParam AParamID, MeltazoControlID AID) {
            // Only the permission-state ID is listed. It maps to eFeature_DeviceControlPermission
            // and its PermissionState parameter.
            switch (AID) {
                case MeltazoControlID.DeviceControlPermissionState:
                    AParamID.featureId = _etFeature.eFeature_DeviceControlPermission;
                    // The space after the dot is ordinary member access and still writes
                    // paramIdDeviceControlPermission on the caller's struct.
                    AParamID. paramId.paramIdDeviceControlPermission = _etParamDeviceControlPermission.eParamDeviceControlPermission_PermissionState;
                    break;

                // Any other ID leaves the struct holding the invalid feature and parameter.
                default:
                    AParamID.featureId = _etFeature.eFeature_Invalid;
                    AParamID.paramId.paramIdInvalid = _etParam.eParamInvalid;
                    Util.PrintDebug("Meltazo Control ID Not Found - " + AID.ToString());
                    break;
            }
        }

        /// <summary>
        /// Assign ParamID
        /// </summary>
        private void AssignParamIDXena2Control(ref _stParam AParamID, MeltazoControlID AID) {
            // All twelve Xena2 cases use eFeature_Xena2Control and write paramIdXena2Control. Only
            // the parameter value tells status, LED, battery, power, polling and version queries
            // apart.
            switch (AID) {
                case MeltazoControlID.Xena2ControlSlotcardStatus:
                    AParamID.featureId = _etFeature.eFeature_Xena2Control;
                    AParamID.paramId.paramIdXena2Control = _etParamXena2Control.eParamXena2Control_SlotcardStatus;
                    break;
                case MeltazoControlID.Xena2ControlHeadsetStatus:
                    AParamID.featureId = _etFeature.eFeature_Xena2Control;
                    AParamID.paramId.paramIdXena2Control = _etParamXena2Control.eParamXena2Control_HeadsetStatus;
                    break;
                // Xena2 pulsation and intensity are parameters of the Xena2 feature. They are
                // separate from the LED pulsation and intensity mapped in AssignParamIDAdvance, so
                // the ID chosen decides which feature receives the request.
                case MeltazoControlID.Xena2ControlPulsation:
                    AParamID.featureId = _etFeature.eFeature_Xena2Control;
                    AParamID.paramId.paramIdXena2Control = _etParamXena2Control.eParamXena2Control_Pulsation;
                    break;
                case MeltazoControlID.Xena2ControlIntensity:
                    AParamID.featureId = _etFeature.eFeature_Xena2Control;
                    AParamID.paramId.paramIdXena2Control = _etParamXena2Control.eParamXena2Control_Intensity;
                    break;
                // Xena2 battery level and step size belong to eFeature_Xena2Control, while
                // BatteryLevel in AssignParamIDBattery maps to eFeature_Battery. Picking the wrong
                // ID sends the request to a different feature.
                case MeltazoControlID.Xena2ControlBatteryLevel:
                    AParamID.featureId = _etFeature.eFeature_Xena2Control;
                    AParamID.paramId.paramIdXena2Control = _etParamXena2Control.eParamXena2Control_BatteryLevel;
                    break;
                case MeltazoControlID.Xena2ControlBatteryLevelStepSize:
                    AParamID.featureId = _etFeature.eFeature_Xena2Control;
                    AParamID.paramId.paramIdXena2Control = _etParamXena2Control.eParamXena2Control_BatteryLevelStepSize;
                    break;
                case MeltazoControlID.Xena2ControlBatteryChargingStatus:
                    AParamID.featureId = _etFeature.eFeature_Xena2Control;
                    AParamID.paramId.paramIdXena2Control = _etParamXena2Control.eParamXena2Control_BatteryChargingStatus;
                    break;
                case MeltazoControlID.Xena2ControlLowBattStatus:
                    AParamID.featureId = _etFeature.eFeature_Xena2Control;
                    AParamID.paramId.paramIdXena2Control = _etParamXena2Control.eParamXena2Control_LowBattStatus;
                    break;
                case MeltazoControlID.Xena2ControlUSBPowered:
                    AParamID.featureId = _etFeature.eFeature_Xena2Control;
                    AParamID.paramId.paramIdXena2Control = _etParamXena2Control.eParamXena2Control_USBPowered;
                    break;
                case MeltazoControlID.Xena2ControlPollingInterval:
                    AParamID.featureId = _etFeature.eFeature_Xena2Control;
                    AParamID.paramId.paramIdXena2Control = _etParamXena2Control.eParamXena2Control_PollingInterval;
                    break;
                // The transmitter and receiver versions are two distinct parameters of the same
                // Xena2 feature.
                case MeltazoControlID.Xena2ControlTxVersion:
                    AParamID.featureId = _etFeature.eFeature_Xena2Control;
                    AParamID.paramId.paramIdXena2Control = _etParamXena2Control.eParamXena2Control_TxVersion;
                    break;
                case MeltazoControlID.Xena2ControlRxVersion:
                    AParamID.featureId = _etFeature.eFeature_Xena2Control;
                    AParamID.paramId.paramIdXena2Control = _etParamXena2Control.eParamXena2Control_RxVersion;
                    break;
                // IDs outside the twelve Xena2 cases get the invalid pair and a debug message.
                default:
                    AParamID.featureId = _etFeature.eFeature_Invalid;
                    AParamID.paramId.paramIdInvalid = _etParam.eParamInvalid;
                    Util.PrintDebug("Meltazo Control ID Not Found - " + AID.ToString());
                    break;
            }
        }
        /// <summary>
        /// Public, unlike most mappers in this file, so it can be called from outside the class. It
        /// maps three battery IDs, info, level and status, to eFeature_Battery and the matching
        /// paramIdBattery value.
        /// </summary>
        public void AssignParamIDBattery(ref _stParam AParamID, MeltazoControlID AID) {
            switch (AID) {
                case MeltazoControlID.BatteryInfo:
                    AParamID.featureId = _etFeature.eFeature_Battery;
                    AParamID.paramId.paramIdBattery = _etParamBattery.eParamBattery_Info;
                    break;
                case MeltazoControlID.BatteryLevel:
                    AParamID.featureId = _etFeature.eFeature_Battery;
                    AParamID.paramId.paramIdBattery = _etParamBattery.eParamBattery_Level;
                    break;
                case MeltazoControlID.BatteryStatus:
                    AParamID.featureId = _etFeature.eFeature_Battery;
                    AParamID.paramId.paramIdBattery = _etParamBattery.eParamBattery_Status;
                    break;
                // An unlisted ID, such as Xena2ControlBatteryLevel, ends here with
                // eFeature_Invalid and a debug line naming it.
                default:
                    AParamID.featureId = _etFeature.eFeature_Invalid;
                    AParamID.paramId.paramIdInvalid = _etParam.eParamInvalid;
                    Util.PrintDebug("Meltazo Control ID Not Found - " + AID.ToString());
                    break;
            }
        }

        /// <summary>
        /// Assign ParamID
        /// </summary>
        public void AssignParamIDDeviceFeature(ref _stParam AParamID, MeltazoControlID AID) {
            // Public like AssignParamIDBattery. It lists only ANCEnable, which maps to
            // eFeature_Effects_ANC with the enable parameter in paramIdANC.
            switch (AID) {


                case MeltazoControlID.ANCEnable:
                    AParamID.featureId = _etFeature.eFeature_Effects_ANC;
                    AParamID.paramId.paramIdANC = _etParamANC.eParamANC_Enable;
                    break;

                // Every other ID returns the invalid pair, so a caller passing anything but
                // ANCEnable must treat the struct as unmapped.
                default:
                    AParamID.featureId = _etFeature.eFeature_Invalid;
                    AParamID.paramId.paramIdInvalid = _etParam.eParamInvalid;
                    Util.PrintDebug("Meltazo Control ID Not Found - " + AID.ToString());
                    break;
            }
        }

    }
}

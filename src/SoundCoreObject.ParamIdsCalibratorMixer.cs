/*
 * Translates a MeltazoControlID into the VellaZa._stParam pair that names one device parameter. It
 * writes featureId and the paramId member that belongs to that feature. Two mapping methods split
 * the IDs between them: one covers speaker calibrator controls and the other covers mixer
 * controls, so a caller has to pick the method that owns the ID. Both take the struct by ref and
 * change the caller's copy in place, reading nothing from it first and keeping no state of their
 * own. An ID that the chosen method does not list marks the struct with eFeature_Invalid and
 * eParamInvalid and writes a debug line instead of throwing.
 */
using System.Windows;


namespace Meltazo
{
    public partial class SoundCoreObject
    {
        /// <summary>
        /// On a match, only featureId and paramId.paramIdSpeakerCalibrator are written, so any
        /// other fields of the struct keep the values the caller passed in. Every listed case uses
        /// the same feature, eFeature_Effects_SpeakerCalibrator, and only the parameter enum
        /// changes. For example, SpkCalibratorLFEDelay yields featureId
        /// eFeature_Effects_SpeakerCalibrator and paramIdSpeakerCalibrator
        /// eParamSpeakerCalibrator_LFE_Delay.
        /// </summary>
        private void AssignParamIDSpkCalibrator(ref VellaZa._stParam AParamID, MeltazoControlID AID)
        {
            // Only speaker calibrator controls are listed here. Any other MeltazoControlID, mixer
            // controls included, falls through to the invalid default, so callers must route each
            // control to the matching Assign method.
            switch (AID)
            {
                // CenterEQ is the one equalizer entry. The cases after it come in three blocks of
                // eight channels each (level, invert, delay), followed by three settings that
                // apply to the whole calibrator.
                case MeltazoControlID.SpkCalibratorCenterEQ:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerCalibrator;
                    AParamID.paramId.paramIdSpeakerCalibrator = VellaZa._etParamSpeakerCalibrator.eParamSpeakerCalibrator_CenterEQ;
                    break;

                // Level block. The eight channels run FrontLeft, FrontRight, FrontCenter, LFE,
                // RearLeft, RearRight, SurroundLeft, SurroundRight, and the Invert and Delay
                // blocks repeat that order. A new channel therefore needs a case in each of the
                // three blocks before all its attributes are mapped.
                case MeltazoControlID.SpkCalibratorFrontLeftLevel:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerCalibrator;
                    AParamID.paramId.paramIdSpeakerCalibrator = VellaZa._etParamSpeakerCalibrator.eParamSpeakerCalibrator_FrontLeft_Level;
                    break;

                case MeltazoControlID.SpkCalibratorFrontRightLevel:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerCalibrator;
                    AParamID.paramId.paramIdSpeakerCalibrator = VellaZa._etParamSpeakerCalibrator.eParamSpeakerCalibrator_FrontRight_Level;
                    break;

                case MeltazoControlID.SpkCalibratorFrontCenterLevel:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerCalibrator;
                    AParamID.paramId.paramIdSpeakerCalibrator = VellaZa._etParamSpeakerCalibrator.eParamSpeakerCalibrator_FrontCenter_Level;
                    break;

                case MeltazoControlID.SpkCalibratorLFELevel:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerCalibrator;
                    AParamID.paramId.paramIdSpeakerCalibrator = VellaZa._etParamSpeakerCalibrator.eParamSpeakerCalibrator_LFE_Level;
                    break;

                case MeltazoControlID.SpkCalibratorRearLeftLevel:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerCalibrator;
                    AParamID.paramId.paramIdSpeakerCalibrator = VellaZa._etParamSpeakerCalibrator.eParamSpeakerCalibrator_RearLeft_Level;
                    break;

                case MeltazoControlID.SpkCalibratorRearRightLevel:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerCalibrator;
                    AParamID.paramId.paramIdSpeakerCalibrator = VellaZa._etParamSpeakerCalibrator.eParamSpeakerCalibrator_RearRight_Level;
                    break;

                case MeltazoControlID.SpkCalibratorSurroundLeftLevel:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerCalibrator;
                    AParamID.paramId.paramIdSpeakerCalibrator = VellaZa._etParamSpeakerCalibrator.eParamSpeakerCalibrator_SurroundLeft_Level;
                    break;

                case MeltazoControlID.SpkCalibratorSurroundRightLevel:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerCalibrator;
                    AParamID.paramId.paramIdSpeakerCalibrator = VellaZa._etParamSpeakerCalibrator.eParamSpeakerCalibrator_SurroundRight_Level;
                    break;

                // Invert block, in the same channel order as the level block. Each case maps to
                // the _Invert member of its own channel. When a case is copied, the control ID and
                // the enum suffix must change together, or two controls end up addressing one
                // parameter.
                case MeltazoControlID.SpkCalibratorFrontLeftInvert:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerCalibrator;
                    AParamID.paramId.paramIdSpeakerCalibrator = VellaZa._etParamSpeakerCalibrator.eParamSpeakerCalibrator_FrontLeft_Invert;
                    break;

                case MeltazoControlID.SpkCalibratorFrontRightInvert:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerCalibrator;
                    AParamID.paramId.paramIdSpeakerCalibrator = VellaZa._etParamSpeakerCalibrator.eParamSpeakerCalibrator_FrontRight_Invert;
                    break;

                case MeltazoControlID.SpkCalibratorFrontCenterInvert:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerCalibrator;
                    AParamID.paramId.paramIdSpeakerCalibrator = VellaZa._etParamSpeakerCalibrator.eParamSpeakerCalibrator_FrontCenter_Invert;
                    break;

                case MeltazoControlID.SpkCalibratorLFEInvert:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerCalibrator;
                    AParamID.paramId.paramIdSpeakerCalibrator = VellaZa._etParamSpeakerCalibrator.eParamSpeakerCalibrator_LFE_Invert;
                    break;

                case MeltazoControlID.SpkCalibratorRearLeftInvert:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerCalibrator;
                    AParamID.paramId.paramIdSpeakerCalibrator = VellaZa._etParamSpeakerCalibrator.eParamSpeakerCalibrator_RearLeft_Invert;
                    break;

                case MeltazoControlID.SpkCalibratorRearRightInvert:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerCalibrator;
                    AParamID.paramId.paramIdSpeakerCalibrator = VellaZa._etParamSpeakerCalibrator.eParamSpeakerCalibrator_RearRight_Invert;
                    break;

                case MeltazoControlID.SpkCalibratorSurroundLeftInvert:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerCalibrator;
                    AParamID.paramId.paramIdSpeakerCalibrator = VellaZa._etParamSpeakerCalibrator.eParamSpeakerCalibrator_SurroundLeft_Invert;
                    break;

                case MeltazoControlID.SpkCalibratorSurroundRightInvert:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerCalibrator;
                    AParamID.paramId.paramIdSpeakerCalibrator = VellaZa._etParamSpeakerCalibrator.eParamSpeakerCalibrator_SurroundRight_Invert;
                    break;

                // Delay block, in the same channel order again. LFE has its own delay entry, just
                // like the full-range channels.
                case MeltazoControlID.SpkCalibratorFrontLeftDelay:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerCalibrator;
                    AParamID.paramId.paramIdSpeakerCalibrator = VellaZa._etParamSpeakerCalibrator.eParamSpeakerCalibrator_FrontLeft_Delay;
                    break;

                case MeltazoControlID.SpkCalibratorFrontRightDelay:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerCalibrator;
                    AParamID.paramId.paramIdSpeakerCalibrator = VellaZa._etParamSpeakerCalibrator.eParamSpeakerCalibrator_FrontRight_Delay;
                    break;

                case MeltazoControlID.SpkCalibratorFrontCenterDelay:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerCalibrator;
                    AParamID.paramId.paramIdSpeakerCalibrator = VellaZa._etParamSpeakerCalibrator.eParamSpeakerCalibrator_FrontCenter_Delay;
                    break;

                case MeltazoControlID.SpkCalibratorLFEDelay:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerCalibrator;
                    AParamID.paramId.paramIdSpeakerCalibrator = VellaZa._etParamSpeakerCalibrator.eParamSpeakerCalibrator_LFE_Delay;
                    break;

                case MeltazoControlID.SpkCalibratorRearLeftDelay:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerCalibrator;
                    AParamID.paramId.paramIdSpeakerCalibrator = VellaZa._etParamSpeakerCalibrator.eParamSpeakerCalibrator_RearLeft_Delay;
                    break;

                case MeltazoControlID.SpkCalibratorRearRightDelay:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerCalibrator;
                    AParamID.paramId.paramIdSpeakerCalibrator = VellaZa._etParamSpeakerCalibrator.eParamSpeakerCalibrator_RearRight_Delay;
                    break;

                case MeltazoControlID.SpkCalibratorSurroundLeftDelay:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerCalibrator;
                    AParamID.paramId.paramIdSpeakerCalibrator = VellaZa._etParamSpeakerCalibrator.eParamSpeakerCalibrator_SurroundLeft_Delay;
                    break;

                case MeltazoControlID.SpkCalibratorSurroundRightDelay:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerCalibrator;
                    AParamID.paramId.paramIdSpeakerCalibrator = VellaZa._etParamSpeakerCalibrator.eParamSpeakerCalibrator_SurroundRight_Delay;
                    break;

                // MasterVolume, Mute and MaxSpeakerDistance are not tied to any channel, yet they
                // still go to the speaker calibrator feature like every other case here.
                case MeltazoControlID.SpkCalibratorMasterVolume:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerCalibrator;
                    AParamID.paramId.paramIdSpeakerCalibrator = VellaZa._etParamSpeakerCalibrator.eParamSpeakerCalibrator_MasterVolume;
                    break;

                case MeltazoControlID.SpkCalibratorMute:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerCalibrator;
                    AParamID.paramId.paramIdSpeakerCalibrator = VellaZa._etParamSpeakerCalibrator.eParamSpeakerCalibrator_Mute;
                    break;

                // A calibrator ID with no case in this switch, including one added to the enum
                // later, reaches the default and is reported as invalid.
                case MeltazoControlID.SpkCalibratorMaxSpeakerDistance:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Effects_SpeakerCalibrator;
                    AParamID.paramId.paramIdSpeakerCalibrator = VellaZa._etParamSpeakerCalibrator.eParamSpeakerCalibrator_MaxSpeakerDistance;
                    break;

                // The invalid pair is written even though the ID was unknown, so the struct never
                // keeps a feature left over from an earlier call. Callers can test featureId
                // against eFeature_Invalid to detect the miss. Mixer IDs end up here too. The
                // debug text uses AID.ToString(), which prints the enum name, or the bare number
                // when AID holds a value the enum does not define.
                default:
                    // The parameter half is written through paramIdInvalid, keeping the rule that
                    // the paramId member written follows the feature set beside it.
                    AParamID.featureId = VellaZa._etFeature.eFeature_Invalid;
                    AParamID.paramId.paramIdInvalid = VellaZa._etParam.eParamInvalid;
                    Util.PrintDebug("Meltazo Control ID Not Found - " + AID.ToString());
                    break;
            }
        }

        /// <summary>
        /// Fills AParamID in place for mixer controls. Unlike the speaker calibrator map, mixer
        /// controls span two features. Input multiplexing and associated devices go to
        /// eFeature_System_MeltazoDeviceControl, and direct monitoring goes to
        /// eFeature_Direct_MonitorControl. The paramId member written in each case must match the
        /// feature set in that same case.
        /// </summary>
        private void AssignParamIDMixer(ref VellaZa._stParam AParamID, MeltazoControlID AID)
        {
            // The case order mixes features. The two multiplex cases and the final case use device
            // control, and the ten cases between them use direct monitoring. C# matches cases by
            // value, so this ordering has no effect on the result.
            switch (AID)
            {
                // MixerEnumMultiplexInputs maps to the enumeration parameter and
                // MixerMultiplexInput to the selection parameter. Both sit under the device
                // control feature and write paramIdMeltazoDeviceControl.
                case MeltazoControlID.MixerEnumMultiplexInputs:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_MeltazoDeviceControl;
                    AParamID.paramId.paramIdMeltazoDeviceControl = VellaZa._etParamMeltazoDeviceControl.eParamMeltazoDeviceControl_EnumMultiplexInputs;
                    break;

                case MeltazoControlID.MixerMultiplexInput:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_MeltazoDeviceControl;
                    AParamID.paramId.paramIdMeltazoDeviceControl = VellaZa._etParamMeltazoDeviceControl.eParamMeltazoDeviceControl_MultiplexInput;
                    break;

                // Direct monitoring begins with the source enumeration, followed by one enable
                // flag per source and then the per-source levels.
                case MeltazoControlID.MixerEnumDirectMonitorSource:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Direct_MonitorControl;
                    AParamID.paramId.paramIdDirectMonitorControl = VellaZa._etParamDirectMonitorControl.eParamDirectMonitorControl_EnumDirMonitorSource;
                    break;

                // There are seven enable cases in a row: LineIn1, LineIn2, Mic1, Mic2, FPMic1,
                // FPAux1 and MasterMic, each mapping to the matching _Enable parameter.
                case MeltazoControlID.MixerDirectMonitorLineIn1Enable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Direct_MonitorControl;
                    AParamID.paramId.paramIdDirectMonitorControl = VellaZa._etParamDirectMonitorControl.eParamDirectMonitorControl_LineIn1Enable;
                    break;

                case MeltazoControlID.MixerDirectMonitorLineIn2Enable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Direct_MonitorControl;
                    AParamID.paramId.paramIdDirectMonitorControl = VellaZa._etParamDirectMonitorControl.eParamDirectMonitorControl_LineIn2Enable;
                    break;

                case MeltazoControlID.MixerDirectMonitorMic1Enable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Direct_MonitorControl;
                    AParamID.paramId.paramIdDirectMonitorControl = VellaZa._etParamDirectMonitorControl.eParamDirectMonitorControl_Mic1Enable;
                    break;

                case MeltazoControlID.MixerDirectMonitorMic2Enable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Direct_MonitorControl;
                    AParamID.paramId.paramIdDirectMonitorControl = VellaZa._etParamDirectMonitorControl.eParamDirectMonitorControl_Mic2Enable;
                    break;

                case MeltazoControlID.MixerDirectMonitorFPMic1Enable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Direct_MonitorControl;
                    AParamID.paramId.paramIdDirectMonitorControl = VellaZa._etParamDirectMonitorControl.eParamDirectMonitorControl_FPMic1Enable;
                    break;

                case MeltazoControlID.MixerDirectMonitorFPAux1Enable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Direct_MonitorControl;
                    AParamID.paramId.paramIdDirectMonitorControl = VellaZa._etParamDirectMonitorControl.eParamDirectMonitorControl_FPAux1Enable;
                    break;

                case MeltazoControlID.MixerDirectMonitorMasterMicEnable:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Direct_MonitorControl;
                    AParamID.paramId.paramIdDirectMonitorControl = VellaZa._etParamDirectMonitorControl.eParamDirectMonitorControl_MasterMicEnable;
                    break;

                // Only Mic1 and Mic2 have level entries, so a level control for any other source
                // would fall to the default. For example, MixerDirectMonitorMic2Level gives
                // featureId eFeature_Direct_MonitorControl and paramIdDirectMonitorControl
                // eParamDirectMonitorControl_Mic2Level.
                case MeltazoControlID.MixerDirectMonitorMic1Level:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Direct_MonitorControl;
                    AParamID.paramId.paramIdDirectMonitorControl = VellaZa._etParamDirectMonitorControl.eParamDirectMonitorControl_Mic1Level;
                    break;

                case MeltazoControlID.MixerDirectMonitorMic2Level:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Direct_MonitorControl;
                    AParamID.paramId.paramIdDirectMonitorControl = VellaZa._etParamDirectMonitorControl.eParamDirectMonitorControl_Mic2Level;
                    break;

                    // This case sits after the direct monitor cases but goes back to the device
                    // control feature, so it writes paramIdMeltazoDeviceControl rather than
                    // paramIdDirectMonitorControl. The control ID ends in Data, while the
                    // parameter it maps to is EnumAssociatedDevices.
                    case MeltazoControlID.MixerEnumAssociatedDeviceData:
                    AParamID.featureId = VellaZa._etFeature.eFeature_System_MeltazoDeviceControl;
                    AParamID.paramId.paramIdMeltazoDeviceControl = VellaZa._etParamMeltazoDeviceControl.eParamMeltazoDeviceControl_EnumAssociatedDevices;
                    break;

                // Gives the same invalid result and debug line as the calibrator default. Any
                // speaker calibrator ID passed to this method lands in this branch.
                default:
                    AParamID.featureId = VellaZa._etFeature.eFeature_Invalid;
                    AParamID.paramId.paramIdInvalid = VellaZa._etParam.eParamInvalid;
                    Util.PrintDebug("Meltazo Control ID Not Found - " + AID.ToString());
                    break;
            }
        }
    }

}

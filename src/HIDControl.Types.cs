/*
 * Defines the numeric identifiers, value kinds and callback signatures that HIDControl uses to
 * address device features. FeatureID values sit under MainFeatureID groups, and the delegates
 * describe handlers that receive per-key lighting, audio-prompt and sleep modes, output masks, LED
 * pattern, slot and on/off state, and DPI preset changes.
 */
using System;
using System.Windows;

namespace Meltazo
{
    public partial class HIDControl
    {
        /// <summary>
        /// Feature IDs follow a main group number times 100 plus a small index, so integer division
        /// by 100 gives the group: GraphicEQTrebleGain 418 / 100 = 4, which is
        /// MainFeatureID.GraphicEQ, and XVoiceMasterEnable 100001 / 100 = 1000, which is XVoice.
        /// The AutoSleepMode values 200501 and 200502 give 2005, which has no MainFeatureID entry.
        /// </summary>
        public enum FeatureID : uint
        {
            SurroundMode = 102,
            DialogPlusEnable = 201,
            DialogPlusValue = 202,
            DialogPlusMode = 203,
            SmartVolumePlusMode = 301,
            GraphicEQEnable = 401,
            GraphicEQActivePreset = 402,
            GraphicEQEnumPreset = 403,
            GraphicEQSavePreset = 404,
            GraphicEQRemovePreset = 405,
            GraphicEQPreampGain = 406,
            GraphicEQBand1Gain = 407,
            GraphicEQBand2Gain = 408,
            GraphicEQBand3Gain = 409,
            GraphicEQBand4Gain = 410,
            GraphicEQBand5Gain = 411,
            GraphicEQBand6Gain = 412,
            GraphicEQBand7Gain = 413,
            GraphicEQBand8Gain = 414,
            GraphicEQBand9Gain = 415,
            GraphicEQBand10Gain = 416,
            GraphicEQBassGain = 417,
            GraphicEQTrebleGain = 418,
            RoarEnable = 501,
            SpeakerActiveProfile = 10101,
            SpeakerEnumProfile = 10102,
            XVoiceMasterEnable = 100001,
            MicSmartVolumeEnable = 100101,
            MicSmartVolumeValue = 100102,
            MicSmartVolumeMode = 100103,
            VoiceFocusButtonEnable = 100201,
            VoiceFXActivePreset = 100301,
            VoiceFXEnumPreset = 100302,
            VoiceFXPlayVoice = 100303,
            FirmwareVersion = 200001,
            RestoreDefault = 200101,
            ControlPermissionEnable = 200201,
            AudioPromptControlEnumMode = 200301,
            AudioPromptControlActiveMode = 200302,
            DeviceDisplayTimeGetTime = 200401,
            DeviceDisplayTimeSetTime = 200402,
            AutoSleepModeEnumMode = 200501,
            AutoSleepModeActiveMode = 200502,
            DeviceReset = 299901,
            LEDOnOffMode = 300001
        }

        /// <summary>
        /// The members have no explicit values, so they number from 0 for Boolean to 6 for Command.
        /// </summary>
        public enum FeatureValueType
        {
            Boolean,
            UnsignedInteger,
            Float,
            List,
            Long,
            String,
            Command
        }

        /// <summary>
        /// These group numbers form the high part of FeatureID values; for example, Firmware 2000
        /// holds FeatureID 200001.
        /// </summary>
        public enum MainFeatureID : uint
        {
            Surround = 1,
            DialogPlus = 2,
            SmartVolumePlus = 3,
            GraphicEQ = 4,
            Roar = 5,
            SpeakerProfile = 101,
            XVoice = 1000,
            MicSmartVolume = 1001,
            VoiceFocus = 1002,
            VoiceFX = 1003,
            Firmware = 2000,
            Restore = 2001,
            ControlPermission = 2002,
            AudioPromptControl = 2003,
            DeviceDisplayTime = 2004,
            Device = 2999,
            LEDDevice = 3000
        }
        /// <summary>
        /// Callback for one key's lighting, which receives the key index, the pattern to play, its
        /// colour and the pattern period in milliseconds.
        /// </summary>
        public delegate void PFNKEYBOARD_PERKEYINFO(
            CTHIDRpALibrary.CTKEYBOARD_LEDIndex nButtonID,
            CTHIDRpALibrary.CTLED_Pattern nPatternID,
            CTHIDRpALibrary.CTColour color,
            uint nPeriodTimeMS);

        public delegate void PFNCBAudioPromptCtrl(int iAudioPromptMode);

        public delegate void PFNCBAutoSleepMode(bool bAutoSleep);

        public delegate void PFNCBOutputTargetCtrl(uint dwMask);

        public delegate void PFNLEDActivePatternMode(int bLEDActivePattern);

        public delegate void PFNLEDActivePatternModeTiming(int bLEDActivePattern, int bLEDActivePatternTiming);

        public delegate void PFNLEDActiveSlotMode(int bLEDActiveSlot);

        /// <summary>
        /// Direction handlers receive the pattern, a direction flag and the direction value as
        /// separate arguments.
        /// </summary>
        public delegate void PFNLEDActiveWavePatternModeDirection(int bLEDActivePattern, uint bLEDActivePatternDirectionFlag, uint bLEDActivePatternDirection);

        public delegate void PFNLEDONOFMode(bool bLedONOF);

        public delegate void PFNLEDSlotColor(uint nSlotIndex);

        public delegate void PFNLEDSlotColorPattern(int bLEDActivePattern);

        public delegate void PFNLEDSlotProfileName(uint nSlotIndex);

        /// <summary>
        /// These two handlers receive no arguments, so a receiver must read the current LED state
        /// itself.
        /// </summary>
        public delegate void PFNLEDV2ProfileParam();

        public delegate void PFNLEDV2SettingsParamChange();

        public delegate void PFNPerformanceActiveDpiPreset(uint nPerformanceActiveDpiPreset);
    }
}

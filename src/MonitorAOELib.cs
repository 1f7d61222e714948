/*
 * Switches the playback device to a given speaker configuration and a 48 kHz endpoint format, then
 * puts both back later, keeping the earlier state in per-user registry values between the two
 * calls. SetSpeakerConfig records the endpoint format and the previous speaker configuration
 * before it changes anything. ResetSpeakerConfig reads them back and restores only what still
 * matches what was applied. Paired private helpers write and read the restore flag with the last
 * configuration, and the saved sample rate with the bit depth. A saved format of 0/0 marks that no
 * format restore is pending.
 */
using System;
using Microsoft.Win32;

namespace Meltazo
{
    // Local helper
    class MonitorAOELib
    {
        public static void SetSpeakerConfig(MeltazoControl AMalCtrl, uint ASpkConfig, string ARegPath, string ARegSpkConfigRestoreKey, string ARegSpkConfigValueKey, string ARegSamplesPerSecValueKey, string ARegBitsPerSampleValueKey)
        {
            // The format is saved even when the configuration needs no change. ResetSpeakerConfig
            // only puts it back when the restore flag was set.
            SaveAudioEngineDeviceFormatOfOutputEndpoint(AMalCtrl.GetCurrentPlaybackEndpointID(), ARegPath, ARegSamplesPerSecValueKey, ARegBitsPerSampleValueKey);

            bool SetSpkConfig = false;
            uint LastSpkConfig = 0, LocalSpkConfig = 0;
            // If the current configuration cannot be read, nothing is changed, and the flag is
            // written as false with a last value of 0.
            if (AMalCtrl.GetParamInt(MeltazoControlID.SpkConfig, out LocalSpkConfig))
            {
                LastSpkConfig = LocalSpkConfig;
                if (LastSpkConfig != ASpkConfig)
                {
                    // The flag records whether this call made the change, so a configuration that
                    // already matched is never later "restored" to itself.
                    SetSpkConfig = AMalCtrl.SetParamInt(MeltazoControlID.SpkConfig, ASpkConfig);
                }
            }
            SetRestoreSpkConfig(SetSpkConfig, LastSpkConfig, ARegPath, ARegSpkConfigRestoreKey, ARegSpkConfigValueKey);
        }

        public static void ResetSpeakerConfig(MeltazoControl AMalCtrl, uint ASpkConfig, string ARegPath, string ARegSpkConfigRestoreKey, string ARegSpkConfigValueKey, string ARegSamplesPerSecValueKey, string ARegBitsPerSampleValueKey)
        {
            bool SetSpkConfig = false;
            uint LastSpkConfig = 0;
            // GetRestoreSpkConfig always returns true; the restore flag read from the registry is
            // what decides whether anything happens.
            if (GetRestoreSpkConfig(ref SetSpkConfig, ref LastSpkConfig, ARegPath, ARegSpkConfigRestoreKey, ARegSpkConfigValueKey))
            {
                if (SetSpkConfig)
                {
                    uint CurrentSpkConfig = 0;
                    if (AMalCtrl.GetParamInt(MeltazoControlID.SpkConfig, out CurrentSpkConfig))
                    {
                        // Restore only while the configuration is still the one SetSpeakerConfig
                        // applied. If something else changed it in the meantime, that choice is
                        // kept and the saved format is discarded as 0/0 instead.
                        if (CurrentSpkConfig == ASpkConfig)
                        {
                            // Restore
                            AMalCtrl.SetParamInt(MeltazoControlID.SpkConfig, LastSpkConfig);
                            ResetAudioEngineDeviceFormatOfOutputEndpoint(AMalCtrl.GetCurrentPlaybackEndpointID(),ARegPath, ARegSamplesPerSecValueKey, ARegBitsPerSampleValueKey);
                        }
                        else
                        {
                            SetRestoreSpeakerFormat(0, 0, ARegPath, ARegSamplesPerSecValueKey, ARegBitsPerSampleValueKey);
                        }
                    }
                    // The flag is cleared even when the current configuration could not be read,
                    // so a second reset does nothing; in that case the saved format stays in the
                    // registry.
                    SetRestoreSpkConfig(false, 0, ARegPath, ARegSpkConfigRestoreKey, ARegSpkConfigValueKey);
                }
            }
        }

        /// <summary>
        /// Forces the endpoint to 48000 Hz / 24-bit, or to 48000 Hz / 16-bit if the 24-bit set is
        /// refused. The format ID read from the endpoint is passed back unchanged. Nothing is set
        /// when the read fails or the format is already 48000/24.
        /// </summary>
        public static void SetWindowsAudioEngineDeviceFormatOfAudioOutputEndpoint(string AEndpointID)
        {
            uint CurrentSamplesPerSec = 0;
            UInt16 CurrentBitsPerSample = 0;
            Guid DevFormatID = Guid.Empty;
            MeltazoLegacy.CTAUDENDPOINTRESULT DeviceFormatResult = 
                MeltazoLegacy.CSCTGetWindowsAudioEngineDeviceFormatOfAudioOutputEndpoint(AEndpointID,
                    ref CurrentSamplesPerSec, ref CurrentBitsPerSample, ref DevFormatID);
            if (DeviceFormatResult == MeltazoLegacy.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
            {
                if ((CurrentSamplesPerSec != 48000) || (CurrentBitsPerSample != 24))
                {
                    // 24-bit is tried first
                    MeltazoLegacy.CTAUDENDPOINTRESULT SetDevFormatResult =
                        MeltazoLegacy.CSCTSetWindowsAudioEngineDeviceFormatOfAudioOutputEndpoint(AEndpointID, 48000, 24, DevFormatID);

                    // Backup format is 16-bit
                    if (SetDevFormatResult != MeltazoLegacy.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
                    {
                        SetDevFormatResult = MeltazoLegacy.CSCTSetWindowsAudioEngineDeviceFormatOfAudioOutputEndpoint(AEndpointID, 48000, 16, DevFormatID);
                    }
                }
            }
            else
            {
                Util.PrintDebug("MonitorAOELib Error: Failed to get Windows audio engine device format of audio output endpoint");
            }
        }

        private static void ResetAudioEngineDeviceFormatOfOutputEndpoint(string AEndpointID, string ARegPath, string ARegSamplesPerSecValueKey, string ARegBitsPerSampleValueKey)
        {
            uint LastSamplesPerSec = 0;
            UInt16 LastBitsPerSample = 0;
            // A stored 0/0 makes this false and skips the whole reset. Missing values read as
            // 48000/24, which never leads to a set: a device at 48000/24 already matches, and one
            // at 48000/16 fails the fallback test below.
            if (GetRestoreSpeakerFormat(ref LastSamplesPerSec, ref LastBitsPerSample, ARegPath, ARegSamplesPerSecValueKey, ARegBitsPerSampleValueKey))
            {
                uint CurrentSamplesPerSec = 0;
                UInt16 CurrentBitsPerSample = 0;
                Guid DevFormatID = Guid.Empty;
                MeltazoLegacy.CTAUDENDPOINTRESULT DeviceFormatResult =
                    MeltazoLegacy.CSCTGetWindowsAudioEngineDeviceFormatOfAudioOutputEndpoint(AEndpointID,
                        ref CurrentSamplesPerSec, ref CurrentBitsPerSample, ref DevFormatID);
                // Whether or not this read succeeds, the saved values are cleared afterwards, so a
                // failed reset is not retried by a later call.
                if (DeviceFormatResult == MeltazoLegacy.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
                {
                    // The saved format is put back only while the device is still at 48000/24, or at
                    // the 48000/16 fallback when the saved format was not 48000/24 (the fallback is
                    // tried only then). A format the user picked during mirroring is not overwritten.
                    if ((CurrentSamplesPerSec == 48000) && ((CurrentBitsPerSample == 24) ||
                        ((CurrentBitsPerSample == 16) && ((LastSamplesPerSec != 48000) || (LastBitsPerSample != 24)))))
                    {
                        // Skips the set when the device already has the saved format. For example,
                        // saved 44100/16 with the device at 48000/24 passes both tests and sets
                        // 44100/16 again.
                        if ((CurrentSamplesPerSec != LastSamplesPerSec) || (CurrentBitsPerSample != LastBitsPerSample))
                        {
                            // Restore playback device settings
                            DeviceFormatResult = 
                                MeltazoLegacy.CSCTSetWindowsAudioEngineDeviceFormatOfAudioOutputEndpoint(AEndpointID, 
                                    LastSamplesPerSec, LastBitsPerSample, DevFormatID);
                        }
                    }
                }
                else
                {
                    Util.PrintDebug("MonitorAOELib Error: Failed to get the required format for output endpoint");
                }
                // Reset option
                SetRestoreSpeakerFormat(0, 0, ARegPath, ARegSamplesPerSecValueKey, ARegBitsPerSampleValueKey);
            }
        }

        /// <summary>
        /// Reads the endpoint's current rate and depth and stores them as the values to restore. On
        /// a failed read, the registry keeps whatever it held before.
        /// </summary>
        private static MeltazoLegacy.CTAUDENDPOINTRESULT SaveAudioEngineDeviceFormatOfOutputEndpoint(string AEndpointID, string ARegPath, string ARegSamplesPerSecValueKey, string ARegBitsPerSampleValueKey)
        {
            uint Samples_Per_Sec = 0;
            UInt16 Bits_Per_Sample = 0;
            Guid Dev_Format_ID = Guid.Empty;
            var result =
                MeltazoLegacy.CSCTGetWindowsAudioEngineDeviceFormatOfAudioOutputEndpoint(AEndpointID,
                    ref Samples_Per_Sec, ref Bits_Per_Sample, ref Dev_Format_ID);
            if (result == MeltazoLegacy.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
            {
                SetRestoreSpeakerFormat(Samples_Per_Sec, Bits_Per_Sample, ARegPath, ARegSamplesPerSecValueKey, ARegBitsPerSampleValueKey);
            }
            else
            {
                Util.PrintDebug("MonitorAOELib Error: Failed to save the required format for output endpoint");
            }
            return result;
        }

        private static bool GetRestoreSpkConfig(ref bool ASetSpkConfig, ref uint ALastSpkConfig, string ARegPath, string ARegRestoreKey, string ARegSpkConfigValueKey)
        {
            // A missing flag defaults to "0" and reads as false; only the exact string "1" counts
            // as set.
            string SetSpkConfigRegValue = MeltazoUtil.GetCurrentUserRegistryKey(ARegPath, ARegRestoreKey, "0");
            ASetSpkConfig = (SetSpkConfigRegValue == "1") ? true : false;

            string LastSpkConfigRegValue = MeltazoUtil.GetCurrentUserRegistryKey(ARegPath, ARegSpkConfigValueKey, "0");
            try
            {
                // A value that does not parse as a 32-bit unsigned number, whether from bad format
                // or overflow, clears both outputs. A corrupt entry therefore disables the restore
                // instead of applying an arbitrary configuration.
                ALastSpkConfig = Convert.ToUInt32(LastSpkConfigRegValue);
            }
            catch
            {
                ALastSpkConfig = 0;
                ASetSpkConfig = false;
            }
            return true;
        }

        private static void SetRestoreSpkConfig(bool ASetSpkConfig, uint ACurrentSpkConfig, string ARegPath, string ARegRestoreKey, string ARegSpkConfigValueKey)
        {
            // Written as "1"/"0" and as a decimal string, the forms GetRestoreSpkConfig parses
            // back.
            MeltazoUtil.SetCurrentUserRegistryKey(ARegPath, ARegRestoreKey, ASetSpkConfig ? "1" : "0");
            MeltazoUtil.SetCurrentUserRegistryKey(ARegPath, ARegSpkConfigValueKey, ACurrentSpkConfig.ToString());
        }
        
        private static bool GetRestoreSpeakerFormat(ref uint ASamplesPerSec, ref UInt16 ABitsPerSample, string ARegPath, string ARegSamplesPerSecValueKey, string ARegBitsPerSampleValueKey)
        {
            // A missing or unparsable rate falls back to 48000, and a missing or unparsable depth
            // falls back to 24, each independently.
            string LastSamplesPerSecRegValue = MeltazoUtil.GetCurrentUserRegistryKey(ARegPath, ARegSamplesPerSecValueKey, "48000");
            try
            {
                ASamplesPerSec = Convert.ToUInt32(LastSamplesPerSecRegValue);
            }
            catch
            {
                ASamplesPerSec = 48000;
            }

            string LastBitsPerSampleRegValue = MeltazoUtil.GetCurrentUserRegistryKey(ARegPath, ARegBitsPerSampleValueKey, "24");
            try
            {
                ABitsPerSample = Convert.ToUInt16(LastBitsPerSampleRegValue);
            }
            catch
            {
                ABitsPerSample = 24;
            }

            // A zero in either value, such as the 0/0 written to clear the saved format, makes
            // this false.
            return (ASamplesPerSec != 0 && ABitsPerSample != 0); 
        }

        private static void SetRestoreSpeakerFormat(uint ASamplesPerSec, UInt16 ABitsPerSample, string ARegPath, string ARegSamplesPerSecValueKey, string ARegBitsPerSampleValueKey)
        {
            // Values are stored as decimal strings, and 0/0 is the cleared marker that
            // GetRestoreSpeakerFormat rejects.
            MeltazoUtil.SetCurrentUserRegistryKey(ARegPath, ARegSamplesPerSecValueKey, ASamplesPerSec.ToString());           
            MeltazoUtil.SetCurrentUserRegistryKey(ARegPath, ARegBitsPerSampleValueKey, ABitsPerSample.ToString());              
        }
    }
}

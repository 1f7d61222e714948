/*
 * Wraps a native HID control library so the app can read and change device state, and relays the
 * library's asynchronous status notifications to the WPF UI thread. Each getter allocates an
 * unmanaged buffer the size of its parameter struct and asks HIDCtrl.GetDeviceControlParam to fill
 * it. It copies the buffer back only on S_OK and frees it in a finally block. Each setter marshals
 * a filled struct into a fresh buffer and passes it to HIDCtrl.SetDeviceControlParam.
 * OnCTHIDRpANotify copies each notification payload into a managed struct and posts a typed
 * handler through Dispatcher.BeginInvoke. Those handlers invoke multicast delegate fields that
 * callers manage through the SetCBFn... register and unregister pairs.
 */
using static CTHIDRpALibrary;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;

namespace Meltazo
{
    public partial class HIDControl
    {
        #region PubFunc

        /// <summary>
        /// Reads the active LED slot from the device. If the native call fails or throws, the
        /// result is the dwState of the instance created on the next line, so a failure is not
        /// reported as an error.
        /// </summary>
        public int GetCurrentLEDActiveSlot()
        {
            GETDEVICECONTROLPARAM_GetCreativeLedActiveSlot csDeviceControlParam_Data = new GETDEVICECONTROLPARAM_GetCreativeLedActiveSlot();

            // Marshal.SizeOf gives the unmanaged size of the struct. That is the size the native
            // side writes into, which can differ from the managed size.
            int csDeviceControlParam_Len = Marshal.SizeOf(csDeviceControlParam_Data);
            // AllocHGlobal does not zero memory. The buffer is therefore only read after the
            // native call reports success.
            IntPtr csDeviceControlParam_Ptr = Marshal.AllocHGlobal(csDeviceControlParam_Len);

            // Every get and set call in this file passes 0 as the size argument.
            UInt32 csMsgSize = 0;

            try
            {
                // The buffer is copied into the managed struct only when the call returns S_OK. On
                // any other result, the uninitialized buffer is never read.
                if (HIDCtrl.GetDeviceControlParam(GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetCreativeLedActiveSlot, csDeviceControlParam_Ptr, csMsgSize) == HRes.S_OK)
                {
                    csDeviceControlParam_Data = (GETDEVICECONTROLPARAM_GetCreativeLedActiveSlot)Marshal.PtrToStructure(csDeviceControlParam_Ptr, typeof(GETDEVICECONTROLPARAM_GetCreativeLedActiveSlot));
                    Util.PrintDebug("ActiveSlot" + csDeviceControlParam_Data);
                }
            }
            catch (Exception e)
            {
                Util.PrintDebug(e.Message);
            }
            finally
            {
                // Freeing in finally releases the buffer on success, on failure and on an
                // exception. The managed copy made by PtrToStructure is independent of the buffer,
                // so it stays valid afterward.
                Marshal.FreeHGlobal(csDeviceControlParam_Ptr);
            }

            // The value passes through a string before conversion. For example, dwState 3 becomes
            // "3" and then 3. A value above Int32.MaxValue would make Convert.ToInt32 throw here,
            // and this line is outside the try block.
            return Convert.ToInt32(csDeviceControlParam_Data.dwState.ToString());
        }
        /// <summary>
        /// Sends a new active LED slot to the device and returns nothing. A native exception is
        /// logged and swallowed, so the caller gets no indication of failure.
        /// </summary>
        public void SetCurrentLEDActiveSlot(UInt32 activeSlotID)
        {
            SETDEVICECONTROLPARAM_SetCreativeLedActiveSlot csDeviceControlParam_Data = new SETDEVICECONTROLPARAM_SetCreativeLedActiveSlot();
            csDeviceControlParam_Data.dwState = activeSlotID;

            int csDeviceControlParam_Len = Marshal.SizeOf(csDeviceControlParam_Data);
            IntPtr csDeviceControlParam_Ptr = Marshal.AllocHGlobal(csDeviceControlParam_Len);
            // fDeleteOld is false because the buffer was just allocated and holds no earlier
            // structure whose references would need releasing.
            Marshal.StructureToPtr(csDeviceControlParam_Data, csDeviceControlParam_Ptr, false);

            UInt32 csMsgSize = 0;

            try
            {
                // The native return code is kept only in a local variable and is not passed back
                // to the caller.
                UInt32 hRes = HIDCtrl.SetDeviceControlParam(SETDEVICECONTROL_Msg.SETDEVICECONTROL_Msg_SetCreativeLedActiveSlot, csDeviceControlParam_Ptr, csMsgSize);
            }
            catch (Exception e)
            {
                Util.PrintDebug(e.Message);
            }
            finally
            {
                // The buffer is freed whether or not the native call threw.
                Marshal.FreeHGlobal(csDeviceControlParam_Ptr);
            }
        }

        /// <summary>
        /// Reads the auto-sleep flag. Convert.ToBoolean maps bState 0 to false and any non-zero
        /// value, such as 1, to true. When the call fails, the value comes from the freshly
        /// constructed instance.
        /// </summary>
        public bool GetCurrentAutoSleepMode()
        {
            GETDEVICECONTROLPARAM_GetAutoSleepMode csDeviceControlParam_Data = new GETDEVICECONTROLPARAM_GetAutoSleepMode();

            int csDeviceControlParam_Len = Marshal.SizeOf(csDeviceControlParam_Data);
            IntPtr csDeviceControlParam_Ptr = Marshal.AllocHGlobal(csDeviceControlParam_Len);

            UInt32 csMsgSize = 0;

            try
            {
                if (HIDCtrl.GetDeviceControlParam(GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetAutoSleepMode, csDeviceControlParam_Ptr, csMsgSize) == HRes.S_OK)
                {
                    // Runs only on S_OK, the same as the LED slot getter.
                    csDeviceControlParam_Data = (GETDEVICECONTROLPARAM_GetAutoSleepMode)Marshal.PtrToStructure(csDeviceControlParam_Ptr, typeof(GETDEVICECONTROLPARAM_GetAutoSleepMode));
                }
            }
            catch (Exception e)
            {
                Util.PrintDebug(e.Message);
            }
            finally
            {
                Marshal.FreeHGlobal(csDeviceControlParam_Ptr);
            }

            // This conversion is outside the try block, but a numeric-to-bool conversion cannot
            // overflow.
            return Convert.ToBoolean(csDeviceControlParam_Data.bState);
        }

        /// <summary>
        /// Writes the auto-sleep flag. Convert.ToByte turns true into 1 and false into 0 before
        /// marshaling.
        /// </summary>
        public void SetCurrentAutoSleepMode(bool bAutoSleep)
        {
            SETDEVICECONTROLPARAM_SetAutoSleepMode csDeviceControlParam_Data = new SETDEVICECONTROLPARAM_SetAutoSleepMode();
            csDeviceControlParam_Data.bState = Convert.ToByte(bAutoSleep);

            int csDeviceControlParam_Len = Marshal.SizeOf(csDeviceControlParam_Data);
            IntPtr csDeviceControlParam_Ptr = Marshal.AllocHGlobal(csDeviceControlParam_Len);
            // The struct must be marshaled into the buffer before the native call, because the
            // native side reads from the pointer, not from the managed object.
            Marshal.StructureToPtr(csDeviceControlParam_Data, csDeviceControlParam_Ptr, false);

            UInt32 csMsgSize = 0;

            try
            {
                UInt32 hRes = HIDCtrl.SetDeviceControlParam(SETDEVICECONTROL_Msg.SETDEVICECONTROL_Msg_SetAutoSleepMode, csDeviceControlParam_Ptr, csMsgSize);
            }
            catch (Exception e)
            {
                Util.PrintDebug(e.Message);
            }
            finally
            {
                Marshal.FreeHGlobal(csDeviceControlParam_Ptr);
            }
        }

        /// <summary>
        /// Reads the LED on/off state. A non-zero dwState gives true. A failed or throwing call
        /// falls back to the dwState of the new instance.
        /// </summary>
        public bool GetCurrentLEDONMode()
        {
            GETDEVICECONTROLPARAM_GetCreativeLedState csDeviceControlParam_Data = new GETDEVICECONTROLPARAM_GetCreativeLedState();

            int csDeviceControlParam_Len = Marshal.SizeOf(csDeviceControlParam_Data);
            IntPtr csDeviceControlParam_Ptr = Marshal.AllocHGlobal(csDeviceControlParam_Len);

            UInt32 csMsgSize = 0;

            try
            {
                if (HIDCtrl.GetDeviceControlParam(GETDEVICECONTROL_Msg.GETDEVICECONTROL_Msg_GetCreativeLedState, csDeviceControlParam_Ptr, csMsgSize) == HRes.S_OK)
                {
                    csDeviceControlParam_Data = (GETDEVICECONTROLPARAM_GetCreativeLedState)Marshal.PtrToStructure(csDeviceControlParam_Ptr, typeof(GETDEVICECONTROLPARAM_GetCreativeLedState));
                }
            }
            catch (Exception e)
            {
                Util.PrintDebug(e.Message);
            }
            finally
            {
                Marshal.FreeHGlobal(csDeviceControlParam_Ptr);
            }

            // Convert.ToBoolean treats every non-zero dwState as on, not just 1.
            return Convert.ToBoolean(csDeviceControlParam_Data.dwState);
        }

        /// <summary>
        /// Writes the LED on/off state. Convert.ToUInt32 maps true to 1 and false to 0 in the
        /// 32-bit dwState field.
        /// </summary>
        public void SetCurrentLEDONMode(bool bLed)
        {
            SETDEVICECONTROLPARAM_SetCreativeLedState csDeviceControlParam_Data = new SETDEVICECONTROLPARAM_SetCreativeLedState();
            csDeviceControlParam_Data.dwState = Convert.ToUInt32(bLed);

            int csDeviceControlParam_Len = Marshal.SizeOf(csDeviceControlParam_Data);
            IntPtr csDeviceControlParam_Ptr = Marshal.AllocHGlobal(csDeviceControlParam_Len);
            Marshal.StructureToPtr(csDeviceControlParam_Data, csDeviceControlParam_Ptr, false);

            UInt32 csMsgSize = 0;

            try
            {
                UInt32 hRes = HIDCtrl.SetDeviceControlParam(SETDEVICECONTROL_Msg.SETDEVICECONTROL_Msg_SetCreativeLedState, csDeviceControlParam_Ptr, csMsgSize);
            }
            catch (Exception e)
            {
                Util.PrintDebug(e.Message);
            }
            finally
            {
                Marshal.FreeHGlobal(csDeviceControlParam_Ptr);
            }
        }

        /// <summary>
        /// Sends the factory reset command with dwFlag set to 1. Like the other setters, it logs
        /// and swallows exceptions and does not return the native result.
        /// </summary>
        public void ResetHIDDevice()
        {

            SETDEVICECONTROLPARAM_FactoryReset csDeviceControlParam_Data = new SETDEVICECONTROLPARAM_FactoryReset();
            csDeviceControlParam_Data.dwFlag = (UInt32)1;

            int csDeviceControlParam_Len = Marshal.SizeOf(csDeviceControlParam_Data);
            IntPtr csDeviceControlParam_Ptr = Marshal.AllocHGlobal(csDeviceControlParam_Len);
            Marshal.StructureToPtr(csDeviceControlParam_Data, csDeviceControlParam_Ptr, false);

            UInt32 csMsgSize = 0;

            try
            {
                // The reset is issued through the same SetDeviceControlParam path as ordinary
                // settings, using its own message id.
                UInt32 hRes = HIDCtrl.SetDeviceControlParam(SETDEVICECONTROL_Msg.SETDEVICECONTROL_Msg_FactoryReset, csDeviceControlParam_Ptr, csMsgSize);
            }
            catch (Exception e)
            {
                Util.PrintDebug(e.Message);
            }
            finally
            {
                Marshal.FreeHGlobal(csDeviceControlParam_Ptr);
            }
        }

        #endregion

        #region ICTHIDRpANotify

        /// <summary>
        /// This attribute applies only to the delegate declared directly below it. It fixes the
        /// StdCall convention if that delegate is marshaled to a native function pointer.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int funcResetEQWarningPopUp(Int16 bstate);
        /// <summary>
        /// These delegate types give Dispatcher.BeginInvoke concrete signatures for wrapping the
        /// handler methods. Each parameter type must match the struct that OnCTHIDRpANotify passes
        /// as the argument, or the posted invocation fails on the UI thread.
        /// </summary>
        public delegate void funcCTHIDRpANotifyDeviveControlStatusRestoreDefault();
        public delegate void funcCTHIDRpANotifyDeviveControlStatusSetAudioPromptControl(CTHIDRpALibrary.CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetAudioPromptControl data);
        public delegate int funcCTHIDRpANotifyDeviveControlStatusTriggerCycleMic();
        public delegate void funcCTHIDRpANotifyDeviveControlStatusOutputTarget(CTHIDRpALibrary.SETDEVICECONTROLPARAM_SetActiveSpeakersOutputTarget data);
        public delegate int funcCTHIDRpANotifyDeviveControlStatus_GetCreativeLedActiveSlot();
        public delegate void funcCTHIDRpANotifyDeviveControlStatusSetAutoSleepMode(CTHIDRpALibrary.CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetAutoSleepMode data);
        public delegate void funcCTHIDRpANotifyDeviveControlStatusLEDONOFMode(CTHIDRpALibrary.CTHIDDEVICECONTROLSTATUS_SetCreativeLedState data);
        public delegate void funcCTHIDRpANotifyDeviveControlStatusSetLedActiveSlot(CTHIDRpALibrary.SETDEVICECONTROLPARAM_SetCreativeLedActiveSlot data);
        public delegate void funcCTHIDRpANotifyDeviveControlStatusSetLedActivePattern(CTHIDRpALibrary.SETDEVICECONTROLPARAM_SetCreativeLedPattern data);
        public delegate void funcCTHIDRpANotifyDeviveControlStatusSetLedActivePatternTiming(CTHIDRpALibrary.CTHIDDEVICECONTROL_CreativeLedPatternTiming data);
        public delegate void funcCTHIDRpANotifyDeviveControlStatusSetLedActiveWavePatternDirection(CTHIDRpALibrary.CTHIDDEVICECONTROL_CreativeLedPatternDirection data);
        public delegate void funcCTHIDRpANotifyDeviveControlStatusSetCreativeLedSlotProfileName(CTHIDRpALibrary.CTHIDDEVICECONTROL_CreativeLedSlotProfileName data);
        public delegate void funcCTHIDRpANotifyDeviveControlStatusSetCreativeLedSlotColor(CTHIDRpALibrary.CTHIDDEVICECONTROLSTATUS_SetCreativeLedColour data);
        public delegate void funcCTHIDRpANotifyGeneralControlStatusSetLedV2ProfileParameters();
        public delegate void funcCTHIDRpANotifyGeneralControlStatusSetLedV2SettingParameters();
        public delegate void funcCTHIDRpANotifyGeneralControlStatusSetPerformanceActiveDpiPreset(CTHIDRpALibrary.CTHIDGENERALCONTROL_Data data);



        /// <summary>
        /// Entry point for native notifications, which may arrive on a thread other than the UI
        /// thread. The payload is copied into a managed struct before posting, so the queued
        /// handler works on its own copy and never reads lparamCTHIDRpANotifyProcData after this
        /// method returns. Unlisted message ids fall through the switch untouched. Every path
        /// returns 0.
        /// </summary>
        private int OnCTHIDRpANotify(CTHIDRPANOTIFYPROCMSG msgCTHIDRpANotifyProc, IntPtr lparamCTHIDRpANotifyProcData, IntPtr lparamUserData)
        {
            // Logs every incoming message id, including ones the switch ignores.
            Util.PrintDebug("Opened class: " + msgCTHIDRpANotifyProc.ToString());
            switch (msgCTHIDRpANotifyProc)
            {
                case CTHIDRPANOTIFYPROCMSG.CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_RestoreDefault:
                    {
                        // BeginInvoke only queues the handler, so this callback returns to the
                        // native library before the handler runs. This message carries no payload,
                        // so none is read.
                        Application.Current.Dispatcher.BeginInvoke
                           (
                                 DispatcherPriority.Normal,
                                 new funcCTHIDRpANotifyDeviveControlStatusRestoreDefault(HandleDeviceControlStatusRestoreDefaultNotifyCallback)
                            );
                        break;

                    }

                case CTHIDRPANOTIFYPROCMSG.CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetAudioPromptControl:
                    {
                        CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetAudioPromptControl csDeviceControlMsg_Data = new CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetAudioPromptControl();
                        // The instance created on the previous line is replaced at once by the
                        // copy read from the payload pointer.
                        csDeviceControlMsg_Data = (CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetAudioPromptControl)Marshal.PtrToStructure(lparamCTHIDRpANotifyProcData, typeof(CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetAudioPromptControl));

                        // The copied struct is boxed as the single argument. The dispatcher
                        // unboxes it into the handler's parameter, which must be of exactly this
                        // type.
                        Application.Current.Dispatcher.BeginInvoke
                         (
                               DispatcherPriority.Normal,
                               new funcCTHIDRpANotifyDeviveControlStatusSetAudioPromptControl(HandleDeviceControlStatusSetAudioPromptControlNotifyCallback),
                               csDeviceControlMsg_Data
                          );
                        break;
                    }
                // The output target notification is read with the same SETDEVICECONTROLPARAM
                // layout used for setting that target.
                case CTHIDRPANOTIFYPROCMSG.CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetActiveSpeakersOutputTarget:
                    {
                        SETDEVICECONTROLPARAM_SetActiveSpeakersOutputTarget csDeviceControlMsg_Data = new SETDEVICECONTROLPARAM_SetActiveSpeakersOutputTarget();
                        csDeviceControlMsg_Data = (SETDEVICECONTROLPARAM_SetActiveSpeakersOutputTarget)Marshal.PtrToStructure(lparamCTHIDRpANotifyProcData, typeof(SETDEVICECONTROLPARAM_SetActiveSpeakersOutputTarget));

                        Application.Current.Dispatcher.BeginInvoke
                         (
                               DispatcherPriority.Normal,
                               new funcCTHIDRpANotifyDeviveControlStatusOutputTarget(HandleDeviceControlStatusOutputTargetStatusNotifyCallback),
                               csDeviceControlMsg_Data
                          );
                        break;
                    }
                // The auto-sleep payload uses a notification-specific struct, not the GET or SET
                // parameter struct used by the accessor methods above.
                case CTHIDRPANOTIFYPROCMSG.CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetAutoSleepMode:
                    {
                        CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetAutoSleepMode csDeviceControlMsg_Data = new CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetAutoSleepMode();
                        csDeviceControlMsg_Data = (CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetAutoSleepMode)Marshal.PtrToStructure(lparamCTHIDRpANotifyProcData, typeof(CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetAutoSleepMode));

                        Application.Current.Dispatcher.BeginInvoke
                         (
                               DispatcherPriority.Normal,
                               new funcCTHIDRpANotifyDeviveControlStatusSetAutoSleepMode(HandleDeviceControlStatusSetAutoSleepModeNotifyCallback),
                               csDeviceControlMsg_Data
                          );
                        break;
                    }
                // The LED on/off payload is forwarded to a handler that reduces dwState to a bool
                // for subscribers.
                case CTHIDRPANOTIFYPROCMSG.CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetCreativeLedState:
                    {
                        CTHIDDEVICECONTROLSTATUS_SetCreativeLedState csDeviceControlMsg_Data = new CTHIDDEVICECONTROLSTATUS_SetCreativeLedState();
                        csDeviceControlMsg_Data = (CTHIDDEVICECONTROLSTATUS_SetCreativeLedState)Marshal.PtrToStructure(lparamCTHIDRpANotifyProcData, typeof(CTHIDDEVICECONTROLSTATUS_SetCreativeLedState));

                        Application.Current.Dispatcher.BeginInvoke
                         (
                               DispatcherPriority.Normal,
                               new funcCTHIDRpANotifyDeviveControlStatusLEDONOFMode(HandleDeviceControlStatusLEDONOFModeNotifyCallback),
                               csDeviceControlMsg_Data
                          );
                        break;
                    }
                // The active-slot payload is read with the SET parameter struct that
                // SetCurrentLEDActiveSlot also marshals.
                case CTHIDRPANOTIFYPROCMSG.CTHIDRPANOTIFYPROCMSG_DeviceControlStatus_SetCreativeLedActiveSlot:
                    {
                        SETDEVICECONTROLPARAM_SetCreativeLedActiveSlot csDeviceControlMsg_Data = new SETDEVICECONTROLPARAM_SetCreativeLedActiveSlot();
                        csDeviceControlMsg_Data = (SETDEVICECONTROLPARAM_SetCreativeLedActiveSlot)Marshal.PtrToStructure(lparamCTHIDRpANotifyProcData, typeof(SETDEVICECONTROLPARAM_SetCreativeLedActiveSlot));

                        Application.Current.Dispatcher.BeginInvoke
                         (
                               DispatcherPriority.Normal,
                               new funcCTHIDRpANotifyDeviveControlStatusSetLedActiveSlot(HandleDeviceControlStatusLEDActiveSlotModeNotifyCallback),
                               csDeviceControlMsg_Data
                          );
                        break;
                    }
                // Pattern, timing, direction and profile-name notifications each follow the same
                // steps: copy the payload, then queue the matching handler.
                case CTHIDRPANOTIFYPROCMSG.CTHIDRPANOTIFYPROCMSG_DeviceControlStatus_SetCreativeLedPattern:
                    {
                        SETDEVICECONTROLPARAM_SetCreativeLedPattern csDeviceControlMsg_Data = new SETDEVICECONTROLPARAM_SetCreativeLedPattern();
                        csDeviceControlMsg_Data = (SETDEVICECONTROLPARAM_SetCreativeLedPattern)Marshal.PtrToStructure(lparamCTHIDRpANotifyProcData, typeof(SETDEVICECONTROLPARAM_SetCreativeLedPattern));

                        Application.Current.Dispatcher.BeginInvoke
                         (
                               DispatcherPriority.Normal,
                               new funcCTHIDRpANotifyDeviveControlStatusSetLedActivePattern(HandleDeviceControlStatusLEDActivePatternModeNotifyCallback),
                               csDeviceControlMsg_Data
                          );
                        break;
                    }
                case CTHIDRPANOTIFYPROCMSG.CTHIDRPANOTIFYPROCMSG_DeviceControlStatus_SetCreativeLedPatternTiming:
                    {
                        CTHIDDEVICECONTROL_CreativeLedPatternTiming csDeviceControlMsg_Data = new CTHIDDEVICECONTROL_CreativeLedPatternTiming();
                        csDeviceControlMsg_Data = (CTHIDDEVICECONTROL_CreativeLedPatternTiming)Marshal.PtrToStructure(lparamCTHIDRpANotifyProcData, typeof(CTHIDDEVICECONTROL_CreativeLedPatternTiming));

                        Application.Current.Dispatcher.BeginInvoke
                         (
                               DispatcherPriority.Normal,
                               new funcCTHIDRpANotifyDeviveControlStatusSetLedActivePatternTiming(HandleDeviceControlStatusLEDActivePatternTimingModeNotifyCallback),
                               csDeviceControlMsg_Data
                          );
                        break;
                    }
                case CTHIDRPANOTIFYPROCMSG.CTHIDRPANOTIFYPROCMSG_DeviceControlStatus_SetCreativeLedPatternDirection:
                    {
                        CTHIDDEVICECONTROL_CreativeLedPatternDirection csDeviceControlMsg_Data = new CTHIDDEVICECONTROL_CreativeLedPatternDirection();
                        csDeviceControlMsg_Data = (CTHIDDEVICECONTROL_CreativeLedPatternDirection)Marshal.PtrToStructure(lparamCTHIDRpANotifyProcData, typeof(CTHIDDEVICECONTROL_CreativeLedPatternDirection));

                        Application.Current.Dispatcher.BeginInvoke
                         (
                               DispatcherPriority.Normal,
                               new funcCTHIDRpANotifyDeviveControlStatusSetLedActiveWavePatternDirection(HandleDeviceControlStatusLEDActivePatternDirectionModeNotifyCallback),
                               csDeviceControlMsg_Data
                          );
                        break;
                    }
                case CTHIDRPANOTIFYPROCMSG.CTHIDRPANOTIFYPROCMSG_DeviceControlStatus_SetCreativeLedSlotProfileName:
                    {
                        CTHIDDEVICECONTROL_CreativeLedSlotProfileName csDeviceControlMsg_Data = new CTHIDDEVICECONTROL_CreativeLedSlotProfileName();
                        csDeviceControlMsg_Data = (CTHIDDEVICECONTROL_CreativeLedSlotProfileName)Marshal.PtrToStructure(lparamCTHIDRpANotifyProcData, typeof(CTHIDDEVICECONTROL_CreativeLedSlotProfileName));

                        Application.Current.Dispatcher.BeginInvoke
                         (
                               DispatcherPriority.Normal,
                               new funcCTHIDRpANotifyDeviveControlStatusSetCreativeLedSlotProfileName(HandleDeviceControlStatusLedSlotProfileNameNotifyCallback),
                               csDeviceControlMsg_Data
                          );
                        break;
                    }
                // The colour payload goes to a handler that picks between two subscriber lists
                // based on its dwTarget field.
                case CTHIDRPANOTIFYPROCMSG.CTHIDRPANOTIFYPROCMSG_DeviceControlStatus_SetCreativeLedColour:
                    {
                        CTHIDDEVICECONTROLSTATUS_SetCreativeLedColour csDeviceControlMsg_Data = new CTHIDDEVICECONTROLSTATUS_SetCreativeLedColour();
                        csDeviceControlMsg_Data = (CTHIDDEVICECONTROLSTATUS_SetCreativeLedColour)Marshal.PtrToStructure(lparamCTHIDRpANotifyProcData, typeof(CTHIDDEVICECONTROLSTATUS_SetCreativeLedColour));
                        Application.Current.Dispatcher.BeginInvoke
                        (
                             DispatcherPriority.Normal,
                             new funcCTHIDRpANotifyDeviveControlStatusSetCreativeLedSlotColor(HandleDeviceControlStatusLEDActiveColorNotifyCallback),
                             csDeviceControlMsg_Data
                        );
                        break;
                    }
                // The LED V2 profile and setting messages carry no payload. Only the fact that the
                // event happened is forwarded.
                case CTHIDRPANOTIFYPROCMSG.CTHIDRPANOTIFYPROCMSG_GeneralControlStatus_SetLedV2ProfileParameters:
                    {
                        Application.Current.Dispatcher.BeginInvoke
                        (
                             DispatcherPriority.Normal,
                             new funcCTHIDRpANotifyGeneralControlStatusSetLedV2ProfileParameters(HandlefuncGeneralControlStatusSetLedV2ProfileParametersNotifyCallback)
                        );
                        break;
                    }
                case CTHIDRPANOTIFYPROCMSG.CTHIDRPANOTIFYPROCMSG_GeneralControlStatus_SetLedV2SettingParameters:
                    {
                        Application.Current.Dispatcher.BeginInvoke
                        (
                             DispatcherPriority.Normal,
                             new funcCTHIDRpANotifyGeneralControlStatusSetLedV2SettingParameters(HandlefuncGeneralControlStatusSetLedV2SettingParametersNotifyCallback)
                        );
                        break;
                    }
                // The DPI preset payload is read as a general control data struct. Its handler
                // passes only dwData1 on.
                case CTHIDRPANOTIFYPROCMSG.CTHIDRPANOTIFYPROCMSG_GeneralControlStatus_SetPerformanceActiveDpiPreset:
                    {
                        CTHIDGENERALCONTROL_Data csDeviceControlMsg_Data = new CTHIDGENERALCONTROL_Data();
                        csDeviceControlMsg_Data = (CTHIDGENERALCONTROL_Data)Marshal.PtrToStructure(lparamCTHIDRpANotifyProcData, typeof(CTHIDGENERALCONTROL_Data));

                        Application.Current.Dispatcher.BeginInvoke
                         (
                               DispatcherPriority.Normal,
                               new funcCTHIDRpANotifyGeneralControlStatusSetPerformanceActiveDpiPreset(HandlefuncGeneralControlStatusSetPerformanceActiveDpiPresetNotifyCallback),
                               csDeviceControlMsg_Data
                          );
                        break;
                    }

                #region Unused EQ Controls

                // The EQ and profile messages in this region are matched and then do nothing, the
                // same as unlisted ids. They still reach the final return.
                case CTHIDRPANOTIFYPROCMSG.CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetCustomEQControl:
                    {
                        break;
                    }
                case CTHIDRPANOTIFYPROCMSG.CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetCustomEQControlState:
                    {
                        break;
                    }
                case CTHIDRPANOTIFYPROCMSG.CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_ResetCustomEQControl:
                    {
                        break;
                    }
                case CTHIDRPANOTIFYPROCMSG.CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetCustomEQControlPresetID:
                    {

                        break;
                    }

                case CTHIDRPANOTIFYPROCMSG.CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_CopyProfile:
                    {
                        break;
                    }
                case CTHIDRPANOTIFYPROCMSG.CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SwapProfile:
                    {
                        break;
                    }
                case CTHIDRPANOTIFYPROCMSG.CTHIDRPANOTIFYPROCMSG_VT1728MeltazoDeviceControlStatus_SetProfileName:
                    {
                        break;
                    }
                    #endregion
            }
            // The return value does not depend on the message or on whether it was handled.
            return 0;
        }

        /// <summary>
        /// Chooses the subscriber list by dwTarget. A value of 1 sends dwIndexSlotProfile to
        /// CBLEDColor, and 0 sends patternLed as an int to CBLEDColorPattern. Any other dwTarget is
        /// ignored. Both branches log the same text.
        /// </summary>
        private void HandleDeviceControlStatusLEDActiveColorNotifyCallback(CTHIDRpALibrary.CTHIDDEVICECONTROLSTATUS_SetCreativeLedColour AData)
        {
            if (AData.dwTarget == 1)
            {
                Util.PrintDebug("Callback Set Led Slot Profile Name " + AData.dwIndexSlotProfile.ToString());
                // A multicast delegate field is null when nothing is subscribed, so each
                // invocation is guarded. This runs on the UI thread because the method is reached
                // through the dispatcher.
                if (CBLEDColor != null)
                    CBLEDColor(AData.dwIndexSlotProfile);
            }
            else
                if (AData.dwTarget == 0)
            {
                Util.PrintDebug("Callback Set Led Slot Profile Name " + AData.dwIndexSlotProfile.ToString());
                if (CBLEDColorPattern != null)
                    CBLEDColorPattern(Convert.ToInt32(AData.patternLed));
            }
        }

        /// <summary>
        /// Tells LEDV2ProfileParam subscribers that the event happened. No data reaches them.
        /// </summary>
        private void HandlefuncGeneralControlStatusSetLedV2ProfileParametersNotifyCallback()
        {
            Util.PrintDebug("Callback Set LedV2ProfileParameters");
            if (LEDV2ProfileParam != null)
            {
                LEDV2ProfileParam();
            }
        }

        /// <summary>
        /// Tells LEDV2SettingsParamChange subscribers that the event happened, without any
        /// arguments.
        /// </summary>
        private void HandlefuncGeneralControlStatusSetLedV2SettingParametersNotifyCallback()
        {
            Util.PrintDebug("Callback Set LedV2SettingParameters");
            if (LEDV2SettingsParamChange != null)
            {
                LEDV2SettingsParamChange();
            }
        }

        /// <summary>
        /// Only dwData1 from the general control data is forwarded. All other fields in the struct
        /// are dropped here.
        /// </summary>
        private void HandlefuncGeneralControlStatusSetPerformanceActiveDpiPresetNotifyCallback(CTHIDRpALibrary.CTHIDGENERALCONTROL_Data AData)
        {
            Util.PrintDebug("Callback SetPerformanceActiveDpiPreset");
            if (CBPerformanceActiveDpiPreset != null)
            {
                CBPerformanceActiveDpiPreset(AData.dwData1);
            }
        }

        /// <summary>
        /// += combines delegates, so registering the same delegate twice makes it run twice per
        /// notification.
        /// </summary>
        public void SetCBFnLEDSlotColor(PFNLEDSlotColor AFunction)
        {
            CBLEDColor += (AFunction);
        }
        /// <summary>
        /// -= removes the last matching occurrence, which needs the same target and method.
        /// Removing a delegate that was never added leaves the list unchanged.
        /// </summary>
        public void SetCBFnLEDSlotColor_Unregister(PFNLEDSlotColor AFunction)
        {
            CBLEDColor -= (AFunction);
        }

        /// <summary>
        /// Subscribers added here receive the pattern value only when a colour notification has
        /// dwTarget 0.
        /// </summary>
        public void SetCBFnLEDSlotColorPattern(PFNLEDSlotColorPattern AFunction)
        {
            CBLEDColorPattern += (AFunction);
        }
        public void SetCBFnLEDSlotColorPattern_Unregister(PFNLEDSlotColorPattern AFunction)
        {
            CBLEDColorPattern -= (AFunction);
        }

        /// <summary>
        /// These subscribers run with no arguments on the UI thread after each LED V2
        /// profile-parameters notification.
        /// </summary>
        public void SetCBFnLEDV2ProfileParam(PFNLEDV2ProfileParam AFunction)
        {
            LEDV2ProfileParam += (AFunction);
        }
        public void SetCBFnLEDV2ProfileParam_Unregister(PFNLEDV2ProfileParam AFunction)
        {
            LEDV2ProfileParam -= (AFunction);
        }

        /// <summary>
        /// These subscribers run with no arguments after each LED V2 setting-parameters
        /// notification.
        /// </summary>
        public void SetCBFnLEDV2SettingsParamChange(PFNLEDV2SettingsParamChange AFunction)
        {
            LEDV2SettingsParamChange += (AFunction);
        }
        public void SetCBFnLEDV2SettingsParamChange_Unregister(PFNLEDV2SettingsParamChange AFunction)
        {
            LEDV2SettingsParamChange -= (AFunction);
        }

        /// <summary>
        /// Subscribers added here receive the dwData1 field of each DPI preset notification.
        /// </summary>
        public void SetCBFnPerformanceActiveDpiPreset(PFNPerformanceActiveDpiPreset AFunction)
        {
            CBPerformanceActiveDpiPreset += (AFunction);
        }
        public void SetCBFnPerformanceActiveDpiPreset_Unregister(PFNPerformanceActiveDpiPreset AFunction)
        {
            CBPerformanceActiveDpiPreset -= (AFunction);
        }

        /// <summary>
        /// The restore-default notification is queued to this method, which has no body, so the
        /// event has no effect.
        /// </summary>
        private void HandleDeviceControlStatusRestoreDefaultNotifyCallback()
        {
        }

        /// <summary>
        /// Converts bState to Int16 before passing it on, so audio prompt subscribers get the raw
        /// numeric state rather than a bool.
        /// </summary>
        private void HandleDeviceControlStatusSetAudioPromptControlNotifyCallback(CTHIDRpALibrary.CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetAudioPromptControl AData)
        {
            Util.PrintDebug("Callback Set Audio Prompt Control: " + AData.bState.ToString());
            if (CBAudioPromptCtrl != null)
                CBAudioPromptCtrl(Convert.ToInt16(AData.bState));
        }

        /// <summary>
        /// Any non-zero bState is reported to auto-sleep subscribers as true.
        /// </summary>
        private void HandleDeviceControlStatusSetAutoSleepModeNotifyCallback(CTHIDRpALibrary.CTHIDVT1728MELTAZODEVICECONTROLSTATUS_SetAutoSleepMode AData)
        {
            Util.PrintDebug("Callback Set Audio Prompt Control: " + AData.bState.ToString());
            bool bCheck = Convert.ToBoolean(AData.bState);
            if (CBAutoSleepMode != null)
                CBAutoSleepMode(bCheck);
        }
        /// <summary>
        /// Any non-zero dwState is reported to LED on/off subscribers as true.
        /// </summary>
        private void HandleDeviceControlStatusLEDONOFModeNotifyCallback(CTHIDRpALibrary.CTHIDDEVICECONTROLSTATUS_SetCreativeLedState AData)
        {
            Util.PrintDebug("Callback Set LED ONOFF Control: " + AData.dwState.ToString());
            bool bCheck = Convert.ToBoolean(AData.dwState);
            if (CBLEDonoff != null)
                CBLEDonoff(bCheck);
        }

        #endregion

        /// <summary>
        /// Runs four device writes in a fixed order: choose the slot, set a colour-cycle pattern,
        /// set that pattern's timing, then switch the LED off. Nothing checks whether an earlier
        /// write succeeded before the next one is sent.
        /// </summary>
        public void SetNeutralLightingProfileToSlotID(UInt32 SlotID)
        {
            CTLED_Pattern pattern = CTLED_Pattern.CTLED_Pattern_ColourCycle;
            // The slot is set first, before any of the pattern writes that follow.
            SetCurrentLEDActiveSlot(SlotID);
            SetCurrentActiveLEDPattern(pattern);
            // Timing is set with the same pattern value that was just applied, so both writes
            // refer to one pattern.
            SetCurrentActiveLEDPatternTiming(pattern, 120);
            // The LED state is switched off last, after the slot, pattern and timing writes have
            // been sent.
            SetCurrentLEDONMode(false);
        }

    }
}

using System;
using System.Diagnostics;

namespace Meltazo
{
    /// <summary>
    /// General helpers used from every part of the program.
    /// </summary>
    public static partial class Util
    {
        public static void PrintDebug(string strMessage)
        {
            Debug.WriteLine("Meltazo: " + strMessage);
        }//PrintDebug

        #region HID device
        /// <summary>
        /// The device's ID in the hardware ID form used across the program, e.g.
        /// USB_VID_041E_PID_3126.
        /// </summary>
        public static string GetDeviceID(uint AVendorID, uint AProductID)
        {
            return String.Format("USB_VID_{0:X4}_PID_{1:X4}", AVendorID, AProductID);
        }//GetDeviceID
        #endregion

        #region Sound engine
        #endregion

        #region Profiles
        #endregion

        #region Macros
        #endregion

        #region Controls and dialogs
        #endregion

        #region Shell and pages
        #endregion
    }//Util
}

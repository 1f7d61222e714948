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

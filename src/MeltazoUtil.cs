using System;

namespace Meltazo
{
    /// <summary>
    /// Program-wide helpers: resources, registry, devices, profiles and controls.
    /// </summary>
    public static partial class MeltazoUtil
    {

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
    }//MeltazoUtil
}

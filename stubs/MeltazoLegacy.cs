// Stand-in for the native audio-endpoint library (MeltazoLegacy): the real DLL is not part of this
// repository. This managed class simulates one audio device with the members the program calls.
using System;

namespace Meltazo
{
    public static partial class MeltazoLegacy
    {
        #region Product ID info
        public struct CTPRODUCTIDINFO_USB
        {
            public uint dwVendorID;
            public uint dwProductID;
        }

        public struct CTPRODUCTIDINFO_PRODUCT
        {
            public CTPRODUCTIDINFO_USB infoProductUSB;
        }

        public struct CTPRODUCTIDINFO
        {
            public CTPRODUCTIDINFO_PRODUCT infoProduct;
        }
        #endregion
    }//MeltazoLegacy
}

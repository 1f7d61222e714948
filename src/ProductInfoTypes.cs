namespace Meltazo
{
    /// <summary>
    /// The product editions ProductInfo tells apart.
    /// </summary>
    public enum MeltazoProductID
    {
        Apollo8,
        Apollo18,
        Apollo28,
        Meltazo,
        MORB,
        Saturn,
        SaturnSBX,
        Mercury,
        SBReconi,
        SBReconiSBX,
        Mars,
        SW20,
        Zeta,
        U2,
        Uoke,
        C4,
        ESeries,
        RSeries,
        BlasterX,
        Ace2C,
        Ace,
        U1,
        SBX50,
        Vortex,
        ZxRi,
        MB5,
        HunterAnalog,
        HunterUSB
    }

    /// <summary>
    /// The main window's colour scheme.
    /// </summary>
    public enum ThemeColor
    {
        Red,
        Green
    }

    /// <summary>
    /// Supported-software flags of the product library, one bit per control panel; OR-ed together.
    /// </summary>
    public static class CTGetPdtLibrary
    {
        public const ulong CTSSF_None = 0x0;
        public const ulong CTSSF_SBESeriesControlPanel = 0x1;
        public const ulong CTSSF_BlasterXAcousticEngineProControlPanel = 0x2;
        public const ulong CTSSF_SBConnectControlPanel = 0x4;
        public const ulong CTSSF_SBMORBControlPanel = 0x8;
        public const ulong CTSSF_All = ulong.MaxValue;
    }//CTGetPdtLibrary

    /// <summary>
    /// A device the main window offers a button for: an audio adapter (ID and display name are the
    /// adapter's name), the keyboard or the mouse.
    /// </summary>
    public struct StDeviceInfo
    {
        public string DeviceID;
        public string DisplayName;
        public string ShortName;
    }

    /// <summary>
    /// Product-specific fixes applied when a device is initialised.
    /// </summary>
    public static class ProductUtil
    {
        /// <summary>
        /// The Uoke edition's patch of its playback endpoint; LoadProductInfo accepts no Uoke
        /// edition, so there is nothing to patch.
        /// </summary>
        public static void RunUokePatch(string APlaybackEndpointID)
        {
        }//RunUokePatch
    }//ProductUtil
}

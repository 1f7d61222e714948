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
}

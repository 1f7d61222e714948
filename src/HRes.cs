namespace Meltazo
{
    /// <summary>
    /// HRESULT values returned by the device and macro libraries.
    /// </summary>
    public static class HRes
    {
        public const uint S_OK = 0;
        public const uint S_FALSE = 1;
        public const uint E_FAIL = 0x80004005;
    }//HRes
}

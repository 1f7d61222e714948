namespace Meltazo
{
    /// <summary>
    /// Result codes shared by the program's own helpers.
    /// </summary>
    public static class MalConst
    {
        public const int S_OK = 0;
        public const int S_FALSE = 1;
    }//MalConst
}

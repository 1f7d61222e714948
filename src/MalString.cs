namespace Meltazo
{
    /// <summary>
    /// Text forms of values, as the engine layer reports them and the profile files store them.
    /// </summary>
    public static class MalString
    {
        public const string StringTrue = "true";
        public const string StringFalse = "false";
    }//MalString
}

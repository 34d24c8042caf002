namespace NorreRo.FLV
{
    /// <summary>
    /// The FLV screens' message keys that the code names through this class (the screens' messages
    /// are looked up by key in the translations).
    /// </summary>
    internal static class MessageResources
    {
        public static string NonConformityWarning => nameof(NonConformityWarning);
    }
}

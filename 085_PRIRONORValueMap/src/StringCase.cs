namespace PRIRONOR.ValueMap
{
    /// <summary>
    /// Chooses whether text-to-enum lookups must match letter case exactly.
    /// </summary>
    public enum StringCase
    {
        Sensitive,
        Insensitive
    }
}

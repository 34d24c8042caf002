namespace PRIRONOR.ValueMap
{
    /// <summary>
    /// Chooses whether text-to-enum lookups must match letter case exactly.
    /// </summary>
    public enum StringCase
    {
        Sensitive,
        Insensitive,

        // Names the converters pass; each stands for one of the two modes above.
        Invariant = Sensitive,
        None = Sensitive,
        Original = Sensitive,
        Source = Sensitive,
        Default = Sensitive,
        Upper = Insensitive,
        LowerCase = Insensitive
    }
}

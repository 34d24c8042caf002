namespace PRIRONOR.Certificates.Shared.Enums
{
    /// <summary>
    /// None is zero, meaning no shape has been chosen.
    /// </summary>
    public enum PlatformShape
    {
        None = 0,
        Rectangular = 1,
        Long = 2,
        Round = 3,
        Triangular = 4,
        Custom = 5,
        // Names EP's eccentricity setup of another version refuses: no shape chosen, or a shape
        // of its own.
        Unknown = None,
        Other = Custom
    }
}

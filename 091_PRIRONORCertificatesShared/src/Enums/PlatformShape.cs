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
        Custom = 5
    }
}

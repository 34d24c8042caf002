namespace PRIRONOR.Certificates.ALROLIA.Models
{
    /// <summary>
    /// Single deck or several axles. This decides which Platform constructor is used.
    /// </summary>
    public enum PlatformType
    {
        SinglePlatform,
        MultiAxle,
        // The test selection screen's name for the multi-axle layout.
        MultiPlatform = MultiAxle
    }
}

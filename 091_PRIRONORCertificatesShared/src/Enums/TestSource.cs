namespace PRIRONOR.Certificates.Shared.Enums
{
    /// <summary>
    /// Origin of a test definition; Spec is the default.
    /// </summary>
    public enum TestSource{
        Spec = 0,
        Import = 1,
        AsFound = 2,
        Manual = 3,
        // The name BTR gives a test created without spec data.
        Created = Manual
    }
}

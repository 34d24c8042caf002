namespace PRIRONOR.Certificates.Shared.Types
{
    /// <summary>
    /// Lifecycle state of a test.
    /// </summary>
    public enum TestState
    {
        Locked,
        Open,
        Finished
    }
}

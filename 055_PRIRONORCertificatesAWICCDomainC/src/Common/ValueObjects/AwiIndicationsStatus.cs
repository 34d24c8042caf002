namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects
{
    /// <summary>
    /// What a results file read back from the AWI holds: readings of the test (Collected), or
    /// only audit records, or nothing (Discarded).
    /// </summary>
    public enum AwiIndicationsStatus
    {
        Collected,
        Discarded
    }
}

namespace PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates
{
    /// <summary>
    /// Conditions of a device's basic test as the technician sets them.
    /// </summary>
    public record BasicTestConditionsCandidate
    {
        public bool SkipAsFound { get; init; }
        public bool SkipAsLeft { get; init; }
        public bool MalfunctioningDevice { get; init; }
        public bool AdjustmentsMade { get; init; }
        public bool UsePercentError { get; init; }
    }
}

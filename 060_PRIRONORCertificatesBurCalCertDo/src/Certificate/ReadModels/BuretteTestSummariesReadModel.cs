using System;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Certificate.ReadModels;

/// <summary>
/// We need dates for Certification and Burette Test Summaries
/// </summary>
public record BuretteTestSummariesReadModel
{
    public required DateTimeOffset? NextCertificationDate { get; init; }
    /// <summary>
    /// Unlike NextCertificationDate, this can be reassigned after construction, and null is
    /// allowed.
    /// </summary>
    public required DateTimeOffset? CalibrationDate { get; set; }
}

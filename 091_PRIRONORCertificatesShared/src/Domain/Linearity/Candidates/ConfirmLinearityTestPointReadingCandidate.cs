using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;

/// <summary>
/// Candidate exclusively for assigning values to the properties of the entity, will no have hardcoded validations whatsoever.
/// It will be having defaults and implicit conversions to primitive types.
/// </summary>
public record ConfirmLinearityTestPointReadingCandidate : ConfirmReadingCandidate;

/*
 * Record pairing a component's id and type with three boolean flags.
 */
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Domain.TestProgress.Candidates;

/// <summary>
/// Equality compares all five values, so identical ids, types and flags mean equal candidates.
/// </summary>
public record ComponentCandidate(ComponentId ComponentId, ComponentType ComponentType, bool SkipAsFound, bool UseStrokeLength40, bool UseStrokeLength65);

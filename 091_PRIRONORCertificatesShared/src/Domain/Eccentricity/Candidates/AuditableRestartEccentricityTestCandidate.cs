using System;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.Shared.Domain.Eccentricity.Candidates;

/// <summary>
///     DDD-Entity: <c>AuditableRestartEccentricityTestCandidate</c>.
/// </summary>
/// <remarks>
///     This type is here very similar to the type <c>AuditableRestartEccentricityTest</c>.
/// </remarks>
public record AuditableRestartEccentricityTestCandidate : AuditableRestartTestCandidate, IEquatable<AuditableRestartEccentricityTestCandidate>;

using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Candidates;

/// <summary>
///     Represents the context of a rounding value change that needs to be audited with a documented reason.
/// </summary>
/// <param name="Base">The base value change context.</param>
/// <param name="AuditReason">
///     The documented reason for why this change from the internal system generated value was needed.
/// </param>
public sealed record class AuditedRoundingValueChangeContext(RoundingValueChangeContext Base, string AuditReason)
    : RoundingValueChangeContext(Base);

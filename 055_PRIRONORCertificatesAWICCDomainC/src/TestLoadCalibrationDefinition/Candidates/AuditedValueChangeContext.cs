using System;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Candidates;

/// <summary>
///     Represents the context of a change that needs to be audited with a documented reason.
/// </summary>
/// <param name="Id">The unique identifier of the indication.</param>
/// <param name="Value">The unambiguous value of the indication.</param>
/// <param name="AuditReason">
///     The documented reason for why this change from the internal system generated value was needed.
/// </param>
public abstract record class AuditedValueChangeContext(Guid Id, decimal Value, string AuditReason)
    : IndicationValueChangeContext(Id, Value);

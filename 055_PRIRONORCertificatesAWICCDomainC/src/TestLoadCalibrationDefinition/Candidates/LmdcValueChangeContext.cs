using System;

using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Candidates;

/// <summary>
///     Represents the context of an audited value change for an LMDC.
/// </summary>
/// <param name="Id">The unique identifier of the indication.</param>
/// <param name="Indication">The LMDC the value change is for.</param>
public sealed record LmdcValueChangeContext(Guid Id, LMDCIndicationCandidate Indication)
    : AuditedValueChangeContext(Id, Indication.Indication, "Auditing LMDC value rounding.");

using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Events;

/// <summary>
/// Raised when a test load calibration is restarted with a reason; carries the confirmed indications that were reset.
/// </summary>
public sealed record TestLoadCalibrationIndicationRestartEvent(string ArticleId, IndicationCollectMethod Method,
    IEnumerable<ResetIndicationData> Indications, AuditReason Reason) : DomainEvent, ITestLoadCalibrationAuditEvent;

using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Events;

/// <summary>
/// An audited change of a test load calibration indication, tied to the calibrated article and the collect method.
/// </summary>
public sealed record TestLoadCalibrationIndicationValueAuditCompleted : IndicationValueAuditCompleted, ITestLoadCalibrationAuditEvent
{
    public TestLoadCalibrationIndicationValueAuditCompleted(string articleId, IndicationCollectMethod method,
        IndicationValueAuditCompleted @base) : base(@base)
    {
        ArticleId = articleId;
        Method = method;
    }

    public string ArticleId { get; init; }

    public IndicationCollectMethod Method { get; init; }
}

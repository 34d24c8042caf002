/*
 * Marks test load calibration audit events, exposing the article id and an
 * IndicationCollectMethod.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Events
{
    public interface ITestLoadCalibrationAuditEvent
    {
        string ArticleId { get; }
        IndicationCollectMethod Method { get; }
    }
}

/*
 * Moves a test id to another stage and keeps its article, lane and conveyor.
 */
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Extensions;

public static class TestIdExtensions
{
    /// <summary>
    /// Null ids, and ids already at that stage, are returned as they are.
    /// </summary>
    public static CertificateTestId ForStage(this CertificateTestId id, CertificateStage stage) =>
        id != null && id.Stage != stage
            ? CertificateTestId.Create(stage, id.ArticleId, id.LaneNumber, id.ConveyorNumber).Value
            : id;
}

/*
 * A MediatR request for the combined test status of one lane, picked by lane number, at a given
 * certificate stage.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests;
using PRIRONOR.Certificates.AWICC.Domain.TestsData;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.AWICC.Application.Tests.Queries
{
    public class GetCombinedLaneStatusQuery : IRequest<CombinedLaneTestsStatus>
    {
        public int LaneNo { get; set; }
        public CertificateStage Stage { get; set; }
    }
}

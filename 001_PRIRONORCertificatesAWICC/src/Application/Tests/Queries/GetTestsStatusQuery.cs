/*
 * A MediatR request for the status of all tests at one certificate stage, answered with a
 * TestStatusDto.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.AWICC.Application.Tests.Queries
{
    public class GetTestsStatusQuery : IRequest<TestStatusDto>
    {
        public CertificateStage Stage { get; set; }
    }
}

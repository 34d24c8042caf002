/*
 * A MediatR request for the readability of a static repeatability test. It is sent with the test
 * id, a test load value and the readability collection currently in use.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.Shared.Services;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.StaticTests.Repeatability.Queries
{
    public class GetStaticRepeatabilityTestReadabilityQuery : IRequest<StaticRepeatabilityTestReadability>
    {
        public StaticTestId TestId { get; set; }
        public decimal TestLoad { get; set; }
        public IReadabilityCollection CurrentReadability { get; set; }
    }
}

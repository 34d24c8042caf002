/*
 * A MediatR request for the data of one static repeatability test, identified by its StaticTestId.
 * Its answer carries only the test load, as a TestLoadDto.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.StaticTests.Repeatability.Queries
{
    public class GetStaticRepeatabilityTestDataQuery : IRequest<StaticRepeatabilityTestData>
    {
        public StaticTestId TestId { get; set; }
    }

    public class StaticRepeatabilityTestData
    {
        public TestLoadDto TestLoad { get; set; }
    }
}

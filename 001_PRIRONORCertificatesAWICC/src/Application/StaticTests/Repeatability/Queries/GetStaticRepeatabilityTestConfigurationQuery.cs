/*
 * A MediatR request that asks for the configuration of one static repeatability test by its id. It
 * is answered with the unit of measure, the allowed range of indication counts and the test load
 * range.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.Shared.Domain.General;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.AWICC.Application.StaticTests.Repeatability.Queries
{
    public class GetStaticRepeatabilityTestConfigurationQuery : IRequest<StaticRepeatabilityTestConfiguration>
    {
        public StaticTestId TestId { get; set; }
    }

    public class StaticRepeatabilityTestConfiguration
    {
        public MassUnitOfMeasure UnitOfMeasure { get; set; }
        public int MinIndicationCount { get; set; }
        public int MaxIndicationCount { get; set; }
        public TestLoadRangeDto TestLoadRange { get; set; }
    }
}

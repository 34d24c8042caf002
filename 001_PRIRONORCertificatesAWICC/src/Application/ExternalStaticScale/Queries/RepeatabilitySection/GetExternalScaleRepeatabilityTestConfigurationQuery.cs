/*
 * Declares a MediatR request with no parameters for the repeatability test configuration. The
 * response gives the mass unit to display, the allowed minimum and maximum number of indications,
 * and an optional test load range that may be null.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Application.Common.Queries;
using PRIRONOR.Certificates.Shared.Domain.General;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Queries.RepeatabilitySection
{
    public class GetExternalScaleRepeatabilityTestConfigurationQuery : IRequest<ExternalScaleRepeatabilityTestConfiguration>
	{
	}

	public class ExternalScaleRepeatabilityTestConfiguration
	{
		public MassUnitOfMeasure UnitOfMeasure { get; set; }
		public int MinIndicationCount { get; set; }
		public int MaxIndicationCount { get; set; }
		public TestLoadRangeDto? TestLoadRange { get; set; }
	}
}

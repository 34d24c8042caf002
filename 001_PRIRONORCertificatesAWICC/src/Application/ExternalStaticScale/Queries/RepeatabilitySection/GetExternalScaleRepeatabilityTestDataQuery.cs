/*
 * Declares a MediatR request with no parameters whose response carries the repeatability test load
 * as a DTO. TestLoad starts as null under a null-forgiving initialiser, so whoever builds the
 * response must set it.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Queries.RepeatabilitySection
{
    public class GetExternalScaleRepeatabilityTestDataQuery : IRequest<ExternalScaleRepeatabilityTestData>
	{
	}

	public class ExternalScaleRepeatabilityTestData
	{
		public TestLoadDto TestLoad { get; set; } = null!;
	}
}

/*
 * Declares an empty class with no members in the repeatability section namespace.
 */
namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Queries.RepeatabilitySection
{
	public class ExternalScaleRepeatabilityTestQueryMediator
	{
	}
}

/*
 * Setup of a repeatability test: a title and one setup point.
 */
using PRIRONOR.Certificates.EP.Domain.Setup;
namespace PRIRONOR.Certificates.EP.Domain.Repeatability.Setup
{
	public interface IRepeatabilityTestSetupInfo:
		ITestSetupInfo
	{
		string Title { get; }

		IRepeatabilityTestSetupPointInfo Point { get; }
	}
}

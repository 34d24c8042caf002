/*
 * An imported linearity setup point holding exactly one setup reading rather than a collection.
 */
using PRIRONOR.Certificates.EP.Domain.Setup;
namespace PRIRONOR.Certificates.EP.Domain.Linearity.Setup
{
	public interface ILinearityImportedTestSetupPointInfo:
		ILinearityTestSetupPointInfo,
		ITestSetupPointInfo,
		IImportedTestSetupPointInfo
	{
		ITestSetupReadingInfo Reading { get; }
	}
}

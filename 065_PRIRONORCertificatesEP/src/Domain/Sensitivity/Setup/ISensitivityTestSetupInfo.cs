/*
 * Setup of a sensitivity test, built around one point of the linearity point type.
 */
using PRIRONOR.Certificates.EP.Domain.Linearity.Setup;
using PRIRONOR.Certificates.EP.Domain.Setup;
namespace PRIRONOR.Certificates.EP.Domain.Sensitivity.Setup
{
	public interface ISensitivityTestSetupInfo:
		ITestSetupInfo
	{
		ILinearityTestSetupPointInfo Point { get; }
	}
}

/*
 * An eccentricity setup point that adds whether tare is used.
 */
using PRIRONOR.Certificates.EP.Domain.Setup;
namespace PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup
{
	public interface IEccentricityTestSetupPointInfo:
		ITestSetupPointInfo
	{
		bool UseTare { get; }
	}
}

/*
 * Setup of an eccentricity test: the load receptor position, the platform shape and a single setup
 * point.
 */
using PRIRONOR.Certificates.EP.Domain.Setup;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup
{
	public interface IEccentricityTestSetupInfo:
		ITestSetupInfo
	{
		Position LoadReceptor { get; }

		PlatformShape Shape { get; }

		IEccentricityTestSetupPointInfo Point { get; }
	}
}

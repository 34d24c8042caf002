/*
 * An eccentricity setup reading that adds the platter location as an integer.
 */
using PRIRONOR.Certificates.EP.Domain.Setup;
namespace PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup
{
	public interface IEccentricityTestSetupReadingInfo:
		ITestSetupReadingInfo
	{
		int PlatterLoc { get; }
	}
}

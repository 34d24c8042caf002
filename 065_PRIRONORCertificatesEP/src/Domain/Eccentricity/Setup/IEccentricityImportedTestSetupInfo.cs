using PRIRONOR.Certificates.EP.Domain.Setup;

namespace PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup
{
	/// <summary>
	/// Eccentricity setup taken from an imported certificate.
	/// </summary>
	public interface IEccentricityImportedTestSetupInfo :
		IEccentricityTestSetupInfo,
		IImportedTestSetupInfo
	{
	}
}

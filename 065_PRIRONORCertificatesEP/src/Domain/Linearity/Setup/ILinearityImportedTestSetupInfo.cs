using PRIRONOR.Certificates.EP.Domain.Setup;

namespace PRIRONOR.Certificates.EP.Domain.Linearity.Setup
{
	/// <summary>
	/// Linearity setup taken from an imported certificate.
	/// </summary>
	public interface ILinearityImportedTestSetupInfo :
		ILinearityTestSetupInfo,
		IImportedTestSetupInfo
	{
	}
}

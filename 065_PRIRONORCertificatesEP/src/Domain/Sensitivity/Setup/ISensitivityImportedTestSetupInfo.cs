using PRIRONOR.Certificates.EP.Domain.Setup;

namespace PRIRONOR.Certificates.EP.Domain.Sensitivity.Setup
{
	/// <summary>
	/// Sensitivity setup taken from an imported certificate.
	/// </summary>
	public interface ISensitivityImportedTestSetupInfo :
		ISensitivityTestSetupInfo,
		IImportedTestSetupInfo
	{
	}
}

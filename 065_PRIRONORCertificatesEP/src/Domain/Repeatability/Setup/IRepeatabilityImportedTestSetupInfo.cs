using PRIRONOR.Certificates.EP.Domain.Setup;

namespace PRIRONOR.Certificates.EP.Domain.Repeatability.Setup
{
	/// <summary>
	/// Repeatability setup taken from an imported certificate.
	/// </summary>
	public interface IRepeatabilityImportedTestSetupInfo :
		IRepeatabilityTestSetupInfo,
		IImportedTestSetupInfo
	{
	}
}

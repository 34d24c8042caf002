/*
 * An imported repeatability setup point carrying the imported readings as a read-only collection.
 */
using PRIRONOR.Certificates.EP.Domain.Setup;
using System.Collections.Generic;
namespace PRIRONOR.Certificates.EP.Domain.Repeatability.Setup
{
	public interface IRepeatabilityImportedTestSetupPointInfo:
		IRepeatabilityTestSetupPointInfo,
		ITestSetupPointInfo,
		IImportedTestSetupPointInfo
	{
		IReadOnlyCollection<ITestSetupReadingInfo> Readings { get; }
	}
}

/*
 * An eccentricity setup point that also comes from an import, carrying the imported readings as a
 * read-only collection.
 */
using PRIRONOR.Certificates.EP.Domain.Setup;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup
{
	public interface IEccentricityImportedTestSetupPointInfo:
		IEccentricityTestSetupPointInfo,
		ITestSetupPointInfo,
		IImportedTestSetupPointInfo
	{
		IReadOnlyCollection<ITestSetupReadingInfo> Readings { get; }
	}
}

/*
 * An eccentricity setup point for the As Found stage that also records the ids of the weights
 * used, settable only at initialization.
 */
using PRIRONOR.Certificates.EP.Domain.Setup;
using PRIRONOR.Certificates.Shared.Types;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup
{
	public interface IEccentricityTestSetupPointAsFoundInfo:
		IEccentricityTestSetupPointInfo,
		ITestSetupPointInfo
	{
		IReadOnlyCollection<WeightId> UsedWeightIds { get; init; }
	}
}

/*
 * A repeatability setup point for the As Found stage that records used weight ids. It extends only
 * ITestSetupPointInfo, not IRepeatabilityTestSetupPointInfo.
 */
using PRIRONOR.Certificates.EP.Domain.Setup;
using PRIRONOR.Certificates.Shared.Types;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.EP.Domain.Repeatability.Setup
{
	public interface IRepeatabilityTestSetupPointAsFoundInfo:
		ITestSetupPointInfo
	{
		IReadOnlyCollection<WeightId> UsedWeightIds { get; init; }
	}
}

/*
 * A linearity setup point for the As Found stage that records the ids of the weights used,
 * settable only at initialization.
 */
using PRIRONOR.Certificates.EP.Domain.Setup;
using PRIRONOR.Certificates.Shared.Types;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.EP.Domain.Linearity.Setup
{
	public interface ILinearityTestSetupPointAsFoundInfo:
		ILinearityTestSetupPointInfo,
		ITestSetupPointInfo
	{
		IReadOnlyCollection<WeightId> UsedWeightIds { get; init; }
	}
}

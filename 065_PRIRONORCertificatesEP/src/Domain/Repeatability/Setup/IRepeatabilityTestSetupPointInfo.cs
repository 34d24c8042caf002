/*
 * A repeatability setup point with optional ranged tare and smallest net weight values, plus tare
 * vessel settings.
 */
using PRIRONOR.Certificates.EP.Domain.Setup;
using PRIRONOR.Certificates.EP.Domain.Setup.Impl;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Domain.Repeatability.Setup
{
	public interface IRepeatabilityTestSetupPointInfo:
		ITestSetupPointInfo
	{
		RangedNumeric? Tare { get; }
		RangedNumeric? SmallestNetWeight { get; }
		TareVesselSetupInfo TareVessel { get; }
	}

}

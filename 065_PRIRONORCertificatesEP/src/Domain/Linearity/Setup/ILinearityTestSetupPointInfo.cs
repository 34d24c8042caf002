/*
 * A linearity setup point with an optional ranged tare value.
 */
using PRIRONOR.Certificates.EP.Domain.Setup;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Domain.Linearity.Setup
{
	public interface ILinearityTestSetupPointInfo:
		ITestSetupPointInfo
	{
		RangedNumeric? Tare { get; }
	}
}

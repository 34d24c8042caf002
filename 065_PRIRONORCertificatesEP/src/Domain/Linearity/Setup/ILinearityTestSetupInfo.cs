/*
 * A linearity test setup made of a read-only collection of setup points.
 */
using PRIRONOR.Certificates.EP.Domain.Setup;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.EP.Domain.Linearity.Setup
{
	public interface ILinearityTestSetupInfo:
		ITestSetupInfo
	{
		IReadOnlyCollection<ILinearityTestSetupPointInfo> Points { get; }
	}
}

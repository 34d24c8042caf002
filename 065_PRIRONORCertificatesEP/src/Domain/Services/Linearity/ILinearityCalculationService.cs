/*
 * Linearity calculations: the deviation of an indication from a test load, the tolerance for that
 * load, and a test result from deviation and tolerance.
 */
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Domain.Services.Linearity
{
	public interface ILinearityCalculationService
	{
		Numeric CalculateDeviation(Numeric indication, ITestLoad load);
		Numeric CalculateTolerance(ITestLoad load);
		TestResult CalculateResult(Numeric deviation, Numeric tolerance);
	}
}

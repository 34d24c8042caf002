/*
 * Eccentricity calculations: the deviation of an indication from the center indication, with a
 * net-mode flag; the largest of several optional deviations; the tolerance for a test load; and a
 * test result from deviation and tolerance.
 */
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Domain.Services.Eccentricity
{
	public interface IEccentricityCalculationService
	{
		Numeric CalculateDeviation(Numeric indication, Numeric centerIndication, bool isNetMode);
		Numeric CalculateMaxDeviation(params Numeric?[] deviations);
		Numeric CalculateTolerance(ITestLoad load);
		TestResult CalculateResult(Numeric deviation, Numeric tolerance);
	}
}

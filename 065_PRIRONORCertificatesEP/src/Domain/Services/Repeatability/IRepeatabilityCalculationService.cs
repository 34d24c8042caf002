/*
 * Declares the repeatability calculation steps as synchronous calls on Numeric values: mean,
 * standard deviation, requirement, assessment, result and minimum weight.
 */
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
namespace PRIRONOR.Certificates.EP.Domain.Services.Repeatability
{
    public interface IRepeatabilityCalculationService
    {
        Numeric CalculateMean(Numeric[] indications);

        Numeric CalculateStandardDeviation(RangedNumeric[] indications);

        Numeric CalculateRequirement();

        (Numeric? assessment, bool isAssessed) CalculateAssessment(Numeric stdDeviation, Numeric? smallestNetWeight, RangedNumeric[] indications);

        /// <summary>
        /// Takes the possibly null assessment together with the requirement.
        /// </summary>
        TestResult CalculateResult(Numeric? assessment, Numeric requirement);

        Numeric CalculateMinimumWeight(Numeric stdDeviation, RangedNumeric[] indications);
    }
}

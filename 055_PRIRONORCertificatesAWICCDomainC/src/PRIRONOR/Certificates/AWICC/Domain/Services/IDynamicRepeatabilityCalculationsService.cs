/*
 * Declares the calculations for a dynamic repeatability test. These are per-indication results
 * against a reference weight and tolerance, the mean and standard deviation at a given resolution,
 * the systematic error and the belt-speed deviation. They also give pass or fail results for the
 * systematic error and the standard deviation.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ReadModels;
using PRIRONOR.Certificates.Shared.Types;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Services
{
    public interface IDynamicRepeatabilityCalculationsService
    {
        DynamicRepeatabilityIndicationResultReadModel GetIndicationResult(decimal? referenceWeight, decimal? indication, decimal? tolerance);

        /// <summary>
        /// Returns a Numeric, while the mean below returns a plain decimal, although both take the
        /// same indications and resolution.
        /// </summary>
        Numeric CalculateStandardDeviation(IEnumerable<decimal> indications, decimal resolution);

        decimal CalculateMean(IEnumerable<decimal> indications, decimal resolution);

        decimal CalculateSystematicError(IEnumerable<decimal> indications, decimal? referenceWeight);

        decimal? CalculateBeltSpeedDeviation(decimal? measuredBeltSpeed, decimal? configuredBeltSpeed);

        TestResult CalculateSystematicErrorResult(decimal systematicError, decimal? mpeSystematicError, AutomaticWeighingType automaticWeighingType);

        TestResult CalculateStandardDeviationResult(IEnumerable<decimal> indications, decimal resolution, decimal? mpeStandardDeviation);
    }
}

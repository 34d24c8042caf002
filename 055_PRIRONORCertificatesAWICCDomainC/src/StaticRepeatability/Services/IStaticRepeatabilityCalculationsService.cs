/*
 * Static repeatability calculations: the range of errors and the standard deviation, both taking
 * an integer precision, and a TestResult built from indication results, the range and an optional
 * mpe limit.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Services
{
    public interface IStaticRepeatabilityCalculationsService
    {
        decimal GetRangeOfErrorFromLoad(IEnumerable<decimal> errors, int precision);

        TestResult GetResult(IEnumerable<TestResult> indicationResults, decimal range,
            decimal? mpe);

        decimal GetStandardDeviation(IEnumerable<decimal> indications, int precision);
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Services;
using PRIRONOR.Certificates.Shared;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects
{
    /// <summary>
    /// What the readings of a static repeatability test give: the range of their errors from the
    /// load, their standard deviation and the test's result.
    /// </summary>
    public sealed class StaticRepeatabilityTestResult : ValueObject
    {
        public decimal Range { get; private set; }

        public decimal StandardDeviation { get; private set; }

        /// <summary>
        /// The standard deviation before rounding, as the uncertainty and package calibration take it.
        /// </summary>
        public decimal UnroundedStandardDeviation { get; private set; }

        public TestResult Result { get; private set; } = TestResult.Passed;

        private StaticRepeatabilityTestResult() { }

        /// <summary>
        /// Range and standard deviation are rounded to one more place than the finest reading.
        /// </summary>
        public static StaticRepeatabilityTestResult Create(IReadOnlyCollection<StaticRepeatabilityIndication> indications,
            decimal? mpe, IStaticRepeatabilityCalculationsService calculations)
        {
            var result = new StaticRepeatabilityTestResult();
            result.Calculate(indications, mpe, calculations);
            return result;
        }

        internal void Calculate(IReadOnlyCollection<StaticRepeatabilityIndication> indications, decimal? mpe,
            IStaticRepeatabilityCalculationsService calculations)
        {
            if (indications == null) throw new ArgumentNullException(nameof(indications));
            if (calculations == null) throw new ArgumentNullException(nameof(calculations));

            var precision = indications.Count == 0 ? 0 : indications.Max(i => i.Value.Precision) + 1;
            var values = indications.Select(i => i.Value.RoundedValue).ToList();

            Range = calculations.GetRangeOfErrorFromLoad(indications.Select(i => i.ErrorFromLoad), precision);
            StandardDeviation = calculations.GetStandardDeviation(values, precision);
            UnroundedStandardDeviation = values.StandardDeviation();
            Result = calculations.GetResult(indications.Select(i => i.Result), Range, mpe);
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Range;
            yield return StandardDeviation;
            yield return Result;
        }
    }
}

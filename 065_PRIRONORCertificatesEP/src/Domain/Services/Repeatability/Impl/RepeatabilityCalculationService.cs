/*
 * Computes the repeatability figures: standard deviation, mean, a fixed requirement, an
 * assessment, a pass/fail result and a minimum weight. Assessment and minimum weight both floor
 * the standard deviation at 0.41 times a readability. In integer display mode that readability is
 * the integer resolution; otherwise it comes from IIndicationReadabilityService, which is awaited
 * synchronously. CalculateResult consumes the outputs of CalculateAssessment and
 * CalculateRequirement. The service holds no state of its own, so its methods can be called in any
 * order.
 */
using System;
using System.Linq;
using PRIRONOR.Certificates.Shared.Domain.Device;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Domain.Services.Repeatability.Impl
{
    public class RepeatabilityCalculationService : IRepeatabilityCalculationService
    {
        /// <summary>
        /// The requirement is a constant 0.001 carried with comparing precision 3. The same "P"
        /// marker is put on the assessment, so the two are compared as like values.
        /// </summary>
        private const int RequirementFixedComparingPrecision = 3;
        /// <summary>
        /// Used only to trim the mean's unrounded value to 16 decimal places.
        /// </summary>
        private const int UnroundedPrecision = 16;
        private static readonly decimal RequirementFixedValue = 0.001m;

        private readonly IIndicationReadabilityService _indicationReadabilityService;
        private readonly IDeviceInfoProvider _deviceInfoProvider;

        public RepeatabilityCalculationService(
            IIndicationReadabilityService indicationReadabilityService,
            IDeviceInfoProvider deviceInfoProvider)
        {
            _indicationReadabilityService = indicationReadabilityService ?? throw new ArgumentNullException(nameof(indicationReadabilityService));
            _deviceInfoProvider = deviceInfoProvider ?? throw new ArgumentNullException(nameof(deviceInfoProvider));
        }

        /// <summary>
        /// Rounds to one more digit than the most precise indication. For example, indications at
        /// precision 2 give a deviation rounded to 3 places.
        /// </summary>
        public Numeric CalculateStandardDeviation(RangedNumeric[] indications)
        {
            // The deviation is taken over the already rounded values, not the original readings.
            var stdDeviation = indications.Select(x => x.RoundedValue).StandardDeviation();
            var precision = indications.Select(x => x.Precision).Max() + 1;
            var stdDeviationRounded = stdDeviation.RoundToPrecision(precision);
            return new Numeric(stdDeviation, stdDeviationRounded, precision);
        }

        public Numeric CalculateRequirement()
        {
            return new Numeric(RequirementFixedValue, RequirementFixedValue, RequirementFixedComparingPrecision, "P");
        }

        public (Numeric? assessment, bool isAssessed) CalculateAssessment(Numeric stdDeviation, Numeric? smallestNetWeight, RangedNumeric[] indications)
        {
            if (indications == null)
                throw new ArgumentNullException(nameof(indications));

            const int precision = 4;
            var (displayMode, integerResolution) = _deviceInfoProvider.GetDisplayMode();
            
            // The readability service is called even in integer mode. So indications must be
            // non-empty here as well.
            var coarsestReadability = _indicationReadabilityService.GetCoarsestReadability(indications).GetAwaiter().GetResult();
            // In integer mode, integerResolution must be present or this line throws.
            var readability = displayMode == DeviceDisplayMode.Integer ? (decimal)integerResolution!.Value : coarsestReadability;
            
            // Example: readability 0.1 gives a floor of 0.041. A measured s of 0.02 is then
            // replaced by 0.041, and the returned flag is true.
            var stdDeviationWithMin = 0.41m * readability;
            var isStdDevLessThenMin = stdDeviation.OriginalValue < stdDeviationWithMin;

            var stdDeviationActual = isStdDevLessThenMin ? stdDeviationWithMin : stdDeviation.OriginalValue;

            // A null or zero smallest net weight skips the division and yields a null assessment.
            // CalculateResult turns that into NA.
            if (smallestNetWeight.HasValue && smallestNetWeight.Value.OriginalValue != 0)
            {
                // Example: 2 × 0.041 / 100 = 0.00082, which rounds to 0.0008 at 4 places.
                var rawAssessment = 2 * stdDeviationActual / smallestNetWeight.Value.OriginalValue;
                var roundedAssessment = rawAssessment.RoundToPrecision(precision);
                return (new Numeric(rawAssessment, roundedAssessment, precision, "P"), isStdDevLessThenMin);
            }

            return (null, isStdDevLessThenMin);
        }


        public TestResult CalculateResult(Numeric? assessment, Numeric requirement)
        {
            if (!assessment.HasValue)
                return TestResult.NA;

            // The 0.00005 margin is half a unit in the fourth decimal, the assessment's precision.
            // For example, 0.00104 passes against 0.001, while exactly 0.00105 fails because the
            // comparison is strict.
            return assessment.Value.OriginalValue < requirement.OriginalValue + 0.00005m
                   ? TestResult.Passed
                   : TestResult.Failed;
        }


        /// <summary>
        /// Рассчитать минимальную массу.
        /// Используется большее из s и 0,41e.
        /// </summary>
        public Numeric CalculateMinimumWeight(Numeric stdDeviation, RangedNumeric[] indications)
        {
            if (indications == null)
                throw new ArgumentNullException(nameof(indications));
            var (displayMode, integerResolution) = _deviceInfoProvider.GetDisplayMode();

            var coarsestReadability = _indicationReadabilityService.GetCoarsestReadability(indications).GetAwaiter().GetResult();
            var readability = displayMode == DeviceDisplayMode.Integer ? (decimal)integerResolution!.Value : coarsestReadability;

            // Example: readability 0.1 gives t_device 0.041. An s of 0.05 then yields 2000 × 0.05
            // = 100, while an s of 0.03 yields 2000 × 0.041 = 82.
            var t_device = 0.41m * readability;
            
            var minimumWeight = stdDeviation.OriginalValue < t_device ? (2000 * t_device) : 2000 * stdDeviation.OriginalValue;
            return Numeric.Create(minimumWeight);
        }

        public Numeric CalculateMean(Numeric[] indications)
        {
            if (indications == null)
                throw new ArgumentNullException(nameof(indications));

            var sum = 0m;
            foreach (Numeric indication in indications)
            {
                sum += indication.OriginalValue;
            }

            // An empty array divides by zero here and throws DivideByZeroException.
            var meanValue = sum / indications.Length;
            var precision = indications.Select(x => x.Precision).Max() + 1;
            var meanValueRounded = meanValue.RoundToPrecision(precision);
            // The original value keeps 16 decimal places. The displayed value gets one more digit
            // than the most precise indication.
            return new Numeric(meanValue.RoundToPrecision(UnroundedPrecision), meanValueRounded, precision);
        }
    }
}

/*
 * Computes a calibration point's mean, random error and systematic error from decimal readings.
 * The mean and the random error average the readings or take their standard deviation, then round
 * with a precision chosen by the current set. The systematic error takes a mean, such as the one
 * CalculateMean returns, and subtracts the current set's integer value. The injected rounding
 * service is the only state, and only the systematic error uses it.
 */
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Roundings;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.ValueObjects;
using PRIRONOR.Certificates.TCC.Domain.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Services
{
    public class CoulometerBoardCalibrationMeasurementsCalculationService : ICoulometerBoardCalibrationMeasurementsCalculationService
    {
        private readonly IRoundingService roundingService;

        public CoulometerBoardCalibrationMeasurementsCalculationService(IRoundingService roundingService)
        {
            this.roundingService = roundingService.ThrowIfNull(nameof(roundingService));
        }

        public Numeric CalculateMean(ElectricCurrentSet electricCurrent,
            IReadOnlyCollection<CoulometerBoardCalibrationMeasurementValue> measurements)
        {
            // Only null is rejected here; an empty collection reaches Average, which throws
            // InvalidOperationException for an empty decimal sequence.
            if (measurements == null)
            {
                throw new ArgumentNullException(nameof(measurements));
            }

            // Example: readings 1.0, 2.0 and 3.0 for ElectricCurrent050 average to 2.0, which is
            // rounded with precision 5.
            var mean = GetDecimalValues(measurements).Average()
                .RoundToPrecision(CoulometerBoardCalibrationMeanRoundingRule.GetRounding(electricCurrent));

            return Numeric.Create(mean);
        }

        public Numeric CalculateRandomError(ElectricCurrentSet electricCurrent,
            IReadOnlyCollection<CoulometerBoardCalibrationMeasurementValue> measurements)
        {
            if (measurements == null)
            {
                throw new ArgumentNullException(nameof(measurements));
            }

            var randomError = GetDecimalValues(measurements).StandardDeviation().RoundToPrecision(
                CoulometerBoardCalibrationRandomErrorRoundingRule.GetRounding(electricCurrent));

            return Numeric.Create(randomError);
        }

        public Numeric CalculateSystematicError(Numeric mean, ElectricCurrentSet electricCurrent)
        {
            // The enum is cast to its underlying int, so the result is the mean's offset from that
            // integer; rounding goes through the service under a fixed key rather than a per-set
            // precision.
            return ((decimal)mean - (int)electricCurrent).ToNumeric(value => roundingService.RoundValue(value,
                "CoulometerBoardCalibration-SystematicErrorValue"));
        }

        private static IEnumerable<decimal> GetDecimalValues(
            IReadOnlyCollection<CoulometerBoardCalibrationMeasurementValue> measurements)
        {
            // Each reading is the OriginalValue reached through Value.Value, and the projection is
            // lazy until Average or StandardDeviation enumerates it.
            return measurements.Select(m => m.Value.Value.OriginalValue);
        }
    }
}

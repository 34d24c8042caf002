/*
 * Builds eccentricity test readings: the number of platter positions per platform shape,
 * placeholder readings for a new test point, and readings built from recorded or entered
 * indications. Every indication is rounded under the indications rule with tare parameters. Every
 * non-center deviation is computed by the calculation service against the center reading and
 * rounded against the indication's rounded value. Center readings carry no deviation, since the
 * others are measured against them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.EP.Domain.Eccentricity;
using PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup;
using PRIRONOR.Certificates.EP.Domain.Services.Rounding.Rules;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Domain.Services.Eccentricity.Impl
{
    public class EccentricityReadingsProvider : IEccentricityReadingsProvider
    {
        private readonly IRoundingService _roundingService;
        private readonly IEccentricityCalculationService _calculationService;

        public EccentricityReadingsProvider(IRoundingService roundingService,
            IEccentricityCalculationService calculationService)
        {
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
            _calculationService = calculationService ?? throw new ArgumentNullException(nameof(calculationService));
        }
        /// <summary>
        /// Shapes map to position counts: round and rectangular give 5, triangular 4 and long 3.
        /// Any other shape throws, and this also stops CreateReadings, which relies on the count.
        /// </summary>
        public int ProvideEccentricityReadingsCount(PlatformShape shape)
        {
            switch (shape)
            {
                case PlatformShape.Round:
                    return 5;
                case PlatformShape.Long:
                    return 3;
                case PlatformShape.Rectangular:
                    return 5;
                case PlatformShape.Triangular:
                    return 4;
                default:
                    throw new DomainModelException($"Shape {shape} not supported");
            }
        }

        public IEnumerable<EccentricityTestReadingValue> CreateReadings(TestPointId testPoint, ITestLoad load, 
            bool useTare, PlatformShape shape, int centerReadingNo)
        {
            if (load == null) throw new ArgumentNullException(nameof(load));

            // The load's Cmv is used when present, otherwise the nominal test load value.
            var loadValue = _roundingService.RoundValue((decimal)(load.Cmv ?? load.TestLoadValue), "GENERAL-105%DeviceMaxCapacity");
            // With tare, the indication starts at 0 and the load goes into the tare parameters;
            // without tare, the indication equals the load.
            var value = _roundingService.RoundValue<TaredIndicationParams>(useTare ? 0m : (decimal)loadValue, 
                new TaredIndicationParams(useTare ? (decimal)loadValue : null), "ECCENTRICITY-Indications");

            // Readings are numbered from 1 to the shape's count and built lazily, so each
            // enumeration creates new readings. For a long platform with center 2, readings 1 and
            // 3 get a zero deviation and reading 2 gets none.
            return Enumerable.Range(1, ProvideEccentricityReadingsCount(shape))
                .Select(ind => CreateEmptyReading(testPoint, ind, value, centerReadingNo));
        }

        private EccentricityTestReadingValue CreateEmptyReading(TestPointId testPoint, int ind, RangedNumeric value,
            int centerReadingNo)
        {
            if (ind == centerReadingNo)
                return new EccentricityTestReadingValue(testPoint, ind, value, null, null);

            // The zero deviation is rounded against the indication's rounded value, so
            // placeholders go through the same deviation rounding as measured readings.
            var deviation = _roundingService.RoundValue<decimal>((decimal)Numeric.Create(0m), value.RoundedValue,
                "ECCENTRICITY-IndicationDeviation");

            return new EccentricityTestReadingValue(testPoint, ind, value, deviation, null);
        }

        public EccentricityTestReadingValue CreateReadingFromInfo(IEccentricityTestSetupReadingInfo info, decimal? 
            tare, Numeric centerReading, TestPointId pointId, DateTimeOffset time)
        {
            if (info == null) throw new ArgumentNullException(nameof(info));

            var indication = _roundingService.RoundValue<TaredIndicationParams>(info.Value, 
                new TaredIndicationParams(tare), "ECCENTRICITY-Indications");
            
            // The deviation is taken in net mode whenever a tare is given, then rounded against
            // the indication's rounded value.
            var deviation = _roundingService.RoundValue<decimal>(_calculationService.CalculateDeviation(
                    ((Numeric?)indication).Value, centerReading, isNetMode:tare != null), indication.RoundedValue, 
                "ECCENTRICITY-IndicationDeviation");

            return new EccentricityTestReadingValue(pointId, info.PlatterLoc, indication, deviation, time);
        }

        public EccentricityTestReadingValue CreateCenterReadingFromInfo(IEccentricityTestSetupReadingInfo info, 
            decimal? tare, TestPointId pointId, DateTimeOffset time)
        {
            if (info == null) throw new ArgumentNullException(nameof(info));

            var indication = _roundingService.RoundValue<TaredIndicationParams>(info.Value, 
                new TaredIndicationParams(tare), "ECCENTRICITY-Indications");

            // Center readings are rounded like any other indication but keep a null deviation.
            return new EccentricityTestReadingValue(pointId, info.PlatterLoc, indication, null, time);
        }

        public EccentricityTestReadingValue CreateNewReading(TestReadingId readingId, decimal indication, WeighingRangeId rangeId, decimal? tare,
            Numeric? centerReading, DateTimeOffset? time)
        {
            // Unlike the other builders, this one passes the weighing range id into the rounding
            // parameters.
            var roundedIndication = _roundingService.RoundValue<TaredIndicationParams>(indication, 
                new TaredIndicationParams(tare, rangeId), "ECCENTRICITY-Indications");
            // Without a center reading, the deviation stays null rather than being computed.
            var deviation = centerReading == null 
                ? (Numeric?) null
                : _roundingService.RoundValue<decimal>(_calculationService.CalculateDeviation(
                        ((Numeric?)roundedIndication).Value, centerReading.Value, isNetMode:tare != null),
                    roundedIndication.RoundedValue, "ECCENTRICITY-IndicationDeviation");

            return new EccentricityTestReadingValue(readingId, roundedIndication, deviation, time);
        }
    }
}

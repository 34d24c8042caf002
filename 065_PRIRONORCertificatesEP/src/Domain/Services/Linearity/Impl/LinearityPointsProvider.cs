/*
 * Builds the test loads for a linearity test, and the single load for a sensitivity test, from the
 * device model that both methods read on every call. Linearity points split the maximum capacity
 * into equal steps. For each step, a window of acceptable indications is set around the point. A
 * greedy 5-2-2-1 weight pattern then picks a value inside that window, and the test-load factory
 * turns that value into a load made of weight sets. Named rounding rules are applied at each
 * stage.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Domain.Services.Linearity.Impl
{
    public class LinearityPointsProvider : ILinearityPointsProvider
    {
        public LinearityPointsProvider(IWeighingDeviceRepository deviceRepository, ITestLoadFactory testLoadFactory,
            IRoundingService roundingService)
        {
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
            _testLoadFactory = testLoadFactory ?? throw new ArgumentNullException(nameof(testLoadFactory));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
        }

        public async Task<IEnumerable<ITestLoad>> CreateLinearityPoints(int numberOfPoints,
            CancellationToken cancellationToken)
        {
            var device = await _deviceRepository.GetDeviceModel(cancellationToken).ConfigureAwait(false);
            var deviceMaxCapacity = device.GetDeviceMaxCapacity();
            
            // This is the step between points: a capacity of 200 with 4 points gives 50, so the
            // points sit near 50, 100, 150 and 200.
            var fraction = deviceMaxCapacity / numberOfPoints;

            var linearityPoints = new List<ITestLoad>();
            for (var i = 1; i <= numberOfPoints; i++)
            {
                var rangedTestLoad = _roundingService.RoundValue(i * fraction, "LINEARITY-TestLoad");

                // When no device range contains the rounded load, the coarsest range is used, so a
                // readability is still available.
                var range = device.TryFindRangeForValue(rangedTestLoad) ?? device.GetDeviceCoarsestRangeByCapacity();
                var eCode = range.Readability;

                // The window's lower bound is half a step below the point, rounded, plus one
                // readability step. For capacity 200, 4 points and readability 0.1, point 100
                // gives 75 (after rounding) plus 0.1.
                var rangedBalanceIndicationMin = _roundingService.RoundValue(rangedTestLoad - (fraction / 2), "GENERAL-Readability") + eCode;
                // The upper bound is half a step above the point, capped at capacity before
                // rounding. The next statement caps it again because rounding can carry it past
                // capacity.
                var rangedBalanceIndicationMax = _roundingService.RoundValue(Math.Min(deviceMaxCapacity, rangedTestLoad + (fraction / 2)), "GENERAL-Readability");
                rangedBalanceIndicationMax = rangedBalanceIndicationMax > deviceMaxCapacity
                    ? RangedNumeric.Create(deviceMaxCapacity)
                    : rangedBalanceIndicationMax;

                // For point 100, the window from 75.1 to 125 yields 100.
                var balanceIndication = _roundingService.RoundValue(CreateMaximumPossibleLoadForDefaultWeights(rangedBalanceIndicationMin, rangedBalanceIndicationMax), "LINEARITY-TestLoad");

                
                var result = await _testLoadFactory
                    .CreateTestLoadFromWeightSets(balanceIndication, default, true, cancellationToken).ConfigureAwait(false);

                linearityPoints.Add(result.Value);
            }
                
           
            return linearityPoints;
            
        }
        
        /// <summary>
        /// Greedy search starting from 0. Each pass takes the power of ten at or below the
        /// remaining gap to max and tries 5, 2, 2 and 1 times that power, adding each one that
        /// keeps the total within max. It returns as soon as the total reaches min. Passes repeat
        /// until one adds nothing, and then the total is returned even if it is below min. Example
        /// with min 37 and max 45: the exponent is 10, 50 is skipped, 20 and then 40 are taken, and
        /// 40 is returned.
        /// </summary>
        private static decimal CreateMaximumPossibleLoadForDefaultWeights(decimal min, decimal max)
        {
            // Equal bounds leave a single possible value.
            if (min == max)
            {
                return min;
            }
            
            var currentValue = (decimal)0;
            decimal previousValue;
            do
            {
                previousValue = currentValue;
                var testValue = Convert.ToDouble(max - currentValue);
                var magnitude = Math.Log10(testValue);
                var exponent = Convert.ToDecimal(Math.Pow(10, Math.Floor(magnitude)));
                foreach (var nominal in CommonWeightNominals)
                {
                    var potentialValue = nominal * exponent + currentValue;
                    if (potentialValue <= max)
                    {
                        currentValue = potentialValue;
                    }

                    if (currentValue >= min)
                    {
                        return currentValue;
                    }
                }
            } while (previousValue != currentValue);

            return currentValue;

        }
        
        private static readonly int[] CommonWeightNominals = {5,2,2,1};

        /// <summary>
        /// Sensitivity uses one load at the rounded maximum capacity, built from weight sets in the
        /// same way as the linearity points.
        /// </summary>
        public async Task<ITestLoad> CreateSensitivityPoint(CancellationToken cancellationToken)
        {
            var device = await _deviceRepository.GetDeviceModel(cancellationToken).ConfigureAwait(false);
            var maxCapacity = _roundingService.RoundValue(device.GetDeviceMaxCapacity().OriginalValue, "LINEARITY-TestLoad");
            var result = await _testLoadFactory.CreateTestLoadFromWeightSets(maxCapacity, default, true, cancellationToken).ConfigureAwait(false);
            return result.Value;
        }

        private readonly IWeighingDeviceRepository _deviceRepository;
        private readonly ITestLoadFactory _testLoadFactory;
        private readonly IRoundingService _roundingService;
    }
}

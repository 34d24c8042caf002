/*
 * Rounds repeatability results to the d value of the device range that belongs to a static test.
 * Each method reads the device afresh, finds the range for the test id, derives decimal places
 * from its DValue and rounds with the official mode. It returns the unrounded input alongside the
 * rounded value and its decimals. The standard deviation gets one more decimal place than the
 * range and the individual indications.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using NorreRo.Common.Domain.Services;
using RoundingMode = PRIRONOR.Certificates.Common.Utils.RoundingMath.RoundingMode;

namespace PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Services.Impl
{
    public class StaticRepeatabilityRoundingService : IRepeatabilityRoundingService
    {
        private readonly IAwiccDeviceRepository _deviceRepository;
        private readonly IRoundMathService<decimal> _roundMathService;

        public StaticRepeatabilityRoundingService(IAwiccDeviceRepository deviceRepository, IRoundMathService<decimal> roundMathService)
        {
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
            _roundMathService = roundMathService ?? throw new ArgumentNullException(nameof(roundMathService));
        }

        public async Task<Numeric> RoundStdDev(decimal value, StaticTestId testId, CancellationToken cancellationToken)
        {
            var device = await _deviceRepository.GetAwDevice(cancellationToken).ConfigureAwait(true);
            var dValue = device.FindRange(testId).DValue;

            // The extra place keeps the deviation finer than the scale step. If the d value yields
            // 2, the deviation is rounded to 3 decimals while range and indications use 2.
            var decimalPoints = dValue.GetLastSignificantFractionalDigitPosition() + 1;
            
            var roundedValue = _roundMathService.Round(value, decimalPoints, RoundingMode.Official);
            return new Numeric(value, roundedValue, (ushort)decimalPoints);
        }
        
        public async Task<Numeric> RoundRange(decimal value, StaticTestId testId, CancellationToken cancellationToken)
        {
            var device = await _deviceRepository.GetAwDevice(cancellationToken).ConfigureAwait(true);
            var dValue = device.FindRange(testId).DValue;

            // The range uses the same decimals as the indications it is computed from, so a range
            // of 0.02 from readings at a d value of 0.01 stays 0.02.
            var decimalPoints = dValue.GetLastSignificantFractionalDigitPosition();
            
            var roundedValue = _roundMathService.Round(value, decimalPoints, RoundingMode.Official);
            return new Numeric(value, roundedValue, (ushort)decimalPoints);
        }
        
        /// <summary>
        /// Called by each indication model's SetIndication before the value is stored; the token
        /// only reaches the device lookup.
        /// </summary>
        public async Task<Numeric> RoundIndication(decimal value, StaticTestId testId, CancellationToken cancellationToken)
        {
            var device = await _deviceRepository.GetAwDevice(cancellationToken).ConfigureAwait(true);
            var dValue = device.FindRange(testId).DValue;

            var decimalPoints = dValue.GetLastSignificantFractionalDigitPosition();
            
            var roundedValue = _roundMathService.Round(value, decimalPoints, RoundingMode.Official);
            return new Numeric(value, roundedValue, (ushort)decimalPoints);
        }
    }
}

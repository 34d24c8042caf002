/*
 * Rounds values for dynamic test articles to the resolution of the instrument that measured them.
 * RoundTestValue takes a readability either from the external scale or from the finest range of a
 * device conveyor. RoundPreWeight uses the device's finest range instead. Both turn that step size
 * into a count of decimal places and round with the official mode. The resulting Numeric keeps the
 * unrounded input next to the rounded value and its decimals.
 */
using System;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.DeviceData;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Article;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using NorreRo.Common.Domain.Services;
using RoundingMode = PRIRONOR.Certificates.Common.Utils.RoundingMath.RoundingMode;

namespace PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Impl.Services
{
    public class TestArticleCalibrationRoundingService : ITestArticleCalibrationRoundingService
    {
        private readonly IStaticTestsRepository _staticTestsRepository;
        private readonly IAwiccDeviceRepository _awiccDeviceRepository;
        private readonly IRoundMathService<decimal> _roundMathService;

        public TestArticleCalibrationRoundingService(IStaticTestsRepository staticTestsRepository, IAwiccDeviceRepository awiccDeviceRepository, IRoundMathService<decimal> roundMathService)
        {
            _staticTestsRepository = staticTestsRepository ?? throw new ArgumentNullException(nameof(staticTestsRepository));
            _awiccDeviceRepository = awiccDeviceRepository ?? throw new ArgumentNullException(nameof(awiccDeviceRepository));
            _roundMathService = roundMathService ?? throw new ArgumentNullException(nameof(roundMathService));
        }
        /// <summary>
        /// Target and conveyor are checked inside GetReadability. Because this method is async, an
        /// invalid combination surfaces as a faulted task rather than a direct throw.
        /// </summary>
        public async Task<Numeric> RoundTestValue(decimal value, TestArticleCalibrationTarget target, ConveyorId conveyorId)
        {
            var readability = await GetReadability(target, conveyorId).ConfigureAwait(true);

            // The step size decides the decimals. For example, if a readability of 0.01 yields 2
            // here, an input of 12.347 is rounded to 12.35.
            var decimalPoints = readability.GetLastSignificantFractionalDigitPosition();
            
            var roundedValue = _roundMathService.Round(value, decimalPoints, RoundingMode.Official);
            return new Numeric(value, roundedValue, (ushort)decimalPoints);
        }

        public async Task<Numeric> RoundPreWeight(decimal value)
        {
            // Pre-weights ignore target and conveyor and always use the DValue of the device's
            // finest range. That range is requested with false, whereas the conveyor readability
            // uses true.
            var device = await _awiccDeviceRepository.GetAwDevice(System.Threading.CancellationToken.None).ConfigureAwait(true);
            var dValue = device.GetDeviceFinestRange(false).DValue;
            var decimalPoints = dValue.GetLastSignificantFractionalDigitPosition();
            
            var roundedValue = _roundMathService.Round(value, decimalPoints, RoundingMode.Official);
            return new Numeric(value, roundedValue, (ushort)decimalPoints);
        }

        /// <summary>
        /// This method is not async, so the switch arms return the lookup task directly, and the
        /// throw expressions run synchronously when it is called.
        /// </summary>
        private Task<decimal> GetReadability(TestArticleCalibrationTarget target, ConveyorId conveyorId)
        {
            return target switch
            {
                TestArticleCalibrationTarget.ExternalScale => GetExternalScaleReadability(),
                TestArticleCalibrationTarget.Device => conveyorId == ConveyorId.Empty ?
                    throw new ArgumentException("ConveyorId Id cannot be empty when target is this device") :
                    GetConveyorReadability(conveyorId),
                _ => throw new ArgumentOutOfRangeException(nameof(target), target, null)
            };
        }

        /// <summary>
        /// Neither readability lookup can be cancelled, because both pass CancellationToken.None to
        /// the repositories.
        /// </summary>
        private async Task<decimal> GetConveyorReadability(ConveyorId conveyorId)
        {
            var conveyorRange = (await _awiccDeviceRepository.GetAwDevice(System.Threading.CancellationToken.None).ConfigureAwait(true))
                .GetConveyorFinestRange(conveyorId, true);

            // A conveyor range with a high-resolution d value rounds to that finer step; otherwise
            // the range's ordinary DValue is used.
            return conveyorRange.HighResDValue ?? conveyorRange.DValue;
        }

        private async Task<decimal> GetExternalScaleReadability()
        {
            return (await _staticTestsRepository.GetExternalScale(System.Threading.CancellationToken.None).ConfigureAwait(true)).Readability;
        }
    }
}

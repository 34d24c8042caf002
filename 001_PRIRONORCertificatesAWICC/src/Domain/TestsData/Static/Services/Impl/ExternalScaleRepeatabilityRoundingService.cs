/*
 * Rounds repeatability results to a number of decimal places taken from the external scale's
 * readability. Each call loads the external scale from the repository and derives the decimal
 * count from the position of the readability's last significant fractional digit. It then rounds
 * away from zero and returns the raw value, the rounded value and that count. A standard deviation
 * gets one more decimal place than a range or an individual indication.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Domain.Services;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using static PRIRONOR.Certificates.Common.Utils.RoundingMath;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Services.Impl
{
    public class ExternalScaleRepeatabilityRoundingService : IRepeatabilityRoundingService
    {
        /// <summary>
        /// Source of the external scale whose readability sets the precision; it is read again on
        /// every call.
        /// </summary>
        private readonly IEntityRepository<ExternalScaleModel> _repository;
        private readonly IRoundMathService<decimal> _roundMathService;

        public ExternalScaleRepeatabilityRoundingService(IEntityRepository<ExternalScaleModel> repository,
            IRoundMathService<decimal> roundMathService)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _roundMathService = roundMathService ?? throw new ArgumentNullException(nameof(roundMathService));
        }

        public async Task<Numeric> RoundStdDev(decimal value, StaticTestId testId, CancellationToken cancellationToken)
        {
            var externalScale = await _repository.GetFromRepository(cancellationToken).ConfigureAwait(true);
            // One place beyond the readability. If the helper gives 2 for a readability of 0.01, a
            // standard deviation of 0.0125 is rounded to 3 places away from zero, giving 0.013.
            var decimals = NumberExtensions.GetLastSignificantFractionalDigitPosition(externalScale.Readability) + 1;
            var roundedValue = _roundMathService.Round(value, decimals, RoundingMode.AwayFromZero);
            // Numeric keeps the unrounded value next to the rounded one and the place count, which
            // is cast from int to ushort.
            return new Numeric(value, roundedValue, (ushort)decimals);
        }

        public async Task<Numeric> RoundRange(decimal value, StaticTestId testId, CancellationToken cancellationToken)
        {
            var externalScale = await _repository.GetFromRepository(cancellationToken).ConfigureAwait(true);
            // A range uses the readability's own precision, one place fewer than a standard
            // deviation.
            var decimals = NumberExtensions.GetLastSignificantFractionalDigitPosition(externalScale.Readability);
            var roundedValue = _roundMathService.Round(value, decimals, RoundingMode.AwayFromZero);
            return new Numeric(value, roundedValue, (ushort)decimals);
        }

        public async Task<Numeric> RoundIndication(decimal value, StaticTestId testId, CancellationToken cancellationToken)
        {
            var externalScale = await _repository.GetFromRepository(cancellationToken).ConfigureAwait(true);
            // Same precision as a range. With 2 places, an indication of 12.345 rounds away from
            // zero to 12.35.
            var decimals = NumberExtensions.GetLastSignificantFractionalDigitPosition(externalScale.Readability);
            var roundedValue = _roundMathService.Round(value, decimals, RoundingMode.AwayFromZero);
            return new Numeric(value, roundedValue, (ushort)decimals);
        }
    }
}

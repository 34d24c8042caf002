/*
 * Confirms one previous indication on the single stored pre-test. The handler loads the pre-test,
 * turns a missing one into an element-not-found error, asks the aggregate to confirm the
 * indication and saves the pre-test only if that succeeded. Any failure stops the chain and is
 * returned as the validation state.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.ConfirmPreviousIndications
{
    public record ConfirmNAWIPreTestPreviousIndicationsHandler : IRequestHandler<ConfirmNAWIPreTestPreviousIndicationsCommand, Result<Unit, IValidationState>>
    {
        private readonly INAWIControlInstrumentPreTestRepository _nAWIControlInstrumentPreTestRepository;

        public ConfirmNAWIPreTestPreviousIndicationsHandler(INAWIControlInstrumentPreTestRepository nAWIControlInstrumentPreTestRepository)
        {
            _nAWIControlInstrumentPreTestRepository = nAWIControlInstrumentPreTestRepository ?? throw new System.ArgumentNullException(nameof(nAWIControlInstrumentPreTestRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(ConfirmNAWIPreTestPreviousIndicationsCommand request, CancellationToken cancellationToken)
        {
            // A null request throws here instead of becoming a validation error.
            return await ValidationStateBuilder.Pure(request ?? throw new System.ArgumentNullException(nameof(request)))
            .Bind(_ => _nAWIControlInstrumentPreTestRepository.GetAsync(cancellationToken))
            .Ensure(c => c != null, _ => ValidationStateBuilder.Zero()
                .AppendError(Domain.Context.Common.ValidationMessages.GeneralErrors.ElementNotFound(nameof(NAWIControlInstrumentPreTest), string.Empty)).Error)
            .Check(c => c.ConfirmPreviousIndications(request.IndicationId))
            .Check(async c => await _nAWIControlInstrumentPreTestRepository.AddOrUpdateAsync(c, cancellationToken))
            .AsUnit<NAWIControlInstrumentPreTest>().ConfigureAwait(false);
        }
    }
}

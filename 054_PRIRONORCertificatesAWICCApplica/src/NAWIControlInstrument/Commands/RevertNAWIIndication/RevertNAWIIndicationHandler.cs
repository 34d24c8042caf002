/*
 * Reverts one indication of the stored NAWI control instrument pre-test. The handler loads the
 * pre-test and reports element-not-found when there is none. Otherwise it asks the aggregate to
 * revert the indication named by the command's IndicationId through the indication service, and
 * saves it only if the revert succeeded. Unlike the restart handler, it dispatches no domain
 * events.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.RestartPreTest;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.RevertNAWIIndication
{
    public record RevertNAWIIndicationHandler : IRequestHandler<RevertNAWIIndicationCommand, Result<Unit, IValidationState>>
    {
        private readonly INAWIControlInstrumentPreTestRepository _preTestRepository;
        private readonly INAWIIndicationService _nAWIIndicationService;

        public RevertNAWIIndicationHandler(INAWIControlInstrumentPreTestRepository preTestRepository, INAWIIndicationService nAWIIndicationService)
        {
            _preTestRepository = preTestRepository ?? throw new ArgumentNullException(nameof(preTestRepository));
            _nAWIIndicationService = nAWIIndicationService ?? throw new ArgumentNullException(nameof(nAWIIndicationService));
        }

        /// <summary>
        /// Pure starts the chain with the request, so the repository is read through Bind, and a
        /// null request throws before anything is loaded. Each Check keeps the pre-test as the
        /// value and stops at the first error.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(RevertNAWIIndicationCommand request, CancellationToken cancellationToken) =>
            await ValidationStateBuilder.AsUnit(
                ValidationStateBuilder.Pure(request ?? throw new ArgumentNullException(nameof(request)))
                .Bind(_ => _preTestRepository.GetAsync(cancellationToken))
                .Ensure(nawi => nawi != null, _ => ValidationStateBuilder.Zero()
                    .AppendError(Domain.Context.Common.ValidationMessages.GeneralErrors.ElementNotFound(nameof(NAWIControlInstrumentPreTest), string.Empty)).Error)
                .Check(nawi => nawi.RevertValue(request.IndicationId, _nAWIIndicationService))
                .Check(nawi => _preTestRepository.AddOrUpdateAsync(nawi, cancellationToken)))
                .ConfigureAwait(false);
    }
}

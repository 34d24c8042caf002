/*
 * Restarts the stored NAWI control instrument pre-test. The handler loads the single pre-test from
 * the repository and fails with an element-not-found validation error when none exists. Otherwise
 * it calls the pre-test's Restart with the command's optional reason, dispatches and clears the
 * aggregate's domain events, and then saves it. Each step runs only if the one before it
 * succeeded, and the result is Unit or the first validation state that failed.
 */
using NorreRo.Common.Domain.Extensions;
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Internal;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using static CSharpFunctionalExtensions.ResultExtensions;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.RestartPreTest
{
    public record RestartNAWIControlInstrumentPreTestHandler : IRequestHandler<RestartNAWIControlInstrumentPreTestCommand, Result<Unit, IValidationState>>
    {
        private readonly INAWIControlInstrumentPreTestRepository _repository;
        private readonly INAWIIndicationService _nAWIIndicationService;
        private readonly IDomainEventDispatcher _domainEventDispatcher;

        public RestartNAWIControlInstrumentPreTestHandler(
            INAWIControlInstrumentPreTestRepository repository,
            INAWIIndicationService nAWIIndicationService,
            IDomainEventDispatcher domainEventDispatcher)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _nAWIIndicationService = nAWIIndicationService ?? throw new ArgumentNullException(nameof(nAWIIndicationService));
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
        }

        public async Task<Result<Unit, IValidationState>> Handle(RestartNAWIControlInstrumentPreTestCommand request, CancellationToken cancellationToken)
        {
            // A null command throws instead of being returned as a validation failure.
            if (request is null)
                throw new ArgumentNullException(nameof(request));

            // Check runs each step for its success or failure but passes the pre-test on
            // unchanged. Events are dispatched and then cleared before AddOrUpdateAsync, so the
            // saved aggregate carries no events that were already dispatched. A failed Restart
            // skips both the dispatch and the save.
            return await ValidationStateBuilder.AsUnit(_repository.GetAsync(cancellationToken)
                .Ensure(nawi => nawi != null, _ => ValidationStateBuilder.Zero()
                    .AppendError(Domain.Context.Common.ValidationMessages.GeneralErrors.ElementNotFound(nameof(NAWIControlInstrumentPreTest), string.Empty)).Error)
                .Check(nawi =>
                    nawi.Restart(request.Reason, _nAWIIndicationService).Tap(_ =>
                        nawi.DomainEvents.ForEach(c => _domainEventDispatcher.Dispatch(c)))
                        .Tap(_ => nawi.ClearDomainEvents())
                        .Check(_ => _repository.AddOrUpdateAsync(nawi, cancellationToken))))
                .ConfigureAwait(false);
        }
    }
}

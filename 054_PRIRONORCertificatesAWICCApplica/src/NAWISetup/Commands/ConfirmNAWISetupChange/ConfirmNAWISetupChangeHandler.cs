/*
 * Confirms a change to the NAWI control instrument setup by loading the current setup from the
 * repository, applying the requested confirmation, saving the setup, and then dispatching and
 * clearing the domain events it raised. Each step runs only if the previous one succeeded, so a
 * failed load, confirmation or save returns its validation state and no event is dispatched.
 */
using NorreRo.Common.Domain.Extensions;
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Internal;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain;

using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Aggregates;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWISetup.Commands.ConfirmNAWISetupChange
{
    public record ConfirmNAWISetupChangeHandler : IRequestHandler<
        ConfirmNAWISetupChangeCommand,
        Result<Unit, IValidationState>>
    {
        
        private readonly INAWIControlInstrumentSetupRepository _nAWIControlInstrumentSetup;
        private readonly IDomainEventDispatcher _domainEventDispatcher;
        public ConfirmNAWISetupChangeHandler(
            INAWIControlInstrumentSetupRepository nAWIControlInstrumentSetup,
            IDomainEventDispatcher domainEventDispatcher)
        {
            // Both dependencies are required, so a null fails construction at once rather than at
            // the first request.
            _nAWIControlInstrumentSetup = nAWIControlInstrumentSetup ?? throw new ArgumentNullException(nameof(nAWIControlInstrumentSetup));
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
        }

        public async Task<Result<Unit, IValidationState>> Handle(
            ConfirmNAWISetupChangeCommand request,
            CancellationToken cancellationToken) =>
            await _nAWIControlInstrumentSetup.GetAsync(cancellationToken)
            .Check((NAWIControlInstrumentSetup setup) =>
            {
                // Check keeps the loaded setup as the chain's value, and a failed confirmation
                // stops the chain before anything is saved.
                return setup.ConfirmUsedSetupChange(request.Confirmed);
            })
            .Check((NAWIControlInstrumentSetup setup) =>
            {
                return _nAWIControlInstrumentSetup.AddOrUpdateAsync(setup, cancellationToken);
            })
            //Sync Event
            .Tap((NAWIControlInstrumentSetup c) =>
            {
                // Runs only after the save succeeded, and dispatches the events one by one without
                // awaiting, before they are cleared.
                c.DomainEvents.ForEach(a => _domainEventDispatcher.Dispatch(a));
            })
            .Tap((NAWIControlInstrumentSetup c) =>
            {
                //Cleanup

                c.ClearDomainEvents();
            })
            .AsUnit()
            .ConfigureAwait(false);
            
    }
}

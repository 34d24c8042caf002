/*
 * Confirms one indication value on the NAWI control instrument pre-test, saves the aggregate and
 * publishes its domain events. Handle runs a railway chain: load, require presence, ConfirmValue
 * with the indication service, save, dispatch events, clear them. Any failing step stops the
 * chain, and its validation state becomes the result.
 */
using NorreRo.Common.Domain.Extensions;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Internal;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.ConfirmNAWIIndication;

public record ConfirmNAWIIndicationHandler : IRequestHandler<ConfirmNAWIIndicationCommand, Result<Unit, IValidationState>>
{
    private readonly INAWIControlInstrumentPreTestRepository _nAWIControlInstrumentPreTestRepository;
    private readonly INAWIIndicationService _nAWIIndicationService;
    private readonly IDomainEventDispatcher _domainEventDispatcher;

    public ConfirmNAWIIndicationHandler(INAWIControlInstrumentPreTestRepository nAWIControlInstrumentPreTestRepository, INAWIIndicationService nAWIIndicationService, IDomainEventDispatcher domainEventDispatcher)
    {
        _nAWIControlInstrumentPreTestRepository = nAWIControlInstrumentPreTestRepository 
                                                  ?? throw new System.ArgumentNullException(nameof(nAWIControlInstrumentPreTestRepository));
        _nAWIIndicationService = nAWIIndicationService 
                                 ?? throw new System.ArgumentNullException(nameof(nAWIIndicationService));
        _domainEventDispatcher = domainEventDispatcher 
                                 ?? throw new System.ArgumentNullException(nameof(domainEventDispatcher));
    }


    public async Task<Result<Unit, IValidationState>> Handle(ConfirmNAWIIndicationCommand request, CancellationToken cancellationToken)
    {

        return await
            ValidationStateBuilder.AsUnit<NAWIControlInstrumentPreTest>(
            ValidationStateBuilder.Pure(
                request ?? throw new System.ArgumentNullException(nameof(request)))
            .Bind(_ => _nAWIControlInstrumentPreTestRepository.GetAsync(cancellationToken))
            .Ensure(c => c != null, _ => ValidationStateBuilder.Zero()
                .AppendError(Domain.Context.Common.ValidationMessages.GeneralErrors.ElementNotFound(nameof(NAWIControlInstrumentPreTest), string.Empty)).Error)
            .Check(c => c.ConfirmValue(request.IndicationId, request.Value, _nAWIIndicationService, request.Reason))
            .Check(c => _nAWIControlInstrumentPreTestRepository.AddOrUpdateAsync(c, cancellationToken))
            .Tap(c => c.DomainEvents.ForEach(a => _domainEventDispatcher.Dispatch(a)))
            .Tap(c => c.ClearDomainEvents()))
            .ConfigureAwait(false);

    }


}

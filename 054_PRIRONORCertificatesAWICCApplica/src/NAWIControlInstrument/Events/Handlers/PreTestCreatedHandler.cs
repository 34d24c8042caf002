using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Events;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Events.Handlers;

/// <summary>
/// A created pre-test puts the control instrument's setup in use (as a setup read with a stored
/// pre-test is), so a later change to the setup asks to be confirmed and resets the pre-test.
/// </summary>
public record PreTestCreatedHandler : INotificationHandler<PreTestCreatedEvent>
{
    private readonly INAWIControlInstrumentSetupRepository _setupRepository;

    public PreTestCreatedHandler(INAWIControlInstrumentSetupRepository setupRepository)
    {
        _setupRepository = setupRepository ?? throw new ArgumentNullException(nameof(setupRepository));
    }

    public async Task Handle(PreTestCreatedEvent notification, CancellationToken cancellationToken) =>
        await ValidationStateBuilder.Pure(notification ?? throw new ArgumentNullException(nameof(notification)))
            .Bind(_ => _setupRepository.GetAsync(cancellationToken))
            .CheckIf(setup => setup != null, setup => setup.SetInUse(true))
            .ConfigureAwait(false);
}

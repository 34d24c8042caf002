/*
 * Handles a MediatR command that moves an indication of the stored control-instrument pre-test to
 * its previous range. The handler loads the pre-test and fails with a not-found validation state
 * when none comes back. It then lets the aggregate change the range using the indication service,
 * and saves the result. Each step runs only if the one before succeeded, so any failure skips the
 * save.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.SetPreviousIndicationRange;

using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

public sealed record SetNAWIPreviousIndicationRangeCommand(Guid IndicationId) : IRequest<Result<Unit, IValidationState>>;

public sealed record SetNAWIPreviousIndicationRangeHandler : IRequestHandler<SetNAWIPreviousIndicationRangeCommand, Result<Unit, IValidationState>>
{

    private readonly INAWIControlInstrumentPreTestRepository _nAWIPreTestRepository;
    private readonly INAWIIndicationService _indicationService;

    public SetNAWIPreviousIndicationRangeHandler(
        INAWIControlInstrumentPreTestRepository dynamicReproducibilityTestRepository,
        INAWIIndicationService indicationService)
    {
        // Both dependencies are required, so a null one throws at construction rather than on
        // first use.
        _nAWIPreTestRepository = dynamicReproducibilityTestRepository ?? throw new ArgumentNullException(nameof(dynamicReproducibilityTestRepository));
        _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
    }

    /// <summary>
    /// The repository lookup takes only the cancellation token, so the request's IndicationId is
    /// used only when changing the range. Check keeps the pre-test as the value after each step,
    /// and AsUnit drops it at the end.
    /// </summary>
    public async Task<Result<Unit, IValidationState>> Handle(SetNAWIPreviousIndicationRangeCommand request, CancellationToken cancellationToken) =>
    await Pure(request ?? throw new ArgumentNullException(nameof(request)))
        .Bind(certId => _nAWIPreTestRepository.GetAsync(cancellationToken))
            .Ensure(c => c != null, _ => Zero()
                .AppendError(Domain.Context.Common.ValidationMessages.GeneralErrors.ElementNotFound(nameof(Domain.Context.NAWIControlInstrument.Aggregates.NAWIControlInstrumentPreTest), string.Empty)).Error)
            .Check(c => c.SetPreviousIndicationRange(request.IndicationId, _indicationService))
                .Check(c => _nAWIPreTestRepository.AddOrUpdateAsync(c, cancellationToken, true, false))
                    .AsUnit().ConfigureAwait(false);
}

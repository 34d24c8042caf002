/*
 * Validates a NAWI control instrument pre-test DTO together with the state it moves from. The
 * validator is handed to the base evaluator. Each validation call wraps the DTO and the previously
 * stored state in a NAWIControlInstrumentState, and the base class then evaluates that object.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.State;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.State;

public class NAWIControlInstrumentStateManager :
    ValidatableStateManagerEvaluator<NAWIControlInstrumentPreTestDto>
{
    private readonly IDynamicNumberOfWeighingsService _weighingsService;
    private readonly IRequestCourier _requestCourier;

    public NAWIControlInstrumentStateManager(
            IDynamicNumberOfWeighingsService weighingsService,
            IRequestCourier requestCourier,
            IDataValidator<NAWIControlInstrumentPreTestDto> validator) : base(validator)
    {
        // Both services are required, so a null one fails construction.
        _weighingsService = weighingsService ?? throw new ArgumentNullException(nameof(weighingsService));
        _requestCourier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
    }

    public async override Task<Result<Unit, IValidationState>> ValidateWithObjectStateEvaluation(NAWIControlInstrumentPreTestDto dto, CancellationToken cancellationToken = default)
    {
        // If there is no previous state, or it holds no current value, the null-conditional chain
        // passes null as the prior state, so a first evaluation receives null for it.
        return await EvaluateObjectState(new NAWIControlInstrumentState(dto,
            GetPreviousState()?.CurrentValue?.CurrentState), cancellationToken).ConfigureAwait(false);
    }
}

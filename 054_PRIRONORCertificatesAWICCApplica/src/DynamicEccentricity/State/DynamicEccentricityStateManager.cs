/*
 * Validates a dynamic eccentricity test DTO and then evaluates its object state. It builds a
 * DynamicEccentricityState from the DTO, the weighings service, the request courier and the
 * current state taken from GetPreviousState, and hands it to the inherited EvaluateObjectState,
 * whose result is returned unchanged.
 */
using NorreRo.Common.Application;
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Services;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.State
{
    public class DynamicEccentricityStateManager : ValidatableStateManagerEvaluator<DynamicEccentricityTestDto>
    {
        private readonly IDynamicEccentricityNumberOfWeighingsService _weighingsService;
        private readonly IRequestCourier _requestCourier;

        public DynamicEccentricityStateManager(IDynamicEccentricityNumberOfWeighingsService weighingsService, IRequestCourier requestCourier, IDataValidator<DynamicEccentricityTestDto> validator) : base(validator)
        {
            _weighingsService = weighingsService ?? throw new ArgumentNullException(nameof(weighingsService));
            _requestCourier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
        }

        public override async Task<Result<Unit, IValidationState>> ValidateWithObjectStateEvaluation(
            DynamicEccentricityTestDto dto, 
            CancellationToken cancellationToken = default)
        {
            // The null-conditional chain passes null as the prior state when GetPreviousState, its
            // CurrentValue or that value's CurrentState is null, so DynamicEccentricityState must
            // accept a missing prior state.
            return await EvaluateObjectState(new DynamicEccentricityState(dto, _weighingsService, _requestCourier, GetPreviousState()?.CurrentValue?.CurrentState), cancellationToken)
                .ConfigureAwait(false);
        }
    }
}

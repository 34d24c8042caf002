/*
 * Validates a dynamic reproducibility test DTO by building a DynamicReproducibilityState from it
 * and passing that to the inherited EvaluateObjectState. The state gets the weighings service, the
 * request courier, the audit service and the state left by the previous evaluation. The result of
 * each call therefore depends on what GetPreviousState returns at that moment.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.State
{
    public class DynamicReproducibilityStateManager
        : ValidatableStateManagerEvaluator<DynamicReproducibilityTestDto>
    {
        private readonly IDynamicNumberOfWeighingsService _weighingsService;
        private readonly IReproducibilityAuditService _reproducibilityAuditService;
        private readonly IRequestCourier _requestCourier;

        /// <summary>
        /// Each service is null-checked here, so a missing registration fails when the manager is
        /// built rather than during validation. The validator is not checked here and goes straight
        /// to the base class.
        /// </summary>
        public DynamicReproducibilityStateManager(
             IDynamicNumberOfWeighingsService weighingsService,
             IReproducibilityAuditService reproducibilityAuditService,
             IRequestCourier requestCourier,
             IDataValidator<DynamicReproducibilityTestDto> validator) : base(validator)
        {
            _weighingsService = weighingsService ?? throw new ArgumentNullException(nameof(weighingsService));
            _reproducibilityAuditService = reproducibilityAuditService ?? throw new ArgumentNullException(nameof(reproducibilityAuditService));
            _requestCourier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
        }

        public override async Task<Result<Unit, IValidationState>> ValidateWithObjectStateEvaluation(DynamicReproducibilityTestDto dto, CancellationToken cancellationToken = default)
        {
            // A new state object is made on every call. The null-conditional chain passes null as
            // the earlier state when there is no previous state or it holds no current value, as
            // on a first evaluation.
            return await EvaluateObjectState(new DynamicReproducibilityState(dto,
                                                                             _weighingsService,
                                                                             _requestCourier,
                                                                             _reproducibilityAuditService,
                                                                             GetPreviousState()?.CurrentValue?.CurrentState),
                                             cancellationToken)
                .ConfigureAwait(false);
        }
    }
}

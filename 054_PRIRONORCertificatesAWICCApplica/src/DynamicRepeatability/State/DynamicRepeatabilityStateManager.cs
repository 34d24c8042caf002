/*
 * Validates a dynamic repeatability DTO by wrapping it, three injected services and the state left
 * by the previous evaluation into a DynamicRepeatabilityState, then handing that state to the base
 * class's EvaluateObjectState. The validator goes straight to the base class, while the services
 * are held here only to build each new state.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Application;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Queries.GetDynamicRepeatability;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.State
{
    public class DynamicRepeatabilityStateManager :
        ValidatableStateManagerEvaluator<DynamicRepeatabilityDto>
    {
        private readonly IDynamicNumberOfWeighingsService _weighingsService;
        private readonly IDynamicRepeatabilityAuditService _auditService;
        private readonly IRequestCourier _requestCourier;

        public DynamicRepeatabilityStateManager(
            IDynamicNumberOfWeighingsService weighingsService,
            IDynamicRepeatabilityAuditService auditService,
            IRequestCourier requestCourier,
            IDataValidator<DynamicRepeatabilityDto> validator)
            : base(validator)
        {
            // A null service fails at construction, not later at the first evaluation; the
            // validator is not checked here.
            _weighingsService = weighingsService ?? throw new ArgumentNullException(nameof(weighingsService));
            _auditService = auditService ?? throw new ArgumentNullException(nameof(auditService));
            _requestCourier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
        }

        public override async Task<Result<Unit, IValidationState>> ValidateWithObjectStateEvaluation(DynamicRepeatabilityDto dto, CancellationToken cancellationToken = default)
        {
            // When there is no previous state or its current value is null, the null-conditional
            // chain passes null, so the first evaluation starts with no prior state.
            var state = new DynamicRepeatabilityState(
                dto,
                _weighingsService,
                _requestCourier,
                _auditService,
                GetPreviousState()?.CurrentValue?.CurrentState);

            return await EvaluateObjectState(state, cancellationToken).ConfigureAwait(false);
        }
    }
}

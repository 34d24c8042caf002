/*
 * Validates a SEOITestDto through state evaluation: a SEOITestState is built from the DTO, the
 * injected request courier and the previous state's current state, then evaluated by the base
 * class. The injected validator goes only to the base.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Application.Base;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.State
{
    /// <summary>
    /// Implementación del estado para SEOITest.
    /// </summary>
    public class SEOIStateManager : ValidatableStateManagerEvaluator<SEOITestDto>
    {
        private readonly IRequestCourier _requestCourier;

        public SEOIStateManager(
            IRequestCourier requestCourier,
            IDataValidator<SEOITestDto> validator) : base(validator)
        {
            // Rejecting a null courier here means every SEOITestState built later receives a
            // non-null courier.
            _requestCourier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
        }

        /// <summary>
        /// Evaluación del objeto con validación completa.
        /// </summary>
        public override async Task<Result<Unit, IValidationState>> ValidateWithObjectStateEvaluation(SEOITestDto dto, CancellationToken cancellationToken = default)
        {
            // The null-conditional chain passes null when no previous state or current value
            // exists, so the first evaluation runs without a prior state.
            return await EvaluateObjectState(new SEOITestState(dto, _requestCourier, GetPreviousState()?.CurrentValue?.CurrentState), cancellationToken).ConfigureAwait(false);
        }
    }
}

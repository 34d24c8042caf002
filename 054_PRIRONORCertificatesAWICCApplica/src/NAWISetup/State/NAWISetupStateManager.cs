/*
 * Validates a setup DTO together with the enablement state of its fields. The validator is handed
 * to the base evaluator at construction. Each call then wraps the DTO in a new NAWISetupState tree
 * and passes it to the base EvaluateObjectState. The result is either Unit or the validation
 * state.
 */
using System;
using System.Threading.Tasks;
using System.Threading;

using MediatR;
using CSharpFunctionalExtensions;

using NorreRo.Common.Application;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWISetup.Events;



namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWISetup.State
{
    public class NAWISetupStateManager: ValidatableStateManagerEvaluator<NAWIControlInstrumentSetupDto>
    {
        private readonly IRequestCourier _requestCourier;
        public NAWISetupStateManager(
            IRequestCourier requestCourier,
            IDataValidator<NAWIControlInstrumentSetupDto> validator)
            : base(validator)
        {
            // A null courier fails construction at once, instead of failing at some later use.
            _requestCourier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
        }


        public override async Task<Result<Unit, IValidationState>> ValidateWithObjectStateEvaluation(NAWIControlInstrumentSetupDto dto, CancellationToken cancellationToken = default)
        {
            // A new state tree is built for each call, so enablement from an earlier call does not
            // carry over.
            var stateEvaluatorResult = await EvaluateObjectState(new NAWISetupState(dto), cancellationToken).ConfigureAwait(false);

            return stateEvaluatorResult;

        }
    }
}

/*
 * Validates MID options by wrapping each DTO in a validatable state object and passing it to the
 * inherited state evaluator. The manager takes a weighings service and a request courier, rejects
 * either if null, and stores both. It forwards the data validator to its base class. Each
 * validation call builds a new state from the DTO and returns the evaluator's result unchanged.
 */
using System;
using System.Threading.Tasks;
using NorreRo.Common.Application;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Validators;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using CSharpFunctionalExtensions;
using MediatR;
using System.Threading;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MID.State
{
    public class MidOptionsState : ValidatableAbstractState<MIDOptionsDto>
    {
        public bool Enabled { get; }

        public MidOptionsState(MIDOptionsDto dto) : base(dto)
        {

        }
    }

    public class MIDOptionsStateManager : ValidatableStateManagerEvaluator<MIDOptionsDto>
    {
        private readonly IDynamicNumberOfWeighingsService _weighingsService;
        private readonly IRequestCourier _requestCourier;

        public MIDOptionsStateManager(IDynamicNumberOfWeighingsService weighingsService,
            IRequestCourier requestCourier, IDataValidator<MIDOptionsDto> validator) : base(validator)
        {
            // Null checks here make a missing dependency fail at construction instead of at first
            // use.
            _weighingsService = weighingsService ?? throw new ArgumentNullException(nameof(weighingsService));
            _requestCourier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
        }

        public override async Task<Result<Unit, IValidationState>> ValidateWithObjectStateEvaluation(MIDOptionsDto dto, CancellationToken cancellationToken = default)
        {
            // A new state per call means no state carries over between validations.
            // ConfigureAwait(false) lets the continuation run on any thread instead of the
            // captured context.
            return await EvaluateObjectState(new MidOptionsState(dto), cancellationToken).ConfigureAwait(false);
        }
    }
}

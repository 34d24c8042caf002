/*
 * Evaluates a static repeatability dto by building a new StaticRepeatabilityState for it and
 * running that state through the base evaluator with the injected validator. The current state of
 * the previous evaluation, when there is one, is handed in so setup data carry over between calls.
 * Two static filters select validation errors by property name.
 */
using MediatR;
using NorreRo.Common.Application;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core.Application.Base;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.State
{
    public class StaticRepeatabilityStateManager : ValidatableStateManagerEvaluator<StaticRepeatabilityDto>
    {
        private readonly IRequestCourier _requestCourier;

        public StaticRepeatabilityStateManager(
            IRequestCourier requestCourier,
            IDataValidator<StaticRepeatabilityDto> validator) : base(validator)
        {
            _requestCourier = requestCourier 
                ?? throw new ArgumentNullException(nameof(requestCourier));
        }

        public override Task<Result<Unit, IValidationState>> ValidateWithObjectStateEvaluation(StaticRepeatabilityDto dto, CancellationToken cancellationToken = default)
        => EvaluateObjectState(
            new StaticRepeatabilityState(dto, _requestCourier, GetPreviousState()?.CurrentValue?.CurrentState), 
            cancellationToken);


        /// <summary>
        /// Matches only errors whose PropertyName is exactly TestLoad, and a null error gives
        /// false.
        /// </summary>
        public static Func<ValidationError, bool> TestLoadErrorsFilter => err => err?.PropertyName == nameof(Dto.StaticRepeatabilityTestSetupDto.TestLoad);

        public static Func<ValidationError, bool> MpeErrorsFilter => err => err.PropertyName == nameof(Dto.StaticRepeatabilityTestSetupDto.Mpe);
    }
}

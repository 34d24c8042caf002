/*
 * Validates a correction factor DTO together with its state. Each call builds a fresh
 * CorrectionFactorState and hands it to the base evaluator. The CurrentState reached through
 * GetPreviousState is passed in, so the stage, the dynamic-test answer and the lane/conveyor flags
 * it holds are reused and not requested again.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Dtos;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.State
{
    public class CorrectionFactorStateManager : ValidatableStateManagerEvaluator<CorrectionFactorDto>
    {
        private readonly IRequestCourier _requestCourier;
        private readonly IDeviceSettingsService _deviceSettingsService;        

        public CorrectionFactorStateManager(
            IRequestCourier requestCourier, 
            IDeviceSettingsService deviceSettingsService, 
            IDataValidator<CorrectionFactorDto> validator) : base(validator)
        {
            // Both services are kept only to be passed into each new CorrectionFactorState.
            _requestCourier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
        }

        public override async Task<Result<Unit, IValidationState>> ValidateWithObjectStateEvaluation(CorrectionFactorDto dto, CancellationToken cancellationToken)
        {
            // When there is no previous state, or it holds no current state, null is passed, and
            // every lookup then runs during this evaluation.
            return await EvaluateObjectState(new CorrectionFactorState(dto, _requestCourier, _deviceSettingsService, GetPreviousState()?.CurrentValue?.CurrentState), cancellationToken).ConfigureAwait(false);
        }
    }
}

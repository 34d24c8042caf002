/*
 * Validates a MethodSelectionDto through the validator given to the base class, and evaluates it
 * as a MethodSelectionState built with the device settings service.
 */
using NorreRo.Common.Application;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using NorreRo.Common.Domain;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.State
{
    public class MethodSelectionStateManager : ValidatableStateManagerEvaluator<MethodSelectionDto>
    {
        private readonly IDeviceSettingsService _deviceSettingsService;
        public MethodSelectionStateManager(IDeviceSettingsService deviceSettingsService, IDataValidator<MethodSelectionDto> validator) : base(validator)
        {
            // The service is required because every state evaluation passes it into
            // MethodSelectionState, so a null argument fails here at construction rather than
            // later.
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
        }

        public override async Task<Result<Unit, IValidationState>> ValidateWithObjectStateEvaluation(MethodSelectionDto dto, CancellationToken cancellationToken = default)
        {
            // Each call wraps the DTO in a fresh state object.
            return await EvaluateObjectState(new MethodSelectionState(dto, _deviceSettingsService), cancellationToken).ConfigureAwait(false);
        }
    }
}

/*
 * Checks whether an article's nominal net and gross weights fall within the tolerance allowed for
 * a given conveyor. It gathers three inputs in order: the tolerances chosen in method selection,
 * the conveyor's e value for the net weight, and the device settings. It hands them to the
 * tolerance service, then reduces the outcome to success or a validation state.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Services
{
    using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Extensions;
    using PRIRONOR.Certificates.AWICC.Domain.Services;
    using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;

    public class ToleranceValidator : IToleranceValidator
    {
        private readonly IAwiccToleranceService _toleranceService;
        private readonly IDeviceSettingsService _deviceSettingsService;
        private readonly IMethodSelectionReadModelRepository _methodSelectionRepository;

        /// <summary>
        /// Each dependency is required; a null argument throws ArgumentNullException at
        /// construction time, not at first use.
        /// </summary>
        public ToleranceValidator(IAwiccToleranceService toleranceService, IDeviceSettingsService deviceSettingsService,
           IMethodSelectionReadModelRepository methodSelectionRepository)
        {
            _toleranceService = toleranceService ?? throw new ArgumentNullException(nameof(toleranceService));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
        }
        /// <summary>
        /// The cancellation token flows into every awaited call. Each call is awaited in turn, so
        /// the steps run one after another rather than in parallel.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> CheckTolerance(int conveyorNumber,
       decimal nominalNetWeight, decimal nominalGrossWeight,
       CancellationToken cancellationToken)
        {
            var tolerances = await _methodSelectionRepository.GetTolerancesToApplyAsync(cancellationToken).ConfigureAwait(false);
            // The e value is looked up for the net weight on this specific conveyor. The meaning
            // of the trailing true argument is defined by the device settings service.
            var eValue = await _deviceSettingsService.GetConveyorEValueForWeight(conveyorNumber, nominalNetWeight,
                cancellationToken, true).ConfigureAwait(false);
            var devSettings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);
            // The method-selection tolerances are converted to the name form that the tolerance
            // service expects.
            var awiccTolerance = tolerances.ToAwiccToleranceName();
            var toleranceResult =
                _toleranceService.GetTolerance(devSettings.AutomaticWeighingClass, awiccTolerance,
                    devSettings.AutomaticDeviceType, nominalNetWeight, nominalGrossWeight, eValue);
            // The tolerance value itself is dropped. Callers receive only Unit on success, or the
            // validation state on failure.
            return ValidationStateBuilder.AsUnit(toleranceResult);
        }
    }
}

/*
 * Completes a dynamic repeatability test. It loads device settings and the method selection read
 * model, decides whether indications come from USB, fetches the test by the candidate's
 * identifier, and asks the test aggregate to complete itself. The aggregate receives the
 * candidate, the automatic weighing type, whether other conveyors were tested, the USB flag and
 * four domain services. The steps are chained on results, so the first failure skips every later
 * step and is returned as a validation state, while success is reduced to a unit value.
 */
using NorreRo.Common.Domain.Extensions;
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using ISFS.Core;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.CompleteTest
{
    public class CompleteDynamicRepeatabilityTestCommandHandler
        : IRequestHandler<
            CompleteDynamicRepeatabilityTestCommand,
            Result<Unit, IValidationState>
        >
    {
        private readonly IDynamicRepeatabilityTestRepository _dynamicRepeatabilityTestRepository;
        /// <summary>
        /// Used twice: read here for the automatic device type, and handed to the aggregate for its
        /// own use during completion.
        /// </summary>
        private readonly IDeviceSettingsService _deviceSettingsService;
        /// <summary>
        /// These three services are not called by the handler; they are only passed through to
        /// CompleteTest.
        /// </summary>
        private readonly IDynamicNumberOfWeighingsService _dynamicNumberOfWeighingsService;
        private readonly IAwiccToleranceService _awiccToleranceService;
        private readonly IAWIIndicationService _dynamicReproducibilityIndicationService;
        private readonly IDomainEventDispatcher _domainEventDispatcher;
        private readonly IMethodSelectionReadModelRepository _methodSelectionRepository;

        /// <summary>
        /// Every dependency is required; a null argument throws at construction instead of failing
        /// later inside Handle.
        /// </summary>
        public CompleteDynamicRepeatabilityTestCommandHandler(
            IDynamicRepeatabilityTestRepository dynamicRepeatabilityTestRepository,
            IDeviceSettingsService deviceSettingsService,
            IDynamicNumberOfWeighingsService dynamicNumberOfWeighingsService,
            IAwiccToleranceService awiccToleranceService,
            IAWIIndicationService dynamicReproducibilityIndicationService,
            IMethodSelectionReadModelRepository methodSelectionReadModelRepository,
            IDomainEventDispatcher domainEventDispatcher
        )
        {
            _dynamicRepeatabilityTestRepository = dynamicRepeatabilityTestRepository ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityTestRepository));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _dynamicNumberOfWeighingsService = dynamicNumberOfWeighingsService ?? throw new ArgumentNullException(nameof(dynamicNumberOfWeighingsService));
            _awiccToleranceService = awiccToleranceService ?? throw new ArgumentNullException(nameof(awiccToleranceService));
            _dynamicReproducibilityIndicationService = dynamicReproducibilityIndicationService ?? throw new ArgumentNullException(nameof(dynamicReproducibilityIndicationService));
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
            _methodSelectionRepository = methodSelectionReadModelRepository ?? throw new ArgumentNullException(nameof(methodSelectionReadModelRepository));
        }

        /// <summary>
        /// Events are dispatched only after a successful save, then cleared so a later save of the
        /// same instance does not send them again. Dispatch calls are awaited one event at a time,
        /// so this method returns only after handlers finish and their failures surface here.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(
            CompleteDynamicRepeatabilityTestCommand request,
            CancellationToken cancellationToken)
        {
            // A null request throws, unlike the other failures in this method, which come back as
            // a failed result.
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            // Device settings and the method selection are read before the test is looked up, so
            // both are fetched even when the lookup later fails.
            var deviceSettings = await _deviceSettingsService
                .GetDeviceSettings(cancellationToken)
                .ConfigureAwait(false);

            // The read model is dereferenced on the next line without a null check, so it must
            // return a value with TestMethods set.
            var methodSelection = await _methodSelectionRepository
                .GetReadModelAsync(cancellationToken)
                .ConfigureAwait(false);

            // The source counts as USB only when the stored collect method name equals the Name of
            // IndicationCollectMethod.USB exactly; string equality here is ordinal, so differently
            // cased text gives false.
            bool isUSBSource = methodSelection.TestMethods.IndicationCollectMethod == IndicationCollectMethod.USB.Name;
            
            // The inner await yields the lookup's Result; if the test is not found, Bind skips
            // every step below and that failure is returned.
            return await (await _dynamicRepeatabilityTestRepository
                .GetAsync(request.Candidate.TestId, cancellationToken)
                .ConfigureAwait(false)
            ).Bind(async test =>
            {
                // The device type from settings must map to a valid AutomaticWeighingType; if
                // Create fails, neither the conveyor lookup nor completion runs.
                return await AutomaticWeighingType.Create(deviceSettings.AutomaticDeviceType)
                    .Bind(async automaticWeighingType =>
                    {
                        // Whether the same test was run on other conveyors is read before
                        // completion and passed to CompleteTest as a flag; a failed lookup ends
                        // the chain here.
                        return await _dynamicRepeatabilityTestRepository.IsTestedOnOtherConveyors(
                            test.Id,
                            cancellationToken)
                        .Check(testedOnOtherConveyor =>
                        {
                            // Check keeps the conveyor flag as the value but lets a failure from
                            // CompleteTest become the result, so a rejected candidate is neither
                            // saved nor dispatched. On success the test is saved through
                            // AddOrUpdateElementAsync, and events are sent and cleared only after
                            // that save succeeds.
                            return test.CompleteTest(
                                request.Candidate,
                                automaticWeighingType,
                                testedOnOtherConveyor,
                                isUSBSource,
                                _deviceSettingsService,
                                _dynamicNumberOfWeighingsService,
                                _awiccToleranceService,
                                _dynamicReproducibilityIndicationService);
                        })
                        .Check(async _ => await _dynamicRepeatabilityTestRepository.AddOrUpdateElementAsync(test, cancellationToken, true).ConfigureAwait(false))
                        .Tap(async _ =>
                        {
                            // Dispatch events
                            foreach (var item in test.DomainEvents)
                                await _domainEventDispatcher.DispatchAsync(item, cancellationToken).ConfigureAwait(false);
                        })
                        .Tap(_ => test.ClearDomainEvents() /* Clear Events */);
                    });
            })
                .AsUnit()
                .ConfigureAwait(false);
        }
    }
}

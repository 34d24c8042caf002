/*
 * Records a measured belt speed on a dynamic repeatability test, recalculates the test's results
 * and saves it. Device settings and the initial setup data are read first. The stage and test id
 * are then built from the request and the test is loaded. Setting the speed, recalculating and
 * saving run as one result chain, where the first failure stops the later steps and becomes the
 * returned result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetMeasuredBeltSpeed
{
    /// <summary>
    /// MediatR handler that returns Unit on success or the first validation state that failed.
    /// </summary>
    public class SetDynamicRepeatabilityBeltSpeedCommandHandler : IRequestHandler<SetDynamicRepeatabilityBeltSpeedCommand, Result<Unit, IValidationState>>
    {
        IDynamicRepeatabilityTestRepository _dynamicRepeatabilityTestRepository;
        IDynamicRepeatabilityCalculationsService _calculationService;
        IDeviceSettingsService _deviceSettingsService;
        IDynamicTestInitialSetupDataReadModelRepository _dynamicTestInitialSetupDataReadModelRepository;

        /// <summary>
        /// Each dependency is required, and a null one throws ArgumentNullException at construction
        /// rather than failing later inside Handle.
        /// </summary>
        public SetDynamicRepeatabilityBeltSpeedCommandHandler(
            IDynamicRepeatabilityTestRepository dynamicRepeatabilityTestRepository,
            IDynamicRepeatabilityCalculationsService dynamicRepeatabilityCalculationsService,
            IDeviceSettingsService deviceSettingsService,
            IDynamicTestInitialSetupDataReadModelRepository dynamicTestInitialSetupDataReadModelRepository)
        {
            _dynamicRepeatabilityTestRepository = dynamicRepeatabilityTestRepository ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityTestRepository));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _calculationService = dynamicRepeatabilityCalculationsService ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityCalculationsService));
            _dynamicTestInitialSetupDataReadModelRepository = dynamicTestInitialSetupDataReadModelRepository ?? throw new ArgumentNullException(nameof(dynamicTestInitialSetupDataReadModelRepository));
        }

        /// <summary>
        /// A null request throws instead of returning a failed result, because there is nothing to
        /// validate.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(SetDynamicRepeatabilityBeltSpeedCommand request, CancellationToken cancellationToken)
        {
            if (request == null) { throw new ArgumentNullException(nameof(request)); }

            // Both reads run before the stage is validated, so they happen even when the request
            // later fails validation.
            var deviceSettings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);
            // The setup data is looked up by stage, article, conveyor, lane and the DREP test
            // name, and its ConfiguredBeltSpeed is the reference passed into recalculation.
            var initialData = await _dynamicTestInitialSetupDataReadModelRepository.GetInitialSetupData(
                request.Stage,
                request.ArticleId,
                request.ConveyorNumber,
                request.LaneNumber,
                AwiccTestName.DREP.Name,
                cancellationToken)
                .ConfigureAwait(false);

            // Each Bind runs only if the previous step succeeded. Each Check runs its step, keeps
            // the earlier value on success and otherwise returns that step's failure. So the test
            // is saved only after the speed is accepted and the recalculation succeeds. The outer
            // AsUnit drops the success value, leaving only success or the validation state.
            return (await CertificateStage.Create(request.Stage)
                .Bind(stage =>
                    CertificateTestId.Create(stage, request.ArticleId, request.LaneNumber, request.ConveyorNumber))
                .Bind(testId =>
                    _dynamicRepeatabilityTestRepository.GetAsync(testId, cancellationToken)
                    .Bind(test =>
                        AutomaticWeighingType.Create(deviceSettings.AutomaticDeviceType)
                            .Check(weighingType => test.SetMeasuredBeltSpeed(request.Value))
                            .Check(weighingType =>
                                test.RecalculateResults(
                                        _calculationService, 
                                        weighingType, 
                                        initialData.ConfiguredBeltSpeed)
                                    .Check(a => _dynamicRepeatabilityTestRepository.AddOrUpdateElementAsync(test, cancellationToken, true))
                                .AsUnit())))
                .ConfigureAwait(false))
                .AsUnit();
        }
    }
}

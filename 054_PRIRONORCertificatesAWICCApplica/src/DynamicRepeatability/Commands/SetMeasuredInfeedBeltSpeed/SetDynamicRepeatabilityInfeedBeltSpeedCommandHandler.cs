/*
 * Records a measured infeed belt speed on a stored dynamic repeatability test, recalculates the
 * test's results and saves it. Handle first reads the device settings and the test's initial setup
 * data. It then runs one CSharpFunctionalExtensions Result chain: validate the stage, build the
 * test id, load the test, set the speed, recalculate and persist. The first step that fails
 * returns its validation state, and the later steps do not run. Success carries only Unit.
 */
using MediatR;
using System;
using System.Threading;
using CSharpFunctionalExtensions;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetMeasuredInfeedBeltSpeed
{
    public class SetDynamicRepeatabilityInfeedBeltSpeedCommandHandler : IRequestHandler<SetDynamicRepeatabilityInfeedBeltSpeedCommand, Result<Unit, IValidationState>>
    {
        private IDynamicRepeatabilityTestRepository _dynamicRepeatabilityTestRepository;
        private IDynamicRepeatabilityCalculationsService _calculationService;
        private IDeviceSettingsService _deviceSettingsService;
        private IDynamicTestInitialSetupDataReadModelRepository _dynamicTestInitialSetupDataReadModelRepository;


        /// <summary>
        /// Every dependency is null-checked here, so Handle uses the fields without further checks.
        /// </summary>
        public SetDynamicRepeatabilityInfeedBeltSpeedCommandHandler(IDynamicRepeatabilityTestRepository dynamicRepeatabilityTestRepository, IDynamicRepeatabilityCalculationsService dynamicRepeatabilityCalculationsService, IDeviceSettingsService deviceSettingsService, IDynamicTestInitialSetupDataReadModelRepository dynamicTestInitialSetupDataReadModelRepository)
        {
            _dynamicRepeatabilityTestRepository = dynamicRepeatabilityTestRepository ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityTestRepository));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _calculationService = dynamicRepeatabilityCalculationsService ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityCalculationsService));
            _dynamicTestInitialSetupDataReadModelRepository = dynamicTestInitialSetupDataReadModelRepository ?? throw new ArgumentNullException(nameof(dynamicTestInitialSetupDataReadModelRepository));
        }

        /// <summary>
        /// A null request throws instead of returning a failed Result; a bad stage value comes back
        /// as a validation failure.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(SetDynamicRepeatabilityInfeedBeltSpeedCommand request, CancellationToken cancellationToken)
        {
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Both reads happen before the Result chain, so they run even when stage or test-id
            // validation later fails. Keep the argument order on the next line as it is: it passes
            // conveyor before lane, while CertificateTestId.Create takes lane before conveyor.
            var deviceSettings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);
            var initialData = await _dynamicTestInitialSetupDataReadModelRepository.GetInitialSetupData(request.Stage, request.ArticleId, request.ConveyorNumber, request.LaneNumber, AwiccTestName.DREP.Name, cancellationToken).ConfigureAwait(false);

            // Check runs the setter but passes weighingType on, so the speed is set before
            // RecalculateResults reads it. If the setter fails, recalculation and saving are
            // skipped. The save is a Check as well, so a failed save becomes the returned failure.
            // AsUnit drops the value on success.
            return await CertificateStage.Create(request.Stage)
                                         .Bind(stage => CertificateTestId.Create(stage, request.ArticleId, request.LaneNumber, request.ConveyorNumber))
                                         .Bind(testId => _dynamicRepeatabilityTestRepository.GetAsync(testId, cancellationToken))
                                         .Bind(test => AutomaticWeighingType.Create(deviceSettings.AutomaticDeviceType)
                                                                            .Check(weighingType => test.SetInfeedMeasuredBeltSpeed(request.Value))
                                                                            .Bind(weighingType => test.RecalculateResults(_calculationService, weighingType, initialData.ConfiguredBeltSpeed))
                                                                            .Check(a => _dynamicRepeatabilityTestRepository.AddOrUpdateElementAsync(test, cancellationToken))
                                                                            .AsUnit())
                                          .ConfigureAwait(false);
        }
    }
}

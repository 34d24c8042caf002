/*
 * Stores a measured outfeed belt speed on an existing dynamic repeatability test, then
 * recalculates and saves that test. Device settings and initial setup data are read first. The
 * rest is a single Result chain: stage, test id, test lookup, setter, recalculation and save. A
 * failure at any link ends the chain with that link's validation state. Success carries only Unit.
 */
using MediatR;
using System;
using CSharpFunctionalExtensions;
using System.Threading.Tasks;
using System.Threading;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetMeasuredOutfeedBeltSpeed
{
    public class SetDynamicRepeatabilityOutfeedBeltSpeedCommandHandler : IRequestHandler<SetDynamicRepeatabilityOutfeedBeltSpeedCommand, Result<Unit, IValidationState>>
    {
        private IDynamicRepeatabilityTestRepository _dynamicRepeatabilityTestRepository;
        private IDynamicRepeatabilityCalculationsService _calculationService;
        private IDeviceSettingsService _deviceSettingsService;
        private IDynamicTestInitialSetupDataReadModelRepository _dynamicTestInitialSetupDataReadModelRepository;

        /// <summary>
        /// The constructor rejects any null dependency with ArgumentNullException, so Handle never
        /// checks the fields for null.
        /// </summary>
        public SetDynamicRepeatabilityOutfeedBeltSpeedCommandHandler(IDynamicRepeatabilityTestRepository dynamicRepeatabilityTestRepository, IDynamicRepeatabilityCalculationsService dynamicRepeatabilityCalculationsService, IDeviceSettingsService deviceSettingsService, IDynamicTestInitialSetupDataReadModelRepository dynamicTestInitialSetupDataReadModelRepository)
        {
            _dynamicRepeatabilityTestRepository = dynamicRepeatabilityTestRepository ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityTestRepository));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _calculationService = dynamicRepeatabilityCalculationsService ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityCalculationsService));
            _dynamicTestInitialSetupDataReadModelRepository = dynamicTestInitialSetupDataReadModelRepository ?? throw new ArgumentNullException(nameof(dynamicTestInitialSetupDataReadModelRepository));

        }

        /// <summary>
        /// A null request is a thrown exception, not a failed Result.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(SetDynamicRepeatabilityOutfeedBeltSpeedCommand request, CancellationToken cancellationToken)
        {
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The device type from these settings and ConfiguredBeltSpeed are read outside the
            // chain, before any validation. The setup lookup on the next line takes conveyor then
            // lane; CertificateTestId.Create takes lane then conveyor.
            var deviceSettings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);
            var initialData = await _dynamicTestInitialSetupDataReadModelRepository.GetInitialSetupData(request.Stage, request.ArticleId, request.ConveyorNumber, request.LaneNumber, AwiccTestName.DREP.Name, cancellationToken).ConfigureAwait(false);

            // SetOutfeedMeasuredBeltSpeed runs through Check, so weighingType reaches
            // RecalculateResults only after the new speed is applied. The recalculation uses the
            // configured belt speed from the setup data. If the setter or recalculation fails, the
            // test is not saved, and a failed AddOrUpdateElementAsync is returned as the result.
            return await CertificateStage.Create(request.Stage)
                                         .Bind(stage => CertificateTestId.Create(stage, request.ArticleId, request.LaneNumber, request.ConveyorNumber))
                                         .Bind(testId => _dynamicRepeatabilityTestRepository.GetAsync(testId, cancellationToken))
                                         .Bind(test => AutomaticWeighingType.Create(deviceSettings.AutomaticDeviceType)
                                                                                 .Check(weighingType => test.SetOutfeedMeasuredBeltSpeed(request.Value))
                                                                                 .Bind(weighingType => test.RecalculateResults(_calculationService, weighingType, initialData.ConfiguredBeltSpeed))
                                                                                 .Check(a => _dynamicRepeatabilityTestRepository.AddOrUpdateElementAsync(test, cancellationToken))
                                                                                 .AsUnit())
                                          .ConfigureAwait(false);
        }
    }
}

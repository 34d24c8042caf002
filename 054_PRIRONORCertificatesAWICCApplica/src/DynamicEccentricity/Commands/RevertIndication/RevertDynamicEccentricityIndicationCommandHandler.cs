/*
 * Handles the command that reverts a single indication of a dynamic eccentricity test. It reads
 * the device settings first, then validates the stage and builds the test id from stage, article,
 * lane and conveyor. It loads the test, asks it to revert the indication with the request's id
 * using the automatic device type from those settings, and saves it. Each step runs only if the
 * previous one succeeded, and the first failure is returned as the validation state.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using NorreRo.Common.Domain.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.RevertIndication
{
    public class RevertDynamicEccentricityIndicationCommandHandler : IRequestHandler<RevertDynamicEccentricityIndicationCommand, Result<Unit, IValidationState>>
    {
        private readonly IDynamicEccentricityTestRepository _eccentricityTestRepository;
        private readonly IDynamicEccentricityResultsService _resultsService;
        private readonly IAWIIndicationService _indicationService;
        private readonly IDeviceSettingsService _deviceSettingsService;

        /// <summary>
        /// Every dependency is required, so a null argument throws ArgumentNullException here
        /// instead of surfacing later in Handle.
        /// </summary>
        public RevertDynamicEccentricityIndicationCommandHandler(
            IDynamicEccentricityTestRepository eccentricityTestRepository,
            IDynamicEccentricityResultsService resultsService,
            IAWIIndicationService indicationService,
            IDeviceSettingsService deviceSettingsService)
        {
            _eccentricityTestRepository = eccentricityTestRepository ?? throw new ArgumentNullException(nameof(eccentricityTestRepository));
            _resultsService = resultsService ?? throw new ArgumentNullException(nameof(resultsService));
            _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
        }

        /// <summary>
        /// A null request throws; a failure in stage, id, lookup, revert or save comes back as a
        /// failed Result.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(RevertDynamicEccentricityIndicationCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The settings are needed because RevertValue takes the automatic device type. They
            // are read before validation, so this call happens even when the stage later turns out
            // invalid.
            var deviceSettings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);
            // Check keeps the loaded test as the chain's value, so the save gets the reverted test
            // and runs only if RevertValue succeeded. AsUnit then drops the test, and the caller
            // sees only success or the validation state.
            return await CertificateStage.Create(request.Stage)
                .Bind(stage => CertificateTestId.Create(stage, request.ArticleId, request.LaneNumber, request.ConveyorNumber))
                .Bind(async testId => await _eccentricityTestRepository.GetAsync(testId, cancellationToken)
                    .Check(test =>
                        test.RevertValue(request.IndicationId, _indicationService,
                        request.ConveyorNumber, deviceSettings.AutomaticDeviceType, _resultsService))
                    .Check(test => _eccentricityTestRepository.AddOrUpdateElementAsync(test, cancellationToken : cancellationToken))
                    .AsUnit())
                .ConfigureAwait(false);
        }
    }
}

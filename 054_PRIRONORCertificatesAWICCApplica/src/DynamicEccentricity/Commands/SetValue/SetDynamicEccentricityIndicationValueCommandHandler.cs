/*
 * Records one indication value on a dynamic eccentricity test and saves the test. The device
 * settings are read first. The request's stage and identifiers are then turned into value objects,
 * the test is loaded, the value is applied to it and the test is written back. Each step runs only
 * if the one before it succeeded, so the first failure's validation state is what the caller gets.
 * On success the changed test is dropped and only Unit is returned.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using AutoMapper;
using NorreRo.Common.Domain.Common.ValueObjects;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.SetValue
{
    public class SetDynamicEccentricityIndicationValueCommandHandler
        : IRequestHandler<SetDynamicEccentricityIndicationValueCommand, Result<Unit, IValidationState>>
    {
        private readonly IDynamicEccentricityTestRepository _testRepository;
        private readonly IAWIIndicationService _indicationService;
        private readonly IDeviceSettingsService _deviceSettingsService;

        public SetDynamicEccentricityIndicationValueCommandHandler(IDynamicEccentricityTestRepository testRepository, 
                                                                   IAWIIndicationService indicationService,
                                                                   IDeviceSettingsService deviceSettingsService)
        {
            // Missing dependencies make construction fail at once, rather than causing a null
            // reference later inside Handle.
            _testRepository = testRepository ?? throw new ArgumentNullException(nameof(testRepository));
            _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetDynamicEccentricityIndicationValueCommand request, CancellationToken cancellationToken)
        {
            // A null request throws instead of coming back as a validation failure, because no
            // validation state can be built without its fields.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }


            // Device settings are fetched before any input is checked, so the call happens even
            // when the stage later turns out invalid; only their AutomaticDeviceType is used, and
            // it is passed to SetValue.
            var deviceSettings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);


            // Bind stops at the first failed Result and passes its validation state through
            // unchanged. Check runs its function but keeps the loaded test as the value, so the
            // save only runs after SetValue succeeds and receives that same test. ConveyorNumber
            // is used twice: to build the test id and again as an argument to SetValue.
            return await CertificateStage.Create(request.Stage)
                                         .Bind(stage =>
                                                CertificateTestId.Create(stage, request.ArticleId, request.LaneNumber, request.ConveyorNumber)
                                                                 .Bind(testId =>
                                                                     _testRepository
                                                                         .GetAsync(testId, cancellationToken)
                                                                             .Check(test => test.SetValue(request.IndicationId,
                                                                                                         request.Value,
                                                                                                         request.ConveyorNumber,
                                                                                                         deviceSettings.AutomaticDeviceType,
                                                                                                         _indicationService))
                                                                         .Check(c => _testRepository.AddOrUpdateElementAsync(c, cancellationToken, false))))
                                         .AsUnit()
                                         .ConfigureAwait(false);
           
            
        }
    }
}

using NorreRo.Common.Domain.Extensions;
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;
using System.Collections.Generic;
using ISFS.Core;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.SendRightLMDCData
{
	/// <summary>
	/// Handles the command that calculates the right-side results from the recorded indications,
	/// publishes the resulting events, clears the send flag and saves the test.
	/// </summary>
	public class SetRightDynamicEccentricityLMDCCommandHandler : IRequestHandler<SetRightDynamicEccentricityLMDCCommand, Result<Unit, IValidationState>>
    {
		private IDynamicEccentricityTestRepository _dynamicEccentricityTestRepository;
        private readonly IDomainEventDispatcher _domainEventDispatcher;
        private ITypeMapper _typeMapper;
        private IDynamicEccentricityResultsService _dynamicEccentricityResultsService;
        private readonly IDeviceSettingsService _deviceSettingsService;

        public SetRightDynamicEccentricityLMDCCommandHandler(IDynamicEccentricityTestRepository dynamicEccentricityTestRepository,
            ITypeMapper typeMapper, IDomainEventDispatcher domainEventDispatcher, IDynamicEccentricityResultsService dynamicEccentricityResultsService,
            IDeviceSettingsService deviceSettingsService)
        {
            _dynamicEccentricityTestRepository = dynamicEccentricityTestRepository ?? throw new ArgumentNullException(nameof(dynamicEccentricityTestRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
            _dynamicEccentricityResultsService = dynamicEccentricityResultsService ?? throw new ArgumentNullException(nameof(dynamicEccentricityResultsService));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetRightDynamicEccentricityLMDCCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Settings are loaded before the test id is checked, so an invalid id still costs this
            // call. The device type from them drives the result calculation.
            DeviceSettingsReadModel deviceSettings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);

            //typemapping entre los dtos y los candidatos
            IEnumerable<LMDCIndicationCandidate> indicationsCandidate = _typeMapper.Map<IEnumerable<WeighingIndicationRecordDto>, IEnumerable<LMDCIndicationCandidate>>(request.Indications);

            // Ordering rule: a failed id or a failed load ends the chain with nothing changed or
            // saved. Once the test is loaded, Finally always runs.
            return await CertificateTestId.Create(request.Stage, request.ArticleId, request.LaneNumber, request.ConveyorNumber)
                  .Bind(async testId =>
                  await _dynamicEccentricityTestRepository.GetAsync(testId, cancellationToken).Bind(test =>
                   //hacia adelante de estas lineas tenemos un resultado Ok o Fail dependiendo de si el cálculo a tenido algún problema.Usamos Tap por que hay que realizar otra acción
                   //a partir de ahora usamos la metodología de contar con más posibilidades de las habituales. 
                   //Con Bind  nos quedamos con posibles resultados Ok o Fail, con Tap  nos quedamos también con Ok o Fail. Pero como podemos unir varios Tap en cadena con tres líneas de código
                   //le decimos si hay un fallo que no continue con los siguientes Tap (Inicialmente)
                   test.SetRightLMDCIndications(indicationsCandidate, deviceSettings.AutomaticDeviceType, _dynamicEccentricityResultsService)
                   .Tap(() =>
                   {
                       // Events are dispatched in order and are cleared only after all of them
                       // have been dispatched. If one dispatch throws, the clear and the save are
                       // skipped.
                       IReadOnlyCollection<DomainEvent> domainEvents = test.DomainEvents;
                       domainEvents.ForEach(d => _domainEventDispatcher.Dispatch(d)
                       ); // if there is any error we shouldn't clear the events
                   })
                   .Tap(() => test.ClearDomainEvents()) // It shouldn't fail, but just in case... The list should be cleared after "deliverying" the events that it has
                   .Finally(async result =>
                           {
                               // The send flag is reset and the test is saved even when the
                               // calculation failed. The calculation result, Ok or Fail, is passed
                               // through unless the save fails.
                               test.SendRightTestToAWI(false);

                               // A failed save turns a successful calculation into a failure.
                               var saveResult = await _dynamicEccentricityTestRepository.AddOrUpdateElementAsync(test, cancellationToken, true).ConfigureAwait(false);
                               if (result.IsSuccess && saveResult.IsFailure)
                               {
                                   return Result.Failure<Unit, IValidationState>(saveResult.Error);
                               }

                               return result;
                           })).ConfigureAwait(false)).ConfigureAwait(false);
        }
	}
}

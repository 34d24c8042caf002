/*
 * Handles the set-device-location command. It loads the device model, maps the command's
 * DeviceLocationCandidate to a DeviceLocationModel with the injected mapper, and passes that model
 * to the device's SetLocation. The handler returns ValidationStateBuilder.Pure() once the location
 * has been handed over. SetDeviceLocationCmdValidator checks the same Location against its
 * specification.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.Shared.Domain.DeviceLocation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.DeviceLocation.Commands;
using PRIRONOR.Certificates.Shared.Application.DeviceLocation.Events;
using PRIRONOR.Certificates.Shared.Domain.Device.Candidates;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Application.DeviceLocation.Commands.Handlers
{
    public class SetDeviceLocationCommandHandler : IRequestHandler<SetDeviceLocationCommand, Result<Unit, IValidationState>>
    {
        private readonly IWeighingDeviceRepository _deviceRepository;
        private readonly IMediator _mediator;
        /// <summary>
        /// This mapper goes from the command's candidate type to the domain model.
        /// DeviceLocationMappingProfile registers an AutoMapper map between these two types.
        /// </summary>
        private readonly ITypeMapper<DeviceLocationCandidate, DeviceLocationModel> _modelMapper;

        public SetDeviceLocationCommandHandler(IWeighingDeviceRepository deviceRepository, IMediator mediator, 
            ITypeMapper<DeviceLocationCandidate, DeviceLocationModel> modelMapper)
        {
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _modelMapper = modelMapper ?? throw new ArgumentNullException(nameof(modelMapper));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetDeviceLocationCommand request, CancellationToken cancellationToken)
        {
            var deviceModel = await _deviceRepository.GetDeviceModel( cancellationToken ).ConfigureAwait( false );

            // Because of request?.Location, a null command reaches the mapper as a null source
            // instead of throwing here. The mapper therefore decides what a null location becomes.
            var locationModel = _modelMapper.Map( request?.Location );

            // The mapper's result, including a null result, is passed on unchanged, and any
            // further checks belong to SetLocation.
            deviceModel.SetLocation( locationModel ) ;

            return ValidationStateBuilder.Pure();
        }
    }
}

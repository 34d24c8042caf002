/*
 * Moves the AWICC device to a new location. Inside a unit of work it loads the device, maps the
 * command to a DeviceLocationModel, applies it through ChangeLocation, publishes a
 * DeviceLocationSetEvent mapped from the device, and accepts changes. Two single-purpose mappers
 * handle the two conversions, command to model and model to event.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.DeviceData;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Application.DeviceLocation.Commands;
using PRIRONOR.Certificates.Shared.Application.DeviceLocation.Events;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.DeviceLocation.Commands.Handlers
{
    public class SetDeviceLocationCommandHandler : IRequestHandler<SetDeviceLocationCommand, Result<Unit, IValidationState>>
    {
        private readonly IAwiccDeviceRepository _awiccDeviceRepository;
        private readonly IMediator _mediator;
        private readonly ITypeMapper<SetDeviceLocationCommand, DeviceLocationModel> _modelMapper;
        private readonly ITypeMapper<DeviceLocationModel, DeviceLocationSetEvent> _eventMapper;
        private readonly IUoWManager _uowManager;
        public SetDeviceLocationCommandHandler(IAwiccDeviceRepository awiccDeviceRepository, IMediator mediator,
            ITypeMapper<SetDeviceLocationCommand, DeviceLocationModel> modelMapper,
            ITypeMapper<DeviceLocationModel, DeviceLocationSetEvent> eventMapper, IUoWManager uowManager)
        {
            _awiccDeviceRepository = awiccDeviceRepository;
            _mediator = mediator;
            _modelMapper = modelMapper;
            _eventMapper = eventMapper;
            _uowManager = uowManager;
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetDeviceLocationCommand request,
            CancellationToken cancellationToken)
        {
            using (IUnitOfWork uow = _uowManager.CreateUnitOfWork())
            {
                AwDevice device = await _awiccDeviceRepository.GetAwDevice(cancellationToken).ConfigureAwait(true);
                device.ChangeLocation(_modelMapper.Map(request));
                // The event is mapped from device.Location read after ChangeLocation, so it
                // reflects what the device holds at that point rather than the command itself.
                await _mediator.Publish(_eventMapper.Map(device.Location), cancellationToken).ConfigureAwait(true);
                // Accepting changes after the publish means a failing event handler leaves the
                // location change unaccepted when the unit of work is disposed.
                await uow.AcceptChanges(cancellationToken).ConfigureAwait(true);
            }

            return ValidationStateBuilder.Pure();
        }
    }
}

/*
 * Registers a new weighing device in the device collection and announces it with a
 * DeviceAddedEvent. The DTO is mapped to a domain candidate and added through the collection. Only
 * after a successful add is the id rebuilt from the DTO and the event dispatched. Any failure from
 * loading the collection or adding the device is returned, and in that case no event is sent.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using MediatR;
using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.BTR.Domain.Context.Devices;
using PRIRONOR.Certificates.BTR.Domain.Context.Devices.Candidates;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.BTR.Application.BasicTest.Events;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;

namespace PRIRONOR.Certificates.BTR.Application.Devices.Commands.Handlers
{
    public class CreateWeighingDeviceCommandHandler : IRequestHandler<CreateWeighingDeviceCommand, Result<DeviceId, IValidationState>>
    {
        private readonly IWeighingDevicesRepository _weighingDeviceRepository;
        private readonly ITypeMapper _mapper;
        private readonly IApplicationEventDispatcher _eventDispatcher;

        public CreateWeighingDeviceCommandHandler(IWeighingDevicesRepository weighingDeviceRepository,
                                                  ITypeMapper mapper,
                                                  IApplicationEventDispatcher eventDispatcher)
        {
            _weighingDeviceRepository = weighingDeviceRepository ?? 
                                        throw new ArgumentNullException(nameof(weighingDeviceRepository));
            _mapper = mapper ??
                      throw new ArgumentNullException(nameof(mapper));
            _eventDispatcher = eventDispatcher ??
                               throw new ArgumentNullException(nameof(eventDispatcher));
        }

        public async Task<Result<DeviceId, IValidationState>> Handle(CreateWeighingDeviceCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }


            // The inner await gets the loaded collection. Map with an async lambda yields a task
            // of a result, so the whole chain needs a second await. Map(_ => devices) carries the
            // collection forward past the add step.
            return await (await _weighingDeviceRepository.GetWeighingDevices(cancellationToken)
                                                         .ConfigureAwait(false))
                        .Bind(devices => devices.AddWeighingDevice(_mapper.Map<WeighingDeviceDto, WeighingDeviceCandidate>(request.Device))
                                                .Map(_ => devices))
                        .Map(async devices => {
                            var id = DeviceId.Create(request.Device.DeviceId).Value;
                            // The event is sent only when the collection now holds this id. If an
                            // add succeeded without storing the device under that id, the id is
                            // returned without an event.
                            if (devices.ContainsKey(id))
                            {
                                await _eventDispatcher.DispatchAsync(new DeviceAddedEvent { DeviceId = id }, cancellationToken)
                                                          .ConfigureAwait(false);
                            }

                            // The id is returned whether or not the event was dispatched.
                            return id;
                        }).ConfigureAwait(false);
        }
    }
}

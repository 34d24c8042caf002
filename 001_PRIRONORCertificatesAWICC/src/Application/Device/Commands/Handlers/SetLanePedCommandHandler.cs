/*
 * Handles the command that replaces a lane's entry and exit PED values. Inside one unit of work it
 * loads the device aggregate, finds the lane by number, assigns a new LanePED, publishes a
 * LanePedChangedEvent with the same values, and only then accepts the changes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Device.Events;
using PRIRONOR.Certificates.AWICC.Domain.DeviceData;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;

namespace PRIRONOR.Certificates.AWICC.Application.Device.Commands.Handlers
{
    public class SetLanePedCommandHandler : AsyncRequestHandler<SetLanePedCommand>
    {
        private readonly IUoWManager            _uowManager;
        private readonly IMediator              _mediator;
        private readonly IAwiccDeviceRepository _awiccDeviceRepository;

        public SetLanePedCommandHandler(IUoWManager uowManager, IMediator mediator, IAwiccDeviceRepository awiccDeviceRepository)
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _mediator   = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _awiccDeviceRepository = awiccDeviceRepository ?? throw new ArgumentNullException(nameof(awiccDeviceRepository));
        }


        protected override async Task Handle(SetLanePedCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The unit of work is disposed when the block ends. If FindLane, the assignment or an
            // event handler throws, AcceptChanges is never reached and the change is not accepted.
            using (IUnitOfWork uow = _uowManager.CreateUnitOfWork())
            {
                var aggregate = await _awiccDeviceRepository.GetAwDevice(cancellationToken).ConfigureAwait(true);

                var lane     = aggregate.FindLane(request.LaneNo);
                lane.PED      = new LanePED(request.Entry, request.Exit);
                // MediatR awaits the event's handlers here, so they finish before AcceptChanges
                // runs, and a handler that throws stops the save.
                await _mediator.Publish(new LanePedChangedEvent
                                        {
                                            LaneNo = request.LaneNo,
                                            Entry = request.Entry,
                                            Exit = request.Exit
                                        }, cancellationToken).ConfigureAwait(true);

                await uow.AcceptChanges(cancellationToken).ConfigureAwait(true);
            }
        }
    }
}

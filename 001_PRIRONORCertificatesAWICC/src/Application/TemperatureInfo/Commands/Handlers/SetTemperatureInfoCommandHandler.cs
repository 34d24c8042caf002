/*
 * Handles the command that stores temperature settings on the AWICC certificate model. Inside one
 * unit of work it loads the model, builds a new temperature info from the command's coefficient,
 * on-site range and unit, and publishes the event mapped from it through the mediator. It then
 * accepts the changes and returns an empty successful validation result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Application.TemperatureInfo.Commands;
using PRIRONOR.Certificates.Shared.Application.TemperatureInfo.Events;
using PRIRONOR.Certificates.Shared.Domain.AWICC.TemperatureInfoData;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.TemperatureInfo.Commands.Handlers
{
    public class SetTemperatureInfoCommandHandler : IRequestHandler<SetTemperatureInfoCommand,
        Result<Unit, IValidationState>>
    {
        private readonly IUoWManager _uoWManager;
        private readonly IAwiccRepository _certificateRepository;
        private readonly ITypeMapper<TemperatureInfoModel, TemperatureInfoSetEvent> _eventMapper;
        private readonly IMediator _mediator;

        public SetTemperatureInfoCommandHandler(IAwiccRepository certificateRepository, IMediator mediator,
            ITypeMapper<TemperatureInfoModel, TemperatureInfoSetEvent> eventMapper, IUoWManager uoWManager)
        {
            _certificateRepository = certificateRepository;
            _mediator = mediator;
            _eventMapper = eventMapper;
            _uoWManager = uoWManager;
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetTemperatureInfoCommand request,
            CancellationToken cancellationToken)
        {
            // A null request throws before any unit of work is opened, so nothing is loaded or
            // published.
            if (request == null) throw new ArgumentNullException(nameof(request));

            using (var uow = _uoWManager.CreateUnitOfWork())
            {
                var cert = await _certificateRepository.GetAwiccModel(cancellationToken)
                    .ConfigureAwait(true);

                // The whole TemperatureInfo object is replaced rather than edited, so every stored
                // temperature value takes the command's value, including the unit.
                cert.TemperatureInfo =
                    new TemperatureInfoModel(request.TempInfo.TemperatureCoefficient,
                        request.TempInfo.TemperatureRangeOnSite,
                        request.TempInfo.UnitsOfMeasure);
                // The event is published before AcceptChanges, so its handlers run while the unit
                // of work is still open. If publishing throws, AcceptChanges is never reached and
                // the unit of work is disposed without accepting.
                await _mediator.Publish(_eventMapper.Map(cert.TemperatureInfo), cancellationToken).ConfigureAwait(true);
                await uow.AcceptChanges(cancellationToken).ConfigureAwait(true);
                return ValidationStateBuilder.Pure();
            }
        }
    }
}

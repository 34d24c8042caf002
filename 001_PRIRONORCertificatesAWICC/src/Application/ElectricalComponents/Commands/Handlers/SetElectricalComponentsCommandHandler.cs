/*
 * Applies the set-electrical-components command inside a unit of work. It loads the existing
 * electrical-components entity, copies the request's DTO onto it with the type mapper, publishes a
 * change notification carrying the same DTO, and then accepts the changes. Publishing comes before
 * AcceptChanges, so notification handlers run while the unit of work is still open and before its
 * changes are accepted.
 */
namespace PRIRONOR.Certificates.AWICC.Application.ElectricalComponents.Commands.Handlers
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using MediatR;
    using PRIRONOR.Certificates.AWICC.Application.ElectricalComponents.Events;
    using PRIRONOR.Certificates.AWICC.Repositories;
    using PRIRONOR.Certificates.DDD.Core.Infrastructure;
    using PRIRONOR.TypeMapping;

    public class SetElectricalComponentsCommandHandler : AsyncRequestHandler<SetElectricalComponentsCommand>
    {
        private readonly IUoWManager _uowManager;
        private readonly IMediator _mediator;
        private readonly IElectricalComponentsRepository _electricalComponentsRepository;
        private readonly ITypeMapper _typeMapper;

        public SetElectricalComponentsCommandHandler(IUoWManager uowManager, IMediator mediator, IElectricalComponentsRepository electricalComponentsRepository, ITypeMapper typeMapper)
            : base()
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _electricalComponentsRepository = electricalComponentsRepository ?? throw new ArgumentNullException(nameof(electricalComponentsRepository));
            _typeMapper = typeMapper;
        }

        protected override async Task Handle(SetElectricalComponentsCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The using block disposes the unit of work even when loading, mapping or publishing
            // throws, and in that case AcceptChanges is never reached.
            using (IUnitOfWork uow = this._uowManager.CreateUnitOfWork())
            {
                var entity = await _electricalComponentsRepository.TryGetElectricalComponents(cancellationToken).ConfigureAwait(true);

                // The loaded entity is passed as the target, so the mapper writes the DTO values
                // into that instance rather than returning a new one.
                this._typeMapper.Map(request.ElectricalComponents, entity);

                // The event carries the request's DTO, not the mapped entity, so handlers see the
                // values exactly as they were sent.
                await this._mediator.Publish(new ElectricalComponentsChangedEvent()
                {
                    ElectricalComponents = request.ElectricalComponents
                }, cancellationToken).ConfigureAwait(true);

                await uow.AcceptChanges(cancellationToken).ConfigureAwait(true);
            }
        }
    }
}

/*
 * Answers GetElectricalComponentsQuery by reading the electrical components model from the
 * repository inside a unit of work and mapping it to ElectricalComponentsDto. No changes are
 * accepted, so the unit of work only scopes the read. The using declaration keeps it open until
 * Handle returns, so the mapping also runs inside it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.ElectricalComponents;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.AWICC.Application.Dtos.ElectricalComponents;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;

namespace PRIRONOR.Certificates.AWICC.Application.ElectricalComponents.Queries.Handlers
{
    public class GetElectricalComponentsQueryHandler : IRequestHandler<GetElectricalComponentsQuery, ElectricalComponentsDto>
    {
        private readonly IUoWManager _uowManager;
        private readonly IElectricalComponentsRepository _electricalComponentsRepository;
        /// <summary>
        /// Converts the domain model read from the repository into the DTO returned to the sender.
        /// </summary>
        private readonly ITypeMapper<ElectricalComponentsModel, ElectricalComponentsDto> _electricalComponentsMapper;

        public GetElectricalComponentsQueryHandler(
            IUoWManager uowManager,
            IElectricalComponentsRepository electricalComponentsRepository,
            ITypeMapper<ElectricalComponentsModel, ElectricalComponentsDto> electricalComponentsMapper)
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _electricalComponentsRepository = electricalComponentsRepository ?? throw new ArgumentNullException(nameof(electricalComponentsRepository));
            _electricalComponentsMapper = electricalComponentsMapper;
        }

        public async Task<ElectricalComponentsDto> Handle(
            GetElectricalComponentsQuery request,
            CancellationToken cancellationToken)
        {
            using var uow = _uowManager.CreateUnitOfWork();
            // ConfigureAwait(true) resumes on the captured context. The result is passed to Map
            // unchanged, and the handler does not inspect it.
            var electricalComponents = await _electricalComponentsRepository.TryGetElectricalComponents(cancellationToken).ConfigureAwait(true);

            return _electricalComponentsMapper.Map(electricalComponents);
        }
    }
}

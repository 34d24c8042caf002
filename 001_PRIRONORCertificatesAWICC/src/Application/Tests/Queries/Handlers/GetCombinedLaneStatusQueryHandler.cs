/*
 * Answers GetCombinedLaneStatusQuery by loading the AWICC model inside a unit of work. It hands
 * the model's tests, with the requested lane number and stage, to the injected lane status mapper
 * and returns the mapper's result unchanged.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Mapping;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;

namespace PRIRONOR.Certificates.AWICC.Application.Tests.Queries.Handlers
{
    public class GetCombinedLaneStatusQueryHandler : IRequestHandler<GetCombinedLaneStatusQuery,
        CombinedLaneTestsStatus>
    {
        private readonly IUoWManager _uowManager;
        private readonly IAwiccRepository _awiccRepository;
        private readonly ILaneStatusMapper _laneStatusMapper;

        /// <summary>
        /// All three dependencies are required, so a null one throws at construction rather than
        /// later in Handle.
        /// </summary>
        public GetCombinedLaneStatusQueryHandler(IUoWManager uowManager, IAwiccRepository awiccRepository,
            ILaneStatusMapper laneStatusMapper)
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _awiccRepository = awiccRepository ?? throw new ArgumentNullException(nameof(awiccRepository));

            _laneStatusMapper = laneStatusMapper ?? throw new ArgumentNullException(nameof(laneStatusMapper));
        }

        public async Task<CombinedLaneTestsStatus> Handle(GetCombinedLaneStatusQuery request,
            CancellationToken cancellationToken)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));

            // The unit of work scopes only the read and is disposed without AcceptChanges. Picking
            // the lane and the stage is left entirely to the mapper.
            using (_uowManager.CreateUnitOfWork())
            {
                var model = await _awiccRepository.GetAwiccModel(cancellationToken).ConfigureAwait(true);

                return _laneStatusMapper.Map(model.Tests, request.LaneNo, request.Stage);
            }
        }
    }
}

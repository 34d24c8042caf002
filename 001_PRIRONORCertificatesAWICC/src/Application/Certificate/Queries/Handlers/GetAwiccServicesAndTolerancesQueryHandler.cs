/*
 * Answers the services-and-tolerances query by loading the AWICC model through the repository
 * inside a unit of work. It copies four fields of the model's ServicesAndTolerances into a new
 * DTO. The unit of work is never asked to accept changes, and the handler modifies nothing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared;

namespace PRIRONOR.Certificates.AWICC.Application.Certificate.Queries.Handlers
{
    public class GetAwiccServicesAndTolerancesQueryHandler : IRequestHandler<GetAwiccServicesAndTolerancesQuery,
        AwiccServicesAndTolerancesDto>
    {
        private readonly IUoWManager _uowManager;
        private readonly IAwiccRepository _awiccRepository;

        public GetAwiccServicesAndTolerancesQueryHandler(IUoWManager uowManager, IAwiccRepository awiccRepository)
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _awiccRepository = awiccRepository;
        }

        public async Task<AwiccServicesAndTolerancesDto> Handle(GetAwiccServicesAndTolerancesQuery request, CancellationToken cancellationToken)
        {
            // The model is read and copied inside the using block, so the DTO is complete before
            // the unit of work is disposed and no model reference leaves the handler.
            using(_uowManager.CreateUnitOfWork())
            {
                AwiccModel awiccModel = await this._awiccRepository.GetAwiccModel(cancellationToken).ConfigureAwait(true);
                return new AwiccServicesAndTolerancesDto
                {
                    UseExternalScale = awiccModel.ServicesAndTolerances.UseExternalScale,
                    Services = awiccModel.ServicesAndTolerances.Services,
                    StandardTolerance = awiccModel.ServicesAndTolerances.StandardTolerance,
                    UseCustomTolerance = awiccModel.ServicesAndTolerances.UseCustomTolerance
                };
            }
        }
    }
}

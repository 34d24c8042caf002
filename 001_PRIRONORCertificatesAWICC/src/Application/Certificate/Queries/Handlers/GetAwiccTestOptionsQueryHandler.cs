/*
 * Answers the test-options query by loading the AWICC model in a unit of work that is disposed
 * without accepting changes. It returns the model's IncludeUncertaintyInUse flag and
 * CertificateStages. Nothing is published, and the request itself is never read.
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
    public class GetAwiccTestOptionsQueryHandler : IRequestHandler<GetAwiccTestOptionsQuery,
        AwiccCertificateTestOptionsDto>
    {
        private readonly IUoWManager _uowManager;
        private readonly IAwiccRepository _awiccRepository;

        public GetAwiccTestOptionsQueryHandler(IUoWManager uowManager, IAwiccRepository awiccRepository)
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _awiccRepository = awiccRepository;
        }

        public async Task<AwiccCertificateTestOptionsDto> Handle(GetAwiccTestOptionsQuery request,
            CancellationToken cancellationToken)
        {
            using (_uowManager.CreateUnitOfWork())
            {
                AwiccModel awiccModel = await this._awiccRepository.GetAwiccModel(cancellationToken).ConfigureAwait(true);
                // CertificateStages on the model maps to the DTO's Stages property; the DTO is
                // filled before the unit of work is disposed.
                return new AwiccCertificateTestOptionsDto()
                {
                    IncludeUncertaintyInUse = awiccModel.IncludeUncertaintyInUse,
                    Stages = awiccModel.CertificateStages
                };
            }
        }
    }
}

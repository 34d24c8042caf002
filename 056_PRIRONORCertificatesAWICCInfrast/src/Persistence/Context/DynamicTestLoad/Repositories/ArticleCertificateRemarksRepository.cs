/*
 * Exposes stored remarks as an IArticleCertificateRemarksRepository without adding behaviour,
 * since every read and write comes from AwiccDataRepositoryBase.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Aggregate;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Contracts;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicTestLoad;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.DynamicTestLoad.Repositories
{
    internal class ArticleCertificateRemarksRepository : AwiccDataRepositoryBase<ArticleCertificateRemarks, ArticleCertificateRemarksDataModel>, IArticleCertificateRemarksRepository
    {
        /// <summary>
        /// The factory goes straight to the base constructor, and no null check is made here.
        /// </summary>
        public ArticleCertificateRemarksRepository(IAwiccRepositoryFactory<ArticleCertificateRemarks, ArticleCertificateRemarksDataModel> repositoryFactory)
            : base(repositoryFactory) { }
    }
}

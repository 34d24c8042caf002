/*
 * Gives the certificate summary aggregate its own repository, with all data operations inherited
 * from AwiccDataRepositoryBase.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Contracts;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.CertificatesSummary.Repositories
{
    internal class CertificateSummaryRepository : AwiccDataRepositoryBase<Domain.Context.CertificatesSummary.Aggregates.CertificateSummary, CertificateSummaryDataModel>,
        ICertificateSummaryRepository
    {
        /// <summary>
        /// The factory is passed straight to the base class, which pairs the domain
        /// CertificateSummary with CertificateSummaryDataModel.
        /// </summary>
        public CertificateSummaryRepository(IAwiccRepositoryFactory<Domain.Context.CertificatesSummary.Aggregates.CertificateSummary, CertificateSummaryDataModel> repositoryFactory) : base(repositoryFactory) { }
    }
}

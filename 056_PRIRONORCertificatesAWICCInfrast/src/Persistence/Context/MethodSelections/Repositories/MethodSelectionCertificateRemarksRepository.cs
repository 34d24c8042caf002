using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Persistence.Models.MethodSelection;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.MethodSelections.Repositories
{
    /// <summary>
    /// The method selection's certificate remarks (why tests or conveyors are left out), kept in the
    /// certificate file; none until they are first saved.
    /// </summary>
    internal sealed class MethodSelectionCertificateRemarksRepository :
        AwiccDataRepositoryBase<MethodSelectionCertificateRemarks, MethodSelectionCertificateRemarksDataModel>,
        IMethodSelectionsCertificateRemarksRepository
    {
        public MethodSelectionCertificateRemarksRepository(
            IAwiccRepositoryFactory<MethodSelectionCertificateRemarks, MethodSelectionCertificateRemarksDataModel> repositoryFactory)
            : base(repositoryFactory)
        {
        }
    }
}

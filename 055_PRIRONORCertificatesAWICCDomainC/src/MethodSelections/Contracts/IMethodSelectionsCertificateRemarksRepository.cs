using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts
{
    /// <summary>
    /// The certificate's single set of method selection remarks (none stored until they are first saved).
    /// </summary>
    public interface IMethodSelectionsCertificateRemarksRepository : IDataRepositoryBase<MethodSelectionCertificateRemarks>
    {
    }
}

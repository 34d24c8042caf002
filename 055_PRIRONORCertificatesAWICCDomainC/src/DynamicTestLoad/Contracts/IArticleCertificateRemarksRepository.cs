using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Aggregate;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Contracts
{
    /// <summary>
    /// The certificate's single package remark.
    /// </summary>
    public interface IArticleCertificateRemarksRepository : IDataRepositoryBase<ArticleCertificateRemarks>
    {
    }
}

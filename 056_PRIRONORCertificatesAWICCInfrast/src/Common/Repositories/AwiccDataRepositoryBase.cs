/*
 * Base class for single-object repositories that fixes the certificate data model as the root type
 * and takes the factory it passes to the shared base.
 */
namespace PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories
{
    using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
    using PRIRONOR.Certificates.Shared.Repositories.Impl;

    public abstract class AwiccDataRepositoryBase<TDomainModel, TDataModel> : DataRepositoryBase<CertificateDataModel, TDomainModel, TDataModel>
        where TDomainModel : class
        where TDataModel : class
    {
        protected AwiccDataRepositoryBase(IAwiccRepositoryFactory<TDomainModel, TDataModel> repositoryFactory) : base(repositoryFactory)
        {
        }

    }
}

using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.Shared.Repositories.Impl;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Factories
{
    /// <summary>
    /// Creates the repositories of one domain/data model pair over the BurCalCert certificate data model.
    /// </summary>
    public interface IBurCalCertDataRepositoryFactory<TDomainModel, TDataModel> : IRepositoryFactory<CertificateDataModel, TDomainModel, TDataModel>
        where TDomainModel : class
        where TDataModel : class
    {
    }
}

/*
 * Abstract base for BurCalCert repositories that hold a collection of identifiable domain models
 * keyed by TKey. It fixes the storage model to CertificateDataModel. Its factory must produce
 * repositories over read-only collections of the domain and data models. All behaviour comes from
 * DataCollectionRepositoryBase.
 */
using System.Collections.ObjectModel;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Factories;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.Shared.Repositories.Impl;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Repositories
{
    public abstract class BurCalCertCollectionRepositoryBase<TDomainModel, TDataModel, TKey> :
        DataCollectionRepositoryBase<CertificateDataModel, TDomainModel, TDataModel, TKey>
        where TDomainModel : class, IIdentifiable<TKey> where TDataModel : class
    {
        protected BurCalCertCollectionRepositoryBase(
            IBurCalCertDataRepositoryFactory<ReadOnlyCollection<TDomainModel>, ReadOnlyCollection<TDataModel>> repositoryFactory)
            : base(repositoryFactory)
        {
        }
    }
}

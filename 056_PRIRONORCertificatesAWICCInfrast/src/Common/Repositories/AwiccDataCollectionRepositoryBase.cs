/*
 * Base class for collection repositories that fixes the certificate data model as the root type.
 * Each domain item needs a key of type TKey, and the factory works on read-only collections of
 * domain and data models.
 */
namespace PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories
{
    using System.Collections.ObjectModel;
    using DDD.Core.Domain;
    using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
    using Shared.Repositories.Impl;

    public abstract class AwiccDataCollectionRepositoryBase<TDomainModel, TDataModel, TKey> : DataCollectionRepositoryBase<CertificateDataModel, TDomainModel, TDataModel, TKey>
        where TDomainModel : class, IIdentifiable<TKey>
        where TDataModel : class
    {
        /// <summary>
        /// The factory handles whole collections rather than single items, so the base class maps
        /// lists of data models to lists of domain models.
        /// </summary>
        protected AwiccDataCollectionRepositoryBase(IAwiccRepositoryFactory<ReadOnlyCollection<TDomainModel>, ReadOnlyCollection<TDataModel>> repositoryFactory) : base(repositoryFactory)
        {
        }
    }
}

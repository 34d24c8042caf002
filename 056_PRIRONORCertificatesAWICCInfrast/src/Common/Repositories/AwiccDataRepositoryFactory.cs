/*
 * Repository factory that binds the shared data repository factory to the certificate data model.
 * It also exposes the factory through the module's own factory interface, so the module's
 * repository base classes can take it.
 */
namespace PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories
{
    using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
    using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
    using PRIRONOR.Certificates.Shared.Repositories.Impl;
    using TypeMapping;

    public class AwiccDataRepositoryFactory<TDomainModel, TDataModel> :
        DataRepositoryFactory<CertificateDataModel, TDomainModel, TDataModel>,
        IAwiccRepositoryFactory<TDomainModel, TDataModel>
        where TDomainModel : class
        where TDataModel : class
    {
        /// <summary>
        /// The type mapper, domain object cache and temporary storage service are passed straight
        /// to the shared factory, which holds them.
        /// </summary>
        public AwiccDataRepositoryFactory(
            ITypeMapper typeMapper,
            IDataRepositoryCache<TDomainModel> domainObjectCache,
            IAwiccTemporaryStorageService<TDomainModel, TDataModel> temporaryStorageService) : base(typeMapper, domainObjectCache, temporaryStorageService)
        {
        }
    }
}

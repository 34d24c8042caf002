using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Infrastructure.Impl;
using PRIRONOR.TypeMapping;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Storage
{
    /// <summary>
    /// Fixes the certificate data model to CertificateDataModel for the base storage service; all
    /// storage behaviour comes from TemporaryStorageService.
    /// </summary>
    public class AwiccTemporaryStorageService : TemporaryStorageService<CertificateDataModel>, IAwiccTemporaryStorageService
    {
        public AwiccTemporaryStorageService(IModelStorageResolverFactory modelStorageResolverFactory,
            IStorageRegistry storageRegistry,
            ITypeMapper typeMapper) : base(modelStorageResolverFactory, storageRegistry, typeMapper)
        {
        }
    }
    
    /// <summary>
    /// Generic variant for one domain/data model pair, still keyed on CertificateDataModel.
    /// Internal, so only this assembly can use it directly, while
    /// IAwiccTemporaryStorageService&lt;TDomainModel, TDataModel&gt; can be exposed.
    /// </summary>
    internal class AwiccTemporaryStorageService<TDomainModel, TDataModel> 
        : TemporaryStorageService<CertificateDataModel, TDomainModel, TDataModel>,
            IAwiccTemporaryStorageService<TDomainModel, TDataModel>
        where TDomainModel : class
        where TDataModel : class
    {
        /// <summary>
        /// Passes the resolver factory, registry and mapper unchanged to the base.
        /// </summary>
        public AwiccTemporaryStorageService(IModelStorageResolverFactory modelStorageResolverFactory, 
            IStorageRegistry storageRegistry,
            ITypeMapper typeMapper) : base(modelStorageResolverFactory, storageRegistry, typeMapper)
        {
        }

        /// <summary>
        /// The repositories write onto the one stored certificate: writes go one at
        /// a time, so two never map onto it or write its file at once (a collection changed under a
        /// write, and the write was lost).
        /// </summary>
        public new async Task UpdateStorage(TDomainModel domainModel, CancellationToken cancellationToken)
        {
            await CertificateWrites.WaitAsync(cancellationToken).ConfigureAwait(false);
            try { await base.UpdateStorage(domainModel, cancellationToken).ConfigureAwait(false); }
            finally { CertificateWrites.Release(); }
        }

        public new async Task UpdateCertificateData(CertificateDataModel modifiedCertDataModel, CancellationToken cancellationToken)
        {
            await CertificateWrites.WaitAsync(cancellationToken).ConfigureAwait(false);
            try { await base.UpdateCertificateData(modifiedCertDataModel, cancellationToken).ConfigureAwait(false); }
            finally { CertificateWrites.Release(); }
        }

        private static SemaphoreSlim CertificateWrites => AwiccCertificateWrites.Gate;
    }

    /// <summary> The one gate of the certificate file's writes, shared by every domain/data model pair. </summary>
    internal static class AwiccCertificateWrites
    {
        internal static readonly SemaphoreSlim Gate = new SemaphoreSlim(1, 1);
    }
}

/*
 * Adds typed access to the certificate data that TemporaryStorageService registers. Every method
 * uses the first CertificateDataModel resolver the registry returns, so with several registered
 * only that first one is touched. With none registered, updates do nothing and reads return null.
 * Reads fetch the stored CertificateDataModel and convert it with the type mapper. UpdateStorage
 * reads the stored data, maps the domain model onto it and writes the result back.
 */
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.TypeMapping;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Storage
{
    internal class TemporaryStorageService<TDomainModel, TDataModel> : TemporaryStorageService, ITemporaryStorageService<TDomainModel, TDataModel>
        where TDomainModel : class
        where TDataModel : class
    {
        public TemporaryStorageService(IModelStorageResolverFactory modelStorageResolverFactory, IStorageRegistry storageRegistry, ITypeMapper typeMapper)
            : base(modelStorageResolverFactory, storageRegistry, typeMapper)
        {
        }

        #region TemporaryStorageService<TDomainModel, TDataModel> Members
        public async Task UpdateStorage(TDomainModel domainModel, CancellationToken cancellationToken)
        {
            // A null domain model is rejected before the registry is consulted, even when no
            // storage is registered.
            if (domainModel == null) throw new ArgumentNullException(nameof(domainModel));
            var resolver = StorageRegistry.GetRegisteredResolvers<CertificateDataModel>().FirstOrDefault();
            if (resolver != null)
            {
                var certFileData = await resolver.Get(cancellationToken).ConfigureAwait(false);
                var newCertData = TypeMapper.Map(domainModel, certFileData);
                await resolver.Set(newCertData, cancellationToken).ConfigureAwait(false);
            }
        }

        public async Task UpdateCertificateData(CertificateDataModel modifiedCertDataModel, CancellationToken cancellationToken)
        {
            var resolver = StorageRegistry.GetRegisteredResolvers<CertificateDataModel>().FirstOrDefault();
            // The given model is written as it is and replaces the whole stored document, with no
            // mapping.
            if (resolver != null) await resolver.Set(modifiedCertDataModel, cancellationToken).ConfigureAwait(false);
        }

        public async Task<TDataModel> GetFromStorage(CancellationToken cancellationToken)
        {
            var resolver = StorageRegistry.GetRegisteredResolvers<CertificateDataModel>().FirstOrDefault();
            if (resolver != null)
            {
                var certFileData = await resolver.Get(cancellationToken).ConfigureAwait(false);
                // Map converts the stored CertificateDataModel into TDataModel; an exception
                // thrown by Get reaches the caller.
                return TypeMapper.Map<CertificateDataModel, TDataModel>(certFileData);
            }
            else
                return default(TDataModel);
        }

        /// <summary>
        /// Works like the overload above, but the caller picks the target type, which need not be
        /// TDataModel.
        /// </summary>
        public async Task<TDataModelObject> GetFromStorage<TDataModelObject>(CancellationToken cancellationToken) where TDataModelObject : class
        {
            var resolver = StorageRegistry.GetRegisteredResolvers<CertificateDataModel>().FirstOrDefault();
            if (resolver != null)
            {
                var certFileData = await resolver.Get(cancellationToken).ConfigureAwait(false);
                return TypeMapper.Map<CertificateDataModel, TDataModelObject>(certFileData);
            }
            else
                return default(TDataModelObject);
        }


        #endregion

    }
}

/*
 * Writes certificate data to temporary storage through the first resolver registered for
 * CertificateDataModel. One path stores a given data model as is; the other reads the stored
 * model, has the type mapper merge a domain object into it, and writes the result back. With no
 * resolver registered, nothing is stored.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.TemporaryStorage
{
    internal class TemporaryStorageUpdateService : TemporaryStorageService, ITemporaryStorageUpdateService
    {
        public TemporaryStorageUpdateService(IModelStorageResolverFactory modelStorageResolverFactory, IStorageRegistry storageRegistry, IAsyncTypeMapper typeMapper) : base(modelStorageResolverFactory, storageRegistry, typeMapper)
        {
        }

        /// <summary>
        /// The model goes to Set unchanged; a null argument is not rejected here.
        /// </summary>
        public async Task UpdateCertificateData(CertificateDataModel modifiedCertDataModel, CancellationToken cancellationToken)
        {
			// Attempt to resolve storage repository for the model
			var storageResolver = StorageRegistry.GetRegisteredResolvers<CertificateDataModel>().FirstOrDefault();
            // If present, otherwise it will be null
            if (storageResolver != null)
            {
	            await storageResolver.Set(modifiedCertDataModel, cancellationToken).ConfigureAwait(false);
            }
        }

		/// <summary>
		/// Get runs before mapping so the mapper receives the stored model as its target; whatever
		/// the mapper returns is then saved.
		/// </summary>
		public async Task UpdateStorage<TDomainModel>(TDomainModel domainModel, CancellationToken cancellationToken)
        {
            // This check runs before the resolver lookup, so a null domain model throws even when
            // no resolver is registered.
            if (domainModel == null)
            {
				throw new ArgumentNullException(nameof(domainModel));
			}

			// Attempt to resolve storage repository for the model
			var resolver = StorageRegistry.GetRegisteredResolvers<CertificateDataModel>().FirstOrDefault();
			// If present, otherwise it will be null
			if (resolver != null)
			{
				// Get
				var certifcateDataModel = await resolver.Get(cancellationToken).ConfigureAwait(false);
				// Merge domain into DataModel
				var freshDataModel = await TypeMapper.MapAsync<TDomainModel, CertificateDataModel>(domainModel, certifcateDataModel, cancellationToken).ConfigureAwait(false);
				// Save
				await resolver.Set(freshDataModel, cancellationToken).ConfigureAwait(false);
			}
		}
	}
}

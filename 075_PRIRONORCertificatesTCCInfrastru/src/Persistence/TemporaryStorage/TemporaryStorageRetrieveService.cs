using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.TemporaryStorage
{
    /// <summary>
    /// Every read goes through the stored CertificateDataModel; TDataModel only picks the shape it
    /// is mapped into.
    /// </summary>
    internal class TemporaryStorageRetrieveService<TDataModel> : TemporaryStorageService,ITemporaryStorageRetrieveService<TDataModel>
        where TDataModel : class
    {
        public TemporaryStorageRetrieveService(IModelStorageResolverFactory modelStorageResolverFactory, IStorageRegistry storageRegistry, IAsyncTypeMapper typeMapper):base(modelStorageResolverFactory, storageRegistry, typeMapper)
        {
        }

        /// <summary>
        /// Only the first registered resolver is used. With none, this returns null (TDataModel is
        /// a class) rather than throwing, so callers must handle a missing value.
        /// </summary>
        public async Task<TDataModel> GetFromStorage(CancellationToken cancellationToken)
        {
			// Attempt to resolve storage repository for the model
		    var storageResolver = StorageRegistry.GetRegisteredResolvers<CertificateDataModel>().FirstOrDefault();
            // If present, otherwise it will be null
            if (storageResolver == null)
            {
                return default(TDataModel);
            }
			// Retrieve the data from storage
		    var certDataModel = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
		    // Convert to desired type
			var returnValue = await TypeMapper.MapAsync<CertificateDataModel, TDataModel>(certDataModel, cancellationToken).ConfigureAwait(false);
			// Return value
		    return returnValue;
        }

	    /// <summary>
	    /// Same read as the non-generic overload, but the target type is chosen per call, so one
	    /// instance can map the stored model into any class type.
	    /// </summary>
	    public async Task<TDataModelObject> GetFromStorage<TDataModelObject>(CancellationToken cancellationToken) where TDataModelObject : class
		{
			// Attempt to resolve storage repository for the model
			var storageResolver = StorageRegistry.GetRegisteredResolvers<CertificateDataModel>().FirstOrDefault();
			// If present, otherwise it will be null
			if (storageResolver == null)
			{
				return default(TDataModelObject);
			}
			// Retrieve the data from storage
			var certDataModel = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
			// Convert to desired type
			var returnValue = await TypeMapper.MapAsync<CertificateDataModel, TDataModelObject>(certDataModel, cancellationToken).ConfigureAwait(false);
			// Return value
			return returnValue;
		}
	}
}

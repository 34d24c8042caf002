using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.Shared.Infrastructure
{
    /// <summary>Interface to create storages and deal with concurrency managemant.</summary>
    public interface IModelStorageResolverFactory
    {
        /// <summary>Creates a composite storage resolver and locks its conexiness to file with the specifed <paramref name="certificateCode"/> identifier. Operations will be thread-safe.</summary>        
        Task<IModelStorageResolver<T>> CreateResolver<T>(string storageName, string certificateCode, T model, CancellationToken cancellationToken);
        /// <summary>Creates a composite storage resolver and locks its conexiness to file with the specifed <paramref name="certificateCode"/> identifier. Operations will be thread-safe.</summary>        
        Task<IModelStorageResolver<T>> CreateResolver<T>(string storageName, string certificateCode, string path, CancellationToken cancellationToken);
    }
}

/*
 * Holds the per-certificate file context: a context name, a certificate code and the FileInfo of
 * the file that stores them, applying the chosen rule when that file already exists. The overload
 * without a path builds the path from the storage path provider and the extension, then hands off
 * to the path overload, which is where the fields are set. The name and code getters throw until a
 * context has been set.
 */
namespace PRIRONOR.Certificates.Shared.Infrastructure.Impl
{
    using System;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;
    using DDD.Core.Infrastructure;

    public class FileCertificateContext : IFileCertificateContext
    {
        private readonly ICertificateStoragePathProvider _storagePathProvider;
        private readonly ICertificateStorageExtension _storageExtension;

        private string? _contextName;
        private string? _certificateCode;

        public string ContextName => _contextName ?? throw new InvalidOperationException("Context not yet set");

        /// <summary>
        /// An empty code counts as unset here too, unlike ContextName, which only rejects null.
        /// </summary>
        public string CertificateCode =>
            string.IsNullOrEmpty(_certificateCode) ? 
                throw new InvalidOperationException("Context not yet set") :
                _certificateCode;
        public FileCertificateContext(ICertificateStoragePathProvider storagePathProvider, ICertificateStorageExtension storageExtension)
        {
            _storagePathProvider = storagePathProvider ?? throw new ArgumentNullException(nameof(storagePathProvider));
            _storageExtension = storageExtension ?? throw new ArgumentNullException(nameof(storageExtension));
        }

        public Task SetContext(string contextName, string certificateCode, string path, CancellationToken cancellationToken, OnFileExistsBehavior onFileExistsBehavior = OnFileExistsBehavior.Throw)
        {
            // Name and code are stored before the existence check, so a Throw outcome leaves them
            // updated while CertificateFileInfo keeps its earlier value.
            _contextName = contextName;
            _certificateCode = certificateCode;

            if (File.Exists(path))
            {
                switch (onFileExistsBehavior)
                {
                    // The existing file is left in place, so it can still be read through
                    // CertificateFileInfo.
                    case OnFileExistsBehavior.Override:
                        break;

                    case OnFileExistsBehavior.Throw:
                        throw new ArgumentException($"File {path} for this certificate already exists");
                    case OnFileExistsBehavior.Delete:
                        File.Delete(path);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(onFileExistsBehavior), onFileExistsBehavior, null);
                }
            }

            // The FileInfo is created even when no file exists, so readers such as the JSON
            // resolver refresh it and check Exists before opening it.
            CertificateFileInfo = new FileInfo(path);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Defaults to Throw, so setting a new context fails when a file for the same name and code
        /// is already on disk.
        /// </summary>
        public async Task SetContext(string contextName, string certificateCode, CancellationToken cancellationToken, OnFileExistsBehavior onFileExistsBehavior = OnFileExistsBehavior.Throw)
        {
            // The path is the storage path for the certificate code joined with the storage name
            // and the extension. For example, a folder "C" with name "n" and extension "json"
            // gives "C/n.json" (the system's separator).
            await SetContext(
                contextName,
                certificateCode,
                Path.Combine(_storagePathProvider.GetStoragePath(certificateCode), $"{_storagePathProvider.GetStorageName(contextName)}.{_storageExtension.Extension}"),
                cancellationToken,
                onFileExistsBehavior).ConfigureAwait(true);
        }

        public FileInfo? CertificateFileInfo { get; private set; }
    }
}

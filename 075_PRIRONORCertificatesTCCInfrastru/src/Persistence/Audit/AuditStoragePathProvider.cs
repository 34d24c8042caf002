/*
 * Builds the name and file path of a certificate's audit store. The name is the certificate id
 * plus a fixed "_Audit" suffix. The file path joins the directory returned for the certificate
 * code with that name and the configured storage extension. Both public methods go through
 * GetStorageName, so the store name and the file's base name always agree.
 */
using System.IO;
using PRIRONOR.Certificates.Shared.Infrastructure;
using NorreRo.Common.Domain.Titrators.Extensions;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Audit
{
    /// <inheritdoc cref="IAuditStoragePathProvider"/>
    public class AuditStoragePathProvider : IAuditStoragePathProvider
    {
        private readonly ICertificateStorageExtension _storageExtensions;
        private readonly ICertificateStoragePathProvider _pathProvider;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="storageExtensions">Resolver to get the storage extensions.</param>
        /// <param name="pathProvider">Provider for storage paths.</param>
        public AuditStoragePathProvider(
            ICertificateStorageExtension storageExtensions,
            ICertificateStoragePathProvider pathProvider)
        {
            _storageExtensions = storageExtensions.ThrowIfNull(nameof(storageExtensions));
            _pathProvider = pathProvider.ThrowIfNull(nameof(pathProvider));
        }

        /// <inheritdoc />
        public string GetStorageName(string certificateId)
        {
            // Id "C1" gives "C1_Audit"; a null id gives just "_Audit", because string
            // concatenation treats null as empty.
            return certificateId + "_Audit";
        }

        /// <inheritdoc />
        public string GetStorageFilePath(string certificateId, string certificateCode)
        {
            // The directory depends only on the certificate code and the file name only on the id,
            // so certificates that share a code share a directory.
            return Path.Combine(_pathProvider.GetStoragePath(certificateCode), GetStorageFileName(certificateId));
        }

        private string GetStorageFileName(string certificateId)
        {
            // If the configured extension were "json", id "C1" would give "C1_Audit.json".
            return GetStorageName(certificateId) + "." + _storageExtensions.Extension;
        }
    }
}

/*
 * Stores one model of type T as an XML file. The file is described by the certificate context. Get
 * and Set read and overwrite the whole file, while TryGet returns default when the file is missing
 * or cannot be read. Delete removes the file and its folder once the folder is empty.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;

namespace PRIRONOR.Certificates.Shared.Infrastructure.Impl
{
    public class XmlModelStorageResolver<T> : IModelStorageResolver<T>
    {
        public ILogger Logger { get; set; } = NullLogger.Instance;

        public XmlModelStorageResolver(IFileCertificateContext certificateContext)
        {
            _certificateContext = certificateContext ??
                                  throw new ArgumentNullException(nameof(certificateContext));

            // One serializer for T is built per resolver and reused for every read and write.
            _serializer = new SafeXmlSerializer(typeof(T));
        }

        /// <summary>
        /// Returns default(T) instead of throwing when the file is missing or deserialization
        /// fails. Failures are logged as warnings with the file path.
        /// </summary>
        public async Task<T> TryGet(CancellationToken cancellationToken)
        {
            // FileInfo caches its Exists state, so Refresh is needed to see a file written or
            // deleted since the FileInfo was created.
            _certificateContext.CertificateFileInfo?.Refresh();
            // A null file info counts as a missing file.
            if (!(_certificateContext.CertificateFileInfo?.Exists ?? false))
            {
                return default(T);
            }

            try
            {
                return await Get(cancellationToken).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                Logger.Warn(
                    $"Could not resolve {typeof(T)} in path {_certificateContext.CertificateFileInfo.FullName}",
                    ex);
            }

            return default(T);
        }

        /// <summary>
        /// Runs synchronously and wraps the result in a finished task. OpenRead throws if the file
        /// is missing. The stream is disposed only after deserialization has finished.
        /// </summary>
        public Task<T> Get(CancellationToken cancellationToken)
        {
            using (var stream = _certificateContext.CertificateFileInfo.OpenRead())
            {
                return Task.FromResult((T) _serializer.Deserialize(stream));
            }
        }

        /// <summary>
        /// FileMode.Create truncates an existing file or creates a new one, so each Set replaces
        /// the full content.
        /// </summary>
        public Task Set(T model, CancellationToken cancellationToken)
        {
            using (var stream = _certificateContext.CertificateFileInfo.Open(FileMode.Create, FileAccess.Write))
            {
                _serializer.Serialize(stream, model);
                return Task.CompletedTask;
            }
        }

        public Task<string> GetLocation(CancellationToken cancellationToken)
        {
            return Task.FromResult(_certificateContext.CertificateFileInfo.FullName);
        }

        public Task<string> GetCertificateCode(CancellationToken cancellationToken)
        {
            return Task.FromResult(_certificateContext.CertificateCode);
        }

        /// <summary>
        /// Refresh ensures Exists reflects the disk now. Deleting a file that is already gone does
        /// nothing.
        /// </summary>
        public Task Delete(CancellationToken cancellationToken)
        {
            _certificateContext.CertificateFileInfo.Refresh();
            if (_certificateContext.CertificateFileInfo.Exists)
            {
                _certificateContext.CertificateFileInfo.Delete();

                // The directory is removed only when it has no files left. Subdirectories are not
                // counted, and their presence makes Directory.Delete throw.
                if (_certificateContext.CertificateFileInfo.Directory.GetFiles().Length == 0)
                {
                    _certificateContext.CertificateFileInfo.Directory.Delete();
                }
            }

            return Task.CompletedTask;
        }
        private readonly IFileCertificateContext _certificateContext;
        private readonly SafeXmlSerializer _serializer;
    }
}

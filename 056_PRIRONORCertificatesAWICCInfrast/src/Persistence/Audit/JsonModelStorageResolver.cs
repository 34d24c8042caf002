/*
 * Stores one model of type T as a JSON file located by an IFileCertificateContext, and reads,
 * rewrites, locates and deletes that file. Every member works on that context's
 * CertificateFileInfo and CertificateCode, so the context must already be set up. TryGet is the
 * tolerant read: it returns default when the file is missing or cannot be deserialized. Get and
 * Set touch the file directly and let I/O or JSON errors reach the caller. The methods run
 * synchronously, return completed tasks and never consult the cancellation token.
 */
using PRIRONOR.Certificates.Shared.Infrastructure;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit
{
    public class JsonModelStorageResolver<T> : IModelStorageResolver<T>
    {
        public JsonModelStorageResolver(IFileCertificateContext certificateContext)
        {
            _certificateContext = certificateContext ?? throw new ArgumentNullException(nameof(certificateContext));
            // A single serializer with default settings serves every read and write of this
            // instance.
            _jsonSerializer = new JsonSerializer();
        }
        
        public async Task<T> TryGet(CancellationToken cancellationToken)
        {
            // Refresh drops the FileInfo's cached state, so Exists sees a file created or deleted
            // since it was built; a null FileInfo counts as no file.
            _certificateContext.CertificateFileInfo?.Refresh();
            if (!(_certificateContext.CertificateFileInfo?.Exists ?? false)) return default(T);

            try
            {
                return await Get(cancellationToken)
                    .ConfigureAwait(true);
            }
            catch (Exception e)
            {
                Logger.Warn($"Could not resolve {typeof(T)} in path {_certificateContext.CertificateFileInfo.FullName}",e);
            }

            return default(T);
        }

        public Task<T> Get(CancellationToken cancellationToken)
        {
            using (var fs = _certificateContext.CertificateFileInfo.OpenRead())
            using (var sr = new StreamReader(fs))
            using (var reader = new JsonTextReader(sr))
                return Task.FromResult(_jsonSerializer.Deserialize<T>(reader));
        }

        public Task Set(T model, CancellationToken cancellationToken)
        {
            // FileMode.Create truncates an existing file, so each Set replaces the whole document
            // instead of appending to it.
            using (var fs = _certificateContext.CertificateFileInfo.Open(FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
            using (var sw = new StreamWriter(fs))
            using (var writer = new JsonTextWriter(sw))
            {
                _jsonSerializer.Serialize(writer, model);
                return Task.CompletedTask;
            }
        }

        public Task<string> GetLocation(CancellationToken cancellationToken) => Task.FromResult(_certificateContext.CertificateFileInfo.FullName);

        public Task<string> GetCertificateCode(CancellationToken cancellationToken) => Task.FromResult(_certificateContext.CertificateCode);

        public Task Delete(CancellationToken cancellationToken)
        {
            _certificateContext.CertificateFileInfo.Refresh();
            if (_certificateContext.CertificateFileInfo.Exists)
            {
                _certificateContext.CertificateFileInfo.Delete();
                // The containing folder is removed only when this file was the last file in it.
                if (_certificateContext.CertificateFileInfo.Directory.GetFiles().Length  == 0)
                    _certificateContext.CertificateFileInfo.Directory.Delete();
            }
            return Task.CompletedTask;
        }

        #region JsonModelStorageResolver Members
        private readonly IFileCertificateContext _certificateContext;
        private readonly JsonSerializer _jsonSerializer;

        #endregion

        #region JsonModelStorageResolver Implementation

        public Castle.Core.Logging.ILogger Logger { get; set; } = Castle.Core.Logging.NullLogger.Instance;

        #endregion
    }

}

/*
 * Stores one model of type T as a JSON file at the location held by the file certificate context,
 * using a Newtonsoft serializer for reads and writes. TryGet wraps Get and turns a missing file or
 * any read failure into default. Delete removes the file and, if its folder is then left with no
 * files, the folder too. The context must be set first, since every member reads
 * CertificateFileInfo or CertificateCode from it.
 */
namespace PRIRONOR.Certificates.Shared.Infrastructure.Impl
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Castle.Core.Logging;
    using Newtonsoft.Json;

    public class JsonModelStorageResolver<T> : IModelStorageResolver<T>
    {
        private readonly IFileCertificateContext _certificateContext;
        private readonly JsonSerializer _jsonSerializer;

        /// <summary>
        /// Defaults to a no-op logger so TryGet can log its warning when no logger has been
        /// assigned.
        /// </summary>
        public ILogger Logger { get; set; } = NullLogger.Instance;

        public JsonModelStorageResolver(IFileCertificateContext certificateContext)
        {
            _certificateContext = certificateContext ?? throw new ArgumentNullException(nameof(certificateContext));
            _jsonSerializer = new JsonSerializer();
        }


        public async Task<T> TryGet(CancellationToken cancellationToken)
        {
            // FileInfo keeps the state it last read, so it is refreshed before Exists is checked;
            // a null FileInfo also counts as no file.
            _certificateContext.CertificateFileInfo?.Refresh();
            if (!(_certificateContext.CertificateFileInfo?.Exists ?? false))
            {
                return default;
            }

            try
            {
                return await Get(cancellationToken).ConfigureAwait(true);
            }
            catch (Exception exc)
            {
                Logger.Warn($"Could not resolve {typeof(T)} in path {_certificateContext.CertificateFileInfo.FullName}", exc);
                return default;
            }
        }

        public Task<T> Get(CancellationToken cancellationToken)
        {
            using var fileStream = _certificateContext.CertificateFileInfo.OpenRead();
            using var streamReader = new System.IO.StreamReader(fileStream);
            using var reader = new JsonTextReader(streamReader);
            // Deserialization runs synchronously while the streams are open, and the result is
            // wrapped in a finished task.
            return Task.FromResult(_jsonSerializer.Deserialize<T>(reader));
        }

        public Task Set(T model, CancellationToken cancellationToken)
        {
            // FileMode.Create replaces any earlier content. The using declarations dispose the
            // JSON writer, the StreamWriter and the stream in reverse order, so the JSON is
            // flushed before the file closes.
            using var fileStream = _certificateContext.CertificateFileInfo.Open(System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
            using var streamReader = new System.IO.StreamWriter(fileStream);
            using var writer = new JsonTextWriter(streamReader);
            _jsonSerializer.Serialize(writer, model);
            return Task.CompletedTask;
        }

        public Task<string> GetLocation(CancellationToken cancellationToken)
        {
            return Task.FromResult(_certificateContext.CertificateFileInfo.FullName);
        }

        public Task<string> GetCertificateCode(CancellationToken cancellationToken)
        {
            return Task.FromResult(_certificateContext.CertificateCode);
        }

        public Task Delete(CancellationToken cancellationToken)
        {
            _certificateContext.CertificateFileInfo.Refresh();
            if (_certificateContext.CertificateFileInfo.Exists)
            {
                _certificateContext.CertificateFileInfo.Delete();

                // Only files are counted, so the folder is removed once the deleted file was the
                // last file in it.
                if (_certificateContext.CertificateFileInfo.Directory.GetFiles().Length == 0)
                {
                    _certificateContext.CertificateFileInfo.Directory.Delete();
                }
            }

            return Task.CompletedTask;
        }
    }
}

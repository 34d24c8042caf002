/*
 * Builds import summaries from repository infos without reading certificate data up front. Each
 * summary gets a delegate that runs only when CertificateData is first accessed. That delegate
 * resolves a model storage for the certificate id, code and data file path, and fetches the
 * TCertData from it. A failure while resolving or reading is logged as a warning, and the data
 * comes back as null instead of failing the task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Services.CertsRepository;

namespace PRIRONOR.Certificates.Shared.Services.CertificateImport
{
    public class DefaultCertImportDataReader<TCertData> : ICertImportDataReader<CertificateImportSummary<TCertData>> where TCertData : class
    {
        private readonly IModelStorageResolverFactory _modelStorageResolverFactory;
        private readonly ILogger _logger;

        public DefaultCertImportDataReader(IModelStorageResolverFactory modelStorageResolverFactory, ILogger logger)
        {
            _modelStorageResolverFactory = modelStorageResolverFactory ?? throw new ArgumentNullException(nameof(modelStorageResolverFactory));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public Task<CertificateImportSummary<TCertData>> CreateCertSummary(CertificateRepoInfo certificateRepoInfo, CancellationToken cancellationToken)
        {
            if (certificateRepoInfo == null) throw new ArgumentNullException(nameof(certificateRepoInfo));

            // The summary is built synchronously. The closure captures this call's cancellation
            // token, so a later lazy load still uses it even if the query has long finished.
            return Task.FromResult(new CertificateImportSummary<TCertData>(
                () => ReadCertificateData(certificateRepoInfo.CertificateId, certificateRepoInfo.Code,
                    certificateRepoInfo.FilePaths.DataFilePath, cancellationToken),
                certificateRepoInfo.CertificateId,
                certificateRepoInfo.TimestampUtc,
                certificateRepoInfo.Finished,
                certificateRepoInfo.FilePaths.DataFilePath,
                certificateRepoInfo.Customer,
                certificateRepoInfo.Device,
                certificateRepoInfo.SecondaryDevices));
        }

        private async Task<TCertData> ReadCertificateData(string certificateId, string certificateCode, string filePath, CancellationToken cancellationToken)
        {
            // The catch also takes OperationCanceledException, so a cancelled load also ends as a
            // warning and a null result.
            try
            {
                var resolver = await _modelStorageResolverFactory.CreateResolver<TCertData>(certificateId, certificateCode, filePath, cancellationToken)
                    .ConfigureAwait(false);

                return await resolver.Get(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _logger.Warn(ex.Message, ex);

                // Null is allowed by the class constraint on TCertData, so callers must check the
                // awaited data for null.
                return null;
            }
        }
    }
}

/*
 * Narrows a certificate repository query to ACC certificates for the current EP device, and turns
 * each repository entry found into an import summary. AccImportQueryService lets the shared import
 * service alter the query first, then loads the current certificate model, clears the query's
 * Cancelled flag, adds the code of every ACC certificate type that is neither a worksheet nor a
 * sample, and pins the query to the model's device id. EpAccCertImportDataReader builds the
 * summary by copying fields from the repository info, with no I/O, and returns an already
 * completed task.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;
using PRIRONOR.Certificates.Shared.Services.CertsRepository;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Services.AccImport
{
    /// <summary>
    /// EP specific Acc import
    /// </summary>
    public class AccImportQueryService : CertificateImportService<CertificateImportSummary>
    {
        private readonly ICertificateRepository _certificateRepository;

        public AccImportQueryService([NotNull] IServiceDocumentsReader repositoryReader,
            [NotNull] ICertImportDataReader<CertificateImportSummary> certImportDataReader,
            [NotNull] ICertificateRepository certificateRepository,
            [NotNull] IEnumerable<IReviewer<CertificateImportSummary>> certReviewers,
            [NotNull] IOpinionOverview<CertificateImportSummary> opinionOvierview) : base(repositoryReader, certImportDataReader, opinionOvierview)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }

        protected override async Task AlterQuery(CertificateRepositoryQuery query, CancellationToken cancellationToken)
        {
            // The base runs first and gets the query even when it is null, so its changes come
            // before the ACC filter below and cannot undo it.
            await base.AlterQuery(query, cancellationToken).ConfigureAwait(true);
            if (query == null)
                return;
            // The device id set at the end comes from this model, so the model and its Device must
            // be present or the method throws there.
            var epCertModel = await _certificateRepository.GetCertificateModel(cancellationToken).ConfigureAwait(true);

            // This overwrites whatever the base set for Cancelled.
            query.Cancelled = false;
            //filter on ACC certs (the family the imported certificate id must have), excluding worksheets and samples
            var certCodes = CertificateTypeProvider.Default.GetAllCertificateTypes().Where(x => x.Family == CertificateFamily.ACC && !x.IsWorksheet && !x.IsSample)
                .Select(x => x.Code);
            // Codes are added to the collection the query already holds, so any codes the base put
            // there stay in it.
            foreach (var certCode in certCodes)
            {
                query.CertificateCodes.Add(certCode);
            }

            query.DeviceId = epCertModel.Device.DeviceId;
        }
    }

    public class EpAccCertImportDataReader : ICertImportDataReader<CertificateImportSummary>
    {
        public Task<CertificateImportSummary> CreateCertSummary(CertificateRepoInfo certificateRepoInfo, CancellationToken cancellationToken)
        {
            if (certificateRepoInfo == null)
                throw new ArgumentNullException(nameof(certificateRepoInfo));

            // The data file path is taken from FilePaths, so FilePaths must be non-null; the other
            // values are passed through unchanged.
            return Task.FromResult<CertificateImportSummary>(new CertificateImportSummary(certificateRepoInfo.CertificateId,
                certificateRepoInfo.TimestampUtc, certificateRepoInfo.Finished,
                certificateRepoInfo.FilePaths.DataFilePath, certificateRepoInfo.Customer, certificateRepoInfo.Device, certificateRepoInfo.SecondaryDevices));
        }
    }
}

/*
 * Base pipeline that queries a certificate repository and turns each hit into an import summary
 * carrying opinions. QueryCertificatesAsync first lets a subclass rewrite the query, then asks the
 * documents reader for repository infos. For each info it builds a summary through the data reader
 * and attaches opinions, with all infos handled concurrently. It then passes the whole collection
 * through Filter. Subclasses can override AlterQuery, ExpressOpinion and Filter. The summary
 * classes hold certificate metadata, accumulate opinions, and in the generic form load certificate
 * data lazily.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Services.CertsRepository;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.Shared.Services.CertificateImport
{
    public abstract class CertificateImportService<TCertImportSummary> : ICertificateImportQueryService
        where TCertImportSummary : CertificateImportSummary
    {
        private readonly ICertImportDataReader<TCertImportSummary> _certImportDataReader;
        private readonly IServiceDocumentsReader _repositoryReader;
        private readonly IOpinionOverview<TCertImportSummary> _opinionOvierview;

        protected CertificateImportService(IServiceDocumentsReader repositoryReader,
            ICertImportDataReader<TCertImportSummary> certImportDataReader, IOpinionOverview<TCertImportSummary> opinionOvierview)
        {
            _repositoryReader = repositoryReader ?? throw new ArgumentNullException(nameof(repositoryReader));
            _certImportDataReader = certImportDataReader ?? throw new ArgumentNullException(nameof(certImportDataReader));
            _opinionOvierview = opinionOvierview ?? throw new ArgumentNullException(nameof(opinionOvierview));
        }

        public async Task<Result<IReadOnlyCollection<CertificateImportSummary>, IValidationState>> QueryCertificatesAsync(CertificateRepositoryQuery query,
            CancellationToken cancellationToken)
        {
            if (query == null) throw new ArgumentNullException(nameof(query));

            // The result is discarded and the same query instance goes to the reader, so an
            // override works by changing the query in place.
            await AlterQuery(query, cancellationToken).ConfigureAwait(true);

            // If the repository query fails, Bind and Map are skipped and the failure is returned
            // unchanged.
            return await (await _repositoryReader.QueryCertificateRepository(query, cancellationToken).ConfigureAwait(true))
                .Bind(async certRepoInfos =>
                {
                    return ValidationStateBuilder.Pure
                    (await Task.WhenAll(certRepoInfos.Select(async certRepoInfo =>
                    {
                        var certSummary = await _certImportDataReader.CreateCertSummary(certRepoInfo, cancellationToken).ConfigureAwait(true);
                        // Opinions are attached before the summary is returned, so Filter already
                        // sees HasErrorOpinions.
                        await ExpressOpinion(certSummary, cancellationToken).ConfigureAwait(false);

                        return certSummary;
                    })).ConfigureAwait(true));
                })
                .Map(Filter)
                .ConfigureAwait(true);
        }

        protected virtual Task AlterQuery(CertificateRepositoryQuery query, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        protected virtual async Task ExpressOpinion(TCertImportSummary certSummary, CancellationToken cancellationToken)
        {
            if (certSummary == null) throw new ArgumentNullException(nameof(certSummary));

            (await _opinionOvierview.ExpressSpecificOpinions(certSummary,
                opinion => new CertImportSummaryOpinion(Int32.MinValue, opinion.Severity, opinion.DebugMessage), cancellationToken).ConfigureAwait(false))
                .ToList().ForEach(certSummary.AddOpinion);
        }

        /// <summary>
        /// By default returns the collection unchanged.
        /// </summary>
        protected virtual IReadOnlyCollection<CertificateImportSummary> Filter(IReadOnlyCollection<CertificateImportSummary> queryResult)
        {
            return queryResult;
        }
    }

    public class CertificateImportSummary
    {
        /// <summary>
        /// Opinions wraps this live list read-only, so later additions show through views that were
        /// already handed out.
        /// </summary>
        private List<CertImportSummaryOpinion> _opinions = new List<CertImportSummaryOpinion>();

        public CertificateImportSummary(string certificateId, DateTime modifiedTimestamp, bool finished, string dataFilePath, CertificateCustomer customer,
            CertificateDevice device, IReadOnlyCollection<CertificateDevice> secondaryDevices)
        {
            // An empty string is rejected as well as null, both with ArgumentNullException.
            if (String.IsNullOrEmpty(certificateId))
            {
                throw new ArgumentNullException(nameof(certificateId));
            }

            if (String.IsNullOrEmpty(dataFilePath))
            {
                throw new ArgumentNullException(nameof(dataFilePath));
            }

            CertificateId = certificateId;
            ModifiedTimestamp = modifiedTimestamp;
            Finished = finished;
            DataFilePath = dataFilePath;
            Customer = customer;
            Device = device;
            SecondaryDevices = secondaryDevices;
        }

        public string CertificateId { get; }
        public DateTime ModifiedTimestamp { get; }
        public bool Finished { get; }
        public IReadOnlyCollection<CertImportSummaryOpinion> Opinions => _opinions.AsReadOnly();
        /// <summary>
        /// Starts false and is set only by AddOpinion.
        /// </summary>
        public bool HasErrorOpinions { get; private set; }
        public string DataFilePath { get; }
        public CertificateCustomer Customer { get; }
        public CertificateDevice Device { get; }
        public IReadOnlyCollection<CertificateDevice> SecondaryDevices { get; }

        public void AddOpinion(CertImportSummaryOpinion importSummaryOpinion)
        {
            if (importSummaryOpinion is null) throw new ArgumentNullException(nameof(importSummaryOpinion));

            _opinions.Add(importSummaryOpinion);

            // With |= a single Error opinion sets the flag for good, and later non-error opinions
            // cannot clear it.
            HasErrorOpinions |= importSummaryOpinion.Severity == OpinionSeverity.Error;
        }
    }

    public class CertificateImportSummary<T> : CertificateImportSummary
    {
        /// <summary>
        /// Lazy runs the factory on first access and returns the same task afterwards, so the data
        /// is loaded at most once per summary.
        /// </summary>
        private Lazy<Task<T>> _lazyCertData;

        public CertificateImportSummary(Func<Task<T>> certData, string certificateId, DateTime modifiedTimestamp,
            bool finished, string dataFilePath, CertificateCustomer customer, CertificateDevice device,
            IReadOnlyCollection<CertificateDevice> secondaryDevices) : base(certificateId, modifiedTimestamp, finished, dataFilePath, customer,
                device, secondaryDevices)
        {
            _lazyCertData = new Lazy<Task<T>>(certData ?? throw new ArgumentNullException(nameof(certData)));
        }

        /// <summary>
        /// The first read of this property starts the load.
        /// </summary>
        public Task<T> CertificateData => _lazyCertData.Value;
    }
}

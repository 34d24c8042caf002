/*
 * Holds, for one certificate, data loaded lazily from its document: the document info with its
 * main data file path, the parsed tests, the weight sets and a weight-set provider built from
 * them. It also stores test setups per stage in two separate maps, one for checks and one for
 * regular loads. Each loader stores its result in a field on first success and returns that field
 * afterwards. Exceptions inside the loaders are swallowed, leaving the field unset so the next
 * call tries again. GetTests and GetWeightSets both go through GetDocPath and return empty results
 * when the data file is not on disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.EP.Domain.WeightSets;
using PRIRONOR.Certificates.EP.Services.AccImport.Weightsets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.TD.Contracts.Documents;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Services.AccImport.Impl
{
    internal class ImportCertificateCacheImpl : IImportCertificateCache
    {
        private readonly string _certificateId;
        private CertificateDocumentInfo _docInfo;
        private DataXml.AccTests _accTests;
        /// <summary>
        /// The nullable tuple lets a not-yet-loaded state differ from a loaded result.
        /// </summary>
        private (IEnumerable<WeightSetEntity> WeightSets, bool UseMiraCal)? _weightSets;
        private IWeightSetsProvider _wsProvider;
        private readonly IServiceDocumentRepositoryService _documentRepositoryService;
        private readonly IAccTestsLoadService _accTestsLoadService;
        private readonly IServiceDocumentWeightSetReadService _weightSetReadService;
        private readonly IDomainEventDispatcherFactory _dispatcherFactory;
        private readonly IDomainEventDispatcher _domainEventDispatcher;
        private readonly ITypeMapper _typeMapper;

        private Dictionary<CertificateStage, AccTestSetups> _accTestSetups =
            new Dictionary<CertificateStage, AccTestSetups>();

        private Dictionary<CertificateStage, AccTestSetups> _checkAccTestSetups =
            new Dictionary<CertificateStage, AccTestSetups>();

        public ImportCertificateCacheImpl(string certificateId,
            IServiceDocumentRepositoryService documentRepositoryService,
            IAccTestsLoadService accTestsLoadService,
            IServiceDocumentWeightSetReadService weightSetReadService,
            IDomainEventDispatcherFactory dispatcherFactory,
            ITypeMapper typeMapper)
        {
            if (string.IsNullOrWhiteSpace(certificateId))
            {
                throw new ArgumentNullException(nameof(certificateId));
            }

            _certificateId = certificateId;
            
            _documentRepositoryService = documentRepositoryService ??
                                       throw new ArgumentNullException(nameof(documentRepositoryService));
            _accTestsLoadService =
                accTestsLoadService ?? throw new ArgumentNullException(nameof(accTestsLoadService));
            _weightSetReadService = weightSetReadService ??
                                  throw new ArgumentNullException(nameof(weightSetReadService));

            _dispatcherFactory = dispatcherFactory ?? throw new ArgumentNullException(nameof(dispatcherFactory));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            // One dispatcher is created per cache and handed to every provider built in
            // GetWeightSetsProvider, with SuppressEvents set before any provider uses it.
            _domainEventDispatcher = _dispatcherFactory.CreateEventDispatcher();
            _domainEventDispatcher.SuppressEvents = true;
        }

        /// <summary>
        /// Fetches the document info only until it has been obtained once; if the lookup throws,
        /// the path is null and the next call retries.
        /// </summary>
        public string GetDocPath()
        {
            try
            {
                if (_docInfo == null)
                {
                    _docInfo = _documentRepositoryService.GetDocumentInfo(_certificateId);
                }
            }
            catch
            {
                // ignored
            }

            return _docInfo?.FilesInfo?.MainDataFilePath;
        }

        public DataXml.AccTests GetTests()
        {
            var docPath = GetDocPath();
            // A missing file gives null even when tests were parsed earlier, because this check
            // runs before the cached value is returned.
            if (string.IsNullOrWhiteSpace(docPath) || !File.Exists(docPath))
            {
                return null;
            }

            try
            {
                if (_accTests == null)
                {
                    _accTests = _accTestsLoadService.ExtractAccTests(GetDocPath());
                }
            }
            catch
            {
                // ignored
            }

            return _accTests;
        }

        /// <summary>
        /// Builds the provider once, setting the imported weight sets first and then the UseCmv
        /// flag from the parsed tests. The field is assigned only after both awaits and only if it
        /// is still null, so a provider finished first by an overlapping call is kept. Any
        /// exception leaves the field as it was, and the method returns that field, which may be
        /// null.
        /// </summary>
        public async Task<IWeightSetsProvider> GetWeightSetsProvider(CancellationToken cancellationToken)
        {
            try
            {
                if (_wsProvider == null)
                {
                    var wsProvider = new ImportedWeightSetProvider(_domainEventDispatcher, _typeMapper);

                    var useMiraCal = GetTests().UseCmv;

                    await wsProvider.SetImportedWeightSets(GetWeightSets().WeightSets, true, cancellationToken)
                        .ConfigureAwait(true);
                    await wsProvider.SetUseCmvAsync(useMiraCal, cancellationToken).ConfigureAwait(true);

                    if (_wsProvider == null)
                    {
                        _wsProvider = wsProvider;
                    }
                }
            }
            catch
            {
                // ignored
            }

            return _wsProvider;
        }

        /// <summary>
        /// Returns (null, false) when the data file is missing; otherwise returns the tuple read
        /// from the document, which is read once and then kept.
        /// </summary>
        public (IEnumerable<WeightSetEntity> WeightSets, bool UseMiraCal) GetWeightSets()
        {
            var docPath = GetDocPath();
            if (string.IsNullOrWhiteSpace(docPath) || !File.Exists(docPath))
            {
                return (null, false);
            }

            try
            {
                if (_weightSets == null)
                {
                    var ws = _weightSetReadService.ImportWeightsetsFromDocument(docPath);

                    _weightSets = ws;
                }
            }
            catch
            {
                // ignored
            }

            return _weightSets.Value;
        }

        /// <summary>
        /// Setups are held per stage, and setting a stage again replaces the earlier value.
        /// </summary>
        public void SetTestSetup(AccTestSetups setups, CertificateStage stage)
        {
            _accTestSetups[stage] = setups;
        }

        public AccTestSetups GetTestSetup(CertificateStage stage)
        {
            if (!_accTestSetups.ContainsKey(stage))
            {
                return null;
            }

            return _accTestSetups[stage];
        }

        /// <summary>
        /// Reads only the check map, so GetTestSetup and CheckTestSetup never see each other's
        /// entries.
        /// </summary>
        public AccTestSetups CheckTestSetup(CertificateStage stage)
        {
            if (!_checkAccTestSetups.ContainsKey(stage))
            {
                return null;
            }

            return _checkAccTestSetups[stage];
        }

        public void SetCheckTestSetup(AccTestSetups setups, CertificateStage stage)
        {
            _checkAccTestSetups[stage] = setups;
        }
    }
}

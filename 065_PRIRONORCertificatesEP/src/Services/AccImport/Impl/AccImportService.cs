/*
 * Builds the imported test setups (repeatability, eccentricity, linearity and sensitivity) for one
 * certificate and stage, and keeps them in a per-certificate cache. Both public methods run
 * LoadTestSetupsInternal. It first asks the cache for a stored result. Otherwise it reads the
 * parsed test data, picks a weight-set provider, maps each test kind through the mapper, and
 * filters each kind through the validators registered for it. Sensitivity setups are not mapped on
 * their own but are derived from the filtered linearity tests. The check flag chooses both the
 * weight-set source and which cache slot is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Domain.Validators;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.EP.Services.AccImport.Impl
{
    internal class AccImportService : IAccImportService
    {
        private readonly IImportCertificateCacheFactory _cacheFactory;
        /// <summary>
        /// Each test kind has a collection of validators, and a mapped test is kept only if all of
        /// them accept it, so an empty collection keeps every test.
        /// </summary>
        private readonly IEnumerable<ITestSetupValidator<RepeatabilityTestSetupDto>> _repeatabilityTestSetupValidator;
        private readonly IEnumerable<ITestSetupValidator<LinearityTestSetupDto>> _linearityTestSetupValidator;
        private readonly IEnumerable<ITestSetupValidator<EccentricityTestSetupDto>> _eccentricityTestSetupValidator;
        private readonly ICertificateWeightSetsRepository _certificateWeightSetsRepository;
        private readonly IAccTestsMapper _testsMapper;


        public AccImportService(IImportCertificateCacheFactory cacheFactory,
            IEnumerable<ITestSetupValidator<RepeatabilityTestSetupDto>> repeatabilityTestSetupValidator,
            IEnumerable<ITestSetupValidator<LinearityTestSetupDto>> linearityTestSetupValidator,
            IEnumerable<ITestSetupValidator<EccentricityTestSetupDto>> eccentricityTestSetupValidator,
            ICertificateWeightSetsRepository certificateWeightSetsRepository,
            IAccTestsMapper testsMapper)
        {
            _cacheFactory = cacheFactory ?? throw new ArgumentNullException(nameof(cacheFactory));
            _repeatabilityTestSetupValidator = repeatabilityTestSetupValidator ??
                                             throw new ArgumentNullException(nameof(repeatabilityTestSetupValidator));
            _linearityTestSetupValidator = linearityTestSetupValidator ??
                                         throw new ArgumentNullException(nameof(linearityTestSetupValidator));
            _eccentricityTestSetupValidator = eccentricityTestSetupValidator ??
                                            throw new ArgumentNullException(nameof(eccentricityTestSetupValidator));
            _certificateWeightSetsRepository = certificateWeightSetsRepository ??
                                               throw new ArgumentNullException(nameof(certificateWeightSetsRepository));
            _testsMapper = testsMapper ?? throw new ArgumentNullException(nameof(testsMapper));
        }

        /// <summary>
        /// The cache is consulted first, so a stored result for this stage returns without touching
        /// the data file or the mapper. The check path writes both the check slot and the regular
        /// slot, so a later LoadTestSetups for the same stage returns what a check produced.
        /// </summary>
        private async Task<AccTestSetups> LoadTestSetupsInternal(string accCertificateId,
            CertificateStage certificateStage,
            bool check,
            CancellationToken cancellationToken)
        {
            // An empty id also throws ArgumentNullException, not only null.
            if (string.IsNullOrEmpty(accCertificateId))
            {
                throw new ArgumentNullException(nameof(accCertificateId));
            }

            var importCache = _cacheFactory.CreateImportCertificateCache(accCertificateId);
            var cachedTestSetups = check
                ? importCache.CheckTestSetup(certificateStage)
                : importCache.GetTestSetup(certificateStage);

            if (cachedTestSetups != null)
            {
                return cachedTestSetups;
            }

            // GetTests can return null when the data file is missing, in which case the load
            // fails with an InvalidOperationException.
            var accTestStruct = importCache.GetTests();
            if (accTestStruct == null)
            {
                throw new InvalidOperationException($"No test data was found for certificate '{accCertificateId}'.");
            }
            // A changeover certificate yields an empty setup set that is never cached, so each
            // call reads the tests again and returns empty again.
            if (accTestStruct.Changeover)
            {
                return new AccTestSetups();
            }

            // The check path uses the weight sets imported from the certificate document, held by
            // the cache; the regular path uses the certificate's weight sets from the repository.
            var wsProvider = check
                ? await importCache.GetWeightSetsProvider(cancellationToken).ConfigureAwait(true)
                : (await _certificateWeightSetsRepository.GetCertificateWeightSets(cancellationToken)
                    .ConfigureAwait(true)).Value;

            var mappedLinearityTests = await _testsMapper
                .MapTests<LinearityTestSetupDto>(accTestStruct, certificateStage, wsProvider, cancellationToken)
                .ConfigureAwait(true);

            // This is a deferred query: filtering runs only when it is enumerated, and it feeds
            // both LinearityTests and the derived sensitivity setups.
            var linearityTests = mappedLinearityTests
                // Process only valid tests
                .Where(test => _linearityTestSetupValidator.All(v => v.TestIsValid(test)));

            var setups = new AccTestSetups();

            setups.RepeatabilityTests
                .Add((await _testsMapper
                        .MapTests<RepeatabilityTestSetupDto>(accTestStruct, certificateStage, wsProvider,
                            cancellationToken)
                        .ConfigureAwait(true))
                    .Where(test => _repeatabilityTestSetupValidator.All(v => v.TestIsValid(test))));

            setups.EccentricityTests
                .Add((await _testsMapper
                        .MapTests<EccentricityTestSetupDto>(accTestStruct, certificateStage, wsProvider,
                            cancellationToken)
                        .ConfigureAwait(true))
                    .Where(test => _eccentricityTestSetupValidator.All(v => v.TestIsValid(test))));

            setups.LinearityTests.Add(linearityTests);
            // Sensitivity is built from the already filtered linearity tests, so a linearity test
            // rejected by a validator produces no sensitivity setup either.
            setups.SensitivityTests.Add(MapSensitivityFromLinearity(linearityTests));

            cachedTestSetups = setups;
            if (check)
            {
                importCache.SetCheckTestSetup(cachedTestSetups, certificateStage);
            }

            importCache.SetTestSetup(cachedTestSetups, certificateStage);

            return cachedTestSetups;
        }

        /// <summary>
        /// For each linearity test, takes the point with the highest original reading and copies
        /// its tare, reading and test load into a sensitivity setup with the same ids, marked as
        /// imported. For readings 10, 50 and 20, the point reading 50 is chosen, and a test with no
        /// points is skipped. The iterator is lazy, so nothing runs until the result is enumerated.
        /// </summary>
        private static IEnumerable<SensitivityTestSetupDto> MapSensitivityFromLinearity(
            IEnumerable<LinearityTestSetupDto> linearityTests)
        {
            foreach (var t in linearityTests)
            {
                var point =
                    t.Points.OrderByDescending(x => x.Reading.Value.OriginalValue).FirstOrDefault();

                if (point == null)
                {
                    continue;
                }

                yield return new SensitivityTestSetupDto
                {
                    CertificateId = t.CertificateId,
                    Id = t.Id,
                    Source = TestSource.Import,
                    Point = new LinearityTestSetupPointDto
                    {
                        Tare = point.Tare,
                        Reading = point.Reading,
                        TestLoad = point.TestLoad
                    }
                };
            }
        }

        /// <summary>
        /// Check mode reads the check cache slot and uses the weight sets read from the document
        /// itself.
        /// </summary>
        public Task<AccTestSetups> CheckTestSetups(string accCertificateId,
            CertificateStage certificateStage,
            CancellationToken cancellationToken)
        {
            return LoadTestSetupsInternal(accCertificateId, certificateStage, true, cancellationToken);
        }

        /// <summary>
        /// Regular mode reads the regular cache slot and uses the repository's weight sets.
        /// </summary>
        public Task<AccTestSetups> LoadTestSetups(string accCertificateId,
            CertificateStage certificateStage,
            CancellationToken cancellationToken)
        {
            return LoadTestSetupsInternal(accCertificateId, certificateStage, false, cancellationToken);
        }
    }
}

/*
 * Creates a static test for the stage, lane and conveyor in the request, unless one already exists
 * for that id. Handle builds the id and checks whether it exists; AddNewSEOITest then reads the
 * method selection, builds the aggregate with the injected services and, when a setup candidate is
 * found, applies it before saving. The setup is copied from the As Found test of the same lane and
 * conveyor, or taken from spec data when no such test is returned. CreateTestSetupCandidate then
 * fits the load list to the test-point count, and for MID it mirrors the list.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.SpecData;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.CreateSEOITest
{
    public class CreateSEOITestCommandHandler : IRequestHandler<CreateSEOITestCommand, Result<Unit, IValidationState>>
    {
        private ISEOITestRepository _sEOITestRepository;
        private IAwiccStaticToleranceService _toleranceService;
        private IAWIIndicationService _indicationService;
        private IDeviceSettingsService _deviceSettingsService;
        private IMethodSelectionReadModelRepository _methodSelectionReadModelRepository;
        private ITestLoadSeriesService _testLoadSeriesService;
        private readonly IAwiccSpecDataService _specDataService;

        public CreateSEOITestCommandHandler(
            ISEOITestRepository sEOITestRepository,
            IAwiccStaticToleranceService tolernaceService,
            IAWIIndicationService indicationService,
            IDeviceSettingsService deviceSettingsService,
            IMethodSelectionReadModelRepository methodSelectionRepository,
            ITestLoadSeriesService testLoadSeriesService,
            IAwiccSpecDataService specDataService)
        {
            _sEOITestRepository = sEOITestRepository ?? throw new ArgumentNullException(nameof(sEOITestRepository));
            _toleranceService = tolernaceService ?? throw new ArgumentNullException(nameof(tolernaceService));
            _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _methodSelectionReadModelRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
            _testLoadSeriesService = testLoadSeriesService ?? throw new ArgumentNullException(nameof(testLoadSeriesService));
            _specDataService = specDataService ?? throw new ArgumentNullException(nameof(specDataService));
        }

        /// <summary>
        /// The device settings are awaited before the null check, so they are requested even for a
        /// null request; their result is not used here.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(CreateSEOITestCommand request, CancellationToken cancellationToken)
        {
            //Call for initialization
            await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);

            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // A failed id or existence check short-circuits the chain; when the test exists, true
            // is passed to AddNewSEOITest, which then leaves the stored test unchanged.
            return await
                StaticTestId.Create(request.State.Stage, request.State.LaneNumber, request.State.ConveyorNumber)
                .Bind(certId => _sEOITestRepository.ExistsAsync(certId, cancellationToken))
                .Bind(exists => AddNewSEOITest(request, exists, cancellationToken))
                .AsUnit().ConfigureAwait(false);
        }

        private async Task<Result<Unit, IValidationState>> AddNewSEOITest(CreateSEOITestCommand request, bool testExists, CancellationToken cancellationToken)
        {
            // An existing test is not overwritten: the method returns
            // ValidationStateBuilder.Pure() as unit without reading the method selection or
            // touching the repository.
            if (testExists)
            {
                return ValidationStateBuilder.Pure().AsUnit();
            }

            var methodSelection = await _methodSelectionReadModelRepository.GetReadModelAsync(cancellationToken).ConfigureAwait(false);

            // The MID flag from the method selection decides whether CreateTestSetupCandidate
            // mirrors the candidate's load list.
            var setupCandidate = await CreateSetupCandidate(request, methodSelection.Services.MID, cancellationToken).ConfigureAwait(false);

            // Create takes the stage from the request, while the candidate may come from the As
            // Found test. SetSetupData runs only for a non-null candidate, and the save passes
            // true where the confirm handler passes false.
            return await SEOITest.Create(request.State.ConveyorNumber,
                request.State.LaneNumber,
                request.State.Stage,
                methodSelection.Tolerances.ToAwiccToleranceName(),
                methodSelection.Services.LegalCertification,
                methodSelection.Services.LegalVerification,
                methodSelection.Services.MID,
                _toleranceService,
                _indicationService,
                _testLoadSeriesService,
                _deviceSettingsService)
                .CheckIf(setupCandidate != null, test => test.SetSetupData(setupCandidate,
                    _deviceSettingsService,
                    _toleranceService,
                    methodSelection.Tolerances.ToAwiccToleranceName(),
                    methodSelection.Services.LegalVerification,
                    methodSelection.Services.LegalCertification,
                    _indicationService,
                    _testLoadSeriesService))
                .Bind(test => _sEOITestRepository.AddOrUpdateElementAsync(test, cancellationToken, true))
                .AsUnit().ConfigureAwait(false);
        }

        /// <summary>
        /// Returns null when the lookup chain fails, because Tap then never runs and candidate
        /// keeps its initial value; the caller then skips SetSetupData.
        /// </summary>
        private async Task<SEOITestSetupCandidate> CreateSetupCandidate(CreateSEOITestCommand request, bool isMID, CancellationToken cancellationToken)
        {
            SEOITestSetupCandidate candidate = null;
            // The As Found stage is used whatever stage the request names, so other stages start
            // from the As Found test's setup when one is stored.
            await StaticTestId.Create(NorreRo.Common.Domain.Common.ValueObjects.CertificateStage.AsFound, request.State.LaneNumber, request.State.ConveyorNumber)
                .Bind(id => _sEOITestRepository.GetAsync(id, cancellationToken))
                .Tap(async test =>
                {
                    // A null test falls back to spec data; otherwise the stored setup's test-point
                    // count and loads, with their positions and weight ids, are copied.
                    candidate = test == null ?
                        await GetFromSpecData(request, isMID, cancellationToken).ConfigureAwait(false) :
                        CreateTestSetupCandidate(test.Setup.NumberOfTestPoints, test.Setup.TestLoadList.Select(x => CreateTestLoadCandidate((decimal)x.Value, x.Position, x.WeightIds)).ToList().AsReadOnly(), isMID);
                }).ConfigureAwait(false);

            return candidate;
        }

        private async Task<SEOITestSetupCandidate> GetFromSpecData(CreateSEOITestCommand request, bool isMID, CancellationToken cancellationToken)
        {
            // Spec data carries no weight ids, so loads built from it get an empty weight array;
            // when there is no spec data, the candidate is null.
            var specData = await _specDataService.GetSEOIAsync(request.State.LaneNumber, request.State.ConveyorNumber, cancellationToken).ConfigureAwait(false);

            return specData != null ? CreateTestSetupCandidate(specData.NumberOfTestPoints, specData.TestLoadList.Select(x => CreateTestLoadCandidate(x.Value, x.Position, null)).ToList().AsReadOnly(), isMID) : null;
        }

        private static SEOITestSetupCandidate CreateTestSetupCandidate(int numberOfTestPoints, IReadOnlyCollection<SEOITestLoadCandidate> testLoadList, bool isMID)
        {
            var temporalSetupCandidate = new SEOITestSetupCandidate
            {
                NumberOfTestPoints = numberOfTestPoints,
                TestLoadList = testLoadList,
            };

            // For MID, a list whose count differs from SEOITestSetup.GetMIDTestPointsNumber is
            // extended downward: entries from index NumberOfTestPoints - 2 back to 0 are appended
            // as copies. With 4 test points and loads A, B, C, D, the list becomes A, B, C, D, C,
            // B, A, and the new entries get positions 5, 6 and 7.
            if (isMID)
            {
                var tempTestLoadList = temporalSetupCandidate.TestLoadList.ToList();
                if (temporalSetupCandidate.TestLoadList.Count != SEOITestSetup.GetMIDTestPointsNumber(temporalSetupCandidate.NumberOfTestPoints))
                {
                    // tempTestLoadList[i] needs at least NumberOfTestPoints - 1 entries or the
                    // indexer throws; with one test point the loop does not run.
                    for (int i = temporalSetupCandidate.NumberOfTestPoints - 2; i >= 0; i--)
                    {
                        var reversedTestLoad = new SEOITestLoadCandidate
                        {
                            Position = tempTestLoadList.Count + 1, //Position needs to be incremental. Duplicates are not allowed,
                            TestLoad = new TestLoadDto
                            {
                                TestLoad = tempTestLoadList[i].TestLoad.TestLoad,
                                UsedWeights = tempTestLoadList[i].TestLoad.UsedWeights
                            }
                        };

                        tempTestLoadList.Add(reversedTestLoad);
                    }
                    temporalSetupCandidate.TestLoadList = tempTestLoadList;
                }
            }
            else if (temporalSetupCandidate.NumberOfTestPoints != temporalSetupCandidate.TestLoadList.Count)
            {
                // Non-MID lists are cut to the first NumberOfTestPoints entries; a shorter list
                // stays as it is because Take stops at the end.
                temporalSetupCandidate.TestLoadList = temporalSetupCandidate.TestLoadList.Take(temporalSetupCandidate.NumberOfTestPoints).ToList();
            }
            return temporalSetupCandidate;
        }

        /// <summary>
        /// Wraps the decimal value in Numeric and then RangedNumeric; a null weight id collection
        /// becomes an empty array, otherwise the ids are copied into a new array.
        /// </summary>
        private static SEOITestLoadCandidate CreateTestLoadCandidate(decimal testLoadValue, int position, IReadOnlyCollection<Shared.Types.WeightId> weightIds)
        {
            var loadToCreate = new SEOITestLoadCandidate
            {
                Position = position,
            };

            loadToCreate.TestLoad = new TestLoadDto
            {
                TestLoad = Shared.Types.RangedNumeric.Create(Shared.Types.Numeric.Create(testLoadValue)),
                UsedWeights = weightIds is null ? Array.Empty<Shared.Types.WeightId>() : weightIds.ToArray()
            };

            return loadToCreate;
        }
    }
}

/*
 * Creates a dynamic repeatability test for a certificate test id only when the repository holds
 * none for that id, leaving an existing test untouched. Handle checks the id and the repository,
 * and AddNewDynamicRepeatabilityTest builds a setup candidate. For an AsLeft stage it carries
 * values over from the matching AsFound test; otherwise CreateCandidateForNotExistedAsFound
 * derives them from spec data and tolerance services. CreateSetupCandidate maps the initial setup
 * read model and then overwrites the tolerance, weighing count, conveyor and MID fields. The
 * candidate gets default results, is turned into a DynamicRepeatabilityTest aggregate, has its
 * results recalculated and is stored.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.SpecData;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.Contracts;
using PRIRONOR.TypeMapping;
using NorreRo.Common.Domain.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.CreateTest
{
    /// <summary>
    /// MediatR handler whose success value is Unit, so callers learn only whether the id was valid
    /// and the lookup succeeded, not whether a new test was created.
    /// </summary>
    public class CreateDynamicRepeatabilityTestCommandHandler : IRequestHandler<CreateDynamicRepeatabilityTestCommand, Result<Unit, IValidationState>>
    {
        private readonly IDynamicTestInitialSetupDataReadModelRepository _dynamicTestInitialSetupDataReadModelRepository;
        private readonly IDynamicRepeatabilityTestRepository _dynamicRepeatabilityTestRepository;
        private readonly IAwiccToleranceService _awiccToleranceService;
        private readonly IDynamicNumberOfWeighingsService _dynamicNumberOfWeighingsService;
        private readonly IDeviceSettingsService _deviceSettingsService;
        private readonly IAWIIndicationService _dynamicReproducibilityIndicationService;
        private readonly IDynamicRepeatabilityCalculationsService _dynamicRepeatabilityCalculationsService;
        private readonly IMIDOptionsRepository _mIDOptionsRepository;
        private readonly IAwiccSpecDataService _specDataService;
        private readonly ITypeMapper _mapper;

        /// <summary>
        /// Every dependency is required; a null argument throws ArgumentNullException at
        /// construction rather than failing later inside Handle.
        /// </summary>
        public CreateDynamicRepeatabilityTestCommandHandler(
            IDynamicTestInitialSetupDataReadModelRepository dynamicTestInitialSetupDataReadModelRepository,
            IDeviceSettingsService deviceSettingsService,
            IDynamicRepeatabilityTestRepository dynamicRepeatabilityTestRepository,
            ITypeMapper typeMapper,
            IAwiccToleranceService awiccToleranceService,
            IDynamicNumberOfWeighingsService dynamicNumberOfWeighingsService,
            IAWIIndicationService dynamicReproducibilityIndicationService,
            IDynamicRepeatabilityCalculationsService dynamicRepeatabilityCalculationsService,
            IMIDOptionsRepository mIDOptionsRepository,
            IAwiccSpecDataService specDataService)
        {
            _dynamicTestInitialSetupDataReadModelRepository = dynamicTestInitialSetupDataReadModelRepository ?? throw new ArgumentNullException(nameof(dynamicTestInitialSetupDataReadModelRepository));
            _dynamicRepeatabilityTestRepository = dynamicRepeatabilityTestRepository ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityTestRepository));
            _mapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _awiccToleranceService = awiccToleranceService ?? throw new ArgumentNullException(nameof(awiccToleranceService));
            _dynamicReproducibilityIndicationService = dynamicReproducibilityIndicationService ?? throw new ArgumentNullException(nameof(dynamicReproducibilityIndicationService));
            _dynamicNumberOfWeighingsService = dynamicNumberOfWeighingsService ?? throw new ArgumentNullException(nameof(dynamicNumberOfWeighingsService));
            _dynamicRepeatabilityCalculationsService = dynamicRepeatabilityCalculationsService ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityCalculationsService));
            _specDataService = specDataService ?? throw new ArgumentNullException(nameof(specDataService));
            _mIDOptionsRepository = mIDOptionsRepository ?? throw new ArgumentNullException(nameof(mIDOptionsRepository));
        }

        public Task<Result<Unit, IValidationState>> Handle(CreateDynamicRepeatabilityTestCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // CertificateTestId.Create yields a Result, so an invalid stage, article, lane or
            // conveyor stops the chain and comes back as a failed validation state without
            // touching the repository.
            return CertificateTestId.Create(request.CertificateTestId.Stage, request.CertificateTestId.ArticleId, request.CertificateTestId.LaneNumber, request.CertificateTestId.ConveyorNumber)
                .Bind(certId =>
                    {
                        var testResult = _dynamicRepeatabilityTestRepository
                            .GetAsync(certId, cancellationToken)
                            .Tap(async test =>
                            {
                                // A null test with a successful lookup means nothing is stored
                                // yet; an existing test is never overwritten here, so repeating
                                // the command is harmless.
                                if (test == null)
                                {
                                    await AddNewDynamicRepeatabilityTest(certId, cancellationToken).ConfigureAwait(false);
                                }
                            });
                        return testResult;
                    })
                .AsUnit();
        }

        /// <summary>
        /// Builds, initialises and persists a new test; if no setup candidate can be produced, it
        /// returns without storing anything.
        /// </summary>
        private async Task AddNewDynamicRepeatabilityTest(CertificateTestId certId, CancellationToken cancellationToken)
        {
            // Setup data is read for this stage, article, conveyor and lane under the DREP test
            // name, and it feeds every later step.
            DynamicTestInitialSetupDataReadModel initialSetupData = await _dynamicTestInitialSetupDataReadModelRepository
                .GetInitialSetupData(
                    certId.Stage.Name,
                    certId.ArticleId,
                    certId.ConveyorNumber,
                    certId.LaneNumber,
                    AwiccTestName.DREP.Name,
                    cancellationToken)
                .ConfigureAwait(false);

            // Stays null when no candidate can be built, which skips creation at the end of the
            // method.
            DynamicRepeatabilityTestSetupCandidate setupCandidate = null;
            if (certId.Stage == CertificateStage.AsLeft)
            {
                // For AsLeft the AsFound test with the same article, lane and conveyor is looked
                // up; if that lookup itself fails, Tap is skipped, setupCandidate stays null and
                // no test is stored.
                await (await _dynamicRepeatabilityTestRepository.GetAsync(certId.ForStage(CertificateStage.AsFound), cancellationToken).ConfigureAwait(false))
                    .Tap(async (DynamicRepeatabilityTest previousTest) =>
                    {
                        if (previousTest != null)
                        {
                            // By default the AsFound limits are reused unchanged, which is what
                            // happens for a custom tolerance.
                            decimal? tolerance = previousTest.Setup.MPESystematicError;
                            decimal? stdTolerance = previousTest.Setup.MPEStandardDeviation;
                            // For a standard tolerance the limits are recomputed from the current
                            // setup data instead of being copied from AsFound.
                            if (initialSetupData.AwiccStandardTolerance != AwiccTolerance.CustomTolerance.Name)
                            {
                                decimal? eValue = await _deviceSettingsService.GetConveyorEValueForWeight(certId.ConveyorNumber, initialSetupData.NominalNetWeight, cancellationToken).ConfigureAwait(false);

                                var toleranceResult = _awiccToleranceService
                                    .GetTolerance(initialSetupData.AutomaticWeighingClass, initialSetupData.AwiccStandardTolerance, initialSetupData.AutomaticWeighingType,
                                        initialSetupData.NominalNetWeight, initialSetupData.NominalGrossWeight, eValue);

                                // The standard deviation limit is replaced whatever the outcome
                                // below, while the systematic error limit is replaced only on
                                // success and otherwise keeps the AsFound value.
                                stdTolerance = await _awiccToleranceService.GetStandardDeviationTolerance(initialSetupData.NominalNetWeight, initialSetupData.AwiccStandardTolerance, cancellationToken).ConfigureAwait(false);

                                if (toleranceResult.IsSuccess)
                                {
                                    tolerance = toleranceResult.Value;
                                }
                            }

                            // The weighing count and MID limit always come from the AsFound setup,
                            // even when the tolerances were recomputed.
                            setupCandidate = CreateSetupCandidate(
                                initialSetupData,
                                certId,
                                tolerance,
                                previousTest.Setup.NumberOfRepeatingWeighings,
                                stdTolerance,
                                previousTest.Setup.MIDMPE);
                        }
                        else
                        {
                            // With no AsFound test to copy from, AsLeft falls back to the same
                            // derivation as a first stage.
                            setupCandidate = await CreateCandidateForNotExistedAsFound(certId, initialSetupData, cancellationToken).ConfigureAwait(false);
                        }
                    }).ConfigureAwait(false);
            }
            else
            {
                // Any stage other than AsLeft always derives its setup from scratch.
                setupCandidate = await CreateCandidateForNotExistedAsFound(certId, initialSetupData, cancellationToken).ConfigureAwait(false);
            }

            if (setupCandidate != null)
            {
                var testCandidate = new DynamicRepeatabilityTestCandidate { Execution = new DynamicRepeatabilityTestExecutionCandidate() };
                // Initial results start as Passed for each check whose limit is known and NA
                // otherwise; for example, a null MIDMPE makes MIDResult NA. The infeed and outfeed
                // belt speed results always start as Passed.
                testCandidate.Result = new DynamicRepeatabilityTestResultsCandidate
                {
                    Result = setupCandidate.MPESystematicError.HasValue ? TestResult.Passed.Name : TestResult.NA.Name,
                    SystematicErrorResult = setupCandidate.MPESystematicError.HasValue ? TestResult.Passed.Name : TestResult.NA.Name,
                    StandardDeviationResult = setupCandidate.MPEStandardDeviation.HasValue ? TestResult.Passed.Name : TestResult.NA.Name,
                    MinMaxResult = setupCandidate.MPESystematicError.HasValue ? TestResult.Passed.Name : TestResult.NA.Name,
                    MIDResult = setupCandidate.MIDMPE.HasValue ? TestResult.Passed.Name : TestResult.NA.Name,
                    BeltSpeedDeviationResult = !setupCandidate.ConfiguredBeltSpeed.HasValue ? TestResult.NA.Name : TestResult.Passed.Name,
                    InfeedBeltSpeedDeviationResult = TestResult.Passed.Name,
                    OutfeedBeltSpeedDeviationResult = TestResult.Passed.Name
                };
                // The id and setup are set after the results because the aggregate factory below
                // reads the whole candidate.
                testCandidate.TestId = certId;
                testCandidate.Setup = setupCandidate;
                // The chain runs in order: check other conveyors, parse the weighing type, parse
                // the tolerance standard, create the aggregate, recalculate and save. Any failed
                // step skips all later ones, so the Check save runs only for a fully built
                // aggregate, which remains the chain's value.
                await _dynamicRepeatabilityTestRepository.IsTestedOnOtherConveyors(testCandidate.TestId, cancellationToken)
                    .Bind((bool otherConveyorTested) =>
                    {
                        // The read model holds the weighing type and tolerance as names; they must
                        // parse into value objects before the aggregate can be created.
                        return AutomaticWeighingType.Create(initialSetupData.AutomaticWeighingType)
                        .Bind((AutomaticWeighingType weighingType) =>
                        {
                            return AwiccTolerance.Create(initialSetupData.AwiccStandardTolerance)
                                    .Bind((AwiccTolerance awiccTolerance) =>
                                    {
                                        // Whether another conveyor was already tested and whether
                                        // the tolerance type changed are passed through to the
                                        // factory, which also receives the device, weighing count,
                                        // tolerance and indication services.
                                        return DynamicRepeatabilityTest.Create(testCandidate, weighingType, awiccTolerance, initialSetupData.ToleranceTypeChanged,
                                            otherConveyorTested, _deviceSettingsService, _dynamicNumberOfWeighingsService, _awiccToleranceService, _dynamicReproducibilityIndicationService)
                                                 .Tap(test =>
                                                 {
                                                     // Results are recalculated before saving so the
                                                     // stored test holds computed values rather than only
                                                     // the defaults set above.
                                                     test.RecalculateResults(_dynamicRepeatabilityCalculationsService, weighingType, initialSetupData.ConfiguredBeltSpeed);
                                                 });
                                    });
                        });
                    })
                    .Check(test => _dynamicRepeatabilityTestRepository.AddOrUpdateElementAsync(test, cancellationToken))
                    .ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Derives a setup from spec data and services when no AsFound test exists; it returns null
        /// only when a standard tolerance cannot be calculated.
        /// </summary>
        private async Task<DynamicRepeatabilityTestSetupCandidate> CreateCandidateForNotExistedAsFound(CertificateTestId certId, DynamicTestInitialSetupDataReadModel initialSetupData, CancellationToken cancellationToken)
        {
            // Spec data for the article, lane and conveyor may be null; it can supply both the
            // weighing count and a custom tolerance.
            var decimalNumberOfWeighings = await _specDataService.GetDynamicRepeatibilityAsync(certId.ArticleId, certId.LaneNumber, certId.ConveyorNumber, cancellationToken).ConfigureAwait(false);
            // Without spec data the count is the minimum for the tolerance standard, weighing type
            // and nominal gross weight; with spec data its stored count is used as is.
            var numberOfRepeatedWeighings = decimalNumberOfWeighings == null ? _dynamicNumberOfWeighingsService.GetRepeatabilityMinimumNumberOfTests(initialSetupData.AwiccStandardTolerance, initialSetupData.AutomaticWeighingType, initialSetupData.NominalGrossWeight) : decimalNumberOfWeighings.NumberOrRepeatedWeighings;
            // The conveyor's e value for the nominal net weight is fetched up front, though it is
            // used only when a tolerance is calculated below.
            decimal? eValue = await _deviceSettingsService.GetConveyorEValueForWeight(certId.ConveyorNumber, initialSetupData.NominalNetWeight, cancellationToken).ConfigureAwait(false);
            var stdTolerance = await _awiccToleranceService.GetStandardDeviationTolerance(initialSetupData.NominalNetWeight, initialSetupData.AwiccStandardTolerance, cancellationToken).ConfigureAwait(false);
            // Stays null unless the MID options load, the weighing type is Checkweigher and a tare
            // value is set.
            decimal? midTare = null;
            (await _mIDOptionsRepository.GetAsync(cancellationToken).ConfigureAwait(false))
                .Tap(mid =>
                {
                    if (initialSetupData.AutomaticWeighingType == AutomaticWeighingType.Checkweigher.Name)
                    {
                        // The MID limit is a fifth of the conformity tare value; a tare of 10
                        // gives 2.
                        midTare = mid?.Conformity?.TareValue == null ? (decimal?)null : (mid.Conformity.TareValue.Value / 5);
                    }
                });

            // A custom tolerance comes from spec data only when spec data exists and has a
            // tolerance; otherwise the tolerance service is asked even for a custom standard.
            if (initialSetupData.AwiccStandardTolerance == AwiccTolerance.CustomTolerance.Name && decimalNumberOfWeighings?.Tolerance != null)
            {
                return CreateSetupCandidate(initialSetupData, certId, decimalNumberOfWeighings.Tolerance, numberOfRepeatedWeighings, stdTolerance, midTare);
            }
            else
            {
                var tolResult = _awiccToleranceService
                   .GetTolerance(initialSetupData.AutomaticWeighingClass, initialSetupData.AwiccStandardTolerance, initialSetupData.AutomaticWeighingType,
                       initialSetupData.NominalNetWeight, initialSetupData.NominalGrossWeight, eValue);

                if (tolResult.IsSuccess)
                {
                    return CreateSetupCandidate(initialSetupData, certId, tolResult.Value, numberOfRepeatedWeighings, stdTolerance, midTare);
                }

                // Without a tolerance no candidate is returned, so the caller stores no test.
                return null;
            }
        }

        /// <summary>
        /// Combines the mapped read model with the values chosen by the caller.
        /// </summary>
        private DynamicRepeatabilityTestSetupCandidate CreateSetupCandidate(DynamicTestInitialSetupDataReadModel initialSetupDataModel, CertificateTestId certId, decimal? tolerance, int? numberOfRepeatedWeighings, decimal? standardDeviationTolerance, decimal? midTare)
        {
            // The explicit assignments after mapping take precedence, so any same-named values the
            // mapper copies from the read model are replaced.
            var candidate = _mapper.Map<DynamicTestInitialSetupDataReadModel, DynamicRepeatabilityTestSetupCandidate>(initialSetupDataModel);
            candidate.NumberOfRepeatingWeighings = numberOfRepeatedWeighings;
            candidate.ConveyorNumber = certId.ConveyorNumber;
            candidate.MPESystematicError = tolerance;
            candidate.MPEStandardDeviation = standardDeviationTolerance;
            candidate.MIDMPE = midTare;
            return candidate;
        }
    }

}

/*
 * Handles the command that creates a dynamic eccentricity test. It builds a certificate test id
 * from the command, looks for a stored test, and builds a new one only when none exists. The setup
 * values (tolerance, standard deviation tolerance, number of repeated weighings) come from one of
 * three places: saved spec data, the tolerance and weighing-count services, or, for the AsLeft
 * stage, an existing AsFound test. The new test is then created with the mean of the dynamic
 * repeatability test for the same id and saved. An OIML closest-3 check on the article's load
 * feeds every tolerance and weighing-count calculation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.SpecData;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.CreateTest
{
    /// <inheritdoc />
    public class CreateDynamicEccentricityTestCommandHandler : IRequestHandler<CreateDynamicEccentricityTestCommand, Result<Unit, IValidationState>>
    {
        private readonly IDynamicTestInitialSetupDataReadModelRepository _dynamicTestInitialSetupDataReadModelRepository;
        private readonly IDynamicEccentricityTestRepository _dynamicEccentricityTestRepository;
        private readonly IDynamicEccentricityResultsService _dynamicEccentricityResultsService;
        private readonly IDynamicEccentricityNumberOfWeighingsService _dynamicEccentricityNumberOfWeighingsService;
        private readonly IDeviceSettingsService _deviceSettingsService;
        private readonly IAWIIndicationService _dynamicReproducibilityIndicationService;
        private readonly IDynamicEccentricityToleranceService _dynamicEccentricityToleranceService;
        private readonly IDynamicTestLoadReadModelRepository _dynamicTestLoadReadModelRepository;
        private readonly IDynamicRepeatabilityTestRepository _dynamicRepeatabilityTestRepository;

        /// <summary>
        /// Supplies saved per-article spec data (weighing count, tolerance, standard deviation
        /// tolerance), which takes priority over calculated values when a new test starts without
        /// an AsFound source.
        /// </summary>
        private readonly IAwiccSpecDataService _specDataService;

        /// <summary>
        /// Used only in CreateSetupCandidate, to copy the initial setup read model into a setup
        /// candidate before its calculated fields are overwritten.
        /// </summary>
        private readonly ITypeMapper _mapper;

        /// <inheritdoc />
        public CreateDynamicEccentricityTestCommandHandler(IDynamicTestInitialSetupDataReadModelRepository dynamicTestInitialSetupDataReadModelRepository, IDeviceSettingsService deviceSettingsService,
           IDynamicEccentricityTestRepository dynamicEccentricityTestRepository, ITypeMapper typeMapper,
            IDynamicEccentricityToleranceService dynamicEccentricityToleranceService, IDynamicEccentricityNumberOfWeighingsService dynamicEccentricityNumberOfWeighingsService, IAWIIndicationService dynamicReproducibilityIndicationService,
            IDynamicEccentricityResultsService dynamicEccentricityResultsService, IDynamicTestLoadReadModelRepository dynamicTestLoadReadModelRepository, IDynamicRepeatabilityTestRepository dynamicRepeatabilityTestRepository, IAwiccSpecDataService specDataService)
        {
            // Every dependency is null-checked here, so a missing registration fails when the
            // handler is constructed rather than partway through a command.
            _dynamicTestInitialSetupDataReadModelRepository = dynamicTestInitialSetupDataReadModelRepository ?? throw new ArgumentNullException(nameof(dynamicTestInitialSetupDataReadModelRepository));
            _mapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _dynamicTestLoadReadModelRepository = dynamicTestLoadReadModelRepository ?? throw new ArgumentNullException(nameof(dynamicTestLoadReadModelRepository));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));

            _dynamicEccentricityToleranceService = dynamicEccentricityToleranceService ?? throw new ArgumentNullException(nameof(dynamicEccentricityToleranceService));
            _dynamicReproducibilityIndicationService = dynamicReproducibilityIndicationService ?? throw new ArgumentNullException(nameof(dynamicReproducibilityIndicationService));
            _dynamicEccentricityNumberOfWeighingsService = dynamicEccentricityNumberOfWeighingsService ?? throw new ArgumentNullException(nameof(dynamicEccentricityNumberOfWeighingsService));
            _dynamicEccentricityResultsService = dynamicEccentricityResultsService ?? throw new ArgumentNullException(nameof(dynamicEccentricityResultsService));
            _dynamicEccentricityTestRepository = dynamicEccentricityTestRepository ?? throw new ArgumentNullException(nameof(dynamicEccentricityTestRepository));
            _dynamicRepeatabilityTestRepository = dynamicRepeatabilityTestRepository ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityTestRepository));

            _specDataService = specDataService ?? throw new ArgumentNullException(nameof(specDataService));

        }

        /// <inheritdoc />
        public Task<Result<Unit, IValidationState>> Handle(CreateDynamicEccentricityTestCommand request, CancellationToken cancellationToken)
        {
            // A null request throws instead of returning a failed Result.
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            // If CertificateTestId.Create fails, that failure becomes the command's result and no
            // lookup happens. If the repository lookup fails, that failure is returned instead.
            // Tap runs only when the lookup succeeds. An existing test is left untouched, so
            // repeating the command does not overwrite it.
            return CertificateTestId.Create(request.Stage, request.ArticleId, request.LaneNumber, request.ConveyorNumber)
                    .Bind(certId => _dynamicEccentricityTestRepository.GetAsync(certId, cancellationToken)
                                      .Tap(async test =>
                                      {
                                          // A null test means nothing is stored yet for this
                                          // stage, article, lane and conveyor, so that is the only
                                          // case in which a test is built.
                                          if (test == null)
                                          {
                                              await AddNewDynamicEccentricityTest(certId, cancellationToken).ConfigureAwait(false);
                                          }
                                      }))
                    .AsUnit<DynamicEccentricityTest>();
        }

        /// <summary>
        /// Builds the setup from spec data or from calculation. It is used for every stage other
        /// than AsLeft, and for AsLeft when no AsFound test exists. It returns null when the
        /// tolerance cannot be calculated.
        /// </summary>
        private async Task<DynamicEccentricityTestSetupCandidate> CreateCandidateForNotExistedAsFound(CertificateTestId certId, DynamicTestInitialSetupDataReadModel initialSetupData, bool isOilmlClosest3Test, CancellationToken cancellationToken)
        {
            DynamicEccentricitySpecDataReadModel specDataModel = await _specDataService.GetDynamicEccentricityAsync(certId.ArticleId, certId.LaneNumber, certId.ConveyorNumber, cancellationToken).ConfigureAwait(false);
            // When spec data exists, its saved weighing count wins. Otherwise the service supplies
            // a minimum based on weighing type, nominal net weight and the closest-3 flag.
            int numberOrRepeatedWeighings = specDataModel != null ? specDataModel.NumberOrRepeatedWeighings : this._dynamicEccentricityNumberOfWeighingsService.GetMinimumNumberOfTests(initialSetupData.AutomaticWeighingType, initialSetupData.NominalNetWeight, isOilmlClosest3Test);
            // The conveyor e value is fetched up front, but only the calculated-tolerance path
            // below uses it.
            decimal? eValueOfConveyor = await _deviceSettingsService.GetConveyorEValueForWeight(certId.ConveyorNumber, initialSetupData.NominalNetWeight, cancellationToken).ConfigureAwait(false);

            //if the article has custom tolerance then take the saved value and no need to calculate it
            if (initialSetupData.AwiccStandardTolerance == AwiccTolerance.CustomTolerance.Name && specDataModel != null && specDataModel.Tolerance != null)
            {
                // The saved values are used only when the tolerance type is custom and spec data
                // holds a non-null tolerance. A custom type with no saved tolerance falls through
                // to calculation below.
                return CreateSetupCandidate(initialSetupData, certId, specDataModel.Tolerance, numberOrRepeatedWeighings, specDataModel.StandardDeviationTolerance);
            }

            //if not custom tolerance then calculate the tolerance
            var toleranceResult = _dynamicEccentricityToleranceService.GetTolerance(initialSetupData.AutomaticWeighingClass, initialSetupData.AwiccStandardTolerance, initialSetupData.AutomaticWeighingType, initialSetupData.NominalNetWeight, initialSetupData.NominalGrossWeight, isOilmlClosest3Test, eValueOfConveyor);
            //calculate the standard deviation tolerance
            decimal? standardDeviationTolerance = await _dynamicEccentricityToleranceService.GetStandardDeviationTolerance(initialSetupData.NominalNetWeight, initialSetupData.AwiccStandardTolerance, isOilmlClosest3Test, cancellationToken).ConfigureAwait(false);


            // The standard deviation tolerance is computed whether or not the main tolerance
            // succeeds, but it is only used when the main tolerance succeeds.
            if (toleranceResult.IsSuccess)
            {
                return CreateSetupCandidate(initialSetupData, certId, toleranceResult.Value, numberOrRepeatedWeighings, standardDeviationTolerance);
            }
            // A null candidate makes AddNewDynamicEccentricityTest skip test creation.
            return default;

        }

        /// <summary>
        /// Collects the setup data, decides the setup source by stage, then creates and saves the
        /// test. The flow is: initial setup data, then the closest-3 flag, then the setup
        /// candidate, then the repeatability mean, then the save.
        /// </summary>
        private async Task AddNewDynamicEccentricityTest(CertificateTestId certId, CancellationToken cancellationToken)
        {

            //get the initial setup data for the current test
            var initialSetupData = await _dynamicTestInitialSetupDataReadModelRepository.GetInitialSetupData(certId.Stage.Name, certId.ArticleId, certId.ConveyorNumber, certId.LaneNumber, AwiccTestName.DECC.Name, cancellationToken).ConfigureAwait(false);

            //check if the current oimlClasse is a oimlClosest3
            bool isOilmlClosest3Test = await CheckIsOimlClosest3WeightTest(initialSetupData, certId.ConveyorNumber, cancellationToken)
                .ConfigureAwait(false);

            // Stays null if the AsFound lookup fails or no tolerance can be produced; in either
            // case nothing is saved.
            DynamicEccentricityTestSetupCandidate setupCandidate = null;
            //check if the changing is from as left to as found and then can use the setup from the as found
            if (certId.Stage == CertificateStage.AsLeft)
            {
                //GET AS FOUNDE
                await (await _dynamicEccentricityTestRepository.GetAsync(certId.ForStage(CertificateStage.AsFound), cancellationToken).ConfigureAwait(false))
                                     .Tap(async (previousTest) =>
                                     {

                                         //If it was tested for Found then take the values from as found
                                         if (previousTest != null)
                                         {
                                             // The AsFound values are the defaults. For a custom
                                             // tolerance type they are carried into AsLeft
                                             // unchanged.
                                             var tolerance = previousTest.Setup.Tolerance;
                                             var standardDeviationTolerance = previousTest.Setup.StandardDeviationTolerance;
                                             // For standard tolerance types the tolerance is
                                             // recalculated from the current setup data. This lets
                                             // AsLeft reflect changes made since AsFound.
                                             if (initialSetupData.AwiccStandardTolerance != AwiccTolerance.CustomTolerance.Name)
                                             {
                                                 decimal? eValueOfConveyor = await _deviceSettingsService.GetConveyorEValueForWeight(certId.ConveyorNumber, initialSetupData.NominalNetWeight, cancellationToken).ConfigureAwait(false);
                                                 var toleranceResult = _dynamicEccentricityToleranceService.GetTolerance(initialSetupData.AutomaticWeighingClass, initialSetupData.AwiccStandardTolerance, initialSetupData.AutomaticWeighingType, initialSetupData.NominalNetWeight, initialSetupData.NominalGrossWeight, isOilmlClosest3Test, eValueOfConveyor);
                                                 // This replaces the AsFound standard deviation
                                                 // tolerance unconditionally, even if the new value
                                                 // is null.
                                                 standardDeviationTolerance = await _dynamicEccentricityToleranceService.GetStandardDeviationTolerance(initialSetupData.NominalNetWeight, initialSetupData.AwiccStandardTolerance, isOilmlClosest3Test, cancellationToken).ConfigureAwait(false);

                                                 // The tolerance, by contrast, keeps the AsFound
                                                 // value when the calculation fails.
                                                 if (toleranceResult.IsSuccess)
                                                 {
                                                     tolerance = toleranceResult.Value;
                                                 }
                                             }

                                             // The weighing count always comes from the AsFound
                                             // test; it is never recalculated for AsLeft.
                                             setupCandidate = CreateSetupCandidate(initialSetupData, certId, tolerance, previousTest.Setup.NumberOfRepeatingWeighings, standardDeviationTolerance);
                                         }
                                         else
                                         {
                                             // With no AsFound test to copy, AsLeft is set up the
                                             // same way as a first-stage test.
                                             setupCandidate = await CreateCandidateForNotExistedAsFound(certId, initialSetupData, isOilmlClosest3Test, cancellationToken).ConfigureAwait(false);
                                         }
                                     });
            }
            else
            {
                setupCandidate = await CreateCandidateForNotExistedAsFound(certId, initialSetupData, isOilmlClosest3Test, cancellationToken).ConfigureAwait(false);
            }

            if (setupCandidate != null)
            {
                // Execution and results start empty; only the id and setup are filled in at
                // creation.
                var testCandidate = new DynamicEccentricityTestCandidate
                {
                    Execution = new DynamicEccentricityTestExecutionCandidate(),
                    Results = new DynamicEccentricityTestResultsCandidate(),
                    TestId = certId,
                    Setup = setupCandidate
                };

                // A dynamic repeatability test must exist for the same id, because its results
                // mean is passed to DynamicEccentricityTest.Create. The weighing type and
                // tolerance strings are parsed into value objects before creation. If any step
                // fails, the chain short-circuits and Check never calls the save.
                await _dynamicRepeatabilityTestRepository.GetAsync(certId, cancellationToken)
                           .Bind(dynRepTest =>
                                    AutomaticWeighingType.Create(initialSetupData.AutomaticWeighingType)
                                   .Bind(weighingType => AwiccTolerance.Create(initialSetupData.AwiccStandardTolerance)
                                    .Bind(tolerancetype => DynamicEccentricityTest.Create(
                                         testCandidate,
                                         isOilmlClosest3Test,
                                         dynRepTest.Results.Mean,
                                        _deviceSettingsService,
                                        _dynamicEccentricityToleranceService,
                                        _dynamicReproducibilityIndicationService,
                                        _dynamicEccentricityResultsService,
                                        tolerancetype,
                                        initialSetupData.ToleranceTypeChanged))))
                                        .Check(test => _dynamicEccentricityTestRepository.AddOrUpdateElementAsync(test, cancellationToken, true)).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// If automatic weighing class is OIML and if the weight to be checked is the closest 3 to the  capacity.
        /// </summary>
        /// <param name="initialSetupData">The initial setup data.</param>
        /// <param name="conveyorNumber">The conveyor number.</param>
        /// <param name="cancellationToken">The cancellation token</param>
        public async Task<bool> CheckIsOimlClosest3WeightTest(DynamicTestInitialSetupDataReadModel initialSetupData, int conveyorNumber, CancellationToken cancellationToken)
        {
            // Unlike the private helpers, this public method guards its argument explicitly.
            if (initialSetupData == null)
                throw new ArgumentNullException(nameof(initialSetupData));

            // Only OimlInitial and OimlInService qualify. Any other tolerance type returns false
            // without loading load definitions or conveyor capacity.
            var isOiml = CheckIsOiml(initialSetupData.AwiccStandardTolerance);

            if (isOiml)
            {
                isOiml = await CheckIsClosest3Test(initialSetupData.NominalNetWeight, initialSetupData.NominalGrossWeight, initialSetupData.AutomaticWeighingType, conveyorNumber, cancellationToken).ConfigureAwait(false);
            }
            return isOiml;

        }

        /// <summary>
        /// Decides whether this article's load is the one nearest above a third of the conveyor's
        /// maximum capacity among all defined test loads. If no load reaches a third, it instead
        /// checks whether this load is the largest one below that third.
        /// </summary>
        private async Task<bool> CheckIsClosest3Test(decimal nominalNetWeight, decimal nominalGrossWeight, string automaticWeighingType,int conveyorNumber, CancellationToken cancellationToken)
        {
            // The capacity is divided by this count to get the threshold.
            int weighingsNumber = 3;
            // Checkweighers are judged by net weight and other weighing types by gross weight. The
            // article list below uses the same choice, so like is compared with like.
            var weightToCheck = automaticWeighingType == AutomaticWeighingType.Checkweigher.Name ? nominalNetWeight : nominalGrossWeight;

            // Loads the definition holding every article's nominal weights, which are the
            // candidates the current load is compared against.
            DynamicTestLoadDefinitionReadModel weighings =await this._dynamicTestLoadReadModelRepository.GetDynamicTestLoadDefinitionReadModelAsync(cancellationToken).ConfigureAwait(false);
            
            decimal? capacity= await _deviceSettingsService.GetConveyorMaxCapacity(conveyorNumber, cancellationToken).ConfigureAwait(false);

            //divide with 3 because we have to check for the three tests from the weights where are greater than 1/3 of the capacity
            decimal? dividedCapacity = capacity / weighingsNumber;
            IEnumerable<decimal> testsLoads = weighings.Articles.Select(art => automaticWeighingType == AutomaticWeighingType.Checkweigher.Name ? art.NominalNetWeight : art.NominalGrossWeight);

            // Example: capacity 300 gives a threshold of 100. Loads 50, 120 and 200 leave 120 and
            // 200, so only a load of 120 is the closest-3 test.
            List<decimal> filteredWeights = testsLoads.Where(d => d >= dividedCapacity).ToList();

            // if there are weights that are greater than 1/3 of the capacity then check only this weights and get the lowest one and check if this is the weight that we want to check
            if (filteredWeights.Any())
            {
                // Exact decimal equality is used, so the current load must match an article's
                // weight precisely.
                return filteredWeights.Min() == weightToCheck;
            }
            else //this means that all weights are lower than 1/3 of the capacity then get the greatest one and check if this is the weight that we want to check
            {
                // Example: capacity 300 and loads 40 and 80 are all below 100, so only a load of
                // 80 qualifies.
                return testsLoads.Where(d => d < dividedCapacity).ToList().Max() == weightToCheck;
            }
        }

        /// <summary>
        /// Compares against the tolerance names as plain strings, matching how the read model
        /// stores the tolerance type.
        /// </summary>
        private static bool CheckIsOiml(string awiccTolerance)
        {
            return awiccTolerance == AwiccTolerance.OimlInitial.Name || awiccTolerance == AwiccTolerance.OimlInService.Name;
        }

        /// <summary>
        /// Creates a copy  of setup candidate using initial setup data and specData
        /// </summary>
        private DynamicEccentricityTestSetupCandidate CreateSetupCandidate(DynamicTestInitialSetupDataReadModel initialSetupDataModel, CertificateTestId certId, decimal? tolerance, int? numberOfRepeatedWeighings, decimal? standardDeviationTolerance)
        {
            // The mapping copies shared fields from the initial setup data. The four assignments
            // below then overwrite whatever the mapping set for the weighing count, conveyor,
            // tolerance and standard deviation tolerance.
            var dynamicEccentricityTestSetupCandidate = _mapper.Map<DynamicTestInitialSetupDataReadModel, DynamicEccentricityTestSetupCandidate>(initialSetupDataModel);
            dynamicEccentricityTestSetupCandidate.NumberOfRepeatingWeighings = numberOfRepeatedWeighings;
            // The conveyor is taken from the test id, not from the read model, so the setup always
            // matches the test it belongs to.
            dynamicEccentricityTestSetupCandidate.ConveyorNumber = certId.ConveyorNumber;
            dynamicEccentricityTestSetupCandidate.Tolerance = tolerance;
            dynamicEccentricityTestSetupCandidate.StandardDeviationTolerance = standardDeviationTolerance;
            return dynamicEccentricityTestSetupCandidate;
        }
    }
}

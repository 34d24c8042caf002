/*
 * Handles a create command for a dynamic reproducibility test. It builds a certificate test id
 * from the command and looks up a stored test with that id; only when none exists does it assemble
 * a candidate, create the domain test, recalculate its results and save it. The candidate's setup
 * combines device settings, initial setup data for the stage, article, conveyor and lane, and a
 * repeating-weighings count taken from the matching as-found test or from spec data. A failed
 * result at any step ends the chain and is returned; success yields Unit.
 */
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.SpecData;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.CreateTest
{
    /// <summary>
    /// MediatR handler whose failures are reported as an IValidationState instead of exceptions,
    /// except for null arguments.
    /// </summary>
    public class CreateTestCommandHandler : IRequestHandler<
    CreateTestCommand, Result<Unit, IValidationState>>
    {
        private readonly IAWIIndicationService _indicationService;
        private readonly IDynamicNumberOfWeighingsService _dynamicNumberOfWeighingsService;
        private readonly IDeviceSettingsService _deviceSettingsService;
        private readonly IDynamicTestInitialSetupDataReadModelRepository _dynamicTestInitialSetupDataReadModelRepository;
        private readonly IDynamicReproducibilityTestRepository _reproducibilityTestRepository;
        private readonly ITypeMapper _typeMapper;
        private readonly IAwiccSpecDataService _specDataService;

        /// <summary>
        /// Every dependency is null-checked here, so the handler never holds a null service.
        /// </summary>
        public CreateTestCommandHandler(
            IDynamicNumberOfWeighingsService dynamicNumberOfWeighingsService,
            IAWIIndicationService indicationService,
            IDeviceSettingsService deviceSettingsService, IDynamicTestInitialSetupDataReadModelRepository dynamicTestInitialSetupDataReadModelRepository,
            IDynamicReproducibilityTestRepository reproducibilityTestRepository,IAwiccSpecDataService specDataService,ITypeMapper typeMapper)
        {
            _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
            _dynamicNumberOfWeighingsService = dynamicNumberOfWeighingsService ??
                                               throw new ArgumentNullException(nameof(dynamicNumberOfWeighingsService));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _dynamicTestInitialSetupDataReadModelRepository = dynamicTestInitialSetupDataReadModelRepository ??
                                                              throw new ArgumentNullException(nameof(dynamicTestInitialSetupDataReadModelRepository));
            _reproducibilityTestRepository = reproducibilityTestRepository ??
                                             throw new ArgumentNullException(nameof(reproducibilityTestRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _specDataService = specDataService ?? throw new ArgumentNullException(nameof(specDataService));
        }

        /// <summary>
        /// If a test with the same id already exists, CheckIf skips the creation lambda and the
        /// command succeeds without changing anything. Results are recalculated before
        /// AddOrUpdateElementAsync, so the stored test carries the recalculated values.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(CreateTestCommand request,
            CancellationToken cancellationToken)
        {
            // A null request throws instead of producing a validation failure.
            return await ValidationStateBuilder.AsUnit(ValidationStateBuilder.Pure(request ?? throw new ArgumentNullException(nameof(request)))
                .Bind(req => CertificateTestId.Create(req.TestId.Stage, req.TestId.ArticleId, req.TestId.LaneNumber,
                        req.TestId.ConveyorNumber)
                    .Bind(certId => _reproducibilityTestRepository.GetAsync(certId, cancellationToken))
                    .CheckIf(d => d == null, async d =>
                    {
                        // Uses the outer request, the same object as req. If
                        // DynamicReproducibilityTest.Create fails, the recalculation and save
                        // steps do not run.
                        return await DynamicReproducibilityTest.Create(
                                await CreateDynamicReproducibilityTestCandidate(request, cancellationToken).ConfigureAwait(false), _dynamicNumberOfWeighingsService,
                                _indicationService).Check(c=>c.RecalculateResults())
                            .Check(async c =>
                                await _reproducibilityTestRepository.AddOrUpdateElementAsync(c, cancellationToken, true)).ConfigureAwait(false);
                    }))).ConfigureAwait(false);
        }

        /// <summary>
        /// The test id parts are copied without validation here, because Handle has already
        /// validated them through CertificateTestId.Create.
        /// </summary>
        private async Task<DynamicReproducibilityTestCandidate> CreateDynamicReproducibilityTestCandidate(
            CreateTestCommand request, CancellationToken cancellationToken)
        {
            var testId = CreateCertificateTestIdCandidate(request);
            return new DynamicReproducibilityTestCandidate()
            {
                Setup = await CreateDynamicReproducibilityTestSetupCandidate(request.TestId.ArticleId, request.TestId.Stage, request.TestId.ConveyorNumber,
                    request.TestId.LaneNumber, cancellationToken).ConfigureAwait(false),
                TestId = testId,
                Results = CreateResultsCandidate()
            };
        }

        private static DynamicReproducibilityTestResultsCandidate CreateResultsCandidate()
        {
            // A new test's results start with a recommended correction factor of 1.
            var factor = 1;
            return new DynamicReproducibilityTestResultsCandidate()
            {
                RecommendedCorrectionFactor = factor
            };
        }

        private static CertificateTestIdCandidate CreateCertificateTestIdCandidate(CreateTestCommand request)
        {
            return new CertificateTestIdCandidate()
            {
                ArticleId = request.TestId.ArticleId,
                ConveyorNumber = request.TestId.ConveyorNumber,
                LaneNumber = request.TestId.LaneNumber,
                Stage = request.TestId.Stage
            };
        }

        /// <summary>
        /// The mapped read model supplies the base setup, then the weighings count and device type
        /// are overwritten on the candidate.
        /// </summary>
        private async Task<DynamicReproducibilityTestSetupCandidate> CreateDynamicReproducibilityTestSetupCandidate(
            string articleId,
            string stage, int conveyorNumber, int laneNumber, CancellationToken cancellationToken)
        {
            var deviceData = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);
            // Initial data is requested under the DREP test name, so it is specific to this test
            // type.
            var initialData = await _dynamicTestInitialSetupDataReadModelRepository.GetInitialSetupData(stage,
                articleId,
                conveyorNumber, laneNumber, AwiccTestName.DREP.Name, cancellationToken).ConfigureAwait(false);
            var candidate =
                _typeMapper
                    .Map<DynamicTestInitialSetupDataReadModel, DynamicReproducibilityTestSetupCandidate>(
                        initialData);
            // Example: stage AsLeft with SkipAsFound false takes the count from the as-found test.
            // Stage AsLeft with SkipAsFound true, or any other stage, takes it from spec data.
            if (stage == CertificateStage.AsLeft.Name && !deviceData.SkipAsFound)
            {
                // The result of this chain is awaited but not inspected. If the as-found id cannot
                // be created or the lookup fails, Tap does not run and the count keeps its mapped
                // value.
                await CertificateTestId.Create(CertificateStage.AsFound.Name, articleId, laneNumber, conveyorNumber)
                    .Bind(async certId =>
                        await _reproducibilityTestRepository.GetAsync(certId, cancellationToken))
                    .Tap(asFound =>
                    {
                        // A missing as-found test or setup sets the count to null, replacing any
                        // mapped value.
                        candidate.NumberOfRepeatingWeighings = asFound?.Setup?.NumberOfRepeatingWeighings;
                        return;
                    }).ConfigureAwait(false);
            }
            else
            {
                var specData = await _specDataService.GetDynamicReproducibilityAsync(articleId,laneNumber,conveyorNumber,cancellationToken).ConfigureAwait(false);
                // Missing spec data likewise sets the count to null.
                candidate.NumberOfRepeatingWeighings = specData?.NumberOrRepeatedWeighings;
            }

            // The device type always comes from the current device settings, whichever branch ran
            // above.
            candidate.AutomaticWeighingType = deviceData.AutomaticDeviceType;
            return candidate;
        }
    }
}

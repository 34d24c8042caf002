/*
 * Creates and stores a test load calibration for an article when none is stored yet, as a MediatR
 * request handler. Handle reads the method selection to pick the data source: the certificate's
 * device or the NAWI control instrument setup. It then chains Results through local functions:
 * mass unit of measure, range list, the article in that unit, a suggested test load range, and
 * finally the calibration aggregate, which is saved. The first failing step stops the chain, and
 * its validation state is returned to the caller.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.ValueObjects;
using 
    PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Services;
using Range = PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects.Range;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.PerformTestLoadCalibration
{
    /// <summary>
    /// Handles PerformTestLoadCalibrationCommand and reports success as Unit or failure as an
    /// IValidationState.
    /// </summary>
    public sealed class PerformTestLoadCalibrationCommandHandler: IRequestHandler<PerformTestLoadCalibrationCommand, Result<Unit, IValidationState>>
    {

        /// <summary>
        /// Every dependency is required, and a null one throws at construction rather than later
        /// inside Handle.
        /// </summary>
        public PerformTestLoadCalibrationCommandHandler(ICertificateRepository certificateRepository, IDynamicTestLoadReadModelRepository dynamicTestLoadRepository, ITestLoadCalibrationRepository repository, ITestLoadSeriesService testLoadSeriesService, IAwiccHighResolutionService highResolutionService, INAWIControlInstrumentSetupRepository nawiRepository, IMethodSelectionReadModelRepository methodSelectionReadModelRepository, INAWIIndicationService nawiService, IAwiccIndicationService indicationService)
        {
            this._certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
            this._dynamicTestLoadRepository = dynamicTestLoadRepository ?? throw new ArgumentNullException(nameof(dynamicTestLoadRepository));
            this._repository = repository ?? throw new ArgumentNullException(nameof(repository));
            this._testLoadSeriesService = testLoadSeriesService ?? throw new ArgumentNullException(nameof(testLoadSeriesService));
            this._highResolutionService = highResolutionService ?? throw new ArgumentNullException(nameof(highResolutionService));
            this._indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
            this._nawiRepository = nawiRepository ?? throw new ArgumentNullException(nameof(nawiRepository));
            this._nawiService = nawiService ?? throw new ArgumentNullException(nameof(nawiService));
            _methodSelectionReadModelRepository = methodSelectionReadModelRepository ?? throw new ArgumentNullException(nameof(methodSelectionReadModelRepository));
        }

        /// <summary>
        /// A null request throws instead of returning a validation failure. Every other problem
        /// comes back inside the Result.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(PerformTestLoadCalibrationCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Read once before the chain, because UseNonAWIControlInstrument decides which
            // repository feeds both the unit of measure and the ranges.
            var methodSelection = await this._methodSelectionReadModelRepository.GetTestMethodsReadModelAsync(cancellationToken).ConfigureAwait(false);

            // CheckIf runs the build-and-save step only when the predicate holds, that is, when no
            // calibration exists for the article. For example, if ExistsAsync yields true, the
            // predicate is false, the successful Result passes through unchanged and AsUnit turns
            // it into Unit. An existing calibration is therefore never rebuilt. Check keeps the
            // calibration as the value but fails the whole Result if AddOrUpdateElementAsync
            // fails.
            return await this._repository.ExistsAsync(request.State.ArticleId, cancellationToken)
                .CheckIf(exists => !exists, _ => 
                    CheckPerformCalibrationConditions(methodSelection.UseNonAWIControlInstrument)
                        .Check(calibration => this._repository.AddOrUpdateElementAsync(calibration, cancellationToken, true)))
                .AsUnit()
                .ConfigureAwait(false);

            // Builds the calibration without saving it; the caller saves it only if this returns
            // success.
            Task<Result<TestLoadCalibration, IValidationState>> CheckPerformCalibrationConditions(bool useNAWI)
            {
                // Each Bind carries earlier values forward in a growing tuple (Item1 unit, Item2
                // ranges, Item3 article, then suggested). The article is loaded in the unit's
                // DisplayName, so its nominal gross weight is in the same unit as the range
                // capacities. The suggested range uses series type F and the capacity of the range
                // that GetMaxCapacityRange returns. Its three items become the ranged numeric
                // passed to TestLoadCalibration.Create, along with a DeviceDescriptor built from
                // the same unit, ranges and source flag.
                return GetMassUnitOfMeasure(useNAWI, cancellationToken)
                    .Bind(uom => GetRanges(useNAWI, cancellationToken).Map(ranges => (uom, ranges)))
                    .Bind(x => this._dynamicTestLoadRepository.GetArticleInUomAsync(request.State.ArticleId, x.Item1.DisplayName, cancellationToken).Map(article => (x.Item1, x.Item2, article)))
                    .Bind(x => ValidationStateBuilder.Pure()
                        .Map(_ => this._testLoadSeriesService.GetSuggestedTestLoadRange(
                            x.Item3.NominalGrossWeight,
                            x.Item2.GetMaxCapacityRange().Capacity,
                            TestLoadSeriesTypes.F,
                            x.Item1)
                        )
                        .Map(suggested => (x.Item1, x.Item2, x.Item3, suggested))
                    )
                    .Bind(x => TestLoadCalibration.Create(
                            request.State.ArticleId,
                            x.Item3.NominalGrossWeight,
                            RangedNumeric.Create(
                                Numeric.Create(x.suggested.Item1),
                                x.suggested.Item2,
                                x.suggested.Item3),                                
                            request.State.ConveyorNumber,
                            this._indicationService,
                            DeviceDescriptor.Create(x.Item1, x.Item2, useNAWI),
                            this._highResolutionService,
                            this._nawiService,
                            useNAWI
                        ));
            }

            // The unit comes from the certificate device's configured mass unit, or from the NAWI
            // weighing configuration when useNAWI is true.
            Task<Result<MassUnitOfMeasure, IValidationState>> GetMassUnitOfMeasure(bool useNAWI, CancellationToken cancellationToken)
            {
                return !useNAWI ?
                    this._certificateRepository.GetAsync(cancellationToken).Map(cert => cert.Device.UnitsOfMeasure.MassUnitOfMeasure) :
                    this._nawiRepository.GetAsync(cancellationToken).Map(nawi => nawi.WeighingConfiguration.UnitOfMeasure);
            }

            // The certificate path returns the range list stored for the request's conveyor
            // number. The NAWI path ignores the conveyor and builds the list from every configured
            // range.
            Task<Result<RangeList, IValidationState>> GetRanges(bool useNAWI, CancellationToken cancellationToken)
            {
                return !useNAWI ?
                    _certificateRepository.GetRangeListForConveyor(request.State.ConveyorNumber, cancellationToken) :
                    _nawiRepository.GetAsync(cancellationToken).Bind(nawi =>
                    {
                        // RangeList.Create may itself fail, so Bind is used and its validation
                        // failure propagates. The NAWI display mode's per-range high-resolution
                        // setting is passed along.
                        return RangeList.Create(nawi.WeighingConfiguration.Ranges
                            .Select(static range => AsRangeCandidate(range)), nawi.DisplayMode.UseHighResolutionByRange);
                    });
            }

            // Copies a NAWI range into the candidate shape that RangeList.Create accepts, taking
            // Number from the range's Id value. It is static because it uses nothing but its
            // argument.
            static RangeCandidate AsRangeCandidate(Range range)
            {
                return new RangeCandidate
                {
                    Capacity = range.Capacity,
                    D = range.D,
                    E = range.E,
                    HighResolutionValue = range.HighResolutionValue,
                    Number = range.Id.Value
                };
            }
        }

        /// <summary>
        /// Injected collaborators, set once in the constructor. The NAWI repository and service
        /// serve the non-AWI control instrument path, and the certificate repository serves the
        /// other path.
        /// </summary>
        private readonly ICertificateRepository _certificateRepository;
        private readonly IDynamicTestLoadReadModelRepository _dynamicTestLoadRepository;
        private readonly ITestLoadCalibrationRepository _repository;
        private readonly IAwiccIndicationService _indicationService;
        private readonly ITestLoadSeriesService _testLoadSeriesService;
        private readonly IAwiccHighResolutionService _highResolutionService;
        private readonly INAWIControlInstrumentSetupRepository _nawiRepository;
        private readonly IMethodSelectionReadModelRepository _methodSelectionReadModelRepository;
        private readonly INAWIIndicationService _nawiService;
    }
}

/*
 * Changes the number of repeated weighings on an existing dynamic eccentricity test and rebuilds
 * its indications. It first loads the device settings and the initial setup read model for the
 * stage, article, conveyor and lane, then maps that read model into a setup candidate. It then
 * builds the stage and test id, loads the stored test and copies its tolerances into the
 * candidate. Counts below the minimum are refused, and then the test recreates its indications
 * from the candidate. Any failure in the chain comes back as a validation state, and success comes
 * back as Unit.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.ResetNumberOfWeighings
{
    /// <summary>
    /// MediatR handler for the reset command, so validation problems are returned in the Result
    /// rather than thrown.
    /// </summary>
    public class ResetDynamicEccentricityNumberOfWeighingsTestCommandHandler : IRequestHandler<ResetDynamicEccentricityNumberOfWeighingsTestCommand, Result<Unit, IValidationState>>
    {
        private readonly IDeviceSettingsService _deviceSettingsService;
        /// <summary>
        /// Passed into the test's indication recreation together with the results service.
        /// </summary>
        private readonly IAWIIndicationService _dynamicReproducibilityIndicationService;
        private readonly IDomainEventDispatcher _domainEventDispatcher;
        private readonly IDynamicEccentricityTestRepository _dynamicEccentricityTestRepository;
        private readonly IDynamicTestInitialSetupDataReadModelRepository _dynamicTestInitialSetupDataReadModelRepository;
        private readonly IDynamicEccentricityResultsService _dynamicEccentricityResultsService;
        private readonly ITypeMapper _mapper;
        /// <summary>
        /// Used only to compute the minimum weighing count in the check inside Handle.
        /// </summary>
        private readonly IDynamicEccentricityNumberOfWeighingsService _numberOfWeighingsService;


        /// <summary>
        /// All eight dependencies are required, and a null one throws ArgumentNullException when
        /// the handler is constructed.
        /// </summary>
        public ResetDynamicEccentricityNumberOfWeighingsTestCommandHandler(IDeviceSettingsService deviceSettingsService,
            IDynamicTestInitialSetupDataReadModelRepository dynamicTestInitialSetupDataReadModelRepository,
            IDomainEventDispatcher domainEventDispatcher,
            IDynamicEccentricityResultsService dynamicEccentricityResultsService,
            IDynamicEccentricityTestRepository dynamicEccentricityTestRepository,
            ITypeMapper typeMapper,
            IAWIIndicationService dynamicReproducibilityIndicationService,
            IDynamicEccentricityNumberOfWeighingsService numberOfWeighingsService)
        {
            _numberOfWeighingsService = numberOfWeighingsService ?? throw new ArgumentNullException(nameof(numberOfWeighingsService));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _mapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
            _dynamicReproducibilityIndicationService = dynamicReproducibilityIndicationService ?? throw new ArgumentNullException(nameof(dynamicReproducibilityIndicationService));
            _dynamicEccentricityTestRepository = dynamicEccentricityTestRepository ?? throw new ArgumentNullException(nameof(dynamicEccentricityTestRepository));
            _dynamicTestInitialSetupDataReadModelRepository = dynamicTestInitialSetupDataReadModelRepository ??
                                                              throw new ArgumentNullException(
                                                                  nameof(dynamicTestInitialSetupDataReadModelRepository));
            _dynamicEccentricityResultsService = dynamicEccentricityResultsService ??
                                                 throw new ArgumentNullException(
                                                     nameof(dynamicEccentricityResultsService));
        }

        /// <summary>
        /// The steps before the Result chain (device settings, read model, mapping) run even when
        /// stage or test id creation later fails.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(ResetDynamicEccentricityNumberOfWeighingsTestCommand request, CancellationToken cancellationToken)
        {
            // A null request is a programming error and throws, rather than being reported as a
            // validation state.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            //obtengo la configuracion del equipo
            await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);

            //obtengo la informacion inicial para poder hacer la crusta
            var setupInfo = await _dynamicTestInitialSetupDataReadModelRepository
                .GetInitialSetupData(request.Stage,
                    request.ArticleId,
                    request.ConveyorNumber,
                    request.LaneNumber,
                    AwiccTestName.DECC.Name,
                    cancellationToken).ConfigureAwait(false);

            //mapeo la información para crustear la forma en que se va a crear la prueba
            var setupCandidate = _mapper.Map<DynamicTestInitialSetupDataReadModel, DynamicEccentricityTestSetupCandidate>(setupInfo);
            // The conveyor from the request overrides whatever the mapper put into the candidate,
            // so the candidate matches the test id built below.
            setupCandidate.ConveyorNumber = request.ConveyorNumber;
            // The requested count, not the stored one, goes into the candidate; this is what makes
            // the recreated indications follow the new number of weighings.
            setupCandidate.NumberOfRepeatingWeighings = request.NumberOfRepeatedWeighings;

            //recreo las indicaciones
            return await ValidationStateBuilder.AsUnit(CertificateStage.Create(request.Stage)
                .Bind(stage => CertificateTestId.Create(stage, request.ArticleId, request.LaneNumber, request.ConveyorNumber)
                    .Bind(testId => _dynamicEccentricityTestRepository.GetAsync(testId, cancellationToken)
                        .Tap(test =>
                        {
                            // Tolerances come from the stored test's setup rather than the read
                            // model, so changing the weighing count keeps the tolerances the test
                            // already has.
                            setupCandidate.Tolerance = test.Setup.Tolerance;
                            // Copied in the same step as the tolerance, before the minimum check
                            // and recreation read the candidate.
                            setupCandidate.StandardDeviationTolerance = test.Setup.StandardDeviationTolerance;
                        })
                        // Fewer weighings than the test needs (an emptied field sends 0) are refused on the field,
                        // which the screen leaves editable; completing the test would refuse them.
                        .Check(test =>
                        {
                            // The minimum depends on the automatic weighing type and nominal net
                            // weight taken from the read model, and on whether the stored test is
                            // the OIML closest-3 kind.
                            var minimum = _numberOfWeighingsService.GetMinimumNumberOfTests(setupCandidate.AutomaticWeighingType,
                                setupCandidate.NominalNetWeight, test.IsOimlClosest3WeighingTest);
                            // For example, with a minimum of 10 and a request of 0, the error is
                            // keyed to NumberOfRepeatingWeighings with the minimum-test code. This
                            // check then fails, so RecreateIndications is not reached.
                            return ValidationStateBuilder.Pure().AppendErrorIf(request.NumberOfRepeatedWeighings < minimum,
                                ValidationError.Create(nameof(setupCandidate.NumberOfRepeatingWeighings),
                                    DynamicTestsErrors.MinimumNumberOfTests(minimum).ErrorMessage, DynamicTestsErrors.MinTestErrorCode));
                        })
                        .Check(test => test.RecreateIndications(setupCandidate,
                            request.ConveyorNumber,
                            _dynamicReproducibilityIndicationService,
                            _dynamicEccentricityResultsService))
                    ))).ConfigureAwait(false);
        }

    }
}

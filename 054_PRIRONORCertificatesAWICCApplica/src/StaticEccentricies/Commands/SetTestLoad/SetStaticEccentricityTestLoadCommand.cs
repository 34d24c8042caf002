/*
 * Records a test load on an existing static eccentricity test. The handler first reads the
 * conveyor's maximum capacity and the device settings. It then turns the request state into a test
 * id, loads the method selection and the eccentricity, and maps the request's load into an AWICC
 * candidate. The eccentricity applies that candidate using the method selection's tolerance name,
 * its legal verification and certification flags and the injected domain services, and is then
 * saved and dispatched. The steps are chained with Bind, so a failure at an earlier step skips the
 * later ones.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.AWICC.Domain.Services.StaticEccentricities;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Exceptions;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SetTestLoad;

/// <summary>
/// The state identifies the test and the conveyor; the load itself is the TestLoad inherited from
/// SetTestLoadCommand, which the handler maps below.
/// </summary>
public sealed record SetStaticEccentricityTestLoadCommand(
    StaticTestProgressStateDto State) : SetTestLoadCommand<LoadCandidate>;

/// <summary>
/// Every injected dependency is null-checked as its field is initialised, so a missing one throws
/// when the handler is constructed rather than partway through a command.
/// </summary>
public sealed class SetStaticEccentricityTestLoadCommandHandler(
    IStaticEccentricityRepository repository,
    IAwiccHighResolutionService highResolutionService,
    IAWIIndicationService indicationService,
    IAwiccStaticToleranceService staticEccentricityToleranceService,
    IStaticEccentricityCalculationService staticEccentricityCalculationService,
    ITypeMapper mapper,
    ISpecificationFactory specificationFactory,
    IDeviceSettingsService deviceSettingsService,
    IMethodSelectionRepository methodSelectionRepository)
    : IRequestHandler<SetStaticEccentricityTestLoadCommand, Result<Unit, IValidationState>>
{
    private readonly IStaticEccentricityRepository _repository
        = repository ?? throw new ArgumentNullException(nameof(repository));

    private readonly IMethodSelectionRepository _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
    private readonly IAwiccHighResolutionService _highResolutionService
        = highResolutionService ?? throw new ArgumentNullException(nameof(highResolutionService));

    private readonly IAWIIndicationService _indicationService
        = indicationService ?? throw new ArgumentNullException(nameof(indicationService));

    private readonly IAwiccStaticToleranceService _staticEccentricityToleranceService
        = staticEccentricityToleranceService ?? throw new ArgumentNullException(nameof(staticEccentricityToleranceService));

    private readonly IStaticEccentricityCalculationService _staticEccentricityCalculationService
        = staticEccentricityCalculationService ?? throw new ArgumentNullException(nameof(staticEccentricityCalculationService));

    private readonly ITypeMapper _mapper = mapper
                                           ?? throw new ArgumentNullException(nameof(mapper));

    private ISpecificationFactory _specificationFactory
        = specificationFactory ?? throw new ArgumentNullException(nameof(specificationFactory));

    private readonly IDeviceSettingsService _deviceSettingsService
        = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));

    public async Task<Result<Unit, IValidationState>> Handle(
        SetStaticEccentricityTestLoadCommand request,
        CancellationToken cancellationToken = default)
    {
        if (request is null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        // Both lookups run before the state is turned into a test id, so they happen even when
        // that conversion fails; the capacity may come back null and is handled where it is passed
        // on.
        var conveyorMaxCapacity = await _deviceSettingsService.GetConveyorMaxCapacity(request.State.ConveyorNumber, cancellationToken).ConfigureAwait(false);
        var deviceSettings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);

        // Order of the chain: test id, then method selection, then the stored eccentricity; each
        // Bind runs only if the previous step succeeded.
        return await request.State.ToTestId()
            .Bind<StaticTestId, Unit, IValidationState>(testId =>
                this._methodSelectionRepository.GetAsync(cancellationToken)
                    .Bind(methodSelection => _repository.GetStaticEccentricityAsync(testId, cancellationToken)
                        .Bind(result => result.Match(
                            ecc =>
                            {
                                // The mapping of request.TestLoad is wrapped through
                                // ValidationStateBuilder starting from Pure(), and the result is
                                // bound straight into the eccentricity's SetTestLoadValue.
                                var resultFinal = ValidationStateBuilder.Map(
                                        ValidationStateBuilder.Pure(),
                                        () => _mapper.Map<LoadCandidate, AwiccTestLoadCandidate>(request.TestLoad))
                                    .Bind(candidate =>
                                        ecc.SetTestLoadValue(
                                            candidate,
                                            conveyorMaxCapacity ?? 0,
                                            deviceSettings.AutomaticWeighingClass,
                                            methodSelection.TolerancesToApply.Value.ToAwiccTolerance().Name,
                                            methodSelection.LegalServices.Value.LegalVerification,
                                            methodSelection.LegalServices.Value.LegalCertification,
                                            _deviceSettingsService,
                                            _highResolutionService,
                                            _indicationService,
                                            _staticEccentricityToleranceService,
                                            _staticEccentricityCalculationService,
                                            _specificationFactory));

                                // Saving and dispatching is chained with Check on the result of
                                // SetTestLoadValue, so it comes after the candidate has been
                                // applied, and AsUnit reduces the outcome to Unit.
                                return ValidationStateBuilder.AsUnit(
                                    resultFinal.Check(_ => _repository.AddOrUpdateAndDispatchAsync(ecc, cancellationToken)));
                            },
                            () => Task.FromResult<Result<Unit, IValidationState>>(ValidationStateBuilder.Zero())))))
            .ConfigureAwait(false);
    }
}

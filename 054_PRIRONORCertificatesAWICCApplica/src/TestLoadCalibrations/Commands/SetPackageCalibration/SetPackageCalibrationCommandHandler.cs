/*
 * Handles the command that sets a package calibration's test load. It gathers the conveyor's
 * maximum capacity and the method selection read model, and works out a resolution for the
 * requested load. It then loads the article's calibration, sets its nominal weight if a load was
 * given, announces the change, updates the package reference load on the dynamic test loads and
 * stores both aggregates. The steps form one chain of results, so the first failure skips every
 * later step and is returned as the validation state.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Aggregate;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Aggregates;
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.SetPackageCalibration;

/// <summary>
/// Returns Unit on success, or the validation state of the first step that failed. Nothing is
/// written or dispatched when the article has no calibration.
/// </summary>
public sealed class SetPackageCalibrationCommandHandler : IRequestHandler<SetPackageCalibrationCommand, Result<Unit, IValidationState>>
{
    private readonly IDynamicTestLoadRepository                  _dynamicTestLoadRepository;
    private readonly ITestLoadCalibrationRepository              _repository;
    /// <summary>
    /// _indicationService is passed to SetNominalWeight whatever the method selection is, while
    /// _nAWIIndicationService only supplies the resolution on the non-AWI path.
    /// </summary>
    private readonly IAwiccIndicationService                     _indicationService;
    private readonly IApplicationEventDispatcher                 _dispatcher;
    private readonly ITypeMapper                                 _mapper;
    private readonly IAwiccHighResolutionService                 _highResolutionService;
    private readonly ISpecificationFactory                       _specification;
    private readonly IDeviceSettingsService                      _deviceSettingsService;
    private readonly IMethodSelectionReadModelRepository         _methodSelectionRepository;
    private readonly INAWIIndicationService                       _nAWIIndicationService;

    /// <summary>
    /// Every dependency is required; a null argument throws ArgumentNullException with its name, so
    /// the handler never holds a missing service.
    /// </summary>
    public SetPackageCalibrationCommandHandler(IDynamicTestLoadRepository dynamicTestLoadRepository, 
                                               ITestLoadCalibrationRepository repository, 
                                               IAwiccIndicationService indicationService,
                                               IApplicationEventDispatcher dispatcher,
                                               ITypeMapper mapper,
                                               IAwiccHighResolutionService highResolutionService,
                                               IMethodSelectionReadModelRepository methodSelectionRepository,
                                               ISpecificationFactory specification,
                                               INAWIIndicationService nAWIIndicationService,
                                               IDeviceSettingsService deviceSettingsService)
    {
        _dynamicTestLoadRepository = dynamicTestLoadRepository ?? throw new ArgumentNullException(nameof(dynamicTestLoadRepository));
        _repository                = repository ?? throw new ArgumentNullException(nameof(repository));
        _indicationService         = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
        _dispatcher                = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
        _mapper                    = mapper ?? throw new ArgumentNullException(nameof(mapper));
        _highResolutionService     = highResolutionService ?? throw new ArgumentNullException(nameof(highResolutionService));
        _specification             = specification ?? throw new ArgumentNullException(nameof(specification));
        _deviceSettingsService     = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
        _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
        _nAWIIndicationService     = nAWIIndicationService ?? throw new ArgumentNullException(nameof(nAWIIndicationService));
    }

    public async Task<Result<Unit, IValidationState>> Handle(SetPackageCalibrationCommand request, CancellationToken cancellationToken)
    {
        if (request is null) throw new ArgumentNullException(nameof(request));

        // The capacity may be null; it is later passed to SetNominalWeight as 0m.
        var conveyorMaxCapacity = await _deviceSettingsService.GetConveyorMaxCapacity(request.State.ConveyorNumber, cancellationToken)
                                                              .ConfigureAwait(false);

        // The read model's UseNonAWIControlInstrument flag picks the resolution service below, and
        // it is passed, negated, to SetNominalWeight.
        var methodSelection = await _methodSelectionRepository.GetTestMethodsReadModelAsync(cancellationToken)
                                                              .ConfigureAwait(false);

        // The load becomes 0 when the command's load or its nested load is missing. For example, a
        // cleared load gives testLoad = 0 and a resolution is still computed for it, but that
        // resolution is only used when a load was given.
        var testLoad = request.TestLoad?.TestLoad is null ? 0 : (decimal) request.TestLoad.TestLoad.TestLoad;

        // The non-AWI service takes only the load, while the high resolution service also takes
        // the conveyor and the PackageCalibration test type, so the conveyor matters here only on
        // the AWI path.
        decimal? testLoadResolution = methodSelection.UseNonAWIControlInstrument
                                          ? _nAWIIndicationService.GetResolution(testLoad)
                                          : _highResolutionService.GetResolution(testLoad, request.State.ConveyorNumber, AwiccTestType.PackageCalibration);

        // Loads the article's calibration, and a missing one fails with
        // ValidationStateBuilder.Zero().Error. When a load is given, SetNominalWeight runs with
        // the gathered capacity, conveyor, services and resolution. On success it dispatches
        // NotifyNominalValueChanged with the new nominal, and the chain goes on with the
        // calibration itself. Without a load, the calibration passes through unchanged. The
        // dynamic test loads are saved before the calibration, each through Check, which keeps the
        // calibration as the chain's value.
        return await _repository.GetAsync(request.State.ArticleId, cancellationToken)
                                .EnsureNotNull(ValidationStateBuilder.Zero().Error)
                                .BindIf(_ => request.TestLoad is not null,
                                        calibration => calibration.SetNominalWeight(request.TestLoad,
                                                                                    conveyorMaxCapacity                 ?? 0m,
                                                                                    request.State.ConveyorNumber,
                                                                                    _indicationService, 
                                                                                    testLoadResolution,
                                                                                    !methodSelection.UseNonAWIControlInstrument,
                                                                                    _specification)
                                                                          .Tap(nominal => _dispatcher.Dispatch(new NotifyNominalValueChanged(nominal)))
                                                                          .Map(_ => calibration))
                                .Check(calibration => _dynamicTestLoadRepository.GetAsync(cancellationToken)
                                                                                .Check(testLoads =>
                                                                                       {
                                                                                           // The candidate is mapped from the whole command;
                                                                                           // its reference load is then taken from the
                                                                                           // calibration rather than from the request.
                                                                                           var candidate = _mapper.Map<SetPackageCalibrationCommand, PackageCalibrationCandidate>(request);
                                                                                           // The package keeps the load its weights make up (the
                                                                                           // one set now), or the first suggested load when the
                                                                                           // load is cleared (abandoned), which the screen shows
                                                                                           // when it opens again.
                                                                                           candidate.ReferenceWeightsTestLoad = (request.TestLoad is null ? calibration.OriginalNominalWeight : calibration.NominalWeight)!.Value;

                                                                                           // A failed update ends the chain before anything is
                                                                                           // saved. On success the next Check stores the same
                                                                                           // testLoads object that was loaded, since Check
                                                                                           // passes on the original value.
                                                                                           return testLoads.UpdatePackageReferenceTestLoad(candidate, _highResolutionService);
                                                                                       }).Check(testLoads => _dynamicTestLoadRepository.AddOrUpdateAsync(testLoads, cancellationToken)))
                                .Check(_ => _repository.AddOrUpdateElementAsync(_, cancellationToken: cancellationToken))
                                .AsUnit()
                                .ConfigureAwait(false);
    }

}

/*
 * Builds the method selection for the current certificate once and keeps it in step with recorded
 * progress. Handle first looks for a stored selection. Only when none exists does it read the
 * certificate, build a new selection from the device's weighing type, lane count and conveyors,
 * and fill it from spec data when that data is present. Either way the selection then passes
 * through GetTestsPerformedAsync, which marks tests or package calibration already done, and is
 * then written back through the repository. A failed step skips the rest, and its validation state
 * is what Handle returns.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.SpecData;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Progress.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;


namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection;

public class InitializeMethodSelectionCommandHandler : IRequestHandler<InitializeMethodSelectionCommand, Result<Unit, IValidationState>>
{
    private readonly IMethodSelectionRepository _methodSelectionRepository;
    private readonly ICertificateRepository _certificateRepository;
    private readonly IAwiccSpecDataService _specData;
    private readonly IProgressRepositoryReadModel _progressRepository;
    private readonly ITypeMapper _mapper;

    /// <summary>
    /// Each dependency is required, so a null one throws ArgumentNullException at construction
    /// rather than failing later inside Handle.
    /// </summary>
    public InitializeMethodSelectionCommandHandler(IMethodSelectionRepository methodSelectionRepository, ICertificateRepository certificatesRepository, IAwiccSpecDataService specData, IProgressRepositoryReadModel progressRepository, ITypeMapper mapper)
    {
        _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
        _certificateRepository = certificatesRepository ?? throw new ArgumentNullException(nameof(certificatesRepository));
        _specData = specData ?? throw new ArgumentNullException(nameof(specData));
        _progressRepository = progressRepository ?? throw new ArgumentNullException(nameof(progressRepository));
        _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
    }

    /// <summary>
    /// On success Handle yields only Unit: after AddOrUpdateAsync has stored the selection, AsUnit
    /// drops it, and a failed save becomes the result instead.
    /// </summary>
    public Task<Result<Unit, IValidationState>> Handle(InitializeMethodSelectionCommand request, CancellationToken cancellationToken)
    {
        // Pure() opens a successful chain so that each later step can be written as Bind, Map or
        // Check on the running result.
        return ValidationStateBuilder.Pure()
                                     .Bind(async _ => await _methodSelectionRepository.GetAsMaybeAsync(cancellationToken))
                                     .Bind(result => result.Match(
                                            async methods => await Task.FromResult(ValidationStateBuilder.Pure(methods)),
                                            async () => await _certificateRepository.GetAsync(cancellationToken)
                                                                                    .Map(certificate =>
                                                                                             MethodSelectionEssence.Create(DeviceDescriptor.Create(certificate.Device.AutomaticWeighingType, certificate.Device.NumberOfLanes, certificate.Device.Conveyors)))
                                                                                    .Tap(async methodSelection =>
                                                                                    {
                                                                                        // Spec data is read only for a freshly created
                                                                                        // selection, so an already stored selection keeps
                                                                                        // whatever services and test methods it holds.
                                                                                        var testMethodsReadModel = await _specData.GetMethodSelectionAsync(cancellationToken).ConfigureAwait(false);

                                                                                        // When no spec data comes back, the new selection
                                                                                        // goes on with only its device descriptor set.
                                                                                        if (testMethodsReadModel is not null)
                                                                                        {
                                                                                            // Mapped once and handed to both
                                                                                            // SetCalibrationServices and SetTestMethods, so both
                                                                                            // receive the same candidate object.
                                                                                            var candidateTestMethods = _mapper.Map<TestMethodsReadModel, TestMethodsCandidate>(testMethodsReadModel.TestMethods);
                                                                                            methodSelection.SetCalibrationServices(_mapper.Map<ServicesToPerformReadModel, CalibrationServicesCandidate>(testMethodsReadModel.Services), candidateTestMethods);
                                                                                            // The one Services read model is mapped three ways,
                                                                                            // into calibration, legal and additional service
                                                                                            // candidates. Legal services also take the mapped
                                                                                            // tolerances and the Services.MID value.
                                                                                            methodSelection.SetLegalServices(_mapper.Map<ServicesToPerformReadModel, LegalServicesCandidate>(testMethodsReadModel.Services),
                                                                                                                             _mapper.Map<TolerancesToApplyReadModel, TolerancesToApplyCandidate>(testMethodsReadModel.Tolerances), testMethodsReadModel.Services.MID);
                                                                                            methodSelection.SetAdditionalServices(_mapper.Map<ServicesToPerformReadModel, AdditionalServicesCandidate>(testMethodsReadModel.Services));
                                                                                            // Tap discards these calls' results and passes on
                                                                                            // the same selection instance, so they take effect
                                                                                            // only through changes made to that instance.
                                                                                            methodSelection.SetTestMethods(candidateTestMethods);
                                                                                        }
                                                                                    })))
                                     .Map(methods => GetTestsPerformedAsync(cancellationToken, methods))
                                     .Check(methods => _methodSelectionRepository.AddOrUpdateAsync(methods, cancellationToken))
                                     .AsUnit<MethodSelectionEssence>();
    }

    /// <summary>
    /// Runs for both the stored and the new selection, so the marks are re-derived from current
    /// progress on every call.
    /// </summary>
    private async Task<MethodSelectionEssence> GetTestsPerformedAsync(CancellationToken cancellationToken, MethodSelectionEssence methodSelection)
    {
        // The dynamic-test query runs only when no static test is found, and either being true
        // sets the same mark. For example, static false and dynamic true gives one
        // WithTestsPerformed call.
        var isAnyStaticTestPerformed = await _progressRepository.IsAnyStaticTestPerformed(cancellationToken).ConfigureAwait(false);

        if (isAnyStaticTestPerformed)
        {
            methodSelection = methodSelection.WithTestsPerformed();
        }
        else
        {
            var isAnyDynamicTestPerformed =
                await _progressRepository.IsAnyDynamicTestPerformed(cancellationToken).ConfigureAwait(false);

            if (isAnyDynamicTestPerformed)
            {
                methodSelection = methodSelection.WithTestsPerformed();
            }
        }

        // Calibration is checked independently of the test flags, so a selection can end up with
        // both marks, either one or neither.
        var isAnyPackageCalibrated = await _progressRepository.IsAnyPackageCalibrated(cancellationToken).ConfigureAwait(false);

        if (isAnyPackageCalibrated)
        {
            methodSelection = methodSelection.WithCalibrationPerformed();
        }

        // Each With… call's return value replaces the local, so the returned selection carries the
        // marks.
        return methodSelection;
    }
}

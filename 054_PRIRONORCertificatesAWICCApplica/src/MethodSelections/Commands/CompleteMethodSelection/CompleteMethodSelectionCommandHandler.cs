/*
 * Completes a method selection. It loads the stored selection, rebuilds a MethodSelection
 * aggregate with the tolerance service and device settings, saves it and dispatches its domain
 * events. It then updates the certificate from the rebuilt test methods and the project's MID work
 * instruction, and saves the certificate. The steps are chained with CSharpFunctionalExtensions,
 * so a failed Result skips every later step and its error becomes the returned result. On success
 * the value is reduced to Unit.
 */
using NorreRo.Common.Domain.Extensions;
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using ISFS.Core;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.CompleteMethodSelection
{
    public sealed class CompleteMethodSelectionCommandHandler : IRequestHandler<CompleteMethodSelectionCommand, Result<Unit, IValidationState>>
    {
        private readonly IMethodSelectionRepository _methodSelectionRepository;
        private readonly IDomainEventDispatcher     _domainEventDispatcher;
        private readonly IAwiccToleranceService     _awiccToleranceService;
        private readonly IDeviceSettingsService     _deviceSettingsService;
        private readonly ICertificateRepository     _certificateRepository;
        private readonly IAwiccProjectSettings      _awiccProjectSettings;

        /// <summary>
        /// Each dependency is null-checked here, so a missing one fails when the handler is built
        /// rather than partway through a request.
        /// </summary>
        public CompleteMethodSelectionCommandHandler(
            IMethodSelectionRepository methodSelectionRepository,
            IDomainEventDispatcher domainEventDispatcher,
            IAwiccToleranceService awiccToleranceService,
            IDeviceSettingsService deviceSettingsService,
            ICertificateRepository certificateRepository,
            IAwiccProjectSettings awiccProjectSettings)
        {
            _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
            _awiccToleranceService = awiccToleranceService ?? throw new ArgumentNullException(nameof(awiccToleranceService));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
            _awiccProjectSettings = awiccProjectSettings ?? throw new ArgumentNullException(nameof(awiccProjectSettings));
        }

        public async Task<Result<Unit, IValidationState>> Handle(CompleteMethodSelectionCommand request, CancellationToken cancellationToken)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));

            // Device settings are loaded before the chain starts, even when the repository read
            // that follows fails.
            var deviceSettings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);

            return await _methodSelectionRepository.GetAsync(cancellationToken)
                .Bind( essence => MethodSelection.Create(essence, _awiccToleranceService, deviceSettings)
                    .Check(methods => _methodSelectionRepository.AddOrUpdateAsync(methods , cancellationToken))
                    .Tap(async methods =>
                    {
                        // Events are awaited one at a time in list order, and only after the save
                        // succeeded.
                        foreach (var ev in methods.DomainEvents)
                            await _domainEventDispatcher.DispatchAsync(ev, cancellationToken);
                    })
                    .Tap(methods => methods.ClearDomainEvents()))
                .Bind( methods =>
                    _certificateRepository.GetAsync(cancellationToken)
                        .Check(cert => cert.SetDisplayModeDefaultValues(methods.TestMethods.UseNonAWIControlInstrument.Value))
                        .Check(cert => cert.SetMIDWorkInstructionNumber(_awiccProjectSettings.MIDWorkInstruction, request.MethodSelection.ServicesToPerform.MID))
                        .Check(cert => _certificateRepository.AddOrUpdateAsync(cert, cancellationToken)))
                .AsUnit()
                .ConfigureAwait(false);
        }
    }
}

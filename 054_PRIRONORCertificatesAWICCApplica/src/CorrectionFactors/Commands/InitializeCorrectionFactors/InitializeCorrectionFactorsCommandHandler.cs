using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.CreateCorrectionFactor;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.InitializeCorrectionFactors
{
    /// <summary>
    /// Creates the default correction factor of every lane and conveyor of the device at the current stage, each as
    /// the create command does (one already stored is kept, its recommended value is recalculated); the first failure
    /// stops the rest.
    /// </summary>
    public class InitializeCorrectionFactorsCommandHandler : IRequestHandler<InitializeCorrectionFactorsCommand, Result<Unit, IValidationState>>
    {
        private readonly IMediator _mediator;
        private readonly ICertificateReadModelRepository _certificateReadModelRepository;
        private readonly IDeviceSettingsService _deviceSettingsService;

        public InitializeCorrectionFactorsCommandHandler(IMediator mediator, ICertificateReadModelRepository certificateReadModelRepository, IDeviceSettingsService deviceSettingsService)
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _certificateReadModelRepository = certificateReadModelRepository ?? throw new ArgumentNullException(nameof(certificateReadModelRepository));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
        }

        public async Task<Result<Unit, IValidationState>> Handle(InitializeCorrectionFactorsCommand request, CancellationToken cancellationToken)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));

            var stage = await _certificateReadModelRepository.GetCurrentStage(cancellationToken).ConfigureAwait(false);
            if (stage.IsFailure) return Result.Failure<Unit, IValidationState>(stage.Error);

            var settings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);
            foreach (var lane in Enumerable.Range(1, settings.NumberOfLanes))
            {
                foreach (var conveyor in settings.Conveyors.Select(c => c.Number))
                {
                    var created = await _mediator.Send(new CreateCorrectionFactorCommand(new CreateCorrectionFactorDto(lane, conveyor), stage.Value), cancellationToken).ConfigureAwait(false);
                    if (created.IsFailure) return created;
                }
            }

            return ValidationStateBuilder.Pure();
        }
    }
}

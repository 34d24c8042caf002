/*
 * Builds the condition for the current certificate stage from the submitted conditions and the
 * device settings, then stores it. The stage comes from the certificate read model and is
 * validated. A final stage is replaced by the AsLeft stage before the condition is created. The
 * device type and bidirectional flag come from settings read before the chain, and the configured
 * speed comes from a second read inside it. Condition.Create validates the combination, and only a
 * valid condition reaches AddOrUpdateElementAsync.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Commands.SetConditions
{
    public class SetConditionsCommandHandler : IRequestHandler<SetConditionsCommand, Result<Unit, IValidationState>>
    {
        /// <summary>
        /// Receives the finished condition, and the result of its AddOrUpdateElementAsync becomes
        /// the handler's result.
        /// </summary>
        private readonly IConditionsRepository _conditionsRepository;
        private readonly ICertificateReadModelRepository _certificateRepository;
        private readonly IDeviceSettingsService _deviceService;
        private readonly ITypeMapper _typeMapper;

        public SetConditionsCommandHandler(
            IConditionsRepository conditionsRepository,
            ICertificateReadModelRepository readModelCertificateRepository,
            IDeviceSettingsService deviceService,
            ITypeMapper typeMapper
        )
        {
            _conditionsRepository = conditionsRepository ?? throw new ArgumentNullException(nameof(conditionsRepository));
            _certificateRepository = readModelCertificateRepository ?? throw new ArgumentNullException(nameof(readModelCertificateRepository));
            _deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        /// <summary>
        /// The request is not null-checked here; its Conditions are mapped to a ConditionCandidate
        /// by the type mapper inside the chain.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(
            SetConditionsCommand request,
            CancellationToken cancellationToken
        )
        {
            // These settings supply the checkweigher and bidirectional flags passed to
            // Condition.Create.
            DeviceSettingsDto device = await _deviceService
                .GetDeviceSettings(cancellationToken)
                .ConfigureAwait(false);

            // Example: a stored stage that CertificateStage.Create turns into Final is swapped for
            // AsLeft, so the condition is recorded against AsLeft; any other valid stage passes
            // through unchanged. The checkweigher flag is true only when the device type string
            // equals the name of AutomaticWeighingType.Checkweigher.
            return await _certificateRepository
                .GetCurrentStage(cancellationToken)
                .Bind(stageValue => CertificateStage.Create(stageValue))
                .Map(stage => stage == CertificateStage.Final ? CertificateStage.AsLeft : stage)
                .Bind(async stage =>
                    ValidationStateBuilder
                        .Pure(await _deviceService
                            .GetDeviceSettings(cancellationToken)
                            .ConfigureAwait(false))
                        .Bind(settings =>
                            Condition.Create(
                                stage,
                                _typeMapper.Map<ConditionsDto, ConditionCandidate>(request.Conditions),
                                device.AutomaticDeviceType == AutomaticWeighingType.Checkweigher.Name,
                                device.IsBidirectional,
                                settings.ConfiguredSpeedNotInSpeedUnits
                            )
                        )
                )
                .Bind(condition => _conditionsRepository.AddOrUpdateElementAsync(condition, cancellationToken))
                .ConfigureAwait(false);
        }
    }
}

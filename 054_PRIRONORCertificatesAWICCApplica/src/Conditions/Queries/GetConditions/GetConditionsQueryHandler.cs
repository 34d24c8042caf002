/*
 * Answers the get-conditions query by reading the certificate's current stage from the read model,
 * turning it into a CertificateStage and treating Final as AsLeft, then loading that stage's
 * condition essence from the conditions repository. The essence is mapped to a ConditionsDto and
 * completed with device settings and the photo-eye validation rule for its stage. Each step runs
 * on a CSharpFunctionalExtensions Result, so a failed stage lookup, an invalid stage value or a
 * failed repository read skips the later steps and is returned as the failure. A null DTO is
 * turned into a failure as well.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ValidationErrors;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Queries.GetConditions
{
    /// <summary>
    ///  Represents a query handler which is responsible for retrieving the conditions.
    /// </summary>
    /// <seealso cref="IRequestHandler{GetConditionsQuery, Result{ConditionsDto, IValidationState}}" />
    public class GetConditionsQueryHandler : IRequestHandler<GetConditionsQuery, Result<ConditionsDto, IValidationState>>
    {
        private readonly IConditionsRepository _conditionsRepository;
        private readonly ICertificateReadModelRepository _certificateRepository;
        private readonly ITypeMapper _typeMapper;
        private readonly IDeviceSettingsService _deviceSettingsService;

        /// <summary>
        /// Initializes a new instance of the <see cref="GetConditionsQueryHandler" /> class.
        /// </summary>
        /// <param name="conditionsRepository">The condition repository.</param>
        /// <param name="readModelCertificateRepository">The read model certificate repository.</param>
        /// <param name="typeMapper">The type mapper.</param>
        /// <param name="deviceSettingsService">The device settings service.</param>
        /// <exception cref="ArgumentNullException">conditionsRepository
        /// or
        /// readModelCertificateRepository
        /// or
        /// typeMapper
        /// or
        /// deviceSettingsService.</exception>
        public GetConditionsQueryHandler(
            IConditionsRepository conditionsRepository,
            ICertificateReadModelRepository readModelCertificateRepository,
            ITypeMapper typeMapper,
            IDeviceSettingsService deviceSettingsService)
        {
            _conditionsRepository = conditionsRepository ?? throw new ArgumentNullException(nameof(conditionsRepository));
            _certificateRepository = readModelCertificateRepository ?? throw new ArgumentNullException(nameof(readModelCertificateRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
        }

        /// <inheritdoc />
        public async Task<Result<ConditionsDto, IValidationState>> Handle(GetConditionsQuery request, CancellationToken cancellationToken)
        {
            // Final is redirected to AsLeft before the repository call, so the final stage shows
            // the as-left conditions: a stored stage that creates Final loads the AsLeft essence.
            return await _certificateRepository.GetCurrentStage(cancellationToken)
                .Bind(stageValue => CertificateStage.Create(stageValue))
                .Map(stage => stage == CertificateStage.Final
                    ? CertificateStage.AsLeft
                    : stage)
                .Bind(stage => _conditionsRepository.GetAsync(stage, cancellationToken))
                .Map(essence => CreateConditionsDto(essence, cancellationToken))
                .EnsureNotNull(ValidationStateBuilder.Zero<ConditionsDto>().Error)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Runs only after the repository read succeeded. A null essence throws here instead of
        /// becoming a Result failure.
        /// </summary>
        private async Task<ConditionsDto> CreateConditionsDto(ConditionEssence essence, CancellationToken cancellationToken)
        {
            if (essence == null)
            {
                throw new ArgumentNullException(nameof(essence));
            }

            // The mapper fills the condition fields. The three device fields below are assigned
            // afterwards, so they always take their values from the device settings, overwriting
            // whatever the mapping set.
            var dto = _typeMapper.Map<ConditionEssence, ConditionsDto>(essence);

            DeviceSettingsDto deviceSettings = await _deviceSettingsService.GetDeviceSettings(cancellationToken)
                .ConfigureAwait(false);
            dto.SpeedUnitOfMeasure = deviceSettings.SpeedUnitOfMeasure;
            dto.IsBidirectionalDevice = deviceSettings.IsBidirectional;
            // The device type is compared as a string against the Checkweigher name, so the flag
            // is true only on an exact match.
            dto.IsCheckweigher = deviceSettings.AutomaticDeviceType == AutomaticWeighingType.Checkweigher.Name;

            // Only an essence whose id is AsFound gets the as-found photo-eye rule. Every other
            // stage id gets the as-left rule, including AsLeft reached through Final.
            dto.Messages = new ValidationErrorCollection(essence.Id == CertificateStage.AsFound
                ? ConditionsValidationMessages.PhotoEyesAsFoundStageRule()
                : ConditionsValidationMessages.PhotoEyesAsleftStageRule());

            return dto;
        }
    }
}

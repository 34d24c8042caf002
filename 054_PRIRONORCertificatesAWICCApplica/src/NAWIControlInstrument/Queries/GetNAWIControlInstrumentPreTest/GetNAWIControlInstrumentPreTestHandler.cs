/*
 * Answers the pre-test query by loading the stored control-instrument pre-test and failing with an
 * element-not-found validation state when nothing comes back. On success it maps the aggregate to
 * a DTO and then amends that DTO's setup in place. The amended setup gets the article's nominal
 * gross weight, converted using the device's mass unit and the instrument setup's weighing unit,
 * together with that unit's display name. Because the change happens in place, the caller receives
 * the same mapped instance.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;


namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Queries.GetNAWIControlInstrumentPreTest
{
    /// <summary>
    /// Being a record, it gets compiler-generated value equality over its injected dependencies,
    /// and MediatR resolves it as the handler whose response type must match the query's declared
    /// result.
    /// </summary>
    public record GetNAWIControlInstrumentPreTestHandler
       : IRequestHandler<GetNAWIControlInstrumentPreTestQuery,
           Result<NAWIControlInstrumentPreTestDto, IValidationState>>
    {
        private readonly INAWIControlInstrumentSetupRepository _nAWIControlInstrumentSetup;
        private readonly IDeviceSettingsService _deviceSettingsService;
        private readonly INAWIControlInstrumentPreTestRepository _controlInstrumentPreTestRepository;
        private readonly ITypeMapper<Domain.Context.NAWIControlInstrument.Aggregates.NAWIControlInstrumentPreTest, NAWIControlInstrumentPreTestDto> _typeMapper;
        private readonly IDynamicTestLoadReadModelRepository _dynamicTestLoadReadModelRepository;

        /// <summary>
        /// Each dependency is checked here, so a missing registration fails when the handler is
        /// built rather than partway through a query.
        /// </summary>
        public GetNAWIControlInstrumentPreTestHandler(INAWIControlInstrumentSetupRepository nAWIControlInstrumentSetup,
            INAWIControlInstrumentPreTestRepository controlInstrumentPreTestRepository,
            IDynamicTestLoadReadModelRepository dynamicTestLoadReadModelRepository,
            IDeviceSettingsService deviceSettingsService,
            ITypeMapper<Domain.Context.NAWIControlInstrument.Aggregates.NAWIControlInstrumentPreTest, NAWIControlInstrumentPreTestDto> typeMapper)
        {
            _nAWIControlInstrumentSetup = nAWIControlInstrumentSetup ?? throw new ArgumentNullException(nameof(nAWIControlInstrumentSetup));
            _controlInstrumentPreTestRepository = controlInstrumentPreTestRepository ?? throw new ArgumentNullException(nameof(controlInstrumentPreTestRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _dynamicTestLoadReadModelRepository = dynamicTestLoadReadModelRepository ?? throw new ArgumentNullException(nameof(dynamicTestLoadReadModelRepository));
        }

        /// <summary>
        /// If the stored pre-test cannot be loaded, or none is stored yet (the screen creates it
        /// first), mapping and amending are skipped and that failure is returned. Otherwise the
        /// same DTO instance comes back after AmmendData has changed it.
        /// </summary>
        public async Task<Result<NAWIControlInstrumentPreTestDto, IValidationState>> Handle(GetNAWIControlInstrumentPreTestQuery request, CancellationToken cancellationToken) =>
            await _controlInstrumentPreTestRepository
                .GetAsync(cancellationToken)
                .Ensure(nawi => nawi != null, _ => ValidationStateBuilder.Zero()
                    .AppendError(Domain.Context.Common.ValidationMessages.GeneralErrors.ElementNotFound(nameof(Domain.Context.NAWIControlInstrument.Aggregates.NAWIControlInstrumentPreTest), string.Empty)).Error)
                .Map(nawi => _typeMapper.Map(nawi))
                .Tap(async mappedNawi => await AmmendData(mappedNawi, cancellationToken))
                .ConfigureAwait(false);

        /// <summary>
        /// Runs only after a successful mapping and mutates the DTO in place; it returns no result,
        /// so a failed setup lookup inside it never turns the query into a failure.
        /// </summary>
        private async Task AmmendData(NAWIControlInstrumentPreTestDto preTestDto, CancellationToken cancellationToken)
        {
            var awiSettings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);
            // Looks up the article by the id the mapper copied into the DTO, which is why mapping
            // has to happen before this call.
            var article = await _dynamicTestLoadReadModelRepository.GetArticleReadModelAsync(preTestDto.Setup.ArticleId, cancellationToken).ConfigureAwait(false);

            // Tap runs the lambda only when the setup lookup succeeds; otherwise the DTO keeps the
            // weight and unit produced by the mapper.
            await _nAWIControlInstrumentSetup
               .GetAsync(cancellationToken)
               .Tap(setup =>
               {
                   var massUnitOfMeasure = MassUnitOfMeasure.Create(awiSettings.MassUnitOfMeasure).Value;

                   // The article's nominal gross weight is converted between the device-settings
                   // unit and the setup's weighing unit before it overwrites the mapped value.
                   preTestDto.Setup.NominalGrossWeight = massUnitOfMeasure.ConvertTo(setup.WeighingConfiguration.UnitOfMeasure, article.NominalGrossWeight).Value;
                   // The label comes from the same setup unit used for the conversion, so the
                   // weight and the unit shown to the caller agree.
                   preTestDto.Setup.MassUnitOfMeasure = setup.WeighingConfiguration.UnitOfMeasure.DisplayName;
               }).ConfigureAwait(false);
        }
    }
}

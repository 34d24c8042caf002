/*
 * Answers a dynamic repeatability query by building a test id from the request, loading the test
 * aggregate and mapping it to a DTO. The DTO then gets the device settings and the initial setup
 * data read for the DREP test name, followed by tolerance flags, the conveyor number and both MPE
 * values on its Setup. The steps run as a Result chain, so each one runs only if the one before
 * succeeded. The setup-data mapping overwrites Setup fields from the aggregate mapping, so
 * anything set on Setup after it wins.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Queries.GetDynamicRepeatability
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using CSharpFunctionalExtensions;

    using MediatR;

    using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
    using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
    using PRIRONOR.Certificates.AWICC.Domain.Services;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.TypeMapping;

    /// <summary>
    /// Registered as the MediatR handler for GetDynamicRepeatabilityQuery; on success the Result
    /// carries the filled DTO, on failure the IValidationState produced by the first failing step.
    /// </summary>
    public class GetDynamicRepeatabilityQueryHandler
        : IRequestHandler<GetDynamicRepeatabilityQuery,
            Result<DynamicRepeatabilityDto, IValidationState>>
    {
        /// <summary>
        /// The dynamic repeatability repository.
        /// </summary>
        private readonly IDynamicRepeatabilityTestRepository _dynamicRepeatabilityRepository;

        /// <summary>
        /// The type mapper.
        /// </summary>
        private readonly ITypeMapper _typeMapper;

        /// <summary>
        /// Called with only the cancellation token, so DeviceInfo does not depend on which test was
        /// requested.
        /// </summary>
        private readonly IDeviceSettingsService _deviceSettingsService;
        /// <summary>
        /// Turns the MPE values stored on the aggregate's setup into the RangedNumeric form the DTO
        /// exposes.
        /// </summary>
        private readonly IAwiccToleranceService _tolerances;
        /// <summary>
        /// Supplies the setup data keyed by stage, article, conveyor, lane and test name that is
        /// mapped over the DTO's Setup.
        /// </summary>
        private readonly IDynamicTestInitialSetupDataReadModelRepository _dynamicTestInitialSetupDataReadModelRepository;

        /// <summary>
        /// Initializes a new instance of the <see cref="GetDynamicRepeatabilityQueryHandler" /> class.
        /// </summary>
        /// <param name="dynamicRepeatabilityRepository">The dynamic repeatability repository.</param>
        /// <param name="typeMapper">The type mapper.</param>
        /// <param name="dynamicTestInitialSetupDataReadModelRepository">The dynamic test initial setup data read model repository.</param>
        /// <param name="deviceSettingsService">The device settings service.</param>
        /// <param name="tolerances">The tolerances.</param>
        public GetDynamicRepeatabilityQueryHandler(
            IDynamicRepeatabilityTestRepository dynamicRepeatabilityRepository,
            ITypeMapper typeMapper,
            IDynamicTestInitialSetupDataReadModelRepository dynamicTestInitialSetupDataReadModelRepository,
            IDeviceSettingsService deviceSettingsService,
            IAwiccToleranceService tolerances)
        {
            // Every dependency is checked here, so a missing registration fails when the handler
            // is built rather than part-way through a query.
            this._dynamicRepeatabilityRepository = dynamicRepeatabilityRepository ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityRepository));
            this._typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            this._deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            this._tolerances = tolerances ?? throw new ArgumentNullException(nameof(tolerances));
            this._dynamicTestInitialSetupDataReadModelRepository =
                dynamicTestInitialSetupDataReadModelRepository ?? throw new ArgumentNullException(nameof(dynamicTestInitialSetupDataReadModelRepository));
        }
        /// <summary>
        /// Handles the specified request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The dynamic repeatability test data or the validation state.</returns>
        /// <exception cref="ArgumentNullException">Thrown when the request is null.</exception>
        public Task<Result<DynamicRepeatabilityDto, IValidationState>> Handle(GetDynamicRepeatabilityQuery request, CancellationToken cancellationToken)
        {
            // A null request is a programming error and throws, unlike an invalid id, which comes
            // back as a failed Result.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // An invalid id, a failed repository load or no test (none was created for want of a
            // tolerance) stops the chain, and its validation state is returned.
            return CertificateTestId.Create(request.Stage, request.ArticleId, request.LaneNumber, request.ConveyorNumber)
                .Bind(certId => this._dynamicRepeatabilityRepository.GetAsync(certId, cancellationToken))
                .Ensure(test => test != null, _ => ValidationStateBuilder.Zero()
                    .AppendError(Domain.Context.Common.ValidationMessages.GeneralErrors.ElementNotFound(nameof(Domain.Context.DynamicRepeatability.Aggregates.DynamicRepeatabilityTest), string.Empty)).Error)
                .Bind(test => ValidationStateBuilder.Pure()
                .Map(_ => this._typeMapper.Map<Domain.Context.DynamicRepeatability.Aggregates.DynamicRepeatabilityTest, DynamicRepeatabilityDto>(test))
                .Tap(async dto => dto.DeviceInfo = await this._deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false))
                .Tap(
                async dto =>
                {
                    // The argument order here is conveyor then lane, the reverse of
                    // CertificateTestId.Create above; keep it matched to the read model's
                    // signature when editing.
                    var setupData = await this._dynamicTestInitialSetupDataReadModelRepository
                    .GetInitialSetupData(request.Stage, request.ArticleId, request.ConveyorNumber, request.LaneNumber, AwiccTestName.DREP.Name, cancellationToken).ConfigureAwait(false);

                    // Maps into the existing Setup instance rather than replacing it, so this
                    // relies on the first mapping having created Setup.
                    this._typeMapper.Map(setupData, dto.Setup);
                    // An exact, case-sensitive string match on the tolerance name; any other name
                    // leaves this false.
                    dto.Setup.IsCustomTolerance = dto.Setup.AwiccStandardTolerance == Domain.Context.MethodSelections.ValueObjects.AwiccTolerance.CustomTolerance.Name;
                    // True for either OIML variant, initial or in-service; a tolerance that is
                    // neither custom nor OIML leaves both flags false.
                    dto.Setup.IsOimlTolerance = dto.Setup.AwiccStandardTolerance == Domain.Context.MethodSelections.ValueObjects.AwiccTolerance.OimlInitial.Name ||
                        dto.Setup.AwiccStandardTolerance == Domain.Context.MethodSelections.ValueObjects.AwiccTolerance.OimlInService.Name;
                    // Taken from the request, so the conveyor shown always matches the one the
                    // test was looked up by.
                    dto.Setup.ConveyorNumber = request.ConveyorNumber;

                    // Read from the loaded aggregate, not the setup data, and assigned after that
                    // mapping so these values replace whatever it wrote.
                    dto.Setup.MPESystematicError = this._tolerances.NumericMpeFromValue(test.Setup.MPESystematicError);
                    dto.Setup.MPEStandardDeviation = this._tolerances.NumericMpeFromValue(test.Setup.MPEStandardDeviation);
                }));
        }
    }
}

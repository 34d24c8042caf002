/*
 * Takes indication records for the left side of a dynamic eccentricity test, maps them to
 * candidates, and hands them to the loaded test together with the device's automatic type and a
 * results service. The test id is built from the request's stage, article, lane and conveyor, and
 * the test is loaded by that id. If the indications are accepted, the test's domain events are
 * dispatched and then cleared from the test. Once the test is loaded, its sent flag is set to
 * false and it is saved, whether or not the indications were accepted.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.SendLeftLMDCData
{
    using NorreRo.Common.Domain.Extensions;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using MediatR;
    using CSharpFunctionalExtensions;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
    using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Services;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
    using PRIRONOR.Certificates.DDD.Core.Domain;
    using PRIRONOR.TypeMapping;
    using ISFS.Core;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
    using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
    using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;


    /// <summary>
    /// SetLeftDynamicEccentricityLMDCCommandHandler.
    /// </summary>
    public class SetLeftDynamicEccentricityLMDCCommandHandler : IRequestHandler<SetLeftDynamicEccentricityLMDCCommand, Result<Unit, IValidationState>>
    {
        #region Attributes

        /// <summary>
        /// Loads the test by id, and saves it at the end of every request whose test was found.
        /// </summary>
        private IDynamicEccentricityTestRepository _dynamicEccentricityTestRepository;
        /// <summary>
        /// Receives each domain event raised by the test, but only when setting the indications
        /// succeeds.
        /// </summary>
        private readonly IDomainEventDispatcher _domainEventDispatcher;
        private ITypeMapper _typeMapper;
        /// <summary>
        /// Passed unchanged into the test's SetLeftLMDCIndications call.
        /// </summary>
        private IDynamicEccentricityResultsService _dynamicEccentricityResultsService;
        /// <summary>
        /// Read once per request; only AutomaticDeviceType is used from the settings it returns.
        /// </summary>
        private IDeviceSettingsService _deviceSettingsService;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SetLeftDynamicEccentricityLMDCCommandHandler"/> class.
        /// </summary>
        /// <param name="dynamicEccentricityTestRepository">dynamicEccentricityTestRepository.</param>
        public SetLeftDynamicEccentricityLMDCCommandHandler(IDynamicEccentricityTestRepository dynamicEccentricityTestRepository, ITypeMapper typeMapper, IDomainEventDispatcher domainEventDispatcher, IDynamicEccentricityResultsService dynamicEccentricityResultsService, IDeviceSettingsService deviceSettingsService)
        {
            // Each dependency is checked for null here, so the handler never runs with a missing
            // service.
            _dynamicEccentricityTestRepository = dynamicEccentricityTestRepository ?? throw new ArgumentNullException(nameof(dynamicEccentricityTestRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
            _dynamicEccentricityResultsService = dynamicEccentricityResultsService ?? throw new ArgumentNullException(nameof(dynamicEccentricityResultsService));
            this._deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
        }
        #endregion

        #region Methods

        /// <summary>
        /// Handles a request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>
        /// Task resulting on Result response.
        /// </returns>
        public async Task<Result<Unit, IValidationState>> Handle(SetLeftDynamicEccentricityLMDCCommand request, CancellationToken cancellationToken)
        {
            // A null request throws instead of returning a failed Result.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Settings are fetched before the test id is validated, so this call is made even for
            // a request whose id turns out to be invalid.
            DeviceSettingsReadModel settings = await this._deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);
            var indicationsCandidate = _typeMapper.Map<IEnumerable<WeighingIndicationRecordDto>, IEnumerable<LMDCIndicationCandidate>>(request.Indications);

            // If the id cannot be created or the test cannot be loaded, the chain stops there and
            // that failure is returned without saving anything.
            return await CertificateTestId.Create(request.Stage, request.ArticleId, request.LaneNumber, request.ConveyorNumber)
                .Bind(testId => this._dynamicEccentricityTestRepository.GetAsync(testId, cancellationToken) 
                .Bind(test => test.SetLeftLMDCIndications(indicationsCandidate,settings.AutomaticDeviceType, _dynamicEccentricityResultsService)
                .Tap(() => test.DomainEvents.ForEach(d => _domainEventDispatcher.Dispatch(d)))
                .Tap(() => test.ClearDomainEvents())
                .Finally( async result =>
                    {
                        // The other handler in this document sets this flag to true and saves the
                        // test; here it is set back to false before saving, on success and on
                        // failure alike.
                        test.SendLeftTestToAWI(false);
                        var saveResult = await this._dynamicEccentricityTestRepository.AddOrUpdateElementAsync(test, cancellationToken, true).ConfigureAwait(false);
                        // A failed save turns a success into a failure. Otherwise the caller gets
                        // the success or failure from setting the indications.
                        if (result.IsSuccess && saveResult.IsFailure)
                        {
                            return Result.Failure<Unit, IValidationState>(saveResult.Error);
                        }
                        // When setting the indications and the save both fail, the indications
                        // error is returned and the save error is dropped.
                        return result;
                    }))).ConfigureAwait(false);
        }
        #endregion
    }
}

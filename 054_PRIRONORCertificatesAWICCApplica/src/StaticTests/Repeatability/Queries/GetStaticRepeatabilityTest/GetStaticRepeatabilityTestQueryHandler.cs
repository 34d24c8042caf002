/*
 * Builds the view of one static repeatability test for a given conveyor range. Device settings are
 * read first. The request's stage, lane, conveyor and range number then form the test id, and a
 * chain of Result binds loads the test, the method selection and the conveyor's range list in
 * turn. The first failed step ends the chain with its validation state. On success the test is
 * mapped to a DTO, and the callback adds values drawn from all three loads: manual entry flag,
 * tolerance, numeric MPE, range count, capacity and messages.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValidationErrors;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Queries.GetStaticRepeatabilityTest
{
    /// <summary>
    /// MediatR handler that answers the query with either the filled DTO or the validation state of
    /// the first failing step.
    /// </summary>
    public class GetStaticRepeatabilityTestQueryHandler :
        IRequestHandler<
            GetStaticRepeatabilityTestQuery,
            Result<
                StaticRepeatabilityDto,
                IValidationState>>
    {
        /// <summary>
        /// Repository that loads the static repeatability test aggregate by its composite id.
        /// </summary>
        private readonly IStaticRepeatabilityRepository _srepRepository;

        private readonly ITypeMapper _typeMapper;
        private readonly IMethodSelectionRepository _methodSelectionRepository;
        private readonly ICertificateRepository _certificateRepository;
        private readonly IAwiccStaticToleranceService _toleranceService;
        private readonly IDeviceSettingsService _deviceSettingsService;

        /// <summary>
        /// Each dependency is checked here, so a missing one fails with ArgumentNullException when
        /// the handler is constructed rather than during a query.
        /// </summary>
        public GetStaticRepeatabilityTestQueryHandler(
                    IStaticRepeatabilityRepository srepRepository,
                    IMethodSelectionRepository methodSelectionRepository,
                    ITypeMapper typeMapper,
                    ICertificateRepository certificateRepository,
                    IAwiccStaticToleranceService toleranceService,
                    IDeviceSettingsService deviceSettingsService)
        {
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _toleranceService = toleranceService ?? throw new ArgumentNullException(nameof(toleranceService));
            _srepRepository = srepRepository ?? throw new ArgumentNullException(nameof(srepRepository));
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
            _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
        }

        #region Methods

        /// <summary>
        /// Nothing is written; each repository and service call only reads, and the DTO is
        /// assembled inside the innermost bind so it can use the test, the method selection, the
        /// ranges and the device settings together.
        /// </summary>
        public async Task<Result<StaticRepeatabilityDto, IValidationState>> Handle(GetStaticRepeatabilityTestQuery request, CancellationToken cancellationToken)
        {
            // A null query is treated as a programming error and thrown, not returned as a failed
            // Result.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Device settings are awaited before the id is validated, so this call runs even when
            // a later step fails.
            var deviceSettings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);
            // If the id cannot be created, no repository is queried and that validation state is
            // returned as the result.
            return await StaticRepeatabilityTestId.Create(request.State.Stage,
                                                 request.State.LaneNumber,
                                                 request.State.ConveyorNumber,
                                                 request.RangeNo)
                                                .Bind(certId => _srepRepository.GetAsync(certId, cancellationToken))
                                                .Bind(test => _methodSelectionRepository.GetAsync(cancellationToken: default)
                                                 .Bind(methodSelection =>
                                                 {
                                                     // The range list is looked up by the conveyor number
                                                     // from the request state, not from the loaded test's
                                                     // id.
                                                     return _certificateRepository.GetRangeListForConveyor(request.State.ConveyorNumber, cancellationToken)
                                                                                 .Bind((RangeList ranges) => ValidationStateBuilder.Pure()
                                                                                         .Map(x => _typeMapper.Map<StaticRepeatabilityTest, StaticRepeatabilityDto>(test))
                                                                                         .Tap(dto =>
                                                                                         {
                                                                                             // The range number is copied from the request.
                                                                                             dto.RangeNumber = request.RangeNo;
                                                                                             // The progress id is rebuilt from the loaded test's
                                                                                             // own stage name, lane and conveyor.
                                                                                             dto.Id = new StaticTestProgressStateDto(test.Id.Stage.Name, test.Id.LaneNumber, test.Id.ConveyorNumber);
                                                                                             // Manual entry depends on the selected indication
                                                                                             // collect method together with the SREP test name.
                                                                                             dto.IsManualEntry = IndicationCollectMethod.IsManualEntryEnabled(methodSelection.TestMethods.IndicationCollectMethod.Value.Name, AwiccTestName.SREP.Name);
                                                                                             dto.DeviceInfo = deviceSettings;

                                                                                             // The selected tolerance is converted once per line;
                                                                                             // the flag is true only when it equals the custom
                                                                                             // tolerance.
                                                                                             dto.IsCustomTolerance = (methodSelection.TolerancesToApply.Value.ToAwiccTolerance() == AwiccTolerance.CustomTolerance);
                                                                                             dto.Tolerance = methodSelection.TolerancesToApply.Value.ToAwiccTolerance().Name;

                                                                                             // The stored MPE is turned into a number by the
                                                                                             // tolerance service.
                                                                                             dto.Setup.Mpe = _toleranceService.NumericMpeFromValue(test.Setup.Mpe);
                                                                                             // With two ranges this is true; with one it is
                                                                                             // false, and a null list also gives false because
                                                                                             // null is not greater than 1.
                                                                                             dto.Setup.IsMultiRange = ranges?.Count() > 1;
                                                                                             // The capacity comes from the range whose id equals
                                                                                             // the test's range number; for example, range number
                                                                                             // 2 takes range 2's capacity. First throws if no
                                                                                             // range matches.
                                                                                             dto.Setup.MaxCapacity = ranges.First(x => x.Id.Value == test.Id.RangeNo).Capacity;
                                                                                             // Multi-range devices get exactly one message keyed
                                                                                             // to "RangeNumber"; single-range devices get an
                                                                                             // empty collection.
                                                                                             dto.Setup.Messages = dto.Setup.IsMultiRange ? ValidationErrorCollection.Empty.WithError(StaticRepeatabilityErrors.MultiRangeDeviceMessage("RangeNumber")) :
                                                                                                                                    ValidationErrorCollection.Empty;
                                                                                         }));
                                                 }))
                                                .ConfigureAwait(false);
        }

        #endregion Methods
    }
}

/*
 * Answers the query for one static eccentricity test with a screen DTO. It builds the test id from
 * the stage, lane and conveyor in the request state, then loads the test and the method selection.
 * It maps the test to the DTO, then fills in the device settings and the fields taken from the
 * method selection and the tolerance service. An invalid id or a failed load comes back as the
 * validation state, and the DTO is built only after both loads succeed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Queries.GetStaticEccentricity
{
    public class GetStaticEccentricityTestQueryHandler : IRequestHandler<GetStaticEccentricityTestQuery,
        Result<StaticEccentricityDto, IValidationState>>
    {
        /// <summary>
        /// Loads the stored test by its composite id, and every DTO field derives from that test.
        /// </summary>
        private readonly IStaticEccentricityRepository _testRepository;
        private readonly ITypeMapper _typeMapper;

        /// <summary>
        /// Supplies the device settings that are copied into DeviceInfo after mapping.
        /// </summary>
        private IDeviceSettingsService _deviceSettingsService;
        /// <summary>
        /// Holds the test methods and tolerances that decide the manual-entry flag and the
        /// tolerance fields.
        /// </summary>
        private IMethodSelectionRepository _methodSelectionRepository;

        /// <summary>
        /// Turns the stored MPE in the test setup into the numeric value the DTO shows.
        /// </summary>
        private IAwiccStaticToleranceService _toleranceService;
        /// <summary>
        /// Each dependency is required, so a null argument throws here rather than failing later
        /// inside Handle.
        /// </summary>
        public GetStaticEccentricityTestQueryHandler(IStaticEccentricityRepository testRepository,
            IMethodSelectionRepository methodSelectionRepository, ITypeMapper typeMapper,
            IDeviceSettingsService deviceSettingsService,
            IAwiccStaticToleranceService toleranceService)
        {
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _toleranceService = toleranceService ?? throw new ArgumentNullException(nameof(toleranceService));
            _testRepository = testRepository ?? throw new ArgumentNullException(nameof(testRepository));
            _deviceSettingsService =
                deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _methodSelectionRepository = methodSelectionRepository ??
                                         throw new ArgumentNullException(nameof(methodSelectionRepository));
        }

        public Task<Result<StaticEccentricityDto, IValidationState>> Handle(GetStaticEccentricityTestQuery request,
            CancellationToken cancellationToken)
        {
            // A null request throws, while a bad id or a missing test comes back as a failed
            // result.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The chain stops at the first failure. An invalid id or a missing test skips the
            // lookups that follow, so the mapping and the taps run only for a test that exists (the
            // screen reads the test back on accepting even when performing it failed).
            return StaticTestId.Create(request.State.Stage, request.State.LaneNumber, request.State.ConveyorNumber)
                .Bind(certId => _testRepository.GetAsync(certId, cancellationToken))
                .EnsureNotNull(ValidationStateBuilder.Zero<StaticEccentricityTest>().Error)
                .Bind(test => _methodSelectionRepository.GetAsync(cancellationToken)
                    .Bind(methodSelection => ValidationStateBuilder.Pure()
                        .Map(_ => _typeMapper.Map<StaticEccentricityTest, StaticEccentricityDto>(test))
                        .Tap(async dto =>
                        {
                            // This step runs after the mapper and is awaited before the next Tap,
                            // so whatever the mapper put in DeviceInfo is replaced.
                            dto.DeviceInfo = await _deviceSettingsService.GetDeviceSettings(cancellationToken)
                                .ConfigureAwait(false);
                        })
                        .Tap(dto =>
                        {
                            dto.TestId = new StaticTestProgressStateDto(test.Id.Stage.Name, test.Id.LaneNumber,
                                test.Id.ConveyorNumber);
                            // Manual entry depends on the indication collect method chosen in the
                            // method selection, checked against the SECC test name.
                            dto.IsManualEntry = IndicationCollectMethod.IsManualEntryEnabled(
                                methodSelection.TestMethods.IndicationCollectMethod.Value.Name,AwiccTestName.SECC.Name);
                            // Replaces the mapped MPE with its numeric form, so the mapper must
                            // have created dto.Setup.
                            dto.Setup.Mpe = _toleranceService.NumericMpeFromValue(test.Setup.Mpe);
                            // Both tolerance fields come from the method selection, not from the
                            // stored test.
                            dto.Tolerance = methodSelection.TolerancesToApply.Value.ToAwiccTolerance().Name;
                            dto.IsCustomTolerance = (methodSelection.TolerancesToApply.Value.ToAwiccTolerance() ==
                                                     AwiccTolerance.CustomTolerance);
                        })));
        }
    }
}

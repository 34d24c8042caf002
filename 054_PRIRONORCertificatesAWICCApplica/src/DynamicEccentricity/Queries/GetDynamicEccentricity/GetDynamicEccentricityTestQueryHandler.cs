/*
 * Answers a query for one dynamic eccentricity test result by building a test id from the
 * request's stage, article, lane and conveyor, then loading the dynamic repeatability test and the
 * eccentricity test for that id. Steps are chained with Bind and Map, so a failed id or a failed
 * load stops the chain and comes back as the validation state. When both loads succeed, the
 * eccentricity aggregate is mapped to a DTO. That DTO is then filled with device settings, initial
 * setup data, optional calibration results and figures copied from the repeatability test.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicCalibrations.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicCalibrations.Contracts;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Queries.GetDynamicEccentricity;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.TypeMapping;
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Queries.GetDynamicEccentricity
{
    /// <summary>
    /// Read-only MediatR handler: nothing here writes to the repositories, and the answer is either
    /// a filled result or a validation state.
    /// </summary>
    public class GetDynamicEccentricityTestQueryHandler : IRequestHandler<GetDynamicEccentricityTestQuery, Result<DynamicEccentricityTestResult, IValidationState>>
    {
        private readonly IDynamicEccentricityTestRepository _dynamicEccentricityRepository;
        private readonly ITypeMapper _typeMapper;
        private readonly IDeviceSettingsService _deviceSettingsService;
        private readonly IDynamicCalibrationRepository _dynamicCalibration;
        private readonly IDynamicTestInitialSetupDataReadModelRepository _dynamicTestInitialSetupDataReadModelRepository;
        private readonly IDynamicRepeatabilityTestRepository _dynamicRepeatabilityTestRepository;

        public GetDynamicEccentricityTestQueryHandler(
            IDynamicEccentricityTestRepository dynamicEccentricityRepository,
            ITypeMapper typeMapper,IDynamicTestInitialSetupDataReadModelRepository dynamicTestInitialSetupDataReadModelRepository,
            IDeviceSettingsService deviceSettingsService,
            IDynamicCalibrationRepository dynamicCalibration,
            IDynamicRepeatabilityTestRepository dynamicRepeatabilityTestRepository)
        {
            // Each dependency is checked once at construction, so Handle can use the fields
            // without null checks.
            _dynamicEccentricityRepository = dynamicEccentricityRepository ?? throw new ArgumentNullException(nameof(dynamicEccentricityRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _dynamicCalibration = dynamicCalibration ?? throw new ArgumentNullException(nameof(dynamicCalibration));
            _dynamicTestInitialSetupDataReadModelRepository = dynamicTestInitialSetupDataReadModelRepository ?? throw new ArgumentNullException(nameof(dynamicTestInitialSetupDataReadModelRepository));
            _dynamicRepeatabilityTestRepository = dynamicRepeatabilityTestRepository ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityTestRepository));
        }
        public Task<Result<DynamicEccentricityTestResult, IValidationState>> Handle(GetDynamicEccentricityTestQuery request, CancellationToken cancellationToken)
        {
            // A null request throws instead of producing a validation failure, because the id
            // cannot be built without its fields.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // CertificateTestId.Create may fail on invalid parts; Bind then skips every repository
            // call below.
            return CertificateTestId.Create(request.Stage, request.ArticleId, request.LaneNumber, request.ConveyorNumber)
             .Bind((testId) =>
             {
                 // Local function so it can capture testId and cancellationToken; it changes the
                 // passed DTO in place and returns no value.
                 Task AddCalibrationResultAsync(DynamicEccentricityTestDto test)
                 {
                     return _dynamicCalibration.GetAsMaybeAsync(testId, cancellationToken)
                        .Tap((maybe) =>
                        {
                            // A missing calibration takes the empty branch and leaves both
                            // calibration fields of the results at their mapped defaults.
                            maybe.Match(calibration =>
                            {
                                // Only a catchweigher calibration carries an observed error; other
                                // calibration kinds still set the pass or fail result below.
                                if (calibration is DynamicCatchweigherCalibration catchweigher)
                                {
                                    test.Results.RepeatabilityAndEccentricityError = _typeMapper.Map<DynamicTestObservedError,DynamicTestObservedErrorDto>(catchweigher.ObservedError);
                                }
                                test.Results.DynamicCalibrationResult =calibration.Result.ToEnum();
                            },
                            () => { });
                        });
                 }

                 // Starts from a successful empty validation state so the later lookups can be
                 // chained with Bind.
                 return ValidationStateBuilder.Pure()
                 .Bind((_) => _dynamicRepeatabilityTestRepository.GetAsync(testId, cancellationToken)
                    .Bind(drep => _dynamicEccentricityRepository.GetAsync(testId, cancellationToken)
                        .Map(async deCC =>
                        {
                            // The alert flag comes from the aggregate itself rather than from the
                            // mapped DTO.
                            var testDto = new DynamicEccentricityTestResult(_typeMapper.Map<Domain.Context.DynamicEccentricity.Aggregates.DynamicEccentricityTest, DynamicEccentricityTestDto>(deCC), deCC.AlertNotOimlClosestWeighingTest());

                            var dto = testDto.Dto;
                            dto.DeviceInfo = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);

                            // The test name passed here picks the eccentricity setup record; the
                            // request fields are passed by name, in the order this method lists
                            // them.
                            var initialSetupData = await _dynamicTestInitialSetupDataReadModelRepository.GetInitialSetupData(request.Stage, request.ArticleId, request.ConveyorNumber, request.LaneNumber, AwiccTestName.DECC.Name, cancellationToken).ConfigureAwait(false);
                            // Maps onto the existing Setup object instead of replacing it, so
                            // fields the mapper does not touch keep their values.
                            _typeMapper.Map(initialSetupData, testDto.Dto.Setup);
                            // Set after the mapping so the request's conveyor number wins over any
                            // value the setup data carried.
                            testDto.Dto.Setup.ConveyorNumber = request.ConveyorNumber;


                            // Awaited before returning so the calibration fields are filled when
                            // the result leaves the handler.
                            await AddCalibrationResultAsync(testDto.Dto).ConfigureAwait(false);

                            // These repeatability figures come from the test loaded first (drep),
                            // not from the eccentricity aggregate.
                            testDto.Dto.Results.RepeatabilityMeanError = drep.Results.SystematicError;
                            testDto.Dto.Results.RepeatabilityStandardDeviation = drep.Results.StandardDeviation.RoundedValue;
                            testDto.Dto.Results.RepeatabilityStandardDeviationResult = drep.Results.StandardDeviationResult.ToEnum();
                            testDto.Dto.Results.RepeatabilitySystematicErrorResult = drep.Results.SystematicErrorResult.ToEnum();
                            testDto.Dto.Results.DynamicRepeatabilityMeanValue = drep.Results.Mean;
                            testDto.Dto.Results.RepeatabilityMPEStandardDeviation = drep.Setup.MPEStandardDeviation;
                            testDto.Dto.Results.RepeatabilityMPESystematicError = drep.Setup.MPESystematicError;
                            // The tolerance shown in setup takes the same value as the
                            // repeatability MPE for systematic error set just above.
                            testDto.Dto.Setup.DynamicRepeatabilityTolerance = drep.Setup.MPESystematicError;
                            // Map wraps this value as the success result of the whole chain.
                            return testDto;
                        }))); });
        }
    }
}

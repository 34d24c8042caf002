/*
 * Answers a request for one SEOI test by building its DTO from the stored test, the device
 * settings and the current method selection. The handler turns the request's stage, lane and
 * conveyor into a StaticTestId and loads the test with it. It then loads the method selection,
 * maps the test to a SEOITestDto, and sets the device info, test-point list, test id and
 * manual-entry flag on that DTO. Each step is chained through Result.Bind, so the first failure
 * becomes the returned result and the later steps never run.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Queries.GetSEOITest;

/// <summary>
/// Carries the progress state whose stage, lane and conveyor number pick the test to fetch. The
/// reply is either the DTO or a validation state saying why it could not be produced.
/// </summary>
public record GetSEOITestQuery(
        StaticTestProgressStateDto State)
    : IRequest<Result<SEOITestDto, IValidationState>>;

/// <summary>
/// Each constructor dependency is null-checked as the fields below are initialised, so a missing
/// dependency fails when the handler is built rather than inside Handle.
/// </summary>
public class GetSEOITestQueryHandler(
        ISEOITestRepository sEOITestRepository,
        IMethodSelectionRepository methodSelectionRepository,
        ITypeMapper typeMapper,
        IDeviceSettingsService deviceSettingsService)
    : IRequestHandler<GetSEOITestQuery, Result<SEOITestDto, IValidationState>>
{

    private readonly ITypeMapper _typeMapper = typeMapper
                        ?? throw new ArgumentNullException(nameof(typeMapper));

    private readonly ISEOITestRepository _seoiRepository = sEOITestRepository
                        ?? throw new ArgumentNullException(nameof(sEOITestRepository));

    private IDeviceSettingsService _deviceSettingsService = deviceSettingsService
                        ?? throw new ArgumentNullException(nameof(deviceSettingsService));

    private IMethodSelectionRepository _methodSelectionRepository = methodSelectionRepository
                        ?? throw new ArgumentNullException(nameof(methodSelectionRepository));

    public Task<Result<SEOITestDto, IValidationState>> Handle(GetSEOITestQuery request,
        CancellationToken cancellationToken)
    {
        if (request is null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        // The id is built from stage, lane and conveyor in that order. If Create rejects these
        // values, that failure flows straight out and neither repository is queried.
        return StaticTestId.Create(request.State.Stage,
                                    request.State.LaneNumber,
                                    request.State.ConveyorNumber)
                           .Bind(certId => _seoiRepository.GetAsync(certId, cancellationToken))
                           .Bind(test =>
                           {
                               // The method selection lookup is nested inside this lambda rather
                               // than chained after it, so that the loaded test and the method
                               // selection are both in scope when the DTO is completed.
                               return _methodSelectionRepository.GetAsync(cancellationToken)
                                .Bind(methodSelection =>
                                {
                                    // The test is mapped inside a Result so that the following Tap
                                    // steps can be chained onto it.
                                    var dtoResult = ValidationStateBuilder
                                        .Pure()
                                        .Map(_ => _typeMapper.Map<SEOITest, SEOITestDto>(test));

                                    return dtoResult
                                        // K10-4742 1. we want device setup here
                                        .Tap(async dto =>
                                        {
                                            // The device settings are awaited and stored on the
                                            // DTO before the Tap below runs. Tap passes the same
                                            // DTO on, so both steps edit one object.
                                            dto.DeviceInfo = (await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false));
                                        })
                                        .Tap(dto =>
                                        {

                                            // The list comes from a static member of SEOITest, so
                                            // it is the same for every test and is not read from
                                            // the loaded one.
                                            dto.Setup.NumberOfTestPointsList = SEOITest.NumberOfTestPointsList;
                                            // TestId is rebuilt from the loaded test's id, using
                                            // the stage's Name together with its lane and conveyor
                                            // numbers.
                                            dto.TestId = new StaticTestProgressStateDto(
                                                test.Id.Stage.Name,
                                                test.Id.LaneNumber,
                                                test.Id.ConveyorNumber);
                                            // Manual entry is decided from the name of the
                                            // indication collect method in the current method
                                            // selection together with the SEOI test name.
                                            dto.IsManualEntry = IndicationCollectMethod.IsManualEntryEnabled(
                                            methodSelection.TestMethods.IndicationCollectMethod.Value.Name,
                                            AwiccTestName.SEOI.Name);
                                        });
                                });
                           });
    }
}

/*
 * Answers a query for one dynamic reproducibility test as a DTO. The handler turns the request's
 * test id into a CertificateTestId, loads the test, maps it to DynamicReproducibilityTestDto, then
 * adds device settings and the initial setup data stored for this test kind. The steps are chained
 * through Result Bind, so a failed id or a failed load ends the chain and its validation state is
 * returned instead of a DTO.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Queries.GetDynamicReproducibility;

public class GetDynamicReproducibilityHandler
    : IRequestHandler<GetDynamicReproducibilityQuery, Result<DynamicReproducibilityTestDto, IValidationState>>
{
    private readonly IDynamicReproducibilityTestRepository _dynamicReproducibilityTestReadModel;
    private readonly ITypeMapper _typeMapper;
    private readonly IDeviceSettingsService _deviceSettingsService;
    private readonly IDynamicTestInitialSetupDataReadModelRepository _dynamicTestInitialSetupDataReadModelRepository;

    public GetDynamicReproducibilityHandler(
        IDynamicReproducibilityTestRepository dynamicReproducibilityTest,
        IDeviceSettingsService deviceSettingsService,
        ITypeMapper typeMapper,
        IDynamicTestInitialSetupDataReadModelRepository dynamicTestInitialSetupDataReadModelRepository)
    {
        // All four dependencies are required, so a null one fails construction at once rather than
        // at the first query.
        _dynamicReproducibilityTestReadModel = dynamicReproducibilityTest ?? throw new ArgumentNullException(nameof(dynamicReproducibilityTest));
        _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
        _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        _dynamicTestInitialSetupDataReadModelRepository = dynamicTestInitialSetupDataReadModelRepository ?? throw new ArgumentNullException(nameof(dynamicTestInitialSetupDataReadModelRepository));
    }

    public async Task<Result<DynamicReproducibilityTestDto, IValidationState>>
        Handle(GetDynamicReproducibilityQuery request, CancellationToken cancellationToken)
    {
        // A null request throws, while bad id values are reported as a failed Result from
        // CertificateTestId.Create.
        if (request == null) throw new ArgumentNullException(nameof(request));

        // Create takes lane before conveyor, but the setup lookup below takes conveyor before
        // lane, so each call must keep its own argument order.
        return await CertificateTestId
            .Create(request.TestId.Stage, request.TestId.ArticleId, request.TestId.LaneNumber, request.TestId.ConveyorNumber)
            .Bind(certId => _dynamicReproducibilityTestReadModel.GetAsync(certId, cancellationToken))
            .Bind(test => ValidationStateBuilder
                .Pure()
                .Map(_ => _typeMapper.Map<DynamicReproducibilityTest, DynamicReproducibilityTestDto>(test))
                .Tap(async dto => dto.DeviceInfo = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false))
                .Tap(async dto =>
                {
                    // The setup record is found from the raw request fields plus the DRPR test
                    // name, not from the CertificateTestId built above, so it is keyed separately
                    // from the test itself.
                    var setup = await _dynamicTestInitialSetupDataReadModelRepository
                        .GetInitialSetupData(
                            request.TestId.Stage,
                            request.TestId.ArticleId,
                            request.TestId.ConveyorNumber,
                            request.TestId.LaneNumber,
                            AwiccTestName.DRPR.Name, cancellationToken)
                        .ConfigureAwait(false);

                    // The two-argument map writes the loaded setup into dto.Setup itself rather
                    // than assigning a new object, so the Setup instance already on the DTO is
                    // kept.
                    _typeMapper.Map(setup, dto.Setup);
                })
            ).ConfigureAwait(false);
    }
}

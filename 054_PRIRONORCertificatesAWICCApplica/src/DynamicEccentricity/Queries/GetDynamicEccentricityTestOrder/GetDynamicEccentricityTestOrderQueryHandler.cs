/*
 * Builds the test order for a Dynamic Eccentricity (DECC) test. It first loads the article's
 * initial setup data for the requested stage, conveyor, lane and test name, then loads the
 * certificate read model. The order DTO is built from both only when the certificate lookup
 * succeeds. The setup data is fetched on every call, even when the certificate lookup later fails.
 * The order holds one test, and that test gets one target load per requested weighing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Queries.GetDynamicEccentricityTestOrder;

public record GetDynamicEccentricityTestOrderQueryHandler
    : IRequestHandler<GetDynamicEccentricityTestOrderQuery, Result<TestOrderDto, IValidationState>>
{
    /// <summary>
    /// Supplies the certificate and its device data: id, manufacturer, model, serial number, units
    /// of measure and weighing type.
    /// </summary>
    private readonly ICertificateReadModelRepository _certificateReadModelRepository;
    /// <summary>
    /// Supplies per-article setup values such as belt speed, article name, and nominal and
    /// reference weights.
    /// </summary>
    private readonly IDynamicTestInitialSetupDataReadModelRepository _dynamicTestInitialSetupDataReadModelRepository;

    public GetDynamicEccentricityTestOrderQueryHandler(
        ICertificateReadModelRepository certificateReadModelRepository,
        IDynamicTestInitialSetupDataReadModelRepository dynamicTestInitialSetupDataReadModelRepository)
    {
        // Both repositories are required, so a missing dependency fails at construction rather
        // than later inside Handle.
        _certificateReadModelRepository = certificateReadModelRepository ??
                                          throw new ArgumentNullException(nameof(certificateReadModelRepository));

        _dynamicTestInitialSetupDataReadModelRepository = dynamicTestInitialSetupDataReadModelRepository ??
                                                          throw new ArgumentNullException(
                                                              nameof(dynamicTestInitialSetupDataReadModelRepository));
    }

    public async Task<Result<TestOrderDto, IValidationState>> Handle(GetDynamicEccentricityTestOrderQuery request,
        CancellationToken cancellationToken)
    {
        // A null request throws instead of producing a failed Result, so callers see it as an
        // exception.
        if (request == null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        DynamicTestInitialSetupDataReadModel testSetupData = await _dynamicTestInitialSetupDataReadModelRepository
            .GetInitialSetupData(request.Stage, request.ArticleId, request.ConveyorNumber, request.LaneNumber,
                AwiccTestName.DECC.Name, cancellationToken).ConfigureAwait(false);

        // Map runs CreateTestOrder only on a successful certificate Result. A failed Result passes
        // through unchanged, with its validation state, as the handler's answer.
        return await _certificateReadModelRepository.GetCertificateReadModel(cancellationToken)
            .Map((CertificateReadModel cert) => { return CreateTestOrder(cert, testSetupData, request); })
            .ConfigureAwait(false);
    }

    /// <summary>
    /// The order number is fixed at 1 because the order carries exactly one test.
    /// </summary>
    private static TestOrderDto CreateTestOrder(CertificateReadModel cert,
        DynamicTestInitialSetupDataReadModel setupDataReadModel, GetDynamicEccentricityTestOrderQuery request)
    {
        var result = new TestOrderDto
        {
            AWITestOrderResponse = new AWITestOrderResponseDto()
            {
                CertificateID = cert.Id,
                DeviceManufacturer = cert.Device.Manufacturer,
                DeviceModel = cert.Device.ModelName,
                DeviceSerialNo = cert.Device.SerialNumber,
                OrderNo = 1, Test = CreateTestDto(cert, setupDataReadModel, request)
            }
        };

        return result;
    }

    private static TestDto CreateTestDto(CertificateReadModel cert,
        DynamicTestInitialSetupDataReadModel setupDataReadModel, GetDynamicEccentricityTestOrderQuery request)
    {
        // Band is "Left" only when IsLeftBand is true and "Right" otherwise. ConveyorSpeed joins
        // the configured belt speed and the device's speed unit; a missing speed becomes 0, so
        // with unit U it reads "0 U".
        var testDto = new TestDto()
        {
            Band = request.IsLeftBand ? "Left" : "Right",
            ConveyorMode = "START-STOP",
            TestTypeDescription = "Dynamic Eccentricity",
            TestType = "DECC",
            TestExecutionOrder = 1,
            ConveyorNo = request.ConveyorNumber,
            ConveyorSpeed = $"{setupDataReadModel.ConfiguredBeltSpeed.GetValueOrDefault().ToString()} {cert.Device.UnitsOfMeasures.SpeedUnitOfMeasure}",
            LaneNo = request.LaneNumber,
            TestLoadSetup = new Collection<TargetLoadDto>(CreateTargetLoadList(cert, setupDataReadModel, request)
                .ToList())
        };

        return testDto;
    }

    /// <summary>
    /// A lazy iterator, materialised by the ToList call in CreateTestDto. For NumberOfWeighings = 3
    /// it yields loads numbered 1, 2 and 3; for zero or a negative count it yields nothing, and the
    /// test's load collection stays empty.
    /// </summary>
    private static IEnumerable<TargetLoadDto> CreateTargetLoadList(CertificateReadModel cert
        , DynamicTestInitialSetupDataReadModel setupDataReadModel
        , GetDynamicEccentricityTestOrderQuery request)
    {
        const int idx = 0;
        for (var i = idx; i < request.NumberOfWeighings; i++)
        {
            yield return new TargetLoadDto
            {
                Number = i + 1,
                TestLoadType = "PACKAGE",
                TestLoads = new Collection<TestLoadDto>
                {
                    new TestLoadDto()
                    {
                        // Every load repeats the same article. A checkweigher device takes the net
                        // reference weight, and any other weighing type takes the gross one.
                        TestLoadID = request.ArticleId,
                        TestLoadUnitOfMeasure = cert.Device.UnitsOfMeasures.MassUnitOfMeasure,
                        TestLoadReferenceWeight = cert.Device.AutomaticWeighingType ==
                                                  AutomaticWeighingType.Checkweigher.Name
                            ? setupDataReadModel.ReferenceNetWeight
                            : setupDataReadModel.ReferenceGrossWeight,
                        TestLoadDescription = setupDataReadModel.ArticleName,
                        TestLoadGrossNominalWeight = setupDataReadModel.NominalGrossWeight,
                        TestLoadNetNominalWeight = setupDataReadModel.NominalNetWeight
                    }
                }
            };
        }
    }
}

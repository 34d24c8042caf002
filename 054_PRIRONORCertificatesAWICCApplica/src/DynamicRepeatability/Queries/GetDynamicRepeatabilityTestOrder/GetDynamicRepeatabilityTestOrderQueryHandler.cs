/*
 * Builds a dynamic repeatability test order for one conveyor lane and article. Handle first loads
 * the initial setup data for the request's stage, article, conveyor, lane and the DREP test name,
 * and then loads the certificate read model. Both are mapped into a TestOrderDto only when the
 * certificate lookup succeeds; a failed lookup is returned unchanged. CreateTestOrder fills in the
 * device details from the certificate and hands off to CreateTestDto, which sets the fixed test
 * values and calls CreateTargetLoadList to get one target load per requested weighing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Queries.GetDynamicRepeatabilityTestOrder;

/// <summary>
/// Mediates between the Dynamic Repeatability Test Order Order presentation project and the DREP persistence projects.
/// </summary>
public record GetDynamicRepeatabilityTestOrderQueryHandler
  : IRequestHandler<GetDynamicRepeatabilityTestOrderQuery, Result<TestOrderDto, IValidationState>>
{
  /// <summary>
  /// Supplies the certificate, whose device details, units and weighing type shape the order.
  /// </summary>
  private readonly ICertificateReadModelRepository _certificateReadModelRepository;
  /// <summary>
  /// Supplies the article and belt data for the chosen stage, conveyor, lane and test name.
  /// </summary>
  private readonly IDynamicTestInitialSetupDataReadModelRepository _dynamicTestInitialSetupDataReadModelRepository;

  public GetDynamicRepeatabilityTestOrderQueryHandler(
    ICertificateReadModelRepository certificateReadModelRepository,
    IDynamicTestInitialSetupDataReadModelRepository dynamicTestInitialSetupDataReadModelRepository)
  {
    // A missing dependency fails at construction rather than on the first query.
    _certificateReadModelRepository = certificateReadModelRepository ?? throw new ArgumentNullException(nameof(certificateReadModelRepository));
    _dynamicTestInitialSetupDataReadModelRepository = dynamicTestInitialSetupDataReadModelRepository ?? throw new System.ArgumentNullException(nameof(dynamicTestInitialSetupDataReadModelRepository));
  }

  /// <summary>
  /// The setup data is awaited before the certificate is read, so both lookups run even when the
  /// certificate lookup then fails.
  /// </summary>
  public async Task<Result<TestOrderDto, IValidationState>> Handle(GetDynamicRepeatabilityTestOrderQuery request, CancellationToken cancellationToken)
  {
    // A null request throws instead of producing a failed result.
    if (request == null)
    {
      throw new ArgumentNullException(nameof(request));
    }

    // Passing AwiccTestName.DREP.Name limits the setup data to the dynamic repeatability test.
    var setupData = await _dynamicTestInitialSetupDataReadModelRepository.GetInitialSetupData(
        request.Stage,
        request.ArticleId,
        request.ConveyorNumber,
        request.LaneNumber,
        AwiccTestName.DREP.Name,
        cancellationToken)
        .ConfigureAwait(continueOnCapturedContext: false);

    // Map runs CreateTestOrder only on a successful result, so a validation-state failure from the
    // repository reaches the caller untouched.
    return await _certificateReadModelRepository
          .GetCertificateReadModel(cancellationToken)
          .Map(cert => CreateTestOrder(cert, setupData, request))
          .ConfigureAwait(continueOnCapturedContext: false);
  }

  private static TestOrderDto CreateTestOrder(
    CertificateReadModel cert,
    DynamicTestInitialSetupDataReadModel setupDataReadModel,
    GetDynamicRepeatabilityTestOrderQuery request)
  {
    // The order always has number 1 and holds a single test built from the same inputs.
    return new TestOrderDto
    {
      AWITestOrderResponse = new AWITestOrderResponseDto
      {
        CertificateID = cert.Id,
        DeviceManufacturer = cert.Device.Manufacturer,
        DeviceModel = cert.Device.ModelName,
        DeviceSerialNo = cert.Device.SerialNumber,
        OrderNo = 1,

        Test = CreateTestDto(cert, setupDataReadModel, request),
      }
    };
  }

  private static TestDto CreateTestDto(
    CertificateReadModel cert,
    DynamicTestInitialSetupDataReadModel setupDataReadModel,
    GetDynamicRepeatabilityTestOrderQuery request)
  {
    // ConveyorSpeed turns a null belt speed into 0 and formats it with the current culture, then
    // adds a space and the device's speed unit. For example, a speed of 1.5 appears as "1,5" under
    // a culture that uses a decimal comma.
    return new TestDto
    {
      Band = "Center",
      ConveyorMode = "CONTINUOUS",

      TestTypeDescription = "Dynamic Repeatability",
      TestType = "DREP",
      TestExecutionOrder = 1,
      ConveyorNo = request.ConveyorNumber,

      ConveyorSpeed = (setupDataReadModel.ConfiguredBeltSpeed ?? 0m).ToString(CultureInfo.CurrentCulture) + " " + cert.Device.UnitsOfMeasures.SpeedUnitOfMeasure,

      LaneNo = request.LaneNumber,

      TestLoadSetup = new Collection<TargetLoadDto>(
        CreateTargetLoadList(cert, setupDataReadModel, request).ToList())
    };
  }

  /// <summary>
  /// The iterator is lazy and runs only when CreateTestDto calls ToList on it.
  /// </summary>
  private static IEnumerable<TargetLoadDto> CreateTargetLoadList(
    CertificateReadModel cert,
    DynamicTestInitialSetupDataReadModel setupDataReadModel,
    GetDynamicRepeatabilityTestOrderQuery request)
  {
    // With zero or a negative number of weighings, the loop yields nothing and the test has an
    // empty load setup.
    for (int i = 0; i < request.NumberOfWeighings; i++)
    {
      // Entries are numbered from 1; for three weighings this gives Numbers 1, 2 and 3, each
      // holding one identical package load.
      yield return new TargetLoadDto
      {
        Number = i + 1,
        TestLoadType = "PACKAGE",
        TestLoads = new Collection<TestLoadDto>
        {
          new TestLoadDto
          {
            // The reference weight is the net weight when the device's weighing type name matches
            // the checkweigher name, and the gross weight otherwise.
            TestLoadID = request.ArticleId,

            TestLoadUnitOfMeasure = cert.Device.UnitsOfMeasures.MassUnitOfMeasure,

            TestLoadReferenceWeight = cert.Device.AutomaticWeighingType == AutomaticWeighingType.Checkweigher.Name ? setupDataReadModel.ReferenceNetWeight : setupDataReadModel.ReferenceGrossWeight,
            TestLoadDescription = setupDataReadModel.ArticleName,
            TestLoadGrossNominalWeight = setupDataReadModel.NominalGrossWeight,
            TestLoadNetNominalWeight = setupDataReadModel.NominalNetWeight,
          },
        }
      };
    }
  }
}

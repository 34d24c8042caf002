/*
 * Builds the test order for a dynamic test load calibration of one article. Handle loads the
 * calibration definition and then the certificate read model. It then reads the article's
 * reference weight data and the weight set items named by the article's weight ids, and passes all
 * of them to CreateTestOrder. CreateTestOrder nests CreateTestDto, which nests
 * CreateTargetLoadList. Each calibration indication becomes one target load. Its test loads are
 * either every weight set item, converted into the device's mass unit, or the single package
 * described by the article.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;
using PRIRONOR.Certificates.Shared.Repositories;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using CSharpFunctionalExtensions;
using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.ValueObjects;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Queries.GetTestLoadCalibrationTestOrder
{
    public class GetPackageCalibrationTestOrderQueryHandler : IRequestHandler<GetPackageCalibrationTestOrderQuery, Result<TestOrderDto, IValidationState>>
    {
        /// <summary>
        /// The five dependencies are checked once in the constructor; the query path reads all of
        /// them.
        /// </summary>
        private IWeightSetItemRepository _weightSetItemReadModelRepository;
        private ITestLoadCalibrationRepository _testLoadCalibrationRepository;
        private readonly ICertificateReadModelRepository _certificateReadModelRepository;
        private readonly IDynamicTestLoadReadModelRepository _testLoadRepository;
        private readonly IWeightUnitConversion _weightUnitConversion;

        public GetPackageCalibrationTestOrderQueryHandler(IWeightSetItemRepository weightSetItemReadModelRepository,
                                                          ITestLoadCalibrationRepository testLoadCalibrationRepository,
                                                          ICertificateReadModelRepository certificateReadModelRepository,
                                                          IDynamicTestLoadReadModelRepository testLoadRepository,
                                                          IWeightUnitConversion weightUnitConversion)
        {
            _weightSetItemReadModelRepository = weightSetItemReadModelRepository ?? throw new ArgumentNullException(nameof(weightSetItemReadModelRepository));
            _testLoadCalibrationRepository = testLoadCalibrationRepository ?? throw new ArgumentNullException(nameof(testLoadCalibrationRepository));
            _certificateReadModelRepository = certificateReadModelRepository ?? throw new ArgumentNullException(nameof(certificateReadModelRepository));
            _testLoadRepository = testLoadRepository ?? throw new ArgumentNullException(nameof(testLoadRepository));
            _weightUnitConversion = weightUnitConversion ?? throw new ArgumentNullException(nameof(weightUnitConversion));
        }

        /// <summary>
        /// A failed calibration lookup or certificate lookup is returned as is, and none of the
        /// later reads run. The article must be read before the weight set items, because the
        /// weight ids come from it.
        /// </summary>
        public async Task<Result<TestOrderDto, IValidationState>> Handle(GetPackageCalibrationTestOrderQuery request, CancellationToken cancellationToken)
        {
            if (request == null) { throw new ArgumentNullException(nameof(request)); }

            return await _testLoadCalibrationRepository
              .GetAsync(request.ArticleId, cancellationToken)
              .Bind(async test =>
                  await _certificateReadModelRepository.GetCertificateReadModel(cancellationToken).Map(async cert =>
                  {
                      var article = await _testLoadRepository.GetArticleReferenceWeightReadModelAsync(request.ArticleId, cancellationToken).ConfigureAwait(false);
                      var weights = await _weightSetItemReadModelRepository.GetWeightSetItemsAsync(article.WeightIds.ToList().AsReadOnly(), cancellationToken).ConfigureAwait(false);
                      return CreateTestOrder(cert, weights, test, request, article);
                  })).ConfigureAwait(false);
        }

        /// <summary>
        /// The order always holds a single test with OrderNo 1, and its device fields are copied
        /// from the certificate.
        /// </summary>
        private TestOrderDto CreateTestOrder(CertificateReadModel cert, IReadOnlyCollection<WeightSetItemReadModel> weights, TestLoadCalibration test, GetPackageCalibrationTestOrderQuery request, ArticleReferenceWeightReadModel article)
          => new TestOrderDto { AWITestOrderResponse = new AWITestOrderResponseDto
          {
            CertificateID = cert.Id,
            DeviceManufacturer = cert.Device.Manufacturer,
            DeviceModel = cert.Device.ModelName,
            DeviceSerialNo = cert.Device.SerialNumber,
            OrderNo = 1,
            Test = CreateTestDto(cert, weights, test, request, article)
          }
        };

        /// <summary>
        /// TestLoadSetup is filled by calling ToList on the lazy target load sequence, so every
        /// indication is turned into a target load at this point.
        /// </summary>
        private TestDto CreateTestDto(CertificateReadModel cert, IReadOnlyCollection<WeightSetItemReadModel> weights, TestLoadCalibration test, GetPackageCalibrationTestOrderQuery request, ArticleReferenceWeightReadModel article)
        {
          return new TestDto
          {
            ConveyorMode = "STOPPED",
            TestTypeDescription = "Dynamic Test Load Calibration",
            TestType = "Abba",
            TestExecutionOrder = 1,
            ConveyorNo = request.ConveyorNumber,
            LaneNo = request.LaneNumber,
            TestLoadSetup = new System.Collections.ObjectModel.Collection<TargetLoadDto>(CreateTargetLoadList(cert, weights, test, article).ToList())
          };
        }

        /// <summary>
        /// Iterator: nothing runs until the caller enumerates it, and Number copies the
        /// indication's Position unchanged. For example, with indications at positions 1
        /// (StandardWeights) and 2 (any other type) and three weight set items, target 1 gets three
        /// reference test loads and target 2 gets one package load. Each StandardWeights indication
        /// rebuilds the same full weight list.
        /// </summary>
        private IEnumerable<TargetLoadDto> CreateTargetLoadList(CertificateReadModel cert, IReadOnlyCollection<WeightSetItemReadModel> weights, TestLoadCalibration test, ArticleReferenceWeightReadModel article)
        {
            foreach (TestLoadCalibrationIndication c in test.Indications)
            {
                yield return new TargetLoadDto
                {
                    Number = c.Position,
                    TestLoadType = c.ValueType == IndicationValueType.StandardWeights ? "REFERENCEWEIGHTS" : "PACKAGE",
                    TestLoads = c.ValueType == IndicationValueType.StandardWeights ? new System.Collections.ObjectModel.Collection<TestLoadDto>(CreateReferenceTestLoad(weights, cert).ToList())
                                                                                   : new System.Collections.ObjectModel.Collection<TestLoadDto>(CreatePackageTestLoad(article, cert).ToList())
                };
            }
        }

        /// <summary>
        /// Returns exactly one entry. The gross and net nominal weights are copied from the article
        /// without conversion and are labelled with the device's mass unit.
        /// </summary>
        private static List<TestLoadDto> CreatePackageTestLoad(ArticleReferenceWeightReadModel article, CertificateReadModel cert)
        {
            return new List<TestLoadDto>
            {
                new TestLoadDto
                {
                    // The package's id is the article's TestLoadId, not a weight number.
                    TestLoadID = article.TestLoadId,
                    TestLoadUnitOfMeasure = cert.Device.UnitsOfMeasures.MassUnitOfMeasure,
                    TestLoadDescription = article.Name,
                    TestLoadGrossNominalWeight = article.NominalGrossWeight,
                    TestLoadNetNominalWeight = article.NominalNetWeight
                }
            };
        }

        /// <summary>
        /// Produces one test load per weight set item, in the collection's order. An empty
        /// collection yields an empty list. The net nominal weight is not set on these entries.
        /// </summary>
        private List<TestLoadDto> CreateReferenceTestLoad(IReadOnlyCollection<WeightSetItemReadModel> weightSetItems, CertificateReadModel cert)
        {
            // The id is the weight number formatted with the current culture. The conventional
            // value falls back to its type's default when absent and is then converted from the
            // weight's own unit to the device unit. The nominal value is converted the same way
            // into the gross nominal weight.
            return weightSetItems.Select(weight => new TestLoadDto
            {
                TestLoadID = weight.Number.ToString(System.Globalization.CultureInfo.CurrentCulture),
                TestLoadUnitOfMeasure = cert.Device.UnitsOfMeasures.MassUnitOfMeasure,
                TestLoadReferenceWeight = _weightUnitConversion.Convert(weight.Conventional.GetValueOrDefault(), weight.MassUnitOfMeasure, cert.Device.UnitsOfMeasures.MassUnitOfMeasure),
                TestLoadDescription = weight.Description,
                TestLoadGrossNominalWeight = _weightUnitConversion.Convert(weight.Nominal, weight.MassUnitOfMeasure, cert.Device.UnitsOfMeasures.MassUnitOfMeasure)
            })
            .ToList();
        }
    }
}

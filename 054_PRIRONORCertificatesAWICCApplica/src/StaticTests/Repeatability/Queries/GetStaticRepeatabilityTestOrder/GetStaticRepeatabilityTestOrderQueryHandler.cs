/*
 * Builds the order sent to the AWI for one static repeatability test: a single SREP test with the
 * conveyor stopped, carrying one target load per requested weighing. Handle builds the test id
 * from the stage, lane, conveyor and range in the query, then loads the stored test, the
 * certificate read model and the weight set items the test setup lists; any failed step ends the
 * chain with its validation state. The private builders then turn the certificate, the weights and
 * the query into nested DTOs, converting each weight into the device's mass unit.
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
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ReadModels;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Queries.GetStaticRepeatabilityTestOrder
{
    public class GetStaticRepeatabilityTestOrderQueryHandler : IRequestHandler<GetStaticRepeatabilityTestOrderQuery, Result<TestOrderDto, IValidationState>>
    {
        private IWeightSetItemRepository _weightSetItemReadModelRepository;
        private IStaticRepeatabilityRepository _staticRepeatabilityRepository;
        private readonly ICertificateReadModelRepository _certificateReadModelRepository;
        private readonly IWeightUnitConversion _weightUnitConversion;

        public GetStaticRepeatabilityTestOrderQueryHandler(IWeightSetItemRepository weightSetItemReadModelRepository, 
            IStaticRepeatabilityRepository staticRepeatabilityRepository, 
            ICertificateReadModelRepository certificateReadModelRepository,
            IWeightUnitConversion weightUnitConversion)
        {
            _weightSetItemReadModelRepository = weightSetItemReadModelRepository ?? throw new ArgumentNullException(nameof(weightSetItemReadModelRepository));
            _staticRepeatabilityRepository = staticRepeatabilityRepository ?? throw new ArgumentNullException(nameof(staticRepeatabilityRepository));
            _certificateReadModelRepository = certificateReadModelRepository ?? throw new ArgumentNullException(nameof(certificateReadModelRepository));
            _weightUnitConversion = weightUnitConversion ?? throw new ArgumentNullException(nameof(weightUnitConversion));
        }

        public async Task<Result<TestOrderDto, IValidationState>> Handle(GetStaticRepeatabilityTestOrderQuery request, CancellationToken cancellationToken)
        {
            if (request == null) { throw new ArgumentNullException(nameof(request));  }


            // Unlike the AWI status query, the stage comes from the request rather than from the
            // stored certificate, so the caller picks which stage's test is ordered.
            return await StaticRepeatabilityTestId.Create(request.Stage, request.LaneNumber, request.ConveyorNumber, request.RangeNo)
                .Bind(id => _staticRepeatabilityRepository
                    .GetAsync(id, cancellationToken)
                    .Bind(test => _certificateReadModelRepository.GetCertificateReadModel(cancellationToken)
                        .Map(async cert =>
                        {
                            // This lookup runs only after both the test and the certificate were
                            // found; its ids come from the test's setup, not from the query.
                            var weights = await _weightSetItemReadModelRepository.GetWeightSetItemsAsync(test.Setup.TestLoad.WeightIds, cancellationToken)
                                .ConfigureAwait(false);
                            return CreateTestOrder(cert, weights, request);
                        })
                    )
                ).ConfigureAwait(false);            
        }

        /// <summary>
        /// OrderNo is fixed at 1 because the order carries this one test, described together with
        /// the certificate and device it belongs to.
        /// </summary>
        private TestOrderDto CreateTestOrder(CertificateReadModel cert, IReadOnlyCollection<WeightSetItemReadModel> weights, GetStaticRepeatabilityTestOrderQuery request) => 
            new TestOrderDto {
                AWITestOrderResponse = new AWITestOrderResponseDto {
                    CertificateID = cert.Id,
                    DeviceManufacturer = cert.Device.Manufacturer,
                    DeviceModel = cert.Device.ModelName,
                    DeviceSerialNo = cert.Device.SerialNumber,
                    OrderNo = 1,
                    Test = CreateTestDto(cert, weights, request)
                }
            };

        /// <summary>
        /// ToList materializes the lazy target load sequence once, so every unit conversion runs
        /// while this DTO is built.
        /// </summary>
        private TestDto CreateTestDto(CertificateReadModel cert, IReadOnlyCollection<WeightSetItemReadModel> weights, GetStaticRepeatabilityTestOrderQuery request) => 
            new TestDto {
                ConveyorMode = "STOPPED",
                TestTypeDescription = "Static Repeatability",
                TestType = "SREP",
                TestExecutionOrder = 1,
                ConveyorNo = request.ConveyorNumber,
                LaneNo = request.LaneNumber,
                TestLoadSetup = new Collection<TargetLoadDto>(CreateTargetLoadList(cert, weights, request).ToList())
            };

        /// <summary>
        /// Yields NumberOfWeighings target loads numbered from 1, each repeating the full weight
        /// set; zero or a negative count yields none. For example, 3 weighings with 2 weights give
        /// loads 1, 2 and 3, each holding the same 2 test loads, and 6 pairs of conversion calls.
        /// </summary>
        private IEnumerable<TargetLoadDto> CreateTargetLoadList(CertificateReadModel cert, IReadOnlyCollection<WeightSetItemReadModel> weights, GetStaticRepeatabilityTestOrderQuery request)
        {
            for (var i = 0; i < request.NumberOfWeighings; i++)
            {
                // The reference weight uses the conventional value, or 0 when there is none, while
                // the gross nominal uses the nominal value; both are converted from the weight's
                // own unit into the device's mass unit, which is also reported as the load's unit.
                // TestLoadID is the weight number formatted with the current culture.
                yield return new TargetLoadDto{
                    Number = i + 1,
                    TestLoadType = "REFERENCEWEIGHTS",
                    TestLoads = new Collection<TestLoadDto>(weights.Select(weight => new TestLoadDto {
                        TestLoadID = weight.Number.ToString(CultureInfo.CurrentCulture),
                        TestLoadUnitOfMeasure = cert.Device.UnitsOfMeasures.MassUnitOfMeasure,
                        TestLoadReferenceWeight = 
                            _weightUnitConversion.Convert(
                                weight.Conventional.GetValueOrDefault(), 
                                weight.MassUnitOfMeasure, cert.Device.UnitsOfMeasures.MassUnitOfMeasure),
                        TestLoadDescription = weight.Description,
                        TestLoadGrossNominalWeight = 
                            _weightUnitConversion.Convert(
                                weight.Nominal,
                                weight.MassUnitOfMeasure, cert.Device.UnitsOfMeasures.MassUnitOfMeasure)
                    }).ToList())
                };
            }
        }
    }
}

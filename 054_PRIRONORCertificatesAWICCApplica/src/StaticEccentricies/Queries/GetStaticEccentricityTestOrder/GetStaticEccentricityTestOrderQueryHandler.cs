/*
 * Builds a test order for one static eccentricity test. The handler turns the stage, lane and
 * conveyor in the request into a test id, loads the test and the certificate read model, and then
 * fetches the reference weights listed in the test's load setup. The private builders nest from
 * the outside in: the order wraps one test, the test holds one target load per requested weighing,
 * and each target load lists every weight, converted to the device's mass unit. A failure in the
 * id or in the certificate load comes back as the validation state, and the weight fetch is then
 * skipped.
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
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ReadModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Queries.GetStaticEccentricityTestOrder
{
    public class GetStaticEccentricityTestOrderQueryHandler
        : IRequestHandler<GetStaticEccentricityTestOrderQuery, Result<TestOrderDto, IValidationState>>
    {
        /// <summary>
        /// Loads the test whose load setup names the weight ids to include.
        /// </summary>
        IStaticEccentricityRepository _staticEccentricityRepository;
        /// <summary>
        /// Turns those weight ids into weight details such as number, description, nominal and
        /// conventional mass.
        /// </summary>
        IWeightSetItemRepository _weightSetItemReadModelRepository;
        private readonly ICertificateReadModelRepository _certificateReadModelRepository;
        /// <summary>
        /// Converts each weight's masses from its own unit into the device's mass unit.
        /// </summary>
        private readonly IWeightUnitConversion _weightUnitConversion;

        public GetStaticEccentricityTestOrderQueryHandler(IWeightSetItemRepository weightSetItemReadModelRepository,
            IStaticEccentricityRepository staticEccentricityRepository,
            ICertificateReadModelRepository certificateReadModelRepository,
            IWeightUnitConversion weightUnitConversion)
        {
            _weightSetItemReadModelRepository = weightSetItemReadModelRepository ??
                                                throw new ArgumentNullException(nameof(weightSetItemReadModelRepository));
            _staticEccentricityRepository = staticEccentricityRepository ??
                                            throw new ArgumentNullException(nameof(staticEccentricityRepository));
            _certificateReadModelRepository = certificateReadModelRepository ??
                                              throw new ArgumentNullException(nameof(certificateReadModelRepository));
            _weightUnitConversion =
                weightUnitConversion ?? throw new ArgumentNullException(nameof(weightUnitConversion));
        }

        public async Task<Result<TestOrderDto, IValidationState>> Handle(GetStaticEccentricityTestOrderQuery request,
            CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The weights are fetched inside Map, so only after the test and the certificate have
            // loaded, and the whole chain is awaited before the result is returned.
            return await StaticTestId.Create(request.Stage, request.LaneNumber, request.ConveyorNumber)
                .Bind(id => _staticEccentricityRepository.GetAsync(id, cancellationToken)
                    .Bind(test => _certificateReadModelRepository.GetCertificateReadModel(cancellationToken)
                        .Map(async cert =>
                        {
                            var weights = await _weightSetItemReadModelRepository
                                .GetWeightSetItemsAsync(test.Setup.TestLoad.WeightIds, cancellationToken)
                                .ConfigureAwait(false);
                            return CreateTestOrder(cert, weights, request);
                        }))).ConfigureAwait(false);
        }

        /// <summary>
        /// The order carries the device identity from the certificate and a single test, so OrderNo
        /// is fixed at 1.
        /// </summary>
        TestOrderDto CreateTestOrder(CertificateReadModel cert, IReadOnlyCollection<WeightSetItemReadModel> weights,
            GetStaticEccentricityTestOrderQuery request)
        {
            return new TestOrderDto
            {
                AWITestOrderResponse = new AWITestOrderResponseDto
                {
                    CertificateID = cert.Id,
                    DeviceManufacturer = cert.Device.Manufacturer,
                    DeviceModel = cert.Device.ModelName,
                    DeviceSerialNo = cert.Device.SerialNumber,
                    OrderNo = 1,
                    Test = CreateTestDto(cert, weights, request)
                }
            };
        }

        /// <summary>
        /// The test type, description, conveyor mode and execution order are fixed values, and only
        /// the lane and conveyor come from the request. The lazy target-load sequence is
        /// materialized here by ToList.
        /// </summary>
        TestDto CreateTestDto(CertificateReadModel cert, IReadOnlyCollection<WeightSetItemReadModel> weights,
            GetStaticEccentricityTestOrderQuery request)
        {
            return new TestDto
            {
                ConveyorMode = "STOPPED",
                TestTypeDescription = "Static Eccentricity",
                TestType = "SECC",
                TestExecutionOrder = 1,
                ConveyorNo = request.ConveyorNumber,
                LaneNo = request.LaneNumber,
                TestLoadSetup = new Collection<TargetLoadDto>(CreateTargetLoadList(cert, weights, request).ToList())
            };
        }

        /// <summary>
        /// Yields one target load per weighing, numbered from 1, and a zero or negative count gives
        /// an empty list. Every target load repeats the same weights, so 3 weighings with 2 weights
        /// give loads numbered 1 to 3 with 2 entries each.
        /// </summary>
        IEnumerable<TargetLoadDto> CreateTargetLoadList(CertificateReadModel cert,
            IReadOnlyCollection<WeightSetItemReadModel> weights, GetStaticEccentricityTestOrderQuery request)
        {
            for (var count = 0; count < request.NumberOfWeighings; count++)
            {
                // The reference weight uses the conventional mass, or the type's default value
                // when there is none, and the gross nominal weight uses the nominal mass. Both are
                // converted from the weight's unit to the device's unit, and the ID is the weight
                // number formatted in the current culture.
                yield return new TargetLoadDto
                {
                    Number = count + 1,
                    TestLoadType = "REFERENCEWEIGHTS",
                    TestLoads = new Collection<TestLoadDto>(weights.Select(weight => new TestLoadDto
                    {
                        TestLoadID = weight.Number.ToString(CultureInfo.CurrentCulture),
                        TestLoadUnitOfMeasure = cert.Device.UnitsOfMeasures.MassUnitOfMeasure,
                        TestLoadReferenceWeight = _weightUnitConversion.Convert(weight.Conventional.GetValueOrDefault(),
                            weight.MassUnitOfMeasure,
                            cert.Device.UnitsOfMeasures.MassUnitOfMeasure),
                        TestLoadDescription = weight.Description,
                        TestLoadGrossNominalWeight = _weightUnitConversion.Convert(weight.Nominal,
                            weight.MassUnitOfMeasure, cert.Device.UnitsOfMeasures.MassUnitOfMeasure)
                    }).ToList())
                };
            }
        }
    }
}

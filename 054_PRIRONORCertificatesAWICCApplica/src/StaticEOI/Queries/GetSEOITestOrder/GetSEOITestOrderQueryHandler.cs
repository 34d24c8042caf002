/*
 * Builds the test order for one static error of indication test, identified by stage, lane and
 * conveyor, and returns it or the first validation failure. Handle chains three Result-returning
 * steps: it creates the test id, loads the test, then loads the certificate read model. A failure
 * at any step skips the rest and is returned as is. Only when all three succeed does
 * CreateTestOrder run, which calls CreateTestDto, which calls CreateTargetLoadList. Along the way
 * each reference weight is converted into the certificate device's mass unit.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Queries.GetSEOITestOrder
{
    public class GetSEOITestOrderQueryHandler : IRequestHandler<GetSEOITestOrderQuery, Result<TestOrderDto, Certificates.DDD.Core.Domain.Validation.IValidationState>>
    {
        private IWeightSetItemRepository _weightSetItemReadModelRepository;
        private ISEOITestRepository _sEOIRepository;
        private readonly ICertificateReadModelRepository _certificateReadModelRepository;
        /// <summary>
        /// Converts each weight's reference and nominal values from the weight's own mass unit into
        /// the device's unit.
        /// </summary>
        private readonly IWeightUnitConversion _weightUnitConversion;

        public GetSEOITestOrderQueryHandler(IWeightSetItemRepository weightSetItemReadModelRepository,
                                            ISEOITestRepository sEOIRepository,
                                            ICertificateReadModelRepository certificateReadModelRepository,
                                            IWeightUnitConversion weightUnitConversion)
        {
            // Each dependency is checked at construction, so a null one fails when the handler is
            // created rather than partway through a query.
            _weightSetItemReadModelRepository = weightSetItemReadModelRepository ?? throw new ArgumentNullException(nameof(weightSetItemReadModelRepository));
            _sEOIRepository = sEOIRepository ?? throw new ArgumentNullException(nameof(sEOIRepository));
            _certificateReadModelRepository = certificateReadModelRepository ?? throw new ArgumentNullException(nameof(certificateReadModelRepository));
            _weightUnitConversion = weightUnitConversion ?? throw new ArgumentNullException(nameof(weightUnitConversion));
        }

        public async Task<Result<TestOrderDto, IValidationState>> Handle(GetSEOITestOrderQuery request, CancellationToken cancellationToken)
        {
            // A null request throws instead of returning a failed Result, because there is no
            // stage, lane or conveyor to validate.
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Each Bind runs only if the previous step succeeded, and an id that fails validation
            // never reaches the repository. The certificate read model is fetched without a key,
            // so the same certificate supplies device data for any requested test.
            return await StaticTestId.Create(request.Stage, request.LaneNumber, request.ConveyorNumber)
                                     .Bind(id => _sEOIRepository.GetAsync(id, cancellationToken)
                                                                .Bind(test => _certificateReadModelRepository.GetCertificateReadModel(cancellationToken)
                                                                                                             .Map(async cert => await CreateTestOrder(cert, test, cancellationToken).ConfigureAwait(false)))).ConfigureAwait(false);
        }

        /// <summary>
        /// Copies the certificate id and the device manufacturer, model and serial number into the
        /// response; OrderNo is fixed at 1.
        /// </summary>
        private async Task<TestOrderDto> CreateTestOrder(Domain.Context.CertificatesInitialization.ReadModels.CertificateReadModel cert, SEOITest test, CancellationToken cancellationToken)
        {
            var result = new TestOrderDto
            {
                AWITestOrderResponse = new AWITestOrderResponseDto
                {
                    CertificateID = cert.Id,
                    DeviceManufacturer = cert.Device.Manufacturer,
                    DeviceModel = cert.Device.ModelName,
                    DeviceSerialNo = cert.Device.SerialNumber,
                    OrderNo = 1,
                    Test = await CreateTestDto(cert, test, cancellationToken).ConfigureAwait(false)
                }
            };

            return result;
        }

        /// <summary>
        /// Lane and conveyor numbers come from the loaded test's id, not from the request; the
        /// conveyor mode, test type strings and execution order are constants.
        /// </summary>
        private async Task<TestDto> CreateTestDto(Domain.Context.CertificatesInitialization.ReadModels.CertificateReadModel cert, SEOITest test, CancellationToken cancellationToken)
        {
            var seoiTest = new TestDto
            {
                ConveyorMode = "STOPPED",
                TestTypeDescription = "Static Error Of Indication",
                TestType = "SEOI",
                TestExecutionOrder = 1,
                ConveyorNo = test.Id.ConveyorNumber,
                LaneNo = test.Id.LaneNumber,
                TestLoadSetup = new Collection<TargetLoadDto>((await CreateTargetLoadList(cert, test, cancellationToken).ConfigureAwait(false)).ToList())
            };

            return seoiTest;
        }

        /// <summary>
        /// Produces one target load per entry in the test setup's TestLoadList, in list order, each
        /// numbered by its Position; an empty list yields an empty collection.
        /// </summary>
        private async Task<IEnumerable<TargetLoadDto>> CreateTargetLoadList(Domain.Context.CertificatesInitialization.ReadModels.CertificateReadModel cert, SEOITest test, CancellationToken cancellationToken)
        {
            var testLoadDto = new List<TargetLoadDto>();
            foreach (var testLoad in test.Setup.TestLoadList)
            {
                // Weight items are fetched with one repository call per test load, awaited one
                // after another, so the number of calls grows with the number of test loads.
                var testLoads = await _weightSetItemReadModelRepository.GetWeightSetItemsAsync(testLoad.WeightIds, cancellationToken).ConfigureAwait(false);

                // Every weight is reported in the device's mass unit. A missing conventional value
                // becomes the type's default before conversion, and the id is formatted with the
                // current culture.
                testLoadDto.Add(new TargetLoadDto
                {
                    Number = testLoad.Position,
                    TestLoadType = "REFERENCEWEIGHTS",
                    TestLoads = new Collection<TestLoadDto>(testLoads.Select(weight => new TestLoadDto
                    {
                        TestLoadID = weight.Number.ToString(CultureInfo.CurrentCulture),
                        TestLoadUnitOfMeasure = cert.Device.UnitsOfMeasures.MassUnitOfMeasure,
                        TestLoadReferenceWeight = _weightUnitConversion.Convert(weight.Conventional.GetValueOrDefault(), weight.MassUnitOfMeasure, cert.Device.UnitsOfMeasures.MassUnitOfMeasure),
                        TestLoadDescription = weight.Description,
                        TestLoadGrossNominalWeight = _weightUnitConversion.Convert(weight.Nominal, weight.MassUnitOfMeasure, cert.Device.UnitsOfMeasures.MassUnitOfMeasure)
                    }).ToList())
                });
            }

            // The list is returned unsorted, so callers see the setup's order rather than an order
            // by position.
            return testLoadDto;
        }
    }
}

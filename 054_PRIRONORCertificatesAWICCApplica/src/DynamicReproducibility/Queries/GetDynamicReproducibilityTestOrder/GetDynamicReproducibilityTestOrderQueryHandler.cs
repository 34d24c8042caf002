/*
 * Builds a dynamic reproducibility (DRPR) test order for one article on a given conveyor and lane.
 * Handle first loads initial setup data for the stage, article, conveyor, lane and DRPR test name,
 * then loads the certificate read model. The certificate result goes through CreateTestOrder only
 * when it succeeds; otherwise its failure state is returned as is. CreateTestOrder wraps the
 * device identity around one test built by CreateTestDto. That method sets fixed band, mode and
 * type values and fills the load setup from CreateTargetLoadList, one entry per requested
 * weighing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Queries.GetDynamicReproducibilityTestOrder
{
    public record GetDynamicReproducibilityTestOrderQueryHandler : IRequestHandler<GetDynamicReproducibilityTestOrderQuery, Result<TestOrderDto, IValidationState>>
    {
        private readonly ICertificateReadModelRepository _certificateReadModelRepository;
        private readonly IDynamicTestInitialSetupDataReadModelRepository _dynamicTestInitialSetupDataReadModelRepository;

        public GetDynamicReproducibilityTestOrderQueryHandler(ICertificateReadModelRepository certificateReadModelRepository, IDynamicTestInitialSetupDataReadModelRepository dynamicTestInitialSetupDataReadModelRepository)
        {
            _certificateReadModelRepository = certificateReadModelRepository ?? throw new ArgumentNullException(nameof(certificateReadModelRepository));
            _dynamicTestInitialSetupDataReadModelRepository = dynamicTestInitialSetupDataReadModelRepository ?? throw new ArgumentNullException(nameof(dynamicTestInitialSetupDataReadModelRepository));
        }

        public async Task<Result<TestOrderDto, IValidationState>> Handle(GetDynamicReproducibilityTestOrderQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The DRPR test name narrows the setup lookup to dynamic reproducibility data. This
            // call runs before the certificate lookup, whatever that lookup's outcome.
            var testSetupData = await _dynamicTestInitialSetupDataReadModelRepository.GetInitialSetupData(request.Stage
                                                                                                        , request.ArticleId
                                                                                                        , request.ConveyorNumber
                                                                                                        , request.LaneNumber
                                                                                                        , AwiccTestName.DRPR.Name
                                                                                                        , cancellationToken).ConfigureAwait(false);

            // Map runs CreateTestOrder only on a successful certificate result, so a validation
            // failure reaches the caller with no order built.
            return await _certificateReadModelRepository.GetCertificateReadModel(cancellationToken)
                                                        .Map(cert => CreateTestOrder(cert, testSetupData, request))
                                                        .ConfigureAwait(false);
        }

        /// <summary>
        /// OrderNo is fixed at 1, so the response holds exactly one test order for the
        /// certificate's device.
        /// </summary>
        private static TestOrderDto CreateTestOrder(CertificateReadModel cert, DynamicTestInitialSetupDataReadModel setupDataReadModel, GetDynamicReproducibilityTestOrderQuery request) => new()
        {
            AWITestOrderResponse = new AWITestOrderResponseDto
            {
                CertificateID = cert.Id
                , DeviceManufacturer = cert.Device.Manufacturer
                , DeviceModel = cert.Device.ModelName
                , DeviceSerialNo = cert.Device.SerialNumber
                , OrderNo = 1
                , Test = CreateTestDto(cert, setupDataReadModel, request)
            }
        };

        /// <summary>
        /// Band, conveyor mode, test type and execution order are constants. The speed text joins
        /// the configured belt speed, formatted in the current culture, with the device's speed
        /// unit. For example, 1.5 with unit m/min gives "1.5 m/min", or "1,5 m/min" under a
        /// comma-decimal culture. A missing belt speed becomes 0.
        /// </summary>
        private static TestDto CreateTestDto(CertificateReadModel cert, DynamicTestInitialSetupDataReadModel setupDataReadModel, GetDynamicReproducibilityTestOrderQuery request) => new()
        {
            Band = "Center",
            ConveyorMode = "START-STOP",
            TestTypeDescription = "Dynamic Reproducibility",
            TestType = "DRPR",
            TestExecutionOrder = 1,
            ConveyorNo = request.ConveyorNumber,
            ConveyorSpeed = setupDataReadModel.ConfiguredBeltSpeed.GetValueOrDefault().ToString(CultureInfo.CurrentCulture) + " " + cert.Device.UnitsOfMeasures.SpeedUnitOfMeasure,
            LaneNo = request.LaneNumber,
            TestLoadSetup = new(CreateTargetLoadList(cert, setupDataReadModel, request).ToList())
        };

        /// <summary>
        /// Lazily yields one target load per weighing, numbered from 1. A NumberOfWeighings of 3
        /// gives Numbers 1, 2 and 3, and zero or a negative count gives an empty list. The ToList
        /// call in CreateTestDto materializes the sequence once.
        /// </summary>
        private static IEnumerable<TargetLoadDto> CreateTargetLoadList(CertificateReadModel cert, DynamicTestInitialSetupDataReadModel setupDataReadModel, GetDynamicReproducibilityTestOrderQuery request)
        {
            for (var i = 0; i < request.NumberOfWeighings; i++)
            {
                yield return new()
                {
                    Number = i + 1,
                    TestLoadType = "PACKAGE",
                    TestLoads = new()
                    {
                        new()
                        {
                            // Every weighing repeats the same single package: the requested
                            // article with the setup's name and nominal weights.
                            TestLoadID = request.ArticleId,
                            TestLoadUnitOfMeasure = cert.Device.UnitsOfMeasures.MassUnitOfMeasure,
                            TestLoadReferenceWeight = cert.Device.AutomaticWeighingType == AutomaticWeighingType.Checkweigher.Name ? setupDataReadModel.ReferenceNetWeight : setupDataReadModel.ReferenceGrossWeight,
                            TestLoadDescription = setupDataReadModel.ArticleName,
                            TestLoadGrossNominalWeight = setupDataReadModel.NominalGrossWeight,
                            TestLoadNetNominalWeight = setupDataReadModel.NominalNetWeight
                        }
                    }
                };
            }
        }
    }
}

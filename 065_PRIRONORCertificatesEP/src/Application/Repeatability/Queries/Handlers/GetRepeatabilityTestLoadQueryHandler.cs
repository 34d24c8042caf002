/*
 * Returns the test load of one repeatability test point for editing. It reads the test details
 * model, picks the AsFound or AsLeft section by the stage carried in the point id, and takes the
 * point of the matching repeatability test. A stored test load is copied into the response. When
 * the point has none, a zero default is built from the rounding settings registered under the
 * test-load key, so the client still receives step sizes and limits. The request's point id is
 * echoed back unchanged.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


using MediatR;

using CSharpFunctionalExtensions;



using PRIRONOR.Certificates.Common.Utils;

using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.Shared.Enums;

using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Queries;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Queries;

using NorreRo.Common.Application.TestLoad.Queries;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using PRIRONOR.TD.Contracts.Devices.Enums;

using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;

using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.EP.Domain.Repeatability;

using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;



namespace PRIRONOR.Certificates.EP.Application.Repeatability.Queries.Handlers
{
    public class GetRepeatabilityTestLoadQueryHandler : IRequestHandler<GetRepeatabilityTestLoadQuery, Result<TestLoadResponse, IValidationState>>
    {
        private readonly IWeighingDeviceRepository _deviceRepository;
        private readonly ITestDetailsRepository _testDetailsRepository;
        private readonly PRIRONOR.TypeMapping.ITypeMapper _mapper;
        private readonly IRoundingService _roundingService;

        public GetRepeatabilityTestLoadQueryHandler(IWeighingDeviceRepository deviceRepository, ITestDetailsRepository testDetailsRepository, PRIRONOR.TypeMapping.ITypeMapper mapper, IRoundingService roundingService)
        {
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
            _testDetailsRepository = testDetailsRepository ?? throw new ArgumentNullException(nameof(testDetailsRepository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
        }


        public async Task<Result<TestLoadResponse, IValidationState>> Handle(GetRepeatabilityTestLoadQuery request, CancellationToken cancellationToken)
        {
            if (request is null) throw new ArgumentNullException(nameof(request));

            var testsDetails = await _testDetailsRepository.GetTestsDetailsModel(cancellationToken).ConfigureAwait(false);
            // The details model holds both stages, so the stage selects the section first and the
            // full test id is then the key within it.
            var test = (request.PointId.TestId.Stage == CertificateStage.AsFound ? testsDetails.AsFound : testsDetails.AsLeft)
                .RepeatabilityTests[request.PointId.TestId].Point;

            TestLoadDto tl= new TestLoadDto();
            // Default path: no CMV, no weights, and a test load of 0 rounded under
            // "GENERAL-TestLoad". The rounded result supplies the value, minimum, maximum and both
            // delta steps of the new RangedNumeric, with the value taken through a cast to
            // Numeric? and then .Value.
            if (null == test.TestLoad)
            {
                tl.Cmv = null;
                tl.UsedWeights = Array.Empty<WeightId>();
                var roundingStep = this._roundingService.RoundValue(0.0m, "GENERAL-TestLoad");
                tl.TestLoad = PRIRONOR.Certificates.Shared.Types.RangedNumeric.Create(((PRIRONOR.Certificates.Shared.Types.Numeric?)roundingStep).Value, roundingStep.Minimum, roundingStep.Maximum, roundingStep.IncrementDeltaStep, roundingStep.DecrementDeltaStep, true, null);
            }
            else
            {
                // ToArray copies the stored weight ids into a new array, so the response does not
                // share the model's collection.
                tl = new TestLoadDto
                {
                    TestLoad = test.TestLoad.TestLoadValue,
                    Cmv = test.TestLoad.Cmv,
                    UsedWeights = test.TestLoad.UsedWeightIds.ToArray()
                };
            }
            var response = new TestLoadResponse()
            {
                PointId = request.PointId,
                TestLoad = tl
            };
            return response;
        }
    }
}

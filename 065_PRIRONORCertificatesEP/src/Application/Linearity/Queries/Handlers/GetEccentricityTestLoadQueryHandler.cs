/*
 * Answers a query for the test load of a stage's eccentricity test point. It reads the test
 * details model and picks the AsFound or AsLeft stage from the point id's test. It then copies
 * that stage's stored test load, Cmv and used weights into a DTO. When no load is stored yet, it
 * builds a zero load rounded by the rounding service under the general test-load rule key.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application.TestLoad.Queries;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Application.Linearity.Queries.Handlers
{
    
    public class GetEccentricityTestLoadQueryHandler:IRequestHandler<GetEccentricityTestLoadQuery,Result<TestLoadResponse,IValidationState>>
    {
        private readonly IWeighingDeviceRepository _deviceRepository;
        private readonly ITestDetailsRepository _testDetailsRepository;
        private readonly ITypeMapper _mapper;
        private readonly IRoundingService _roundingService;

        public GetEccentricityTestLoadQueryHandler(IWeighingDeviceRepository deviceRepository,ITestDetailsRepository testDetailsRepository,ITypeMapper mapper,IRoundingService roundingService)
        {
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
            _testDetailsRepository = testDetailsRepository?? throw new ArgumentNullException(nameof(testDetailsRepository));
            _mapper = mapper?? throw new ArgumentNullException(nameof(mapper));
            _roundingService = roundingService?? throw new ArgumentNullException(nameof(roundingService));
        }
        

        public async Task<Result<TestLoadResponse, IValidationState>> Handle(GetEccentricityTestLoadQuery request, CancellationToken cancellationToken)
        {
            _=request??throw new ArgumentNullException(nameof(request));
            var model = await _testDetailsRepository.GetTestsDetailsModel(cancellationToken).ConfigureAwait(false);
            // Any stage other than AsFound reads the AsLeft model, so this choice treats the stage
            // as two-valued.
            var point = (request.PointId.TestId.Stage == CertificateStage.AsFound ? model.AsFound : model.AsLeft)
                .Eccentricity.Point;
            var testLoadDto = new TestLoadDto();
            // With no stored load, the response carries a null Cmv, an empty weight list and a
            // rounded zero load rather than a null load.
            if (point.TestLoad == null)
            {
                testLoadDto.Cmv=null;
                testLoadDto.UsedWeights=Array.Empty<WeightId>();
                // Rounding zero under the rule key yields a value together with its minimum,
                // maximum and step sizes. These parts are copied into a RangedNumeric, with true
                // passed as the final argument.
                var range=_roundingService.RoundValue(decimal.Zero,"GENERAL-TestLoad");
                testLoadDto.TestLoad = RangedNumeric.Create(((Numeric?)range).Value,range.Minimum,range.Maximum,range.IncrementDeltaStep,range.DecrementDeltaStep,true);
            }
            else
            {
                // A stored load replaces the default DTO entirely. ToArray copies the used weight
                // ids into a new array, so the response does not hold the model's own sequence.
                testLoadDto = new TestLoadDto
                    {TestLoad = point.TestLoad.TestLoadValue, Cmv = point.TestLoad.Cmv, UsedWeights = point.TestLoad.UsedWeightIds.ToArray()};
            }
            
            // The request's point id is echoed back beside the load.
            return new TestLoadResponse {PointId = request.PointId, TestLoad = testLoadDto};
        }
    }
}

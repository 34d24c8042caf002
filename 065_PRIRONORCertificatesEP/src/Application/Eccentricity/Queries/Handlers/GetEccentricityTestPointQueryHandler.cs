/*
 * Returns the eccentricity test point for the stage in the query's test id. The type mapper maps
 * the domain point model into a DTO. The response carries the mapped point together with the
 * point's tare flag, which is read straight from the domain model rather than from the DTO.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Dto;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Application.Eccentricity.Queries.Handlers
{
    public class GetEccentricityTestPointQueryHandler : IRequestHandler<GetEccentricityTestPointQuery, EccentricityTestPointResponse>
    {
        private readonly ITestsRepository _testsRepository;
        private readonly ITypeMapper _typeMapper;
        public GetEccentricityTestPointQueryHandler(ITestsRepository testsRepository, ITypeMapper typeMapper)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        public async Task<EccentricityTestPointResponse> Handle(GetEccentricityTestPointQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            var tests = await _testsRepository.GetTestsModel(request.TestId.Stage, cancellationToken)
                .ConfigureAwait(false);
            // Only the stage from the test id is used to load the model. Unlike the state handler,
            // this handler does not compare the test id itself with the model's.
            EccentricityTestPointDto testPoint = _typeMapper.Map<Domain.Eccentricity.EccentricityTestPointModel, EccentricityTestPointDto>(tests.Eccentricity.Point);
            return new EccentricityTestPointResponse
            {
                TestPoint = testPoint,
                UseTare = tests.Eccentricity.Point.UseTare
            };
        }
    }
}

/*
 * Answers whether the static eccentricity test for a given conveyor and lane has been sent to AWI
 * and has had its results collected. The handler loads the certificate and builds a StaticTestId
 * from its current stage and the requested lane and conveyor. It then loads that test and projects
 * its two flags into the result.
 */
using CSharpFunctionalExtensions;
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Queries.GetAWI
{
    public sealed record GetStaticEccentricityAWIQuery(int ConveyorNumber, int LaneNumber)
        : IRequest<Result<StaticEccentricityAWIResult, IValidationState>>;


    public sealed record StaticEccentricityAWIResult(bool TestSentToAWI, bool TestResultsCollected);


    public class GetStaticEccentricityAWIQueryHandler
        : IRequestHandler<GetStaticEccentricityAWIQuery, Result<StaticEccentricityAWIResult, IValidationState>>
    {
        private IStaticEccentricityRepository _staticEccentricityRepository;

        private ICertificateRepository _certificatesInitializationRepository;

        public GetStaticEccentricityAWIQueryHandler(IStaticEccentricityRepository staticEccentricityRepository,
            ICertificateRepository certificatesInitializationRepository)
        {
            _staticEccentricityRepository = staticEccentricityRepository ??
                                  throw new ArgumentNullException(nameof(staticEccentricityRepository));
            _certificatesInitializationRepository = certificatesInitializationRepository ??
                                               throw new ArgumentNullException(nameof(certificatesInitializationRepository));
        }

        /// <summary>
        /// The request must not be null, but its numbers are not checked here and are handed to
        /// StaticTestId.Create.
        /// </summary>
        public Task<Result<StaticEccentricityAWIResult, IValidationState>> Handle(
            GetStaticEccentricityAWIQuery request, CancellationToken cancellationToken)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));

            // Each Bind runs only when the previous step succeeded, so a failure at any step is
            // returned as the error. StaticTestId.Create takes the lane before the conveyor, which
            // is the reverse of the query's order. A test that is not found produces a successful
            // result holding null, so callers must check for null as well as for failure.
            return _certificatesInitializationRepository.GetAsync(cancellationToken)
                .Bind(cert => StaticTestId.Create(cert.Stages.Current, request.LaneNumber, request.ConveyorNumber))
                .Bind(testId => _staticEccentricityRepository.GetStaticEccentricityAsync(testId, cancellationToken))
                .Map(maybe =>   maybe.Match(
                        test => new StaticEccentricityAWIResult(test.TestSentToAWI, test.TestResultsCollected),
                        () => (StaticEccentricityAWIResult)null)
                );
        }
    }
}

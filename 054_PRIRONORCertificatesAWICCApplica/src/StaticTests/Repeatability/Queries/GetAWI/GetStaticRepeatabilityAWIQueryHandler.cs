/*
 * Answers whether a static repeatability test has been sent to the AWI and whether its results
 * have been collected, for the lane, conveyor and range given in the query. The stage is not taken
 * from the query: the handler first reads the certificate and uses its current stage to build the
 * test id, then loads that test from the repeatability repository. Each step is chained as a
 * Result, so an invalid id or a failed lookup ends the chain and its validation state is returned
 * instead of the two flags.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Queries.GetAWI
{
    public class GetStaticRepeatabilityAWIQueryHandler : IRequestHandler<GetStaticRepeatabilityAWIQuery, Result<StaticRepeatabilityAWIResult, IValidationState>>
    {
        private IStaticRepeatabilityRepository _staticRepeatabilityRepository;
        private ICertificateRepository _certificatesInitializationRepository;

        public GetStaticRepeatabilityAWIQueryHandler(IStaticRepeatabilityRepository staticRepeatabilityRepository, ICertificateRepository certificatesInitializationRepository)
        {
            _staticRepeatabilityRepository = staticRepeatabilityRepository ?? throw new ArgumentNullException(nameof(staticRepeatabilityRepository));
            _certificatesInitializationRepository = certificatesInitializationRepository ?? throw new ArgumentNullException(nameof(certificatesInitializationRepository));
        }



        public Task<Result<StaticRepeatabilityAWIResult, IValidationState>> Handle(GetStaticRepeatabilityAWIQuery request, CancellationToken cancellationToken)
        {
            // A null query throws, whereas an invalid id or a missing record comes back as a
            // failed Result.
            if (request == default) { throw new ArgumentNullException(nameof(request)); }

            return _certificatesInitializationRepository.GetAsync(cancellationToken)
                .Bind(cert => StaticRepeatabilityTestId.Create(cert.Stages.Current, request.LaneNumber, request.ConveyorNumber, request.RangeNo))
                .Bind(testId => _staticRepeatabilityRepository.GetAsync(testId, cancellationToken))
                .Map(test => new StaticRepeatabilityAWIResult(test.TestSentToAWI, test.TestResultsCollected));
        }
    }
}

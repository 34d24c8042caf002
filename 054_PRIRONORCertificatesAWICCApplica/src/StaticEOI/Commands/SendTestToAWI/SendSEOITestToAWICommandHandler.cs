/*
 * Marks a static test as sent to AWI and saves it. The stage does not come from the request's
 * state but from the current stage held by the certificate read model repository. That stage is
 * combined with the request's lane and conveyor numbers to build the test id. The test is then
 * loaded, flagged and saved in that order, and any failure along the way is returned as is.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.SendTestToAWI
{
    public class SendSEOITestToAWICommandHandler
        : IRequestHandler<SendSEOITestToAWICommand, Result<Unit, IValidationState>>
    {
        private readonly ISEOITestRepository _seoiTestRepository;
        private readonly ICertificateReadModelRepository _certificatesInitializationRepository;

        /// <summary>
        /// Both repositories are required, so a null one throws at construction.
        /// </summary>
        public SendSEOITestToAWICommandHandler(ISEOITestRepository sEOITestRepository,
            ICertificateReadModelRepository certificatesInitializationRepository)
        {
            _seoiTestRepository = sEOITestRepository ?? throw new ArgumentNullException(nameof(sEOITestRepository));
            _certificatesInitializationRepository = certificatesInitializationRepository ??
                                                    throw new ArgumentNullException(
                                                        nameof(certificatesInitializationRepository));
        }

        public Task<Result<Unit, IValidationState>> Handle(SendSEOITestToAWICommand request,
            CancellationToken cancellationToken)
        {
            // A null request throws instead of becoming a failed Result.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            return _certificatesInitializationRepository.GetCurrentStage(cancellationToken)
                .Bind(stage => StaticTestId.Create(stage, request.State.LaneNumber, request.State.ConveyorNumber)
                    .Bind(testId => _seoiTestRepository.GetAsync(testId, cancellationToken))
                    .Check(test =>
                    {
                        // The value returned by SendTestToAWI is not used, so only the result of
                        // the save that follows decides whether the chain succeeds.
                        test.SendTestToAWI(true);
                        return _seoiTestRepository.AddOrUpdateElementAsync(test, cancellationToken, true);
                    }))
                .AsUnit();
        }
    }
}

/*
 * Handles a command that marks one static eccentricity test as sent to AWI. It loads the
 * certificate and builds the test id from the certificate's current stage and the request's lane
 * and conveyor. It then loads that test, calls SendTestToAWI(true) on it and stores it through
 * AddOrUpdateAndDispatchAsync. Each step runs only if the step before it succeeded, and the first
 * failure becomes the returned result.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using NorreRo.Common.Domain.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SendTestToAWI
{
    public class SendTestToAWICommandHandler : IRequestHandler<SendTestToAWICommand, Result<Unit, IValidationState>>
    {
        private IStaticEccentricityRepository _staticEccentricityRepository;
        private ICertificateRepository _certificatesInitializationRepository;
        public SendTestToAWICommandHandler(IStaticEccentricityRepository staticEccentricityRepository,
            ICertificateRepository certificatesInitializationRepository)
        {
            // Null dependencies are rejected here, so Handle never has to check them.
            _staticEccentricityRepository = staticEccentricityRepository ?? throw new ArgumentNullException(nameof(staticEccentricityRepository));
            _certificatesInitializationRepository = certificatesInitializationRepository ?? throw new ArgumentNullException(nameof(certificatesInitializationRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SendTestToAWICommand request, CancellationToken cancellationToken)
        {

            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Pure() starts a successful chain. Bind replaces the carried value with each step's
            // output, while Check runs a step only for its outcome and passes the same test on, so
            // the save receives the test that SendTestToAWI changed.
            return await ValidationStateBuilder.Pure()
                .Bind(x => _certificatesInitializationRepository.GetAsync(cancellationToken))
                .Bind(cert => StaticTestId.Create(cert.Stages.Current, request.LaneNumber, request.ConveyorNumber))
                .Bind(testId => _staticEccentricityRepository.GetAsync(testId, cancellationToken))
                .EnsureNotNull(ValidationStateBuilder.Zero().Error)
                .Check(test => test.SendTestToAWI(true))
                .Check(test => _staticEccentricityRepository.AddOrUpdateAndDispatchAsync(test, cancellationToken))
                .AsUnit()
                .ConfigureAwait(false);
        }
    }

}

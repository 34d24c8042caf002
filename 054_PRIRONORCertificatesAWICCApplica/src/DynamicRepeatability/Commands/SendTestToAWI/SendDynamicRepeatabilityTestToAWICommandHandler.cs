/*
 * Marks a dynamic repeatability test as sent to the AWI and stores it. The handler reads the
 * current certificate and builds the test id from its current stage plus the article, lane and
 * conveyor in the request. It then loads that test, sets the flag and saves it. Each step runs
 * only when the one before it succeeded, and the first failure becomes the returned error.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SendTestToAWI
{
    public class SendDynamicRepeatabilityTestToAWICommandHandler :
        IRequestHandler<SendDynamicRepeatabilityTestToAWICommand, Result<Unit, IValidationState>>
    {
        private IDynamicRepeatabilityTestRepository _dynamicRepeatabilityTestRepository;
        private ICertificateRepository _certificatesInitializationRepository;

        public SendDynamicRepeatabilityTestToAWICommandHandler(IDynamicRepeatabilityTestRepository dynamicRepeatabilityTestRepository,
            ICertificateRepository certificatesInitializationRepository)
        {
            // Both repositories are required, so a missing one fails at construction instead of on
            // the first command.
            this._dynamicRepeatabilityTestRepository = dynamicRepeatabilityTestRepository
                                        ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityTestRepository));
            _certificatesInitializationRepository = certificatesInitializationRepository ??
                                                    throw new ArgumentNullException(nameof(certificatesInitializationRepository));
        }

        public Task<Result<Unit, IValidationState>> Handle(SendDynamicRepeatabilityTestToAWICommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Because Bind chains id creation and the lookup, an id that does not resolve to a
            // stored test stops the chain before anything changes. The loaded test is the success
            // value, which is then reduced to a unit result.
            return PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder.AsUnit(_certificatesInitializationRepository.GetAsync(cancellationToken)
                .Bind(async cert => await (
                        await CertificateTestId.Create(cert.Stages.Current, request.ArticleId, request.LaneNumber, request.ConveyorNumber)
                        .Bind(testId => _dynamicRepeatabilityTestRepository.GetAsync(testId, cancellationToken)).ConfigureAwait(false)
                    )
                    .Check(test =>
                    {
                        // The flag is set on the in-memory test before the save, so the stored
                        // state includes it. If the save fails, Check returns the save's error
                        // instead of the test.
                        test.SendTestToAWI(true);

                        // The save is awaited, so the command completes only after the update is
                        // stored and a save failure reaches the caller.
                        return _dynamicRepeatabilityTestRepository.AddOrUpdateElementAsync(test, cancellationToken, true);
                    }).ConfigureAwait(false)));
        }
    }
}

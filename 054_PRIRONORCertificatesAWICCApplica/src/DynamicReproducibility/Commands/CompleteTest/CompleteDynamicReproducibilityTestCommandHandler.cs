/*
 * Completes a dynamic reproducibility test. It builds the test identifier from the command's DTO,
 * loads the test from the repository, asks the test to complete itself, saves it, then publishes
 * and clears the domain events the test raised. Each step runs only if the one before it
 * succeeded. A failure at any point is returned as the result, and the later steps, including
 * saving and dispatch, are skipped.
 */
using NorreRo.Common.Domain.Extensions;
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using ISFS.Core;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.CompleteTest
{
    public class CompleteDynamicReproducibilityTestCommandHandler : IRequestHandler<CompleteDynamicReproducibilityTestCommand, Result<Unit, IValidationState>>
    {
        private readonly IDynamicReproducibilityTestRepository _reproducibilityTestRepository;
        private readonly IDomainEventDispatcher _domainEventDispatcher;

        public CompleteDynamicReproducibilityTestCommandHandler(IDynamicReproducibilityTestRepository dynamicReproducibilityTestRepository,
            IDomainEventDispatcher domainEventDispatcher)
        {
            _reproducibilityTestRepository = dynamicReproducibilityTestRepository ?? throw new ArgumentNullException(nameof(dynamicReproducibilityTestRepository));
            _domainEventDispatcher = domainEventDispatcher ?? throw new  ArgumentNullException(nameof(domainEventDispatcher));
        }

        /// <summary>
        /// The chain's success value is discarded by AsUnit, so callers receive either Unit or the
        /// validation state that stopped the chain.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(CompleteDynamicReproducibilityTestCommand request, CancellationToken cancellationToken)
        {
            // A null request throws ArgumentNullException at once instead of becoming a failed
            // result. Check keeps the loaded test as the chain value, so the save acts on the same
            // instance that Complete changed.
            return await ValidationStateBuilder.Pure(request ?? throw new ArgumentNullException(nameof(request)))
                .Bind(req => CertificateTestId.Create(req.TestId.Stage, req.TestId.ArticleId,req.TestId.LaneNumber, req.TestId.ConveyorNumber))
                .Bind(certId => _reproducibilityTestRepository.GetAsync(certId, cancellationToken))
                .Check(c => c.Complete())
                .Check(c => _reproducibilityTestRepository.AddOrUpdateElementAsync(c,cancellationToken:cancellationToken,updateStorage: true))
                .Tap(async dtl =>
                {
                    // Events are dispatched one at a time, each awaited in order, and only after
                    // the save step succeeded. Clearing follows this step, so if a dispatch
                    // throws, the events stay on the test.
                    foreach (var c in dtl.DomainEvents)
                        await _domainEventDispatcher.DispatchAsync(c, cancellationToken);
                })
                .Tap(dtl => dtl.ClearDomainEvents())
                .AsUnit().ConfigureAwait(false);
        }
    }
}

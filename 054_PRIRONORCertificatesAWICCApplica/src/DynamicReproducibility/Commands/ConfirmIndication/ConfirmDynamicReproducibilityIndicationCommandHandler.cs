/*
 * Confirms one indication value on a dynamic reproducibility test and updates the test's results.
 * The test is found by an identifier built from the command's stage, article, lane and conveyor
 * numbers. The test then confirms the value through the indication service, recalculates its
 * results, and is saved with storage update. Its domain events are then dispatched and cleared. A
 * failed result from any step ends the chain and is returned, so recalculation, saving and
 * dispatch run only after a successful confirmation.
 */
using NorreRo.Common.Domain.Extensions;
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Internal;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.ConfirmIndication
{
    public class ConfirmDynamicReproducibilityIndicationCommandHandler : IRequestHandler<ConfirmDynamicReproducibilityIndicationCommand, Result<Unit, IValidationState>>
    {
        private readonly IDynamicReproducibilityTestRepository _reproducibilityTestRepository;
        private readonly IAWIIndicationService _indicationService;
        private readonly IDomainEventDispatcher _domainEventDispatcher;
        public ConfirmDynamicReproducibilityIndicationCommandHandler(IDynamicReproducibilityTestRepository reproducibilityTestRepository, 
            IReproducibilityAuditService auditService,
            IAWIIndicationService indicationService, 
            IDomainEventDispatcher domainEventDispatcher)
        {
            _reproducibilityTestRepository = reproducibilityTestRepository ?? throw new ArgumentNullException(nameof(reproducibilityTestRepository));
            _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
        }

        /// <summary>
        /// Callers get Unit on success or the validation state of the first failing step. A null
        /// request throws instead of producing a failed result.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(ConfirmDynamicReproducibilityIndicationCommand request, CancellationToken cancellationToken)
        {
            // Check keeps the loaded test as the chain value, so recalculation, saving and event
            // dispatch all act on the instance that ConfirmValue modified. The conveyor number
            // passed to ConfirmValue comes from the command. Events are dispatched with the
            // synchronous Dispatch, one per event in the test's order, before ClearDomainEvents
            // runs.
            return await ValidationStateBuilder.Pure(request ?? throw new ArgumentNullException(nameof(request)))
                .Bind(req => CertificateTestId.Create(req.TestId.Stage, req.TestId.ArticleId,req.TestId.LaneNumber,req.TestId.ConveyorNumber ))
                .Bind(certId => _reproducibilityTestRepository.GetAsync(certId,cancellationToken))
                .Check(c => c.ConfirmValue(request.IndicationId, request.Value, request.TestId.ConveyorNumber, _indicationService, reason: request.Reason))
                .Check(c => c.RecalculateResults())
                .Check(c => _reproducibilityTestRepository.AddOrUpdateElementAsync(c, cancellationToken: cancellationToken, updateStorage: true))
                .Tap(c => c.DomainEvents.ForEach(a =>_domainEventDispatcher.Dispatch(a)))
                .Tap(c => c.ClearDomainEvents())
                .AsUnit().ConfigureAwait(false);
        }
    }
}

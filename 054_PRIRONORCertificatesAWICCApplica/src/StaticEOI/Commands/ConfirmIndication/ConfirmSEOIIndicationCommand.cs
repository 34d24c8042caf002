/*
 * Records a confirmed value for one indication of a static test. The stage in the progress state
 * is validated, and the test identifier is built from it with the lane and conveyor numbers. The
 * stored test is then loaded, given the confirmed value, recalculated and saved. Any failing step
 * stops the chain and its validation state is returned. After a successful save, only the
 * audit-completed indication events are dispatched and removed from the test; other events stay on
 * it.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.State;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.ValueMap;
using System;
using System.Linq;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Aggregates;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Events;
using PRIRONOR.Certificates.DDD.Core.Domain;
using System.Threading;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Extensions;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.ConfirmIndication
{
    /// <summary>
    /// Reason is optional, defaults to null and is passed to ConfirmValue unchanged.
    /// </summary>
    public record ConfirmSEOIIndicationCommand( 
        StaticTestProgressStateDto State,
        Guid IndicationId, decimal Value, string Reason = default )
        : IRequest<Result<Unit, IValidationState>>;

    public class ConfirmSEOIIndicationCommandHandler
        : IRequestHandler<ConfirmSEOIIndicationCommand, Result<Unit, IValidationState>>
    {
        private IAWIIndicationService _indicationService;
        private ISEOITestRepository _sEOIRepository;
        private IDomainEventDispatcher _domainEventDispatcher;

        public ConfirmSEOIIndicationCommandHandler( ISEOITestRepository sEOITestRepository,
            IAWIIndicationService indicationService,
            IDomainEventDispatcher domainEventDispatcher )
        {
            _sEOIRepository = sEOITestRepository ?? throw new ArgumentNullException( nameof( sEOITestRepository ) );
            _indicationService = indicationService ?? throw new ArgumentNullException( nameof( indicationService ) );
            _domainEventDispatcher =
                domainEventDispatcher ?? throw new ArgumentNullException( nameof( domainEventDispatcher ) );
        }

        public async Task<Result<Unit, IValidationState>> Handle(
            ConfirmSEOIIndicationCommand request, 
            CancellationToken cancellationToken )
        {
			if( request == null ) throw new ArgumentNullException(nameof(request));

			// The stage from the progress state must first pass CertificateStage.Create; a
			// rejected stage fails the result before the repository is touched.
			return await CertificateStage.Create( request.State.Stage )
                         .Bind( stage => StaticTestId.Create( stage, request.State.LaneNumber, request.State.ConveyorNumber ) )
                         .Bind( async testId =>
                             await _sEOIRepository.GetAsync( testId, cancellationToken )
                                 .Check( test => test.ConfirmValue( request.IndicationId,
                                     request.Value, request.State.ConveyorNumber, _indicationService, request.Reason ) )
                                 .Check( test => test.RecalculateResults() )
                                 .Check( test => _sEOIRepository.AddOrUpdateElementAsync( test, cancellationToken ) )
                                 .Tap( test => { CreateAudit( test ); } ) )
                         .AsUnit()
                         .ConfigureAwait( false );

        }

        private void CreateAudit( SEOITest test )
        {
			// ToList snapshots the matching events first, so removing each one from the test does
			// not change the sequence being walked. Each event is dispatched before it is removed,
			// so if a dispatch throws, that event and the later ones stay on the test.
			test.DomainEvents.OfType<SEOIIndicationValueAuditCompleted>()
					.ToList()
					.ForEach( de =>
					{
						_domainEventDispatcher.Dispatch( de );
						test.RemoveDomainEvent( de );
					} );
		}
    }
}

/*
 * Completes a static test from a submitted DTO. The DTO is mapped to a candidate, and the stored
 * test is looked up by an identifier built from the candidate's stage, lane and conveyor. The test
 * is then completed against the current method selection and the device, specification and
 * indication services, saved, and its domain events are dispatched and cleared. The steps are
 * chained on Result values, so the first failure skips every later step and its validation state
 * is returned. That failure can come from building the identifier, loading, completing or saving.
 * On success only Unit comes back.
 */
using NorreRo.Common.Domain.Extensions;
using Castle.Core.Internal;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.ValueMap;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Aggregates;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Validators;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.CompleteTest
{
    /// <summary>
    /// The handler returns no data: the result is Unit on success or the validation state of the
    /// first step that failed.
    /// </summary>
    public record CompleteSEOITestCommand( SEOITestDto SEOI )
        : IRequest<Result<Unit, IValidationState>>;


    public class CompleteSEOITestCommandHandler
        : IRequestHandler<CompleteSEOITestCommand, Result<Unit, IValidationState>>
    {
        /// <summary>
        /// Set once by the constructor; every collaborator except the mapper is checked for null
        /// there.
        /// </summary>
        private ISEOITestRepository _seoiRepository;
        private IDeviceSettingsService _deviceSettingsService;
        private IAWIIndicationService _indicationsService;
        private ISpecificationFactory _specificationFactory;
        private IMethodSelectionReadModelRepository _methodSelectionRepository;
        private IDomainEventDispatcher _domainEventDispatcher;

        private ITypeMapper _mapper;

        public CompleteSEOITestCommandHandler( ISEOITestRepository seoiRepository,
            IDeviceSettingsService deviceSettingsService,
            IAWIIndicationService indicationsService,
            IMethodSelectionReadModelRepository methodSelectionRepository,
            ISpecificationFactory specificationFactory,
            ITypeMapper mapper,
            IDomainEventDispatcher domainEventDispatcher )
        {
            _seoiRepository = seoiRepository ?? throw new ArgumentNullException( nameof( seoiRepository ) );
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException( nameof( deviceSettingsService ) );
            _indicationsService = indicationsService ?? throw new ArgumentNullException( nameof( indicationsService ) );
            _specificationFactory = specificationFactory ?? throw new ArgumentNullException( nameof( specificationFactory ) );
            _mapper = mapper;
            _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException( nameof( methodSelectionRepository ) );
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException( nameof( domainEventDispatcher ) );
        }

        public async Task<Result<Unit, IValidationState>> Handle( CompleteSEOITestCommand request, CancellationToken cancellationToken )
        {
			if( request is null ) throw new ArgumentNullException( nameof( request ) );

			// The candidate supplies the stage, lane and conveyor numbers for the test identifier
			// and is also passed whole to Complete.
			SEOITestCandidate candidate = _mapper.Map<SEOITestDto, SEOITestCandidate>( request.SEOI );
            // The method selection read model is loaded before the identifier is validated, so
            // this read happens even when the identifier is rejected; its MID service value is
            // handed to Complete.
            var methodSelection = await _methodSelectionRepository.GetReadModelAsync( cancellationToken ).ConfigureAwait(false);

            // Check keeps the loaded test as the value when its function succeeds and turns the
            // chain into a failure otherwise, so the save runs only after Complete succeeds, and
            // events are dispatched only after the save succeeds.
            return await
                   StaticTestId.Create( candidate.Stage, candidate.LaneNumber, candidate.ConveyorNumber )
                       .Bind( async testId =>
                           await _seoiRepository.GetAsync( testId, cancellationToken )
                               .Check( c => c.Complete( candidate, methodSelection.Services.MID, _deviceSettingsService, _specificationFactory, _indicationsService ) )
                               .Check( async c => await _seoiRepository.AddOrUpdateElementAsync( c, cancellationToken ).ConfigureAwait( false ) )
                               .Tap( async test => { 
                                   // Events are dispatched one at a time, each awaited before the
                                   // next; the outer Tap clears them only after all have been
                                   // dispatched, so a dispatch that throws leaves them on the
                                   // aggregate.
                                   foreach( var de in test.DomainEvents )
                                       await _domainEventDispatcher.DispatchAsync( de, cancellationToken ).ConfigureAwait( false ); } )                           
                       )
                       .Tap( seoi => seoi.ClearDomainEvents() )
                       .AsUnit()
                       .ConfigureAwait( false );
        }
    }
}

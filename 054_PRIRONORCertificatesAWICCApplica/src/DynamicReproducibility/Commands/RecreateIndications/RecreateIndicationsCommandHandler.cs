/*
 * Handles the command that rebuilds a dynamic reproducibility test's indications from new setup
 * values. Handle turns the request's test id parts into a CertificateTestId and loads the test
 * aggregate from the repository. The aggregate then recreates its indications from a setup
 * candidate, using the indication service. The aggregate is saved, and only after that are its
 * domain events dispatched and cleared. If any step fails, the chain stops and that step's
 * validation state becomes the result.
 */
using NorreRo.Common.Domain.Extensions;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using Castle.Core.Internal;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.RecreateIndications
{
    public class RecreateIndicationsCommandHandler : IRequestHandler<RecreateIndicationsCommand, Result<Unit, IValidationState>>
    {
        private readonly IDynamicReproducibilityTestRepository _reproducibilityTestRepository;
        /// <summary>
        /// Passed into the aggregate, which uses it to recreate the indications.
        /// </summary>
        private readonly IAWIIndicationService _indicationService;
        /// <summary>
        /// Receives the aggregate's domain events, but only once the save has succeeded.
        /// </summary>
        private readonly IDomainEventDispatcher _domainEventDispatcher;

        public RecreateIndicationsCommandHandler(IDynamicReproducibilityTestRepository reproducibilityTestRepository, 
                                                 IAWIIndicationService indicationService,
                                                 IDomainEventDispatcher domainEventDispatcher)
        {
            // Each dependency is checked here, so a missing registration fails when the handler is
            // built, not partway through Handle.
            _indicationService = indicationService
                                 ?? throw new ArgumentNullException(nameof(indicationService));
            _reproducibilityTestRepository = reproducibilityTestRepository
                                             ?? throw new ArgumentNullException(nameof(reproducibilityTestRepository));
            _domainEventDispatcher = domainEventDispatcher
                                     ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
        }

        public async Task<Result<Unit, IValidationState>> Handle(RecreateIndicationsCommand request, CancellationToken cancellationToken)
        {
            // A null request throws instead of becoming a validation failure. The Check steps keep
            // the loaded test as the value when they succeed, so recreation, saving and event
            // dispatch all act on the same aggregate instance. The candidate is filled field by
            // field from RecreateIndicationsDto, and the conveyor number comes from the request's
            // test id. The events are cleared after dispatch, so a later pass over this instance
            // does not send them again.
            return await ValidationStateBuilder.AsUnit(ValidationStateBuilder.Pure(request ?? throw new ArgumentNullException(nameof(request))).Bind(req =>
                                CertificateTestId.Create(req.TestId.Stage, req.TestId.ArticleId, req.TestId.LaneNumber, req.TestId.ConveyorNumber).Bind(certId =>
                                        _reproducibilityTestRepository.GetAsync(certId, cancellationToken))
                                    .Check(c =>
                                        c.RecreateIndications(new DynamicReproducibilityTestSetupCandidate()
                                        {
                                            NumberOfRepeatingWeighings = request.RecreateIndicationsDto.NumberOfRepeatingWeighings,
                                            ReferenceNetWeight = request.RecreateIndicationsDto.ReferenceNetWeight,
                                            ReferenceGrossWeight = request.RecreateIndicationsDto.ReferenceGrossWeight,
                                            AwiccStandardTolerance = request.RecreateIndicationsDto.AwiccStandardTolerance,
                                            AutomaticWeighingType = request.RecreateIndicationsDto.AutomaticWeighingType
                                        }, request.TestId.ConveyorNumber, _indicationService, request.Reason))
                                    .Check(c =>
                                            _reproducibilityTestRepository.AddOrUpdateElementAsync(c, cancellationToken, true))
                                    .Tap(c => c.DomainEvents.ForEach(a => _domainEventDispatcher.Dispatch(a)))
                                    .Tap(c => c.ClearDomainEvents())

                )).ConfigureAwait(false);
        }
    }
}

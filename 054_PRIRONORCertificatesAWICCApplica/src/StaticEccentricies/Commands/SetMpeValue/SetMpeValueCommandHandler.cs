/*
 * Stores the custom MPE value carried by a command on a static eccentricity test. The test id is
 * derived from the request state, and then the test and the method selection are loaded. The value
 * is applied using the method selection's tolerances and the tolerance service, and the test is
 * then saved. Each Bind passes a failure straight through, so a bad id or a failed load ends the
 * chain with that failure.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SetMpeValue
{
    /// <summary>
    /// Tolerances are converted with ToAwiccTolerance, the same conversion the LMDC indications
    /// handler uses. Unlike that handler, this one saves only after the value was accepted.
    /// </summary>
    public sealed class SetMpeValueCommandHandler : IRequestHandler<SetMpeValueCommand, Result<Unit, IValidationState>>
    {
        private readonly IStaticEccentricityRepository _repository;
        private readonly IAwiccStaticToleranceService _staticToleranceService;
        private readonly IMethodSelectionRepository _methodSelectionRepository;

        /// <summary>
        /// All three dependencies are rejected when null, so Handle can use them unchecked.
        /// </summary>
        public SetMpeValueCommandHandler(
            IStaticEccentricityRepository repository,
            IAwiccStaticToleranceService staticToleranceService,
            IMethodSelectionRepository methodSelectionRepository
            )
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _staticToleranceService = staticToleranceService ?? throw new ArgumentNullException(nameof(staticToleranceService));
            _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
        }
        /// <summary>
        /// If request.State cannot be converted to a test id, neither repository is queried and
        /// that failure is returned as the result.
        /// </summary>
        public Task<Result<Unit, IValidationState>> Handle(SetMpeValueCommand request, CancellationToken cancellationToken)
        {
            if (request is null) throw new ArgumentNullException(nameof(request));
            // A missing test ends in an empty validation state, so the command succeeds without
            // changing anything. The save only runs on success, so a rejected value is never persisted.
            return request.State.ToTestId()
                .Bind(id => _repository.GetStaticEccentricityAsync(id, cancellationToken))
                .Bind(result => _methodSelectionRepository.GetAsync(cancellationToken)
                    .Bind(methodSelection => result.Match(
                    ecc => ecc.SetCustomMpeValue(request.Value, methodSelection.TolerancesToApply.Value.ToAwiccTolerance(), _staticToleranceService)
                            .Bind(_ => _repository.AddOrUpdateAndDispatchAsync(ecc, cancellationToken)),
                    () => Task.FromResult(ValidationStateBuilder.Zero())))
                );
        }
    }
}

/*
 * Turns the equipment carried by an accept command into a test equipment aggregate and persists it
 * in one result chain. Creation validates the candidate, and a failed creation removes the stored
 * test equipment. A successful one is saved, and only then are its domain events dispatched. Any
 * failure along the way stops the chain and is returned as the validation state, while success is
 * reduced to Unit.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application.Titrators.Equipment.Commands;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Application.TestEquipment.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Aggregates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Repositories;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Application.TestEquipment.Commands
{
    /// <summary>
    /// Handles the "AcceptTestEquipmentCommand" command.
    /// </summary>
    public class AcceptTestEquipmentHandler
        : IRequestHandler<AcceptTestEquipmentCommand, Result<Unit, IValidationState>>
    {
        private readonly ITestEquipmentSetRepository _equipmentSetRepository;
        private readonly ITestEquipmentRepository _testEquipmentRepository;
        private readonly IDomainEventDispatcher _domainEventDispatcher;

        /// <summary>
        /// Initializes a new instance of <see cref="AcceptTestEquipmentHandler" />.
        /// </summary>
        /// <param name="equipmentSetRepository">Repository used by the handler.</param>
        /// <param name="testEquipmentRepository">Test equipment repository.</param>
        public AcceptTestEquipmentHandler(ITestEquipmentSetRepository equipmentSetRepository,
            ITestEquipmentRepository testEquipmentRepository,
            IDomainEventDispatcher domainEventDispatcher)
        {
            _equipmentSetRepository = equipmentSetRepository;
            _testEquipmentRepository = testEquipmentRepository;
            _domainEventDispatcher = domainEventDispatcher;
        }

        /// <summary>
        /// Handles the command.
        /// </summary>
        /// <param name="request">Command</param>
        /// <param name="cancellationToken">Cancellation token to cancell asynchronous process.</param>
        public async Task<Result<Unit, IValidationState>> Handle(
            AcceptTestEquipmentCommand request,
            CancellationToken cancellationToken)
        {
            // The injected dependencies are checked here on each call rather than in the
            // constructor, so a missing one surfaces when a command is handled instead of when the
            // handler is built.
            _equipmentSetRepository.ThrowIfNull("equipmentSetRepository");
            _testEquipmentRepository.ThrowIfNull("testEquipmentRepository");
            _domainEventDispatcher.ThrowIfNull("domainEventDispatcher");
            request.ThrowIfNull(nameof(request));

            // Order matters: Check passes the aggregate on only if AddOrUpdateAsync succeeds, so
            // events are not dispatched for an aggregate that was not saved. TapError runs only
            // when Create fails, clearing the stored test equipment on that path. AsUnit drops the
            // aggregate, so callers see only success or the validation state.
            return await ValidationStateBuilder.AsUnit(ValidationStateBuilder.Pure(request.Equipment.ToCandidate())
                .Bind((candidate) => TestEquipmentAggregate.Create(candidate)
                    .TapError((eq) => _testEquipmentRepository.RemoveAsync(cancellationToken))
                    .Check((eq) => _testEquipmentRepository.AddOrUpdateAsync(eq, cancellationToken))
                    .Tap((eq) => _domainEventDispatcher.DispatchDomainEvents(eq, cancellationToken))))
                .ConfigureAwait(false);
        }
    }
}

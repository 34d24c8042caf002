/*
 * Removes the balance or the reference burette from the stored test equipment set. The set is
 * loaded, the removal picked by the command's equipment type is applied, the changed set is saved
 * and its domain events are dispatched. Each step runs only if the one before succeeded, and the
 * first failure is returned as the validation state.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application.Titrators.Equipment.Commands;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Application.TestEquipment.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment;
using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Repositories;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Application.TestEquipment.Commands
{
    /// <summary>
    /// Handles the "RemoveEquipmentCommand" command.
    /// </summary>
    public class RemoveEquipmentCommandHandler
        : IRequestHandler<RemoveEquipmentCommand, Result<Unit, IValidationState>>
    {
        private readonly ITestEquipmentSetRepository _testEquipmentSetRepository;
        private readonly IDomainEventDispatcher _domainEventDispatcher;

        /// <summary>
        /// Initializes a new instance of <see cref="RemoveEquipmentCommandHandler" />.
        /// </summary>
        /// <param name="testEquipmentSetRepository">Repository used by the handler.</param>
        public RemoveEquipmentCommandHandler(ITestEquipmentSetRepository testEquipmentSetRepository,
            IDomainEventDispatcher domainEventDispatcher)
        {
            _testEquipmentSetRepository = testEquipmentSetRepository;
            _domainEventDispatcher = domainEventDispatcher;
        }

        /// <summary>
        /// Handles the command.
        /// </summary>
        /// <param name="request">Command</param>
        /// <param name="cancellationToken">Cancellation token to cancell asynchronous process.</param>
        public async Task<Result<Unit, IValidationState>> Handle(
            RemoveEquipmentCommand request,
            CancellationToken cancellationToken)
        {
            // The repository and the request are checked here on each call, since the constructor
            // stores its arguments as given.
            _testEquipmentSetRepository.ThrowIfNull("testEquipmentSetRepository");
            request.ThrowIfNull(nameof(request));

            // If loading the set fails, the switch, the save and the dispatch are all skipped and
            // the load error is returned; on success AsUnit discards the set.
            return await ValidationStateBuilder.AsUnit(_testEquipmentSetRepository.GetAsync(cancellationToken)
                .Check((tq) =>
                {
                    // Check keeps the loaded set flowing when the removal succeeds. Any other
                    // type, for example EquipmentType.None, matches the fallback arm and builds a
                    // failed state holding an unsupported-type error, so nothing is saved and no
                    // events are raised.
                    return request.EquipmentType switch
                    {
                        EquipmentType.Balance => tq.RemoveBalance(),
                        EquipmentType.ReferenceBurette => tq.RemoveReferenceBurette(),
                        _ => ValidationStateBuilder.Zero().AppendError(TestEquipmentErrors.EquipmentTypeIsNotSupported(request.EquipmentType))
                    };
                })
                .Check((eqSet) => _testEquipmentSetRepository.AddOrUpdateAsync(eqSet, cancellationToken))
                .Tap((eqSet) => _domainEventDispatcher.DispatchDomainEvents(eqSet, cancellationToken))).ConfigureAwait(false);
        }
    }
}

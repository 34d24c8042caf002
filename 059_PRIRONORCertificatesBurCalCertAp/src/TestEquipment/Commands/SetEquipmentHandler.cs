/*
 * Assigns a balance or a reference burette, by id, to the stored test equipment set, choosing the
 * setter from the runtime type of the command's equipment DTO. The set is loaded, changed and
 * saved, and only after a successful save are its domain events dispatched. The first failing step
 * ends the chain, and its validation state is returned.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application.Titrators.Equipment.Commands;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment;
using PRIRONOR.Certificates.BurCalCert.Domain.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Repositories;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Application.TestEquipment.Commands
{
    /// <summary>
    /// Handles the "SetEquipmentCommand" command.
    /// </summary>
    public class SetEquipmentHandler
        : IRequestHandler<SetEquipmentCommand, Result<Unit, IValidationState>>
    {
        private readonly ITestEquipmentSetRepository _testEquipmentSetRepository;
        private readonly IDomainEventDispatcher _domainEventDispatcher;

        /// <summary>
        /// Initializes a new instance of <see cref="SetEquipmentHandler" />.
        /// </summary>
        /// <param name="testEquipmentSetRepository">Repository used by the handler.</param>
        public SetEquipmentHandler(ITestEquipmentSetRepository testEquipmentSetRepository,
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
            SetEquipmentCommand request,
            CancellationToken cancellationToken)
        {
            // The repository, dispatcher and request are checked on each call, since the
            // constructor stores its arguments unchecked.
            _testEquipmentSetRepository.ThrowIfNull("testEquipmentSetRepository");
            _domainEventDispatcher.ThrowIfNull("domainEventDispatcher");
            request.ThrowIfNull(nameof(request));

            // A failed load skips every later step. On success AsUnit drops the set, so the caller
            // sees only Unit or the validation state.
            return await ValidationStateBuilder.AsUnit(_testEquipmentSetRepository.GetAsync(cancellationToken)
                .Check((tq) =>
                {
                    // Type patterns never match null, so a null Equipment falls to the last arm.
                    // There request.Equipment?.Type is null and ?? turns it into
                    // EquipmentType.None, giving an unsupported-type error for None instead of a
                    // NullReferenceException. Any other DTO type is reported with its own Type.
                    return request.Equipment switch
                    {
                        BalanceEquipmentDto balanceEquipment => tq.SetBalance(balanceEquipment.Id),
                        ReferenceBuretteEquipmentDto refbu => tq.SetReferenceBurette(refbu.Id),
                        _ => ValidationStateBuilder.Zero().AppendError(
                            TestEquipmentErrors.EquipmentTypeIsNotSupported(request.Equipment?.Type ??EquipmentType.None))
                    };
                })
                .Check((eqSet) => _testEquipmentSetRepository.AddOrUpdateAsync(eqSet, cancellationToken))
                .Tap((eqSet) => _domainEventDispatcher.DispatchDomainEvents(eqSet, cancellationToken))).ConfigureAwait(false);
        }
    }
}

/*
 * Applies an update to the import configuration: the stored import is loaded, the request is
 * turned into a candidate and applied through UpdateConfiguration, the changed import is saved,
 * and its domain events are dispatched. Each step runs only after the one before it succeeded, and
 * the result is reduced to Unit.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Import.Repositories;
using PRIRONOR.Certificates.BurCalCert.Application.Import.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using static CSharpFunctionalExtensions.AsyncResultExtensionsBothOperands;
using static CSharpFunctionalExtensions.AsyncResultExtensionsLeftOperand;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Application.Import.Commands
{
    /// <summary>
    /// Handler for <see cref="UpdateImportCommand"/>.
    /// </summary>
    public sealed class UpdateImportCommandHandler : IRequestHandler<UpdateImportCommand,
        Result<Unit, IValidationState>>
    {
        private readonly IImportRepository _importRepository;
        private readonly IDomainEventDispatcher _domainEventDispatcher;

        public UpdateImportCommandHandler(IImportRepository importRepository,
            IDomainEventDispatcher domainEventDispatcher)
        {
            _importRepository = importRepository.ThrowIfNull(nameof(importRepository));
            _domainEventDispatcher =
                domainEventDispatcher.ThrowIfNull(nameof(domainEventDispatcher));
        }

        /// <inheritdoc />
        public async Task<Result<Unit, IValidationState>> Handle(UpdateImportCommand request,
            CancellationToken cancellationToken)
        {
            request.ThrowIfNull(nameof(request));

            // A failure from UpdateConfiguration stops the chain before the save, and events are
            // dispatched only after AddOrUpdateAsync succeeds. No event is therefore raised for a
            // change that was rejected or never stored. Swapping the save and the dispatch would
            // let event handlers act on an import that is not yet saved.
            return await _importRepository.GetAsync(cancellationToken)
                .Check(import => import.UpdateConfiguration(request.ToCandidate()))
                .Check(import => _importRepository.AddOrUpdateAsync(import, cancellationToken))
                .Tap(import => _domainEventDispatcher.DispatchDomainEvents(import, cancellationToken))
                .AsUnit()
                .ConfigureAwait(false);
        }
    }
}

/*
 * Marks one test, identified by the command's TestId, as finished on the stored test-progress
 * aggregate, and on success dispatches its events and updates temporary storage.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application.Titrators.TestProgress.Commands;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Domain.TestProgress;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Repositories;

namespace PRIRONOR.Certificates.TCC.Application.TestProgress.Commands
{
    public sealed class FinishTestCommandHandler : IRequestHandler<FinishTestCommand, Result<Unit, IValidationState>>
    {
        private readonly ITestProgressRepository _repository;
        private readonly IDomainEventDispatcher _eventDispatcher;
        private readonly ITemporaryStorageUpdateService _temporaryStorage;

        public FinishTestCommandHandler(ITestProgressRepository repository,
                                        IDomainEventDispatcher eventDispatcher,
                                        ITemporaryStorageUpdateService temporaryStorage)
        {
            // All three dependencies must be non-null, or construction throws
            // ArgumentNullException.
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _eventDispatcher = eventDispatcher ?? throw new ArgumentNullException(nameof(eventDispatcher));
            _temporaryStorage = temporaryStorage ?? throw new ArgumentNullException(nameof(temporaryStorage));
        }

        public async Task<Result<Unit, IValidationState>> Handle(FinishTestCommand request, CancellationToken cancellationToken)
        {
            // The inner await first resolves the repository lookup to a plain Result, so the rest
            // of the chain runs on that value rather than on a task. A load failure or a failing
            // FinishTest stops the chain through Check. Events are therefore dispatched and
            // storage written only after the aggregate accepts the change, with events first.
            return await (await _repository
                        .GetAsync(cancellationToken)
                        .ConfigureAwait(false))
                        .Check(agg => agg.FinishTest(request.TestId))
                        .Tap(agg => agg.DispatchEvents(_eventDispatcher, cancellationToken))
                        .Tap(agg => _temporaryStorage.UpdateStorage(agg, cancellationToken))
                        .AsUnit()
                        .ConfigureAwait(false);
        }
    }
}

/*
 * Finalizes the as-found tests of one component in the stored test-progress aggregate, then
 * dispatches the resulting events and refreshes temporary storage. The command supplies the
 * component id and the SkipAsLeft flag, and both are passed straight to the aggregate.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Repositories;

namespace PRIRONOR.Certificates.TCC.Application.TestProgress.Commands
{
    public class FinalizeTestsAsFoundForDeviceCommandHandler : IRequestHandler<FinalizeTestsAsFoundForDeviceCommand,
        Result<Unit, IValidationState>>
    {
        private readonly ITestProgressRepository _testProgressRepository;
        private readonly IDomainEventDispatcher _eventDispatcher;
        private readonly ITemporaryStorageUpdateService _temporaryStorage;

        public FinalizeTestsAsFoundForDeviceCommandHandler(ITestProgressRepository testProgressRepository,
                                                                 IDomainEventDispatcher eventDispatcher,
                                                                 ITemporaryStorageUpdateService temporaryStorage)
        {
            // Each dependency is required, and a null argument throws ArgumentNullException at
            // construction.
            _testProgressRepository = testProgressRepository ?? throw new ArgumentNullException(nameof(testProgressRepository));
            _eventDispatcher = eventDispatcher ?? throw new ArgumentNullException(nameof(eventDispatcher));
            _temporaryStorage = temporaryStorage ?? throw new ArgumentNullException(nameof(temporaryStorage));
        }

        public async Task<Result<Unit, IValidationState>> Handle(FinalizeTestsAsFoundForDeviceCommand request,
                                                                 CancellationToken cancellationToken)
        {
            request.ThrowIfNull(nameof(request));

            // If the aggregate cannot be loaded, the failure from GetAsync passes through
            // unchanged. Check lets FinalizeAsFoundTests veto the rest: if it fails, that failure
            // is returned and neither events nor storage are touched. On success, events are
            // dispatched before the storage update, and the outcome is reduced to Unit.
            return await _testProgressRepository.GetAsync(cancellationToken).Check(agg => agg
                                                                   .FinalizeAsFoundTests(request.ComponentId,
                                                                                         request.SkipAsLeft))
                                          .Tap(agg => agg.DispatchEvents(_eventDispatcher))
                                          .Tap(agg => _temporaryStorage.UpdateStorage(agg, cancellationToken))
                                          .AsUnit()
                                          .ConfigureAwait(false);
        }
    }
}

/*
 * Reports, for one repeatability test, whether the abandon and restart actions are offered and
 * whether each is locked. It loads the tests model for the test's stage and checks whether any
 * reading is confirmed. It then asks every registered audit-log resolver, concurrently, whether
 * that test already has recorded point logs. Abandoning requires a manual, unfinished test with no
 * confirmed readings. Restarting is considered only when abandoning is locked, so, taking the
 * second Lockable argument as the lock flag, at most one of the two actions is unlocked.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using MediatR;

using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.Shared.Enums;

using PRIRONOR.Certificates.Shared.Application.Common.Queries;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Queries;

using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.EP.Domain.Repeatability;

using PRIRONOR.Certificates.EP.Storage.Models.Audit;

using PRIRONOR.Certificates.Shared.Infrastructure;



namespace PRIRONOR.Certificates.EP.Application.Repeatability.Queries.Handlers
{
    public class GetRepeatabilityTestCancellationStateQueryHandler : IRequestHandler<GetRepeatabilityTestCancellationStateQuery, Result<TestCancellationStateOverviewResponse, IValidationState>>
    {
        private readonly ITestsRepository _testsRepository;
        private readonly IStorageRegistry _storageRegistry;

        public GetRepeatabilityTestCancellationStateQueryHandler(ITestsRepository testsRepository, IStorageRegistry storageRegistry)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
            _storageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
        }

        public async Task<Result<TestCancellationStateOverviewResponse, IValidationState>> Handle(GetRepeatabilityTestCancellationStateQuery request, CancellationToken cancellationToken)
        {
            if (request is null) throw new ArgumentNullException(nameof(request));

            var testsModel = await _testsRepository.GetTestsModel(request.TestId.Stage, cancellationToken).ConfigureAwait(false);
            RepeatabilityTestModel test = null;
            // The null-conditional call makes a missing RepeatabilityTests collection and an
            // unknown id fail the same way, with a DomainModelException thrown rather than a
            // failed Result returned.
            if (testsModel.RepeatabilityTests?.TryGetValue(request.TestId, out test) != true) throw new DomainModelException($"There is no repeatability test with id {request.TestId}");

            var anyConfirmed = test.Point.Readings.Values.Any(x => x.IsConfirmed);

            // With no registered resolvers, WhenAll yields an empty array and the log check below
            // is false. Each resolver reads the log list matching the stage and counts only
            // entries for this test id whose point log has at least one record; a null Records
            // counts as none.
            var results = await Task.WhenAll(_storageRegistry.GetRegisteredResolvers<AuditLog>()
                .Select(async resolver =>
                {
                    var log = await resolver.Get(cancellationToken).ConfigureAwait(false);
                    var anyLogExists = (request.TestId.Stage == CertificateStage.AsFound
                        ? log.RepeatabilityLogsAsFound
                        : log.RepeatabilityLogsAsLeft).Any(x => x.TestId == request.TestId.Id && x.PointLog.Records?.Any() == true);
                    return anyLogExists;
                })).ConfigureAwait(false);

            var logsInitiatedAmendment = results.Any(x => x);
            // Example: a manual, unfinished test with no confirmed readings and no logged records
            // gets abandon executable and unlocked, and restart locked. Once one reading is
            // confirmed, abandon becomes locked and not executable, so restart turns unlocked and
            // executable. Imported or finished tests get both actions locked.
            var initiatedAmendment = test.Point.Source == TestSource.Manual && !test.IsFinished && !anyConfirmed;
            var canAbandon = new TestCancellationStateResponse
            {
                IsExecutable = new Lockable<bool>(initiatedAmendment && !logsInitiatedAmendment, !initiatedAmendment)
            };

            var canRestart = test.Point.Source != TestSource.Import && !test.IsFinished && canAbandon.IsExecutable.Locked;
            var restartResponse = new TestCancellationStateResponse
            {
                IsExecutable = new Lockable<bool>(canRestart && anyConfirmed, !canRestart)
            };

            return new TestCancellationStateOverviewResponse
            {
                Abandoning = canAbandon,
                Restarting = restartResponse
            };
        }
    }
}

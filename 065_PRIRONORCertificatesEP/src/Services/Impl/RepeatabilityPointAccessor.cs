/*
 * Gets a repeatability test point by its id: it loads the tests model for the stage of the point's
 * test, looks up that test in RepeatabilityTests by test id and returns the test's Point.
 */
using JetBrains.Annotations;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.EP.Domain.Repeatability;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Services.Impl
{
    public class RepeatabilityPointAccessor : IRepeatabilityPointAccessor
    {
        private readonly ITestsRepository _testsRepository;

        public RepeatabilityPointAccessor([NotNull] ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<RepeatabilityTestPointModel> GetTestPoint(TestPointId pointId, CancellationToken cancellationToken)
        {
            if (pointId == null)
            {
                throw new ArgumentNullException(nameof(pointId));
            }

            // The stage comes from the point's own test id, so only that stage's tests are loaded.
            var tests = await _testsRepository.GetTestsModel(pointId.TestId.Stage, cancellationToken).ConfigureAwait(false);
            return tests.RepeatabilityTests[pointId.TestId].Point;
        }
    }
}

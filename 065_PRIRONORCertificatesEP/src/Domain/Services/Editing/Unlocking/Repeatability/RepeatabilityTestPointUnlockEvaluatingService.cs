/*
 * Decides whether a repeatability test point's setup may be unlocked. It loads the tests model for
 * the point's stage and looks up the point's test by id among the repeatability tests. It refuses
 * when that test is finished or its point is imported or AsFound, and passes in any other case.
 */
using System;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.EP.Domain.Repeatability;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Domain.Services.Editing.Unlocking;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Domain.Services.Editing.Unlocking.Repeatability
{
    public class RepeatabilityTestPointUnlockEvaluatingService : IUnlockSetupEvaluatingService<RepeatabilityTestPointModel>
    {
        private readonly ITestsRepository _testsRepository;

        public RepeatabilityTestPointUnlockEvaluatingService(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public UnlockEvaluation<RepeatabilityTestPointModel> EvaluateUnlockableSetup(RepeatabilityTestPointModel entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            // Waits synchronously for the repository; GetResult rethrows the original exception
            // rather than an AggregateException.
            var tests = _testsRepository.GetTestsModel(entity.PointId.TestId.Stage)
                .GetAwaiter()
                .GetResult();
            RepeatabilityTestModel test = null;
            // A null RepeatabilityTests makes the expression null, which != true treats the same
            // as an unknown id, so both throw.
            if (tests.RepeatabilityTests?.TryGetValue(entity.PointId.TestId, out test) != true)
            {
                throw new DomainModelException($"There is no repeatability test with id {entity.PointId.TestId}");
            }

            // Finished is checked first, so it wins over the source checks below.
            if (test.IsFinished)
            {
                return new FinishedTestPointEvaluation(entity);
            }

            if (test.Point.Source == TestSource.Import)
            {
                return new ImportedTestPointEvaluation(entity);
            }

            if (test.Point.Source == TestSource.AsFound)
            {
                return new AsLeftStagePointEvaluation(entity);
            }

            return new PassedEvaluation<RepeatabilityTestPointModel>(entity);
        }
    }
}

/*
 * Decides whether an eccentricity test point's setup may be unlocked. It loads the tests model for
 * the point's stage and confirms that the stage's eccentricity test is the point's own. It then
 * refuses for a finished test, an imported point or an AsFound point, and passes otherwise.
 */
using System;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.EP.Domain.Eccentricity;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Domain.Services.Editing.Unlocking;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Domain.Services.Editing.Unlocking.Eccentricity
{
    public class EccentricityTestPointUnlockEvaluatingService : IUnlockSetupEvaluatingService<EccentricityTestPointModel>
    {
        private readonly ITestsRepository _testsRepository;

        public EccentricityTestPointUnlockEvaluatingService(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public UnlockEvaluation<EccentricityTestPointModel> EvaluateUnlockableSetup(EccentricityTestPointModel entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            // Blocks on the repository task; GetAwaiter().GetResult() rethrows the task's own
            // exception, not an AggregateException.
            var tests = _testsRepository.GetTestsModel(entity.PointId.TestId.Stage)
                .GetAwaiter()
                .GetResult();
            // A null tests model or a missing eccentricity test makes the left side null, which
            // also fails the comparison and throws.
            if (tests?.Eccentricity?.TestId != entity.PointId.TestId)
            {
                throw new DomainModelException($"There is no eccentricity test with id {entity.PointId.TestId}");
            }

            // Order matters: a finished test is reported as finished even if its point is imported
            // or AsFound.
            if (tests.Eccentricity.IsFinished)
            {
                return new FinishedTestPointEvaluation(entity);
            }

            if (tests.Eccentricity.Point.Source == TestSource.Import)
            {
                return new ImportedTestPointEvaluation(entity);
            }

            if (tests.Eccentricity.Point.Source == TestSource.AsFound)
            {
                return new AsLeftStagePointEvaluation(entity);
            }

            return new PassedEvaluation<EccentricityTestPointModel>(entity);
        }
    }
}

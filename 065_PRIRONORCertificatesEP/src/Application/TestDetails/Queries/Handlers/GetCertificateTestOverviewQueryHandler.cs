/*
 * Builds the overview of one certificate stage's tests. It loads the certificate model and takes
 * the tests stored for the requested stage. From that one stage model it maps the repeatability
 * tests and the three accuracy tests (eccentricity, linearity and sensitivity) into view objects.
 * Each accuracy mapper turns the stored status into a display state through MapTestState. Its id
 * and source fall back from the recorded test, to the test's setup, and finally to a default. The
 * repeatability mapper lists recorded tests and setups that have not been recorded yet, then marks
 * one open entry as in progress.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Domain.Linearity.Setup;
using PRIRONOR.Certificates.EP.Domain.Repeatability.Setup;
using PRIRONOR.Certificates.EP.Domain.Sensitivity.Setup;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.TestDetails.Queries.Handlers
{
    public class GetCertificateTestOverviewQueryHandler : IRequestHandler<GetCertificateTestOverviewQuery, EpCertificateTestOverview>
    {
        private readonly ICertificateRepository _certificateRepository;

        public GetCertificateTestOverviewQueryHandler(ICertificateRepository certificateRepository)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }

        public async Task<EpCertificateTestOverview> Handle(GetCertificateTestOverviewQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            var certificateModel = await _certificateRepository.GetCertificateModel(cancellationToken).ConfigureAwait(false);
            // Every mapper below reads only this stage's model, so the overview never mixes data
            // from the as-found and as-left stages.
            var model = certificateModel.Tests[request.Stage];

            return new EpCertificateTestOverview
            {
                Repeatability = MapRepeatability(model, request.Stage),
                Accuracy = new AccuracyTestsOverview
                {
                    Eccentricity = MapEccentricity(model, request.Stage),
                    Linearity = MapLinearity(model, request.Stage),
                    Sensitivity = MapSensitivity(model, request.Stage)
                },
                TestsFinished = model.AllTestsDone()
            };
        }


        /// <summary>
        /// The mapping is shifted by one step: a Pending test shows as Open, and an Open test shows
        /// as InProgress. Any other status yields null, and the accuracy mappers then return null
        /// instead of an entry.
        /// </summary>
        private static TestState? MapTestState(TestStatus status)
        {
            switch (status)
            {
                case TestStatus.Pending:
                    return TestState.Open;
                case TestStatus.Open:
                    return TestState.InProgress;
                case TestStatus.Finished:
                    return TestState.Finished;
                default:
                    return null;
            }
        }

        private static AccuracyTestOverview MapEccentricity(TestsModel tests, CertificateStage stage)
        {
            var status = MapTestState(tests.EccentricityStatus);
            // A status with no display state gives no eccentricity entry at all; the overview
            // property is left null.
            if (status.HasValue)
            {
                // The id comes from the recorded test first. Failing that, it is built from the
                // setup's Id together with the stage, so the same setup gets a different id in
                // each stage. With neither a recorded test nor a setup, the id is null. Source
                // follows the same order: the recorded point, then the setup, then
                // TestSource.Spec.
                return new AccuracyTestOverview
                {
                    Id = tests.Eccentricity?.TestId
                         ?? (tests.EccentricityTestSetup?.Id is Guid id
                                ? TestId.Create(tests.EccentricityTestSetup.Id, stage).Value
                                : (TestId) null),
                    Source = tests.Eccentricity?.Point?.Source ?? tests.EccentricityTestSetup?.Source ?? TestSource.Spec,
                    State = status.Value
                };
            }
            return null;
        }

        
        private static AccuracyTestOverview MapLinearity(TestsModel tests, CertificateStage stage)
        {
            var status = MapTestState(tests.LinearityStatus);
            if (status.HasValue)
            {
                // Linearity keeps many points, so the recorded source is read from the first of
                // its point values. An empty collection falls through to the setup's source.
                return new AccuracyTestOverview
                {
                    Id = tests.Linearity?.TestId
                         ?? (tests.LinearityTestSetup?.Id is Guid id
                             ? TestId.Create(tests.LinearityTestSetup.Id, stage).Value
                                : (TestId) null),
                    Source = tests.Linearity?.Points?.Values?.FirstOrDefault()?.Source ?? tests.LinearityTestSetup?.Source ?? TestSource.Spec,
                    State = status.Value
                };
            }
            return null;
        }

        
        private static AccuracyTestOverview MapSensitivity(TestsModel tests, CertificateStage stage)
        {
            var status = MapTestState(tests.SensitivityStatus);
            if (status.HasValue)
            {
                // Follows the same fallbacks as eccentricity: a recorded test's id and point
                // source win over the setup's, and Spec is the last resort.
                return new AccuracyTestOverview
                {
                    Id = tests.Sensitivity?.TestId
                         ?? (tests.SensitivityTestSetup?.Id is Guid id
                             ? TestId.Create(tests.SensitivityTestSetup.Id, stage).Value
                                : (TestId) null),
                    Source = tests.Sensitivity?.Point?.Source ?? tests.SensitivityTestSetup?.Source ?? TestSource.Spec,
                    State = status.Value
                };
            }
            return null;
        }

        
        private static RepeatabilityTestsOverview MapRepeatability(TestsModel tests, CertificateStage stage)
        {
            // Another repeatability test can be added only if the repeatability collection allows
            // more and no accuracy test has been recorded. Every setup must also be covered by
            // count. For example, 3 setups and 2 recorded tests give false, and 3 setups and 3
            // recorded tests give true.
            var info = new RepeatabilityTestsOverview
            {
                CanAddTest = tests.RepeatabilityTests.CanCreateAdditionalTests
                             && tests.Linearity == null
                             && tests.Sensitivity == null
                             && tests.Eccentricity == null
                             && (tests.RepeatabilityTestSetup == null || tests.RepeatabilityTestSetup.Count <= tests.RepeatabilityTests.Count)
            };

            // This is the last finished test in the collection's iteration order. It is the only
            // candidate for cloning below.
            var lastFinished = tests.RepeatabilityTests.Values.LastOrDefault(t => t.IsFinished);
            foreach (var test in tests.RepeatabilityTests.Values)
            {
                // Recorded tests come first in the list. An unfinished recorded test is Open until
                // the pass after the loops may promote it.
                info.RepeatabilityTests.Add(new RepeatabilityTestInfo
                {
                    Id = test.TestId,
                    Name = test.Title,
                    Tare = test.Point.Tare ?? default(Numeric?),
                    TestLoad = test.Point?.TestLoad?.TestLoadValue ?? default(Numeric?),
                    State = test.IsFinished ? TestState.Finished : TestState.Open,
                    Source = test.Point.Source,
                    Created = true,
                    // Only the last finished repeatability is cloneable
                    Cloneable = test.TestId == lastFinished?.TestId
                                && tests.RepeatabilityTests.HasManualAvailableSlots()
                                && tests.Linearity == null
                                && tests.Sensitivity == null
                                && tests.Eccentricity == null
                });
            }

            if (tests.RepeatabilityTestSetup != null)
            {
                // A setup is skipped when a recorded test already has its stage-specific id, so
                // each test appears once. The rest are appended as Open, without Created or
                // Cloneable.
                foreach (var test in tests.RepeatabilityTestSetup.Where(t => !tests.RepeatabilityTests.ContainsKey(TestId.Create(t.Id, stage).Value)))
                {
                    info.RepeatabilityTests.Add(new RepeatabilityTestInfo
                    {
                        Id = TestId.Create(test.Id, stage).Value,
                        Name = test.Title,
                        Tare = test.Point.Tare ?? default(Numeric?),
                        TestLoad = test.Point?.Load ?? default(Numeric?),
                        State = TestState.Open,
                        Source = test.Source
                    });
                }
            }

            // The first Open entry in list order becomes InProgress, so at most one entry is in
            // progress. Given finished test A, unfinished test B and pending setup C, B is
            // promoted. With only A and C, C is promoted.
            var current = info.RepeatabilityTests.FirstOrDefault(x => x.State == TestState.Open);
            if (current != null)
            {
                current.State = TestState.InProgress;
            }

            return info;
        }
    }
}

/*
 * Builds a test progress summary: it validates the candidate, works out one next certification
 * date from all of its device tests, then groups the tests by component and asks the component
 * summary service for a summary of each group, combining them into one read model. Each Bind step
 * runs only if the step before it succeeded, so a failed validation is returned as the
 * IValidationState. Both collaborators must be given to the constructor and are reused on every
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Abstractions;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Candidates;
using PRIRONOR.Certificates.TCC.Domain.Certificate.ReadModels;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Entities;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Specifications;

namespace PRIRONOR.Certificates.TCC.Domain.Certificate.Services
{
    public sealed class TestProgressSummaryService : ITestProgressSummaryService, IService
    {
        /// <summary>
        /// Turns the performed calibration date into the next certification date.
        /// </summary>
        private readonly INextCertificationDateCalculator _nextCertificationService;

        /// <summary>
        /// Builds each per-component summary, using the same specFactory the caller passed in.
        /// </summary>
        private readonly IComponentTestSummaryService _componentTestSummaryService;
        public TestProgressSummaryService(
            INextCertificationDateCalculator nextCertificationService,
            IComponentTestSummaryService componentTestSummaryService)
        {
            _nextCertificationService = nextCertificationService
                .ThrowIfNull(nameof(nextCertificationService));

            _componentTestSummaryService = componentTestSummaryService
                .ThrowIfNull(nameof(componentTestSummaryService));
        }
        public Result<TestProgressSummaryReadModel, IValidationState> GetSummary(CreateTestProgressSummaryCandidate candidate, ISpecificationFactory specFactory)
        {
            candidate.ThrowIfNull(nameof(candidate));
            specFactory.ThrowIfNull(nameof(specFactory));

            // The date is computed once from every test, before grouping, so every component
            // summary shares the same next certification date. GroupBy keeps the original order of
            // tests within each group, so the component service's first AsFound and last AsLeft
            // choices follow the candidate's order.
            return specFactory.IsSatisfiedBy(candidate)
                .Bind(_ => GetNextCertificationDate(candidate.DeviceTests))
                .Bind(nextCertificationDate => candidate.DeviceTests
                    .GroupBy(tests => new
                    {
                        tests.ComponentType,
                        tests.ComponentId,
                    })
                    .Select(group =>
                        new CreateComponentTestSummaryCandidate(
                            group.Key.ComponentId,
                            group.Key.ComponentType,
                            group.ToReadOnlyCollection()
                        )
                    )
                    .Select(componentSummaryCandidate =>
                        _componentTestSummaryService.GetSummary(componentSummaryCandidate, specFactory)
                    )
                    .Aggregate()
                    .Map(testSummaries => new TestProgressSummaryReadModel()
                    {
                        TestSummaries = testSummaries.ToList(),
                        NextCertificationDate = new Shared.Types.Lockable<DateTimeOffset>(nextCertificationDate, true)
                    }));
        }
        private Result<DateTimeOffset, IValidationState> GetNextCertificationDate(
            IReadOnlyCollection<DeviceTestEntity> tests)
        {
            var testsByStage = tests.GroupBy(t => t.Stage);

            // The latest AsLeft finish wins: AsLeft tests finishing on the 3rd and 9th of March
            // give the 9th, and so a next date of the last day of March a year later.
            var endOfAsLeft = testsByStage.FirstOrDefault(g => g.Key == TestStage.AsLeft)?
                .Max(test => test.FinishTestDate);

            // The earliest AsFound finish is used only when there is no AsLeft group.
            var endOfAsFound = testsByStage.FirstOrDefault(g => g.Key == TestStage.AsFound)?
                .Min(test => test.FinishTestDate);

            var performedCalibrationDate = endOfAsLeft ?? endOfAsFound;

            // The cast wraps the calculated date in a successful Result.
            return (Result<DateTimeOffset, IValidationState>)
                _nextCertificationService
                    .CalculateNextCertificationDate(performedCalibrationDate.Value);
        }
    }
}

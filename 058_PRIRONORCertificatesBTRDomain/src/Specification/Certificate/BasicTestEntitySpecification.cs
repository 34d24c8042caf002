using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BTR.Domain.Specification.Certificate
{
    /// <summary>
    /// The rules of a basic test: a test has 1 to <see cref="AllowedNumberOfPoints"/> points (with percent error, up to
    /// <see cref="ItrAllowedNumberOfPoints"/>), numbered once each; a finished test takes no change, and a test is finished only
    /// when every point has a load and a confirmed reading.
    /// </summary>
    public class BasicTestEntitySpecification :
        ISpecification<BasicTestEntity>,
        ISpecification<BasicTestSetupCandidate>,
        ISpecification<BasicTestCandidate>,
        ISpecification<BasicTestEntity, IEnumerable<BasicTestPointSetupCandidate>>,
        ISpecification<BasicTestEntity, IEnumerable<BasicTestPointLoadCandidate>>,
        ISpecification<BasicTestEntity, BasicTestPointsDecreaseCandidate>,
        ISpecification<BasicTestEntity, BasicTestPointLoadCandidate>,
        ISpecification<BasicTestEntity, BasicTestPointIndicationCandidate>,
        ISpecification<BasicTestEntity, BasicTestPointIndicationConfirmCandidate>,
        ISpecification<BasicTestEntity, BasicTestPointIndicationRangeCandidate>
    {
        public const int AllowedNumberOfPoints = 5;
        public const int ItrAllowedNumberOfPoints = 10;

        public Result<Unit, IValidationState> IsSatisfiedBy(BasicTestEntity candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return candidate.Points.Values
                .OrderBy(p => p.Id.PointNo)
                .Where(p => p.TestLoad is null || !p.Indication.Confirmed)
                .Aggregate(ValidationStateBuilder.Pure(), (state, p) => state.AppendError(ValidationError.Error("Points",
                    p.TestLoad is null ? $"Point {p.Id.PointNo} has no test load" : $"The reading of point {p.Id.PointNo} is not confirmed")));
        }

        public Result<Unit, IValidationState> IsSatisfiedBy(BasicTestSetupCandidate candidate) =>
            PointNumbers(candidate?.Points?.Select(p => p.PointNo));

        public Result<Unit, IValidationState> IsSatisfiedBy(BasicTestCandidate candidate) =>
            PointNumbers(candidate?.Points?.Select(p => p.PointNo));

        public Result<Unit, IValidationState> IsSatisfiedBy(BasicTestEntity target, IEnumerable<BasicTestPointSetupCandidate> candidate) =>
            NewPoints(target, candidate?.Select(p => p.PointNo));

        public Result<Unit, IValidationState> IsSatisfiedBy(BasicTestEntity target, IEnumerable<BasicTestPointLoadCandidate> candidate) =>
            NewPoints(target, candidate?.Select(p => p.PointNo));

        public Result<Unit, IValidationState> IsSatisfiedBy(BasicTestEntity target, BasicTestPointsDecreaseCandidate candidate) =>
            Open(target)
                .AppendErrorIf(candidate.NumberOfPoints < 1, ValidationError.Error("NumberOfPoints", "A test keeps at least one point"))
                .AppendErrorIf(target.AnyConfirmed, ValidationError.Error("NumberOfPoints", "Points cannot be removed once a reading is confirmed"));

        public Result<Unit, IValidationState> IsSatisfiedBy(BasicTestEntity target, BasicTestPointLoadCandidate candidate) => Open(target);

        public Result<Unit, IValidationState> IsSatisfiedBy(BasicTestEntity target, BasicTestPointIndicationCandidate candidate) =>
            Open(target)
                .AppendErrorIf(candidate.ReadingId is null || !target.Points.ContainsKey(candidate.ReadingId.PointId),
                    ValidationError.Error("ReadingId", $"The test has no reading {candidate.ReadingId}"))
                .AppendErrorIf(!candidate.Value.HasValue, ValidationError.Error("Value", "A reading needs a value"));

        public Result<Unit, IValidationState> IsSatisfiedBy(BasicTestEntity target, BasicTestPointIndicationConfirmCandidate candidate) =>
            Open(target).AppendErrorIf(candidate.ReadingId is null || !target.Points.ContainsKey(candidate.ReadingId.PointId),
                ValidationError.Error("ReadingId", $"The test has no reading {candidate.ReadingId}"));

        public Result<Unit, IValidationState> IsSatisfiedBy(BasicTestEntity target, BasicTestPointIndicationRangeCandidate candidate) =>
            Open(target).AppendErrorIf(candidate.ReadingId is null || !target.Points.ContainsKey(candidate.ReadingId.PointId),
                ValidationError.Error("ReadingId", $"The test has no reading {candidate.ReadingId}"));

        private static Result<Unit, IValidationState> Open(BasicTestEntity target) =>
            target.IsFinished
                ? ValidationStateBuilder.Zero().AppendError(ValidationError.Error("Test", "The test is finished"))
                : ValidationStateBuilder.Pure();

        private static Result<Unit, IValidationState> PointNumbers(IEnumerable<int> pointNumbers)
        {
            var numbers = (pointNumbers ?? Enumerable.Empty<int>()).ToArray();
            return ValidationStateBuilder.Pure()
                .AppendErrorIf(numbers.Length == 0, ValidationError.Error("Points", "A test has at least one point"))
                .AppendErrorIf(numbers.Any(n => n < 1), ValidationError.Error("Points", "Points are numbered from 1"))
                .AppendErrorIf(numbers.Distinct().Count() != numbers.Length, ValidationError.Error("Points", "A point number is given twice"));
        }

        private static Result<Unit, IValidationState> NewPoints(BasicTestEntity target, IEnumerable<int> pointNumbers)
        {
            var numbers = (pointNumbers ?? Enumerable.Empty<int>()).ToArray();
            var allowed = target.Points.Values.Any(p => p.UsePercentError) ? ItrAllowedNumberOfPoints : AllowedNumberOfPoints;
            return Open(target)
                .AppendErrorIf(numbers.Any(n => n < 1), ValidationError.Error("Points", "Points are numbered from 1"))
                .AppendErrorIf(numbers.Distinct().Count() != numbers.Length || numbers.Any(n => target.Points.Keys.Any(k => k.PointNo == n)),
                    ValidationError.Error("Points", "A point number is given twice"))
                .AppendErrorIf(target.Points.Count > 0 && target.Points.Count + numbers.Length > allowed, ValidationError.Error("Points", $"A test has at most {allowed} points"));
        }
    }
}

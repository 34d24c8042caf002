/*
 * Aggregate holding the question panels of a performance verification and its completion state.
 * Create builds the panels from a candidate through
 * PerformanceVerificationQuestionPanel.CreateMany; CreateDefault first obtains the question set
 * from a service. Update rebuilds the panels and marks the verification completed only when they
 * differ from the stored ones. Validate checks each candidate panel separately and merges their
 * errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MediatR;

using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.ValueObjects;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Aggregates
{
    public class PerformanceVerification : AggregateRoot<string>
    {
        public IReadOnlyCollection<PerformanceVerificationQuestionPanel> PanelQuestionItems { get; private set; }
        public DateTimeOffset? CompletedTimestamp { get; private set; }

        public bool IsCompleted { get; private set; }

        private PerformanceVerification() { }

        private PerformanceVerification(IReadOnlyCollection<PerformanceVerificationQuestionPanel> panels)
        {
            PanelQuestionItems = panels;
        }

        /// <summary>
        /// Always succeeds. It records the local time with its offset, and calling it again
        /// overwrites the earlier timestamp.
        /// </summary>
        public Result<Unit, IValidationState> SetCompleted()
        {
            IsCompleted = true;
            CompletedTimestamp = DateTimeOffset.Now;
            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// A null service throws; the generated questions go through the same path as a
        /// caller-supplied candidate.
        /// </summary>
        public static Result<PerformanceVerification, IValidationState> CreateDefault(IPerformanceVerificationQuestionService service)
        {
            if (service == null)
                throw new ArgumentNullException(nameof(service));

            return ValidationStateBuilder.Pure(service.CreateQuestions())
                .Map(questions => new PerformanceVerificationCandidate { PanelQuestionItems = questions })
                .Bind(candidate => Create(candidate));
        }

        public static Result<PerformanceVerification, IValidationState> Create(PerformanceVerificationCandidate candidate)
        {
            if (candidate == null)
                throw new ArgumentNullException(nameof(candidate));

            // A failure from CreateMany short-circuits, so no aggregate is built. ToList copies
            // the panels, so later changes to the candidate's sequence do not reach the aggregate.
            return ValidationStateBuilder.Pure()
                .Bind(_ => PerformanceVerificationQuestionPanel.CreateMany(candidate.PanelQuestionItems))
                .Map(panels => panels.ToList().AsReadOnly())
                .Map(panels => new PerformanceVerification(panels));
        }

        public Result<Unit, IValidationState> Update(PerformanceVerificationCandidate candidate)
        {
            if (candidate == null)
                throw new ArgumentNullException(nameof(candidate));
            // The comparison runs before the assignment, and Tap replaces PanelQuestionItems on
            // every successful build. CheckIf calls SetCompleted only when the new panels differ
            // in content or order. Identical panels leave IsCompleted and CompletedTimestamp
            // untouched.
            return ValidationStateBuilder.Pure()
                .Bind(_ => PerformanceVerificationQuestionPanel.CreateMany(candidate.PanelQuestionItems))
                .Bind(panels => ValidationStateBuilder.Pure(!PanelQuestionItems.SequenceEqual(panels))
                                            .Tap(() => PanelQuestionItems = panels.ToList().AsReadOnly()))
                .CheckIf(changed => changed, _ => SetCompleted())
                .AsUnit();
        }

        public static Result<Unit, IValidationState> Validate(PerformanceVerificationCandidate candidate)
        {
            if (candidate == null)
                throw new ArgumentNullException(nameof(candidate));
            // Folds all panels into one result, so errors from every panel are collected. An empty
            // sequence succeeds, while a null PanelQuestionItems makes Aggregate throw.
            return candidate.PanelQuestionItems.Aggregate(ValidationStateBuilder.Pure(), (r, p) => ValidationStateBuilder.Combine(r, PerformanceVerificationQuestionPanel.Validate(p), ValidationStateBuilder.Ignore));
        }
    }
}

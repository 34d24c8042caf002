using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.ValueObjects
{
    /// <summary>
    /// A panel of the performance verification checklist: its header key, its questions and the
    /// panels nested in it.
    /// </summary>
    public sealed class PerformanceVerificationQuestionPanel : ValueObject
    {
        private PerformanceVerificationQuestionPanel()
        {
        }

        private PerformanceVerificationQuestionPanel(string headerKey, int position,
            IReadOnlyCollection<PerformanceVerificationQuestionPanel> subPanels,
            IReadOnlyCollection<PerformanceVerificationQuestion> questionItems)
        {
            HeaderKey = headerKey;
            Position = position;
            SubPanels = subPanels;
            QuestionItems = questionItems;
        }

        public string HeaderKey { get; private set; }

        public int Position { get; private set; }

        public IReadOnlyCollection<PerformanceVerificationQuestionPanel> SubPanels { get; private set; }

        public IReadOnlyCollection<PerformanceVerificationQuestion> QuestionItems { get; private set; }

        public static Result<PerformanceVerificationQuestionPanel, IValidationState> Create(PerformanceVerificationQuestionPanelCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return ValidationStateBuilder.Combine(
                    CreateMany(candidate.SubPanels),
                    (candidate.QuestionItems ?? Enumerable.Empty<PerformanceVerificationQuestionCandidate>())
                        .Select(PerformanceVerificationQuestion.Create)
                        .Aggregate(),
                    ValidationStateBuilder.Flatten)
                .Map(x => new PerformanceVerificationQuestionPanel(candidate.HeaderKey, candidate.Position,
                    x.Item1.ToList().AsReadOnly(), x.Item2.ToList().AsReadOnly()));
        }

        /// <summary>Panels in the order given; none when there are no candidates.</summary>
        public static Result<IEnumerable<PerformanceVerificationQuestionPanel>, IValidationState> CreateMany(
            IEnumerable<PerformanceVerificationQuestionPanelCandidate> candidates) =>
            (candidates ?? Enumerable.Empty<PerformanceVerificationQuestionPanelCandidate>())
                .Select(Create)
                .Aggregate();

        public static Result<Unit, IValidationState> Validate(PerformanceVerificationQuestionPanelCandidate candidate) =>
            Create(candidate).AsUnit();

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return HeaderKey;
            yield return Position;
            yield return SubPanels.Count;
            foreach (var panel in SubPanels)
                yield return panel;
            yield return QuestionItems.Count;
            foreach (var question in QuestionItems)
                yield return question;
        }
    }
}

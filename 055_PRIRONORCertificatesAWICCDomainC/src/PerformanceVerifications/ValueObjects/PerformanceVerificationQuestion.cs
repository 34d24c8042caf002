using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.ValueObjects
{
    /// <summary>
    /// One question of a performance verification panel, by its translation key, with its answer.
    /// </summary>
    public sealed class PerformanceVerificationQuestion : ValueObject
    {
        private PerformanceVerificationQuestion()
        {
        }

        private PerformanceVerificationQuestion(string questionKey, int position, PerformanceVerificationAnswer answer)
        {
            QuestionKey = questionKey;
            Position = position;
            Answer = answer;
        }

        public string QuestionKey { get; private set; }

        public int Position { get; private set; }

        public PerformanceVerificationAnswer Answer { get; private set; }

        public static Result<PerformanceVerificationQuestion, IValidationState> Create(PerformanceVerificationQuestionCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return PerformanceVerificationAnswer.Create(candidate.Answer)
                .Map(answer => new PerformanceVerificationQuestion(candidate.QuestionKey, candidate.Position, answer));
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return QuestionKey;
            yield return Position;
            yield return Answer;
        }
    }
}

/*
 * Carries one performance verification question with its key, position and stored answer. It also
 * lists the offered answers, which start as PerformanceVerificationAnswer.DefaultAnswers, and no
 * shown code replaces them.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.ValueObjects;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Dtos
{
    public class PerformanceVerificationQuestionDto
    {

        public string QuestionKey { get; set; }

        public int Position { get; set; }

        public string Answer { get; set; }

        public IReadOnlyCollection<string> Answers { get; private set; } = PerformanceVerificationAnswer.DefaultAnswers;

        public PerformanceVerificationQuestionDto()
        {

        }

        /// <summary>
        /// The parameters share the property names, so the this. prefix is what makes these lines
        /// assign rather than self-assign.
        /// </summary>
        public PerformanceVerificationQuestionDto(string QuestionKey, int Position, string Answer)
        {
            this.QuestionKey = QuestionKey;
            this.Position = Position;
            this.Answer = Answer;
        }

    }
}

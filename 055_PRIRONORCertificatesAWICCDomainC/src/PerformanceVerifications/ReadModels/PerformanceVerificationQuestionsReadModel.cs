/*
 * Flat read model listing each question's header, key and answer, without panel nesting or
 * positions.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.ReadModels
{
    public sealed class PerformanceVerificationQuestionsReadModel
    {
        public IReadOnlyCollection<PerformanceVerificationQuestionReadModel> Questions { get; set; }
    }

    public sealed class PerformanceVerificationQuestionReadModel
    {
        public string Header { get; set; }
        public string Key { get; set; }
        public string Answer { get; set; }
    }
}

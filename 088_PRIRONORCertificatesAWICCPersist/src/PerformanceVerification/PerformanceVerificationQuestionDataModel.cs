/*
 * One answered question: its key, its position and the answer as text.
 */
namespace PRIRONOR.Certificates.AWICC.Persistence.Models.PerformanceVerification
{
    public class PerformanceVerificationQuestionDataModel
    {
        public string QuestionKey { get; set; }

        public int Position { get; set; }

        public string Answer { get; set; }
    }
}

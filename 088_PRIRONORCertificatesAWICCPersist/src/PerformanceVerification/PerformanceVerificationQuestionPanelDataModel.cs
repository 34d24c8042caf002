/*
 * A question panel that can hold sub-panels of its own type, so panels form a tree; the panel's
 * position is a string, while a question's position is an integer.
 */
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.PerformanceVerification
{
    public class PerformanceVerificationQuestionPanelDataModel
    {
        public string HeaderKey { get; set; }

        public string Position { get; set; }

        public Collection<PerformanceVerificationQuestionPanelDataModel> SubPanels { get; set; }

        public Collection<PerformanceVerificationQuestionDataModel> QuestionItems { get; set; }
    }
}

/*
 * Performance verification answers held as a tree of question panels, together with a completion
 * flag and an optional completion time.
 */
using System;
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.PerformanceVerification
{
    public class PerformanceVerificationDataModel
    {
        public Collection<PerformanceVerificationQuestionPanelDataModel> PanelQuestionItems { get; set; }

        public DateTimeOffset? CompletedTimestamp { get; set; }

        public bool IsCompleted { get; set; }
    }
}

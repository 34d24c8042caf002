/*
 * Mutable input shapes for building or updating a performance verification. The candidate holds
 * panels; each panel has a header key, a position, nested sub-panels and questions. Each question
 * carries a key, a position and an answer.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Candidates
{
    public class PerformanceVerificationCandidate
    {
        public IEnumerable<PerformanceVerificationQuestionPanelCandidate> PanelQuestionItems { get; set; }
        public PerformanceVerificationCandidate()
        {
        }
    }

    public class PerformanceVerificationQuestionCandidate
    {
        public string QuestionKey { get; set; }
        public int Position { get; set; }
        public string Answer { get; set; }
    }

    public class PerformanceVerificationQuestionPanelCandidate
    {
        public string HeaderKey { get; set; }
        public int Position { get; set; }
        /// <summary>
        /// Panels can nest within themselves, so the structure can be any depth.
        /// </summary>
        public IEnumerable<PerformanceVerificationQuestionPanelCandidate> SubPanels { get; set; }
        public IEnumerable<PerformanceVerificationQuestionCandidate> QuestionItems { get; set; }
    }
}

/*
 * Produces the sequence of performance verification question panel candidates. The method takes no
 * input, so the questions do not depend on any caller data.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Services
{
    public interface IPerformanceVerificationQuestionService
    {
        IEnumerable<PerformanceVerificationQuestionPanelCandidate> CreateQuestions();
    }

}

/*
 * Resume data for a test group, holding only the IsAsFoundCompleted flag.
 */
namespace PRIRONOR.Certificates.TCC.Domain.TestProgress.Candidates;

public record ResumeTestGroupDataCandidate(
    bool IsAsFoundCompleted)
{
}

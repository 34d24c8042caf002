/*
 * Resume data for a test: its state and an optional finish date, null when omitted.
 */
using System;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.TCC.Domain.TestProgress.Candidates;

public record ResumeTestDataCandidate(
    TestState State,
    DateTimeOffset? FinishTestDate = null)
{
}

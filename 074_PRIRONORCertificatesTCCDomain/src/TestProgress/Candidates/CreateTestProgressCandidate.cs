/*
 * Top-level input: a certificate id and the test groups, each holding its tests, to create.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.TCC.Domain.TestProgress.Candidates;

public record CreateTestProgressCandidate(
    CertificateId Id,
    IReadOnlyCollection<CreateTestGroupCandidate> TestGroupCandidates)
{
}

/*
 * Turns one component candidate, or any sequence of them, into a read-only collection of
 * CreateTestGroupCandidate.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Candidates;

namespace PRIRONOR.Certificates.TCC.Domain.TestProgress
{
	public interface IDeviceTestCandidateFactory
	{
		IReadOnlyCollection<CreateTestGroupCandidate> CreateTestGroupCandidates(ComponentCandidate candidate);

		IReadOnlyCollection<CreateTestGroupCandidate> CreateTestGroupCandidates(IEnumerable<ComponentCandidate> candidates);
	}
}

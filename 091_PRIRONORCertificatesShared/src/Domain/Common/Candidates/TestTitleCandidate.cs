/*
 * Init-only pairing of a TestId with its title; both stay null unless set in the initializer.
 */
using PRIRONOR.Certificates.Shared.Types;


namespace PRIRONOR.Certificates.Shared.Domain.Common.Candidates
{
    public record TestTitleCandidate
    {
        public TestId TestId { get; init; } = null!;
        public string Title { get; init; } = null!;
    }
}

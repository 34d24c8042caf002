using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates
{
    /// <summary>
    /// Extends LoadCandidate with a default-load marker.
    /// </summary>
    public record AwiccTestLoadCandidate : LoadCandidate
    {
        /// <summary>
        /// False unless a caller marks the load as a default one.
        /// </summary>
        public bool IsDefault { get; set; } = false;
        public AwiccTestLoadCandidate() : base()
        {

        }
        public AwiccTestLoadCandidate(LoadCandidate Base) : base(Base)
        {
            // The whole purpose of having this object is to extend the LoadCandidate class,
            // so we don't really do anything here other than just round out the object.
        }
    }
}

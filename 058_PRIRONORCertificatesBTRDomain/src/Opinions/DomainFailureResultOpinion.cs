using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Opinions;

namespace PRIRONOR.Certificates.BTR.Domain.Opinions
{
    /// <summary> A review that could not be made because the domain refused a lookup; carries the errors it gave. </summary>
    public class DomainFailureResultOpinion : Opinion
    {
        public DomainFailureResultOpinion(IEnumerable<ValidationError> errors, string debugMessage, OpinionSeverity severity)
            : base(severity, debugMessage)
        {
            Errors = (errors ?? Enumerable.Empty<ValidationError>()).ToList().AsReadOnly();
        }

        public IReadOnlyCollection<ValidationError> Errors { get; }
    }
}

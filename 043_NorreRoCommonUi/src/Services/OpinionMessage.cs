/*
 * Read-only pairing of a display message with the opinion severity attached to it, set once in the
 * constructor.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.Services
{
    public class OpinionMessage
    {
        public OpinionMessage(IChangeableString message, OpinionSeverity severity)
        {
            Message = message;
            Severity = severity;
        }

        public IChangeableString Message { get; }
        public OpinionSeverity Severity { get; }
    }
}

namespace PRIRONOR.Certificates.DDD.Core.Opinions
{
    /// <summary> Base class for all Opinions. </summary>
    public abstract class Opinion
    {
        /// <summary> Initializes a new instance of the <see cref="Opinion"/> class. </summary>
        /// <param name="severity">      The severity. </param>
        /// <param name="debugMessage">  A message that contains information about the opinion. </param>
        protected Opinion(OpinionSeverity severity, string debugMessage)
        {
            Severity = severity;
            DebugMessage = debugMessage;
        }

        /// <summary> Severity of the specification of an object. </summary>
        public OpinionSeverity Severity { get; }

        /// <summary> A message that contains information about the opinion. </summary>
        public string DebugMessage { get; }
    }
}

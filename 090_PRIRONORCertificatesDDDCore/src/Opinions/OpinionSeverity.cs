namespace PRIRONOR.Certificates.DDD.Core.Opinions
{
    /// <summary>
    /// Ordered by rising severity, so severities can be compared numerically.
    /// </summary>
    public enum OpinionSeverity
    {
        None = 0,
        Info = 1,
        Warning = 2,
        Error = 3,
        // The names the modules give the same severities.
        Information = Info,
        Caution = Warning,
        High = Error,
        RequiresAction = Error
    }
}

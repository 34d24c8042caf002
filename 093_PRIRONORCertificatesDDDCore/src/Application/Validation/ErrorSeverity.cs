namespace PRIRONOR.Certificates.DDD.Core.Application.Validation
{
    /// <summary>
    /// Ordered by rising gravity; Info is the default value zero.
    /// </summary>
    public enum ErrorSeverity
    {
        Info,
        Warning,
        Critical,

        /// <summary>
        /// The name callers use for <see cref="Critical"/>.
        /// </summary>
        Error = Critical,

        /// <summary>
        /// The name the AWICC setup errors use for <see cref="Critical"/>: a failed validation.
        /// </summary>
        Validation = Critical
    }
}

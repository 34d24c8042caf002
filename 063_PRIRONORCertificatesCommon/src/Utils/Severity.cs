namespace PRIRONOR.Certificates.Common.Utils {
    /// <summary>
    /// Ordered from most to least severe.
    /// </summary>
    public enum Severity {
        Error,
        Warning,
        Info
    }
}

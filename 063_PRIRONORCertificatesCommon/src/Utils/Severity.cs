namespace PRIRONOR.Certificates.Common.Utils {
    /// <summary>
    /// Ordered from most to least severe.
    /// </summary>
    public enum Severity {
        Error,
        Warning,
        Info,
        // FLV's equipment screen: too few weights for an instrument over a tonne is only a warning.
        Warning1ton = Warning
    }
}

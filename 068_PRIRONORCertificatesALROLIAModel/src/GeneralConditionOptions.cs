namespace PRIRONOR.Certificates.ALROLIA.Models
{
    /// <summary>
    /// Condition rating without a not-applicable choice.
    /// </summary>
    public enum GeneralConditionOptions
    {
        Good,
        Acceptable,
        Poor,
        // The condition report's choices.
        Fair
    }
}

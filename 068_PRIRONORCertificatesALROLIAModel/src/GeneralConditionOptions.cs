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
    }
}

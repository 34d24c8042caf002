namespace PRIRONOR.Certificates.ALROLIA.Models
{
    /// <summary>
    /// Condition of the transitions.
    /// </summary>
    public enum TransitionsConditionOptions
    {
        Good,
        NeedsAdjusting,
    }
}

namespace PRIRONOR.Certificates.ALROLIA.Models
{
    /// <summary>
    /// Condition of the transitions.
    /// </summary>
    public enum TransitionsConditionOptions
    {
        Good,
        NeedsAdjusting,
        // The condition report's choices.
        Level, Uneven
    }
}

/*
 * Condition choices that include a not-applicable answer; NA and Na share one value.
 */
namespace PRIRONOR.Certificates.ALROLIA.Models
{
    public enum OptionalGeneralConditionOptions
    {
        Good,
        Acceptable,
        Poor,
        Na,
        // The condition report's choices.
        Fair,
        NA = Na
    }
}

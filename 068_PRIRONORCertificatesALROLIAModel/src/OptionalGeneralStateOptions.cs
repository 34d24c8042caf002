/*
 * State choices with a not-applicable answer; NA and Na share one value, so they compare equal.
 */
namespace PRIRONOR.Certificates.ALROLIA.Models
{
    public enum OptionalGeneralStateOptions
    {
        Good,
        Acceptable,
        NeedsRepair,
        Na,
        // The condition report's choices.
        Fair, Open, Poor,
        NA = Na
    }
}

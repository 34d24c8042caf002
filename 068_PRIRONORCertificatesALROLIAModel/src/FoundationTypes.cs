namespace PRIRONOR.Certificates.ALROLIA.Models
{
    /// <summary>
    /// How the scale sits relative to the ground.
    /// </summary>
    public enum FoundationTypes
    {
        AboveGround,
        Pit,
        PartialPit,
        // The device details screen's foundation choices.
        Concrete, Earth, Tress
    }
}

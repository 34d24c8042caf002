namespace PRIRONOR.Certificates.ALROLIA.Models
{
    /// <summary>
    /// Material of the weighbridge deck.
    /// </summary>
    public enum DeckMaterials
    {
        Steel,
        Concrete,
        Timber,
        // The device details screen's name for timber.
        Wooden = Timber
    }
}

namespace PRIRONOR.Certificates.ALROLIA.Models
{
    /// <summary>
    /// Material of the weighbridge deck.
    /// </summary>
    public enum DeckMaterials
    {
        Steel,
        Concrete,
        Timber
    }
}

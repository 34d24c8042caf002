namespace PRIRONOR.Certificates.ALROLIA.Models
{
    /// <summary>
    /// Devices attached to the scale.
    /// </summary>
    public enum PeripheralTypes
    {
        Scoreboard,
        Printer,
        Computer,
        // The device screen's peripheral choices.
        Other, PrintBack, RemoteDisplay
    }
}

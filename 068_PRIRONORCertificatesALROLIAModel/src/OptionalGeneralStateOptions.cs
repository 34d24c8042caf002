namespace PRIRONOR.Certificates.ALROLIA.Models
{
    /// <summary>
    /// State rating in which NeedsRepair replaces Poor.
    /// </summary>
    public enum OptionalGeneralStateOptions
    {
        Good,
        Acceptable,
        NeedsRepair,
        Na
    }
}

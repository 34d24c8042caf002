namespace PRIRONOR.Certificates.ALROLIA.Models
{
    /// <summary>
    /// Substitution rows. Only MassMax and SUB are picked out for the single loads.
    /// </summary>
    public enum SubstitutionLoadTypes
    {
        MassMax,
        Mass,
        SUB,
        SUBMass
    }
}

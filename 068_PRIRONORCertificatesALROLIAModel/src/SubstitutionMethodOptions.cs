namespace PRIRONOR.Certificates.ALROLIA.Models
{
    /// <summary>
    /// Substitution method. Its name forms the translation key prefix.
    /// </summary>
    public enum SubstitutionMethodOptions
    {
        A,
        B,
        Other,
        // The test selection screen's substitution methods.
        Full, Mixed, Partial,
        // The test screens' substitution methods (eccentricity; weighing performance per pass).
        Simple, Complex, HybridMethod, None, AsFoundOption, AsLeftOption
    }
}

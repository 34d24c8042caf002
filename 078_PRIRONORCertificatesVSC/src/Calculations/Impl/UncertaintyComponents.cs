namespace PRIRONOR.Certificates.VSC.Calculations.Impl
{
    /// <summary>
    /// The vehicle scale's uncertainty components are the OIML vehicle scale certificate's (the same
    /// eccentricity, readability and test-weight parts, combined the same way).
    /// </summary>
    public class UncertaintyComponents : ALROLIA.Calculations.Impl.UncertaintyComponents, IUncertaintyComponents
    {
    }
}

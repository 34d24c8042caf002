namespace PRIRONOR.Certificates.ALROLIA.Models
{
    /// <summary>
    /// Overall result. Na is for a test that does not apply.
    /// </summary>
    public enum GeneralTestResult
    {
        Pass,
        Fail,
        Na
    }

}

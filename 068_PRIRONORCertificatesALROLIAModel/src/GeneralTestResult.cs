namespace PRIRONOR.Certificates.ALROLIA.Models
{
    /// <summary>
    /// Overall result. Na is for a test that does not apply.
    /// </summary>
    public enum GeneralTestResult
    {
        Pass,
        Fail,
        Na,
        // The test screens' names for the results above.
        Passed = Pass, Failed = Fail, NotApplicable = Na
    }

}

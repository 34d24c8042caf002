namespace PRIRONOR.Certificates.Shared.Enums
{
    /// <summary>
    /// NA is zero, so an unevaluated test reads as not applicable.
    /// </summary>
    public enum TestResult{
        NA = 0,
        Failed = 1,
        Warning = 2,
        Passed = 3,
        // The names the titrator modules' test progress gives the same results.
        Fail = Failed,
        Pass = Passed
    }
}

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
        // The results the burette calibration records (as its stored data model does).
        NotTested = 4,
        NotApplicable = 5,
        Tested = 6,
        // The names the titrator modules' test progress gives the same results.
        Fail = Failed,
        Pass = Passed
    }
}

namespace PRIRONOR.Certificates.EP.Domain
{
    /// <summary>
    /// Names of the rounding rules (the keys the rounding service looks rules up by) that the
    /// EP models round their values with.
    /// </summary>
    public static class NumericTypeKinds
    {
        public const string GeneralTare = "GENERAL-Tare";
        public const string GeneralCmv = "GENERAL-CMV";
        public const string General105PercentDeviceMaximumCapacity = "GENERAL-105%DeviceMaxCapacity";
        public const string LinearityTestLoad = "LINEARITY-TestLoad";
        public const string LinearityDeviationAndTolerance = "LINEARITY-DeviationAndTolerance";
    }
}

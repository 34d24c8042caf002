/*
 * Exposes a single compile-time string constant for the burette calibration test.
 */
namespace PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration
{
    public static class TestNames
    {
        public const string BuretteCalibration = "SANTiBurCeBCS";
    }
}

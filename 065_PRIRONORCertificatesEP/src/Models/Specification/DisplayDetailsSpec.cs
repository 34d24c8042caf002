/*
 * Pairs a device display mode with an optional high-resolution value for serialization.
 */
namespace PRIRONOR.Certificates.EP.Models.Specification
{
    [System.Serializable]
    public class DisplayDetailsSpec
    {
        public DeviceDisplayModeSpec DisplayMode { get; set; }

        public decimal? HighResValue { get; set; }
    }
}

namespace PRIRONOR.Certificates.EP.Models.Specification
{
    public enum DeviceDisplayModeSpec
    {
        /// <summary>
        /// Displays weight values up to 5.5 digits
        /// </summary>
        Normal = 0,
        
        /// <summary>
        /// Displays weight values up to 6.5 digits
        /// </summary>
        HighRes = 1
    }
}

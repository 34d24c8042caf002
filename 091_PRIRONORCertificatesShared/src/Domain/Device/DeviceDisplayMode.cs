namespace PRIRONOR.Certificates.Shared.Domain.Device
{
    /// <summary>
    /// Normal is zero and therefore the default when no mode has been set.
    /// </summary>
    public enum DeviceDisplayMode
    {
        Normal = 0,
        HighResolution,

        /// <summary>
        /// Shows whole numbers in steps of the device's own integer resolution.
        /// </summary>
        Integer,

        /// <summary>
        /// The mode a device's configuration names is not one of the above.
        /// </summary>
        Unknown
    }
}

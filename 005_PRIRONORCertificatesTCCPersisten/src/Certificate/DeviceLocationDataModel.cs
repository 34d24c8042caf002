namespace PRIRONOR.Certificates.TCC.Persistence.Models.Certificate
{
    /// <summary>
    /// This class represents the information details of the device location.
    /// </summary>
    public sealed class DeviceLocationDataModel
    {
        /// <summary>
        /// Free text fields, each optional.
        /// </summary>
        public string Building { get; set; }
        public string Floor { get; set; }
        public string Room { get; set; }
    }
}

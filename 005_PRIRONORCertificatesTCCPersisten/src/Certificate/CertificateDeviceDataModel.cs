using PRIRONOR.Certificates.TCC.Persistence.Models.Devices;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Certificate
{
    /// <summary>
    /// This class represents the information of a Certificate Device data model.
    /// </summary>
    public sealed class CertificateDeviceDataModel : ComponentDataModel
    {
        /// <summary>
        /// Integer identifier, separate from the Guid ComponentId in the base class.
        /// </summary>
        public int Id { get; set; }
        public string ModelName { get; set; }
        public string Manufacturer { get; set; }
        public string AssetNumber { get; set; }
    }
}

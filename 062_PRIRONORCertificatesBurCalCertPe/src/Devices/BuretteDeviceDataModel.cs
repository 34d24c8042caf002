namespace PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Devices;

/// <summary>
/// The burette under calibration as stored in the certificate.
/// </summary>
public sealed class BuretteDeviceDataModel
{
    public int DeviceId { get; set; }

    /// <summary>
    /// Nominal volume in mL.
    /// </summary>
    public int Volume { get; set; }

    public string SerialNumber { get; set; }

    public string ModelName { get; set; }

    public string Manufacturer { get; set; }

    public string AssetNumber { get; set; }

    public string SoftwareVersion { get; set; }
}

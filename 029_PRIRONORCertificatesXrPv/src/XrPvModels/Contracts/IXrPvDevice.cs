/*
 * Device fields kept on each certificate and in stored specification data.
 * XrPvDevice.TranslateDeviceData copies every one of them, so a member added here also needs a
 * matching copy line there.
 */
namespace PRIRONOR.Certificates.XrPv.XrPvModels.Contracts
{
    public interface IXrPvDevice
    {
        int? NumberOfBeams { get; set; }
        string SoftwareVersion { get; set; }
        string PCPODSerialNumber { get; set; }
        int? NumberOfXRaySets { get; set; }
        string XRaySetASerialNumber { get; set; }
        string XRaySetBSerialNumber { get; set; }
        string DetectorASerialNumber { get; set; }
        string DetectorBSerialNumber { get; set; }
        string DetectorCSerialNumber { get; set; }
        string DetectorDSerialNumber { get; set; }
    }
}

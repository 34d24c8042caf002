/*
 * Lists one vehicle scale certificate type; Canada, valued 0, is also the default.
 */
namespace PRIRONOR.Certificates.FLV.Models
{
    public enum VehicleScaleCertificateTypes
    {
        Canada,
    }
}

/*
 * Certificate specifications; the single member Canada is zero and so the default.
 */
namespace NorreRo.CLV.Models
{
    public enum VehicleScaleCertificateTypes { Canada }
}

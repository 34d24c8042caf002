using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Dkd.Models
{
    /// <summary> The customer block of a calibration certificate. </summary>
    public interface IDkdCustomer : ICertificateCustomer
    {
    }
}

using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.ACC.Models
{
}

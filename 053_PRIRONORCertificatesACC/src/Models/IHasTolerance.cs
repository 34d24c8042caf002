/*
 * Lets a result type expose one formatted tolerance value.
 */
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.ACC.Models
{
    public interface IHasTolerance
    {
        NumberDisplay Tolerance { get; set; }
    }
}

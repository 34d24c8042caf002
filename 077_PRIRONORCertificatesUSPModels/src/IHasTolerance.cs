/*
 * Exposes a tolerance value that Castle Windsor property injection skips.
 */
using Castle.Core;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.USP.Models
{
    public interface IHasTolerance
    {
        [DoNotWire]
        NumberDisplay Tolerance { get; set; }
    }
}

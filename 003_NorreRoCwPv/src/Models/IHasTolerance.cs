/*
 * Exposes a tolerance display value that the container must not inject.
 */
using Castle.Core;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.CwPv.Models
{
    public interface IHasTolerance
    {
        [DoNotWire]
        NumberDisplay Tolerance { get; set; }
    }
}

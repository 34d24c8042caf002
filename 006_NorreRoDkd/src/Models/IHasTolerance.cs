/*
 * Marks an item that carries a tolerance as a NumberDisplay value.
 */
using PRIRONOR.Certificates.Common.Models;


namespace NorreRo.Dkd.Models
{
    public interface IHasTolerance
    {
        NumberDisplay Tolerance { get; set; }
    }
}

/*
 * Extends rounding with a Sum that takes decimal operands whatever T is and returns T.
 */
namespace NorreRo.Common.Domain.Services
{
    public interface IMathService<T> : IRoundMathService<T>
    {
        T Sum(decimal value1, decimal value2, int digits, PRIRONOR.Certificates.Common.Utils.RoundingMath.RoundingMode mode = PRIRONOR.Certificates.Common.Utils.RoundingMath.RoundingMode.Significant);
    }
}

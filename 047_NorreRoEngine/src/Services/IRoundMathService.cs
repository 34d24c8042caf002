/*
 * Declares rounding of a comparable value type, either to a count of digits or to a readability
 * step, with ToEven as the default mode.
 */
namespace NorreRo.Engine.Services
{
    using System;

    using static PRIRONOR.Certificates.Common.Utils.RoundingMath;

    public interface IRoundMathService<T>
        where T : struct, IComparable<T>
    {
        T Round(T value, int digits, RoundingMode mode = RoundingMode.ToEven);

        T RoundToReadability(T value, decimal readability, RoundingMode mode = RoundingMode.ToEven);
    }
}

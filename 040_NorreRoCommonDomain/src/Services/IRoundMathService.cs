/*
 * Declares rounding to a digit count and to a readability step, with Significant as the default
 * mode; the installer registers implementations by this interface.
 */
namespace NorreRo.Common.Domain.Services
{
    using static PRIRONOR.Certificates.Common.Utils.RoundingMath;

    public interface IRoundMathService<T>
    {
        T Round(T value, int digits, RoundingMode mode = RoundingMode.Significant);

        T RoundToReadability(T value, T readability, RoundingMode mode = RoundingMode.Significant);
    }
}

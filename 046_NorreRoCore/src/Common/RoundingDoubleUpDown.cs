/*
 * A rounding control whose CoerceValue returns every value unchanged.
 */
namespace NorreRo.Core.Common
{
    public class RoundingDoubleUpDown : RoundingCommonDoubleUpDown
    {
        public RoundingDoubleUpDown()
        {
        }

        protected override double? CoerceValue(double? value)
        {
            return value;
        }
    }
}

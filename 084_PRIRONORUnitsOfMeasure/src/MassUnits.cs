using System;
using System.Linq;
using PRIRONOR.UnitsOfMeasure.Resources;

namespace PRIRONOR.UnitsOfMeasure
{
    /// <summary>
    /// The known mass units, looked up by symbol.
    /// </summary>
    public static class MassUnits
    {
        private static readonly MassUnit[] All =
        {
            new MassUnit(MeasurementSystem.International, "t", "Tonne", 1000M),
            new MassUnit(MeasurementSystem.International, "kg", "Kilogram", 1M),
            new MassUnit(MeasurementSystem.International, "g", "Gram", 0.001M),
            new MassUnit(MeasurementSystem.International, "mg", "Milligram", 0.000001M),
            new MassUnit(MeasurementSystem.Avoirdupois, "lb", "Pound", 1M),
            new MassUnit(MeasurementSystem.Avoirdupois, "oz", "Ounce", 0.0625M)
        };

        /// <summary>
        /// Returns the unit with this symbol (exact match); an unknown symbol throws.
        /// </summary>
        public static MassUnit Find(string symbol)
        {
            return All.FirstOrDefault(u => string.Equals(u.Symbol, symbol, StringComparison.Ordinal))
                   ?? throw new ArgumentException(Errors.IncorrectUnit, nameof(symbol));
        }
    }
}

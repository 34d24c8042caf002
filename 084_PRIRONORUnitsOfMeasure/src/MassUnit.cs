using System;
using System.Globalization;
using PRIRONOR.UnitsOfMeasure.Resources.Mass;
using PRIRONOR.UnitsOfMeasure.Resources;

namespace PRIRONOR.UnitsOfMeasure
{
    /// <summary>
    /// Represents a mass unit.
    /// </summary>
    public class MassUnit : IEquatable<MassUnit>, IComparable<MassUnit>, IFormattable
    {
        internal MassUnit(MeasurementSystem measurementSystem, string symbol, string localizationKeyName,
            decimal baseUnit)
        {
            _localizationKeyName = localizationKeyName;
            BaseUnit = baseUnit;
            MeasurementSystem = measurementSystem;
            Symbol = symbol;
        }


        /// <summary>
        /// General measurement system for the given MassUnit.
        /// </summary>
        public MeasurementSystem MeasurementSystem { get; }

        /// <summary>
        /// Symbol for the MassUnit.
        /// Can be the same value for different MassUnits but from different measurement systems.
        /// </summary>
        public string Symbol { get; }

        /// <summary>
        /// Name for the MassUnit in English (en-US culture).
        /// Equals to GetLocalizedName(new CultureInfo("en-US")).
        /// </summary>
        public string EnglishName => GetLocalizedName(UsCulture);

        /// <summary>
        /// The base value of the mass that the unit represents.
        /// Do not use this property to compare/convert units, use ConvertTo() instead.
        /// </summary>
        public decimal BaseUnit { get; }

        /// <summary>
        /// The name of the MassUnit in the current threads' culture.
        /// Equals to GetLocalizedName(CultureInfo.CurrentCulture)
        /// </summary>
        public string LocalName => GetLocalizedName(CultureInfo.CurrentCulture);


        /// <summary>
        /// Converts an amount of a current unit to another mass unit.
        /// </summary>
        /// <param name="value">Amount of the mass unit to convert.</param>
        /// <param name="targetUnit">Target mass unit.</param>
        /// <returns>Equivalent amount of the source mass unit in the target mass unit.</returns>
        public decimal ConvertTo(decimal value, MassUnit targetUnit)
        {
            if (targetUnit == null) throw new ArgumentNullException(nameof(targetUnit));

            // Zero returns before the BaseUnit check, so zero converts even to a unit whose
            // BaseUnit is zero.
            if (value == decimal.Zero) return decimal.Zero;

            // This guards the division by targetUnit.BaseUnit below.
            if (targetUnit.BaseUnit == decimal.Zero) throw new ArgumentException(Errors.IncorrectUnit);

            // convert the unit to base
            var res = value * BaseUnit / targetUnit.BaseUnit;

            // if converting from avoirdupois (pounds) system to international (kilograms) system
            if (MeasurementSystem == MeasurementSystem.Avoirdupois && targetUnit.MeasurementSystem == MeasurementSystem.International) res *= 0.45359237M;

            // if converting international (kilograms) system to avoirdupois (pounds) system
            if (MeasurementSystem == MeasurementSystem.International && targetUnit.MeasurementSystem == MeasurementSystem.Avoirdupois) res /= 0.45359237M;

            return res;
        }

        /// <summary>
        /// Converts an amount of another unit to a current mass unit.
        /// </summary>
        /// <param name="value">Amount of the other mass unit to convert.</param>
        /// <param name="targetUnitSymbol">Symbol of the other unit.</param>
        /// <returns>Equivalent amount of the target mass unit in the current mass unit.</returns>
        public decimal ConvertFrom(decimal value, string targetUnitSymbol)
        {
            // Zero returns before the symbol lookup, so the symbol is never checked for a zero
            // amount.
            if (value == decimal.Zero) return decimal.Zero;

            var unit = MassUnits.Find(targetUnitSymbol);

            return unit.ConvertTo(value, this);
        }

        /// <summary>
        /// Returns a name for the MassUnit obtained from the specified culture's resources.
        /// </summary>
        /// <param name="cultureInfo">Culture info.</param>
        /// <returns>The value from a resource taken for the input culture info and the current unit key name.</returns>
        public string GetLocalizedName(CultureInfo cultureInfo)
        {
            if (cultureInfo == null) throw new ArgumentNullException(nameof(cultureInfo));

            // ResourceManager falls back to parent and neutral resources when the culture has no
            // entry.
            return MassUnitNames.ResourceManager.GetString(_localizationKeyName, cultureInfo);
        }


        public bool Equals(MassUnit other)
        {
            // Equality uses Symbol only, and GetHashCode must keep hashing the same field.
            return ReferenceEquals(this, other) || !ReferenceEquals(other, null) && Symbol == other.Symbol;
        }

        public override bool Equals(object obj)
        {
            var other = obj as MassUnit;
            return !ReferenceEquals(other, null) && Equals(other);
        }

        public override int GetHashCode() => Symbol.GetHashCode();

        public static bool operator ==(MassUnit left, MassUnit right)
        {
            return ReferenceEquals(left, right) || !ReferenceEquals(left, null) && left.Equals(right);
        }

        public static bool operator !=(MassUnit left, MassUnit right)
        {
            return !(left == right);
        }

        public int CompareTo(MassUnit other)
        {
            // A null other counts as larger, so this unit sorts before null.
            if (other == null) return -1;

            // Ordering uses BaseUnit alone.
            return BaseUnit.CompareTo(other.BaseUnit);
        }

        public static bool operator <(MassUnit u1, MassUnit u2)
        {
            // A null left operand always yields false, even when both operands are null.
            return u1 != null && u1.CompareTo(u2) < 0;
        }

        public static bool operator <=(MassUnit u1, MassUnit u2)
        {
            return u1 != null && u1.CompareTo(u2) <= 0;
        }

        public static bool operator >(MassUnit u1, MassUnit u2)
        {
            return u1 != null && u1.CompareTo(u2) > 0;
        }

        public static bool operator >=(MassUnit u1, MassUnit u2)
        {
            return u1 != null && u1.CompareTo(u2) >= 0;
        }

        public override string ToString() => ToString("s", CultureInfo.CurrentCulture);

        /// <summary>
        /// formatProvider is ignored, and names always come from the current culture. Any format
        /// other than "l" or "f", including null, gives the symbol.
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            switch (format)
            {
                case "l":
                    return LocalName;
                case "f":
                    return LocalName + " (" + Symbol + ")";
                default:
                    return Symbol;
            }
        }

        private readonly string _localizationKeyName;
        /// <summary>
        /// This is created once and reused by EnglishName.
        /// </summary>
        private static readonly CultureInfo UsCulture = new CultureInfo("en-US");
    }
}

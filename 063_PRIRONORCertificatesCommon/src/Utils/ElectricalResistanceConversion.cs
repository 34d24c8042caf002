/*
 * Converts resistance values between units given either as strings or as ElectricResistanceUnit
 * members. Each string overload turns its string into a member with ToEnumByStringValue and a
 * cast, then forwards the call until it reaches the member-to-member overload. That overload does
 * the arithmetic, treating each member's numeric value as a scale factor relative to ohms. The
 * double overloads follow the same path as the decimal ones but read the member values as int. No
 * unit is treated as imperial.
 */
using PRIRONOR.TD.Contracts.Devices.Enums;
using System;

namespace PRIRONOR.Certificates.Common.Utils
{
    public class ElectricalResistanceConversion : UnitConversion, IElectricalResistanceConversion, IDenominatorConverter
    {
        public override decimal Convert(decimal value, string fromUnit, string toUnit)
        {
            // The cast assumes the string resolves to an ElectricResistanceUnit member, and the
            // call goes on to the string/member overload below.
            return Convert(value, fromUnit, (ElectricResistanceUnit)toUnit.ToEnumByStringValue<ElectricResistanceUnit>());
        }
        public decimal Convert(decimal value, string fromUnit, ElectricResistanceUnit toUnit)
        {
            return Convert(value, (ElectricResistanceUnit)fromUnit.ToEnumByStringValue<ElectricResistanceUnit>(), toUnit);
        }
        public decimal Convert(decimal value, ElectricResistanceUnit fromUnit, string toUnit)
        {
            return Convert(value, fromUnit, (ElectricResistanceUnit)toUnit.ToEnumByStringValue<ElectricResistanceUnit>());
        }
        public decimal Convert(decimal value, ElectricResistanceUnit fromUnit, ElectricResistanceUnit toUnit)
        {
            // The value is scaled to ohms before it is scaled to the target unit (a negative member
            // value divides), and Math.Abs makes the result never negative, so a negative input
            // loses its sign. Example: with member values 1000 (from) and 1 (to), 2.5 becomes 2500.
            return Math.Abs( Scale(Scale(value, (decimal)fromUnit), -(decimal)toUnit) );
        }

        /// <summary>
        /// A positive factor multiplies and a negative one divides by its magnitude, so Scale(5,
        /// 1000) is 5000 and Scale(5, -1000) is 0.005; a factor of zero yields zero.
        /// </summary>
        private static decimal Scale(decimal value, decimal factor)
        {
            return factor < 0 ? value / -factor : value * factor;
        }

        /// <summary>
        /// Same rule as the decimal version, with the factor taken from the enum member as an int.
        /// </summary>
        private static double Scale(double value, int factor)
        {
            return factor < 0 ? value / -factor : value * factor;
        }
        
        public override double Convert(double value, string fromUnit, string toUnit)
        {
            return Convert(value, fromUnit, (ElectricResistanceUnit)toUnit.ToEnumByStringValue<ElectricResistanceUnit>());
        }
        public double Convert(double value, string fromUnit, ElectricResistanceUnit toUnit)
        {
            return Convert(value, (ElectricResistanceUnit)fromUnit.ToEnumByStringValue<ElectricResistanceUnit>(), toUnit);
        }
        public double Convert(double value, ElectricResistanceUnit fromUnit, string toUnit)
        {
            return Convert(value, fromUnit, (ElectricResistanceUnit)toUnit.ToEnumByStringValue<ElectricResistanceUnit>());
        }
        public double Convert(double value, ElectricResistanceUnit fromUnit, ElectricResistanceUnit toUnit)
        {
            return Math.Abs(Scale(Scale(value, (int)fromUnit), -(int)toUnit));
        }

        public override bool IsImperial(string unit)
        {
            return false;
        }
    }
}

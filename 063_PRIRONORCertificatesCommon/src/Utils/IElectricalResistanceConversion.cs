/*
 * Converts resistance values between units given as text or as ElectricResistanceUnit, in all four
 * from/to pairings of the two forms, for decimal and double alike; it also inherits the prefix
 * lookup of IDenominatorConverter.
 */
namespace PRIRONOR.Certificates.Common.Utils {
    public interface IElectricalResistanceConversion : IDenominatorConverter {
        decimal Convert(decimal value, string fromUnit, string toUnit);
        decimal Convert(decimal value, string fromUnit, ElectricResistanceUnit toUnit);
        decimal Convert(decimal value, ElectricResistanceUnit fromUnit, string toUnit);
        decimal Convert(decimal value, ElectricResistanceUnit fromUnit, ElectricResistanceUnit toUnit);

        double Convert(double value, string fromUnit, string toUnit);
        double Convert(double value, string fromUnit, ElectricResistanceUnit toUnit);
        double Convert(double value, ElectricResistanceUnit fromUnit, string toUnit);
        double Convert(double value, ElectricResistanceUnit fromUnit, ElectricResistanceUnit toUnit);
    }
}

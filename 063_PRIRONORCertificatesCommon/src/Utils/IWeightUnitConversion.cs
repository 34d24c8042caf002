/*
 * Converts masses between units written as text, as WeightUnit or as the device contracts'
 * MassUnitOfMeasure, and tells whether a unit text is imperial. The decimal overloads cover all
 * nine pairings of those three forms.
 */
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.Common.Utils {
    public interface IWeightUnitConversion : IDenominatorConverter {
        decimal Convert(decimal value, string fromUnit, string toUnit);
        decimal Convert(decimal value, WeightUnit fromUnit, MassUnitOfMeasure toUnit);
        decimal Convert(decimal value, MassUnitOfMeasure fromUnit, WeightUnit toUnit);
        decimal Convert(decimal value, string fromUnit, MassUnitOfMeasure toUnit);
        decimal Convert(decimal value, MassUnitOfMeasure fromUnit, string toUnit);
        decimal Convert(decimal value, MassUnitOfMeasure fromUnit, MassUnitOfMeasure toUnit);

        decimal Convert(decimal value, string fromUnit, WeightUnit toUnit);

        decimal Convert(decimal value, WeightUnit fromUnit, string toUnit);

        decimal Convert(decimal value, WeightUnit fromUnit, WeightUnit toUnit);

        /// <summary>
        /// The double overloads accept only text and WeightUnit, so MassUnitOfMeasure values go
        /// through decimal.
        /// </summary>
        double Convert(double value, string fromUnit, string toUnit);

        double Convert(double value, string fromUnit, WeightUnit toUnit);

        double Convert(double value, WeightUnit fromUnit, string toUnit);

        double Convert(double value, WeightUnit fromUnit, WeightUnit toUnit);

        bool IsImperial(string unit);
    }
}

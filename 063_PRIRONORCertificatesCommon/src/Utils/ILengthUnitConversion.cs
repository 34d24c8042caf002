/*
 * Converts lengths between units written as text, as LengthUnit or as the device contracts'
 * LengthUnitOfMeasure, and converts whole Dimension values by unit text. It also tells whether a
 * unit text is imperial. The decimal overloads cover all nine pairings of the three unit forms,
 * while the double ones leave out LengthUnitOfMeasure.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.Common.Utils {
    public interface ILengthUnitConversion : IDenominatorConverter {
        /// <summary>
        /// Converts length dimension from one unit to another.
        /// </summary>
        /// <param name="dimension">Length dimension to convert.</param>
        /// <param name="fromUnit">'from' value of unit converters</param>
        /// <param name="toUnit">'to' value of unit converters</param>
        /// <returns>Converted length dimension.</returns>
        Dimension Convert(Dimension dimension, string fromUnit, string toUnit);
        decimal Convert(decimal value, string fromUnit, string toUnit);
        decimal Convert(decimal value, LengthUnitOfMeasure fromUnit, LengthUnit toUnit);
        decimal Convert(decimal value, LengthUnit fromUnit, LengthUnitOfMeasure toUnit);
        decimal Convert(decimal value, LengthUnitOfMeasure fromUnit, string toUnit);
        decimal Convert(decimal value, string fromUnit, LengthUnitOfMeasure toUnit);
        decimal Convert(decimal value, LengthUnitOfMeasure fromUnit, LengthUnitOfMeasure toUnit);

        decimal Convert(decimal value, LengthUnit fromUnit, string toUnit);

        decimal Convert(decimal value, string fromUnit, LengthUnit toUnit);

        decimal Convert(decimal value, LengthUnit fromUnit, LengthUnit toUnit);

        /// <summary>
        /// Double results exist only for text and LengthUnit pairings, so a LengthUnitOfMeasure
        /// value needs the decimal overloads.
        /// </summary>
        double Convert(double value, string fromUnit, string toUnit);

        double Convert(double value, LengthUnit fromUnit, string toUnit);

        double Convert(double value, string fromUnit, LengthUnit toUnit);

        double Convert(double value, LengthUnit fromUnit, LengthUnit toUnit);

        bool IsImperial(string unit);
    }
}

/*
 * Converts temperatures between unit texts and flags imperial units, without the
 * IDenominatorConverter base.
 */
namespace PRIRONOR.Certificates.Common.Utils {
    public interface ITemperatureUnitConversion {
        decimal Convert(decimal value, string fromUnit, string toUnit);

        double Convert(double value, string fromUnit, string toUnit);

        bool IsImperial(string unit);
    }
}

namespace PRIRONOR.Certificates.Common.Utils
{
    public static partial class Extensions
    {
        /// <summary>
        /// The value given in the unit with this symbol, in grams, or in pounds when the unit is imperial
        /// (the base units that tables of loads are kept in).
        /// </summary>
        public static double ConvertToGramsOrPounds(this double value, string unit) =>
            UnitConversionInstance.WeightConverter.Convert(value, unit, GramsOrPounds(unit));

        /// <summary>
        /// The value given in grams, or in pounds when the unit is imperial, in the unit with this symbol.
        /// </summary>
        public static double ConvertFromGramsOrPounds(this double value, string unit) =>
            UnitConversionInstance.WeightConverter.Convert(value, GramsOrPounds(unit), unit);

        private static WeightUnit GramsOrPounds(string unit) =>
            UnitConversionInstance.WeightConverter.IsImperial(unit) ? WeightUnit.Pound : WeightUnit.Gram;
    }
}

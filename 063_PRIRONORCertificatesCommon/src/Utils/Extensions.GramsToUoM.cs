namespace PRIRONOR.Certificates.Common.Utils
{
    public static partial class Extensions
    {
        /// <summary>
        /// A value given in grams (the unit weight details are kept in), in the unit with this symbol.
        /// </summary>
        public static double FromGramsToUoM(this double grams, string unitOfMeasure) =>
            UnitConversionInstance.WeightConverter.Convert(grams, WeightUnit.Gram, unitOfMeasure);
    }
}

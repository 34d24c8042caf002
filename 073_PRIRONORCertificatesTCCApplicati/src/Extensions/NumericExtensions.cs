/*
 * Copies numeric values into NumericDataModel records, either from an existing Numeric or from a
 * decimal that is first wrapped with Numeric.Create.
 */
namespace PRIRONOR.Certificates.TCC.Application.Extensions
{
    using System;
    using Persistence.Models;
    using Shared.Types;

    public static class NumericExtensions
    {
        public static NumericDataModel ToDataModel(this Numeric value) => new NumericDataModel
        {
            OriginalValue = value.OriginalValue,
            FormattedValue = value.FormattedValue,
            Format = value.Format,
            Precision = value.Precision,
            RoundedValue = value.RoundedValue
        };

        public static NumericDataModel ToDataModel(this decimal value) => Numeric.Create(value).ToDataModel();

        /// <summary>
        /// A whole number is truncated to drop its trailing scale, so 2.000m becomes 2, while 2.50m
        /// stays as it is. The rounded copy uses Math.Round with the default to-even rule, so
        /// 0.1234565 at place 6 gives 0.123456.
        /// </summary>
        public static NumericDataModel ToDataModel(this decimal value, int place)
        {
            var newValue = value % 1 == 0 ? decimal.Truncate(value) : value;
            var rounded = Math.Round(value, place);

            var numeric = Numeric.Create(newValue, rounded);
            return new NumericDataModel
            {
                OriginalValue = numeric.OriginalValue,
                FormattedValue = numeric.FormattedValue,
                Format = numeric.Format,
                Precision = numeric.Precision,
                RoundedValue = numeric.RoundedValue
            };
        }
    }
}

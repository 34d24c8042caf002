/*
 * Extension methods that turn domain numerics and test results into their persistence data models.
 * A Numeric is copied field by field. A decimal is first wrapped in a Numeric together with a
 * rounded copy, and a nullable decimal passes null straight through.
 */
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using System;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Extensions
{
    public static class NumericExtensions
    {
        public static NumericDataModel ToDataModel(this Numeric value) =>
            new NumericDataModel
            {
                OriginalValue = value.OriginalValue,
                FormattedValue = value.FormattedValue,
                Format = value.Format,
                Precision = value.Precision,
                RoundedValue = value.RoundedValue
            };

        public static TestResultDataModel ToDataModel(this TestResult testResult)
        {
            // Each domain test result maps to the data model member of the same name. Any other
            // value, such as an integer cast to the enum, throws NotImplementedException.
            switch (testResult)
            {
                case TestResult.NA:
                    return TestResultDataModel.NA;
                case TestResult.Failed:
                    return TestResultDataModel.Failed;
                case TestResult.Passed:
                    return TestResultDataModel.Passed;
                case TestResult.NotTested:
                    return TestResultDataModel.NotTested;
                case TestResult.NotApplicable:
                    return TestResultDataModel.NotApplicable;
                case TestResult.Tested:
                    return TestResultDataModel.Tested;
                default:
                    throw new NotImplementedException();
            }
        }

        public static NumericDataModel ToDataModel(this decimal value, int place = 4)
        {
            // A whole-valued decimal is passed with its trailing scale dropped: 3.00m % 1 is 0, so
            // Truncate gives 3m, while 2.50m % 1 is 0.50 and stays 2.50m. The second argument is
            // rounded to place decimals with banker's rounding, so 1.234567m at 4 gives 1.2346 and
            // 0.12345m gives 0.1234.
            var decimalValue = Numeric.Create(value % decimal.One == decimal.Zero ? decimal.Truncate(value) : value, Math.Round(value, place));

            return new NumericDataModel
            {
                OriginalValue = decimalValue.OriginalValue,
                FormattedValue = decimalValue.FormattedValue,
                Format = decimalValue.Format,
                Precision = decimalValue.Precision,
                RoundedValue = decimalValue.RoundedValue
            };
        }

        public static NumericDataModel ToDataModel(this decimal? value, int place = 4)
        {
            // Null stays null, so an optional value is stored as an absent model rather than as
            // zero.
            return value == null ? null : ToDataModel(value.Value, place);
        }
    }
}

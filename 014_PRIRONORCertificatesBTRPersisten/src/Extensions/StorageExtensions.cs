/*
 * Converts a Numeric, or a nullable one, into a DecimalDisplay holding the original value and one
 * display entry.
 */
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.BTR.Persistence.Models.Common;

namespace PRIRONOR.Certificates.BTR.Persistence.Extensions
{
    internal static class StorageExtensions
    {
        public static DecimalDisplay ToDisplay(this Numeric? numeric)
        {
            // A null input gives null, not an empty display.
            if (numeric == null)
            {
                return null;
            }

            return numeric.Value.ToDisplay();
        }

        public static DecimalDisplay ToDisplay(this Numeric numeric)
        {
            // Display has no new, so the nested initializer calls Add on the collection the
            // DecimalDisplay already holds.
            return new DecimalDisplay
            {
                Value = numeric.OriginalValue,
                Display =
                {
                    new DisplayValueInfo
                    {
                        Value = numeric.RoundedValue,
                        FormattedValue = numeric.FormattedValue,
                        Format = numeric.Format,
                        Name = null
                    }
                }
            };
        }
    }
}

using System.Globalization;
using Newtonsoft.Json;
using PRIRONOR.Certificates.TCC.Persistence.Models.Converters;

namespace PRIRONOR.Certificates.TCC.Persistence.Models
{
    /// <summary>
    /// This class represents all the information associated with a rounded numeric value.
    /// </summary>
    public sealed class NumericDataModel
    {
        /// <summary>
        /// Written with the decimal's own scale, so a value held as 1.50 is stored as 1.50 and not
        /// 1.5.
        /// </summary>
        [JsonConverter(typeof(ExactDecimalPlacesConverter))]
        public decimal OriginalValue { get; set; }

        [JsonConverter(typeof(ExactDecimalPlacesConverter))]
        public decimal RoundedValue { get; set; }
        /// <summary>
        /// Number of decimal places the value was rounded to; it is stored as given and not checked
        /// against RoundedValue.
        /// </summary>
        public int Precision { get; set; }
        /// <summary>
        /// Stored alongside the value; ToString does not apply it.
        /// </summary>
        public string Format { get; set; }
        public string FormattedValue { get; set; }

        /// <summary>
        /// Gets a string that represents the formatted and/or rounded value of the numeric as expected on the certificate.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // FormattedValue wins whenever it holds visible text; only a null, empty or
            // whitespace-only string falls back to RoundedValue.
            string result = null;

            // First try to use the FormattedValue property when it has a non whitespace content (e.g. "N/A").
            if (!string.IsNullOrWhiteSpace(this.FormattedValue))
            {
                // Returned as is, with no rounding or formatting applied.
                result = this.FormattedValue;
            }
            else
            {
                // If the numeric has not a specific formatted value, use the rounded value in a General Format (e.g. "0.0000").
                result = this.RoundedValue.ToString(CultureInfo.InvariantCulture);
            }

            // The invariant culture keeps the scale, so 2.5000 gives "2.5000" on any machine.
            return result;
        }
    }
}

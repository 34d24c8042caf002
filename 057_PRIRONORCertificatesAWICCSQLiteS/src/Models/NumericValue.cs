using System.Data.Entity.ModelConfiguration;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Models
{
    /// <summary>
    /// A stored number kept both as entered and as rounded and formatted. Other models point to it
    /// through NumRefId strings.
    /// </summary>
    public class NumericValue
    {
        /// <summary>
        /// The unique reference identifier of the numeric value object.
        /// </summary>
        public string NumRefId { get; set; }
        /// <summary>
        /// The original value.
        /// </summary>
        public decimal Original { get; set; }
        /// <summary>
        /// The rounded value.
        /// </summary>
        public decimal Rounded { get; set; }
        /// <summary>
        /// The number of decimal places used to format the <see cref="Rounded"/> property.
        /// </summary>
        public byte DecimalPlaces { get; set; }
        /// <summary>
        /// A simple string format of the decimal value
        /// </summary>
        public string Format {get;set;}
        /// <summary>
        /// The formatted string value of the <see cref="Rounded"/> property.
        /// </summary>
        public string Formatted { get; set; }
    }
}

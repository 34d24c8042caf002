namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Common
{
    /// <summary>
    /// A number as stored: the value as entered, the rounded value and how it is shown.
    /// </summary>
    public sealed class NumericDataModel
    {
        public decimal OriginalValue { get; set; }

        public decimal RoundedValue { get; set; }

        public int Precision { get; set; }

        public string Format { get; set; }

        public string FormattedValue { get; set; }
    }
}

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Equipment
{
    /// <summary>
    /// This class represents the information details of a Digital Multimeter DC Current Parameters.
    /// </summary>
    public sealed class DcCurrentParametersDataModel
    {
        /// <summary>
        /// Free text; numeric values are kept separately for the 100 mA and 1000 mA ranges.
        /// </summary>
        public string DcCurrentAccuracy { get; set; }

        /// <summary>
        /// Each quantity appears once per range and must be paired by its suffix.
        /// </summary>
        public NumericDataModel RangeAt100mA { get; set; }
        public NumericDataModel RangeAt1000mA { get; set; }

        public NumericDataModel RangePercentAt100mA { get; set; }
        public NumericDataModel RangePercentAt1000mA { get; set; }

        public NumericDataModel ReadingPercentAt100mA { get; set; }
        public NumericDataModel ReadingPercentAt1000mA { get; set; }
    }
}

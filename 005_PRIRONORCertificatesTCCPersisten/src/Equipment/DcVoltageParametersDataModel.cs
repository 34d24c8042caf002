namespace PRIRONOR.Certificates.TCC.Persistence.Models.Equipment
{
    /// <summary>
    /// This class represents the information details of a Digital Multimeter DC Voltage Parameters.
    /// </summary>
    public sealed class DcVoltageParametersDataModel
    {
        /// <summary>
        /// Free text; the numeric parts are kept in the properties below.
        /// </summary>
        public string DcVoltageAccuracy { get; set; }
        /// <summary>
        /// These may be null until they are filled in.
        /// </summary>
        public NumericDataModel Range { get; set; }
        public NumericDataModel RangePercent { get; set; }
        public NumericDataModel ReadingPercent { get; set; }
    }
}

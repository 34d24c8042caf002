/*
 * Conformity details recorded for MID: technician and approval identifiers, type, year of
 * manufacture, weight limits, weigh cell, environment and supply data, and tare settings.
 */
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.MID
{
    public class MidOptionsConformityDataModel
    {
        public string MIDTechnicianNumber { get; set; }
        public string ApprovalNumber { get; set; }
        public bool PostalScale { get; set; }
        /// <summary>
        /// Nullable, so an unknown year stays null instead of zero.
        /// </summary>
        public int? YearOfManufacture { get; set; }
        public string MIDType { get; set; }
        public NumericDataModel MinimumWeight { get; set; }
        public NumericDataModel MaximumWeight { get; set; }
        public string WeighCell { get; set; }
        public NumericDataModel MinWeighingCell { get; set; }
        public string TemperatureLimits { get; set; }
        public string PowerSupply { get; set; }
        public string Frequency { get; set; }
        /// <summary>
        /// Held as text, while the tare amount itself is the numeric TareValue.
        /// </summary>
        public string AdditiveTare { get; set; }
        public NumericDataModel TareValue { get; set; }
    }
}

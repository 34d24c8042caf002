/*
 * Holds conformity data, where the nullable year and weight values may stay unset;
 * MIDOptionsMappings fills Frequency, TemperatureLimit, PowerSupply and ApprovalNumber from the
 * Name of each domain value and takes WeighCell and MIDType directly.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.MID.Dto
{
    public class MiDConformityDto
    {
        public string MIDTechnicianNumber { get; set; }
        public string ApprovalNumber { get; set; }
        public bool PostalScale { get; set; }
        public int? YearOfManufacture { get; set; }
        public string MIDType { get; set; }
        public decimal? MinimumWeight { get; set; }
        public decimal? MaximumWeight { get; set; }
        public string WeighCell { get; set; }
        public decimal? MinWeighingCell { get; set; }
        public string TemperatureLimit { get; set; }
        public string PowerSupply { get; set; }
        public string Frequency { get; set; }
        public string AdditiveTare { get; set; }
        public decimal? TareValue { get; set; }
        public bool TareValueInUse { get; set; }
    }
}

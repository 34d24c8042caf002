/*
 * Holds one weighing range: its number, capacity, d value, optional e value, optional
 * high-resolution value and decimal places, with FormatString built as "F" plus the places, e.g. 2
 * gives "F2".
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto
{
    public class DeviceRangeSettingsDto
    {
        public int Number { get; set; }
        public decimal Capacity { get; set; }
        public decimal DValue { get; set; }
        public decimal? EValue { get; set; }
        public int DecimalPlaces { get; set; }
        public string FormatString => $"F{DecimalPlaces}";
        public decimal? HighResolutionValue { get; set; }
    }
}

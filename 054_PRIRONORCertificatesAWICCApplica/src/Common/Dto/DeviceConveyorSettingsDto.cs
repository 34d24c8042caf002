/*
 * Holds one conveyor's settings: its number, length, instrument type, sum-scale flag and the
 * read-only collection of its weighing range settings.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto
{
    public class DeviceConveyorSettingsDto
    {
        public int Number { get; set; }
        public decimal Length { get; set; }
        public string InstrumentType { get; set; }
        public bool SumScale { get; set; }
        public IReadOnlyCollection<DeviceRangeSettingsDto> Ranges { get; set; }
    }
}

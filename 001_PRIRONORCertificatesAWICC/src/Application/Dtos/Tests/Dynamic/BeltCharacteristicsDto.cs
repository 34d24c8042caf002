/*
 * Holds a belt's specified speed and throughput plus the selected and measured speeds, filled by
 * AutoMapper from BeltCharacteristics.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Dynamic
{
    public class BeltCharacteristicsDto
    {
        public Numeric SpecifiedBeltSpeed { get; set; }
        public Numeric SpecifiedThroughput { get; set; }
        public Numeric SelectedBeltSpeed { get; set; }
        public Numeric MeasuredBeltSpeed { get; set; }
    }
}

using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Device
{
    /// <summary>
    /// One weighing range of a conveyor; E and the high resolution value may be missing.
    /// </summary>
    public sealed class RangeDataModel
    {
        public int Number { get; set; }

        public NumericDataModel Capacity { get; set; }

        public NumericDataModel D { get; set; }

        public NumericDataModel E { get; set; }

        public NumericDataModel HighResolutionValue { get; set; }
    }
}

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ReadModels
{
    /// <summary>
    /// The static repeatability load that the specification data holds for a lane, conveyor and range.
    /// </summary>
    public class StaticRepeatabilityTestLoadReadModel
    {
        public int LaneNumber { get; set; }

        public int ConveyorNumber { get; set; }

        public int RangeNo { get; set; }

        public decimal TestLoad { get; set; }
    }
}

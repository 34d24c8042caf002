
namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ReadModels
{
    /// <summary>
    /// How indications are collected and which test loads are used.
    /// </summary>
    public class TestMethodsReadModel
    {
        public string IndicationCollectMethod { get; set; }
        public bool UseNonAWIControlInstrument { get; set; }
        public int? LaneTestLoad { get; set; }
        public int? ConveyorTestLoad { get; set; }
    }
}

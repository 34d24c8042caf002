
namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ReadModels
{
    /// <summary>
    /// The tests configured for one conveyor of a lane.
    /// </summary>
    public class TestPlanConveyorConfigurationReadModel
    {
        public int ConveyorNumber { get; set; }
        public bool ConfigureStaticRepeatability { get; set; }
        public bool ConfigureStaticEccentricity { get; set; }
        public bool ConfigureStaticEOI { get; set; }
        public bool ConfigureDynamicRepeatability { get; set; }
        public bool ConfigureDynamicEccentricity { get; set; }
        public bool ConfigureDynamicReproducibility { get; set; }
    }
}

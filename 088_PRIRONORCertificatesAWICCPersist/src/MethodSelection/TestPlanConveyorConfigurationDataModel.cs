/*
 * Test plan for one conveyor: its number and one independent flag for each static and dynamic test
 * to configure on it.
 */
namespace PRIRONOR.Certificates.AWICC.Persistence.Models.MethodSelection
{
    public sealed class TestPlanConveyorConfigurationDataModel
    {
        public int ConveyorNumber { get; set; }
        /// <summary>
        /// The model allows any combination of these flags.
        /// </summary>
        public bool ConfigureStaticRepeatability { get; set; }
        public bool ConfigureStaticEccentricity { get; set; }
        public bool ConfigureStaticEOI { get; set; }
        public bool ConfigureDynamicRepeatability { get; set; }
        public bool ConfigureDynamicEccentricity { get; set; }
        public bool ConfigureDynamicReproducibility { get; set; }
    }
}

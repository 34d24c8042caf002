/*
 * Describes one conveyor's progress: its number, its length with a unit, the state of each static
 * and dynamic test as text, and flags showing which kinds of testing are enabled.
 */
#pragma warning disable 8618

namespace PRIRONOR.Certificates.AWICC.Application.Context.Progress.Dto
{
    public class ConveyorProgressDto
    {
        public int ConveyorNumber { get; set; }
        public string LengthUnitOfMeasure { get; set; }
        public decimal Length { get; set; }
        /// <summary>
        /// Each test state is a plain string; this class fixes no set of allowed values.
        /// </summary>
        public string StaticRepeatabilityTestState { get; set; }
        public string StaticEccentricityTestState { get; set; }
        public string StaticEOITestState { get; set; }
        public string DynamicRepeatabilityTestState { get; set; }
        public string DynamicEccentricityTestState { get; set; }
        public string DynamicReproducibilityTestState { get; set; }
        public bool IsStaticTestsEnabled { get; set; }
        public bool IsDynamicTestEnabled { get; set; }
        public bool IsPackageCalibrationEnabled { get; set; }
    }
}

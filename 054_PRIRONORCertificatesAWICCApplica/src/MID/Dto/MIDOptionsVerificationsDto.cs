/*
 * Holds six verification outcomes as strings and four yes-or-no checks; MIDOptionsMappings fills
 * each string from the Name of the matching domain value and also registers the reverse direction.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.MID.Dto
{
    public class MIDOptionsVerificationsDto
    {
        public string BeltSpeedOk { get; set; }
        public string PlatformDimensionOk { get; set; }
        public string OverloadTest { get; set; }
        public string InitialZeroSetting { get; set; }
        public string AutomaticZeroSetting { get; set; }
        public string SemiAutomaticZeroSetting { get; set; }
        public bool DesignChecks { get; set; }
        public bool TypeplateCompleted { get; set; }
        public bool InstrumentSealed { get; set; }
        public bool MIDAssessment { get; set; }
    }
}

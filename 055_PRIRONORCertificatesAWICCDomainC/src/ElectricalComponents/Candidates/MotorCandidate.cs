/*
 * Carries motor and VFD input strings, each null until set; as a record, it compares by value.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Candidates
{
    public record MotorCandidate
    {
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string VFDManufacturer { get; set; }
        public string VFDModel { get; set; }
    }
}

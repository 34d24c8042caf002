/*
 * Groups the calibration, legal and additional service sections with the MID flag; each property
 * starts null or false until set.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform
{
    public sealed class ServicesToPerformDto
    {
        public CalibrationServicesDto CalibrationServices { get; set; }
        public LegalServicesDto LegalServices { get; set; }
        public AdditionalServicesDto AdditionalServices { get; set; }
        public bool MID { get; set; }
    }
}

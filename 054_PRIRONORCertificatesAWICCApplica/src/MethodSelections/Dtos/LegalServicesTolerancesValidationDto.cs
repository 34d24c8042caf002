/*
 * Carries the legal services and tolerance selections together with the MID flag as one object.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos
{
    public sealed class LegalServicesTolerancesValidationDto
    {
        public ServicesToPerform.LegalServicesDto LegalServices { get; set; }
        public TolerancesToApply.TolerancesToApplyDto TolerancesToApply { get; set; }
        public bool MID { get; set; }
    }
}

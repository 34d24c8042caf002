/*
 * Lists the roles a customer contact can hold; IOVscCertificate keeps one in its nullable
 * CustomerContactPosition, where null means no role chosen.
 */
namespace PRIRONOR.Certificates.ALROLIA.Models
{
    public enum ContactPosition
    {
        ServicePurchaser,
        ServiceContractRenewal,
        ServiceScheduling,
        ServiceCompliance,
        TechnicianContact,
        EndProductUser,
        ProductPurchaser,
        MainDefaultContact,
        // The final screen's positions.
        CEO, Assistant, Manager, ManagingDirector, Official, Operator, QARepresentative, Other
    }
}

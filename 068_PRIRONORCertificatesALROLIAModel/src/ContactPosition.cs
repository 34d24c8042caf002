namespace PRIRONOR.Certificates.ALROLIA.Models
{
    /// <summary>
    /// Role a customer contact holds. MainDefaultContact is the fallback role.
    /// </summary>
    public enum ContactPosition
    {
        ServicePurchaser,
        ServiceContractRenewal,
        ServiceScheduling,
        ServiceCompliance,
        TechnicianContact,
        EndProductUser,
        ProductPurchaser,
        MainDefaultContact
    }
}

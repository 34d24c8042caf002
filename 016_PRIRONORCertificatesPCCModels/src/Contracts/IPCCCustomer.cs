using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.PCC.Contracts
{
    public interface IPCCCustomer : ICertificateCustomer
    {
        string CustomerContactName { get; set; }

        string CustomerTitle { get; set; }

        string CustomerEmail { get; set; }

        string CustomerPhone { get; set; }

        string Procedure { get; set; }

        void ApplySpecification(IPCCSpecificationData specification);
    }
}

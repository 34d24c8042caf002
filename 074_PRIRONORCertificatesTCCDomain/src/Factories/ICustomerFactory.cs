using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using PRIRONOR.Certificates.TCC.Domain.Certificate;

namespace PRIRONOR.Certificates.TCC.Domain.Factories
{
    /// <summary>Puts the customer and its contact person from the device record on a certificate.</summary>
    public interface ICustomerFactory
    {
        Result<CustomerContactCandidate, IValidationState> GetCustomerContactCandidate();

        Task<Result<TccCertificateAggregate, IValidationState>> TryRegisterCustomerContact(Device armDevice, string orderNo, string assignmentContactData, TccCertificateAggregate certificateAggregate, CancellationToken cancellationToken);

        Task<Result<TccCertificateAggregate, IValidationState>> RegisterCustomer(Device armDevice, TccCertificateAggregate certificateAggregate, CancellationToken cancellationToken);
    }
}

using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.BTR.Domain.Context.Certificate;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.BTR.Domain.Factories
{
    /// <summary>
    /// Register methods take the certificate aggregate and return a result holding an aggregate on
    /// success or a validation state on failure.
    /// </summary>
    public interface ICustomerFactory
    {
        /// <summary>
        /// This is the full registration process, and requires both customer and customer contact from ARM
        /// </summary>
        Task<Result<BtrCertificateAggregate, IValidationState>> RegisterCustomer(Device armDevice, BtrCertificateAggregate certificateAggregate, CancellationToken cancellationToken);

        /// <summary>
        /// This can be used after register customer to quickly add a customer contact after the device exists.
        /// </summary>
        Task<Result<BtrCertificateAggregate, IValidationState>> RegisterCustomerContact(Device armDevice, string orderNo, string assignmentContactData, BtrCertificateAggregate certificateAggregate, CancellationToken cancellationToken);

        /// <summary>
        /// Adds a customer contact that can fail validation
        /// </summary>
        Task<Result<BtrCertificateAggregate, IValidationState>> TryRegisterCustomerContact(Device armDevice, string orderNo, string assignmentContactData, BtrCertificateAggregate certificateAggregate, CancellationToken cancellationToken);

        /// <summary>
        /// Takes no arguments; the failure side reports why no contact candidate could be produced.
        /// </summary>
        Result<CustomerContactCandidate, IValidationState> GetCustomerContactCandidate();
    }
}

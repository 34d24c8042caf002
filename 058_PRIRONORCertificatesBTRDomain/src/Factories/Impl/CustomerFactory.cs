using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.BTR.Domain.Context.Certificate;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;

namespace PRIRONOR.Certificates.BTR.Domain.Factories.Impl
{
    /// <summary>
    /// Registers the device's customer (and its contact) from the device registry; a change the registry proposes wins
    /// over the stored value, and the assignment's contact data over the customer's own contact.
    /// </summary>
    public class CustomerFactory : ICustomerFactory
    {
        private readonly IArmService _armService;
        private CustomerContactCandidate _contactCandidate;

        public CustomerFactory(IArmService armService) =>
            _armService = armService ?? throw new ArgumentNullException(nameof(armService));

        public Result<CustomerContactCandidate, IValidationState> GetCustomerContactCandidate() =>
            ValidationStateBuilder.Pure(_contactCandidate);

        public Task<Result<BtrCertificateAggregate, IValidationState>> RegisterCustomer(Device armDevice, BtrCertificateAggregate certificateAggregate,
            CancellationToken cancellationToken)
        {
            if (armDevice?.Customer == null) throw new ArgumentNullException(nameof(armDevice));
            if (certificateAggregate == null) throw new ArgumentNullException(nameof(certificateAggregate));

            var customer = armDevice.Customer;
            var change = customer.ProposedChange;
            var names = new[] { change?.Name ?? customer.Name, change?.Name2 ?? customer.Name2, change?.Name3 ?? customer.Name3, change?.Name4 ?? customer.Name4 }
                .Where(n => !string.IsNullOrEmpty(n)).ToList().AsReadOnly();
            var addresses = new[] { change?.Address ?? customer.Address1, change?.Address2 ?? customer.Address2, change?.Address3 ?? customer.Address3,
                    change?.Address4 ?? customer.Address4, change?.Address5 ?? customer.Address5 }
                .Where(a => !string.IsNullOrEmpty(a)).ToList().AsReadOnly();

            return Task.FromResult(certificateAggregate.SetCustomer(new CustomerCandidate
                {
                    CustomerId = armDevice.CustomerId.ToString(),
                    Names = names,
                    Addresses = addresses,
                    City = change?.City ?? customer.City,
                    Country = change?.Country ?? customer.Country,
                    PostalCode = change?.PostalCode ?? customer.PostalCode,
                    StateProvince = change?.StateProvince ?? customer.StateProvince
                })
                .Map(_ => certificateAggregate));
        }

        public async Task<Result<BtrCertificateAggregate, IValidationState>> RegisterCustomerContact(Device armDevice, string orderNo,
            string assignmentContactData, BtrCertificateAggregate certificateAggregate, CancellationToken cancellationToken)
        {
            if (certificateAggregate == null) throw new ArgumentNullException(nameof(certificateAggregate));

            _contactCandidate = await ContactCandidate(armDevice, orderNo, assignmentContactData).ConfigureAwait(false);
            return certificateAggregate.SetCustomerContact(_contactCandidate).Map(_ => certificateAggregate);
        }

        /// <summary> A contact that fails validation is left out; the certificate goes on without it. </summary>
        public async Task<Result<BtrCertificateAggregate, IValidationState>> TryRegisterCustomerContact(Device armDevice, string orderNo,
            string assignmentContactData, BtrCertificateAggregate certificateAggregate, CancellationToken cancellationToken) =>
            (await RegisterCustomerContact(armDevice, orderNo, assignmentContactData, certificateAggregate, cancellationToken).ConfigureAwait(false))
                .OnFailureCompensate(_ => ValidationStateBuilder.Pure(certificateAggregate));

        private async Task<CustomerContactCandidate> ContactCandidate(Device armDevice, string orderNo, string assignmentContactData)
        {
            if (armDevice?.Customer == null) throw new ArgumentNullException(nameof(armDevice));

            var acd = string.IsNullOrWhiteSpace(assignmentContactData)
                ? null
                : await _armService.ParseAssignmentContactDataAsync(assignmentContactData).ConfigureAwait(false);
            var customer = armDevice.Customer;
            return new CustomerContactCandidate
            {
                Email = customer.ProposedChange?.Email ?? acd?.Email ?? customer.Email,
                Name = customer.ProposedChange?.Contact ?? acd?.Name ?? customer.Contact,
                Phone = customer.ProposedChange?.Phone ?? acd?.Phone ?? customer.Phone,
                ServiceOrderNo = orderNo
            };
        }
    }
}

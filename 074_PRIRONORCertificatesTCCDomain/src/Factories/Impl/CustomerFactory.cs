/*
 * Fills the customer and customer-contact parts of a TCC certificate aggregate from a device
 * record, where each field prefers the record's proposed change over its current value.
 * TryRegisterCustomerContact also uses parsed assignment contact data and a customer model read
 * from the spec data service. It caches the device-derived contact in a field that
 * GetCustomerContactCandidate returns, so that getter reflects only the latest such call on this
 * instance. RegisterCustomer sets the customer and, when a contact name exists, the contact, and
 * lets validation failures reach the caller.
 */
using NorreRo.Common.Domain.SpecData;
using NorreRo.Engine.Extensions;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using PRIRONOR.Certificates.TCC.Domain.Certificate;
using PRIRONOR.Certificates.TCC.Domain.Certificate.SpecData;
using PRIRONOR.Certificates.TCC.Domain.Extensions;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;

namespace PRIRONOR.Certificates.TCC.Domain.Factories.Impl
{
    public class CustomerFactory : ICustomerFactory
    {
        private readonly ISpecDataService _specDataService;
        private readonly IArmService _armService;
        /// <summary>
        /// Written only by TryRegisterCustomerContact and overwritten on every call; it is null
        /// until that method has run.
        /// </summary>
        private CustomerContactCandidate _contactCandidate;

        public CustomerFactory(ISpecDataService specDataService ,IArmService armService )
        {
            _specDataService = specDataService ?? throw new ArgumentNullException(nameof(specDataService));
            _armService = armService ?? throw new ArgumentNullException(nameof(armService));
        }

        public Result<CustomerContactCandidate, IValidationState> GetCustomerContactCandidate() =>
            ValidationStateBuilder.Pure(_contactCandidate);

        public async Task<Result<TccCertificateAggregate, IValidationState>> TryRegisterCustomerContact(Device armDevice, string orderNo, string assignmentContactData, TccCertificateAggregate certificateAggregate, CancellationToken cancellationToken)
        {

            if (armDevice == null)
                throw new ArgumentNullException(nameof(armDevice));

            if (certificateAggregate == null)
                throw new ArgumentNullException(nameof(certificateAggregate));

            // Parsed only when the text is non-blank; otherwise acd stays null and each contact
            // field falls through to the device's current value.
            AssignmentContactData acd = null;
            if (!string.IsNullOrWhiteSpace(assignmentContactData))
            {
                acd = await _armService.ParseAssignmentContactDataAsync(assignmentContactData).ConfigureAwait(false);
            }

            // A null model selects the device-only branch at the end; a non-null model is tried
            // first.
            var result = await _specDataService.Read<CustomerReadWriteModel>(cancellationToken).ConfigureAwait(false);

            // Each field takes the proposed change, then the assignment data, then the current
            // customer value. This candidate is cached even when the spec-data candidate below is
            // the one applied.
            _contactCandidate = (new CustomerContactCandidate
            {
                Email = armDevice.Customer.ProposedChange?.Email ?? (acd?.Email ?? armDevice.Customer.Email),
                Name = armDevice.Customer.ProposedChange?.Contact ?? (acd?.Name ?? armDevice.Customer.Contact),
                Phone = armDevice.Customer.ProposedChange?.Phone ?? (acd?.Phone ?? armDevice.Customer.Phone),
                ServiceOrderNo = orderNo
            });
            if (result != null)
            {
                // Tries the spec-data contact first. If the aggregate rejects it, the
                // device-derived contact is tried; if that also fails, the last compensation
                // replaces the failure with ValidationStateBuilder.Pure of the unchanged
                // aggregate, so a rejected contact does not fail this method.
                return certificateAggregate.SetCustomerContact(new CustomerContactCandidate { Email = result.Email, Name = result.Name, Phone = result.Phone, ServiceOrderNo = orderNo })
                    .OnFailureCompensate(c => certificateAggregate.SetCustomerContact(new CustomerContactCandidate { Email = armDevice.Customer.ProposedChange?.Email ?? (acd?.Email ?? armDevice.Customer.Email), Name = armDevice.Customer.ProposedChange?.Contact ?? (acd?.Name ?? armDevice.Customer.Contact), Phone = armDevice.Customer.ProposedChange?.Phone ?? (acd?.Phone ?? armDevice.Customer.Phone), ServiceOrderNo = orderNo }))
                    .Map(c => certificateAggregate)
                    .OnFailureCompensate(c => ValidationStateBuilder.Pure(certificateAggregate));
            }
            // Same device-derived contact and same final compensation as the fallback above, used
            // when no spec-data model was read.
            return certificateAggregate.SetCustomerContact(new CustomerContactCandidate { Email = armDevice.Customer.ProposedChange?.Email ?? (acd?.Email ?? armDevice.Customer.Email), Name = armDevice.Customer.ProposedChange?.Contact ?? (acd?.Name ?? armDevice.Customer.Contact), Phone = armDevice.Customer.ProposedChange?.Phone ?? (acd?.Phone ?? armDevice.Customer.Phone), ServiceOrderNo = orderNo }).Map(c => certificateAggregate).OnFailureCompensate(c => ValidationStateBuilder.Pure(certificateAggregate));
        }

        public Task<Result<TccCertificateAggregate, IValidationState>> RegisterCustomer(Device armDevice, TccCertificateAggregate certificateAggregate, CancellationToken cancellationToken)
        {
            if (armDevice == null)
                throw new ArgumentNullException(nameof(armDevice));

            if (certificateAggregate == null)
                throw new ArgumentNullException(nameof(certificateAggregate));

            // Four name lines, each taking the proposed change when it is non-null, passed through
            // TrimEnd and then wrapped as read-only.
            ReadOnlyCollection<string> names =
                new ReadOnlyCollection<string>(
                    new[]
                        {
                        armDevice.Customer.ProposedChange?.Name ?? armDevice.Customer.Name,
                        armDevice.Customer.ProposedChange?.Name2 ?? armDevice.Customer.Name2,
                        armDevice.Customer.ProposedChange?.Name3 ?? armDevice.Customer.Name3,
                        armDevice.Customer.ProposedChange?.Name4 ?? armDevice.Customer.Name4
                    }.TrimEnd().ToList()
                );

            // Five address lines built the same way; the first proposed field is Address, while
            // the first current field is Address1.
            ReadOnlyCollection<string> addresses =
                new ReadOnlyCollection<string>(
                    new[]
                        {
                        armDevice.Customer.ProposedChange?.Address ?? armDevice.Customer.Address1,
                        armDevice.Customer.ProposedChange?.Address2 ?? armDevice.Customer.Address2,
                        armDevice.Customer.ProposedChange?.Address3 ?? armDevice.Customer.Address3,
                        armDevice.Customer.ProposedChange?.Address4 ?? armDevice.Customer.Address4,
                        armDevice.Customer.ProposedChange?.Address5 ?? armDevice.Customer.Address5
                    }.TrimEnd().ToList()
                );
            // The result is kept so the contact step can be chained onto it rather than returned
            // directly.
            var customerResult = certificateAggregate.SetCustomer(new CustomerCandidate
            {
                Addresses = addresses,
                City = armDevice.Customer.ProposedChange?.City ?? armDevice.Customer.City,
                Country = armDevice.Customer.ProposedChange?.Country ?? armDevice.Customer.Country,
                CustomerId = armDevice.CustomerId.ToString(),
                Names = names,
                PostalCode = armDevice.Customer.ProposedChange?.PostalCode ?? armDevice.Customer.PostalCode,
                StateProvince = armDevice.Customer.ProposedChange?.StateProvince ?? armDevice.Customer.StateProvince
            });

            // CheckIf runs the contact step only for a successful result with a non-empty contact
            // name. Unlike TryRegisterCustomerContact, failures are passed through, and this
            // contact ignores assignment data and carries no service order number. The work is
            // synchronous, so it is wrapped with Task.FromResult.
            return Task.FromResult(
                    customerResult
                        .CheckIf(!string.IsNullOrEmpty(armDevice.Customer.ProposedChange?.Contact ?? armDevice.Customer.Contact),
                            _ => certificateAggregate.SetCustomerContact(new CustomerContactCandidate
                            {
                                Email = armDevice.Customer.ProposedChange?.Email ?? armDevice.Customer.Email,
                                Name = armDevice.Customer.ProposedChange?.Contact ?? armDevice.Customer.Contact,
                                Phone = armDevice.Customer.ProposedChange?.Phone ?? armDevice.Customer.Phone
                            }))
                        .Map(_ => certificateAggregate));
        }
    }
}

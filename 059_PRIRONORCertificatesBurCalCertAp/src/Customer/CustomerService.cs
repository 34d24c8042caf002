/*
 * Builds a customer aggregate from a device's customer record, sets a contact on it and saves it
 * through the customer repository. RegisterCustomer chains three steps: create the aggregate, set
 * its contact, then add or update it; a failed creation skips both later steps. The contact comes
 * from spec data when that exists. Otherwise, or when the spec-data contact is rejected, it comes
 * from the device's proposed change, the parsed assignment text and the stored customer record.
 * Failures while setting the contact are absorbed, so they don't block saving.
 */
namespace PRIRONOR.Certificates.BurCalCert.Application.Customer
{
    using CSharpFunctionalExtensions;
    using System.Threading;
    using System;
    using System.Threading.Tasks;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.Certificates.BurCalCert.Domain.Customer;
    using PRIRONOR.Certificates.BurCalCert.Domain.Customer.Repositories;
    using PRIRONOR.Certificates.BurCalCert.Domain.Customer.Services;
    using PRIRONOR.Certificates.Common.ArmService;
    using NorreRo.Common.Domain.Titrators.Abstractions;
    using NorreRo.Common.Domain.Titrators.Extensions;
    using NorreRo.Common.Domain.Extensions;
    using IArmService = Common.ArmService.IArmService;
    using MediatR;
    using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
    using NorreRo.Common.Domain.SpecData;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using NorreRo.Engine.Extensions;
    using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

    public class CustomerService : ICustomerService, IService
    {
        private readonly ISpecDataService _specDataService;
        private readonly IArmService _armService;
        private readonly ICustomerRepository _customerRepository;

        public CustomerService(ISpecDataService specDataService, IArmService armService, ICustomerRepository customerRepository)
        {
            _specDataService = specDataService ?? throw new ArgumentNullException(nameof(specDataService));
            _armService = armService ?? throw new ArgumentNullException(nameof(armService));
            _customerRepository = customerRepository ?? throw new ArgumentNullException(nameof(customerRepository));
        }

        public async Task<Result<Unit, IValidationState>> RegisterCustomer(
            Device armDevice, string orderNo, string assignmentContactData, CancellationToken cancellationToken)
        {
            // Each Check runs only while the chain is a success and passes the aggregate on
            // unchanged, so the repository receives the same instance that had its contact set; a
            // repository failure becomes the method's result.
            return await RegisterCustomerData(armDevice)
               .Check(async customer => await TryRegisterCustomerContactData(
                   customer, armDevice, orderNo, assignmentContactData, cancellationToken).ConfigureAwait(false))
               .Check(async customer => await _customerRepository.AddOrUpdateAsync(customer, cancellationToken).ConfigureAwait(false))
               .AsUnit<CustomerAggregate>()
               .ConfigureAwait(false);
        }

        /// <summary>
        /// Creation is synchronous; ToCompletedTask wraps the result in a finished task so it can
        /// head the asynchronous chain in RegisterCustomer.
        /// </summary>
        private static Task<Result<CustomerAggregate, IValidationState>> RegisterCustomerData(Device armDevice)
        {
            armDevice.ThrowIfNull(nameof(armDevice));

            // Each field prefers the proposed change and falls back one field at a time: if a
            // proposed change has a null Name2, Name2 comes from Customer.Name2 while the other
            // names still come from the proposal. armDevice.Customer is dereferenced without a
            // check, so it must be set. CustomerId always comes from the device and never from a
            // proposed change.
            return CustomerAggregate.Create(new CustomerCandidate
            {
                Names = GetTrimmedReadCollection(new[]
                {
                    armDevice.Customer.ProposedChange?.Name ?? armDevice.Customer.Name,
                    armDevice.Customer.ProposedChange?.Name2 ?? armDevice.Customer.Name2,
                    armDevice.Customer.ProposedChange?.Name3 ?? armDevice.Customer.Name3,
                    armDevice.Customer.ProposedChange?.Name4 ?? armDevice.Customer.Name4
                }),
                Addresses = GetTrimmedReadCollection(new[]
                {
                    armDevice.Customer.ProposedChange?.Address ?? armDevice.Customer.Address1,
                    armDevice.Customer.ProposedChange?.Address2 ?? armDevice.Customer.Address2,
                    armDevice.Customer.ProposedChange?.Address3 ?? armDevice.Customer.Address3,
                    armDevice.Customer.ProposedChange?.Address4 ?? armDevice.Customer.Address4,
                    armDevice.Customer.ProposedChange?.Address5 ?? armDevice.Customer.Address5
                }),
                City = armDevice.Customer.ProposedChange?.City ?? armDevice.Customer.City,
                Country = armDevice.Customer.ProposedChange?.Country ?? armDevice.Customer.Country,
                CustomerId = armDevice.CustomerId.ToString(),
                PostalCode = armDevice.Customer.ProposedChange?.PostalCode ?? armDevice.Customer.PostalCode,
                StateProvince = armDevice.Customer.ProposedChange?.StateProvince ?? armDevice.Customer.StateProvince
            })
            .ToCompletedTask();
        }

        private async Task<Result<Unit, IValidationState>> TryRegisterCustomerContactData(
            CustomerAggregate customer, 
            Device armDevice,
            string orderNo,
            string assignmentContactData,
            CancellationToken cancellationToken)
        {
            armDevice
                .ThrowIfNull(nameof(armDevice));

            // A null spec-data result selects the ARM path below.
            var specData = await _specDataService
                .Read<CustomerReadWriteModel>(cancellationToken)
                .ConfigureAwait(false);

            // Exactly one CheckIf branch runs because the conditions are complementary. With spec
            // data, that contact is tried first, and the ARM-derived contact is tried if
            // SetCustomerContact rejects it. The final OnFailureCompensate replaces any remaining
            // failure with ValidationStateBuilder.Pure(), so a rejected contact does not stop
            // RegisterCustomer from saving the customer.
            return await ValidationStateBuilder.AsUnit(
                ValidationStateBuilder.Pure()
                .CheckIf(
                    _ => specData == null,
                    _ => { return RegisterCustomerContactFromArmService(customer, armDevice, orderNo, assignmentContactData); })
                .CheckIf(
                    _ => specData != null,
                    _ => { return customer.SetCustomerContact(CreateContactFromSpecData(orderNo, specData))
                            .OnFailureCompensate(_ => RegisterCustomerContactFromArmService(
                                customer, armDevice, orderNo, assignmentContactData)); }))
                .OnFailureCompensate(_ => ValidationStateBuilder.Pure())
                .ConfigureAwait(false);
        }

        private static CustomerContactCandidate CreateContactFromSpecData(
            string orderNo, CustomerReadWriteModel specData)
        {
            // Spec data supplies only email, name and phone; the service order number comes from
            // the caller.
            return new CustomerContactCandidate
            {
                Email = specData.Email,
                Name = specData.Name,
                Phone = specData.Phone,
                ServiceOrderNo = orderNo
            };
        }

        private async Task<Result<Unit, IValidationState>> RegisterCustomerContactFromArmService(
            CustomerAggregate customer, Device armDevice, string orderNo, string assignmentContactData)
        {
            // The contact is fully built, including any parse of the assignment text, before the
            // aggregate sees it; the Check then yields SetCustomerContact's failure or a success.
            var contact = await CreateContactFromArmService(
                armDevice, orderNo, assignmentContactData).ConfigureAwait(false);

            return ValidationStateBuilder.Pure(contact)
                .Check(customer.SetCustomerContact)
                .AsUnit<CustomerContactCandidate>();
        }

        private async Task<CustomerContactCandidate> CreateContactFromArmService(Device armDevice, string orderNo, string assignmentContactData)
        {
            // Blank or whitespace-only assignment text skips the parse call and leaves contactData
            // null, so each field falls through to the stored record.
            var contactData = string.IsNullOrWhiteSpace(assignmentContactData) ?
                null :
                await _armService.ParseAssignmentContactDataAsync(assignmentContactData).ConfigureAwait(false);

            // Each field takes the first non-null of proposed change, parsed assignment data and
            // stored value. For example, with no proposed change, a parsed Name and a null parsed
            // Phone, Name comes from the parsed text and Phone from Customer.Phone.
            return new CustomerContactCandidate
            {
                Email = armDevice.Customer.ProposedChange?.Email ?? contactData?.Email ?? armDevice.Customer.Email,
                Name = armDevice.Customer.ProposedChange?.Contact ?? contactData?.Name ?? armDevice.Customer.Contact,
                Phone = armDevice.Customer.ProposedChange?.Phone ?? contactData?.Phone ?? armDevice.Customer.Phone,
                ServiceOrderNo = orderNo
            };
        }

        private static ReadOnlyCollection<T> GetTrimmedReadCollection<T>(IEnumerable<T> items)
        {
            return items.TrimEnd().ToReadOnlyCollection();
        }
    }
}

/*
 * Replaces the whole customer record on the stored certificate with one built from the event's
 * location fields, ID, addresses and names, then saves the certificate.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.Shared.Application.Customer.Events;
using PRIRONOR.Certificates.Shared.Infrastructure;
using Customer = PRIRONOR.Certificates.EP.Storage.Models.Customer;

namespace PRIRONOR.Certificates.EP.Storage.Application.Customer.Events.Handlers
{
    public class CustomerCreatedNotificationHandler : UpdateStorageNotificationHandler<CustomerCreatedEvent>
    {

        public CustomerCreatedNotificationHandler(IStorageRegistry storageRegistry) : base(storageRegistry)
        {
        }

        protected override async Task DoUpdateStorage(CustomerCreatedEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
        {

            if (notification == default)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            if (storageResolver == null)
            {
                throw new ArgumentNullException(nameof(storageResolver));
            }

            var cert = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
            // A new Customer object is assigned and its initializer does not set Contact, so any
            // contact stored earlier is not carried over.
            cert.Customer = new PRIRONOR.Certificates.EP.Storage.Models.Customer()
            {
                City = notification.City,
                Country = notification.Country,
                StateProvince = notification.StateProvince,
                PostalCode = notification.PostalCode,
                CustomerId = notification.Id,
                Addresses = new Collection<string>(notification.Addresses.ToList()),
                Names = new Collection<string>(notification.Names.ToList())
            };

            await storageResolver.Set(cert, cancellationToken).ConfigureAwait(false);
        }
    }
}

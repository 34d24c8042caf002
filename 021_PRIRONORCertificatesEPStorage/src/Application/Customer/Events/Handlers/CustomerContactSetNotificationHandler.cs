/*
 * Replaces the contact on the stored certificate's customer with the event's name, email and
 * phone, then saves the certificate.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.Shared.Application.Customer.Events;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.EP.Storage.Application.Customer.Events.Handlers
{
    public class CustomerContactSetNotificationHandler : UpdateStorageNotificationHandler<CustomerContactSetEvent>
    {
        public CustomerContactSetNotificationHandler(IStorageRegistry storageRegistry) : base(storageRegistry)
        {
        }

        protected override async Task DoUpdateStorage(CustomerContactSetEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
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
            // cert.Customer must be non-null. The other customer fields are kept and only Contact
            // is replaced.
            cert.Customer.Contact = new CustomerContact() {Name = notification.Name, Email = notification.Email, Phone = notification.Phone};

            await storageResolver.Set(cert, cancellationToken).ConfigureAwait(false);
        }
    }
}

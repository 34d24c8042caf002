using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;
using PRIRONOR.Certificates.Shared.Application.Customer.Events;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.EventHandlers.General
{
    /// <summary>
    ///     Handles the event raised when a new SERVICE facility contact is set for the document customer
    /// </summary>
    public class CustomerContactSetEventEventHandler : INotificationHandler<CustomerContactSetEvent>
    {
        private readonly IAWICCContextResolver _ctxResolver;

        /// <summary>
        ///     Initializes an instance of the event handler
        /// </summary>
        /// <param name="ctxResolver">
        ///     The service that provides reference to the
        ///     <see cref="AWICCRootContainer" /> entity corresponding to the
        ///     currently active certificate
        /// </param>
        public CustomerContactSetEventEventHandler(IAWICCContextResolver ctxResolver)
        {
            _ctxResolver = ctxResolver ?? throw new ArgumentNullException(nameof(ctxResolver));
        }

        ///<inheritdoc />
        public Task Handle
            (CustomerContactSetEvent notification, CancellationToken cancellationToken)
        {
            AWICCRootContainer ctx = _ctxResolver.Get();
            // Only the first customer row is touched, since the certificate holds at most one
            // customer in this design.
            var customer = ctx.CustomerSet.FirstOrDefault();

            // If no customer has been created yet, the contact is dropped silently rather than
            // creating a customer.
            if (customer == null)
            {
                return Task.CompletedTask;
            }

            customer.ContactName = notification.Name;
            customer.ContactEmail = notification.Email;
            customer.ContactPhone = notification.Phone;
            return Task.CompletedTask;
        }
    }
}

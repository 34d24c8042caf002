using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using MediatR;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;
using PRIRONOR.Certificates.Shared.Application.Customer.Events;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.EventHandlers.General
{
    /// <summary>
    ///     Handles the event of a new document customer being created
    /// </summary>
    public class CustomerCreatedEventHandler : INotificationHandler<CustomerCreatedEvent>
    {
        private readonly IAWICCContextResolver _ctxResolver;
        private readonly IPropertyService _propertyService;

        /// <summary>
        ///     Initializes an instance of the event handler
        /// </summary>
        /// <param name="ctxResolver">
        ///     The service that provides reference to the
        ///     <see cref="AWICCRootContainer" /> entity corresponding to the
        ///     currently active certificate
        /// </param>
        /// <param name="propertyService">
        ///     The service to manage property-value pairs that represent
        ///     collections on the <see cref="AWICCRootContainer" /> instance
        /// </param>
        public CustomerCreatedEventHandler(IAWICCContextResolver ctxResolver,
            IPropertyService propertyService)
        {
            _ctxResolver = ctxResolver ?? throw new ArgumentNullException(nameof(ctxResolver));
            _propertyService = propertyService ??
                               throw new
                                   ArgumentNullException(nameof(propertyService));
        }

        ///<inheritdoc />
        public Task Handle(CustomerCreatedEvent notification, CancellationToken cancellationToken)
        {
            AWICCRootContainer ctx = _ctxResolver.Get();
            // Only scalar address parts go on the Customer row. Address lines and names are
            // list-valued and stored as property-value collections under the CADDR and CNAME keys.
            Customer customer = new Customer
                                {
                                    City = notification.City,
                                    Country = notification.Country,
                                    Id = notification.Id,
                                    StateProv = notification.StateProvince,
                                    Postal = notification.PostalCode
                                };
            // The collections are saved against the container, not the customer, so the keys must
            // stay unique per certificate. Renaming them breaks reading existing files.
            _propertyService.SaveCollection(notification.Addresses, "CADDR", ctx);
            _propertyService.SaveCollection(notification.Names, "CNAME", ctx);
            ctx.CustomerSet.Add(customer);
            return Task.CompletedTask;
        }
    }
}

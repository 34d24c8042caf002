/*
 * Reads customer details from the first Customer row, and both methods throw
 * ElementNoFoundInfrastructureException when that table is empty. GetCustomer combines row columns
 * with name and address lines from the property service's "CNAME" and "CADDR" collections.
 * GetCustomerContact yields a null result when no contact name is stored.
 */
namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Repositories {
    using System;
    using System.Linq;

    using System.Threading;
    using System.Threading.Tasks;

    using JetBrains.Annotations;

    using PRIRONOR.Certificates.AWICC.Domain.CustomerData;
    using PRIRONOR.Certificates.AWICC.Repositories;
    using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
    using PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters;
    using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;
    using PRIRONOR.Certificates.DDD.Core.Infrastructure.Exceptions;

    [UsedImplicitly]
    public class CustomerRepository : ICustomerRepository {
        private readonly IAWICCContextResolver _ctxResolver;

        private readonly IPropertyService _propertyService;

        public CustomerRepository([NotNull] IAWICCContextResolver ctxResolver, [NotNull] IPropertyService propertyService)
        {
            this._ctxResolver = ctxResolver;
            this._propertyService = propertyService;
        }

        public Task<CustomerModel> GetCustomer(CancellationToken cancellationToken) {
            var container = this._ctxResolver.Get();

            var customerDto = container.CustomerSet.FirstOrDefault();

            if (customerDto == null)
            {
                throw new ElementNoFoundInfrastructureException();
            }

            // ToArray takes a snapshot of each property collection, and AsReadOnly wraps it so the
            // model's line lists cannot be changed through it.
            return Task.FromResult(new CustomerModel(customerDto.Id, Array.AsReadOnly(this._propertyService.GetCollection("CNAME").ToArray()), Array.AsReadOnly(this._propertyService.GetCollection("CADDR").ToArray()), customerDto.City, customerDto.Postal, customerDto.StateProv, customerDto.Country));
        }

        public Task<CustomerContactModel> GetCustomerContact(CancellationToken cancellationToken)
        {
            var container = this._ctxResolver.Get();

            var customerDto = container.CustomerSet.FirstOrDefault();

            if (customerDto == null)
            {
                throw new ElementNoFoundInfrastructureException();
            }

            // A null or empty contact name gives a task whose result is null, even when an email
            // or phone is stored.
            if (String.IsNullOrEmpty(customerDto.ContactName)) {
                return Task.FromResult((CustomerContactModel)null);
            }
            
            return Task.FromResult(new CustomerContactModel(customerDto.ContactName, customerDto.ContactEmail, customerDto.ContactPhone));
        }
    }
}

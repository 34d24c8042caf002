/*
 * Writes a customer aggregate into the certificate record. Its customer record is replaced with a
 * new one built from the aggregate's id, names, addresses, address fields and contact.
 */
using System.Linq;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;
using PRIRONOR.Certificates.BurCalCert.Domain.Customer;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Customer.Writers
{
    using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Customer;

    public class CustomerAggregateWriter : DataModelWriter<CertificateDataModel, CustomerAggregate>
    {
        public override void Write(CertificateDataModel certData, CustomerAggregate aggregate)
        {
            certData.Customer = MapCustomer(aggregate);
        }

        private static CustomerDataModel MapCustomer(CustomerAggregate source)
        {
            source.ThrowIfNull(nameof(source));

            var customerContact = source.CustomerContact;

            var customerDataModel = new CustomerDataModel
            {
                Id = source.Id.Value,
                Names = source.Names.ToArray(),
                Addresses = source.Addresses.ToArray(),
                City = source.City,
                PostalCode = source.PostalCode,
                StateProvince = source.StateProvince,
                Country = source.Country,
                ContactDetails = new CustomerContactDataModel
                {
                    Name = customerContact?.Name,
                    Phone = customerContact?.Phone,
                    Email = customerContact?.Email?.Value,
                    ServiceOrderNo = customerContact?.ServiceOrderNo
                }
            };

            return customerDataModel;
        }
    }
}

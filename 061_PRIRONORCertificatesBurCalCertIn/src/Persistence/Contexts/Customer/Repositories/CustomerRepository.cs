/*
 * Customer repository whose behaviour comes from the shared base class, built from the factory it
 * is given; it adds only the ICustomerRepository contract.
 */
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Factories;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.BurCalCert.Domain.Customer;
namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Customer.Repositories
{
    using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Customer;
    using PRIRONOR.Certificates.BurCalCert.Domain.Customer.Repositories;

    public class CustomerRepository
        : BurCalCertDataRepositoryBase<CustomerAggregate, CustomerDataModel>,
            ICustomerRepository
    {
        public CustomerRepository(IBurCalCertDataRepositoryFactory<CustomerAggregate, CustomerDataModel> repositoryFactory)
            : base(repositoryFactory)
        {
        }
    }
}

/*
 * Declares asynchronous, cancellable retrieval of the customer and of the customer contact, each
 * through a call that takes only a token.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.CustomerData;

namespace PRIRONOR.Certificates.AWICC.Repositories
{
   public interface ICustomerRepository
   {
      Task<CustomerModel> GetCustomer(CancellationToken cancellationToken);
      Task<CustomerContactModel> GetCustomerContact(CancellationToken cancellationToken);
   }
}

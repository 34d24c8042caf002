/*
 * Compares the customer held by the customer repository with the customer named in an import
 * summary, and reports a mismatch opinion when the lookup fails or the repository customer's id
 * differs from the summary's location number.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.BurCalCert.Domain.Customer.Repositories;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;

namespace PRIRONOR.Certificates.BurCalCert.Application.Import.Reviewers
{
      public class CertificateDataCustomerReviewer : AsyncReviewer<CertificateImportSummary<CertificateDataModel>>
      {
             private readonly ICustomerRepository _customerRepository;

             public CertificateDataCustomerReviewer(ICustomerRepository customerRepository)
             {
                    _customerRepository = customerRepository ?? throw new ArgumentNullException(nameof(customerRepository));
             }

             /// <summary>
             /// Throws for a null summary before the repository is queried.
             /// </summary>
             public async override Task<Opinion> ExpressOpinion(CertificateImportSummary<CertificateDataModel> context, CancellationToken cancellationToken)
             {
                    if (context is null)
                           throw new ArgumentNullException(nameof(context));

                    // The repository call takes no arguments, so the same stored customer is
                    // compared against every summary; a match needs customer.Value.Id.Value to
                    // equal context.Customer.LocationNumber.
                    var customer = await _customerRepository.GetAsync()
                           .ConfigureAwait(false);

                    // A failed lookup cannot match the certificate's customer, so it yields
                    // the mismatch opinion.
                    return !customer.IsSuccess || customer.Value.Id.Value != context.Customer.LocationNumber
                           ? new CertificateCustomerDoesNotMatchOpinion()
                           : null;
             }
      }
}

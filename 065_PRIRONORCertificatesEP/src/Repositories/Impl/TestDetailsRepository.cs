/*
 * Gives access to the Tests part of the certificate model, fetched through ICertificateRepository
 * on each call.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.EP.Repositories.Impl
{
    public class TestDetailsRepository : ITestDetailsRepository
    {
        private readonly ICertificateRepository _certificateRepository;

        public TestDetailsRepository(ICertificateRepository certificateRepository)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }

        public async Task<TestDetailsModel> GetTestsDetailsModel(CancellationToken cancellationToken)
        {
            var cert = await _certificateRepository.GetCertificateModel(cancellationToken).ConfigureAwait(false);
            // A missing certificate model surfaces as the exception thrown by GetCertificateModel.
            return cert.Tests;
        }
    }
}

/*
 * Holds one certificate ID in memory. Store overwrites any earlier value and rejects null but
 * accepts an empty string, and GetCertificateId throws InvalidOperationException until Store has
 * been called.
 */
using System;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.Shared.Repositories.Impl
{
    public class InMemCertificateIdStorage : ICertificateIdStorage
    {
        private string _certificateId = null;
        public void Store(string certificateId)
        {
            if (certificateId == null) throw new ArgumentNullException(nameof(certificateId));
          _certificateId = certificateId;
        }

        public string GetCertificateId()
        {
            if (_certificateId == null) throw new InvalidOperationException("Certificate Id was not stored.");
            return _certificateId;
        }
    }
}

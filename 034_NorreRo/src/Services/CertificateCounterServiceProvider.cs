/*
 * Hands out a counter service for either the sample or the regular certificate counter; each call
 * builds a new service, and every one works through the single injected counter access.
 */
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Services;

namespace NorreRo.Services
{
  public class CertificateCounterServiceProvider : ICertificateCounterServiceProvider
  {
    private readonly ICertificateCounterAccess _counterAccess;

    public CertificateCounterServiceProvider(ICertificateCounterAccess counterAccess)
    {
      _counterAccess = counterAccess;
    }

    public ICertificateCounterService GetCertificateCounterService(bool sample)
    {
      return sample
        ? new SampleCertificateCounterService(_counterAccess)
        : new RegularCertificateCounterService(_counterAccess);
    }
  }
}

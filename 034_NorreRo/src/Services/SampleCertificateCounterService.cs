/*
 * Works like the regular counter service, but on the separate sample certificate counter held by
 * the same access object.
 */
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Services;

namespace NorreRo.Services
{
  public class SampleCertificateCounterService : ICertificateCounterService
  {
    private readonly ICertificateCounterAccess _counterAccess;

    public SampleCertificateCounterService(ICertificateCounterAccess counterAccess)
    {
      _counterAccess = counterAccess;
    }

    public int CurrentValue()
    {
      return _counterAccess.GetSampleCertificateCounter();
    }

    public int NextValue()
    {
      // The value is read after the increment, so a stored 3 gives 4.
      _counterAccess.IncrementSampleCertificateCounter();
      return _counterAccess.GetSampleCertificateCounter();
    }
  }
}

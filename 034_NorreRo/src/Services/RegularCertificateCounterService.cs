/*
 * Reads and advances the regular certificate counter through the injected access object.
 */
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Services;

namespace NorreRo.Services
{
  public class RegularCertificateCounterService : ICertificateCounterService
  {
    private readonly ICertificateCounterAccess _counterAccess;

    public RegularCertificateCounterService(ICertificateCounterAccess counterAccess)
    {
      _counterAccess = counterAccess;
    }

    public int CurrentValue()
    {
      return _counterAccess.GetCertificateCounter();
    }

    public int NextValue()
    {
      // The counter is incremented first and then read back, so a stored 7 returns 8.
      _counterAccess.IncrementCertificateCounter();
      return _counterAccess.GetCertificateCounter();
    }
  }
}

/*
 * Declares an integer counter with current and next values, and a provider that picks one by a
 * boolean.
 */
namespace PRIRONOR.Certificates.Common.Services
{
  public interface ICertificateCounterService
  {
    int CurrentValue();
    int NextValue();
  }

  public interface ICertificateCounterServiceProvider
  {
    ICertificateCounterService GetCertificateCounterService(bool sample);
  }
}

/*
 * Declares getting a repeatability rounding service by name and releasing it afterwards.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Services
{
   public interface IRepeatabilityRoundingServiceFactory
   {
      IRepeatabilityRoundingService CreateService(string name);
      void ReleaseService(IRepeatabilityRoundingService service);
   }
}

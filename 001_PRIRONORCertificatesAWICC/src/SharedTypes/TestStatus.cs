/*
 * Tracks a test's progress: Pending is 0, Skipped is 1 and Done is 2.
 */
namespace PRIRONOR.Certificates.AWICC.SharedTypes
{
   public enum TestStatus
   {
      Pending,
      Skipped,
      Done
   }
}

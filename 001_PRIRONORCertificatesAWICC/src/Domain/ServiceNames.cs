/*
 * Holds string constants for repeatability rounding, one for static tests and one for the external
 * scale.
 */
namespace PRIRONOR.Certificates.AWICC.Domain
{
   public static class ServiceNames
   {
      public static class Repeatability
      {
         public const string StaticTestRounding = "ROUNDING-STATICTEST";
         public const string ExternalScaleRounding = "ROUNDING-EXTERNALSCALE";
      }
   }

}

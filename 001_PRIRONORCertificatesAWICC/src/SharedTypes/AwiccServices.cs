/*
 * Flags for services that can be combined. Each member is a distinct bit from 1 up to 32, so None
 * is 0 and All, their union, is 63.
 */
using System;

namespace PRIRONOR.Certificates.AWICC.SharedTypes
{

   [Flags]
   public enum AwiccServices
   {
      None = 0,
      DynamicCalibration = 1 << 0,
      StaticCalibration = 1 << 1,
      PerformanceVerification = 1 << 2,
      PreventiveMaintenance = 1 << 3,
      LegalVerification = 1 << 4,
      LegalCertification = 1 << 5,
      All = DynamicCalibration | StaticCalibration | PerformanceVerification |
            PreventiveMaintenance | LegalVerification | LegalCertification
   }
}

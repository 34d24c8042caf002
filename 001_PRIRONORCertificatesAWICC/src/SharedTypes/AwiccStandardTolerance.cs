/*
 * Lists standard tolerances; the members after None take the implicit values 1 through 4.
 */
using System;

namespace PRIRONOR.Certificates.AWICC.SharedTypes
{

   [Flags]
   public enum AwiccStandardTolerance
   {
      None = 0,
      OimlInitial,
      OimlInService,
      HB133Acceptance,
      HB133Maintenance
   }
}

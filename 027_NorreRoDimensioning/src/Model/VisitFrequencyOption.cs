/*
 * Service visit intervals ordered from most to least frequent, so their underlying numbers rise as
 * visits grow rarer; each member carries a StringValue label, and OnceAWeek is member zero.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dimensioning.Model
{
   public enum VisitFrequencyOption
   {
      [StringValue("Once a week")]
      OnceAWeek,
      [StringValue("Every other week")]
      EveryOtherWeek,
      [StringValue("One a month")]
      OnceAMonth,
      [StringValue("Every 6 weeks")]
      Every6Weeks,
      [StringValue("Every other month")]
      EveryOtherMonth,
      [StringValue("Four times a year")]
      FourTimesAYear,
      [StringValue("Three times a year")]
      ThreeTimesAYear,
      [StringValue("Twice a year")]
      TwiceAYear,
      [StringValue("Annually")]
      Annually,
   }
}

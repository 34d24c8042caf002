/*
 * Four-level rating with StringValue labels; members keep their declared order, so their
 * underlying numbers run 0 to 3, and reordering them would change those numbers.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dimensioning.Model
{
   /// <summary>
   /// Good, Moderate, Vigorous, N/A
   /// </summary>
   public enum GoodModerateVigorousNaOption
   {
      [StringValue("Good")]
      Good,
      [StringValue("Moderate")]
      Moderate,
      [StringValue("Vigorous")]
      Vigorous,
      [StringValue("N/A")]
      Na,
   }
}

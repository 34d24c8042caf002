/*
 * Four-level condition rating pairing each member with a StringValue label; Good is member zero
 * and so is the default value of this type.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dimensioning.Model
{
   public enum GoodRepairReplaceNaOption
   {
      [StringValue("Good")]
      Good,
      [StringValue("Repair")]
      Repair,
      [StringValue("Replace")]
      Replace,
      [StringValue("N/A")]
      Na,
   }
}

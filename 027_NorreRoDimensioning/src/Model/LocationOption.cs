/*
 * Position choice marked Serializable; None is member zero, so an unset field of this type reads
 * as None.
 */
using System;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dimensioning.Model
{
   [Serializable]
   public enum LocationOption
   {
      [StringValue("None")]
      None,
      [StringValue("Left")]
      Left,
      [StringValue("Center")]
      Center,
      [StringValue("Right")]
      Right,
   }
}

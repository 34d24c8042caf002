using System;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSets
{
  /// <summary>
  /// Extension methods for <see cref="WeightSetType"/>.
  /// </summary>
  public static class WeightSetTypeExtender
  {
    /// <summary>
    /// Checks whether weight set type is valid for weight system.
    /// </summary>
    /// <param name="type">Weight set type to check.</param>
    /// <param name="system">Weight system to check against.</param>
    /// <returns>true if the weight set type is valid for weight system otherwise false.</returns>
    public static bool IsValidForSystem(this WeightSetType type, WeightSystem system) => type switch
    {
      WeightSetType.OIML => system == WeightSystem.Metric,
      WeightSetType.OIML_WEIGHT_BASKET => system == WeightSystem.Metric,
      WeightSetType.ASTM => true,
      WeightSetType.NIST => true,
      WeightSetType.FR_NATIONAL_WEIGHT => system == WeightSystem.Metric,
      _ => throw new ArgumentOutOfRangeException(nameof(type), type, default)
    };
  }
}

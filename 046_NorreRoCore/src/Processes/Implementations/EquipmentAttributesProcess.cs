using PRIRONOR.Certificates.Common.Processes;
using System.Collections.Generic;
using NorreRo.Core.LookupFiles;

namespace NorreRo.Core.Processes.Implementations
{
  /// <summary>
  /// Provides equipment attributes values.
  /// </summary>
  internal class EquipmentAttributesProcess : IEquipmentAttributesProcess
  {
    /// <summary>
    /// Gets the attribute values.
    /// </summary>
    /// <param name="equipmentType">Type of the equipment.</param>
    /// <param name="attributeName">Name of the attribute.</param>
    /// <param name="parentAttributeName">Name of the parent attribute.</param>
    public IList<string> GetAttributeValues( string equipmentType, string attributeName, string parentAttributeName ) =>
      EquipmentAttributes.GetAttributeValues( equipmentType, attributeName, parentAttributeName );
  }
}

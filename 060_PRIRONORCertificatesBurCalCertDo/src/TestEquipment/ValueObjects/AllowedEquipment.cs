/*
 * Lists which equipment types are allowed for which component types. Both entries apply to burette
 * components, one for a balance and one for a reference burette.
 */
using System.Collections.Generic;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.ValueObjects;

public static class AllowedEquipment
{
    /// <summary>
    /// The iterator builds new arrays each time the property is enumerated, so callers never share
    /// or change one list.
    /// </summary>
    public static IEnumerable<(IReadOnlyCollection<ComponentType> Components, EquipmentType EquipmentType)> Types
    {
        get
        {
            yield return (new[] { ComponentType.Burette }, EquipmentType.Balance);
            yield return (new[] { ComponentType.Burette }, EquipmentType.ReferenceBurette);
        }
    }
}

/*
 * Internal contract that returns equipment lists looked up by type string, plus a converted
 * equipment sequence.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Common.ArmService;

namespace NorreRo.Core.Models
{
    internal interface IGetIEquipment
    {
        IList<Equipment> GetIEquipmentByType(string type);
        IEnumerable<Equipment> ConvertedEquipment { get; }
    }
}

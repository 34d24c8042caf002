/*
 * Identifies a weight set. XmlInclude lets WeightSetStorage objects serialize where a WeightSetId
 * is declared.
 */
namespace PRIRONOR.Certificates.BTR.Persistence.Models.WeightSets
{
    using System;
    using System.Xml.Serialization;

    [Serializable]
    [XmlInclude(typeof(WeightSetStorage))]
    public class WeightSetId
    {
        public string? EquipNo { get; set; }
    }
}

/*
 * Identifies one weight. XmlInclude lets derived WeightReference objects serialize where a
 * WeightId is declared.
 */
namespace PRIRONOR.Certificates.BTR.Persistence.Models.WeightSets
{
    using System;
    using System.Xml.Serialization;

    [Serializable]
    [XmlInclude(typeof(WeightReference))]
    public class WeightId
    {
        public string? EquipNo { get; set; }

        public decimal Nominal { get; set; }

        public int WeightNo { get; set; }
    }
}

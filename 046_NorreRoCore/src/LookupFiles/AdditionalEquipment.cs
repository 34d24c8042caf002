using System;
using System.Xml.Serialization;

namespace NorreRo.Core.LookupFiles
{
    /// <summary>
    /// One row of the additional equipment lookup: an equipment type (an EquipmentType name), and,
    /// when given, whether it applies to accredited certificates and whether it is a thermometer.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class AdditionalEquipment
    {
        [XmlAttribute]
        public string Type { get; set; }

        [XmlIgnore]
        public bool? IsAccredited { get; set; }

        [XmlAttribute("IsAccredited")]
        public bool IsAccreditedValue { get => IsAccredited.GetValueOrDefault(); set => IsAccredited = value; }

        [XmlIgnore]
        public bool IsAccreditedValueSpecified { get => IsAccredited.HasValue; set { if (!value) IsAccredited = null; } }

        [XmlIgnore]
        public bool? IsThermometer { get; set; }

        [XmlAttribute("IsThermometer")]
        public bool IsThermometerValue { get => IsThermometer.GetValueOrDefault(); set => IsThermometer = value; }

        [XmlIgnore]
        public bool IsThermometerValueSpecified { get => IsThermometer.HasValue; set { if (!value) IsThermometer = null; } }
    }
}

/*
 * Defines the XML layout of a thermometer's calibration table. The root element is Details, and
 * each ThermometerDetail element holds one row written entirely as attributes. Each Specified flag
 * sits beside its double value because a double cannot be null, and ThermometerEquipment uses the
 * flags to tell an absent value from zero.
 */
namespace PRIRONOR.Certificates.Common.Models
{
    using System;
    using System.Xml.Serialization;

    [XmlRoot("Details", Namespace = "", IsNullable = false)]
    public class ThermometerDetails
    {
        /// <summary>
        /// Items is null when the XML holds no ThermometerDetail elements, and
        /// ThermometerEquipment.LoadDetails handles that case.
        /// </summary>
        [XmlElement("ThermometerDetail", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ThermometerDetail[] Items { get; set; }
    }

    [Serializable]
    public class ThermometerDetail
    {
        [XmlAttribute]
        public int Order { get; set; }

        [XmlAttribute]
        public double Nominal { get; set; }

        [XmlAttribute]
        public double Conventional { get; set; }

        [XmlAttribute]
        public bool ConventionalSpecified { get; set; }

        [XmlAttribute]
        public double Deviation { get; set; }

        [XmlAttribute]
        public bool DeviationSpecified { get; set; }

        [XmlAttribute]
        public double Uncertainty { get; set; }

        [XmlAttribute]
        public bool UncertaintySpecified { get; set; }
    }
}

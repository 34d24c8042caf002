/*
 * Defines the XML shape of weight details: a Details root in no namespace, holding
 * EquipmentAttribute name/value pairs and WeightDetail entries with per-weight values, all read
 * and written by XmlSerializer.
 */
using System;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.Common.Models
{
    [Serializable]
    [XmlRoot("Details", Namespace = "", IsNullable = false)]
    public class WeightDetails
    {
        /// <summary>
        /// XmlElement on an array writes each item as a repeated EquipmentAttribute element
        /// directly under Details, with no wrapper element.
        /// </summary>
        [XmlElement("EquipmentAttribute", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public EquipmentAttribute[] Attributes { get; set; }

        [XmlElement("WeightDetail", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public WeightDetail[] Items { get; set; }

    }

    [Serializable]
    public class EquipmentAttribute
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }


    /// <summary>
    /// Each property is written as an attribute of its WeightDetail element rather than as a child
    /// element.
    /// </summary>
    [Serializable]
    public class WeightDetail
    {
        [XmlAttribute]
        public int Order { get; set; }
        [XmlAttribute]
        public double Nominal { get; set; }
        [XmlAttribute]
        public string NominalUom { get; set; }
        [XmlAttribute]
        public string Description { get; set; }
        [XmlAttribute]
        public double Conventional { get; set; }
        [XmlAttribute]
        public bool ConventionalSpecified { get; set; }
        [XmlAttribute]
        public double Uncertainty { get; set; }
        [XmlAttribute]
        public double Tolerance { get; set; }
        [XmlAttribute]
        public bool IsWeightBasket { get; set; }
    }


}

/*
 * Defines the XML shape for test load series: a TestLoadSeries root holding repeated Serie
 * elements, each with numeric values stored as attributes for XmlSerializer.
 */
namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.DynamicTestLoad.DataModels
{
    using System.Collections.ObjectModel;
    using System.Xml.Serialization;

    [XmlRoot(ElementName = "Serie")]
    public class Serie
    {
        /// <summary>
        /// XmlSerializer reads each attribute as an XML double. Text that does not parse makes
        /// deserialization fail, and a missing attribute leaves the property at 0.
        /// </summary>
        [XmlAttribute(AttributeName = "A")]
        public double A { get; set; }
        [XmlAttribute(AttributeName = "B")]
        public double B { get; set; }
        [XmlAttribute(AttributeName = "C")]
        public double C { get; set; }
        [XmlAttribute(AttributeName = "D")]
        public double D { get; set; }
        [XmlAttribute(AttributeName = "Eoi")]
        public double Eoi { get; set; }
        [XmlAttribute(AttributeName = "F")]
        public double F { get; set; }
        [XmlAttribute(AttributeName = "Lb1")]
        public double Lb1 { get; set; }
        [XmlAttribute(AttributeName = "Lb2")]
        public double Lb2 { get; set; }
        [XmlAttribute(AttributeName = "Lb3")]
        public double Lb3 { get; set; }
        [XmlAttribute(AttributeName = "OimlA")]
        public double OimlA { get; set; }
    }

    [XmlRoot(ElementName = "TestLoadSeries")]
    public class TestLoadSeries
    {
        /// <summary>
        /// Because of XmlElement, the Serie elements sit directly under the root with no wrapping
        /// list element.
        /// </summary>
        [XmlElement(ElementName = "Serie")]
        public Collection<Serie> Serie { get; set; }
    }
}

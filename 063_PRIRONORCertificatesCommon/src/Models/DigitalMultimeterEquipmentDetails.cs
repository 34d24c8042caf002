/*
 * Defines the shape of the multimeter detail XML stored on the equipment record. The root element
 * is DigitalMultimeterDetails, plain decimals and strings become attributes, and the optional
 * current values at 1A, 100mA and 10mA become child elements.
 */
using System;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.Common.Models
{
  [XmlRoot("DigitalMultimeterDetails")]
  [Serializable]
  public class DigitalMultimeterEquipmentDetails
  {
    [XmlAttribute]
    public decimal VoltageValue { get; set; }

    [XmlAttribute]
    public decimal AccuracySpecification { get; set; }

    [XmlAttribute]
    public string DcVoltageAccuracy { get; set; }

    [XmlAttribute]
    public string DcCurrentAccuracy { get; set; }

    [XmlAttribute]
    public decimal ReadingPercent { get; set; }

    [XmlAttribute]
    public decimal RangePercent { get; set; }
    
    /// <summary>
    /// Nullable values are elements because XmlSerializer takes only simple non-nullable types as
    /// attributes; IsNullable writes a null as an element marked xsi:nil instead of leaving it out.
    /// </summary>
    [XmlElement(IsNullable = true)]
    public decimal? RangeCurrentAt1A { get; set; }
    [XmlElement(IsNullable = true)]
    public decimal? RangeCurrentAt100mA { get; set; }
    [XmlElement(IsNullable = true)]
    public decimal? RangeCurrentAt10mA { get; set; }


    [XmlElement(IsNullable = true)]
    public decimal? ReadingCurrentPercentAt1A { get; set; }
    [XmlElement(IsNullable = true)]
    public decimal? ReadingCurrentPercentAt100mA { get; set; }
    [XmlElement(IsNullable = true)]
    public decimal? ReadingCurrentPercentAt10mA { get; set; }


    [XmlElement(IsNullable = true)]
    public decimal? RangeCurrentPercentAt1A { get; set; }
    [XmlElement(IsNullable = true)]
    public decimal? RangeCurrentPercentAt100mA { get; set; }
    [XmlElement(IsNullable = true)]
    public decimal? RangeCurrentPercentAt10mA { get; set; }
  }
}

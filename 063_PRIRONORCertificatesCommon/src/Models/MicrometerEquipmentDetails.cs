/*
 * Defines the micrometer detail XML: a MicrometerDetails root with tolerance, repeatability and
 * resolution as decimal attributes, and one MicrometerAdaptor child holding serial number and
 * supplier attributes.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.Common.Models
{
  [XmlRoot("MicrometerDetails")]
  [Serializable]
  public class MicrometerEquipmentDetails
  {
    [XmlAttribute]
    public decimal Tolerance { get; set; }

    [XmlAttribute]
    public decimal Repeatability { get; set; }

    [XmlAttribute]
    public decimal Resolution { get; set; }

    /// <summary>
    /// Starts as an empty adaptor, so a new details object can be filled in without a null check.
    /// </summary>
    [XmlElement("MicrometerAdaptor", Form = XmlSchemaForm.Unqualified)]
    public MicrometerAdaptor MicrometerAdaptor { get; set; } = new MicrometerAdaptor();
  }

  public class MicrometerAdaptor
  {
    [XmlAttribute]
    public string SerialNumber { get; set; }

    [XmlAttribute]
    public string Supplier { get; set; }
  }
}

/*
 * Multimeter equipment that carries a model type and detail values; the details travel as an XML
 * string on the service Equipment.
 */
using System.Xml;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.Common.Models
{
  public class DigitalMultimeterEquipment : TitratorEquipmentBase
  {
    public DigitalMultimeterEquipment()
    {
      this.Details = new DigitalMultimeterEquipmentDetails();
    }

    /// <summary>
    /// Parses the details from the service XML when it is present and starts them empty otherwise;
    /// malformed XML makes LoadXml throw.
    /// </summary>
    public DigitalMultimeterEquipment(Equipment equipment)
      : base(equipment)
    {
      this.ModelType = equipment.ModelType;
      var doc = new XmlDocument();
      if (equipment.Details != null)
      {
        doc.LoadXml(equipment.Details);

        this.Details = doc.Deserialize<DigitalMultimeterEquipmentDetails>();
      }
      else
      {
        this.Details = new DigitalMultimeterEquipmentDetails();
      }
    }

    public string ModelType { get; set; }

    public DigitalMultimeterEquipmentDetails Details { get; set; }

    /// <summary>
    /// Writes ModelType back and serialises Details to XML, the reverse of the constructor.
    /// </summary>
    public override Equipment GetSaveableEquipment()
    {
      var equipment = base.GetSaveableEquipment();
      equipment.ModelType = this.ModelType;
      equipment.Details = this.Details.Serialize().InnerXml;

      return equipment;
    }
  }
}

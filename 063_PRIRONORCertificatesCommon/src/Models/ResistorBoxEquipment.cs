/*
 * Resistor box equipment whose certified value and temperature coefficient travel as XML on the
 * service Equipment, using the same load-and-save pattern as the multimeter. The constructor
 * parses the stored XML into the details class below, or starts empty when there is none.
 * GetSaveableEquipment serialises the details back into Details.
 */
using System.Xml;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.Common.Models
{
  public class ResistorBoxEquipment : TitratorEquipmentBase
  {
    public ResistorBoxEquipment()
    {
      this.Details = new ResistorBoxEquipmentDetails();
    }

    public ResistorBoxEquipment(Equipment equipment)
      : base(equipment)
    {
      // A record with no details gets zero for both values.
      var doc = new XmlDocument();
      if (equipment.Details != null)
      {
        doc.LoadXml(equipment.Details);

        this.Details = doc.Deserialize<ResistorBoxEquipmentDetails>();
      }
      else
      {
        this.Details = new ResistorBoxEquipmentDetails();
      }
    }

    public ResistorBoxEquipmentDetails Details { get; set; }

    public override Equipment GetSaveableEquipment()
    {
      var equipment = base.GetSaveableEquipment();
      equipment.Details = this.Details.Serialize().InnerXml;

      return equipment;
    }
  }


  /// <summary>
  /// Root element ResistorBoxDetails, with both values written as attributes.
  /// </summary>
  [System.Xml.Serialization.XmlRoot("ResistorBoxDetails")]
  [System.Serializable]
  public class ResistorBoxEquipmentDetails
  {
    [System.Xml.Serialization.XmlAttribute]
    public decimal CertifiedValue { get; set; }

    [System.Xml.Serialization.XmlAttribute]
    public decimal TemperatureCoefficient { get; set; }
  }
}

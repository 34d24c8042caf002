/*
 * Wraps a stored Equipment record as a micrometer. The constructor copies the model type and turns
 * the record's XML Details string into a details object. GetSaveableEquipment writes both back
 * onto the record that the base class builds.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;
using System.Xml;

namespace PRIRONOR.Certificates.Common.Models
{
    public class MicrometerEquipment : TitratorEquipmentBase
    {
        public MicrometerEquipment()
        {
            Details = new MicrometerEquipmentDetails();
        }

        public MicrometerEquipment(Equipment equipment)
            : base(equipment)
        {
            ModelType = equipment.ModelType;
            var xmlDocument = new XmlDocument();
            // A record with no details gets a new empty details object instead of an XML load. If
            // the XML is malformed, LoadXml throws before Details is set.
            if (equipment.Details != null)
            {
                xmlDocument.LoadXml(equipment.Details);
                Details = xmlDocument.Deserialize<MicrometerEquipmentDetails>();
            }
            else
            {
                Details = new MicrometerEquipmentDetails();
            }
        }
        public string ModelType { get; set; }

        public MicrometerEquipmentDetails Details { get; set; }

        public override Equipment GetSaveableEquipment()
        {
            Equipment equipment = base.GetSaveableEquipment();
            equipment.ModelType = ModelType;
            equipment.Details = Details.Serialize().InnerXml;
            return equipment;
        }
    }
}

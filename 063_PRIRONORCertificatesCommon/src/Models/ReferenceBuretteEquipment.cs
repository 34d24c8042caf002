/*
 * Maps a stored Equipment record to a reference burette and back. The constructor copies the
 * burette type, volume, uncertainty and serial-on-glass flag, then deserializes the XML Details
 * string. GetSaveableEquipment writes the same fields onto the base record. The details class
 * defines the XML shape: volume and uncertainty entries are repeated sibling elements under a
 * ReferenceBuretteDetails root.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace PRIRONOR.Certificates.Common.Models
{
    public class ReferenceBuretteEquipment : TitratorEquipmentBase
    {
        public ReferenceBuretteEquipment()
        {
            Details = new ReferenceBuretteEquipmentDetails();
        }

        public ReferenceBuretteEquipment(Equipment equipment)
            : base(equipment)
        {
            BuretteType = equipment.BuretteType;
            Volume = equipment.BuretteVolume;
            Uncertainty = equipment.Uncertainty;
            ReferenceBuretteIsSerialNoOnGlass = equipment.ReferenceBuretteIsSerialNoOnGlass;
            var xmlDocument = new XmlDocument();
            // With no stored details a new empty object is used, so saving always has an instance
            // to serialize.
            if (equipment.Details != null)
            {
                xmlDocument.LoadXml(equipment.Details);
                Details = xmlDocument.Deserialize<ReferenceBuretteEquipmentDetails>();
            }
            else
            {
                Details = new ReferenceBuretteEquipmentDetails();
            }
        }
        public string BuretteType { get; set; }
        public double? Volume { get; set; }
        public double? Uncertainty { get; set; }
        public bool ReferenceBuretteIsSerialNoOnGlass { get; set; }
        public ReferenceBuretteEquipmentDetails Details { get; set; }

        public override Equipment GetSaveableEquipment()
        {
            Equipment equipment = base.GetSaveableEquipment();
            equipment.BuretteType = BuretteType;
            equipment.BuretteVolume = Volume;
            equipment.Details = Details.Serialize().InnerXml;
            equipment.Uncertainty = Uncertainty;
            equipment.ReferenceBuretteIsSerialNoOnGlass = ReferenceBuretteIsSerialNoOnGlass;
            return equipment;
        }
    }

    [Serializable]
    [XmlRoot("ReferenceBuretteDetails")]
    public class ReferenceBuretteEquipmentDetails
    {
        /// <summary>
        /// XmlElement on an array writes each item as its own repeated element directly under the
        /// root, with no wrapping array element. Unqualified writes these elements without
        /// namespace qualification.
        /// </summary>
        [XmlElement("ReferenceBuretteEquipmentDetail", Form = XmlSchemaForm.Unqualified)]
        public ReferenceBuretteEquipmentDetail[] VolumeItems { get; set; }

        /// <summary>
        /// Uncertainty entries share the item type but use their own element name, which keeps the
        /// two lists apart in one document.
        /// </summary>
        [XmlElement("ReferenceBuretteUncertaintyDetail", Form = XmlSchemaForm.Unqualified)]
        public ReferenceBuretteEquipmentDetail[] UncertaintyItems { get; set; }
    }
}

/*
 * Titrator equipment whose extra details travel as XML text in the service Equipment record's
 * Details string. The constructor reads that text into CalibrationResistorEquipmentDetails, and
 * GetSaveableEquipment writes it back.
 */
using System;
using Castle.Core.Logging;
using PRIRONOR.Certificates.Common.Utils;
using CommonServiceLocator;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.ArmService;

namespace PRIRONOR.Certificates.Common.Models
{
    public class KfResistorUnitEquipment : TitratorEquipmentBase
    {
        public KfResistorUnitEquipment()
        {
            Details = new CalibrationResistorEquipmentDetails();
        }

        public KfResistorUnitEquipment(Equipment equipment)
            : base(equipment)
        {

            var serializer = new XmlSerializer(typeof(CalibrationResistorEquipmentDetails));

            // A null equipment or blank Details text gets an empty details object instead of a
            // deserialization attempt.
            if (string.IsNullOrWhiteSpace(equipment?.Details))
            {
                Details = new CalibrationResistorEquipmentDetails();
                return;
            }

            try
            {
                Details = equipment.Details.Deserialize<CalibrationResistorEquipmentDetails>();
            }
            catch (Exception ex)
            {
                // A failed deserialization is logged through the service locator and replaced with
                // empty details, so construction still succeeds.
                ServiceLocator.Current.GetInstance<ILogger>().Error("Error deserializing KfResistorUnitEquipment", ex);
                Details = new CalibrationResistorEquipmentDetails();
            }
        }

        public CalibrationResistorEquipmentDetails Details { get; set; }

		public override Equipment GetSaveableEquipment()
		{
			var equipment = base.GetSaveableEquipment();
			// The InnerXml of the serialized details replaces the base record's Details text,
			// which is the same string the constructor reads.
			equipment.Details = Details.Serialize().InnerXml;
			return equipment;
		}
	}
}

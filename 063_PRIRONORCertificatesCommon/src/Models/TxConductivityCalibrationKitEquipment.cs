/*
 * A conductivity calibration kit keeps its calibration data as a
 * CalibrationResistorEquipmentDetails object. The constructor deserializes that object from the
 * XML string in Equipment.Details, and GetSaveableEquipment serializes it back. A blank string or
 * a failed parse leaves an empty details object, so Details is set by every constructor.
 */
using System;
using System.Xml.Serialization;
using Castle.Core.Logging;
using CommonServiceLocator;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.Common.Models
{
    public class TxConductivityCalibrationKitEquipment : TitratorEquipmentBase
    {
        #region constructor
        public TxConductivityCalibrationKitEquipment()
        {
            Details = new CalibrationResistorEquipmentDetails();
        }

        public TxConductivityCalibrationKitEquipment(Equipment equipment)
            : base(equipment)
        {
            var serializer = new XmlSerializer(typeof(CalibrationResistorEquipmentDetails));

            // Blank XML is treated as having no saved details. An empty object is used instead of
            // attempting to parse.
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
                // The error is logged through an ILogger resolved from the service locator and
                // construction continues. The unreadable saved details are then replaced by an
                // empty object on the next save.
                ServiceLocator.Current.GetInstance<ILogger>().Error("Error deserializing TxConductivityCalibrationKitEquipment", ex);

                Details = new CalibrationResistorEquipmentDetails();
            }
        }
        #endregion constructor

        #region public interface
        public CalibrationResistorEquipmentDetails Details { get; set; }

        public override Equipment GetSaveableEquipment()
        {
            var result = base.GetSaveableEquipment();
            // Details must be non-null here. The constructors guarantee this, but the public
            // setter can still assign null.
            result.Details = Details.Serialize().InnerXml;

            return result;
        }
        #endregion public interface
    }
}

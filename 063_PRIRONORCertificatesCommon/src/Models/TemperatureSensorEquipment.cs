/*
 * Carries a temperature sensor's model type, sensor model type and sensor serial number. The
 * constructor copies them from an Equipment record, and GetSaveableEquipment writes them back on
 * top of the certification case and supplier handled by the base class.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.Common.Models
{
    public class TemperatureSensorEquipment :TitratorEquipmentBase
    {
        #region constructor
        /// <summary>
        /// Leaves all three values null. Serializers and callers then set the properties directly.
        /// </summary>
        public TemperatureSensorEquipment()
        {
        }

        public TemperatureSensorEquipment(Equipment equipment) 
            : base(equipment)
        {
            ModelType = equipment.ModelType;
            SensorModelType = equipment.SensorModelType;
            SensorSerialNumber = equipment.SensorSerialNumber;
        }
        #endregion constructor

        #region public interface
        #region public properties
        public string ModelType { get; set; }

        public string SensorModelType { get; set; }

        public string SensorSerialNumber { get; set; }
        #endregion public properties

        #region public methods
        public override Equipment GetSaveableEquipment()
        {
            // The base class builds the record and fills its shared fields first. The sensor
            // fields are added afterwards.
            var result = base.GetSaveableEquipment();

            result.ModelType = ModelType;
            result.SensorModelType = SensorModelType;
            result.SensorSerialNumber = SensorSerialNumber;

            return result;
        }
        #endregion public methods
        #endregion public interface
    }
}

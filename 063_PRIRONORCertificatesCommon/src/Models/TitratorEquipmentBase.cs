/*
 * Base class for titrator equipment kinds. It adds a certification case and a supplier to
 * EquipmentBase and builds the matching subclass from an Equipment record by type name. The
 * XmlInclude list lets XmlSerializer read and write the listed subclasses wherever this base type
 * is declared. Each subclass constructor calls the base constructor, and each GetSaveableEquipment
 * override calls the base method first and then adds its own fields to the returned record.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Castle.Core.Logging;
using PRIRONOR.Certificates.Common.ArmService;
using CommonServiceLocator;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.Common.Models
{
    [Serializable]
    [XmlInclude(typeof(BalanceEquipment))]
    [XmlInclude(typeof(ReferenceBuretteEquipment))]
    [XmlInclude(typeof(TemperatureReferenceResistorEquipment))]
    [XmlInclude(typeof(MvSensorResistorEquipment))]
    [XmlInclude(typeof(TrimmingResistorEquipment))]
    [XmlInclude(typeof(KfResistorUnitEquipment))]
    [XmlInclude(typeof(DigitalVoltmeterEquipment))]
    [XmlInclude(typeof(CalibrationResistorEquipment))]
    [XmlInclude(typeof(TemperatureSensorEquipment))]
    [XmlInclude(typeof(AirFlowMeterEquipment))]
    [XmlInclude(typeof(MicrometerEquipment))]
    [XmlInclude(typeof(TestUnitEquipment))]
    [XmlInclude(typeof(TxConductivityCalibrationKitEquipment))]
    [XmlInclude(typeof(GeneratorInterfaceTesterEquipment))]
    public abstract class TitratorEquipmentBase : EquipmentBase
    {
        #region constructor
        protected TitratorEquipmentBase()
        {
        }

        protected TitratorEquipmentBase(Equipment equipment)
            : base(equipment)
        {
            // Only the first certification case is kept, and a null or empty array yields "".
            // GetSaveableEquipment writes back a one-element array, so cases {"A","B"} are saved
            // as {"A"}.
            CertificationCase = equipment.CertificationCases != null && equipment.CertificationCases.Any()
                ? equipment.CertificationCases.First()
                : "";
            Supplier = equipment.Supplier;
        }
        #endregion constructor

        #region public interface
        public string CertificationCase { get; set; }

        public string Supplier { get; set; }

        /// <summary>
        /// Builds the subclass by name, as "PRIRONOR.Certificates.Common.Models." + type +
        /// "Equipment". Each equipment type name must match a class in this assembly that has a
        /// public constructor taking an Equipment.
        /// </summary>
        public static TitratorEquipmentBase TitratorEquipmentFactory(Equipment equipment)
        {
            // These two parsed types have no subclass and are rejected with
            // NotImplementedException before any reflection runs.
            EquipmentType eq = ParseArmEquipmentType(equipment.EquipmentType);
            if (eq == EquipmentType.ElectrodeTester || eq == EquipmentType.DigitalTemperatureMeasuringSystem)
            {
                throw new NotImplementedException(string.Format("{0} equipment type is not implemented!", eq));
            }
            else
            {
                // A type such as Balance resolves to BalanceEquipment. It is created from this
                // assembly through its public Equipment constructor, then unwrapped and cast. A
                // class that is missing, lacks that constructor, or does not derive from this base
                // makes the call throw.
                TitratorEquipmentBase resultForm = (TitratorEquipmentBase)Activator.CreateInstance(
                    Assembly.GetExecutingAssembly().FullName,
                    "PRIRONOR.Certificates.Common.Models." + eq + "Equipment",
                    false,
                    BindingFlags.CreateInstance,
                    null,
                    new object[] { equipment },
                    null,
                    null).Unwrap();
                return resultForm;
            }
        }

        public override Equipment GetSaveableEquipment()
        {
            var result = base.GetSaveableEquipment();

            // Always writes exactly one case, even when CertificationCase is "" or null.
            result.CertificationCases = new string[] { CertificationCase };
            result.Supplier = Supplier;

            return result;
        }
        #endregion public interface
    }
}

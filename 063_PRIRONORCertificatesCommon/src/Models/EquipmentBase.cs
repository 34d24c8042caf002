/*
 * Abstract, XML-serializable equipment model that copies a service-side Equipment record into
 * properties that raise change notifications, and later writes those values back into an Equipment
 * for saving. Building from an Equipment keeps that instance as DataEntity, so
 * GetSaveableEquipment updates the same object; the parameterless constructor leaves DataEntity
 * null, so a new Equipment is created on save. Every setter raises its notification even when the
 * value is unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.Common.Models
{
    /// <summary>
    /// XmlSerializer must know each derived type to handle members typed as EquipmentBase, so a new
    /// subclass missing from this list cannot be serialized through the base type.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(ThermometerEquipment))]
    [XmlInclude(typeof(OtherEquipment))]
    [XmlInclude(typeof(WeightEquipment))]
    [XmlInclude(typeof(TitratorEquipmentBase))]
    [XmlInclude(typeof(DimensioningBoxEquipment))]
    public abstract class EquipmentBase: NotifyPropertyBase
    {
        private DateTime? _calibrationDue;
        private string _calibrationLab;
        private string _certificateNumber;
        private DateTime? _dateOfIssue;
        private string _description1;
        private string _description2;
        private string _equipmentNumber;
        private bool _isPrimary;
        private int _order;
        private bool _useEquipment;
        private short? _sortOrder;

        public EquipmentBase()
        {
        }

        public EquipmentBase(Equipment equipment)
        {
            // Keeping the source entity lets GetSaveableEquipment change it in place, so Equipment
            // fields not mirrored here keep their values.
            DataEntity = equipment;
            EquipmentNumber = equipment.EquipmentNumber;
            CertificateNumber = equipment.CertificateNumber;
            DateOfIssue = equipment.DateOfIssue;
            CalibrationDue = equipment.CalibrationDueDate;
            CalibrationLab = equipment.CalibrationLab;
            Description1 = equipment.Description1;
            Description2 = equipment.Description2;
            IsPrimary = equipment.IsPrimary;
            // The local enum is taken from the numeric Id of the service type, so the two
            // enumerations must agree on numbers; ParseArmEquipmentType matches by name instead.
            Type = (EquipmentType) (int) equipment.EquipmentType.Id;
            ServiceEquipmentType = equipment.EquipmentType;
            // UseEquipment starts equal to IsPrimary, so only primary equipment begins selected;
            // after this the two values change independently.
            UseEquipment = equipment.IsPrimary;
            SortOrder = equipment.SortOrder;
        }

        [XmlIgnore]
        public Equipment DataEntity { get; private set; }

        public EquipmentType Type { get; set; }

        [XmlIgnore]
        public ArmService.EquipmentType ServiceEquipmentType { get; set; }
        public virtual bool UseEquipment
        {
            get => _useEquipment;
            set
            {
                _useEquipment = value;
                RaisePropertyChanged(() => UseEquipment);
            }
        }

        public bool IsPrimary
        {
            get => _isPrimary;
            set
            {
                _isPrimary = value;
                RaisePropertyChanged(() => IsPrimary);
            }
        }

        public string Description1
        {
            get => _description1;
            set
            {
                _description1 = value;
                RaisePropertyChanged(() => Description1);
            }
        }

        public string Description2
        {
            get => _description2;
            set
            {
                _description2 = value;
                RaisePropertyChanged(() => Description2);
            }
        }

        public DateTime? DateOfIssue
        {
            get => _dateOfIssue;
            set
            {
                _dateOfIssue = value;
                RaisePropertyChanged(() => DateOfIssue);
            }
        }

        public DateTime? CalibrationDue
        {
            get => _calibrationDue;
            set
            {
                _calibrationDue = value;
                RaisePropertyChanged(() => CalibrationDue);
            }
        }

        public string CalibrationLab
        {
            get => _calibrationLab;
            set
            {
                _calibrationLab = value;
                RaisePropertyChanged(() => CalibrationLab);
            }
        }

        public string EquipmentNumber
        {
            get => _equipmentNumber;
            set
            {
                _equipmentNumber = value;
                RaisePropertyChanged(() => EquipmentNumber);
            }
        }

        public string CertificateNumber
        {
            get => _certificateNumber;
            set
            {
                _certificateNumber = value;
                RaisePropertyChanged(() => CertificateNumber);
            }
        }

        public int Order
        {
            get => _order;
            set
            {
                _order = value;
                RaisePropertyChanged(() => Order);
            }
        }

        /// <summary>
        /// SortOrder is left out of XML, so it does not survive XML round-trips and reaches the
        /// saved entity only through the object itself.
        /// </summary>
        [XmlIgnore]
        public short? SortOrder
        {
            get => _sortOrder;
            set
            {
                _sortOrder = value;
                RaisePropertyChanged("SortOrder");
            }
        }

        /// <summary>
        /// Maps a service type to the local enum by name: the first enum value whose string values
        /// include the exact, case-sensitive Name wins. If nothing matches, FirstOrDefault yields
        /// the default pair, which the comparison detects, and None is returned; a null Name also
        /// ends in None.
        /// </summary>
        public static EquipmentType ParseArmEquipmentType(ArmService.EquipmentType equipmentType)
        {
            var matchedEquipmentType = Extensions.GetEnumAllStringValues(typeof(EquipmentType))
                .FirstOrDefault(x => x.Value.Any(v => v.Equals(equipmentType.Name)));
            return !matchedEquipmentType.Equals(default(KeyValuePair<Enum, IEnumerable<string>>))
                ? (EquipmentType) matchedEquipmentType.Key
                : EquipmentType.None;
        }

        public virtual Equipment GetSaveableEquipment()
        {
            // Mutates and returns the original entity when present, so anyone holding DataEntity
            // sees these values; Order, Type and UseEquipment are not written back.
            var equipment = DataEntity ?? new Equipment();
            equipment.IsPrimary = IsPrimary;
            equipment.CalibrationDueDate = CalibrationDue;
            equipment.CertificateNumber = CertificateNumber;
            equipment.DateOfIssue = DateOfIssue;
            equipment.EquipmentNumber = EquipmentNumber;
            // We should not be overwriting the Service Equipment Type or we can get into a situation where
            // we're saving equipment to the wrong sub type.
            equipment.EquipmentType = ServiceEquipmentType;
            equipment.CalibrationLab = CalibrationLab;
            equipment.Description1 = Description1;
            equipment.Description2 = Description2;
            // A null SortOrder is passed through as null.
            equipment.SortOrder = SortOrder; // Save the sort order

            return equipment;
        }
    }
}

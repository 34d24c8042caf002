using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Castle.Core.Logging;
using CommonServiceLocator;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.Common.Models
{
    /// <summary>
    /// I/V calibrator resistors; the resistor values are stored as an XML string in
    /// Equipment.Details.
    /// </summary>
    public class CalibrationResistorEquipment : TitratorEquipmentBase
    {
        public CalibrationResistorEquipment()
        {
            Details = new CalibrationResistorEquipmentDetails();
        }

        public CalibrationResistorEquipment(Equipment equipment)
            : base(equipment)
        {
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
                ServiceLocator.Current.GetInstance<ILogger>().Error("Error deserializing CalibrationResistorEquipment", ex);
                Details = new CalibrationResistorEquipmentDetails();
            }
        }

        public CalibrationResistorEquipmentDetails Details { get; set; }

        public override Equipment GetSaveableEquipment()
        {
            var equipment = base.GetSaveableEquipment();
            equipment.Details = Details.Serialize().InnerXml;
            return equipment;
        }
    }

    /// <summary>
    /// The resistors of a resistor equipment, in order.
    /// </summary>
    [Serializable]
    [XmlRoot("CalibrationResistorDetails")]
    public class CalibrationResistorEquipmentDetails : List<CalibrationResistorEquipmentDetail>
    {
        public CalibrationResistorEquipmentDetails()
        {
        }

        public CalibrationResistorEquipmentDetails(IEnumerable<CalibrationResistorEquipmentDetail> details)
            : base(details)
        {
        }
    }

    /// <summary>
    /// One resistor: its nominal value and, once certified, its certified value, each with its unit.
    /// </summary>
    [Serializable]
    public class CalibrationResistorEquipmentDetail
    {
        public CalibrationResistorEquipmentDetail()
        {
        }

        public CalibrationResistorEquipmentDetail(int order, double nominalValue, double? certifiedValue,
            string nominalUnitOfMeasure, string certifiedUnitOfMeasure, bool isOptional)
        {
            Order = order;
            NominalValue = nominalValue;
            CertifiedValue = certifiedValue;
            NominalUnitOfMeasure = nominalUnitOfMeasure;
            CertifiedUnitOfMeasure = certifiedUnitOfMeasure;
            IsOptional = isOptional;
        }

        [XmlAttribute] public int Order { get; set; }
        [XmlAttribute] public double NominalValue { get; set; }
        public double? CertifiedValue { get; set; }
        [XmlAttribute] public string NominalUnitOfMeasure { get; set; }
        [XmlAttribute] public string CertifiedUnitOfMeasure { get; set; }
        [XmlAttribute] public bool IsOptional { get; set; }
    }
}

/*
 * Wraps dimensioning box equipment for barcode certificates and adds a flag that separates copied
 * stock equipment from boxes entered by hand. One constructor copies the listed fields from an
 * existing DimensioningBoxEquipment and marks the result not custom. The other builds a custom box
 * from an order and three measurements, and leaves certificate, calibration and uncertainty fields
 * at their defaults.
 */
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using System;
using Dimension = PRIRONOR.Certificates.Common.Models.Dimension;

namespace NorreRo.Barcode.Model
{
    [Serializable]
    public class BarcodeBoxEquipment : DimensioningBoxEquipment
    {
        public bool IsCustom { get; set; }

        /// <summary>
        /// Leaves every member at its default, which includes IsCustom being false.
        /// </summary>
        protected BarcodeBoxEquipment() { }

        public BarcodeBoxEquipment(DimensioningBoxEquipment source)
        {
            Id = source.Id;
            Order = source.Order;
            EquipmentNumber = source.EquipmentNumber;
            CertificateNumber = source.CertificateNumber;
            DateOfIssue = source.DateOfIssue;
            CalibrationDue = source.CalibrationDue;
            Certified = source.Certified;
            UnitOfMeasure = source.UnitOfMeasure;
            Uncertainty = source.Uncertainty;
            ActualDimension = source.ActualDimension;
            NominalDimension = source.NominalDimension;
            Type = source.Type;
            ServiceEquipmentType = source.ServiceEquipmentType;
            IsCustom = false;
        }

        public BarcodeBoxEquipment(int order, double height, double legth, double width, LengthUnit unitOfMeasure)
        {
            Order = order;
            UnitOfMeasure = unitOfMeasure;
            // CreateDimension receives height, width, legth, so width and length sit in a
            // different order here than in this constructor's own parameter list.
            NominalDimension = Dimension.CreateDimension(height, width, legth);
            IsCustom = true;
        }
    }
}

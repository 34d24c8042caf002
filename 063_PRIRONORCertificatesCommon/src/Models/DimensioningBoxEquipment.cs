/*
 * Describes a dimensioning box as equipment with a nominal and an optional actual Dimension, a
 * length unit and an uncertainty. Readers get the box size through GetDimension, which prefers the
 * actual size, falls back to the nominal one and hands out a copy, optionally converted to another
 * unit through LengthConverter. GetSaveableEquipment copies these fields onto the service
 * Equipment built by the base class. RoundDimensionsToRemoveFloatingPoint cleans both stored sizes
 * in place.
 */
using System;

using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.Common.Models
{
  [Serializable]
  public class DimensioningBoxEquipment : EquipmentBase
  {
    public DimensioningBoxEquipment(
      long? id,
      ArmService.EquipmentType serviceEquipmentType,
      string boxId,
      string certificateId,
      DateTime? dateOfIssue,
      DateTime? calibrationDue,
      int order,
      bool certified,
      LengthUnit unitOfMeasure,
      double? uncertainty,
      Dimension nominalDimension,
      Dimension actualDimension)
    {
      this.Id = id;
      this.Order = order;
      this.EquipmentNumber = boxId;
      this.CertificateNumber = certificateId;
      this.DateOfIssue = dateOfIssue;
      this.CalibrationDue = calibrationDue;
      this.Certified = certified;
      this.UnitOfMeasure = unitOfMeasure;
      this.Uncertainty = uncertainty;
      this.ActualDimension = actualDimension;
      this.NominalDimension = nominalDimension;

      // Casts the service type's Id to the local enum, so each Id maps to the enum member with the
      // same number; the service object itself is kept as well.
      this.Type = (PRIRONOR.Certificates.Common.Models.EquipmentType) serviceEquipmentType.Id;
      this.ServiceEquipmentType = serviceEquipmentType;
    }

    protected DimensioningBoxEquipment()
    {
    }

    public Dimension ActualDimension { get; set; }

    public bool Certified { get; set; }

    public long? Id { get; set; }

    public Dimension NominalDimension { get; set; }

    public double? Uncertainty { get; set; }

    public LengthUnit UnitOfMeasure { get; set; }

    /// <summary>
    /// Computed from UnitOfMeasure through GetStringValue; the setter ignores what it is given.
    /// </summary>
    public string UnitOfMeasureCode
    {
      get
      {
        return this.UnitOfMeasure.GetStringValue();
      }

      set
      {
      }
    }

    /// <summary>
    /// Each read returns a fresh copy from GetDimension, and assignments are ignored, so edits to
    /// the result never reach the stored sizes.
    /// </summary>
    public Dimension TestingDimension
    {
      get
      {
        return this.GetDimension();
      }

      set
      {
      }
    }

    /// <summary>
    /// The actual size wins over the nominal one when both are set; the Clone keeps callers from
    /// changing the stored Dimension, and null comes back when neither is set.
    /// </summary>
    public Dimension GetDimension()
    {
      return (this.ActualDimension ?? this.NominalDimension)?.Clone() as Dimension;
    }

    public Dimension GetDimension(string unitOfMeasure)
    {
      var boxDimension = this.GetDimension();

      // Compares the argument with the enum member name from ToString, case-sensitively, not with
      // the code from GetStringValue; a match returns the copy unconverted.
      if (unitOfMeasure.Equals(this.UnitOfMeasure.ToString(), StringComparison.InvariantCulture))
      {
        return boxDimension;
      }

      var height = UnitConversionInstance.LengthConverter.Convert(boxDimension.Height, this.UnitOfMeasure, unitOfMeasure);
      var length = UnitConversionInstance.LengthConverter.Convert(boxDimension.Length, this.UnitOfMeasure, unitOfMeasure);
      var width = UnitConversionInstance.LengthConverter.Convert(boxDimension.Width, this.UnitOfMeasure, unitOfMeasure);

      return Dimension.CreateDimension(height, width, length);
    }
    public override Equipment GetSaveableEquipment()
    {
      var equipment = base.GetSaveableEquipment();
      // A null Id keeps whatever Id the base produced.
      equipment.Id = this.Id ?? equipment.Id;
      equipment.Certified = this.Certified;
      // Stores the unit as its GetStringValue code.
      equipment.UnitOfMeasure = this.UnitOfMeasure.GetStringValue();
      equipment.Uncertainty = this.Uncertainty;
      equipment.NominalDimension = (PRIRONOR.Certificates.Common.ArmService.Dimension)this.NominalDimension;
      equipment.ActualDimension = this.ActualDimension == null ? null : (PRIRONOR.Certificates.Common.ArmService.Dimension)this.ActualDimension;

      return equipment;
    }

    public void RoundDimensionsToRemoveFloatingPoint()
    {
      // Skips absent dimensions.
      this.ActualDimension?.RoundToRemoveFloatingPoint();
      this.NominalDimension?.RoundToRemoveFloatingPoint();
    }
  }
}

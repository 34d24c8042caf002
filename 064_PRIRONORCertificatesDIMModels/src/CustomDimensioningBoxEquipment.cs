/*
 * Creates box equipment entries that carry only a nominal size and a unit. Both factories resolve
 * the unit name to a LengthUnit and tag the equipment as type Other. They pass nulls for id, box
 * id, certificate and dates, set certified to false and give no actual dimension.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.ArmService;
using Dimension = PRIRONOR.Certificates.Common.Models.Dimension;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.DIM.Models
{
    [Serializable]
    public class CustomDimensioningBoxEquipment : DimensioningBoxEquipment
    {
        public CustomDimensioningBoxEquipment()
        {
        }

        public CustomDimensioningBoxEquipment(long? id,
                                              Common.ArmService.EquipmentType serviceEquipmentType,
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
            : base(id, serviceEquipmentType, boxId, certificateId, dateOfIssue, calibrationDue, order, certified, unitOfMeasure, uncertainty, nominalDimension, actualDimension)
        {
        }

        /// <summary>
        /// Neither factory sets this, so it stays false until a caller assigns it.
        /// </summary>
        public bool IsCustomBox { get; set; }

        public static CustomDimensioningBoxEquipment CreateCustomBoxEquipment(int boxOrderNumber, 
                                                                            double? boxDimensionHeight,
                                                                            double? boxDimensionWidth,
                                                                            double? boxDimensionLength,
                                                                            string unitOfMeasure)
        {
            // Finds the enum key whose string value equals unitOfMeasure exactly, using
            // case-sensitive ==. With no match, FirstOrDefault yields default(LengthUnit), the
            // value 0, rather than failing.
            var unit =
                Extensions.GetEnumStringValues(typeof(LengthUnit))
                          .Where(x => x.Value == unitOfMeasure)
                          .Select(x => x.Key)
                          .Cast<LengthUnit>()
                          .FirstOrDefault();

            // A fresh EquipmentType whose Id is the numeric value of the Other member and whose
            // Name is that member's string value.
            var type = new Common.ArmService.EquipmentType()
                       {
                           Id = (long)Common.Models.EquipmentType.Other,
                           Name = Common.Models.EquipmentType.Other.GetStringValue()
                       };

            // Missing sizes become 0, so height null, width 2.5 and length 4 give a nominal
            // dimension of 0 × 2.5 × 4. The order number is kept, while uncertainty and actual
            // dimension stay null.
            return new CustomDimensioningBoxEquipment(null, type, null, null, null, null, boxOrderNumber, false, unit, null, Dimension.CreateDimension(boxDimensionHeight.GetValueOrDefault(), boxDimensionWidth.GetValueOrDefault(), boxDimensionLength.GetValueOrDefault()), null);
        }

        public static CustomDimensioningBoxEquipment CreateEmpty(string unitOfMeasure)
        {
            // Same unit lookup as above, with the same fallback to value 0 when the name is not
            // found.
            var unit =
                Extensions.GetEnumStringValues(typeof(LengthUnit))
                          .Where(x => x.Value == unitOfMeasure)
                          .Select(x => x.Key)
                          .Cast<LengthUnit>()
                          .FirstOrDefault();

            var type = new Common.ArmService.EquipmentType()
                       {
                           Id = (long)Common.Models.EquipmentType.Other,
                           Name = Common.Models.EquipmentType.Other.GetStringValue()
                       };

            // Same setup as a custom box, but with order 0 and an empty nominal dimension, so only
            // the unit carries over.
            return new CustomDimensioningBoxEquipment(null, type, null, null, null, null, 0, false, unit, null, Dimension.CreateEmptyDimension(), null);
        }
    }
}

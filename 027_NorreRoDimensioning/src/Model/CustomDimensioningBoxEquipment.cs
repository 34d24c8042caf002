/*
 * Builds equipment entries for a custom dimensioning box, either from a dimension entered in a
 * view model or as an empty box. Both factories resolve the unit by finding the LengthUnit whose
 * string value equals the given text, and both set the equipment type to id 20 named after the
 * CustomBox value. Only the nominal dimension is filled; the id, box id, certificate id, dates,
 * uncertainty and actual dimension stay null, and the box is never marked certified.
 */
using System;
using System.Linq;
using ISFS.WPF.Core.DataModels;
using NorreRo.Dimensioning.ViewModel;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dimensioning.Model
{
    [Serializable]
    public class CustomDimensioningBoxEquipment : DimensioningBoxEquipment
    {
        public static CustomDimensioningBoxEquipment CreateCustomBoxEquipment(int boxOrderNumber, ExtendedDimensionViewModel boxDimension, string unitOfMeasure)
        {
            // First throws InvalidOperationException when no LengthUnit string value matches
            // unitOfMeasure exactly, so the text must be one of the enum's string values.
            var unit = Extensions.GetEnumStringValues(typeof(LengthUnit))
                .Where(x => x.Value == unitOfMeasure)
                .Select(x => x.Key)
                .Cast<LengthUnit>()
                .First();

            var equipmentType = new PRIRONOR.Certificates.Common.ArmService.EquipmentType
            {
                Id = 20,
                Name = PRIRONOR.Certificates.Common.Models.EquipmentType.CustomBox.GetStringValue()
            };
            // Dimension.CreateDimension takes height, width, length in that order; any missing
            // view-model value becomes 0, so a box with only height 10 entered gives 10, 0, 0.
            return new CustomDimensioningBoxEquipment(
                                                    null, 
                                                    equipmentType,
                                                    null, 
                                                    null, 
                                                    null, 
                                                    null, 
                                                    boxOrderNumber, 
                                                    false, 
                                                    unit, 
                                                    null, 
                                                    Dimension.CreateDimension(boxDimension.Height ?? 0, 
                                                    boxDimension.Width ?? 0, 
                                                    boxDimension.Length ?? 0), 
                                                    null);
        }

        public static CustomDimensioningBoxEquipment CreateEmpty(string unitOfMeasure)
        {
            var unit = Extensions.GetEnumStringValues(typeof(LengthUnit))
                .Where(x => x.Value == unitOfMeasure)
                .Select(x => x.Key)
                .Cast<LengthUnit>()
                .First();

            var equipmentType = new PRIRONOR.Certificates.Common.ArmService.EquipmentType
            {
                Id = 20,
                Name = PRIRONOR.Certificates.Common.Models.EquipmentType.CustomBox.GetStringValue()
            };

            // An empty box gets order 0 and an empty nominal dimension.
            return new CustomDimensioningBoxEquipment(null, equipmentType, null, null, null, null, 0, false, unit, null, Dimension.CreateEmptyDimension(), null);
        }
        
        private CustomDimensioningBoxEquipment()
        {
            
        }

        private CustomDimensioningBoxEquipment(long? id, 
            PRIRONOR.Certificates.Common.ArmService.EquipmentType serviceEquipmentType, 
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
        /// Neither factory sets this flag, so it stays false until assigned.
        /// </summary>
        public bool IsCustomBox { get; set; }
    }
}

/*
 * Chooses the default inspection frequency from the certificate's inspection type and the device's
 * use and capacity. Initial and repair inspections get no default. Other inspections get two years
 * when the device is used only for direct sales to the public and its largest maximum capacity,
 * converted to kilograms, is within 30 kg; otherwise they get one year.
 */
using System;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.ViewModels
{
    internal class InspectionFrequencyPolicy : IInspectionFrequencyPolicy
    {
        private const int MaxDirectSalesToPublicCapacityInKg = 30;

        /// <summary>
        /// Both arguments must be non-null, and InspectionType must have a value, because .Value
        /// throws on an empty nullable.
        /// </summary>
        public InspectionFrequency EvaluatePolicy(IFLVCertificate certificate, DeviceUse deviceUse)
        {
            if (deviceUse == null)
            {
                throw new ArgumentNullException(nameof(deviceUse));
            }

            if (certificate == null)
            {
                throw new ArgumentNullException(nameof(certificate));
            }
            if (certificate.InspectionData.InspectionType.Value == TypeOfInspection.Initial ||
             certificate.InspectionData.InspectionType.Value == TypeOfInspection.Repair)
            {
                return InspectionFrequency.NoDefault;
            }
            else if (IsTwoYearPeriod(certificate, deviceUse))
            {
                return InspectionFrequency.TwoYears;
            }
            else
            {
                return InspectionFrequency.OneYear;
            }
        }

        /// <summary>
        /// True only when Usage equals DirectSalesToPublic exactly.
        /// </summary>
        private static bool OnlyDirectSalesToPublicSelected(DeviceUse du)
        {
            return du.Usage == DeviceUsages.DirectSalesToPublic;
        }

        private static bool IsTwoYearPeriod(IFLVCertificate certificate, DeviceUse deviceUse)
        {
            // Converts the largest maximum capacity from the device's unit to kg, so 30000 g
            // becomes 30 kg and qualifies, while 35 kg does not.
            var convertedWeight = UnitConversionInstance.WeightConverter.Convert(certificate.Device.GetBiggestFromMaxCapacity(), certificate.Device.UnitOfMeasure, WeightUnit.kg);
            if (OnlyDirectSalesToPublicSelected(deviceUse) &&
                    convertedWeight.LessThanOrAlmostEqual(MaxDirectSalesToPublicCapacityInKg) &&
                    certificate.InspectionData.InspectionType.Value != TypeOfInspection.Initial &&
                    certificate.InspectionData.InspectionType.Value != TypeOfInspection.Repair)
            {
                return true;
            }

            return false;
        }
    }
}

/*
 * Fills the weighing-specific part of a certificate's specification from its device. After the
 * base class stores its own data, it copies class, range type, range count and unit of measure,
 * then rebuilds the list of range snapshots.
 */
using System;

namespace PRIRONOR.Certificates.Common.Models
{
    [Serializable]
    public abstract class WeighingCertificate<TC, TD,TSp> : Certificate<TC, TD,TSp>, IWeighingCertificate<TC, TD,TSp>
        where TC : ICertificateCustomer
        where TD : ICertificateWeighingDevice
        where TSp : IWeighingSpecificationData
    {
      
        public override void StoreSpecificationData()
        {
            base.StoreSpecificationData();
            Specification.DeviceClass = Device.Class;
            Specification.DeviceRangeType = Device.InstrumentType;
            Specification.NumberOfRanges = Device.NumberOfRanges;
            Specification.DeviceUnitOfMeasure = Device.UnitOfMeasure;
            // Clearing first keeps repeated calls from appending duplicate ranges.
            Specification.DeviceRanges.Clear();
            foreach (var deviceRange in Device.Ranges.GetNotFilteredItems())
            {
                // Capacity and readability become plain doubles; Verification stays nullable.
                var range = new RangeSpecification
                {
                    Capacity = (double)deviceRange.MaxCapacity,
                    Verification = (double?)deviceRange.Verification,
                    Readability = (double)deviceRange.Readability,
                    Number = deviceRange.Number
                };
                Specification.DeviceRanges.Add(range);
            }
        }




    }

}

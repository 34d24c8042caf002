/*
 * Returns the largest range capacity of a weighing device using LINQ Max over its Ranges; a null
 * device throws ArgumentNullException.
 */
using System;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using System.Linq;

namespace PRIRONOR.Certificates.Shared.Extensions
{
    public static class DtoExtensions
    {
        public static Numeric GetMaxCapacity(
            this WeighingDeviceDto device)
        {
            if (device == null)
                throw new ArgumentNullException(nameof(device));
            return device.Ranges.Max(r => r.Capacity);
        }
    }
}

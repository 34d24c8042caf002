/*
 * One range of a weighing device, numbered by RangeNo, with Capacity, DValue and EValue each held
 * as a DecimalDisplay.
 */
namespace PRIRONOR.Certificates.BTR.Persistence.Models.Device
{
    using PRIRONOR.Certificates.BTR.Persistence.Models.Common;
    using System;

    [Serializable]
    public class WeighingDeviceRangeStorage
    {
        public int RangeNo { get; set; }

        public DecimalDisplay? Capacity { get; set; }
        public DecimalDisplay? DValue { get; set; }
        public DecimalDisplay? EValue { get; set; }
    }
}

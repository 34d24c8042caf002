/*
 * Describes one weighing range by its number, with its capacity, DValue and EValue as decimal
 * display values.
 */
using System;
using PRIRONOR.Certificates.EP.Storage.Models.Common;

namespace PRIRONOR.Certificates.EP.Storage.Models
{
    [Serializable]
    public class WeighingDeviceRange
    {
        public int RangeNo { get; set; }

        public DecimalDisplay Capacity { get; set; }

        public DecimalDisplay DValue { get; set; }

        public DecimalDisplay EValue { get; set; }
    }
}

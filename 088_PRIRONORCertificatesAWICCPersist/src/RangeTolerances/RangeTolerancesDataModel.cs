/*
 * Stores the tolerance that applies to one range of one conveyor, where the range is bounded by
 * division numbers.
 */
using System;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.RangeTolerances
{
    [Serializable]
    public class RangeTolerancesDataModel
    {
        public int ConveyorNumber { get; set; }

        public int RangeNumber { get; set; }
        
        /// <summary>
        /// Decimal rather than int, so a division bound can hold a fractional value.
        /// </summary>
        public decimal MinimumDivisionNumber { get; set; }
        
        /// <summary>
        /// Nullable, unlike the minimum, so a range can be stored without an upper bound.
        /// </summary>
        public decimal? MaximumDivisionNumber { get; set; }
        
        public NumericDataModel? Tolerance { get; set; }
    }
}

/*
 * A reading is a DecimalDisplay extended with an optional range number, a timestamp and an
 * optional percent error.
 */
namespace PRIRONOR.Certificates.BTR.Persistence.Models.Test
{
    using PRIRONOR.Certificates.BTR.Persistence.Models.Common;
    using System;

    [Serializable]
    public class TestReadingStorage : DecimalDisplay
    {
        public int? RangeNo { get; set; }

        public DateTime TimeStamp { get; set; }

        public DecimalDisplay? PercentError { get; set; }
    }
}

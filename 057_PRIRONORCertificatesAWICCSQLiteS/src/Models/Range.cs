/*
 * One weighing range of a conveyor, located by lane, conveyor and range numbers, with capacity,
 * DValue and the optional EValue and HiResD.
 */
using System;
using System.Data.Entity.ModelConfiguration;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Models
{
    public class Range
    {
        public int RangeNo { get; set; }
        public int LaneNo { get; set; }
        public int ConveyorNo { get; set; }
        public decimal Capacity { get; set; }
        public decimal DValue { get; set; }
        public decimal? EValue { get; set; }
        public decimal? HiResD { get; set; }

        public virtual Conveyor Conveyor { get; set; }
    }
}

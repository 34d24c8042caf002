/*
 * One conveyor of a lane, identified by its own and its lane's number and holding its weighing
 * ranges; the constructor gives a new conveyor an empty, non-null Ranges set.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.ModelConfiguration;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Models
{
    public class Conveyor
    {
        public Conveyor()
        {
            Ranges = new HashSet<Range>();
        }

        public int ConveyorNo { get; set; }
        public int LaneNo { get; set; }
        public string InstrType { get; set; }

        public virtual Lane Lane { get; set; }
        public virtual ICollection<Range> Ranges { get; set; }
    }
}

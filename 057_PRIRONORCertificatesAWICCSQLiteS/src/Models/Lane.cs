/*
 * A numbered lane with scale width and length, PEDEntry and PEDExit text fields and its conveyors;
 * the constructor starts Conveyors as an empty, non-null set.
 */
using System.Collections.Generic;
using System.Data.Entity.ModelConfiguration;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Models
{
    public class Lane
    {
        public Lane()
        {
            Conveyors = new HashSet<Conveyor>();
        }

        public int No { get; set; }
        public decimal ScaleWidth { get; set; }
        public decimal ScaleLength { get; set; }
        public string PEDEntry { get; set; }
        public string PEDExit { get; set; }

        public virtual ICollection<Conveyor> Conveyors { get; set; }
    }
}

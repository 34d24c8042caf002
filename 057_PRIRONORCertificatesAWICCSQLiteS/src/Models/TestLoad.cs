/*
 * A test load identified by LoadRefId, with its load value, an optional Cmv and the weights that
 * make it up; WeightUsage starts as an empty set.
 */
using System.Collections.Generic;
using System.Data.Entity.ModelConfiguration;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Models
{
    public class TestLoad
    {
        public TestLoad()
        {
            WeightUsage = new HashSet<WeightUsage>();
        }

        public string LoadRefId { get; set; }
        public decimal Load { get; set; }
        public decimal? Cmv { get; set; }


        public virtual ICollection<WeightUsage> WeightUsage { get; set; }
    }
}

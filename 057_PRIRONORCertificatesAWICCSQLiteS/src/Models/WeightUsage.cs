/*
 * Records that weight WeightNumber of set WSNumber, at its nominal value, is part of the test load
 * LoadRefId.
 */
using System.Data.Entity.ModelConfiguration;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Models
{
    public class WeightUsage
    {
        public string WSNumber { get; set; }
        public decimal Nominal { get; set; }
        public int WeightNumber { get; set; }
        public string LoadRefId { get; set; }

        public virtual TestLoad TestLoad { get; set; }
    }
}

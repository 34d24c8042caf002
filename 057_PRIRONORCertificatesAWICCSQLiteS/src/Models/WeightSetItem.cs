/*
 * One weight of a set, identified by the set's WSNumber and its WeightNumber, with nominal and
 * optional conventional value, unit, uncertainty, tolerance and a flag marking it as a weight
 * basket.
 */
using System.Data.Entity.ModelConfiguration;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Models
{
    public class WeightSetItem
    {
        public string WSNumber { get; set; }
        public int WeightNumber { get; set; }
        public decimal Nominal { get; set; }
        public string Uom { get; set; }
        public decimal? Conventional { get; set; }
        public decimal Uncertainty { get; set; }
        public decimal Tolerance { get; set; }
        public bool IsWeightBasket { get; set; }
        public string Description { get; set; }

        public virtual SelectedWeightSet WeightSet { get; set; }
    }
}

/*
 * One repeatability test on a given lane, conveyor and range, with a test load reference, an
 * AsFound flag, the RangeNumRefId and StdDevNumRefId references and its indications. The
 * constructor starts Indications empty so items can be added at once.
 */
using System.Collections.Generic;
using System.Data.Entity.ModelConfiguration;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Models
{
    public class RepeatabilityTest
    {
        public RepeatabilityTest()
        {
            Indications = new HashSet<RepeatabilityIndication>();
        }

        public string Id { get; set; }
        public string TestLoadRefId { get; set; }
        public int RangeNo { get; set; }
        public int LaneNo { get; set; }
        public int ConveyorNo { get; set; }
        public bool AsFound { get; set; }
        public string RangeNumRefId { get; set; }
        public string StdDevNumRefId { get; set; }

        public virtual ICollection<RepeatabilityIndication> Indications { get; set; }
    }
}

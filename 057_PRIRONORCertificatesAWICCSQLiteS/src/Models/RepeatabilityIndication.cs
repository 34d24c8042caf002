/*
 * A single indication of a repeatability test: a reference to its numeric value, the owning test's
 * id and its position OrderNo.
 */
using System.Data.Entity.ModelConfiguration;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Models
{
    public class RepeatabilityIndication
    {
        public string Id { get; set; }
        public string IndicationNumRefId { get; set; }
        public string RepeatabilityTestId { get; set; }
        public short OrderNo { get; set; }

        public virtual RepeatabilityTest Test { get; set; }
    }
}

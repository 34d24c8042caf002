/*
 * Stored calibration settings for one article: external scale flag, optional target lane and
 * conveyor, and string references to the test load and measured values. The mapper treats a row
 * with either target number null as having no conveyor.
 */
using System.Data.Entity.ModelConfiguration;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Models
{
    public class ArticleCalibration
    {
        public string ArticleId { get; set; }
        public bool ExtScale { get; set; }
        public int? TargetLane { get; set; }
        public int? TargetConveyor { get; set; }
        public string CorrFactorNumRefId { get; set; }
        public string PreWeightNumRefId { get; set; }
        public string TestLoadRefId { get; set; }
        public string StaticReading1NumRefId { get; set; }
        public string StaticReading2NumRefId { get; set; }
        public string DynReading1NumRefId { get; set; }
        public string DynReading2NumRefId { get; set; }
        public string ActValueNumRefId { get; set; }

        public virtual Article Article { get; set; }
    }
}

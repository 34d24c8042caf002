/*
 * Stored article with nominal mass, tare and size as decimals. Id is the key by EF naming
 * convention and is separate from ArticleId; the NumRefId fields are string references, not
 * numbers, and the virtual Calibration lets EF load the calibration record lazily.
 */
using System.Data.Entity.ModelConfiguration;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Models
{
    public class Article
    {
        public string Id { get; set; }
        public string ArticleId { get; set; }
        public string Name { get; set; }
        public decimal NominalMass { get; set; }
        public decimal Tare { get; set; }
        public decimal Length { get; set; }
        public decimal Width { get; set; }
        public decimal Height { get; set; }
        public string SpecifiedBSNumRefId { get; set; }
        public string ThroughputNumRefId { get; set; }
        public string SelectedBSNumRefId { get; set; }
        public string MeasuredBSNumRefId { get; set; }

        public virtual ArticleCalibration Calibration { get; set; }
    }
}

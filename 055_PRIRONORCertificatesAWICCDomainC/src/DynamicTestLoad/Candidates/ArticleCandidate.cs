using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Candidates
{
    /// <summary>
    /// One package (test load) as the technician enters it. OrginalTestLoadId names the stored package an edit
    /// started from, so that a changed id still finds it.
    /// </summary>
    public class ArticleCandidate
    {
        public string TestLoadId { get; set; }
        public string OrginalTestLoadId { get; set; }
        public string Name { get; set; }
        public decimal? NominalNetWeight { get; set; }
        public decimal? NominalGrossweight { get; set; }
        public decimal? NominalTareWeight { get; set; }
        public bool RequiresEccentricityCalibration { get; set; }
        public decimal? TargetThroughput { get; set; }
        public decimal? Speed { get; set; }
        public decimal? CorrectionFactor { get; set; }
        public decimal? Length { get; set; }
        public decimal? Width { get; set; }
        public decimal? Height { get; set; }
        public byte[] ImageBytes { get; set; }
        public decimal? PercentOfDeviceCapacity { get; set; }
        /// <summary> Numbers of the conveyors the package runs on. </summary>
        public IEnumerable<int> Conveyors { get; set; }
        public string NonMeasurableSpeedUnit { get; set; }
    }
}

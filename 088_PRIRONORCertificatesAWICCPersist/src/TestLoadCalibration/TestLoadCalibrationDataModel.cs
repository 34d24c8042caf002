/*
 * Holds one test-load calibration for an article on a conveyor. It keeps the current and original
 * nominal weight, the indications and reference results, and progress flags. It also copies the
 * device unit and ranges so the stored indications can be interpreted later.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Device;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.TestLoadCalibration
{
    [Serializable]
    public sealed class TestLoadCalibrationDataModel
    {
        public string? ArticleId { get; set; }
        
        /// <summary>
        /// The nominal weight currently in use; OriginalNominalWeight keeps the first value if this
        /// one is changed.
        /// </summary>
        public AwiccTestLoadDataModel? NominalWeight { get; set; }

        public AwiccTestLoadDataModel? OriginalNominalWeight { get; set; }

        public IReadOnlyCollection<TestLoadCalibrationIndicationDataModel>? Indications { get; set; }
        public TestLoadCalibrationResultsDataModel? Results { get; set; }
        
        public DateTimeOffset? CompletedTimestamp { get; set; }
        public bool Completed { get; set; }
        public bool TestSentToAWI { get; set; }
        public bool TestResultsCollected { get; set; }
        public string? IndicationCollectMethod { get; set; }
        /// <summary>
        /// Identifies which conveyor the calibration ran on.
        /// </summary>
        public int ConveyorNumber { get; set; }

        /// <summary>
        /// The device descriptor the indications are rounded with: its unit, ranges and whether they are the control instrument's.
        /// </summary>
        public string? UnitOfMeasure { get; set; }
        /// <summary>
        /// Ranges stored together with UnitOfMeasure, as described above.
        /// </summary>
        public IReadOnlyCollection<RangeDataModel>? Ranges { get; set; }
        public bool UseNAWI { get; set; }
    }
}

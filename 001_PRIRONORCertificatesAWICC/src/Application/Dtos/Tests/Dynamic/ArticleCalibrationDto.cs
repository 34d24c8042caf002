using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Dynamic
{
    /// <summary>
    /// Transfer object for one article calibration. UseExternalScaleForCalibration and TestLoad are
    /// filled by DynamicArticlesMapProfile rather than copied by matching name.
    /// </summary>
    public class ArticleCalibrationDto
    {
        /// <summary>
        /// Whether the external scale is used for calibration or not
        /// </summary>
        public bool UseExternalScaleForCalibration { get; set; }

        /// <summary>
        /// The conveyor which is being used for calibration
        /// </summary>
        public ConveyorId TargetConveyorId { get; set; }

        /// <summary>
        /// The weight correction factor
        /// </summary>
        public Numeric? CorrectionFactor { get; set; }

        /// <summary>
        /// The pre-weight
        /// </summary>
        public Numeric? PreWeight { get; set; }

        /// <summary>
        /// Flag shown alongside PreWeight. Nothing here enforces it, so setting PreWeight while
        /// this is true is not blocked.
        /// </summary>
        public bool PreWeightLocked { get; set; }

        public TestLoadDto TestLoad { get; set; }

        /// <summary>
        /// The readings and ActualValue are nullable, so a reading not yet taken stays null rather
        /// than zero.
        /// </summary>
        public Numeric? StaticReading1 { get; set; }
        public Numeric? StaticReading2 { get; set; }
        public Numeric? DynamicReading1 { get; set; }
        public Numeric? DynamicReading2 { get; set; }
        public Numeric? ActualValue { get; set; }

        public bool Calibrated { get; set; }

        /// <summary>
        /// A public parameterless constructor lets AutoMapper create this type before filling its
        /// members.
        /// </summary>
        public ArticleCalibrationDto()
        {
        }
    }
}

using System;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.PCC.Models
{
    /// <summary>
    /// The closing confirmation: the calibration's result, the next calibration date and comments.
    /// </summary>
    [Serializable]
    public class ConfirmationData
    {
        public IndicationResult CalibrationResult { get; set; }

        public DateTime? NextCalibration { get; set; }

        public string Comments { get; set; }
    }
}

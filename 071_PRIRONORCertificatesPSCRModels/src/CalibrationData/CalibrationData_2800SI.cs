/*
 * Holds calibration results for another analyzer model in two groups, slope and a 250 ppb
 * standard-solution concentration. Each group is a limit-range string, a measured value and a
 * tolerance result. It derives from CalibrationDataBase for base-typed storage and XML
 * serialization.
 */
using System;
using System.Diagnostics;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.PSCR.Models.CalibrationData
{
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class CalibrationData_2800SI : CalibrationDataBase
    {
        public CalibrationData_2800SI()
        {  }
    
        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();
    
        public string SlopeLimitRange { get; set; }
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay SlopeValue { get; set; } = new DecimalNumberDisplay();
        public IndicationResult SlopeToleranceResult { get; set; }
    
        /// <summary>
        /// The concentration group keeps the same range, value and result layout as the slope
        /// group.
        /// </summary>
        public string StandardSolutionConcentrationFor250ppbLimitRange { get; set; }
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay StandardSolutionConcentrationAnalyzerValueFor250ppb { get; set; } = new DecimalNumberDisplay();
        public IndicationResult StandardSolutionConcentrationFor250ppbResult { get; set; }
    }
}

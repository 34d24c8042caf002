/*
 * The NAWI control instrument pre-test: its setup, readings and results, together with completion
 * and calibration flags and the collect method as text.
 */
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.NAWIControlInstrument
{
    public sealed class NAWIControlInstrumentPreTestDataModel
    {
        public NAWIControlInstrumentPreTestSetupDataModel Setup { get; set; }

        public NAWIControlInstrumentExecutionDataModel Execution { get; set; }

        public NAWIControlInstrumentResultsDataModel Results { get; set; }

        public bool Completed { get; set; }

        public bool IsCalibrated { get; set; }

        /// <summary>
        /// Free text, while method selection uses an enum for the same setting.
        /// </summary>
        public string IndicationCollectMethod { get; set; }
    }
}

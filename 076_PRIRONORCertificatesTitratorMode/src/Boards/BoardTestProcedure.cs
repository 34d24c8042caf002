using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Titrator.Models
{
    /// <summary>
    /// The sensor input tests of one board position; a test that is off stays null. The board's
    /// result is the worst result of its tests.
    /// </summary>
    [Serializable]
    public class BoardTestProcedure
    {
        public int BoardPosition { get; set; }

        public BaseBoardDetails TestedBoardDetails { get; set; }

        public bool ConductivitySensorInputTestEnabled { get; set; }
        public bool PhSensorInputTestEnabled { get; set; }
        public bool PolarizedVoltameterSensorTestEnabled { get; set; }
        public bool PolarizedAmperometricSensorTestEnabled { get; set; }
        public bool Pt1000TemperatureTestEnabled { get; set; }
        public bool NtcTemperatureTestEnabled { get; set; }
        public bool GeneratorCurrentTestEnabled { get; set; }

        public TestProcedure<TestPoint> ConductivityTest { get; set; }
        public PhSensorInputTestProcedure PhSensorTest { get; set; }
        public SensorInputTestProcedure PolarizedVoltametricSensorInputTest { get; set; }
        public SensorInputTestProcedure PolarizedAmperometricSensorInputTest { get; set; }
        public TestProcedure<TestPoint> Pt1000TemperatureTest { get; set; }
        public TestProcedure<TestPoint> NtcTemperatureTest { get; set; }
        public GeneratorCurrentTestProcedure GeneratorCurrentTest { get; set; }

        public IndicationResult BoardProcedureAsFoundResult
        {
            get { return Worst(x => x.ProcedureOvarallAsFoundResult); }
            set { }
        }

        public IndicationResult BoardProcedureAsLeftResult
        {
            get { return Worst(x => x.ProcedureOvarallAsLeftResult); }
            set { }
        }

        public IndicationResult BoardOverallResult
        {
            get { return Worst(x => x.ProcedureOverallResult); }
            set { }
        }

        private IEnumerable<TestProcedure<TestPoint>> PerformedTests()
        {
            return new[] { ConductivityTest, PhSensorTest, PolarizedVoltametricSensorInputTest, PolarizedAmperometricSensorInputTest,
                           Pt1000TemperatureTest, NtcTemperatureTest, GeneratorCurrentTest }
                .Where(x => x != null && x.TestPerformed);
        }

        private IndicationResult Worst(Func<TestProcedure<TestPoint>, IndicationResult> result)
        {
            var tests = PerformedTests().ToList();
            return tests.Any() ? (IndicationResult)tests.Max(x => (int)result(x)) : IndicationResult.Na;
        }
    }
}

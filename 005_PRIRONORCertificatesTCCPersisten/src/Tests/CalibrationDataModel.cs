/*
 * Base for the burette-drive, coulometer-board and D-Sens calibration records. It holds the stage,
 * state, run options, finish time and result that they share. The enum fields are written as
 * member names, and FinishDate stays null until it is set.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Tests
{
    /// <summary>
    /// This class contains the test data of any Devices under Test.
    /// </summary>
    public abstract class CalibrationDataModel
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public TestStageDataModel Stage { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public TestStateDataModel State { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public TestRunOptionsDataModel RunOptions { get; set; }

        public Nullable<DateTimeOffset> FinishDate { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public TestResultDataModel TestResult { get; set; }
    }
}

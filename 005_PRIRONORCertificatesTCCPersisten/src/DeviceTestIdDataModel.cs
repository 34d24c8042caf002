using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIRONOR.Certificates.TCC.Persistence.Models
{
    /// <summary>
    /// This class contains the generic properties identifying each test per device per test stage and run.
    /// </summary>
    public sealed class DeviceTestIdDataModel
    {
        /// <summary>
        /// Identifies one test by component, stage and run options; the same key shape appears in
        /// the screen time log.
        /// </summary>
        public Guid ComponentId { get; set; }

        /// <summary>
        /// Written as the enum member name, so renaming a member changes the stored JSON.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public Tests.TestStageDataModel Stage { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public Tests.TestRunOptionsDataModel RunOptions { get; set; }
    }
}

using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using PRIRONOR.Certificates.TCC.Persistence.Models.Tests;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Audit
{
    /// <summary>
    /// This class represents the setup used to run a each test
    /// </summary>
    public class AuditTestSetup
    {
        /// <summary>
        /// Holds the component's Guid, even though the name says DeviceId.
        /// </summary>
        public Guid DeviceId { get; set; }

        /// <summary>
        /// Written as the enum member name, so renaming a member changes the stored JSON.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public TestStageDataModel TestStage { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public TestRunOptionsDataModel RunOptions { get; set; }
    }
}

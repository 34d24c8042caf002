using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Devices
{
    /// <summary>
    /// This class contains all the generic properties identifying a Component Type in a test session.
    /// </summary>
    public abstract class ComponentDataModel
    {
        /// <summary>
        /// Key that ties test IDs, screen logs and calibration info back to this component.
        /// </summary>
        public Guid ComponentId { get; set; }

        /// <summary>
        /// Written as the enum member name, so renaming a member changes the stored JSON.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public ComponentTypeDataModel ComponentType { get; set; }

        public string SerialNumber { get; set; }

        public string SoftwareVersion { get; set; }
    }
}

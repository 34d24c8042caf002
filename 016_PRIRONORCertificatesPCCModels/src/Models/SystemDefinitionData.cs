using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.PCC.Models.SystemPart;

namespace PRIRONOR.Certificates.PCC.Models
{
    /// <summary>
    /// The system under test: where its sensor sits, the graduated cylinder used and its parts.
    /// </summary>
    [Serializable]
    public class SystemDefinitionData
    {
        public string SensorLocation { get; set; }

        public string GraduatedCylinder { get; set; }

        public string Other { get; set; }

        public List<SystemPartInfoBase> SystemParts { get; set; } = new List<SystemPartInfoBase>();
    }
}

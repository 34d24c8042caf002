using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.PCC.Models.SystemPart;

namespace PRIRONOR.Certificates.PCC.Models
{
    /// <summary>
    /// The reference equipment used for the calibration, with the screen's comments.
    /// </summary>
    [Serializable]
    public class ReferenceData
    {
        public List<SystemPartInfoBase> SystemParts { get; set; } = new List<SystemPartInfoBase>();

        public string Comments { get; set; }
    }
}

/*
 * One repeatability run: its tests and a list of integer screen ids, each written as a
 * RepeatabilityScreenId element. The constructor starts both lists empty.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.FLV.Models
{
    [System.Serializable]
    public class RepeatabilityRun
    {
        public RepeatabilityRun()
        {
            this.Tests = new List<RepeatabilityTest>();
            this.RepeatabilityScreenIds = new List<int>();
        }

        [XmlArray("RepeatabilityTests")]
        public List<RepeatabilityTest> Tests { get; set; }

        [XmlArrayItem("RepeatabilityScreenId")]
        public List<int> RepeatabilityScreenIds { get; set; }
    }
}

/*
 * Wraps one repeatability test with its test point count and the ids of the screens it used; the
 * constructor creates both so neither starts null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NorreRo.CLV.Models
{
    public class RepeatabilityRun
    {
        public RepeatabilityRun()
        {
            Test = new RepeatabilityTest();
            RepeatabilityScreenIds = new List<int>();

        }

        [XmlArrayItem("RepeatabilityScreenId")]
        public List<int> RepeatabilityScreenIds { get; set; }
        public int TestPoints { get; set; }
        [XmlElement("RepeatabilityTest")]
        public RepeatabilityTest Test { get; set; }
    }
}

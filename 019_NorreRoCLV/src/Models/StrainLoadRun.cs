/*
 * Wraps one strain load test with its test point count and screen ids; the constructor creates
 * both so neither is null on a new run.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NorreRo.CLV.Models
{
    public class StrainLoadRun
    {
        public StrainLoadRun()
        {
            Test = new StrainLoadTest();
            StrainLoadScreenIds = new List<int>();
        }

        [XmlArrayItem("StrainLoadScreenId")]
        public List<int> StrainLoadScreenIds { get; set; }
        public int TestPoints { get; set; }
        [XmlElement("StrainLoadTest")]
        public StrainLoadTest Test { get; set; }
    }
}

/*
 * Holds the repeatability test-point count and the test itself. The constructor creates an empty
 * test, so a new run starts with one.
 */
using System;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.ALROLIA.Models.Repeatability
{
    [Serializable]
    public class RepeatabilityRun
    {
        public RepeatabilityRun()
        {
            Test = new RepeatabilityTest();
        }

        public int TestPoints { get; set; }

        [XmlElement("RepeatabilityTest")]
        public RepeatabilityTest Test { get; set; }
    }
}

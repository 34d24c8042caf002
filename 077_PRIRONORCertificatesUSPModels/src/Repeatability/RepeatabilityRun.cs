/*
 * Keeps the as-found and as-left repeatability tests in two lists. Both are created empty and
 * written to XML as RepeatabilityAsFoundTests and RepeatabilityAsLeftTests.
 * UspCertificate.ResetTests clears both lists in place rather than replacing them.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.USP.Models.Repeatability
{
    public class RepeatabilityRun
    {
        public RepeatabilityRun()
        {
            AsFoundTests = new List<RepeatabilityTest>();
            AsLeftTests = new List<RepeatabilityTest>();
        }

        [XmlArray("RepeatabilityAsFoundTests")]
        public List<RepeatabilityTest> AsFoundTests { get; set; }

        [XmlArray("RepeatabilityAsLeftTests")]
        public List<RepeatabilityTest> AsLeftTests { get; set; }
    }
}

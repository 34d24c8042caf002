/*
 * Pairs the as-found and as-left repeatability readings for one test point, giving each a distinct
 * XML element name.
 */
using System;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.ALROLIA.Models.Repeatability
{
    [Serializable]
    public class RepeatabilityReadingPosition
    {
        public int TestPoint { get; set; }

        [XmlElement("RepeatabilityReadingAsFoundReading")]
        public RepeatabilityReading AsFound { get; set; }

        [XmlElement("RepeatabilityReadingAsLeftReading")]
        public RepeatabilityReading AsLeft { get; set; }
    }
}

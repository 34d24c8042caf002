/*
 * Holds the six eccentricity readings of one numbered position: near, mid and far, each for the
 * as-found and the as-left pass.
 */
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.ALROLIA.Models.Eccentricity
{
    [System.Serializable()]
    public class EccentricityPosition
    {
        public int PositionNumber { get; set; }
        /// <summary>
        /// These XmlElement names fix the serialized element names, so renaming a property leaves
        /// stored XML unchanged while changing one of these strings does not.
        /// </summary>
        [XmlElement("EccentricityNearReadingAsFound")]
        public EccentricityReading NearAsFound { get; set; }
        [XmlElement("EccentricityMidReadingAsFound")]
        public EccentricityReading MidAsFound { get; set; }
        [XmlElement("EccentricityFarReadingAsFound")]
        public EccentricityReading FarAsFound { get; set; }   
        [XmlElement("EccentricityNearReadingAsLeft")]
        public EccentricityReading NearAsLeft { get; set; }
        [XmlElement("EccentricityMidReadingAsLeft")]
        public EccentricityReading MidAsLeft { get; set; }
        [XmlElement("EccentricityFarReadingAsLeft")]
        public EccentricityReading FarAsLeft { get; set; }
    }
}

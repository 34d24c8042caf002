/*
 * Groups the six readings taken at one numbered eccentricity position: near, mid and far, each
 * recorded both as found and as left.
 */
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.VSC.Models.Eccentricity
{
    public class EccentricityPosition
    {
        public int PositionNumber { get; set; }

        /// <summary>
        /// The XmlElement names, not the property names, appear in the XML. Renaming a property
        /// keeps the format, but changing one of these strings stops existing data from being read
        /// into it.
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

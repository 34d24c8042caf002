/*
 * Pairs the as-found and as-left eccentricity points for one test point; both start null and are
 * written to XML as EccentricityAsFound and EccentricityAsLeft.
 */
using PRIRONOR.Certificates.USP.Models.Eccentricity;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.USP.Models
{
    public class EccentricityReading
    {
        [XmlElement("EccentricityAsFound")]
        public EccentricityReadingPoint AsFound { get; set; }

        [XmlElement("EccentricityAsLeft")]
        public EccentricityReadingPoint AsLeft { get; set; }

        public int TestPoint { get; set; }
    }
}

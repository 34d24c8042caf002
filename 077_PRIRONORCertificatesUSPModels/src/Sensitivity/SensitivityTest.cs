/*
 * One sensitivity test: test load, Cmv and tolerance, all created by the constructor, plus
 * as-found and as-left points that start null. ResetTests nulls only the two points, so load, Cmv
 * and tolerance survive a reset, and StoreSpecificationData stores TestLoad as the sensitivity
 * specification.
 */
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.USP.Models.Sensitivity
{
    public class SensitivityTest 
    {
        public SensitivityTest()
        {
            TestLoad = new NumberDisplay();
            Cmv = new NumberDisplay();
            Tolerance = new NumberDisplay();
        }

        public NumberDisplay TestLoad { get; set; }

        public NumberDisplay Cmv { get; set; }

        public NumberDisplay Tolerance { get; set; }

        [XmlElement("SensitivityAsFound")]
        public SensitivityReadingPoint AsFound { get; set; }

        [XmlElement("SensitivityAsLeft")]
        public SensitivityReadingPoint AsLeft { get; set; }
    }
}

/*
 * One error-of-indication test point, with its tare, test load, Cmv, tolerance and as-found and
 * as-left results. StoreSpecificationData copies each reading's Tare and TestLoad into the
 * specification, and SaveSummaryInformation may take the last reading's tolerance results as the
 * sensitivity result.
 */
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.USP.Models.ErrorOfIndication
{
    public class ErrorOfIndicationReading
    {
        /// <summary>
        /// Only TestLoad and Cmv are created here, so Tare, Tolerance and both points start null.
        /// </summary>
        public ErrorOfIndicationReading()
        {
            TestLoad = new NumberDisplay();
            Cmv = new NumberDisplay();
        }

        public int TestPoint { get; set; }
        public NumberDisplay Tare { get; set; }
        public NumberDisplay TestLoad { get; set; }
        public NumberDisplay Cmv { get; set; }
        public NumberDisplay Tolerance { get; set; }

        [XmlElement("ErrorOfIndicationAsFound")]
        public ErrorOfIndicationReadingPoint AsFound { get; set; }

        [XmlElement("ErrorOfIndicationAsLeft")]
        public ErrorOfIndicationReadingPoint AsLeft { get; set; }
    }
}

/*
 * Groups the error-of-indication readings with the overall as-found and as-left tolerance results.
 * Readings starts as an empty list and is written to XML as ErrorOfIndicationReadings;
 * SaveSummaryInformation copies the two results into AccuracySummary.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.USP.Models.ErrorOfIndication
{
    public class ErrorOfIndicationTest
    {
        public ErrorOfIndicationTest()
        {
            Readings = new List<ErrorOfIndicationReading>();
        }

        public int Order { get; set; }

        [XmlArray("ErrorOfIndicationReadings")]
        public List<ErrorOfIndicationReading> Readings { get; set; }

        public IndicationResult AsFoundToleranceResult { get; set; }

        public IndicationResult AsLeftToleranceResult { get; set; }
    }
}

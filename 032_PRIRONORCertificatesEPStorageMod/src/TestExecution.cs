/*
 * Groups one set of test results under a calibration date: a prior adjustment and the
 * eccentricity, linearity, sensitivity and repeatability tests. As TestsDetails shows, a
 * certificate holds one such set as found and one as left. The date reaches XML through a string
 * proxy that writes round-trip text and parses it with the invariant culture.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml.Serialization;
using PRIRONOR.Certificates.EP.Storage.Models.Common;

namespace PRIRONOR.Certificates.EP.Storage.Models
{
    [Serializable]
    public class TestExecution
    {
        [XmlElement("CalibDate")]
        public string CalibDateForXml
        {
            get => CalibDate.ToString("o");
            set => CalibDate = DateTimeOffset.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Hidden from XmlSerializer because CalibDateForXml already carries this value.
        /// </summary>
        [XmlIgnore]
        public DateTimeOffset CalibDate { get; set; }

        public SensitivityAdjustment PriorAdjustment { get; set; }

        public EccentricityTest Eccentricity { get; set; }

        public LinearityTest Linearity { get; set; }

        /// <summary>
        /// Uses the same model as Linearity, so its points are LinearityTestPoint objects.
        /// </summary>
        public LinearityTest Sensitivity { get; set; }

        /// <summary>
        /// Holds any number of repeatability tests and starts empty.
        /// </summary>
        public Collection<RepeatabilityTest> Repeatability { get; init; } = new();
    }
}

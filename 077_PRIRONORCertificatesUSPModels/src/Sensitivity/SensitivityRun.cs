/*
 * Holds the sensitivity test; the constructor creates it, so ResetTests and SaveSummaryInformation
 * reach it without a null check.
 */
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.USP.Models.Sensitivity
{
    public class SensitivityRun
    {
        public SensitivityRun()
        {
            SensitivityTest = new SensitivityTest();
        }

        [XmlElement("SensitivityTest")]
        public SensitivityTest SensitivityTest { get; set; }
    }
}

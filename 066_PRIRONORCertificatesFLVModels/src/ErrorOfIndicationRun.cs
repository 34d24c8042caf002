/*
 * Groups error-of-indication tests into one run with run-level Repeatability and RoundingErrorMax
 * values; the constructor starts Tests, serialized under ErrorOfIndicationTests, as an empty list.
 */
using PRIRONOR.Certificates.Common.Models;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.FLV.Models {
    [Serializable]
    [XmlRoot("ErrorOfIndicationRun")]
    public class ErrorOfIndicationRun {
        public ErrorOfIndicationRun() {
            this.Tests = new List<ErrorOfIndicationTest>();
        }
        public NumberDisplay Repeatability { get; set; }

        public NumberDisplay RoundingErrorMax { get; set; }

        [XmlArray("ErrorOfIndicationTests")]
        public List<ErrorOfIndicationTest> Tests { get; set; }


    }
}

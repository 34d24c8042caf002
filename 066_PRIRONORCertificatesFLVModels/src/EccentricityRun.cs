/*
 * Holds one eccentricity run: its tests, serialized under EccentricityTests, and a single
 * run-level uncertainty.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.FLV.Models
{
    [Serializable]
    [XmlRoot("EccentricityRun")]
    public class EccentricityRun
    {
        public EccentricityRun()
        {
            // A new run starts with an empty list, so it holds zero tests rather than null.
            this.Tests = new List<EccentricityTest>();
        }

        [XmlArray("EccentricityTests")]
        public List<EccentricityTest> Tests { get; set; }

        public NumberDisplay Uncertainty { get; set; }

    }
}

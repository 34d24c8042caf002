/*
 * Describes one eccentricity test: method, applied weight, MPE, point count, the readings and an
 * overall result. The constructor gives an empty readings list, and Clear resets every property so
 * the test can be reused.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.FLV.Models
{
    [XmlRoot("EccentricityTest")]
    [Serializable]
    public class EccentricityTest
    {
        public EccentricityTest()
        {
            this.Readings = new List<EccentricityReading>();
        }

        public FlvTestMethod? Method { get; set; }

        public NumberDisplay WeightApplied { get; set; }
        public NumberDisplay MPE { get; set; }

        public int NumOfPoints { get; set; }

        [XmlArray("EccentricityReadings")]
        public List<EccentricityReading> Readings { get; set; }

        public IndicationResult? Result { get; set; }
        public int? NumberOfPerformedTests { get; set; }

        /// <summary>
        /// Readings becomes null here, not empty, so code that adds readings after Clear must
        /// assign a new list first; NumOfPoints, a plain int, drops to 0.
        /// </summary>
        public void Clear() {
            Method = null;
            WeightApplied = null;
            MPE = null;
            NumOfPoints = 0;
            Readings = null;
            Result = null;
            NumberOfPerformedTests = null;

        }
    }
}

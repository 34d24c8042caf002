/*
 * Holds the settings and results of one eccentricity test as a serializable model. The constructor
 * creates the readings list, test load and Cmv up front so they start non-null, while the
 * tolerance, deviation values and results stay null until assigned.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.USP.Models.Eccentricity
{
    public class EccentricityTest
    {
        public EccentricityTest()
        { 
            Readings = new List<EccentricityReading>();
            TestLoad = new NumberDisplay();
            Cmv = new NumberDisplay();
        }
        public string PlatterShape { get; set; }
        public int Order { get; set; }
        public NumberDisplay TestLoad { get; set; }
        public NumberDisplay Cmv { get; set; }
        public bool UsesTare { get; set; }
        /// <summary>
        /// Unlike TestLoad and Cmv, this is not created by the constructor and starts null.
        /// </summary>
        public NumberDisplay Tolerance { get; set; }
        /// <summary>
        /// Serializes the readings list under an element named EccentricityReadings instead of the
        /// property name.
        /// </summary>
        [XmlArray("EccentricityReadings")]
        public List<EccentricityReading> Readings { get; set; }
        public NumberDisplay AsFoundMaxDeviation { get; set; }
        public IndicationResult AsFoundDeviationResult { get; set; }
        public NumberDisplay AsLeftMaxDeviation { get; set; }
        public IndicationResult AsLeftDeviationResult { get; set; }
    }
}

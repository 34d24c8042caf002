/*
 * Groups a run's eccentricity tests, reports whether any test used non-calibrated weights, and
 * passes the GWP as-found/as-left copy on to each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.ACC.Models
{
    [Serializable]
    public class EccentricityRun
    {
        public EccentricityRun() { Tests = new List<EccentricityTest>(); }

        [XmlArray("EccentricityTests")]
        public List<EccentricityTest> Tests { get; set; }

        public bool AnyNonCalibratedWeightUsed
        {
            // A null NonCalibratedWeightsUsed counts as false, and a run with no tests gives
            // false.
            get { return this.Tests.Any(x => x.NonCalibratedWeightsUsed.GetValueOrDefault()); }
            set {} // no setter, just so the calculator does not complain about nulls
        }

        public void CopyAsFoundAndAsLeftTestResultsForGwp()
        {
            foreach (EccentricityTest item in this.Tests) {
                // The call is virtual, so tests of derived types also run their own extra copying.
                item.CopyAsFoundAndAsLeftTestResultsForGwp();
            }
        }
    }

}

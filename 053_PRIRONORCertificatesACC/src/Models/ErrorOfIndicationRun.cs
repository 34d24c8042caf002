using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.ACC.Models
{
    [Serializable]
    // https://msdn.microsoft.com/en-au/library/3yw0w4ad.aspx
    // You cannot serialize the readonly fields. 
    // (I know this is a property but I need to do it so I can save the run, thus the class)
    public class ErrorOfIndicationRun
    {
        public ErrorOfIndicationRun() { Tests = new List<ErrorOfIndicationTest>(); }

        [XmlArray("ErrorOfIndicationTests")]
        public List<ErrorOfIndicationTest> Tests { get; set; }

        public bool             AnyKFactorReplaced     { get; set; }

        public IndicationResult AsFoundToleranceResult
        {
            get
            {
                List<ToleranceErrorOfIndicationReadingPoint> asFoundReadingTests =
                     (from x in Tests.SelectMany(x => x.Readings)
                        select x.AsFound as ToleranceErrorOfIndicationReadingPoint).Where(x => x != null).ToList();
                // When there are no tests or no tolerance readings, the result is NA.
                if (!asFoundReadingTests.Any()) return IndicationResult.Na;
                // Returns the reading result with the highest underlying integer value. The
                // meaning of this depends on how the IndicationResult members are ordered.
                return (IndicationResult) asFoundReadingTests.Max(x => (int)x.ToleranceResult);
            }

            // The setter exists only so the computed value is serialized. Assigned values are
            // ignored.
            set {} // no setter, just so the calculator does not complain about nulls
        }
        /// <summary>
        /// Runs the as-found/as-left copy for each test in the run.
        /// </summary>
        public void CopyAsFoundAndAsLeftTestResultsForGwp()
        {
            foreach (ErrorOfIndicationTest item in this.Tests) {
                item.CopyAsFoundAndAsLeftTestResultsForGwp();
            }
        }
    }
}

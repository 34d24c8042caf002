/*
 * Holds a customer's tolerance limits for one annex: an optional eccentricity tolerance plus lists
 * of error-of-indication, repeatability and temperature points, each pairing a test load with a
 * tolerance. The Show flags are recomputed from those lists on every read, so they follow the
 * current points, and any value assigned to them is dropped. AnyToleranceEntered combines the
 * section flags. Clone rebuilds each list with new point objects. The temperature lookups pick the
 * nth point whose test load matches a given value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.ACC.Models
{
    [Serializable]
    // https://msdn.microsoft.com/en-us/library/182eeyhh.aspx
    // only one costumer tolerance per annex
    public class
        CustomerToleranceAnnexConfiguration : ICloneable
    {
        public CustomerToleranceAnnexConfiguration()
        {
            // The lists start empty so the Show getters count zero points and report false, rather
            // than failing on a null list.
            ErrorOfIndicationPoints = new List<CustomerToleranceErrorOfIndicationPoint>();
            RepeatabilityPoints     = new List<CustomerToleranceRepeatabilityPoint>();
            TemperaturePoints       = new List<CustomerTemperatureTolerancePoint>();
        }

        public NumberDisplay                                          EccentricityTolerance  { get; set; }
        public List<CustomerToleranceErrorOfIndicationPoint>          ErrorOfIndicationPoints { get; set; }
        public List<CustomerToleranceRepeatabilityPoint>              RepeatabilityPoints     { get; set; }
        public List<CustomerTemperatureTolerancePoint>                TemperaturePoints       { get; set; }
        /// <summary>
        /// The empty setter makes this a read/write property, which XmlSerializer requires before
        /// it writes the value out. On reading back, the stored value is discarded and the getter
        /// recomputes it from EccentricityTolerance.
        /// </summary>
        public bool                                                   ShowEccentricityTolerance           {
            get { return this.EccentricityTolerance !=  null && this.EccentricityTolerance.Actual.HasValue; }
            set {} // just here because the calculator is funny
        }

        public bool      ShowErrorOfIndicationTolerance      {
            // True when at least one point has a non-null Tolerance whose HasValue() is true; an
            // empty list gives false.
            get { return this.ErrorOfIndicationPoints.Count( x => x.Tolerance != null && x.Tolerance.HasValue()) > 0; }
            set {} // just here because the calculator is funny
        }

        public bool ShowRepeatabilityTolerance {
            get { return this.RepeatabilityPoints.Count(x => x.Tolerance != null && x.Tolerance.HasValue()) > 0; }
            set {} // just here because the calculator is funny
        }

        /// <summary>
        /// Repeatability tests 1 to 4 map to the repeatability points at indexes 0 to 3, in list
        /// order.
        /// </summary>
        public bool ShowRepeatabilityTest1Tolerance {
            get { return GetShowRepeatabilityTestForIndex(0); }
            set {} // just here because the calculator is funny
        }
        public bool ShowRepeatabilityTest2Tolerance {
            get { return GetShowRepeatabilityTestForIndex(1); }
            set {} // just here because the calculator is funny
        }
        public bool ShowRepeatabilityTest3Tolerance {
            get { return GetShowRepeatabilityTestForIndex(2); }
            set {} // just here because the calculator is funny
        }
        public bool ShowRepeatabilityTest4Tolerance {
            get { return GetShowRepeatabilityTestForIndex(3); }
            set {} // just here because the calculator is funny
        }
        public bool ShowTemperatureTolerance        {
            get { return this.TemperaturePoints.Count(x => x.Tolerance != null && x.Tolerance.HasValue()) > 0; }
            set {} // just here because the calculator is funny
        }

                /// <summary>
                /// True as soon as any one section has a tolerance. The per-test repeatability
                /// flags add nothing here, since any of them being true already makes
                /// ShowRepeatabilityTolerance true.
                /// </summary>
                public bool AnyToleranceEntered {
            get {
                return ShowEccentricityTolerance
                   ||  ShowErrorOfIndicationTolerance
                   ||  ShowRepeatabilityTolerance
                   ||  ShowTemperatureTolerance;
            }
            set {} // just here because the calculator is funny
        }

        /// <summary>
        /// The Count check comes first so that an index past the end returns false instead of
        /// throwing; for example, index 3 with only two points gives false.
        /// </summary>
        private bool    GetShowRepeatabilityTestForIndex(int index) { return this.RepeatabilityPoints.Count() > index && (RepeatabilityPoints[index].Tolerance != null && RepeatabilityPoints[index].Tolerance.HasValue()); }

        /// <summary>
        /// Builds a new configuration with new point objects in the same order as the source lists.
        /// EccentricityTolerance and each point's TestLoad, Tare and Tolerance are assigned as they
        /// stand.
        /// </summary>
        public object Clone()
        {
            CustomerToleranceAnnexConfiguration clone = new CustomerToleranceAnnexConfiguration {EccentricityTolerance = this.EccentricityTolerance};
            clone.ErrorOfIndicationPoints = new List<CustomerToleranceErrorOfIndicationPoint>();
            foreach (CustomerToleranceErrorOfIndicationPoint item in this.ErrorOfIndicationPoints) {
                clone.ErrorOfIndicationPoints.Add(new CustomerToleranceErrorOfIndicationPoint { Tare = item.Tare, TestLoad = item.TestLoad, Tolerance = item.Tolerance});
            }
            foreach (CustomerToleranceRepeatabilityPoint item in this.RepeatabilityPoints) {
                clone.RepeatabilityPoints.Add(new CustomerToleranceRepeatabilityPoint { TestLoad = item.TestLoad, Tolerance = item.Tolerance});
            }
            foreach (CustomerTemperatureTolerancePoint item in this.TemperaturePoints) {
                clone.TemperaturePoints.Add(new CustomerTemperatureTolerancePoint { TestLoad = item.TestLoad, Tolerance = item.Tolerance});
            }
            return clone;
        }

        public CustomerTemperatureTolerancePoint GetTemperatureTolerancePoint(double? temperaturePoint, int position) {
            int i = 1;
            // Keeps the points whose TestLoad is AlmostEqual to temperaturePoint and numbers those
            // matches from 1 in list order through the captured counter i. It returns the match
            // numbered position, or null. Example: TestLoads 20, 25, 20 with temperaturePoint 20
            // and position 2 give the third point, while position 0 or 3 gives null.
            return this.TemperaturePoints.Where( x => x.TestLoad.AlmostEqual(temperaturePoint)).Select(x => new {CustomerTolerance = x, Order = i++}).Where(x => x.Order == position).Select(x => x.CustomerTolerance).FirstOrDefault();
        }

        public double? GetTemperatureToleranceValue(double? temperaturePoint, int position) {
            // Returns null for a null or empty list before the lookup runs, since Where would
            // throw on a null list.
            if (this.TemperaturePoints == null || this.TemperaturePoints.Count == 0) { return null;}

            // The null-conditional gives null when no point matches the requested position.
            return GetTemperatureTolerancePoint(temperaturePoint, position)?.Tolerance;
        }
    }

    /// <summary>
    /// The XmlInclude attributes let XmlSerializer write and read the three derived point types
    /// wherever a CustomerTolerancePoint is expected.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(CustomerTemperatureTolerancePoint))]
    [XmlInclude(typeof(CustomerToleranceRepeatabilityPoint))]
    [XmlInclude(typeof(CustomerToleranceErrorOfIndicationPoint))]
    public class CustomerTolerancePoint
    {
        public NumberDisplay TestLoad { get; set; }
        public NumberDisplay Tolerance { get; set; }
    }

    [Serializable]
    public class CustomerToleranceErrorOfIndicationPoint : CustomerTolerancePoint
    {
        public int TestPoint { get; set; }
        public NumberDisplay Tare { get; set; }
    }

    [Serializable]
    public class CustomerToleranceRepeatabilityPoint : CustomerTolerancePoint
    {}

    [Serializable]
    public class CustomerTemperatureTolerancePoint : CustomerTolerancePoint
    {}
}

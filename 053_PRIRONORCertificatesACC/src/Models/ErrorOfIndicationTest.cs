/*
 * Models an error-of-indication test as an ordered list of readings plus flags that summarize
 * them, serialized to XML along with its derived kinds. Several summary properties are computed
 * from the readings on each read and have empty setters, so XmlSerializer writes them while
 * anything read back into them is dropped. The Gwp subclass keeps seven per-accuracy summary slots
 * reached by name through reflection: InitializeWeighingAccuracies fills them, SetResult writes
 * into them and ResetToleranceSummaries clears them, mirroring the tolerance slots on each Gwp
 * reading. CopyAsFoundAndAsLeftTestResultsForGwp runs over every reading and then over the summary
 * slots.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using System.Linq;
using System.Xml.Serialization;

#pragma warning disable 1591

namespace PRIRONOR.Certificates.ACC.Models
{
    /// <summary>
    /// XmlInclude lets a test held in a property typed as the base class be written and read back
    /// as its Gwp or Manufacturer kind.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(ManufacturerErrorOfIndicationTest))]
    [XmlInclude(typeof(GwpErrorOfIndicationTest))]
    public class ErrorOfIndicationTest
    {
        /// <summary>
        /// Readings starts empty rather than null, but its setter accepts null, so the computed
        /// properties still check for it.
        /// </summary>
        public ErrorOfIndicationTest()
        {
            Readings = new List<ErrorOfIndicationReading>();
        }

        public int Order { get; set; }
        public MeasurementCaptureMethod AsFoundMeasurementCaptureMethod { get; set; }
        public MeasurementCaptureMethod AsLeftMeasurementCaptureMethod { get; set; }
        /// <summary>
        /// Readings serialize under ErrorOfIndicationReadings, and each element keeps its derived
        /// type through the XmlInclude list on the reading class.
        /// </summary>
        [XmlArray("ErrorOfIndicationReadings")]
        public List<ErrorOfIndicationReading> Readings { get; set; }
        public bool OutsideEuramet { get; set; }
        /// <summary>
        /// True when at least one reading has a Tare with Actual set; an empty or null list gives
        /// false. The empty setter exists only so XmlSerializer includes the property, and any
        /// assigned value is ignored.
        /// </summary>
        public bool ShowTare
        {
            get
            {
                return Readings != null && Readings.Any(x => (x.Tare != null && x.Tare.Actual != null));
            }
            set { }
        }

        [XmlElement(IsNullable = true)]
        public bool? PreTest { get; set; }

        /// <summary>
        /// True when any reading has TestLoadOutsideCmcAccreditationScope set to true; a null flag
        /// counts as false.
        /// </summary>
        public bool SomeTestLoadOutsideCmcAccreditationScope 
        {
            get { return Readings != null && Readings.Any(x => x.TestLoadOutsideCmcAccreditationScope.GetValueOrDefault()); }
            set { }
        }

        /// <summary>
        /// true if any reading as found or as left has CMC applied
        /// </summary>
        public bool CmcApplied { 
            // A reading counts when either its as-found or its as-left point has CmcApplied true;
            // null points and null flags count as false.
            get
            {
                return Readings != null && Readings.Any(x => (x.AsFound != null && x.AsFound.CmcApplied.GetValueOrDefault()) || (x.AsLeft != null && x.AsLeft.CmcApplied.GetValueOrDefault()));
            }
            set { }
        }

        /// <summary>
        /// Calls each reading's virtual copy, so Gwp readings also copy their tolerance slots;
        /// Readings must not be null here.
        /// </summary>
        public virtual void CopyAsFoundAndAsLeftTestResultsForGwp()
        {
            foreach (var reading in Readings)
            {
                reading.CopyAsFoundAndAsLeftTestResultsForGwp();
            }
        }
    }

    [Serializable]
    [XmlInclude(typeof(ManufacturerErrorOfIndicationTest))]
    public class GwpErrorOfIndicationTest : ErrorOfIndicationTest
    {
        /// <summary>
        /// Must equal the number of ToleranceSummaryN properties, since names are built from 1 up
        /// to this count.
        /// </summary>
        private const int TolerancePropertiesCount = 7;

        public GwpErrorOfIndicationTest()
        {
        }

        /// <summary>
        /// Slot N holds the summary for the N-th smallest accuracy, and any slot may be null.
        /// </summary>
        public GwpToleranceSummary ToleranceSummary1 { get; set; }

        public GwpToleranceSummary ToleranceSummary2 { get; set; }

        public GwpToleranceSummary ToleranceSummary3 { get; set; }

        public GwpToleranceSummary ToleranceSummary4 { get; set; }

        public GwpToleranceSummary ToleranceSummary5 { get; set; }

        public GwpToleranceSummary ToleranceSummary6 { get; set; }

        public GwpToleranceSummary ToleranceSummary7 { get; set; }

        /// <summary>
        /// Follows the same rules as a reading's InitializeToleranceAtAccuracy but takes plain
        /// doubles: null does nothing, more than seven throws, values are sorted ascending and only
        /// empty slots are filled. Example: {0.002, 0.001} gives slot 1 0.001 (shown as 0.1%) and
        /// slot 2 0.002 (shown as 0.2%).
        /// </summary>
        public void InitializeWeighingAccuracies(IEnumerable<double> weighingAccuracies)
        {
            if (weighingAccuracies == null)
            {
                return;
            }

            if (weighingAccuracies.Count() > TolerancePropertiesCount)
            {
                throw new ArgumentException("Number of Weighing Accuracies exceeded number of properties");
            }

            var index = 0;
            foreach (var accuracy in weighingAccuracies.OrderBy(x => x))
            {
                index++;
                if (GetPropertyValue("ToleranceSummary" + index) == null)
                {
                    var toleranceSummary = new GwpToleranceSummary
                    {
                        RequiredWeighingAccuracy = new NumberDisplay {Actual = accuracy, Format = "##0.##%"}
                    };
                    SetProperty("ToleranceSummary" + index, toleranceSummary);
                }
            }
        }

        /// <summary>
        /// Argument order differs from a reading's SetResult, with the result before the option and
        /// no tolerance. Uses the first slot whose accuracy is AlmostEqual and throws if none
        /// matches; Options.AsFound writes AsFoundResult and any other option writes AsLeftResult.
        /// </summary>
        public void SetResult(double weighingTolerance, IndicationResult result, Options option)
        {
            GwpToleranceSummary t = null;
            for (var i = 1; i <= TolerancePropertiesCount; i++)
            {
                GwpToleranceSummary tPart = GetPropertyValue("ToleranceSummary" + i);
                if (tPart != null && Extensions.AlmostEqual(tPart.RequiredWeighingAccuracy.Actual, weighingTolerance))
                {
                    t = tPart;
                    break;
                }
            }
            if (t == null)
            {
                throw new ArgumentException(string.Format("Unable to find weighing tolerance summary component with tolerance set to '{0}'", weighingTolerance));
            }

            if (option == Options.AsFound)
                t.AsFoundResult = result;
            else
                t.AsLeftResult = result;
        }

        /// <summary>
        /// Nulls all seven summaries so the next InitializeWeighingAccuracies rebuilds them.
        /// </summary>
        public void ResetToleranceSummaries()
        {
            for (var i = 1; i <= TolerancePropertiesCount; i++)
            {
                SetProperty("ToleranceSummary" + i, null);
            }
        }

        /// <summary>
        /// Copies on the readings first; a null slot 1 then returns before slots 2 to 7 are
        /// visited.
        /// </summary>
        public override void CopyAsFoundAndAsLeftTestResultsForGwp()
        {
            base.CopyAsFoundAndAsLeftTestResultsForGwp();
            if (ToleranceSummary1 == null)
            {
                return;
            }
            ToleranceSummary1.CopyAsFoundAndAsLeftTestResultsForGwp();
            // ToleranceSummary2 to ToleranceSummary7 are skipped when null, so fewer than seven
            // weighing accuracies may be initialized.
            if (ToleranceSummary2 != null) ToleranceSummary2.CopyAsFoundAndAsLeftTestResultsForGwp();
            if (ToleranceSummary3 != null) ToleranceSummary3.CopyAsFoundAndAsLeftTestResultsForGwp();
            if (ToleranceSummary4 != null) ToleranceSummary4.CopyAsFoundAndAsLeftTestResultsForGwp();
            if (ToleranceSummary5 != null) ToleranceSummary5.CopyAsFoundAndAsLeftTestResultsForGwp();
            if (ToleranceSummary6 != null) ToleranceSummary6.CopyAsFoundAndAsLeftTestResultsForGwp();
            if (ToleranceSummary7 != null)
            {
                ToleranceSummary7.CopyAsFoundAndAsLeftTestResultsForGwp();
            }
        }

        /// <summary>
        /// The dynamic return lets callers assign the value straight to a GwpToleranceSummary
        /// variable; the name must match a public property on the runtime type.
        /// </summary>
        private dynamic GetPropertyValue(string propertyName)
        {
            return GetType().GetProperty(propertyName).GetValue(this, null);
        }

        private void SetProperty(string propertyName, GwpToleranceSummary value)
        {
            GetType().GetProperty(propertyName).SetValue(this, value, null);
        }
    }

    [Serializable]
    public class ManufacturerErrorOfIndicationTest : GwpErrorOfIndicationTest
    {
        /// <summary>
        /// Only the two tolerances are created here; the mean, difference and deviation values
        /// start null.
        /// </summary>
        public ManufacturerErrorOfIndicationTest()
        {
            LinearityTolerance = new NumberDisplay();
            SensitivityTolerance = new NumberDisplay();
        }
        /// <summary>
        /// For Linearity and Sensitivity Mean values
        /// </summary>
        public NumberDisplay AsFoundMeanReading { get; set; }
        public NumberDisplay AsFoundMeanDifference { get; set; }
        public NumberDisplay AsLeftMeanReading { get; set; }
        public NumberDisplay AsLeftMeanDifference { get; set; }
        public bool IsAbsoluteMethod { get; set; }
        public NumberDisplay AsFoundLinearityDeviation { get; set; }
        public NumberDisplay AsLeftLinearityDeviation { get; set; }
        public NumberDisplay LinearityTolerance { get; set; }
        public IndicationResult AsFoundLinearityToleranceResult { get; set; }
        public IndicationResult AsLeftLinearityToleranceResult { get; set; }
        public NumberDisplay AsFoundSensitivityDeviation { get; set; }
        public NumberDisplay AsLeftSensitivityDeviation { get; set; }
        public NumberDisplay SensitivityTolerance { get; set; }
        public IndicationResult AsFoundSensitivityToleranceResult { get; set; }
        public IndicationResult AsLeftSensitivityToleranceResult { get; set; }
    }
}

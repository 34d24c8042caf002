using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.ACC.Models
{
    /// <summary>
    /// This is used to record the results of all the repeatabilty tests interrupted by the error of indication test in a Gravimetric Measuring Instrument Assessment
    /// </summary>
    [Serializable]
    public class RepeatabilityRun
    {

        /// <summary>
        /// Tests is always created here, because the computed properties below enumerate it without
        /// a null check.
        /// </summary>
        public RepeatabilityRun()
        {
            Tests = new List<RepeatabilityTest>();
            RepeatabilityScreensIds = new List<int>();
        }

        /// <summary>
        /// List of repeatability tests captured for this run
        /// </summary>
        [XmlArray("RepeatabilityTests")]
        public List<RepeatabilityTest> Tests { get; set; }

        /// <summary>
        /// This is here to be able to confirm multiple repeatability tests or just some of them 
        /// </summary>
        [XmlArrayItem("RepeatabilityScreensId")]
        public List<int> RepeatabilityScreensIds { get; set; }

        /// <summary>
        /// If no repeatability tests are captured the assemssment status changes to NPS automatically 
        /// </summary>
        public bool AsFoundRepeatabilityTestsSkipped
        {
            // This is computed from Tests and has a setter that does nothing, so XmlSerializer
            // writes it out and ignores it on read. An empty Tests list counts as skipped.
            get => Tests.SelectMany(x => x.Readings).All(x => x.AsFound == null);
            set { }
        }
        /// <summary>
        /// For Calibration ALl As Found Tolerance Repeatability Test Outcomes are used to choose what the As Found Assessment Status should be
        /// </summary>
        public IndicationResult AllAsFoundToleranceResult
        {
            get
            {
                // Only tolerance tests count here, and only those with at least one As Found
                // reading and a result that is not NVLD.
                var filteredTests =
                    Tests.OfType<ToleranceRepeatabilityTest>()
                        .Where(x => x.Readings.Count(y => y.AsFound != null) > 0 && x.AsFoundToleranceResult != IndicationResult.Invalid).ToList();
                if (!filteredTests.Any())
                {
                    return IndicationResult.Invalid;
                }
                // WARN counts as passing here, so the overall result is OK unless some counted
                // test is neither OK nor WARN. For example, {OK, WARN} gives OK and {OK, FAIL}
                // gives FAIL.
                if (filteredTests.Count(x => x.AsFoundToleranceResult == IndicationResult.Pass || x.AsFoundToleranceResult == IndicationResult.Warn) != filteredTests.Count)
                {
                    return IndicationResult.Fail;
                }
                return IndicationResult.Pass;

            }
            // The setter does nothing; it exists only so that XmlSerializer includes this computed
            // value.
            set { }
        }

        /// <summary>
        /// For Calibration ALl As Left Tolerance Test Outcomes are used to choose what the As Left Assessment Status should be
        /// </summary>
        public IndicationResult AllAsLeftToleranceResult
        {
            get
            {
                // These are the same rules as the As Found result above, applied to As Left
                // readings and AsLeftToleranceResult.
                var filteredTests =
                    Tests.OfType<ToleranceRepeatabilityTest>()
                        .Where(x => x.Readings.Count(y => y.AsLeft != null) > 0 && x.AsLeftToleranceResult != IndicationResult.Invalid).ToList();
                if (!filteredTests.Any())
                {
                    return IndicationResult.Invalid;
                }
                if (filteredTests.Count(x => x.AsLeftToleranceResult == IndicationResult.Pass || x.AsLeftToleranceResult == IndicationResult.Warn) != filteredTests.Count)
                {
                    return IndicationResult.Fail;
                }
                return IndicationResult.Pass;
            }
            set { }
        }

        /// <summary>
        /// For Calibration - This allows the user to choose which test will be used to calculate the Sd value for the manufacturer assess for this error of indication run
        /// </summary>
        [XmlElement(IsNullable = true)]
        public int? ManufacturerToleranceTestNumber
        {
            get
            {
                // This is computed from the first ManufacturerRepeatabilityTest in list order; any
                // later manufacturer tests are not considered.
                var manufacturerRepeatabilityTest = Tests.OfType<ManufacturerRepeatabilityTest>().FirstOrDefault();
                if (manufacturerRepeatabilityTest == null)
                {
                    return null;
                }

                return manufacturerRepeatabilityTest.Order;
            }
            set { }
        }

        /// <summary>
        /// If any Weights Used do not have Calibration Tags
        /// </summary>
        public bool AnyNonCalibratedWeightUsed
        {
            // A null NonCalibratedWeightsUsed counts as false.
            get => Tests.Any(x => x.NonCalibratedWeightsUsed.GetValueOrDefault());
            set { }
        }

        /// <summary>
        /// If the As found and As Left results are both set because the AL No Adjustment was applied and not captured or the user entered the As Found and As left results for whatever reason, the results are copied against the assessment paired e.g. AF for AL and AL for AF
        /// </summary>
        public void CopyAsFoundAndAsLeftTestResultsForGwp()
        {
            // Each test decides its own copy rules, because the method is virtual.
            foreach (var repeatabilityTest in Tests)
            {
                repeatabilityTest.CopyAsFoundAndAsLeftTestResultsForGwp();

            }
        }
    }
}

/*
 * Models one error-of-indication reading of a weighing test: its test load, tare, Cmv value and
 * separate as-found and as-left results, serialized to XML together with its derived kinds. The
 * base class gives callers filters for deciding whether a reading is kept (decreasing points,
 * minimum load, tare). It also picks the load to report, switching to the combined load when a
 * substitution load was recorded. The Gwp subclass adds seven fixed tolerance slots reached by
 * name through reflection: InitializeToleranceAtAccuracy fills them, SetResult writes into the
 * matching one and ResetToleranceAccuracies clears them. CopyAsFoundAndAsLeftTestResultsForGwp
 * fills a missing as-found or as-left result from the other, first on the reading and then on each
 * tolerance slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

#pragma warning disable 1591

namespace PRIRONOR.Certificates.ACC.Models
{
    /// <summary>
    /// XmlInclude lists the derived reading types so XmlSerializer can write and read them when
    /// they sit in a property or list typed as the base class, such as a test's Readings.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(GwpErrorOfIndicationReading))]
    [XmlInclude(typeof(ToleraceErrorOfIndicationReading))]
    [XmlInclude(typeof(ManufacturerErrorOfIndicationReading))]
    [XmlInclude(typeof(VerificationErrorOfIndicationReading))]
    public class ErrorOfIndicationReading 
    {
        /// <summary>
        /// Tare is left null here while the three loads start as empty NumberDisplay objects;
        /// TareFilter and a test's ShowTare both treat a null Tare as no tare.
        /// </summary>
        public ErrorOfIndicationReading()
        {
            BaseTestLoad = new NumberDisplay();
            TestLoad = new NumberDisplay();
            Cmv = new NumberDisplay();
        }
        public int TestPoint { get; set; }
        public NumberDisplay Tare { get; set; }
        public NumberDisplay BaseTestLoad { get; set; }
        public NumberDisplay TestLoad { get; set; }
        public NumberDisplay Cmv { get; set; }
        /// <summary>
        /// The as-found and as-left points serialize under ErrorOfIndicationAsFound and
        /// ErrorOfIndicationAsLeft rather than the property names, so renaming the properties does
        /// not change the XML.
        /// </summary>
        [XmlElement("ErrorOfIndicationAsFound")]
        public ErrorOfIndicationReadingPoint AsFound { get; set; }
        [XmlElement("ErrorOfIndicationAsLeft")]
        public ErrorOfIndicationReadingPoint AsLeft { get; set; }
        /// <summary>
        /// Nullable flags are written as nil elements when null; DecreasingPointFilter reads a null
        /// here as the measurement having been performed.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public bool? DecreasingMeasurementNotPerformed { get; set; }
        public bool IsEuramet { get; set; }
        public bool IsAnnex { get; set; }
        public bool IsDecreasing { get; set; }
        [XmlArray("ErrorOfIndicationWeightsSelected")]
        public List<WeightEquipment> WeightsSelectedForTest { get; set; }

        [XmlElement(IsNullable = true)]
        public bool? IsSubstitutionStep { get; set; }

        [XmlElement(IsNullable = true)]
        public bool? PreTestLoad { get; set; }

        [XmlElement(IsNullable = true)]
        public bool? CommonPoint { get; set; }

        [XmlElement(IsNullable = true)]
        public bool? TestLoadOutsideCmcAccreditationScope { get; set; }

        /// <summary>
        /// Returns whether the reading is kept. Non-decreasing readings always pass; a decreasing
        /// one is dropped when excludeDecreasing is true, and otherwise kept unless
        /// DecreasingMeasurementNotPerformed is true. Example: IsDecreasing true, excludeDecreasing
        /// false, flag null gives true.
        /// </summary>
        public bool DecreasingPointFilter(bool excludeDecreasing)
        {
            if (IsDecreasing == false)
            {
                return true;
            }
            if (excludeDecreasing)
            {
                return false;
            }
            return !(DecreasingMeasurementNotPerformed ?? false);
        }

        /// <summary>
        /// Keeps readings whose actual test load is at least minTestLoadValue within the
        /// AlmostEqual tolerance, plus zero-load readings when includeZero is set. Example: with
        /// minimum 10, a load of 0 passes only if includeZero is true, and a load of 9.5 fails.
        /// </summary>
        public bool MinTestLoadValueFilter(double minTestLoadValue, bool includeZero)
        {
            return TestLoad.ActualValue.GreaterThanOrAlmostEqual(minTestLoadValue) || (TestLoad.ActualValue.AlmostEqual(0) && includeZero);
        }

        /// <summary>
        /// With excludeTestLoadsWithTare set, only readings with zero tare pass, a null Tare
        /// counting as zero; without it every reading passes.
        /// </summary>
        public bool TareFilter(bool excludeTestLoadsWithTare)
        {
            if (excludeTestLoadsWithTare)
            {
                var tare = Tare ?? 0d;
                return tare.AlmostEqual(0) && excludeTestLoadsWithTare;
            }
            return true;
        }

        /// <summary>
        /// Fills whichever of AsFound or AsLeft is null with a BinaryClone of the other. AsFound is
        /// checked first, so when it was the null one the second check finds AsLeft present and
        /// leaves it alone.
        /// </summary>
        public virtual void CopyAsFoundAndAsLeftTestResultsForGwp()
        {
            if (AsFound == null)
            {
                AsFound = AsLeft.BinaryClone();
            }
            if (AsLeft == null)
            {
                AsLeft = AsFound.BinaryClone();
            }
        }

        /// <summary>
        /// Whether this reading attribtues a substitution load was used as a test load
        /// </summary>
        public bool UseSubstitutionLoad()
        {
            // AsFound is preferred; AsLeft is read only when AsFound is null.
            return (AsFound ?? AsLeft).SubstitutionLoadValue.HasValue();
        }

        /// <summary>
        /// Picks the load to report for the option. Without a substitution load, TestLoad is
        /// returned whatever the option. With one, CombinedLoad comes from AsFound for
        /// Options.AsFound, from AsFound falling back to AsLeft for Options.Calculation, and from
        /// AsLeft for every other option.
        /// </summary>
        public NumberDisplay ReadingTestLoadValue(Options option)
        { 
            if (UseSubstitutionLoad())
            {
                switch (option)
                {
                    case Options.Calculation:
                        return (AsFound ?? AsLeft).CombinedLoad;
                    case Options.AsFound:
                        return AsFound.CombinedLoad;
                    default:
                        return AsLeft.CombinedLoad;
                }
            }
            return TestLoad;
        }
    }

    [Serializable]
    [XmlInclude(typeof(ToleraceErrorOfIndicationReading))]
    public class GwpErrorOfIndicationReading : ErrorOfIndicationReading
    {
        /// <summary>
        /// Must equal the number of ToleranceAtAccuracyN properties, because the loops build names
        /// from 1 up to this count and the reflection helpers need every such name to exist.
        /// </summary>
        private const int TolerancePropertiesCount = 7;

        public GwpErrorOfIndicationReading()
        {
        }

        /// <summary>
        /// Seven fixed slots instead of a list; slot N holds the N-th smallest accuracy given to
        /// InitializeToleranceAtAccuracy, and any slot may be null.
        /// </summary>
        public GwpTolerance ToleranceAtAccuracy1 { get; set; }

        public GwpTolerance ToleranceAtAccuracy2 { get; set; }

        public GwpTolerance ToleranceAtAccuracy3 { get; set; }

        public GwpTolerance ToleranceAtAccuracy4 { get; set; }

        public GwpTolerance ToleranceAtAccuracy5 { get; set; }

        public GwpTolerance ToleranceAtAccuracy6 { get; set; }

        public GwpTolerance ToleranceAtAccuracy7 { get; set; }

        public bool IsInFirstSet { get; set; }

        /// <summary>
        /// A null input changes nothing, and more than seven accuracies throw before any slot is
        /// touched. Accuracies are sorted ascending and slot N is filled only while empty, so a
        /// slot already set keeps its own accuracy; call ResetToleranceAccuracies first to rebuild.
        /// Example: {0.5, 0.1} puts 0.1 in slot 1 and 0.5 in slot 2, and slots 3 to 7 stay as they
        /// were.
        /// </summary>
        public void InitializeToleranceAtAccuracy(IEnumerable<NumberDisplay> weighingAccuracies)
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
                if (GetPropertyValue("ToleranceAtAccuracy" + index) == null)
                {
                    // The accuracy is kept as a fraction and the percent format multiplies it by
                    // 100 for display, so 0.001 shows as 0.1%.
                    var tolerance = new GwpTolerance
                    {
                        RequiredWeighingAccuracy = new NumberDisplay { Actual = (double?)accuracy, Format = "##0.##%" }
                    };
                    SetProperty("ToleranceAtAccuracy" + index, tolerance);
                }
            }
        }

        /// <summary>
        /// Uses the first slot whose accuracy is AlmostEqual to weighingAccuracy and throws
        /// ArgumentException if none matches. Tolerance is written for every option; the result
        /// goes to AsFoundResult only for Options.AsFound and to AsLeftResult otherwise,
        /// Calculation included.
        /// </summary>
        public void SetResult(double weighingAccuracy, Options option, NumberDisplay tolerance, IndicationResult result)
        {
            GwpTolerance t = null;
            for (var i = 1; i <= TolerancePropertiesCount; i++)
            {
                GwpTolerance tPart = GetPropertyValue("ToleranceAtAccuracy" + i);
                if (tPart != null && Extensions.AlmostEqual(tPart.RequiredWeighingAccuracy.Actual, weighingAccuracy))
                {
                    t = tPart;
                    break;
                }
            }
            if (t == null)
            {
                throw new ArgumentException(string.Format("Unable to find weighing tolerance component with tolerance set to '{0}'", weighingAccuracy));
            }

            t.Tolerance = tolerance;
            if (option == Options.AsFound)
                t.AsFoundResult = result;
            else
                t.AsLeftResult = result;
        } 

        /// <summary>
        /// Returns the non-null slots in slot order with gaps skipped, so the list holds zero to
        /// seven entries.
        /// </summary>
        public IEnumerable<GwpTolerance> GetAllTolerances()
        {
            var tolerances = new List<GwpTolerance>();
            for (var i = 1; i <= TolerancePropertiesCount; i++)
            {
                GwpTolerance t = GetPropertyValue("ToleranceAtAccuracy" + i);
                if (t != null)
                {
                    tolerances.Add(t);
                }
            }
            return tolerances;
        }

        /// <summary>
        /// Nulls all seven slots, so the next InitializeToleranceAtAccuracy creates every slot
        /// afresh.
        /// </summary>
        public void ResetToleranceAccuracies()
        {
            for (var i = 1; i <= TolerancePropertiesCount; i++)
            {
                SetProperty("ToleranceAtAccuracy" + i, null);
            }
        }

        /// <summary>
        /// Runs the base copy on AsFound and AsLeft first. A null slot 1 returns early, so slots 2
        /// to 7 are not visited then even if they are set.
        /// </summary>
        public override void CopyAsFoundAndAsLeftTestResultsForGwp()
        {
            base.CopyAsFoundAndAsLeftTestResultsForGwp();
            if (ToleranceAtAccuracy1 == null)
            {
                return;
            }
            ToleranceAtAccuracy1.CopyAsFoundAndAsLeftTestResultsForGwp();
            // ToleranceAtAccuracy2 to ToleranceAtAccuracy7 are optional and skipped when null.
            if (ToleranceAtAccuracy2 != null)
            {
                ToleranceAtAccuracy2.CopyAsFoundAndAsLeftTestResultsForGwp();
            }
            if (ToleranceAtAccuracy3 != null)
            {
                ToleranceAtAccuracy3.CopyAsFoundAndAsLeftTestResultsForGwp();
            }
            if (ToleranceAtAccuracy4 != null)
            {
                ToleranceAtAccuracy4.CopyAsFoundAndAsLeftTestResultsForGwp();
            }
            if (ToleranceAtAccuracy5 != null)
            {
                ToleranceAtAccuracy5.CopyAsFoundAndAsLeftTestResultsForGwp();
            }
            if (ToleranceAtAccuracy6 != null)
            {
                ToleranceAtAccuracy6.CopyAsFoundAndAsLeftTestResultsForGwp();
            }
            if (ToleranceAtAccuracy7 != null)
            {
                ToleranceAtAccuracy7.CopyAsFoundAndAsLeftTestResultsForGwp();
            }
        }

        /// <summary>
        /// Reflection on the runtime type; the name must match a public property, otherwise
        /// GetProperty yields null and the call throws NullReferenceException.
        /// </summary>
        private void SetProperty(string propertyName, GwpTolerance value)
        {
            GetType().GetProperty(propertyName).SetValue(this, value, null);
        }

        /// <summary>
        /// The dynamic return lets callers assign the value straight to a GwpTolerance variable
        /// without a cast, with binding done at runtime.
        /// </summary>
        private dynamic GetPropertyValue(string propertyName)
        {
            return GetType().GetProperty(propertyName).GetValue(this, null);
        }
    }

    [Serializable]
    public class ToleraceErrorOfIndicationReading : GwpErrorOfIndicationReading, IHasTolerance
    {
        /// <summary>
        /// Tolerance starts as an empty NumberDisplay; InServiceTolerance stays null until set.
        /// </summary>
        public ToleraceErrorOfIndicationReading()
        {
            Tolerance = new NumberDisplay();
        }
        /// <summary>
        /// The acceptable MPE figure as per the Application
        /// </summary>
        public NumberDisplay Tolerance { get; set; }
        public string ToleranceType { get; set; }

        /// <summary>
        /// If true, it means reading was within tolerance, else, it's not.
        /// Read only in presentation, set in method.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public bool? InServiceTolerance { get; set; }
    }

    [Serializable]
    public class ManufacturerErrorOfIndicationReading : ToleraceErrorOfIndicationReading
    {
        public bool IsLinearity { get; set; }
        public bool IsSensitivity { get; set; }
    }

    /// <summary>
    /// Derives from the Gwp reading directly, so it has the tolerance slots but neither Tolerance,
    /// InServiceTolerance nor IHasTolerance.
    /// </summary>
    [Serializable]
    public class VerificationErrorOfIndicationReading : GwpErrorOfIndicationReading
    {
        public NumberDisplay InitialVerification { get; set; }
        public NumberDisplay InService { get; set; }
    }
}

/*
 * Plain data classes for the FLV weighing tests (eccentricity, error of indication, device use and
 * failures) that the certificate holds and XmlSerializer writes out. Most members are settable
 * values that are computed and filled elsewhere. The run classes own a list of tests and a list of
 * screen ids, and their constructors create those lists so the certificate's reset can call
 * Tests.Clear() without a null check. A few classes have Clear methods that put answers back to
 * null or empty, so a configuration change can restart a test in place; a test's Clear passes down
 * to its tare simulator and substitution points.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.FLV.Models
{
    // Eccentricity
    [Serializable]
    public class AccuracyOfZero
    {
        /// <summary>
        /// Values for one zero-point check: the weight applied, its permitted error, the reading,
        /// and the derived difference, error and pass/fail. EccentricityTest and
        /// ErrorOfIndicationTest carry the same fields inline under the Aoz suffix rather than
        /// holding this type.
        /// </summary>
        public NumberDisplay WeightAppliedAoz { get; set; }
        public NumberDisplay MpeAoz { get; set; }
        public NumberDisplay IndicationAoz { get; set; }
        public NumberDisplay DeltaAoz { get; set; }
        public NumberDisplay ErrorAoz { get; set; }
        public IndicationResult? ResultAoz { get; set; }
    }

    [Serializable]
    public class DirectionalAccuracyOfZero : AccuracyOfZero
    {
        public int Direction { get; set; }
    }

    [Serializable]
    public class AdditionalNonConform
    {
        public string Description { get; set; }
        public string Status { get; set; }
        public AdditionalNonConformType? Type { get; set; }
    }

    [Serializable]
    public class DeviceUse
    {
        public DeviceUsages Usage { get; set; }
        public YesNo? MinWeightComply { get; set; }

        /// <summary>
        /// Returns the use answers to their unanswered state. Usage is not nullable, so it goes to
        /// DeviceUsages.None, and MinWeightComply goes to null. The certificate calls this without
        /// a null check after a configuration change, so DeviceUseRun must stay non-null.
        /// </summary>
        public void ClearTest()
        {
            this.Usage = DeviceUsages.None;
            this.MinWeightComply = null;
        }
    }

    [Serializable]
    public class EccentricityRun
    {
        /// <summary>
        /// Creates both lists so a new run serializes empty elements and Tests.Clear() works right
        /// after construction.
        /// </summary>
        public EccentricityRun()
        {
            this.Tests = new List<EccentricityTest>();
            this.EccentricityScreenIds = new List<int>();
        }

        /// <summary>
        /// Each id is written as an EccentricityScreenId element inside an EccentricityScreenIds
        /// wrapper element.
        /// </summary>
        [XmlArrayItem("EccentricityScreenId")] 
        public List<int> EccentricityScreenIds { get; set; }

        /// <summary>
        /// Tests are written as repeated EccentricityTest elements directly under the run, with no
        /// wrapper element. Changing this name changes the stored XML shape, and documents written
        /// with the current name will no longer fill this list.
        /// </summary>
        [XmlElement("EccentricityTest")]
        public List<EccentricityTest> Tests { get; set; }

    }

    /// <summary>
    /// The XmlInclude lets a Tests list hold EccentricityDirectionalAOZTest instances.
    /// XmlSerializer marks them with xsi:type and recreates the subclass when reading; without it,
    /// serializing such an instance throws.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(EccentricityDirectionalAOZTest))]
    public class EccentricityTest
    {
        public EccentricityTest()
        {
            this.Readings = new List<EccentricityReading>();
        }

        /// <summary>
        /// Optional combined eccentricity-and-zero results. The constructor does not create it, so
        /// it stays null until assigned.
        /// </summary>
        public EccentricityAOZTest EccentricityAOZTest { get; set; }

        public ScaleType? ScaleType { get; set; }
        public FlvTestMethod? Method { get; set; }
        public NumberDisplay WeightAppliedAoz { get; set; }
        public NumberDisplay MpeAoz { get; set; }
        public NumberDisplay IndicationAoz { get; set; }
        public NumberDisplay DeltaAoz { get; set; }
        public NumberDisplay ErrorAoz { get; set; }
        public IndicationResult? ResultAoz { get; set; }
        public NumberDisplay WeightAppliedAosaz { get; set; }
        public NumberDisplay MpeAosaz { get; set; }
        public NumberDisplay IndicationAosaz { get; set; }
        public NumberDisplay DeltaAosaz { get; set; }
        public NumberDisplay ErrorAosaz { get; set; }
        public IndicationResult? ResultAosaz { get; set; }
        public int? PlatterPoints { get; set; }
        public NumberDisplay Mpe { get; set; }
        public NumberDisplay WeightApplied { get; set; }
        public IndicationResult? RangeResult { get; set; }
        /// <summary>
        /// Created empty by the constructor. Each entry keeps its own point result, apart from the
        /// overall Result and RangeResult.
        /// </summary>
        public List<EccentricityReading> Readings { get; set; }
        public IndicationResult? Result { get; set; }
        public NumberDisplay Range { get; set; }
        public int? NumberOfPerformedTests { get; set; }
    }


    [Serializable]
    public class EccentricityDirectionalAOZTest : EccentricityTest
    {         
        /// <summary>
        /// No constructor here creates this list, so it is null until assigned and is left out of
        /// the XML while null.
        /// </summary>
        public List<DirectionalAccuracyOfZero> AccuracyOfZeros { get; set; }
    }

    [Serializable]
    public class EccentricityReading
    {
        public int TestPoint { get; set; }
        public NumberDisplay Indication { get; set; }
        public NumberDisplay Delta { get; set; }
        public NumberDisplay Error { get; set; }
        public IndicationResult? Result { get; set; }
    }

    [Serializable]
    public class EccentricityAOZTest
    {
        public EccentricityAOZTest()
        {
            this.Readings = new List<EccentricityAOZReading>();
        }

        public ScaleType? ScaleType { get; set; }
        public FlvTestMethod? Method { get; set; }
        public NumberDisplay WeightAppliedAoz { get; set; }
        public NumberDisplay MpeAoz { get; set; }
        public NumberDisplay EccentricityMpe { get; set; }
        public NumberDisplay EccentricityWeightApplied { get; set; }
        public IndicationResult? Result { get; set; }
        public NumberDisplay EccentricityRange { get; set; }
        public NumberDisplay AOZRange { get; set; }
        public int? NumberOfPerformedTests { get; set; }
        public int? PlatterPoints { get; set; }
        public List<EccentricityAOZReading> Readings { get; set; }
    }

    [Serializable]
    public class EccentricityAOZReading
    {
        public int TestPoint { get; set; }
        public NumberDisplay EccentricityIndication { get; set; }
        public NumberDisplay EccentricityDelta { get; set; }
        public NumberDisplay EccentricityError { get; set; }
        public IndicationResult? EccentricityResult { get; set; }
        public NumberDisplay AOZIndication { get; set; }
        public NumberDisplay AOZDelta { get; set; }
        public NumberDisplay AOZError { get; set; }
        public IndicationResult? AOZResult { get; set; }
    }

    // End Eccentricity

    [Serializable]
    public class ErrorOfIndicationRun
    {
        /// <summary>
        /// Mirrors EccentricityRun: both lists exist from construction. Ids are written as
        /// EoIScreenId items, and tests as repeated ErrorOfIndicationTest elements without a
        /// wrapper.
        /// </summary>
        public ErrorOfIndicationRun()
        {
            Tests = new List<ErrorOfIndicationTest>();
            this.ErrorOfIndicationScreenIds = new List<int>();
        }

        [XmlArrayItem("EoIScreenId")]
        public List<int> ErrorOfIndicationScreenIds { get; set; }

        [XmlElement("ErrorOfIndicationTest")]
        public List<ErrorOfIndicationTest> Tests { get; set; }
    }
    
    [Serializable]
    public class ErrorOfIndicationTest
    {
        /// <summary>
        /// Creates the reading lists, the substitution list and a TareSimulator, so Clear and the
        /// XML writer find them present.
        /// </summary>
        public ErrorOfIndicationTest()
        {
            this.IncreasingReadings = new List<ErrorOfIndicationReading>();
            this.DecreasingReadings = new List<ErrorOfIndicationReading>();
            this.SubstitutionPoints = new List<SubstitutionPoint>();
            this.TareSimulator = new TareSimulator();
        }

        public RangeMinWeight MinWeightPerRange { get; set; }

        public FlvTestMethod? Method { get; set; }
        public NumberDisplay WeightAppliedAoz { get; set; }
        public NumberDisplay MpeAoz { get; set; }
        public NumberDisplay IndicationAoz { get; set; }
        public NumberDisplay DeltaAoz { get; set; }
        public NumberDisplay ErrorAoz { get; set; }
        public IndicationResult? ResultAoz { get; set; }
        public NumberDisplay WeightAppliedAosaz { get; set; }
        public NumberDisplay MpeAosaz { get; set; }
        public NumberDisplay IndicationAosaz { get; set; }
        public NumberDisplay DeltaAosaz { get; set; }
        public NumberDisplay ErrorAosaz { get; set; }
        public IndicationResult? ResultAosaz { get; set; }
        public YesNo? UseSubstitution { get; set; }
        public int? IncreasingPoints { get; set; }
        public List<ErrorOfIndicationReading> IncreasingReadings { get; set; }
        public int? DecreasingPoints { get; set; }
        public List<ErrorOfIndicationReading> DecreasingReadings { get; set; }
        public List<SubstitutionPoint> SubstitutionPoints { get; set; }
        public OptionalPassFail? LimitsOfIndication { get; set; }
        public NumberDisplay ErrorAt1K { get; set; }
        public IndicationResult? Result { get; set; }
        public int? NumberOfIncreasingPerformedTests { get; set; }
        public int? NumberOfDecreasingPerformedTests { get; set; }
        public TareSimulator TareSimulator { get; set; }

        /// <summary>
        /// Resets the test setup and results for a rerun: nullable answers go to null and reading
        /// lists are emptied in place. The Aoz/Aosaz values, ErrorAt1K and the performed-test
        /// counts are left as they are. Each substitution point is cleared before the list is
        /// emptied, so any other reference to those point objects also sees them reset.
        /// </summary>
        public void Clear()
        {
            this.MinWeightPerRange = null;
            this.Method = null;
            this.UseSubstitution = null;
            this.IncreasingPoints = null;
            this.IncreasingReadings?.Clear();
            this.DecreasingPoints = null;
            this.DecreasingReadings?.Clear();
            this.LimitsOfIndication = null;
            this.Result = null;
            this.TareSimulator?.Clear();
            this.SubstitutionPoints?.ForEach(p => p.Clear());
            this.SubstitutionPoints?.Clear();
        }
    }

    [Serializable]
    public class TareSimulator
    {
        public bool? Result { get; set; }

        public void Clear()
        {
            this.Result = null;
        }
    }

    [Serializable]
    public class RangeMinWeight
    {
        public int RangeNum { get; set; }
        public double MinWeight { get; set; }
    }

    [Serializable]
    public class SubstitutionPoint
    {
        public NumberDisplay WeightApplied { get; set; }
        public RepeatabilityTest RepeatabilityTest { get; set; }
        public NumberDisplay IndicationError { get; set; }
        public NumberDisplay MaxIndicationError { get; set; }

        /// <summary>
        /// Drops the point's values. The repeatability test is cleared first and then detached, so
        /// a caller still holding that test object sees it reset rather than keeping its readings.
        /// </summary>
        public void Clear()
        {
            this.WeightApplied = null;
            this.IndicationError = null;
            this.MaxIndicationError = null;
            this.RepeatabilityTest?.Clear();
            this.RepeatabilityTest = null;
        }
    }

    [Serializable]
    public class ErrorOfIndicationReading
    {
        public int Point { get; set; }
        public NumberDisplay WeightApplied { get; set; }
        public NumberDisplay Indication { get; set; }
        public NumberDisplay Delta { get; set; }
        public NumberDisplay Error { get; set; }
        public NumberDisplay MPE { get; set; }
        public NumberDisplay OriginalMPE { get; set; }
        public IndicationResult? Result { get; set; }
    }

    [Serializable]
    public class Failure
    {
        /// <summary>
        /// Screen is stored as a string, not as the FLVScreen enum used for the certificate's
        /// skipped and failed screen sets.
        /// </summary>
        public string Screen { get; set; }
        public string Message { get; set; }
    }
}
